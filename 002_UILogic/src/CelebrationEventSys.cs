using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The celebration events (screen 90), opened from the main screen for the first seven days
/// (activity 22) or for the active events (activity 65). The opening activity gives the final
/// reward; the activities of that kind (sActData.UIKind) are the pages, a day each, and each
/// page's prize table (sActPrize.InfoAy) holds three tabs of TAB_EVENT_NUM events. An event's
/// progress comes from its activity package, and its prize is claimed through ActiveSys.
/// </summary>
public class CelebrationEventSys : Singleton<CelebrationEventSys>
{
    public struct sFinalRewardData
    {
        public ActivePackage ActivePackage;
        public int ActDay;
        public int EventEndDay;
        public int GetFinalRewardDay;
        public ushort DynFlagID;
    }

    public const ushort FIRST_7_DAY = 22;
    public const ushort ACTIVE_EVENT = 65;
    public const int PAGE_NUM = 7;
    public const int TAB_NUM = 3;
    public const int TAB_EVENT_NUM = 10;

    private ushort mKind = FIRST_7_DAY;
    private List<ushort> mPageActAy = new List<ushort>();
    private Dictionary<ushort, ActivePackage> mPackageAy = new Dictionary<ushort, ActivePackage>();
    private sActiveEventData[] mFinalRewardActiveAy = new sActiveEventData[0];
    private int mWaitCount;

    public sFinalRewardData FinalRewardData;
    public bool UIMainFirst7DayPointShow;
    public bool UIMainActiveEventPointShow;
    public bool UIMainFirst7DayEventIconShow;
    public bool UIMainActiveEventIconShow;

    public sActiveEventData[] FinalRewardActiveAy { get { return mFinalRewardActiveAy; } }

    /// <summary>
    /// Activity answers are still awaited.
    /// </summary>
    public bool IsUpdataWaitServer { get { return mWaitCount > 0; } }

    private UI090_CelebrationEvent UI
    {
        get { return MonoSingleton<UGUIManager>.Inst.GetUIComponent(90) as UI090_CelebrationEvent; }
    }

    /// <summary>
    /// Which of the two entries the main screen shows: an activity that is open.
    /// </summary>
    public void CheckMainBtnShow()
    {
        UIMainFirst7DayEventIconShow = IsOpen(FIRST_7_DAY);
        UIMainActiveEventIconShow = IsOpen(ACTIVE_EVENT);
    }

    private static bool IsOpen(ushort actID)
    {
        return Singleton<GData>.Inst.GetFirstMatchedActData(actID).ActID == actID;
    }

    /// <summary>
    /// Opens the screen for one entry once its activities are asked.
    /// </summary>
    public void OpenUIReday(ushort kind)
    {
        if (mKind != kind)
        {
            mKind = kind;
            mPageActAy.Clear();
        }
        CheckInit();
        MonoSingleton<UGUIManager>.Inst.NextPage(90, kind);
    }

    /// <summary>
    /// Asks the opening activity and the pages' activities.
    /// </summary>
    public void CheckInit()
    {
        mPageActAy.Clear();
        foreach (sActData act in Singleton<GData>.Inst.GetActData().Values)
        {
            if (act.UIKind == mKind && act.ActID != mKind && !mPageActAy.Contains(act.ActID))
            {
                mPageActAy.Add(act.ActID);
            }
        }
        mPageActAy.Sort();
        if (mPageActAy.Count > PAGE_NUM)
        {
            mPageActAy.RemoveRange(PAGE_NUM, mPageActAy.Count - PAGE_NUM);
        }
        mWaitCount = mPageActAy.Count + 1;
        Singleton<ActiveSys>.Inst.Send_UpdateActive(mKind, OnFinalPackage);
        for (int i = 0; i < mPageActAy.Count; i++)
        {
            Singleton<ActiveSys>.Inst.Send_UpdateActive(mPageActAy[i], OnPagePackage);
        }
    }

