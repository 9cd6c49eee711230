// Stand-in for DOTween's Tween (namespace DG.Tweening): the state every tween and sequence shares.
using System;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// A timed animation. Root tweens are advanced by TweenManager on each engine frame; tweens put
    /// in a Sequence are advanced by it. Times are in seconds and include the delay.
    /// </summary>
    public abstract class Tween
    {
        internal object mTarget;
        internal float mDelay;
        internal int mLoops = 1;
        internal LoopType mLoopType = LoopType.Restart;
        internal Ease mEase = Ease.OutQuad;
        internal bool mAutoKill = true;
        internal bool mIsPlaying = true;
        internal bool mActive = true;
        internal bool mIsNested;
        internal bool mStartupDone;
        internal bool mStartFired;
        internal bool mComplete;
        internal float mElapsed;
        internal int mCompletedLoops;
        internal TweenCallback mOnStart;
        internal TweenCallback mOnComplete;
        internal TweenCallback mOnKill;

        /// <summary>Length of one loop, without the delay.</summary>
        internal abstract float LoopDuration { get; }

        /// <summary>Reads the start values from the target; runs once, the first time the tween starts.</summary>
        internal abstract void Startup();

        /// <summary>Shows the tween at a position within one loop (0..LoopDuration).</summary>
        internal abstract void Render(float position, bool fireCallbacks);

        internal float FullDuration
        {
            get { return mLoops < 0 ? float.PositiveInfinity : mDelay + LoopDuration * mLoops; }
        }

        /// <summary>
        /// Moves to elapsed seconds (delay included) and returns true once the last loop has ended.
        /// </summary>
        internal bool GotoElapsed(float elapsed, bool fireCallbacks)
        {
            if (mComplete)
            {
                return true;
            }
            mElapsed = elapsed;
            float pos = elapsed - mDelay;
            if (pos < 0f)
            {
                return false;
            }
            if (!mStartupDone)
            {
                mStartupDone = true;
                Startup();
            }
            if (!mStartFired)
            {
                mStartFired = true;
                Fire(mOnStart);
            }
            float d = LoopDuration;
            if (d <= 0f)
            {
                Render(0f, fireCallbacks);
                Finish();
                return true;
            }
            while (true)
            {
                int loop = mCompletedLoops;
                float loopEnd = (loop + 1) * d;
                if (pos < loopEnd)
                {
                    RenderLoop(loop, pos - loop * d, fireCallbacks);
                    return false;
                }
                RenderLoop(loop, d, fireCallbacks);
                if (mLoops >= 0 && loop >= mLoops - 1)
                {
                    Finish();
                    return true;
                }
                mCompletedLoops++;
                RestartLoop();
            }
        }

        private void RenderLoop(int loop, float position, bool fireCallbacks)
        {
            bool back = mLoopType == LoopType.Yoyo && (loop % 2) == 1;
            Render(back ? LoopDuration - position : position, fireCallbacks);
        }

        private void Finish()
        {
            mComplete = true;
            Fire(mOnComplete);
        }

        /// <summary>Called between two loops: a sequence rewinds what it holds.</summary>
        internal virtual void RestartLoop()
        {
        }

        /// <summary>Back to the start of the first loop; the values read at startup are kept.</summary>
        internal virtual void ResetState()
        {
            mElapsed = 0f;
            mCompletedLoops = 0;
            mComplete = false;
        }

        /// <summary>Puts the target back at the start values, if they were read.</summary>
        internal virtual void Rewind()
        {
            if (mStartupDone)
            {
                Render(0f, false);
            }
        }

        internal void DoComplete()
        {
            if (!mActive || mLoops < 0)
            {
                return;
            }
            if (!mComplete)
            {
                GotoElapsed(FullDuration, false);
            }
            if (mAutoKill)
            {
                DoKill();
            }
        }

        internal void DoRestart()
        {
            if (!mActive)
            {
                return;
            }
            ResetState();
            Rewind();
            mIsPlaying = true;
        }

        internal virtual void DoKill()
        {
            if (!mActive)
            {
                return;
            }
            mActive = false;
            mIsPlaying = false;
            TweenManager.Remove(this);
            Fire(mOnKill);
        }

        /// <summary>Runs a callback; like the add-on's safe mode, a throwing callback is logged, not passed on.</summary>
        internal static void Fire(TweenCallback callback)
        {
            if (callback == null)
            {
                return;
            }
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
