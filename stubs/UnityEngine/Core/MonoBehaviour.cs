// Stand-in for the Unity engine: MonoBehaviour, the base of the game's scripts (coroutines, Invoke).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal List<Coroutine> m_Coroutines = new List<Coroutine>();
        internal List<EngineLoop.Invocation> m_Invokes = new List<EngineLoop.Invocation>();
        internal bool m_Awoken;
        internal bool m_Started;

        internal override void OnCloned()
        {
            m_Coroutines = new List<Coroutine>();
            m_Invokes = new List<EngineLoop.Invocation>();
            m_Awoken = false;
            m_Started = false;
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (m_GameObject == null || !m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(this, routine);
            m_Coroutines.Add(co);
            co.Step(CoroutinePhase.Start);
            return co;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.m_Owner == this)
            {
                routine.Stop();
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in m_Coroutines.ToArray())
            {
                co.Stop();
            }
        }

        // ---- Invoke: calls a method of this script by name after a delay ----

        public void Invoke(string methodName, float time)
        {
            m_Invokes.Add(new EngineLoop.Invocation(methodName, Time.time + time, -1f));
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            // A repeatRate of zero or less is queued as given here, while Unity's InvokeRepeating
            // throws an exception for a rate that small.
            m_Invokes.Add(new EngineLoop.Invocation(methodName, Time.time + time, repeatRate));
        }

        public void CancelInvoke()
        {
            m_Invokes.Clear();
        }

        public void CancelInvoke(string methodName)
        {
            m_Invokes.RemoveAll(i => i.MethodName == methodName);
        }

        public bool IsInvoking(string methodName)
        {
            return m_Invokes.Exists(i => i.MethodName == methodName);
        }
    }
}
