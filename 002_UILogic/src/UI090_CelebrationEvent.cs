/*
 * Drives a paged event window. On load it finds any unassigned widgets by child name and hides
 * every marker once. After each show, Update waits until CelebrationEventSys has data, then
 * enables pages, sets locks and red points, and opens page 0. Pages 0 to 6 show the active-events
 * panel: its tab texts and red points come from CelebrationEventSys, and OnUpdateEventItem fills a
 * given scroll row from the current page and tab. Page 7 shows the final-reward panel, filled by
 * UpdateFinalRewardInfo, and ShowWindows switches between the two panels. Update also counts down
 * to the event end and leaves the window through UGUIManager when time runs out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class UI090_CelebrationEvent : BaseUGUI
{
    /// <summary>
    /// Hero reward slot that wraps an ActiveEventUnit.SRewardItem and adds a name label, star
    /// images and an info button, each looked up under the base item's panel when left unassigned.
    /// </summary>
    [Serializable]
    public struct SHeroItem
    {
        public ActiveEventUnit.SRewardItem BaseItem;
        public Text HeroName;
        public Image[] Star;
        public Button btnInfo;

        /// <summary>
        /// BaseItem must load first because every lookup below searches under BaseItem.Panel. Star
        /// must already be sized, and only its null slots are filled: slot i comes from the child
        /// Star_i under HeroStar, so a three-slot array looks up Star_0, Star_1 and Star_2.
        /// </summary>
        public void OnLoadComplete(GameObject Target, string Name)
        {
            BaseItem.OnLoadComplete(Target, Name);
            if (HeroName == null)
            {
                HeroName = ComponentUtil.GetComponentInChild<Text>(BaseItem.Panel, "txtHeroName");
            }

            RectTransform Tar = ComponentUtil.GetComponentInChild<RectTransform>(BaseItem.Panel, "HeroStar");
            for (int i = 0, max = Star.Length; i < max; ++i)
            {
                if (Star[i] == null)
                {
                    string str = string.Format("Star_{0}", i);
                    Star[i] = ComponentUtil.GetComponentInChild<Image>(Tar.gameObject, str);
                }
            }

            if (btnInfo == null)
            {
                btnInfo = ComponentUtil.GetComponentInChild<Button>(BaseItem.Panel, "btnHeroInfo");
            }
        }
    }

    /// <summary>
    /// Which right-hand panel ShowWindows last opened: 1 for the active-events list, 2 for the
    /// final reward. Update refreshes the scroll view on request only while it is 1.
    /// </summary>
    private int m_iShowType = 0;

    //top
    public Text m_EndInfo;
    public Text m_EndDay;
    public Button m_btnUIClose;

    //left
    public int m_ShowPage;
    public MultiGroupManager m_PageGroupManager;
    /// <summary>
    /// One select image per page button. The page index in m_ShowPage says which one is currently
    /// switched on.
    /// </summary>
    public Image[] m_imgPageSelect;
    public Image[] m_imgPageRedPoint;
    /// <summary>
    /// One entry fewer than the page buttons: entry i belongs to page button i + 1, since page 0
    /// never shows a lock.
    /// </summary>
    public Image[] m_imgPageLock;
    public Button m_btnFinalRewardShow;

    //right
    //scroll system show
    public RectTransform m_ActiveEventsPanel;
    public MultiGroupManager m_TabGroupManager;
    public Image[] m_imgTabRedPoint;
    public InfiniteScrollSys m_isActiveEventsScrollSys;
    /// <summary>
    /// Row count for the current page and tab, set in OnMainTabClickEvent. It sizes the scroll list
    /// and bounds the row indexes OnUpdateEventItem accepts.
    /// </summary>
    private int m_iEventCountMax;
    /// <summary>
    /// Cache of the ActiveEventUnit components on the scroll list's items, rebuilt by
    /// UpdateActiveEventsUnitList only when the item count changes.
    /// </summary>
    public List<ActiveEventUnit> m_ActiveEventsUnitList = new List<ActiveEventUnit>();

    //get Final reward show
    public RectTransform m_FinalRewardPanel;
    public Text m_FinalRewardTitle;
    public Text m_FinalRewardInfo;
    public Text m_FractionNumNow;
    public Text m_RewardInfoNow;
    public Text m_RewardRateNow;
    public Text m_RewardInfoNext;
    public Text m_RewardRateNext;
    public Button m_btnFinalRewardGet;
    public MultiGroupManager m_btnFinalRewardManager;
    public SHeroItem m_HeroItem;
    public sItemIcon m_FinalRewardItem;

    /// <summary>
    /// Lets the body of Init run once; Init clears it at its end.
    /// </summary>
    private bool m_bRedayInit = true;
    /// <summary>
    /// Guards the single CelebrationEventSys.CheckInit call made on the first show by either OnShow
    /// overload.
    /// </summary>
    private bool m_bFirstOpen = true;
    /// <summary>
    /// Set on each show. Update clears it after rebuilding page state, so the rebuild happens once
    /// per show, as soon as the system has data.
    /// </summary>
    private bool m_bCheckData = true;
    /// <summary>
    /// Update reads this and clears it, refreshing the scroll view first when the list panel is the
    /// one shown.
    /// </summary>
    private bool UpdateScrollSysView = false;
    /// <summary>
    /// Taken from the first page argument in OnShow(int[]) and reset to 0 on hide. It is passed to
    /// CelebrationEventSys for page red-point state and for the main UI point update.
    /// </summary>
    private ushort ShowKind = 0;
    void Start()
    {
    }
    /// <summary>
    /// Resolves each widget not already assigned by walking named children of G_top, G_left and
    /// G_right, then calls Init. Order matters: the page and tab arrays are sized from their
    /// MultiGroupManager button counts, so each manager is found before its arrays. The
    /// final-reward item fields also build on one another: ColorLv gives Self, and Self gives
    /// Button, Name, Num, Icon and MuitlImage.
    /// </summary>
    protected override void OnLoadComplete()
    {
        RectTransform tarTop = ComponentUtil.GetComponentInChild<RectTransform>(gameObject, "G_top");
        RectTransform tarEndTime = ComponentUtil.GetComponentInChild<RectTransform>(tarTop.gameObject, "EndTimeInfo");
        if (m_EndInfo == null)
        {
            m_EndInfo = ComponentUtil.GetComponentInChild<Text>(tarEndTime.gameObject, "EndInfo");
        }
        if (m_EndDay == null)
        {
            m_EndDay = ComponentUtil.GetComponentInChild<Text>(tarEndTime.gameObject, "EndDay");
        }
        if (m_btnUIClose == null)
        {
            m_btnUIClose = ComponentUtil.GetComponentInChild<Button>(tarTop.gameObject, "BtnClose");
        }

        RectTransform tarLeft = ComponentUtil.GetComponentInChild<RectTransform>(gameObject, "G_left");
        if (m_PageGroupManager == null)
        {
            m_PageGroupManager = ComponentUtil.GetComponentInChild<MultiGroupManager>(tarLeft.gameObject, "PageGroup");
        }
        // An empty array is sized to one slot per page button. A pre-filled array keeps its
        // length, and only its null slots are looked up.
        if (m_imgPageSelect.Length == 0)
        {
            m_imgPageSelect = new Image[m_PageGroupManager.m_ButtonGroup.BtnColorManagerAy.Length];
        }
        for (int i = 0, max = m_imgPageSelect.Length; i < max; ++i)
        {
            if (m_imgPageSelect[i] == null)
            {
                GameObject tempObj = m_PageGroupManager.m_ButtonGroup.BtnColorManagerAy[i].Panel;
                m_imgPageSelect[i] = ComponentUtil.GetComponentInChild<Image>(tempObj, "imgSelect");
            }
        }
        if (m_imgPageRedPoint.Length == 0)
        {
            m_imgPageRedPoint = new Image[m_PageGroupManager.m_ButtonGroup.BtnColorManagerAy.Length];
        }
        for (int i = 0, max = m_imgPageRedPoint.Length; i < max; ++i)
        {
            if (m_imgPageRedPoint[i] == null)
            {
                GameObject tempObj = m_PageGroupManager.m_ButtonGroup.BtnColorManagerAy[i].Panel;
                m_imgPageRedPoint[i] = ComponentUtil.GetComponentInChild<Image>(tempObj, "imgRedPoint");
            }
        }
        if (m_imgPageLock.Length == 0)
        {
            // Example: with 8 page buttons this makes 7 lock slots, filled from buttons 1 through
            // 7.
            m_imgPageLock = new Image[m_PageGroupManager.m_ButtonGroup.BtnColorManagerAy.Length-1];
        }
        for (int i = 0, max = m_imgPageLock.Length; i < max; ++i)
        {
            int closeIdx = i + 1;
            if (m_imgPageLock[i] == null)
            {
                GameObject tempObj = m_PageGroupManager.m_ButtonGroup.BtnColorManagerAy[closeIdx].Panel;
                m_imgPageLock[i] = ComponentUtil.GetComponentInChild<Image>(tempObj, "imgLock");
            }
        }
        if (m_btnFinalRewardShow == null)
        {
            m_btnFinalRewardShow = ComponentUtil.GetComponentInChild<Button>(tarLeft.gameObject, "BtnFinalRewardShow");
        }

        RectTransform tarRight = ComponentUtil.GetComponentInChild<RectTransform>(gameObject, "G_right");
        if (m_ActiveEventsPanel == null)
        {
            m_ActiveEventsPanel = ComponentUtil.GetComponentInChild<RectTransform>(tarRight.gameObject, "ActiveEventsPanel");
        }
        if (m_TabGroupManager == null)
        {
            m_TabGroupManager = ComponentUtil.GetComponentInChild<MultiGroupManager>(m_ActiveEventsPanel.gameObject, "TabGroup");
        }
        if (m_isActiveEventsScrollSys == null)
        {
            m_isActiveEventsScrollSys = ComponentUtil.GetComponentInChild<InfiniteScrollSys>(m_ActiveEventsPanel.gameObject, "ScrollSystem");
        }
        if (m_imgTabRedPoint.Length == 0)
        {
            m_imgTabRedPoint = new Image[m_TabGroupManager.m_ButtonGroup.BtnColorManagerAy.Length];
        }
        for (int i = 0, max = m_imgTabRedPoint.Length; i < max; ++i)
        {
            if (m_imgTabRedPoint[i] == null)
            {
                GameObject tempObj = m_TabGroupManager.m_ButtonGroup.BtnColorManagerAy[i].Panel;
                m_imgTabRedPoint[i] = ComponentUtil.GetComponentInChild<Image>(tempObj, "imgRedPoint");
            }
        }

        if (m_FinalRewardPanel == null)
        {
            m_FinalRewardPanel = ComponentUtil.GetComponentInChild<RectTransform>(tarRight.gameObject, "FinalRewardPanel");
        }
        if (m_FinalRewardTitle == null)
        {
            m_FinalRewardTitle = ComponentUtil.GetComponentInChild<Text>(m_FinalRewardPanel.gameObject, "txtTitle");
        }
        if (m_FinalRewardInfo == null)
        {
            m_FinalRewardInfo = ComponentUtil.GetComponentInChild<Text>(m_FinalRewardPanel.gameObject, "FinalRewardInfo");
        }
        if (m_FractionNumNow == null)
        {
            m_FractionNumNow = ComponentUtil.GetComponentInChild<Text>(m_FinalRewardPanel.gameObject, "FractionNumNow");
        }
        if (m_RewardInfoNow == null)
        {
            m_RewardInfoNow = ComponentUtil.GetComponentInChild<Text>(m_FinalRewardPanel.gameObject, "RewardInfoNow");
        }
        if (m_RewardRateNow == null)
        {
            m_RewardRateNow = ComponentUtil.GetComponentInChild<Text>(m_FinalRewardPanel.gameObject, "RewardRateNow");
        }
        if (m_RewardInfoNext == null)
        {
            m_RewardInfoNext = ComponentUtil.GetComponentInChild<Text>(m_FinalRewardPanel.gameObject, "RewardInfoNext");
        }
        if (m_RewardRateNext == null)
        {
            m_RewardRateNext = ComponentUtil.GetComponentInChild<Text>(m_FinalRewardPanel.gameObject, "RewardRateNext");
        }
        if (m_btnFinalRewardGet == null)
        {
            m_btnFinalRewardGet = ComponentUtil.GetComponentInChild<Button>(m_FinalRewardPanel.gameObject, "btnFinalRewardGet");
        }
        if(m_btnFinalRewardManager == null)
        {
            // The manager sits on the panel object itself rather than on a child, so GetComponent
            // is used here.
            m_btnFinalRewardManager = m_FinalRewardPanel.GetComponent<MultiGroupManager>();
        }
        if (m_FinalRewardItem.ColorLv == null)
        {
            m_FinalRewardItem.ColorLv = ComponentUtil.GetComponentInChild<Image>(m_FinalRewardPanel.gameObject, "HeroBG");
        }
        if (m_FinalRewardItem.Self == null)
        {
            m_FinalRewardItem.Self = m_FinalRewardItem.ColorLv.gameObject;
        }
        if (m_FinalRewardItem.Button == null)
        {
            m_FinalRewardItem.Button = m_FinalRewardItem.Self.GetComponent<Button>();
        }
        if (m_FinalRewardItem.Name == null)
        {
            m_FinalRewardItem.Name = ComponentUtil.GetComponentInChild <Text>(m_FinalRewardItem.Self, "txtHeroName");
        }
        if (m_FinalRewardItem.Num == null)
        {
            m_FinalRewardItem.Num = ComponentUtil.GetComponentInChild<Text>(m_FinalRewardItem.Self, "txtNum");
        }
        if (m_FinalRewardItem.Icon == null)
        {

            m_FinalRewardItem.Icon = ComponentUtil.GetComponentInChild<Image>(m_FinalRewardItem.Self, "imgIcon");
        }
        if (m_FinalRewardItem.MuitlImage == null)
        {
            m_FinalRewardItem.MuitlImage = ComponentUtil.GetComponentInChild<Image>(m_FinalRewardItem.Self, "MuitlImage");
        }

        // Init must come after all lookups because it hides the images just found.
        this.Init();
    }

    protected override void InitBtnFunc()
    {
        
    }

    /// <summary>
    /// Runs its body once: it initializes the scroll system and hides every page select, page red
    /// point, lock and tab red point, so only state set later by Update is visible. m_ShowPage
    /// starts at 1, so the first OnMainPageClickEvent(0) turns off page 1's select image before
    /// turning on page 0's.
    /// </summary>
    public void Init()
    {
        if(!m_bRedayInit)
        {
            return;
        }
        m_isActiveEventsScrollSys.Init();
        for (int i = 0, max = m_imgPageSelect.Length; i < max; ++i)
        {
            m_imgPageSelect[i].gameObject.SetActive(false);
        }
        for (int i = 0, max = m_imgPageRedPoint.Length; i < max; ++i)
        {
            m_imgPageRedPoint[i].gameObject.SetActive(false);
        }
        for (int i = 0, max = m_imgPageLock.Length; i < max; ++i)
        {
            m_imgPageLock[i].gameObject.SetActive(false);
        }
        for (int i = 0, max = m_imgTabRedPoint.Length; i < max; ++i)
        {
            m_imgTabRedPoint[i].gameObject.SetActive(false);
        }

        m_bRedayInit = false;
        m_ShowPage = 1;
    }

    /// <summary>
    /// On show, triggers CheckInit the first time only, requests a page rebuild in Update, and
    /// hides the final-reward panel until a page click opens it. On hide, pushes the current
    /// ShowKind to the main UI point update when UIMainFirst7DayPointShow is set, then clears
    /// ShowKind.
    /// </summary>
    protected override void OnShow(bool show)
    {
        if (show)
        {
            if (m_bFirstOpen)
            {
                Singleton<CelebrationEventSys>.Inst.CheckInit();
                m_bFirstOpen = false;
            }
            m_bCheckData = true;
            m_FinalRewardPanel.gameObject.SetActive(false);
        }
        else
        {
            if(Singleton<CelebrationEventSys>.Inst.UIMainFirst7DayPointShow)
            {
                Singleton<CelebrationEventSys>.Inst.UpdateMainUIPoint(ShowKind);
            }
            ShowKind = 0;
        }
    }

    /// <summary>
    /// Does the same show steps as OnShow(true), but first records pageAy[0], cast to ushort, as
    /// ShowKind. pageAy needs at least one element.
    /// </summary>
    protected override void OnShow(int[] pageAy)
    {
        ShowKind = (ushort)pageAy[0];
        if (m_bFirstOpen)
        {
            Singleton<CelebrationEventSys>.Inst.CheckInit();
            m_bFirstOpen = false;
        }
        m_bCheckData = true;
        m_FinalRewardPanel.gameObject.SetActive(false);
    }

    public override string ResName
    {
        get
        {
            return "UI090";
        }
    }

    /// <summary>
    /// Does three jobs each frame: a requested scroll refresh, the page rebuild after each show,
    /// and the end-time countdown.
    /// </summary>
    void Update()
    {
        if (UpdateScrollSysView)
        {
            if (m_iShowType == 1)
            {
                UpdateActiveEventScrollSystemView(0);
            }
            UpdateScrollSysView = false;
        }

        // The rebuild waits until the system is no longer waiting on the server and holds
        // final-reward entries, so m_bCheckData may stay set for several frames.
        if (m_bCheckData && !Singleton<CelebrationEventSys>.Inst.IsUpdataWaitServer &&
            Singleton<CelebrationEventSys>.Inst.FinalRewardActiveAy.Length > 0)
        {
            for (int i = 0, max = m_PageGroupManager.m_ButtonGroup.BtnColorManagerAy.Length; i < max; ++i)
            {
                int max_Day = Singleton<CelebrationEventSys>.Inst.FinalRewardData.ActDay;
                // Pages below ActDay are clickable. Example: ActDay 3 enables pages 0, 1 and 2 and
                // shows the locks of pages 3 and up. Page 0 has no lock slot, hence the i > 0 test
                // and the i - 1 index.
                m_PageGroupManager.SetButtonInteractable(i, i < max_Day);
                
                //lock
                int closeIdx = i - 1;
                if(i > 0)
                {
                    m_imgPageLock[closeIdx].gameObject.SetActive(i >= max_Day);
                }
            }
            UpdatePageRedPoint();
            // Opening page 0 also fills its tabs and opens the list panel through ShowWindows.
            OnMainPageClickEvent(0);
            m_bCheckData = false;
        }

        if(Singleton<CelebrationEventSys>.Inst.FinalRewardData.ActivePackage != null)
        {
            CelebrationEventSys.sFinalRewardData data = Singleton<CelebrationEventSys>.Inst.FinalRewardData;
            // The end is the activity start plus EventEndDay - 1 days. Example: EventEndDay 7 ends
            // six days after the start.
            DateTime dt_End = data.ActivePackage.GetActStart();
            dt_End = dt_End.AddDays(Singleton<CelebrationEventSys>.Inst.FinalRewardData.EventEndDay - 1);

            TimeSpan ts = GFunction.DateTimeToTimeSpan(Singleton<GData>.Inst.mServerDateTime, dt_End);
            // The span from GFunction.DateTimeToTimeSpan between server time and the end is shown
            // as hh : mm : ss after text 38038, with its day count in m_EndDay. When hours,
            // minutes and seconds are all zero or below, the window closes instead.
            if (ts.Hours > 0 || ts.Minutes > 0 || ts.Seconds > 0)
            {
                string sT = string.Format("{0:00} : {1:00} : {2:00}",
                    ts.Hours,
                    ts.Minutes,
                    ts.Seconds);

                string sTotal = GText.Get(38038) + sT;
                m_EndInfo.text = sTotal;
                m_EndDay.text = ts.Days.ToString();
            }
            else
            {
                OnCloseUIClickEvent();
            }
        }
    }

    #region show tab
    /// <summary>
    /// Labels the tab buttons in order: title i, read through GText, goes on tab button i. A null
    /// title array leaves the labels unchanged.
    /// </summary>
    public void SetTabText(int Page)
    {
        uint[] TitleID = Singleton<CelebrationEventSys>.Inst.GetEventTitleArray(Page);
        if(TitleID == null)
        {
            return;
        }
        for (int i = 0, max = TitleID.Length; i < max; ++i)
        {
            string sTemp = GText.Get(TitleID[i]);
            m_TabGroupManager.SetButtonText(i, sTemp);
        }
    }

    /// <summary>
    /// Events are grouped ten per tab, and entry i belongs to tab i / 10. Each group starts
    /// unmarked at i % 10 == 0. The first entry with bShowPoint sets the mark and jumps i to the
    /// group's last index, so ++i moves on to the next group. At a group's index 9, that tab's red
    /// point is set. Example: if entry 12 has bShowPoint, i jumps to 19 and tab 1 is marked;
    /// entries 13 to 19 are not read.
    /// </summary>
    public void UpdateTabPoint(int Page)
    {
        sSimpleActiveEventSequence[] Array = Singleton<CelebrationEventSys>.Inst.GetActiveEventDataArray(Page);
        if(Array == null)
        {
            return;
        }

        bool bGet = false;
        for(int i=0,max = Array.Length; i < max; ++i)
        {
            int Idx = i / 10;
            if(i % 10 == 0)
            {
                bGet = false;
            }

            if(Array[i].bShowPoint)
            {
                bGet = Array[i].bShowPoint;
                i = (Idx * 10) + 9;
            }

            //is Last One
            if(i % 10 == 9)
            {
                m_imgTabRedPoint[Idx].gameObject.SetActive(bGet);
            }
        }
    }
    #endregion

    #region OnBtnClickEvent

    /// <summary>
    /// Leaves through UGUIManager.LastPage. Update also calls this when the countdown runs out.
    /// </summary>
    public void OnCloseUIClickEvent()
    {
        MonoSingleton<UGUIManager>.Inst.LastPage();
    }


    /// <summary>
    /// Moves the select marker from m_ShowPage to Click and syncs the page group when its NowTab
    /// differs. Pages 0 to 6 then get tab titles, tab red points and the list panel, and page 7
    /// gets the final-reward panel. Any other value changes only the marker and m_ShowPage.
    /// </summary>
    public void OnMainPageClickEvent(int Click)
    {
        //select
        if(m_ShowPage < m_imgPageSelect.Length)
        {
            m_imgPageSelect[m_ShowPage].gameObject.SetActive(false);
        }

        if(Click < m_imgPageSelect.Length)
        {
            m_imgPageSelect[Click].gameObject.SetActive(true);
        }

        m_ShowPage = Click;
        if (Click != m_PageGroupManager.NowTab)
        {
            m_PageGroupManager.OnTabBtnClickEvent(Click);
        }

        //show Update
        if (Click > -1 && Click < 7)
        {//activity
            SetTabText(Click);
            UpdateTabPoint(Click);
            ShowWindows(1, 0);
        }
        else if(Click == 7)
        {//final reward
            ShowWindows(2, 0);
        }
    }

    /// <summary>
    /// Selects a tab on the current page, stores that page and tab's event count in
    /// m_iEventCountMax, and redraws the scroll list from row 0. ShowWindows calls this with tab 0
    /// whenever the list panel opens.
    /// </summary>
    public void OnMainTabClickEvent(int Click)
    {
        if (Click < 0 && Click > 2)
        {
            return;
        }

        int PageCurrent = m_PageGroupManager.NowTab;
        if (Click != m_TabGroupManager.NowTab)
        {
            m_TabGroupManager.OnTabBtnClickEvent(Click);
        }
        m_iEventCountMax = Singleton<CelebrationEventSys>.Inst.GetActiveEventDataListCount(PageCurrent, Click);
        UpdateActiveEventScrollSystemView(0);
    }

    /// <summary>
    /// Sets each page's red point from GetPageRedPointState for the current ShowKind. For the page
    /// being shown, a set point refreshes the tab points and an unset one hides them all. bMark
    /// records only whether the shown page has a point. For ShowKind 22 it goes to
    /// UIMainFirst7DayPointShow, which OnShow(false) checks on hide; for 65 it goes to
    /// UIMainActiveEventPointShow.
    /// </summary>
    public void UpdatePageRedPoint()
    {
        bool bMark = false;
        for(int i=0,max = m_imgPageRedPoint.Length; i<max; ++i)
        {
            bool bShow = Singleton<CelebrationEventSys>.Inst.GetPageRedPointState(ShowKind, i,true);
            if(i == m_ShowPage)
            {
                if(bShow)
                {
                    bMark = true;
                    UpdateTabPoint(m_ShowPage);
                }
                else
                {
                    for (int j = 0, max2 = m_imgTabRedPoint.Length; j < max2; ++j)
                    {
                        m_imgTabRedPoint[j].gameObject.SetActive(false);
                    }
                }
            }
            SetPageRedPoint(i, bShow);
        }

        if(ShowKind == 22)
        {
            Singleton<CelebrationEventSys>.Inst.UIMainFirst7DayPointShow = bMark;
        }

        if(ShowKind == 65)
        {
            Singleton<CelebrationEventSys>.Inst.UIMainActiveEventPointShow = bMark;
        }
    }

    /// <summary>
    /// Ignores indexes outside the red-point array.
    /// </summary>
    private void SetPageRedPoint(int Idx,bool Show)
    {
        if(Idx > -1 && Idx < m_imgPageRedPoint.Length)
        {
            m_imgPageRedPoint[Idx].gameObject.SetActive(Show);
        }
    }
    #endregion

    #region Event Scroll System Update Function
    /// <summary>
    /// Negative positions become 0. The list is expanded to m_iEventCountMax rows before moving and
    /// refreshing, so m_iEventCountMax must be set first, as OnMainTabClickEvent does.
    /// </summary>
    public void UpdateActiveEventScrollSystemView(int MoveIdx)
    {
        int toPosition = MoveIdx;
        if(toPosition < 0)
        {
            toPosition = 0;
        }

        m_isActiveEventsScrollSys.CommonExpand(m_iEventCountMax);
        m_isActiveEventsScrollSys.MoveToSomeOneForOneUnit(toPosition);
        m_isActiveEventsScrollSys.RefreshData();

    }

    /// <summary>
    /// Rebuilds the cache only when the counts differ; an equal count returns with the cache
    /// untouched. Items without an ActiveEventUnit are skipped, so the cache can be shorter than
    /// the item list.
    /// </summary>
    private void UpdateActiveEventsUnitList()
    {
        int cn = m_isActiveEventsScrollSys.mItemList.Count;
        if (m_ActiveEventsUnitList.Count != cn)
        {
            m_ActiveEventsUnitList.Clear();
        }
        else
        {
            return;
        }

        for (int i=0;i < cn;++i)
        {
            ActiveEventUnit EventUnit = m_isActiveEventsScrollSys.mItemList[i].GetComponent<ActiveEventUnit>();
            if(EventUnit != null)
            {
                m_ActiveEventsUnitList.Add(EventUnit);
            }
        }
    }

    /// <summary>
    /// Refills only the first scroll item whose unit ID matches EventData.ID. If none matches,
    /// nothing changes.
    /// </summary>
    public void SetEventData(sActiveEventData EventData)
    {

        int max = m_isActiveEventsScrollSys.mItemList.Count;
        for (int i = 0; i < max; ++i)
        {
            ActiveEventUnit Unit = m_isActiveEventsScrollSys.mItemList[i].GetComponent<ActiveEventUnit>();
            if (Unit.ID == EventData.ID)
            {
                SetEventData(Unit, EventData);
                return;
            }
        }
    }

    /// <summary>
    /// Copies ID and title, then has the system update the data; its second argument is true when
    /// the ID ends in 0, as with 120 but not 123. Then it sets the progress text, reward slots,
    /// click handler and button state.
    /// </summary>
    private void SetEventData(ActiveEventUnit Unit,sActiveEventData EventData)
    {
        Unit.ID = EventData.ID;
        Unit.Title = EventData.Title;

        int iKindIdx = Unit.ID % 10;
        Singleton<CelebrationEventSys>.Inst.UpdateEventInfo(ref EventData, iKindIdx == 0);

        //ProgressRate
        if(EventData.EventKind == 1 || EventData.EventKind == 10 || EventData.EventKind == 14)
        {
            if (EventData.GetFlag > 0 )
            {
                Unit.ProgressRate = "1/1";
            }
            else
            {
                Unit.ProgressRate = "0/1";
            }
        }
        else
        {
            
            Unit.ProgressRate = string.Format(GText.Get(210201), EventData.ProgressRate[0], EventData.ProgressRate[1]);
        }
        

        //Reward
        sPrizeType Prize = Singleton<GData>.Inst.GetPrize(EventData.RewardID);
        RewardSys.sRewardInfo[] Re = ItemIconManager.GetRewardDataNoSort(Prize.Reward);
        // Reward slot i is filled and shown only when the prize has an i-th reward. Example: 2
        // rewards and 4 slots show slots 0 and 1 and hide slots 2 and 3.
        for (int i = 0, max = Unit.m_Reward.Length; i < max; ++i)
        {
            bool bShow = false;
            if (i < Re.Length)
            {
                ItemIconManager.ProcessReward(ref Unit.m_ItemReward[i], Re[i]);
                bShow = true;
            }
            Unit.m_Reward[i].Panel.SetActive(bShow);
        }

        //click Event
        Unit.SetClickEvent(Singleton<CelebrationEventSys>.Inst.ActiveEventClickEvent, EventData.ID);

        //show Btn
        if (EventData.GetFlag == 0)
        {
            Unit.ShowBtn(0);
        }
        else if( EventData.GetFlag == 1)
        {
            Unit.ShowBtn(1);
        }
        else if (EventData.GetFlag == 2)
        {
            Unit.ShowBtn(2);
        }
        else
        {
            Unit.ShowBtn(-1);
        }
    }

    /// <summary>
    /// Fills one scroll row. Rows outside 0 to m_iEventCountMax - 1 are ignored. The page's event
    /// array holds ten slots per tab, so row Idx on tab T reads entry T * 10 + Idx; for example,
    /// tab 2, row 3 reads entry 23. The unit is left unchanged when the looked-up data has an ID of
    /// 0 or less.
    /// </summary>
    public void OnUpdateEventItem(int Idx,GameObject ObjItem)
    {
        if(!Singleton<CelebrationEventSys>.IsExist)
        {
            return;
        }

        if (Idx < 0 || Idx >= m_iEventCountMax)
        {
            return;
        }

        int PrimaryKind = m_PageGroupManager.NowTab;
        int SecondaryKind = m_TabGroupManager.NowTab;
        ActiveEventUnit EventUnit = ObjItem.GetComponent<ActiveEventUnit>();
        int Pos = SecondaryKind * 10 + Idx;
        sSimpleActiveEventSequence[] Squence = Singleton<CelebrationEventSys>.Inst.GetActiveEventDataArray(PrimaryKind);
        sActiveEventData EventData = Singleton<CelebrationEventSys>.Inst.GetActiveEventData(PrimaryKind, SecondaryKind, Squence[Pos].ID);
        if (EventData.ID > 0)
        {
            SetEventData(EventUnit, EventData);
        }
    }
    #endregion

    #region Final reward show

    /// <summary>
    /// Fills the final-reward panel from FinalRewardActiveAy, whose last entry supplies the shown
    /// fraction, claim flag and reward item. Each tier's progress is first set to the player's
    /// dynamic flag status, so all tiers compare one shared score against their own targets.
    /// </summary>
    private void UpdateFinalRewardInfo()
    {
        if(Singleton<CelebrationEventSys>.Inst.FinalRewardActiveAy.Length == 0)
        {
            return;
        }

        sActiveEventData[] EventDataAy = Singleton<CelebrationEventSys>.Inst.FinalRewardActiveAy;
        sActiveEventData EventData = EventDataAy[EventDataAy.Length - 1];
        sDynamicFlag DynFlag = Singleton<GPlayerData>.Inst.GetDynamicFlag(Singleton<CelebrationEventSys>.Inst.FinalRewardData.DynFlagID);

        // OwnScore[1] and NeedScore[0] end as the reached tier's first reward amount and target.
        // OwnScore[2] and NeedScore[1] end as those of the next unreached tier.
        uint[] OwnScore = new uint[3];
        uint[] NeedScore = new uint[2];

        // Example: targets 100, 200 and 300 with status 150. Tier 0 is reached, so it sets current
        // to 100, and since tier 1 is unreached it sets next to tier 1. Tier 1 then finds next
        // already set, and tier 2 changes nothing. Result: current target 100, next target 200.
        for (int i = 0, max = EventDataAy.Length; i < max;++i)
        {
            EventDataAy[i].ProgressRate[0] = DynFlag.Status;
            sPrizeType Prize = Singleton<GData>.Inst.GetPrize(EventDataAy[i].RewardID);
            OwnScore[0] = Prize.Reward[0].Num;

            if (EventDataAy[i].ProgressRate[0] < EventDataAy[i].ProgressRate[1])
            {
                if(OwnScore[2] == 0)
                {
                    OwnScore[2] = Prize.Reward[0].Num;
                    NeedScore[1] = EventDataAy[i].ProgressRate[1];
                }
            }
            else
            {
                OwnScore[1] = Prize.Reward[0].Num;
                NeedScore[0] = EventDataAy[i].ProgressRate[1];

                if (i + 1 < max)
                {
                    if (EventDataAy[i+1].ProgressRate[0] < EventDataAy[i+1].ProgressRate[1])
                    {
                        Prize = Singleton<GData>.Inst.GetPrize(EventDataAy[i+1].RewardID);
                        OwnScore[2] = Prize.Reward[0].Num;
                        NeedScore[1] = EventDataAy[i+1].ProgressRate[1];  
                    }
                }
                else
                {
                    // When the last tier is reached and its reward equals the stored next amount,
                    // the next amount is cleared so the next-tier lines hide.
                    if (OwnScore[1] == OwnScore[2])
                    {
                        OwnScore[2] = 0;
                    }
                }
            }
        }

        //Now
        string sT = GText.Get(210253);
        m_FractionNumNow.text = string.Format(sT, EventData.ProgressRate[0], EventData.ProgressRate[1]);

        sT = GText.Get(38043) +  GText.Get(38042);
        m_RewardInfoNow.text = string.Format(sT, OwnScore[1]);

        sT = GText.Get(210260);
        m_RewardRateNow.text = string.Format(sT, NeedScore[0]);

        //Next
        sT = GText.Get(38044) + GText.Get(38042);
        m_RewardInfoNext.text = string.Format(sT, OwnScore[2]);

        sT = GText.Get(210261);
        m_RewardRateNext.text = string.Format(sT, NeedScore[1]);

        //show Next
        m_RewardInfoNext.gameObject.SetActive(OwnScore[2] != 0);
        m_RewardRateNext.gameObject.SetActive(OwnScore[2] != 0);

        //get Button
        bool bGet = Singleton<GPlayerData>.Inst.CheckFlagAy(EventData.GetFlagID);
        // Claiming is disabled when the flag shows the reward taken, no tier is reached, or ActDay
        // is still below GetFinalRewardDay.
        if (bGet || OwnScore[1] == 0 ||
            Singleton<CelebrationEventSys>.Inst.FinalRewardData.ActDay < Singleton<CelebrationEventSys>.Inst.FinalRewardData.GetFinalRewardDay)
        {
            m_btnFinalRewardManager.SetButtonInteractable(0, false);
        }
        else
        {
            m_btnFinalRewardManager.SetButtonInteractable(0, true);
        }

        //Reward Item
        sPrizeType prize = Singleton<GData>.Inst.GetPrize(EventData.RewardID);
        RewardSys.sRewardInfo[] Re = ItemIconManager.GetRewardDataNoSort(prize.Reward);
        ItemIconManager.ProcessReward(ref m_FinalRewardItem, Re[0]);
    }

    /// <summary>
    /// Shows the item hint for the first reward of the last final-reward entry, the same entry
    /// UpdateFinalRewardInfo displays.
    /// </summary>
    public void OnShowRewardItemInfoClickEvent()
    {
        int max = Singleton<CelebrationEventSys>.Inst.FinalRewardActiveAy.Length - 1;
        sActiveEventData EventData = Singleton<CelebrationEventSys>.Inst.FinalRewardActiveAy[max];

        sPrizeType prize = Singleton<GData>.Inst.GetPrize(EventData.RewardID);
        sPrizeReward reward = prize.Reward[0];
        GFunction.ItemHint(reward.ItemID);
    }

    /// <summary>
    /// Asks for confirmation in a message box. Both callbacks point to GetFinalRewardCallback,
    /// tagged 0 and 1.
    /// </summary>
    public void OnGetFinalRewardClickEvent()
    {
        string sT = GText.Get(38040);
        string sC = GText.Get(38046);
        string sB = GText.Get(20006);
        Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(sT, sC,
          GetFinalRewardCallback, 0,
          GetFinalRewardCallback, 1,
          sB, TextAnchor.MiddleCenter);
    }

    /// <summary>
    /// Only a tag above 0, which is the second callback's tag, sends the claim request.
    /// </summary>
    private void GetFinalRewardCallback(GameObject Obj, int tagIndex)
    {
        if (tagIndex > 0)
        {
            Singleton<CelebrationEventSys>.Inst.SendFinalRewardReceive();
        }
    }

    #endregion

    #region OtherFunctionShow
    /// <summary>
    /// Type 1 shows only the list panel and opens tab 0. Type 2 shows only the final-reward panel
    /// and refreshes it. Any other value hides both panels.
    /// </summary>
    public void ShowWindows(int iShowType, int Tab = 0)
    {
        m_iShowType = iShowType;
        m_ActiveEventsPanel.gameObject.SetActive(iShowType == 1);
        m_FinalRewardPanel.gameObject.SetActive(iShowType == 2);
        if(iShowType == 1)
        {
            OnMainTabClickEvent(0);
        }
        else if(iShowType == 2)
        {
            UpdateFinalRewardInfo();
        }
    }
    #endregion

}