    private void OnFinalPackage(bool success, ActivePackage package)
    {
        mWaitCount--;
        if (!success || package == null)
        {
            return;
        }
        sActData act = package.GetActData();
        FinalRewardData.ActivePackage = package;
        FinalRewardData.ActDay = package.GetActDay();
        FinalRewardData.EventEndDay = act.CommonValueAy != null && act.CommonValueAy.Length > 0 ? act.CommonValueAy[0] : PAGE_NUM;
        FinalRewardData.GetFinalRewardDay = act.CommonValueAy != null && act.CommonValueAy.Length > 1 ? act.CommonValueAy[1] : PAGE_NUM;
        FinalRewardData.DynFlagID = (ushort)package.GetDataValue(0);
        mPackageAy[mKind] = package;
        mFinalRewardActiveAy = BuildEvents(mKind, 0, package.GetPrize().InfoAy != null ? package.GetPrize().InfoAy.Length : 0).ToArray();
    }

    private void OnPagePackage(bool success, ActivePackage package)
    {
        mWaitCount--;
        if (success && package != null)
        {
            mPackageAy[package.GetActData().ActID] = package;
        }
    }

    /// <summary>
    /// The events of an activity's prize table from index start, count of them.
    /// </summary>
    private List<sActiveEventData> BuildEvents(ushort actID, int start, int count)
    {
        List<sActiveEventData> list = new List<sActiveEventData>();
        ActivePackage package;
        if (!mPackageAy.TryGetValue(actID, out package))
        {
            return list;
        }
        sActPrize prize = package.GetPrize();
        if (prize.InfoAy == null)
        {
            return list;
        }
        for (int i = start; i < start + count && i < prize.InfoAy.Length; i++)
        {
            if (prize.InfoAy[i].PrizeID == 0)
            {
                continue;
            }
            sActiveEventData data = new sActiveEventData(true);
            data.ID = (ushort)(actID * 100 + i);
            data.EventKind = package.ActKind;
            data.ProgressRate[0] = package.GetDataValue(i);
            // goal, reward, flag and the title from the prize record's explanation text
            data.UpdateEventData(prize.InfoAy[i]);
            UpdateEventInfo(ref data, false);
            list.Add(data);
        }
        return list;
    }

    /// <summary>
    /// An event's state: 2 claimed, 1 reached and claimable, 0 not yet.
    /// </summary>
    public void UpdateEventInfo(ref sActiveEventData data, bool refreshProgress)
    {
        if (refreshProgress)
        {
            ActivePackage package;
            if (mPackageAy.TryGetValue((ushort)(data.ID / 100), out package))
            {
                data.ProgressRate[0] = package.GetDataValue(data.ID % 100);
            }
        }
        if (Singleton<GPlayerData>.Inst.CheckFlagAy(data.GetFlagID))
        {
            data.GetFlag = 2;
        }
        else
        {
            data.GetFlag = (byte)(data.ProgressRate[0] >= data.ProgressRate[1] ? 1 : 0);
        }
    }

    private ushort GetPageAct(int page)
    {
        return page >= 0 && page < mPageActAy.Count ? mPageActAy[page] : (ushort)0;
    }

    public uint[] GetEventTitleArray(int page)
    {
        ushort actID = GetPageAct(page);
        if (actID == 0)
        {
            return null;
        }
        uint[] titleAy = new uint[TAB_NUM];
        sActData act = Singleton<GData>.Inst.GetFirstMatchedActData(actID);
        for (int i = 0; i < TAB_NUM; i++)
        {
            titleAy[i] = act.ActName;
        }
        return titleAy;
    }

    public int GetActiveEventDataListCount(int page, int tab)
    {
        return BuildEvents(GetPageAct(page), tab * TAB_EVENT_NUM, TAB_EVENT_NUM).Count;
    }

