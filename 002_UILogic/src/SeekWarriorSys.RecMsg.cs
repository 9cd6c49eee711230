/// <summary>
/// SeekWarriorSys's answer to 3-3 (famous pay) and 3-11 (a seek): the prizes (count byte,
/// sPrizeReward each).
/// </summary>
public partial class SeekWarriorSys
{
    public void RecMsg_Seek(ref TNetMsg Msg)
    {
        ShowRewardRes(TPacket.GetBufToTypeAy<sPrizeReward>(ref Msg.Value));
    }
}
