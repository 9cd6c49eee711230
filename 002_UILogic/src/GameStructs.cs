/*
 * Plain data structs for game events, battles, character templates, formations and PVP,
 * achievements, scenes, skills and buffs, and warrior equipment. They are value types, so a copy
 * still shares any array or list fields with the original. Each constructor that takes a single
 * bool ignores its argument and only allocates the arrays and lists and sets the starting values;
 * `default` or a field-only struct leaves those arrays null. The `GetAllTextID` implementations
 * collect the struct's text ids into an array. `sWarriorEquip` passes equipment state from
 * `NowEquip` to `SendData` to `Comparison` and compares the last two to detect a change.
 */
using System;
using System.Collections.Generic;

#region Event Data

/// <summary>
/// Progress and reward state for one active event. Build it with the bool constructor, because
/// `UpdateEventData` writes into `ProgressRate`, which is null in a `default` instance.
/// </summary>
public struct sActiveEventData
{
    public byte EventKind;
    public ushort EventType;
    public byte EventID;
    public ushort ID;
    public string Title;
    public ushort RewardID;
    /// <summary>
    /// Two slots are allocated. `UpdateEventData` writes only index 1, and the title is formatted
    /// from that value.
    /// </summary>
    public uint[] ProgressRate;
    public ushort GetFlagID;
    public int GetFlag;

    public sActiveEventData(bool flag)
    {
        EventKind = 0;
        EventType = 0;
        EventID = 0;
        ID = 0;
        Title = string.Empty;
        RewardID = 0;
        ProgressRate = new uint[2];
        GetFlagID = 0;
        GetFlag = 0;
    }

    /// <summary>
    /// Copies the target value, reward id and flag id from `ActInfo`, and rebuilds `Title` from the
    /// localized `Explan` text. This mutates the struct, so calling it on a copy, such as a value
    /// read from a list, changes only that copy. The `ProgressRate` write still lands in the shared
    /// array.
    /// </summary>
    public void UpdateEventData(sActPrizeInfo ActInfo)
    {
        string format = GText.Get(ActInfo.Explan);
        ProgressRate[1] = ActInfo.Value;
        // An empty format leaves the previous `Title` in place instead of blanking it.
        if (format.Length > 0)
        {
            // Placeholder {0} receives the target value and {1} receives `EventType`. For example,
            // a format of "Reach {0} ({1})" with Value 50 and EventType 3 gives "Reach 50 (3)".
            Title = string.Format(format, ProgressRate[1], EventType);
        }
        RewardID = ActInfo.PrizeID;
        GetFlagID = ActInfo.PrizeFlag;
    }
}

[Serializable]
public struct sNewHandString : GetAllTextID
{
    public ushort EventID;
    public uint TextID;

    public sNewHandString(bool flag)
    {
        EventID = 0;
        TextID = 0u;
    }

    /// <summary>
    /// Ignores the `TextID` field and looks up the text id for `EventID` through `GData`. It
    /// returns a one-element array when the lookup is above zero and null otherwise, so callers
    /// must handle null.
    /// </summary>
    public uint[] GetAllTextID()
    {
        List<uint> textIds = new List<uint>();
        uint newHandId = Singleton<GData>.Inst.GetNewHandStringID(EventID);
        if (newHandId > 0u)
        {
            textIds.Add(newHandId);
        }
        return textIds.Count > 0 ? textIds.ToArray() : null;
    }
}

[Serializable]
public struct sRandomPageType
{
    public byte ID;
    /// <summary>
    /// The attribute argument of 100 equals the length the constructor allocates for `Data`.
    /// </summary>
    [myatt(100)]
    public byte[] Data;

    public sRandomPageType(bool bol)
    {
        ID = 0;
        Data = new byte[100];
    }
}

#endregion Event Data

#region Battle Data

/// <summary>
/// Buff display state. `Clear` zeroes the nested buff and every number in place.
/// </summary>
public struct sUIBuff
{
    public sBuffType Buff;
    public double EndingTime;
    public int PlusValue;
    public int LessValue;

    public void Clear()
    {
        Buff.Clear();
        EndingTime = 0d;
        PlusValue = 0;
        LessValue = 0;
    }
}

/// <summary>
/// Battle state of one fighter. The bool constructor is needed for `SkillAy`, which holds ten
/// default `sSkillInfo` entries.
/// </summary>
public struct sBattleInfo
{
    public uint NowHp;
    public ushort NowSp;
    public byte CatchRate;
    public sSkillInfo CommonAtk;
    public sSkillInfo UltSkill;
    public sSkillInfo IdleSkill;
    public sSkillInfo CatchSkill;
    public sSkillInfo PetSkill;
    public sSkillInfo[] SkillAy;

    public sBattleInfo(bool flag)
    {
        NowHp = 0u;
        NowSp = 0;
        CatchRate = 0;
        CommonAtk = default(sSkillInfo);
        UltSkill = default(sSkillInfo);
        IdleSkill = default(sSkillInfo);
        CatchSkill = default(sSkillInfo);
        PetSkill = default(sSkillInfo);
        SkillAy = new sSkillInfo[10];
    }
}

