/// <summary>
/// Drives automatic dungeon play once per frame: AutoDungeonSys.Update calls CheckStage, which
/// chooses an EAutoStage from battle, event and navigation status, writes it to the FSM's Event and
/// then ticks the FSM. While the FSM sits in a wait state or ExitScene, CheckStage skips that
/// choice and only ticks, so those states move on by setting e.Event themselves. Notifications
/// about main-role actions and scene status turn the system off or force ExitScene. AutoMaskChange
/// shows a spinner UI and, when its 3000 ms timer fires, closes and reopens it.
/// </summary>
class AutoDungeon_BattleStart : AutoDungeon_None
{
    public UI011_Battle ui011;
    public override void Execute(FSM<EAutoStage> e)
    {
        // Auto battle is switched on only when the battle UI is found, visible and not already in
        // auto mode; otherwise the state is left as is and CheckStage chooses again next frame.
        if (MonoSingleton<UGUIManager>.Inst.TryGetUI<UI011_Battle>((int)EUINum.UI011_Battle, out ui011))
        {
            if (ui011.Visible)
            {
                if (!MonoSingleton<BattleActShow>.Inst.IsAuto)
                {
                    ui011.ChangeAutoBattle();
                    // Moving to WaitBattleEnd makes CheckStage only tick the FSM, so the auto
                    // toggle is not pressed a second time during the same battle.
                    e.Event = EAutoStage.WaitBattleEnd;
                }
            }
        }
    }
}
class AutoDungeon_InBattle : AutoDungeon_None
{

}
class AutoDungeon_WaitBattleEnd : AutoDungeon_None
{
    public override void Execute(FSM<EAutoStage> e)
    {
        if (!MonoSingleton<BattleSys>.Inst.IsInBattle)
        {
            // Returning to Start, which is not a wait state, hands the choice of stage back to
            // CheckStage on the next frame.
            e.Event = EAutoStage.Start;
        }
    }
}
class AutoDungeon_ExitScene : AutoDungeon_None
{
    public override void Execute(FSM<EAutoStage> e)
    {
        // ExitScene is set by the scene-exit notification; it moves to the load wait only once
        // SceneSys reports that loading is no longer complete.
        if (!MonoSingleton<SceneSys>.Inst.IsLoadingComplete)
        {
            e.Event = EAutoStage.WaitSceneLoad;
        }
        //换场景检测
    }
}
class AutoDungeon_WaitSceneLoad : AutoDungeon_None
{
    public override void Execute(FSM<EAutoStage> e)
    {
        if (MonoSingleton<SceneSys>.Inst.IsLoadingComplete)
        {
            e.Event = EAutoStage.Start;
        }
    }
}
class AutoDungeonFSM : FSM<EAutoStage>
{
    public AutoDungeonFSM()
    {
        // Each EAutoStage value gets one state object; AutoDungeon_InBattle has an empty body, so
        // it behaves as its base AutoDungeon_None.
        SetState(EAutoStage.None, new AutoDungeon_None());
        SetState(EAutoStage.Idle, new AutoDungeon_Idle());
        SetState(EAutoStage.Start, new AutoDungeon_Start());
        SetState(EAutoStage.Navigation, new AutoDungeon_Navigation());
        SetState(EAutoStage.EnterEvent, new AutoDungeon_EnterEvent());
        SetState(EAutoStage.WaitEventEnd, new AutoDungeon_WaitEventEnd());
        SetState(EAutoStage.BattleStart, new AutoDungeon_BattleStart());
        SetState(EAutoStage.InBattle, new AutoDungeon_InBattle());
        SetState(EAutoStage.WaitBattleEnd, new AutoDungeon_WaitBattleEnd());
        SetState(EAutoStage.ExitScene, new AutoDungeon_ExitScene());
        SetState(EAutoStage.WaitSceneLoad, new AutoDungeon_WaitSceneLoad());
    }
    public override void UpdateState()
    {
        base.UpdateState();
    }
}
public class AutoDungeonSys : MonoSingleton<AutoDungeonSys>, IWatcher<EMainRoleAction>, IWatcher<ESceneStatus>
{
    public bool AutoSwitch = false;
    UI051_MissionNavigation ui051;
    AutoDungeonFSM mFSM = new AutoDungeonFSM();
    public void AutoSysSwitchOn(bool bol)
    {
        // Outside a dungeon the request is ignored: the switch is forced off, the FSM is sent to
        // None, and the navigation UI is not refreshed.
        if (MonoSingleton<DungeonSys>.Inst.InDungeon)
        {
            AutoSwitch = bol; AutoUIShow();
        }
        else
        {
            AutoSwitch = false;
            ChangeStage(EAutoStage.None);
        }
    }
    void AutoUIShow()
    {
        // ui051 is cached after the first successful lookup; if the lookup fails it stays null and
        // is retried on the next call.
        if (ui051 == null)
        {
            if (MonoSingleton<UGUIManager>.Inst.TryGetUI<UI051_MissionNavigation>((int)EUINum.UI051_MissionNavigation, out ui051))
            {
                ui051.SetAutoShow(AutoSwitch);
            }
        }
        else
        {
            ui051.SetAutoShow(AutoSwitch);
        }
    }
    private void Update()
    {
        CheckStage();
    }
    void CheckStage()
    {
        // While any follow NPC exists nothing runs, not even the FSM tick.
        if (MonoSingleton<NpcManager>.Inst.FollowNpcCount != 0)
        {
            return;
        }
        if (!AutoSwitch)
        {
            return;
        }
        // Being dead while still in a dungeon only clears AutoSwitch and refreshes the UI; having
        // left the dungeon also resets the FSM to None.
        if (MonoSingleton<DungeonSys>.Inst.isDead || !MonoSingleton<DungeonSys>.Inst.InDungeon)
        {
            AutoSysSwitchOn(false);
            return;
        }
        // These states advance themselves, so the stage choice below is skipped to keep it from
        // overwriting them.
        if (mFSM.GetCurrentState is AutoDungeon_WaitBattleEnd || mFSM.GetCurrentState is AutoDungeon_WaitEventEnd||mFSM.GetCurrentState is AutoDungeon_WaitSceneLoad||mFSM.GetCurrentState is AutoDungeon_ExitScene)
        {
            mFSM.UpdateState();
            return;
        } 
        // The checks run in priority order: battle, then event, then navigation, else Start; for
        // example, being in an event while navigating gives EnterEvent.
        if (MonoSingleton<BattleActShow>.Inst.BattleStatus == EBattleStatus.Start)
        {
            ChangeStage(EAutoStage.BattleStart);
        }
        else if (Singleton<TSM_EventManager>.Inst.InEvent)
        {
            ChangeStage(EAutoStage.EnterEvent);
        }
        else if (MonoSingleton<PlayerManager>.Inst.Self.isNavigation)
        {
            ChangeStage(EAutoStage.Navigation);
        }
        else
        {
            ChangeStage(EAutoStage.Start);
        }
        mFSM.UpdateState();
    }
    void ChangeStage(EAutoStage stage)
    {
        mFSM.Event = stage;
    }
    public void CloseCurrentAutoBattale()
    {
        // Placing the FSM in WaitBattleEnd stops CheckStage from choosing a stage until BattleSys
        // reports the battle over.
        ChangeStage(EAutoStage.WaitBattleEnd);
    }
    protected override void Init()
    {
        // The casts select which watcher interface each registration is for, so both notification
        // types reach this object.
        Singleton<NotifyManager>.Inst.Register((IWatcher<EMainRoleAction>)this);
        Singleton<NotifyManager>.Inst.Register((IWatcher<ESceneStatus>)this);
    }
    protected override void OnDestroyInst()
    {
        Singleton<NotifyManager>.Inst.UnRegister((IWatcher<EMainRoleAction>)this);
        Singleton<NotifyManager>.Inst.UnRegister((IWatcher<ESceneStatus>)this);
    }
    public void AutoSysInit()
    {
        mFSM.Event = EAutoStage.None;
    }

