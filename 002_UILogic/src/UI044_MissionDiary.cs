/*
 * Drives a mission diary screen. A row of top tabs switches between main missions and two
 * country-mission states, a scrolling list (DiarySCRsys) shows missions, and a right panel shows
 * the chosen mission's description, item rewards, currency totals and action buttons.
 * SetRightPanelDate is the single path that fills that panel, and it stores the chosen mission in
 * mMission and mMissionStep, which the teleport and hint buttons later read. Teleporting asks
 * GPlayerData for a portal command, shows a cost confirmation, and runs the stored command only on
 * confirm. The screen registers with NotifyManager on load and unregisters on destroy, so a
 * cleared country mission can move it from the Receive tab to NotReceive.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI044_MissionDiary : BaseUGUI, IWatcher<MissionNotifyUIChange>
{
    /// <summary>
    /// The integer values 0, 1 and 2 are compared with TopButtonAy indices and arrive as ints in
    /// Button_ChangeStage, so reordering members changes which button highlights and which tab
    /// opens.
    /// </summary>
    public enum EUI_MissionDiary
    {
        Main,
        NotReceive,
        Receive
    }

    [System.Serializable]
    public struct TopButton
    {
        public Image ButtonBg;
        public GameObject SelectMark;
    }
    [Header("左邊3個按鈕與選中時的動畫表現")]
    [SerializeField]
    public TopButton[] TopButtonAy;

    public override string ResName => "UI044";

    /// <summary>
    /// The current tab; SwichUIStage derives mMissionKind from it, and ButtonCountryAndGiveUpHide
    /// reads it to choose the extra buttons.
    /// </summary>
    private EUI_MissionDiary mUiStage = EUI_MissionDiary.Main;

    public RectTransform DragPanel;

    [Header("主UIText")]
    public Text Text_UIName;
    public Text Text_Content;
    public Text Text_DescriptionTitle;
    public Text Text_Description;
    public Text Text_RewardTitle;
    public GameObject obj_RewardTitle;

    [Header("任務描述")]
    public Image Image_EXP;
    public Image Image_Merit;
    public Image Image_Money;
    public Image Image_Goldingots;

    public Text Text_EXP;
    public Text Text_Merit;
    public Text Text_Money;
    public Text Text_Goldingots;

    public GameObject Obj_Text_EXP;
    public GameObject Obj_Text_Merit;
    public GameObject Obj_Text_Money;
    public GameObject Obj_Text_Goldingots;

    [System.Serializable]
    public struct UI_Reward
    {
        public GameObject Obj_Rewrd;
        public Image Image_Reward;
        public Image Image_RewardBG;
    }
    [Header("UI_Reward")]
    public UI_Reward[] Image_Reward;

    public sItemIcon[] Item_Reward;

    /// <summary>
    /// Null means no mission is selected; both teleport buttons then return without doing anything.
    /// </summary>
    private Mission mMission;

    /// <summary>
    /// Indexes mMission.StepAy in TeleportSocket, so it must be set together with mMission.
    /// </summary>
    private int mMissionStep;

    /// <summary>
    /// Chooses which MissionNavInfoSys entry SetNavContent compares against, and is passed to
    /// MissionDiarySys.Reset on tab change.
    /// </summary>
    private EMission mMissionKind = EMission.Main;

    public Text Text_ButtonTP;
    public GameObject obj_ButtonTp;
    public Button Button_GiveUp;
    public Button Button_CountryTeleport;
    public Image Image_ButtonTP;

    public Text Text_ButtonMain;
    public Text Text_ButtonCountry;

    /// <summary>
    /// Set in SetRightPanelDate by comparing the mission level with the player level;
    /// Button_Teleport reads it.
    /// </summary>
    private bool CanTeleport;

    public InfiniteScrollSys DiarySCRsys;

    /// <summary>
    /// Button_Mission maps a clicked list index to a mission id through this list; indices outside
    /// it are rejected with a log line.
    /// </summary>
    public List<ushort> NowId = new List<ushort>();

    private int ChpaterOpen = -1;

    /// <summary>
    /// Holds the portal command from GetMissionTeleportCommand until UseTeleport runs it on
    /// confirmation.
    /// </summary>
    private MissionPortalConsume MPC_Temp;

    /// <summary>
    /// Per-slot prizes read by Button_Hint, where ItemID 65535 marks an empty slot; SetRewardDate
    /// resizes it to the Image_Reward length.
    /// </summary>
    private sMissionPrize[] RewardIdAyTemp = new sMissionPrize[4];

    protected override void OnLoadComplete()
    {
        DiarySCRsys.Init();
        SetUIText();

        // Registration lets OnStateChange receive notifications; OnDestroy removes it again.
        Singleton<NotifyManager>.Inst.Register(this);
    }

    protected override void OnDestroy()
    {
        Singleton<NotifyManager>.Inst.UnRegister(this);
    }

    protected override void OnShow(bool isShow)
    {
        if (isShow)
        {
            // Opening always returns to the Main tab, whatever tab was last used.
            mUiStage = EUI_MissionDiary.Main;
            mMissionKind = EMission.Main;

            // TitleNum is read after DataInit, so the list is expanded to the main-mission count
            // before RefreshData redraws it.
            Singleton<MissionDiarySys>.Inst.DataInit(EMission.Main);
            DiarySCRsys.CommonExpand(Singleton<MissionDiarySys>.Inst.TitleNum);
            DiarySCRsys.RefreshData();

            // Only the tab highlight is redrawn here; the right panel keeps whatever it showed
            // before.
            SelectMarkAndColorChange();
        }
    }

    private void SetUIText()
    {
        Text_DescriptionTitle.text = GText.Get(20368);
        Text_RewardTitle.text = GText.Get(20369);
        Text_ButtonTP.text = GText.Get(20371);
        Text_UIName.text = GText.Get(160725);
        Text_ButtonMain.text = GText.Get(20365);
        Text_ButtonCountry.text = GText.Get(161782);
    }

    #region 介面狀態
    /// <summary>
    /// Both country tabs map to EMission.Country; Button_ChangeStage calls this before
    /// MissionDiarySys.Reset so that Reset gets the new kind.
    /// </summary>
    public void SwichUIStage()
    {
        switch (mUiStage)
        {
            case EUI_MissionDiary.Main:
                mMissionKind = EMission.Main;
                break;
            case EUI_MissionDiary.NotReceive:
                mMissionKind = EMission.Country;
                break;
            case EUI_MissionDiary.Receive:
                mMissionKind = EMission.Country;
                break;
        }
    }

    /// <summary>
    /// SetNavContent runs first because it sets mMission and the texts; the reward and value steps
    /// then fill the rest. The Mission argument is dereferenced, so it must not be null. Example:
    /// mission Lv 30 and player Lv 29 give CanTeleport false and the "but04" sprite.
    /// </summary>
    public void SetRightPanelDate(Mission Mission)
    {
        SetNavContent(Mission.conditionData.FlagID);
        SetRewardDate(Mission);
        SetValueDate(Mission);
        CanTeleport = Mission.conditionData.Lv <= Singleton<GPlayerData>.Inst.Lv;
        Image_ButtonTP.sprite = CanTeleport ? MonoSingleton<UGUIManager>.Inst.GetSprite("but02") : MonoSingleton<UGUIManager>.Inst.GetSprite("but04");
        // The reward title appears only when the mission has a prize array, matching the early
        // return in SetRewardDate.
        obj_RewardTitle.SetActive(Mission.PrizeAy != null ? true : false);
        // Button visibility follows the current tab, not the mission's own kind.
        ButtonCountryAndGiveUpHide(mUiStage);
    }

    private void SetNavContent(ushort nowFlagID)
    {
        // Kinds not listed here leave the texts and the selection unchanged.
        switch (mMissionKind)
        {
            case EMission.Main:
                CheckNowChoose(nowFlagID, Singleton<MissionNavInfoSys>.Inst.MainMission);
                break;
            case EMission.Country:
                CheckNowChoose(nowFlagID, Singleton<MissionNavInfoSys>.Inst.CountryMission);
                break;
            case EMission.Wish:
                CheckNowChoose(nowFlagID, Singleton<MissionNavInfoSys>.Inst.WishMission);
                break;
            case EMission.Dungeon:
                CheckNowChoose(nowFlagID, Singleton<MissionNavInfoSys>.Inst.Dungeon);
                break;
            case EMission.Warrior:
                CheckNowChoose(nowFlagID, Singleton<MissionNavInfoSys>.Inst.Warrior);
                break;
        }
    }

    /// <summary>
    /// For non-country entries, the panel selects the nav mission only when its FlagID matches the
    /// given one; otherwise it clears the selection and hides teleport. A null nav mission changes
    /// nothing. For country entries, the nav mission is always selected whatever FlagID was passed.
    /// </summary>
    private void CheckNowChoose(ushort nowFlagID, UI_Mission NavMission)
    {
        if (NavMission.mMissionStage != EMission.Country)
        {
            if (NavMission.Mission != null)
            {
                if (nowFlagID == NavMission.Mission.conditionData.FlagID)
                {
                    Text_Content.text = NavMission.ExplainString;
                    obj_ButtonTp.SetActive(true);

                    mMission = NavMission.Mission;
                    mMissionStep = NavMission.Step;

                    Text_Description.text = GText.Get((uint)NavMission.Mission.conditionData.TaskID);
                }
                else
                {
                    obj_ButtonTp.SetActive(false);
                    Text_Content.text = GText.Get(21311);
                    mMission = null;
                    Text_Description.text = string.Empty;
                }
            }
        }
        else
        {
            Text_Content.text = NavMission.ExplainString;
            var CycleTime = string.Format(GText.Get(161815), GFunction.CountryCycleTime(), GFunction.CountryNowTime());
            var SumTime = string.Format(GText.Get(161816), GFunction.CountrySumTime());
            // The country description joins three lines: the task text, the cycle time and the
            // total time.
            var DesStr = GText.Get((uint)NavMission.Mission.conditionData.TaskID) + '\n' + CycleTime + '\n' + SumTime;
            Text_Description.text = DesStr;
            mMission = NavMission.Mission;
            mMissionStep = NavMission.Step;
            obj_ButtonTp.SetActive(false);
        }
    }

    /// <summary> 設定獎勵資訊 </summary>
    private void SetRewardDate(Mission mMission)
    {
        // With no prizes, every item icon is closed; RewardIdAyTemp is left as it was.
        if (mMission.PrizeAy == null)
        {
            for (var i = 0; i < Item_Reward.Length; i++)
                ItemIconManager.ProcessClose(ref Item_Reward[i]);
            return;
        }

        sMissionPrize[] PrizeData = new sMissionPrize[Image_Reward.Length];
        //資料搬運
        var index = 0;
        // Compacts the prizes by skipping ItemID 65535 and stopping when PrizeData is full.
        // Example: ItemIDs {65535, 101, 102} with four slots give {101, 102, empty, empty}.
        for (var i = 0; i < mMission.PrizeAy.Length; i++)
        {
            if (mMission.PrizeAy[i].ItemID != 65535)
            {
                if (index < PrizeData.Length)
                {
                    PrizeData[index] = mMission.PrizeAy[i];
                    index++;
                }
                else
                {
                    break;
                }
            }
        }

        if (RewardIdAyTemp.Length != PrizeData.Length)
            RewardIdAyTemp = new sMissionPrize[PrizeData.Length];

        // Slots left at the default ItemID 0 are rewritten to 65535 so Button_Hint ignores them.
        for (var i = 0; i < Item_Reward.Length; i++)
        {
            if (PrizeData[i].ItemID != 0)
                RewardIdAyTemp[i] = PrizeData[i];
            else
            {
                RewardIdAyTemp[i].ItemID = 65535;
            }
        }

        //轉換資料
        var rewardAy = ChangeToPrizeReward(PrizeData);
        //取得資料
        var data = ItemIconManager.GetRewardDataNoSort(rewardAy);
        // Only used as the ref target of GUtil.CheckIndex.
        RewardSys.sRewardInfo _rewardinfo = new RewardSys.sRewardInfo();
        // Slot i shows data[i] when CheckIndex reports that index exists; otherwise the icon is
        // closed, which hides slots left over from an earlier mission.
        for (var i = 0; i < Item_Reward.Length; i++)
        {
            if (GUtil.CheckIndex(data, i, ref _rewardinfo))
            {
                ItemIconManager.ProcessReward(ref Item_Reward[i], data[i], false, false);
            }
            else
            {
                ItemIconManager.ProcessClose(ref Item_Reward[i]);
            }
        }
    }

    private void SetValueDate(Mission Mission)
    {
        uint GoldCoins = 0;
        uint XP = 0;
        uint Merit = 0;
        uint Cash = 0;

        if (Mission.PrizeAy != null)
        {
            // Sums Num by Kind: kind 1 into Cash, 3 into GoldCoins, 6 into XP and 16 into Merit;
            // other kinds add nothing here.
            for (var i = 0; i < Mission.PrizeAy.Length; i++)
            {
                switch (Mission.PrizeAy[i].Kind)
                {
                    case 1:
                        Cash += Mission.PrizeAy[i].Num;
                        break;
                    case 3:
                        GoldCoins += Mission.PrizeAy[i].Num;
                        break;
                    case 6:
                        XP += Mission.PrizeAy[i].Num;
                        break;
                    case 16:
                        Merit += Mission.PrizeAy[i].Num;
                        break;
                }
            }
        }

        if (Mission.conditionData.Kind == EMission.Country)
        {//每日任務增益
            var CountyrRewardeMultiple = GFunction.CountryRewardMultiple();
            Cash = CountryRewardCalculation(Cash, CountyrRewardeMultiple);
            GoldCoins = CountryRewardCalculation(GoldCoins, CountyrRewardeMultiple);
            XP = CountryRewardCalculation(XP, CountyrRewardeMultiple);
            Merit = CountryRewardCalculation(Merit, CountyrRewardeMultiple);
        }

        // Each call passes the kind id that matches its total, so the icon and the number line up;
        // a zero total hides its row.
        SetValueDateToItem(ref Image_Goldingots, ref Text_Goldingots, ref Obj_Text_Goldingots, 1, Cash);
        SetValueDateToItem(ref Image_Money, ref Text_Money, ref Obj_Text_Money, 3, GoldCoins);
        SetValueDateToItem(ref Image_EXP, ref Text_EXP, ref Obj_Text_EXP, 6, XP);
        SetValueDateToItem(ref Image_Merit, ref Text_Merit, ref Obj_Text_Merit, 16, Merit);
    }

    /// <summary>
    /// Kind ids other than 1, 3, 6 and 16 keep the old sprite but still update the text and
    /// visibility.
    /// </summary>
    private void SetValueDateToItem(ref Image img, ref Text txt, ref GameObject ogj, int itemid, uint value)
    {
        switch (itemid)
        {
            case 1:
                img.sprite = GFunction.GetItemIcon(1);
                break;
            case 3:
                img.sprite = GFunction.GetItemIcon(3);
                break;
            case 6:
                img.sprite = GFunction.GetItemIcon(6);
                break;
            case 16:
                img.sprite = GFunction.GetItemIcon(16);
                break;
        }
        txt.text = GFunction.GetShortenerNumber(value, true);
        ogj.SetActive(value != 0 ? true : false);
    }

    /// <summary>
    /// Uses the enum value as the button index, so the tab order in TopButtonAy must follow
    /// EUI_MissionDiary.
    /// </summary>
    private void SelectMarkAndColorChange()//改變顏色與選中的陳設
    {
        for (int i = 0; i < TopButtonAy.Length; ++i)
        {
            if ((int)mUiStage == i)
            {
                TopButtonAy[i].ButtonBg.color = GColor.Game_Color_1;
                TopButtonAy[i].SelectMark.SetActive(true);
            }
            else
            {
                TopButtonAy[i].ButtonBg.color = GColor.Game_Color_91;
                TopButtonAy[i].SelectMark.SetActive(false);
            }
        }
    }

    /// <summary> 依照Tab改變 直達領取按鈕與放棄按鈕的問題 </summary>
    private void ButtonCountryAndGiveUpHide(EUI_MissionDiary kind)
    {
        switch (kind)
        {
            case EUI_MissionDiary.Main:
                Button_CountryTeleport.gameObject.SetActive(false);
                Button_GiveUp.gameObject.SetActive(false);
                break;
            case EUI_MissionDiary.NotReceive:
                Button_CountryTeleport.gameObject.SetActive(true);
                Button_GiveUp.gameObject.SetActive(false);
                break;
            case EUI_MissionDiary.Receive:
                Button_CountryTeleport.gameObject.SetActive(true);
                Button_GiveUp.gameObject.SetActive(true);
                break;
        }
    }
    #endregion

    #region Button Functioin
    /// <summary>
    /// 切換狀態
    /// </summary>
    public void Button_ChangeStage(int stage)
    {
        // Clicking the current tab does nothing; a tab refused by CheckCountryDefault leaves every
        // state unchanged.
        if (stage == (int)mUiStage)
            return;
        if (!CheckCountryDefault((EUI_MissionDiary)stage))
            return;

        // The order is stage, highlight, kind, data reset, then list, because Reset and TitleNum
        // depend on the kind chosen from the new stage.
        mUiStage = (EUI_MissionDiary)stage;
        SelectMarkAndColorChange();
        SwichUIStage();
        Singleton<MissionDiarySys>.Inst.Reset(mMissionKind);
        DiarySCRsys.CommonExpand(Singleton<MissionDiarySys>.Inst.TitleNum);
        DiarySCRsys.RefreshData();

        // Both country tabs fill the panel from the country nav mission, and Main from the main
        // nav mission.
        if(stage != 0)
        {
            SetRightPanelDate(Singleton<MissionNavInfoSys>.Inst.CountryMission.Mission);
        }
        else
        {
            SetRightPanelDate(Singleton<MissionNavInfoSys>.Inst.MainMission.Mission);
        }
    }

    public void Button_Close()
    {
        MonoSingleton<UGUIManager>.Inst.LastPage();
    }

    public void Button_Mission(int index)
    {
        if (index < 0 || index >= NowId.Count)
        {
            D.log("任務不在列表之中，請確認永標添加");
            return;
        }
        // The list is refreshed after selection so its rows can redraw against the new panel
        // state.
        SetRightPanelDate(Singleton<GData>.Inst.GetMissionData(NowId[index]));
        DiarySCRsys.RefreshData();
    }

    /// <summary>
    /// 傳送到任務地點
    /// </summary>
    public void Button_Teleport()
    {
        if (mMission == null)
            return;
        // Without the needed level, an error message is shown instead of asking for a portal
        // command.
        if (CanTeleport)
        {
            TeleportSocket();
        }
        else
        {//等級不足無法傳送
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Error, GText.Get(160379));
        }
    }

    /// <summary>
    /// 傳送到國家代辦任務 or 直達領取
    /// </summary>
    public void Button_CountryTeleporty()
    {
        if (mMission == null)
            return;
        // Country mission 12001 goes through MissionNavInfoSys; any other mission goes straight to
        // TeleportSocket, without the CanTeleport level check.
        if (mMission.conditionData.Kind == EMission.Country && mMission.conditionData.FlagID == 12001)//休息一下任務，前往會送到下一個任務
        {
            Singleton<MissionNavInfoSys>.Inst.TeleportDefaultCountryMission();
        }
        else
        {
            TeleportSocket();
        }
    }

    /// <summary> 02 06_2 飾品、武功、冥想物品提示點擊 </summary>
    public void Button_Hint(int index)
    {
        // The index must fall inside RewardIdAyTemp and point to a filled slot.
        if (index < 0 || index >= RewardIdAyTemp.Length)
            return;
        if (RewardIdAyTemp[index].ItemID == 65535)
            return;

        // Kind 15 prizes open WarriorSys with the ItemID; all others show the generic item hint.
        if (CheckPrizeKindIsWarrior(RewardIdAyTemp[index]))
        {
            Singleton<WarriorSys>.Inst.OpenSimpleRoleUI(RewardIdAyTemp[index].ItemID);

        }
        else
        {
            GFunction.ItemHint(RewardIdAyTemp[index].ItemID);
        }

    }

    /// <summary>
    /// 放棄日常任務
    /// </summary>
    public void Button_GiveUpOnClick()
    {
        // The confirm button is wired to GiveupMsg, which sends the give-up request; nothing is
        // sent until the player confirms.
        Singleton<GMessage>.Inst.ShowMessageBox(GText.Get(161784), GText.Get(162324),
        null, 0, null, 0, GText.Get(20002), GiveupMsg, 0, GText.Get(20001), TextAnchor.MiddleCenter);
    }

    /// <summary>
    /// 放棄日常任務的按鈕後面物件
    /// </summary>
    public void GiveupMsg(GameObject Obj, int Num)
    {
        MissionGiveupSocket();
    }
    #endregion

    /// <summary> 檢查是否為武功 </summary>
    private bool CheckPrizeKindIsWarrior(sMissionPrize Pirze)
    {
        // Kind 15 is the one kind that ChangeToPrizeReward and Button_Hint treat differently.
        return Pirze.Kind == 15;
    }

    /// <summary> 檢查章節是否成就 </summary>
    private bool CheckchapterCompleter(ref Diary data)
    {
        // True when either the completion flag array or the first dynamic flag for the current
        // mMissionKind is set on the player.
        return Singleton<GPlayerData>.Inst.CheckFlagAy(data.GetCompleteFlag(mMissionKind)) ||
            Singleton<GPlayerData>.Inst.CheckDynamicFlag(data.GetFirstDyFlagID(mMissionKind));
    }

    /// <summary> 將資料傾入陣列 </summary>
    private sPrizeReward[] ChangeToPrizeReward(sMissionPrize[] data)
    {
        // The output has the same length as the input, with empty slots copied as zeros. For kind
        // 15, Kind goes into ItemID and ItemID into Num, e.g. {Kind 15, ItemID 7} becomes {ItemID
        // 15, Num 7}.
        sPrizeReward[] array = new sPrizeReward[data.Length];
        for (int i = 0; i < array.Length; ++i)
        {
            if (CheckPrizeKindIsWarrior(data[i]))
            {
                array[i].ItemID = data[i].Kind;
                array[i].Num = data[i].ItemID;
            }
            else
            {
                array[i].ItemID = data[i].ItemID;
                array[i].Num = data[i].Num;
            }
        }
        return array;
    }

    /// <summary> 檢查橋任務是否通過 </summary>
    private bool CheckPassBridge()
    {
        // Both country tabs require player flag 251.
        return Singleton<GPlayerData>.Inst.CheckFlagAy(251);
    }

    /// <summary> 判斷是否為側邊菜單狀況 </summary>
    private bool CheckCountryDefault(EUI_MissionDiary stage)
    {
        // Main is always allowed. The country tabs need flag 251; then a default nav mission
        // allows only NotReceive, and a non-default one allows only Receive. Each refusal shows
        // its own error message.
        if (stage != EUI_MissionDiary.Main)
        {
            if (!CheckPassBridge())
            {
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Error, GText.Get(21113));
                return false;
            }
            if (Singleton<MissionNavInfoSys>.Inst.CountryMission.isDefault)
            {
                if (stage == EUI_MissionDiary.Receive)
                {
                    Singleton<GMessage>.Inst.ShowMessage(EMessageType.Error, GText.Get(161785));
                    return false;
                }
                return true;
            }
            else
            {
                if (stage == EUI_MissionDiary.NotReceive)
                {
                    Singleton<GMessage>.Inst.ShowMessage(EMessageType.Error, GText.Get(161786));
                    return false;
                }
                return true;
            }
        }
        return true;
    }

    /// <summary> 國家任務乘倍 </summary>
    private uint CountryRewardCalculation(uint Valuebase, float multiple)
    {
        // The float product is cast back to uint, so fractions are dropped toward zero.
        return (uint)((float)Valuebase * multiple);
    }


    #region Sockt
    private void MissionGiveupSocket()
    {
        // With a default nav mission there is nothing to give up, so no packet is sent.
        if (Singleton<MissionNavInfoSys>.Inst.CountryMission.isDefault)
            return;
        // The FlagID must be pushed before SendMsg, which sends the pushed packet data.
        TPacket.PushWord(Singleton<MissionNavInfoSys>.Inst.CountryMission.Mission.conditionData.FlagID);
        GSocket.SendMsg(18,34,true);
    }

    /// <summary>
    /// 傳送到任務
    /// </summary>
    private void TeleportSocket()
    {
        // Stops movement before the request; the target is the first pathfinding NPC of the
        // current mMissionStep.
        MonoSingleton<PlayerManager>.Inst.Self.StopMove();

        sMissionPortalConsume cmd = new sMissionPortalConsume(mMission.StepAy[mMissionStep].PathFindNpcAy[0]);

        Singleton<GPlayerData>.Inst.GetPortalCommand(cmd, GetMissionTeleportCommand);
    }

    public void GetMissionTeleportCommand(MissionPortalConsume cmd)
    {
        // The command is kept until the player confirms; the box shows the next teleport price and
        // passes cmd.Prize with the UseTeleport callback.
        MPC_Temp = cmd;
        Singleton<GMessage>.Inst.ShowMessageBoxByNeedValue
            (GText.Get(21702), GText.Get(161511/*任務傳送*/),GText.Get(21699),
            GFunction.GetItemIcon(1), Singleton<UIConsumeSys>.Inst.GetUIConsumerNextPrice(EUISell.MissionTeleport).ToString(), string.Empty, null,
            string.Empty, null, 0, null, 0, string.Empty, UseTeleport, (int)cmd.Prize,GText.Get(20674));
    }

    private void UseTeleport(GameObject Obj, int Num)
    {
        // Runs the stored command; it must follow GetMissionTeleportCommand, which sets MPC_Temp.
        MPC_Temp.Invoke(null);
    }
    #endregion

    public void OnStateChange(MissionNotifyUIChange state)
    {
        // Only a cleared country mission while the Receive tab is visible switches to NotReceive,
        // which still goes through the CheckCountryDefault check.
        if (state.Kind == EMission.Country && state.Clear)
        {
            if (mUiStage == EUI_MissionDiary.Receive && Visible)
                Button_ChangeStage((int)EUI_MissionDiary.NotReceive);
        }
    }
}
