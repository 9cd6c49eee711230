/// <summary>
/// PubSys's answers: 3-21 (the pub opened) no fields; 3-22 (a gift given) the prizes (count
/// byte, sPrizeReward each).
/// </summary>
public partial class PubSys
{
    public void RecMsg_Open(ref TNetMsg Msg)
    {
        After0321();
    }

    public void RecMsg_Gift(ref TNetMsg Msg)
    {
        ShowRewardRes(TPacket.GetBufToTypeAy<sPrizeReward>(ref Msg.Value));
    }
}
