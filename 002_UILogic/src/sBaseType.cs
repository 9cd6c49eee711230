using System;
using UnityEngine;

/// <summary>
/// 基本屬性
/// </summary>
[Serializable]
public struct sBaseType
{
    /// <summary>
    /// 維持資料
    /// </summary>
    public sKeepData KeepData;
    /// <summary>
    /// 角色ID
    /// </summary>
    public uint ManID;
    /// <summary>
    /// 使用者性別
    /// </summary>
    public byte Sex;
    /// <summary>
    /// 使用者名稱
    /// </summary>
    public string Name;
    /// <summary>
    /// 暫作用資料
    /// </summary>
    public byte[] tempAy;
}