    /// <summary>
    /// The page's events, TAB_EVENT_NUM places a tab, with their red dots.
    /// </summary>
    public sSimpleActiveEventSequence[] GetActiveEventDataArray(int page)
    {
        ushort actID = GetPageAct(page);
        if (actID == 0)
        {
            return null;
        }
        sSimpleActiveEventSequence[] ay = new sSimpleActiveEventSequence[TAB_NUM * TAB_EVENT_NUM];
        for (int tab = 0; tab < TAB_NUM; tab++)
        {
            List<sActiveEventData> list = BuildEvents(actID, tab * TAB_EVENT_NUM, TAB_EVENT_NUM);
            for (int i = 0; i < list.Count; i++)
            {
                ay[tab * TAB_EVENT_NUM + i].ID = list[i].ID;
                ay[tab * TAB_EVENT_NUM + i].bShowPoint = list[i].GetFlag == 1;
            }
        }
        return ay;
    }

    public sActiveEventData GetActiveEventData(int page, int tab, ushort id)
    {
        List<sActiveEventData> list = BuildEvents(GetPageAct(page), tab * TAB_EVENT_NUM, TAB_EVENT_NUM);
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].ID == id)
            {
                return list[i];
            }
        }
        return new sActiveEventData();
    }

    /// <summary>
    /// A page has a claimable event (pages past the activity's day are closed).
    /// </summary>
    public bool GetPageRedPointState(ushort kind, int page, bool checkDay)
    {
        if (checkDay && page >= FinalRewardData.ActDay)
        {
            return false;
        }
        sSimpleActiveEventSequence[] ay = GetActiveEventDataArray(page);
        if (ay == null)
        {
            return false;
        }
        for (int i = 0; i < ay.Length; i++)
        {
            if (ay[i].bShowPoint)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The main screen's dot for an entry: any page with something to claim.
    /// </summary>
    public void UpdateMainUIPoint(ushort kind)
    {
        bool show = false;
        for (int page = 0; page < PAGE_NUM && !show; page++)
        {
            show = GetPageRedPointState(kind, page, true);
        }
        if (kind == FIRST_7_DAY)
        {
            UIMainFirst7DayPointShow = show;
        }
        else if (kind == ACTIVE_EVENT)
        {
            UIMainActiveEventPointShow = show;
        }
    }

    /// <summary>
    /// An event row clicked: its prize is claimed when it can be.
    /// </summary>
    public void ActiveEventClickEvent(GameObject obj, int id)
    {
        ushort actID = (ushort)(id / 100);
        int idx = id % 100;
        List<sActiveEventData> list = BuildEvents(actID, idx, 1);
        if (list.Count == 0 || list[0].GetFlag != 1 || IsUpdataWaitServer)
        {
            return;
        }
        mWaitCount = 1;
        TPacket.PushByte((byte)idx);
        TPacket.SendBufToTemp();
        Singleton<ActiveSys>.Inst.Send_TackActivePrize(actID, TPacket.TempBuf);
    }

    public void SendFinalRewardReceive()
    {
        if (IsUpdataWaitServer)
        {
            return;
        }
        mWaitCount = 1;
        Singleton<ActiveSys>.Inst.Send_TackActivePrize(mKind);
    }

    public void ActiveEventReceiveCallback(bool success)
    {
        UpdateWaitStateClear();
        if (success)
        {
            CheckInit();
            UpdateMainUIPoint(mKind);
        }
    }

    public void FinalRewardReceiveCallback(bool success)
    {
        ActiveEventReceiveCallback(success);
    }

    public void UpdateWaitStateClear()
    {
        mWaitCount = 0;
    }

    public void Clear()
    {
        mPageActAy.Clear();
        mPackageAy.Clear();
        mFinalRewardActiveAy = new sActiveEventData[0];
        FinalRewardData = new sFinalRewardData();
        mWaitCount = 0;
        UIMainFirst7DayPointShow = false;
        UIMainActiveEventPointShow = false;
        UIMainFirst7DayEventIconShow = false;
        UIMainActiveEventIconShow = false;
    }
}