/// <summary>
/// Description of one battle participant. The bool constructor also builds the nested `BattleInfo`,
/// so its skill array exists.
/// </summary>
public struct sBattleManInfo
{
    public byte CID;
    public byte WID;
    public byte EquipLv;
    public ushort ModelAppr;
    public ushort ModelAni;
    public ushort NpcID;
    public ushort NpcValueID;
    public ushort WarriorID;
    public uint ManID;
    public int DeathEvent;
    public string Name;
    public bool IsPlayer;
    public bool IsWorldBoss;
    public bool HaveGuard;
    public bool HaveDodge;
    public bool HaveAtkback;
    public bool HasPrize;
    public sManAtrr ManAtrr;
    public sBattleInfo BattleInfo;
    public ushort PetId;
    public ushort PetModelAppr;
    public ushort PetModelAni;

    public sBattleManInfo(bool flag)
    {
        // `CID` and `WID` start at 255, the byte maximum, not at 0.
        CID = 255;
        WID = 255;
        EquipLv = 0;
        ModelAppr = 0;
        ModelAni = 0;
        NpcID = 0;
        NpcValueID = 0;
        WarriorID = 0;
        ManID = 0u;
        DeathEvent = 0;
        Name = string.Empty;
        IsPlayer = false;
        IsWorldBoss = false;
        HaveGuard = false;
        HaveDodge = false;
        HaveAtkback = false;
        HasPrize = false;
        ManAtrr = default(sManAtrr);
        BattleInfo = new sBattleInfo(true);
        PetId = 0;
        PetModelAppr = 0;
        PetModelAni = 0;
    }

    /// <summary>
    /// True whenever `NpcValueID` is nonzero, regardless of `NpcID`. For example, `NpcID` 12 with
    /// `NpcValueID` 0 reports false.
    /// </summary>
    public bool IsNpc
    {
        get { return NpcValueID != 0; }
    }
}

public struct sTotalInfo
{
    public uint Dmg;
    public uint Heal;

    public void Clear()
    {
        Dmg = 0u;
        Heal = 0u;
    }
}

/// <summary>
/// One attack record. The bool constructor creates the three effect and defender lists, and `Clear`
/// needs them to be non-null.
/// </summary>
public struct sAtkInfo
{
    public byte CID;
    public byte WID;
    public uint AtkHp;
    public ushort AtkSp;
    public uint Order;
    public sSkillType Skill;
    public sPlayerRD RD;
    public byte MsgTime;
    public uint MsgNo;
    public List<List<EffectInfo>> EffectAys;
    public List<EffectInfo> BuffEffectAy;
    public List<sDefInfo> DefAy;

    public sAtkInfo(bool flag)
    {
        CID = 255;
        WID = 255;
        AtkHp = 0u;
        AtkSp = 0;
        Order = 0u;
        Skill = default(sSkillType);
        RD = default(sPlayerRD);
        MsgTime = 0;
        MsgNo = 0u;
        EffectAys = new List<List<EffectInfo>>();
        BuffEffectAy = new List<EffectInfo>();
        DefAy = new List<sDefInfo>();
    }

    /// <summary>
    /// Resets the record in place for reuse. `CID` and `WID` become 0 here rather than the
    /// constructor's 255. Of `Skill`, only its `ID` is reset, and `RD` is left as it was. The lists
    /// are emptied, not replaced, so any copy sharing them sees them empty too.
    /// </summary>
    public void Clear()
    {
        CID = 0;
        WID = 0;
        AtkHp = 0u;
        AtkSp = 0;
        Order = 0u;
        Skill.ID = 0;
        MsgTime = 0;
        MsgNo = 0u;
        EffectAys.Clear();
        BuffEffectAy.Clear();
        DefAy.Clear();
    }
}

/// <summary>
/// Three independent attack records, each constructed separately so that none of them shares lists
/// with another.
/// </summary>
public struct sFightInfo
{
    public sAtkInfo Atk;
    public sAtkInfo UniteAtk;
    public sAtkInfo AtkBack;

    public sFightInfo(bool bol)
    {
        Atk = new sAtkInfo(true);
        UniteAtk = new sAtkInfo(true);
        AtkBack = new sAtkInfo(true);
    }
}

#endregion Battle Data

#region Man Templates

/// <summary>
/// Character template. `ItemAy` and `TiesFirstOpen` are allocated at the lengths named in their
/// attributes, 10 and 6.
/// </summary>
[Serializable]
public struct sManTemp
{
    public sProperty BaseValue;
    public sBattleAtrr BatAttr;
    public byte Ties;
    public uint BattlePoint;
    [myatt(10)]
    public ushort[] ItemAy;
    public byte EquipLv;
    public uint RunSpd;
    [myatt(6)]
    public bool[] TiesFirstOpen;
    public ushort Pet;

    public sManTemp(bool bol)
    {
        BaseValue = default(sProperty);
        BatAttr = default(sBattleAtrr);
        Ties = 0;
        BattlePoint = 0u;
        EquipLv = 0;
        ItemAy = new ushort[10];
        RunSpd = 0u;
        TiesFirstOpen = new bool[6];
        // `Pet` starts at 65535, the ushort maximum, rather than 0.
        Pet = 65535;
    }
}

