// Stand-in for the Unity engine: Instantiate's copy of a GameObject hierarchy and its components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        internal static Object Clone(Object original, Transform parent, bool worldSpace, Pose? pose)
        {
            if (ReferenceEquals(original, null) || original.m_Destroyed)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject srcRoot = original as GameObject;
            if (srcRoot == null && original is Component)
            {
                srcRoot = ((Component)original).gameObject;
            }
            if (srcRoot == null)
            {
                Object copy = original.CloneShallow();
                copy.NewIdentity();
                copy.name = original.name + "(Clone)";
                Dictionary<object, object> plain = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
                plain[original] = copy;
                FixFields(copy, plain);
                return copy;
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<Component> made = new List<Component>();
            GameObject root = CopyTree(srcRoot, map, made);
            root.name = srcRoot.name + "(Clone)";
            foreach (Component c in made)
            {
                FixFields(c, map);
            }
            Transform t = root.transform;
            if (parent != null)
            {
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
            foreach (Component c in made)
            {
                if (c is MonoBehaviour)
                {
                    EngineLoop.s_Behaviours.Add((MonoBehaviour)c);
                }
            }
            if (root.activeInHierarchy)
            {
                Lifecycle.HierarchyActiveChanged(root, true);
            }
            return (Object)map[original];
        }

        private static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<Component> made)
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
                Component copy = (Component)c.CloneShallow();
                copy.NewIdentity();
                copy.OnCloned();
                copy.m_GameObject = go;
                map[c] = copy;
                if (copy is Transform)
                {
                    go.SetTransform((Transform)copy);
                }
                else
                {
                    go.m_Components.Add(copy);
                    made.Add(copy);
                }
            }
            foreach (Transform child in src.transform.m_Children)
            {
                GameObject cgo = CopyTree(child.gameObject, map, made);
                cgo.transform.m_Parent = go.transform;
                go.transform.m_Children.Add(cgo.transform);
            }
            return go;
        }

        private static FieldInfo[] Fields(Type type)
        {
            FieldInfo[] fields;
            if (s_Fields.TryGetValue(type, out fields))
            {
                return fields;
            }
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.DeclaringType != typeof(Transform))
                    {
                        list.Add(f);
                    }
                }
            }
            fields = list.ToArray();
            s_Fields[type] = fields;
            return fields;
        }

        /// <summary>Points references at the copies and gives the copy its own lists, arrays and serializable objects.</summary>
        private static void FixFields(object target, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                object v = f.GetValue(target);
                if (v == null || v is string || v is Delegate || f.FieldType.IsValueType)
                {
                    continue;
                }
                object nv = CopyValue(v, map);
                if (!ReferenceEquals(nv, v))
                {
                    f.SetValue(target, nv);
                }
            }
        }

        private static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v is Delegate || v.GetType().IsPrimitive || v.GetType().IsEnum)
            {
                return v;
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
            if ((type.Attributes & TypeAttributes.Serializable) != 0 && !type.IsValueType && !(v is IEnumerable) && type.Assembly != typeof(object).Assembly)
            {
                object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
                map[v] = copy;
                FixFields(copy, map);
                return copy;
            }
            return v;
        }
    }
}
