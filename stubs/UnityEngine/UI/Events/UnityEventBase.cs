// Stand-in for the engine's UI: UnityEngine.Events.UnityEventBase, the listener list every UnityEvent keeps.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine.Events
{
    /// <summary>
    /// Keeps the listeners added in code, in order. They belong to this event object and are not
    /// serialized, so a copy Instantiate makes starts with none, as in the engine. The persistent
    /// listeners a prefab file sets are serialized with the event and run first.
    /// </summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        private static readonly ConditionalWeakTable<UnityEventBase, List<Delegate>> mRuntimeCalls = new ConditionalWeakTable<UnityEventBase, List<Delegate>>();

        internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        private List<Delegate> Calls
        {
            get { return mRuntimeCalls.GetValue(this, e => new List<Delegate>()); }
        }

        protected void AddCall(Delegate call)
        {
            if (call != null)
            {
                Calls.Add(call);
            }
        }

        protected void RemoveCall(Delegate call)
        {
            // The engine removes every registration of the same callback.
            Calls.RemoveAll(c => c.Equals(call));
        }

        /// <summary>
        /// A copy of the listeners, so a listener may add or remove listeners while the event runs.
        /// </summary>
        protected Delegate[] GetCalls()
        {
            return Calls.ToArray();
        }

        public void RemoveAllListeners()
        {
            Calls.Clear();
        }

        /// <summary>Runs the persistent listeners with the event's values, before the code's own.</summary>
        protected void InvokePersistent(Type[] types, params object[] args)
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
            {
                call.Invoke(args, types);
            }
        }

        public int GetPersistentEventCount()
        {
            return m_PersistentCalls.Count;
        }

        public string GetPersistentMethodName(int index)
        {
            return m_PersistentCalls[index].methodName;
        }

        public Object GetPersistentTarget(int index)
        {
            return m_PersistentCalls[index].target;
        }

        public void SetPersistentListenerState(int index, UnityEventCallState state)
        {
            m_PersistentCalls[index].callState = state;
        }
    }
}
