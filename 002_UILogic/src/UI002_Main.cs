/*
 * Drives the main in-game HUD. It lays out the function buttons listed in GData under one parent
 * per place kind, fills in the player's name, level, currencies, power and experience, and
 * switches between normal, dungeon and activity layouts through the static NowKind.
 * ChangeMainStage decides NowKind before ResetMainUi applies it, and ResetMainUIButton and
 * SetAchieveDate both branch on that value. Update runs a half-second tick that refreshes red dots
 * and timers. On that tick the lower and top panels slide away while the player moves and come
 * back when movement stops, unless the static hideByPlayer says the player closed them. OnShow
 * registers watchers, drains ShowMsgQueue and borrows the local map for the mini map; hiding
 * undoes the registrations and clears the queue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using DG.Tweening;

public partial class UI002_Main : BaseUGUI, IWatcher<ESceneStatus>, IUIStandBy
{
    #region Member

    /// <summary>
    /// Function buttons indexed by table Idx minus one. ResetMainUIButton reparents, sizes,
    /// positions and shows or hides each one, and GetFunctionBtn looks them up with the same
    /// 1-based index.
    /// </summary>
    public GameObject[] mMainBtnAy;
    /// <summary>
    /// Cached name labels, parallel to mMainBtnAy. ResetMainUIButton sizes the array to mMainBtnAy
    /// when it is empty and fills an entry the first time that button is shown.
    /// </summary>
    public Text[] mMainBtnNameAy;
    /// <summary>
    /// One parent per place kind, indexed by the kind's position in Enum.GetValues order.
    /// </summary>
    public Transform[] mMainBtnParentAy;
    /// <summary>
    /// Base local positions per place kind; the Down and Right layouts step away from these by
    /// mMainBtnOffset for each shown button.
    /// </summary>
    public Vector3[] mMainBtnBasePosAy;
    /// <summary>
    /// Spacing between neighbouring buttons. It is also the unit for the lower panel's shown
    /// position and the right background's width.
    /// </summary>
    public float mMainBtnOffset = 66.0f;
    /// <summary>
    /// Rows per column in the Right layout: with 4, the fifth shown button (showCount 4) starts a
    /// second column one offset to the left.
    /// </summary>
    public int mRightBtnShowCount = 4;
    /// <summary>
    /// Sizes applied by ResetMainUIButton: 65×65 for the Top, Down and Right kinds and 45×45 for
    /// TopRight.
    /// </summary>
    private readonly Vector2 GENERAL_BUTTON_SIZE = new Vector2(65.0f, 65.0f);
    private readonly Vector2 TOP_RIGHT_BUTTON_SIZE = new Vector2(45.0f, 45.0f);
    private readonly byte ICON_FONT_SIZE = 16;

    /// <summary>
    /// X of the lower panel when fully hidden; ResetMainUIButton derives the shown X from it by
    /// subtracting one offset per shown button.
    /// </summary>
    private static Vector2 POS_HIDE_G_DOWN = new Vector2(530.0f, 0.0f);
    /// <summary>
    /// Set by OnLoadComplete so that the next Set_G_Down_UI runs its first-time setup, then cleared
    /// there.
    /// </summary>
    private bool initUI = true;
    /// <summary>
    /// Anchored position the lower panel slides to when shown, recalculated on each
    /// ResetMainUIButton pass.
    /// </summary>
    private Vector2 POS_SHOW_G_DOWN = new Vector2(0.0f, 0.0f);
    /// <summary>
    /// Static request consumed by the next OnShow: when set, OnShow clears it and routes through
    /// ShowDownUI instead of its usual restore.
    /// </summary>
    public static bool isShowDownUI;

    /// <summary>
    /// 戰鬥表現順語
    /// </summary>
    public Queue<UnityAction> ShowMsgQueue = new Queue<UnityAction>(MAX_SHOW_MSG);
    /// <summary>
    /// Local positions for TopRight buttons, one slot per shown button in PlaceOrder order, so it
    /// needs as many entries as TopRight buttons can be shown.
    /// </summary>
    public Vector3[] mMinMapPosAy;

    // 新手教學

    public GameObject mNextTeach;
    /// <summary>
    /// Together with mNextTeach and mNextMsg, this image forms the next-unlock hint that SetEXP
    /// fills or hides from LvUpGuideSys.GetNextFunction.
    /// </summary>
    public Image mNextImage;
    public Text mNextMsg;

    /// <summary>
    /// Its sprite is assigned in OnLoadComplete.
    /// </summary>
    public Image mTopGoldMoneyImage;
    public GameObject[] mTopValueAy;

    //品阶选择 chapter select
    public GameObject Button_ChapterSelect;

    /// <summary>
    /// 任務面板
    /// </summary>
    public GameObject pnl_G_Down;

    /// <summary>
    /// 資訊面板
    /// </summary>
    public GameObject pnl_G_Right;

    /// <summary>
    /// 個人資訊,buf,vip
    /// </summary>
    public GameObject pnl_G_Top;

    /// <summary>
    /// Toggle for the right panel; the Dungeon and Active layouts hide it.
    /// </summary>
    public Button btn_Ctrl_G_right;
    /// <summary>
    /// Arrow of that toggle, turned 90° on Z while showRightUI is true and reset to zero otherwise.
    /// </summary>
    public Image image_Ctrl_G_right;
    /// <summary>
    /// Background of the right panel, resized by ResetMainUIButton to fit the number of button
    /// columns.
    /// </summary>
    public Image image_BG_right;

    public Text mNameText;// 玩家名
    public Text mLvText;// 等級
    public Text mFightText;  // 戰力
    public Text mMoneyText; // 金錢
    public Text mGoldMoneyText;  // 金元寶
    public Text mFakeMoneyText; // 假金錢
    public Text mPowerText;     // 體力
    /// <summary>
    /// RefreshMainUIShowInfo blanks this, and PowerSys.CheckPowerTime writes it again on each
    /// Update tick.
    /// </summary>
    public Text mPowerRegenerationText; // 體力恢復時間
    public Text mMagicBoxStatus; // 魔盒狀態
    /// <summary>
    /// Scene name combined with either the specific scene parameter or the branch, set in
    /// RefreshMainUIShowInfo.
    /// </summary>
    public Text mChangeBranchText;
    /// <summary>
    /// Handed by ref, together with LimitedProductSelf, to LimitedProductSys.ProcessShowState on
    /// each tick.
    /// </summary>
    public Text LimitedProductText;

    #region down ui

    /// <summary>
    /// Becomes true when the lower panel finishes its show slide in ResetMainUIButton; read through
    /// StandBy.
    /// </summary>
    private bool mStandBy;
    public Button btnCtrlG_Down;
    public Image imageCtrlG_Down;
    public Animator aniCtrlG_Down;

    #endregion

    #region top ui

    public Button btnTeamInformation;
    public Button btnDisCount;
    public Sprite spritePlayerIcon;
    public Image imagePlayerIcon;
    public Image imageEXP;
    public Image imageVIP;
    public Text lblVIP;
    public UI007_Buf BufUI;

    #endregion

    #region Right UI

    /// <summary>
    /// Red-dot markers. This class itself sets only mActiveDoorDot and mConsumerRankDot in
    /// ResetMainUIDot and mFormationDot in SetEXP, and it hands mHeroAssemblyDot and StoreDot to
    /// other systems.
    /// </summary>
    public GameObject mBagDot;
    public GameObject mDailyEventDot;
    public GameObject mDailySignDot;
    public GameObject mG_RightDot;
    public GameObject mCelebrationDot;
    public GameObject mCelebrationFirst7DayEventDot;
    public GameObject mCelebrationActiveEventDot;
    public GameObject mArchDot;

    public GameObject mFriendsDot;
    public GameObject FirstPurchase; //首購按鈕
    public GameObject FirstPurchaseDot;
    public GameObject mMailDot;
    public GameObject mSwornDot;
    public GameObject mWarriorDot;
    public GameObject mTrainDot;
    public GameObject StoreDot;
    public GameObject mFormationDot;
    public GameObject mSeekDot;
    public GameObject mActiveDoorDot;
    public GameObject mChapterLevelDot;
    public GameObject mFactionDot;
    public GameObject mBingoDot;
    public GameObject mPurchaseRewardDot;
    /// <summary>
    /// Handed by ref to LimitedProductSys.ProcessShowState on each tick, together with
    /// LimitedProductText.
    /// </summary>
    public GameObject LimitedProductSelf;
    public GameObject mInternalAffairsDot;
    public GameObject mHeroAssemblyDot;
    public GameObject mBossListDot;
    public GameObject mAreaBossListDot;
    public GameObject mConsumerRankDot;

    #endregion

    #endregion

    /// <summary>
    /// Timer and goal panel, turned on only for the dungeon and activity layouts through
    /// SetAchieveDate.
    /// </summary>
    public GameObject Panel_Dungeon;

    public GameObject Panel_DungeonMsg;

    /// <summary>
    /// Background resized by SetPanel_Achieve: 55 high when the goal list is collapsed and 158 when
    /// it is open.
    /// </summary>
    public RectTransform Rect_ImageShrinkBG;

    public GameObject Panel_Achieve;

    /// <summary>
    /// Countdown text written on each tick by UpdateTime and pulsed red by Flicker.
    /// </summary>
    public Text Text_EndTime;

    public Text Text_Shrink;

    public Text Text_Achieve0;

    public Text Text_Achieve1;

    public Text Text_Achieve2;

    public Image Image_Reward;

    public Text Text_Reward;

    /// <summary>
    /// True while a red pulse is running, so UpdateTime does not start a second one on top of it.
    /// </summary>
    private bool showFlicker = false;

    /// <summary>
    /// Armed by ResetMainUi for the dungeon and activity layouts, and cleared after the one-minute
    /// warning has been shown once.
    /// </summary>
    private bool showTimeUPMsg = false;

    /// <summary>
    /// Only the starting capacity of ShowMsgQueue; the queue can grow beyond it.
    /// </summary>
    private const byte MAX_SHOW_MSG = 5;

    private const string VIP_ICON_NAME = "bk163";

    /// <summary>
    /// Looked up from UGUIManager on every access. The as cast yields null when the component is
    /// missing or of another type, so callers test the result before use.
    /// </summary>
    public UI041_WordMap UI041 { get { return MonoSingleton<UGUIManager>.Inst.GetUIComponent(41) as UI041_WordMap; } }

    /// <summary>
    /// Same lookup pattern; OnShow reads IsInLoad from it.
    /// </summary>
    public UI004_Loading UI004 { get { return MonoSingleton<UGUIManager>.Inst.GetUIComponent(4) as UI004_Loading; } } // 讀取畫面

    public Image mMagicBoxAniBg;

    public Image mMiniMapBG;
    public Button btnExitDungeon;
    public Text Text_ExitDungeon;
    public Button btnPub;

    /// <summary>
    /// Set while the local map sits under the mini map, so that Update keeps it tracking the player
    /// during movement.
    /// </summary>
    private bool bMoveMiniMap;

    /// <summary>
    /// Static layout mode shared by all instances, set by ResetMainKind and read by the layout,
    /// timer, goal-colour and exit code.
    /// </summary>
    public static MainUIKind NowKind = MainUIKind.Normal;

    /// <summary>
    /// The kind must be decided first because ResetMainUi, and everything it calls, branches on
    /// NowKind.
    /// </summary>
    public void ChangeMainStage()
    {
        ResetMainKind();
        ResetMainUi();
        mNewHand = true;
    }

    private void ResetMainKind()
    {
        // An activity scene takes precedence over the dungeon flag, so a dungeon inside an
        // activity scene still gets the Active layout.
        if (MonoSingleton<SceneSys>.Inst.isActivityScene)
        {
            NowKind = MainUIKind.Active;
            return;
        }
        NowKind = (MonoSingleton<DungeonSys>.Inst.InDungeon ? MainUIKind.Dungeon : MainUIKind.Normal);
    }

    /// <summary>
    /// Applies the layout for NowKind. Dungeon and Active differ only in the auto-dungeon call:
    /// Dungeon initialises the system, while Active switches it off just as Normal does.
    /// </summary>
    private void ResetMainUi()
    {
        switch (NowKind)
        {
            case MainUIKind.Normal:
                // Normal leaves the top and right panels as they are and only shows the VIP image
                // and the right-panel toggle.
                SetImageVIP(true);
                btn_Ctrl_G_right.gameObject.SetActive(true);
                btnExitDungeon.gameObject.SetActive(false);
                ResetMainUIButton();
                SetAchieveDate(false);
                MonoSingleton<AutoDungeonSys>.Inst.AutoSysSwitchOn(false);
                break;
            case MainUIKind.Dungeon:
                Set_G_Top_UI(false);
                Set_G_Right_UI(false);
                btn_Ctrl_G_right.gameObject.SetActive(false);
                btnExitDungeon.gameObject.SetActive(true);
                Text_ExitDungeon.text = GText.Get(20699);
                ResetMainUIButton();
                SetAchieveDate(true);
                MonoSingleton<AutoDungeonSys>.Inst.AutoSysInit();
                // Re-arms the one-minute warning for the new dungeon or activity.
                showTimeUPMsg = true;
                break;
            case MainUIKind.Active:
                Set_G_Top_UI(false);
                Set_G_Right_UI(false);
                btn_Ctrl_G_right.gameObject.SetActive(false);
                btnExitDungeon.gameObject.SetActive(true);
                Text_ExitDungeon.text = GText.Get(20699);
                ResetMainUIButton();
                SetAchieveDate(true);
                MonoSingleton<AutoDungeonSys>.Inst.AutoSysSwitchOn(false);
                showTimeUPMsg = true;
                break;
        }
        // Lets UpdateTime start a fresh red pulse in the new layout.
        showFlicker = false;
    }

    #region 訊息顯示

    /// <summary>
    /// Runs the queued actions in arrival order until the queue is empty; an action queued by
    /// another action during the drain also runs in this call.
    /// </summary>
    private void ShowMsg()
    {
        while (ShowMsgQueue.Count > 0)
        {
            UnityAction action = ShowMsgQueue.Dequeue();
            action();
        }
    }

    #endregion

    /// <summary>
    /// The show argument drives the panel, but the arrow follows the showRightUI field. Callers
    /// therefore set that field first, as OnClickRightPnl, TeachMoveRightUI and SetMovingUI do.
    /// </summary>
    public void ShowRightPnl(bool show)
    {
        pnl_G_Right.gameObject.SetActive(show);
        if (showRightUI)
        {
            image_Ctrl_G_right.rectTransform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, 90.0f));
        }
        else
        {
            image_Ctrl_G_right.rectTransform.localRotation = Quaternion.Euler(Vector3.zero);
        }
    }

    //設定主控按鍵顯示
    public void ResetMainUIButton()
    {
        // Sized to match mMainBtnAy so that labels can be cached by the same index.
        if (mMainBtnNameAy == null || mMainBtnNameAy.Length == 0)
        {
            mMainBtnNameAy = new Text[mMainBtnAy.Length];
        }

        // Enum.GetValues returns the kinds sorted by value; the loop index i serves as the index
        // into mMainBtnParentAy and mMainBtnBasePosAy and as the case value of the follow-up
        // switch.
        Array allPlaceKind = Enum.GetValues(typeof(EMainBtnPlaceKind));

        var mainUIInfoAy = new List<sMainBtnType>();
        var pos = Vector3.zero;
        var show = false;
        var idx = 0;
        var showCount = 0;

        for (var i = 0; i < allPlaceKind.Length; i++)
        {
            // Unboxing to byte needs the enum's underlying type to be byte. GetMainBtnList returns
            // the table rows for that place kind.
            mainUIInfoAy = Singleton<GData>.Inst.GetMainBtnList((byte)allPlaceKind.GetValue(i));
            // Sorted by PlaceOrder so that showCount grows in display order.
            mainUIInfoAy = mainUIInfoAy.OrderBy(X => X.PlaceOrder).ToList();
            // Counts only shown buttons, so hidden buttons leave no gap in the layout.
            showCount = 0;

            for (var j = 0; j < mainUIInfoAy.Count; j++)
            {
                // Table Idx is 1-based, and rows whose index falls outside mMainBtnAy are skipped.
                idx = mainUIInfoAy[j].Idx - 1;
                if (!GUtil.CheckIndex(mMainBtnAy, idx))
                {
                    continue;
                }

                // Visibility depends on both the row and the current NowKind.
                show = GFunction.CheckMainUIShow(mainUIInfoAy[j], NowKind);
                if (mMainBtnAy[idx] == null)
                {
                    continue;//如果主畫面的按鈕陣列裡的是空的就不執行,不然會出現NULL
                }
                mMainBtnAy[idx].SetActive(show);
                // Each pass places the button under the parent for this place kind, whatever its
                // previous parent was.
                mMainBtnAy[idx].transform.SetParent(mMainBtnParentAy[i]);

                switch ((EMainBtnPlaceKind)(byte)i)
                {
                    case EMainBtnPlaceKind.Top:
                        // Top buttons are ordered by sibling index rather than by a computed
                        // position.
                        mMainBtnAy[idx].transform.SetSiblingIndex(mainUIInfoAy[j].PlaceOrder);
                        mMainBtnAy[idx].GetComponent<RectTransform>().sizeDelta = GENERAL_BUTTON_SIZE;
                        break;
                    case EMainBtnPlaceKind.Down:
                        pos = mMainBtnBasePosAy[i];
                        // Down lays buttons in a row: the third shown button (showCount 2) sits 2
                        // × 66 = 132 to the right of the base position.
                        pos.x += showCount * mMainBtnOffset;
                        mMainBtnAy[idx].GetComponent<RectTransform>().sizeDelta = GENERAL_BUTTON_SIZE;
                        break;
                    case EMainBtnPlaceKind.TopRight:
                        // Each shown TopRight button takes the next slot from mMinMapPosAy.
                        pos = mMinMapPosAy[showCount];
                        mMainBtnAy[idx].GetComponent<RectTransform>().sizeDelta = TOP_RIGHT_BUTTON_SIZE;
                        break;
                    case EMainBtnPlaceKind.Right:
                        pos = mMainBtnBasePosAy[i];
                        // Right fills each column top to bottom and then moves left. With 4 rows
                        // and an offset of 66, showCount 5 gives y −66 and x −66, which is the
                        // second row of the second column.
                        pos.y -= (showCount % mRightBtnShowCount) * mMainBtnOffset;
                        pos.x -= (showCount / mRightBtnShowCount) * mMainBtnOffset;
                        mMainBtnAy[idx].GetComponent<RectTransform>().sizeDelta = GENERAL_BUTTON_SIZE;
                        break;
                }
                // The kind at index 0 keeps its own local position; every other kind receives pos.
                if (i != 0)
                {
                    mMainBtnAy[idx].transform.localPosition = pos;
                }

                if (show)
                {
                    // The label is found once by its child name and then cached, so later passes
                    // neither search again nor rewrite its text and font size.
                    if (mMainBtnNameAy[idx] == null)
                    {
                        var btnNameObj = GameObjectUtil.FindChildGameObjectByName(mMainBtnAy[idx], "L01");
                        if (btnNameObj)
                        {
                            mMainBtnNameAy[idx] = btnNameObj.GetComponent<Text>();
                            mMainBtnNameAy[idx].text = GText.Get(mainUIInfoAy[j].Name);
                            mMainBtnNameAy[idx].fontSize = ICON_FONT_SIZE;
                        }
                    }
                    // Incremented for every shown button, even when no label was found.
                    ++showCount;
                }
            }

            // Per-kind follow-up that uses the final showCount of the kind just laid out.
            switch (i)
            {
                case 3:
                    // The shown X leaves room for one offset per button and is clamped at 0. For
                    // example, 5 buttons give 530 − 330 = 200, and 9 buttons give 530 − 594, which
                    // becomes 0.
                    POS_SHOW_G_DOWN = new Vector2(Math.Max(POS_HIDE_G_DOWN.x - showCount * mMainBtnOffset, 0), 0);
                    if (nowDownUIStatus == ENowDownUI.Show)
                    {
                        RectTransform RT = pnl_G_Down.GetComponent<RectTransform>();
                        // If the panel is already open, it slides to the new position, and StandBy
                        // turns true only when the slide ends.
                        RT.DOAnchorPos(POS_SHOW_G_DOWN, MOVE_TIME, false).SetEase(Ease.OutSine).OnComplete(() =>
                        {
                            mStandBy = true;
                        });
                    }
                    break;
                case 2:
                    // Turns the button count into a column count: 6 buttons with 4 rows give 6 / 4
                    // + 1 = 2, so the background is 90 + 2 × 66 = 222 wide.
                    showCount = showCount / mRightBtnShowCount + 1;
                    image_BG_right.rectTransform.anchoredPosition = new Vector2(168, -2);
                    image_BG_right.rectTransform.sizeDelta = new Vector2(90 + (showCount * 66), 280);
                    break;
            }
        }

        // Refreshes the top texts once the layout pass is done.
        RefreshMainUIShowInfo();

        Singleton<PurchaseSys>.Inst.InitData();
        Singleton<CelebrationEventSys>.Inst.CheckMainBtnShow();

        // 在隊伍中數值初始化後，才進行(在此之前，會有可能因為是空，導致出現Null錯誤訊息)
        if (mMainBtnNameAy[15] != null)
        {
            Singleton<TeamMemberSys>.Inst.CheckTeamMemberNum();
        }
        if (mMainBtnNameAy[8] != null)
        {
            mMainBtnNameAy[8].text = Singleton<PurchaseSys>.Inst.ActPurchaseTitle;//活動儲值的場景有改變時要改變
        }
        // With THVersion set, the limited-product button is hidden after the layout pass, which
        // overrides the visibility just computed for it.
        if (Singleton<LimitedProductSys>.Inst.THVersion &&
            GUtil.CheckIndex(mMainBtnAy, (int)Singleton<LimitedProductSys>.Inst.MAIN_BUTTON_IDX))
        {
            mMainBtnAy[(int)Singleton<LimitedProductSys>.Inst.MAIN_BUTTON_IDX].SetActive(false);
        }
    }

    public void ResetMainUIDot()
    {
        // Polled on each half-second tick from Update.
        mActiveDoorDot.SetActive(Singleton<ActiveDoorSys>.Inst.GetRedDot());
        mConsumerRankDot.SetActive(Singleton<ConsumerRankSys>.Inst.GetRedDot());
    }

    #region 共用參數

    /// <summary>
    /// With resetall, the player's unit temps are recounted first. The old fight text is compared
    /// before it is overwritten, so the achievement check for total battle power fires only when
    /// the shown value changes.
    /// </summary>
    public void RefreshMainUIShowInfo(bool resetall = true)
    {
        if (resetall)
        {
            Singleton<GPlayerData>.Inst.CountAllManTemp();
            Singleton<GPlayerData>.Inst.CountFormationManTemp();
            if (mFightText.text != Singleton<GPlayerData>.Inst.GetTotalBattlePoint().ToString())
            {
                Singleton<ArchSys>.Inst.ConditionCheck(ArchSys.EArchType.FightTotal, Singleton<GPlayerData>.Inst.GetTotalBattlePoint());
            }
        }

        mNameText.text = Singleton<GPlayerData>.Inst.Name;
        mLvText.text = Singleton<GPlayerData>.Inst.Lv.ToString();
        mFightText.text = Singleton<GPlayerData>.Inst.GetTotalBattlePoint().ToString();
        // Large amounts go through GetShortenerNumber to get a compact form.
        mMoneyText.text = GFunction.GetShortenerNumber(Singleton<GPlayerData>.Inst.Money);
        mGoldMoneyText.text = GFunction.GetShortenerNumber(Singleton<GPlayerData>.Inst.GoldMoney);
        mFakeMoneyText.text = GFunction.GetShortenerNumber(Singleton<GPlayerData>.Inst.FakeMoney);

        // The localized pattern receives current power as {0} and maximum power as {1}.
        mPowerText.text = string.Format(GText.Get(20146), Singleton<PowerSys>.Inst.NowPower, Singleton<PowerSys>.Inst.MaxPower);
        // Blanked here; PowerSys.CheckPowerTime writes the regeneration time on the Update tick.
        mPowerRegenerationText.text = string.Empty;
        lblVIP.text = Singleton<GPlayerData>.Inst.VipLv.ToString();
        // The status text and the animated background both follow MagicBoxSys.IsOpen.
        mMagicBoxStatus.text = Singleton<MagicBoxSys>.Inst.IsOpen ? GText.Get(21371) : GText.Get(21073);
        mMagicBoxAniBg.gameObject.SetActive(Singleton<MagicBoxSys>.Inst.IsOpen);


        #region 頻道與場景名稱顯示

        // A non-empty specific scene parameter replaces the branch in the label.
        mChangeBranchText.text = MonoSingleton<SceneSys>.Inst.SpecificSceneParam != string.Empty ?
            GFunction.GetSceneNameAndSpecificParam(MonoSingleton<SceneSys>.Inst.SceneID, MonoSingleton<SceneSys>.Inst.SpecificSceneParam) :
            GFunction.GetSceneNameAndBranch(MonoSingleton<SceneSys>.Inst.SceneID, MonoSingleton<SceneSys>.Inst.Branch);

        mChangeBranchText.color = GFunction.GetSceneBranchColor(MonoSingleton<SceneSys>.Inst.SceneID);

        #endregion

        // SetOtherUI runs last, so an activity scene can adjust the main UI after the common
        // fields are filled.
        SetEXP();
        SetOtherUI();
    }

    public void SetPlayerIcon()
    {
        // The icon comes from the warrior in slot 0.
        var warriorId = Singleton<GPlayerData>.Inst.GetWarrior(0).ID;
        spritePlayerIcon = GFunction.GetWarriorIcon(warriorId);
        imagePlayerIcon.overrideSprite = spritePlayerIcon;
    }

    public void SetEXP()
    {
        var lv2nExp4 = Singleton<GPlayerData>.Inst.Level;
        var amount = 0.0f;
        var exp = lv2nExp4.Exp;

        // The threshold comes from the prestige table, keyed by the current level.
        var maxExp = Singleton<GData>.Inst.GetPrestigeExpData(lv2nExp4.Lv).Prestige;

        // Fill is current exp divided by the threshold: 250 of 1000 gives 0.25.
        amount = exp / (float)maxExp;

        imageEXP.fillAmount = amount;

        var func = Singleton<LvUpGuideSys>.Inst.GetNextFunction();
        if (func.Idx == 0) // 空為代表沒有了,通常是有戰將引導後才會有的
        {
            mNextTeach.SetActive(false);
            // 為了要秀引導從背包開出來時只會跳一次紅點,如果首版本就搞定引導功能的話,則沒有此問題
            mFormationDot.SetActive(Singleton<WarriorSys>.Inst.GetFormationDot());
        }
        else
        {
            mNextTeach.SetActive(true);
            // The sprite name is "bk" followed by PicNo padded to three digits, so PicNo 7 gives
            // bk007.
            mNextImage.overrideSprite = MonoSingleton<UGUIManager>.Inst.GetSprite(string.Format("bk{0:000}", func.PicNo));
            // The localized pattern receives the unlock level as {0} and the function's localized
            // name as {1}.
            mNextMsg.text = string.Format(GText.Get(21485), func.OpenLv, GText.Get(func.Name));
        }
    }

    public void SetOtherUI()
    {
        // Only activity scenes get the extra ActiveSys refresh.
        if (MonoSingleton<SceneSys>.Inst.isActivityScene)
        {
            Singleton<ActiveSys>.Inst.ResetActiveMainUI();
        }
    }

    public void SetImageVIP(bool show)
    {
        // The sprite is assigned even when the image is being hidden.
        imageVIP.overrideSprite = MonoSingleton<UGUIManager>.Inst.GetSprite(VIP_ICON_NAME);
        imageVIP.gameObject.SetActive(show);
    }

    /// <summary>
    /// Only the VIP image depends on show; the buff icons, player icon and exp bar are refreshed
    /// either way.
    /// </summary>
    public void Set_G_Top_UI(bool show)
    {
        CreateBufIcon();
        SetPlayerIcon();
        SetEXP();
        SetImageVIP(show);
    }

    public void OnTeamInformationClickEvent()
    {
        // With a team, the team page opens; without one, a team search request is built in TPacket
        // and sent.
        if (Singleton<TeamMemberSys>.Inst.HaveTeam)
            MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.UI035);
        else
        {
            TPacket.PushByte((sbyte)TeamMemberSys.TeamMemberKind.Search);
            GSocket.SendMsg(7, 6, true, null);
        }
    }

    public void Set_G_Right_UI(bool show)
    {
        // Stores the state and resets the arrow to zero rotation whatever show is.
        showRightUI = show;
        image_Ctrl_G_right.rectTransform.localRotation = Quaternion.Euler(Vector3.zero);
        pnl_G_Right.gameObject.SetActive(show);
    }

    public void OnFactionClickEvent()
    {
        Singleton<FactionSys>.Inst.ObtainFactionData(true);
    }

    /// <summary>
    /// Opens the buff page whatever show is.
    /// </summary>
    public void Set_BufInfo_UI(bool show)
    {
        MonoSingleton<UGUIManager>.Inst.OpenUI(EUINum.UI007);
    }

    #endregion

    #region bottom UI Button 事件

    /// <summary>
    /// Duration in seconds of the lower panel's slide.
    /// </summary>
    private const float MOVE_TIME = 0.3f;

    #region G_right

    /// <summary>
    /// Open state of the right panel; ShowRightPnl reads it to turn the arrow.
    /// </summary>
    private bool showRightUI = false;

    #endregion
    #region G_down
    /// <summary>
    /// Movement state seen on the previous tick. Update and SetMovingUI compare against it so that
    /// they act only when the state changes.
    /// </summary>
    private bool curMoving = false;
    /// <summary>
    /// Lower panel state; many Open* handlers ignore clicks while it is Hide.
    /// </summary>
    public ENowDownUI nowDownUIStatus;
    public enum ENowDownUI : byte
    {
        Show = 0,
        Hide = 1,
    }
    #endregion

    /// <summary>
    /// 是否正在角色移動與戰鬥中
    /// </summary>
    /// <param name="isMoving"></param>
    public void SetMovingUI(bool isMoving)
    {
        // Acts only when the moving state changes, and Update calls it only while the player
        // moves. A visible right panel closes, and an open lower panel is hidden together with the
        // top panel. Update restores them once movement stops.
        if (isMoving != curMoving)
        {
            if (pnl_G_Right.gameObject.activeInHierarchy)
            {
                showRightUI = !isMoving;
                ShowRightPnl(showRightUI);
            }

            // Only an open lower panel is hidden, and the top panel follows the same status.
            if (nowDownUIStatus == ENowDownUI.Show)
            {
                nowDownUIStatus = ENowDownUI.Hide;
                MoveDownUI(nowDownUIStatus);
                ShowTopUI(nowDownUIStatus);
            }
        }
    }

    public void OnClickRightPnl()
    {
        // Plain toggle of the right panel.
        showRightUI = !showRightUI;
        ShowRightPnl(showRightUI);
    }

    /// <summary>
    /// Tutorial hook that only opens the right panel and leaves it alone when it is already open.
    /// </summary>
    public void TeachMoveRightUI()
    {
        if (showRightUI)
        {
            return;
        }
    
        showRightUI = true;
        ShowRightPnl(showRightUI);
    }

    /// <summary>
    /// Toggles the lower panel. Outside the tutorial the choice is recorded in hideByPlayer, so the
    /// automatic restore after movement and ShowDownUI keep a panel the player closed.
    /// </summary>
    public void OnClickDownPnl()
    {
        if (nowDownUIStatus == ENowDownUI.Hide)
        {
            nowDownUIStatus = ENowDownUI.Show;
            if (!NewHandBattle.isNewHand)
            {
                hideByPlayer = false;
            }
                
        }
        else if(nowDownUIStatus == ENowDownUI.Show)
        {
            nowDownUIStatus = ENowDownUI.Hide;
            if (!NewHandBattle.isNewHand)
            {
                hideByPlayer = true;
            }
        }
        else
        {
            nowDownUIStatus = ENowDownUI.Show;
            if (!NewHandBattle.isNewHand)
            {
                hideByPlayer = false;
            }
        }
        MoveDownUI(nowDownUIStatus);
    }

    /// <summary>
    /// Tutorial hook that only opens the lower panel.
    /// </summary>
    public void TeachMoveDownUI()
    {
        if (nowDownUIStatus == ENowDownUI.Hide)
        {
            nowDownUIStatus = ENowDownUI.Show;
            MoveDownUI(nowDownUIStatus);
        }
    }


	/// <summary>
	/// The first call after a load turns the arrow 180° on Y and marks the panel shown; later calls
	/// only clear the right-panel flag.
	/// </summary>
	public void Set_G_Down_UI()
	{
        if (initUI)
        {
            imageCtrlG_Down.rectTransform.localRotation = Quaternion.Euler(new Vector3(0.0f, 180.0f, 0.0f));
            initUI = false;
            nowDownUIStatus = ENowDownUI.Show;
		}
        else
		{
			showRightUI = false;
		}
	}

    public void ShowDownUI()
    {
        // During the tutorial the panel is left to the tutorial flow.
        if (NewHandBattle.isNewHand)
        {
            return;
        }

        if (nowDownUIStatus == ENowDownUI.Hide)
        {
            // A panel the player closed stays closed, but MoveDownUI still runs with the current
            // status.
            if (!hideByPlayer)
            {
                nowDownUIStatus = ENowDownUI.Show;
            }
            MoveDownUI(nowDownUIStatus);
        }
    }

    /// <summary>
    /// Top panel visibility follows the status given for the lower panel.
    /// </summary>
    public void ShowTopUI(ENowDownUI ShowStatus)
    {
        if (ShowStatus == ENowDownUI.Show)
            pnl_G_Top.gameObject.SetActive(true);
        else
            pnl_G_Top.gameObject.SetActive(false);
    }

    #region g_down 1~5
    /// <summary>
    /// Ignored while the lower panel is hidden, as are the other lower-panel handlers that check
    /// nowDownUIStatus.
    /// </summary>
    public void OpenBagUI()
    {
        if (nowDownUIStatus == ENowDownUI.Hide)
            return;
        Singleton<BagSys>.Inst.OpenBagUI(BagSys.eBagKind.Bag);
    }

    /// <summary>
    /// Event-style wrapper with the same guard.
    /// </summary>
    private void OpenBagEvent(GameObject Obj, int Num)
    {
        OpenBagUI();
    }

    public void OpenWarriorUI()
    {
        if (nowDownUIStatus == ENowDownUI.Hide)
            return;
        // Resets the warrior list to its first entry before the page opens.
        Singleton<WarriorSys>.Inst.NowRoleListIdx = 0;
        MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.UI016, 1, 0);
    }

    public void OpenPlayerInfoUI()
    {
        MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.UI014);
    }

    public void OpenVIPUI()
    {
        MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.UI083);
    }

    private void OpenWarriorEvent(GameObject Obj, int Num)
    {
        OpenWarriorUI();
    }

    public void OpenFormationUI()
    {
        if (nowDownUIStatus == ENowDownUI.Hide)
            return;
        MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.UI013, 1, 0);
    }

    /// <summary>
    /// The denial message names a stage looked up from GData by its id.
    /// </summary>
    public void OpenChapterSelect()
    {
        //品阶选择
        if (nowDownUIStatus == ENowDownUI.Hide)
            return;

        if (GFunction.CheckOpenChapter())
        {
            MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.UI042);
        }
        else
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Remind, string.Format(GText.Get(20543), GText.Get(Singleton<GData>.Inst.GetsChapterStage(101011).StageName)));
        }
    }

    public void OpenArchUI()
    {
        MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.UI036, 0);
    }
    

    public void OpenDailyEventUI()
    {
        MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.UI109);
    }

    public void OpenDailySignIn()
    {
        // The month's sign-in state (activity, counts, make-up price) is asked for as the page opens.
        Singleton<DailySignInSys>.Inst.LoadSignInData();
        MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.UI087);
    }

    public void OpenOnlinePrize()
    {
        MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.UI112);
    }
    public void OpenDiary()
    {
        MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.UI044);
    }

    #region other btn ui

    public void OpenCardUI()
    {
        MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.UI127);
    }

    /// <summary>
    /// Needs either a middle or a big map; the local map opens in the callback passed to
    /// Send003_021.
    /// </summary>
    public void OpenWorldMap()
    {
        //limitid 的相關條件訊息已經在旗標顯示完成，這裡多餘，不需要再做判斷同條件的判斷訊息出來，要做停放場景判斷而已
        if (!MonoSingleton<SceneSys>.Inst.isHaveMiddleMap && !MonoSingleton<SceneSys>.Inst.isHaveBigMap)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Remind, GText.Get(21727));
            return;
        }
        Singleton<PubSys>.Inst.Send003_021(()=> { Singleton<WorldMapSys>.Inst.OnOpenUI(EMapAssist.EM_Local); });
       
    }

    /// <summary>
    /// Only a big map qualifies here, and the callback opens the world view.
    /// </summary>
    public void OpenPubMap()
    {
        if (!MonoSingleton<SceneSys>.Inst.isHaveBigMap)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Remind, GText.Get(21727));
            return;
        }

        Singleton<PubSys>.Inst.Send003_021(()=> { Singleton<WorldMapSys>.Inst.OnOpenUI(EMapAssist.EM_World); });
    }

    public void OpenSeekWrriorUI()
    {
        if (nowDownUIStatus == ENowDownUI.Hide)
            return;
        MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.UI073);
    }

    /// <summary>
    /// Unlike OpenSeekWrriorUI, this path does not check the lower panel state.
    /// </summary>
    private void OpenSeekWrriorEvent(GameObject Obj, int Num)
    {
        MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.UI073);
    }

    /// <summary>
    /// The door kind is set before NextPage opens the page.
    /// </summary>
    public void OpenActiveDoor()
    {
        //福利
        Singleton<ActiveDoorSys>.Inst.ActiveDoorKind = EActiveDoorKind.Welfare;
        MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.UI114);
    }

    public void OpenPurchase()
    {
        if (nowDownUIStatus == ENowDownUI.Hide)
            return;
        Singleton<PurchaseSys>.Inst.OpenPurchase(PurchaseSys.eOpenKind.NextPage);
    }

    public void OpenFirstPurchase()
    {
        if (nowDownUIStatus == ENowDownUI.Hide)
            return;
        Singleton<PurchaseSys>.Inst.OpenFirstPurchase(PurchaseSys.eOpenKind.NextPage);
    }

    public void OpenGoldIngotStore()
    {
        Singleton<StoreSys>.Inst.OpenStoreUI(StoreSys.eStoreUI.GoldIngot, StoreSys.eGoldIngotNum.Product);
    }

    public void OpenComplexStore()
    {
        Singleton<StoreSys>.Inst.OpenStoreUI(StoreSys.eStoreUI.ComplexStore, StoreSys.eRichPavilionNum.Product);
    }

    public void OpenAddMoney()
    {
        Singleton<MidasTouchSys>.Inst.OpenUI();
    }

    /// <summary>
    /// Stops when CheckFunctionLock returns true for the auction function.
    /// </summary>
    public void OpenAuction()
    {
        if (GFunction.CheckFunctionLock(EFunctionNum.Auction))
            return;
        Singleton<AuctionSys>.Inst.OpenUI(AuctionSys.eAuction.Fair);
    }

    public void OpenBuyPower()
    {
        Singleton<PowerSys>.Inst.AddPowerFunction();
    }

    public void OpenSysSetting()
    {
        MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.UI053);
    }

    #endregion

    #region g_right 1~4
    public void OpenMail()
    {
        MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.UI104);
    }

    public void OpenFriends()
    {
        MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.UI105);
    }

    public void OpenSworn()
    {
        MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.UI113, 0);
    }

    public void OpenLimitedProduct()
    {
        Singleton<LimitedProductSys>.Inst.OpenUI(LimitedProductSys.eLimitedKind.LimitedProdcut);
    }

    public void OpenInternalAffairs()
    {
        MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.UI140);
    }

    public void OpenPetInfo()
    {
        MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.UI021, 0, 0, 2);
    }

    #endregion
    #endregion

    //副本的離開按鈕
    public void ExitBtn()
    {
        // Activities leave through ActiveSys; every other kind asks DungeonSys to exit, though the
        // Normal layout hides this button.
        if (NowKind == MainUIKind.Active)
        {
            Singleton<ActiveSys>.Inst.ClickActiveExit();
        }
        else
        {
            MonoSingleton<DungeonSys>.Inst.QueryExitDungeon();
        }
    }

    //暫時開啟關閉用
    public void OpenNotYet()
    {
        Singleton<GMessage>.Inst.ShowMessage(EMessageType.Remind, GText.Get(20541));
    }

    /// <summary>
    /// 福利活動
    /// </summary>
    public void OpenCelebration()
    {
        //暫時讓點>開啟同頁
        Singleton<CelebrationActiveSys>.Inst.OpenUI(CelID.None);
    }

    public void OpenCelebrationFirst7DayEvents()
    {
        Singleton<CelebrationEventSys>.Inst.OpenUIReday(22);
    }

    public void OpenCelebrationActiveEvents()
    {
        Singleton<CelebrationEventSys>.Inst.OpenUIReday(65);
    }

    public void OpenCompound()
    {
        //熔煉合成系統
        Singleton<CompoundItemSys>.Inst.OpenUI(CompoundItemSys.eUIKind.Compound);
    }

    public void OpenHeroAssembly()
    {
        Singleton<HeroAssemblySys>.Inst.OpenGeroAssemblyUI();
    }

    /// <summary>
    /// Toggles the goal list and resizes its background to match.
    /// </summary>
    public void OpenPanel_Achieve()
    {
        Panel_Achieve.gameObject.SetActive(!Panel_Achieve.gameObject.activeSelf);

        SetPanel_Achieve();
    }


    private void SetPanel_Achieve()
    {
        // 設置AchieveBG
        if (NowKind == MainUIKind.Dungeon)
        {
            // The Dungeon layout uses a background 164 wide and other kinds 210; the height is 158
            // when open and 55 when collapsed.
            Rect_ImageShrinkBG.sizeDelta = Panel_Achieve.activeSelf ? new Vector2(164, 158) : new Vector2(164, 55);
        }
        else
        {
            Rect_ImageShrinkBG.sizeDelta = Panel_Achieve.activeSelf ? new Vector2(210, 158) : new Vector2(210, 55);
        }
    }

    public void OpenMagicBox()
    {
        MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.MagicBox);
    }
    public void OpenHuDouBox()
    {

    }

    public void OpenTrainPage()
    {
        MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.UI021, 1, 0);
    }

    public void OpenMelting()
    {
        Singleton<MeltingSys>.Inst.OpenUI(MeltingSys.eKindOfForge.Warrior);
    }

    public void OpenLeaderBoard()
    {
        Singleton<LeaderboardSys>.Inst.OpenLeaderBoardUI(LeaderboardSys.EBoardKind.All);
    }

    public void OpenBingoUI()
    {
        MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.UI094);
    }

    public void ChangeBranch()
    {
        MonoSingleton<SceneSys>.Inst.SendGetBranchInfo();
    }

    public void OpenGuideUI()
    {
        //說明界面入口
        MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.UI134);
    }
    /// <summary>
    /// 消費排行榜入口位置
    /// </summary>
    public void OpenConsumerRank()
    {
        if (Singleton<ConsumerRankSys>.Inst.IsActOpen())
        {
            //向server請求開啟
            GSocket.SendMsg(15, 41, true, null);
        }
        else
        {
            D.log("活動未開啟");
        }
    }

    /// <summary>
    /// 功能導覽
    /// </summary>
    public void OpenNewHandBook()
    {
        MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.UI057);
    }

    /// <summary>
    /// 任務界面
    /// </summary>
    public void OpenMissionUI()
    {
        MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.UI044);
    }

    /// <summary>
    /// 世界王列表
    /// </summary>
    public void OpenWorldBossList()
    {
        MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.WorldBossList);
    }

    /// <summary>
    /// 區域王列表
    /// </summary>
    public void OpenAreaBossList()
    {
        MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.AreaBossList);
    }
    #endregion

    #region 主要UI流程
    #region 顯示副本相關資訊

    /// <summary>
    /// Reused by UpdateTime for the remaining time of the dungeon or activity.
    /// </summary>
    private TimeSpan mTimeSpan = new TimeSpan();

    /// <summary>
    /// Called from Update on each half-second tick. It shows the remaining time as mm:ss from the
    /// Minutes and Seconds components, so 90 seconds gives 01:30.
    /// </summary>
    public void UpdateTime()
    {
        if (NowKind == MainUIKind.Dungeon)
        {
            if (!MonoSingleton<DungeonSys>.Inst.DungeonTimeUP)
            {
                mTimeSpan = MonoSingleton<DungeonSys>.Inst.ExcessTime;
                Text_EndTime.text = string.Format("{0:00}:{1:00}", mTimeSpan.Minutes, mTimeSpan.Seconds);

                // Under a minute, a new pulse starts whenever the previous one has cleared
                // showFlicker, so the text keeps pulsing.
                if (mTimeSpan.TotalSeconds < 60 &&
                    !showFlicker)
                {
                    Flicker();
                }

                // The warning appears once per layout reset because showTimeUPMsg is cleared here.
                if (mTimeSpan.TotalSeconds < 60 && showTimeUPMsg)
                {
                    Singleton<GMessage>.Inst.ShowMessage(EMessageType.Remind, GText.Get(210554));
                    showTimeUPMsg = false;
                }
            }
        }
        else if (NowKind == MainUIKind.Active)
        {
            // Nothing is updated while ActiveSys reports that the activity time should not be
            // updated.
            if (!Singleton<ActiveSys>.Inst.IsUpdateActiveTime())
            {
                return;
            }

            mTimeSpan = Singleton<ActiveSys>.Inst.GetActiveExcessTime();
            Text_EndTime.text = string.Format("{0:00}:{1:00}", mTimeSpan.Minutes, mTimeSpan.Seconds);

            // The activity also needs more than one second left, so neither the pulse nor the
            // warning starts in the last second.
            if (mTimeSpan.TotalSeconds > 1 &&
                mTimeSpan.TotalSeconds < 60 &&
                !showFlicker)
            {
                Flicker();
            }

            if (mTimeSpan.TotalSeconds > 1 &&
                mTimeSpan.TotalSeconds < 60 && 
                showTimeUPMsg)
            {
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Remind, GText.Get(210554));
                showTimeUPMsg = false;
            }
        }
    }

    /// <summary>
    /// Fades to light red over 1 s. The completion callback starts the 1 s fade back and clears
    /// showFlicker at once, so the next tick under a minute can start another pulse.
    /// </summary>
    public void Flicker()
    {
        showFlicker = true;
        Text_EndTime.DOBlendableColor(GColor.LightRed, 1.0f).OnComplete(()=> 
        {
            Text_EndTime.DOBlendableColor(GColor.Game_Color_1, 1.0f);
            showFlicker = false;
        });
    }

    public void SetAchieveDate(bool isshow)
    {
        // The panel is set first; the Active branch may hide it again below.
        Panel_Dungeon.SetActive(isshow);

        if (!isshow)
        {
            return;
        }

        if (NowKind == MainUIKind.Active)
        {
            if (!Singleton<ActiveSys>.Inst.IsShowActiveType())
            {
                Panel_Dungeon.SetActive(false);
                return;
            }

            // 工會戰與攻城戰需要顯示傷害等資訊
            if (MonoSingleton<SceneSys>.Inst.SceneID == 1999) // 工會戰
            {
                // 設置CompletedAchieveList
                SetPanel_Achieve();
                Panel_DungeonMsg.gameObject.SetActive(true);

                // 設定位置偏移
                TransformUtil.SetLocalPositionX(Panel_Achieve.transform, 34);

                // 設置打開或收起按鈕的文字
                Text_Shrink.text = GText.Get(210494);

                // 設置達成目標列表狀態
                Text_Achieve0.text = Singleton<ActiveSys>.Inst.GetGuildWarRank(1);
                Text_Achieve1.text = Singleton<ActiveSys>.Inst.GetGuildWarRank(2);
                Text_Achieve2.text = Singleton<ActiveSys>.Inst.GetGuildWarRank(3);
                ChangeAchieveColor();
            }
            else if (MonoSingleton<SceneSys>.Inst.LimitID == 23) //攻城掠地
            {
                // 設置CompletedAchieveList
                SetPanel_Achieve();
                Panel_DungeonMsg.gameObject.SetActive(true);

                // 設定位置偏移
                TransformUtil.SetLocalPositionX(Panel_Achieve.transform, 34);

                // 設置打開或收起按鈕的文字
                Text_Shrink.text = GText.Get(100521);

                // 設置打勾列表狀態
                Text_Achieve0.text = Singleton<AttackCitySys>.Inst.BossInfo;
                Text_Achieve1.text = Singleton<AttackCitySys>.Inst.GetCampInfo;
                // This mode fills two lines, and the third is blanked so that no earlier text
                // remains.
                Text_Achieve2.text = string.Empty;
                ChangeAchieveColor();
            }
            else
            {
                // Other activities show the timer but no goal list.
                Panel_DungeonMsg.gameObject.SetActive(false);
            }
        }
        else
        {
            // 設置CompletedAchieveList
            SetPanel_Achieve();
            Panel_DungeonMsg.gameObject.SetActive(true);

            // 設定位置偏移
            TransformUtil.SetLocalPositionX(Panel_Achieve.transform, 84);

            // 設置打開或收起按鈕的文字
            Text_Shrink.text = GText.Get(20635);

            // 設置打勾列表狀態
            Text_Achieve0.text = GText.Get(20616);
            // The goal labels come from the current dungeon's two-star and three-star names, after
            // a fixed first line.
            Text_Achieve1.text = GText.Get(Singleton<GData>.Inst.GetDungeon(MonoSingleton<DungeonSys>.Inst.DungeonID).TwoStarName);
            Text_Achieve2.text = GText.Get(Singleton<GData>.Inst.GetDungeon(MonoSingleton<DungeonSys>.Inst.DungeonID).ThreeStarName);
            ChangeAchieveColor();
        }
    }


    /// <summary>
    /// Activities use Game_Color_1 for all three lines. In a dungeon, each line gets Game_Color_1
    /// when its DungeonAchieveTemp entry is non-zero and Game_Color_91 when it is zero.
    /// </summary>
    public void ChangeAchieveColor()
    {
        if (NowKind == MainUIKind.Active)
        {
            Text_Achieve0.color = GColor.Game_Color_1;
            Text_Achieve1.color = GColor.Game_Color_1;
            Text_Achieve2.color = GColor.Game_Color_1;
        }
        else
        {
            Text_Achieve0.color = MonoSingleton<DungeonSys>.Inst.DungeonAchieveTemp[0] != 0 ? GColor.Game_Color_1 : GColor.Game_Color_91;
            Text_Achieve1.color = MonoSingleton<DungeonSys>.Inst.DungeonAchieveTemp[1] != 0 ? GColor.Game_Color_1 : GColor.Game_Color_91;
            Text_Achieve2.color = MonoSingleton<DungeonSys>.Inst.DungeonAchieveTemp[2] != 0 ? GColor.Game_Color_1 : GColor.Game_Color_91;
        }
    }

    #endregion

    /// <summary>
    /// Work runs on a half-second tick: frame time accumulates until it reaches 0.5 s, then the
    /// counter resets and the tick runs, so ticks are at least 0.5 s apart.
    /// </summary>
    private void Update()
    {
        if (mTimeCount < 0.5f)
        {
            mTimeCount += Time.deltaTime;
        }
        else
        {
            mTimeCount = 0.0f;
            ResetMainUIDot();
            Singleton<OnLinePrizzeSys>.Inst.CheckOnlineTime();
            Singleton<PowerSys>.Inst.CheckPowerTime(mPowerRegenerationText);
            Singleton<LimitedProductSys>.Inst.ProcessShowState(ref LimitedProductSelf, ref LimitedProductText);
            Singleton<HeroAssemblySys>.Inst.SetHeroAssemblyDot(ref mHeroAssemblyDot);
            UpdateTime();
            // When movement stops after a moving tick, the lower panel returns to Show unless the
            // player hid it, and the top panel follows.
            if (!MonoSingleton<PlayerManager>.Inst.Self.isMoving)
            {
                if (curMoving)
                {
                    curMoving = false;
                    nowDownUIStatus = ENowDownUI.Show;
                    if (hideByPlayer)
                    {
                        nowDownUIStatus = ENowDownUI.Hide;
                    }
                    MoveDownUI(nowDownUIStatus);
                    ShowTopUI(nowDownUIStatus);
                }
            }
            else
            {
                // SetMovingUI compares against the old curMoving, so curMoving is updated only
                // after the call.
                SetMovingUI(MonoSingleton<PlayerManager>.Inst.Self.isMoving);
                curMoving = MonoSingleton<PlayerManager>.Inst.Self.isMoving;

                // While the local map sits in the mini map, it is refreshed and re-centred on each
                // moving tick.
                if (bMoveMiniMap)
                {
                    var worldUi = UI041;
                    if (worldUi)
                    {
                        worldUi.UpdateLocalMap();
                        worldUi.AdjustLocalMapPosition();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Borrows UI041's town and outskirt map parts. Showing moves them under mMiniMapBG at scale
    /// 0.6, and the other path returns them to UI041's own roots at scale 1. CloseUI(false) runs
    /// first on both paths, and bMoveMiniMap records which state applies.
    /// </summary>
    public void SetMiniMapShow(bool Show)
    {
        var mapUI = UI041;
        if (mapUI)
        {
            mapUI.CloseUI(false);
            if (Show)
            {
                //縮放比例設定
                LocalMapSys.Inst.MapScale = 0.6f;

                // 將Town搬家
                mapUI.TownMapRect.SetParent(mMiniMapBG.transform);
                mapUI.TownMapRect.localPosition = Vector3.zero;
                mapUI.TownMapRect.localScale = LocalMapSys.Inst.GetMapScale();
                mapUI.TownMapRect.gameObject.SetActive(false);

                // 將Outskirt搬家
                mapUI.mBlockPanelRect.SetParent(mMiniMapBG.transform);
                // In the mini map the outskirt block panel gets this offset and scrolling is
                // disabled; the return path uses (30, 32) and enables scrolling again.
                mapUI.mBlockPanelRect.localPosition = new Vector3(-318f, -236f);
                mapUI.mBlockScroll.enabled = false;
                mapUI.mBlockRootRect.localScale = LocalMapSys.Inst.GetMapScale();

                bMoveMiniMap = true;

                //設置玩家頭像
                mapUI.PlayerHeadSprite.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite(GFunction.GetPlayerHeadIcon(Singleton<GPlayerData>.Inst.Sex, (EJobKind)Singleton<GPlayerData>.Inst.Job));

                // After the warrior refresh, resolution is set to the mini map width divided by
                // the source width of 200, so a 120-wide image gives 0.6.
                mapUI.RefreshWarrior();

                // 畫面與LocalMap的比率，原圖大小為200
                mapUI.resolution = mapUI.localImg.rectTransform.sizeDelta.x / 200.0f;

                // 刷新區塊與城鎮資訊 
                var sceneData = Singleton<GData>.Inst.GetSceneData(Singleton<GPlayerData>.Inst.LocalSceneID);

                // The scene kind is stored before LoadLocalMap, and the visibility lines below
                // read it.
                mapUI.mCurrentSceneKind = MonoSingleton<SceneSys>.Inst.SceneKind;
                mapUI.LoadLocalMap(ref sceneData);

                // Only the part matching the scene kind is shown: the town map in Town, the block
                // panel in Outskirt and neither in other kinds. Both selection effects start
                // hidden.
                mapUI.TownMapRect.gameObject.SetActive(mapUI.mCurrentSceneKind == EScene.Town);
                mapUI.mBlockPanelRect.gameObject.SetActive(mapUI.mCurrentSceneKind == EScene.Outskirt);
                mapUI.TownSelectEffect.gameObject.SetActive(false);
                mapUI.OutSkirtSelectEffect.gameObject.SetActive(false);
            }
            else
            {
                MonoSingleton<UGUIManager>.Inst.SetPixelPerfect(true);

                // 縮放比例設為一般樣子
                LocalMapSys.Inst.MapScale = 1f;

                // 將Town搬回原位
                mapUI.TownMapRect.SetParent(mapUI.TownRootRect);
                mapUI.TownMapRect.localPosition = Vector3.zero;
                mapUI.TownMapRect.localScale = LocalMapSys.Inst.GetMapScale();
                mapUI.TownMapRect.gameObject.SetActive(false);

                // 將Outskirt搬回原位
                mapUI.mBlockPanelRect.SetParent(mapUI.OutSkirtMapRect);
                mapUI.mBlockPanelRect.localPosition = new Vector3(30f, 32f);
                mapUI.mBlockScroll.enabled = true;
                mapUI.mBlockRootRect.localScale = LocalMapSys.Inst.GetMapScale();

                bMoveMiniMap = false;
            }
        }
    }

    /// <summary>
    /// Showing registers both watcher interfaces, refreshes every panel and drains ShowMsgQueue.
    /// Hiding removes the listener and the registrations and drops queued messages. The mini map
    /// moves in either direction only when no load is in progress.
    /// </summary>
    protected override void OnShow(bool show)
    {
        if (show)
        {
            Singleton<NotifyManager>.Inst.Register(this as IWatcher<EMainRoleAction>);
            Singleton<NotifyManager>.Inst.Register((IWatcher<ESceneStatus>)this);
            RefreshMainUIShowInfo();
            Set_G_Down_UI();
            Set_G_Top_UI(true);
            Set_G_Right_UI(false);
            // Paired with the RemoveListener call on the hide path.
            Singleton<GrowUpPlanSys>.Inst.OnUpdateData.AddListener(Singleton<HintSys>.Inst.Refresh_G_DownDot);
            MonoSingleton<UGUIManager>.Inst.OpenMainControlUI();
            ShowMsg();
            Singleton<HintSys>.Inst.Refresh_G_DownDot();
            Singleton<HintSys>.Inst.Refresh_G_RightDot();
            Singleton<BufSys>.Inst.GetPlayerBufInfo();
            Singleton<StoreSys>.Inst.SetDot(StoreDot);
            Singleton<PurchaseSys>.Inst.InitData();
            Singleton<LeaderboardSys>.Inst.Clear();
            Singleton<FormationSys>.Inst.StartFormaUpFlag();
            // Tutorial targets are attempted on each show until SetTargetGameObject has run once
            // while teaching.
            if (!mInitTeach)
            {
                SetTargetGameObject();
            }
            // Cleared so that the next moving tick counts as a change.
            curMoving = false;
            // A pending request from isShowDownUI goes through ShowDownUI; otherwise the panel
            // reopens unless the tutorial is running or the player hid it.
            if (isShowDownUI)
            {
                isShowDownUI = false;
                ShowDownUI();
            }
            else
            {
                // During the tutorial this return also skips the mini map step at the end of the
                // method.
                if (NewHandBattle.isNewHand)
                {
                    return;
                }
                if (!hideByPlayer)
                {
                    nowDownUIStatus = ENowDownUI.Show;
                    MoveDownUI(nowDownUIStatus);
                }
            }
        }
        else
        {
            Singleton<GrowUpPlanSys>.Inst.OnUpdateData.RemoveListener(Singleton<HintSys>.Inst.Refresh_G_DownDot);
            Singleton<NotifyManager>.Inst.UnRegister((IWatcher<ESceneStatus>) this);
            Singleton<NotifyManager>.Inst.UnRegister(this as IWatcher<EMainRoleAction>);
            MonoSingleton<UGUIManager>.Inst.CloseMainControlUI();
            ShowMsgQueue.Clear();
        }

        // SetMiniMapShow runs for both show and hide, but is skipped while UI004 reports a load in
        // progress.
        if (!UI004.IsInLoad)
        {
            SetMiniMapShow(show);
        }
    }

    /// <summary>
    /// Resets the first-time and pending flags so that a reloaded UI sets up the lower panel again.
    /// </summary>
    protected override void OnLoadComplete()
    {
        initUI = true;
        isShowDownUI = false;
        mTopGoldMoneyImage.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk299");
    }
    #endregion 主要UI流程

    public override string ResName { get { return "UI002"; } }

    #region 御魂BUF

    public Button btnBuf;

    public GridLayoutGroup gridBuf;

    public Image[] imageBufAy;

    /// <summary>
    /// A slot is shown when its buff id is positive and server time is still before its end time,
    /// which is converted from Delphi time. btnBuf turns on when any slot qualifies, and imageBufAy
    /// needs at least as many entries as buffInfoAy.
    /// </summary>
    public void SetBufIcon()
    {
        for (var i = 0; i < Singleton<BufSys>.Inst.buffInfoAy.Length; i++)
        {
            if (Singleton<BufSys>.Inst.buffInfoAy[i].Buff.ID > 0 &&
                DateTime.Compare(Singleton<GData>.Inst.ServerDateTime,
                    GFunction.DelphiTimeToServerDateTime(Singleton<BufSys>.Inst.buffInfoAy[i].EndingTime)) < 0)
            {
                btnBuf.gameObject.SetActive(true);
                imageBufAy[i].gameObject.SetActive(true);
                imageBufAy[i].overrideSprite =
                    GFunction.GetBuffIcon(Singleton<BufSys>.Inst.buffInfoAy[i].Buff.ID);
            }
            else
            {
                imageBufAy[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// An existing imageBufAy means the icons are already in place, so only the button is hidden.
    /// </summary>
    public void CreateBufIcon()
    {
        // 如果UI已經放上資料資訊時，就不需要再生產假圖
        if (imageBufAy != null)
        {
            btnBuf.gameObject.SetActive(false);
            return;
        }

        imageBufAy = new Image[20]; // 直接開20個，減少錯誤

        for (var i = 0; i < Singleton<BufSys>.Inst.buffInfoAy.Length; i++)
        {
            // 先用第一張原圖作複製
            var bufUIGameObject = Instantiate(imageBufAy[i].gameObject,
                imageBufAy[i].gameObject.transform.position,
                imageBufAy[i].gameObject.transform.rotation);

            // 再重設size
            bufUIGameObject.gameObject.transform.localScale = Vector3.one;

            // 將buf放到grid容器
            bufUIGameObject.transform.SetParent(gridBuf.transform);
            // Clone names are 1-based, so slot 0 becomes buf1.
            bufUIGameObject.transform.name = string.Format("buf{0}", (i + 1).ToString());

            // 再用重新定位
            gridBuf.transform.SetParent(gridBuf.transform, true);
            bufUIGameObject.transform.localScale = Vector3.one;
            bufUIGameObject.gameObject.SetActive(false);
        }

        btnBuf.gameObject.SetActive(false);
    }

        #endregion

    #region 新手教程

    /// <summary>
    /// True once the lower panel's show slide has completed.
    /// </summary>
    public bool StandBy
    {
        get { return mStandBy; }
    }

    private bool mNewHand = false;
    /// <summary>
    /// Accumulates frame time for the half-second tick in Update.
    /// </summary>
    private float mTimeCount = 0.0f;
    /// <summary>
    /// Size of each tutorial target rect.
    /// </summary>
    private readonly Vector2 TRAGET_SZIE_DELTA = new Vector2(70.0f, 80.0f);
    /// <summary>
    /// Full hierarchy paths of the lower-panel buttons that receive tutorial targets;
    /// GameObject.Find must match the whole path.
    /// </summary>
    private readonly string WARROR_PARENT_PATH = "UGUIManager/UICamera/Canvas/Layer_3/UI002/G_down/pnl_G_Down/Grid_G_Down/B02";
    private readonly string BAG_PARENT_PATH = "UGUIManager/UICamera/Canvas/Layer_3/UI002/G_down/pnl_G_Down/Grid_G_Down/B03";
    private readonly string FORMATION_PARENT_PATH = "UGUIManager/UICamera/Canvas/Layer_3/UI002/G_down/pnl_G_Down/Grid_G_Down/B04";
    private readonly string TRAIN_PAGE_PARENT_PATH = "UGUIManager/UICamera/Canvas/Layer_3/UI002/G_down/pnl_G_Down/Grid_G_Down/B05";
    private readonly string GOLDINGOT_STORE_PARENT_PATH = "UGUIManager/UICamera/Canvas/Layer_3/UI002/G_down/pnl_G_Down/Grid_G_Down/B06";
    private readonly string SEEK_WRRIOR_PARENT_PATH = "UGUIManager/UICamera/Canvas/Layer_3/UI002/G_down/pnl_G_Down/Grid_G_Down/B07";
    private readonly string ACTIVE_DOOR_PARENT_PATH = "UGUIManager/UICamera/Canvas/Layer_3/UI002/G_down/pnl_G_Down/Grid_G_Down/B08";
    private readonly string CHAPTER_SELECT_PARENT_PATH = "UGUIManager/UICamera/Canvas/Layer_3/UI002/G_down/pnl_G_Down/Grid_G_Down/B09";
    /// <summary>
    /// Set once the tutorial targets have been created.
    /// </summary>
    private bool mInitTeach = false;

    /// <summary>
    /// Acts only during the tutorial. Entering an event marks the lower panel shown and clears the
    /// player's hide choice without moving the panel; leaving an event calls ShowDownUI.
    /// </summary>
    public void OnStateChange(ESceneStatus state)
    {
        if (!NewHandBattle.isNewHand)
        {
            return;
        }

        switch (state)
        {
            case ESceneStatus.EnterEvent:
                {
                    nowDownUIStatus = ENowDownUI.Show;
                    hideByPlayer = false;
                    break;
                }

            case ESceneStatus.LeaveEvent:
                {
                    ShowDownUI();
                    break;
                }

        }
    }


    #endregion
    #region MainUIBTN

    /// <summary>
    /// Sends a battle start for the same stage id that OpenChapterSelect looks up.
    /// </summary>
    public void EnterBattle()
    {
        MonoSingleton<BattleSys>.Inst.SendBattleStart(101011);
    }

    public void ExitBattle()
    {
        MonoSingleton<BattleSys>.Inst.SendBattleEnd();
    }

    /// <summary>
    /// Takes the same 1-based table Idx as ResetMainUIButton and returns null when the index is out
    /// of range.
    /// </summary>
    public Transform GetFunctionBtn(int idx)
    {
        var newIdx = idx - 1;
        if (GUtil.CheckIndex(mMainBtnAy, newIdx))
        {
            return mMainBtnAy[newIdx].transform;
        }
        return null;
    }


    /// <summary>
    /// Only while teaching, this creates one target under each of the eight lower-panel buttons and
    /// sets mInitTeach so that OnShow does not repeat it.
    /// </summary>
    private void SetTargetGameObject()
    {
        if (Singleton<TeachSys>.Inst.IsTeach)
        {
            mInitTeach = true;
            CreateTargetGameObject(Vector2.zero, TRAGET_SZIE_DELTA, WARROR_PARENT_PATH);
            CreateTargetGameObject(Vector2.zero, TRAGET_SZIE_DELTA, BAG_PARENT_PATH);
            CreateTargetGameObject(Vector2.zero, TRAGET_SZIE_DELTA, FORMATION_PARENT_PATH);
            CreateTargetGameObject(Vector2.zero, TRAGET_SZIE_DELTA, TRAIN_PAGE_PARENT_PATH);
            CreateTargetGameObject(Vector2.zero, TRAGET_SZIE_DELTA, GOLDINGOT_STORE_PARENT_PATH);
            CreateTargetGameObject(Vector2.zero, TRAGET_SZIE_DELTA, SEEK_WRRIOR_PARENT_PATH);
            CreateTargetGameObject(Vector2.zero, TRAGET_SZIE_DELTA, ACTIVE_DOOR_PARENT_PATH);
            CreateTargetGameObject(Vector2.zero, TRAGET_SZIE_DELTA, CHAPTER_SELECT_PARENT_PATH);
        }
    }

    /// <summary>
    /// The parent is found by full path and the target is attached with worldPositionStays false,
    /// so localPosition and sizeDelta apply relative to the button.
    /// </summary>
    private void CreateTargetGameObject(Vector2 localPosition, Vector2 sizeDelat, string parentPath)
    {
        var targetGameObject = new GameObject("Target");    // because it's offspring gameObject, make global name become "Target"
        var targetRectTransform = targetGameObject.AddComponent<RectTransform>();
        var parentGameObject = GameObject.Find(parentPath);
        targetGameObject.transform.SetParent(parentGameObject.transform, false);
        targetRectTransform.localPosition = localPosition;
        targetRectTransform.sizeDelta = sizeDelat;
    }
    #endregion
    #region 按鈕回針
    /// <summary>
    /// Static, so the player's choice survives reloads and is shared by every instance.
    /// OnClickDownPnl sets it outside the tutorial, and OnStateChange clears it on EnterEvent.
    /// </summary>
    public static bool hideByPlayer = false;

    #endregion
}
