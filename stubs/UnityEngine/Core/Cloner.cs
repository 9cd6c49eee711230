// Stand-in for the Unity engine: Instantiate's copy of a GameObject hierarchy and its components.
// As in the engine, a script copy is a new instance (its constructor and field initializers run) that
// takes the serialized fields of the original (public or [SerializeField], of a type the engine
// serializes); the engine's own components copy all their state. References to objects inside the
// copied hierarchy are pointed at the copies; lists, arrays, [Serializable] objects and structs are copied.
// A script made by AddComponent has its serialized lists left null made empty lists, as the engine's are.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
        private static readonly Dictionary<Type, FieldInfo[]> s_StructFields = new Dictionary<Type, FieldInfo[]>();
        private static readonly Assembly s_Engine = typeof(Object).Assembly;

        internal static Object Clone(Object original, Transform parent, bool worldSpace, Pose? pose)
        {
            if (ReferenceEquals(original, null) || original.m_Destroyed)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject srcRoot = original as GameObject;
            if (srcRoot == null && original is Component)
            {
                srcRoot = ((Component)original).gameObject;
            }
            if (srcRoot == null)
            {
                Object copy = CopyObject(original, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            List<KeyValuePair<Component, Component>> made = new List<KeyValuePair<Component, Component>>();
            GameObject root = CopyTree(srcRoot, map, made);
            root.name = srcRoot.name + "(Clone)";
            foreach (KeyValuePair<Component, Component> p in made)
            {
                CopyFields(p.Value, p.Key, map);
            }
            Transform t = root.transform;
            if (parent != null)
            {
                if (!worldSpace && t is RectTransform)
                {
                    ((RectTransform)t).SetParentKeepAnchored(parent);
                }
                t.m_Parent = parent;
                parent.m_Children.Add(t);
                if (worldSpace)
                {
                    t.position = srcRoot.transform.position;
                    t.rotation = srcRoot.transform.rotation;
                }
            }
            if (pose.HasValue)
            {
                t.position = pose.Value.position;
                t.rotation = pose.Value.rotation;
            }
            foreach (KeyValuePair<Component, Component> p in made)
            {
                if (p.Value is MonoBehaviour)
                {
                    EngineLoop.s_Behaviours.Add((MonoBehaviour)p.Value);
                }
            }
            if (root.activeInHierarchy)
            {
                Lifecycle.HierarchyActiveChanged(root, true);
            }
            return (Object)map[original];
        }

        private static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> made)
        {
            GameObject go = new GameObject(src.name, true);
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.layer = src.layer;
            go.tag = src.tag;
            map[src] = go;
            foreach (Component c in src.m_Components)
            {
                if (c.m_Destroyed)
                {
                    continue;
                }
                Component copy;
                if (c is Transform)
                {
                    copy = (Component)c.CloneShallow();
                    copy.NewIdentity();
                    copy.OnCloned();
                    copy.m_GameObject = go;
                    go.SetTransform((Transform)copy);
                }
                else
                {
                    copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    copy.m_GameObject = go;
                    go.m_Components.Add(copy);
                    made.Add(new KeyValuePair<Component, Component>(c, copy));
                }
                map[c] = copy;
            }
            foreach (Transform child in src.transform.m_Children)
            {
                GameObject cgo = CopyTree(child.gameObject, map, made);
                cgo.transform.m_Parent = go.transform;
                go.transform.m_Children.Add(cgo.transform);
            }
            return go;
        }

        /// <summary>The fields a copy takes: all of the engine's own, and the serialized ones of the game's types.</summary>
        private static FieldInfo[] Fields(Type type)
        {
            FieldInfo[] fields;
            if (s_Fields.TryGetValue(type, out fields))
            {
                return fields;
            }
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                if (t == typeof(Component) || t == typeof(MonoBehaviour) || t == typeof(Transform))
                {
                    continue;
                }
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (t.Assembly == s_Engine || IsSerialized(f))
                    {
                        list.Add(f);
                    }
                }
            }
            fields = list.ToArray();
            s_Fields[type] = fields;
            return fields;
        }

        /// <summary>As the engine's serializer makes a new script's serialized list left null an empty list.</summary>
        internal static void EmptyLists(Component c)
        {
            foreach (FieldInfo f in Fields(c.GetType()))
            {
                if (f.DeclaringType.Assembly != s_Engine && f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>) && f.GetValue(c) == null)
                {
                    f.SetValue(c, Activator.CreateInstance(f.FieldType));
                }
            }
        }

        private static bool IsSerialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized)
            {
                return false;
            }
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
            {
                return false;
            }
            return IsSerializable(f.FieldType);
        }

        private static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            }
            if (t.IsGenericType)
            {
                return t.GetGenericTypeDefinition() == typeof(List<>) && IsSerializable(t.GetGenericArguments()[0]);
            }
            if (t.Assembly == s_Engine)
            {
                return t.IsValueType || (t.Attributes & TypeAttributes.Serializable) != 0;
            }
            return t.Assembly != typeof(object).Assembly && !t.IsAbstract && !t.IsInterface && (t.Attributes & TypeAttributes.Serializable) != 0;
        }

        private static void CopyFields(object copy, object source, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in Fields(copy.GetType()))
            {
                f.SetValue(copy, CopyValue(f.GetValue(source), map));
            }
            Component c = copy as Component;
            if (c != null)
            {
                c.OnCloned();
            }
        }

        private static Object CopyObject(Object original, Dictionary<object, object> map)
        {
            Object copy = original.CloneShallow();
            copy.NewIdentity();
            map[original] = copy;
            foreach (FieldInfo f in Fields(copy.GetType()))
            {
                f.SetValue(copy, CopyValue(f.GetValue(original), map));
            }
            return copy;
        }

        private static object CopyValue(object v, Dictionary<object, object> map)
        {
            // A null field value stays null in the copy; Unity's serializer gives a serialized
            // array, list or [Serializable] class field that was left null an empty array or list,
            // or a new default instance, in the copy.
            if (v == null || v is string || v is Delegate || v.GetType().IsPrimitive || v.GetType().IsEnum)
            {
                return v;
            }
            if (v.GetType().IsValueType)
            {
                return CopyStruct(v, map);
            }
            object done;
            if (map.TryGetValue(v, out done))
            {
                return done;
            }
            if (v is Object)
            {
                return v;
            }
            Type type = v.GetType();
            if (v is Array)
            {
                Array src = (Array)v;
                if (src.Rank != 1)
                {
                    return v;
                }
                Array copy = (Array)src.Clone();
                map[v] = copy;
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(CopyValue(src.GetValue(i), map), i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                map[v] = copy;
                foreach (object item in (IList)v)
                {
                    copy.Add(CopyValue(item, map));
                }
                return copy;
            }
            if (IsSerializable(type))
            {
                object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
                // Recording the copy in map keeps two fields that share one [Serializable] object
                // sharing a single copy, and a cycle stays a cycle. Unity's serializer stores such
                // objects inline, so a shared instance turns into separate instances in the copy,
                // and a cycle is cut off at its depth limit.
                map[v] = copy;
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (!f.FieldType.IsPrimitive && !f.FieldType.IsEnum)
                    {
                        f.SetValue(copy, CopyValue(f.GetValue(v), map));
                    }
                }
                return copy;
            }
            return v;
        }

        /// <summary>
        /// A serializable struct is copied field by field, as the engine does, so the references
        /// inside it point into the copy; a struct holding only plain values comes back as it is.
        /// </summary>
        private static object CopyStruct(object v, Dictionary<object, object> map)
        {
            Type type = v.GetType();
            FieldInfo[] fields;
            if (!s_StructFields.TryGetValue(type, out fields))
            {
                List<FieldInfo> list = new List<FieldInfo>();
                if (IsSerializable(type) && type.Assembly != typeof(object).Assembly)
                {
                    foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        if (!f.FieldType.IsPrimitive && !f.FieldType.IsEnum && f.FieldType != typeof(string) && !IsPlainStruct(f.FieldType, 0))
                        {
                            list.Add(f);
                        }
                    }
                }
                fields = list.ToArray();
                s_StructFields[type] = fields;
            }
            if (fields.Length == 0)
            {
                return v;
            }
            object copy = RuntimeHelpers.GetObjectValue(v);
            foreach (FieldInfo f in fields)
            {
                f.SetValue(copy, CopyValue(f.GetValue(v), map));
            }
            return copy;
        }

        /// <summary>A struct of plain values only (numbers, enums, strings, structs of those).</summary>
        private static bool IsPlainStruct(Type t, int depth)
        {
            if (!t.IsValueType || t.IsPrimitive || t.IsEnum)
            {
                return t.IsPrimitive || t.IsEnum;
            }
            if (depth > 8)
            {
                return false;
            }
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (f.FieldType != typeof(string) && !IsPlainStruct(f.FieldType, depth + 1))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
