/// <summary>
/// BingoSys's 49-4 answer (a play): the prizes (count byte, sPrizeReward each).
/// </summary>
public partial class BingoSys
{
    public void RecMsg_Play(ref TNetMsg Msg)
    {
        SetRewardRes(TPacket.GetBufToTypeAy<sPrizeReward>(ref Msg.Value));
    }
}
