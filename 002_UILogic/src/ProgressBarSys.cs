/*
 * ProgressEvent carries a duration, a text and optional cancel and end callbacks. ProgressBarSys
 * accepts one event at a time: it stores the event, registers for UI events and opens UI 54. When
 * UI 54 reports it has opened, the stored event is broadcast through NotifyManager. When UI 54
 * closes, the event is dropped and the watcher unregisters.
 */
using System;
using UnityEngine;

/// <summary>
/// 进度条UI显示信息
/// </summary>
public class ProgressEvent
{
    float mSecond;

    public float Duration
    {
        get
        {
            return mSecond;
        }
    }

    string mContent;

    public string Content
    {
        get
        {
            return mContent;
        }
    }

    Action mCancelCall;
    Action mEndcall;

    public ProgressEvent(float seconds, string content, Action CancelCall, Action EndCall)
    {
        mSecond = seconds;
        mContent = content;
        mEndcall = EndCall;
        mCancelCall = CancelCall;
    }

    /// <summary>
    /// Each callback is optional and is skipped when null.
    /// </summary>
    public void Endcall()
    {
        if (mEndcall != null)
        {
            mEndcall();
        }
    }

    public void CancelCall()
    {
        if (mCancelCall != null)
        {
            mCancelCall();
        }
    }

}
/// <summary>
/// 进度条系统
/// </summary>
public class ProgressBarSys : Singleton<ProgressBarSys>, IWatcher<sUIEvent>
{
    /// <summary>
    /// 当前的时间控制
    /// </summary>
    ProgressEvent mProgressEvent;
    const int ProgressUID = 54;

    /// <summary>
    /// 释放资源
    /// </summary>
    protected override void OnDestroyInst()
    {
        Singleton<NotifyManager>.Inst.UnRegister((IWatcher<sUIEvent>)this);
        base.OnDestroyInst();
    }

    /// <summary>
    /// Marks a bar as playing only if an event is stored; otherwise the flag is cleared.
    /// </summary>
    void NotifyProgressUI()
    {
        if (mProgressEvent != null)
        {
            isPlay = true;
            Singleton<NotifyManager>.Inst.Notify(mProgressEvent);
        }
        else
        {
            isPlay = false;
        }
    }

    /// <summary>
    /// 是否正在播放进度条
    /// </summary>
    bool isPlay = false;

    /// <summary>
    /// Returns false while a bar is playing, leaving the current event in place.
    /// </summary>
    public bool OnProgressEvent(ProgressEvent pge)
    {
        if (isPlay)
        {
            return false;
        }

        mProgressEvent = pge;

        Singleton<NotifyManager>.Inst.Register((IWatcher<sUIEvent>)this);

        MonoSingleton<UGUIManager>.Inst.OpenUI(ProgressUID);
        return true;
    }

    /// <summary>
    /// Events for any other UI id are ignored.
    /// </summary>
    public void OnStateChange(sUIEvent state)
    {
        if (state.UID == ProgressUID && state.Action == EUIAct.OpenUI)
        {
            NotifyProgressUI();
        }
        else if (state.UID == ProgressUID && state.Action == EUIAct.CloseUI)
        {
            isPlay = false;
            mProgressEvent = null;
            Singleton<NotifyManager>.Inst.UnRegister((IWatcher<sUIEvent>)this);
        }
    }
}
