// Stand-in for the Unity engine: the blank-placeholder rule of prefab files. Art and whatever a file
// leaves unset is blank: each serialized reference left empty gets a blank child of its declared type,
// nested serializable structs and classes are filled the same way, arrays keep the length the file or
// the code's initializer gives, and the UI controls get the parts the engine's editor adds with them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine
{
    internal static partial class PrefabFile
    {
        /// <summary>How deep blank children holding the game's components are filled in turn.</summary>
        private const int MaxDepth = 4;

        /// <summary>How deep nested serializable structs and classes are filled (the engine stops at 10).</summary>
        private const int MaxNest = 7;

        private static readonly Dictionary<Type, FieldInfo[]> s_Serialized = new Dictionary<Type, FieldInfo[]>();
        private static readonly Dictionary<Type, Type> s_Concrete = new Dictionary<Type, Type>();
        private static readonly Assembly s_Engine = typeof(Object).Assembly;

        private static void FillTree(Build b)
        {
            List<Component> all = new List<Component>();
            Collect(b.Root, all);
            foreach (Component c in all)
            {
                FillComponent(b, c, 0);
            }
        }

        private static void Collect(GameObject go, List<Component> all)
        {
            foreach (Component c in go.m_Components)
            {
                if (!(c is Transform))
                {
                    all.Add(c);
                }
            }
            foreach (Transform t in go.transform.m_Children.ToArray())
            {
                Collect(t.gameObject, all);
            }
        }

        private static void FillComponent(Build b, Component c, int depth)
        {
            FillControl(b, c);
            if (c.GetType().Assembly == s_Engine || depth > MaxDepth)
            {
                return;
            }
            foreach (FieldInfo f in SerializedFields(c.GetType()))
            {
                FillField(b, c.gameObject, c, f, f.Name, depth, 0);
            }
        }

        /// <summary>The parts a UI control comes with in the engine's editor.</summary>
        private static void FillControl(Build b, Component c)
        {
            GameObject go = c.gameObject;
            if (c is Button)
            {
                if (go.GetComponent(typeof(Graphic)) == null)
                {
                    AddComponent(go, typeof(Image));
                }
                if (go.transform.Find("Text") == null)
                {
                    AddComponent(NewObject(b, "Text", go.transform, true), typeof(Text));
                }
            }
            else if (c is Toggle)
            {
                if (go.GetComponentsInChildren<Graphic>(true).Length == (go.GetComponent(typeof(Graphic)) == null ? 0 : 1))
                {
                    AddComponent(NewObject(b, "Checkmark", go.transform, true), typeof(Image));
                }
            }
            else if (c is InputField)
            {
                InputField input = (InputField)c;
                if (input.textComponent == null)
                {
                    Transform t = go.transform.Find("Text");
                    GameObject text = t != null ? t.gameObject : NewObject(b, "Text", go.transform, true);
                    input.textComponent = (Text)(text.GetComponent(typeof(Text)) ?? AddComponent(text, typeof(Text)));
                }
                if (go.transform.Find("Placeholder") == null)
                {
                    AddComponent(NewObject(b, "Placeholder", go.transform, true), typeof(Text));
                }
            }
            else if (c is ScrollRect)
            {
                ScrollRect scroll = (ScrollRect)c;
                if (scroll.content == null)
                {
                    Transform first = go.transform.m_Children.Count > 0 ? go.transform.m_Children[0] : NewObject(b, "Content", go.transform, true).transform;
                    scroll.content = (RectTransform)AddComponent(first.gameObject, typeof(RectTransform));
                }
            }
        }

        private static void FillField(Build b, GameObject host, object container, FieldInfo f, string name, int depth, int nest)
        {
            object v = f.GetValue(container);
            if ((v as Object) == null && f.FieldType == typeof(ScrollRect))
            {
                // A ScrollRect field left unset on an object that sits in a scroll view is that view's.
                v = FindAbove(host, typeof(ScrollRect));
            }
            object nv = FillValue(b, host, f.FieldType, v, name, depth, nest);
            if (!ReferenceEquals(nv, v) || f.FieldType.IsValueType)
            {
                f.SetValue(container, nv);
            }
        }

        private static Component FindAbove(GameObject go, Type t)
        {
            for (Transform p = go.transform.m_Parent; p != null; p = p.m_Parent)
            {
                Component c = p.gameObject.GetComponent(t);
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        private static object FillValue(Build b, GameObject host, Type t, object v, string name, int depth, int nest)
        {
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
            {
                if ((v as Object) != null)
                {
                    return v;
                }
                // A field naming the kind of component the prefab's root holds (a row's screen) is that component.
                Component own = typeof(MonoBehaviour).IsAssignableFrom(t) && t != typeof(MonoBehaviour) ? b.Root.GetComponent(t) : null;
                return own != null ? own : Blank(b, host, name, t, depth);
            }
            if (t == typeof(string))
            {
                return v ?? string.Empty;
            }
            if (t.IsArray || IsList(t))
            {
                Type e = Element(t);
                IList list = (IList)(v ?? (t.IsArray ? Array.CreateInstance(e, 0) : Activator.CreateInstance(t)));
                if (e == typeof(GameObject) || typeof(Component).IsAssignableFrom(e) || e == typeof(string) || IsNested(e))
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        list[i] = FillValue(b, host, e, list[i], name + "_" + i, depth, nest);
                    }
                }
                return list;
            }
            if (typeof(UnityEventBase).IsAssignableFrom(t))
            {
                return v ?? (t.IsAbstract ? null : Activator.CreateInstance(t, true));
            }
            if (IsNested(t) && nest < MaxNest)
            {
                object inst = v ?? Create(t);
                foreach (FieldInfo f in SerializedFields(t))
                {
                    FillField(b, host, inst, f, name + "." + f.Name, depth, nest + 1);
                }
                return inst;
            }
            return v;
        }

        /// <summary>A blank child named after the field, holding a component of its declared type.</summary>
        private static object Blank(Build b, GameObject host, string name, Type t, int depth)
        {
            Type ct = Concrete(t);
            if (ct == null || IsSingleton(ct))
            {
                return null;
            }
            GameObject child = NewObject(b, name, host.transform, b.Rect || IsUI(ct) || ct == typeof(RectTransform));
            if (ct == typeof(GameObject))
            {
                return child;
            }
            Component c = AddComponent(child, ct);
            foreach (Component x in child.m_Components.ToArray())
            {
                if (!(x is Transform))
                {
                    FillComponent(b, x, depth + 1);
                }
            }
            return c;
        }

        /// <summary>The type a blank takes: a Graphic is an Image; an abstract type or interface its one concrete class, else none.</summary>
        private static Type Concrete(Type t)
        {
            if (t == typeof(Graphic) || t == typeof(MaskableGraphic))
            {
                return typeof(Image);
            }
            if (!t.IsAbstract && !t.IsInterface)
            {
                return t;
            }
            Type found;
            if (s_Concrete.TryGetValue(t, out found))
            {
                return found;
            }
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = a.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type x in types)
                {
                    if (x != null && !x.IsAbstract && !x.IsInterface && typeof(Component).IsAssignableFrom(x) && t.IsAssignableFrom(x) && !x.ContainsGenericParameters)
                    {
                        found = found == null ? x : typeof(void);
                    }
                }
            }
            found = found == typeof(void) ? null : found;
            s_Concrete[t] = found;
            return found;
        }

        /// <summary>A MonoSingleton makes itself; a blank copy of one would be a second.</summary>
        private static bool IsSingleton(Type t)
        {
            for (Type x = t; x != null; x = x.BaseType)
            {
                if (x.IsGenericType && x.GetGenericTypeDefinition().Name == "MonoSingleton`1")
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>A [Serializable] struct or class of the game's, which the engine serializes inline.</summary>
        private static bool IsNested(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface || t.IsArray || t.IsGenericType)
            {
                return false;
            }
            if (t.Assembly == s_Engine || t.Assembly == typeof(object).Assembly || typeof(UnityEventBase).IsAssignableFrom(t))
            {
                return false;
            }
            return (t.Attributes & TypeAttributes.Serializable) != 0;
        }

        /// <summary>The game's serialized fields of a type: public or [SerializeField], not [NonSerialized], not readonly, no multi-dimensional array.</summary>
        private static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] fields;
            if (s_Serialized.TryGetValue(type, out fields))
            {
                return fields;
            }
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t.Assembly != s_Engine && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))
                        && !(f.FieldType.IsArray && f.FieldType.GetArrayRank() > 1))
                    {
                        list.Add(f);
                    }
                }
            }
            fields = list.ToArray();
            s_Serialized[type] = fields;
            return fields;
        }
    }
}
