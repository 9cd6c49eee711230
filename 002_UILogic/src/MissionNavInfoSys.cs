/*
 * Tracks the player's current mission in five slots (main, country, wish, dungeon, warrior) and
 * turns dynamic-flag changes into navigation prompts and on-screen messages. Flags come either
 * from MissionNavInfoSysInit, which replays stored player flags, or from OnStateChange through
 * NotifyManager, and both go through SetMission. SetMission picks a mission kind from the flag,
 * either from mission data for its ID or by matching the time flag of a mission already in a slot.
 * It then runs the handler for that kind from mMissionFunc, which adds, advances, times or clears
 * the slot's UI_Mission, and broadcasts a shared MissionNotifyUIChange. Init has to run first,
 * since it builds the slots and the handler table.
 */
using Framework;
using UnityEngine;
using UnityEngine.Events;

public partial class MissionNavInfoSys : Singleton<MissionNavInfoSys>, IWatcher<sDynamicNotify>
{
    private UI_Mission mMainMission;
    private UI_Mission mCountryMission;
    private UI_Mission mWishMission;
    private UI_Mission mDungeon;
    private UI_Mission mWarrior;

    public UI_Mission MainMission
    {
        get { return mMainMission; }
    }

    public UI_Mission CountryMission
    {
        // When the country slot is empty, a new placeholder from CountryDefault is built on each
        // read and returned instead, so callers get a filled country entry rather than an empty
        // one.
        get { return mCountryMission.Mission == null ? CountryDefault() : mCountryMission; }
    }

    public UI_Mission WishMission
    {
        get { return mWishMission; }
    }

    public UI_Mission Dungeon
    {
        get { return mDungeon; }
    }

    public UI_Mission Warrior
    {
        get { return mWarrior; }
    }

    private UI002_Main Ui02
    {
        // Looked up from UGUIManager on every access; the cast gives null if the registered
        // component is not a UI002_Main.
        get { return UGUIManager.Inst.GetUIComponent((int) eUIID.UI002_Main) as UI002_Main; }
    }

    private EnumerateDelegate<EMission, System.Action<sDynamicFlag, bool, bool, Mission>> mMissionFunc;

    protected override void Init()
    {
        // Handlers are listed in the sequence None, Main, Country, Wish, Dungeon, Warrior, and
        // SetMission fetches one by EMission kind through Action. Each handler except DoNone
        // forwards its own slot to HandleMission.
        mMissionFunc = new EnumerateDelegate<EMission, System.Action<sDynamicFlag, bool, bool, Mission>>
        (
            DoNone, DoMain, DoCountry, DoWish, DoDungeon, DoWarrior
        );
        // Registration is what makes OnStateChange receive flag updates; OnDestroyInst undoes it.
        Singleton<NotifyManager>.Inst.Register(this);
        mMainMission = new UI_Mission(EMission.Main);
        mCountryMission = new UI_Mission(EMission.Country);
        mWishMission = new UI_Mission(EMission.Wish);
        mDungeon = new UI_Mission(EMission.Dungeon);
        mWarrior = new UI_Mission(EMission.Warrior);
    }

    protected override void OnDestroyInst()
    {
        Singleton<NotifyManager>.Inst.UnRegister(this);
    }

    public void MissionNavInfoSysInit()
    {
        sDynamicFlag[] flagAy = Singleton<GPlayerData>.Inst.GetDynFlagAy();
        for (int i = 0; i < flagAy.Length; i++)
        {
            // Only flags in the main range (9001–10999) or the country range (12001–13000) are
            // replayed here, with clear false so each one fills or advances a slot. For example,
            // ID 9500 passes the main check, and ID 11000 fails both checks and is skipped.
            if (!CheckMainMissionFlagRange(flagAy[i].ID) &&
                !CheckCountryMissionFlagRange(flagAy[i].ID))
                continue;
            SetMission(ref flagAy[i], false);
        }

        // Runs after the loop because a time flag can only be matched once its mission sits in a
        // slot; each filled slot then has its stored time value applied.
        if (mMainMission.Mission != null)
            CheckMissionTimeFlag(mMainMission.Mission);
        if (mCountryMission.Mission != null)
            CheckMissionTimeFlag(mCountryMission.Mission);
        if (mWishMission.Mission != null)
            CheckMissionTimeFlag(mWishMission.Mission);
        if (mDungeon.Mission != null)
            CheckMissionTimeFlag(mDungeon.Mission);
        if (mWarrior.Mission != null)
            CheckMissionTimeFlag(mWarrior.Mission);
    }

