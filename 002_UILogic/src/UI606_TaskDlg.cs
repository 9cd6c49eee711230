/*
 * Drives the game-guide screen. ReddotSys turns server-sent sReddotInfo records into ReddotInfo
 * entries, grouped into one list per EGameGuideKind main page and linked to modules from
 * ReddotModuleFactory. Each entry computes Active from level, VIP and flag limits, exposes its
 * rewards, and fires its event through an EventDecorator. ReddotSys also keeps one observer
 * subject per EReddotKind. NotifyAll refreshes the registered modules, re-sorts each page with
 * active entries first and recomputes the per-page dot flags. Click handlers change the selected
 * page or entry and then refresh UI134_GameGuide when UGUIManager finds it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public interface IEventIDGetter
{
    int EventID { get; set; }
}

public class EventIDGetter : IEventIDGetter
{
    /// <summary>
    /// Defaults to -1 until a value is set.
    /// </summary>
    private int mEventID = -1;

    public int EventID
    {
        get { return mEventID; }
        set { mEventID = value; }
    }
}

/// <summary>
/// The id is read from the getter when OnAction runs, not at construction. A later change to the
/// getter's EventID therefore still takes effect.
/// </summary>
public class EventDecorator
{
    protected IEventIDGetter mEventIDGetter;

    /// <summary>
    /// Used by subclasses; it builds its own getter, whose id starts at -1.
    /// </summary>
    protected EventDecorator() : base()
    {
        mEventIDGetter = new EventIDGetter();
    }

    public EventDecorator(IEventIDGetter idgetter)
    {
        this.mEventIDGetter = idgetter;
    }

    public void OnAction(GameObject obj)
    {
        // Triggers the event by id on the given object, with range NONE, kind E_EVENT and a final
        // argument of 0.
        Singleton<TSM_EventManager>.Inst.EventIDTrigEvent(obj, mEventIDGetter.EventID, (byte)eEvent_Range.E_RANGE_NONE, (byte)eEventKind.E_EVENT, 0);
    }
}

public class ReddotInfo
{
    int mCurrentIndex;
    sReddotInfo mData;
    ReddotModule mModule;
    EventDecorator mEventDecorator;
    /// <summary>
    /// Stays null when the prize has no Reward array. RewardCount and GetReward treat that as zero
    /// rewards.
    /// </summary>
    RewardSys.sRewardInfo[] mReward;

    public ReddotInfo(sReddotInfo data, ReddotModule module)
    {
        mData = data;
        mModule = module;

        EventIDGetter id = new EventIDGetter();
        id.EventID = (int)data.eventID;
        mEventDecorator = new EventDecorator(id);

        // The prize is looked up by the record's prizeID, and its Reward array is read right away.
        sPrizeReward[] PrizeRange = Singleton<GData>.Inst.GetPrize((ushort)data.prizeID).Reward;
        if (null != PrizeRange)
        {
            mReward = ItemIconManager.GetRewardData(PrizeRange);
        }
    }

    public int CurrentIndex
    {
        get {return mCurrentIndex; }
        set {mCurrentIndex = value; }
    }

    private bool CheckLevelLimit()
    {
        return Singleton<GPlayerData>.Inst.Level.Lv >= mData.levelLimit;
    }
    private bool CheckVipLimit()
    {
        return Singleton<GPlayerData>.Inst.VipLv >= mData.vipLimit;
    }
    private bool CheckFlagLimit()
    {
        // A flagLimit of 0 means there is no flag requirement. Any other value is checked through
        // CheckFlagAy.
        return mData.flagLimit == 0 ? true : Singleton<GPlayerData>.Inst.CheckFlagAy(mData.flagLimit);

    }

    /// <summary>
    /// All three limits must pass. For example, levelLimit 20 and vipLimit 2 with a level 25, VIP 1
    /// player gives false because of VIP. The value is recomputed on every read, so it follows
    /// player progress.
    /// </summary>
    public bool Active
    {
        get
        {
            return CheckLevelLimit() && CheckVipLimit() && CheckFlagLimit(); ;

        }
    }

    public bool isReddot
    {
        get
        {
            // Reads the module's cached flag, so it reflects the module's last CheckReddot, not a
            // fresh check.
            return null != mModule ? mModule.isReddot : false;
        }
    }
    public sReddotInfo Info
    {
        get
        {
            return mData;
        }
    }

    public bool GetReward(int index, out RewardSys.sRewardInfo reward)
    {
        // Assigned first so the out parameter has a default value on the failure path.
        reward = new RewardSys.sRewardInfo();
        if (null == mReward || false == GUtil.CheckIndex(mReward, index))
        {
            return false;
        }
        reward = mReward[index];
        return true;
    }

    public int RewardCount
    {
        get
        {
            return mReward != null ? mReward.Length : 0;
        }
    }

    public void OnAction()
    {
        // Fires the entry's event on the local player's object.
        mEventDecorator.OnAction(MonoSingleton<PlayerManager>.Inst.Self.gameObject);
    }
}
public class ReddotSys : Singleton<ReddotSys>
{
    /// <summary>
    /// Divisor used to split reddotCheckKind. For example, 12005 gives subkind 5 and main value
    /// 12000.
    /// </summary>
    const int ReddotSub_ModNum = 1000;
    int mMainPageIndex;

    ReddotInfo mSubPageInfo;

    List<ReddotInfo> mReddotInfoList;

    Dictionary<EReddotKind, Subject<EReddotKind>> mCheckReddotDic;

    Dictionary<EGameGuideKind, List<ReddotInfo>> mGameGuideUI;

    EReddotKind[] mReddotKindAy;

    EGameGuideKind[] mGameGuideKeyAy;

    int mSubPageIndex = -1;

    /// <summary>
    /// For each main page, the index of the last entry in the leading run of active entries after
    /// sorting. It is -1 when the page is empty or its first entry is inactive.
    /// </summary>
    int[] mSubPageLastActiveIndex;

    /// <summary>
    /// Indexed like mGameGuideKeyAy: slot i is the dot flag for that main page.
    /// </summary>
    bool[] mainPageReddotAy;

    public int MainPage
    {
        get { return mMainPageIndex; }
    }

    public bool[] MainPageReddot
    {
        get { return mainPageReddotAy; }
    }
    public int LastActiveCount
    {
        // Number of leading active entries on the current page, which is 0 when there are none. It
        // is meaningful only after SortPage has run.
        get { return mSubPageLastActiveIndex[mMainPageIndex] + 1; }
    }

    public ReddotInfo CurrentInfo
    {
        get { return mSubPageInfo; }
    }

    protected override void Init()
    {
        base.Init();
        mReddotInfoList = new List<ReddotInfo>();


        mCheckReddotDic = new Dictionary<EReddotKind, Subject<EReddotKind>>();
        // One subject is created for every defined EReddotKind, so Register and Notify find every
        // defined kind.
        System.Array valueArray = System.Enum.GetValues(typeof(EReddotKind));
        mReddotKindAy = new EReddotKind[valueArray.Length];

        int index = 0;
        foreach (object obj in valueArray)
        {
            mReddotKindAy[index] = (EReddotKind)obj;
            mCheckReddotDic.Add(mReddotKindAy[index], new Subject<EReddotKind>());
            index++;
        }

        mGameGuideUI = new Dictionary<EGameGuideKind, List<ReddotInfo>>();
        System.Array valueArrayGuide = System.Enum.GetValues(typeof(EGameGuideKind));
        mGameGuideKeyAy = new EGameGuideKind[valueArrayGuide.Length];

        index = 0;
        foreach (object obj in valueArrayGuide)
        {
            mGameGuideKeyAy[index] = (EGameGuideKind)obj;
            mGameGuideUI.Add(mGameGuideKeyAy[index], new List<ReddotInfo>());
            index++;
        }

        // Both arrays use the same index as mGameGuideKeyAy, which also selects the page list in
        // mGameGuideUI.
        mainPageReddotAy = new bool[mGameGuideKeyAy.Length];

        mSubPageLastActiveIndex = new int[mGameGuideKeyAy.Length];
    }


    protected override void OnDestroyInst()
    {
        mReddotInfoList = null;

        foreach (object obj in System.Enum.GetValues(typeof(EReddotKind)))
        {
            EReddotKind kind = (EReddotKind)obj;

            if (mCheckReddotDic.ContainsKey(kind))
            {
                // Drops the watchers each subject holds.
                mCheckReddotDic[kind].Clear();
            }
        }

        base.OnDestroyInst();
    }

    public void Register(EReddotKind kind, IWatcher<EReddotKind> ireddot)
    {
        // Values not present in the dictionary are ignored without error.
        if (mCheckReddotDic.ContainsKey(kind))
        {
            mCheckReddotDic[kind].Register(ireddot);
        }
    }

    public void UnRegister(EReddotKind kind, IWatcher<EReddotKind> ireddot)
    {
        if (mCheckReddotDic.ContainsKey(kind))
        {
            mCheckReddotDic[kind].UnRegister(ireddot);
        }
    }

    public void Notify(EReddotKind kind)
    {
        if (mCheckReddotDic.ContainsKey(kind))
        {
            mCheckReddotDic[kind].Notify(kind);
        }
    }

    public void NotifyAll()
    {
        // Modules are notified first so their cached flags refresh before sorting and the page
        // check. Modules that wait for a server reply update later, so their new value only shows
        // on a following NotifyAll or CheckMainPageReddot.
        foreach (EReddotKind kind in mCheckReddotDic.Keys)
        {
            mCheckReddotDic[kind].Notify(kind);
        }



        SortPage();

        CheckMainPageReddot();
    }

    /// <summary>
    /// Comparison for List.Sort: active entries come before inactive ones, then entries are ordered
    /// by ascending Info.index. For example, an active entry with index 5 sorts before an inactive
    /// one with index 1.
    /// </summary>
    int SortItem(ReddotInfo a, ReddotInfo b)
    {
        if(a.Active==true && b.Active == false)
        {
            return -1;
        }

        if (a.Active == false && b.Active == true)
        {
            return 1;
        }

        if (a.Info.index > b.Info.index)
        {
            return 1;
        }
        else if (a.Info.index < b.Info.index)
        {
            return -1;
        }

        return 0;
    }

    void CountLastActive()
    {
        for (int i = 0; i < mGameGuideKeyAy.Length; i++)
        {
            var d = mGameGuideUI[mGameGuideKeyAy[i]];

            int LastActiveIndex = -1;

            for (int j = 0; j < d.Count; j++)
            {
                // Stops at the first inactive entry, relying on SortPage having put active entries
                // first. For example, an Active pattern of true, true, false gives 1.
                if (false == d[j].Active)
                    break;
                LastActiveIndex++;
            }
            mSubPageLastActiveIndex[i] = LastActiveIndex;
        }
    }

    public void SortPage()
    {
        for (int i = 0; i < mGameGuideKeyAy.Length; i++)
        {
            mGameGuideUI[mGameGuideKeyAy[i]].Sort(SortItem);
        }

        CountLastActive();
    }

    public void CheckMainPageReddot()
    {
        for (int i = 0; i < mGameGuideKeyAy.Length; i++)
        {
            var c = mGameGuideUI[mGameGuideKeyAy[i]];

            mainPageReddotAy[i] = false;
            for (int j = 0; j < c.Count; j++)
            {
                // A page is flagged only by an entry that is both active and currently dotted.
                if (c[j].Active == true && c[j].isReddot == true)
                {
                    mainPageReddotAy[i] = true;
                    break;
                }
            }

        }
    }

    public void SetReddotInfo(List<sReddotInfo> info)
    {
        for (int i = 0; i < info.Count; i++)
        {
            // The remainder is the subkind and the rest is the main kind. For example, 3007 gives
            // subkind 7 and main value 3000.
            int ReddotSub = info[i].reddotCheckKind % ReddotSub_ModNum;
            int ReddotMain = info[i].reddotCheckKind - ReddotSub;

            EReddotKind kind = EnumUtil.ToEnum<EReddotKind>(ReddotMain);
            ReddotModule module = ReddotModuleFactory.GetReddotModule(kind, ReddotSub);

            var d = new ReddotInfo(info[i], module);
            // Entries are appended and nothing clears the lists, so calling this again with the
            // same records adds duplicates.
            mReddotInfoList.Add(d);
            // The page comes from the record's own kind, which must be a defined EGameGuideKind,
            // or the dictionary indexer throws.
            mGameGuideUI[d.Info.kind].Add(d);
            // NoReddot entries are not registered, so Notify never rechecks them.
            if (kind != EReddotKind.NoReddot)
            {
                Register(kind, module);
            }
        }
    }

    void OnRefreshMainPageKind()
    {
        UI134_GameGuide gameGuildDlgPointer = null;

        if (MonoSingleton<UGUIManager>.Inst.TryGetUI<UI134_GameGuide>(UGUIManager.EUIType.NormalUI, out gameGuildDlgPointer))
        {
            gameGuildDlgPointer.OnRefreshMainPageKind(MainPage, CurrentInfo);
        }
    }

    void OnRefreshSubPageKind()
    {
        UI134_GameGuide gameGuildDlgPointer = null;

        if (MonoSingleton<UGUIManager>.Inst.TryGetUI<UI134_GameGuide>(UGUIManager.EUIType.NormalUI, out gameGuildDlgPointer))
        {
            gameGuildDlgPointer.OnRefreshSubPageKind(CurrentInfo);
        }
    }

    public void SetMainPage(int index)
    {
        mMainPageIndex = index;
    }

    public void OnMainPageClick(int index)
    {
        if (false == GUtil.CheckIndex(mGameGuideKeyAy, index))
        {
            return;
        }
        mMainPageIndex = index;

        EGameGuideKind type = mGameGuideKeyAy[index];

        // Cleared first so a page with no active entry leaves no selection; OnActionClick then
        // does nothing.
        mSubPageInfo = null;
        if (mGameGuideUI.ContainsKey(type))
        {
            for (int i = 0; i < mGameGuideUI[type].Count; i++)
            {
                // Picks the first active entry. After SortPage, that is the page's first entry
                // whenever any entry is active.
                if (mGameGuideUI[type][i].Active)
                {
                    mSubPageInfo = mGameGuideUI[type][i];
                    break;
                }
            }
        }
        OnRefreshMainPageKind();
    }

    public void OnSubPageClick(int index)
    {
        // An index at or past the page's entry count is ignored, and the current selection stays.
        if (mGameGuideUI[mGameGuideKeyAy[mMainPageIndex]].Count <= index)
        {
            return;
        }
        ReddotInfo info = mGameGuideUI[mGameGuideKeyAy[mMainPageIndex]][index];

        mSubPageIndex = index;
        mSubPageInfo = info;

        OnRefreshSubPageKind();
    }

    public void OnActionClick()
    {
        if (CurrentInfo != null)
        {
            CurrentInfo.OnAction();
        }
    }

    public ReddotInfo GetReddotInfo(int index)
    {
        List<ReddotInfo> infoAy = null;
        // Returns null when the current page has no entry at that index.
        if (mGameGuideUI.TryGetValue(mGameGuideKeyAy[mMainPageIndex], out infoAy) && infoAy.Count > 0 && infoAy.Count > index)
        {
            return infoAy[index];
        }
        return null;
    }
}