/// <summary>
/// Same layout as `sManTemp` but with the `sExProperty` and `sExAtrr` value types, and the same
/// array sizes and `Pet` start value.
/// </summary>
[Serializable]
public struct sExManTemp
{
    public sExProperty BaseValue;
    public sExAtrr BatAttr;
    public byte Ties;
    public uint BattlePoint;
    [myatt(10)]
    public ushort[] ItemAy;
    public byte EquipLv;
    public uint RunSpd;
    [myatt(6)]
    public bool[] TiesFirstOpen;
    public ushort Pet;

    public sExManTemp(bool bol)
    {
        BaseValue = default(sExProperty);
        BatAttr = default(sExAtrr);
        Ties = 0;
        BattlePoint = 0u;
        EquipLv = 0;
        ItemAy = new ushort[10];
        RunSpd = 0u;
        TiesFirstOpen = new bool[6];
        Pet = 65535;
    }
}

/// <summary>
/// Flat set of additive values. It has no constructor, so `default(sAddTemp)` and a call to `Clean`
/// both give all zeros.
/// </summary>
[Serializable]
public struct sAddTemp
{
    public ushort Str;
    public ushort Int;
    public ushort Pol;
    public ushort Lead;
    public ushort Agi;
    public uint Atk;
    public uint Matk;
    public ushort Heal;
    public uint Hp;
    public uint Def;
    public ushort Spd;
    public ushort Hit;
    public ushort Dodge;
    public byte Counter;
    public byte Protect;
    public ushort ProDef;
    public ushort IncDmg;
    public ushort DecDmg;
    public ushort Accuracy;
    public ushort Res;
    public byte WeaponKind;
    public ushort ArmorBreak;
    public ushort ABIncDmg;
    public byte ArmorKind;
    public ushort ArmorPoint;
    public ushort APDecDmg;
    public ushort MPRec;
    public ushort StartAP;
    public ushort PStr;
    public ushort PInt;
    public ushort PPol;
    public ushort PLead;
    public ushort PAgi;
    public ushort PAtk;
    public ushort PMatk;
    public ushort PHeal;
    public ushort PHp;
    public ushort PDef;
    public ushort PSpd;
    public uint RunSpd;
    public ushort PArmorBreak;
    public ushort PArmorPoint;
    public ushort AllValue;
    public ushort PAllValue;

    /// <summary>
    /// Zeroes every field in place, giving the same result as assigning `default(sAddTemp)`.
    /// </summary>
    public void Clean()
    {
        Str = 0;
        Int = 0;
        Pol = 0;
        Lead = 0;
        Agi = 0;
        Atk = 0u;
        Matk = 0u;
        Heal = 0;
        Hp = 0u;
        Def = 0u;
        Spd = 0;
        Hit = 0;
        Dodge = 0;
        Counter = 0;
        Protect = 0;
        ProDef = 0;
        IncDmg = 0;
        DecDmg = 0;
        Accuracy = 0;
        Res = 0;
        WeaponKind = 0;
        ArmorBreak = 0;
        ABIncDmg = 0;
        ArmorKind = 0;
        ArmorPoint = 0;
        APDecDmg = 0;
        MPRec = 0;
        StartAP = 0;
        PStr = 0;
        PInt = 0;
        PPol = 0;
        PLead = 0;
        PAgi = 0;
        PAtk = 0;
        PMatk = 0;
        PHeal = 0;
        PHp = 0;
        PDef = 0;
        PSpd = 0;
        RunSpd = 0u;
        PArmorBreak = 0;
        PArmorPoint = 0;
        AllValue = 0;
        PAllValue = 0;
    }
}

#endregion Man Templates

#region Formation and PVP

/// <summary>
/// The bool constructor sets both bytes to 255. A `default` instance holds 0 in both instead.
/// </summary>
[Serializable]
public struct sBattlePosMan
{
    public byte WIdx;
    public byte TeamPos;

    public sBattlePosMan(bool isTrue)
    {
        WIdx = 255;
        TeamPos = 255;
    }
}

public struct sPartyPosMan
{
    public ushort WarID;
    public byte EvoLv;
    public byte Pos;

    /// <summary>
    /// Zeroes `WarID` and `EvoLv` but sets `Pos` to 255.
    /// </summary>
    public void Clean()
    {
        WarID = 0;
        EvoLv = 0;
        Pos = 255;
    }
}

/// <summary>
/// `Use` starts at -1, and the array length comes from `GConst.Num_BattleFormation`.
/// </summary>
[Serializable]
public struct sBattlePosAy
{
    public int Use;
    public sBattlePosMan[] batMan;

    public sBattlePosAy(bool istrue)
    {
        Use = -1;
        batMan = new sBattlePosMan[(int)GConst.Num_BattleFormation];
        // Each slot is replaced with a bool-constructed entry so that it holds 255s rather than
        // the zeros of a new array.
        for (int i = 0; i < batMan.Length; i++)
        {
            batMan[i] = new sBattlePosMan(true);
        }
    }
}

public struct sPVPMan
{
    public ushort ID;
    public ushort Lv;
    public byte Arms;
    public byte EvoLv;
    public byte EquipLv;
    public ushort CommonAtk;
    public ushort PetId;
    public byte PetEvoLv;
    public ushort PetSkill;
    public sBattleAtrr Attr;
    [myatt(5)]
    public sId2nLv[] SkillAy;

