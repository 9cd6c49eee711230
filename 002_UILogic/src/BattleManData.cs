using System;
using System.Linq;

/// <summary>
/// One fighter during a battle: its battle record (WarriorTemp), the buffs on it by group, the
/// buff values they add up to, the attribute changes of the fight, and its body and pet on the
/// field. The T* totals are what BattleCalculate reads: the record's attribute plus the changes.
/// </summary>
public class BattleManData
{
    /// <summary>
    /// Buff slots by sBuffType.Group: 1..5 attribute buffs, 6..11 special states; slot 0 unused.
    /// </summary>
    public const int BUFF_SLOT_NUM = 12;

    /// <summary>
    /// Attribute kinds, as item effects number them (GCalculate.SetTempValue): 28 is the highest.
    /// </summary>
    private const int ATTR_KIND_NUM = 29;

    /// <summary>Fighter slots of one side.</summary>
    private const int SLOT_NUM = 9;

    public int DataID;
    public sBattleManInfo WarriorTemp;
    public BatBody Body;
    public BattlePet Pet;
    public sBuffInfo[] BuffAy = new sBuffInfo[BUFF_SLOT_NUM];
    /// <summary>
    /// The buffs' summed values by EBattleBuffValue.
    /// </summary>
    public int[] BuffValueAy = new int[Enum.GetValues(typeof(EBattleBuffValue)).Cast<EBattleBuffValue>().Max(x => (int)x) + 1];
    /// <summary>
    /// Relation bonus with each ally slot (BattleCalculate.GetRelation), for joint attacks.
    /// </summary>
    public int[] RelationAy = new int[SLOT_NUM];
    /// <summary>
    /// Base chance, per ally slot, that this fighter guards that ally.
    /// </summary>
    public int[] GuardMeRateAy = new int[SLOT_NUM];
    /// <summary>
    /// Attribute changes that last the whole fight (effects 13 and 14); UniteRate adds to the
    /// joint-attack chance.
    /// </summary>
    public sBattleAtrr ExAttr;

    /// <summary>Attribute changes from buffs (SetAttr) and from effects (SetExAttr), by kind.</summary>
    private int[] mAttrAy = new int[ATTR_KIND_NUM];
    private int[] mExAttrAy = new int[ATTR_KIND_NUM];
    private bool mClearingControl;

    public BattleManData(int dataID, sBattleManInfo info)
    {
        DataID = dataID;
        WarriorTemp = info;
        // A fighter comes on at its full Hp.
        WarriorTemp.BattleInfo.NowHp = info.ManAtrr.Atrr.Hp;
    }

    public byte CID { get { return WarriorTemp.CID; } }

    public byte WID { get { return WarriorTemp.WID; } }

    public ushort ModelAppr { get { return WarriorTemp.ModelAppr; } }

    public bool IsWorldBoss { get { return WarriorTemp.IsWorldBoss; } }

    public uint NowHp { get { return WarriorTemp.BattleInfo.NowHp; } }

    public ushort NowSp
    {
        get { return WarriorTemp.BattleInfo.NowSp; }
        set { WarriorTemp.BattleInfo.NowSp = value; }
    }

    /// <summary>
    /// Still fighting: some Hp left.
    /// </summary>
    public bool IsAvailable { get { return NowHp > 0; } }

    /// <summary>
    /// Hp left as a share of the record's Hp, 0 to 1.
    /// </summary>
    public double HpPercent
    {
        get
        {
            uint maxHp = WarriorTemp.ManAtrr.Atrr.Hp;
            return maxHp == 0 ? 0.0 : (double)NowHp / maxHp;
        }
    }

    public uint TAttack { get { return Total(WarriorTemp.ManAtrr.Atrr.Attack, 6); } }
    public uint TMagic { get { return Total(WarriorTemp.ManAtrr.Atrr.MagicAtk, 7); } }
    public int THeal { get { return Sum(WarriorTemp.ManAtrr.Atrr.Heal, 8); } }
    public uint TDef { get { return Total(WarriorTemp.ManAtrr.Atrr.Defense, 10); } }
    public int TSpeed { get { return Sum(WarriorTemp.ManAtrr.Atrr.Speed, 11) + GetBuffValue(EBattleBuffValue.AddSpeed); } }
    public int THit { get { return Sum(WarriorTemp.ManAtrr.Atrr.Hit, 12); } }
    public int TDodge { get { return Sum(WarriorTemp.ManAtrr.Atrr.Dodge, 13); } }
    public int TAtkBack { get { return Sum(WarriorTemp.ManAtrr.Atrr.AtkBack, 14); } }
    public int TGuard { get { return Sum(WarriorTemp.ManAtrr.Atrr.Guard, 15); } }
    public int TGuardValue { get { return Sum(WarriorTemp.ManAtrr.Atrr.GuardValue, 16); } }
    public int TIncDmg { get { return Sum(WarriorTemp.ManAtrr.Atrr.IncDamage, 17); } }
    public int TDecDmg { get { return Sum(WarriorTemp.ManAtrr.Atrr.DecDamage, 18); } }
    public int TBuffHit { get { return Sum(WarriorTemp.ManAtrr.Atrr.BuffHit, 19); } }
    public int TBuffDodge { get { return Sum(WarriorTemp.ManAtrr.Atrr.BuffDodge, 20); } }
    public int TBreakValue { get { return Sum(WarriorTemp.ManAtrr.Atrr.BreakValue, 21); } }
    public int TBreakAdd { get { return Sum(WarriorTemp.ManAtrr.Atrr.BreakAdd, 22); } }
    public int TArmorValue { get { return Sum(WarriorTemp.ManAtrr.Atrr.ArmorValue, 23); } }
    public int TArmorDec { get { return Sum(WarriorTemp.ManAtrr.Atrr.ArmorDec, 24); } }
    public int TSpAdd { get { return Sum(WarriorTemp.ManAtrr.Atrr.SpAdd, 26); } }

