/// <summary>
/// JailSys's answer to 3-52 (release) and 3-53 (hire): the prizes (count byte, sPrizeReward
/// each).
/// </summary>
public partial class JailSys
{
    public void RecMsg_Decide(ref TNetMsg Msg)
    {
        ShowRewardRes(TPacket.GetBufToTypeAy<sPrizeReward>(ref Msg.Value));
    }
}
