/*
 * Save records for pets, items and generals, plus structs that group them for display and stat
 * totals. Each bool constructor allocates arrays at the lengths the ArrayLength attributes
 * declare, including trailing tmp byte blocks, and sets the "not equipped" value 255 where one
 * applies. sWarShowInfo and sCountInfo nest these records. Where they create nested records with
 * new T() instead of the bool constructor, those records keep null arrays and zero markers.
 */
using System;

/// <summary>
/// [Client資料型態]寶貝內容
/// </summary>
[System.Serializable]
public struct sSavePet
{
    public ushort ID;                     //編號
    public uint SerialNo;                 //武將編號
    public byte UseId;                    //使用位置 0~4 未裝備是 255

    /// <summary>主要屬性反表用法 0:攻,1:防,2:敏捷</summary>
    [ArrayLength(3)]
    public ushort[] AttrAy; //[0]攻 [1]防 [2]敏

    [ArrayLength(2)]
    public sAddAttr[] EffectAy; // 物品增益

    public uint Stamina;               //體力
    public uint Growing;               //成長值
    public byte Rank;                     //星等
    public byte GrowLv;                   //成長等級
    public byte Evolution;                //進化程度

    [ArrayLength(2)]
    public ushort[] SkillAy; //[0]被動1技能id [0]被動2技能id
    public byte SkillIdx;                 //技能索引
    [ArrayLength(29)]
    public byte[] tmp;

    /// <summary>
    /// A new pet starts with UseId 255, meaning unequipped. Its arrays are allocated as 3, 2, 2 and
    /// 29 entries; EffectAy entries are default sAddAttr values.
    /// </summary>
    public sSavePet(bool flag)
    {
        ID = 0;
        SerialNo = 0;
        UseId = 255;
        AttrAy = new ushort[3];
        EffectAy = new sAddAttr[2];
        Stamina = 0;
        Growing = 0;
        Rank = 0;
        GrowLv = 0;
        Evolution = 0;
        SkillAy = new ushort[2];
        SkillIdx = 0;
        tmp = new byte[29];
    }
}

/// <summary>
/// [Client資料型態]物品內容
/// </summary>
[System.Serializable]
public struct sSaveItem
{
    public ushort ID;             //編號
    public byte NumStack;         //時效,充能點數,裝備子彈,道具耐久 

    public byte State;            //狀態bit欄位(1:是否鎖定,2:是否使用)

    /// <summary>主要屬性反表用法  0:攻,1:防</summary>
    [ArrayLength(2)]
    public ushort[] AttrAy;   //[0]攻 [1]防 

    [ArrayLength(4)]
    public sAddAttr[] EffectAy;   // 物品增益

    public byte UseIdx;           //是否使用(0:沒 x:編號)
    public byte GrowLv;           //升級數

    public uint SerialNo;      //物品唯一編號
    public byte Rank;             //物品星等

    [ArrayLength(23)]
    public byte[] tmp;

    /// <summary>
    /// Allocates AttrAy (2), EffectAy (4) and tmp (23) to match the attributes.
    /// </summary>
    public sSaveItem(bool flag)
    {
        ID = 0;
        NumStack = 0;
        State = 0;
        AttrAy = new ushort[2];
        EffectAy = new sAddAttr[4];
        // New items start with UseIdx 255, not 0.
        UseIdx = 255;
        GrowLv = 0;
        SerialNo = 0;
        Rank = 0;
        tmp = new byte[23];
    }
}

[System.Serializable]
public struct sSaveMan
{
    public ushort ID;             //編號
    public byte State;            //狀態(0:雇 1:沒)
    public byte Rank;             //星等

    public sLv2nExp4 Level;       // 等級--字串處理
    public sLv2nExp4 EvoLevel;    // 進化程度  

    [ArrayLength(5)]
    public sId2nLv[] SkillAy;     // 技能 0:主動 1:被動1 2:被動2開放