    /// <summary>
    /// `SkillAy` gets five default entries, matching the attribute size of 5.
    /// </summary>
    public sPVPMan(bool flag)
    {
        ID = 0;
        Lv = 0;
        Arms = 0;
        EvoLv = 0;
        EquipLv = 0;
        CommonAtk = 0;
        PetId = 0;
        PetEvoLv = 0;
        Attr = default(sBattleAtrr);
        SkillAy = new sId2nLv[5];
        PetSkill = 0;
    }
}

public struct sPartyBattleMan
{
    public byte WID;
    public sPVPMan Man;

    public sPartyBattleMan(bool flag)
    {
        WID = 255;
        Man = new sPVPMan(true);
    }
}

/// <summary>
/// `MaxPartyBattleMan`, the attribute size and the allocated length are all 2.
/// </summary>
public struct sPartyPVPMan
{
    public const byte MaxPartyBattleMan = 2;
    public byte CID;
    public uint ManID;
    [myatt(16)]
    public string Name;
    [myatt(2)]
    public sPartyBattleMan[] PartyBattleManAy;

    public sPartyPVPMan(bool flag)
    {
        CID = 255;
        ManID = 0u;
        Name = string.Empty;
        // The elements stay `default`, so each has `WID` 0 and a `Man` whose `SkillAy` is null
        // until a bool-constructed `sPartyBattleMan` is stored in its place.
        PartyBattleManAy = new sPartyBattleMan[2];
    }
}

[Serializable]
public struct sBattleOrder : GetAllTextID
{
    /// <summary>
    /// Equals the length of `Types`, both in its attribute and in the allocation.
    /// </summary>
    public const byte OrderTypeNum = 8;
    public uint ID;
    public uint NameNo;
    public ushort Icon;
    [myatt(8)]
    public byte[] Types;

    public sBattleOrder(bool flag)
    {
        ID = 0u;
        NameNo = 0u;
        Icon = 0;
        Types = new byte[8];
    }

    /// <summary>
    /// Always returns a one-element array holding `NameNo`, even when `NameNo` is 0, so it never
    /// returns null.
    /// </summary>
    public uint[] GetAllTextID()
    {
        List<uint> textIds = new List<uint>();
        textIds.Add(NameNo);
        return textIds.Count > 0 ? textIds.ToArray() : null;
    }
}

[Serializable]
public struct sBattleNpcAI
{
    /// <summary>
    /// Equals the length of `Requests`.
    /// </summary>
    public const byte RequestNum = 2;
    public ushort Index;
    public ushort AIGroup;
    [myatt(2)]
    public sAIRequest[] Requests;
    public uint Order;

    public sBattleNpcAI(bool flag)
    {
        Index = 0;
        AIGroup = 0;
        Requests = new sAIRequest[2];
        Order = 0u;
    }
}

/// <summary>
/// Display and control switches for a battle. Most start at 1; `ReBattle`, `NoCatch` and `ID` start
/// at 0.
/// </summary>
public struct sBattleLimit
{
    public byte ID;
    public byte ShowWin;
    public byte ShowLose;
    public byte ReBattle;
    public byte Skip;
    public byte SpeedUp;
    public byte AutoKind;
    public byte LvEffect;
    public byte LoadKind;
    public byte NoCatch;

    public sBattleLimit(bool flag)
    {
        ID = 0;
        ShowWin = 1;
        ShowLose = 1;
        ReBattle = 0;
        Skip = 1;
        SpeedUp = 1;
        AutoKind = 1;
        LvEffect = 1;
        LoadKind = 1;
        NoCatch = 0;
    }

    /// <summary>
    /// Restores exactly the constructor's values, so both places must be changed together.
    /// </summary>
    public void Clear()
    {
        ID = 0;
        ShowWin = 1;
        ShowLose = 1;
        ReBattle = 0;
        Skip = 1;
        SpeedUp = 1;
        AutoKind = 1;
        LvEffect = 1;
        LoadKind = 1;
        NoCatch = 0;
    }
}

#endregion Formation and PVP

#region Achievements and Collections

/// <summary>
/// Achievement record with five unsigned values `r1` to `r5`. The bool constructor sets every field
/// to zero, as `default` does.
/// </summary>
[Serializable]
public struct sAchievement
{
    public ushort ID;
    public byte archClass;
    public ushort Order;
    public byte ImgID;
    public ushort archFlag;
    public ushort ItemID;
    public ushort addFlag;
    public byte condition;
    public uint r1;
    public uint r2;
    public uint r3;
    public uint r4;
    public uint r5;
    public byte fBSend;
    public byte OsVerion;

    public sAchievement(bool flag)
    {
        ID = 0;
        archClass = 0;
        Order = 0;
        ImgID = 0;
        archFlag = 0;
        ItemID = 0;
        addFlag = 0;
        condition = 0;
        r1 = 0u;
        r2 = 0u;
        r3 = 0u;
        r4 = 0u;
        r5 = 0u;
        fBSend = 0;
        OsVerion = 0;
    }
}

/// <summary>
/// Title record with two kind/number pairs. Every field starts at zero.
/// </summary>
[Serializable]
public struct sAppellation
{
    public ushort ID;
    public ushort appFlag;
    public byte appImgID;
    public byte appAddKind1;
    public ushort appAddNumer1;
    public byte appAddKind2;
    public ushort appAddNumer2;
    public byte textColor;
    public byte textEff;

