// Stand-in for the Unity engine: the messages the engine sends a MonoBehaviour (Awake, OnEnable, Start, ...).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Lifecycle
    {
        private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_Methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        private static MethodInfo Find(Type type, string name)
        {
            Dictionary<string, MethodInfo> map;
            if (!s_Methods.TryGetValue(type, out map))
            {
                map = new Dictionary<string, MethodInfo>();
                s_Methods[type] = map;
            }
            MethodInfo m;
            if (map.TryGetValue(name, out m))
            {
                return m;
            }
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (mi.Name == name && mi.GetParameters().Length == 0 && !mi.IsGenericMethodDefinition && !mi.IsAbstract)
                    {
                        m = mi;
                        break;
                    }
                }
                if (m != null)
                {
                    break;
                }
            }
            map[name] = m;
            return m;
        }

        /// <summary>Calls a parameterless method by name, as the engine sends its messages; an IEnumerator it returns runs as a coroutine.</summary>
        internal static void Call(object target, string name)
        {
            MethodInfo m = Find(target.GetType(), name);
            if (m == null)
            {
                return;
            }
            try
            {
                object r = m.Invoke(target, null);
                MonoBehaviour mb = target as MonoBehaviour;
                // Any message that returns an IEnumerator is started as a coroutine here, Awake
                // and OnEnable included, while Unity runs Start that way but not Awake or
                // OnEnable.
                if (r is IEnumerator && mb != null)
                {
                    mb.StartCoroutine((IEnumerator)r);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }

        internal static void ComponentAdded(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null)
            {
                return;
            }
            EngineLoop.s_Behaviours.Add(mb);
            if (c.gameObject.activeInHierarchy)
            {
                Activate(mb);
            }
        }

        private static void Activate(MonoBehaviour mb)
        {
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Call(mb, "Awake");
            }
            if (mb.m_Enabled && !mb.m_Destroyed && mb.gameObject.activeInHierarchy)
            {
                Call(mb, "OnEnable");
            }
        }

        /// <summary>A GameObject became active or inactive in the hierarchy: its subtree gets Awake/OnEnable or OnDisable.</summary>
        internal static void HierarchyActiveChanged(GameObject go, bool active)
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            Collect(go, list);
            foreach (MonoBehaviour mb in list)
            {
                if (mb.m_Destroyed)
                {
                    continue;
                }
                if (active)
                {
                    Activate(mb);
                }
                else
                {
                    mb.StopAllCoroutines();
                    if (mb.m_Awoken && mb.m_Enabled)
                    {
                        Call(mb, "OnDisable");
                    }
                }
            }
        }

        private static void Collect(GameObject go, List<MonoBehaviour> list)
        {
            foreach (Component c in go.m_Components)
            {
                if (c is MonoBehaviour)
                {
                    list.Add((MonoBehaviour)c);
                }
            }
            foreach (Transform child in go.transform.m_Children)
            {
                if (child.gameObject.m_ActiveSelf)
                {
                    Collect(child.gameObject, list);
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || !mb.m_Awoken || !mb.gameObject.activeInHierarchy)
            {
                return;
            }
            Call(mb, mb.m_Enabled ? "OnEnable" : "OnDisable");
        }

        /// <summary>Removes a component at once: OnDisable and OnDestroy when it was awake.</summary>
        internal static void DestroyComponent(Component c)
        {
            if (c.m_Destroyed)
            {
                return;
            }
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                mb.StopAllCoroutines();
                mb.CancelInvoke();
                if (mb.m_Awoken)
                {
                    if (mb.m_Enabled && mb.gameObject.activeInHierarchy)
                    {
                        Call(mb, "OnDisable");
                    }
                    Call(mb, "OnDestroy");
                }
                EngineLoop.s_Behaviours.Remove(mb);
            }
            c.m_Destroyed = true;
            if (c.gameObject != null)
            {
                c.gameObject.m_Components.Remove(c);
            }
        }

        internal static void DestroyGameObject(GameObject go)
        {
            if (go.m_Destroyed)
            {
                return;
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                DestroyGameObject(child.gameObject);
            }
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!(c is Transform))
                {
                    DestroyComponent(c);
                }
            }
            go.transform.DetachFromParent();
            go.transform.m_Destroyed = true;
            go.m_Destroyed = true;
            GameObject.s_All.Remove(go);
        }
    }
}
