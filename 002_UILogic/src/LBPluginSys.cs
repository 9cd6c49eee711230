using UnityEngine;

public class LBPluginSys : Singleton<LBPluginSys>
{
#if UNITY_ANDROID
    const string JAVA_SDK_CLASS_NAME = "com.lorletix.plugin.LB.MainActivity";

    const string UNITY_CONTEXT_NAME = "SDK_MODULE";
#endif
    
    public void InitSDK()
    {
        CallJava("initUnityActivity");
    }

    public void DoQueryUpdate()
    {
        CallJava("doQueryUpdate");
    }

    protected virtual void CallJava(string name)
    {
#if UNITY_ANDROID
        using (AndroidJavaClass clazzUtil = new AndroidJavaClass(JAVA_SDK_CLASS_NAME))
        {
            AndroidJavaObject objUtil = clazzUtil.GetStatic<AndroidJavaObject>(UNITY_CONTEXT_NAME);
            objUtil.Call(name);
        }
#endif
    }

    protected virtual void CallJava(string name, params object[] args)
    {
#if UNITY_ANDROID
        using (AndroidJavaClass clazzUtil = new AndroidJavaClass(JAVA_SDK_CLASS_NAME))
        {
            AndroidJavaObject objUtil = clazzUtil.GetStatic<AndroidJavaObject>(UNITY_CONTEXT_NAME);
            objUtil.Call(name, args);
        }
#endif
    }
}