    public sAppellation(bool flag)
    {
        ID = 0;
        appFlag = 0;
        appImgID = 0;
        appAddKind1 = 0;
        appAddNumer1 = 0;
        appAddKind2 = 0;
        appAddNumer2 = 0;
        textColor = 0;
        textEff = 0;
    }
}

/// <summary>
/// Collection entry with no constructor, so every field starts at zero.
/// </summary>
[Serializable]
public struct sCollection : GetAllTextID
{
    public ushort Idx;
    public ushort SceneNo;
    public byte ShowNo;
    public uint Name;
    public ushort ItemNo;
    public ushort ItemNum;
    public uint Msg;
    public ushort Prize;
    public ushort GetFlag;
    public byte ShowKind;
    public byte LocalKind;
    public byte MobileKind;
    public ushort MoveIdx;
    public byte VIPLimet;
    public byte ResetIdx;
    public ushort DayFlag;
    public ushort DayDynamic;

    /// <summary>
    /// Always returns two ids, `Name` then `Msg`, in that order and including zeros. It never
    /// returns null.
    /// </summary>
    public uint[] GetAllTextID()
    {
        List<uint> textIds = new List<uint>();
        textIds.Add(Name);
        textIds.Add(Msg);
        return textIds.Count > 0 ? textIds.ToArray() : null;
    }
}

#endregion Achievements and Collections

#region Scene Data

/// <summary>
/// Scene NPC placement. The bool constructor sets `State` to `ENpcState.Idle` explicitly, with
/// zeros elsewhere.
/// </summary>
[Serializable]
public struct sSceneNpc
{
    public ushort ID;
    public byte Kind;
    public ushort Index;
    public ENpcState State;
    public float X;
    public float Y;
    public uint TagetID;

    public sSceneNpc(bool flag)
    {
        ID = 0;
        Kind = 0;
        Index = 0;
        State = ENpcState.Idle;
        X = 0f;
        Y = 0f;
        TagetID = 0u;
    }
}

/// <summary>
/// Player shown in a scene. `WarriorAppearance` gets three default entries; `Name` and `GuildName`
/// start empty.
/// </summary>
[Serializable]
public struct sSceneMan
{
    public uint ManID;
    [myatt(16)]
    public string Name;
    public byte Sex;
    public float X;
    public float Z;
    public ushort TitleID;
    [myatt(3)]
    public sWarriorAppearanceData[] WarriorAppearance;
    [myatt(16)]
    public string GuildName;
    public byte GuildKind;
    public ushort GuildID;

    public sSceneMan(bool flag)
    {
        ManID = 0u;
        Name = string.Empty;
        Sex = 0;
        X = 0f;
        Z = 0f;
        TitleID = 0;
        WarriorAppearance = new sWarriorAppearanceData[3];
        GuildName = string.Empty;
        GuildKind = 0;
        GuildID = 0;
    }
}

[Serializable]
public struct sSceneType : GetAllTextID
{
    public ushort ID;
    public uint NameNo;
    public ESceneKind Kind;
    public byte MeshKind;
    public byte TextureKind;
    public ushort CityNo;
    public ushort portalIndex;
    public byte TerrainNo;
    [myatt(4)]
    public uint[] InfoAy;
    public ushort MusicNo;
    public ushort BattleMusicNo;
    public ushort CheckNo;
    public ushort BigMapID;
    public ushort Prize;

    /// <summary>
    /// `InfoAy` gets four slots, matching its attribute size.
    /// </summary>
    public sSceneType(bool flag)
    {
        ID = 0;
        NameNo = 0u;
        Kind = default(ESceneKind);
        MeshKind = 0;
        TextureKind = 0;
        CityNo = 0;
        portalIndex = 0;
        TerrainNo = 0;
        InfoAy = new uint[4];
        MusicNo = 0;
        BattleMusicNo = 0;
        CheckNo = 0;
        BigMapID = 0;
        Prize = 0;
    }

    /// <summary>
    /// Treats any `MeshKind` of 100 or more as a town. For example, 99 gives false and 100 gives
    /// true.
    /// </summary>
    public bool isTown()
    {
        return MeshKind >= 100;
    }

    /// <summary>
    /// Always returns the single `NameNo` entry and never returns null.
    /// </summary>
    public uint[] GetAllTextID()
    {
        List<uint> textIds = new List<uint>();
        textIds.Add(NameNo);
        return textIds.Count > 0 ? textIds.ToArray() : null;
    }
}

public struct sSceneDevice
{
    public ushort Index;
    public EDeviceState State;
    public byte isTrigger;
    public float X;
    public float Y;

    /// <summary>
    /// Copies a client device into scene form. `IdlePlay` is cast straight to `EDeviceState`, and
    /// each coordinate is divided by 1000f. For example, an `InitPos.X` of 2500 becomes an `X` of
    /// 2.5.
    /// </summary>
    public sSceneDevice(sClientDevice device)
    {
        Index = device.SceneIndex;
        State = (EDeviceState)device.IdlePlay;
        isTrigger = device.isTrigger;
        X = device.InitPos.X / 1000f;
        Y = device.InitPos.Y / 1000f;
    }
}

