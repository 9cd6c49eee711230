/*
 * NPC display data. sNpcBasic is an NPC appearance table row whose GetAllTextID returns its name
 * and title text IDs. sMapNpc describes one map marker, with a Unity position, a color and sprite
 * and name strings. sNpcNotify holds a mission HUD notice for an NPC kind in a scene. The two map
 * structs have no constructors, so Clear is what sets their reset values.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// NPC資料 - 外觀
/// </summary>
[System.Serializable]
public struct sNpcBasic : GetAllTextID
{
    public ushort NpcID;          // Table - Npc
    public uint NpcNameNo;     // NPC姓名
    public uint NpcTitle;      // 稱號
    public ushort ActGroup;          // 動作表Group
    public ushort ModelAppear;       // 模型ID
    public ushort ModelSize;         // 模型大小
    public byte WalkSpeed;        // 移動速度
    public int Radius;            // NPC判定半徑
    public int Height;            // NPC身體高度(只為了能讓NPC稍微懸浮)
    public byte HideLevel;        // 隱藏等級
    public ushort EffectID;          // 光環ID
    public int SpeakHorizontal;   // 說話UI水平位移數
    public int SpeakVertical;     // 說話UI垂直位移數
    public int SpeakRotate;       // 說話UI方向(左右)
    public byte EffectPos;        // 光圈位置(相對腳下)
    public byte Rank;             // NPC星等

    public sNpcBasic(bool flag)
    {
        NpcID = 0;
        NpcNameNo = 0;
        NpcTitle = 0;
        ActGroup = 0;
        ModelAppear = 0;
        ModelSize = 0;
        WalkSpeed = 0;
        Radius = 0;
        Height = 0;
        HideLevel = 0;
        EffectID = 0;
        SpeakHorizontal = 0;
        SpeakVertical = 0;
        SpeakRotate = 0;
        EffectPos = 0;
        Rank = 0;
    }

    /// <summary>
    /// Returns [NpcNameNo, NpcTitle] in that order; both are always added, so the result is never
    /// null.
    /// </summary>
    public uint[] GetAllTextID()
    {
        List<uint> list = new List<uint>();
        list.Add(NpcNameNo);
        list.Add(NpcTitle);
        return (list.Count > 0) ? list.ToArray() : null;
    }
}

public struct sMapNpc
{
    public ushort index;
    public Vector2 pos;
    public Color32 spriteColor;
    public string spriteName;
    public string Name;
    public byte sortOrder;
    public byte npckind;
    public ENpcMode NpcMode;
    /// <summary>
    /// The reset state is not all zero: sortOrder becomes 0xFF (255), npckind becomes 1, and the
    /// color comes from GColor.Game_Color_0. A cleared marker therefore differs from
    /// default(sMapNpc).
    /// </summary>
    public void Clear()
    {
        index = 0;
        spriteColor = GColor.Game_Color_0;
        pos = Vector2.zero;
        spriteName = string.Empty;
        Name = string.Empty;
        sortOrder = 0xFF;
        npckind = 1;
        NpcMode = ENpcMode.Normal_Npc;
    }
}

public struct sNpcNotify
{
    public byte npckind;
    public ushort sceneIndex;
    public EMissionHUD direction;
    public bool isActive;
    /// <summary>
    /// Resets the notice to inactive, with no direction, kind 0 and scene 0.
    /// </summary>
    public void Clear()
    {
        npckind = 0;
        sceneIndex = 0;
        direction = EMissionHUD.None;
        isActive = false;
    }
}
