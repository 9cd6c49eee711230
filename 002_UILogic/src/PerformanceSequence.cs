using DG.Tweening;
using UnityEngine;

/// <summary>
/// The tween sequence of a scripted performance. Table items add tweens of the player or the
/// camera (other targets keep only their time), and a special item pauses the sequence while it
/// shows its screen; BattleEventManager resumes it when that screen closes.
/// </summary>
public class PerformanceSequence
{
    private Sequence mSeq;

    /// <summary>
    /// The running sequence, or null when nothing is queued or it was killed.
    /// </summary>
    public Sequence Seq { get { return mSeq; } }

    /// <summary>
    /// The sequence, started paused when none is queued yet.
    /// </summary>
    public Sequence GetSeq()
    {
        if (mSeq == null)
        {
            mSeq = DOTween.Sequence();
            mSeq.Pause();
        }
        return mSeq;
    }

    /// <summary>
    /// Adds one table item; its duration is in milliseconds.
    /// </summary>
    public void Add(sTweenedItem item)
    {
        Sequence seq = GetSeq();
        float duration = item.duration * 0.001f;
        Tween tween = BuildTween(item, duration);
        if (tween == null)
        {
            if (item.AddKind != ETweenAddKind.Join)
                seq.AppendInterval(duration);
            return;
        }

        switch (item.AddKind)
        {
            case ETweenAddKind.Join:
                seq.Join(tween);
                break;
            case ETweenAddKind.Prepend:
                seq.Insert(0f, tween);
                break;
            default:
                seq.Append(tween);
                break;
        }
    }

    /// <summary>
    /// Adds a stop that opens the item's screen and pauses until it closes.
    /// </summary>
    public void Add(SpecialTweenItem sitem)
    {
        GetSeq().AppendCallback(() =>
        {
            if (mSeq != null)
                mSeq.Pause();
            Singleton<BattleEventManager>.Inst.OpenUI = sitem.UInum;
            sitem.OpenUI();
        });
    }

    public void OnKill(TweenCallback action)
    {
        if (mSeq == null)
            return;
        Sequence seq = mSeq;
        seq.OnKill(() =>
        {
            if (mSeq == seq)
                mSeq = null;
            if (action != null)
                action();
        });
    }

    public void Play()
    {
        if (mSeq != null)
            mSeq.Play();
    }

    public void Pause()
    {
        if (mSeq != null)
            mSeq.Pause();
    }

    /// <summary>
    /// Resumes a paused sequence.
    /// </summary>
    public void Restart()
    {
        if (mSeq != null)
            mSeq.Play();
    }

    /// <summary>
    /// Jumps to the end and drops the sequence.
    /// </summary>
    public void Skip()
    {
        if (mSeq == null)
            return;
        Sequence seq = mSeq;
        mSeq = null;
        seq.Kill(true);
    }

    private static Tween BuildTween(sTweenedItem item, float duration)
    {
        Transform target = GetTarget(item.RoleKind);
        if (target == null)
            return null;

        Vector3 value = new Vector3(item.x1, item.y1, item.z1);
        switch (item.TweenActionKind)
        {
            case ETweenActionKind.DOMove:
                return target.DOMove(value, duration);
            case ETweenActionKind.DORotate:
                return target.DORotate(value, duration);
            case ETweenActionKind.DOShake:
                return target.DOShakePosition(duration);
            default:
                return null;
        }
    }

    private static Transform GetTarget(ETweenTargetKind kind)
    {
        switch (kind)
        {
            case ETweenTargetKind.SelfPlayer:
                return MonoSingleton<PlayerManager>.Inst.Self.transform;
            case ETweenTargetKind.Camera:
                return Camera.main != null ? Camera.main.transform : null;
            default:
                return null;
        }
    }
}
