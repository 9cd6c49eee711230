// Stand-in for DOTween's tween manager and its hidden component (namespace DG.Tweening): advances the root tweens on every engine frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    internal static class TweenManager
    {
        private static readonly List<Tween> sTweens = new List<Tween>();
        private static DOTweenComponent sComponent;

        internal static void Add(Tween tween)
        {
            if (sComponent == null)
            {
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                sComponent = go.AddComponent<DOTweenComponent>();
            }
            sTweens.Add(tween);
        }

        internal static void Remove(Tween tween)
        {
            sTweens.Remove(tween);
        }

        /// <summary>
        /// Advances every playing root tween by deltaTime seconds. A tween whose target throws
        /// (a destroyed object) is killed, as the add-on's safe mode does.
        /// </summary>
        internal static void Update(float deltaTime)
        {
            foreach (Tween t in sTweens.ToArray())
            {
                if (!t.mActive || !t.mIsPlaying || t.mIsNested)
                {
                    continue;
                }
                bool done;
                try
                {
                    done = t.GotoElapsed(t.mElapsed + deltaTime, true);
                }
                catch (Exception e)
                {
                    Debug.LogWarning("DOTween: tween killed after its target failed: " + e.Message);
                    t.DoKill();
                    continue;
                }
                if (done)
                {
                    if (t.mAutoKill)
                    {
                        t.DoKill();
                    }
                    else
                    {
                        t.mIsPlaying = false;
                    }
                }
            }
        }

        internal static int KillByTarget(object target, bool complete)
        {
            int count = 0;
            foreach (Tween t in sTweens.ToArray())
            {
                if (t.mActive && ReferenceEquals(t.mTarget, target))
                {
                    if (complete)
                    {
                        t.DoComplete();
                    }
                    t.DoKill();
                    count++;
                }
            }
            return count;
        }
    }

    /// <summary>
    /// The add-on's hidden object: the engine calls its Update each frame.
    /// </summary>
    public sealed class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            TweenManager.Update(Time.deltaTime);
        }
    }
}
