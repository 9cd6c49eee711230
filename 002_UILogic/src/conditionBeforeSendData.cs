/// <summary>
/// The conditions checked before sending data.
/// </summary>
public enum conditionBeforeSendData
{
    /// <summary> 取得分析URL </summary>
    getAnalysisURL,

    /// <summary> 記錄資料已讀取 </summary>
    loadedRecordData,

    /// <summary> 接收到SDK傳來訊息 </summary>
    receivedSDKMessage,
}
