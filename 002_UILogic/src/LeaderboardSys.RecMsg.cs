/// <summary>
/// LeaderboardSys's answers: 15-101 the player's rank (word) and points (dword); 15-102 the
/// board's special players and then its players (count byte, sLeaderPlayer each, for both); the
/// open board shows them.
/// </summary>
public partial class LeaderboardSys
{
    public void RecMsg_SelfData(ref TNetMsg Msg)
    {
        ushort rank = TPacket.GetBufToWord(ref Msg.Value);
        SetSelfLeaderData(rank, TPacket.GetBufToDWord(ref Msg.Value));
    }

    public void RecMsg_LeaderPlayers(ref TNetMsg Msg)
    {
        sLeaderPlayer[] specialAy = TPacket.GetBufToTypeAy<sLeaderPlayer>(ref Msg.Value);
        for (int i = 0; i < specialAy.Length; i++)
        {
            SetSpecialPlayer(specialAy[i]);
        }
        sLeaderPlayer[] playerAy = TPacket.GetBufToTypeAy<sLeaderPlayer>(ref Msg.Value);
        for (int i = 0; i < playerAy.Length; i++)
        {
            AddLeaderPlayerList(playerAy[i]);
        }
        ReflashLeaderboard();
    }
}
