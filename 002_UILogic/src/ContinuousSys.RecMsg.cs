/// <summary>
/// ContinuousSys's answer to a finished trail's sweep (53-2, SendCleanContiuous; the layout is
/// inferred, NetNumbers.md): the prizes (count byte, sPrizeReward each), shown on the reward screen
/// as the treasure dungeons' sweep (5-8) shows them.
/// </summary>
public partial class ContinuousSys
{
    public void RecMsg_Clean(ref TNetMsg Msg)
    {
        Singleton<RewardSys>.Inst.SetRewardData(TPacket.GetBufToTypeAy<sPrizeReward>(ref Msg.Value), RewardSys.eSortKind.Sort, false);
        Singleton<RewardSys>.Inst.OpenRewardUI(GText.Get(20109), RewardSys.eOpenKind.OpenUI);
    }
}
