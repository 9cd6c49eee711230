/*
 * Describes a formation table row and its effects. sFormationType holds the name and description
 * text IDs, an icon number and four sFormationEffect entries. Each effect gives a target position,
 * an attribute kind, a value kind, a buff-or-debuff flag and a base and step value. GetAllTextID
 * collects the row's text IDs.
 */
using System.Collections.Generic;

/// <summary>
/// 陣型
/// </summary>
[System.Serializable]
public struct sFormationType : GetAllTextID
{
    public byte ID;               // ID
    public uint NameStr;       // 陣型名稱
    public uint InfoStr;       // 陣型說明
    public byte IconNo;           // 底圖貼圖編號

    [ArrayLength(4)]
    public sFormationEffect[] EffectAy; // 陣型效果屬性

    public sFormationType(bool isTrue)
    {
        ID = 0;
        NameStr = 0;
        InfoStr = 0;
        IconNo = 0;
        // Four effects, matching ArrayLength(4); each entry is a default sFormationEffect with
        // every field zero.
        EffectAy = new sFormationEffect[4];
    }
    /// <summary>
    /// Returns [NameStr, InfoStr] in that order. Two entries are always added, so the null branch
    /// is never taken.
    /// </summary>
    public uint[] GetAllTextID()
    {
        List<uint> list = new List<uint>();
        list.Add(NameStr);
        list.Add(InfoStr);
        return (list.Count > 0) ? list.ToArray() : null;
    }
}

/// <summary>
/// 陣型效果
/// </summary>
[System.Serializable]
public struct sFormationEffect
{
    public byte Target;       // 位置
    public byte TargetKind;   // 作用屬性
    public byte ValueKind;    // 數值類型
    public byte IsInc;        // 增益或減益

    public ushort BaseValue;  // 初始值
    public ushort UpValue;    // 上升值

    public sFormationEffect(bool isTrue)
    {
        Target = 0;
        TargetKind = 0;
        ValueKind = 0;
        IsInc = 0;

        BaseValue = 0;
        UpValue = 0;
    }
}
