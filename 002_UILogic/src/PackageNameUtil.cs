/*
 * Reads the package name through an Android Java plugin. The getter calls InitSDK on first use to
 * fetch and set up the shared module object. After that, every read calls getPackageName on the
 * object again without caching.
 */
using UnityEngine;
using System.Net.NetworkInformation;

public static class PackageNameUtil
{
    private const string SDK_JAVA_CLASS = "com.lorletix.plugin.GetPackageName";
    private const string SDK_MODULE = "SDK_MODULE";




    public static void InitSDK()
    {
        using (var pluginClass = new AndroidJavaClass(SDK_JAVA_CLASS))
        {
            mSDKModule = pluginClass.GetStatic<AndroidJavaObject>(SDK_MODULE);
            mSDKModule.Call("InitUnityActivity");
        }
    }

    static AndroidJavaObject mSDKModule = null;
    public static string PackageName
    {
        get
        {
            if (mSDKModule==null)
                InitSDK();
            return mSDKModule.Call<string>("getPackageName");

        }
    }
}
