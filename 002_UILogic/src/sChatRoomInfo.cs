/*
 * Chat message record: channel and kind, sender and receiver summaries and IDs, text,
 * recorded-audio data and file name, a timestamp, and attached shared data (an item, auction data,
 * a general's display info). The bool constructor fills each nested record through its own bool
 * constructor, so all their arrays are allocated.
 */
using System;

/// <summary>
/// 訊息結構
/// </summary>
[System.Serializable]
public struct sChatRoomInfo
{
    public byte channel;            //頻道分類
    /// <summary>
    /// 以後的Reserved 由CSharp設定 讀取錄音或datetime時設定
    /// </summary>
    public sSimpleInfo senderSimpleInfo;
    public sSimpleInfo geterSimpleInfo;
    public byte kind;               //訊息類型
    public string chatMSG;          //訊息內容
    public int audioLen;            //錄音大小
    public byte[] audioMSG;         //FTP錄音內容 
    public string audioFileNameStr; //錄音檔名

    public uint SenderID;           //更新狀態 靠ID
    public uint GeterID;            //更新狀態 靠ID
    public DateTime GetMSGTime;     //私聊時間
    public sSaveItem itemData;      // 一般物品或聊天室分享物品
    public sAuctionData AuctionData;    // 拍賣分享資料
    public sWarShowInfo warShowInfo;
    public int factionID;   //扶持陣營ID，-1為無陣營
    public bool isNewWaveMsg;     //若為true，為聊天視窗插入分隔線，否則不插入
    public byte inviteMode;     //邀戰模式 0:切磋/1:1v1/2:4v4

    public sChatRoomInfo(bool flag)
    {
        channel = 0;
        senderSimpleInfo = new sSimpleInfo(true);
        geterSimpleInfo = new sSimpleInfo(true);
        kind = 0;
        chatMSG = string.Empty;
        audioLen = 0;
        // No audio buffer until a recording is attached; audioLen stays 0 while this is null.
        audioMSG = null;
        audioFileNameStr = string.Empty;

        SenderID = 0;
        GeterID = 0;
        // Stamped from Singleton<GData>.Inst.ServerDateTime, so building a message reads the GData
        // singleton.
        GetMSGTime = Singleton<GData>.Inst.ServerDateTime;
        itemData = new sSaveItem(true);
        AuctionData = new sAuctionData(true);
        warShowInfo = new sWarShowInfo(true);
        // The constructor stores 0 here, not -1.
        factionID = 0;
        isNewWaveMsg = false;
        inviteMode = 0;
    }
}