    public sProperty TransProp;       //改變後能力值
    public sProperty AddProp;       //額外加的能力值(新增紀錄於武將能力值那無法增減能力值問題) 20131216
    public byte Officer;          //是否為軍官(NPC叫武將) 0 否 1 是
    public uint SerialNo;      //武將編號
    [ArrayLength(29)]
    public byte[] tmp;

    public sSaveMan(bool flag)
    {
        ID = 0;
        State = 0;
        Rank = 0;

        // Both level records are default sLv2nExp4 values.
        Level = new sLv2nExp4();
        EvoLevel = new sLv2nExp4();

        // Five skill slots; each is set to a default sId2nLv, the same value the array already
        // holds.
        SkillAy = new sId2nLv[5];
        for (int i = 0; i < 5; i++)
            SkillAy[i] = new sId2nLv();

        TransProp = new sProperty();
        AddProp = new sProperty();
        Officer = 0;
        SerialNo = 0;
        tmp = new byte[29];
    }
}

[System.Serializable]
public struct sWarShowInfo
{
    public sSaveMan SaveMan;      //武將本體資料;class就會有問題
    public sManTemp ManTemp;      //暫存於武將身上的資料
    [ArrayLength(10)]
    public sSaveItem[] EquipAy;       // 裝備內容
    public sWarShowInfo(bool flag)
    {
        // SaveMan and ManTemp go through their bool constructors, so their arrays exist. The ten
        // EquipAy entries stay default sSaveItem values, with null arrays and UseIdx 0, until each
        // is replaced.
        SaveMan = new sSaveMan(true);
        ManTemp = new sManTemp(true);
        EquipAy = new sSaveItem[10];
    }
};

public struct sCountInfo
{
    /// <summary>
    /// 裝備
    /// </summary>
    public sSaveItem[] EquipAy;

    /// <summary>
    /// 稱號
    /// </summary>
    public sAddTemp Appellation;

    /// <summary>
    /// 戰技一
    /// </summary>
    public sAddTemp JobSkill1;

    /// <summary>
    /// 戰技二
    /// </summary>
    public sAddTemp JobSkill2;

    /// <summary>
    /// 當前陣型
    /// </summary>
    public sSaveItem FormationUse;

    /// <summary>
    /// 戰鬥陣中的位置
    /// </summary>
    public byte BattlePos;

    /// <summary>
    /// 總技能等級
    /// </summary>
    public ushort TotalSkillLv;

    /// <summary>
    /// 【卡片】強化
    /// </summary>
    public sAddTemp CardPointValue;

    /// <summary>
    /// 【卡片】升級
    /// </summary>
    public sAddTemp CardLvValue;

    /// <summary>
    /// 【卡片】裝備位置
    /// </summary>
    public sAddTemp CardEquipValue;

    /// <summary>
    /// 武將支援效果
    /// </summary>
    public sAddTemp WarSupValue;

    /// <summary>
    /// 武將寶貝效果與體力
    /// </summary>
    public sSavePet EquipPet;

    /// <summary>
    /// BattlePos 255 marks no battle position. EquipAy, FormationUse and EquipPet are default
    /// values, not the bool constructors. EquipPet therefore has UseId 0 and null arrays, unlike
    /// new sSavePet(true).
    /// </summary>
    public sCountInfo(bool isTrue)
    {
        EquipAy = new sSaveItem[10];
        Appellation = new sAddTemp();
        JobSkill1 = new sAddTemp();
        JobSkill2 = new sAddTemp();
        FormationUse = new sSaveItem();
        BattlePos = 255;
        TotalSkillLv = 0;
        CardPointValue = new sAddTemp();
        CardLvValue = new sAddTemp();
        CardEquipValue = new sAddTemp();
        WarSupValue = new sAddTemp();
        EquipPet = new sSavePet();
    }
}

public struct sEquipDot
{
    public bool[] DotAy;      // 是否有裝備過

    /// <summary>
    /// Ten slots, all false. The loop only restates the false value that new bool[10] already
    /// gives.
    /// </summary>
    public sEquipDot(bool isTrue)
    {
        DotAy = new bool[10];
        for (int idx = 0; idx < DotAy.Length; idx++)
            DotAy[idx] = false;
    }
}
