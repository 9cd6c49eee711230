/*
 * Holds handler methods for push registration, notification, image picker, alert, prompt and
 * composer events, and logs each one's arguments through D.log or D.error. The only handler that
 * changes state is remoteRegistrationSucceeded, which stores the device token and sets the kind to
 * REGISTRATION. SendPushNotifyData later reads those two fields and pushes them into TPacket, kind
 * byte first and then the token, before GSocket.SendMsg is called. A normal send therefore goes
 * out only after a token has been stored.
 */
using Prime31;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PushNotification : MonoSingleton<PushNotification>
{
    /// <summary>
    /// Kind byte written first by SendPushNotifyData. It stays NONE until
    /// remoteRegistrationSucceeded sets REGISTRATION. An empty send does not reset it, so such a
    /// send still carries REGISTRATION if a token was ever stored.
    /// </summary>
    private byte PushNotifyKind = (byte)ePushNotifyKind.NONE;
    private readonly string SENDER_IDS = "YOUR_GCM_SENDER_ID";
    /// <summary>
    /// The empty string means no token is held yet. SendPushNotifyData skips a normal send while
    /// the token is empty.
    /// </summary>
    private string PushNotifyToken = string.Empty;


    public void InitPushNotification()
    {
    }


    #region GCMAndroidManager

    void notificationReceivedEvent(Dictionary<string, object> dict)
    {
        D.log("notificationReceivedEvent");
        // Utils.logObject dumps the whole payload dictionary rather than single fields.
        Utils.logObject(dict);
    }


    void registrationSucceededEvent(string registrationId)
    {
        D.log("registrationSucceededEvent: " + registrationId);
    }


    void unregistrationFailedEvent(string error)
    {
        D.error("unregistrationFailedEvent: " + error);
    }


    void registrationFailedEvent(string error)
    {
        D.error("registrationFailedEvent: " + error);
    }


    void unregistrationSucceededEvent()
    {
        D.log("UnregistrationSucceededEvent");
    }

    #endregion


    #region EtceteraAndroid & Etcetera

    void dismissingViewControllerEvent()
    {
        D.log("dismissingViewControllerEvent");
    }


    void imagePickerCancelled()
    {
        D.log("imagePickerCancelled");
    }


    void imagePickerChoseImage(string imagePath)
    {
        D.log("image picker chose image: " + imagePath);
    }


    void saveImageToPhotoAlbumSucceededEvent()
    {
        D.log("saveImageToPhotoAlbumSucceededEvent");
    }


    void saveImageToPhotoAlbumFailedEvent(string error)
    {
        D.log("saveImageToPhotoAlbumFailedEvent: " + error);
    }


    void alertButtonClicked(string text)
    {
        D.log("alert button clicked: " + text);
    }


    void promptCancelled()
    {
        D.log("promptCancelled");
    }


    void singleFieldPromptTextEntered(string text)
    {
        D.log("field : " + text);
    }


    void twoFieldPromptTextEntered(string textOne, string textTwo)
    {
        D.log("field one: " + textOne + ", field two: " + textTwo);
    }


    void remoteRegistrationSucceeded(string deviceToken)
    {
        D.log("remoteRegistrationSucceeded with deviceToken: " + deviceToken);
        // Kind and token are set together, so the next SendPushNotifyData packs a matching pair.
        this.PushNotifyKind = (byte)ePushNotifyKind.REGISTRATION;
        this.PushNotifyToken = deviceToken;
    }


    void remoteRegistrationFailed(string error)
    {
        D.error("remoteRegistrationFailed : " + error);
    }


    void pushIORegistrationCompletedEvent(string error)
    {
        // A null error means success. Any non-null string, even an empty one, is logged as a
        // failure.
        if(error != null) D.error("pushIORegistrationCompletedEvent failed with error: " + error);
        else D.log("pushIORegistrationCompletedEvent successful");
    }


    void urbanAirshipRegistrationSucceeded()
    {
        D.log("urbanAirshipRegistrationSucceeded");
    }


    void urbanAirshipRegistrationFailed(string error)
    {
        D.log("urbanAirshipRegistrationFailed : " + error);
    }


    void remoteNotificationReceived(IDictionary notification)
    {
        D.log("remoteNotificationReceived");
        Utils.logObject(notification);
    }


    void remoteNotificationReceivedAtLaunch(IDictionary notification)
    {
        D.log("remoteNotificationReceivedAtLaunch");
        Utils.logObject(notification);
    }


    void localNotificationWasReceivedEvent(IDictionary notification)
    {
        D.log("localNotificationWasReceivedEvent");
        Utils.logObject(notification);
    }


    void localNotificationWasReceivedAtLaunchEvent(IDictionary notification)
    {
        D.log("localNotificationWasReceivedAtLaunchEvent");
        Utils.logObject(notification);
    }


    void mailComposerFinished(string result)
    {
        D.log("mailComposerFinished : " + result);
    }


    void smsComposerFinished(string result)
    {
        D.log("smsComposerFinished : " + result);
    }
    
    #endregion

    // 캐릭터의 유저 데이터를 변경할 가능성이 있을법한 상황에 호출하면 됨
    public void SendPushNotifyData(bool isSendEmpty)
    {
        // With isSendEmpty false and no token stored yet, the method returns before anything is
        // packed or sent.
        if (isSendEmpty == false)
            if (PushNotifyToken == string.Empty) 
                return;

        // An empty send wipes the stored token. Later normal sends then return early until
        // remoteRegistrationSucceeded stores a token again.
        if (isSendEmpty) 
            PushNotifyToken = string.Empty;
        
        // The kind and token are pushed in this order, and both must be in TPacket before
        // GSocket.SendMsg is called with the push-notify message and notify type bytes.
        TPacket.PushByte(PushNotifyKind);
        TPacket.PushString(PushNotifyToken);
        GSocket.SendMsg((byte)eMsgType.sendmsg_push_notify, (byte)eNtfType.sendmsg_push_notify_info);
    }
}
