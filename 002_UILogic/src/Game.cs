/*
 * Plain value types shared by the UI: a player summary, string wrappers, two 512-byte buffers,
 * index/count pairs in byte, word, dword and double widths, and a 48-entry skill-level page. Each
 * bool constructor exists only to set fields to empty or zero values and to allocate arrays at the
 * lengths their ArrayLength attributes declare.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// 玩家簡易資料
/// </summary>
public struct sSimpleInfo
{
    public uint ManID;
    /// <summary>
    /// Declared with length 16; the constructor starts it as an empty string.
    /// </summary>
    [ArrayLength(16)]
    public string Name;   //名子
    public byte Sex;      //性別 
    public ushort Lv;        //等級
    public ushort WarriorID; //武將編號
    public ushort EvoLevel;  //進化編號
    public byte Nation;   //所屬國家
    public byte CampKind; //陣營
    [ArrayLength(16)]
    public string GuildName; //公會名子
    public uint BattleCount; // 公會戰鬥力
    public byte Officer;      //軍職
    public byte VIPLV;        //VIP等級
    public bool IsOnline;        //是否上線中
    public ushort PartyIdx;      // 如果玩家在找聯手者，則存玩家指定聯手會半ID，其他的時候(重新進入戰場)為0

    public sSimpleInfo(bool flag)
    {
        ManID = 0;
        Name = string.Empty;
        Sex = 0;
        Lv = 0;
        WarriorID = 0;
        EvoLevel = 0;
        Nation = 0;
        CampKind = 0;
        GuildName = string.Empty;
        BattleCount = 0;
        Officer = 0;
        VIPLV = 0;
        IsOnline = false;
        PartyIdx = 0;
    }
}

public struct sString16Type
{
    /// <summary>
    /// ByValTStr marshals the string as an inline 17-character buffer that includes the terminating
    /// null, so at most 16 characters survive marshaling.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
    public string Name;   //名子

    public sString16Type(bool flag)
    {
        Name = string.Empty;
    }
}

public struct sStringType
{
    public string Name;   //名子

    public sStringType(bool flag)
    {
        Name = string.Empty;
    }
}

public struct AchieveByteAy
{
    /// <summary>
    /// The constructor allocates exactly 512 bytes to match this length; a default instance leaves
    /// the array null.
    /// </summary>
    [ArrayLength(512)]
    public byte[] ByteAy;

    public AchieveByteAy(bool bol)
    {
        ByteAy = new byte[512];
    }
}

public struct AttackByteAy
{
    [ArrayLength(512)]
    public byte[] ByteAy;

    public AttackByteAy(bool bol)
    {
        ByteAy = new byte[512];
    }
}

/// <summary>
/// 數量資料_Byte，給Server用的
/// </summary>
[System.Serializable]
public struct sRoleCountInfo
{
    public ushort Idx;
    public byte Now;
    public byte Max;

    /// <summary>
    /// Overload for byte indexes: idx widens to ushort, while Now and Max stay bytes limited to
    /// 0..255.
    /// </summary>
    public sRoleCountInfo(byte idx, byte now, byte max)
    {
        Idx = idx;
        Now = now;
        Max = max;
    }

    public sRoleCountInfo(ushort idx, byte now, byte max)
    {
        Idx = idx;
        Now = now;
        Max = max;
    }
}

/// <summary>
/// 數量資料_Word，給Server用的
/// </summary>
[System.Serializable]
public struct sRoleWordCountInfo
{
    public ushort Idx;
    public ushort Now;

    /// <summary>
    /// Byte idx widens to the ushort field; Now keeps its full 0..65535 range.
    /// </summary>
    public sRoleWordCountInfo(byte idx, ushort now)
    {
        Idx = idx;
        Now = now;
    }
    public sRoleWordCountInfo(ushort idx, ushort now)
    {
        Idx = idx;
        Now = now;
    }
}

/// <summary>
/// 數量資料_DWord，給Server用的
/// </summary>
[System.Serializable]
public struct sRoleDWordCountInfo
{
    public ushort Idx;
    public uint Now;

    public sRoleDWordCountInfo(byte idx, uint now)
    {
        Idx = idx;
        Now = now;
    }
    public sRoleDWordCountInfo(ushort idx, uint now)
    {
        Idx = idx;
        Now = now;
    }
}

/// <summary>
/// 時間數量資料_Word，給Server用的
/// </summary>
[System.Serializable]
public struct sRoleTimeCountInfo
{
    /// <summary>
    /// Unlike the other counters, Idx is a byte here, and Now is a double.
    /// </summary>
    public byte Idx;
    public double Now;

    public sRoleTimeCountInfo(byte idx, double now)
    {
        Idx = idx;
        Now = now;
    }
}

/// <summary>
/// 數量資料_Word，給Server用的
/// </summary>
[System.Serializable]
public struct sTimeCountInfo
{
    public byte Idx;
    public double Now;

    /// <summary>
    /// The uint now converts implicitly to double; every uint value fits exactly in a double's
    /// 53-bit mantissa, so nothing is lost.
    /// </summary>
    public sTimeCountInfo(byte idx, uint now)
    {
        Idx = idx;
        Now = now;
    }
}

/// <summary>
/// 武將技能頁面資料
/// </summary>
[System.Serializable]
public struct sJobSkillPage
{
    /// <summary>
    /// One byte per skill, 48 entries; the constructor allocates them all as zero.
    /// </summary>
    [ArrayLength(48)]
    public byte[] lv;  // 技能等級

    public sJobSkillPage(bool isTrue)
    {
        lv = new byte[48];
    }
}
