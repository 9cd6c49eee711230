/*
 * Builds an ordered list of reward steps from game data for one activity prize and serves it,
 * together with the player's own value, to the step prize UI. SetActData and SetActPrize both
 * clear and refill mStepList and reset the self value and info kind. Only SetActData also stores
 * the title and message texts and may prepend an extra step. The UI then reads steps, rewards and
 * the self line through the getters, which return defaults rather than throwing for indexes past
 * the end.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 阶梯奖励系统
/// </summary>
public class StepPrizeSys : Singleton<StepPrizeSys>
{
    UI107_StepPrize mStepPrizeUI;
    List<sStepPrize> mStepList = new List<sStepPrize>();
    int mSelfStep = 0;
    public byte mSetSelfInfoKind = 0;
    public UI107_StepPrize StepPrizeUI
    {
        get
        {
            // Unity objects test false once destroyed, so the component is looked up again
            // whenever the cache is null or stale.
            if (!mStepPrizeUI)
            {
                mStepPrizeUI = MonoSingleton<UGUIManager>.Inst.GetUIComponent(UI107_StepPrize.UIID) as UI107_StepPrize;
            }
            return mStepPrizeUI;
        }
    }
    string mActTitle = string.Empty;
    string mActMsg = string.Empty;

    /// <summary>
    /// 工程使用
    /// </summary>
    /// <param name="ActdataID"></param>
    /// <param name="selfValue"></param>
    /// <param name="openUI"></param>
    /// <param name="setKind"></param>
    public void SetActData(ushort ActdataID, ushort selfValue, bool openUI = false, byte setKind = 0, string ActTitle = "", string ActMsg = "")
    {
        sActData actData = Singleton<GData>.Inst.GetFirstMatchedActData(ActdataID);
        mActTitle = ActTitle;
        mActMsg = ActMsg;

        sActPrize actPrize = Singleton<GData>.Inst.GetActPrize(actData.PrizeID);
        mSelfStep = selfValue;
        mStepList.Clear();
        mSetSelfInfoKind = setKind;
        // sStepPrize is a struct, so one local is reused and each Add stores a copy.
        sStepPrize stepPrize;
        for (int i = 0; i < actPrize.InfoAy.Length; i++)
        {
            // Entries with a zero Value are skipped, so list indexes need not match InfoAy
            // indexes.
            if (actPrize.InfoAy[i].Value == 0)
                continue;
            stepPrize.Step = actPrize.InfoAy[i].Value;
            stepPrize.Explan = actPrize.InfoAy[i].Explan;
            stepPrize.Prize = Singleton<GData>.Inst.GetPrize(actPrize.InfoAy[i].PrizeID);
            mStepList.Add(stepPrize);
        }
        // This runs after the list is built because it may insert at index 0.
        ActPrizeSpecialSort(ActdataID);
        if (openUI)
            MonoSingleton<UGUIManager>.Inst.OpenUI(UI107_StepPrize.UIID);
    }
    /// <summary>
    /// 新框架使用
    /// </summary>
    /// <param name="id"></param>
    /// <param name="selfValue"></param>
    /// <param name="openUI"></param>
    /// <param name="setKind"></param>
    public void SetActPrize(ushort id, ushort selfValue, bool openUI = false, byte setKind = 0)
    {
        // Title and message are not touched here, so kind 1 shows whatever SetActData stored last.
        sActPrize actPrize = Singleton<GData>.Inst.GetActPrize(id);
        mSelfStep = selfValue;
        mStepList.Clear();
        mSetSelfInfoKind = setKind;
        sStepPrize stepPrize;
        for (int i = 0; i < actPrize.InfoAy.Length; i++)
        {
            if (actPrize.InfoAy[i].Value == 0)
                continue;
            stepPrize.Step = actPrize.InfoAy[i].Value;
            stepPrize.Explan = actPrize.InfoAy[i].Explan;
            stepPrize.Prize = Singleton<GData>.Inst.GetPrize(actPrize.InfoAy[i].PrizeID);
            mStepList.Add(stepPrize);
        }
        if (openUI)
            MonoSingleton<UGUIManager>.Inst.OpenUI(UI107_StepPrize.UIID);
    }

    public sStepPrize GetStepPrize(int index)
    {
        if (index >= 0 && index < mStepList.Count)
        {
            return mStepList[index];
        }
        return default(sStepPrize);
    }
    public sPrizeReward GetPrizeReward(int index1, int index2)
    {
        if (index1 < mStepList.Count && index2 < mStepList[index1].Prize.Reward.Length)
        {
            return mStepList[index1].Prize.Reward[index2];
        }
        return default(sPrizeReward);
    }

    private void ActPrizeSpecialSort(ushort ActdataID)
    {
        sActData actData = Singleton<GData>.Inst.GetFirstMatchedActData(ActdataID);
        switch (actData.ActID)
        {
            case 94:
            case 95:
            case 96:
                uint packID = actData.ValueAy[0];
                uint needGold = actData.ValueAy[1];
                ushort[] normalPrizeID = Singleton<PurchaseSys>.Inst.PurchaseRewardExtraRewardID;
                // Activities 94, 95 and 96 map to indexes 0, 1 and 2 of
                // PurchaseRewardExtraRewardID.
                int i = (int)actData.ActID - 94;
                sStepPrize preSp = new sStepPrize();
                preSp.Step = 1;
                preSp.Explan = 360003;
                preSp.Prize = Singleton<GData>.Inst.GetPrize(normalPrizeID[i]);
                // The extra step, with Step 1, is put first only when its prize has a first reward
                // with a nonzero ItemID.
                if (preSp.Prize.Reward != null && preSp.Prize.Reward.Length > 0 && preSp.Prize.Reward[0].ItemID != 0)
                {
                    mStepList.Insert(0, preSp);
                }
                break;
        }
    }
    public int GetStepNum()
    {
        if (mStepList == null)
            return 0;
        return mStepList.Count;
    }
    public int GetSelfPrizeCount()
    {
        if (mSelfStep != 0)
        {
            // Returns the index of the first step whose Step is at least the self value. Example:
            // steps 1, 3, 10 with self 5 give 2; self 11 or self 0 gives -1.
            for (int i = 0; i < mStepList.Count; i++)
            {
                if (mSelfStep <= mStepList[i].Step)
                {
                    return i;
                }
            }
        }
        return -1;
    }
    public string GetSelfTitle()
    {
        switch (mSetSelfInfoKind)
        {
            case 0:
                return GText.Get(20728);
            case 1:
                return mActTitle;
            default:
                break;
        }
        return string.Empty;
    }
    public string GetSelfInfo()
    {
        switch (mSetSelfInfoKind)
        {
            case 0:
                // Kind 0 formats the self value as a leaderboard rank, kind 1 returns the message
                // stored by SetActData, and any other kind gives an empty string.
                return string.Format(GText.Get(99258), Singleton<LeaderboardSys>.Inst.GetRankString(mSelfStep));//"排名：{0}"
            case 1:
                return mActMsg;
            default:
                break;
        }
        return string.Empty;
    }
}
