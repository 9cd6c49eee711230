// Stand-in for the Unity engine: the player loop. The host (or a test) calls RunFrame once a frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<Object, float>> s_PendingDestroy = new List<KeyValuePair<Object, float>>();

        internal sealed class Invocation
        {
            public readonly string MethodName;
            public float Due;
            public readonly float Repeat;

            public Invocation(string methodName, float due, float repeat)
            {
                MethodName = methodName;
                Due = due;
                Repeat = repeat;
            }
        }

        /// <summary>
        /// Runs one frame of deltaTime seconds: Time (and the host's mouse), Start, FixedUpdate, Update,
        /// Invoke, coroutines, LateUpdate, OnGUI, WaitForEndOfFrame, then the Destroy calls that are due.
        /// </summary>
        public static void RunFrame(float deltaTime)
        {
            Time.Advance(deltaTime);
            Input.NextMouseFrame();
            RunStarts();
            // FixedUpdate runs exactly once per RunFrame whatever deltaTime is, and no physics
            // step follows it, while Unity runs it zero or more times a frame to keep a fixed
            // timestep.
            Send("FixedUpdate");
            Send("Update");
            RunInvokes();
            StepCoroutines(CoroutinePhase.Update);
            RunStarts();
            Send("LateUpdate");
            GUI.BeginFrame();
            // OnGUI gets one call a frame here, while Unity calls it several times a frame, once
            // per GUI event such as layout and repaint.
            Send("OnGUI");
            GUI.EndFrame();
            StepCoroutines(CoroutinePhase.EndOfFrame);
            RunDestroys();
            Input.EndFrame();
        }

        private static void RunStarts()
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (!mb.m_Started && mb.m_Awoken && !mb.m_Destroyed && mb.isActiveAndEnabled)
                {
                    mb.m_Started = true;
                    Lifecycle.Call(mb, "Start");
                }
            }
        }

        private static void Send(string message)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Started && !mb.m_Destroyed && mb.isActiveAndEnabled)
                {
                    Lifecycle.Call(mb, message);
                }
            }
        }

        private static void StepCoroutines(CoroutinePhase phase)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                co.Step(phase);
            }
        }

        private static void RunInvokes()
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Invokes.Count == 0 || mb.m_Destroyed)
                {
                    continue;
                }
                foreach (Invocation inv in mb.m_Invokes.ToArray())
                {
                    if (Time.time < inv.Due || !mb.m_Invokes.Contains(inv))
                    {
                        continue;
                    }
                    if (inv.Repeat > 0f)
                    {
                        inv.Due += inv.Repeat;
                    }
                    else
                    {
                        mb.m_Invokes.Remove(inv);
                    }
                    Lifecycle.Call(mb, inv.MethodName);
                }
            }
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            s_PendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        private static void RunDestroys()
        {
            foreach (KeyValuePair<Object, float> p in s_PendingDestroy.ToArray())
            {
                if (p.Value <= Time.time)
                {
                    s_PendingDestroy.Remove(p);
                    DestroyNow(p.Key);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed)
            {
                return;
            }
            if (obj is GameObject)
            {
                Lifecycle.DestroyGameObject((GameObject)obj);
            }
            else if (obj is Transform)
            {
                Lifecycle.DestroyGameObject(((Transform)obj).gameObject);
            }
            else if (obj is Component)
            {
                Lifecycle.DestroyComponent((Component)obj);
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }
    }
}
