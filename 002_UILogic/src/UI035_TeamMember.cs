/*
 * Drives a team panel with two windows, at most one of them visible at a time: the member-info
 * window (three member slots, limit buttons, buff texts, team-kind label) and a joinable-team list
 * shown through an InfiniteScrollSys. OnLoadComplete resolves any unassigned UI references by
 * object name, and Init then fills default texts once and collects the list's SimpleTeamUnit
 * components. Team data is read from Singleton<TeamMemberSys>. SetTeamMemberInfo and
 * SetLeaveTeamMember fill or clear slots and raise m_bReadySet, and the next Update applies
 * per-slot buttons, the team-kind label and limit interactability. Button handlers forward
 * requests to TeamMemberSys, ChatRoomSys and FormationSys, and ShowWindows switches between the
 * two windows.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class UI035_TeamMember : BaseUGUI
{
    /// <summary>
    /// Root of the member-info window; ShowWindows toggles it against m_rtSimpleTeamInfo.
    /// </summary>
    public RectTransform m_rtTeamMemberInfo;
    public Text m_txtTeamMemberInfoTitle;
    /// <summary>
    /// Slot i is filled from TeamMemberData whose Idx is i; Update enables the limit buttons only
    /// when the local player sits in slot 0, and CheckCompetence gives that slot's owner controls
    /// on every slot.
    /// </summary>
    public TeamMemberUnit[] m_tmuInfo = new TeamMemberUnit[3];
    public MultiGroupManager m_LimitBtnGroup;
    /// <summary>
    /// One button per limit value; SetLimitShow indexes it with values 0 to 2, and m_txtLimit is
    /// indexed with the same i in OnLoadComplete, so both need at least that many entries.
    /// </summary>
    public Button[] m_btnLimit;
    public Text[] m_txtLimit;
    /// <summary>
    /// Toggled by click key 1 in OnTeamMemberClickEvent; while false, OnLimitClickEvent ignores
    /// every limit click.
    /// </summary>
    bool m_bSetLimit = false;
    /// <summary>
    /// Index of the limit button currently shown; SetLimitShow swaps the positions of the old and
    /// new buttons and then stores the new index here.
    /// </summary>
    int m_NowLimit = 0;
    public Image[] m_imgBuffInfoBG;
    public Text[] m_txtBuffInfo;
    public Button m_btnTeamMemberInfoClose;
    public Text Text_TeamKind;
    public Button Btuuton_Faction;
    /// <summary>
    /// One-shot guard: Init clears it at the end, so later calls return at once.
    /// </summary>
    private bool m_bRedayInit = true;
    /// <summary>
    /// Dirty flag set by SetTeamMemberInfo and SetLeaveTeamMember and consumed by Update once the
    /// local player exists.
    /// </summary>
    private bool m_bReadySet = false;
    /// <summary>
    /// Makes TeamMemberSys.CheckInit run on the first show through either OnShow overload, but not
    /// on later shows.
    /// </summary>
    private bool m_bFirstOpen = true;
    #region SimpleTeam 帶你入隊
    public RectTransform m_rtSimpleTeamInfo;
    public Text m_txtSimpleTeamInfoTitle;
    public Button m_btnSimpleTeamClose;
    public Button m_btnSimpleTeamRefresh;
    public Text m_txtSimpleTeamMessage;
    public MultiGroupManager m_STTabGroupManager;
    public InfiniteScrollSys m_isSTMenuScrollSys;
    /// <summary>
    /// Filled once from the scroll system's items by UpdateSimpleTeamUnitList; SetUnitData searches
    /// it by captain name.
    /// </summary>
    public List<SimpleTeamUnit> m_SimpleTeamUnitList = new List<SimpleTeamUnit>();
    /// <summary>
    /// Length of the last array passed to SetSimpleTeamInfoList; the scroll view expands to this
    /// many items.
    /// </summary>
    private int m_iMenuCountMax = 0;
    public Text Text_Channel;
    public Text Text_LegionChannel;
    #endregion
    void Start()
    {
    }
    /// <summary>
    /// Fields already set in the inspector are kept, and only null ones are looked up. Indexed keys
    /// are a prefix plus a 1-based index, so slot 0 becomes "TeamMember_1" and limit button 2
    /// becomes "btnLimit_3".
    /// </summary>
    protected override void OnLoadComplete()
    {
        if (m_rtTeamMemberInfo == null)
        {
            m_rtTeamMemberInfo = ComponentUtil.GetComponent<RectTransform>("rtTeamMemberInfo");
        }
        if (m_txtTeamMemberInfoTitle == null)
        {
            m_txtTeamMemberInfoTitle = ComponentUtil.GetComponent<Text>("txtTeamMemberInfoTitle");
        }
        for (int i = 0, imax = m_tmuInfo.Length; i < imax; i++)
        {
            int idx = i + 1;
            string key = string.Format("{0}{1}", "TeamMember_", idx);
            if (m_tmuInfo[i] == null)
            {
                m_tmuInfo[i] = ComponentUtil.GetComponent<TeamMemberUnit>(key);
            }
        }
        if (m_LimitBtnGroup == null)
        {
            m_LimitBtnGroup = ComponentUtil.GetComponent<MultiGroupManager>("LimitGroup");
        }
        for (int i = 0, imax = m_btnLimit.Length; i < imax; i++)
        {
            int idx = i + 1;
            string key = string.Format("{0}{1}", "btnLimit_", idx);
            if (m_btnLimit[i] == null)
            {
                m_btnLimit[i] = ComponentUtil.GetComponent<Button>(key);
            }
            if (m_txtLimit[i] == null)
            {
                // The text is searched under its button, so the button lookup just above has to
                // succeed first.
                m_txtLimit[i] = ComponentUtil.GetComponentInChild<Text>(m_btnLimit[i].gameObject, "txtLimit");
            }
        }
        for (int i = 0, imax = m_txtLimit.Length; i < imax; i++)
        {
            if (m_txtLimit[i] == null)
            {
                m_txtLimit[i] = ComponentUtil.GetComponentInChild<Text>(m_btnLimit[i].gameObject, "txtLimit");
            }
        }
        for (int i = 0, imax = m_imgBuffInfoBG.Length; i < imax; i++)
        {
            int idx = i + 1;
            string key = string.Format("{0}{1}", "imgBuffBG_", idx);
            if (m_imgBuffInfoBG[i] == null)
            {
                m_imgBuffInfoBG[i] = ComponentUtil.GetComponent<Image>(key);
            }
            if (m_txtBuffInfo[i] == null)
            {
                // As with the limit texts, the buff text is searched under its background image,
                // which must be resolved first.
                m_txtBuffInfo[i] = ComponentUtil.GetComponentInChild<Text>(m_imgBuffInfoBG[i].gameObject, "txtBuff");
            }
        }
        for (int i = 0, imax = m_txtBuffInfo.Length; i < imax; i++)
        {
            if (m_txtBuffInfo[i] == null)
            {
                m_txtBuffInfo[i] = ComponentUtil.GetComponentInChild<Text>(m_imgBuffInfoBG[i].gameObject, "txtBuff");
            }
        }
        if (m_btnTeamMemberInfoClose == null)
        {
            m_btnTeamMemberInfoClose = ComponentUtil.GetComponent<Button>("btnTeamMemberInfoClose");
        }

        if (m_rtSimpleTeamInfo == null)
            m_rtSimpleTeamInfo = ComponentUtil.GetComponent<RectTransform>("rtSimpleTeamInfo");
        // The remaining list-window children are searched under this object, so m_rtSimpleTeamInfo
        // has to resolve before them.
        GameObject obj = m_rtSimpleTeamInfo.gameObject;
        if (m_txtSimpleTeamInfoTitle == null)
            m_txtSimpleTeamInfoTitle = ComponentUtil.GetComponentInChild<Text>(obj, "Text_Title");
        if (m_btnSimpleTeamClose == null)
            m_btnSimpleTeamClose = ComponentUtil.GetComponentInChild<Button>(obj, "BtnSimpleTeamClose");
        if (m_btnSimpleTeamRefresh == null)
            m_btnSimpleTeamRefresh = ComponentUtil.GetComponentInChild<Button>(obj, "BtnSimpleTeamRefresh");
        if (m_txtSimpleTeamMessage == null)
            m_txtSimpleTeamMessage = ComponentUtil.GetComponentInChild<Text>(obj, "TxtSimpleTeamMessage");
        if (m_STTabGroupManager == null)
            m_STTabGroupManager = ComponentUtil.GetComponentInChild<MultiGroupManager>(obj, "TabGroup");
        if (m_isSTMenuScrollSys == null)
            m_isSTMenuScrollSys = ComponentUtil.GetComponentInChild<InfiniteScrollSys>(obj, "ScrollSystem");

        // These two labels have no lookup, so they come only from serialized references.
        Text_Channel.text = GText.Get(220175);
        Text_LegionChannel.text = GText.Get(230913);
        // Init reads mItemList from this scroll system, so this initialization has to come before
        // Init.
        m_isSTMenuScrollSys.Init();
    }
    protected override void InitBtnFunc()
    {
    }
    /// <summary>
    /// Runs only once. It writes the title, clears every slot's name and scene, writes each buff
    /// text with a value of 0, hides every limit button except the first, and collects the list
    /// units.
    /// </summary>
    public void Init()
    {
        if (!m_bRedayInit)
        {
            return;
        }

        m_txtTeamMemberInfoTitle.text = GText.Get(20698);
        for (int i = 0, imax = m_tmuInfo.Length; i < imax; i++)
        {
            m_tmuInfo[i].m_tmItem.Name = string.Empty;
            m_tmuInfo[i].m_tmItem.Scene = string.Empty;
        }
        // The text indexes keep the same format ids that SetBuffInfoRate uses later, and these
        // lines need at least three entries in m_txtBuffInfo.
        string str = string.Format(GText.Get(20706), 0);
        m_txtBuffInfo[0].text = str;
        str = string.Format(GText.Get(20691), 0);
        m_txtBuffInfo[1].text = str;
        str = string.Format(GText.Get(20692), 0);
        m_txtBuffInfo[2].text = str;
        // Starts at 1, so only limit button 0 stays visible until limit editing is turned on.
        for (int i = 1, imax = m_btnLimit.Length; i < imax; i++)
        {
            m_btnLimit[i].gameObject.SetActive(false);
        }

        UpdateSimpleTeamUnitList();

        m_bRedayInit = false;
    }

    /// <summary>
    /// On the first show it initializes TeamMemberSys and builds the slots from its current data.
    /// Every show then switches to the member-info window.
    /// </summary>
    protected override void OnShow(bool show)
    {
        if (show)
        {
            if (m_bFirstOpen)
            {
                Singleton<TeamMemberSys>.Inst.CheckInit();
                UpdateTeamMemberInfo();
                m_bFirstOpen = false;
            }
            ShowWindows((int)WindowsType.TeamMemberInfo);
        }
    }
    /// <summary>
    /// Only ShowType[0] is read, so the array needs at least one element. Only SimpleTeamInfo
    /// triggers an action here, and any other value changes no window.
    /// </summary>
    protected override void OnShow(int[] ShowType)
    {
        if (m_bFirstOpen)
        {
            Singleton<TeamMemberSys>.Inst.CheckInit();
            m_bFirstOpen = false;
        }
        int iShowType = ShowType[0];
        if (iShowType == (int)WindowsType.SimpleTeamInfo)
        {
            Singleton<TeamMemberSys>.Inst.SetSimpleTeamDataToUI();
        }
    }

    public override string ResName
    {
        get { return "UI035"; }
    }
    
    /// <summary>
    /// Nothing happens until m_bReadySet is set and PlayerManager has a Self. Until then the flag
    /// stays raised and the work is retried on later frames. Each slot's HeroIconShow copies its
    /// HeroIcon, and iSelfIdx records the slot whose RoleID equals the local ManID, or stays -1
    /// when none does.
    /// </summary>
    void Update()
    {
        if (m_bReadySet)
        {
            bool bIsSelfSet = false;
            int iSelfIdx = -1;
            if (MonoSingleton<PlayerManager>.Inst.Self != null)
            {
                for (int i = 0, imax = m_tmuInfo.Length; i < imax; i++)
                {
                    bool b = m_tmuInfo[i].m_tmItem.HeroIcon;
                    m_tmuInfo[i].m_tmItem.HeroIconShow = b;
                    if (m_tmuInfo[i].RoleID == Singleton<GPlayerData>.Inst.ManID)
                        iSelfIdx = i;
                }

                bIsSelfSet = true;
            }
            if (bIsSelfSet)
            {
                // For example, with the player in slot 0, every slot gets controls and all limit
                // buttons become interactable. With the player in slot 2, only slot 2 keeps a
                // button and the limit buttons are disabled.
                CheckCompetence(iSelfIdx);
                CheckTeamKind();
                bool b = iSelfIdx == 0;
                for (int i = 0, imax = m_btnLimit.Length; i < imax; i++)
                {
                    m_LimitBtnGroup.SetButtonInteractable(i, b);
                }

                {
                    // The faction button is shown only while the team kind is BeTrain, which
                    // matches the isBeTrain check in Button_OpenFaction.
                    Btuuton_Faction.gameObject.SetActive(Singleton<TeamMemberSys>.Inst.TeamKind == ETeamKind.BeTrain);
                }
                // Cleared only after the refresh has been applied, so one refresh covers several
                // slot changes made in the same frame.
                m_bReadySet = false;
            }
        }
    }
    /// <summary>
    /// idx is the local player's slot, and panels 0 and 1 are the two buttons of each slot. With
    /// idx 0, an occupied slot shows button 0 (text 20699 for self, 20700 for others) and shows
    /// button 1 only for other members whose Online is 1. An empty slot shows button 0 as 20694
    /// with sprite but01. With any other idx, including -1, the player's own slot shows button 0 as
    /// 20699 and every other slot hides both buttons.
    /// </summary>
    public void CheckCompetence(int idx)
    {
        for (int i = 0; i < m_tmuInfo.Length; i++)
        {
            if (idx == 0)
            {
                //有人
                if (m_tmuInfo[i].RoleID != 0)
                {
                    m_tmuInfo[i].m_tmItem.btnGroup.m_ButtonGroup.BtnColorManagerAy[0].Panel.gameObject.SetActive(true);
                    //1是在线
                    if (Singleton<TeamMemberSys>.Inst.GetMemberData(i).Online != 1)
                        m_tmuInfo[i].m_tmItem.btnGroup.m_ButtonGroup.BtnColorManagerAy[1].Panel.gameObject.SetActive(false);
                    else
                        m_tmuInfo[i].m_tmItem.btnGroup.m_ButtonGroup.BtnColorManagerAy[1].Panel.gameObject.SetActive(idx == i ? false : true);
                    m_tmuInfo[i].m_tmItem.BtnGroupManager.SetButtonText(0, idx == i ? GText.Get(20699) : GText.Get(20700));
                    m_tmuInfo[i].m_tmItem.BtnGroupManager.SetButtonBG(0, MonoSingleton<UGUIManager>.Inst.GetSprite(idx == i ? "but03" : "but03"));
                }
                else //沒有人
                {
                    m_tmuInfo[i].m_tmItem.btnGroup.m_ButtonGroup.BtnColorManagerAy[0].Panel.gameObject.SetActive(true);
                    m_tmuInfo[i].m_tmItem.btnGroup.m_ButtonGroup.BtnColorManagerAy[1].Panel.gameObject.SetActive(false);
                    m_tmuInfo[i].m_tmItem.BtnGroupManager.SetButtonText(0, GText.Get(20694));  //申請入隊
                    m_tmuInfo[i].m_tmItem.BtnGroupManager.SetButtonBG(0, MonoSingleton<UGUIManager>.Inst.GetSprite("but01"));
                }
            }
            else
            {
                //自己
                if (idx == i)
                {
                    m_tmuInfo[i].m_tmItem.btnGroup.m_ButtonGroup.BtnColorManagerAy[0].Panel.gameObject.SetActive(true);
                    m_tmuInfo[i].m_tmItem.btnGroup.m_ButtonGroup.BtnColorManagerAy[1].Panel.gameObject.SetActive(false);
                    m_tmuInfo[i].m_tmItem.BtnGroupManager.SetButtonText(0, GText.Get(20699));
                    m_tmuInfo[i].m_tmItem.BtnGroupManager.SetButtonBG(0, MonoSingleton<UGUIManager>.Inst.GetSprite("but03"));
                }
                else//非自己
                {
                    m_tmuInfo[i].m_tmItem.btnGroup.m_ButtonGroup.BtnColorManagerAy[0].Panel.gameObject.SetActive(false);
                    m_tmuInfo[i].m_tmItem.btnGroup.m_ButtonGroup.BtnColorManagerAy[1].Panel.gameObject.SetActive(false);

                }
            }

        }
    }
    /// <summary>
    /// Picks one of four texts from the leader flag and from whether the team kind's byte value is
    /// 0.
    /// </summary>
    public void CheckTeamKind()
    {
        if (Singleton<TeamMemberSys>.Inst.isLeader)
            Text_TeamKind.text = (byte)Singleton<TeamMemberSys>.Inst.TeamKind == 0 ? GText.Get(220099) : GText.Get(220102);
        else
            Text_TeamKind.text = (byte)Singleton<TeamMemberSys>.Inst.TeamKind == 0 ? GText.Get(220100) : GText.Get(220104);
    }

    /// <summary>
    /// Applies the current limit first, then refreshes each slot from GetMemberData(i). An ID above
    /// 0 fills the slot and anything else clears it.
    /// </summary>
    public void UpdateTeamMemberInfo()
    {
        int temp = (int)Singleton<TeamMemberSys>.Inst.Limit;
        SetLimitShow(temp);       
        for (int i = 0, imax = m_tmuInfo.Length; i < imax; i++)
        {
            TeamMemberData tmData = Singleton<TeamMemberSys>.Inst.GetMemberData(i);
            if (tmData.ID > 0)
            {
                // SetTeamMemberInfo places data by tmData.Idx, not by i, and each fill also
                // switches to the member-info window.
                SetTeamMemberInfo(tmData);
            }
            else
            {
                SetLeaveTeamMember(i);
            }
        }
    }
    /// <summary>
    /// Data with ID 0 or an Idx outside the slot range is ignored. The name is shifted to x -55
    /// when there is no camp and to x -28 when the camp icon is shown. Online 1 shows the scene
    /// text, while 2 and 3 show a status text and mask, 20693 and 220101 respectively. The method
    /// ends by raising m_bReadySet and showing the member-info window.
    /// </summary>
    public void SetTeamMemberInfo(TeamMemberData tmData)
    {
        if (tmData.ID == 0)
            return;
        int idx = tmData.Idx;
        //idx不該小於0或大於等於3
        if (idx < 0 || idx >= m_tmuInfo.Length)
        {
            return;
        }
        m_tmuInfo[idx].RoleID = tmData.ID;
        //Icon
        m_tmuInfo[idx].m_tmItem.HeroIcon = Singleton<TeamMemberSys>.Inst.GetHeroIcon(idx);      
        //名字
        //Name
        m_tmuInfo[idx].m_tmItem.Name = GetCampName(tmData.Camp, tmData.HeroName);
        //重設param
        m_tmuInfo[idx].m_tmItem.txtHeroName.rectTransform.anchoredPosition = (tmData.Camp == ECampKind.None ? new Vector2(-55, 18) : new Vector2(-28, 18));
        //等級
        m_tmuInfo[idx].m_tmItem.HeroLevel = string.Format(GText.Get(20008), tmData.Level);
        //地點
        m_tmuInfo[idx].m_tmItem.Scene = tmData.SceneName;
        //是否顯示地點
        m_tmuInfo[idx].m_tmItem.ShowScene = tmData.Online == 1 ? true : false;

        //陣營
        if (tmData.Camp != ECampKind.None)
        {
            m_tmuInfo[idx].m_tmItem.imgCamp.gameObject.SetActive(true);
            m_tmuInfo[idx].m_tmItem.Camp = GFunction.GetCampMarkSprite(tmData.Camp);
        }
        else
        {
            m_tmuInfo[idx].m_tmItem.imgCamp.gameObject.SetActive(false);
        }

        //隊長mask顯示判定
        if (tmData.Online == 2 || tmData.Online == 3)
        {
            m_tmuInfo[idx].m_tmItem.txtStatus.gameObject.SetActive(true);
            m_tmuInfo[idx].m_tmItem.img_Mask.gameObject.SetActive(true);
            switch (tmData.Online)
            {
                // Y 準備中
                case 2:
                    {
                        m_tmuInfo[idx].m_tmItem.Status = GText.Get(20693);
                        m_tmuInfo[idx].m_tmItem.StatusColor = GColor.Game_Color_91;
                        break;
                    }
                // B 戰鬥中
                case 3:
                    {
                        m_tmuInfo[idx].m_tmItem.Status = GText.Get(220101);
                        m_tmuInfo[idx].m_tmItem.StatusColor = GColor.Game_Color_91;
                        break;
                    }
            }
        }
        else
        {
            m_tmuInfo[idx].m_tmItem.txtStatus.gameObject.SetActive(false);
            m_tmuInfo[idx].m_tmItem.img_Mask.gameObject.SetActive(false);
        }
        m_bReadySet = true;
        ShowWindows((int)WindowsType.TeamMemberInfo);

    }
    /// <summary>
    /// An empty slot's button opens the apply list through the same menu request that the list tabs
    /// use. An occupied slot's button calls LeaveTeam with that slot index.
    /// </summary>
    public void UILeaveTeamClickEvent(int ClickKey)
    {
        if (Singleton<TeamMemberSys>.Inst.GetMemberData(ClickKey).ID == 0)
        {
            Singleton<TeamMemberSys>.Inst.SendSimpleTeamMenu((int)SimpleTeamTagType.ApplyMenuList);
        }
        else
            Singleton<TeamMemberSys>.Inst.LeaveTeam(ClickKey);
    }
    /// <summary>
    /// Clears a slot and hides its camp icon and status text. It does not change the window shown;
    /// it only marks the panel for Update.
    /// </summary>
    public void SetLeaveTeamMember(int MemberIdx)
    {
        m_tmuInfo[MemberIdx].CleanTeamMemberUnit();

        m_tmuInfo[MemberIdx].m_tmItem.imgCamp.gameObject.SetActive(false);
        m_tmuInfo[MemberIdx].m_tmItem.txtStatus.gameObject.SetActive(false);

        m_bReadySet = true;
    }
    /// <summary>
    /// Clears all slots and resets the limit display to 0, which also shows the member-info window.
    /// Key 2 then leaves the page if this UI is visible.
    /// </summary>
    public void TeamDisbanded()
    {
        for (int i = 0, imax = m_tmuInfo.Length; i < imax; i++)
        {
            m_tmuInfo[i].CleanTeamMemberUnit();
        }
        //清除限制
        SetLimitShow(0);

        OnTeamMemberClickEvent(2);
    }
    /// <summary>
    /// Key 0 goes back a page, and key 2 does the same only while this UI is visible. Key 1 toggles
    /// limit editing and reveals every limit button when switched on. Switching it off leaves the
    /// buttons as they are, and SetLimitShow is what hides the unselected ones.
    /// </summary>
    public void OnTeamMemberClickEvent(int iClickKey)
    {
        switch (iClickKey)
        {
            case 0:
                {
                    MonoSingleton<UGUIManager>.Inst.LastPage();                   
                }
                break;
            case 1:
                {
                    m_bSetLimit = !m_bSetLimit;
                    if (m_bSetLimit)
                    {
                        for (int i = 0, imax = m_btnLimit.Length; i < imax; i++)
                        {
                            m_btnLimit[i].gameObject.SetActive(true);
                        }
                    }
                }
                break;
            case 2:
                {
                    if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUI.UI035_TeamMember))
                    {
                        MonoSingleton<UGUIManager>.Inst.LastPage();
                    }
                }
                break;
        }
    }
    /// <summary>
    /// Choosing the current limit again only collapses the buttons back to the selected one. A
    /// different value is sent to TeamMemberSys, and the display is not changed here.
    /// </summary>
    public void OnLimitClickEvent(int ChangeLimit)
    {
        if (!m_bSetLimit)
        {
            return;
        }
        if (ChangeLimit == m_NowLimit)
        {
            SetLimitShow(ChangeLimit);
        }
        else
        {
            Singleton<TeamMemberSys>.Inst.SendChangeLimit(ChangeLimit);
        }
    }
    //按下換隊伍種類
    public void Button_ChangeTeamKindClick()
    {
        // Only the leader may send a team-kind change; others just get a log line.
        if(!Singleton<TeamMemberSys>.Inst.isLeader)
        {
            D.log("非隊長不可改變組隊種類");
            return;
        }
        Singleton<TeamMemberSys>.Inst.SendChangeTeamKind();
    }

    public void Button_ChangeLeader(int idx)
    {
        Singleton<TeamMemberSys>.Inst.ChangeLeader(idx);
    }

    public void Button_OpenFaction()
    {
        // Formation opens only for a BeTrain team.
        if(Singleton<TeamMemberSys>.Inst.isBeTrain)
            Singleton<FormationSys>.Inst.OpenPartyFormation();
    }

    /// <summary>
    /// The first argument (1 here, 3 in the legion version) is the only difference between the two
    /// invite methods. The third argument is 0 with text 220170 when in a team and 1 with text
    /// 220173 when not. A team member who is not leader sends nothing and sees no message.
    /// </summary>
    public void Button_InviteToChat()
    {
        if (Singleton<TeamMemberSys>.Inst.HaveTeam)
        {
            if (!Singleton<TeamMemberSys>.Inst.isLeader) return;
            Singleton<ChatRoomSys>.Inst.SendInviteTeamChatMSG(1, Singleton<GPlayerData>.Inst.ManID, 0, GText.Get(220170), Singleton<GPlayerData>.Inst.Name);
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.System , GText.Get(20882));
        }
        else
        {
            Singleton<ChatRoomSys>.Inst.SendInviteTeamChatMSG(1, Singleton<GPlayerData>.Inst.ManID, 1, GText.Get(220173), Singleton<GPlayerData>.Inst.Name);
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.System, GText.Get(20882));   
        }
    }

    public void Button_LegionInviteToChat()
    {
        // Legion invites need a nonzero FactionID, and then follow the same rules as
        // Button_InviteToChat.
        if (Singleton<GPlayerData>.Inst.FactionID == 0)
            return;
        if (Singleton<TeamMemberSys>.Inst.HaveTeam)
        {
            if (!Singleton<TeamMemberSys>.Inst.isLeader) return;
            Singleton<ChatRoomSys>.Inst.SendInviteTeamChatMSG(3, Singleton<GPlayerData>.Inst.ManID, 0, GText.Get(220170), Singleton<GPlayerData>.Inst.Name);
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.System, GText.Get(20882));
        }
        else
        {
            Singleton<ChatRoomSys>.Inst.SendInviteTeamChatMSG(3, Singleton<GPlayerData>.Inst.ManID, 1, GText.Get(220173), Singleton<GPlayerData>.Inst.Name);
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.System, GText.Get(20882));
        }
    }

    /// <summary>
    /// Values outside 0 to 2 skip the button changes, but the member-info window is still shown.
    /// Example: with m_NowLimit 0 and ChangeLimit 2, only button 2 stays active, and buttons 2 and
    /// 0 swap localPosition, so the selected button appears where the previous one was. m_NowLimit
    /// then becomes 2.
    /// </summary>
    public void SetLimitShow(int ChangeLimit)
    {
        if (ChangeLimit > -1 && ChangeLimit < 3)
        {
            for (int i = 0, imax = m_btnLimit.Length; i < imax; i++)
            {
                bool changeBtn = ChangeLimit == i;
                m_btnLimit[i].gameObject.SetActive(changeBtn);
            }
            if (ChangeLimit != m_NowLimit)
            {
                Vector3 pos = m_btnLimit[ChangeLimit].transform.localPosition;
                m_btnLimit[ChangeLimit].transform.localPosition = m_btnLimit[m_NowLimit].transform.localPosition;
                m_btnLimit[m_NowLimit].transform.localPosition = pos;
                m_NowLimit = ChangeLimit;
            }
        }
        ShowWindows((int)WindowsType.TeamMemberInfo);
    }
    /// <summary>
    /// type indexes the buff texts, and anything beyond their count is ignored. Each entry keeps
    /// the format text Init gives it: 20706, 20691 and 20692.
    /// </summary>
    public void SetBuffInfoRate(byte type, byte value)
    {
        if(type < m_txtBuffInfo.Length)
        {
            // For example, type 1 with value 5 writes format 20691 filled with 5 into buff text 1.
            string str = string.Format(GText.Get(type == 1 ? 20691u : type == 2 ? 20692u : 20706u), value);
            m_txtBuffInfo[type].text = str;    
        }
    }
    /// <summary>
    /// 取得顯示的戰隊
    /// 陣營類型
    ///     ECamp_None = 0,
    /// ECamp_Militia = 1,
    /// ECamp_Rebel = 2,
    /// </summary>
    /// <param name="kind"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public string GetCampName(ECampKind kind, string name)
    {
        // Kinds with no case of their own use the same format as None (21303).
        switch(kind)
        {
            case ECampKind.None:
                return string.Format(GText.Get(21303), name);
            case ECampKind.Militia:
                return string.Format(GText.Get(21630), name);
            case ECampKind.Rebel:
                return string.Format(GText.Get(21631), name);
            default:
                return string.Format(GText.Get(21303), name);

        }
    }

    #region SimpleTeam 帶你入隊
    /// <summary>
    /// Only the close key is handled; other keys are ignored.
    /// </summary>
    public void OnSimpleTeamClickEvent(int iClickKey)
    {
        switch (iClickKey)
        {
            case (int)SimpleTeamUIClickType.CloseWindows:
                {
                    MonoSingleton<UGUIManager>.Inst.LastPage();
                }
                break;
        }
    }
    public void OnSimpleTeamTabClickEvent(int iClickKey)
    {
        // The tab key is passed on unchanged as the menu type.
        Singleton<TeamMemberSys>.Inst.SendSimpleTeamMenu(iClickKey); 
    }
    /// <summary>
    /// The message text and the highlighted tab follow TeamMemberSys.SimpleTeamType. In the apply
    /// view, Cancel is interactable only when the player has no team. The message shows only for an
    /// empty list, and ShowWindows then expands the scroll view to the new count.
    /// </summary>
    public void SetSimpleTeamInfoList(SimpleTeamData[] SimpleTeamAy)
    {
        m_iMenuCountMax = SimpleTeamAy.Length;
        if (Singleton<TeamMemberSys>.Inst.SimpleTeamType == (int)SimpleTeamTagType.NearbyJoinableList)
        {
            m_txtSimpleTeamMessage.text = GText.Get(21462);
            m_STTabGroupManager.OnTabBtnClickEvent((byte)SimpleTeamTabButtonType.NearBy);
        }
        else
        {
            m_txtSimpleTeamMessage.text = GText.Get(21463);
            m_STTabGroupManager.OnTabBtnClickEvent((byte)SimpleTeamTabButtonType.Apply);

            m_STTabGroupManager.SetButtonInteractable((int)SimpleTeamTabButton_ApplyType.Cancel, !Singleton<TeamMemberSys>.Inst.HaveTeam);
        }
        m_txtSimpleTeamMessage.gameObject.SetActive(m_iMenuCountMax == 0);

        ShowWindows((int)WindowsType.SimpleTeamInfo);
    }

    /// <summary>
    /// 之前的更新方式有點古怪，改用ScrollSystem
    /// </summary>
    /// <param name="Page"></param>
    private void UpdateSimpleTeamScrollSystemView(int Page)
    {
        // A negative page is clamped to 0. The view is expanded to m_iMenuCountMax items and moved
        // to the requested item before its data is refreshed.
        int iPageMax = Page;
        if (iPageMax < 0)
            iPageMax = 0;
        m_isSTMenuScrollSys.CommonExpand(m_iMenuCountMax);
        m_isSTMenuScrollSys.MoveToSomeOneForOneUnit(iPageMax);
        m_isSTMenuScrollSys.RefreshData();
    }

    /// <summary>
    /// Called only from Init, so it reads the item list once. Items without a SimpleTeamUnit are
    /// skipped.
    /// </summary>
    private void UpdateSimpleTeamUnitList()
    {
        int iCount = m_isSTMenuScrollSys.mItemList.Count;
        for (int i = 0; i < iCount; i++)
        {
            SimpleTeamUnit Temp = m_isSTMenuScrollSys.mItemList[i].GetComponent<SimpleTeamUnit>();
            if (Temp != null)
            {
                m_SimpleTeamUnitList.Add(Temp);
            }
        }
    }

    /// <summary>
    /// 抓出要設定的Unit
    /// </summary>
    /// <param name="STData"></param>
    public void SetUnitData(SimpleTeamData STData)
    {
        // Matches a unit by its displayed Name against CaptainName and updates only the first
        // match; if nothing matches, nothing happens.
        for (int i = 0, imax = m_SimpleTeamUnitList.Count; i < imax; i++)
        {
            string Name = STData.CaptainName;
            SimpleTeamUnit Temp = m_SimpleTeamUnitList[i];
            if (Temp.m_Item.Name == Name)
            {
                SetUnitInfo(Temp.m_Item, STData);
                break;
            }
        }
    }

    /// <summary>
    /// Relation 1 gives 20703, 3 gives 20976, and any other value clears the text. Status is
    /// written only for Free or Busy, so other values leave the unit's previous text. TeamStatus 0
    /// enables the join button with 20680 in the nearby view or 20681 otherwise; any other value
    /// disables it with 21324 or 20695.
    /// </summary>
    private void SetUnitInfo(SimpleTeamUnit.STeamMemberUnit Unit , SimpleTeamData STData)
    {
        //Icon
        Unit.HreoIcon = GFunction.GetWarriorIcon(STData.WarriorID, (int)STData.EvoModule);
        //大隊長
        if (STData.Relation == 1)
            Unit.Relation = GText.Get(20703);
        //隊長
        else if (STData.Relation == 3)
            Unit.Relation = GText.Get(20976);
        else
            Unit.Relation = string.Empty;
        //戰隊名稱
        Unit.Name = STData.CaptainName;
        //等級
        Unit.HeroLevel = string.Format(GText.Get(20008), STData.Level);
        //地點
        Unit.Scene = GFunction.GetSceneName(STData.SceneID) + STData.Area;
        //狀態
        if (STData.Status == (int)SimpleTeamMemberStatus.Free)
        {
            //空閒中
            Unit.Status = GText.Get(20687);
        }
        if (STData.Status == (int)SimpleTeamMemberStatus.Busy)
        {
            //活動中
            Unit.Status = GText.Get(20686);
        }
        if (STData.TeamStatus == 0)
        {
            //按钮根据不同组队状态展示
            if (Singleton<TeamMemberSys>.Inst.SimpleTeamType == (int)SimpleTeamTagType.NearbyJoinableList)
            {
                //帶你入隊
                Unit.BtnWantName = GText.Get(20680);

            }
            else
            {
                //申请入隊
                Unit.BtnWantName = GText.Get(20681);
            }
            Unit.m_MultiGroupManager.SetButtonInteractable(0,true);
        }
        else
        {
            //按钮根据不同组队状态展示
            if (Singleton<TeamMemberSys>.Inst.SimpleTeamType == (int)SimpleTeamTagType.NearbyJoinableList)
            {
                //組隊中
                Unit.BtnWantName = GText.Get(21324);
            }
            else
            {
                ////申请中
                Unit.BtnWantName = GText.Get(20695);
            }
            Unit.m_MultiGroupManager.SetButtonInteractable(0, false);

        }
    }
    /// <summary>
    /// ScrollSystem用 更新時會呼叫到
    /// </summary>
    /// <param name="Idx"></param>
    /// <param name="ObjItem"></param>
    public void OnUpdateSimpleTeamMenuItem(int Idx, GameObject ObjItem)
    {
        // Returns early when TeamMemberSys has not been created. Otherwise the item at Idx gets
        // its click bound to JoinSimpleTeamClickEvent with that Idx and is filled from the menu
        // data at the same Idx.
        if (!Singleton<TeamMemberSys>.IsExist)
            return;
        SimpleTeamUnit STMemberUnit = ObjItem.GetComponent<SimpleTeamUnit>();
        SimpleTeamData STData = Singleton<TeamMemberSys>.Inst.GetSimpleTeamMenuData(Idx);
        STMemberUnit.SetClickEvent(Singleton<TeamMemberSys>.Inst.JoinSimpleTeamClickEvent, Idx);

        SetUnitInfo(STMemberUnit.m_Item, STData);
    }
    #endregion

    /// <summary>
    /// Both windows are hidden first, so an unknown type leaves neither visible. Showing the list
    /// window also rebuilds the scroll view at item 0 every time.
    /// </summary>
    public void ShowWindows (int iShowType)
    {
        //玩家資訊窗口
        m_rtTeamMemberInfo.gameObject.SetActive(false);
        //帶你入隊窗口
        m_rtSimpleTeamInfo.gameObject.SetActive(false);

        if (iShowType == (int)WindowsType.TeamMemberInfo)
        {
            m_rtTeamMemberInfo.gameObject.SetActive(true);
        }

        if(iShowType == (int)WindowsType.SimpleTeamInfo)
        {
            m_rtSimpleTeamInfo.gameObject.SetActive(true);
            UpdateSimpleTeamScrollSystemView(0);            //目標頁
        }        
    }
}
