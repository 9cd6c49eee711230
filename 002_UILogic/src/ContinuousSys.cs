/*
 * Keeps every continuous-challenge group, built at Init from DungeonSys's continuous dungeon ids,
 * and asks RoleCountSys for the attempt counts of five groups. It sends challenge and reset
 * requests and remembers the last challenged group and stage, so a follow-up challenge can
 * continue from that group. Buying extra attempts runs as a callback chain: a price query, then a
 * confirmation box, then a consume request, then clearing the group's pass flags and refreshing
 * UI060_Treasure if it is visible. Player notifications also refresh that UI.
 */
using System.Collections.Generic;
using UnityEngine;

//-----------連續關卡系統-------------
public partial class ContinuousSys : Singleton<ContinuousSys>, IWatcher<sFixPlayerNotify>
{
    private Dictionary<ushort, ContinuousGroup> mContinuousDic;
    /// <summary>
    /// These hold the pending purchase between SendResetTimeSocket and BuyTime; a second query
    /// before confirmation overwrites them.
    /// </summary>
    private ushort BuyGroupIDTemp;
    private EUISell BuyUIsellTemp;
    /// <summary>
    /// A ChallengeGroupTemp of 0 means nothing has been challenged yet.
    /// </summary>
    private byte ChallengeGroupTemp;
    private byte StageNumTemp;

    /// <summary>
    /// 連續關卡資料
    /// </summary>
    public Dictionary<ushort, ContinuousGroup> ContinuousDic { get { return mContinuousDic; } }
    /// <summary>
    /// 有無下一關
    /// </summary>
    public bool haveNextChallenge
    {
        get
        {
            if (ChallengeGroupTemp == 0)
                return false;

            Continuous lastChallange = mContinuousDic[ChallengeGroupTemp].GetStageContinuous(StageNumTemp);
            if (lastChallange == null)
                return false;

            // This only checks that the stage has a nonzero next id; SendNextChallenge then sends
            // the group's first unpassed stage, not that id.
            if (lastChallange.NextContinuousNum == 0)
                return false;

            return true;
        }
    }

    protected override void Init()
    {
        // The dictionary must exist before DateInit fills it and before the count callback walks
        // it.
        mContinuousDic = new Dictionary<ushort, ContinuousGroup>();
        DateInit();
        GetAllRoleCount();
    }

    /// <summary>
    /// 初始化Continuous資料
    /// </summary>
    public void DateInit()
    {
        List<Continuous> ContinuousList = new List<Continuous>();

        for (int i = 0; i < MonoSingleton<DungeonSys>.Inst.Continuous.Count; i++)
        {
            Continuous cnt = new Continuous(Singleton<GData>.Inst.GetDungeon(MonoSingleton<DungeonSys>.Inst.Continuous[i]));
            // Records that are not continuous come back with DungeonID 0 and are dropped here.
            if (cnt.DungeonID != 0)
                ContinuousList.Add(cnt);
        }

        // Stages are appended to their group in source order and are not sorted here.
        for (int i = 0; i < ContinuousList.Count; i++)
        {
            if (mContinuousDic.ContainsKey(ContinuousList[i].Group))
            {
                mContinuousDic[ContinuousList[i].Group].ContinuousList.Add(ContinuousList[i]);
            }
            else
            {
                ContinuousGroup group = new ContinuousGroup(ContinuousList[i].Group);
                mContinuousDic.Add(group.GroupID, group);
                mContinuousDic[ContinuousList[i].Group].ContinuousList.Add(ContinuousList[i]);
            }
        }
    }

    public void GetAllRoleCount()
    {
        // These five indices match the ones ContinuousGroup.SetCountIndex assigns to groups 1 to
        // 5.
        ushort[] roleCounts = new ushort[] {
         (ushort) ERoleCount.ContinueStage,(ushort) ERoleCount.ContinueStage2,
        (ushort) ERoleCount.ContinueStage3, (ushort) ERoleCount.ContinueStage4,
        (ushort) ERoleCount.ContinueStage5 };

        Singleton<RoleCountSys>.Inst.Send_RoleCountInfo(roleCounts, AllCountCallback);
    }

    public ContinuousGroup GetContinuousGroup(ushort groupId)
    {
        if (mContinuousDic.ContainsKey(groupId))
            return mContinuousDic[groupId];
        else
            return null;
    }

