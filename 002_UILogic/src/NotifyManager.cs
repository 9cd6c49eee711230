/*
 * Acts as a central event hub. Each payload type has its own Subject channel, and the overloaded
 * Notify, Register and UnRegister methods route to that channel by the argument's compile-time
 * type. Init must create the channels before any call, because each method uses its field
 * directly. Delivery is synchronous and in registration order, handled by Subject. The only added
 * logic is on the countdown channel, which drops calls until about half a second of frame time has
 * built up.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Implementing ISubject once per payload type lets a caller hold this manager as ISubject&lt;T&gt;
/// for one event kind only, with a separate overload set for each type.
/// </summary>
public class NotifyManager : Singleton<NotifyManager>, ISubject<sUIEvent>, ISubject<Plan>,
                        ISubject<RoleAction>,ISubject<SelectRole>, ISubject<sDynamicNotify>,
                        ISubject<sFlagNotify>,ISubject<sLv2nExp4>, ISubject<ESceneStatus>,ISubject<sUrltext>,
                        ISubject<ProgressEvent>,ISubject<EMainRoleAction>,ISubject<sUpdateMove>,ISubject<ESimpleBattleNotify>,ISubject<sNpcNotify>
                        , ISubject<sFixPlayerNotify>, ISubject<WorldMapNotifyEvent>, ISubject<sFade>, ISubject<sLeaderMan>, ISubject<sCountTime>,ISubject<GameTrackMessageBase>
                        ,ISubject<TalkDataNotify>,ISubject<EGameState>
{

    #region 监听器
    /// <summary>
    /// One channel per event type: a watcher registered on one channel never sees payloads from
    /// another, even when both payloads are enums.
    /// </summary>
    private Subject<sUIEvent> mUIEventHandler;
    private Subject<Plan> mPlanHandler;
    private Subject<SelectRole> mSelectRoleHandler;
    private Subject<RoleAction> mRoleActHandler;
    private Subject<sDynamicNotify> mDynamicHandler;
    private Subject<sFlagNotify> mFlagHandler;
    private Subject<sLv2nExp4> mLevelHandler;
    private Subject<ESceneStatus> mPlayerStatusHandler;
    private Subject<sUrltext> mUrlTextHandler;
    private Subject<ProgressEvent> mProgressEventHandler;
    private Subject<EMainRoleAction> mMainRoleAction;
    private Subject<sUpdateMove> mUpdateMove;
    private Subject<UpdateVipLvEvent> mVipLvHandler;
    private Subject<ESimpleBattleNotify> mSimpleBattleHandler;
    private Subject<sNpcNotify> mNpcNotifyHandler;
    private Subject<sFixPlayerNotify> mFixPlayerNotifyHandler;
    private Subject<WorldMapNotifyEvent> mWorldMapNotifyHandler;
    private Subject<sFade> mFadeNotifyHandler;
    private Subject<sLeaderMan> mLeaderManNotifyHandler;
    private Subject<sCountTime> mCountTimeNotifyHandler;
    private Subject<List<sLeaderPlayer>> mLeaderPlayerAyHandler;
    private Subject<GameTrackMessageBase> mGameTrackMessageHandler;
    private Subject<TalkDataNotify> mTalkingDataHandler;
    private Subject<MissionNotifyUIChange> mMissionNotifyUIChangeHandler;
    private Subject<EGameState> mGameStateHandler;
    #endregion

    /// <summary>
    /// Sums the frame time seen by the countdown Notify since it last forwarded. It starts at zero,
    /// so the first countdown event after startup is dropped.
    /// </summary>
    private float mTimeCount = 0.00f;

    /// <summary>
    /// Each channel created here stays null until this runs, so a Register or Notify on that
    /// channel before Init would dereference null.
    /// </summary>
    protected override void Init()
    {
        mUIEventHandler = new Subject<sUIEvent>();
        mPlanHandler = new Subject<Plan>();
        mSelectRoleHandler = new Subject<SelectRole>();
        mRoleActHandler = new Subject<RoleAction>();
        mDynamicHandler = new Subject<sDynamicNotify>();
        mFlagHandler = new Subject<sFlagNotify>();
        mLevelHandler = new Subject<sLv2nExp4>();
        mPlayerStatusHandler = new Subject<ESceneStatus>();
        mUrlTextHandler = new Subject<sUrltext>();
        mProgressEventHandler = new Subject<ProgressEvent>();
        mMainRoleAction = new Subject<EMainRoleAction>();
        mUpdateMove = new Subject<sUpdateMove>();
        mVipLvHandler = new Subject<UpdateVipLvEvent>();
        mSimpleBattleHandler = new Subject<ESimpleBattleNotify>();
        mNpcNotifyHandler = new Subject<sNpcNotify>();
        mFixPlayerNotifyHandler = new Subject<sFixPlayerNotify>();
        mWorldMapNotifyHandler = new Subject<WorldMapNotifyEvent>();
        mFadeNotifyHandler = new Subject<sFade>();
        mLeaderManNotifyHandler = new Subject<sLeaderMan>();
        mCountTimeNotifyHandler = new Subject<sCountTime>();
        mGameTrackMessageHandler = new Subject<GameTrackMessageBase>();
        mTalkingDataHandler = new Subject<TalkDataNotify>();
        mMissionNotifyUIChangeHandler = new Subject<MissionNotifyUIChange>();
        mGameStateHandler = new Subject<EGameState>();
    }

    #region UI监听事件
    /// <summary>
    /// Runs each registered watcher's OnStateChange before returning, on the caller's thread. An
    /// exception from one watcher stops delivery to the watchers after it.
    /// </summary>
    public void Notify(sUIEvent state)
    {
        mUIEventHandler.Notify(state);
    }

    /// <summary>
    /// Subject ignores a second registration of the same watcher, so a screen that registers each
    /// time it opens still gets one call per event.
    /// </summary>
    public void Register(IWatcher<sUIEvent> watch)
    {
        mUIEventHandler.Register(watch);
    }

    public void UnRegister(IWatcher<sUIEvent> watch)
    {
        // Removing a watcher that was never registered is harmless, because the list removal
        // simply finds nothing.
        mUIEventHandler.UnRegister(watch);
    }
    #endregion

    #region 方案监听事件
    /// <summary>
    /// Plan payloads reach only IWatcher&lt;Plan&gt; watchers; a class watching several event kinds
    /// must register once per type.
    /// </summary>
    public void Notify(Plan state)
    {
        mPlanHandler.Notify(state);
    }

    public void Register(IWatcher<Plan> watch)
    {
        mPlanHandler.Register(watch);
    }
    public void UnRegister(IWatcher<Plan> watch)
    {
        mPlanHandler.UnRegister(watch);
    }
    #endregion

    #region 角色选择事件
    /// <summary>
    /// Watchers are reached by index over the live list. If one unregisters itself inside its
    /// callback, the watcher after it is skipped in that same pass.
    /// </summary>
    public void Notify(SelectRole state)
    {
        mSelectRoleHandler.Notify(state);
    }

    public void Register(IWatcher<SelectRole> watch)
    {
        mSelectRoleHandler.Register(watch);
    }

    public void UnRegister(IWatcher<SelectRole> watch)
    {
        mSelectRoleHandler.UnRegister(watch);
    }
    #endregion

    #region 角色动作驱动事件
    /// <summary>
    /// Watchers are called in the order they registered, so an earlier one sees each action before
    /// later ones.
    /// </summary>
    public void Notify(RoleAction state)
    {
        mRoleActHandler.Notify(state);
    }

    public void Register(IWatcher<RoleAction> watch)
    {
        mRoleActHandler.Register(watch);
    }

    public void UnRegister(IWatcher<RoleAction> watch)
    {
        mRoleActHandler.UnRegister(watch);
    }
    #endregion

    #region 动态数字事件
    public void Notify(sDynamicNotify state)
    {
        mDynamicHandler.Notify(state);
    }

    public void Register(IWatcher<sDynamicNotify> watch)
    {
        mDynamicHandler.Register(watch);
    }

    public void UnRegister(IWatcher<sDynamicNotify> watch)
    {
        mDynamicHandler.UnRegister(watch);
    }
    #endregion

    #region 区域标记改变事件
    public void Notify(sFlagNotify state)
    {
        mFlagHandler.Notify(state);
    }

    public void Register(IWatcher<sFlagNotify> watch)
    {
        mFlagHandler.Register(watch);
    }

    public void UnRegister(IWatcher<sFlagNotify> watch)
    {
        mFlagHandler.UnRegister(watch);
    }
    #endregion

    #region 玩家等级经验事件
    public void Notify(sLv2nExp4 state)
    {
        mLevelHandler.Notify(state);
    }

    public void Register(IWatcher<sLv2nExp4> watch)
    {
        mLevelHandler.Register(watch);
    }

    public void UnRegister(IWatcher<sLv2nExp4> watch)
    {
        mLevelHandler.UnRegister(watch);
    }
    #endregion

    #region 场景状态事件
    /// <summary>
    /// ESceneStatus, EMainRoleAction, ESimpleBattleNotify and EGameState are separate enum types,
    /// so the declared type of the argument picks both the overload and the channel.
    /// </summary>
    public void Notify(ESceneStatus state)
    {
        mPlayerStatusHandler.Notify(state);
    }

    public void Register(IWatcher<ESceneStatus> watch)
    {
        mPlayerStatusHandler.Register(watch);
    }

    public void UnRegister(IWatcher<ESceneStatus> watch)
    {
        mPlayerStatusHandler.UnRegister(watch);
    }
    #endregion

    #region 场景通知事件
    public void Notify(sUrltext state)
    {
        mUrlTextHandler.Notify(state);
    }

    public void Register(IWatcher<sUrltext> watch)
    {
        mUrlTextHandler.Register(watch);
    }

    public void UnRegister(IWatcher<sUrltext> watch)
    {
        mUrlTextHandler.UnRegister(watch);
    }
    #endregion

    #region 进度事件
    public void Notify(ProgressEvent state)
    {
        mProgressEventHandler.Notify(state);
    }

    public void Register(IWatcher<ProgressEvent> watch)
    {
        mProgressEventHandler.Register(watch);
    }

    public void UnRegister(IWatcher<ProgressEvent> watch)
    {
        mProgressEventHandler.UnRegister(watch);
    }
    #endregion

    #region 主角动作驱动事件
    public void Notify(EMainRoleAction state)
    {
        mMainRoleAction.Notify(state);
    }

    public void Register(IWatcher<EMainRoleAction> watch)
    {
        mMainRoleAction.Register(watch);
    }

    public void UnRegister(IWatcher<EMainRoleAction> watch)
    {
        mMainRoleAction.UnRegister(watch);
    }
    #endregion

    #region 更新移动事件
    public void Notify(sUpdateMove state)
    {
        mUpdateMove.Notify(state);
    }

    public void Register(IWatcher<sUpdateMove> watch)
    {
        mUpdateMove.Register(watch);
    }

    public void UnRegister(IWatcher<sUpdateMove> watch)
    {
        mUpdateMove.UnRegister(watch);
    }
    #endregion

    #region 更新VIP等级事件
    /// <summary>
    /// This channel is reachable only through NotifyManager itself, because UpdateVipLvEvent is not
    /// among the class's ISubject interfaces.
    /// </summary>
    public void Notify(UpdateVipLvEvent state)
    {
        mVipLvHandler.Notify(state);
    }

    public void Register(IWatcher<UpdateVipLvEvent> watch)
    {
        mVipLvHandler.Register(watch);
    }

    public void UnRegister(IWatcher<UpdateVipLvEvent> watch)
    {
        mVipLvHandler.UnRegister(watch);
    }
    #endregion

    #region 简易战斗界面开关
    public void Notify(ESimpleBattleNotify state)
    {
        mSimpleBattleHandler.Notify(state);
    }

    public void Register(IWatcher<ESimpleBattleNotify> watch)
    {
        mSimpleBattleHandler.Register(watch);
    }

    public void UnRegister(IWatcher<ESimpleBattleNotify> watch)
    {
        mSimpleBattleHandler.UnRegister(watch);
    }
    #endregion

    #region 扬声器
    public void Notify(sNpcNotify state)
    {
        mNpcNotifyHandler.Notify(state);
    }

    public void Register(IWatcher<sNpcNotify> watch)
    {
        mNpcNotifyHandler.Register(watch);
    }

    public void UnRegister(IWatcher<sNpcNotify> watch)
    {
        mNpcNotifyHandler.UnRegister(watch);
    }
    #endregion

    #region 固定坐标改变
    public void Notify(sFixPlayerNotify state)
    {
        mFixPlayerNotifyHandler.Notify(state);
    }

    public void Register(IWatcher<sFixPlayerNotify> watch)
    {
        mFixPlayerNotifyHandler.Register(watch);
    }

    public void UnRegister(IWatcher<sFixPlayerNotify> watch)
    {
        mFixPlayerNotifyHandler.UnRegister(watch);
    }
    #endregion

    #region 世界地图
    public void Notify(WorldMapNotifyEvent state)
    {
        mWorldMapNotifyHandler.Notify(state);
    }

    public void Register(IWatcher<WorldMapNotifyEvent> watch)
    {
        mWorldMapNotifyHandler.Register(watch);
    }

    public void UnRegister(IWatcher<WorldMapNotifyEvent> watch)
    {
        mWorldMapNotifyHandler.UnRegister(watch);
    }
    #endregion

    #region 屏幕淡入淡出
    public void Notify(sFade state)
    {
        mFadeNotifyHandler.Notify(state);
    }

    public void Register(IWatcher<sFade> watch)
    {
        mFadeNotifyHandler.Register(watch);
    }

    public void UnRegister(IWatcher<sFade> watch)
    {
        mFadeNotifyHandler.UnRegister(watch);
    }
    #endregion

    #region 通知界面创建让Leadman挂靠
    public void Notify(sLeaderMan man)
    {
        mLeaderManNotifyHandler.Notify(man);
    }

    public void Register(IWatcher<sLeaderMan> watch)
    {
        mLeaderManNotifyHandler.Register(watch);
    }

    public void UnRegister(IWatcher<sLeaderMan> watch)
    {
        mLeaderManNotifyHandler.UnRegister(watch);
    }
    #endregion

    #region 通知刷新倒计时
    /// <summary>
    /// A call that finds mTimeCount under 0.5 only adds Time.deltaTime and is dropped. The first
    /// call that finds 0.5 or more forwards. At a steady 0.1 s per frame with one call per frame,
    /// calls one to five are dropped and about the sixth goes through. Time builds up only when
    /// calls arrive, so gaps between calls do not count.
    /// </summary>
    public void Notify(sCountTime ctime)
    {
        //限制刷新频率不能太快
        if (mTimeCount < 0.5f)
        {
            mTimeCount += Time.deltaTime;
            return;
        }
        
        // Resetting to zero rather than subtracting 0.5 discards any surplus, so forwarded events
        // are at least half a second of summed frame time apart.
        mTimeCount = 0;
        mCountTimeNotifyHandler.Notify(ctime);
    }

    /// <summary>
    /// Registration is not throttled, but a new watcher waits for the next forwarded countdown
    /// event.
    /// </summary>
    public void Register(IWatcher<sCountTime> watch)
    {
        mCountTimeNotifyHandler.Register(watch);
    }

    public void UnRegister(IWatcher<sCountTime> watch)
    {
        mCountTimeNotifyHandler.UnRegister(watch);
    }
    #endregion

    #region 引导任务监听事件
    public void Notify(GameTrackMessageBase gtMessage)
    {
        mGameTrackMessageHandler.Notify(gtMessage);
    }

    public void Register(IWatcher<GameTrackMessageBase> watch)
    {
        mGameTrackMessageHandler.Register(watch);
    }

    public void UnRegister(IWatcher<GameTrackMessageBase> watch)
    {
        mGameTrackMessageHandler.UnRegister(watch);
    }
    #endregion

    #region 讯息推送监听事件
    public void Notify(TalkDataNotify gtMessage)
    {
        mTalkingDataHandler.Notify(gtMessage);
    }

    public void Register(IWatcher<TalkDataNotify> watch)
    {
        mTalkingDataHandler.Register(watch);
    }

    public void UnRegister(IWatcher<TalkDataNotify> watch)
    {
        mTalkingDataHandler.UnRegister(watch);
    }
    #endregion

    #region 活动UI传相机监听事件
    /// <summary>
    /// Like the VIP channel, this one is reachable only through NotifyManager itself, because
    /// MissionNotifyUIChange is not among its ISubject interfaces.
    /// </summary>
    public void Notify(MissionNotifyUIChange gtMessage)
    {
        mMissionNotifyUIChangeHandler.Notify(gtMessage);
    }

    public void Register(IWatcher<MissionNotifyUIChange> watch)
    {
        mMissionNotifyUIChangeHandler.Register(watch);
    }

    public void UnRegister(IWatcher<MissionNotifyUIChange> watch)
    {
        mMissionNotifyUIChangeHandler.UnRegister(watch);
    }
    #endregion

    #region 屏幕切换类型监听事件
    public void Register(IWatcher<EGameState> watch)
    {
        mGameStateHandler.Register(watch);
    }

    public void UnRegister(IWatcher<EGameState> watch)
    {
        mGameStateHandler.UnRegister(watch);
    }

    public void Notify(EGameState state)
    {
        mGameStateHandler.Notify(state);
    }
    #endregion
}
