/*
 * Drives a four-tab friends window: a friend list, a greeting list, a search and application list,
 * and a self-introduction editor. NowStage picks the tab, and UpStage redraws it from the cached
 * lists mFrList, mGreetList and mSearchList. GetFrList, GetGreetList and GetSearchList rebuild
 * those lists from FriendsSys, and ask for missing details through SendFriendsHandler.
 * UpdateFriendsList rebuilds one list and redraws, while UpdateUnit fills one cell of a two-cell
 * scroll row. Row buttons store the chosen row in GetFrIdx before they send a request or open a
 * message box, so later callbacks such as GiftEvent and SupportEvent read that shared index.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UI105_Friends : BaseUGUI
{
    [SerializeField]
    public const byte FRIENDS_ROW_COUNT = 2;
    /// <summary>
    /// Float copy of the row count, so that a list size divided by it is a float division. With 5
    /// entries, 5 / 2f = 2.5, and Mathf.CeilToInt gives 3 rows, the last holding one cell.
    /// </summary>
    public const float FLOAT_FRIENDS_ROW_COUNT = FRIENDS_ROW_COUNT;

    [Serializable]
    public struct UI_MailButton
    {
        public UnityEngine.UI.Image Image_BG;
        public UnityEngine.UI.Image Image_now;
        public Text Text;
        public GameObject BtnObj;
        public UnityEngine.UI.Image RedDoc;
    }

    /// <summary>
    /// Active tab. Its byte value minus one is the ButtonAy slot that UpdateButtonColor highlights.
    /// UpStage, UpdateUnit, Button_Add and the info handlers all branch on it.
    /// </summary>
    public EFriends NowStage = EFriends.List;

    /// <summary>
    /// One entry per tab in stage order: slot 0 list, 1 greeting, 2 search, 3 introduction. These
    /// match the ButtonAy indices that UpStage writes for each stage.
    /// </summary>
    public UI_MailButton[] ButtonAy = new UI_MailButton[4];

    /// <summary>
    /// Label for the list sort mode, filled from mFriendStatus.
    /// </summary>
    public UnityEngine.UI.Text m_txtChange;

    /// <summary>
    /// Scroll view for the friend list. UpStage sizes it to ceil(mFrList.Count / 2) rows.
    /// </summary>
    public InfiniteScrollSys FriendsListSCRsys;
    /*奖励领取*/
    public System.Boolean isAllReceive = false;
    public InfiniteScrollSys GreetListSCRsys;
    public System.Boolean isGreet = false;

    /// <summary>
    /// Entries whose TFriendStatus is not 1, rebuilt by GetFrList in FriendsSys.FriendsInfoDicAy
    /// order. Row indices from UpdateUnit and GetFrIdx index into it while the list tab is active.
    /// </summary>
    public List<Friend> mFrList = new List<Friend>();

    /// <summary>
    /// Entries that have flag 5 set and TFriendStatus 3, rebuilt by GetGreetList.
    /// </summary>
    public List<Friend> mGreetList = new List<Friend>();

    /// <summary>
    /// Sort mode of the friend list, 0 or 1. Menu key 1 toggles it and OnShow resets it to 1. It
    /// serves both as the mFriendStatus index and as the FriendSetSortStatusResult argument.
    /// </summary>
    public Byte isFilterListKind = 1;

    /// <summary>
    /// Text ids for the sort-mode label, indexed by isFilterListKind.
    /// </summary>
    uint[] mFriendStatus = { 20917, 20918 };

    public UnityEngine.GameObject SearchListObj;
    public const byte WAR_ROW_COUNT = 2;

    /// <summary>
    /// Single notice line under the tabs. UpStage clears it on every redraw and then sets any
    /// empty-list or limit message.
    /// </summary>
    public UnityEngine.UI.Text messageTxt;
    /// <summary>
    /// Friend detail panel, shown and filled by ShowFriendInfo.
    /// </summary>
    public UnityEngine.GameObject FriendInfoObj;

    /// <summary>
    /// Model anchor on the introduction tab, used for the player's own first warrior.
    /// </summary>
    public UnityEngine.Transform mModelPos;
    /// <summary>
    /// Model anchor inside the friend detail panel.
    /// </summary>
    public UnityEngine.Transform mFrModelPos;
    /// <summary>
    /// Passed negated to ShowFriendInfo when an info button is pressed for a row whose
    /// TFriendStatus is 3.
    /// </summary>
    bool isInfoShow = false;

    /// <summary>
    /// Affection progress bar in the detail panel. SetBarDownLine looks it up again by the name
    /// Slider01 before writing its value.
    /// </summary>
    public UnityEngine.UI.Slider m_sderRate;

    /// <summary>
    /// Row index of the last row acted on. The row buttons set it, and GiftEvent, SupportEvent and
    /// the Send008 handlers read it later. Each of them re-checks it against the current stage's
    /// list, because that list may have been rebuilt in between.
    /// </summary>
    public int GetFrIdx = 0;

    /// <summary>
    /// Item id that Button_Gift offers and that GiftEvent sends with the gift request.
    /// </summary>
    public ushort GiftID = 6591;

    /// <summary>
    /// Boxed uint player ids for the search tab: the FriendsSys search results first, then the
    /// ManIDs of pending applications. Every read casts back to uint.
    /// </summary>
    public ArrayList mSearchList = new ArrayList();
    public InfiniteScrollSys SearchListSCRsys;
    /// <summary>
    /// Becomes true once search details have been requested in this window session.
    /// Button_ChangeMissionOnClick then rebuilds from the cache instead of sending request 6.
    /// OnShow clears it.
    /// </summary>
    public System.Boolean isSearch = false;
    /// <summary>
    /// Search mode: 0 searches by name, 1 by numeric id. It also indexes sSearchStatus.
    /// </summary>
    public Byte isSearchKind = 0;

    /// <summary>
    /// Text ids for the search-mode label, indexed by isSearchKind.
    /// </summary>
    uint[] sSearchStatus = { 20886, 20885 };

    /// <summary>
    /// Time the last request 6 was sent from the search tab.
    /// </summary>
    DateTime SearchDateTime;

    /// <summary>
    /// Search box. OnMenuBtnFuncClickEvent switches its content type to match isSearchKind.
    /// </summary>
    public UnityEngine.UI.InputField SearchKindInputField;

    /// <summary>
    /// Label for the search mode, filled from sSearchStatus.
    /// </summary>
    public UnityEngine.UI.Text s_txtChange;

    /// <summary>
    /// Labels holding the three introduction lines that Send008_012_9Handler sends. UpStage
    /// preloads them with whichever saved lines are non-empty.
    /// </summary>
    public UnityEngine.UI.Text FriendText1;
    public UnityEngine.UI.Text FriendText2;
    public UnityEngine.UI.Text FriendText3;

    /// <summary>
    /// Local position of the call button most recently laid out by UpdateUnit.
    /// </summary>
    public Vector3 showV3;

    /// <summary>
    /// Switches tab; values 1 to 4 are cast straight to EFriends. Tab 3 returns early without
    /// calling UpStage. It either falls back to the list tab because the friend count has reached
    /// FriendsMaxNum, or it gathers data, and GetSearchList redraws by itself once nothing is left
    /// to load.
    /// </summary>
    public void Button_ChangeMissionOnClick(int FriendsKind)
    {
        NowStage = (EFriends)(Byte)FriendsKind;

        UpdateButtonColor();
        if (FriendsKind == 3)
        {
            // A full friend list blocks the search tab. The stage, highlight and content return to
            // the list tab, and a limit message is shown.
            if (Singleton<FriendsSys>.Inst.FriendsCount >= Singleton<GPlayerData>.Inst.FriendsMaxNum)
            {
                NowStage = EFriends.List;
                UpdateButtonColor();
                UpStage();
                messageTxt.text = GText.Get(210161);
                return;
            }

            // The first visit in this session asks the server with request 6. Later visits rebuild
            // from what FriendsSys already holds.
            if (isSearch == false)
            {
                Singleton<FriendsSys>.Inst.SendFriendsHandler(6, null);
                SearchDateTime = DateTime.Now;
            }
            else
                GetSearchList();
            return;
        }
        if (FriendsKind == 4)
        {
            // The intro tab loads the saved introduction data before UpStage reads
            // FriendsSys.setIntroData.
            Singleton<FriendsSys>.Inst.IntroLoad();
        }

        UpStage();
    }

    /// <summary>
    /// Redraws the active tab from the cached lists. Each list tab shows a message and hides its
    /// scroll view when empty. Otherwise it re-inits the view with one row per two entries and
    /// refreshes it. The notice line is cleared first, so a previous tab's message does not remain.
    /// </summary>
    public void UpStage()
    {
        messageTxt.text = string.Empty;
        Int32 Idx;
        switch (NowStage)
        {
            case EFriends.List:
                {
                    // isHave is true when at least one friend with TFriendStatus 3 still lacks
                    // flag 1. The loop stops at the first such friend.
                    Boolean isHave = false;
                    m_txtChange.text = GText.Get(mFriendStatus[isFilterListKind]);
                    for (byte i = 0; i < mFrList.Count; i++)
                    {
                        if (mFrList[i].TFriendStatus == 3)
                        {
                            Boolean isUse = Singleton<FriendsSys>.Inst.GetFrFlag(mFrList[i].Flag, 1);
                            if (isUse == false)
                            {
                                isHave = true;
                                break;
                            }
                        }
                    }
                    ButtonAy[0].BtnObj.transform.Find("G_Down").transform.Find("B01").gameObject.SetActive(true);
                    ButtonAy[0].BtnObj.transform.Find("G_Down").transform.Find("B01").transform.Find("Text").transform.GetComponent<Text>().text = GText.Get(20909);
                    // The bulk button is enabled only when isHave is true. In the branch where
                    // isHave is false and SmallMonthCrad is false, it is enabled again, and its
                    // colour and sprite are left as they were.
                    ButtonAy[0].BtnObj.transform.Find("G_Down").transform.Find("B01").transform.GetComponent<Button>().interactable = isHave;
                    if (isHave)
                    {
                        ButtonAy[0].BtnObj.transform.Find("G_Down").transform.Find("B01").transform.Find("Text").transform.GetComponent<Text>().color = GColor.Game_Color_0;
                        ButtonAy[0].BtnObj.transform.Find("G_Down").transform.Find("B01").transform.Find("B01").transform.GetComponent<Image>().sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("but02");
                    }
                    else if (!Singleton<FriendsSys>.Inst.SmallMonthCrad)
                    {
                        ButtonAy[0].BtnObj.transform.Find("G_Down").transform.Find("B01").transform.GetComponent<Button>().interactable = true;
                        ButtonAy[0].BtnObj.transform.Find("G_Down").transform.Find("B01").gameObject.SetActive(true);
                    }
                    else
                    {
                        // Otherwise the button stays disabled and gets the grey text colour, the
                        // outline colour and the but04 sprite.
                        ButtonAy[0].BtnObj.transform.Find("G_Down").transform.Find("B01").transform.Find("Text").transform.GetComponent<Text>().color = GColor.Game_Color_94;
                        ButtonAy[0].BtnObj.transform.Find("G_Down").transform.Find("B01").transform.Find("Text").transform.GetComponent<Outline>().effectColor = GColor.Game_Color_3;
                        ButtonAy[0].BtnObj.transform.Find("G_Down").transform.Find("B01").transform.Find("B01").transform.GetComponent<Image>().sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("but04");
                    }

                    // Shows the friend count against FriendsMaxNum. For example, 12 and 50 are
                    // formatted into text 20890.
                    ButtonAy[0].BtnObj.transform.Find("G_Down").transform.Find("L01").GetComponent<Text>().text = string.Format(GText.Get(20890), Singleton<FriendsSys>.Inst.FriendsCount, Singleton<GPlayerData>.Inst.FriendsMaxNum);
                    if (mFrList.Count == 0)
                    {
                        messageTxt.text = GText.Get(21092);
                        FriendsListSCRsys.gameObject.SetActive(false);
                    }
                    else
                    {
                        FriendsListSCRsys.gameObject.SetActive(true);
                        // Two cells per row: 7 friends give CeilToInt(3.5) = 4 rows.
                        Idx = Mathf.CeilToInt(mFrList.Count / FLOAT_FRIENDS_ROW_COUNT);
                        FriendsListSCRsys.Init();
                        FriendsListSCRsys.CommonExpand(Idx); FriendsListSCRsys.RefreshData();
                        // Re-applies the current sort mode after the rows are set up.
                        Singleton<FriendsSys>.Inst.FriendSetSortStatusResult(isFilterListKind);
                    }
                    break;
                }
            case EFriends.Greet:
                {
                    // On the greeting tab the bulk button is first reset to enabled with bright
                    // text and the but02 sprite, so it only becomes disabled in the empty-list
                    // branch below.
                    ReShowGreetNum();
                    ButtonAy[1].BtnObj.transform.Find("G_Down").transform.Find("B01").transform.GetComponent<Button>().interactable = true;
                    ButtonAy[1].BtnObj.transform.Find("G_Down").transform.Find("B01").transform.transform.Find("B01").GetComponent<Image>().sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("but02");
                    ButtonAy[1].BtnObj.transform.Find("G_Down").transform.Find("B01").transform.Find("Text").transform.GetComponent<Text>().color = GColor.Game_Color_0;
                    ButtonAy[1].BtnObj.transform.Find("G_Down").transform.Find("B01").gameObject.SetActive(true);
                    ButtonAy[1].BtnObj.transform.Find("G_Down").transform.Find("B01").transform.Find("Text").transform.GetComponent<Text>().text = GText.Get(21273);//全部领取

                    if (mGreetList.Count == 0)
                    {
                        messageTxt.text = GText.Get(210046);
                        GreetListSCRsys.gameObject.SetActive(false);

                        // With no greetings and SmallMonthCrad set, the button is greyed out and
                        // disabled. Without SmallMonthCrad it stays enabled.
                        if (Singleton<FriendsSys>.Inst.SmallMonthCrad)
                        {
                            ButtonAy[1].BtnObj.transform.Find("G_Down").transform.Find("B01").transform.Find("B01").transform.GetComponent<Image>().sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("but04");

                            ButtonAy[1].BtnObj.transform.Find("G_Down").transform.Find("B01").transform.GetComponent<Button>().interactable = false;
                            ButtonAy[1].BtnObj.transform.Find("G_Down").transform.Find("B01").transform.Find("Text").transform.GetComponent<Text>().color = GColor.Game_Color_94;
                            ButtonAy[1].BtnObj.transform.Find("G_Down").transform.Find("B01").transform.Find("Text").transform.GetComponent<Outline>().effectColor = GColor.Game_Color_3;
                        }

                        // An empty greeting list also hides the tab's red dot, and the early
                        // return skips the scroll setup.
                        ButtonAy[1].RedDoc.gameObject.SetActive(false);
                        return;
                    }

                    GreetListSCRsys.gameObject.SetActive(true);
                    Idx = Mathf.CeilToInt(mGreetList.Count / FLOAT_FRIENDS_ROW_COUNT);
                    GreetListSCRsys.Init();
                    GreetListSCRsys.CommonExpand(Idx); GreetListSCRsys.RefreshData();
                    break;
                }
            case EFriends.Search:
                {
                    messageTxt.text = string.Empty;
                    // A redraw always resets the search to name mode, so the mode label, the
                    // placeholder and the cleared text all match mode 0.
                    isSearchKind = 0;
                    s_txtChange.text = GText.Get(sSearchStatus[isSearchKind]);
                    // Clears the displayed Text child of the field, not InputField.text itself.
                    SearchKindInputField.transform.Find("Text").GetComponent<Text>().text = string.Empty;
                    ButtonAy[2].BtnObj.transform.Find("B01").transform.Find("Text").transform.GetComponent<Text>().text = GText.Get(20694);
                    SearchKindInputField.transform.Find("Placeholder").GetComponent<Text>().text = GText.Get(20887);
                    if (mSearchList.Count == 0)
                    {
                        messageTxt.text = GText.Get(20891);
                        SearchListSCRsys.gameObject.SetActive(false);

                        return;
                    }
                    SearchListSCRsys.gameObject.SetActive(true);
                    Idx = Mathf.CeilToInt(mSearchList.Count / FLOAT_FRIENDS_ROW_COUNT);
                    SearchListSCRsys.Init();
                    SearchListSCRsys.CommonExpand(Idx); SearchListSCRsys.RefreshData();
                    // Clears the flag that Button_FriendInfo raises for search rows, so the next
                    // OnShow opens on the list tab.
                    Singleton<FriendsSys>.Inst.isShowSearch = false;
                    break;
                }
            case EFriends.Intro:
                {
                    // Shows the player's first warrior, GetWarrior(0), as a model at mModelPos
                    // using render slot 0.
                    TextureManager.Load("T_002", ButtonAy[3].BtnObj.transform.Find("T01").GetComponent<RawImage>(), true);
                    sSaveMan warPlayer = Singleton<GPlayerData>.Inst.GetWarrior(0);
                    sWarriorType war = Singleton<GData>.Inst.GetWarriorData(warPlayer.ID);

                    CoroutineMgr.StartCoroutineEx(ShowModel(war.ID, mModelPos, 0));

                    ButtonAy[3].BtnObj.transform.Find("L01").GetComponent<Text>().text = GText.Get(20896);
                    ButtonAy[3].BtnObj.transform.Find("InputField01").transform.Find("L01").GetComponent<Text>().text = GText.Get(20897);
                    ButtonAy[3].BtnObj.transform.Find("InputField02").transform.Find("L01").GetComponent<Text>().text = GText.Get(20899);

                    ButtonAy[3].BtnObj.transform.Find("B01").transform.Find("Text").transform.GetComponent<Text>().text = GText.Get(210166);

                    // A non-empty saved line becomes both the placeholder and the label text. An
                    // empty line gets a default prompt text and leaves the label unchanged.
                    if (Singleton<FriendsSys>.Inst.setIntroData.FriendText1 != string.Empty)
                    {
                        ButtonAy[3].BtnObj.transform.Find("InputField01").transform.Find("Placeholder").GetComponent<Text>().text = Singleton<FriendsSys>.Inst.setIntroData.FriendText1;
                        FriendText1.text = Singleton<FriendsSys>.Inst.setIntroData.FriendText1;
                    }
                    else
                    {
                        ButtonAy[3].BtnObj.transform.Find("InputField01").transform.Find("Placeholder").GetComponent<Text>().text = GText.Get(20898);
                    }

                    if (Singleton<FriendsSys>.Inst.setIntroData.FriendText2 != string.Empty)
                    {
                        ButtonAy[3].BtnObj.transform.Find("InputField02").transform.Find("Placeholder").GetComponent<Text>().text = Singleton<FriendsSys>.Inst.setIntroData.FriendText2;
                        FriendText2.text = Singleton<FriendsSys>.Inst.setIntroData.FriendText2;
                    }
                    else
                    {
                        ButtonAy[3].BtnObj.transform.Find("InputField02").transform.Find("Placeholder").GetComponent<Text>().text = GText.Get(20900);
                    }

                    if (Singleton<FriendsSys>.Inst.setIntroData.FriendText3 != string.Empty)
                    {
                        ButtonAy[3].BtnObj.transform.Find("InputField03").transform.Find("Placeholder").GetComponent<Text>().text = Singleton<FriendsSys>.Inst.setIntroData.FriendText3;
                        FriendText3.text = Singleton<FriendsSys>.Inst.setIntroData.FriendText3;
                    }
                    else
                    {
                        ButtonAy[3].BtnObj.transform.Find("InputField03").transform.Find("Placeholder").GetComponent<Text>().text = GText.Get(20901);
                    }

                    break;
                }
        }
    }

    /// <summary>
    /// Rebuilds one list: 1 for friends, 2 for greetings, 3 for search. Afterwards the tab is
    /// redrawn only while the window is visible. Value 3 is left out because GetSearchList calls
    /// UpStage itself when it has nothing to load. Any other value redraws without rebuilding.
    /// </summary>
    public void UpdateFriendsList(Byte no)
    {
        switch (no)
        {
            case 1:
                GetFrList();
                break;
            case 2:
                GetGreetList();
                break;
            case 3:
                GetSearchList();
                break;
        }

        if (no != 3 && MonoSingleton<UGUIManager>.Inst.IsUIVisible(UIName.UI105_Friends))
            UpStage();
    }

    /// <summary>
    /// Syncs the greeting red dot with HintSys and highlights the tab whose position plus one
    /// equals NowStage, showing only that tab's content root. With NowStage 2, ButtonAy[1] is
    /// highlighted and the other three content roots are hidden.
    /// </summary>
    private void UpdateButtonColor()
    {
        ButtonAy[1].RedDoc.gameObject.SetActive(Singleton<HintSys>.Inst.showFriendsDot);
        for (Int32 i = 0; i < ButtonAy.Length; i++)
        {
            if (i + 1 == (Byte)NowStage)
            {
                ButtonAy[i].Image_BG.color = GColor.Game_Color_1;
                ButtonAy[i].Text.color = GColor.Game_Color_1;
                ButtonAy[i].Image_now.gameObject.SetActive(true);

                ButtonAy[i].BtnObj.SetActive(true);
            }
            else
            {
                ButtonAy[i].Image_BG.color = GColor.Game_Color_91;
                ButtonAy[i].Text.color = GColor.Game_Color_91;
                ButtonAy[i].Image_now.gameObject.SetActive(false);

                ButtonAy[i].BtnObj.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Fills one cell of a scroll row for the current tab. count is the row and num the slot, so
    /// row 3 slot 1 is entry 7. Cells past the end of the list are hidden, which covers the empty
    /// second slot of an odd-sized list. Listeners are replaced rather than added, so a cell that
    /// is filled again for another entry reacts only to that entry.
    /// </summary>
    public void UpdateUnit(int count, int num, ref FriendsUnit.FriendsItem unit)
    {
        Byte index = (Byte)(count * FRIENDS_ROW_COUNT + num);
        switch (NowStage)
        {
            case EFriends.List:
                if (index >= mFrList.Count)
                {
                    unit.Button_Chapter.SetActive(false);
                    return;
                }

                unit.Button_Chapter.SetActive(true);

                // Name, job, level, warrior and online state come from the info cache. Dear value
                // and flags come from the menu entry. Both are looked up by ManID.
                FriendInfo IdxFrInfo = Singleton<FriendsSys>.Inst.GetFrInfoData(mFrList[index].ManID);
                Friend IdxFr = Singleton<FriendsSys>.Inst.GetMenuData(mFrList[index].ManID);

                unit.roleName.text = IdxFrInfo.manName;
                unit.roleWrName.text = string.Format(GText.Get(20919), GetJobString(IdxFrInfo.Job), IdxFrInfo.Lv.ToString());
                unit.rolePic.sprite = GFunction.GetWarriorIcon(IdxFrInfo.WarriorID);

                unit.StatusBtnObj.transform.Find("Status1").transform.Find("L04").GetComponent<Text>().text = GText.Get(20921);

                unit.Status1B01.transform.Find("L01").GetComponent<Text>().text = GText.Get(20912);
                unit.Status1B02.transform.Find("L01").GetComponent<Text>().text = GText.Get(20913);

                // TFriendStatus 2 shows the add/delete pair. Any other value shows the online
                // state or the last-seen text.
                SetStatus(mFrList[index].TFriendStatus, unit.StatusBtnObj, IdxFrInfo, unit);
                // Shows the affection level that SetFriendFates derives from the raw dear value.
                unit.DearValue.text = Singleton<FriendsSys>.Inst.SetFriendFates(IdxFr.DearValue).ToString();

                SetButtonListen(ref unit.Status1B01, Button_Add, index);
                SetButtonListen(ref unit.Status1B02, Button_Del, index);
                // Flag 1 decides what the third button does: when set it is wired to Button_Gift,
                // and when unset to Button_Call.
                Boolean isUse = Singleton<FriendsSys>.Inst.GetFrFlag(IdxFr.Flag, 1);
                unit.Status2B03.transform.Find("L01").GetComponent<Text>().color = GColor.Game_Color_1;
                if (isUse)
                {
                    unit.Status2B03.transform.GetComponent<Image>().sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("but02");
                    // Color takes floats from 0 to 1, so dividing by 255 gives an RGB of about
                    // 0.012, 0.2, 0.208 with alpha 1.
                    unit.Status2B03.transform.Find("L01").GetComponent<Outline>().effectColor = new Color(3, 51, 53, 255) / 255;
                    unit.Status2B03.transform.Find("L01").GetComponent<Text>().text = GText.Get(20903);
                    SetButtonListen(ref unit.Status2B03, Button_Gift, index);
                }
                else
                {
                    unit.Status2B03.transform.GetComponent<Image>().sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("but01");
                    unit.Status2B03.transform.Find("L01").GetComponent<Text>().text = GText.Get(20902);
                    showV3 = unit.Status2B03.transform.localPosition;
                    SetButtonListen(ref unit.Status2B03, Button_Call, index);
                }

                SetButtonListen(ref unit.FriendInfoImgBtn, Button_FriendInfo, index);

                break;
            case EFriends.Greet:
                if (index >= mGreetList.Count)
                {
                    unit.Button_Chapter.SetActive(false);
                    return;
                }

                unit.Button_Chapter.SetActive(true);

                FriendInfo IdxFrInfo1 = Singleton<FriendsSys>.Inst.GetFrInfoData(mGreetList[index].ManID);
                Friend IdxFr1 = Singleton<FriendsSys>.Inst.GetMenuData(mGreetList[index].ManID);

                unit.roleName.text = IdxFrInfo1.manName;
                unit.roleWrName.text = string.Format(GText.Get(20919), GetJobString(IdxFrInfo1.Job), IdxFrInfo1.Lv.ToString());
                unit.rolePic.sprite = GFunction.GetWarriorIcon(IdxFrInfo1.WarriorID);


                // Greeting cells reuse Status1B01 as the receive button. Every fill resets its
                // text, its bright colour and its interactable state.
                unit.Status1B01.transform.Find("L01").GetComponent<Text>().text = GText.Get(20006);//领取
                unit.Status1B01.transform.Find("L01").GetComponent<Text>().color = GColor.Game_Color_1;
                unit.Status1B01.transform.GetComponent<Button>().interactable = true;
                SetButtonListen(ref unit.Status1B01, Button_Receive, index);

                SetButtonListen(ref unit.FriendInfoImgBtn, Button_FriendInfo, index);

                unit.TimeValue.text = GText.Get(21276);//已领取
                unit.DearValue.text = Singleton<FriendsSys>.Inst.SetFriendFates(IdxFr1.DearValue).ToString();
                break;
            case EFriends.Search:
                if (index >= mSearchList.Count)
                {
                    unit.Button_Chapter.SetActive(false);
                    return;
                }

                unit.Button_Chapter.SetActive(true);

                // Search ids are boxed uints, so they must be unboxed to uint exactly. Unboxing a
                // boxed value as a different integer type throws InvalidCastException.
                FriendInfo IdxFrInfo2 = Singleton<FriendsSys>.Inst.GetSearchInfoData((uint)mSearchList[index]);

                unit.roleName.text = IdxFrInfo2.manName;
                unit.roleWrName.text = string.Format(GText.Get(20919), GetJobString(IdxFrInfo2.Job), IdxFrInfo2.Lv.ToString());
                unit.rolePic.sprite = GFunction.GetWarriorIcon(IdxFrInfo2.WarriorID);


                // An id whose menu entry has TFriendStatus 1 gets the Status1B02 button with text
                // 210155, wired to Button_Del. Any other id gets Status2B03 wired to Button_Add.
                if (Singleton<FriendsSys>.Inst.GetMenuData((uint)mSearchList[index]).TFriendStatus == 1)
                {
                    unit.Status2B03.gameObject.SetActive(false);
                    unit.Status1B02.gameObject.SetActive(true);
                    unit.Status1B02.transform.Find("L01").GetComponent<Text>().text = GText.Get(210155);
                    SetButtonListen(ref unit.Status1B02, Button_Del, index);
                }
                else
                {
                    unit.Status2B03.gameObject.SetActive(true);
                    unit.Status1B02.gameObject.SetActive(false);
                    unit.Status2B03.transform.Find("L01").GetComponent<Text>().text = GText.Get(20889);
                    SetButtonListen(ref unit.Status2B03, Button_Add, index);
                }



                // Online players show text 21091 in yellow. Others show the time since logout,
                // formatted by SetTime.
                if (IdxFrInfo2.IsOnline)
                {
                    unit.StatusBtnObj.transform.Find("Status2").transform.Find("L05").GetComponent<Text>().text = GText.Get(21091);
                    unit.StatusBtnObj.transform.Find("Status2").transform.Find("L05").GetComponent<Text>().color = new Color(255, 232, 94, 255) / 255;
                }
                else
                {
                    SetTime(IdxFrInfo2.LogoutTime, unit.StatusBtnObj.transform.Find("Status2").transform.Find("L05").GetComponent<Text>());
                }

                SetButtonListen(ref unit.FriendInfoImgBtn, Button_FriendInfo, index);
                break;
        }
    }


    /// <summary>
    /// Switches a friend cell between its Status1 and Status2 sub-panels. Status 2 shows Status1.
    /// Any other status shows Status2 and writes into unit.TimeValue either the online marker or
    /// the time since logout.
    /// </summary>
    private void SetStatus(byte TStatus, GameObject gameObj, FriendInfo IdxFrInfo, FriendsUnit.FriendsItem unit)
    {
        if (TStatus == 2)
        {
            gameObj.transform.Find("Status1").gameObject.SetActive(true);
            gameObj.transform.Find("Status2").gameObject.SetActive(false);
        }
        else
        {
            gameObj.transform.Find("Status1").gameObject.SetActive(false);
            gameObj.transform.Find("Status2").gameObject.SetActive(true);

            if (IdxFrInfo.IsOnline)
            {
                unit.TimeValue.color = new Color(255, 232, 94, 255) / 255;
                unit.TimeValue.text = GText.Get(21091);
            }
            else
            {
                SetTime(IdxFrInfo.LogoutTime, unit.TimeValue);
            }
        }
    }

    /// <summary>
    /// Maps job 1 to 8 to text ids 59002 to 59009, and job 9 to 59001. Any other job gives an empty
    /// string.
    /// </summary>
    private static string GetJobString(byte job)
    {
        switch (job)
        {
            case 1: return Singleton<GData>.Inst.GetGTextDic()[59002];
            case 2: return Singleton<GData>.Inst.GetGTextDic()[59003];
            case 3: return Singleton<GData>.Inst.GetGTextDic()[59004];
            case 4: return Singleton<GData>.Inst.GetGTextDic()[59005];
            case 5: return Singleton<GData>.Inst.GetGTextDic()[59006];
            case 6: return Singleton<GData>.Inst.GetGTextDic()[59007];
            case 7: return Singleton<GData>.Inst.GetGTextDic()[59008];
            case 8: return Singleton<GData>.Inst.GetGTextDic()[59009];
            case 9: return Singleton<GData>.Inst.GetGTextDic()[59001];

            default: return string.Empty;
        }
    }

    /// <summary>
    /// Formats the gap that GFunction.DateTimeToTimeSpan computes between the logout time and the
    /// server time, using the largest unit that applies. More than 29 days counts in 30-day blocks,
    /// then days, hours and minutes, and anything shorter gets a fallback text. For example, 45
    /// days gives 45 / 30 = 1 with text 210218, and 0 days 5 hours gives 5 with text 21089.
    /// </summary>
    void SetTime(double time, Text Lbl)
    {
        // time is a day count stored as a double, the format that DateTime.FromOADate reads.
        DateTime dt = DateTime.FromOADate(time);

        TimeSpan difference = GFunction.DateTimeToTimeSpan(dt, Singleton<GData>.Inst.mServerDateTime);
        {
            if (difference.Days > 29)
            {
                // Integer division: 59 days gives 1, 60 days gives 2.
                Int32 week = difference.Days / 30;
                String TStr01 = GText.Get(210218);
                Lbl.text = string.Format(TStr01, week);
            }
            else if (difference.Days > 0)
            {
                String TStr01 = GText.Get(21090);
                Lbl.text = string.Format(TStr01, difference.Days);
            }
            else if (difference.Hours > 0)
            {
                String TStr01 = GText.Get(21089);
                Lbl.text = string.Format(TStr01, difference.Hours);
            }
            else if (difference.Minutes > 0)
            {
                String TStr01 = GText.Get(210217);
                Lbl.text = string.Format(TStr01, difference.Minutes);
                Lbl.color = GColor.Game_Color_91;
            }
            else
                Lbl.text = GText.Get(21144);
        }
        // Applied after every branch, so the label always ends up in Game_Color_91 whatever colour
        // it had before.
        Lbl.color = GColor.Game_Color_91;
    }

    /// <summary>
    /// Binds one click handler with the row index captured in the closure. RemoveAllListeners runs
    /// first, so a cell that is refilled for another row does not also fire for its old index. Only
    /// listeners added in code are removed; persistent ones set in the inspector remain.
    /// </summary>
    void SetButtonListen(ref Button btn, Action<int> CallBtnFun, int index)
    {
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(() =>
        {
            CallBtnFun(index);
        });
    }

    /// <summary>
    /// Same pattern as SetButtonListen, with a position also passed to the handler.
    /// </summary>
    void SetButtonShowListen(ref Button btn, Action<int, Vector3> CallBtnFun, int index, Vector3 btnVector)
    {
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(() =>
        {
            CallBtnFun(index, btnVector);
        });
    }


    /// <summary>
    /// Builds an Appearance for a warrior type and waits until RenderTextureManager has rendered it
    /// at trans in slot btnIdx. A non-zero first EvoModule entry is used directly. Zero falls back
    /// to a default appearance built from the warrior's sex with career 1.
    /// </summary>
    IEnumerator ShowModel(ushort warriorID, Transform trans, int btnIdx)
    {
        sWarriorType war = Singleton<GData>.Inst.GetWarriorData(warriorID);
        ushort ID = war.EvoModule[0];
        Appearance apperance;
        if (ID != 0)
            apperance = new Appearance(ID, war, 0);
        else
            apperance = new Appearance(0, (EGender)war.Sex, (ECareer)1);

        yield return CoroutineMgr.StartCoroutineEx(RenderTextureManager.ShowModel_Complete(btnIdx, trans, apperance, null));
    }
    #region btnEvent
    /// <summary>
    /// On the list tab, adding is refused with a warning once FriendsCount has reached
    /// FriendsMaxNum; otherwise request 3 is sent. On the search tab, request 1 is sent without
    /// that check, since Button_ChangeMissionOnClick already makes it when the tab opens. Other
    /// tabs do nothing.
    /// </summary>
    public void Button_Add(int index)
    {
        GetFrIdx = index;
        switch (NowStage)
        {

            case EFriends.List:
                {
                    if (Singleton<FriendsSys>.Inst.FriendsCount >= Singleton<GPlayerData>.Inst.FriendsMaxNum)
                    {
                        Singleton<GMessage>.Inst.ShowMessage(EMessageType.Warning, GText.Get(210161));
                    }
                    else
                    {
                        Send008_012Handler(3);
                    }
                    break;
                }
            case EFriends.Search:
                {
                    Send008_012Handler(1);
                    break;
                }
        }

    }

    /// <summary>
    /// Deletes without confirmation through Send008_013Handler with status 1: code 1 for a list
    /// row, code 3 for a search row.
    /// </summary>
    public void Button_Del(int index)
    {
        GetFrIdx = index;
        Send008_013Handler(1);
    }

    /// <summary>
    /// Sends request 5 for one friend's ManID and raises isCall.
    /// </summary>
    public void Button_Call(int index)
    {
        if (!GUtil.CheckIndex(mFrList, index))
            return;
        GetFrIdx = index;

        isCall = true;
        ArrayList arrayList = new ArrayList();
        arrayList.Add(mFrList[GetFrIdx].ManID);
        Singleton<FriendsSys>.Inst.SendFriendsHandler(5, arrayList);
    }

    /// <summary>
    /// Requires the AutoSayHi VIP right; without it, a box offers SupportEvent option 4. Request 10
    /// is sent without an id list, and only if at least one friend still lacks flag 1. Otherwise a
    /// warning is shown.
    /// </summary>
    public void Button_AllCall()
    {
        if (!Singleton<VipSys>.Inst.CheckVipFlag(EVipLimit.AutoSayHi))
        {
            Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.Get(20206), GText.Get(210158), null, 0,
            new OnClickEvent3(SupportEvent), 4, GText.Get(20001));
            return;
        }
        bool isSend = false;
        for (int i = 0; i < mFrList.Count; i++)
        {
            Friend IdxFr = Singleton<FriendsSys>.Inst.GetMenuData(mFrList[i].ManID);
            Boolean isUse = Singleton<FriendsSys>.Inst.GetFrFlag(IdxFr.Flag, 1);
            if (isUse == false)
            {
                isSend = true;
                break;
            }
        }

        if (isSend)
        {
            Singleton<FriendsSys>.Inst.SendFriendsHandler(10, null);
        }
        else
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Warning, GText.Get(20909) + GText.Get(20009));
        }
    }

    /// <summary>
    /// Offers to use GiftID items on a friend, limited so the dear value does not pass the cap of
    /// the highest open level, DecFriendFates[OpenDearLv - 1]. A friend already at or above the cap
    /// gets a warning. The amount offered is the bag count, clamped to the missing dear value and
    /// to altogetherLevel. altogetherLevel is the number of items needed when each item adds
    /// UpBound from the item's first BaseValueAy entry.
    /// </summary>
    public void Button_Gift(int index)
    {
        if (!GUtil.CheckIndex(mFrList, index))
            return;
        GetFrIdx = index;

        if (mFrList[GetFrIdx].DearValue >= Singleton<FriendsSys>.Inst.DecFriendFates[Singleton<FriendsSys>.Inst.OpenDearLv - 1])
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Warning, GText.Get(210165));
            return;
        }
        sItemType TIT = Singleton<GData>.Inst.GetItemType(GiftID);
        // Example: cap 1000, dear value 850, UpBound 40 gives (1000 - 850) / 40 = 3.75, rounded up
        // to 4 items.
        int altogetherLevel = (int)Math.Ceiling((double)(Singleton<FriendsSys>.Inst.DecFriendFates[Singleton<FriendsSys>.Inst.OpenDearLv - 1] - mFrList[GetFrIdx].DearValue) / TIT.BaseValueAy[0].UpBound);

        Boolean isHave = GFunction.CheckBagItem(GiftID);
        if (isHave == true)
        {
            Int32 itemTotalNum = (Int32)GFunction.GetBagItemTotalNum(GiftID);
            // With 10 items in the bag and the numbers above, the first clamp gives min(10, 150) =
            // 10 and the second min(10, 4) = 4.
            if (itemTotalNum > (Singleton<FriendsSys>.Inst.DecFriendFates[Singleton<FriendsSys>.Inst.OpenDearLv - 1] - mFrList[GetFrIdx].DearValue))
            {
                itemTotalNum = Singleton<FriendsSys>.Inst.DecFriendFates[Singleton<FriendsSys>.Inst.OpenDearLv - 1] - mFrList[GetFrIdx].DearValue;
            }
            if (itemTotalNum > altogetherLevel)
            {
                itemTotalNum = altogetherLevel;
            }
            // Stored together with mUseNum, so the item name and the chosen amount stay on this
            // component after the box closes.
            mUseName = GText.Get(TIT.Name);
            Singleton<GMessage>.Inst.ShowMessageBoxByCheckValue(GText.Get(20903), (GText.Get(20926) + string.Format(GText.Get(20548), GText.Get(TIT.Name)) + "\n" + GText.Get(20174)), 1, itemTotalNum, 1, null, new OnClickEvent3(GiftEvent), string.Empty);
        }
        else
        {
            // Without the gift item, the box's callback is SupportEvent option 3, which opens the
            // gold ingot store.
            Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.Get(20903), GText.Get(21086), null, 3, new OnClickEvent3(SupportEvent), 3, GText.Get(20004));
        }
    }

    /// <summary>
    /// Callback of the amount box. It sends request 11 for the row in GetFrIdx, carrying the friend
    /// id, GiftID and the chosen amount as a byte, and records the amount in mUseNum.
    /// </summary>
    void GiftEvent(GameObject Obj, Int32 Num)
    {
        if (!GUtil.CheckIndex(mFrList, GetFrIdx))
            return;

        mUseNum = Num;
        ArrayList arrayList = new ArrayList();
        arrayList.Add(mFrList[GetFrIdx].ManID);
        arrayList.Add(GiftID);
        arrayList.Add((Byte)Num);
        Singleton<FriendsSys>.Inst.SendFriendsHandler(11, arrayList);
    }

    /// <summary>
    /// Remaining receives for today are GreetNumDay - GreetNum, cast to a byte. Zero blocks the
    /// request with a warning. Otherwise request 12 is sent with one greeting row's ManID.
    /// </summary>
    public void Button_Receive(int index)
    {
        Byte FriendREceiveNum = (Byte)(Singleton<FriendsSys>.Inst.GreetNumDay - Singleton<FriendsSys>.Inst.GreetNum);
        if (FriendREceiveNum == 0)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Warning, GText.Get(210163));
            return;
        }

        if (!GUtil.CheckIndex(mGreetList, index))
            return;

        GetFrIdx = index;

        ArrayList arrayList = new ArrayList();
        arrayList.Add(mGreetList[GetFrIdx].ManID);
        Singleton<FriendsSys>.Inst.SendFriendsHandler(12, arrayList);
    }

    /// <summary>
    /// Bulk receive, gated by the AutoSayHi VIP right and by having both greetings and receives
    /// left. Ids with flag 5 are gathered in list order and sent in one request 12. The success
    /// message is shown straight after sending.
    /// </summary>
    public void Button_AllReceive()
    {
        if (!Singleton<VipSys>.Inst.CheckVipFlag(EVipLimit.AutoSayHi))
        {
            Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.Get(20206), GText.Get(210158), null, 0,
            new OnClickEvent3(SupportEvent), 4, GText.Get(20001));
            return;
        }
        if (mGreetList.Count == 0)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Warning, GText.Get(210565));
            return;
        }
        Byte FriendREceiveNum = (Byte)(Singleton<FriendsSys>.Inst.GreetNumDay - Singleton<FriendsSys>.Inst.GreetNum);
        if (FriendREceiveNum == 0)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Warning, GText.Get(210163));
            return;
        }

        isAllReceive = true;
        ArrayList arrayList = new ArrayList();
        Byte Num = (Byte)(Singleton<FriendsSys>.Inst.GreetNumDay - Singleton<FriendsSys>.Inst.GreetNum);
        for (byte i = 0; i < mGreetList.Count; i++)
        {
            Boolean isGift = Singleton<FriendsSys>.Inst.GetFrFlag(mGreetList[i].Flag, 5);
            if (isGift)
            {
                // The stop test compares the list position with the remaining count. With 3
                // receives left, only positions 0 to 2 are looked at, whether or not each has flag
                // 5.
                if (i >= Num)
                    break;

                arrayList.Add(mGreetList[i].ManID);
            }
        }
        Singleton<FriendsSys>.Inst.SendFriendsHandler(12, arrayList);
        Singleton<GMessage>.Inst.ShowMessage(EMessageType.Warning, GText.Get(21273) + GText.Get(20009));
        isAllReceive = false;
    }

    /// <summary>
    /// Shared message-box callback, where Num is the option the caller passed. 1 opens UI033. 2
    /// deletes the friend in GetFrIdx with code 2, after the confirmation from Send008_013Handler.
    /// 3 opens the gold ingot store, after the missing-gift box. 4 opens UI038, after the VIP
    /// prompts.
    /// </summary>
    public void SupportEvent(GameObject Obj, Int32 Num)
    {
        switch (Num)
        {
            case 1:
                MonoSingleton<UGUIManager>.Inst.NextPage(UIName.UI033);
                break;
            case 2:
                if (!GUtil.CheckIndex(mFrList, GetFrIdx))
                    return;
                Singleton<FriendsSys>.Inst.DelFriendsHandler((byte)2, mFrList[GetFrIdx].ManID);
                break;
            case 3:
                Singleton<StoreSys>.Inst.OpenStoreUI<StoreSys.eGoldIngotNum>(StoreSys.eStoreUI.GoldIngot, StoreSys.eGoldIngotNum.Product);
                break;
            case 4:
                MonoSingleton<UGUIManager>.Inst.NextPage(UIName.UI038);
                break;
        }
    }

    /// <summary>
    /// For list and greeting rows, a friend whose TFriendStatus is not 3 has its details requested
    /// through GetFriendInfo. A status-3 friend toggles the detail panel locally. Search rows
    /// always request details, raising isShowSearch first.
    /// </summary>
    public void Button_FriendInfo(int index)
    {
        switch (NowStage)
        {
            case EFriends.List:
                if (!GUtil.CheckIndex(mFrList, index))
                    return;
                GetFrIdx = index;
                if (mFrList[GetFrIdx].TFriendStatus != 3)
                {
                    Singleton<FriendsSys>.Inst.GetFriendInfo(mFrList[GetFrIdx].ManID);
                }
                else
                {
                    ShowFriendInfo(!isInfoShow);
                }
                break;
            case EFriends.Greet:
                if (!GUtil.CheckIndex(mGreetList, index))
                    return;
                GetFrIdx = index;
                if (mGreetList[GetFrIdx].TFriendStatus != 3)
                    Singleton<FriendsSys>.Inst.GetFriendInfo(mGreetList[GetFrIdx].ManID);
                else
                    ShowFriendInfo(!isInfoShow);
                break;
            case EFriends.Search:
                if (!GUtil.CheckIndex(mSearchList, index))
                    return;
                Singleton<FriendsSys>.Inst.isShowSearch = true;
                Singleton<FriendsSys>.Inst.GetFriendInfo((uint)mSearchList[index]);
                break;
        }
    }

    /// <summary>
    /// Shows or hides the detail panel for the row in GetFrIdx. Only the list and greeting tabs can
    /// show it. Any other tab, or an index that is no longer valid for that tab's list, forces it
    /// hidden. When shown, it fills in the name, the affection, the three intro lines and the
    /// warrior model.
    /// </summary>
    public void ShowFriendInfo(bool isShow)
    {
        switch ((Byte)NowStage)
        {
            case (Byte)EFriends.List:
                if (!GUtil.CheckIndex(mFrList, GetFrIdx))
                {
                    FriendInfoObj.SetActive(false);
                    return;
                }
                break;
            case (Byte)EFriends.Greet:
                if (!GUtil.CheckIndex(mGreetList, GetFrIdx))
                {
                    FriendInfoObj.SetActive(false);
                    return;
                }
                break;
            default:
                FriendInfoObj.SetActive(false);
                return;
        }

        FriendInfoObj.SetActive(isShow);

        if (isShow)
        {
            TextureManager.Load("T_009", FriendInfoObj.transform.Find("PnlPersonInfo").transform.Find("BG_T01").GetComponent<RawImage>(), true);

            FriendInfoObj.transform.Find("B03").transform.Find("L01").GetComponent<Text>().text = GText.Get(20905);

            FriendInfo InfoFr = new FriendInfo();
            Friend FrInfo = new Friend();

            switch ((Byte)NowStage)
            {
                case (Byte)EFriends.List:
                    InfoFr = Singleton<FriendsSys>.Inst.GetFrInfoData(mFrList[GetFrIdx].ManID);
                    FrInfo = Singleton<FriendsSys>.Inst.GetMenuData(mFrList[GetFrIdx].ManID);
                    break;
                case (Byte)EFriends.Greet:
                    InfoFr = Singleton<FriendsSys>.Inst.GetFrInfoData(mGreetList[GetFrIdx].ManID);
                    FrInfo = Singleton<FriendsSys>.Inst.GetMenuData(mGreetList[GetFrIdx].ManID);
                    break;
            }

            FriendInfoObj.transform.Find("Text").GetComponent<Text>().text = InfoFr.manName;

            ReShowFriendInfoDearValue(FrInfo.DearValue);

            // Passes the stored intro texts through GText.GetRealString. Any that end up empty
            // fall back to the default texts 21258, 21256 and 21257 below.
            InfoFr.FriendText1 = GText.GetRealString(InfoFr.FriendText1);
            InfoFr.FriendText2 = GText.GetRealString(InfoFr.FriendText2);
            InfoFr.FriendText3 = GText.GetRealString(InfoFr.FriendText3);

            string str01 = string.Empty, str02 = string.Empty, str03 = string.Empty;
            if (InfoFr.FriendText1 == string.Empty)
                str01 = GText.Get(21258);
            else
                str01 = InfoFr.FriendText1;

            if (InfoFr.FriendText2 == string.Empty)
                str02 = GText.Get(21256);
            else
                str02 = InfoFr.FriendText2;

            if (InfoFr.FriendText3 == string.Empty)
                str03 = GText.Get(21257);
            else
                str03 = InfoFr.FriendText3;

            FriendInfoObj.transform.Find("L01").GetComponent<Text>().text = str01;

            FriendInfoObj.transform.Find("L02").GetComponent<Text>().text = str02;

            FriendInfoObj.transform.Find("L03").GetComponent<Text>().text = str03;

            // Renders the friend's warrior at mFrModelPos, using render slot 0 like the
            // introduction tab.
            CoroutineMgr.StartCoroutineEx(ShowModel(InfoFr.WarriorID, mFrModelPos, 0));
        }
    }

    /// <summary>
    /// Requests details again for the friend at GetFrIdx in mFrList, and does nothing if that index
    /// is out of range.
    /// </summary>
    public void ShowFriendsWrDate()
    {
        if (!GUtil.CheckIndex(mFrList, GetFrIdx))
            return;

        Singleton<FriendsSys>.Inst.GetFriendInfo(mFrList[GetFrIdx].ManID);
    }

    /// <summary>
    /// Sets the affection bar to DearValue / DecFriendFates[DearLv - 1], so 300 against a threshold
    /// of 500 gives 0.6; DearLv must be at least 1. A zero value sets 0 and hides the fill. The
    /// fill is switched on first so that an earlier zero does not leave it hidden.
    /// </summary>
    private void SetBarDownLine(ushort DearValue, ushort DearLv)
    {
        m_sderRate.transform.Find("Fill").gameObject.SetActive(true);

        m_sderRate = ComponentUtil.GetComponent<Slider>("Slider01");
        if (DearValue != 0)
        {
            m_sderRate.value = (float)DearValue / (float)Singleton<FriendsSys>.Inst.DecFriendFates[DearLv - 1];
        }
        else
        {
            m_sderRate.value = 0;
            m_sderRate.transform.Find("Fill").gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// Shows the affection level and progress. The displayed value is clamped to the cap of the
    /// highest open level, while the level comes from SetFriendFates on the raw value. The label
    /// shows the clamped value over that level's threshold, and the bar uses the same pair.
    /// </summary>
    public void ReShowFriendInfoDearValue(ushort Value)
    {
        ushort MaxValue = Value;
        if (MaxValue > Singleton<FriendsSys>.Inst.DecFriendFates[Singleton<FriendsSys>.Inst.OpenDearLv - 1])
        {
            MaxValue = Singleton<FriendsSys>.Inst.DecFriendFates[Singleton<FriendsSys>.Inst.OpenDearLv - 1];
        }
        ushort idx = Singleton<FriendsSys>.Inst.SetFriendFates(Value);

        FriendInfoObj.transform.Find("S02").transform.Find("Text").GetComponent<Text>().text = idx.ToString();
        FriendInfoObj.transform.Find("Slider01").transform.Find("L01").GetComponent<Text>().text = string.Format(GText.Get(20146), MaxValue.ToString(), Singleton<FriendsSys>.Inst.DecFriendFates[idx - 1]);

        SetBarDownLine(MaxValue, idx);
    }


    /// <summary>
    /// Refreshes only the friend count label, without rebuilding the list.
    /// </summary>
    public void ReShowFriendsTotal()
    {
        ButtonAy[0].BtnObj.transform.Find("G_Down").transform.Find("L01").GetComponent<Text>().text = string.Format(GText.Get(20890), Singleton<FriendsSys>.Inst.FriendsCount, Singleton<GPlayerData>.Inst.FriendsMaxNum);
    }

    /// <summary>
    /// Shows the receives left today, GreetNumDay - GreetNum as a byte.
    /// </summary>
    public void ReShowGreetNum()
    {
        ButtonAy[1].BtnObj.transform.Find("G_Down").transform.Find("L03").GetComponent<Text>().text = string.Format(GText.Get(21275), (Byte)(Singleton<FriendsSys>.Inst.GreetNumDay - Singleton<FriendsSys>.Inst.GreetNum));
    }
    #endregion

    #region Get
    /// <summary>
    /// Rebuilds mFrList from every FriendsSys entry whose TFriendStatus is not 1, and sends request
    /// 4 for the details of those ids. With no such entries it switches to the list tab at once,
    /// which redraws the empty message. Otherwise no redraw happens here.
    /// </summary>
    public void GetFrList()
    {
        mFrList.Clear();

        ArrayList TmanList = new ArrayList();
        for (byte i = 0; i < Singleton<FriendsSys>.Inst.FriendsInfoDicAy.Count; i++)
        {
            if (Singleton<FriendsSys>.Inst.FriendsInfoDicAy[i].TFriendStatus != 1)
            {
                TmanList.Add(Singleton<FriendsSys>.Inst.FriendsInfoDicAy[i].ManID);
                mFrList.Add(Singleton<FriendsSys>.Inst.FriendsInfoDicAy[i]);
            }
        }

        if (TmanList.Count == 0)
        {
            Button_ChangeMissionOnClick(1);
            return;
        }

        Singleton<FriendsSys>.Inst.SendFriendsHandler(4, TmanList);
    }

    /// <summary>
    /// Works locally only: keeps the entries with flag 5 and TFriendStatus 3, with no server
    /// request and no redraw.
    /// </summary>
    public void GetGreetList()
    {
        mGreetList.Clear();

        for (byte i = 0; i < Singleton<FriendsSys>.Inst.FriendsInfoDicAy.Count; i++)
        {
            Boolean isGreet = Singleton<FriendsSys>.Inst.GetFrFlag(Singleton<FriendsSys>.Inst.FriendsInfoDicAy[i].Flag, 5);
            if (isGreet)
            {
                if (Singleton<FriendsSys>.Inst.FriendsInfoDicAy[i].TFriendStatus == 3)
                {
                    mGreetList.Add(Singleton<FriendsSys>.Inst.FriendsInfoDicAy[i]);
                }
            }
        }
    }

    /// <summary>
    /// Merges the search results and applicant ids into mSearchList, then requests details for the
    /// ids whose cached search info has ManID 0. If the list is empty or nothing is missing, it
    /// redraws at once. When a request is sent, both isSearch flags are raised and no redraw
    /// happens here.
    /// </summary>
    public void GetSearchList()
    {
        mSearchList.Clear();
        for (byte i = 0; i < Singleton<FriendsSys>.Inst.SearchList.Count; i++)
        {
            mSearchList.Add(Singleton<FriendsSys>.Inst.SearchList[i]);
        }

        for (byte i = 0; i < Singleton<FriendsSys>.Inst.FriendsApplyAy.Count; i++)
        {
            mSearchList.Add(Singleton<FriendsSys>.Inst.FriendsApplyAy[i].ManID);
        }

        if (mSearchList.Count == 0)
        {
            UpStage();
            return;
        }

        ArrayList TmanList = new ArrayList();

        for (byte i = 0; i < mSearchList.Count; i++)
        {
            // A cached entry with ManID 0 is treated as not yet loaded.
            if (Singleton<FriendsSys>.Inst.GetSearchInfoData((uint)mSearchList[i]).ManID == 0)
                TmanList.Add(mSearchList[i]);
        }

        if (TmanList.Count == 0)
        {
            UpStage();
            return;
        }

        Singleton<FriendsSys>.Inst.SendFriendsHandler(4, TmanList);
        Singleton<FriendsSys>.Inst.isSearch = true;
        isSearch = true;
    }

    /// <summary>
    /// Validates the search box and sends the search. Name mode rejects an empty box or the
    /// player's own name. Id mode rejects an empty box, the player's own ManID, or fewer than 5
    /// characters. Afterwards the placeholder is reset for the current mode, and the box is cleared
    /// whether or not a request went out.
    /// </summary>
    public void SearchAddFriend()
    {
        // Emptiness and length are checked on the displayed Text child, while the name and id
        // comparisons use InputField.text.
        string SearchStr = SearchKindInputField.transform.Find("Text").GetComponent<Text>().text;
        if (isSearchKind == 0)
        {
            if (SearchStr == string.Empty)
            {
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Warning, GText.Get(20887));
            }
            else if (SearchKindInputField.text == Singleton<GPlayerData>.Inst.Name)
            {
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Warning, GText.Get(210148));
            }
            else
            {
                Send008_012_SearchHandler(2);
            }
        }
        else
        {
            if (SearchStr == string.Empty)
            {
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Warning, GText.Get(20888));
            }
            else if (StringUtil.ToInt(SearchKindInputField.text) == Singleton<GPlayerData>.Inst.ManID)
            {
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Warning, GText.Get(210148));
            }
            else if (SearchStr.Length < 5)
            {
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Warning, GText.Get(210583));
            }
            else
            {
                Send008_012_SearchHandler(1);
            }
        }

        if (isSearchKind == 0)
            SearchKindInputField.transform.Find("Placeholder").GetComponent<Text>().text = GText.Get(20887);
        else
            SearchKindInputField.transform.Find("Placeholder").GetComponent<Text>().text = GText.Get(20888);
        SearchKindInputField.text = string.Empty;

    }
    #endregion
    #region send
    /// <summary>
    /// Sends FriendsSys request kind for one id picked by GetFrIdx. Kind 8 takes the id from
    /// mGreetList. Other kinds take it from mFrList, or from FriendsSys.SearchList on the search
    /// tab. It returns without sending when the index is out of range.
    /// </summary>
    public void Send008_012Handler(int kind)
    {
        ArrayList arrayList = new ArrayList();
        if (kind == 8)
        {
            if (!GUtil.CheckIndex(mGreetList, GetFrIdx))
                return;
            arrayList.Add(mGreetList[GetFrIdx].ManID);
        }
        else
        {
            if (NowStage != EFriends.Search)
            {
                if (!GUtil.CheckIndex(mFrList, GetFrIdx))
                    return;
                arrayList.Add(mFrList[GetFrIdx].ManID);
            }
            else
            {
                // Indexes FriendsSys.SearchList rather than mSearchList. Because mSearchList
                // starts with a copy of SearchList, positions below SearchList.Count line up in
                // both.
                if (!GUtil.CheckIndex(Singleton<FriendsSys>.Inst.SearchList, GetFrIdx))
                    return;
                arrayList.Add(Singleton<FriendsSys>.Inst.SearchList[GetFrIdx]);
            }
        }

        Singleton<FriendsSys>.Inst.SendFriendsHandler((Byte)kind, arrayList);
    }

    /// <summary>
    /// The request type follows isSearchKind. Name mode sends the raw text with code 2. Id mode
    /// sends the text parsed by StringUtil.ToInt and cast to UInt32 with code 1.
    /// </summary>
    public void Send008_012_SearchHandler(Byte kind)
    {
        ArrayList arrayList = new ArrayList();
        if (isSearchKind == 0)
        {
            arrayList.Add(SearchKindInputField.text.ToString());
            Singleton<FriendsSys>.Inst.SendFriendsHandler(2, arrayList);
        }
        else
        {
            arrayList.Add((UInt32)StringUtil.ToInt(SearchKindInputField.text));
            Singleton<FriendsSys>.Inst.SendFriendsHandler(1, arrayList);
        }
    }

    /// <summary>
    /// Sends the three introduction label texts as request 9.
    /// </summary>
    public void Send008_012_9Handler()
    {
        ArrayList arrayList = new ArrayList();
        arrayList.Add(FriendText1.text);
        arrayList.Add(FriendText2.text);
        arrayList.Add(FriendText3.text);
        Singleton<FriendsSys>.Inst.SendFriendsHandler(9, arrayList);
    }

    /// <summary>
    /// Status 2 asks for confirmation, and the deletion then runs through SupportEvent option 2.
    /// Any other status deletes at once: on stage 1 (list), the mFrList row with that status as the
    /// code; on stage 3 (search), the mSearchList row with code 3. Other stages do nothing.
    /// </summary>
    public void Send008_013Handler(int status)
    {
        if (status == 2)
        {
            Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.Get(20905), GText.Get(20908), null, 0,
                new OnClickEvent3(SupportEvent), 2, GText.Get(20001));
        }
        else
        {
            int nowStage = (Byte)NowStage;
            switch (nowStage)
            {
                case 1:
                    if (!GUtil.CheckIndex(mFrList, GetFrIdx))
                        return;
                    Singleton<FriendsSys>.Inst.DelFriendsHandler((Byte)status, mFrList[GetFrIdx].ManID);
                    break;
                case 3:
                    if (!GUtil.CheckIndex(mSearchList, GetFrIdx))
                        return;
                    Singleton<FriendsSys>.Inst.DelFriendsHandler((Byte)3, (UInt32)mSearchList[GetFrIdx]);
                    break;
            }
        }
    }

    #endregion

    /// <summary>
    /// Key 1 flips the list sort mode between 0 and 1, re-sorting only when there is more than one
    /// friend. Key 2 flips the search mode, switching the input to DecimalNumber for id search or
    /// Standard for names. The search box is cleared first for either key.
    /// </summary>
    public void OnMenuBtnFuncClickEvent(int Key)
    {
        SearchKindInputField.text = string.Empty;
        if (Key == 1)
        {
            if (isFilterListKind == 0)
                isFilterListKind = 1;
            else
                isFilterListKind = 0;

            if (mFrList.Count > 1)
            {
                Singleton<FriendsSys>.Inst.FriendSetSortStatusResult(isFilterListKind);
            }
            m_txtChange.text = GText.Get(mFriendStatus[isFilterListKind]);
        }
        else if (Key == 2)
        {
            if (isSearchKind == 0)
            {
                SearchKindInputField.transform.Find("Placeholder").GetComponent<Text>().text = GText.Get(20888);
                SearchKindInputField.contentType = InputField.ContentType.DecimalNumber;
                isSearchKind = 1;

            }
            else
            {
                SearchKindInputField.transform.Find("Placeholder").GetComponent<Text>().text = GText.Get(20887);
                SearchKindInputField.contentType = InputField.ContentType.Standard;
                isSearchKind = 0;
            }
            s_txtChange.text = GText.Get(sSearchStatus[isSearchKind]);
        }
    }

    /// <summary>
    /// Each opening starts on the list tab. If details were requested from a search row
    /// (isShowSearch), the search tab is opened instead, using whatever isSearch was left at, so
    /// earlier search data can be reused. Otherwise both lists are rebuilt, the sort mode is reset
    /// to 1 and the small month card state is fetched. Afterwards isSearch is cleared and the
    /// detail panel is hidden.
    /// </summary>
    protected override void OnShow(bool isShow)
    {
        if (isShow)
        {
            NowStage = EFriends.List;
            if (Singleton<FriendsSys>.Inst.isShowSearch)
            {
                Button_ChangeMissionOnClick(3);
            }
            else
            {
                GetFrList();
                GetGreetList();
                isFilterListKind = 1;
                Singleton<FriendsSys>.Inst.GetSmallMonthCardt();
            }

            UpdateButtonColor();
            Singleton<FriendsSys>.Inst.isFriendsUI = true;
            isSearch = false;
            ShowFriendInfo(false);
        }
    }

    /// <summary>
    /// Raised by Button_Call when a single call request is sent.
    /// </summary>
    public Boolean isCall = false;

    /// <summary>
    /// Resets to the list tab, which also redraws it, before leaving. It then stops the unit model
    /// display, returns to the previous page and clears isFriendsUI.
    /// </summary>
    public void Button_CloseOnClick()
    {
        NowStage = EFriends.List;
        Button_ChangeMissionOnClick(1);
        Singleton<ShowSys>.Inst.StopUnitShow();
        MonoSingleton<UGUIManager>.Inst.LastPage();

        Singleton<FriendsSys>.Inst.isFriendsUI = false;
    }

    /// <summary>
    /// Resource name reported to BaseUGUI for this window.
    /// </summary>
    public override string ResName { get { return "UI105"; } }

   /// <summary>
   /// Amount chosen in the last gift box, set by GiftEvent. mUseName holds the item name set by
   /// Button_Gift.
   /// </summary>
   public Int32 mUseNum;
   public String mUseName;
}