/// <summary>
/// Battle stage definition with nine default NPC slots in `NpcAy`.
/// </summary>
[Serializable]
public struct sBattleStageType : GetAllTextID
{
    public ushort ID;
    public byte Kind;
    public byte Prompt;
    public uint NameNo;
    public byte MeshKind;
    public byte GroundKind;
    public byte TextureKind;
    public byte BtlTerrain;
    public ushort AI;
    public uint WinNo;
    public uint LoseNo;
    public byte Team;
    public ushort LinkID;
    public uint EventID;
    [myatt(9)]
    public sStageNpc[] NpcAy;

    public sBattleStageType(bool bol)
    {
        ID = 0;
        Kind = 0;
        Prompt = 0;
        NameNo = 0u;
        MeshKind = 0;
        GroundKind = 0;
        TextureKind = 0;
        BtlTerrain = 0;
        AI = 0;
        WinNo = 0u;
        LoseNo = 0u;
        Team = 0;
        LinkID = 0;
        EventID = 0u;
        NpcAy = new sStageNpc[9];
    }

    /// <summary>
    /// Always returns three ids in the order name, win text, lose text, including zeros.
    /// </summary>
    public uint[] GetAllTextID()
    {
        List<uint> textIds = new List<uint>();
        textIds.Add(NameNo);
        textIds.Add(WinNo);
        textIds.Add(LoseNo);
        return textIds.Count > 0 ? textIds.ToArray() : null;
    }
}

[Serializable]
public struct sStageData
{
    public ushort NeedFlag;
    public ushort LimitLv;
    public ushort AwardFlag;
    public ushort PrizeID;

    public sStageData(bool bol)
    {
        NeedFlag = 0;
        LimitLv = 0;
        AwardFlag = 0;
        PrizeID = 0;
    }
}

/// <summary>
/// Stage entry whose `StageAy` holds three default `sStageData` values, which are all zeros like
/// the bool constructor's.
/// </summary>
[Serializable]
public struct sStageType
{
    public ushort ID;
    public byte Stage;
    public byte Chapter;
    public byte Kind;
    public byte Power;
    public byte Weather;
    public byte Challenge;
    public ushort BattleID;
    [myatt(3)]
    public sStageData[] StageAy;
    public byte Verson;
    public byte NationVerson;

    public sStageType(bool bol)
    {
        ID = 0;
        Stage = 0;
        Chapter = 0;
        Kind = 0;
        Power = 0;
        Weather = 0;
        Challenge = 0;
        BattleID = 0;
        Verson = 0;
        NationVerson = 0;
        StageAy = new sStageData[3];
    }
}

/// <summary>
/// Map block placement. The bool constructor sets all six fields to zero.
/// </summary>
[Serializable]
public struct sMapBlockType
{
    public ushort BlockNo;
    public byte Type;
    public byte PrefabKind;
    public byte RotateY;
    public byte MapNo;
    public ushort MapRotateY;

    public sMapBlockType(bool bol)
    {
        BlockNo = 0;
        Type = 0;
        PrefabKind = 0;
        RotateY = 0;
        MapNo = 0;
        MapRotateY = 0;
    }
}

/// <summary>
/// Scene object definition with three default transform entries.
/// </summary>
[Serializable]
public struct sSceneObjType
{
    public ushort ID;
    public uint NameNo;
    public ushort PrefabID;
    public byte Kind;
    [myatt(3)]
    public sTransformData[] TransformData;
    public byte ColliderType;
    public byte Layer;

    public sSceneObjType(bool bol)
    {
        ID = 0;
        NameNo = 0u;
        PrefabID = 0;
        Kind = 0;
        TransformData = new sTransformData[3];
        ColliderType = 0;
        Layer = 0;
    }
}

/// <summary>
/// Lightmap set. The bool constructor gives it an empty list ready for `sRenderData` items.
/// </summary>
public struct sLightmapInfo
{
    public string Name;
    public List<sRenderData> LightmapList;

    public sLightmapInfo(bool flag)
    {
        Name = string.Empty;
        LightmapList = new List<sRenderData>();
    }
}

/// <summary>
/// Per-renderer lightmap index plus the four scale/offset components, all zero from the bool
/// constructor.
/// </summary>
public struct sRenderData
{
    public string FullPath;
    public int LightmapIndex;
    public float LightmapScaleOffsetX;
    public float LightmapScaleOffsetY;
    public float LightmapScaleOffsetZ;
    public float LightmapScaleOffsetW;

    public sRenderData(bool flag)
    {
        FullPath = string.Empty;
        LightmapIndex = 0;
        LightmapScaleOffsetX = 0f;
        LightmapScaleOffsetY = 0f;
        LightmapScaleOffsetZ = 0f;
        LightmapScaleOffsetW = 0f;
    }
}

#endregion Scene Data

#region Skills, Buffs and Effects

