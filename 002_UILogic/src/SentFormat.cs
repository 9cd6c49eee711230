using System;
using UnityEngine;

/// <summary>
/// Default.bundle內的記錄檔類別
/// </summary>
[Serializable]
public struct SentFormat
{
    /// <summary> 追蹤DB的資料夾名稱 </summary>
    public string ElasticsearchIndex;
    /// <summary> 設備 UID </summary>
    public string DeviceUID;
    /// <summary> 模擬器用標示 </summary>
    public bool IsSimulator;
}
