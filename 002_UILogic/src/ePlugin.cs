using System;
using UnityEngine;

//Enum Start
public enum ePlugin
{
    #region myjar 預設使用
    /// <summary>
    /// For entries 0 to 35, Order equals the enum value.
    /// </summary>
    [EnumOrderAttribute(Order = 0)]
    /// <summary> 預設使用 </summary>
    DefaultUse = 0,
    [EnumOrderAttribute(Order = 1)]
    //FaceBook插件
    FaceBookSDK = 1,
    [EnumOrderAttribute(Order = 2)]
    /// <summary> 台灣用，MyCard 時使用 </summary>
    MyCard = 2,
    [EnumOrderAttribute(Order = 3)]
    /// <summary> 香港用，支付寶用 </summary>
    Alipay = 3,
    [EnumOrderAttribute(Order = 4)]
    /// <summary> 台灣用，玖魔點卡用 </summary>
    NineCard = 4,
    [EnumOrderAttribute(Order = 5)]
    /// <summary> 取得網路銀行網址 </summary>
    Platform = 5,
    [EnumOrderAttribute(Order = 6)]
    /// <summary> 音樂插件 </summary>
    Audio = 6,
    [EnumOrderAttribute(Order = 7)]
    /// <summary> 取得 android google play com.google.android.gms:play-services-gcm:6.5.87插件 </summary>
    GCM = 7,
    [EnumOrderAttribute(Order = 8)]
    /// <summary> 取得device MAC位置自訂插件 </summary>
    GetMacAddress = 8,
    [EnumOrderAttribute(Order = 9)]
    /// <summary> 取得android google play google-play-services_lib插件 </summary>
    GooglePlayServicesLib = 9,
    [EnumOrderAttribute(Order = 10)]
    /// <summary> 網屹帳號系統 </summary>
    YiJie = 10,    
    [EnumOrderAttribute(Order = 11)]
    //re-YUN
    ReYun = 11,
    [EnumOrderAttribute(Order = 12)]
    //TalkData
    TalkData = 12,
    [EnumOrderAttribute(Order = 13)]
    //欣諾金流系統
    OL113 = 13,
    [EnumOrderAttribute(Order = 14)]
    Appsflyer = 14,
    [EnumOrderAttribute(Order = 15)]
    //GameTopiaFB
    GameTopiaFB = 15,
    [EnumOrderAttribute(Order = 16)]
    //GameTopia
    GameTopia = 16,
    [EnumOrderAttribute(Order=17)]
    //IOSBridge
    IOSBridge = 17,
    [EnumOrderAttribute(Order = 18)]
    //取得使用者頭像用
    AccountPhoto = 18,
    [EnumOrderAttribute(Order=19)]
    /// <summary> 中文帳號系統插件 </summary>
    ZhongWen = 19,
    [EnumOrderAttribute(Order = 20)]
    /// <summary> 強制開啟網頁 </summary>
    Web = 20,
    [EnumOrderAttribute(Order = 21)]
    //GameAnalytics
    GameAnalytics = 21,
    [EnumOrderAttribute(Order = 22)]
    //UC
    UC = 22,
    [EnumOrderAttribute(Order = 23)]
    //360
    QiHu360 = 23,
    [EnumOrderAttribute(Order = 24)]
    /// <summary> 小米登入 </summary>
    Mi = 24,
    [EnumOrderAttribute(Order = 25)]
    /// <summary> 5Friday </summary>
    Friday = 25,
    [EnumOrderAttribute(Order = 26)]
    /// <summary> 百度手機助手 </summary>
    BaiDu = 26,
    [EnumOrderAttribute(Order = 27)]
    /// <summary> 騰訊手機助手 </summary>
    TenCent = 27,
    [EnumOrderAttribute(Order = 28)]
    /// <summary> 華為手機助手 </summary>
    HuaWei = 28,
    [EnumOrderAttribute(Order = 29)]
    /// <summary> vivo手機助手 </summary>
    ViVo = 29,
    [EnumOrderAttribute(Order = 30)]
    /// <summary> oppo手機助手 </summary>
    OPpo = 30,
    [EnumOrderAttribute(Order = 31)]
    /// <summary> 魅族手機助手 </summary>
    MeiZu = 31,
    [EnumOrderAttribute(Order = 32)]
    /// <summary> 拉卡拉手機助手 </summary>
    LB = 32,
    [EnumOrderAttribute(Order = 33)]
    /// <summary> 第三方手機助手(防null) </summary>
    ThirdPlatform = 33,
    [EnumOrderAttribute(Order = 34)]
    /// <summary> 本地推播 </summary>
    LocalNotifi = 34,
    [EnumOrderAttribute(Order = 35)]
    /// <summary> 判斷android </summary>
    JudgeAndroid = 35,
    /// <summary>
    /// From here Order and value differ. Billing is value 37 with Order 43, and Login is value 36
    /// with Order 42, so sorting by Order puts Login before Billing.
    /// </summary>
    [EnumOrderAttribute(Order = 43)]
    /// <summary> 980x金流 </summary>
    SDK_quarizo_Billing = 37,
    [EnumOrderAttribute(Order = 42)]
    /// <summary> 980x登入 </summary>
    SDK_quarizo_Login = 36
    #endregion

    //PH各式各樣的SDK放這
};
//Enum End