    private void CheckMissionTimeFlag(Mission mission)
    {
        // A TimeFlag of 0 means the mission has none. SetMission routes the stored flag as a time
        // update when no mission data exists for that ID.
        if (mission.conditionData.TimeFlag != 0 &&
            Singleton<GPlayerData>.Inst.CheckDynamicFlag(mission.conditionData.TimeFlag))
        {
            sDynamicFlag flag = Singleton<GPlayerData>.Inst.GetDynamicFlag(mission.conditionData.TimeFlag);
            SetMission(ref flag, false);
        }
    }

    public UI_Mission CountryDefault()
    {
        // Builds a fresh, unstored UI_Mission on every call. Step is set to 1 so it agrees with
        // the step-1 prompt used as the explain text.
        UI_Mission mMission = new UI_Mission(EMission.Country);
        Mission defaultMission = Singleton<GData>.Inst.GetMissionData(12001); //使用假任務顯示預設的國家任務
        mMission.Mission = defaultMission;
        mMission.ExplainString = GText.Get(mMission.Mission.StepAy[1].BaseData.StepPrompt);
        mMission.Step = 1;
        return mMission;
    }

    /// <summary>
    /// 預設任務傳送
    /// </summary>
    public void TeleportDefaultCountryMission()
    {
        // The PortalConsume comes back through TransferCallBack, which opens the paid-transfer
        // confirmation box.
        Singleton<GPlayerData>.Inst.GetPortalCommand(10062, TransferCallBack);
    }

    private PortalConsume mPortalData;

    public void TransferCallBack(PortalConsume data)
    {
        // Kept so GetTransferSpend and UseCoin, which run later from the message box buttons, can
        // read the price and trigger the portal.
        mPortalData = data;
        SellTransfer();
    }

    private void SellTransfer()
    {
        ushort blessAmount = GFunction.GetBagItemTotalNum((ushort) 6566);
        Color blessAmountColor = new Color();
        // A zero count is shown in red, and any other count in the normal game color.
        if (blessAmount == 0)
            blessAmountColor = GColor.CarrotRed;
        else
            blessAmountColor = GColor.Game_Color_1;

        string hasAmount = GText.ColorText(blessAmount.ToString(), blessAmountColor);
        string hasAmountString = string.Format(GText.Get(38168), hasAmount);

        // The box shows the transfer cost from GetTransferSpend. The NoEvent callback does
        // nothing, and UseCoin pays and teleports.
        Singleton<GMessage>.Inst.ShowMessageBoxByNeedValue
        (
            GText.Get(162295),
            GText.Get(161817),
            GText.Get(20328),
            GFunction.GetItemIcon(3),
            GetTransferSpend().ToString(),
            string.Empty,
            null,
            string.Empty,
            null,
            0,
            NoEvent,
            0,
            GText.Get(20002),
            UseCoin,
            0,
            GText.Get(38171)
        );
    }

    private uint GetTransferSpend()
    {
        uint result = 0;
        // The transfer is free while the local scene passes StoreSys.CheckStoreScene; otherwise it
        // costs the stored portal's Prize.
        if (!Singleton<StoreSys>.Inst.CheckStoreScene(Singleton<GPlayerData>.Inst.LocalSceneID))
            result = mPortalData.Prize;

        return result;
    }

    private void NoEvent(GameObject Obj, int Num)
    {
    }

    private void UseCoin(GameObject Obj, int Num)
    {
        // Funds are checked again at click time against the same cost. On a shortage a hint is
        // shown and the portal is not used; otherwise the portal runs with ReturnToMainUI as its
        // callback.
        if (!GFunction.CheckItemValueEnough(
            (byte) ItemSys.eItemValueKind.Money_3, GetTransferSpend()))
        {
            GFunction.NotEnoughHint(ItemSys.eItemValueKind.Money_3);
            return;
        }

        mPortalData.Invoke(UGUIManager.Inst.ReturnToMainUI);
    }

    public void SetMission(ref sDynamicFlag flag, bool clear)
    {
        bool isTime = false;
        Mission newMission = Singleton<GData>.Inst.GetMissionData(flag.ID);

        // Mission data for the flag ID decides the kind first. Without data, the ID is compared
        // with the slots' time flags, and a match sets isTime. For example, a flag with data of
        // kind Wish reaches DoWish with isTime false. A data-less flag equal to the main slot's
        // TimeFlag gives Main with isTime true. Anything else gives None, which runs DoNone but is
        // still broadcast.
        EMission flagKind = CheckMainFlag(ref flag, newMission);
        if (flagKind == EMission.None)
        {
            flagKind = CheckTimesFlagKind(ref flag);
            isTime = flagKind != EMission.None;
        }

        mMissionFunc.Action(flagKind).Invoke(flag, clear, isTime, newMission);
        NotifyChangeUI(flagKind, clear);
    }

