using System.Collections.Generic;

/// <summary>
/// 座標
/// </summary>
[System.Serializable]
public struct sPosition
{
    public int X;
    public int Y;

    public sPosition(bool flag)
    {
        // Both coordinates start at int.MaxValue so an unset position differs from (0, 0).
        // default(sPosition) is still (0, 0).
        X = int.MaxValue;
        Y = int.MaxValue;
    }
}

/// <summary>
/// 可視範圍旗標
/// </summary>
[System.Serializable]
public struct sSeeFlag
{
    public sPosition SeePos;       // 可視座標
    public ushort NoDynFlagID;
    public ushort DynFlagID;
    public ushort DynRangeA;
    public ushort DynRangeB;
    public ushort NoFlagID;
    public ushort FlagID;

    /// <summary>
    /// The flag value is never read, so sSeeFlag(true) and sSeeFlag(false) give the same result:
    /// SeePos at int.MaxValue and every ID and range at 0.
    /// </summary>
    public sSeeFlag(bool flag)
    {
        // In a struct constructor, assigning both fields of SeePos counts as assigning SeePos
        // itself. This gives the same result as new sPosition(true).
        SeePos.X = int.MaxValue;
        SeePos.Y = int.MaxValue;
        NoDynFlagID = 0;
        DynFlagID = 0;
        DynRangeA = 0;
        DynRangeB = 0;
        NoFlagID = 0;
        FlagID = 0;
    }
}

/// <summary>
/// 成長 - 藍圖編輯單位點檔案
/// </summary>
[System.Serializable]
public struct sGrowData
{
    /// <summary>
    /// SeeFlagSize drives both the ArrayLength attribute and the allocation below, so changing it
    /// changes the record's size.
    /// </summary>
    public const byte SeeFlagSize = 10;

    public ushort SceneIndex;      // 場景
    public byte NpcGrowKind;      // NPC種類

    public ushort NpcID;           // NPC   - 可讀取關連表
    public byte Version;          // 版本
    public byte Nation;           // 國家 - 檢查用，setNation值要與mapdata的國家同
    public byte Open;             // 開發完成 0:NO 1:YES

    // 核心部分
    public int EventID;            // 事件索引

    public ushort SceneID;         // 跳動場景ID
    public sPosition InitPos;        // 起始座標
    public sPosition EndingPos;      // 終止座標

    public ushort FaceDirection;   // 面向

    /// <summary>
   /// 0:Off, 1:On
   /// </summary>
    public byte MapShowMode;      // 地圖顯示模式 - NPC
    
    /// <summary>
    ///  0: Not Action 1: Be Action
    /// </summary>
    public byte TimeShowMode;     //地圖自動切換模式

    // 時間運作
    public byte AppearMonth;        // 開始顯示月
    public byte AppearDay;          // 開始顯示日
    public byte AppearHour;         // 開始顯示時

    public byte DisappearMonth;     // 取消顯示月
    public byte DisappearDay;       // 取消顯示日
    public byte DisappearHour;      // 取消顯示時

    public byte NpcMode;          // NPC模式
    public byte BattleMode;       // 戰鬥模式
    public byte WalkMode;         // 動作模式

    public ushort WalkRange;       // 徘徊範圍 - 地圖點數 - AOI
    public ushort AlertRange;      // 警戒範圍 - 地圖點數 - AOI - 警戒怪物
    public ushort ChaseRange;      // 追擊範圍 - 地圖點數 - AOI - 主角脫離後的追擊範圍

    public byte RebornMode;       // 重生模式
    public byte RebornTime;       // 重生時間(秒)

    public uint NpcNameID;      // NPC姓名 - Lable-ID

    public uint NpcTitleID;     // NPC稱號 - Lable-ID

    /// <summary>
    ///  0:一般  ＞0 percent
    /// </summary>
    public ushort ScalePercent;   //模型放大%
    public byte SpeakMode;        // 說話模式 - 0:不說 - 1:自主說話
    public uint SpeakContentID; // 說話內容 - Lable-ID
    public ushort SimpleBattleID;  // 簡易戰鬥 - 怪物編號 - 0:不啟動 - N:編號
    public byte IdlePlay;         // 閒置播放 - 0:不啟動 - 1:點擊後播放 - 2:時間計數

