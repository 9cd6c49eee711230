// =====================================================================================================================
//
//       filename : LvUpGuideSys.cs
//       descrip  : 等级提升界面系统
//
// ===================================================================================================================== 

using System.Collections.Generic;

/// <summary>
/// Queues level-up guide records and teach entries and shows them one at a time by opening UI 10.
/// Level notifications add level-up records. UI open and close events decide when the next entry is
/// shown.
/// </summary>
public class LvUpGuideSys : Singleton<LvUpGuideSys>, IWatcher<sLv2nExp4>, IWatcher<sUIEvent>
{
    /// <summary>
    /// Pairs a guide record with whether it was queued for a login showing, which is set through
    /// AddShowTeach(true), rather than re-queued from the entry on display.
    /// </summary>
    public class LvUpTeachInfo
    {
        public bool IsLogin;

        public sLvUpGuideType Info;

        public LvUpTeachInfo(bool islogin, sLvUpGuideType info)
        {
            IsLogin = islogin;
            Info = info;
        }
    }

    /// <summary>
    /// Holds 0 while a level-up record from mLvUpDataList is on display and 1 while a teach entry
    /// from mTeachDataList is on display.
    /// </summary>
    private byte mShowKind;

    /// <summary>
    /// Index into mData.Info.OpenFunctionAy, read by GetOpenFunction and GetTeachNo.
    /// ShowFunctionAndTeach points it at a function whose teach flag the player has not set yet,
    /// and NextFunction steps it forward.
    /// </summary>
    private int mFunctionIdx;

    /// <summary>
    /// When true, CheckAndShow shows the next entry only while UI 2 or UI 45 is visible. When
    /// false, it shows the next entry without checking any UI.
    /// </summary>
    private bool mShowInMain = true;

    /// <summary>
    /// Holds the entry on display. ShowLvUp replaces it with a new object, and
    /// ShowFunctionAndTeach replaces it with a queued object.
    /// </summary>
    private LvUpTeachInfo mData = new LvUpTeachInfo(false, default(sLvUpGuideType));

    /// <summary>
    /// First-in first-out queue with one record added per level notification; ShowLvUp takes
    /// records from the front.
    /// </summary>
    private List<sLvUpGuideType> mLvUpDataList = new List<sLvUpGuideType>();

    /// <summary>
    /// First-in first-out queue of teach entries; ShowFunctionAndTeach takes from the front, but
    /// only while UI 2 is visible.
    /// </summary>
    private List<LvUpTeachInfo> mTeachDataList = new List<LvUpTeachInfo>();

    public bool ShowInMain
    {
        get { return mShowInMain; }
        set { mShowInMain = value; }
    }

    public byte ShowKind
    {
        get { return mShowKind; }
        set { mShowKind = value; }
    }

    public int FunctionIdx
    {
        get { return mFunctionIdx; }
        set { mFunctionIdx = value; }
    }

    public int LvUpDataListCount
    {
        get { return mLvUpDataList.Count; }
    }

    /// <summary>
    /// Level-ups come first: the teach queue is only tried once this queue is empty. Example:
    /// notifications at levels 5 and 6 queue two records, so the first call shows 5, the second
    /// shows 6, and the third moves on to teach entries.
    /// </summary>
    private void ShowLvUp()
    {
        if (mLvUpDataList.Count == 0)
        {
            ShowFunctionAndTeach();
            return;
        }
        mShowKind = 0;
        // A new object is used, so the teach object that mData pointed to before is left as it
        // was.
        mData = new LvUpTeachInfo(false, mLvUpDataList[0]);
        mLvUpDataList.RemoveAt(0);
        MonoSingleton<UGUIManager>.Inst.OpenUI(10);
    }

    public void ShowFunctionAndTeach()
    {
        if (mTeachDataList.Count != 0)
        {
            // When UI 2 is hidden, the teach entry stays queued until a later call finds UI 2
            // visible.
            if (!MonoSingleton<UGUIManager>.Inst.IsUIVisible(2))
            {
                return;
            }
            mShowKind = 1;
            mData = mTeachDataList[0];
            mTeachDataList.RemoveAt(0);
            sTeachInfo teachInfo = default(sTeachInfo);
            // Entries with TeachNo 0 are skipped, and a CheckFlag of 0 never selects an entry. If
            // nothing qualifies, mFunctionIdx keeps the value it already held.
            for (int i = 0; i < mData.Info.OpenFunctionAy.Length; i++)
            {
                if (mData.Info.OpenFunctionAy[i].TeachNo != 0)
                {
                    teachInfo = Singleton<GData>.Inst.GetTeachInfo(mData.Info.OpenFunctionAy[i].TeachNo);
                    if (teachInfo.CheckFlag != 0 && !Singleton<GPlayerData>.Inst.CheckFlagAy(teachInfo.CheckFlag))
                    {
                        mFunctionIdx = i;
                        break;
                    }
                }
            }
            MonoSingleton<UGUIManager>.Inst.OpenUI(10);
        }
    }