    public void OnStateChange(EMainRoleAction state)
    {
        // Any main-role action other than StartNavigation turns the auto system off if it is on.
        if(state!= EMainRoleAction.StartNavigation)
        {
            if (AutoSwitch)
            {
                AutoSysSwitchOn(false);
            }
        }
    }
    public void OnStateChange(ESceneStatus state)
    {
        if (state == ESceneStatus.ExitScene)
        {
            if (AutoSwitch)
            {
                // The scene exit forces ExitScene only while auto mode is on, overriding whatever
                // stage was running.
                mFSM.Event = EAutoStage.ExitScene;
            }
        }
    }
}
public class AutoMaskChange : Singleton<AutoMaskChange>//自动战斗制造假通信循环
{
    /// <summary>
    /// Interval value in milliseconds, as System.Timers.Timer expects.
    /// </summary>
    const double Time = 3000;
    System.Timers.Timer mTimer;
    System.Threading.SynchronizationContext mMainThread;
    public void Open()
    {
        mTimer.Start();
        if (!MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.Spinner))
        {
            MonoSingleton<UGUIManager>.Inst.OpenUI(EUINum.Spinner, GUtil.ToInt(UI003_QuickLoading.eQuickLoginKind.Mask));
        }
    }
    public void Close()
    {
        mTimer.Stop();
        if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.Spinner))
        {
            MonoSingleton<UGUIManager>.Inst.CloseUI(EUINum.Spinner, true);
        }
    }
    void ChangeMask(object sender, System.Timers.ElapsedEventArgs e)
    {
        // The spinner is reopened only if it is still showing; the timer is then stopped, so each
        // Open yields at most one reopen.
        if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.Spinner))
        {
            MonoSingleton<UGUIManager>.Inst.CloseUI(EUINum.Spinner, true);
            MonoSingleton<UGUIManager>.Inst.OpenUI(EUINum.Spinner);
        }
        mTimer.Stop();
    }
    protected override void Init()
    {
        base.Init();
        mTimer = new System.Timers.Timer();
        mTimer.Interval = Time;
        // Setting Enabled starts the timer here in Init, before any call to Open.
        mTimer.Enabled = true;
        // The timer ticks on a pool thread; each tick is posted to the thread that made this
        // singleton (the main thread), since the engine's UI is touched there only.
        mMainThread = System.Threading.SynchronizationContext.Current ?? new System.Threading.SynchronizationContext();
        mTimer.Elapsed += (sender, e) => mMainThread.Post(state => ChangeMask(sender, e), null);
    }
    protected override void OnDestroyInst()
    {
        base.OnDestroyInst();
        mTimer.Close();
        mTimer.Dispose();
        mTimer = null;
    }
}