    /// <summary>
    /// One instance is reused for every broadcast, so each SetMission overwrites the data the
    /// previous notification carried.
    /// </summary>
    MissionNotifyUIChange NotifyData = new MissionNotifyUIChange(EMission.None, false);

    void NotifyChangeUI(EMission flagKind, bool clear)
    {
        NotifyData.SetData(flagKind, clear);
        Singleton<NotifyManager>.Inst.Notify(NotifyData);
    }

    private EMission CheckMainFlag(ref sDynamicFlag flag, Mission newMission)
    {
        if (newMission != null)
        {
            return newMission.conditionData.Kind;
        }

        return EMission.None;
    }

    private bool isTimesFlag(ref UI_Mission uiMission, ushort flagID)
    {
        return uiMission.Mission != null && flagID != 0 && uiMission.Mission.conditionData.TimeFlag == flagID;
    }

    private EMission CheckTimesFlagKind(ref sDynamicFlag flag)
    {
        // Slots are checked in a fixed order, so if two slots share a time flag the earlier one in
        // this chain wins.
        if (isTimesFlag(ref mMainMission, flag.ID))
            return EMission.Main;
        else if (isTimesFlag(ref mCountryMission, flag.ID))
            return EMission.Country;
        else if (isTimesFlag(ref mWishMission, flag.ID))
            return EMission.Wish;
        else if (isTimesFlag(ref mDungeon, flag.ID))
            return EMission.Dungeon;
        else if (isTimesFlag(ref mWarrior, flag.ID))
            return EMission.Warrior;

        return EMission.None;
    }


    private void HandleMission(UI_Mission uiMission, sDynamicFlag flag, bool clear, bool isTime, Mission newMission)
    {
        // Clearing takes priority over timing and adding. A time update changes only Time and the
        // prompt and leaves Step alone.
        if (clear)
        {
            ClearOldMission(uiMission);
            return;
        }

        if (isTime)
        {
            AddMissionTimes(uiMission, flag.Status);
            return;
        }

        AddMission(uiMission, newMission, flag.Status);
    }

    private void AddMissionTimes(UI_Mission uiMission, ushort status)
    {
        // For a time flag, the flag status is the time value. The slot is known to be filled
        // because isTimesFlag required a mission.
        uiMission.Time = status;
        uiMission.ExplainString = GText.Get(uiMission.Mission.StepAy[uiMission.Step].BaseData.StepPrompt);
    }

    private void AddMission(UI_Mission uiMission, Mission newMission, ushort status)
    {
        // Only an empty slot takes newMission; an occupied slot keeps its mission and just takes
        // the new step.
        if (uiMission.isEmpty)
        {
            uiMission.Mission = newMission;

            // Dungeon and warrior missions get no start message. The queued lambda reads
            // NewMissionStringTemp when the queue runs, not when it is enqueued.
            if (uiMission.Mission.conditionData.Kind != EMission.Dungeon &&
                uiMission.Mission.conditionData.Kind != EMission.Warrior)
            {
                NewMissionStringTemp = GText.Get((uint)newMission.conditionData.TitleID);
                Ui02.ShowMsgQueue.Enqueue(() =>
                {
                    Singleton<GMessage>.Inst.ShowMessage(EMessageType.InfoMission, string.Format(GText.Get(160268), NewMissionStringTemp));
                });

            }
        }

        // Status is a step index. With five steps, statuses 0–4 are accepted and 5 logs and
        // returns before Step, the prompt or tracking change.
        if (status > uiMission.Mission.StepAy.Length - 1)
        {
            D.log("步驟超出範圍");
            return;
        }

        uiMission.Step = status;

        uiMission.ExplainString = GText.Get(uiMission.Mission.StepAy[uiMission.Step].BaseData.StepPrompt);

        // Tracking code 0 is sent here, while ClearOldMission sends 1 or 2 depending on its
        // branch.
        MonoSingleton<GameTrackManager>.Inst.Game_Quest(newMission.conditionData.FlagID.ToString(), NewMissionStringTemp,
            0, newMission.conditionData.Kind);
    }