    private void AllCountCallback(bool success, Dictionary<ushort, sRoleCountInfo> infoAy)
    {
        if (!success)
            return;

        foreach (ContinuousGroup group in mContinuousDic.Values)
        {
            // Each group takes only the record keyed by its own count index.
            if (infoAy.ContainsKey((ushort)group.CountIndx))
                group.SetRoleCountInfo(infoAy[(ushort)group.CountIndx]);
        }
    }

    public bool CanChallengeRedDot()
    {
        // The red dot shows if any stage in any group can be challenged.
        foreach (ContinuousGroup group in mContinuousDic.Values)
        {
            if (group.CheckListCanChallenge())
                return true;
        }

        return false;
    }

    public void SendNextChallenge()
    {
        if (!haveNextChallenge)
            return;

        SendChallengeContiuous(mContinuousDic[ChallengeGroupTemp].GetNowContinuous());
    }

    /// <summary>
    /// 送出挑戰
    /// </summary>
    public void SendChallengeContiuous(Continuous ContinuousDate)
    {
        // The group and stage are stored before sending so that haveNextChallenge refers to this
        // attempt.
        ChallengeGroupTemp = ContinuousDate.Group;
        StageNumTemp = ContinuousDate.StageNum;

        MonoSingleton<BattleSys>.Inst.SetBattleName(ContinuousDate.TitleName);

        // The dungeon id must be pushed onto the packet buffer before SendMsg sends it.
        TPacket.PushDWord(ContinuousDate.DungeonID);
        GSocket.SendMsg(EPeer.BattleChild, (byte)EBattleChild.ReqContinuousBattle);
    }

    /// <summary>
    /// 送出清掉Group挑戰次數
    /// </summary>
    public void SendCleanContiuous(uint DungeonID)
    {
        TPacket.PushDWord(DungeonID);
        GSocket.SendMsg(EPeer.BattleChild, (byte)EBattleChild.ReqCleanContinuousCount);
    }

    /// <summary>
    /// 詢問是否要購買
    /// </summary>
    public void SendResetTimeSocket(EUISell UISellNum, ushort GroupID)
    {
        BuyGroupIDTemp = GroupID;
        BuyUIsellTemp = UISellNum;
        Singleton<UIConsumeSys>.Inst.Send_UIQuery(UISellNum, ResetTimeMsgBox);
    }

    private void ResetTimeMsgBox(bool success, EUISell[] id)
    {
        if (!success)
            return;

        // Only the price of the first returned id is shown.
        uint ResetTimePrice = Singleton<UIConsumeSys>.Inst.GetUIConsumerNextPrice(id[0]);

        // The stored group id is handed to the message box as its callback argument, which is how
        // BuyTime receives it.
        Singleton<GMessage>.Inst.ShowMessageBox(
            GText.Get(28127),
            string.Format(GText.Get(28128), ResetTimePrice),
            null,
            0,
            null,
            0,
            GText.Get(20002),
            BuyTime,
            BuyGroupIDTemp,
            GText.Get(21557), 
            UnityEngine.TextAnchor.MiddleCenter);

    }

    private void BuyTime(GameObject Obj, int GroupId)
    {
        // The group id travels with the consume request and is read back in ClearFlagAndUpdateUI.
        Singleton<UIConsumeSys>.Inst.Send_UIConsume(BuyUIsellTemp, ClearFlagAndUpdateUI, (ushort)GroupId);
    }

    private void ClearFlagAndUpdateUI(bool success, EUISell id)
    {
        if (!success)
            return;

        // The group is recovered from the consume system's record rather than from BuyGroupIDTemp.
        ushort GroupId = Singleton<UIConsumeSys>.Inst.GetUIConsumerUniversal(id);

        // GetContinuousGroup returns null for an id it does not hold.
        GetContinuousGroup(GroupId).DelAllPassFlag();
        UI060_Treasure ui;
        // The refresh happens only when the treasure UI exists and is currently visible.
        if (MonoSingleton<UGUIManager>.Inst.TryGetUI((ushort)EUIID.UI060_Treasure, out ui) && MonoSingleton<UGUIManager>.Inst.IsUIVisible((ushort)EUIID.UI060_Treasure))
        {
            ui.Refresh();
        }
    }

    void IWatcher<sFixPlayerNotify>.OnStateChange(sFixPlayerNotify state)
    {
        UI060_Treasure ui;
        if (MonoSingleton<UGUIManager>.Inst.TryGetUI((ushort)EUIID.UI060_Treasure, out ui) && MonoSingleton<UGUIManager>.Inst.IsUIVisible((ushort)EUIID.UI060_Treasure))
        {
            ui.Refresh();
        }
    }
}