    public void CheckAndShow()
    {
        if (mShowInMain)
        {
            if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(2) || MonoSingleton<UGUIManager>.Inst.IsUIVisible(45))
            {
                ShowLvUp();
            }
        }
        else
        {
            ShowLvUp();
        }
    }

    private void AddShowLvUp()
    {
        sLvUpGuideType lvUpGuideInfo = Singleton<GData>.Inst.GetLvUpGuideInfo(Singleton<GPlayerData>.Inst.Lv);
        // Stamps the queued record with the level just reached, which GetLv later returns while
        // this record is on display.
        lvUpGuideInfo.Lv = Singleton<GPlayerData>.Inst.Lv;
        mLvUpDataList.Add(lvUpGuideInfo);
    }

    /// <summary>
    /// With isLoginShow, queues the record for the current level with the login flag set. Otherwise
    /// it re-queues the entry now in mData, unless an entry with the same Lv is already queued.
    /// </summary>
    public void AddShowTeach(bool isLoginShow = false)
    {
        if (isLoginShow)
        {
            sLvUpGuideType lvUpGuideInfo = Singleton<GData>.Inst.GetLvUpGuideInfo(Singleton<GPlayerData>.Inst.Lv);
            LvUpTeachInfo item = new LvUpTeachInfo(true, Singleton<GData>.Inst.GetLvUpGuideInfo(Singleton<GPlayerData>.Inst.Lv));
            mTeachDataList.Add(item);
        }
        else
        {
            for (int i = 0; i < mTeachDataList.Count; i++)
            {
                if (mData.Info.Lv == mTeachDataList[i].Info.Lv)
                {
                    return;
                }
            }
            mTeachDataList.Add(mData);
        }
    }

    /// <summary>
    /// Falls back to the player's level when the displayed record's Lv is 0, as it is after Clear.
    /// </summary>
    public ushort GetLv()
    {
        if (mData.Info.Lv != 0)
        {
            return mData.Info.Lv;
        }
        return Singleton<GPlayerData>.Inst.Lv;
    }

    public string GetMsg1()
    {
        return GText.Get(mData.Info.Msg1);
    }

    public string GetMsg2()
    {
        return GText.Get(mData.Info.Msg2);
    }

    public string GetMsg3()
    {
        return GText.Get(mData.Info.Msg3);
    }

    public bool GetIsLoginTeach()
    {
        return mData.IsLogin;
    }

    public byte GetOpenSkill()
    {
        return mData.Info.OpenSkill;
    }

    /// <summary>
    /// mFunctionIdx must be a valid index into OpenFunctionAy, because this getter and GetTeachNo
    /// index the array directly.
    /// </summary>
    public byte GetOpenFunction()
    {
        return (byte)(mData.Info.OpenFunctionAy[mFunctionIdx].OpenFunction);
    }

    public byte GetTeachNo()
    {
        return mData.Info.OpenFunctionAy[mFunctionIdx].TeachNo;
    }

    /// <summary>
    /// Each notification queues one record for the player's level at that moment. Showing waits for
    /// CheckAndShow or a UI event.
    /// </summary>
    public void OnStateChange(sLv2nExp4 state)
    {
        AddShowLvUp();
    }

    /// <summary>
    /// Opening UI 2 or UI 45 shows the next queued entry. Closing UI 6 or UI 10 does so only while
    /// UI 2 is visible, so each close of UI 10 moves one step through the queues.
    /// </summary>
    public void OnStateChange(sUIEvent state)
    {
        switch (state.Action)
        {
            case EUIAct.OpenUI:
                if (state.UID == 2 || state.UID == 45)
                {
                    ShowLvUp();
                }
                break;
            case EUIAct.CloseUI:
                if (state.UID == 6 || state.UID == 10)
                {
                    if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(2))
                    {
                        ShowLvUp();
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Walks down from the player's level and returns the main button of the first NextFunction
    /// whose OpenLv is still above that level, or a default value if none is found. Example: at
    /// level 8, with no NextFunction at 8 and a button at 7 that opens at 10, that button is
    /// returned.
    /// </summary>
    public sMainBtnType GetNextFunction()
    {
        sLvUpGuideType lvUpGuideType = default(sLvUpGuideType);
        sMainBtnType sMainBtnType = default(sMainBtnType);
        for (int num = Singleton<GPlayerData>.Inst.Lv; num > 0; num--)
        {
            lvUpGuideType = Singleton<GData>.Inst.GetLvUpGuideInfo((ushort)num);
            if (lvUpGuideType.NextFunction != 0)
            {
                sMainBtnType = Singleton<GData>.Inst.GetMainBtn(lvUpGuideType.NextFunction);
                if (Singleton<GPlayerData>.Inst.Lv < sMainBtnType.OpenLv)
                {
                    return sMainBtnType;
                }
            }
        }
        return default(sMainBtnType);
    }

    /// <summary>
    /// Advances only if the next index exists and its TeachNo is nonzero. Otherwise it rewinds to 0
    /// and returns false.
    /// </summary>
    public bool NextFunction()
    {
        int num = mFunctionIdx + 1;
        if (GUtil.CheckIndex(mData.Info.OpenFunctionAy, num) && mData.Info.OpenFunctionAy[num].TeachNo != 0)
        {
            mFunctionIdx = num;
            return true;
        }
        mFunctionIdx = 0;
        return false;
    }

    /// <summary>
    /// mData is reset in place rather than replaced, so a teach object it currently refers to is
    /// changed as well.
    /// </summary>
    public void Clear()
    {
        mShowKind = 0;
        mFunctionIdx = 0;
        mShowInMain = true;
        mData.IsLogin = false;
        mData.Info = default(sLvUpGuideType);
        mLvUpDataList.Clear();
        mTeachDataList.Clear();
    }

    public void Initialization()
    {
    }

    /// <summary>
    /// OnDestroyInst removes both registrations, but only while NotifyManager still exists.
    /// </summary>
    protected override void Init()
    {
        Singleton<NotifyManager>.Inst.Register((IWatcher<sLv2nExp4>)this);
        Singleton<NotifyManager>.Inst.Register((IWatcher<sUIEvent>)this);
    }

    protected override void OnDestroyInst()
    {
        if (Singleton<NotifyManager>.IsExist)
        {
            Singleton<NotifyManager>.Inst.UnRegister((IWatcher<sLv2nExp4>)this);
            Singleton<NotifyManager>.Inst.UnRegister((IWatcher<sUIEvent>)this);
        }
    }
}
