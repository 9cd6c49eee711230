// Stand-in for DOTween's TweenSettingsExtensions (namespace DG.Tweening): settings, callbacks and the Sequence builders.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            // DOTween leaves a tween that has been killed unchanged. This stub, here and in the
            // other setters in this file, writes to any tween that is not null.
            if (t != null)
            {
                t.mEase = ease;
            }
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            return SetLoops(t, loops, t == null ? LoopType.Restart : t.mLoopType);
        }

        /// <summary>-1 loops for ever; 0 counts as 1.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t != null && !t.mIsNested)
            {
                // DOTween turns a count below -1 into -1, which loops for ever. This stub stores
                // such a count as given.
                t.mLoops = loops == 0 ? 1 : loops;
                t.mLoopType = loopType;
            }
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null && !t.mIsNested)
            {
                t.mDelay = delay;
            }
            return t;
        }

        public static T SetAutoKill<T>(this T t) where T : Tween
        {
            return SetAutoKill(t, true);
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            if (t != null)
            {
                t.mAutoKill = autoKillOnCompletion;
            }
            return t;
        }

        /// <summary>Nothing is pooled here, so recycling changes nothing.</summary>
        public static T SetRecyclable<T>(this T t, bool recyclable) where T : Tween
        {
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null)
            {
                t.mOnStart = action;
            }
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null)
            {
                t.mOnComplete = action;
            }
            return t;
        }

        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null)
            {
                t.mOnKill = action;
            }
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            if (s != null && s.mActive)
            {
                s.AddTween(s.EndTime, t);
            }
            return s;
        }

        public static Sequence Join(this Sequence s, Tween t)
        {
            if (s != null && s.mActive)
            {
                s.AddTween(s.LastStart, t);
            }
            return s;
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            if (s != null && s.mActive)
            {
                s.AddTween(atPosition, t);
            }
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            if (s != null && s.mActive)
            {
                s.AddInterval(interval);
            }
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            if (s != null && s.mActive && callback != null)
            {
                s.AddCallback(s.EndTime, callback);
            }
            return s;
        }

        public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback)
        {
            if (s != null && s.mActive && callback != null)
            {
                s.AddCallback(atPosition, callback);
            }
            return s;
        }
    }
}
