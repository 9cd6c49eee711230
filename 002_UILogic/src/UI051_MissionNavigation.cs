/*
 * Drives the mission navigation panel: it fills in the main or country mission text, picks a
 * path-finding target from the current mission step, and starts navigation when a button is
 * clicked. Notifications about scene status, role actions, mission changes and countdown ticks
 * arrive through the IWatcher callbacks and re-run SetCurrentMission, ResetUIShow or the cooldown
 * display. A navigation mask is armed by the click handlers through NavigationMask, but Update
 * shows it only while the player is navigating and moving. While shown, Update drives a looping
 * dot animation. The buttons shown depend on whether the scene is an activity scene or a dungeon.
 * OnLoadComplete must run before OnShow, because it sets current and the restore colour.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//2017/02/09 - UI051的第三版 & 改名為MissionNvigation(任務導航)

public class UI051_MissionNavigation : BaseUGUI,IWatcher<EMainRoleAction>,IWatcher<ESceneStatus>, IWatcher<sCountTime>, IWatcher<MissionNotifyUIChange>
{
    /// <summary>
    /// Mission whose text and step target feed the main panel; SetCurrentMission swaps it, and the
    /// Country case leaves it unchanged.
    /// </summary>
    public UI_Mission current;
    /// <summary>
    /// Target that StartNavigation hands to MoveToTarget; only UpdateNowStage changes it, through
    /// SetNowNavTarget.
    /// </summary>
    private sPathFindNpc NowNavigationTarget;
    private EnumerateDelegate<EMission, System.Action<sDynamicFlag, bool, bool, Mission>> mMissionFunc;
    /// <summary>
    /// Guard for the mask dot animation. It is false while a ShowMaskAni coroutine waits, so Update
    /// starts at most one coroutine at a time.
    /// </summary>
    private bool TimeToNextAni = true;
    /// <summary>
    /// Number of dots for the next mask animation step, cycling 1, 2, 3, 1.
    /// </summary>
    private byte Temp = 1;

    [System.Serializable]
    public struct Button_ChangeStage
    {
        public Button Btn;
        public Text Text;
        public Image ImageBg;
    };

    [System.Serializable]
    public struct sExplain
    {
        public RectTransform MissionGroup;
        public RectTransform ActiveFroup;
        public Button Btn_Go;
        public Text Text_Tag;
        public Text Text_Title;
        public Text Text_Explain;
        public Text Text_Active;
    }


    [SerializeField]
    public sExplain MissionExplain;
    [SerializeField]
    public sExplain CountryMissionExplain;
    
    public UI_Mission CountryMission
    {
        get
        {
            return Singleton<MissionNavInfoSys>.Inst.CountryMission;
        } 
    }

    public Button Button_AutoAtk;
    public Button Button_OpenHelp;
    public Button Button_OpenGuide;
    public Button Button_OpenLeaderboard;
    public Button Button_UseActiveItem;

    public RectTransform Rect_ItemPanel;

    public GameObject Obj_PanelMask;
    public Text Text_PanelMask;
    public Text Text_Animat;
    public Text Text_AutoAtk;
    public Text Text_OpenHelp;
    public Text Text_UseActiveItemName;
    public Text Text_UseActiveItemTime;
    public Image Image_AutoButtonAnimat;
    public Image Image_OpenHelp;
    public Image Image_OpenHelpMark;
    public Image Image_UseActiveItemSprite;

    public Image Image_Reward;
    public Text Text_Reward;

    public bool Auto
    {
        get
        {
            return MonoSingleton<AutoDungeonSys>.Inst.AutoSwitch;
        }
        set
        {
            MonoSingleton<AutoDungeonSys>.Inst.AutoSwitch = value;
        }
    }

    //自動戰鬥按鈕的閃爍時間
    public Sequence AutoButtonSeq;
    //自動戰鬥按鈕的Color紀錄
    private Color TempColor;
    /// <summary>
    /// Set by the navigation click handlers and cleared by battle or most role actions; Update
    /// requires it before showing the mask.
    /// </summary>
    private bool NavigationMask;
    /// <summary>
    /// Remaining cooldown of the activity item; 0 means ready, and any other value is printed on
    /// the button.
    /// </summary>
    private int mActiveCDTime;

    //UI名稱
    public override string ResName
    {
        get
        {
            return "UI051";
        }
    }

    protected override void OnLoadComplete()
    {
        //初始化並註冊
        current = Singleton<MissionNavInfoSys>.Inst.MainMission;
        // Captured once so ResetAutoAni and SetAutoShow can restore the auto button's colour after
        // the blink tween has faded it.
        TempColor = Image_AutoButtonAnimat.color;
        Text_AutoAtk.text = GText.Get(20636u);
        Singleton<NotifyManager>.Inst.Register((IWatcher<EMainRoleAction>)this);
        Singleton<NotifyManager>.Inst.Register((IWatcher<ESceneStatus>)this);
        // The sCountTime watcher is not registered here; HideUseActiveItemButton registers it only
        // while the item button is shown.
        Singleton<NotifyManager>.Inst.Register((IWatcher<MissionNotifyUIChange>)this);
    }

    //顯示UI
    protected override void OnShow(bool isShow)
    {
        //取消動畫
        ResetAutoAni(AutoButtonSeq);

        // On show, the main panel text is rebuilt and SetCurrentMission(Country) refreshes the
        // country panel. On hide, the cooldown is zeroed so the item button returns to its ready
        // look.
        if (isShow)
        {
            if (current.isEmpty && Singleton<MissionNavInfoSys>.Inst.MainMission.Mission == null)
            {
                Singleton<MissionNavInfoSys>.Inst.MissionNavInfoSysInit();
            }

            //更改文字說明
            ExplainUpData(EMission.Main);
            SetCurrentMission(EMission.Country);
        }
        else
        {
            mActiveCDTime = 0;
            ResetActiveCDTime();
        }
    }

    protected override void OnDestroy()
    {
        Singleton<NotifyManager>.Inst.UnRegister((IWatcher<EMainRoleAction>)this);
        Singleton<NotifyManager>.Inst.UnRegister((IWatcher<ESceneStatus>)this);
        Singleton<NotifyManager>.Inst.UnRegister((IWatcher<MissionNotifyUIChange>)this);
        Singleton<NotifyManager>.Inst.UnRegister((IWatcher<sCountTime>)this);
    }

    private void ResetUIShow()
    {
        // In an activity scene only the activity group, help and the activity-dependent buttons
        // show. Otherwise the Hide* calls follow the dungeon flag. Passing true to any Hide*
        // method makes the element visible.
        bool activityScene = MonoSingleton<SceneSys>.Inst.isActivityScene;
        if (activityScene)
        {
            MissionExplain.MissionGroup.gameObject.SetActive(false);
            MissionExplain.ActiveFroup.gameObject.SetActive(true);
            HideAtkButton(false);
            HideGuideButton(false);
            HideHelpButton(true);

            bool FlashingView = Singleton<ActiveSys>.Inst.IsShowActiveLeaderboard();
            HideLeaderboardButton(FlashingView);

            bool itemView = Singleton<ActiveSys>.Inst.IsShowUseActiveItem();
            HideUseActiveItemButton(itemView);

            HideRewardImage(false);
            HideCountryMissionButton(false);

            UpdateActiveText();
        }
        else
        {
            MissionExplain.MissionGroup.gameObject.SetActive(true);
            MissionExplain.ActiveFroup.gameObject.SetActive(false);
            MissionExplain.Text_Active.text = string.Empty;
            // Inside a dungeon this shows auto attack and the reward box and hides guide, help and
            // the country button. Outside a dungeon the choice is reversed.
            HideAtkButton(MonoSingleton<DungeonSys>.Inst.InDungeon);
            HideGuideButton(!MonoSingleton<DungeonSys>.Inst.InDungeon);
            HideHelpButton(!MonoSingleton<DungeonSys>.Inst.InDungeon);

            HideLeaderboardButton(false);
            HideUseActiveItemButton(false);

            HideRewardImage(MonoSingleton<DungeonSys>.Inst.InDungeon);
            HideCountryMissionButton(!MonoSingleton<DungeonSys>.Inst.InDungeon);
            
            UpdateActiveText();
        }
    }

    public void UpdateActiveText()
    {
        // The go button is reactivated first, so a state hidden by an earlier empty activity
        // message does not persist.
        MissionExplain.Btn_Go.gameObject.SetActive(true);

        bool activityScene = MonoSingleton<SceneSys>.Inst.isActivityScene;
        if (activityScene)
        {
            // Disabling the Button component keeps the text visible but stops it reacting to
            // clicks while in an activity scene.
            MissionExplain.Btn_Go.enabled = false;
            //Show活動中
            string showing = Singleton<ActiveSys>.Inst.ShowActiveMessage();

            if (string.IsNullOrEmpty(showing))
            {
                MissionExplain.Btn_Go.gameObject.SetActive(false);
            }
            else
            {
                MissionExplain.Text_Active.text = showing;
            }
        }
        else
        {
            MissionExplain.Btn_Go.enabled = true;
        }
    }

    /// <summary>
    /// Sets the tag text and colour for the chosen kind, rebuilds its explanation, then refreshes
    /// the navigation target. Dungeon and Warrior kinds skip that refresh and keep the previous
    /// target.
    /// </summary>
    public void SetCurrentMission(EMission kind)
    {
        switch (kind)
        {
            case EMission.Main:
                current = Singleton<MissionNavInfoSys>.Inst.MainMission;
                ChangeNav_BtnColorAndStr(GText.Get(20365u), GColor.Game_Color_51);
                break;

            case EMission.Country:
                ChangeNav_BtnColorAndStr(GText.Get(20366u), GColor.Game_Color_76,EMission.Country);
                break;

            case EMission.Wish:
                current = Singleton<MissionNavInfoSys>.Inst.WishMission;
                ChangeNav_BtnColorAndStr(GText.Get(20367u), GColor.Game_Color_51);
                break;

            case EMission.Dungeon:
                current = Singleton<MissionNavInfoSys>.Inst.Dungeon;
                ChangeNav_BtnColorAndStr(GText.Get(20784u), GColor.Game_Color_42);
                break;
            case EMission.Warrior:
                current = Singleton<MissionNavInfoSys>.Inst.Warrior;
                ChangeNav_BtnColorAndStr(GText.Get(161751u), GColor.Game_Color_32);
                break;

            default:
                current = Singleton<MissionNavInfoSys>.Inst.MainMission;
                ChangeNav_BtnColorAndStr(GText.Get(20365u), GColor.Game_Color_51);
                break;
        }

        ExplainUpData(kind);

        // UpdateNowStage is called with its default kind, so it reads current even when kind is
        // Country.
        if ((kind!= EMission.Dungeon)&&(kind!= EMission.Warrior))
            UpdateNowStage();
    }

    //導航主線任務
    public void Button_MainNavigationOnClick()
    {
        // This check runs first, so a mission whose level requirement equals 60000 shows the
        // message and never reaches the level prompt.
        if (CheckMissionOpen())
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Style3, GText.Get(21111));
            return;
        }
        if (CheckMissionLv())
        {
            GoChapterToUpLevel();
            return;
        }
        // The target is recomputed just before moving, so a step that advanced since the last
        // notification is used.
        UpdateNowStage();
        StartNavigation();
        SetPaelMaskOpen();
    }

    //導航任務
    public void Button_CountryNavigationOnClick()
    {
        if (!CheckCountryOpenFlag())
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Style3, GText.Get(162294));
            return;
        }
        UpdateNowStage(EMission.Country);
        // A default country mission has no step target; the player is sent to portal 10062 in the
        // city of the current scene instead. The mask is armed in both paths, even when the scene
        // move is refused.
        if(CountryMission.isDefault)
        {
            if (GFunction.CanSceneMove())
            {
                ushort cityNo = Singleton<GData>.Inst.GetSceneData(Singleton<GPlayerData>.Inst.LocalSceneID).CityNo;
                sPortal targetPortal = Singleton<GData>.Inst.GetPortal(10062);
                Singleton<GPlayerData>.Inst.MoveToTarget((ushort)cityNo, 0f, 0f, targetPortal.SearchKind, targetPortal.SceneIndex, 2.5f, null, true, 0u);
            }
        }
        else
            StartNavigation();
        SetPaelMaskOpen();
    }

    private void SetPaelMaskOpen()
    {
        NavigationMask = true;//遮罩開
        // Only arms the mask and picks its text by the auto state; Update decides when it actually
        // appears.
        Text_PanelMask.text = Auto? GText.Get(230231):GText.Get(21478); //推薦角色等級。來回打怪推薦角色等級。
    }

    public void Button_AutoAtkOnClick()
    {
        // Auto is stored in AutoDungeonSys, so toggling here flips the shared switch before it is
        // passed to AutoSysSwitchOn.
        Auto = !Auto;
        D.log("Button_AutoAtkOnClick =" + Auto);
        MonoSingleton<AutoDungeonSys>.Inst.AutoSysSwitchOn(Auto);
    }

    public void Button_OpenMissionUI()
    {
        bool acitveScene = MonoSingleton<SceneSys>.Inst.isActivityScene;
        if (acitveScene)
        {
            Singleton<ActiveSys>.Inst.ClickActiveHelp();
        }
        else
        {
            MonoSingleton<UGUIManager>.Inst.NextPage(44);
        }
    }

    //開啟新手引導UI
    public void Button_OpenGuideUI()
    {
        MonoSingleton<UGUIManager>.Inst.NextPage(134);
    }

    public void Button_OpenLeaderboardUI()
    {
        bool acitveScene = MonoSingleton<SceneSys>.Inst.isActivityScene;
        if (acitveScene)
        {
            Singleton<ActiveSys>.Inst.ClickActiveLeaderboard();
        }
    }

    public void Button_UseActiveItemUI()
    {
        bool acitveScene = MonoSingleton<SceneSys>.Inst.isActivityScene;
        if (acitveScene)
        {
            Singleton<ActiveSys>.Inst.ClickUseActiveItem();
        }
    }

    public void HideAtkButton(bool bol)
    {
        // Despite the Hide prefix, the argument goes straight to SetActive, so true shows the
        // button; the other Hide* methods follow the same rule.
        Button_AutoAtk.gameObject.SetActive(bol);
    }

    public void HideGuideButton(bool bol)
    {
        Button_OpenGuide.gameObject.SetActive(bol);
    }

    public void HideHelpButton(bool bol)
    {
        Button_OpenHelp.gameObject.SetActive(bol);

        // Sprite, label and mark are set only when shown. In an activity scene the button shows
        // the mark with no text; elsewhere it shows the mission label.
        if (bol)
        {
            bool activityScene = MonoSingleton<SceneSys>.Inst.isActivityScene;
            if (activityScene)
            {
                Text_OpenHelp.text = string.Empty;
                Image_OpenHelp.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk006");
                Image_OpenHelpMark.gameObject.SetActive(true);
            }
            else
            {
                Text_OpenHelp.text = GText.Get(20421u); //Mission
                Image_OpenHelp.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk172");
                Image_OpenHelpMark.gameObject.SetActive(false);
            }
        }
    }

    public void HideLeaderboardButton(bool bol)
    {
        Button_OpenLeaderboard.gameObject.SetActive(bol);
    }

    public void HideUseActiveItemButton(bool bol)
    {
        Button_UseActiveItem.gameObject.SetActive(bol);

        // While shown, the item button reads its name, sprite and cooldown and listens for
        // countdown ticks. Hiding it stops those ticks.
        if (bol)
        {
            //ActiveItem圖示
            Text_UseActiveItemName.text = Singleton<ActiveSys>.Inst.GetUseActiveItemName();
            Image_UseActiveItemSprite.sprite = Singleton<ActiveSys>.Inst.GetUseActiveItemSprite();
            mActiveCDTime = Singleton<ActiveSys>.Inst.GetUseActiveItemTime();
            ResetActiveCDTime();
            Singleton<NotifyManager>.Inst.Register((IWatcher<sCountTime>)this);
        }
        else
        {
            Singleton<NotifyManager>.Inst.UnRegister((IWatcher<sCountTime>)this);
        }
    }

    public void HideRewardImage(bool bol)
    {
        Image_Reward.gameObject.SetActive(bol);
        if (bol)
        {
            Text_Reward.text = MonoSingleton<DungeonSys>.Inst.GetRewardBoxSum().ToString();
        }
    }

    public void HideCountryMissionButton(bool bol)
    {
        CountryMissionExplain.Btn_Go.gameObject.SetActive(bol);
        // The item panel moves with the country button. When the button is shown the panel sits at
        // y -152.5, and when it is hidden the panel rises to y -82.5.
        SetItemPanelPos(!bol);
    }

    public void SetItemPanelPos(bool bol)
    {
        Rect_ItemPanel.anchoredPosition = bol ? new Vector2(32, -82.5F) : new Vector2(32, -152.5F);
    }

    //只show說明不改變等級需求Flag
    private void ChangeNav_BtnColorAndStr(string str,Color color,EMission kind = EMission.Main)
    {
        // sExplain is a struct, so exp is a copy, but its fields reference the same Text
        // components, so the edits reach the displayed UI.
        sExplain exp = kind == EMission.Country ? CountryMissionExplain : MissionExplain;
        exp.Text_Tag.color = color;
        exp.Text_Tag.text = string.Format("[{0}]",str);
    }

    //關閉遮罩
    public void Button_CloseMask()
    {
        // NavigationMask is left as it is; Update recomputes the mask every frame from MaskOpen.
        Obj_PanelMask.SetActive(false);
        MonoSingleton<PlayerManager>.Inst.Self.StopMove();
    }

    void Update()
    {
        // Before a scene has finished loading, the mask keeps its last state. Each animation step
        // waits one second, so the dots read ".", "..", "...", then "." again.
        if (MonoSingleton<SceneSys>.Inst.IsLoadingComplete)
            Obj_PanelMask.SetActive(MaskOpen() && NavigationMask);
        if (Obj_PanelMask.activeSelf&&TimeToNextAni) CoroutineMgr.StartCoroutineEx(ShowMaskAni(Temp));
    }

    bool MaskOpen()
    {
        //當進入戰鬥或Event時則關
        if (MonoSingleton<BattleSys>.Inst.IsInBattle) { OffNavigationMask(); return false; }
        if (Singleton<TSM_EventManager>.Inst.InEvent) return false;

        //重複確認是否要關
        if (MonoSingleton<PlayerManager>.Inst.Self.isNavigation && MonoSingleton<PlayerManager>.Inst.Self.isMoving) return true;
        return false;
    }

    #region 遮罩
    //遮罩動畫
    private string StringAnimate(int Quantity)
    {
        string str = string.Empty;
        // A Quantity of 0 or less returns an empty string.
        for (byte i = 0; i < Quantity; i++)
        {
            str += ".";
        }
        return str;
    }

    /// <summary>
    /// Quantity is the Temp value captured at start, so the shown dot count lags the increment by
    /// one step.
    /// </summary>
    IEnumerator ShowMaskAni(int Quantity)
    {
        TimeToNextAni = false;
        yield return new WaitForSeconds(1);

        Text_Animat.text = StringAnimate(Quantity);
        TimeToNextAni = true;

        if (Temp > 2) Temp = 1;
        else Temp++;
    }
    #endregion

    #region  推崇 == 以前的 == *備註 MonoSingleton<DungeonSys... 得在此hierarchy底下, 否則import error-Unity也會有些問題*
    //Civil3 Mask-部分 - 佔時先都Refresh全部的
    public void ExplainUpData(EMission kind = EMission.Main)
    {
        sExplain exp;
        UI_Mission ui; 
        if (kind != EMission.Country)
        {
            exp = MissionExplain;
            ui = current;
            // CheckMissionLv returns true only when current.Mission is not null, so ui.Mission can
            // be dereferenced safely in this branch.
            if (CheckMissionLv())
            {
                string conditionLv;

                // A requirement equal to 60000 shows a fixed text; any other requirement is
                // formatted with the level, and either text is appended to the explanation.
                if(CheckMissionOpen())
                    conditionLv = GText.Get(28154);
                else
                    conditionLv = string.Format(GText.Get(160383), ui.Mission.conditionData.Lv);

                exp.Text_Title.text = GText.Get((uint)ui.Mission.conditionData.TitleID);
                exp.Text_Explain.text = ui.ExplainString + conditionLv;
            }
            else
            {
                if (ui.Mission != null)
                {
                    exp.Text_Title.text = GText.Get((uint)ui.Mission.conditionData.TitleID);
                }
                else
                {
                    exp.Text_Title.text = string.Empty;
                }
                exp.Text_Explain.text = ui.ExplainString;
            }
        }
        else
        {
            exp = CountryMissionExplain;
            ui = CountryMission;
            // When the country flag is off, the locked text is written first, but a non-null
            // mission overwrites both title and explanation below.
            if (!CheckCountryOpenFlag())
            {
                exp.Text_Title.text = string.Empty;
                exp.Text_Explain.text = GText.Get(162294);
            }
            if (ui.Mission != null)
            {
                if (ui.isDefault)
                {
                    exp.Text_Title.text = GText.Get((uint)ui.Mission.conditionData.TitleID);
                    exp.Text_Explain.text = ui.ExplainString;
                }
                else
                {
                    // A non-default country mission puts the mission title, the current country
                    // time and the constant 8 into the format text from entry 161797.
                    string text = string.Format(GText.Get(161797u), GText.Get((uint)ui.Mission.conditionData.TitleID), GFunction.CountryNowTime(), 8);
                    exp.Text_Title.text = text;
                    exp.Text_Explain.text = ui.ExplainString;
                }
            }
        }
    }

    public void UpdateNowStage(EMission kind = EMission.Main)
    {
        // Any kind other than Main reads the country mission.
        UI_Mission ui = kind == EMission.Main ? current : CountryMission;
        // An empty mission stores a cleared target, so a later StartNavigation has nothing valid
        // to follow.
        if (ui.isEmpty)
        {
            D.log("無任務");
            sPathFindNpc sp2 = new sPathFindNpc();
            sp2.Clear();
            SetNowNavTarget(sp2);
        }
        else
        {
            // If the step index is past the last step, or that step has no path-find array, the
            // previous target is kept. Only the first entry of the array is ever used.
            if (ui.Step > ui.Mission.StepAy.Length - 1)
            {
                return;
            }
            if (ui.Mission.StepAy[ui.Step].PathFindNpcAy != null)
            {
                SetNowNavTarget(ui.Mission.StepAy[ui.Step].PathFindNpcAy[0]);
            }
        }
    }

    private void SetNowNavTarget(sPathFindNpc target)
    {
        NowNavigationTarget = target;
    }
    public void StartNavigation()
    {
        // A SceneID of 0 means there is no target, and nothing moves.
        if (NowNavigationTarget.SceneID == 0)
        {
            D.log("No Target");
            return;
        }
        if (GFunction.CanSceneMove())
            Singleton<GPlayerData>.Inst.MoveToTarget(ref NowNavigationTarget);
        D.log("StartNavigation");
    }

    //Civil3-關閉遮罩
    private void OffNavigationMask()
    {
        NavigationMask = false;
    }

    private void GoChapterToUpLevel()
    {
        // Confirming the box calls OpenChapter, which opens page 42.
        Singleton<GMessage>.Inst.ShowMessageBox(GText.Get(161493), GText.Get(161494), null
            , 0, null, 0, GText.Get(20002), new OnClickEvent3(OpenChapter), 0, GText.Get(20004), TextAnchor.MiddleCenter);
    }

    private void OpenChapter(GameObject obj,int tagIndex)
    {
        MonoSingleton<UGUIManager>.Inst.NextPage(42);
    }

    public void UpdateRewardBox()
    {
        // Reward count and the dungeon item display are refreshed together.
        Text_Reward.text = MonoSingleton<DungeonSys>.Inst.GetRewardBoxSum().ToString();
        Singleton<ViewShowSys>.Inst.SetData("Item_01439",Vector3.zero, EShowPosKind.Dungeon);
    }
    #endregion

    #region 閃爍
    /// <summary>
    /// Passing true starts the looping blink; passing false stops it and restores the captured
    /// colour.
    /// </summary>
    public void SetAutoShow(bool bol)
    {
        if (bol)
        { AutoShow(); }
        else
        {
            ResetAutoAni(AutoButtonSeq);
            Image_AutoButtonAnimat.color = TempColor;
        }
    }

    void AutoShow()
    {
        // Any running blink is killed first, so repeated calls do not stack sequences.
        ResetAutoAni(AutoButtonSeq);

        ////Note: Pause預設(true)會是先暫停不會馬上開始，需Play才會播; 而Play預設(false)是直接播放
        AutoButtonSeq = DOTween.Sequence().Pause();   //動畫
        // Loops set to -1 repeat forever: a 0.5-second fade down, then a 0.5-second fade back up.
        AutoButtonSeq.SetLoops(-1);                                        //迴圈播放
        AutoButtonSeq.Append(Image_AutoButtonAnimat.DOFade(0, 0.5f));
        AutoButtonSeq.Append(Image_AutoButtonAnimat.DOFade(255, 0.5f));
        AutoButtonSeq.Play();
    }

    public void ResetAutoAni(Sequence Sequence)
    {
        // Kills the sequence passed in and resets the image colour to the one captured in
        // OnLoadComplete.
        Sequence.Kill();
        Sequence = null;
        Image_AutoButtonAnimat.color = TempColor;
    }

    private Tween DoAnchorPos(Vector2 MovePos, RectTransform Explain, bool open = false)
    {
        return Explain.DOAnchorPos(MovePos, 1);
    }

    private Tween AddEmptyDoAnchor(float EmptyValue, float duration)
    {
        // The tween animates a captured local copy down to 0 over the duration, so no field
        // changes, and it is returned paused.
        return DOTween.To(() => EmptyValue, (value) => EmptyValue = value, 0, duration).Pause();
    }

    private Tween ImageFade(Image img, float Color)
    {
        return img.DOFade(Color, 1);
    }

    private Tween TextFade(Text text, float Color)
    {
        return text.DOFade(Color, 1);
    }
    #endregion

    #region bool
    public bool CheckMissionLv()
    {
        //當沒EnterStartGame時current.Mission會為NULL，因此不能使用current.isEmpty;
        if (current.Mission != null)
        {
            // True when the player's level is below the mission requirement; a null mission counts
            // as met.
            return Singleton<GPlayerData>.Inst.Lv < current.Mission.conditionData.Lv;
        }
        else
        {
            return false;
        }
    }

    public bool CheckMissionOpen()
    {
        if (current.Mission != null)
            return current.Mission.conditionData.Lv == 60000;
        else
            return false;
    }

    //任務導航ok後新增檢查Flag
    public bool CheckCountryOpenFlag()
    {
        // Flag 251 gates the country mission text and its navigation button.
        return Singleton<GPlayerData>.Inst.CheckFlagAy(251);
    }
    #endregion

    #region Observe

    public void OnStateChange(EMainRoleAction state)
    {
        //當開始導航 && 洗點、換髮時不關
        if (state != EMainRoleAction.StartNavigation && state != EMainRoleAction.LoadingComplete 
            && NavigationMask && MonoSingleton<SceneSys>.Inst.IsLoadingComplete)
        {
            OffNavigationMask();
            Obj_PanelMask.SetActive(false);
            // Resetting the guard lets a new dot animation start as soon as the mask shows again.
            TimeToNextAni = true;
        }
    }

    public void OnStateChange(ESceneStatus state)
    {
        if (state == ESceneStatus.FinishLoadingScene)
        {
            ResetUIShow();
        }
    }

    public void OnStateChange(sCountTime state)
    {
        mActiveCDTime = Singleton<ActiveSys>.Inst.GetUseActiveItemTime();
        ResetActiveCDTime();
    }

    public void OnStateChange(MissionNotifyUIChange state)
    {
        switch (state.Kind)
        {
            case EMission.Main:
                // Main and Wish notifications switch the panel only when a Dungeon or Warrior
                // mission object exists.
                if ((Singleton<MissionNavInfoSys>.Inst.Dungeon != null) || (Singleton<MissionNavInfoSys>.Inst.Warrior != null))
                    SetCurrentMission(EMission.Main);
                break;
            case EMission.Country:
                SetCurrentMission(EMission.Country);
                break;
            case EMission.Wish:
                if ((Singleton<MissionNavInfoSys>.Inst.Dungeon != null) || (Singleton<MissionNavInfoSys>.Inst.Warrior != null))
                    SetCurrentMission(EMission.Wish);
                break;
            case EMission.Dungeon:
                // A cleared Dungeon or Warrior mission sends the panel back to the main mission.
                if (state.Clear)
                    SetCurrentMission(EMission.Main);
                else
                    SetCurrentMission(EMission.Dungeon);
                break;
            case EMission.Warrior:
                if (state.Clear)
                    SetCurrentMission(EMission.Main);
                else
                    SetCurrentMission(EMission.Warrior);
                break;
        }
    }

    private void ResetActiveCDTime()
    {
        // Colours and button state change only on a transition, detected from the timer text's
        // active state. While counting, the number is rewritten on every call.
        if (mActiveCDTime == 0)
        {
            if (Text_UseActiveItemTime.isActiveAndEnabled)
            {
                Button_UseActiveItem.enabled = true;
                Text_UseActiveItemTime.gameObject.SetActive(false);
                Text_UseActiveItemTime.text = string.Empty;
                Text_UseActiveItemName.color = GColor.Game_Color_0;
                Image_UseActiveItemSprite.color = GColor.Game_Color_0;
            }
        }
        else
        {
            if (!Text_UseActiveItemTime.isActiveAndEnabled)
            {
                Button_UseActiveItem.enabled = false;
                Text_UseActiveItemTime.gameObject.SetActive(true);
                Text_UseActiveItemName.color = GColor.Game_Color_92;
                Image_UseActiveItemSprite.color = GColor.Game_Color_92;
            }
            Text_UseActiveItemTime.text = mActiveCDTime.ToString();
        }
    }
    #endregion
}
