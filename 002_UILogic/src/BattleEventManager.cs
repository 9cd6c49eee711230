/*
 * Singleton that gathers tween items into one PerformanceSequence and plays it under a lock,
 * reacting to UI close events. Play holds the lock until the sequence's kill callback runs Finish
 * and then the caller's callback; with no sequence, the callback runs at once. OpenUI stores the
 * UID of a UI to wait for, and -1 means none.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class BattleEventManager : Singleton<BattleEventManager>, IWatcher<sUIEvent>
{
    private bool mLock;
    public int OpenUI;
    PerformanceSequence mSeq;

    public Sequence GetSeq()
    {
        return mSeq.GetSeq();
    }

    public bool Lock
    {
        get { return mLock; }
    }

    protected override void Init()
    {
        OpenUI = -1;

        // Registration routes UI events to OnStateChange.
        NotifyManager.Inst.Register(this);

        mSeq = new PerformanceSequence();
    }

	public void Add(ref sTweenedItem item)
	{
        mSeq.Add(item);
	}

    public void Add(SpecialTweenItem sitem)
    {
        mSeq.Add(sitem);
    }

    public void Play(Action endCallBack = null)
    {
        if (mSeq.Seq != null)
        {
            mLock = true;

            mSeq.OnKill(() =>
            {
                Finish();

                if (endCallBack != null)
                {
                    endCallBack.Invoke();
                }
            });

            mSeq.Play();
        }
        else
        {
            mLock = false;

            if (endCallBack != null)
            {
                endCallBack.Invoke();
            }
        }
    }

    public void Finish()
    {
        mSeq.Skip();
        mLock = false;
    }

    public void OnRestart()
    {
        mSeq.Restart();
    }

    public void OnPause()
    {
        if (mSeq.Seq != null)
        {
            mSeq.Pause();
        }
    }

    public void OnStateChange(sUIEvent state)
    {
        if (-1 == OpenUI)
        {
            return;
        }

        if (state.Action != EUIAct.CloseUI)
        {
            return;
        }

        // When the awaited UI closes, the performance restarts if the battle is still running;
        // otherwise it is skipped to its end.
        if (state.UID == OpenUI)
        {
            OpenUI = -1;

            if (BattleSys.Inst.IsInBattle)
	        {
                OnRestart();
	        }
            else
            {
                if (mSeq.Seq != null)
                {
                    mSeq.Skip();
                }
            }
        }
    }

    public void OnSkip()
    {
        if (!mLock)
        {
            return;
        }

        if (mSeq.Seq != null)
        {
            mSeq.Skip();
        }

        // Skipping while an awaited UI is open also clears OpenUI and goes back one page.
        if (OpenUI != -1)
        {
            OpenUI = -1;
            UGUIManager.Inst.LastPage();
        }
    }
}
