/// <summary>
/// Pairs an sLeaderPlayer with its LeaderboardSys.ELeaderPlayerKind.
/// </summary>
public struct sLeaderMan
{
    public LeaderboardSys.ELeaderPlayerKind Kind;
    public sLeaderPlayer Player;
}
