using System;

/// <summary>
/// 活動時間
/// </summary>
[Serializable]
public struct sActTime
{                
    /// <summary>
    /// Idx is a byte and ActID a ushort.
    /// </summary>
    public byte             Idx;                //索引值    
    public ushort           ActID;              //活動編號
    
    /// <summary> 活動開始時間 </summary>
    public sDateForm        StartDate;

    /// <summary> 活動結束時間 </summary>
    public sDateForm        EndDate;

    /// <summary> 重復時間的種類 </summary>
    public byte             RepeatType;

    /// <summary> 開啟時間的星期 </summary>
    [myatt(3)]
    public byte[]           OpenDay;

    /// <summary> 開啟時間 </summary>
    [myatt(4)]
    public sTimePeriod[]   OpenPeriod;    
}