    [ArrayLength((int)SeeFlagSize)]
    public sSeeFlag[] SeeFlagAy;   //可視範圍旗標

    public ushort FollowBossIndex; //跟隨boss的index

    /// <summary>
    /// InitPos and EndingPos are set to (0, 0) here, not the int.MaxValue of sPosition(true). Only
    /// the see-flag positions get that value.
    /// </summary>
    public sGrowData(bool flag)
    {
        SceneIndex = 0;
        NpcGrowKind = 0;

        NpcID = 0;
        Version = 0;
        Nation = 0;
        Open = 0;

        EventID = 0;

        SceneID = 0;
        // Each nested field is assigned on its own, which satisfies the rule that a struct
        // constructor must assign every field.
        InitPos.X = 0;
        InitPos.Y = 0;
        EndingPos.X = 0;
        EndingPos.Y = 0;
        FaceDirection = 0;

        MapShowMode = 0;
        TimeShowMode = 0;

        AppearMonth = 0;
        AppearDay = 0;
        AppearHour = 0;

        DisappearMonth = 0;
        DisappearDay = 0;
        DisappearHour = 0;

        NpcMode = 0;
        BattleMode = 0;
        WalkMode = 0;

        WalkRange = 0;
        AlertRange = 0;
        ChaseRange = 0;

        RebornMode = 0;
        RebornTime = 0;

        NpcNameID = 0;

        NpcTitleID = 0;

        ScalePercent = 0;
        SpeakMode = 0;
        SpeakContentID = 0;
        SimpleBattleID = 0;
        IdlePlay = 0;

        // Every see-flag slot is filled with sSeeFlag(true), so its SeePos is int.MaxValue rather
        // than (0, 0).
        SeeFlagAy = new sSeeFlag[SeeFlagSize];
        for (int idx = 0; idx < SeeFlagSize; idx++)
            SeeFlagAy[idx] = new sSeeFlag(true);

        FollowBossIndex = 0;
    }
}

/// <summary>
/// 成長 - 藍圖編輯單位點檔案(Client)
/// </summary>
[System.Serializable]
public struct sClientGrow : GetAllTextID
{
    public const byte SeeFlagSize = 10;

    public ushort SceneIndex;      // 場景
    public byte NpcGrowKind;      // NPC種類

    public ushort NpcID;           // NPC   - 可讀取關連表
    public byte Version;          // 版本
    public byte Nation;           // 國家 - 檢查用，setNation值要與mapdata的國家同
    public byte Open;             // 開發完成 0:NO 1:YES

    // 核心部分
    public int EventID;            // 事件索引

    public ushort SceneID;         // 跳動場景ID
    public sPosition InitPos;        // 起始座標
    public sPosition EndingPos;      // 終止座標
    public ushort FaceDirection;   // 面向

    /// <summary>
    /// 0:Off, 1:On
    /// </summary>
    public byte MapShowMode;      // 地圖顯示模式 - NPC

    public ENpcMode NpcMode;      // NPC模式
    public byte BattleMode;       // 戰鬥模式
    public ushort ChaseRange;      // 追擊範圍
    public uint NpcNameID;      // NPC姓名 - Lable-ID
    public uint NpcTitleID;     // NPC稱號 - Lable-ID

    /// <summary>
    ///  0:一般  ＞0 percent
    /// </summary>
    public ushort ScalePercent;   //模型放大%
    public byte SpeakMode;        // 說話模式 - 0:不說 - 1:自主說話
    public uint SpeakContentID; // 說話內容 - Lable-ID
    public ushort SimpleBattleID;  // 簡易戰鬥 - 怪物編號 - 0:不啟動 - N:編號
    public byte IdlePlay;         // 閒置播放 - 0:不啟動 - 1:點擊後播放 - 2:時間計數

    [ArrayLength((int)SeeFlagSize)]
    public sSeeFlag[] SeeFlagAy;   //可視範圍旗標

    public ushort FollowBossIndex; //跟隨boss的index

