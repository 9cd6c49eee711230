/*
 * Runs in-game tutorials one at a time. RunTeach picks a tutorial record and its first step from
 * GData, skipping ones whose check flag the player already holds, and queues them as SaveTeachInfo
 * entries. OpenTeachUI dequeues an entry into the current tutorial and step only while both
 * current IDs are 0, then opens the teach UI. SetTeachCondition arms what the current step waits
 * for. Button arrows, UI open/close and dynamic-flag notifications, battle callbacks, or the
 * arming itself then call NextStep. NextStep either queues the following step or, on the last
 * step, calls SendTeachEnd, which clears the tutorial and opens the next queued or new-hand
 * tutorial.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public partial class TeachSys : Singleton<TeachSys>, IWatcher<sUIEvent>, IWatcher<sDynamicNotify>, IWatcher<ESceneStatus>
{
    /// <summary>
    /// Teach flags must fall in 751..850 inclusive; flags outside this range are neither sent to
    /// the server nor added locally.
    /// </summary>
    public const ushort TEACH_MIN_FLAGE = 751;
    public const ushort TEACH_MAX_FLAGE = 850;

    /// <summary>
    /// Once the player holds this flag, HaveTeachFlag is true and the new-hand scan finds nothing.
    /// RunTeach adds it when OpenTeach is false.
    /// </summary>
    public static ushort TEACH_ENDLOCK_FLAGE = 806;

    /// <summary>
    /// When a step waits for this UI to open, the teach UI is raised to MaxOnTop. When this UI
    /// closes, the teach UI returns to Top.
    /// </summary>
    const int TOP_LAYER_UI_ID = 1;

    public int ErrorClick = 0;
    public bool TeachError = false;
    /// <summary>
    /// When false, RunTeach starts nothing, adds the end-lock flag and runs the caller's callback
    /// at once.
    /// </summary>
    public bool OpenTeach = true;

    public int MAX_CLICK_ERRORNUM = 15;

    bool mIsTeach = false;
    /// <summary>
    /// Set by ClearTeach with functionclick. The next NextStep whose step has a nonzero NextID
    /// consumes it and returns without advancing. It is cleared on logout and on a last step.
    /// </summary>
    bool mIsFunctionClick = false;
    /// <summary>
    /// Counts shown steps of the current tutorial and is reset to 0 by ClearTeach. When NextStep
    /// raises it to 1, the same step ID is queued again instead of NextID.
    /// </summary>
    int mTeachStep = 0;
    public bool HaveTeachFlag
    {
        get { return Singleton<GPlayerData>.Inst.CheckFlagAy(TEACH_ENDLOCK_FLAGE); }
    }

    public bool IsTeach
    {
        get
        {
            return mIsTeach;
        }
    }
    public int TeachStep
    {
        get
        {
            return mTeachStep;
        }
    }
    /// <summary>
    /// Carried with each queued entry and run by ClearTeach unless it is clearing for logout.
    /// </summary>
    System.Action mCallBack;
    ETeachKind mTeachKind = ETeachKind.None;
    ETeachCondition mTeachCondition = ETeachCondition.None;
    sTeachInfo mTeachInfo = new sTeachInfo();
    sTeachStepInfo mTeachStepInfo = new sTeachStepInfo();
    sTeachInfo[] mTeachInfoAy;
    /// <summary>
    /// Value parsed from the step's V1. It is a UI ID for OpenUI/CloseUI, a dynamic ID for
    /// GetDynamic, a target for BattleSelectTarget, or a lock switch for BattleCountdownLock. -1
    /// means no value is armed.
    /// </summary>
    int mEventValue = -1;
    /// <summary>
    /// When a Button step's V4 equals this mark, the mark is stripped from V1 before the object
    /// lookup.
    /// </summary>
    readonly string TARGET_MARK = "Target";
    /// <summary>
    /// Pending tutorial steps in arrival order. An entry is taken only when no tutorial or step is
    /// current.
    /// </summary>
    Queue<SaveTeachInfo> mTeachQueue = new Queue<SaveTeachInfo>();
    /// <summary>
    /// Scratch results for RunTeach, so checking a new tutorial never overwrites the one in
    /// progress.
    /// </summary>
    sTeachInfo mTempTeachInfo = new sTeachInfo();
    sTeachStepInfo mTempTeachStepInfo = new sTeachStepInfo();

    /// <summary>
    /// Tutorial to start on the next LeaveEvent scene status; 0 means none and 65535 means the
    /// new-hand scan.
    /// </summary>
    ushort mEventTeachID = 0;

    /// <summary>
    /// Queue entries keep only IDs; OpenTeachUI re-reads the full records from GData when it
    /// dequeues them.
    /// </summary>
    public class SaveTeachInfo
    {
        public ushort TeackID;
        public ushort TeackStepID;
        public System.Action CallBack;
        public SaveTeachInfo(ushort id, ushort stepid, System.Action callback = null)
        {
            TeackID = id;
            TeackStepID = stepid;
            CallBack = callback;
        }
    }

    public sTeachInfo TeachInfo
    {
        get
        {
            return mTeachInfo;
        }
    }
    public sTeachStepInfo TeachStepInfo
    {
        get
        {
            return mTeachStepInfo;
        }
    }

    /// <summary>
    /// 檢查新手教學開啟的條件
    /// </summary>
    sTeachInfo GetTeach()
    {
        // An empty record (ID 0) is the "no tutorial" result used throughout.
        if (HaveTeachFlag)
            return new sTeachInfo();

        // The snapshot is built once from GData's values, and the scan then follows that fixed
        // order.
        if (mTeachInfoAy == null)
        {
            mTeachInfoAy = new sTeachInfo[Singleton<GData>.Inst.TeachInfoAy.Count];
            Singleton<GData>.Inst.TeachInfoAy.Values.CopyTo(mTeachInfoAy, 0);
        }

        // Returns the first open NewHand tutorial with a nonzero ID and check flag that the player
        // has not yet earned.
        for (int i = 0; i < mTeachInfoAy.Length; i++)
        {
            if (mTeachInfoAy[i].ID == 0) continue;
            if (mTeachInfoAy[i].IsOpen == 0) continue;
            if (mTeachInfoAy[i].CheckFlag == 0) continue;
            if (mTeachInfoAy[i].TeachKind != (int)ETeachKind.NewHand) continue;

            if (Singleton<GPlayerData>.Inst.CheckFlagAy(mTeachInfoAy[i].CheckFlag))
                continue;

            return mTeachInfoAy[i];
        }

        return new sTeachInfo();
    }

    /// <summary>
    /// Unlike the scan, this skips only closed, empty or already-flagged tutorials and does not
    /// check the kind.
    /// </summary>
    sTeachInfo GetTeach(ushort idx)
    {
        sTeachInfo teach = Singleton<GData>.Inst.GetTeachInfo(idx);

        if (teach.ID == 0 || teach.IsOpen == 0)
            return new sTeachInfo();

        if (Singleton<GPlayerData>.Inst.CheckFlagAy(teach.CheckFlag))
            return new sTeachInfo();

        return teach;
    }

    /// <summary>
    /// 檢查此次教學步驟需求
    /// </summary>
    sTeachStepInfo GetTeachStep(ushort idx, ushort dyID = 0, int dyIdx = 0)
    {
        // Accepts a step with no dynamic requirement, or one whose dynamic ID and status match.
        // When the ID matches but the step's status is lower, it follows NextID. For example, if a
        // step needs dynamic 9 at status 1 and dyID 9, dyIdx 3 are passed, its NextID is tried
        // next and is returned once a step needs status 3. Any other mismatch returns an empty
        // step.
        D.log(string.Format("*** ~~~ Teach_CheckTeachStep : {0} _ DYid : {1} _ DYidx : {2} ~~~ ***", idx, dyID, dyIdx));

        sTeachStepInfo teachStep = Singleton<GData>.Inst.GetTeachStepInfo(idx);
        if (teachStep.CheckDynamic.ID == 0)
            return teachStep;

        if (teachStep.CheckDynamic.ID == dyID && teachStep.CheckDynamic.Status == dyIdx)
            return teachStep;

        if (teachStep.CheckDynamic.ID == dyID && teachStep.CheckDynamic.Status < dyIdx)
            return GetTeachStep(teachStep.NextID, dyID, dyIdx);

        return new sTeachStepInfo();
    }

    /// <summary>
    /// Zeroes the current IDs, which lets OpenTeachUI take the next queued entry. mTeachStep and
    /// mIsTeach are left unchanged.
    /// </summary>
    void ClearTeachEvent()
    {
        mTeachInfo.ID = 0;
        mTeachStepInfo.ID = 0;
        mTeachKind = ETeachKind.None;
        mTeachCondition = ETeachCondition.None;
        mEventValue = -1;
        ErrorClick = 0;
    }

    /// <summary>
    /// With functionclick, the tutorial's own check flag is sent with the same request a
    /// SendGetFlag step uses. It is sent only if in range and logged in.
    /// </summary>
    public void ClearTeach(bool logout = false, bool functionclick = false)
    {
        if (functionclick)
        {
            mIsFunctionClick = true;

            ushort idx = mTeachInfo.CheckFlag;
            if (idx >= TEACH_MIN_FLAGE && idx <= TEACH_MAX_FLAGE)
            {
                if (LoginManager.Inst.IsLogin)
                {
                    TPacket.PushWord(idx);
                    GSocket.SendMsg(4, 55, true);
                }
            }
        }


        // Reads as functionclick OR (not logout AND a Funtion-kind tutorial); the notice includes
        // the tutorial's title text.
        if (functionclick || !logout && mTeachInfo.TeachKind == (int)ETeachKind.Funtion)
        {
            //訊息文字
            GMessage.Inst.ShowMessage(EMessageType.Notification, 
                string.Format(GText.Get(230287), GText.Get(mTeachInfo.TitleNo)));
        }

        if (logout)
            mIsFunctionClick = false;

        mIsTeach = false;
        mTeachStep = 0;
        mTeachInfo = new sTeachInfo();
        mTeachStepInfo = new sTeachStepInfo();
        
        // The callback runs after the current records are emptied, so it can start another
        // tutorial.
        if (!logout && mCallBack != null)
        {
            mCallBack();
        }

        // If the callback opened another tutorial, the IDs are nonzero again, so its callback and
        // the teach UI are kept.
        if (mTeachInfo.ID == 0 && mTeachStepInfo.ID == 0)
        {
            mCallBack = null;
            ClearTeachEvent();
            UGUIManager.Inst.CloseUI(56);
        }
    }

    /// <summary>
    /// Picks a tutorial of the given kind, queues its first valid step and opens it if nothing else
    /// is running. The callback runs at once when nothing can be started.
    /// </summary>
    public void RunTeach(ETeachKind kind, ushort idx = 0, System.Action callback = null)
    {
        if (!OpenTeach)
        {
            Singleton<GPlayerData>.Inst.AddFlag(TEACH_ENDLOCK_FLAGE);

            if (callback != null)
            {
                callback();
            }

            return;
        }
        switch (kind)
        {
            case ETeachKind.NewHand:
                {
                    // The new-hand path ignores idx and scans for the next unfinished tutorial.
                    // When none is left, it hands over to LvUpGuideSys.
                    mTempTeachInfo = GetTeach();
                    if (mTempTeachInfo.ID == 0)
                    {
                        Singleton<LvUpGuideSys>.Inst.AddShowTeach();
                    }
                }
                break;
            default:
                // Other kinds need an explicit ID; 0 gives an empty record, so only the callback
                // runs.
                if (idx != 0)
                {
                    mTempTeachInfo = GetTeach(idx);
                }
                else
                {
                    mTempTeachInfo = new sTeachInfo();
                }
                break;
        }

        UI051_MissionNavigation ui = (UGUIManager.Inst.GetUIComponent(UGUIManager.UI_ID.NAVIGATION) as UI051_MissionNavigation);
        // With the navigation UI present outside the new-hand battle, the step must match the main
        // mission's flag and step. With no main mission, no step starts.
        if (ui && !NewHandBattle.isNewHand)
        {
            if (Singleton<MissionNavInfoSys>.Inst.MainMission.Mission != null)
            {
                mTempTeachStepInfo = GetTeachStep(mTempTeachInfo.StepNo, Singleton<MissionNavInfoSys>.Inst.MainMission.Mission.conditionData.FlagID,
                              Singleton<MissionNavInfoSys>.Inst.MainMission.Step);
            }
            else
            {
                mTempTeachStepInfo = new sTeachStepInfo();
            }
        }
        else
        {
            // Here dyID and dyIdx are 0, so steps tied to a nonzero dynamic are rejected.
            mTempTeachStepInfo = GetTeachStep(mTempTeachInfo.StepNo);
        }

        if (mTempTeachInfo.ID == 0 || mTempTeachStepInfo.ID == 0)
        {
            if (callback != null)
            {
                callback();
            }

            return;
        }

        // If another tutorial is current, this entry waits in the queue until SendTeachEnd opens
        // it.
        mTeachQueue.Enqueue(new SaveTeachInfo(mTempTeachInfo.ID, mTempTeachStepInfo.ID, callback));

        D.log(string.Format("Teach_Run : {0} Step : {1} StepNo : {2}", mTempTeachInfo.ID, mTeachStep, mTempTeachStepInfo.ID));
        OpenTeachUI();
    }

    public void NextStep()
    {
        // A SendGetFlag step that sets the end-lock flag also shows a closing notice.
        if (mTeachCondition == ETeachCondition.SendGetFlag)
        {
            ushort flag = (ushort)StringUtil.ToInt(mTeachStepInfo.V1);
            if (flag == TEACH_ENDLOCK_FLAGE)
            {
                GMessage.Inst.ShowMessage(EMessageType.Notification, 
                    GText.Get(230289)      
                    );
            }
        }

        // NextID 0 marks the last step, so the tutorial ends instead of advancing.
        if (mTeachStepInfo.NextID == 0)
        {
            mIsFunctionClick = false;
            SendTeachEnd();
        }
        else
        {
            if (mIsFunctionClick)
            {
                mIsFunctionClick = false;
                return;
            }
            // If ModelTalk is nonzero, OpenTeachUI leaves the count at 0, so the first advance
            // re-queues the same step at count 1. If ModelTalk is 0, the count already starts at
            // 1, so advances queue NextID.
            mTeachStep++;
            if (mTeachStep == 1)
            {
                mTeachQueue.Enqueue(new SaveTeachInfo(mTeachInfo.ID, mTeachStepInfo.ID, mCallBack));
                D.log(string.Format("Teach_NextStep : {0} Step : {1} StepNo : {2}", mTeachInfo.ID, mTeachStep, mTeachStepInfo.ID));
            }
            else
            {
                mTeachQueue.Enqueue(new SaveTeachInfo(mTeachInfo.ID, mTeachStepInfo.NextID, mCallBack));
                D.log(string.Format("Teach_NextStep : {0} Step : {1} StepNo : {2}", mTeachInfo.ID, mTeachStep, mTeachStepInfo.NextID));
            }
            // Must follow the enqueue, which reads the current IDs. Zeroing them lets OpenTeachUI
            // accept the entry just queued.
            ClearTeachEvent();
            OpenTeachUI();
        }
    }

    public void OpenTeachUI()
    {
        if (mTeachQueue.Count == 0)
            return;

        // Refuses while a tutorial or step is current, so only one is shown at a time.
        if (mTeachInfo.ID != 0 || mTeachStepInfo.ID != 0)
            return;

        mIsTeach = true;

        SaveTeachInfo teachinfo = mTeachQueue.Dequeue();
        mTeachInfo = Singleton<GData>.Inst.GetTeachInfo(teachinfo.TeackID);
        mTeachStepInfo = Singleton<GData>.Inst.GetTeachStepInfo(teachinfo.TeackStepID);
        mCallBack = teachinfo.CallBack;

        mTeachKind = EnumUtil.ToEnum<ETeachKind>(mTeachInfo.TeachKind);

        // A tutorial without ModelTalk skips count 0 and starts at step 1.
        if (mTeachStep == 0 && mTeachInfo.ModelTalk == 0)
            mTeachStep++;

        D.log(string.Format("Teach_OpenUI : {0} Step : {1} StepNo : {2}", mTeachInfo.ID, mTeachStep, mTeachStepInfo.ID));
        UGUIManager.Inst.OpenUI(UGUIManager.UI_ID.TEACH);
    }

    /// <summary>
    /// 開始教學前判斷是否需等待動作
    /// </summary>
    public void SetTeachCondition(Button Arrow_Button, UnityEngine.Events.UnityAction action)
    {
        if (mTeachStepInfo.ID == 0)
            return;
        int conditionKind = mTeachStepInfo.ConditionKind;
        mTeachCondition = EnumUtil.ToEnum<ETeachCondition>(conditionKind);
        switch (mTeachCondition)
        {
            case ETeachCondition.EveryClick:
                break;
            case ETeachCondition.Button:
                string str = mTeachStepInfo.V4.Equals(TARGET_MARK) ? mTeachStepInfo.V1.Replace(TARGET_MARK, string.Empty) : mTeachStepInfo.V1;

                // GameObject.Find only finds active objects. If the object, its Button or its
                // click event is missing, the arrow's onClick is left unchanged.
                GameObject go = GameObject.Find(str);
                if (go)
                {
                    Button btn = go.GetComponent<Button>();
                    if (btn)
                    {
                        Button.ButtonClickedEvent click = btn.onClick;
                        if (click != null)
                        {
                            // The arrow gets its own click event that invokes the real button's,
                            // so a tap on the arrow also triggers the target button's handlers.
                            Arrow_Button.onClick = new Button.ButtonClickedEvent();
                            Arrow_Button.onClick.AddListener(click.Invoke);
                            // During the new-hand battle, only the target's click is forwarded and
                            // the given action is not added.
                            if (!NewHandBattle.isNewHand)
                            {
                                Arrow_Button.onClick.AddListener(action);
                            }
                        }
                    }
                }
                break;
            case ETeachCondition.OpenUI:
                mEventValue = StringUtil.ToInt(mTeachStepInfo.V1);

                // The UI may already be open before the step is armed, so the step advances
                // immediately instead of waiting for a notification.
                if (UGUIManager.Inst.IsUIVisible(mEventValue))
                {
                    if (mEventValue == TOP_LAYER_UI_ID)
                        UGUIManager.Inst.SetUILayer(UGUIManager.UI_ID.TEACH, EUILayer.MaxOnTop);
                    NextStep();
                }
                break;
            case ETeachCondition.CloseUI:
                mEventValue = StringUtil.ToInt(mTeachStepInfo.V1);
                break;
            case ETeachCondition.GetDynamic:
                mEventValue = StringUtil.ToInt(mTeachStepInfo.V1);
                break;
            case ETeachCondition.SendGetFlag:
                // The step does not advance here; NextStep must come from elsewhere after the flag
                // is sent.
                ushort idx = (ushort)StringUtil.ToInt(mTeachStepInfo.V1);
                if (idx >= TEACH_MIN_FLAGE && idx <= TEACH_MAX_FLAGE)
                {
                    if (LoginManager.Inst.IsLogin)
                    {
                        TPacket.PushWord(idx);
                        GSocket.SendMsg(4, 55, true);
                    }
                }
                else
                {
                    D.error("Add Teach Flag Over Range");
                }
                break;
            case ETeachCondition.ClientGetFlag:
                // The flag is set only locally, and the step advances even when the flag is out of
                // range.
                ushort idx2 = (ushort)StringUtil.ToInt(mTeachStepInfo.V1);
                if (idx2 >= TEACH_MIN_FLAGE && idx2 <= TEACH_MAX_FLAGE)
                {
                    Singleton<GPlayerData>.Inst.AddFlag(idx2);
                }
                else
                {
                    D.error("Add Teach ClientFlag Over Range");
                }
                NextStep();
                break;
            case ETeachCondition.WaitBattleSelectBtn:
                break;
            case ETeachCondition.BattleCountdownLock:
                mEventValue = StringUtil.ToInt(mTeachStepInfo.V1);
                // V1 of 1 locks the battle countdown; any other value unlocks it.
                BattleActShow.Inst.IsLock = mEventValue == 1 ? true : false;
                NextStep();
                break;
            case ETeachCondition.BattleSelectTarget:
                mEventValue = StringUtil.ToInt(mTeachStepInfo.V1);
                break;
            case ETeachCondition.BattleAutoBtn:
                // V1 of 1 turns auto battle on, and the battle UI is updated if it exists.
                Singleton<SettingSys>.Inst.autoBattle = StringUtil.ToInt(mTeachStepInfo.V1) == 1 ? true : false;
                UI011_Battle ui = UGUIManager.Inst.GetUIComponent(UGUIManager.UI_ID.BATTLE) as UI011_Battle;
                if (ui)
                {
                    ui.SetAuto(Singleton<SettingSys>.Inst.autoBattle);
                }
                NextStep();
                break;
        }
    }

    /// <summary>
    /// 開始教學前的動作
    /// </summary>
    public void DoTeachCondition()
    {
        if (mTeachStepInfo.ID == 0)
            return;
        int conditionKind = mTeachStepInfo.ConditionKind;
        mTeachCondition = EnumUtil.ToEnum<ETeachCondition>(conditionKind);
        switch (mTeachCondition)
        {
            case ETeachCondition.Button:
                int v2 = StringUtil.ToInt(mTeachStepInfo.V2);
                if (v2 != 1)
                    break;
                // The byte cast wraps V3 modulo 256, so 300 selects slot 44.
                ushort idx = (byte)StringUtil.ToInt(mTeachStepInfo.V3);
                Singleton<BagSys>.Inst.BagUI.ItemInfoDisplay(idx);
                Singleton<BagSys>.Inst.NowSelect = idx;
                Singleton<BagSys>.Inst.BagUI.SelectBoxUpDate();
                break;
        }
    }

    /// <summary>
    /// True : 可進行點擊
    /// </summary>
    public bool CheckTeachCondition(params object[] content)
    {
        if (mTeachStepInfo.ID == 0)
            return true;
        bool flag = true;
        switch (mTeachCondition)
        {
            case ETeachCondition.BattleSelectTarget:
                if (content.Length != 1)
                    return false;
                flag = mEventValue == (int)content[0];
                if (flag)
                {
                    NextStep();
                }
                break;
        }
        return flag;
    }

    /// <summary>
    /// 開始教學結束時的結尾動作
    /// </summary>
    public void SendTeachEnd()
    {
        // The finished tutorial is cleared, then a queued one opens if there is one.
        if (mTeachQueue.Count != 0)
        {
            ClearTeach(false, false);
            OpenTeachUI();
        }
        else
        {
            // A new-hand tutorial chains to the next unfinished new-hand one, except during the
            // new-hand battle.
            if (mTeachKind == ETeachKind.NewHand)
            {
                ClearTeach(false, false);
                if (!NewHandBattle.isNewHand)
                {
                    RunTeach(ETeachKind.NewHand);
                }
            }
            else
            {
                ClearTeach(false ,false);
            }
        }
    }

    public void OnStateChange(sUIEvent state)
    {
        if (state.Action == EUIAct.OpenUI)
        {
            if (mTeachCondition == ETeachCondition.OpenUI)
            {
                if (mEventValue == state.UID)
                {
                    if (state.UID == TOP_LAYER_UI_ID)
                        UGUIManager.Inst.SetUILayer(UGUIManager.UI_ID.TEACH, EUILayer.MaxOnTop);
                    NextStep();
                }
            }
        }
        else if (state.Action == EUIAct.CloseUI)
        {
            // Closing the top-layer UI lowers the teach UI whatever the current condition is.
            if (state.UID == TOP_LAYER_UI_ID)
                UGUIManager.Inst.SetUILayer(UGUIManager.UI_ID.TEACH, EUILayer.Top);
            if (mTeachCondition == ETeachCondition.CloseUI)
            {
                if (mEventValue == state.UID)
                {
                    NextStep();
                }
            }
        }
    }

    public void OnStateChange(sDynamicNotify state)
    {
        switch (state.sOpt)
        {
            // Only added dynamics can complete a GetDynamic step.
            case EFlagOperation.Add:
                if (mTeachCondition == ETeachCondition.GetDynamic && mEventValue == state.sDyn.ID)
                {
                    NextStep();
                }
                break;
        }
    }

    public void OnStateChange(ESceneStatus state)
    {
        switch (state)
        {
            case ESceneStatus.LeaveEvent:
                RunEventTeach();
                break;
        }
    }

    /// <summary>
    /// Called from battle code to complete a step waiting for the battle select button.
    /// </summary>
    public void BattleBtnRunIn()
    {
        if (mTeachCondition == ETeachCondition.WaitBattleSelectBtn)
        {
            NextStep();
        }
    }

    /// <summary>
    /// Subscribes to UI, dynamic-flag and scene-status notifications that drive step completion.
    /// </summary>
    protected override void Init()
    {
        mEventTeachID = 0;

        Singleton<NotifyManager>.Inst.Register((IWatcher<sUIEvent>)this);
        Singleton<NotifyManager>.Inst.Register((IWatcher<sDynamicNotify>)this);
        Singleton<NotifyManager>.Inst.Register((IWatcher<ESceneStatus>)this);
    }

    protected override void OnDestroyInst()
    {
        // NotifyManager may be destroyed first, so unregistering is skipped then.
        if (Singleton<NotifyManager>.IsExist)
        {
            Singleton<NotifyManager>.Inst.UnRegister((IWatcher<ESceneStatus>)this);
            Singleton<NotifyManager>.Inst.UnRegister((IWatcher<sUIEvent>)this);
            Singleton<NotifyManager>.Inst.UnRegister((IWatcher<sDynamicNotify>)this);
        }
    }

    public void SetEventTeach(ushort teachID)
    {
        mEventTeachID = teachID;
    }

    void RunEventTeach()
    {
        if (mEventTeachID == 0)
            return;

        // Cleared before running, so each stored tutorial starts at most once.
        ushort teachID = mEventTeachID;
        mEventTeachID = 0;

        // 65535 triggers the new-hand scan; any other ID runs as a Funtion tutorial.
        if (teachID == 65535)
        {
            RunTeach(ETeachKind.NewHand);
        }
        else
        {
            RunTeach(ETeachKind.Funtion, teachID);
        }
    }
}
