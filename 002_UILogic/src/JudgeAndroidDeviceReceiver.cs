/*
 * Asks an Android plugin whether the device is an emulator. Awake reads the plugin's static module
 * object and calls InitUnityActivity, and Judge asks it to run JudgeDevice. The plugin answers
 * through Message, which stores the result in SaveDeviceInformation and then raises
 * MessageRedeived.
 */
using System;
using UnityEngine;

public class JudgeAndroidDeviceReceiver : MonoBehaviourEx
{
    public Action<conditionBeforeSendData> MessageRedeived;

    private AndroidJavaObject mSDKModule;
    private readonly string SDK_JAVA_CLASS = "player.unity3d.com.judgeandroiddevicelibrary.IsSimulator";
    private readonly string SDK_MODULE = "SDK_MODULE";

    private void Awake()
    {
        InitSDK();
    }

    private void InitSDK()
    {
        using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass(SDK_JAVA_CLASS))
        {
            mSDKModule = cls_UnityPlayer.GetStatic<AndroidJavaObject>(SDK_MODULE);

            mSDKModule.Call("InitUnityActivity");
        }
    }

    private void CallJava(string functionName)
    {
        mSDKModule.Call(functionName);
    }

    /// <summary>
    /// 用这个函数呼起Java插件，向Java插件提交判定，判断是否是模拟器
    /// </summary>
    public void Judge()
    {
        CallJava("JudgeDevice");
    }

    /// <summary>
    /// 这是Java插件通讯的回调接口
    /// Java插件完成数据处理后，调用这个方法，向Unity传入数据
    /// </summary>
    /// <param name="resultFromPlugin"></param>
    public void Message(string resultFromPlugin)
    {
        const string TRUEINPLUGIN = "true";
        // Only the exact lowercase string true counts as an emulator; any other text, null
        // included, gives false.
        bool result = resultFromPlugin == TRUEINPLUGIN;
        Debug.Log(string.Format("Receive message from judge android device : result = {0}", result));
        SaveDeviceInformation.Inst.DataInFile.IsSimulator = result;

        if (MessageRedeived == null)
        {
            Debug.LogError("Cannot do \"MessageReceived\" action, because there is no function pointer in it.");
            return;
        }

        // The result is already stored even when no handler is subscribed.
        MessageRedeived(conditionBeforeSendData.receivedSDKMessage);
    }
}
