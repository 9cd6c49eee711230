/*
 * Shows a timed progress bar for one ProgressEvent at a time. While shown, it watches
 * ProgressEvent, EMainRoleAction and ESceneStatus through NotifyManager. A ProgressEvent fills the
 * slider linearly from 0 to 1 over its Duration, after which OnComplete closes the window and
 * calls Endcall. If a bar is running and the main role starts moving or navigating, or the scene
 * enters a battle or event or exits, OnCancel kills the tween, closes the window and calls
 * CancelCall instead.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class UI054_ProgressInScene : BaseUGUI, IWatcher<ProgressEvent>, IWatcher<EMainRoleAction>, IWatcher<ESceneStatus>
{
    /// <summary>
    /// This is true from the moment a ProgressEvent is accepted until OnComplete or OnCancel, and
    /// while it is true further ProgressEvents are ignored.
    /// </summary>
    private bool mInProgress;
    private Tween curTween;
    public Slider mProgressBar;
    public Text mCurrentSeconds;
    private ProgressEvent mProgress;

    protected override void OnLoadComplete()
    {
    }

    protected override void OnShow(bool isShow)
    {
        if (isShow)
        {
            // Showing the window drops any earlier event without calling its callbacks.
            mInProgress = false;
            mProgress = null;
            Singleton<NotifyManager>.Inst.Register((IWatcher<ProgressEvent>)this);
            Singleton<NotifyManager>.Inst.Register((IWatcher<EMainRoleAction>)this);
            Singleton<NotifyManager>.Inst.Register((IWatcher<ESceneStatus>)this);
        }
        else
        {
            Singleton<NotifyManager>.Inst.UnRegister((IWatcher<ESceneStatus>)this);
            Singleton<NotifyManager>.Inst.UnRegister((IWatcher<EMainRoleAction>)this);
            Singleton<NotifyManager>.Inst.UnRegister((IWatcher<ProgressEvent>)this);
        }
    }

    public override string ResName
    { get { return "UI054"; } }

    public void OnStateChange(ProgressEvent state)
    {
        if (mInProgress) return;
        mInProgress = true;
        mProgress = state;
        mProgressBar.value = 0f;
        mCurrentSeconds.text = state.Content;
        // OnKill clears curTween, so it is null after either path kills or finishes the tween.
        curTween = DOTween.To(() => mProgressBar.value, _ => mProgressBar.value = _, 1f, state.Duration)
            .SetEase(Ease.Linear).OnComplete(() => { OnComplete(); }).SetAutoKill().OnKill(() => { curTween = null; });
    }

    private void OnCancel()
    {
        if (curTween != null)
        {
            // Kill without the complete argument does not fire the tween's OnComplete, so a cancel
            // never also calls Endcall.
            curTween.Kill();
            curTween = null;
        }

        mInProgress = false;
        // The window is closed only if it is still active, since a scene exit may already have
        // removed it.
        if (isActiveAndEnabled)
        {
            MonoSingleton<UGUIManager>.Inst.CloseUI(UIID.PROGRESSINSCENE);
        }

        if (mProgress != null)
        {
            // mProgress is cleared after its callback, so each event gets at most one of
            // CancelCall or Endcall.
            mProgress.CancelCall();
            mProgress = null;
        }
    }

    private void OnComplete()
    {
        if (curTween != null)
        {
            curTween.Kill();
            curTween = null;
        }

        MonoSingleton<UGUIManager>.Inst.CloseUI(UIID.PROGRESSINSCENE);
        mInProgress = false;
        if (mProgress != null)
        {
            mProgress.Endcall();
            mProgress = null;
        }
    }


    protected override void OnDestroy()
    {
        if (curTween != null)
        {
            curTween.Kill();
        }

        // This unregisters only while the NotifyManager singleton still exists.
        if (Singleton<NotifyManager>.IsExist)
        {
            Singleton<NotifyManager>.Inst.UnRegister((IWatcher<EMainRoleAction>)this);
            Singleton<NotifyManager>.Inst.UnRegister((IWatcher<ProgressEvent>)this);
        }

        base.OnDestroy();
    }

    public void OnStateChange(EMainRoleAction state)
    {
        if (!mInProgress)
        {
            return;
        }
        // Any of the three movement starts cancels the running bar, and other actions are ignored.
        if (state == EMainRoleAction.StartMove)
        {
            OnCancel();
        }

        else if (state == EMainRoleAction.StartMoveToDirection)
        {
            OnCancel();
        }

        else if (state == EMainRoleAction.StartNavigation)
        {
            OnCancel();
        }
    }

    public void OnStateChange(ESceneStatus state)
    {
        if (!mInProgress)
        {
            return;
        }
        // Entering a battle or an event, or leaving the scene, cancels the running bar.
        if (state == ESceneStatus.EnterBattle)
        {
            OnCancel();
        }

        else if (state == ESceneStatus.EnterEvent)
        {
            OnCancel();
        }

        else if (state == ESceneStatus.ExitScene)
        {
            OnCancel();
        }
    }
}
