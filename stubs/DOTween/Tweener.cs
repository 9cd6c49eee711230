// Stand-in for DOTween's Tweener (namespace DG.Tweening): a tween of one value from its start to an end.
using System;

namespace DG.Tweening
{
    /// <summary>
    /// Reads its start value when it first starts, then on each render hands the eased fraction
    /// (0 at the start, 1 at the end; Back curves overshoot) to the setter it was made with.
    /// </summary>
    public class Tweener : Tween
    {
        private readonly float mDuration;
        private readonly Action mStartup;
        private readonly Action<float> mApply;

        internal Tweener(object target, float duration, Action startup, Action<float> apply)
        {
            mTarget = target;
            mDuration = duration;
            mStartup = startup;
            mApply = apply;
            TweenManager.Add(this);
        }

        internal override float LoopDuration
        {
            get { return mDuration; }
        }

        internal override void Startup()
        {
            if (mStartup != null)
            {
                mStartup();
            }
        }

        internal override void Render(float position, bool fireCallbacks)
        {
            float t = mDuration <= 0f ? 1f : position / mDuration;
            if (t > 1f)
            {
                t = 1f;
            }
            mApply(EaseCurve.Evaluate(mEase, t));
        }
    }
}