    public sClientGrow(bool flag)
    {
        SceneIndex = 0;
        NpcGrowKind = 0;

        NpcID = 0;
        Version = 0;
        Nation = 0;
        Open = 0;

        EventID = 0;

        SceneID = 0;
        InitPos.X = 0;
        InitPos.Y = 0;
        EndingPos.X = 0;
        EndingPos.Y = 0;
        FaceDirection = 0;

        MapShowMode = 0;
        // NpcMode starts at ENpcMode.Normal_Npc rather than a raw 0.
        NpcMode = ENpcMode.Normal_Npc;
        BattleMode = 0;
        ChaseRange = 0;
        NpcNameID = 0;
        NpcTitleID = 0;
        ScalePercent = 0;
        SpeakMode = 0;
        SpeakContentID = 0;
        SimpleBattleID = 0;
        IdlePlay = 0;

        SeeFlagAy = new sSeeFlag[SeeFlagSize];
        for (int idx = 0; idx < SeeFlagSize; idx++)
            SeeFlagAy[idx] = new sSeeFlag(false);

        FollowBossIndex = 0;
    }

    /// <summary>
    /// Taking growdata by ref avoids copying the large struct, and the source is only read.
    /// Positions and see-flags are copied by value.
    /// </summary>
    public sClientGrow(ref sGrowData growdata)
    {
        SceneIndex = growdata.SceneIndex;
        NpcGrowKind = growdata.NpcGrowKind;

        NpcID = growdata.NpcID;
        Version = growdata.Version;
        Nation = growdata.Nation;
        Open = growdata.Open;

        EventID = growdata.EventID;

        SceneID = growdata.SceneID;
        InitPos = growdata.InitPos;
        EndingPos = growdata.EndingPos;
        FaceDirection = growdata.FaceDirection;

        MapShowMode = growdata.MapShowMode;
        // The cast from byte does not check its range, so a value with no named ENpcMode member is
        // kept as a plain number.
        NpcMode = (ENpcMode)growdata.NpcMode;
        BattleMode = growdata.BattleMode;
        ChaseRange = growdata.ChaseRange;
        NpcNameID = growdata.NpcNameID;
        NpcTitleID = growdata.NpcTitleID;
        ScalePercent = growdata.ScalePercent;
        SpeakMode = growdata.SpeakMode;
        SpeakContentID = growdata.SpeakContentID;
        SimpleBattleID = growdata.SimpleBattleID;
        IdlePlay = growdata.IdlePlay;

        // A new array is allocated so later edits to growdata.SeeFlagAy do not show here. The
        // source must hold at least ten entries: a null array throws NullReferenceException and a
        // shorter one throws IndexOutOfRangeException.
        SeeFlagAy = new sSeeFlag[SeeFlagSize];
        for (int idx = 0; idx < SeeFlagSize; idx++)
        {
            SeeFlagAy[idx] = growdata.SeeFlagAy[idx];
        }

        FollowBossIndex = growdata.FollowBossIndex;
    }
    
    public uint[] GetAllTextID()
    {
        // Name and title are the text IDs listed here, and the result always holds both.
        List<uint> list = new List<uint>();
        list.Add(NpcNameID);
        list.Add(NpcTitleID);
        return (list.Count > 0) ? list.ToArray() : null;
    }
}

/// <summary>
/// ex:Floor
/// </summary>
public struct sFloor : GetAllTextID
{
    public ushort SceneID;   // 場景編號
    public ushort SceneIndex;
    public ushort appearanceID;
    public byte version;  // 版本
    public byte nation;  // 國家別 - 檢查用，setNation值要與mapdata的國家同
    public byte Open;    // 開發完成 0:NO 1:YES
    public uint EventID;  // 事件編號 - ex:傳送點

    public sPosition LT; // 左上
    public sPosition RB; // 右下
    
    // 顯示資訊
    public EFloorMapKind MapShowKind;
    public uint NameID;    // 區域名稱

    public byte isTrigger;
    public byte defaultVisible;

    public uint[] GetAllTextID()
    {
        List<uint> list = new List<uint>();
        list.Add(NameID);
        return (list.Count > 0) ? list.ToArray() : null;

    }
}
