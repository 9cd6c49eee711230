// Stand-in for the engine's UI: a persistent listener of a UnityEvent, the call a prefab stores with
// the event (target object, method name, argument). It is serialized with the event, so Instantiate
// copies it and points its target into the copy.
using System;
using System.Reflection;

namespace UnityEngine.Events
{
    [Serializable]
    internal class PersistentCall
    {
        public Object target;

        public string methodName;

        /// <summary>True when the prefab gives the argument; false calls a no-parameter method, or passes the event's value.</summary>
        public bool hasArgument;

        public object argument;

        public UnityEventCallState callState = UnityEventCallState.RuntimeOnly;

        /// <summary>The method on the target's type this call reaches, or null.</summary>
        internal static MethodInfo Resolve(Type type, string name, bool hasArgument, Type[] eventTypes)
        {
            MethodInfo one = null;
            foreach (MethodInfo m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public))
            {
                if (m.Name != name || m.IsGenericMethodDefinition)
                {
                    continue;
                }
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0 && !hasArgument)
                {
                    return m;
                }
                // A dynamic call of an event with two or more values takes them all, as the engine's does.
                if (!hasArgument && ps.Length > 1 && ps.Length == eventTypes.Length && Array.TrueForAll(ps, q => q.ParameterType == eventTypes[q.Position]))
                {
                    return m;
                }
                if (ps.Length == 1 && (one == null || (eventTypes.Length == 1 && ps[0].ParameterType == eventTypes[0])))
                {
                    one = m;
                }
            }
            return one;
        }

        internal void Invoke(object[] eventArgs, Type[] eventTypes)
        {
            if (callState == UnityEventCallState.Off || target == null)
            {
                return;
            }
            MethodInfo m = Resolve(target.GetType(), methodName, hasArgument, eventTypes);
            if (m == null)
            {
                return;
            }
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length > 1 ? eventArgs : null;
            if (ps.Length == 1)
            {
                Type p = ps[0].ParameterType;
                if (hasArgument)
                {
                    args = new object[] { argument };
                }
                else if (eventArgs.Length == 1 && (eventArgs[0] == null ? !p.IsValueType : p.IsInstanceOfType(eventArgs[0])))
                {
                    args = new object[] { eventArgs[0] };
                }
                else
                {
                    args = new object[] { p.IsValueType ? Activator.CreateInstance(p) : null };
                }
            }
            try
            {
                m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw();
            }
        }
    }
}
