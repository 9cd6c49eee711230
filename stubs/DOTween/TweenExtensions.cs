// Stand-in for DOTween's TweenExtensions (namespace DG.Tweening): play, pause, kill, complete and ask a tween.
namespace DG.Tweening
{
    /// <summary>
    /// Like the add-on, each of these accepts a null or killed tween and then does nothing.
    /// </summary>
    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null && t.mActive && !t.mIsNested)
            {
                t.mIsPlaying = true;
            }
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null && t.mActive && !t.mIsNested)
            {
                t.mIsPlaying = false;
            }
            return t;
        }

        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.mActive || t.mIsNested)
            {
                return;
            }
            if (complete)
            {
                t.DoComplete();
            }
            t.DoKill();
        }

        public static void Complete(this Tween t)
        {
            if (t != null && !t.mIsNested)
            {
                t.DoComplete();
            }
        }

        public static void Restart(this Tween t)
        {
            if (t != null && !t.mIsNested)
            {
                t.DoRestart();
            }
        }

        public static bool IsActive(this Tween t)
        {
            return t != null && t.mActive;
        }

        public static bool IsPlaying(this Tween t)
        {
            return t != null && t.mActive && t.mIsPlaying;
        }
    }
}