/// <summary>
/// Skill definition. `SkillLightNum` and `SkillSourceNum` equal the lengths of `SkillLights` and
/// `Source`.
/// </summary>
[Serializable]
public struct sSkillType : GetAllTextID
{
    public const byte SkillLightNum = 5;
    public const byte SkillSourceNum = 2;
    public ushort ID;
    public uint Name;
    public uint Info;
    public uint MaxInfo;
    public uint RangeInfo;
    public byte Rank;
    public byte Kind;
    public byte DamageType;
    public byte UseType;
    public byte TargetType;
    public byte Target;
    public byte Range;
    public byte Order;
    public byte UniteRate;
    public byte HitRate;
    public ushort SpExpend;
    public byte CountDown;
    public ushort AniID;
    public byte Place;
    public byte MoveKind;
    [myatt(5)]
    public sSkillLight[] SkillLights;
    public byte CamEffect;
    public byte CameMove;
    public ushort Icon;
    [myatt(2)]
    public uint[] Source;
    public ushort EffectID;
    public byte InheritRate;
    public ushort CheckNo;

    public sSkillType(bool bol)
    {
        ID = 0;
        Name = 0u;
        Info = 0u;
        Kind = 0;
        MaxInfo = 0u;
        RangeInfo = 0u;
        Rank = 0;
        DamageType = 0;
        UseType = 0;
        TargetType = 0;
        Target = 0;
        Range = 0;
        Order = 0;
        UniteRate = 0;
        HitRate = 0;
        SpExpend = 0;
        CountDown = 0;
        AniID = 0;
        Place = 0;
        MoveKind = 0;
        SkillLights = new sSkillLight[5];
        CamEffect = 0;
        CameMove = 0;
        Icon = 0;
        Source = new uint[2];
        EffectID = 0;
        InheritRate = 0;
        CheckNo = 0;
    }

    /// <summary>
    /// The five flag properties below ask `GUtil.GetFlag` for a different index of `CheckNo`, from
    /// 1 to 5.
    /// </summary>
    public bool CanGuard
    {
        get { return GUtil.GetFlag(CheckNo, 1); }
    }

    public bool CanAtkBack
    {
        get { return GUtil.GetFlag(CheckNo, 2); }
    }

    public bool NotBattle
    {
        get { return GUtil.GetFlag(CheckNo, 3); }
    }

    public bool HitNull
    {
        get { return GUtil.GetFlag(CheckNo, 4); }
    }

    public bool HitFly
    {
        get { return GUtil.GetFlag(CheckNo, 5); }
    }

    /// <summary>
    /// Always returns four ids in the order name, info, max info, range info, including zeros.
    /// </summary>
    public uint[] GetAllTextID()
    {
        List<uint> textIds = new List<uint>();
        textIds.Add(Name);
        textIds.Add(Info);
        textIds.Add(MaxInfo);
        textIds.Add(RangeInfo);
        return textIds.Count > 0 ? textIds.ToArray() : null;
    }
}

/// <summary>
/// Buff definition with no constructor. `IsBAD`, `CanRemove`, `IsKeepLight` and `IsControl` read
/// indices 1 to 4 of `CheckNo` through `GUtil.GetFlag`.
/// </summary>
[Serializable]
public struct sBuffType : GetAllTextID
{
    public ushort ID;
    public uint NameNo;
    public uint InfoNo;
    public ushort CD;
    public byte Priority;
    public ushort LightID;
    public byte LightPos;
    public ushort Icon;
    public byte Group;
    public byte SameHandle;
    public byte DiffHandle;
    public ushort EffectID;
    public ushort CheckNo;

    public bool IsBAD
    {
        get { return GUtil.GetFlag(CheckNo, 1); }
    }

    public bool CanRemove
    {
        get { return GUtil.GetFlag(CheckNo, 2); }
    }

    public bool IsKeepLight
    {
        get { return GUtil.GetFlag(CheckNo, 3); }
    }

    public bool IsControl
    {
        get { return GUtil.GetFlag(CheckNo, 4); }
    }

    /// <summary>
    /// Always returns `NameNo` then `InfoNo`.
    /// </summary>
    public uint[] GetAllTextID()
    {
        List<uint> textIds = new List<uint>();
        textIds.Add(NameNo);
        textIds.Add(InfoNo);
        return textIds.Count > 0 ? textIds.ToArray() : null;
    }

    /// <summary>
    /// Zeroes every field, giving the same result as `default(sBuffType)`. `sUIBuff.Clear` relies
    /// on this.
    /// </summary>
    public void Clear()
    {
        ID = 0;
        NameNo = 0u;
        InfoNo = 0u;
        CD = 0;
        Priority = 0;
        LightID = 0;
        LightPos = 0;
        Icon = 0;
        Group = 0;
        SameHandle = 0;
        DiffHandle = 0;
        EffectID = 0;
        CheckNo = 0;
    }
}

[Serializable]
public struct sShareEffect
{
    public ushort ID;
    [myatt(4)]
    public sEffectColumn[] Column;

    /// <summary>
    /// Allocates four columns and sets each one to `default`.
    /// </summary>
    public sShareEffect(bool bol)
    {
        ID = 0;
        Column = new sEffectColumn[4];
        for (int i = 0; i < Column.Length; i++)
        {
            Column[i] = default(sEffectColumn);
        }
    }
}

[Serializable]
public struct sEffectSound
{
    public ushort SoundID;
    public ushort DelayTime;

    public sEffectSound(bool bol)
    {
        SoundID = 0;
        DelayTime = 0;
    }
}