    private int Sum(long baseValue, int kind)
    {
        return (int)(baseValue + mAttrAy[kind] + mExAttrAy[kind]);
    }

    private uint Total(uint baseValue, int kind)
    {
        return (uint)Math.Max(0, Sum(baseValue, kind));
    }

    /// <summary>
    /// A buff attribute change (buff effects 36 and 37); kinds outside the table are ignored.
    /// </summary>
    public void SetAttr(byte kind, int value)
    {
        if (kind < ATTR_KIND_NUM)
            mAttrAy[kind] += value;
    }

    /// <summary>
    /// A whole-fight attribute change (effects 13 and 14); kinds outside the table are ignored.
    /// </summary>
    public void SetExAttr(byte kind, int value)
    {
        if (kind < ATTR_KIND_NUM)
            mExAttrAy[kind] += value;
    }

    public bool CheckBuffValue(EBattleBuffValue kind)
    {
        return GetBuffValue(kind) > 0;
    }

    public int GetBuffValue(EBattleBuffValue kind)
    {
        return GUtil.CheckIndex(BuffValueAy, (int)kind) ? BuffValueAy[(int)kind] : 0;
    }

    /// <summary>
    /// Alive, not stopped and not silenced.
    /// </summary>
    public bool CanUseSkill()
    {
        return IsAvailable && !CheckBuffValue(EBattleBuffValue.Stop) && !CheckBuffValue(EBattleBuffValue.Mum);
    }

    public void DoDamageCalculate(uint dmg)
    {
        WarriorTemp.BattleInfo.NowHp = dmg >= NowHp ? 0u : NowHp - dmg;
    }

    /// <summary>
    /// Heals up to the record's Hp.
    /// </summary>
    public void DoHealCalculate(uint heal)
    {
        ulong hp = (ulong)NowHp + heal;
        WarriorTemp.BattleInfo.NowHp = (uint)Math.Min(hp, WarriorTemp.ManAtrr.Atrr.Hp);
    }

    /// <summary>
    /// SP gained by acting, alone or in a joint attack: the fighter's SpAdd, up to MAX_SP_VALUE.
    /// </summary>
    public void DoAtkSPCalculate(bool isUnite)
    {
        AddSp(TSpAdd);
    }

    /// <summary>
    /// SP gained by being attacked: the fighter's SpAdd, up to MAX_SP_VALUE.
    /// </summary>
    public void DoHitSPCalculate()
    {
        AddSp(TSpAdd);
    }

    private void AddSp(int value)
    {
        NowSp = (ushort)Math.Max(0, Math.Min(GConst.MAX_SP_VALUE, NowSp + value));
    }

    /// <summary>
    /// Puts a buff in its group's slot, as the buff table's handles say. Against the same buff:
    /// SameHandle 2 refuses, anything else refreshes it. Against another buff of the group:
    /// DiffHandle 1 replaces it, 3 and 4 replace it unless the new priority is lower, anything
    /// else refuses. A replaced buff's values are taken off before the new ones go on.
    /// </summary>
    public bool SetBattleBuff(sBuffType buff, ushort lv, byte atkCID, byte atkWID, sTotalInfo total)
    {
        if (buff.ID == 0 || buff.Group == 0 || buff.Group >= BUFF_SLOT_NUM)
            return false;

        sBuffInfo old = BuffAy[buff.Group];
        if (old.Buff.ID != 0)
        {
            bool replace;
            if (old.Buff.ID == buff.ID)
                replace = buff.SameHandle != 2;
            else if (buff.DiffHandle == 1)
                replace = true;
            else if (buff.DiffHandle == 3 || buff.DiffHandle == 4)
                replace = buff.Priority >= old.Buff.Priority;
            else
                replace = false;

            if (!replace)
                return false;
            RemoveBuff(buff.Group);
        }

        sBuffInfo info = new sBuffInfo();
        info.Buff = buff;
        info.Lv = lv;
        info.CD = buff.CD;
        info.AtkCID = atkCID;
        info.AtkWID = atkWID;
        info.Total = total;
        BuffCalculate.SetSkillBuff(info, false, this);
        BuffAy[buff.Group] = info;
        return true;
    }

    /// <summary>
    /// Takes off the removable buffs of up to three groups (0 names none).
    /// </summary>
    public void ClearBuffs(ushort group1, ushort group2, ushort group3)
    {
        ushort[] groups = { group1, group2, group3 };
        for (int i = 0; i < groups.Length; i++)
        {
            if (groups[i] == 0 || groups[i] >= BUFF_SLOT_NUM)
                continue;
            if (BuffAy[groups[i]].Buff.ID != 0 && BuffAy[groups[i]].Buff.CanRemove)
                RemoveBuff(groups[i]);
        }
    }

    /// <summary>
    /// Takes off every control buff.
    /// </summary>
    public void ClearControlBuff()
    {
        if (mClearingControl)
            return;
        mClearingControl = true;
        for (int i = 1; i < BUFF_SLOT_NUM; i++)
        {
            if (BuffAy[i].Buff.ID != 0 && BuffAy[i].Buff.IsControl)
                RemoveBuff(i);
        }
        mClearingControl = false;
    }

    private void RemoveBuff(int slot)
    {
        sBuffInfo info = BuffAy[slot];
        BuffAy[slot] = new sBuffInfo();
        BuffCalculate.SetSkillBuff(info, true, this);
    }
}
