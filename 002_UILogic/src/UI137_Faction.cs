/*
 * Drives a Unity uGUI faction screen: choosing a camp, creating a faction, browsing and searching
 * existing factions, and, once a member, a main view with info, member, activity and settings
 * pages. OnLoadComplete binds every widget by child-name lookup, filling only references still
 * null, and hands each nested struct its own panel to bind. ShowWindows then swaps between five
 * top-level views, and OnTopTabPageClickEvent switches pages and sub-tabs inside the main view.
 * FactionSys pushes data in through the Set* methods. The OnUpdate*Item methods fill one list item
 * from FactionSys data at an index. Scroll refreshes that must wait are queued through a flag that
 * Update consumes once.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

public class UI137_Faction : BaseUGUI
{
    /// <summary>
    /// Settings panel for the faction. Its outer struct owns the panel root, and the nested struct
    /// holds the recruit and permission widgets. Both are value types kept as fields, so calls made
    /// through the field chain change the stored copy in place.
    /// </summary>
    [Serializable]
    public struct sFactionSettingUI
    {
        public RectTransform m_rtFactionSettingUI;
        [Serializable]
        public struct sPermissionsSettingUI
        {
            /// <summary>
            /// Root of the permissions sub-panel. A null value here is what tells the outer
            /// OnLoadComplete to run the nested lookup.
            /// </summary>
            public RectTransform PermissionsSettingUI;
            public MultiGroupManager RecruitBtnManager;
            public Text txtFactionNameAndID;
            public Text txtApplyForType;
            public Text txtApplyForLvLimit;
            public Text txtFactionBulletin;
            /// <summary>
            /// Localized default bulletin, filled by Init. FactionBulletin and SetFactionData fall
            /// back to it when the bulletin is empty.
            /// </summary>
            string strDefBulletin;

            public MultiGroupManager PermissionsListTglManager;
            public Image imgLock;
            /// <summary>
            /// Rank whose permissions are being viewed, kept between 0 and 3 by
            /// OnRankChangBtnClickEvent.
            /// </summary>
            byte m_RankNow;
            public Text txtRankNow;
            public Text txtRankManNum;

            public GameObject Panel { get { return PermissionsSettingUI.gameObject; } }

            public string DefBulletin { get { return strDefBulletin; } }
            public byte RankNow { get { return m_RankNow; } set { m_RankNow = value; } }

            /// <summary>
            /// Finds the sub-panel under ObjBase by NameBase, then looks widgets up inside two
            /// fixed containers: recruit fields under "FactionEditMid_Left", permission fields
            /// under "FactionEditMid_Right". Each field is looked up only while it is still null,
            /// so inspector assignments are kept.
            /// </summary>
            public void OnLoadComplete(GameObject ObjBase, string NameBase)
            {
                if (PermissionsSettingUI == null)
                {
                    PermissionsSettingUI = ComponentUtil.GetComponentInChild<RectTransform>(ObjBase, NameBase);
                }

                string str = "";
                RectTransform rt = null;

                rt = ComponentUtil.GetComponentInChild<RectTransform>(Panel, "FactionEditMid_Left");
                if (RecruitBtnManager == null)
                {
                    // The recruit button manager sits on the left container itself, not on a named
                    // child, so GetComponent is used here.
                    RecruitBtnManager = rt.GetComponent<MultiGroupManager>();
                }
                if (txtFactionNameAndID == null)
                {
                    str = "txtFactionNameAndID";
                    txtFactionNameAndID = ComponentUtil.GetComponentInChild<UnityEngine.UI.Text>(rt.gameObject, str);
                }
                if (txtApplyForType == null)
                {
                    str = "txtApplyForType";
                    txtApplyForType = ComponentUtil.GetComponentInChild<UnityEngine.UI.Text>(rt.gameObject, str);
                }
                if (txtApplyForLvLimit == null)
                {
                    str = "txtApplyForLvLimit";
                    txtApplyForLvLimit = ComponentUtil.GetComponentInChild<UnityEngine.UI.Text>(rt.gameObject, str);
                }
                if (txtFactionBulletin == null)
                {
                    str = "txtFactionBulletin";
                    txtFactionBulletin = ComponentUtil.GetComponentInChild<UnityEngine.UI.Text>(rt.gameObject, str);
                }

                rt = ComponentUtil.GetComponentInChild<RectTransform>(Panel, "FactionEditMid_Right");
                if (PermissionsListTglManager == null)
                {
                    PermissionsListTglManager = ComponentUtil.GetComponentInChild<MultiGroupManager>(rt.gameObject, "PermissionList");
                }
                if (imgLock == null)
                {
                    str = "imgLock";
                    imgLock = ComponentUtil.GetComponentInChild<UnityEngine.UI.Image>(rt.gameObject, str);
                }
                if (txtRankNow == null)
                {
                    str = "txtRankNow";
                    txtRankNow = ComponentUtil.GetComponentInChild<UnityEngine.UI.Text>(rt.gameObject, str);
                }
                if (txtRankManNum == null)
                {
                    str = "txtRankManNum";
                    txtRankManNum = ComponentUtil.GetComponentInChild<UnityEngine.UI.Text>(rt.gameObject, str);
                }
            }

            /// <summary>
            /// Loads the default bulletin text. OnShow calls this each time the window opens, so
            /// DefBulletin is set before any fallback reads it.
            /// </summary>
            public void Init()
            {
                strDefBulletin = GText.Get(210022u);
            }
        }
        public sPermissionsSettingUI m_PermissionsSettingUI;

        public GameObject Panel { get { return m_rtFactionSettingUI.gameObject; } }
        /// <summary>
        /// Getter and setter both go through the permission panel's bulletin Text. Setting an empty
        /// string shows DefBulletin instead. A null value would throw on Length.
        /// </summary>
        public string FactionBulletin
        {
            get { return m_PermissionsSettingUI.txtFactionBulletin.text; }
            set
            {
                if (value.Length == 0)
                {
                    m_PermissionsSettingUI.txtFactionBulletin.text = m_PermissionsSettingUI.DefBulletin;
                }
                else
                {
                    m_PermissionsSettingUI.txtFactionBulletin.text = value;
                }
            }
        }

        /// <summary>
        /// The lock image's active state doubles as the stored lock flag.
        /// OnPermissionsTglClickEvent reads it back to refuse edits.
        /// </summary>
        public bool ShowLock
        {
            get { return m_PermissionsSettingUI.imgLock.gameObject.activeSelf; }
            set
            {
                m_PermissionsSettingUI.imgLock.gameObject.SetActive(value);
            }
        }
        public byte RankNow { get { return m_PermissionsSettingUI.RankNow; } set { m_PermissionsSettingUI.RankNow = value; } }
        public string txtRankNow { get { return m_PermissionsSettingUI.txtRankNow.text; } set { m_PermissionsSettingUI.txtRankNow.text = value; } }
        public string RankManNum { get { return m_PermissionsSettingUI.txtRankManNum.text; } set { m_PermissionsSettingUI.txtRankManNum.text = value; } }

        /// <summary>
        /// Binds the settings root under ObjBase, then the permissions sub-panel beneath it,
        /// skipping either one already assigned.
        /// </summary>
        public void OnLoadComplete(GameObject ObjBase, string NameBase)
        {
            if (m_rtFactionSettingUI == null)
            {
                m_rtFactionSettingUI = ComponentUtil.GetComponentInChild<RectTransform>(ObjBase, NameBase);
            }

            if (m_PermissionsSettingUI.PermissionsSettingUI == null)
            {
                m_PermissionsSettingUI.OnLoadComplete(Panel, "PermissionsSettingUI");
            }
        }

        /// <summary>
        /// Starts the settings panel hidden.
        /// </summary>
        public void Init()
        {
            ShowUI(-1);
        }

        /// <summary>
        /// -1 hides the panel. 0 shows it but leaves the permissions child as it was. 1 shows both.
        /// Any value above 1 shows the panel with the permissions child hidden.
        /// </summary>
        public void ShowUI(int Show)
        {
            Panel.SetActive(Show > -1);

            if (Show > 0)
            {
                m_PermissionsSettingUI.Panel.SetActive(Show == 1);
            }
        }
    }

    /// <summary>
    /// Member page holding three tabs, each with its own infinite scroll list: member info, join
    /// applications, and news.
    /// </summary>
    [Serializable]
    public struct sMemberInfoUI
    {
        public RectTransform m_rtMemberInfoPage;
        [Serializable]
        public struct sMemberInfoMenu
        {
            public RectTransform rtMemberInfoMenuTab;
            public InfiniteScrollSys isMemberInfoMenuScrollSys;

            public GameObject Panel { get { return rtMemberInfoMenuTab.gameObject; } }

            public void OnLoadComplete(GameObject ObjBase, string NameBase)
            {
                if (rtMemberInfoMenuTab == null)
                {
                    rtMemberInfoMenuTab = ComponentUtil.GetComponentInChild<RectTransform>(ObjBase, NameBase);
                }

                if (isMemberInfoMenuScrollSys == null)
                {
                    string str = "ScrollSystem";
                    isMemberInfoMenuScrollSys = ComponentUtil.GetComponentInChild<InfiniteScrollSys>(Panel, str);
                }
            }

            public void Init()
            {
                isMemberInfoMenuScrollSys.Init();
            }
        }
        public sMemberInfoMenu m_MemberInfoMenuTab;
        [Serializable]
        public struct sApplyAddedMenu
        {
            public RectTransform rtApplyAddedMenuTab;
            public InfiniteScrollSys isAddedFactionChecklistScrollSys;
            public Text AddedFactionNoneListInfo;
            public MultiGroupManager BtnGroupManager;

            public GameObject Panel { get { return rtApplyAddedMenuTab.gameObject; } }

            /// <summary>
            /// Besides the scroll list, binds the empty-list text and the button group found on
            /// "btnRefuseAll". Button 0 of that group is enabled by
            /// UpdateApplyAddedScrollSystemView.
            /// </summary>
            public void OnLoadComplete(GameObject ObjBase, string NameBase)
            {
                if (rtApplyAddedMenuTab == null)
                {
                    rtApplyAddedMenuTab = ComponentUtil.GetComponentInChild<RectTransform>(ObjBase, NameBase);
                }

                string str = "";

                if (isAddedFactionChecklistScrollSys == null)
                {
                    str = "ScrollSystem";
                    isAddedFactionChecklistScrollSys = ComponentUtil.GetComponentInChild<InfiniteScrollSys>(Panel, str);
                }

                if (AddedFactionNoneListInfo == null)
                {
                    str = "txtNoneListInfo";
                    AddedFactionNoneListInfo = ComponentUtil.GetComponentInChild<Text>(Panel, str);
                }

                if (BtnGroupManager == null)
                {
                    str = "btnRefuseAll";
                    BtnGroupManager = ComponentUtil.GetComponentInChild<MultiGroupManager>(Panel, str);
                }
            }

            public void Init()
            {
                isAddedFactionChecklistScrollSys.Init();
            }
        }
        public sApplyAddedMenu m_ApplyAddedMenuTab;
        [Serializable]
        public struct sNewsInfoMenu
        {
            public RectTransform rtNewsInfoMenuTab;
            public InfiniteScrollSys isNewsInfoMenuScrollSys;

            public GameObject Panel { get { return rtNewsInfoMenuTab.gameObject; } }

            public void OnLoadComplete(GameObject ObjBase, string NameBase)
            {
                if (rtNewsInfoMenuTab == null)
                {
                    rtNewsInfoMenuTab = ComponentUtil.GetComponentInChild<RectTransform>(ObjBase, NameBase);
                }

                if (isNewsInfoMenuScrollSys == null)
                {
                    string str = "ScrollSystem";
                    isNewsInfoMenuScrollSys = ComponentUtil.GetComponentInChild<InfiniteScrollSys>(Panel, str);
                }
            }

            public void Init()
            {
                isNewsInfoMenuScrollSys.Init();
            }
        }
        public sNewsInfoMenu m_NewsInfoMenuTab;

        public GameObject Panel { get { return m_rtMemberInfoPage.gameObject; } }

        /// <summary>
        /// Binds the page root and then each tab under its fixed child name, skipping any tab whose
        /// root is already set.
        /// </summary>
        public void OnLoadComplete(GameObject ObjBase, string NameBase)
        {
            if (m_rtMemberInfoPage == null)
            {
                m_rtMemberInfoPage = ComponentUtil.GetComponentInChild<RectTransform>(ObjBase, NameBase);
            }

            if (m_MemberInfoMenuTab.rtMemberInfoMenuTab == null)
            {
                m_MemberInfoMenuTab.OnLoadComplete(Panel, "rtMemberInfoMenuTab");
            }

            if (m_ApplyAddedMenuTab.rtApplyAddedMenuTab == null)
            {
                m_ApplyAddedMenuTab.OnLoadComplete(Panel, "rtApplyAddedMenuTab");
            }

            if (m_NewsInfoMenuTab.rtNewsInfoMenuTab == null)
            {
                m_NewsInfoMenuTab.OnLoadComplete(Panel, "rtNewsInfoMenuTab");
            }
        }

        /// <summary>
        /// Initializes all three scroll systems before hiding the page, so each list is ready
        /// before its first refresh.
        /// </summary>
        public void Init()
        {
            m_MemberInfoMenuTab.Init();
            m_ApplyAddedMenuTab.Init();
            m_NewsInfoMenuTab.Init();

            ShowUI(-1);
        }

        /// <summary>
        /// -1 hides the page and every tab. 0, 1 and 2 each show the page with only the member,
        /// application or news tab visible. Any other non-negative value shows the page with all
        /// tabs hidden.
        /// </summary>
        public void ShowUI(int Show)
        {
            Panel.SetActive(Show > -1);

            m_MemberInfoMenuTab.Panel.SetActive(Show == 0);
            m_ApplyAddedMenuTab.Panel.SetActive(Show == 1);
            m_NewsInfoMenuTab.Panel.SetActive(Show == 2);
        }
    }

    /// <summary>
    /// Activity page with a single scroll list. The list shows activities on page 3 and services on
    /// page 4, as chosen in UpdateActivityMenuScrollSystemView.
    /// </summary>
    [Serializable]
    public struct sFactionActivityUI
    {
        public RectTransform m_rtMainActivityPage;
        public InfiniteScrollSys isActivityMenuScrollSys;

        public GameObject Panel { get { return m_rtMainActivityPage.gameObject; } }

        public void OnLoadComplete(GameObject ObjBase, string NameBase)
        {
            if (m_rtMainActivityPage == null)
            {
                m_rtMainActivityPage = ComponentUtil.GetComponentInChild<RectTransform>(ObjBase, NameBase);
            }

            if (isActivityMenuScrollSys == null)
            {
                string str = "ScrollSystem";
                isActivityMenuScrollSys = ComponentUtil.GetComponentInChild<InfiniteScrollSys>(Panel, str);
            }
        }

        public void Init()
        {
            isActivityMenuScrollSys.Init();
        }
    }

    /// <summary>
    /// Current top-level view set by ShowWindows: 1 select camp, 2 create, 3 faction list, 4 main,
    /// 5 member page. 0 means none, and OnShow(false) resets it to 0 so the next ShowWindows call
    /// is not skipped.
    /// </summary>
    int m_iShowType = 0;

    /// <summary>
    /// 選擇陣營(或是選擇公會Panel)
    /// </summary>
    public RectTransform m_rtSelectFactionUI;
    public Text m_txtSelectFactionTitle;
    /// <summary>
    /// The four arrays below are sized for the two camp entries. LoadTexture fills raw images 0 and
    /// 1.
    /// </summary>
    public RectTransform[] m_rtSelectFactionInfo = new RectTransform[2];
    public Button[] m_btnSelectFaction = new Button[2];
    public Text[] m_txtSelectFaction = new Text[2];
    public RawImage[] m_rawimageSelectFaction = new RawImage[2];
    public Button m_btnSelectFactionClose;

    /// <summary>
    /// (0) 一開始進入UI選擇陣營，  (1) 進入公會，  (2) 選擇已存在公會列表
    /// </summary>
    public byte m_Type = 0;

    /// <summary>
    /// 創建公會(陣營)
    /// </summary>
    public RectTransform m_rtFactionCreateUI;
    public Text m_txtFactionCreateTitle;
    public InputField m_ifCreateName;
    public Image m_imgCreateNameCheck;
    public Text m_txtSelectCampName;
    public Text m_txtCreateNeedMoney;
    public Button m_btnFactionCreate;
    public Button m_btnFactionCreateClose;

    /// <summary>
    /// 選擇加入的陣營
    /// </summary>
    int m_SelectCamp = 0;
    /// <summary>
    /// Camp chosen on the select screen, or taken from the player's own faction data in
    /// SetFactionData.
    /// </summary>
    public int SelectAddingCamp { get { return m_SelectCamp; } }

    /// <summary>
    /// Member total read live from FactionSys. The member loops and bounds checks below use it, not
    /// the length of any list passed in.
    /// </summary>
    int MembersCount { get { return Singleton<FactionSys>.Inst.MembersCount; } }

    /// <summary>
    /// 顯示公會列表
    /// </summary>
    public List<FactionInfoUnit> m_FactionInfoUnitList = new List<FactionInfoUnit>();

    public RectTransform m_rtFactionMenuUI;
    public InfiniteScrollSys m_isFactionMenuScrollSys;
    /// <summary>
    /// Found as a child named "ScrollSystem" under the scroll system's own object.
    /// </summary>
    public InfiniteController m_FactionMenuScrollCont;
    public Text m_txtNoneListInfo;
    public Button m_btnPrivateConversation;
    public Button m_btnFactionMenuClose;
    public Button m_btnChangeCamp;
    public Text m_txtChangeCamp;
    public RectTransform m_rtFactionInquiry;
    public Text m_txtChangInquiry;
    /// <summary>
    /// Search mode for the inquiry box, 1 or 2. It is toggled by key 4 of
    /// OnFactionMenuBtnFuncClickEvent and passed to SendInquiryFaction.
    /// </summary>
    byte m_SelectInquiry;
    public InputField m_ifFactionInquiry;
    public Text m_txtFactionInquiryPlaceholder;
    public Button m_btnInquiry;
    /// <summary>
    /// Count of factions in the last list received. It sizes the faction list and splits
    /// UpdateFactionMenuUnitList into rebinding existing units and adding new ones.
    /// </summary>
    int m_iMenuCountMax;
    /// <summary>
    /// 公會UI上方分頁組合(加公會/創建公會)
    /// </summary>
    public RectTransform m_rtFactionTopTabPageUI;
    public RectTransform m_rtTopPanel;
    public MultiGroupManager m_PageGroupManager;
    public GameObject m_PageDot;
    public MultiGroupManager m_TabGroupManager;
    public Button m_btnTopTabPageClose;
    public Button m_btnExplain;
    public Button[] m_btnPage;
    public Image m_imgPageAnchor;
    /// <summary>
    /// Active page in the main view, 1 to 4, set by OnTopTabPageClickEvent. Sub-tab handling,
    /// activity list selection and the back button all branch on it.
    /// </summary>
    public int m_ShowPage;
    public Button[] m_btnTab;
    public Text[] m_txtTab;

    /// <summary>
    /// 主頁面
    /// </summary>
    public RectTransform m_rtFactionMainUI;
    public RectTransform m_rtMainInfoPage;
    public RectTransform[] m_rtMainTab;
    public Text m_txtFactionNameAndID;
    public Text m_txtFactionLevel;
    public Text m_txtMoneyKeep;
    public Text m_txtCampName;
    public Text m_txtMembersNum;
    public Text m_txtNewNum;
    public Button m_btnFactionSetting;
    public Text m_txtFactionBulletin;
    public Text m_txtOnlineNum;
    public InfiniteScrollSys m_isOnlineMembersScrollSys;
    /// <summary>
    /// Number of online members, recounted by SetMembersData. It sizes the online members list.
    /// </summary>
    int m_iOnlineNum = 0;
    /// <summary>
    /// 因公會狀態被踢出公會回基地
    /// </summary>
    public Button m_btnGoBackHome;
    /// <summary>
    /// 宣告物件(在每個UI中都會用到一樣的物件，但狀態可能不一樣)
    /// </summary>
    public FactionActivityUnit m_ActivityUnit;

    /// <summary>
    /// 顯示公會(陣營)設定
    /// </summary>
    public sFactionSettingUI m_FactionSettingUI;

    /// <summary>
    /// 顯示公會人員資訊
    /// </summary>
    public sMemberInfoUI m_FactionMemberUI;
    /// <summary>
    /// 顯示目前在線的公會會員
    /// </summary>
    public List<FactionOnlineMembersUnit> m_OnlineMembersUnitList = new List<FactionOnlineMembersUnit>();
    /// <summary>
    /// Member indices of the online members, in member order. OnUpdateOnlineMemberItem maps a list
    /// position through this to a FactionSys member index.
    /// </summary>
    List<int> m_iOnlineList = new List<int>();

    /// <summary>
    /// 顯示公會活動
    /// </summary>
    public sFactionActivityUI m_sFactionActivityUI;

    /// <summary>
    /// True until Init has run once. Init returns early afterwards.
    /// </summary>
    bool m_bRedayInit = true;
    /// <summary>
    /// True until the first show. Either OnShow overload clears it after calling
    /// FactionSys.CheckInit, so that call happens only once.
    /// </summary>
    bool m_bFirstOpen = true;
    /// <summary>
    /// Set when a list must be refreshed. Update consumes it once, with the target list chosen from
    /// m_iShowType and m_Type.
    /// </summary>
    bool UpdateScrollSysView = false;

    void Start()
    {
    }

    /// <summary>
    /// Binds every widget of the window by name, only where the field is still null, then binds and
    /// initializes the three nested structs and the two main scroll systems. Order matters:
    /// container references such as m_rtFactionCreateUI, m_rtFactionMenuUI and
    /// m_rtFactionTopTabPageUI must be found before the children looked up inside them.
    /// </summary>
    protected override void OnLoadComplete()
    {
        string strObj = "", strRt = "";

        if (m_rtSelectFactionUI == null)
        {
            strObj = "rtSelectFactionUI";
            m_rtSelectFactionUI = ComponentUtil.GetComponent<RectTransform>(strObj);
        }
        if (m_txtSelectFactionTitle == null)
        {
            strObj = "txtSelectFactionTitle";
            m_txtSelectFactionTitle = ComponentUtil.GetComponent<Text>(strObj);
        }
        // Camp entry names are 1-based, so index 0 looks for "rtSelectFactionInfo_1". The button
        // and text inside it are bound in the same pass.
        for (int i = 0, max = m_rtSelectFactionInfo.Length; i < max; i++)
        {
            if (m_rtSelectFactionInfo[i] == null)
            {
                int idx = i + 1;
                strRt = string.Format("rtSelectFactionInfo_{0}", idx);
                m_rtSelectFactionInfo[i] = ComponentUtil.GetComponent<RectTransform>(strRt);
                if (m_btnSelectFaction[i] == null)
                {
                    m_btnSelectFaction[i] = ComponentUtil.GetComponentInChild<Button>(m_rtSelectFactionInfo[i].gameObject, "btnSelectFaction");
                }

                if (m_txtSelectFaction[i] == null)
                {
                    m_txtSelectFaction[i] = ComponentUtil.GetComponentInChild<Text>(m_rtSelectFactionInfo[i].gameObject, "txtSelectFaction");
                }
            }
        }

        // Fills any button or text still null when the entry rect was already assigned, which the
        // loop above skips. Both loops need m_rtSelectFactionInfo[i] to be set.
        for (int i = 0, max = m_btnSelectFaction.Length; i < max; i++)
        {
            if (m_btnSelectFaction[i] == null)
            {
                m_btnSelectFaction[i] = ComponentUtil.GetComponentInChild<Button>(m_rtSelectFactionInfo[i].gameObject, "btnSelectFaction");
            }
        }

        for (int i = 0, max = m_txtSelectFaction.Length; i < max; i++)
        {
            if (m_txtSelectFaction[i] == null)
            {
                m_txtSelectFaction[i] = ComponentUtil.GetComponentInChild<Text>(m_rtSelectFactionInfo[i].gameObject, "txtSelectFaction");
            }
        }

        if (m_btnSelectFactionClose == null)
        {
            strObj = "btnSelectFactionClose";
            m_btnSelectFactionClose = ComponentUtil.GetComponent<Button>(strObj);
        }

        if (m_rtFactionCreateUI == null)
        {
            strObj = "rtFactionCreateUI";
            m_rtFactionCreateUI = ComponentUtil.GetComponent<RectTransform>(strObj);
        }
        if (m_txtFactionCreateTitle == null)
        {
            strObj = "txtFactionCreateTitle";
            m_txtFactionCreateTitle = ComponentUtil.GetComponentInChild<Text>(m_rtFactionCreateUI.gameObject, strObj);
        }
        if (m_ifCreateName == null)
        {
            strObj = "ifCreateName";
            m_ifCreateName = ComponentUtil.GetComponentInChild<InputField>(m_rtFactionCreateUI.gameObject, strObj);
        }
        if (m_imgCreateNameCheck == null)
        {
            strObj = "imgCreateNameCheck";
            m_imgCreateNameCheck = ComponentUtil.GetComponentInChild<Image>(m_rtFactionCreateUI.gameObject, strObj);
        }
        if (m_txtSelectCampName == null)
        {
            strObj = "txtSelectCampName";
            m_txtSelectCampName = ComponentUtil.GetComponentInChild<Text>(m_rtFactionCreateUI.gameObject, strObj);
        }
        if (m_txtCreateNeedMoney == null)
        {
            strObj = "txtCreateNeedMoney";
            m_txtCreateNeedMoney = ComponentUtil.GetComponentInChild<Text>(m_rtFactionCreateUI.gameObject, strObj);
        }
        if (m_btnFactionCreate == null)
        {
            strObj = "btnFactionCreate";
            m_btnFactionCreate = ComponentUtil.GetComponentInChild<Button>(m_rtFactionCreateUI.gameObject, strObj);
        }
        if (m_btnFactionCreateClose == null)
        {
            strObj = "btnFactionCreateClose";
            m_btnFactionCreateClose = ComponentUtil.GetComponentInChild<Button>(m_rtFactionCreateUI.gameObject, strObj);
        }

        if (m_rtFactionMenuUI == null)
        {
            strObj = "rtFactionMenuUI";
            m_rtFactionMenuUI = ComponentUtil.GetComponent<RectTransform>(strObj);
        }
        if (m_isFactionMenuScrollSys == null)
        {
            strObj = "ScrollSystem";
            m_isFactionMenuScrollSys = ComponentUtil.GetComponentInChild<InfiniteScrollSys>(m_rtFactionMenuUI.gameObject, strObj);
        }
        if (m_FactionMenuScrollCont == null)
        {
            strObj = "ScrollSystem";
            m_FactionMenuScrollCont = ComponentUtil.GetComponentInChild<InfiniteController>(m_isFactionMenuScrollSys.gameObject, strObj);
        }
        if (m_txtNoneListInfo == null)
        {
            strObj = "txtNoneListInfo";
            m_txtNoneListInfo = ComponentUtil.GetComponentInChild<Text>(m_rtFactionMenuUI.gameObject, strObj);
        }
        if (m_btnPrivateConversation == null)
        {
            strObj = "btnPrivateConversation";
            m_btnPrivateConversation = ComponentUtil.GetComponentInChild<Button>(m_rtFactionMenuUI.gameObject, strObj);
        }
        if (m_btnFactionMenuClose == null)
        {
            strObj = "btnFactionMenuClose";
            m_btnFactionMenuClose = ComponentUtil.GetComponentInChild<Button>(m_rtFactionMenuUI.gameObject, strObj);
        }

        // The camp-change button and the search widgets live under the bottom bar of the faction
        // list.
        RectTransform comp = ComponentUtil.GetComponentInChild<RectTransform>(m_rtFactionMenuUI.gameObject, "rtBottomBar");
        if (m_btnChangeCamp == null)
        {
            strObj = "btnChangeCamp";
            m_btnChangeCamp = ComponentUtil.GetComponentInChild<UnityEngine.UI.Button>(comp.gameObject, strObj);
        }
        if (m_txtChangeCamp == null)
        {
            strObj = "txtChangeCamp";
            m_txtChangeCamp = ComponentUtil.GetComponentInChild<UnityEngine.UI.Text>(m_btnChangeCamp.gameObject, strObj);
        }
        if (m_rtFactionInquiry == null)
        {
            strObj = "rtFactionInquiry";
            m_rtFactionInquiry = ComponentUtil.GetComponentInChild<RectTransform>(comp.gameObject, strObj);
        }
        if (m_txtChangInquiry == null)
        {
            strObj = "txtChangInquiry";
            m_txtChangInquiry = ComponentUtil.GetComponentInChild<Text>(m_rtFactionInquiry.gameObject, strObj);
        }
        if (m_ifFactionInquiry == null)
        {
            strObj = "ifFactionInquiry";
            m_ifFactionInquiry = ComponentUtil.GetComponentInChild<InputField>(m_rtFactionInquiry.gameObject, strObj);
        }
        if (m_txtFactionInquiryPlaceholder == null)
        {
            strObj = "Placeholder";
            m_txtFactionInquiryPlaceholder = ComponentUtil.GetComponentInChild<Text>(m_rtFactionInquiry.gameObject, strObj);
        }
        if (m_btnInquiry == null)
        {
            strObj = "btnInquiry";
            m_btnInquiry = ComponentUtil.GetComponentInChild<Button>(m_rtFactionInquiry.gameObject, strObj);
        }

        if (m_rtFactionTopTabPageUI == null)
        {
            strObj = "rtFactionTopTabPageUI";
            m_rtFactionTopTabPageUI = ComponentUtil.GetComponent<RectTransform>(strObj);
        }
        if (m_rtTopPanel == null)
        {
            strObj = "rtTopPanel";
            m_rtTopPanel = ComponentUtil.GetComponentInChild<RectTransform>(m_rtFactionTopTabPageUI.gameObject, strObj);
        }
        if (m_PageGroupManager == null)
        {
            strObj = "PageGroup";
            m_PageGroupManager = ComponentUtil.GetComponentInChild<MultiGroupManager>(m_rtTopPanel.gameObject, strObj);
        }
        if (m_TabGroupManager == null)
        {
            strObj = "TabGroup";
            m_TabGroupManager = ComponentUtil.GetComponentInChild<MultiGroupManager>(m_rtFactionTopTabPageUI.gameObject, strObj);
        }
        if (m_btnTopTabPageClose == null)
        {
            strObj = "btnTopTabPageClose";
            m_btnTopTabPageClose = ComponentUtil.GetComponentInChild<Button>(m_rtFactionTopTabPageUI.gameObject, strObj);
        }
        if (m_btnExplain == null)
        {
            strObj = "btnExplain";
            m_btnExplain = ComponentUtil.GetComponentInChild<Button>(m_rtFactionTopTabPageUI.gameObject, strObj);
        }
        // Page button names are 0-based, "btnPage_0" upwards. The array size is not set here.
        for (int i = 0, max = m_btnPage.Length; i < max; i++)
        {
            string strName = string.Format("btnPage_{0}", i);
            if (m_btnPage[i] == null)
            {
                m_btnPage[i] = ComponentUtil.GetComponentInChild<Button>(m_rtFactionTopTabPageUI.gameObject, strName);
            }
        }
        if (m_imgPageAnchor == null)
        {
            strObj = "imgPageAnchor";
            m_imgPageAnchor = ComponentUtil.GetComponentInChild<Image>(m_rtFactionTopTabPageUI.gameObject, strObj);
        }

        // Each tab button's label is its child named "L01". m_txtTab must be at least as long as
        // m_btnTab.
        for (int i = 0, max = m_btnTab.Length; i < max; i++)
        {
            string strName = string.Format("btnTab_{0}", i);
            if (m_btnTab[i] == null)
            {
                m_btnTab[i] = ComponentUtil.GetComponentInChild<Button>(m_rtFactionTopTabPageUI.gameObject, strName);
            }
            strName = "L01";
            if (m_txtTab[i] == null)
            {
                m_txtTab[i] = ComponentUtil.GetComponentInChild<Text>(m_btnTab[i].gameObject, strName);
            }
        }

        if (m_rtFactionMainUI == null)
        {
            strObj = "rtFactionMainUI";
            m_rtFactionMainUI = ComponentUtil.GetComponent<RectTransform>(strObj);
        }
        if (m_rtMainInfoPage == null)
        {
            strObj = "rtMainInfoPage";
            m_rtMainInfoPage = ComponentUtil.GetComponentInChild<RectTransform>(m_rtFactionMainUI.gameObject, strObj);
        }
        for (int i = 0, max = m_rtMainTab.Length; i < max; i++)
        {
            string strName = string.Format("rtInfoTab_{0}", i);
            if (m_rtMainTab[i] == null)
            {
                m_rtMainTab[i] = ComponentUtil.GetComponentInChild<RectTransform>(m_rtFactionMainUI.gameObject, strName);
            }
        }

        // The left info column holds the faction summary fields, and the right column holds the
        // online count and online list.
        comp = ComponentUtil.GetComponentInChild<RectTransform>(m_rtFactionMainUI.gameObject, "FactionInfoMid_Left");
        if (m_txtFactionNameAndID == null)
        {
            strObj = "txtFactionNameAndID";
            m_txtFactionNameAndID = ComponentUtil.GetComponentInChild<Text>(comp.gameObject, strObj);
        }
        if (m_txtFactionLevel == null)
        {
            strObj = "txtFactionLevel";
            m_txtFactionLevel = ComponentUtil.GetComponentInChild<Text>(comp.gameObject, strObj);
        }
        if (m_txtMoneyKeep == null)
        {
            strObj = "txtMoneyKeep";
            m_txtMoneyKeep = ComponentUtil.GetComponentInChild<Text>(comp.gameObject, strObj);
        }
        if (m_txtCampName == null)
        {
            strObj = "txtCampName";
            m_txtCampName = ComponentUtil.GetComponentInChild<Text>(comp.gameObject, strObj);
        }
        if (m_txtMembersNum == null)
        {
            strObj = "txtMembersNum";
            m_txtMembersNum = ComponentUtil.GetComponentInChild<Text>(comp.gameObject, strObj);
        }
        if (m_txtNewNum == null)
        {
            strObj = "txtNewNum";
            m_txtNewNum = ComponentUtil.GetComponentInChild<Text>(comp.gameObject, strObj);
        }
        if (m_btnFactionSetting == null)
        {
            strObj = "btnFactionSetting";
            m_btnFactionSetting = ComponentUtil.GetComponentInChild<Button>(comp.gameObject, strObj);
        }
        if (m_txtFactionBulletin == null)
        {
            strObj = "txtFactionBulletin";
            m_txtFactionBulletin = ComponentUtil.GetComponentInChild<Text>(comp.gameObject, strObj);
        }

        comp = ComponentUtil.GetComponentInChild<RectTransform>(m_rtFactionMainUI.gameObject, "FactionInfoMid_Right");
        if (m_txtOnlineNum == null)
        {
            strObj = "txtOnlineNum";
            m_txtOnlineNum = ComponentUtil.GetComponentInChild<Text>(comp.gameObject, strObj);
        }
        if (m_isOnlineMembersScrollSys == null)
        {
            strObj = "ScrollSystem";
            m_isOnlineMembersScrollSys = ComponentUtil.GetComponentInChild<InfiniteScrollSys>(comp.gameObject, strObj);
        }

        if (m_btnGoBackHome == null)
        {
            // The lookup name here includes the "m_" prefix, unlike the other widget names.
            strObj = "m_btnGoBackHome";
            m_btnGoBackHome = ComponentUtil.GetComponentInChild<Button>(m_rtFactionMainUI.gameObject, strObj);
        }

        // Each struct binds first and then runs Init. That Init hides the settings and member
        // panels and prepares their lists.
        m_FactionSettingUI.OnLoadComplete(gameObject, "rtFactionSettingUI");
        m_FactionSettingUI.Init();

        m_FactionMemberUI.OnLoadComplete(gameObject, "rtMemberInfoPage");
        m_FactionMemberUI.Init();

        m_sFactionActivityUI.OnLoadComplete(gameObject, "rtActivityPage");
        m_sFactionActivityUI.Init();
        if (m_ActivityUnit == null)
        {
            // The activity unit is taken from the activity page, so that page must already be
            // bound on the line above.
            m_ActivityUnit = ComponentUtil.GetComponentInChild<FactionActivityUnit>(m_sFactionActivityUI.Panel, "ActivityUnit_Base");
        }

        m_isFactionMenuScrollSys.Init();
        m_isOnlineMembersScrollSys.Init();
    }

    /// <summary>
    /// Hides tabs 4 and 5, so m_btnTab needs at least six entries.
    /// </summary>
    protected override void InitBtnFunc()
    {
        m_btnTab[4].gameObject.SetActive(false);
        m_btnTab[5].gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs once. It wires click events to the pooled faction list items, collects the pooled
    /// online-member items, sets search mode 1 with its label and placeholder, and shows the salary
    /// dot from FactionSys.
    /// </summary>
    public void Init()
    {
        if (!m_bRedayInit)
        {
            return;
        }

        UpdateFactionMenuUnitList();
        UpdateOnlineMembersUnitList();

        m_SelectInquiry = 1;
        m_txtChangInquiry.text = GText.Get(210390u);
        m_txtFactionInquiryPlaceholder.text = GText.Get(210224u);
        SetPageTabDotShow(4, Singleton<FactionSys>.Inst.CanReceiveSalaries);

        m_bRedayInit = false;
    }

    /// <summary>
    /// On show it refreshes the bulletin default, asks FactionSys to refresh the main data, and
    /// opens the main view (4) between busy-loading open and close calls. On hide, it resets
    /// m_iShowType so reopening is not skipped by ShowWindows' same-view check, and it closes
    /// settings through code 998 when page 1 is active.
    /// </summary>
    protected override void OnShow(bool show)
    {
        if (show)
        {
            if(m_bFirstOpen)
            {
                Singleton<FactionSys>.Inst.CheckInit();
                m_bFirstOpen = false;
            }
            
            Singleton<LoadingSys>.Inst.OpenBusyLoading(EBusyLoadingKind.ClientUse, 3, 0);
            m_FactionSettingUI.m_PermissionsSettingUI.Init();
            Singleton<FactionSys>.Inst.UpdateFactionMainUI(0);
            ShowWindows(4);
            Singleton<LoadingSys>.Inst.CloseBusyLoading(EBusyLoadingKind.ClientUse, 3, 0);
        }
        else
        {
            m_iShowType = 0;

            if(m_ShowPage == 1)
                OnFactionSettingBtnClickEvent(998);
        }
    }

    /// <summary>
    /// pageAy[0] picks the mode. 1 means creation (m_Type 0), where pageAy[1] holds the creation
    /// cost and the camp buttons get one label. 2 means joining existing factions (m_Type 1) with
    /// another label. Any other kind keeps m_Type unchanged. All cases open the camp select view.
    /// </summary>
    protected override void OnShow(int[] pageAy)
    {
        if(m_bFirstOpen)
        {
            Singleton<FactionSys>.Inst.CheckInit();
            m_bFirstOpen = false;
        }
        int Kind = pageAy[0];
        if (Kind == 1)
        {
            m_Type = 0;
            for (int i = 0, Max = m_txtSelectFaction.Length; i < Max; i++)
            {
                m_txtSelectFaction[i].text = GText.Get(210105u);
            }

            int Money = pageAy[1];
            m_txtCreateNeedMoney.text = Money.ToString();
        }
        else if (Kind == 2)
        {
            m_Type = 1;
            for (int i = 0, Max = m_txtSelectFaction.Length; i < Max; i++)
            {
                m_txtSelectFaction[i].text = GText.Get(210243u);
            }
        }

        ShowWindows(1);
    }

    public override string ResName { get { return "UI137"; } }

    /// <summary>
    /// Runs the refresh queued by UpdateScrollSysView once. The list view refreshes the faction
    /// list. The main view refreshes the faction list when it was opened over the member page
    /// (m_Type 2), and otherwise the online members.
    /// </summary>
    void Update()
    {
        if (UpdateScrollSysView)
        {
            if (m_iShowType == 3)
            {
                UpdateFactionMenuScrollSystemView(0);
            }
            else if (m_iShowType == 4)
            {
                if (m_Type == 2)
                {
                    UpdateFactionMenuScrollSystemView(0);
                }
                else
                {
                    UpdateOnlineMembersScrollSystemView(0);
                }
            }

            UpdateScrollSysView = false;
        }
    }

    /// <summary>
    /// 選擇陣營 創建陣營
    /// </summary>
    /// <param name="Camp">0:返回上一頁，其他:陣營</param>
    public void OnSelectFactionClickEvent(int Camp)
    {
        if (Camp == 0)
        {
            MonoSingleton<UGUIManager>.Inst.LastPage();
        }
        else
        {
            // m_Type decides what picking a camp does: mode 0 opens the create form, and modes 1
            // and 2 request that camp's existing factions from FactionSys.
            if (m_Type == 0)
            {
                SetFactionCreateUI(Camp);
            }
            else if (m_Type == 1 || m_Type == 2)
            {
                m_SelectCamp = Camp;
                Singleton<FactionSys>.Inst.SendExistingFactionMenu(m_SelectCamp);
            }
        }
    }

    /// <summary>
    /// Clears the typed name, shows the camp label in a color chosen by camp (camp 1 one color, any
    /// other camp another), and switches to the create view.
    /// </summary>
    public void SetFactionCreateUI(int Camp)
    {
        m_SelectCamp = Camp;
        m_ifCreateName.text = string.Empty;

        m_txtSelectCampName.text = GFunction.GetCampStr(m_SelectCamp);

        if (m_SelectCamp == 1)
        {
            m_txtSelectCampName.color = GColor.Game_Color_71;
        }
        else
        {
            m_txtSelectCampName.color = GColor.Game_Color_51;
        }

        ShowWindows(2);
    }

    /// <summary>
    /// Any edit hides the last name-check result, so a stale mark is never shown next to a changed
    /// name.
    /// </summary>
    public void OnValueChangeToFactionNameCallbackEvent()
    {
        if (m_imgCreateNameCheck.IsActive())
        {
            m_imgCreateNameCheck.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Only a non-empty name is sent for checking.
    /// </summary>
    public void OnEndEditToCheckFactionNameCallbackEvent()
    {
        string FactionName = m_ifCreateName.text;
        if(FactionName.Length > 0)
            Singleton<FactionSys>.Inst.SendCheckFactionName(FactionName);
    }

    /// <summary>
    /// Key 0 shows sprite "bk013" and any other key shows "bk008". The image is then made visible.
    /// </summary>
    public void SetCreateNameCheck(byte Key)
    {
        Sprite sprite = null;
        if (Key == 0)
        {
            sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk013");
        }
        else
        {
            sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk008");
        }

        m_imgCreateNameCheck.sprite = sprite;
        m_imgCreateNameCheck.gameObject.SetActive(true);
    }

    /// <summary>
    /// Key 0 goes back to camp select. Key 1 sends the create request with the typed name and the
    /// selected camp, but only when the name is not empty.
    /// </summary>
    public void OnCreateFactionBtnFuncClickEvent(int Key)
    {
        if (Key == 0)
        {
            ShowWindows(1);
        }
        else if (Key == 1)
        {
            string FactionName = m_ifCreateName.text;
            if(FactionName.Length > 0)
                Singleton<FactionSys>.Inst.SendCreateFaction(FactionName, m_SelectCamp);
        }
    }

    void LoadTexture()
    {
        TextureManager.Load("T_013", m_rawimageSelectFaction[0], true);
        TextureManager.Load("T_014", m_rawimageSelectFaction[1], true);
    }

    /// <summary>
    /// Negative pages are clamped to 0. The list is sized to m_iMenuCountMax, scrolled and
    /// refreshed, and then click events on the pooled items are rebound.
    /// </summary>
    void UpdateFactionMenuScrollSystemView(int Page)
    {
        int dis = Page;
        if (dis < 0)
            dis = 0;


        m_isFactionMenuScrollSys.CommonExpand(m_iMenuCountMax);
        m_isFactionMenuScrollSys.MoveToSomeOneForOneUnit(dis);
        m_isFactionMenuScrollSys.RefreshData();
        UpdateFactionMenuUnitList();
    }

    /// <summary>
    /// Walks every pooled item. Positions below m_iMenuCountMax rebind the join click with the ID
    /// already stored on the tracked unit, and rely on m_FactionInfoUnitList already holding an
    /// entry at that index. Positions from m_iMenuCountMax upward get ID 1000 + i and are appended
    /// to the tracked list. For example, at Init with a count of 0 and eight pooled items, IDs
    /// "1000" to "1007" are assigned and all eight units are added.
    /// </summary>
    void UpdateFactionMenuUnitList()
    {
        int count = m_isFactionMenuScrollSys.mItemList.Count;
        for (int i = 0; i < count; i++)
        {
            if (i < m_iMenuCountMax)
            {
                int ID = StringUtil.ToInt(m_FactionInfoUnitList[i].m_Item.ID);
                m_FactionInfoUnitList[i].SetClickEvent(Singleton<FactionSys>.Inst.JoinFactionClickEvent, ID);
            }
            else
            {
                FactionInfoUnit unit = m_isFactionMenuScrollSys.mItemList[i].GetComponent<FactionInfoUnit>();
                if (unit != null)
                {
                    int ID = 1000 + i;
                    unit.m_Item.ID = ID.ToString();
                    unit.SetClickEvent(Singleton<FactionSys>.Inst.JoinFactionClickEvent, ID);
                    m_FactionInfoUnitList.Add(unit);
                }
            }
        }
    }

    /// <summary>
    /// Receives a whole faction list. It stores the count, shows the empty text when the count is
    /// 0, and labels the camp-change button by camp (camp 1 gets one text, others another). In mode
    /// 2 it opens the list over the main view and queues a refresh. Otherwise it opens the list
    /// view, and ShowWindows queues the refresh itself.
    /// </summary>
    public void SetExistingMenuData(List<FactionMenuData> MenuData)
    {
        m_iMenuCountMax = MenuData.Count;
        if (m_iMenuCountMax == 0)
        {
            m_txtNoneListInfo.gameObject.SetActive(true);
        }
        else
        {
            m_txtNoneListInfo.gameObject.SetActive(false);
        }

        if (m_SelectCamp == 1)
        {
            m_txtChangeCamp.text = GText.Get(210223u);
        }
        else
        {
            m_txtChangeCamp.text = GText.Get(210222u);
        }

        if (m_Type == 2)
        {
            m_rtFactionMenuUI.gameObject.SetActive(true);
            UpdateScrollSysView = true;
        }
        else
        {
            ShowWindows(3);
        }
    }

    /// <summary>
    /// Updates one faction in place. It finds the first tracked unit whose ID string equals the
    /// data's ID. If no unit matches, nothing changes.
    /// </summary>
    public void SetExistingMenuData(FactionMenuData MenuData)
    {
        for (int i = 0, count = m_FactionInfoUnitList.Count; i < count; i++)
        {
            string str = MenuData.ID.ToString();
            FactionInfoUnit unit = m_FactionInfoUnitList[i];
            if (unit.m_Item.ID == str)
            {
                SetExistingMenuData(unit.m_Item, MenuData);
                break;
            }
        }
    }

    /// <summary>
    /// Fills one faction row. The level limit line is the base text plus either a formatted level
    /// (when Limit is above 0) or a no-limit text. States 0, 1 and 2 set the button label, and
    /// higher states leave it as it was.
    /// </summary>
    void SetExistingMenuData(FactionInfoUnit.SFactionInfoUnit Unit, FactionMenuData MenuData)
    {
        Unit.ID = MenuData.ID.ToString();
        Unit.Name = MenuData.Name;
        string str = GText.Get(20008u);
        Unit.Level = string.Format(str, MenuData.Level);
        Unit.Country = GFunction.GetCountryStr(MenuData.Country);
        Unit.NumberOfMembers = string.Format("{0} / {1}", MenuData.Num, MenuData.NumMax);
        Unit.FactionLeader = MenuData.LeaderName;

        str = GText.Get(210289u);
        if (MenuData.Limit > 0)
        {
            string Limit = GText.Get(21101u);
            Unit.FactionLimit = str + string.Format(Limit, MenuData.Limit);
        }
        else
        {
            string Limit = GText.Get(21100u);
            Unit.FactionLimit = str + Limit;
        }

        byte State = MenuData.State;
        if (State == 0)
        {
            Unit.JoinFactionBtnName = GText.Get(210184u);
        }
        else if (State == 1)
        {
            Unit.JoinFactionBtnName = GText.Get(210221u);
        }
        else if (State == 2)
        {
            Unit.JoinFactionBtnName = GText.Get(210185u);
        }

        // The join button shows only for states below 3, when the player's level meets the limit,
        // and outside mode 2. In mode 2 the list was opened from inside the player's own faction.
        // The annotation shows for states 3 and above.
        Unit.JoinFaction.gameObject.SetActive(State < 3 && Singleton<GPlayerData>.Inst.Lv >= MenuData.Limit && !(m_Type == 2));
        Unit.txtAnnotation.gameObject.SetActive(State > 2);
    }

    /// <summary>
    /// Fills the list item at Idx from FactionSys and rebinds its join click to the data's ID. It
    /// does nothing if FactionSys does not exist, and it does no bounds check.
    /// </summary>
    public void OnUpdateMenuItem(int Idx, GameObject ObjItem)
    {
        if (!Singleton<FactionSys>.IsExist)
            return;

        FactionInfoUnit unit = ObjItem.GetComponent<FactionInfoUnit>();
        FactionMenuData data = Singleton<FactionSys>.Inst.GetFactionMenuData(Idx);
        unit.SetClickEvent(Singleton<FactionSys>.Inst.JoinFactionClickEvent, data.ID);
        SetExistingMenuData(unit.m_Item, data);
    }

    /// <summary>
    /// Key 0 goes back: over the member page it resets m_Type to 0, hides the list and returns to
    /// sub-tab 51, and otherwise it returns to camp select. Keys 1 and 2 act on non-empty search
    /// text. Key 3 switches camp. Key 4 toggles the search mode and its labels.
    /// </summary>
    public void OnFactionMenuBtnFuncClickEvent(int Key)
    {
        if (Key == 0)
        {
            if (m_ShowPage == 2)
            {
                m_Type = 0;
                m_rtFactionMenuUI.gameObject.SetActive(false);
                OnTopTabPageClickEvent(51);
            }
            else
            {
                ShowWindows(1);
            }
        }
        else if (Key == 1)
        {
            string context = m_ifFactionInquiry.text;
            if(context.Length > 0)
                Singleton<FactionSys>.Inst.SendInquiryFaction(m_SelectInquiry, context);
        }
        else if (Key == 2)
        {
            string context = m_ifFactionInquiry.text;
            if(context.Length > 0)
                Singleton<FactionSys>.Inst.FactionLeaderPrivateConversation(context);
        }
        else if (Key == 3)
        {
            // Switches to the other camp: camp 1 goes to 2, and any other camp goes to 1.
            // OnSelectFactionClickEvent only requests a list when m_Type is 1 or 2. In mode 0 it
            // opens the create form.
            if (m_SelectCamp == 1)
            {
                OnSelectFactionClickEvent(2);
            }
            else
            {
                OnSelectFactionClickEvent(1);
            }
        }
        else if (Key == 4)
        {
            if (m_SelectInquiry == 1)
            {
                m_SelectInquiry = 2;
                m_txtChangInquiry.text = GText.Get(210389u);
                m_txtFactionInquiryPlaceholder.text = GText.Get(210391u);
            }
            else
            {
                m_SelectInquiry = 1;
                m_txtChangInquiry.text = GText.Get(210390u);
                m_txtFactionInquiryPlaceholder.text = GText.Get(210224u);
            }
        }
    }

    /// <summary>
    /// Keys 1 to 4 choose a main page: the info page, the member page, or the activity page (for
    /// both 3 and 4). They also move the page anchor under the chosen button and set the tab
    /// labels. Keys 51 to 56 select sub-tab Key - 51. The switch below then runs the action for
    /// that key.
    /// </summary>
    public void OnTopTabPageClickEvent(int Key)
    {
        if (Key > 0 && Key < 5)
        {
            m_rtMainInfoPage.gameObject.SetActive(Key == 1);
            m_FactionMemberUI.Panel.SetActive(Key == 2);
            m_sFactionActivityUI.Panel.SetActive(Key == 3 || Key == 4);

            int idx = Key - 1;
            Vector3 temp = m_imgPageAnchor.transform.localPosition;
            temp.x = m_btnPage[idx].transform.localPosition.x;
            m_imgPageAnchor.transform.localPosition = temp;
            m_PageGroupManager.OnTabBtnClickEvent(idx);
            m_ShowPage = Key;
            SetTabText(Key);
        }
        else if (Key > 50 && Key < 57)
        {
            int idx = Key - 51;
            m_TabGroupManager.OnTabBtnClickEvent(idx);
        }

        switch (Key)
        {
            // Key 0 closes settings, restores the top tabs and the info page, then returns to the
            // main UI.
            case 0:
                m_FactionSettingUI.ShowUI(-1);
                m_rtFactionTopTabPageUI.gameObject.SetActive(true);
                m_rtMainInfoPage.gameObject.SetActive(true);
                MonoSingleton<UGUIManager>.Inst.ReturnToMainUI();
                break;
            // Page 1 keeps only info tab 0 visible and then selects its first sub-tab. That nested
            // call takes the 51 branch and queues a list refresh.
            case 1:
                for (int i = 0, max = m_rtMainTab.Length; i < max; i++)
                {
                    m_rtMainTab[i].gameObject.SetActive(i == 0);
                }
                this.OnTopTabPageClickEvent(51);
                break;
            // Page 2 keeps info tabs 0 and 1 visible and opens the member list through sub-tab 51.
            case 2:
                for (int i = 0, max = m_rtMainTab.Length; i < max; i++)
                {
                    m_rtMainTab[i].gameObject.SetActive(i < 2);
                }
                this.OnTopTabPageClickEvent(51);
                break;
            case 3:
                UpdateActivityMenuScrollSystemView(0);
                break;
            case 4:
                UpdateActivityMenuScrollSystemView(0);
                break;
            // With page 1 the refresh goes through Update, which shows online members. With page 2
            // the member tab opens and refreshes at once.
            case 51:
                if (m_ShowPage == 1)
                {
                    UpdateScrollSysView = true;
                }
                else if (m_ShowPage == 2)
                {
                    m_FactionMemberUI.ShowUI(0);
                    UpdateMemberInfoScrollSystemView(0);
                }
                break;
            case 52:
                if (m_ShowPage == 2)
                {
                    m_FactionMemberUI.ShowUI(1);
                    UpdateApplyAddedScrollSystemView(0);
                }
                break;
            // Browsing factions from the member page sets mode 2. SetExistingMenuData then opens
            // the list over the main view instead of switching views.
            case 53:
                if (m_ShowPage == 2)
                {
                    m_Type = 2;
                    Singleton<FactionSys>.Inst.SendExistingFactionMenu(m_SelectCamp);
                }
                break;
            case 54:
                if (m_ShowPage == 2)
                {
                    m_FactionMemberUI.ShowUI(2);
                    UpdateFactionNewsScrollSystemView(0);
                }
                break;
            case 55:
                break;
            case 56:
                break;
        }
    }

    /// <summary>
    /// Only key 4 is handled. It drives the single dot on the page group.
    /// </summary>
    public void SetPageTabDotShow(int Key, bool Show)
    {
        if (Key == 4)//薪水
        {
            m_PageDot.SetActive(Show);
        }
    }

    /// <summary>
    /// Accepts pages 1 to 4 only. The top tab bar shows only while the main view (4) is active, so
    /// calls made from the member view (5) hide it. Page 1 shows one sub-tab, page 2 shows four
    /// with their labels, and pages 3 and 4 hide the sub-tab group.
    /// </summary>
    public void SetTabText(int Page)
    {
        if (Page < 1 || Page > 4)
            return;

        m_rtFactionTopTabPageUI.gameObject.SetActive(m_iShowType == 4);
        if (Page == 1)
        {
            m_TabGroupManager.gameObject.SetActive(true);
            for (int i = 0, max = m_btnTab.Length; i < max; i++)
            {
                m_btnTab[i].gameObject.SetActive(i < 1);
            }
            m_txtTab[0].text = GText.Get(20954u);
        }
        else if (Page == 2)
        {
            m_TabGroupManager.gameObject.SetActive(true);
            for (int i = 0, max = m_btnTab.Length; i < max; i++)
            {
                m_btnTab[i].gameObject.SetActive(i < 4);
            }
            m_txtTab[0].text = GText.Get(20957u);
            m_txtTab[1].text = GText.Get(20958u);
            m_txtTab[2].text = GText.Get(20959u);
            m_txtTab[3].text = GText.Get(20960u);
        }
        else if (Page == 3)
        {
            m_TabGroupManager.gameObject.SetActive(false);
        }
        else if (Page == 4)
        {
            m_TabGroupManager.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 顯示公會設定
    /// </summary>
    /// <param name="Click">(999)退出公會，(1)編輯公會，(2)傳送至基地</param>
    public void OnFactionMainClickEvent(int Click)
    {
        // 999 asks for confirmation before leaving, with CheckLeaveFaction as the callback. 1
        // opens the settings panel and hides the top tabs and the info page behind it.
        if (Click == 999)
        {
            Singleton<GMessage>.Inst.ShowMessageBox(GText.Get(210187u), GText.Get(210273u), null, 0, this.CheckLeaveFaction, 1, GText.Get(210187u), null, 0, GText.Get(210388u), TextAnchor.MiddleCenter);
        }
        else if (Click == 1)
        {
            SetRecruitChannelInit();
            m_FactionSettingUI.ShowUI(Click);
            m_rtFactionTopTabPageUI.gameObject.SetActive(false);
            m_rtMainInfoPage.gameObject.SetActive(false);
        }
        else if (Click == 2)
        {
            //傳送至基地
            GFunction.ClickUINavigate(InstructionType.Move, 10008);
        }
    }

    /// <summary>
    /// Only button 1 of the confirmation box sends the leave request.
    /// </summary>
    void CheckLeaveFaction(GameObject Obj, int Click)
    {
        if (Click == 1)
        {
            Singleton<FactionSys>.Inst.SendLeaveFaction();
        }
    }

    /// <summary>
    /// Ignores data whose ID is 0. The name line is built as name + " (ID: n)", for example "Alpha
    /// (ID: 42)", and is written to both the main page and the settings panel.
    /// </summary>
    public void SetFactionData(FactionData FData)
    {
        if (FData.ID == 0)
            return;

        string str = string.Format("ID: {0}", FData.ID);
        str = FData.Name + " (" + str + ")";
        m_txtFactionNameAndID.text = str;
        m_FactionSettingUI.m_PermissionsSettingUI.txtFactionNameAndID.text = str;

        str = GText.Get(20008u);
        m_txtFactionLevel.text = string.Format(str, FData.Level);

        // Keeps the player's own camp as the selected camp, so a later faction browse (sub-tab 53)
        // asks for this camp.
        m_SelectCamp = FData.Camp;
        m_txtCampName.text = GFunction.GetCampStr(FData.Camp);

        m_txtMembersNum.text = string.Format("{0}/{1}", FData.Num, FData.ManCountMax);
        m_txtNewNum.text = string.Format("{0}/{1}", FData.Money, FData.LevelUpMoney);
        m_txtMoneyKeep.text = FData.MoneyKeep.ToString();

        // An empty bulletin falls back to the default text. The same value goes to the main page
        // and to the settings panel.
        string Bulletin;
        if (FData.Bulletin.Length > 0)
        {
            Bulletin = FData.Bulletin;
        }
        else
        {
            Bulletin = m_FactionSettingUI.m_PermissionsSettingUI.DefBulletin;
        }

        m_txtFactionBulletin.text = Bulletin;
        m_FactionSettingUI.FactionBulletin = Bulletin;
    }

    //此為在線中的公會會員列表
    void UpdateOnlineMembersScrollSystemView(int Page)
    {
        int dis = Page;
        if (dis < 0)
            dis = 0;

        m_isOnlineMembersScrollSys.CommonExpand(m_iOnlineNum);
        m_isOnlineMembersScrollSys.MoveToSomeOneForOneUnit(dis);
        m_isOnlineMembersScrollSys.RefreshData();
    }

    /// <summary>
    /// Collects the pooled online-member items once, at Init. SetMemberData later searches this
    /// list by name.
    /// </summary>
    void UpdateOnlineMembersUnitList()//不讓ScrollSys清掉
    {
        int count = m_isOnlineMembersScrollSys.mItemList.Count;
        for (int i = 0; i < count; i++)
        {
            FactionOnlineMembersUnit unit = m_isOnlineMembersScrollSys.mItemList[i].GetComponent<FactionOnlineMembersUnit>();
            if (unit != null)
            {
                m_OnlineMembersUnitList.Add(unit);
            }
        }
    }

    /// <summary>
    /// Rebuilds the online index list by walking MembersCount entries, so MembersData must hold at
    /// least that many. For example, online flags [true, false, true] give indices [0, 2] and a
    /// count of 2.
    /// </summary>
    public void SetMembersData(List<FactionMemberData> MembersData)
    {
        m_iOnlineList.Clear();
        m_iOnlineNum = 0;
        for (int i = 0; i < this.MembersCount; i++)
        {
            if (MembersData[i].IsOnline)
            {
                m_iOnlineList.Add(i);
                ++m_iOnlineNum;
            }
        }
        string str = GText.Get(210177u);
        m_txtOnlineNum.text = string.Format(str, m_iOnlineNum);
    }

    /// <summary>
    /// Matches a pooled online unit by member name, and updates only the first match.
    /// </summary>
    public void SetMemberData(FactionMemberData MemberData)
    {
        for (int i = 0, count = m_OnlineMembersUnitList.Count; i < count; i++)
        {
            string str = MemberData.Name;
            FactionOnlineMembersUnit unit = m_OnlineMembersUnitList[i];
            if (unit.m_Item.Name == str)
            {
                SetMemberData(unit, MemberData);
                break;
            }
        }
    }

    void SetMemberData(FactionOnlineMembersUnit OnlineUnit, FactionMemberData MemberData)
    {
        FactionOnlineMembersUnit.SOnlineMembersUnit Unit = OnlineUnit.m_Item;

        OnlineUnit.ID = MemberData.ID;
        Unit.Name = MemberData.Name;
        string str = GText.Get(20008u);
        Unit.Level = string.Format(str, MemberData.Level);
        Unit.Job = GFunction.GetJobStr(MemberData.Job);
        Unit.Rank = GFunction.GetGuildRankStr(MemberData.Rank);
    }

    /// <summary>
    /// Indices outside the online list are ignored. Otherwise Idx is mapped through m_iOnlineList:
    /// with [0, 2], Idx 1 shows member 2.
    /// </summary>
    public void OnUpdateOnlineMemberItem(int Idx, GameObject ObjItem)
    {
        if (!Singleton<FactionSys>.IsExist)
            return;

        if (Idx > -1 && Idx < m_iOnlineList.Count)
        {
            FactionOnlineMembersUnit unit = ObjItem.GetComponent<FactionOnlineMembersUnit>();
            FactionMemberData data = Singleton<FactionSys>.Inst.GetMemberData(m_iOnlineList[Idx]);
            SetMemberData(unit, data);
        }
    }

    /// <summary>
    /// Sizes the member list to the full member count, online or not, after clamping negative pages
    /// to 0.
    /// </summary>
    void UpdateMemberInfoScrollSystemView(int Page)
    {
        InfiniteScrollSys targetSys = m_FactionMemberUI.m_MemberInfoMenuTab.isMemberInfoMenuScrollSys;
        int dis = Page;
        if (dis < 0)
            dis = 0;

        m_FactionMemberUI.m_MemberInfoMenuTab.isMemberInfoMenuScrollSys.CommonExpand(this.MembersCount);
        targetSys.MoveToSomeOneForOneUnit(dis);
        targetSys.RefreshData();
    }

    /// <summary>
    /// Matches a pooled member-info item by name. Every pooled item must carry a
    /// FactionMemberInfoUnit.
    /// </summary>
    public void SetMemberInfoData(FactionMemberData MemberData)
    {
        System.Collections.Generic.List<UnityEngine.RectTransform> list = m_FactionMemberUI.m_MemberInfoMenuTab.isMemberInfoMenuScrollSys.mItemList;
        for (int i = 0, count = list.Count; i < count; i++)
        {
            string str = MemberData.Name;
            FactionMemberInfoUnit unit = list[i].GetComponent<FactionMemberInfoUnit>();
            if (unit.m_Item.Name == str)
            {
                SetMemberInfoData(unit, MemberData);
                break;
            }
        }
    }

    /// <summary>
    /// Online members show their scene. Offline members show elapsed time since logout at the
    /// coarsest unit that applies, with months counted as Days / 30. For example, 65 days gives 2
    /// months and 5 days gives 5 days. When days, hours and minutes are all at most 0, a fixed text
    /// is shown instead.
    /// </summary>
    void SetMemberInfoData(FactionMemberInfoUnit MemberInfoUnit, FactionMemberData MemberData)
    {
        FactionMemberInfoUnit.SMembersInfoUnit Unit = MemberInfoUnit.m_Item;

        MemberInfoUnit.ID = MemberData.ID;
        Unit.Name = MemberData.Name;
        string str = GText.Get(20008u);
        Unit.Level = string.Format(str, MemberData.Level);
        Unit.Job = GFunction.GetJobStr(MemberData.Job);
        Unit.Rank = GFunction.GetGuildRankStr(MemberData.Rank);
        Unit.ContributionWeek = MemberData.ContributionWeek.ToString();
        Unit.ContributionToday = string.Format("({0})", MemberData.ContributionToday);
        if (MemberData.IsOnline)
        {
            Unit.State = MemberData.InScene;
        }
        else
        {
            TimeSpan ts = GFunction.DateTimeToTimeSpan(MemberData.LogoutTime, Singleton<GData>.Inst.mServerDateTime);
            if (ts.Days > 29)
            {
                int Month = ts.Days / 30;
                str = GText.Get(210218u);
                Unit.State = string.Format(str, Month);
            }
            else if (ts.Days > 0)
            {
                str = GText.Get(21090u);
                Unit.State = string.Format(str, ts.Days);
            }
            else if (ts.Hours > 0)
            {
                str = GText.Get(21089u);
                Unit.State = string.Format(str, ts.Hours);
            }
            else if (ts.Minutes > 0)
            {
                str = GText.Get(210217u);
                Unit.State = string.Format(str, ts.Minutes);
            }
            else
            {
                Unit.State = GText.Get(21144u);
            }
        }

        // Applies the color for online or offline.
        MemberInfoUnit.ShowNormalColor(MemberData.IsOnline);
    }

    /// <summary>
    /// Skips indices outside the member count, and does nothing if FactionSys does not exist.
    /// </summary>
    public void OnUpdateMemberInfoItem(int Idx, GameObject ObjItem)
    {
        if (!Singleton<FactionSys>.IsExist)
            return;

        if (Idx > -1 && Idx < this.MembersCount)
        {
            FactionMemberInfoUnit unit = ObjItem.GetComponent<FactionMemberInfoUnit>();
            FactionMemberData data = Singleton<FactionSys>.Inst.GetMemberData(Idx);
            SetMemberInfoData(unit, data);
        }
    }

    public void OnRefuseAllApply()
    {
        Singleton<FactionSys>.Inst.SendRefuseAllApply();
    }

    /// <summary>
    /// Counts applications and checks the permission with arguments 3 and 255. The refuse-all
    /// button (group button 0) is enabled only when the check passes and at least one application
    /// exists, and the empty-list text shows at a count of 0.
    /// </summary>
    public void UpdateApplyAddedScrollSystemView(int Page)
    {
        int dis = Page;
        if (dis < 0)
            dis = 0;

        int Count = Singleton<FactionSys>.Inst.ApplyAddedListCount;
        bool Operating = Singleton<FactionSys>.Inst.CheckOperatingPermissionRank(3, 255);
        m_FactionMemberUI.m_ApplyAddedMenuTab.BtnGroupManager.SetButtonInteractable(0, Operating && Count > 0);

        m_FactionMemberUI.m_ApplyAddedMenuTab.AddedFactionNoneListInfo.gameObject.SetActive(Count == 0);
        m_FactionMemberUI.m_ApplyAddedMenuTab.isAddedFactionChecklistScrollSys.CommonExpand(Count);
        m_FactionMemberUI.m_ApplyAddedMenuTab.isAddedFactionChecklistScrollSys.MoveToSomeOneForOneUnit(dis);
        m_FactionMemberUI.m_ApplyAddedMenuTab.isAddedFactionChecklistScrollSys.RefreshData();
    }

    /// <summary>
    /// Updates the first pooled application item with a matching ID. If no item matches, nothing
    /// changes.
    /// </summary>
    public void SetApplyAddedData(FactionApplyAddedData ApplyAddedData)
    {
        System.Collections.Generic.List<UnityEngine.RectTransform> list = m_FactionMemberUI.m_ApplyAddedMenuTab.isAddedFactionChecklistScrollSys.mItemList;
        for (int i = 0, count = list.Count; i < count; i++)
        {
            ApplyAddedFactionUnit unit = list[i].GetComponent<ApplyAddedFactionUnit>();
            if (unit.ID == ApplyAddedData.ID)
            {
                SetApplyAddedData(unit, ApplyAddedData);
                break;
            }
        }
    }

    /// <summary>
    /// The same permission check as the refuse-all button decides how the row's buttons are
    /// colored.
    /// </summary>
    void SetApplyAddedData(ApplyAddedFactionUnit ApplyAddedUnit, FactionApplyAddedData ApplyAddedData)
    {
        ApplyAddedFactionUnit.SAddedFactionMembersUnit Unit = ApplyAddedUnit.m_Item;

        ApplyAddedUnit.ID = ApplyAddedData.ID;
        Unit.Name = ApplyAddedData.Name;
        string str = GText.Get(20008u);
        Unit.Level = string.Format(str, ApplyAddedData.Level);
        Unit.Job = GFunction.GetJobStr(ApplyAddedData.Job);
        Unit.Recommend = ApplyAddedData.Recommend;
        bool Operating = Singleton<FactionSys>.Inst.CheckOperatingPermissionRank(3, 255);
        ApplyAddedUnit.SetAllBtnShowNormalColor(Operating);
    }

    public void OnUpdateApplyAddedItem(int Idx, GameObject ObjItem)
    {
        if (!Singleton<FactionSys>.IsExist)
            return;

        if (Idx > -1 && Idx < Singleton<FactionSys>.Inst.ApplyAddedListCount)
        {
            ApplyAddedFactionUnit unit = ObjItem.GetComponent<ApplyAddedFactionUnit>();
            FactionApplyAddedData data = Singleton<FactionSys>.Inst.GetApplyAddedData(Idx);
            SetApplyAddedData(unit, data);
        }
    }

    /// <summary>
    /// Sizes the news list to FactionSys.NewsCount after clamping negative pages to 0.
    /// </summary>
    public void UpdateFactionNewsScrollSystemView(int Page)
    {
        int dis = Page;
        if (dis < 0)
            dis = 0;

        m_FactionMemberUI.m_NewsInfoMenuTab.isNewsInfoMenuScrollSys.CommonExpand(Singleton<FactionSys>.Inst.NewsCount);
        m_FactionMemberUI.m_NewsInfoMenuTab.isNewsInfoMenuScrollSys.MoveToSomeOneForOneUnit(dis);
        m_FactionMemberUI.m_NewsInfoMenuTab.isNewsInfoMenuScrollSys.RefreshData();
    }

    /// <summary>
    /// The date is built from the year, month and day of InfoTime using a localized format.
    /// </summary>
    void SetFactionNewsInfoData(FactionNewsInfoUnit NewsInfoUnit, FactionNewsInfoData NewsData)
    {
        FactionNewsInfoUnit.SNewsInfoUnit Unit = NewsInfoUnit.m_Item;

        Unit.Information = NewsData.Information;
        string str = GText.Get(210228u);
        string time = string.Format(str, NewsData.InfoTime.Year, NewsData.InfoTime.Month, NewsData.InfoTime.Day);
        Unit.Time = time;
    }

    public void OnUpdateFactionNewsInfoItem(int Idx, GameObject ObjItem)
    {
        if (!Singleton<FactionSys>.IsExist)
            return;

        if (Idx > -1 && Idx < Singleton<FactionSys>.Inst.NewsCount)
        {
            FactionNewsInfoUnit unit = ObjItem.GetComponent<FactionNewsInfoUnit>();
            FactionNewsInfoData data = Singleton<FactionSys>.Inst.GetNewsData(Idx);
            SetFactionNewsInfoData(unit, data);
        }
    }

    /// <summary>
    /// Page 3 sizes the list to activities, and any other page, here 4, to services.
    /// OnUpdateActivityItem makes the same split, so the two must stay in step.
    /// </summary>
    void UpdateActivityMenuScrollSystemView(int Page)
    {
        InfiniteScrollSys targetSys = m_sFactionActivityUI.isActivityMenuScrollSys;
        int dis = Page;
        if (dis < 0)
            dis = 0;

        if (m_ShowPage == 3)
        {
            targetSys.CommonExpand(Singleton<FactionSys>.Inst.ActivitiesListCount);
        }
        else
        {
            targetSys.CommonExpand(Singleton<FactionSys>.Inst.ServiceListCount);
        }

        targetSys.MoveToSomeOneForOneUnit(dis);
        targetSys.RefreshData();
    }

    /// <summary>
    /// Updates the first pooled activity item with a matching activity ID.
    /// </summary>
    public void SetActivityData(sActData ActData)
    {
        System.Collections.Generic.List<UnityEngine.RectTransform> list = m_sFactionActivityUI.isActivityMenuScrollSys.mItemList;
        for (int i = 0, count = list.Count; i < count; i++)
        {
            FactionActivityUnit unit = list[i].GetComponent<FactionActivityUnit>();
            if (unit.ID == ActData.ActID)
            {
                SetActivityData(unit, ActData);
                break;
            }
        }
    }

    /// <summary>
    /// Reads fixed slots of ValueAy. Slot 0 is the name text ID, 6 the type, 7 the icon number, 8
    /// the info and 9 the GoID.
    /// </summary>
    void SetActivityData(FactionActivityUnit ActivityUnit, sActData ActData)
    {
        FactionActivityUnit.SFactionActivityUnit Unit = ActivityUnit.m_Item;

        ActivityUnit.ID = ActData.ActID;
        ActivityUnit.GoID = ActData.ValueAy[9];
        Unit.Type = GText.Get(ActData.ValueAy[6]);//type
        // The icon number is zero-padded to three digits, so 5 becomes "bk005".
        string str = string.Format("bk{0}", ActData.ValueAy[7].ToString().PadLeft(3, '0'));
        Unit.Icon = MonoSingleton<UGUIManager>.Inst.GetSprite(str);
        Unit.Name = GText.Get(ActData.ValueAy[0]);

        Unit.txtActivityCount.gameObject.SetActive(false);
        Unit.Info = GText.Get(ActData.ValueAy[8]);//info
        sActPrize ActPrize = Singleton<GData>.Inst.GetActPrize(ActData.PrizeID);
        // Rewards show only when PrizeID is above 0. They come from the first prize entry, and
        // reward slots past the reward count are hidden. For example, four slots with two rewards
        // fill slots 0 and 1 and hide slots 2 and 3.
        Unit.ShowReward = ActData.PrizeID > 0;
        if (Unit.ShowReward)
        {
            sPrizeType Prize = Singleton<GData>.Inst.GetPrize(ActPrize.InfoAy[0].PrizeID);
            var RewardInfo = ItemIconManager.GetRewardDataNoSort(Prize.Reward);
            for (int i = 0, Max = Unit.m_ItemReward.Length; i < Max; i++)
            {
                if (i < RewardInfo.Length)
                {
                    ItemIconManager.ProcessReward(ref Unit.m_ItemReward[i], RewardInfo[i]);
                }
                Unit.m_ItemReward[i].Self.SetActive(i < RewardInfo.Length);
            }
        }

        // The red dot on activity 32 follows the same flag that drives the page dot in Init.
        if (ActData.ActID == 32)//薪水
        {
            Unit.ActivityDot = Singleton<FactionSys>.Inst.CanReceiveSalaries;
        }
        else
        {
            Unit.ActivityDot = false;
        }
    }

    /// <summary>
    /// Checks the index against the list that matches the current page, then reads from that same
    /// list, so activity and service indices never mix.
    /// </summary>
    public void OnUpdateActivityItem(int Idx, GameObject ObjItem)
    {
        if (!Singleton<FactionSys>.IsExist)
            return;

        bool IsExist = false;
        if (Idx > -1)
        {
            if (m_ShowPage == 3)
            {
                IsExist = Idx < Singleton<FactionSys>.Inst.ActivitiesListCount;
            }
            else
            {
                IsExist = Idx < Singleton<FactionSys>.Inst.ServiceListCount;
            }
        }

        if (IsExist)
        {
            FactionActivityUnit unit = ObjItem.GetComponent<FactionActivityUnit>();
            sActData data;
            if (m_ShowPage == 3)
            {
                data = Singleton<FactionSys>.Inst.GetActivitiesListData(Idx);
            }
            else
            {
                data = Singleton<FactionSys>.Inst.GetServiceListData(Idx);
            }
            SetActivityData(unit, data);
        }
    }

    /// <summary>
    /// Writes the count with both values set to 1 and disables the implement button on the shared
    /// activity unit.
    /// </summary>
    public void SetFactionMissionStatus(int MissionID)
    {
        string strCount = GText.Get(20990u);
        m_ActivityUnit.m_Item.Count = string.Format(strCount, 1, 1);
        m_ActivityUnit.m_Item.btnActivityImplement.interactable = false;
    }

    /// <summary>
    /// Passes -1 to both setters and uses their returned text for the apply type and level limit
    /// labels. It then loads the player's own rank into the rank viewer.
    /// </summary>
    void SetRecruitChannelInit()
    {
        string str;
        str = Singleton<FactionSys>.Inst.SetApplyForTypeNext(-1);
        m_FactionSettingUI.m_PermissionsSettingUI.txtApplyForType.text = str;

        str = Singleton<FactionSys>.Inst.SetLevelLimitNext(-1);
        m_FactionSettingUI.m_PermissionsSettingUI.txtApplyForLvLimit.text = str;

        OnRankChangBtnClickEvent(-1);
    }

    /// <summary>
    /// 顯示公會(陣營)設定
    /// </summary>
    public void OnFactionSettingBtnClickEvent(int Click)
    {
        // Codes 998 and 999 close the settings panel and bring back the top tabs and the info
        // page. 999 then also returns to the main UI through key 0.
        if (Click > 997)
        {
            m_FactionSettingUI.ShowUI(-1);
            m_rtFactionTopTabPageUI.gameObject.SetActive(true);
            m_rtMainInfoPage.gameObject.SetActive(true);
        }

        if (Click == 999)
        {
            OnTopTabPageClickEvent(0);
        }
        else if (Click == 2)
        {
            // Editing the bulletin needs the permission check with arguments 0 and 255. Without it
            // a notice is shown and the method returns before the sync block below. With it, the
            // edit box opens and reports back to OnFactionBulletinEditClickEvent with code 1.
            bool Operating = Singleton<FactionSys>.Inst.CheckOperatingPermissionRank(0, 255);
            if (!Operating)
            {
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Notice, GText.Get(210039u));
                return;
            }

            Singleton<GMessage>.Inst.ShowEditAnnounceMessageBox(GText.Get(210176u), m_FactionSettingUI.m_PermissionsSettingUI.DefBulletin, GText.Get(210199u), Singleton<FactionSys>.Inst.MyFaction.Bulletin, 45, null, 0, this.OnFactionBulletinEditClickEvent, 1);
        }

        // Codes 996 to 999 push the settings to the server. The permission table and the member
        // limit are each sent only if their own rank check passes.
        if (Click > 995)
        {
            bool Operating;
            Operating = Singleton<FactionSys>.Inst.CheckOperatingPermissionRank(7, 255);
            if (Operating)
            {
                //update permissions
                Singleton<FactionSys>.Inst.SendFactionPurviewLimited();
            }

            Operating = Singleton<FactionSys>.Inst.CheckOperatingPermissionRank(3, 255);
            if (Operating)
            {
                //update member limit
                Singleton<FactionSys>.Inst.SendFactionAddMemberlLimit();
            }
        }
    }

    /// <summary>
    /// Every recruit action needs the permission check with arguments 3 and 255. Click 0 posts a
    /// recruit message, unless the faction state is 3, through the edit box and code 2. Clicks 1
    /// and 2 step the apply type with 0 or 1. Clicks 3 and 4 step the level limit with 0 or 1.
    /// </summary>
    public void OnRecruitChannelBtnClickEvent(int Click)
    {
        bool Operating = Singleton<FactionSys>.Inst.CheckOperatingPermissionRank(3, 255);
        if (!Operating)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Notice, GText.Get(210036u));
            return;
        }

        if (Click == 0)
        {
            var state =  Singleton<FactionSys>.Inst.MyFaction.State;
            if (state == 3)
            {
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Notice, GText.Get(210424u));
                return;
            }
            string DefDes = GText.Get(210026u);
            string Camp = GFunction.GetCampStr(Singleton<FactionSys>.Inst.MyFaction.Camp);
            string FactionName = Singleton<FactionSys>.Inst.MyFaction.Name;
            string str = string.Format(DefDes, Camp, FactionName);
            Singleton<GMessage>.Inst.ShowEditAnnounceMessageBox(GText.Get(210196u), str, GText.Get(210197u), "", 30, null, 0, this.OnFactionBulletinEditClickEvent, 2);
        }
        else if (Click > 0 && Click < 3)
        {
            string str = Singleton<FactionSys>.Inst.SetApplyForTypeNext(Click - 1);
            m_FactionSettingUI.m_PermissionsSettingUI.txtApplyForType.text = str;
        }
        else if (Click > 2 && Click < 5)
        {
            string str = Singleton<FactionSys>.Inst.SetLevelLimitNext(Click - 3);
            m_FactionSettingUI.m_PermissionsSettingUI.txtApplyForLvLimit.text = str;
        }
    }

    /// <summary>
    /// Chooses which rank's permissions to display. -1 loads the player's own rank, 0 steps down
    /// and any other value steps up, wrapping within 0 to 3. It then refreshes the rank label, the
    /// head count for that rank, the lock, and every permission toggle.
    /// </summary>
    public void OnRankChangBtnClickEvent(int Click)
    {
        FactionMemberData data = Singleton<FactionSys>.Inst.GetMemberData(Singleton<GPlayerData>.Inst.ManID);

        if (Click == -1)
        {
            m_FactionSettingUI.RankNow = data.Rank;
        }
        else
        {
            byte Max = 3;//目前階級只有到3，不多加Define
            if (Click == 0)
            {
                // RankNow is a byte, so decrementing 0 wraps to 255. That is caught below and
                // turned into 3. Stepping up from 3 gives 4, which becomes 0.
                m_FactionSettingUI.RankNow--;
                if (m_FactionSettingUI.RankNow == 255)
                {
                    m_FactionSettingUI.RankNow = Max;
                }
            }
            else
            {
                m_FactionSettingUI.RankNow++;
                if (m_FactionSettingUI.RankNow > Max)
                {
                    m_FactionSettingUI.RankNow = 0;
                }
            }
        }
        m_FactionSettingUI.txtRankNow = GFunction.GetGuildRankStr(m_FactionSettingUI.RankNow);

        int RankManNumNow = Singleton<FactionSys>.Inst.GetRankManNumNow(m_FactionSettingUI.RankNow);
        int RankManNumMax = Singleton<FactionSys>.Inst.GetRankManNumMax(m_FactionSettingUI.RankNow);
        string strRM = GText.Get(210189u);
        m_FactionSettingUI.RankManNum = string.Format(strRM, RankManNumNow, RankManNumMax);

        // Only a player of rank 0 can edit. Any higher rank shows the lock.
        bool Show = data.Rank > 0;
        m_FactionSettingUI.ShowLock = Show;

        for (int i = 0, Max = m_FactionSettingUI.m_PermissionsSettingUI.PermissionsListTglManager.m_ToggleGroup.TglColorManagerAy.Length; i < Max; i++)
        {
            // A toggle is editable only for a rank-0 player, and only where
            // CheckOperatingPermissionEdit allows it for the viewed rank.
            bool Status = false;
            if (data.Rank == 0)
            {
                Status = Singleton<FactionSys>.Inst.CheckOperatingPermissionEdit(i, m_FactionSettingUI.RankNow);
            }
            m_FactionSettingUI.m_PermissionsSettingUI.PermissionsListTglManager.ShowToggleBG(i, Status);
            m_FactionSettingUI.m_PermissionsSettingUI.PermissionsListTglManager.SetToggleInteractable(i, Status);
            //--becareful
            m_FactionSettingUI.m_PermissionsSettingUI.PermissionsListTglManager.m_ToggleGroup.TglColorManagerAy[i].ColorRefresh = false;


            // Op is whether the viewed rank holds permission i. Editable toggles show Op as their
            // on state. Non-editable toggles stay on and show sprite "bk013" when Op is true,
            // otherwise "bk277".
            bool Op = Singleton<FactionSys>.Inst.CheckOperatingPermissionRank(i, m_FactionSettingUI.RankNow);
            bool Val = true;
            Sprite sprite = null;
            if (Status)
            {
                Val = Op;
                sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk013");
            }
            else if (Op)
            {
                sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk013");
            }
            else
            {
                sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk277");
            }
            m_FactionSettingUI.m_PermissionsSettingUI.PermissionsListTglManager.SetToggleIcon(i, sprite);

            m_FactionSettingUI.m_PermissionsSettingUI.PermissionsListTglManager.m_ToggleGroup.TglColorManagerAy[i].IsOn = Val;
        }
    }

    /// <summary>
    /// Ignored while the lock shows. Otherwise it sends the toggle's current on state for
    /// permission Click, but only if that permission is editable for the viewed rank.
    /// </summary>
    public void OnPermissionsTglClickEvent(int Click)
    {
        if (m_FactionSettingUI.ShowLock)
            return;

        // The rank is shifted down by one in int arithmetic before sending, so viewed rank 2 is
        // sent as 1 and rank 0 as -1.
        int RankNow = m_FactionSettingUI.RankNow - 1;

        bool Op = Singleton<FactionSys>.Inst.CheckOperatingPermissionEdit(Click, m_FactionSettingUI.RankNow);
        if (Op)
        {
            bool IsOn = m_FactionSettingUI.m_PermissionsSettingUI.PermissionsListTglManager.m_ToggleGroup.TglColorManagerAy[Click].IsOn;
            Singleton<FactionSys>.Inst.SetOperatingPermission(Click, RankNow, IsOn);
        }
    }

    /// <summary>
    /// 修改公會公告
    /// </summary>
    /// <param name="Click">1公會公告, 2招募頻道 </param>
    public void OnFactionBulletinEditClickEvent(GameObject Obj, int Click, string EditCharacter)
    {
        if (Click == 1)
        {
            Singleton<FactionSys>.Inst.UpdateFactionBulletin(EditCharacter);
        }
        else if (Click == 2)
        {
            Singleton<ChatRoomSys>.Inst.SendFactionChatMSG((byte)EChatFactionMessageType.FactionRecruit, Singleton<GPlayerData>.Inst.ManID, Singleton<FactionSys>.Inst.MyFaction.ID, EditCharacter, Singleton<GPlayerData>.Inst.Name);
        }
    }

    /// <summary>
    /// Reapplies the stored bulletin, with the same empty-to-default fallback as SetFactionData,
    /// and shows the settings panel with its permissions child.
    /// </summary>
    public void UpdateFactionBulletin()
    {
        string Bulletin;
        FactionData data = Singleton<FactionSys>.Inst.MyFaction;
        if (data.Bulletin.Length > 0)
        {
            Bulletin = data.Bulletin;
        }
        else
        {
            Bulletin = m_FactionSettingUI.m_PermissionsSettingUI.DefBulletin;
        }

        m_txtFactionBulletin.text = Bulletin;
        m_FactionSettingUI.FactionBulletin = Bulletin;
        m_FactionSettingUI.ShowUI(1);
    }

    /// <summary>
    /// 顯示的總區塊
    /// </summary>
    public void ShowWindows(int iShowType, int Tab = 0)
    {
        // Asking for the view already shown changes no panels. For the list (3) and main (4) views
        // it still queues a list refresh.
        if (m_iShowType == iShowType)
        {
            if (m_iShowType == 3 || m_iShowType == 4)
            {
                UpdateScrollSysView = true;//必須稍作更新
            }
            return;
        }
        m_iShowType = iShowType;

        // All four top-level panels and the member panel are hidden before one is shown, so at
        // most one stays active. A type outside 1 to 5 leaves everything hidden.
        m_rtSelectFactionUI.gameObject.SetActive(false);
        m_rtFactionCreateUI.gameObject.SetActive(false);
        m_rtFactionMenuUI.gameObject.SetActive(false);
        m_rtFactionMainUI.gameObject.SetActive(false);

        m_FactionMemberUI.Panel.SetActive(false);

        // The camp select view also loads the two camp images.
        if (m_iShowType == 1)
        {
            m_rtSelectFactionUI.gameObject.SetActive(true);
            LoadTexture();
        }
        else if (m_iShowType == 2)
        {
            // The create form opens with the name-check mark hidden.
            m_imgCreateNameCheck.gameObject.SetActive(false);
            m_rtFactionCreateUI.gameObject.SetActive(true);
        }
        else if (m_iShowType == 3)
        {
            m_rtFactionMenuUI.gameObject.SetActive(true);
            UpdateScrollSysView = true;
        }
        else if (m_iShowType == 4)
        {
            // The main view opens on page 1, and the member view (5) on page 2.
            m_rtFactionMainUI.gameObject.SetActive(true);
            this.OnTopTabPageClickEvent(1);
        }
        else if (m_iShowType == 5)
        {
            m_FactionMemberUI.Panel.SetActive(true);
            this.OnTopTabPageClickEvent(2);
        }
    }
}
