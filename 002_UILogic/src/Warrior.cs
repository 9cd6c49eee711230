/*
 * General data. sWarriorType is a general table row: identity, text IDs, evolution looks, base,
 * growth and changed stats, one base skill set and three skill groups with their rate totals, ties
 * and talk entries. Its constructor sizes the arrays from GConst constants, except Ties, which is
 * a literal 6. GetAllTextID gathers its four text IDs. sClassRate is a class row of per-stat rates
 * and correction bytes. It has no constructor, so a default instance is all zero, and its
 * GetAllTextID returns only its name ID.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public struct sWarriorType : GetAllTextID
{
    public ushort ID;             //編號
    public ushort Group;          //族群編號 - 怪物用
    public byte Nation;           // 國籍
    public byte Idea;             // 思想
    public byte Sex;              // 性別 - 怪物用
    public byte JobKind;          // 職業群

    public uint Title;         // 稱號名字

    public uint Name;          // 武將名子
    public byte Rarity;           // 稀有度
    public byte Arms;             // 兵種
    public byte Job;              // 職稱

    /// <summary>
    /// The attribute declares 3, but the constructor allocates GConst.Max_EvoLevel entries; the two
    /// lengths are set in different places.
    /// </summary>
    [ArrayLength(3)]
    public ushort[] EvoModule;        //進化武將外型

    public ushort EvoEffect;         //進化時武將身上的特效
    public ushort Skeleton;          //骨架檔名稱
    public byte Character;           //出手節奏 - 怪物用
    public sProperty BaseProp;        // 原始能力
    public sProperty GrowProp;        // 成長能力 - 怪物用
    public ushort GrowKind;          //成長方式 - 怪物用
    public byte Rank;          //星級
    public ushort HireItem;          //聘雇用物品

    [ArrayLength(2)]
    public ushort[] SkillAy;          //武將技能

    /// <summary>
    /// Each of the three groups pairs a skill array with the rate byte that follows it.
    /// </summary>
    [ArrayLength(3)]
    public ushort[] SkillAy_1;       // 組別技能

    public byte SkillRate_1;          //組別機率總和

    [ArrayLength(3)]
    public ushort[] SkillAy_2;       // 組別技能

    public byte SkillRate_2;          //組別機率總和

    [ArrayLength(3)]
    public ushort[] SkillAy_3;       // 組別技能

    public byte SkillRate_3;          //組別機率總和

    public uint Biography;    //武將傳記

    [ArrayLength(6)]
    public ushort[] Ties;             //武將羈絆

    public uint EvoName;       //進化後名稱

    public sProperty TransProp;       //改變後能力值
    public ushort EncyclopediaId;    //武將圖鑑編號
    public byte SourceId;         //武將來源編號
    [ArrayLength(4)]
    public int[] TalkInfo; //友誼交流對話
    public ushort ScrapID;           //武將碎片道具ID
    public ushort Weapon;            //武器種類 - 武器
    public byte EvoOpenKind;      //武將進化開啟條件
    public ushort EvoWarId;         //此卡片為進化的ID
    public byte Pet;              //是否為寵物 1 是 0 否

    /// <summary>
    /// Array lengths come from GConst.Max_EvoLevel, Num_BaseSkill, Num_GroupSkill and
    /// WARRIOR_TALKINFO_NUM, while the attributes say 3, 2, 3 and 4. A change to either side leaves
    /// the other as it was.
    /// </summary>
    public sWarriorType(bool flag)
    {
        ID = 0;
        Group = 0;
        Nation = 0;
        Idea = 0;
        Sex = 0;
        JobKind = 0;
        Title = 0;
        Name = 0;
        Rarity = 0;
        Arms = 0;
        Job = 0;
        Weapon = 0;
        EvoModule = new ushort[(int)GConst.Max_EvoLevel];
        EvoEffect = 0;
        Skeleton = 0;
        Character = 0;
        BaseProp = new sProperty();
        GrowProp = new sProperty();
        GrowKind = 0;
        Rank = 0;
        HireItem = 0;
        SkillAy = new ushort[(int)GConst.Num_BaseSkill];
        SkillAy_1 = new ushort[(int)GConst.Num_GroupSkill];
        SkillRate_1 = 0;
        SkillAy_2 = new ushort[(int)GConst.Num_GroupSkill];
        SkillRate_2 = 0;
        SkillAy_3 = new ushort[(int)GConst.Num_GroupSkill];
        SkillRate_3 = 0;
        Biography = 0;
        Ties = new ushort[6];
        EvoName = 0;
        TransProp = new sProperty();
        EncyclopediaId = 0;
        SourceId = 0;
        TalkInfo = new int[(int)GConst.WARRIOR_TALKINFO_NUM];
        ScrapID = 0;
        EvoOpenKind = 0;
        EvoWarId = 0;
        Pet = 0;
    }

    /// <summary>
    /// Returns [Title, Name, EvoName, Biography] in that order; it never returns null.
    /// </summary>
    public uint[] GetAllTextID()
    {
        List<uint> list = new List<uint>();
        list.Add(Title);
        list.Add(Name);
        list.Add(EvoName);
        list.Add(Biography);
        return (list.Count > 0) ? list.ToArray() : null;
    }
}

[System.Serializable]
public struct sClassRate : GetAllTextID
{
    public ushort ID;             // 職業類別代號
    public uint Name;          // 名字

    public byte Hp1;
    public byte Hp2;

    public byte Atk1;
    public byte Atk2;

    public byte Matk1;
    public byte Matk2;

    public byte Def;
    public byte Heal;
    public byte Spd;
    public byte Hit;
    public byte Dodge;
    public byte AtkBack;

    public byte Guard;                // 援護發動機率
    public byte GuardValue;           // 援護傷害減免

    public byte BuffHit;              // 自我增益命中補正
    public byte BuffDodge;            // 自我增益迴避補正

    public byte SpAdd;                // 術士有效補正
    public byte BreakAdd;             // 勇士有效補正
    public byte ArmorDec;           //基礎護甲值增減
    /// <summary>
    /// Returns only [Name]; all the other fields are numeric rates.
    /// </summary>
    public uint[] GetAllTextID()
    {
        List<uint> list = new List<uint>();
        list.Add(Name);
        return (list.Count > 0) ? list.ToArray() : null;
    }
}
