// Stand-in for the engine's UI: UnityEngine.Events.UnityEventBase, the listener list every UnityEvent keeps.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine.Events
{
    /// <summary>
    /// Keeps the listeners added in code, in order. They belong to this event object and are not
    /// serialized, so a copy Instantiate makes starts with none, as in the engine. Listeners set
    /// in the editor come from scene data, which this stand-in has none of.
    /// </summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        private static readonly ConditionalWeakTable<UnityEventBase, List<Delegate>> mRuntimeCalls = new ConditionalWeakTable<UnityEventBase, List<Delegate>>();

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

        public int GetPersistentEventCount()
        {
            return 0;
        }

        public string GetPersistentMethodName(int index)
        {
            throw new ArgumentOutOfRangeException("index");
        }

        public void SetPersistentListenerState(int index, UnityEventCallState state)
        {
            throw new ArgumentOutOfRangeException("index");
        }
    }
}
