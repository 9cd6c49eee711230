// Stand-in for the Unity engine: ScriptableObject, a data asset that is not attached to a GameObject.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            Lifecycle.Call(so, "Awake", null);
            Lifecycle.Call(so, "OnEnable", null);
            return so;
        }
    }
}
