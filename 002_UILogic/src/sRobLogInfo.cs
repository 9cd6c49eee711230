/// <summary>
/// One plunder of the player's lands. Wire order, fixed for the server's answers: PlayerName,
/// FIdx, FLIdx (dwords).
/// </summary>
public struct sRobLogInfo
{
    public string PlayerName;
    public int FIdx;
    public int FLIdx;
}
