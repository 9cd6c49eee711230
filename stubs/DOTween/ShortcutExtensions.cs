// Stand-in for DOTween's ShortcutExtensions (namespace DG.Tweening): the DO* tweens of transforms, materials and components the game calls.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// Shake directions come from this System.Random, so seeding UnityEngine.Random with
        /// InitState does not repeat them, unlike the add-on, whose shakes draw on
        /// UnityEngine.Random.
        /// </summary>
        private static readonly System.Random sRandom = new System.Random();

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 start = Vector3.zero;
            return new Tweener(target, duration, () => start = target.position,
                t => target.position = Snap(Vector3.LerpUnclamped(start, endValue, t), snapping));
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float start = 0f;
            return new Tweener(target, duration, () => start = target.position.y, t =>
            {
                Vector3 p = target.position;
                p.y = Snap(start + (endValue - start) * t, snapping);
                target.position = p;
            });
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 start = Vector3.zero;
            return new Tweener(target, duration, () => start = target.localPosition,
                t => target.localPosition = Snap(Vector3.LerpUnclamped(start, endValue, t), snapping));
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float start = 0f;
            return new Tweener(target, duration, () => start = target.localPosition.y, t =>
            {
                Vector3 p = target.localPosition;
                p.y = Snap(start + (endValue - start) * t, snapping);
                target.localPosition = p;
            });
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = Vector3.zero;
            return new Tweener(target, duration, () => start = target.localScale,
                t => target.localScale = Vector3.LerpUnclamped(start, endValue, t));
        }

        /// <summary>Fast turns the shortest way to endValue; FastBeyond360 runs the Euler angles from the current ones to endValue, whole turns included.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            if (mode == RotateMode.FastBeyond360)
            {
                Vector3 startEuler = Vector3.zero;
                return new Tweener(target, duration, () => startEuler = target.eulerAngles,
                    t => target.eulerAngles = Vector3.LerpUnclamped(startEuler, endValue, t));
            }
            Quaternion start = Quaternion.identity;
            Quaternion end = Quaternion.Euler(endValue);
            return new Tweener(target, duration, () => start = target.rotation,
                t => target.rotation = Quaternion.SlerpUnclamped(start, end, t));
        }

        /// <summary>As DORotate, on the local rotation.</summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            if (mode == RotateMode.FastBeyond360)
            {
                Vector3 startEuler = Vector3.zero;
                return new Tweener(target, duration, () => startEuler = target.localEulerAngles,
                    t => target.localEulerAngles = Vector3.LerpUnclamped(startEuler, endValue, t));
            }
            Quaternion start = Quaternion.identity;
            Quaternion end = Quaternion.Euler(endValue);
            return new Tweener(target, duration, () => start = target.localRotation,
                t => target.localRotation = Quaternion.SlerpUnclamped(start, end, t));
        }

        /// <summary>
        /// Moves the world position from where it stands through each waypoint in straight lines,
        /// at an even speed over the whole length.
        /// </summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10)
        {
            // pathType, pathMode and resolution are never read here, so the route is always
            // straight segments through the waypoints, whereas the add-on uses them to shape
            // curved paths and the orientation along them.
            Vector3[] points = null;
            float[] lengths = null;
            return new Tweener(target, duration, () =>
            {
                points = new Vector3[path.Length + 1];
                points[0] = target.position;
                Array.Copy(path, 0, points, 1, path.Length);
                lengths = new float[points.Length];
                for (int i = 1; i < points.Length; i++)
                {
                    lengths[i] = lengths[i - 1] + Vector3.Distance(points[i - 1], points[i]);
                }
            }, t =>
            {
                float total = lengths[lengths.Length - 1];
                float along = Mathf.Clamp01(t) * total;
                int i = 1;
                while (i < points.Length - 1 && lengths[i] < along)
                {
                    i++;
                }
                if (points.Length == 1)
                {
                    target.position = points[0];
                    return;
                }
                float segment = lengths[i] - lengths[i - 1];
                float f = segment <= 0f ? 1f : (along - lengths[i - 1]) / segment;
                target.position = Vector3.Lerp(points[i - 1], points[i], f);
            });
        }

        /// <summary>
        /// Shakes the local position: vibrato random offsets of up to strength, shrinking towards the
        /// end, then back where it started. Directions are fully random (randomness is not used).
        /// </summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            Vector3 start = Vector3.zero;
            Vector3[] points = null;
            Tweener tw = new Tweener(target, duration, () =>
            {
                start = target.localPosition;
                points = ShakePoints(strength, vibrato, fadeOut);
            }, t => target.localPosition = Snap(start + SampleShake(points, t), snapping));
            tw.mEase = Ease.Linear;
            return tw;
        }

        /// <summary>As DOShakePosition, on the local Euler angles (strength in degrees).</summary>
        public static Tweener DOShakeRotation(this Transform target, float duration, float strength = 90f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            Vector3 start = Vector3.zero;
            Vector3[] points = null;
            Tweener tw = new Tweener(target, duration, () =>
            {
                start = target.localEulerAngles;
                points = ShakePoints(strength, vibrato, fadeOut);
            }, t => target.localEulerAngles = start + SampleShake(points, t));
            tw.mEase = Ease.Linear;
            return tw;
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            Vector2 start = Vector2.zero;
            return new Tweener(target, duration, () => start = target.anchoredPosition,
                t => target.anchoredPosition = Snap(start + (endValue - start) * t, snapping));
        }

        public static Tweener DOAnchorPos3D(this RectTransform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 start = Vector3.zero;
            return new Tweener(target, duration, () => start = target.anchoredPosition3D,
                t => target.anchoredPosition3D = Snap(Vector3.LerpUnclamped(start, endValue, t), snapping));
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            Vector2 start = Vector2.zero;
            return new Tweener(target, duration, () => start = target.sizeDelta,
                t => target.sizeDelta = Snap(start + (endValue - start) * t, snapping));
        }

        public static Tweener DOFloat(this Material target, float endValue, string property, float duration)
        {
            float start = 0f;
            return new Tweener(target, duration, () => start = target.GetFloat(property),
                t => target.SetFloat(property, start + (endValue - start) * t));
        }

        /// <summary>Kills the tweens made on this component; returns how many.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return TweenManager.KillByTarget(target, complete);
        }

        /// <summary>
        /// vibrato here sets how many points the whole shake has, whatever its duration, whereas
        /// the add-on scales its count of shakes by duration. Points 0 and n stay zero, so the
        /// shake starts and ends at rest, and there are vibrato - 1 random offsets between them.
        /// With vibrato 10 and fadeOut, point 6 has length 0.4 × strength (1 - 6/10). A vibrato of
        /// 1 or less leaves only the two zero points, so nothing moves.
        /// </summary>
        private static Vector3[] ShakePoints(float strength, int vibrato, bool fadeOut)
        {
            int n = Math.Max(1, vibrato);
            Vector3[] points = new Vector3[n + 1];
            for (int i = 1; i < n; i++)
            {
                Vector3 dir = new Vector3((float)sRandom.NextDouble() * 2f - 1f, (float)sRandom.NextDouble() * 2f - 1f, (float)sRandom.NextDouble() * 2f - 1f).normalized;
                points[i] = dir * strength * (fadeOut ? 1f - (float)i / n : 1f);
            }
            return points;
        }

        /// <summary>
        /// Spreads the points evenly over the tween's time. With 11 points, t = 0.25 gives f = 2.5,
        /// halfway between points 2 and 3. t is clamped to 0..1, so the offset never runs past the
        /// last point.
        /// </summary>
        private static Vector3 SampleShake(Vector3[] points, float t)
        {
            int n = points.Length - 1;
            float f = Mathf.Clamp01(t) * n;
            int i = Math.Min((int)f, n - 1);
            return Vector3.Lerp(points[i], points[i + 1], f - i);
        }

        private static float Snap(float v, bool snapping)
        {
            return snapping ? Mathf.Round(v) : v;
        }

        private static Vector3 Snap(Vector3 v, bool snapping)
        {
            return snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v;
        }

        private static Vector2 Snap(Vector2 v, bool snapping)
        {
            return snapping ? new Vector2(Mathf.Round(v.x), Mathf.Round(v.y)) : v;
        }
    }
}
