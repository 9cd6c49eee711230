/// <summary>
/// ChapterLevelSys's packets: the player's stage achievements (91-1 all of them, 512 flag bytes,
/// after the login; 91-2 one flag set or cleared, kind byte 1 or 2 and flag word, after a stage is
/// won) and the answers to a stage's double reward (52-1) and sweep (52-2): the prizes (count
/// byte, sPrizeReward each), shown on the reward screen.
/// </summary>
public partial class ChapterLevelSys
{
    public const int MSG_STAGE_ACHIEVE = 91;
    public const int SUB_ALL_ACHIEVE = 1;
    public const int SUB_ONE_ACHIEVE = 2;

    public void RecMsg_StageAchieve(ref TNetMsg Msg)
    {
        for (int i = 0; i < GConst.Max_StageAchieve; i++)
        {
            Singleton<GPlayerData>.Inst.SetStageAchieve(i, TPacket.GetBufToByte(ref Msg.Value));
        }
        Singleton<GPlayerData>.Inst.CleanAllAchieveStarData();
        Singleton<GPlayerData>.Inst.UpdateAllAchieveStar();
    }

    public void RecMsg_StageAchieveFlag(ref TNetMsg Msg)
    {
        byte kind = TPacket.GetBufToByte(ref Msg.Value);
        Singleton<GPlayerData>.Inst.SetStageAchieveFlag(kind, TPacket.GetBufToWord(ref Msg.Value));
        Singleton<GPlayerData>.Inst.UpdateChapterStarSum();
        ((IWatcher<sFixPlayerNotify>)this).OnStateChange(new sFixPlayerNotify());
    }

    public void RecMsg_Challenge(ref TNetMsg Msg)
    {
        Singleton<RewardSys>.Inst.SetRewardData(TPacket.GetBufToTypeAy<sPrizeReward>(ref Msg.Value), RewardSys.eSortKind.Sort, false);
        Singleton<RewardSys>.Inst.OpenRewardUI(GText.Get(20109), RewardSys.eOpenKind.OpenUI);
    }
}
