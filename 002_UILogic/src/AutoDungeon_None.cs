/// <summary>
/// A small state machine for automatic dungeon runs, where each class is one EAutoStage state and
/// Execute advances it by setting e.Event. Idle and Navigation inherit the empty methods. Start
/// presses UI 51's main navigation button when the scene can change, EnterEvent waits for an event
/// with its tween showing, and WaitEventEnd returns to Start once both end.
/// </summary>
class AutoDungeon_None : IState<EAutoStage> {
    public virtual void Enter(FSM<EAutoStage> e) {
    }

    public virtual void Execute(FSM<EAutoStage> e) {
    }

    public virtual void Exit(FSM<EAutoStage> e) {
    }
}
class AutoDungeon_Idle : AutoDungeon_None {
}
class AutoDungeon_Start : AutoDungeon_None {
    public UI051_MissionNavigation Ui51;
    public override void Execute(FSM<EAutoStage> e) {
        if(UGUIManager.Inst.TryGetUI(51, out Ui51) && GFunction.CanSceneMove()) {
            Ui51.Button_MainNavigationOnClick();
            e.Event = EAutoStage.Navigation;
        }
    }
}
class AutoDungeon_Navigation : AutoDungeon_None {

}
class AutoDungeon_EnterEvent : AutoDungeon_None {
    public override void Execute(FSM<EAutoStage> e) {
        if (Singleton<TSM_EventManager>.Inst.InEvent && Singleton<TSM_EventManager>.Inst.InTweenShow) {
            e.Event = EAutoStage.WaitEventEnd;
        }
    }
}
class AutoDungeon_WaitEventEnd : AutoDungeon_None {
    public override void Execute(FSM<EAutoStage> e) {
        if (!Singleton<TSM_EventManager>.Inst.InEvent && !Singleton<TSM_EventManager>.Inst.InTweenShow) {
            e.Event = EAutoStage.Start;
        }
    }
}
