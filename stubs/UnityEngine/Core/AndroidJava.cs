// Stand-in for the Unity engine: AndroidJavaObject / AndroidJavaClass. There is no Java VM here: every call
// does nothing, fields and results are the type's default, and a Java object asked for is another inert one.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args)
        {
            ClassName = className;
        }

        internal string ClassName { get; private set; }

        public void Call(string methodName, params object[] args)
        {
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            return Inert<ReturnType>();
        }

        public void CallStatic(string methodName, params object[] args)
        {
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            return Inert<ReturnType>();
        }

        public FieldType Get<FieldType>(string fieldName)
        {
            return Inert<FieldType>();
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return Inert<FieldType>();
        }

        public void Dispose()
        {
        }

        private static T Inert<T>()
        {
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject("java.lang.Object");
            }
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
