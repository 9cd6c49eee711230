using System;

/// <summary>
/// FlagServer用的Instruct
/// </summary>
[System.Serializable]
public struct sDynamicFlag
{
    public ushort ID;       //編號
    public ushort Status;   //狀態(0:關閉 1:開啟)

    /// <summary>
    /// 清空設定
    /// </summary>
    public void Clear()
    {
        // Status 0 is the closed state, so a cleared flag reads as off.
        ID = 0;
        Status = 0;
    }
}

/// <summary>
/// FlagServer用的Instruct
/// </summary>
[System.Serializable]
public struct sServerDynamicFlag
{
    public ushort ID;       //編號
    /// <summary>
    /// Status is uint here, unlike the ushort in sDynamicFlag, so server flags can carry values
    /// beyond 0 and 1.
    /// </summary>
    public uint Status;   //狀態

    /// <summary>
    /// 清空設定
    /// </summary>
    public void Clear()
    {
        ID = 0;
        Status = 0;
    }
}