    private string OldMissionStringTemp;
    private string NewMissionStringTemp;
    private ushort mGiveFlag;
    private void ClearOldMission(UI_Mission uiMission)
    {
        if (uiMission.isEmpty)
            return;

        // Dungeon and warrior slots are emptied with no message and no tracking.
        if (uiMission.Mission.conditionData.Kind != EMission.Dungeon &&
            uiMission.Mission.conditionData.Kind != EMission.Warrior)
        {
            OldMissionStringTemp = GText.Get((uint)uiMission.Mission.conditionData.TitleID);

            // A cleared mission whose FlagID differs from mGiveFlag queues the completion message
            // and sends tracking code 1. If CountryNowTime returns 8 for a country mission, the
            // default-country teleport prompt also opens. A matching FlagID resets the give-up
            // marker and sends code 2 with no message.
            if (uiMission.Mission.conditionData.FlagID != mGiveFlag)
            {
                Ui02.ShowMsgQueue.Enqueue(() =>
                {
                    Singleton<GMessage>.Inst.ShowMessage(EMessageType.InfoMission, string.Format(GText.Get(160267), OldMissionStringTemp));
                });

                if (GFunction.CountryNowTime() == 8 && uiMission.Mission.conditionData.Kind == EMission.Country)
                    TeleportDefaultCountryMission();

                MonoSingleton<GameTrackManager>.Inst.Game_Quest(uiMission.Mission.conditionData.FlagID.ToString(),
                    OldMissionStringTemp, 1, uiMission.Mission.conditionData.Kind);
            }else
            {
                ClearGiveUpFlag();
                MonoSingleton<GameTrackManager>.Inst.Game_Quest(uiMission.Mission.conditionData.FlagID.ToString(), OldMissionStringTemp,
                    2, uiMission.Mission.conditionData.Kind);
            }
        }

        uiMission.Clear();
    }

    private void DoNone(sDynamicFlag flag, bool clear, bool isTime, Mission newMission)
    {
    }

    private void DoMain(sDynamicFlag flag, bool clear, bool isTime, Mission newMission)
    {
        HandleMission(mMainMission, flag, clear, isTime, newMission);
    }

    private void DoCountry(sDynamicFlag flag, bool clear, bool isTime, Mission newMission)
    {
        HandleMission(mCountryMission, flag, clear, isTime, newMission);
    }

    private void DoWish(sDynamicFlag flag, bool clear, bool isTime, Mission newMission)
    {
        HandleMission(mWishMission, flag, clear, isTime, newMission);
    }

    private void DoDungeon(sDynamicFlag flag, bool clear, bool isTime, Mission newMission)
    {
        HandleMission(mDungeon, flag, clear, isTime, newMission);
    }

    private void DoWarrior(sDynamicFlag flag, bool clear, bool isTime, Mission newMission)
    {
        HandleMission(mWarrior, flag, clear, isTime, newMission);
    }
    /// <summary>
    /// 任務放棄紀錄用，因為放棄時會有兩個Flag送來
    /// </summary>
    public void SetGiveUpMission(ushort flag)
    {
        mGiveFlag = flag;
    }

    private void ClearGiveUpFlag()
    {
        mGiveFlag = 0;
    }



    public bool MissionIsNull(UI_Mission Mission)
    {
        return Mission.Mission == null;
    }

    #region helper method

    public bool CheckMainMissionFlagRange(ushort ID)
    {
        // Both bounds are exclusive, so this accepts 9001 to 10999.
        return ID > 9000 && ID < 11000;
    }

    public bool CheckCountryMissionFlagRange(ushort ID)
    {
        // The lower bound is exclusive and the upper is inclusive, so this accepts 12001 to 13000.
        return ID > 12000 && ID <= 13000;
    }

    #endregion

    /// <summary>
    /// 因程式邏輯取代資料
    /// </summary>
    public void CleanData()
    {
        // Empties all five slots and the give-up marker. The handler table and the watcher
        // registration stay in place.
        mMainMission.Clear();
        mCountryMission.Clear();
        mWishMission.Clear();
        mDungeon.Clear();
        mWarrior.Clear();
        ClearGiveUpFlag();
    }

    #region 觀察者方法

    public void OnStateChange(sDynamicNotify state)
    {
        // An sOpt of 0 clears the flag's mission, and any other value adds, advances or times it.
        if (state.sOpt == 0)
            SetMission(ref state.sDyn, true);
        else
            SetMission(ref state.sDyn, false);
    }

    #endregion
}
