// Stand-in for DOTween's Sequence (namespace DG.Tweening): tweens, intervals and callbacks on one timeline.
using System.Collections.Generic;

namespace DG.Tweening
{
    /// <summary>
    /// Plays what it holds at the times they were placed: Append at the current end, Join beside
    /// the last one placed, Insert at a given time. Its own timeline runs linearly.
    /// </summary>
    public sealed class Sequence : Tween
    {
        private sealed class Item
        {
            public float Start;
            public Tween Tween;
            public TweenCallback Callback;
            public bool Done;
        }

        private readonly List<Item> mItems = new List<Item>();
        private float mDuration;
        private float mLastStart;

        internal Sequence()
        {
            mEase = Ease.Linear;
            TweenManager.Add(this);
        }

        internal override float LoopDuration
        {
            get { return mDuration; }
        }

        internal void AddTween(float start, Tween tween)
        {
            // A killed or already nested tween is skipped silently in this stub. DOTween skips it
            // too, but logs a warning.
            if (tween == null || !tween.mActive || tween.mIsNested)
            {
                return;
            }
            TweenManager.Remove(tween);
            tween.mIsNested = true;
            tween.mIsPlaying = true;
            if (tween.mLoops < 0)
            {
                tween.mLoops = 1;
            }
            mItems.Add(new Item { Start = start, Tween = tween });
            mLastStart = start;
            if (start + tween.FullDuration > mDuration)
            {
                mDuration = start + tween.FullDuration;
            }
        }

        internal void AddCallback(float start, TweenCallback callback)
        {
            mItems.Add(new Item { Start = start, Callback = callback });
            if (start > mDuration)
            {
                mDuration = start;
            }
        }

        internal void AddInterval(float interval)
        {
            mDuration += interval;
        }

        internal float EndTime
        {
            get { return mDuration; }
        }

        internal float LastStart
        {
            get { return mLastStart; }
        }

        internal override void Startup()
        {
        }

        internal override void Render(float position, bool fireCallbacks)
        {
            foreach (Item item in mItems.ToArray())
            {
                if (item.Done || position < item.Start)
                {
                    continue;
                }
                if (item.Callback != null)
                {
                    item.Done = true;
                    if (fireCallbacks)
                    {
                        Fire(item.Callback);
                    }
                }
                else if (item.Tween.GotoElapsed(position - item.Start, fireCallbacks))
                {
                    item.Done = true;
                }
            }
        }

        internal override void RestartLoop()
        {
            RewindItems();
        }

        internal override void ResetState()
        {
            base.ResetState();
            foreach (Item item in mItems)
            {
                item.Done = false;
            }
        }

        internal override void Rewind()
        {
            RewindItems();
        }

        private void RewindItems()
        {
            for (int i = mItems.Count - 1; i >= 0; i--)
            {
                Item item = mItems[i];
                item.Done = false;
                if (item.Tween != null)
                {
                    item.Tween.ResetState();
                    item.Tween.Rewind();
                }
            }
        }

        internal override void DoKill()
        {
            if (!mActive)
            {
                return;
            }
            foreach (Item item in mItems)
            {
                if (item.Tween != null)
                {
                    item.Tween.mActive = false;
                    item.Tween.mIsPlaying = false;
                }
            }
            base.DoKill();
        }
    }
}