/// <summary>
/// Effect with up to ten sound entries, each holding a sound id and a delay.
/// </summary>
[Serializable]
public struct sShowEffect
{
    public ushort ID;
    public ushort EffectID;
    [myatt(10)]
    public sEffectSound[] SoundAy;

    public sShowEffect(bool bol)
    {
        ID = 0;
        EffectID = 0;
        SoundAy = new sEffectSound[10];
    }
}

public struct sPlayEffectSound
{
    public ushort ID;
    public float StartTime;
    public float Speed;

    /// <summary>
    /// The only constructor in the set that stores its arguments: id, start time and speed.
    /// </summary>
    public sPlayEffectSound(ushort id, float time, float speed)
    {
        ID = id;
        StartTime = time;
        Speed = speed;
    }
}

/// <summary>
/// Class skill entry whose `SpendAy` holds nine values.
/// </summary>
[Serializable]
public struct sClassSkill
{
    public ushort Idx;
    public byte ClassKind;
    public byte Sort;
    public byte SkillKind;
    public ushort SkillNo;
    public byte SkillMaxLv;
    public ushort LockLv;
    [myatt(9)]
    public ushort[] SpendAy;

    public sClassSkill(bool bol)
    {
        Idx = 0;
        ClassKind = 0;
        Sort = 0;
        SkillKind = 0;
        SkillNo = 0;
        SkillMaxLv = 0;
        LockLv = 0;
        SpendAy = new ushort[9];
    }
}

#endregion Skills, Buffs and Effects

#region Warrior Equipment

/// <summary>
/// The bool constructor sets both byte indices to 255 and both ushort indices to 65535, the type
/// maximums.
/// </summary>
public struct sWarriorEquipData
{
    public byte WarriorIdx;
    public byte EquipIdx;
    public ushort EquipRealIdx;
    public ushort OldEquipRealIdx;

    public sWarriorEquipData(bool Flag)
    {
        WarriorIdx = 255;
        EquipIdx = 255;
        EquipRealIdx = 65535;
        OldEquipRealIdx = 65535;
    }
}

/// <summary>
/// Equipment-change tracker. `NowEquip` holds the current edit, `SendData` the values to send, and
/// `Comparison` the baseline. Every method mutates the struct, so it must be called on the stored
/// instance, not on a copy.
/// </summary>
public struct sWarriorEquip
{
    public sWarriorEquipData Comparison;
    public sWarriorEquipData NowEquip;
    public sWarriorEquipData SendData;
    public List<sWarriorEquipData> RemoveData;
    public bool IsDataChange;

    public sWarriorEquip(bool flag)
    {
        NowEquip = new sWarriorEquipData(true);
        Comparison = new sWarriorEquipData(true);
        SendData = new sWarriorEquipData(true);
        RemoveData = new List<sWarriorEquipData>();
        IsDataChange = false;
    }

    /// <summary>
    /// Makes the current `SendData` the new baseline for `CheckHaveChange`.
    /// </summary>
    public void SetInitail()
    {
        Comparison.WarriorIdx = SendData.WarriorIdx;
        Comparison.EquipRealIdx = SendData.EquipRealIdx;
        Comparison.OldEquipRealIdx = SendData.OldEquipRealIdx;
        Comparison.EquipIdx = SendData.EquipIdx;
    }

    /// <summary>
    /// Copies all four fields from `NowEquip` to `SendData`.
    /// </summary>
    public void SetSendData()
    {
        SendData.WarriorIdx = NowEquip.WarriorIdx;
        SendData.EquipRealIdx = NowEquip.EquipRealIdx;
        SendData.OldEquipRealIdx = NowEquip.OldEquipRealIdx;
        SendData.EquipIdx = NowEquip.EquipIdx;
    }

    /// <summary>
    /// Compares `SendData` with the `Comparison` baseline on warrior, equip slot and real index.
    /// `OldEquipRealIdx` is not compared, so a difference only there leaves `IsDataChange` false.
    /// </summary>
    public void CheckHaveChange()
    {
        bool changed = false;
        if (Comparison.WarriorIdx != SendData.WarriorIdx)
        {
            changed = true;
        }
        if (Comparison.EquipRealIdx != SendData.EquipRealIdx)
        {
            changed = true;
        }
        if (Comparison.EquipIdx != SendData.EquipIdx)
        {
            changed = true;
        }
        IsDataChange = changed;
    }

    /// <summary>
    /// Writes the same values into both `NowEquip` and `SendData`. The real index is set to 65535,
    /// and the passed index goes into `OldEquipRealIdx`. For example, with a baseline real index of
    /// 17, the call `ChangeEquip(0, 2, 17)` leaves `SendData.EquipRealIdx` at 65535, so
    /// `CheckHaveChange` then sets `IsDataChange` to true.
    /// </summary>
    public void ChangeEquip(byte warriorIdx, byte equipIdx, ushort realIdx)
    {
        NowEquip.WarriorIdx = warriorIdx;
        NowEquip.EquipIdx = equipIdx;
        NowEquip.EquipRealIdx = 65535;
        NowEquip.OldEquipRealIdx = realIdx;
        SendData.WarriorIdx = warriorIdx;
        SendData.EquipIdx = equipIdx;
        SendData.EquipRealIdx = 65535;
        SendData.OldEquipRealIdx = realIdx;
    }
}

#endregion Warrior Equipment
