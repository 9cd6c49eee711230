using UnityEngine;

/// <summary>
/// Holds one notice kind and its value. They default to None and an empty string.
/// </summary>
public class TalkDataNotify 
{
    /// <summary>
    /// 通知類別;
    /// </summary>
    public ETalkingDataNotify Kind;     //通知類別

    /// <summary>
    /// 通知值;
    /// </summary>
    public string Value;       //通知值
    
    /// <summary>
    /// 創建通知資料
    /// </summary>
    public TalkDataNotify( ETalkingDataNotify kind = ETalkingDataNotify.None , string value = "" )
    {
        Kind = kind;
        Value = value;
    }

}
