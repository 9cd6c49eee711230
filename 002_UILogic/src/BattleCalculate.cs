/*
 * Resolves one fighter's action in a turn-based battle between two camps of nine slots each, and
 * builds the fighter records used before a fight. FightCalculate picks the skill and the main
 * target from status buffs, scripted round skills or the GetMainAtk priority list. It widens the
 * target list with GetDiffuseTarget, tries a joint attack and a guard, then EffectCalculate runs
 * each skill effect column through the mEffectFunc table, whose handlers read and write one
 * sShareInfo per target. Counters and guard answers go through AtkBackCalculate and GetAtkBackInfo
 * in the same way. Initialization must run before any calculation, because the handler table
 * starts null. The methods change BattleManData HP, SP, buffs and cooldowns directly, and chances
 * are drawn from GPlayerData.RD through RandomRD.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// All members are static; the only state kept between calls is the handler table and the public
/// mTempWID array.
/// </summary>
public static class BattleCalculate
{
    /// <summary>
    /// Per-target accumulator passed by ref through every effect column of one skill. The level
    /// offset, base damage, crit or resist multiplier and extra ratio are filled in before the
    /// columns run. The columns then add to Total, DmgNum and HealNum and may overwrite HurtType
    /// and CatchKind, and EffectCalculate or GetAtkBackInfo copies the results into sDefInfo
    /// afterwards.
    /// </summary>
    public struct sShareInfo
    {
        /// <summary>
        /// Skill level minus one, floored at 0, so every "base + per-level * SkillLV" formula in
        /// the handlers uses only its base value at level 1.
        /// </summary>
        public ushort SkillLV;
        /// <summary>
        /// A value of 0 makes RegularDamage use the attack stat; any other value uses magic.
        /// </summary>
        public byte DmgType;
        /// <summary>
        /// Set by BreakArmorCalculate: 1.0 normally, BreakAddD on a crit, ArmorDecE on a resist.
        /// </summary>
        public double BreakArmor;
        /// <summary>
        /// Product from ExtraRatio of the joint-attack bonus, the guard reduction and the level-gap
        /// factor.
        /// </summary>
        public double Ratio;
        /// <summary>
        /// Base damage from RegularDamage before skill power is applied; EffectFunc_11 can replace
        /// it for the columns that follow.
        /// </summary>
        public uint RegularDmg;
        /// <summary>
        /// Hit count for display, raised by Column4 of each damage column even when that hit is
        /// nullified.
        /// </summary>
        public int DmgNum;
        public int HealNum;
        public sTotalInfo Total;
        public EHurtType HurtType;
        public ECatchKind CatchKind;

        /// <summary>
        /// The flag is not read; the constructor sets every field, starting HurtType at Common and
        /// CatchKind at None so a skill without damage columns reports a plain result.
        /// </summary>
        public sShareInfo(bool flag)
        {
            this.SkillLV = 0;
            this.DmgType = 0;
            this.Ratio = 0.0;
            this.BreakArmor = 0.0;
            this.RegularDmg = 0;
            this.DmgNum = 0;
            this.HealNum = 0;
            this.Total = new sTotalInfo();
            this.HurtType = EHurtType.Common;
            this.CatchKind = ECatchKind.None;
        }
    }

    private const byte SKILL_EFFECT_NUM = 20;
    /// <summary>
    /// Dispatch table indexed by effect column ID. Slot 0 is left null, and callers skip IDs of 0
    /// and of 20 and above, so only slots 1 to 19 are invoked. It stays null until Initialization
    /// runs.
    /// </summary>
    private static EffectFunc[] mEffectFunc;
    public static byte[,] mTempWID = new byte[2, 9];

    /// <summary>
    /// Fills the handler table; calling it again builds a new table with the same entries.
    /// </summary>
    public static void Initialization()
    {
        mEffectFunc = new EffectFunc[20];
        mEffectFunc[1] = new EffectFunc(EffectFunc_1);
        mEffectFunc[2] = new EffectFunc(EffectFunc_2);
        mEffectFunc[3] = new EffectFunc(EffectFunc_3);
        mEffectFunc[4] = new EffectFunc(EffectFunc_4);
        mEffectFunc[5] = new EffectFunc(EffectFunc_5);
        mEffectFunc[6] = new EffectFunc(EffectFunc_6);
        mEffectFunc[7] = new EffectFunc(EffectFunc_7);
        mEffectFunc[8] = new EffectFunc(EffectFunc_8);
        mEffectFunc[9] = new EffectFunc(EffectFunc_9);
        mEffectFunc[10] = new EffectFunc(EffectFunc_10);
        mEffectFunc[11] = new EffectFunc(EffectFunc_11);
        mEffectFunc[12] = new EffectFunc(EffectFunc_12);
        mEffectFunc[13] = new EffectFunc(EffectFunc_13);
        mEffectFunc[14] = new EffectFunc(EffectFunc_14);
        mEffectFunc[15] = new EffectFunc(EffectFunc_15);
        mEffectFunc[0x10] = new EffectFunc(EffectFunc_16);
        mEffectFunc[0x11] = new EffectFunc(EffectFunc_17);
        mEffectFunc[0x12] = new EffectFunc(EffectFunc_18);
        mEffectFunc[0x13] = new EffectFunc(EffectFunc_19);
    }

    /// <summary>
    /// Damage column. The checks run in a fixed order: DmgNull cancels the hit, then Parry, then
    /// the damage is computed, then a shield absorbs it, and only what is left reaches HP and
    /// Total.Dmg. Power is Column1 + Column2 * SkillLV, and Column3 is the spread factor for
    /// targets other than the main one.
    /// </summary>
    private static bool EffectFunc_1(sEffectColumn effect, BattleManData atkData, BattleManData defData, bool isMainDmg, ref EffectInfo aInfo, ref EffectInfo dInfo, ref sShareInfo share)
    {
        // Neither side gets a visible effect entry from this column; the damage itself is reported
        // through share.Total and DmgNum.
        aInfo.EffectType = EEffectType.None;
        dInfo.EffectType = EEffectType.None;
        uint num = 0;
        dInfo.HurtType = EHurtType.Common;
        // Counted before the null and parry checks, so nullified hits still add to the hit count.
        share.DmgNum += effect.Column4;
        // Returning here leaves Total.Dmg unchanged, so later columns that scale from it
        // (EffectFunc_7, 8 and 19) get nothing from this hit. It returns true, so a nullified hit
        // on the main target still counts as landed.
        if (defData.CheckBuffValue(EBattleBuffValue.DmgNull))
        {
            dInfo.HurtType = EHurtType.DmgNull;
            share.HurtType = EHurtType.DmgNull;
            return true;
        }
        if (defData.CheckBuffValue(EBattleBuffValue.Parry))
        {
            // Parry blocks the whole hit and uses up one unit of BuffValueAy slot 11; it is
            // reported with the same Sheild hurt type as a fully absorbed shield hit.
            defData.BuffValueAy[0xb]--;
            dInfo.HurtType = EHurtType.Sheild;
            share.HurtType = EHurtType.Sheild;
            return true;
        }
        // With IsOneKill set, the formula is skipped and a fixed 100000 is dealt, which the shield
        // below can still absorb.
        if (!Singleton<GPlayerData>.Inst.IsOneKill)
        {
            // Example: Column1 12000, Column2 500 and SkillLV 2 give power 13000. The cast keeps
            // power in ushort range, so a sum above 65535 wraps.
            num = FinalDamage((ushort)(effect.Column1 + effect.Column2 * share.SkillLV), effect.Column3, share.RegularDmg, share.BreakArmor, share.Ratio, isMainDmg);
        }
        else
        {
            num = 0x186a0;
        }
        if (defData.CheckBuffValue(EBattleBuffValue.Shield))
        {
            // BuffValueAy slot 10 holds the remaining shield. Example: damage 300 against shield
            // 500 leaves shield 200 and no HP loss; damage 800 against 500 empties the shield and
            // 300 goes on to HP.
            if (num <= defData.BuffValueAy[10])
            {
                defData.BuffValueAy[10] -= (int)num;
                dInfo.HurtType = EHurtType.Sheild;
                share.HurtType = EHurtType.Sheild;
                return true;
            }
            num -= (uint)defData.BuffValueAy[10];
            defData.BuffValueAy[10] = 0;
        }
        // Added, not assigned, so several damage columns on one target sum up.
        share.Total.Dmg += num;
        defData.DoDamageCalculate(num);
        return true;
    }

    /// <summary>
    /// Applies the buff named by Column1 to the defender, after a world-boss immunity check and a
    /// buff hit roll. It returns true whenever the roll passes, even if the buff is nullified or
    /// refused, so only a failed roll or boss immunity counts as a miss for firstHit.
    /// </summary>
    private static bool EffectFunc_2(sEffectColumn effect, BattleManData atkData, BattleManData defData, bool isMainDmg, ref EffectInfo aInfo, ref EffectInfo dInfo, ref sShareInfo share)
    {
        aInfo.EffectType = EEffectType.None;
        dInfo.EffectType = EEffectType.None;
        sBuffType buffData = Singleton<GData>.Inst.GetBuffData(effect.Column1);
        dInfo.EffectType = EEffectType.Buff;
        // A world boss ignores any buff whose own effect data starts with a column of ID 2, the
        // same ID this handler is registered under.
        if (defData.IsWorldBoss)
        {
            sShareEffect effectData = Singleton<GData>.Inst.GetSkillEffectData(buffData.EffectID);
            if (effectData.Column[0].Column1 == 2)
            {
                dInfo.HurtType = EHurtType.BuffDodge;
                dInfo.StatusStr = GText.Get(0x5162);
                return false;
            }
        }
        // The chance is Column2 + SkillLV * Column3 out of 10000, adjusted by the attacker's buff
        // hit and the defender's buff dodge when they are in different camps.
        if (BuffHitCalculate(effect, share.SkillLV, atkData, defData))
        {
            // BuffNull only stops buffs flagged IsControl; other buffs still go through.
            if (defData.CheckBuffValue(EBattleBuffValue.BuffNull) && buffData.IsControl)
            {
                dInfo.HurtType = EHurtType.BuffNull;
                return true;
            }
            // The buff records the caster's camp, slot and the current share.Total. When
            // SetBattleBuff refuses it, the result shows as a dodge with a different text than a
            // failed roll.
            if (defData.SetBattleBuff(buffData, (ushort)share.SkillLV, atkData.CID, atkData.WID, share.Total))
            {
                dInfo.HurtType = EHurtType.BuffHit;
                dInfo.BattleValue = buffData.ID;
                dInfo.StatusStr = GText.Get(buffData.NameNo);
                return true;
            }
            dInfo.HurtType = EHurtType.BuffDodge;
            dInfo.StatusStr = GText.Get(0x545d);
            return true;
        }
        dInfo.HurtType = EHurtType.BuffDodge;
        dInfo.StatusStr = GText.Get(0x5162);
        return false;
    }

    /// <summary>
    /// Clears buffs on the defender with chance Column1 out of 10000; Column2 to Column4 are handed
    /// to ClearBuffs unchanged.
    /// </summary>
    private static bool EffectFunc_3(sEffectColumn effect, BattleManData atkData, BattleManData defData, bool isMainDmg, ref EffectInfo aInfo, ref EffectInfo dInfo, ref sShareInfo share)
    {
        aInfo.EffectType = EEffectType.None;
        dInfo.EffectType = EEffectType.Buff;
        dInfo.HurtType = EHurtType.Common;
        if (RandomRD(effect.Column1, 0x2710))
        {
            defData.ClearBuffs(effect.Column2, effect.Column3, effect.Column4);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Heals the defender. With Column1 at 0, the amount comes from HealthValue and the attacker's
    /// heal stat; otherwise it is a share of the defender's base Hp from WarriorTemp, in
    /// ten-thousandths.
    /// </summary>
    private static bool EffectFunc_4(sEffectColumn effect, BattleManData atkData, BattleManData defData, bool isMainDmg, ref EffectInfo aInfo, ref EffectInfo dInfo, ref sShareInfo share)
    {
        aInfo.EffectType = EEffectType.None;
        dInfo.EffectType = EEffectType.None;
        dInfo.HurtType = EHurtType.Common;
        uint num = 0;
        if (effect.Column1 == 0)
        {
            num = HealthValue((ushort)(effect.Column2 + effect.Column3 * share.SkillLV), atkData, defData);
        }
        else
        {
            double num2 = 0.0001;
            sBattleManInfo warriorTemp = defData.WarriorTemp;
            // Example: base Hp 20000, Column2 1500, Column3 100 and SkillLV 5 give floor(20000 *
            // 0.0001 * 2000) = 4000.
            num = (uint)Math.Floor((double)((warriorTemp.ManAtrr.Atrr.Hp * num2) * (effect.Column2 + effect.Column3 * share.SkillLV)));
        }
        share.HealNum++;
        // Assigned rather than added, so with two heal columns the reported Heal is the last one
        // while HealNum counts both.
        share.Total.Heal = num;
        defData.DoHealCalculate(num);
        return true;
    }

    /// <summary>
    /// Sets both sides to no effect and returns false, so a column with this ID adds two empty
    /// entries and never counts as landed.
    /// </summary>
    private static bool EffectFunc_5(sEffectColumn effect, BattleManData atkData, BattleManData defData, bool isMainDmg, ref EffectInfo aInfo, ref EffectInfo dInfo, ref sShareInfo share)
    {
        aInfo.EffectType = EEffectType.None;
        dInfo.EffectType = EEffectType.None;
        return false;
    }

    /// <summary>
    /// Raises or lowers the defender's SP with chance Column1 out of 10000. The amount is Column3 +
    /// Column4 * SkillLV; Column2 at 0 raises it, and any other value lowers it.
    /// </summary>
    private static bool EffectFunc_6(sEffectColumn effect, BattleManData atkData, BattleManData defData, bool isMainDmg, ref EffectInfo aInfo, ref EffectInfo dInfo, ref sShareInfo share)
    {
        aInfo.EffectType = EEffectType.None;
        dInfo.EffectType = EEffectType.ValueChange;
        if (RandomRD(effect.Column1, 0x2710))
        {
            // The two scale factors cancel, so up to floating-point rounding the amount is Column3
            // + Column4 * SkillLV, cut to an integer by the cast. Example: Column3 200, Column4 50
            // and SkillLV 2 give 300.
            int item = (int)((10000.0 * (effect.Column3 + (effect.Column4 * share.SkillLV))) * 0.0001);
            if (effect.Column2 == 0)
            {
                dInfo.HurtType = EHurtType.SpUp;
                // No upper limit is applied when raising.
                defData.NowSp += (ushort)item;
                dInfo.BattleValue = item;
            }
            else
            {
                dInfo.HurtType = EHurtType.SpDown;
                // Lowering stops at 0; BattleValue shows the requested change, not the SP actually
                // removed.
                defData.NowSp = (defData.NowSp > item) ? ((ushort)(defData.NowSp - item)) : ((ushort)0);
                dInfo.BattleValue = item * -1;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Recoil: with chance Column1 out of 10000, the attacker takes a share of the damage this
    /// skill has dealt to the current target so far.
    /// </summary>
    private static bool EffectFunc_7(sEffectColumn effect, BattleManData atkData, BattleManData defData, bool isMainDmg, ref EffectInfo aInfo, ref EffectInfo dInfo, ref sShareInfo share)
    {
        aInfo.EffectType = EEffectType.Attack;
        dInfo.EffectType = EEffectType.None;
        if (RandomRD(effect.Column1, 0x2710))
        {
            aInfo.HurtType = EHurtType.Common;
            // The share shrinks with level: Column2 - Column3 * SkillLV, floored at 0, in
            // ten-thousandths. Example: Total.Dmg 5000, Column2 2000, Column3 200 and SkillLV 3
            // give 1400 and a recoil of 700.
            int num = effect.Column2 - (effect.Column3 * share.SkillLV);
            num = (num < 0) ? 0 : num;
            // Total.Dmg only holds damage from earlier columns, so this column must come after the
            // damage columns to have any effect.
            aInfo.BattleValue = (int)Math.Floor((double)((share.Total.Dmg * num) * 0.0001));
            atkData.DoDamageCalculate((uint)aInfo.BattleValue);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Life steal: with chance Column1 out of 10000, the attacker heals (Column2 + Column3 *
    /// SkillLV) ten-thousandths of the damage dealt so far to this target. Example: Total.Dmg 3000,
    /// Column2 1000 and Column3 0 heal 300.
    /// </summary>
    private static bool EffectFunc_8(sEffectColumn effect, BattleManData atkData, BattleManData defData, bool isMainDmg, ref EffectInfo aInfo, ref EffectInfo dInfo, ref sShareInfo share)
    {
        aInfo.EffectType = EEffectType.Healthy;
        dInfo.EffectType = EEffectType.None;
        if (RandomRD(effect.Column1, 0x2710))
        {
            aInfo.HurtType = EHurtType.Heal;
            aInfo.BattleValue = (int)Math.Floor((double)((share.Total.Dmg * (effect.Column2 + (effect.Column3 * share.SkillLV))) * 0.0001));
            atkData.DoHealCalculate((uint)aInfo.BattleValue);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Execute. When the defender is not a world boss and its HpPercent is at or below 0.01 *
    /// (Column2 + Column3 * SkillLV), a roll of Column1 out of 10000 deals damage equal to its
    /// current HP. Example: Column2 20, Column3 5 and SkillLV 2 give a threshold of 0.3.
    /// </summary>
    private static bool EffectFunc_9(sEffectColumn effect, BattleManData atkData, BattleManData defData, bool isMainDmg, ref EffectInfo aInfo, ref EffectInfo dInfo, ref sShareInfo share)
    {
        aInfo.EffectType = EEffectType.None;
        dInfo.EffectType = EEffectType.Attack;
        // Because of the && chain, the random draw only happens when the boss test and the HP test
        // pass.
        if (!defData.IsWorldBoss && ((defData.HpPercent <= (0.01 * (effect.Column2 + (effect.Column3 * share.SkillLV)))) && RandomRD(effect.Column1, 0x2710)))
        {
            uint nowHp = 0;
            dInfo.HurtType = EHurtType.Common;
            nowHp = defData.NowHp;
            share.Total.Dmg += nowHp;
            defData.DoDamageCalculate(nowHp);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Like EffectFunc_5, this column yields two empty entries and returns false.
    /// </summary>
    private static bool EffectFunc_10(sEffectColumn effect, BattleManData atkData, BattleManData defData, bool isMainDmg, ref EffectInfo aInfo, ref EffectInfo dInfo, ref sShareInfo share)
    {
        aInfo.EffectType = EEffectType.None;
        dInfo.EffectType = EEffectType.None;
        return false;
    }

    /// <summary>
    /// With chance Column1 out of 10000, recomputes share.RegularDmg while ignoring defense, giving
    /// 1.4 times the attack or magic stat before the damage multipliers. Only damage columns after
    /// this one see the new base.
    /// </summary>
    private static bool EffectFunc_11(sEffectColumn effect, BattleManData atkData, BattleManData defData, bool isMainDmg, ref EffectInfo aInfo, ref EffectInfo dInfo, ref sShareInfo share)
    {
        aInfo.EffectType = EEffectType.None;
        dInfo.EffectType = EEffectType.None;
        if (RandomRD(effect.Column1, 0x2710))
        {
            dInfo.EffectType = EEffectType.Buff;
            dInfo.HurtType = EHurtType.Common;
            share.RegularDmg = RegularDamage(share.DmgType, atkData, defData, true);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Like EffectFunc_5, this column yields two empty entries and returns false.
    /// </summary>
    private static bool EffectFunc_12(sEffectColumn effect, BattleManData atkData, BattleManData defData, bool isMainDmg, ref EffectInfo aInfo, ref EffectInfo dInfo, ref sShareInfo share)
    {
        aInfo.EffectType = EEffectType.None;
        dInfo.EffectType = EEffectType.None;
        return false;
    }

    /// <summary>
    /// With chance Column1 out of 10000, raises one extra attribute of the defender. Column2 picks
    /// the attribute and its display text, and the amount is Column3 + Column4 * SkillLV.
    /// </summary>
    private static bool EffectFunc_13(sEffectColumn effect, BattleManData atkData, BattleManData defData, bool isMainDmg, ref EffectInfo aInfo, ref EffectInfo dInfo, ref sShareInfo share)
    {
        aInfo.EffectType = EEffectType.None;
        dInfo.EffectType = EEffectType.None;
        if (RandomRD(effect.Column1, 0x2710))
        {
            dInfo.EffectType = EEffectType.ValueChange;
            dInfo.HurtType = EHurtType.AttrUp;
            dInfo.StatusStr = GFunction.ItemEffect((byte)effect.Column2);
            dInfo.BattleValue = effect.Column3 + (effect.Column4 * share.SkillLV);
            defData.SetExAttr((byte)effect.Column2, dInfo.BattleValue);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same as EffectFunc_13, but the negated amount is passed to SetExAttr, which lowers the
    /// attribute.
    /// </summary>
    private static bool EffectFunc_14(sEffectColumn effect, BattleManData atkData, BattleManData defData, bool isMainDmg, ref EffectInfo aInfo, ref EffectInfo dInfo, ref sShareInfo share)
    {
        aInfo.EffectType = EEffectType.None;
        dInfo.EffectType = EEffectType.None;
        if (RandomRD(effect.Column1, 0x2710))
        {
            dInfo.EffectType = EEffectType.ValueChange;
            dInfo.HurtType = EHurtType.AttrDown;
            dInfo.StatusStr = GFunction.ItemEffect((byte)effect.Column2);
            dInfo.BattleValue = (effect.Column3 + (effect.Column4 * share.SkillLV)) * -1;
            defData.SetExAttr((byte)effect.Column2, dInfo.BattleValue);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Capture attempt, checked in order: no captures left, a target with CatchRate 0, then a roll
    /// of CatchRate out of 100. Success removes the target by damaging it for its current HP and
    /// uses up one capture. Total.Dmg is left unchanged, so the capture shows no damage number. It
    /// returns true only on success.
    /// </summary>
    private static bool EffectFunc_15(sEffectColumn effect, BattleManData atkData, BattleManData defData, bool isMainDmg, ref EffectInfo aInfo, ref EffectInfo dInfo, ref sShareInfo share)
    {
        aInfo.EffectType = EEffectType.None;
        dInfo.EffectType = EEffectType.None;
        dInfo.HurtType = EHurtType.Common;
        if (MonoSingleton<BattleSys>.Inst.CatchNum < 1)
        {
            share.CatchKind = ECatchKind.CatchNoNum;
            return false;
        }
        if (defData.WarriorTemp.BattleInfo.CatchRate == 0)
        {
            share.CatchKind = ECatchKind.CatchUnable;
            return false;
        }
        if (RandomRD(defData.WarriorTemp.BattleInfo.CatchRate, 100))
        {
            share.CatchKind = ECatchKind.CatchSuccess;
            defData.DoDamageCalculate(defData.NowHp);
            MonoSingleton<BattleSys>.Inst.CatchNum--;
            return true;
        }
        share.CatchKind = ECatchKind.CatchFail;
        return false;
    }

    /// <summary>
    /// Puts the buff named by Column1 on the attacker itself. The chance is Column2 + SkillLV *
    /// Column3 out of 10000, with no buff hit or buff dodge adjustment and no world-boss check.
    /// Outcomes are reported on the attacker side under the same rules as EffectFunc_2.
    /// </summary>
    private static bool EffectFunc_16(sEffectColumn effect, BattleManData atkData, BattleManData defData, bool isMainDmg, ref EffectInfo aInfo, ref EffectInfo dInfo, ref sShareInfo share)
    {
        aInfo.EffectType = EEffectType.Buff;
        dInfo.EffectType = EEffectType.None;
        sBuffType buffData = Singleton<GData>.Inst.GetBuffData(effect.Column1);
        if (RandomRD(effect.Column2 + (share.SkillLV * effect.Column3), 0x2710))
        {
            if (atkData.CheckBuffValue(EBattleBuffValue.BuffNull) && buffData.IsControl)
            {
                aInfo.HurtType = EHurtType.BuffNull;
                return true;
            }
            if (atkData.SetBattleBuff(buffData, (ushort)share.SkillLV, atkData.CID, atkData.WID, share.Total))
            {
                aInfo.HurtType = EHurtType.BuffHit;
                aInfo.BattleValue = buffData.ID;
                aInfo.StatusStr = GText.Get(buffData.NameNo);
                return true;
            }
            aInfo.HurtType = EHurtType.BuffDodge;
            aInfo.StatusStr = GText.Get(0x545d);
            return true;
        }
        aInfo.HurtType = EHurtType.BuffDodge;
        aInfo.StatusStr = GText.Get(0x5162);
        return false;
    }

    /// <summary>
    /// Clears the attacker's own buffs with chance Column1 out of 10000, passing Column2 to Column4
    /// to ClearBuffs.
    /// </summary>
    private static bool EffectFunc_17(sEffectColumn effect, BattleManData atkData, BattleManData defData, bool isMainDmg, ref EffectInfo aInfo, ref EffectInfo dInfo, ref sShareInfo share)
    {
        dInfo.EffectType = EEffectType.None;
        aInfo.EffectType = EEffectType.Buff;
        aInfo.HurtType = EHurtType.Common;
        if (RandomRD(effect.Column1, 0x2710))
        {
            atkData.ClearBuffs(effect.Column2, effect.Column3, effect.Column4);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Attacker-side twin of EffectFunc_6: the same amount formula and Column2 switch, applied to
    /// the attacker's SP.
    /// </summary>
    private static bool EffectFunc_18(sEffectColumn effect, BattleManData atkData, BattleManData defData, bool isMainDmg, ref EffectInfo aInfo, ref EffectInfo dInfo, ref sShareInfo share)
    {
        dInfo.EffectType = EEffectType.None;
        aInfo.EffectType = EEffectType.ValueChange;
        if (RandomRD(effect.Column1, 0x2710))
        {
            int item = (int)((10000.0 * (effect.Column3 + (effect.Column4 * share.SkillLV))) * 0.0001);
            if (effect.Column2 == 0)
            {
                aInfo.HurtType = EHurtType.SpUp;
                atkData.NowSp += (ushort)item;
                aInfo.BattleValue = item;
            }
            else
            {
                aInfo.HurtType = EHurtType.SpDown;
                atkData.NowSp = (atkData.NowSp > item) ? ((ushort)(atkData.NowSp - item)) : ((ushort)0);
                aInfo.BattleValue = item * -1;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Conditional bonus damage. Column2 at 0 requires the defender's HpPercent to be above
    /// Column3; any other value requires it to be below. Equality never qualifies, and Column3 is
    /// compared directly, without the 0.01 factor used in EffectFunc_9.
    /// </summary>
    private static bool EffectFunc_19(sEffectColumn effect, BattleManData atkData, BattleManData defData, bool isMainDmg, ref EffectInfo aInfo, ref EffectInfo dInfo, ref sShareInfo share)
    {
        aInfo.EffectType = EEffectType.None;
        dInfo.EffectType = EEffectType.None;
        bool flag = false;
        if (effect.Column2 == 0)
        {
            if (defData.HpPercent > effect.Column3)
            {
                flag = true;
            }
        }
        else if (defData.HpPercent < effect.Column3)
        {
            flag = true;
        }
        // The HP test runs first, so no roll is drawn when it fails.
        if (flag && RandomRD(effect.Column1, 0x2710))
        {
            // The bonus is (Column4 + Column5 * SkillLV) ten-thousandths of the damage so far,
            // truncated by the cast, and is added to Total.Dmg. Example: Total.Dmg 4000, Column4
            // 2500 and SkillLV 0 add 1000, making 5000.
            uint damage = (uint)((share.Total.Dmg * (effect.Column4 + (effect.Column5 * share.SkillLV))) * 0.0001);
            share.Total.Dmg += damage;
            defData.DoDamageCalculate(damage);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Turns base damage into the damage of one column. The main target uses power / 10000; other
    /// targets also multiply by rangeSup / 10000. The result is floored after each factor and is
    /// never below 1.
    /// </summary>
    public static uint FinalDamage(ushort power, ushort rangeSup, uint regular, double breakArmor, double ratio, bool isMain)
    {
        double num;
        if (isMain)
        {
            num = power * 0.0001;
        }
        else
        {
            num = (power * 0.0001) * (rangeSup * 0.0001);
        }
        // Example: power 15000, regular 1000, breakArmor 1.5 and ratio 0.9 on the main target give
        // 1500, then 2250, then 2025. With rangeSup 5000 on a side target they give 750, 1125,
        // then 1012.
        uint num2 = (uint)Math.Floor(Math.Floor((double)(Math.Floor((double)(num * regular)) * breakArmor)) * ratio);
        // Even a ratio of 0, such as from the full level-gap penalty, still deals 1.
        if (num2 < 1)
        {
            num2 = 1;
        }
        return num2;
    }

    /// <summary>
    /// Base damage before skill power. The attack or magic stat is set against defense, then scaled
    /// by the attacker's damage increase and the defender's damage decrease.
    /// </summary>
    public static uint RegularDamage(byte dmgType, BattleManData atkMan, BattleManData defMan, bool isIgnoreDef = false)
    {
        int num;
        if (dmgType == 0)
        {
            num = GUtil.ToInt<uint>(atkMan.TAttack);
        }
        else
        {
            num = GUtil.ToInt<uint>(atkMan.TMagic);
        }
        int num2 = 0;
        int num5 = 0;
        float num3 = 0.4f;
        // Ignoring defense gives 1.4 times the stat; for example, 1000 attack becomes 1400.
        if (isIgnoreDef)
        {
            num5 = Mathf.FloorToInt((1f + num3) * num);
        }
        else
        {
            num2 = GUtil.ToInt<uint>(defMan.TDef);
            // Example: attack 1000 and defense 600 give 400 + 0.4 * (1000 - 480) = 608. With
            // attack 500 and defense 800, the term 0.4 * (500 - 640) is -56, which is raised to 1
            // below.
            if (num > num2)
            {
                num5 = (int)Math.Floor((double)(num - num2 + (num3 * (num - (0.8f * num2)))));
            }
            else
            {
                num5 = (int)Math.Floor((double)(num3 * (num - (0.8f * num2))));
            }
        }
        float a = atkMan.TIncDmg;
        float num8 = defMan.TDecDmg;
        // The increase factor is 1 + TIncDmg * 0.0004, capped at 3; the decrease factor is 1 -
        // TDecDmg * 0.00015, floored at 0.4. Example: TIncDmg 500 and TDecDmg 1000 give 1.2 and
        // 0.85, so 608 becomes floor(608 * 1.02) = 620.
        a = 1f + ((a * 0.001f) * 0.4f);
        num8 = 1f - ((num8 * 0.001f) * 0.15f);
        if (a > 3f)
        {
            a = 3f;
        }
        if (num8 < 0.4f)
        {
            num8 = 0.4f;
        }
        // Results of 0 or less become 1 before the two factors are applied.
        if (num5 <= 0)
        {
            num5 = 1;
        }
        float num6 = a * num8;
        return (uint)Math.Floor((double)(num6 * num5));
    }

    /// <summary>
    /// Extra multiplier made of 1.2 for a joint attack, a guard reduction when guarded, and the
    /// level-gap factor. The guard factor is 1 - (300 + TGuardValue) / 1000, floored at 0.5.
    /// Example: TGuardValue 100 gives 0.6, so a joint, guarded hit with no level gap gets 0.72.
    /// </summary>
    public static double ExtraRatio(BattleManData atkMan, BattleManData defMan, bool isUnite, bool isGuard)
    {
        double num2 = 1.0;
        double num = 1.0;
        if (isUnite)
        {
            num2 = 1.2;
        }
        if (isGuard)
        {
            num = 1.0 - (300 + defMan.TGuardValue) * 0.001;
            if (num < 0.5)
            {
                num = 0.5;
            }
        }
        return num2 * num * GetLvEffect(atkMan.WarriorTemp, defMan.WarriorTemp);
    }

    /// <summary>
    /// Crit multiplier: 1 + (200 + TBreakAdd) / 1000, with the added part capped at 3, so the
    /// result is at most 4. Example: TBreakAdd 300 gives 1.5.
    /// </summary>
    public static double BreakAddD(BattleManData atkMan)
    {
        double num = (200.0 + atkMan.TBreakAdd) * 0.001;
        if (num > 3.0)
        {
            num = 3.0;
        }
        return (num + 1.0);
    }

    /// <summary>
    /// Resist multiplier: 1 - (200 + TArmorDec) / 1000, with the subtracted part capped at 0.8, so
    /// the result never falls below 0.2. Example: TArmorDec 100 gives 0.7.
    /// </summary>
    public static double ArmorDecE(BattleManData defMan)
    {
        double num = (200.0 + defMan.TArmorDec) * 0.001;
        if (num > 0.8)
        {
            num = 0.8;
        }
        return (1.0 - num);
    }

    /// <summary>
    /// Heal amount: heal / 10000 times the sum of the healer's THeal and a tenth of the receiver's
    /// THeal. Example: heal 10000, healer THeal 500 and receiver THeal 300 give 530.
    /// </summary>
    public static uint HealthValue(ushort heal, BattleManData atkMan, BattleManData defMan)
    {
        return (uint)Math.Floor((double)(0.0001 * heal * (atkMan.THeal + (0.1 * defMan.THeal))));
    }

    /// <summary>
    /// Applies backRatio ten-thousandths of the damage to target at once and returns the entry that
    /// shows it. Example: 2000 damage with ratio 1500 reflects 300. Callers pass the attacker as
    /// target and add the entry to the attacker-side list.
    /// </summary>
    public static EffectInfo DmgBackEffect(BattleManData target, uint damage, int backRatio)
    {
        EffectInfo info = new EffectInfo();
        int backValue = Mathf.FloorToInt((float)((damage * backRatio) * 0.0001f));
        info.EffectType = EEffectType.Attack;
        info.HurtType = EHurtType.Common;
        info.BattleValue = backValue;
        target.DoDamageCalculate((uint)backValue);
        return info;
    }

    /// <summary>
    /// Decides crit or resist for one hit. The side with the larger value wins the check, with a
    /// chance of floor(d / (d + 750) * 100) percent, where d is the gap between the attacker's
    /// TBreakValue and the defender's TArmorValue. Example: 1000 against 250 gives d = 750 and a 50
    /// percent crit chance.
    /// </summary>
    public static void BreakArmorCalculate(BattleManData atkMan, BattleManData defMan, ref double value, ref EHurtType type)
    {
        double num = 0.0;
        double num2 = 0.0;
        int num3 = 0;
        byte num4 = 0;
        bool flag = false;
        // Reset first, so value stays 1 and type stays Common when the roll fails.
        type = EHurtType.Common;
        value = 1.0;
        num = atkMan.TBreakValue;
        num2 = defMan.TArmorValue;
        // Equal values take the resist branch with d = 0, giving a 0 percent chance.
        if ((num - num2) > 0.0)
        {
            if (num > 0.0)
            {
                num3 = (int)Math.Floor((double)(((num - num2) / ((num - num2) + 750.0)) * 100.0));
            }
            num4 = 1;
        }
        else
        {
            if (num2 > 0.0)
            {
                num3 = (int)Math.Floor((double)(((num2 - num) / ((num2 - num) + 750.0)) * 100.0));
            }
            num4 = 2;
        }
        // The roll is drawn even when the chance is 0.
        flag = RandomRD(num3, 100);
        if (flag)
        {
            if (num4 == 1)
            {
                value = BreakAddD(atkMan);
                // The type set here becomes the target's reported hurt type unless a damage column
                // later overwrites it with DmgNull or Sheild.
                type = EHurtType.Crit;
            }
            else if (num4 == 2)
            {
                value = ArmorDecE(defMan);
                type = EHurtType.Resist;
            }
        }
    }

    /// <summary>
    /// Joint-attack chance in percent: the skill rate plus the relation plus the partner's unite
    /// bonus, clamped to 5..100. Example: 30 + 10 + 5 gives 45; rate 30 with relation -50 gives 5.
    /// </summary>
    public static byte GetUniteRate(byte skillRate, int relation, int unityEx)
    {
        int rate = (skillRate + relation) + unityEx;
        if (rate > 100)
        {
            rate = 100;
        }
        if (rate < 5)
        {
            rate = 5;
        }
        return (byte)rate;
    }

    /// <summary>
    /// Guard chance in percent: the guard's TGuard plus the base rate, clamped to 10..100.
    /// </summary>
    public static int GetGuardRate(int baseValue, BattleManData guardMan)
    {
        int rate = guardMan.TGuard + baseValue;
        if ((rate <= 100) && (rate >= 10))
        {
            return rate;
        }
        if (rate >= 100)
        {
            return 100;
        }
        return 10;
    }

    /// <summary>
    /// Relation bonus from the distance between two Relation values on a ring of 256, folded to
    /// 0..128. A distance below 10 gives 20 and 10..19 gives 10. From 20, each further 20 takes off
    /// 10, starting at 0 and reaching -50 from 120 up. Example: 250 and 10 give 496 % 256 = 240,
    /// folded to 16, so the bonus is 10.
    /// </summary>
    public static int GetRelation(sBattleManInfo man1, sBattleManInfo man2)
    {
        int relation = (0x100 + man1.ManAtrr.Atrr.Relation) - man2.ManAtrr.Atrr.Relation;
        relation = relation % 0x100;
        if (relation > 0x80)
        {
            relation = 0x100 - relation;
        }
        if (relation < 20)
        {
            return ((((20 - (relation + 1)) / 10) + 1) * 10);
        }
        return (((relation - 20) / 20) * -10);
    }

    /// <summary>
    /// Counter chance in percent: 10 plus TAtkBack, capped at 100.
    /// </summary>
    public static bool CheckAtkBack(BattleManData defMan)
    {
        int rate = 10 + defMan.TAtkBack;
        if (rate > 100)
        {
            rate = 100;
        }
        return RandomRD(rate, 100);
    }

    /// <summary>
    /// Hit chance in percent. Guarded attacks and a skill hit rate of 255 use a rate of 100.
    /// Otherwise the rate is (skillHit + THit - TDodge) percent times the level-gap factor, clamped
    /// to 20..100. Example: skillHit 90, THit - TDodge of -20 and no level gap give 70.
    /// </summary>
    public static bool HitCalculate(bool isGuard, byte skillHit, BattleManData atkMan, BattleManData defMan)
    {
        int iHitRate = 100;
        if ((skillHit != 0xff) && !isGuard)
        {
            double lvEffect = GetLvEffect(atkMan.WarriorTemp, defMan.WarriorTemp);
            int num2 = atkMan.THit - defMan.TDodge;
            iHitRate = (int)Math.Floor((double)(((skillHit * 0.01) + (num2 * 0.01)) * lvEffect * 100.0));
            if (iHitRate > 100)
            {
                iHitRate = 100;
            }
            if (iHitRate < 20)
            {
                iHitRate = 20;
            }
        }
        return RandomRD(iHitRate, 100);
    }

    /// <summary>
    /// Buff chance out of 10000 from the column's Column2 + lv * Column3. Buff hit and buff dodge
    /// only count between different camps, so buffs on allies depend on the column alone. The rate
    /// is clamped to 0..10000.
    /// </summary>
    public static bool BuffHitCalculate(sEffectColumn buff, ushort lv, BattleManData atkMan, BattleManData defMan)
    {
        int iHitRate = buff.Column2 + (lv * buff.Column3);
        if (atkMan.CID != defMan.CID)
        {
            iHitRate = ((iHitRate + atkMan.TBuffHit) - defMan.TBuffDodge);
        }
        if (iHitRate > 0x2710)
        {
            iHitRate = 0x2710;
        }
        if (iHitRate < 0)
        {
            iHitRate = 0;
        }
        return RandomRD(iHitRate, 0x2710);
    }

    /// <summary>
    /// Looks for a teammate to join the attack, first in the wait list and then in the action list.
    /// A partner must be in the same camp, in another slot, alive and able to use skills. Each
    /// partner gets one roll on its first matching skill. On success the skill's cooldown is
    /// restarted and its SP cost is taken from the partner's NowSp. The first success ends the search.
    /// </summary>
    private static void CheckUnite(sBattleOrder order, byte skillRate, BattleManData atkData, ref byte unite, ref sSkillInfo manSkill)
    {
        // Pass 0 searches the wait list and pass 1 the action list, so fighters still waiting are
        // tried first.
        for (byte i = 0; i < 2; i++)
        {
            List<BattleManData> waitList;
            if (i == 0)
            {
                waitList = MonoSingleton<BattleActShow>.Inst.GetWaitList();
            }
            else
            {
                waitList = MonoSingleton<BattleActShow>.Inst.GetActionList();
            }
            for (int j = 0; j < waitList.Count; j++)
            {
                // A partner must share the attacker's camp, be in a different slot and have HP
                // left.
                if (((waitList[j].CID != atkData.CID) || (waitList[j].WID == atkData.WID)) || (waitList[j].NowHp <= 0))
                {
                    continue;
                }
                if (!waitList[j].CanUseSkill())
                {
                    continue;
                }
                for (int z = 0; z < order.Types.Length; z++)
                {
                    for (int k = 0; k < waitList[j].WarriorTemp.BattleInfo.SkillAy.Length; k++)
                    {
                        ESKillUseType type = ESKillUseType.Unite;
                        byte byType = order.Types[z];
                        // CheckSkill limits partners to Unite-type skills that fit the order type
                        // and the partner's current SP.
                        if (!CheckSkill(type, byType, waitList[j].WarriorTemp.BattleInfo.SkillAy[k], waitList[j].NowSp))
                        {
                            continue;
                        }
                        // Set before the roll, so after a search where every roll fails, manSkill
                        // may hold a skill while unite keeps the caller's value. FightCalculate
                        // only reads manSkill when unite has changed.
                        manSkill = waitList[j].WarriorTemp.BattleInfo.SkillAy[k];
                        // The relation term is the attacker's RelationAy entry at the partner's
                        // slot.
                        if (RandomRD(GetUniteRate(skillRate, atkData.RelationAy[waitList[j].WID], waitList[j].ExAttr.UniteRate), 100))
                        {
                            waitList[j].NowSp -= Singleton<GData>.Inst.GetSkillData(manSkill.ID).SpExpend;
                            sBattleManInfo warriorTemp = waitList[j].WarriorTemp;
                            warriorTemp.BattleInfo.SkillAy[k].NowCD = warriorTemp.BattleInfo.SkillAy[k].MaxCD;
                            waitList[j].WarriorTemp = warriorTemp;
                            unite = waitList[j].WID;
                            return;
                        }
                        // Setting z to the last index and breaking ends both loops for this
                        // partner after one failed roll, so the search moves on to the next
                        // fighter.
                        z = order.Types.Length - 1;
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Finds an ally of the main target to take the hit in its place, searching the wait list and
    /// then the action list. A guard must be in the target's camp, in another slot, alive, marked
    /// HaveGuard and able to use skills. Its first skill that passes CheckSkill for Guard gets one
    /// roll at GetGuardRate, which uses the target's GuardMeRateAy entry for that slot. Success
    /// restarts the cooldown, charges the SP and returns the guard's slot.
    /// </summary>
    private static void CheckGuard(sBattleOrder order, BattleManData defMain, ref byte guard, ref sSkillInfo manSkill)
    {
        for (byte i = 0; i < 2; i++)
        {
            List<BattleManData> waitList;
            if (i == 0)
            {
                waitList = MonoSingleton<BattleActShow>.Inst.GetWaitList();
            }
            else
            {
                waitList = MonoSingleton<BattleActShow>.Inst.GetActionList();
            }
            for (int j = 0; j < waitList.Count; j++)
            {
                if (((waitList[j].CID != defMain.CID) || (waitList[j].WID == defMain.WID)) || (waitList[j].NowHp <= 0))
                {
                    continue;
                }
                if (!waitList[j].WarriorTemp.HaveGuard)
                {
                    continue;
                }
                if (!waitList[j].CanUseSkill())
                {
                    continue;
                }
                for (int z = 0; z < order.Types.Length; z++)
                {
                    for (int k = 0; k < waitList[j].WarriorTemp.BattleInfo.SkillAy.Length; k++)
                    {
                        ESKillUseType type = ESKillUseType.Guard;
                        byte byType = order.Types[z];
                        if (!CheckSkill(type, byType, waitList[j].WarriorTemp.BattleInfo.SkillAy[k], waitList[j].NowSp))
                        {
                            continue;
                        }
                        manSkill = waitList[j].WarriorTemp.BattleInfo.SkillAy[k];
                        if (RandomRD(GetGuardRate(defMain.GuardMeRateAy[waitList[j].WID], waitList[j]), 100))
                        {
                            waitList[j].NowSp -= Singleton<GData>.Inst.GetSkillData(manSkill.ID).SpExpend;
                            sBattleManInfo warriorTemp = waitList[j].WarriorTemp;
                            warriorTemp.BattleInfo.SkillAy[k].NowCD = warriorTemp.BattleInfo.SkillAy[k].MaxCD;
                            waitList[j].WarriorTemp = warriorTemp;
                            guard = waitList[j].WID;
                            return;
                        }
                        // Same loop exit as in CheckUnite: one failed roll ends the check for this
                        // fighter.
                        z = order.Types.Length - 1;
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rejects empty skills, skills still cooling down and skills below level 1. For Attack use any
    /// UseType up to 5 passes, while other use types must match exactly. Then the skill's Order
    /// must hold the flag for the order type, and SP must cover the cost.
    /// </summary>
    private static bool CheckSkill(ESKillUseType useType, byte orderType, sSkillInfo skillInf, ushort atkSp)
    {
        if (((skillInf.ID == 0) || (skillInf.NowCD > 0)) || (skillInf.Lv < 1))
        {
            return false;
        }
        sSkillType skillData = Singleton<GData>.Inst.GetSkillData(skillInf.ID);
        if (useType == ESKillUseType.Attack)
        {
            if (skillData.UseType > 5)
            {
                return false;
            }
        }
        else if (skillData.UseType != ((byte)useType))
        {
            return false;
        }
        if (!CheckOrder(skillData.Order, orderType) || !CheckSp(atkSp, skillData.SpExpend))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Preview form of CheckSkill for attack skills: UseType must be 1..5 and the order must match,
    /// but SP is not checked.
    /// </summary>
    private static bool CheckNextSkill(byte orderType, sSkillInfo skillInf)
    {
        if (((skillInf.ID == 0) || (skillInf.NowCD > 0)) || (skillInf.Lv < 1))
        {
            return false;
        }
        sSkillType skillData = Singleton<GData>.Inst.GetSkillData(skillInf.ID);
        if (((skillData.UseType == 0) || (skillData.UseType > 5)) || !CheckOrder(skillData.Order, orderType))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// GUtil.GetFlag tests the skill's Order value for the flag selected by orderType.
    /// </summary>
    private static bool CheckOrder(byte skillOrder, byte orderType)
    {
        return GUtil.GetFlag(skillOrder, (int)orderType);
    }

    /// <summary>
    /// Status of a chosen skill: Unable for an empty slot, CD while cooling down, and Unable
    /// without enough SP or without a valid main target. Cooldown is reported before an SP
    /// shortage, and the skill level is not checked.
    /// </summary>
    public static BattleSys.ESkillStatus CheckSelectSkill(BattleManData man, sSkillInfo select)
    {
        if (select.ID == 0)
        {
            return BattleSys.ESkillStatus.Unable;
        }
        if (select.NowCD > 0)
        {
            return BattleSys.ESkillStatus.CD;
        }
        sSkillType skillData = Singleton<GData>.Inst.GetSkillData(select.ID);
        if (!CheckSp(man.NowSp, skillData.SpExpend))
        {
            return BattleSys.ESkillStatus.Unable;
        }
        if (GetMainTarget(man, skillData) == null)
        {
            return BattleSys.ESkillStatus.Unable;
        }
        return BattleSys.ESkillStatus.Common;
    }

    /// <summary>
    /// Equal SP is enough.
    /// </summary>
    public static bool CheckSp(ushort manSp, ushort skillSp)
    {
        if (manSp < skillSp)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// True when the Mum buff is active and the skill is anything other than the common attack or
    /// the idle skill; those two stay usable under Mum.
    /// </summary>
    public static bool CheckMumSkill(BattleManData man, ushort skill)
    {
        if ((skill == man.WarriorTemp.BattleInfo.CommonAtk.ID) || (skill == man.WarriorTemp.BattleInfo.IdleSkill.ID))
        {
            return false;
        }
        if (!man.CheckBuffValue(EBattleBuffValue.Mum))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Succeeds when RD(rBase) is below r, so r reads as a chance out of rBase. With base 10000, r
    /// = 2500 succeeds on any draw below 2500.
    /// </summary>
    public static bool RandomRD(int r, int rBase)
    {
        if (Singleton<GPlayerData>.Inst.RD(rBase) < r)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Resolves one fighter's action. The caller can preset defMain and aManSkill; when aManSkill
    /// keeps its default ID of 0, the skill is chosen here.
    /// </summary>
    public static sFightInfo FightCalculate(sBattleOrder atkOrder, BattleManData atkData, BattleManData defMain = null, sSkillInfo aManSkill = new sSkillInfo())
    {
        sFightInfo info = new sFightInfo(true);
        info.Atk.CID = atkData.CID;
        info.Atk.WID = atkData.WID;
        info.Atk.Order = atkOrder.ID;
        // Under Stop the fighter does nothing. With no target the attack block is skipped, but
        // self buffs and the HP and SP record below still run.
        if (!atkData.CheckBuffValue(EBattleBuffValue.Stop))
        {
            bool flag = false;
            // Palsy gives a chance out of 100, equal to its buff value, of losing the action this
            // turn.
            if (atkData.CheckBuffValue(EBattleBuffValue.Palsy) && RandomRD(atkData.GetBuffValue(EBattleBuffValue.Palsy), 100))
            {
                flag = true;
                defMain = null;
            }
            if (!flag)
            {
                // Chaos is checked before Betray; both pick a random skill and target through
                // RandTargetSkill.
                if (atkData.CheckBuffValue(EBattleBuffValue.Chaos))
                {
                    RandTargetSkill(EBattleBuffValue.Chaos, atkData, ref defMain, ref aManSkill);
                    info.Atk.Skill = Singleton<GData>.Inst.GetSkillData(aManSkill.ID);
                }
                else if (atkData.CheckBuffValue(EBattleBuffValue.Betray))
                {
                    RandTargetSkill(EBattleBuffValue.Betray, atkData, ref defMain, ref aManSkill);
                    info.Atk.Skill = Singleton<GData>.Inst.GetSkillData(aManSkill.ID);
                }
                else
                {
                    if (atkData.CheckBuffValue(EBattleBuffValue.Taunt))
                    {
                        // The Taunt value packs camp and slot: camp = value / 10 and slot = value
                        // % 10 - 1, so 13 means camp 1, slot 2. The taunted fighter is forced to
                        // use its common attack, and the taunter becomes the target only if it is
                        // still available.
                        BattleManData man = MonoSingleton<BattleSys>.Inst.GetBattleManData((byte)(atkData.GetBuffValue(EBattleBuffValue.Taunt) / 10), (int)((byte)((atkData.GetBuffValue(EBattleBuffValue.Taunt) % 10) - 1)));
                        aManSkill = atkData.WarriorTemp.BattleInfo.CommonAtk;
                        if ((man != null) && man.IsAvailable)
                        {
                            defMain = man;
                        }
                    }
                    // When neither the caller nor Taunt supplied a skill, a skill scripted for
                    // this round may be used.
                    if (aManSkill.ID == 0)
                    {
                        CheckSkillUse(atkData, ref aManSkill, ref defMain);
                    }
                    // Under Mum only the common attack or the idle skill passes here; anything
                    // else falls through to GetMainAtk.
                    if ((aManSkill.ID != 0) && !CheckMumSkill(atkData, aManSkill.ID))
                    {
                        info.Atk.Skill = Singleton<GData>.Inst.GetSkillData(aManSkill.ID);
                        // A preset or scripted target that is gone is replaced by a fresh pick for
                        // the same skill.
                        if ((defMain == null) || !defMain.IsAvailable)
                        {
                            defMain = GetMainTarget(atkData, info.Atk.Skill);
                        }
                        // SP is charged here for skills from the caller, Taunt or the round
                        // script; GetMainAtk and RandTargetSkill charge their own.
                        atkData.NowSp = (ushort)(atkData.NowSp - info.Atk.Skill.SpExpend);
                    }
                    else
                    {
                        GetMainAtk(atkOrder, atkData, ref defMain, ref aManSkill);
                        info.Atk.Skill = Singleton<GData>.Inst.GetSkillData(aManSkill.ID);
                    }
                }
            }
        }
        else
        {
            defMain = null;
        }
        if (defMain != null)
        {
            bool isUnite = false;
            bool flag3 = false;
            bool firstHit = false;
            bool isAtkBack = false;
            bool isGuarded = false;
            byte unite = 0xff;
            byte guard = 0xff;
            sSkillInfo manSkill = new sSkillInfo();
            sSkillInfo info4 = new sSkillInfo();
            // The defender camp's order drives both guard and counter skill choice below.
            sBattleOrder campOrder = MonoSingleton<BattleSys>.Inst.GetCampOrder(defMain.CID);
            List<BattleManData> defList = new List<BattleManData>();
            List<BattleManData> list2 = new List<BattleManData>();
            BattleManData[] oneTeamManDataAy = MonoSingleton<BattleSys>.Inst.GetOneTeamManDataAy(defMain.CID);
            info.Atk.MsgNo = aManSkill.MsgNo;
            info.Atk.MsgTime = aManSkill.MsgTime;
            // Side targets come from the skill's Range around the main target and never include
            // the main target itself, which is inserted at index 0 below. EffectCalculate relies
            // on that index to tell which results are main damage and which can set firstHit.
            defList = GetDiffuseTarget(defMain, oneTeamManDataAy, info.Atk.Skill.Range);
            // A confused fighter using a UseType 1 or 4 skill is removed from its own side
            // targets.
            if (atkData.CheckBuffValue(EBattleBuffValue.Chaos) && ((info.Atk.Skill.UseType == 1) || (info.Atk.Skill.UseType == 4)))
            {
                for (int i = 0; i < defList.Count; i++)
                {
                    if ((defList[i].CID == atkData.CID) && (defList[i].WID == atkData.WID))
                    {
                        defList.RemoveAt(i);
                        break;
                    }
                }
            }
            defList.Insert(0, defMain);
            // A joint attack is only tried when the skill has a unite rate and the target is in
            // the other camp.
            if ((info.Atk.Skill.UniteRate != 0) && (defMain.CID != atkData.CID))
            {
                CheckUnite(atkOrder, info.Atk.Skill.UniteRate, atkData, ref unite, ref manSkill);
            }
            if (unite != 0xff)
            {
                info.UniteAtk.Skill = Singleton<GData>.Inst.GetSkillData(manSkill.ID);
                isUnite = true;
                // The partner's skill spreads by its own Range around the same main target.
                list2 = GetDiffuseTarget(defMain, oneTeamManDataAy, info.UniteAtk.Skill.Range);
                list2.Insert(0, defMain);
            }
            // Guarding only applies to guardable skills aimed at the other camp.
            if (info.Atk.Skill.CanGuard && (defMain.CID != atkData.CID))
            {
                CheckGuard(campOrder, defMain, ref guard, ref info4);
            }
            // The guard takes index 0 in both target lists. The original target gets a StepBack
            // entry holding its HP and SP from before any damage.
            if ((guard != 0xff) && (info4.ID != 0))
            {
                flag3 = true;
                defList[0] = MonoSingleton<BattleSys>.Inst.GetBattleManData(defMain.CID, guard);
                sDefInfo info5 = new sDefInfo();
                info5.CID = defMain.CID;
                info5.WID = defMain.WID;
                info5.DefHp = defMain.NowHp;
                info5.DefSp = defMain.NowSp;
                info5.DefType = EDefType.StepBack;
                info5.EffectAy = new List<EffectInfo>();
                info.Atk.DefAy.Add(info5);
                if (isUnite)
                {
                    list2[0] = MonoSingleton<BattleSys>.Inst.GetBattleManData(defMain.CID, guard);
                    info.UniteAtk.DefAy.Add(info5);
                }
            }
            // The main attack resolves before the joint one, so the partner hits targets that are
            // already damaged. The partner's first-hit result goes to a separate flag and does not
            // change firstHit.
            EffectCalculate(ref info.Atk, ref firstHit, aManSkill.Lv, flag3, false, isAtkBack, atkData, defList);
            if (isUnite)
            {
                BattleManData manData = MonoSingleton<BattleSys>.Inst.GetBattleManData(atkData.CID, unite);
                EffectCalculate(ref info.UniteAtk, ref isGuarded, manSkill.Lv, flag3, isUnite, isAtkBack, manData, list2);
                info.UniteAtk.CID = manData.CID;
                info.UniteAtk.WID = manData.WID;
                info.UniteAtk.Order = atkOrder.ID;
                info.UniteAtk.MsgNo = manSkill.MsgNo;
                info.UniteAtk.MsgTime = manSkill.MsgTime;
                // With a joint attack, both fighters get the joint-attack SP gain; a solo attacker
                // gets the plain one.
                manData.DoAtkSPCalculate(true);
                atkData.DoAtkSPCalculate(true);
                info.UniteAtk.AtkHp = manData.NowHp;
                info.UniteAtk.AtkSp = manData.NowSp;
            }
            else
            {
                atkData.DoAtkSPCalculate(false);
            }
            // No answer comes when the attacker or the fighter at index 0 has died.
            if ((atkData.NowHp > 0) && (defList[0].NowHp > 0))
            {
                if (flag3)
                {
                    // A guard always answers with its guard skill. A skill with TargetType 1 is
                    // cast on the guard itself; any other is aimed at the attacker.
                    // The guard already paid this skill's SP in CheckGuard and GetAtkBackInfo
                    // charges it again, so that cost is returned first.
                    defList[0].NowSp = (ushort)(defList[0].NowSp + Singleton<GData>.Inst.GetSkillData(info4.ID).SpExpend);
                    if (Singleton<GData>.Inst.GetSkillData(info4.ID).TargetType == 1)
                    {
                        info.AtkBack = GetAtkBackInfo(info4, defList[0], defList[0]);
                    }
                    else
                    {
                        info.AtkBack = GetAtkBackInfo(info4, defList[0], atkData);
                    }
                }
                else if (info.Atk.Skill.CanAtkBack && defList[0].CanUseSkill() && (defMain.CID != atkData.CID))
                {
                    // A dodge-type answer is tried only when nothing in the main attack landed on
                    // the main target.
                    if (!firstHit && defList[0].WarriorTemp.HaveDodge)
                    {
                        AtkBackCalculate(ref info.AtkBack, ESKillUseType.Dodge, campOrder, atkData, defList[0]);
                    }
                    // An atkback answer is tried only when no dodge answer was chosen and the
                    // CheckAtkBack roll passes.
                    if ((info.AtkBack.Skill.ID == 0) && (defList[0].WarriorTemp.HaveAtkback && CheckAtkBack(defList[0])))
                    {
                        AtkBackCalculate(ref info.AtkBack, ESKillUseType.AtkBack, campOrder, atkData, defList[0]);
                    }
                }
            }
            if (info.AtkBack.Skill.ID != 0)
            {
                info.AtkBack.Order = campOrder.ID;
            }
        }
        // Self buffs are processed only while the attacker is still available, even when it had no
        // target.
        if (atkData.IsAvailable)
        {
            BuffCalculate.SelfBuffProcess(atkData, ref info.Atk.BuffEffectAy);
        }
        // The final HP and SP include recoil, reflected damage and any counter taken this turn.
        info.Atk.AtkHp = atkData.NowHp;
        info.Atk.AtkSp = atkData.NowSp;
        return info;
    }

    /// <summary>
    /// Runs one skill against every fighter in defList, with index 0 as the main target, and
    /// appends one sDefInfo and one attacker-side effect list per target to atkInfo. firstHit ends
    /// true only when some column returned true on the main target.
    /// </summary>
    private static void EffectCalculate(ref sAtkInfo atkInfo, ref bool firstHit, ushort lv, bool isGuard, bool isUnite, bool isAtkBack, BattleManData atkData, List<BattleManData> defList)
    {
        firstHit = false;
        for (int i = 0; i < defList.Count; i++)
        {
            List<EffectInfo> list = new List<EffectInfo>();
            List<EffectInfo> item = new List<EffectInfo>();
            sShareInfo share = new sShareInfo(true);
            sDefInfo info3 = new sDefInfo();
            info3.CID = defList[i].CID;
            info3.WID = defList[i].WID;
            info3.DefType = EDefType.None;
            // isGuard applies to the whole list, so every target of a guarded attack gets a hit
            // rate of 100 and the guard reduction in ExtraRatio.
            bool flag = HitCalculate(isGuard, atkInfo.Skill.HitRate, atkData, defList[i]);
            if (flag)
            {
                sShareEffect effectData = Singleton<GData>.Inst.GetSkillEffectData(atkInfo.Skill.EffectID);
                // Example: level 1 gives SkillLV 0, and level 3 gives 2.
                share.SkillLV = (lv < 1) ? ((ushort)0) : ((ushort)(lv - 1));
                share.RegularDmg = RegularDamage(atkInfo.Skill.DamageType, atkData, defList[i], false);
                share.Ratio = ExtraRatio(atkData, defList[i], isUnite, isGuard);
                // Must run before the columns, because damage columns read BreakArmor, and
                // HurtType starts as Crit, Resist or Common.
                BreakArmorCalculate(atkData, defList[i], ref share.BreakArmor, ref share.HurtType);
                for (int j = 0; j < effectData.Column.Length; j++)
                {
                    // Column IDs of 0 or of 20 and above are skipped. The rest index mEffectFunc
                    // directly, whose valid handlers are 1..19.
                    if ((effectData.Column[j].ID == 0) || (effectData.Column[j].ID >= 20))
                    {
                        continue;
                    }
                    EffectInfo info = new EffectInfo();
                    EffectInfo info4 = new EffectInfo();
                    share.DmgType = atkInfo.Skill.DamageType;
                    if (i == 0)
                    {
                        // Handlers take the attacker-side entry (info4) first and the
                        // defender-side entry (info) second; defender entries go to list and
                        // attacker entries go to item.
                        if (mEffectFunc[effectData.Column[j].ID](effectData.Column[j], atkData, defList[i], true, ref info4, ref info, ref share))
                        {
                            firstHit = true;
                        }
                    }
                    else
                    {
                        // Side targets get isMainDmg false, so damage columns apply their spread
                        // factor, and these results never set firstHit.
                        mEffectFunc[effectData.Column[j].ID](effectData.Column[j], atkData, defList[i], false, ref info4, ref info, ref share);
                    }
                    list.Add(info);
                    item.Add(info4);
                }
                info3.Dmg = share.Total.Dmg;
                info3.Heal = share.Total.Heal;
                info3.DmgNum = share.DmgNum;
                info3.HealNum = share.HealNum;
                info3.HurtType = share.HurtType;
                info3.DefType = EDefType.Hit;
                info3.CatchKind = share.CatchKind;
                // A target with DmgBack reflects part of its total damage from this skill onto the
                // attacker, shown in the attacker-side list.
                if (defList[i].CheckBuffValue(EBattleBuffValue.DmgBack))
                {
                    EffectInfo info5 = DmgBackEffect(atkData, info3.Dmg, defList[i].GetBuffValue(EBattleBuffValue.DmgBack));
                    item.Add(info5);
                }
            }
            else
            {
                // A missed target keeps zero damage and no effect entries.
                info3.DefType = EDefType.Dodge;
            }
            // Marking the guard at index 0 overrides both Hit and Dodge.
            if ((i == 0) && isGuard)
            {
                info3.DefType = EDefType.Guard;
            }
            // Targets in the other camp gain hit SP whether they were hit or missed.
            if (defList[i].CID != atkData.CID)
            {
                defList[i].DoHitSPCalculate();
            }
            info3.EffectAy = list;
            info3.DefHp = defList[i].NowHp;
            info3.DefSp = defList[i].NowSp;
            atkInfo.DefAy.Add(info3);
            atkInfo.EffectAys.Add(item);
            // Overwritten for each target, so the value kept is the RD state after the last
            // target.
            atkInfo.RD = Singleton<GPlayerData>.Inst.PlayerRD;
        }
    }

    /// <summary>
    /// Picks a counter skill of backType from backData's skills, trying the order types in turn,
    /// resolves it with GetAtkBackInfo and restarts its cooldown. TargetType 1 skills are cast on
    /// the counterer itself and others on the attacker. It stops at the first order type that
    /// yields a skill and leaves atkBack unchanged when none fits.
    /// </summary>
    public static void AtkBackCalculate(ref sAtkInfo atkBack, ESKillUseType backType, sBattleOrder order, BattleManData atkData, BattleManData backData)
    {
        for (int j = 0; j < order.Types.Length; j++)
        {
            for (int i = 0; i < backData.WarriorTemp.BattleInfo.SkillAy.Length; i++)
            {
                ESKillUseType useType = backType;
                byte byType = order.Types[j];
                sBattleManInfo warriorTemp = backData.WarriorTemp;
                if (CheckSkill(useType, byType, warriorTemp.BattleInfo.SkillAy[i], backData.NowSp))
                {
                    GData singleton = Singleton<GData>.Inst;
                    warriorTemp = backData.WarriorTemp;
                    if (singleton.GetSkillData(warriorTemp.BattleInfo.SkillAy[i].ID).TargetType == 1)
                    {
                        warriorTemp = backData.WarriorTemp;
                        atkBack = GetAtkBackInfo(warriorTemp.BattleInfo.SkillAy[i], backData, backData);
                    }
                    else
                    {
                        warriorTemp = backData.WarriorTemp;
                        atkBack = GetAtkBackInfo(warriorTemp.BattleInfo.SkillAy[i], backData, atkData);
                    }
                    warriorTemp = backData.WarriorTemp;
                    // The cooldown starts after GetAtkBackInfo, which has already charged the SP.
                    warriorTemp.BattleInfo.SkillAy[i].NowCD = warriorTemp.BattleInfo.SkillAy[i].MaxCD;
                    backData.WarriorTemp = warriorTemp;
                    break;
                }
            }
            if (atkBack.Skill.ID != 0)
            {
                return;
            }
        }
    }

    /// <summary>
    /// Resolves a counter or guard answer against a single target. SP is paid before the hit roll,
    /// so it is spent even on a miss. Column IDs of 0 or of 20 and above are skipped, as in the
    /// main attack. DefType stays Dodge unless some column reports a HurtType other than Common.
    /// </summary>
    public static sAtkInfo GetAtkBackInfo(sSkillInfo manSkill, BattleManData atkData, BattleManData defData)
    {
        List<EffectInfo> item = new List<EffectInfo>();
        List<EffectInfo> info2 = new List<EffectInfo>();
        List<List<EffectInfo>> effectAys = new List<List<EffectInfo>>();
        List<sDefInfo> defAy = new List<sDefInfo>();
        sAtkInfo info3 = new sAtkInfo(true);
        sDefInfo info4 = new sDefInfo();
        sSkillType skillData = Singleton<GData>.Inst.GetSkillData(manSkill.ID);
        sShareInfo share = new sShareInfo(true);
        info4.CID = defData.CID;
        info4.WID = defData.WID;
        info4.DefType = EDefType.Dodge;
        // Subtracted without a check here; AtkBackCalculate has already passed CheckSkill, and the
        // guard path refunds the cost first.
        atkData.NowSp = (ushort)(atkData.NowSp - skillData.SpExpend);
        if (HitCalculate(false, skillData.HitRate, atkData, defData))
        {
            sShareEffect effectData = Singleton<GData>.Inst.GetSkillEffectData(skillData.EffectID);
            share.SkillLV = (manSkill.Lv < 1) ? ((ushort)0) : ((ushort)(manSkill.Lv - 1));
            share.RegularDmg = RegularDamage(skillData.DamageType, atkData, defData, false);
            share.Ratio = ExtraRatio(atkData, defData, false, false);
            BreakArmorCalculate(atkData, defData, ref share.BreakArmor, ref share.HurtType);
            for (int i = 0; i < effectData.Column.Length; i++)
            {
                if ((effectData.Column[i].ID == 0) || (effectData.Column[i].ID >= 20))
                {
                    continue;
                }
                EffectInfo info = new EffectInfo();
                EffectInfo info6 = new EffectInfo();
                share.DmgType = skillData.DamageType;
                // Every column runs as main damage, so spread factors do not apply.
                mEffectFunc[effectData.Column[i].ID](effectData.Column[i], atkData, defData, true, ref info6, ref info, ref share);
                if (info.HurtType != EHurtType.Common)
                {
                    info4.DefType = EDefType.Hit;
                }
                item.Add(info);
                info2.Add(info6);
            }
            info4.Dmg = share.Total.Dmg;
            info4.Heal = share.Total.Heal;
            info4.DmgNum = share.DmgNum;
            info4.HealNum = share.HealNum;
            info4.HurtType = share.HurtType;
            info4.CatchKind = share.CatchKind;
            if (defData.CheckBuffValue(EBattleBuffValue.DmgBack))
            {
                EffectInfo info7 = DmgBackEffect(atkData, info4.Dmg, defData.GetBuffValue(EBattleBuffValue.DmgBack));
                info2.Add(info7);
            }
        }
        // The counterer gets the plain SP gain even on a miss.
        atkData.DoAtkSPCalculate(false);
        if (defData.CID != atkData.CID)
        {
            defData.DoHitSPCalculate();
        }
        info4.EffectAy = item;
        info4.DefHp = defData.NowHp;
        info4.DefSp = defData.NowSp;
        defAy.Add(info4);
        effectAys.Add(info2);
        info3.CID = atkData.CID;
        info3.WID = atkData.WID;
        info3.AtkHp = atkData.NowHp;
        info3.AtkSp = atkData.NowSp;
        info3.DefAy = defAy;
        info3.EffectAys = effectAys;
        info3.Skill = skillData;
        info3.MsgNo = manSkill.MsgNo;
        info3.MsgTime = manSkill.MsgTime;
        info3.RD = Singleton<GPlayerData>.Inst.PlayerRD;
        return info3;
    }

    /// <summary>
    /// Builds the candidate list for the skill's TargetType and lets SelectTarget choose by the
    /// skill's Target rule; it returns null when there is no candidate.
    /// </summary>
    public static BattleManData GetMainTarget(BattleManData atkData, sSkillType skill)
    {
        return SelectTarget(GetMainTargets(atkData, skill), atkData.WID, skill.Target);
    }

    /// <summary>
    /// Candidates by TargetType on the grid of two camps by nine slots. Type 1 is self and 2 is one
    /// random available enemy. Types 3, 4, 6 and 7 are the own side's slots 0-8, 0-2, 3-5 and 6-8.
    /// Types 5 and 8 are the first own group of three slots holding someone available, scanning up
    /// from slot 0 or down from slot 8. Types 9 to 14 are the same six patterns on the other camp.
    /// Empty and unavailable slots are skipped, and unknown types give an empty list.
    /// </summary>
    public static List<BattleManData> GetMainTargets(BattleManData atkData, sSkillType skill)
    {
        List<BattleManData> list = new List<BattleManData>();
        byte num = atkData.CID;
        byte num2 = 0;
        byte num3 = 0;
        byte num4 = 0;
        byte index = 0;
        BattleManData[,] battleManDataAy = MonoSingleton<BattleSys>.Inst.GetBattleManDataAy();
        switch (skill.TargetType)
        {
            case 1:
                list.Add(atkData);
                break;

            case 2:
            {
                // The other camp is 1 for camp 0 and 0 for any other camp.
                num2 = (num == 0) ? ((byte)1) : ((byte)0);
                List<byte> list2 = new List<byte>();
                for (byte i = 0; i < 9; i = (byte)(i + 1))
                {
                    if ((battleManDataAy[num2, i] != null) && battleManDataAy[num2, i].IsAvailable)
                    {
                        list2.Add(i);
                    }
                }
                if (list2.Count > 0)
                {
                    // RD(count) picks an index into the list of available slots.
                    list.Add(battleManDataAy[num2, list2[Singleton<GPlayerData>.Inst.RD(list2.Count)]]);
                }
                list2 = null;
                break;
            }
            case 3:
                num3 = 0;
                num4 = 9;
                num2 = num;
                break;

            case 4:
                num3 = 0;
                num4 = 3;
                num2 = num;
                break;

            case 5:
                num2 = num;
                index = 0;
                for (byte j = 0; j < 9; j = (byte)(j + 1))
                {
                    index = (byte)(index + 1);
                    if ((battleManDataAy[num2, j] != null) && battleManDataAy[num2, j].IsAvailable)
                    {
                        list.Add(battleManDataAy[num2, j]);
                    }
                    // After every third slot, the scan stops if it has found anyone and otherwise
                    // moves to the next group. Example: with slots 0-2 empty and slot 4 available,
                    // the list holds only the fighters in slots 3-5.
                    if ((index % 3) == 0)
                    {
                        if (list.Count == 0)
                        {
                            continue;
                        }
                        break;
                    }
                }
                break;

            case 6:
                num3 = 3;
                num4 = 6;
                num2 = num;
                break;

            case 7:
                num3 = 6;
                num4 = 9;
                num2 = num;
                break;

            case 8:
                num2 = num;
                index = 0;
                for (int k = 8; k >= 0; k--)
                {
                    index = (byte)(index + 1);
                    if ((battleManDataAy[num2, k] != null) && battleManDataAy[num2, k].IsAvailable)
                    {
                        list.Add(battleManDataAy[num2, k]);
                    }
                    if ((index % 3) == 0)
                    {
                        if (list.Count == 0)
                        {
                            continue;
                        }
                        break;
                    }
                }
                break;

            case 9:
                num3 = 0;
                num4 = 9;
                num2 = (num == 0) ? ((byte)1) : ((byte)0);
                break;

            case 10:
                num3 = 0;
                num4 = 3;
                num2 = (num == 0) ? ((byte)1) : ((byte)0);
                break;

            case 11:
                num2 = (num == 0) ? ((byte)1) : ((byte)0);
                index = 0;
                for (byte m = 0; m < 9; m = (byte)(m + 1))
                {
                    index = (byte)(index + 1);
                    if ((battleManDataAy[num2, m] != null) && battleManDataAy[num2, m].IsAvailable)
                    {
                        list.Add(battleManDataAy[num2, m]);
                    }
                    if ((index % 3) == 0)
                    {
                        if (list.Count == 0)
                        {
                            continue;
                        }
                        break;
                    }
                }
                break;

            case 12:
                num3 = 3;
                num4 = 6;
                num2 = (num == 0) ? ((byte)1) : ((byte)0);
                break;

            case 13:
                num3 = 6;
                num4 = 9;
                num2 = (num == 0) ? ((byte)1) : ((byte)0);
                break;

            case 14:
                num2 = (num == 0) ? ((byte)1) : ((byte)0);
                index = 0;
                for (int n = 8; n >= 0; n--)
                {
                    index = (byte)(index + 1);
                    if ((battleManDataAy[num2, n] != null) && battleManDataAy[num2, n].IsAvailable)
                    {
                        list.Add(battleManDataAy[num2, n]);
                    }
                    if ((index % 3) == 0)
                    {
                        if (list.Count == 0)
                        {
                            continue;
                        }
                        break;
                    }
                }
                break;
        }
        // Range types set num3 and num4 above; every other type leaves both at 0, so this loop
        // adds nothing for them.
        for (byte z = num3; z < num4; z = (byte)(z + 1))
        {
            if ((battleManDataAy[num2, z] != null) && battleManDataAy[num2, z].IsAvailable)
            {
                list.Add(battleManDataAy[num2, z]);
            }
        }
        return list;
    }

    /// <summary>
    /// Chooses one fighter from the candidates. Kind 1 takes the lowest HpPercent, 2 the highest
    /// TSpeed, 3 the lowest TSpeed and 4 the highest HpPercent, and ties are settled by calling
    /// again with kind 0. Kind 0 and any other kind take the fighter whose slot number equals the
    /// attacker's, or else the first one found along the buffer row picked by the attacker's row.
    /// </summary>
    private static BattleManData SelectTarget(List<BattleManData> targets, byte atkWID, byte kind)
    {
        if (targets.Count == 0)
        {
            return null;
        }
        byte[,] buffer = new byte[,] { { 6, 3, 0, 7, 4, 1, 8, 5, 2 }, { 7, 4, 1, 8, 5, 2, 6, 3, 0 }, { 8, 5, 2, 6, 3, 0, 7, 4, 1 } };
        List<BattleManData> list = new List<BattleManData>();
        BattleManData man = null;
        byte row = GetRow(atkWID);
        switch (kind)
        {
            case 1:
                {
                    // The selection sort reorders the caller's list in place; only the first
                    // element is used afterwards.
                    for (byte i = 0; i < targets.Count; i = (byte)(i + 1))
                    {
                        byte index = i;
                        for (byte k = (byte)(i + 1); k < targets.Count; k = (byte)(k + 1))
                        {
                            if (targets[index].HpPercent > targets[k].HpPercent)
                            {
                                index = k;
                            }
                        }
                        if (index != i)
                        {
                            BattleManData local = targets[i];
                            targets[i] = targets[index];
                            targets[index] = local;
                        }
                    }
                    list.Add(targets[0]);
                    // Gathers every candidate exactly equal to the best value; more than one sends
                    // the choice to the kind 0 rule.
                    for (byte j = 1; j < targets.Count; j = (byte)(j + 1))
                    {
                        if (targets[j].HpPercent == list[0].HpPercent)
                        {
                            list.Add(targets[j]);
                        }
                    }
                    if (list.Count <= 1)
                    {
                        man = list[0];
                        break;
                    }
                    man = SelectTarget(list, atkWID, 0);
                    break;
                }
            case 2:
                {
                    for (byte num3 = 0; num3 < targets.Count; num3 = (byte)(num3 + 1))
                    {
                        byte num5 = num3;
                        for (byte num6 = (byte)(num3 + 1); num6 < targets.Count; num6 = (byte)(num6 + 1))
                        {
                            if (targets[num5].TSpeed < targets[num6].TSpeed)
                            {
                                num5 = num6;
                            }
                        }
                        if (num5 != num3)
                        {
                            BattleManData local2 = targets[num3];
                            targets[num3] = targets[num5];
                            targets[num5] = local2;
                        }
                    }
                    list.Add(targets[0]);
                    for (byte num4 = 1; num4 < targets.Count; num4 = (byte)(num4 + 1))
                    {
                        if (targets[num4].TSpeed == list[0].TSpeed)
                        {
                            list.Add(targets[num4]);
                        }
                    }
                    if (list.Count <= 1)
                    {
                        man = list[0];
                        break;
                    }
                    man = SelectTarget(list, atkWID, 0);
                    break;
                }
            case 3:
                {
                    for (byte num7 = 0; num7 < targets.Count; num7 = (byte)(num7 + 1))
                    {
                        byte num9 = num7;
                        for (byte num10 = (byte)(num7 + 1); num10 < targets.Count; num10 = (byte)(num10 + 1))
                        {
                            if (targets[num9].TSpeed > targets[num10].TSpeed)
                            {
                                num9 = num10;
                            }
                        }
                        if (num9 != num7)
                        {
                            BattleManData local3 = targets[num7];
                            targets[num7] = targets[num9];
                            targets[num9] = local3;
                        }
                    }
                    list.Add(targets[0]);
                    for (byte num8 = 1; num8 < targets.Count; num8 = (byte)(num8 + 1))
                    {
                        if (targets[num8].TSpeed == list[0].TSpeed)
                        {
                            list.Add(targets[num8]);
                        }
                    }
                    if (list.Count <= 1)
                    {
                        man = list[0];
                        break;
                    }
                    man = SelectTarget(list, atkWID, 0);
                    break;
                }
            case 4:
                {
                    for (byte num = 0; num < targets.Count; num = (byte)(num + 1))
                    {
                        byte index = num;
                        for (byte num12 = (byte)(num + 1); num12 < targets.Count; num12 = (byte)(num12 + 1))
                        {
                            if (targets[index].HpPercent < targets[num12].HpPercent)
                            {
                                index = num12;
                            }
                        }
                        if (index != num)
                        {
                            BattleManData local4 = targets[num];
                            targets[num] = targets[index];
                            targets[index] = local4;
                        }
                    }
                    list.Add(targets[0]);
                    for (byte num2 = 1; num2 < targets.Count; num2 = (byte)(num2 + 1))
                    {
                        if (targets[num2].HpPercent == list[0].HpPercent)
                        {
                            list.Add(targets[num2]);
                        }
                    }
                    if (list.Count <= 1)
                    {
                        man = list[0];
                        break;
                    }
                    man = SelectTarget(list, atkWID, 0);
                    break;
                }
            default:
                // Only slot numbers are compared, not camps, so a fighter of either camp in the
                // attacker's slot number is picked first.
                for (byte m = 0; m < targets.Count; m = (byte)(m + 1))
                {
                    if (targets[m].WID == atkWID)
                    {
                        return targets[m];
                    }
                }
                for (byte n = 0; n < 9; n = (byte)(n + 1))
                {
                    for (byte num15 = 0; num15 < targets.Count; num15 = (byte)(num15 + 1))
                    {
                        if (targets[num15].WID == buffer[row, n])
                        {
                            return targets[num15];
                        }
                    }
                }
                break;
        }
        list = null;
        return man;
    }

    /// <summary>
    /// Side targets around defMain, with allDefs indexed by slot; every entry must be non-null
    /// because IsAvailable is read directly. GetCol groups slots 0-2, 3-5 and 6-8, and GetRow gives
    /// slot mod 3. Kind 1 gives none, 2 the slots one higher and one lower in the same group, 3 the
    /// rest of its group, 4 the same row in the next group, 5 the rest of its row, 6 all four
    /// neighbours, 7 the kind 2 set plus the next group's slot and its kind 2 neighbours, and 8
    /// everyone else available.
    /// </summary>
    private static List<BattleManData> GetDiffuseTarget(BattleManData defMain, BattleManData[] allDefs, byte kind)
    {
        byte[,] buffer1 = new byte[,] { { 0, 3, 6 }, { 1, 4, 7 }, { 2, 5, 8 } };
        byte[,] buffer = new byte[,] { { 0, 1, 2 }, { 3, 4, 5 }, { 6, 7, 8 } };
        List<BattleManData> list = new List<BattleManData>();
        byte row = GetRow(defMain.WID);
        byte col = GetCol(defMain.WID);
        switch (kind)
        {
            case 1:
                return list;

            case 2:
                // Example: for slot 2, slot 3 lies in another group and is skipped, while slot 1
                // is added.
                if ((defMain.WID < 8) && ((GetCol((byte)(defMain.WID + 1)) == col) && allDefs[defMain.WID + 1].IsAvailable))
                {
                    list.Add(allDefs[defMain.WID + 1]);
                }
                if ((defMain.WID > 0) && ((GetCol((byte)(defMain.WID - 1)) == col) && allDefs[defMain.WID - 1].IsAvailable))
                {
                    list.Add(allDefs[defMain.WID - 1]);
                }
                return list;

            case 3:
                for (byte i = 0; i < buffer.GetLength(1); i = (byte)(i + 1))
                {
                    // Example: slot 4 is in group 1, so slots 3 and 5 are candidates.
                    if ((buffer[col, i] != defMain.WID) && allDefs[buffer[col, i]].IsAvailable)
                    {
                        list.Add(allDefs[buffer[col, i]]);
                    }
                }
                return list;

            case 4:
                // For a slot below 6, slot + 3 always has the same row, so only availability
                // decides.
                if ((defMain.WID < 6) && (GetRow((byte)(defMain.WID + 3)) == row) && allDefs[defMain.WID + 3].IsAvailable)
                {
                    list.Add(allDefs[defMain.WID + 3]);
                }
                return list;

            case 5:
                for (byte j = 0; j < buffer1.GetLength(1); j = (byte)(j + 1))
                {
                    // Example: slot 4 has row 1, so slots 1 and 7 are candidates.
                    if ((buffer1[row, j] != defMain.WID) && allDefs[buffer1[row, j]].IsAvailable)
                    {
                        list.Add(allDefs[buffer1[row, j]]);
                    }
                }
                return list;

            case 6:
                if ((defMain.WID < 8) && ((GetCol((byte)(defMain.WID + 1)) == col) && allDefs[defMain.WID + 1].IsAvailable))
                {
                    list.Add(allDefs[defMain.WID + 1]);
                }
                if ((defMain.WID > 0) && ((GetCol((byte)(defMain.WID - 1)) == col) && allDefs[defMain.WID - 1].IsAvailable))
                {
                    list.Add(allDefs[defMain.WID - 1]);
                }
                if ((defMain.WID < 6) && ((GetRow((byte)(defMain.WID + 3)) == row) && allDefs[defMain.WID + 3].IsAvailable))
                {
                    list.Add(allDefs[defMain.WID + 3]);
                }
                if ((defMain.WID > 2) && ((GetRow((byte)(defMain.WID - 3)) == row) && allDefs[defMain.WID - 3].IsAvailable))
                {
                    list.Add(allDefs[defMain.WID - 3]);
                }
                return list;

            case 7:
                {
                    if ((defMain.WID < 8) && ((GetCol((byte)(defMain.WID + 1)) == col) && allDefs[defMain.WID + 1].IsAvailable))
                    {
                        list.Add(allDefs[defMain.WID + 1]);
                    }
                    if ((defMain.WID > 0) && ((GetCol((byte)(defMain.WID - 1)) == col) && allDefs[defMain.WID - 1].IsAvailable))
                    {
                        list.Add(allDefs[defMain.WID - 1]);
                    }
                    // Slots 6-8 have no next group, so kind 7 stops at the kind 2 set.
                    if (defMain.WID >= 6)
                    {
                        break;
                    }
                    // Example: slot 1 adds 2 and 0, then 4 with its neighbours 5 and 3.
                    byte wid = (byte)(defMain.WID + 3);
                    if ((GetRow(wid) == row) && allDefs[wid].IsAvailable)
                    {
                        list.Add(allDefs[defMain.WID + 3]);
                    }
                    if ((wid < 8) && ((GetCol((byte)(wid + 1)) == GetCol(wid)) && allDefs[wid + 1].IsAvailable))
                    {
                        list.Add(allDefs[wid + 1]);
                    }
                    if ((wid > 0) && ((GetCol((byte)(wid - 1)) == GetCol(wid)) && allDefs[wid - 1].IsAvailable))
                    {
                        list.Add(allDefs[wid - 1]);
                    }
                    break;
                }
            case 8:
                {
                    for (byte num2 = 0; num2 < allDefs.Length; num2 = (byte)(num2 + 1))
                    {
                        if ((num2 != defMain.WID) && allDefs[num2].IsAvailable)
                        {
                            list.Add(allDefs[num2]);
                        }
                    }
                    break;
                }
        }
        return list;
    }

    /// <summary>
    /// Level-gap factor for hit and damage. It is 1 unless the battle enables LvEffect, one side is
    /// an NPC and the defender has the higher level; then it drops by 0.02 per level, with the gap
    /// capped at 50. Example: a gap of 10 gives 0.8, and a gap of 50 or more gives 0, which leaves
    /// the hit rate at its floor of 20 and damage at its floor of 1.
    /// </summary>
    private static double GetLvEffect(sBattleManInfo atkInfo, sBattleManInfo defInfo)
    {
        double num = 1.0;
        if (MonoSingleton<BattleSys>.Inst.BattleLimit.LvEffect != 0)
        {
            if (defInfo.IsNpc || atkInfo.IsNpc)
            {
                if (defInfo.ManAtrr.LV > atkInfo.ManAtrr.LV)
                {
                    int num2 = defInfo.ManAtrr.LV - atkInfo.ManAtrr.LV;
                    if (num2 > 50)
                    {
                        num2 = 50;
                    }
                    num = 1.0 - (num2 * 0.02);
                }
            }
        }
        return num;
    }

    /// <summary>
    /// Row of a slot, equal to slot mod 3 for slots 0-8; any other value logs an error and returns
    /// 255.
    /// </summary>
    public static byte GetRow(byte wid)
    {
        switch (wid)
        {
            case 0:
            case 3:
            case 6:
                return 0;

            case 1:
            case 4:
            case 7:
                return 1;

            case 2:
            case 5:
            case 8:
                return 2;
        }
        D.log("AtkWID ERROR!!!", new object[0]);
        return byte.MaxValue;
    }

    /// <summary>
    /// Group of a slot, equal to slot / 3 for slots 0-8; any other value logs an error and returns
    /// 255.
    /// </summary>
    public static byte GetCol(byte wid)
    {
        switch (wid)
        {
            case 0:
            case 1:
            case 2:
                return 0;

            case 3:
            case 4:
            case 5:
                return 1;

            case 6:
            case 7:
            case 8:
                return 2;
        }
        D.log("AtkWID ERROR!!!", new object[0]);
        return byte.MaxValue;
    }

    /// <summary>
    /// Normal skill choice in priority order. Without Mum, the fighter tries the ultimate at 10000
    /// SP or more, then the pet skill, then the first attack skill by order type that has a target;
    /// each of these charges SP and starts the cooldown. Otherwise it uses the common attack. When
    /// that finds no target, the player in a capture order uses the capture skill, and failing that
    /// the idle skill is used.
    /// </summary>
    private static void GetMainAtk(sBattleOrder order, BattleManData atkData, ref BattleManData defMain, ref sSkillInfo manSkill)
    {
        if (!atkData.CheckBuffValue(EBattleBuffValue.Mum))
        {
            // CheckSelectSkill already confirms that a target exists; the target is fetched again
            // so it can be kept.
            if ((atkData.NowSp >= 0x2710) && (CheckSelectSkill(atkData, atkData.WarriorTemp.BattleInfo.UltSkill) == BattleSys.ESkillStatus.Common))
            {
                manSkill = atkData.WarriorTemp.BattleInfo.UltSkill;
                defMain = GetMainTarget(atkData, Singleton<GData>.Inst.GetSkillData(manSkill.ID));
                if (defMain != null)
                {
                    atkData.NowSp = (ushort)(atkData.NowSp - Singleton<GData>.Inst.GetSkillData(manSkill.ID).SpExpend);
                    sBattleManInfo warriorTemp = atkData.WarriorTemp;
                    warriorTemp.BattleInfo.UltSkill.NowCD = manSkill.MaxCD;
                    atkData.WarriorTemp = warriorTemp;
                    return;
                }
            }
            if (CheckSelectSkill(atkData, atkData.WarriorTemp.BattleInfo.PetSkill) == BattleSys.ESkillStatus.Common)
            {
                manSkill = atkData.WarriorTemp.BattleInfo.PetSkill;
                defMain = GetMainTarget(atkData, Singleton<GData>.Inst.GetSkillData(manSkill.ID));
                if (defMain != null)
                {
                    atkData.NowSp = (ushort)(atkData.NowSp - Singleton<GData>.Inst.GetSkillData(manSkill.ID).SpExpend);
                    sBattleManInfo info2 = atkData.WarriorTemp;
                    info2.BattleInfo.PetSkill.NowCD = manSkill.MaxCD;
                    atkData.WarriorTemp = info2;
                    return;
                }
            }
            // A skill that passes CheckSkill but finds no target is passed over, and the search
            // goes on.
            if (atkData.WarriorTemp.BattleInfo.SkillAy != null)
            {
                for (int i = 0; i < order.Types.Length; i++)
                {
                    for (int j = 0; j < atkData.WarriorTemp.BattleInfo.SkillAy.Length; j++)
                    {
                        ESKillUseType type = ESKillUseType.Attack;
                        byte byType = order.Types[i];
                        sBattleManInfo warriorTemp = atkData.WarriorTemp;
                        if (CheckSkill(type, byType, warriorTemp.BattleInfo.SkillAy[j], atkData.NowSp))
                        {
                            warriorTemp = atkData.WarriorTemp;
                            manSkill = warriorTemp.BattleInfo.SkillAy[j];
                            defMain = GetMainTarget(atkData, Singleton<GData>.Inst.GetSkillData(manSkill.ID));
                            if (defMain != null)
                            {
                                atkData.NowSp = (ushort)(atkData.NowSp - Singleton<GData>.Inst.GetSkillData(manSkill.ID).SpExpend);
                                warriorTemp = atkData.WarriorTemp;
                                warriorTemp.BattleInfo.SkillAy[j].NowCD = manSkill.MaxCD;
                                return;
                            }
                        }
                    }
                }
            }
        }
        // The common attack charges no SP here and keeps its cooldown.
        manSkill = atkData.WarriorTemp.BattleInfo.CommonAtk;
        for (int k = 0; k < order.Types.Length; k++)
        {
            // The loop keeps going after a match, so the target comes from the last matching order
            // type; if none matches, defMain keeps the value passed in.
            if (CheckOrder(Singleton<GData>.Inst.GetSkillData(manSkill.ID).Order, order.Types[k]))
            {
                defMain = GetMainTarget(atkData, Singleton<GData>.Inst.GetSkillData(manSkill.ID));
            }
        }
        // The capture and idle skills charge no SP here.
        if (defMain == null)
        {
            if (atkData.WarriorTemp.IsPlayer && MonoSingleton<BattleSys>.Inst.IsCatchOrder)
            {
                manSkill = atkData.WarriorTemp.BattleInfo.CatchSkill;
                defMain = GetMainTarget(atkData, Singleton<GData>.Inst.GetSkillData(manSkill.ID));
                if (defMain != null)
                {
                    return;
                }
            }
            manSkill = atkData.WarriorTemp.BattleInfo.IdleSkill;
            defMain = GetMainTarget(atkData, Singleton<GData>.Inst.GetSkillData(manSkill.ID));
        }
    }

    /// <summary>
    /// Random action for Chaos or Betray. Under Mum or Taunt the skill is the common attack;
    /// otherwise it is drawn from ready skills with Kind below 3 and UseType below 6, plus the
    /// common attack. The camp is random for Chaos and set by UseType for Betray, and the target is
    /// drawn from that camp's available fighters. When none is found, defMain stays null and
    /// manSkill is not changed.
    /// </summary>
    public static void RandTargetSkill(EBattleBuffValue type, BattleManData atkData, ref BattleManData defMain, ref sSkillInfo manSkill)
    {
        byte cID;
        sSkillType type2;
        List<ushort> skillAy = new List<ushort>();
        defMain = null;
        // Mum and Taunt are read straight from BuffValueAy, and any positive value counts.
        if (((atkData.BuffValueAy[GUtil.ToByte<EBattleBuffValue>(EBattleBuffValue.Mum)] > 0) || (atkData.BuffValueAy[GUtil.ToByte<EBattleBuffValue>(EBattleBuffValue.Taunt)] > 0)))
        {
            type2 = Singleton<GData>.Inst.GetSkillData(atkData.WarriorTemp.BattleInfo.CommonAtk.ID);
        }
        else
        {
            for (int i = 0; i < atkData.WarriorTemp.BattleInfo.SkillAy.Length; i++)
            {
                type2 = Singleton<GData>.Inst.GetSkillData(atkData.WarriorTemp.BattleInfo.SkillAy[i].ID);
                if (((type2.ID != 0) && (atkData.WarriorTemp.BattleInfo.SkillAy[i].NowCD == 0)) && ((type2.Kind < 3) && (type2.UseType < 6)))
                {
                    skillAy.Add(atkData.WarriorTemp.BattleInfo.SkillAy[i].ID);
                }
            }
            // The common attack is always a candidate, so the draw never works on an empty list.
            skillAy.Add(atkData.WarriorTemp.BattleInfo.CommonAtk.ID);
            type2 = Singleton<GData>.Inst.GetSkillData(skillAy[Singleton<GPlayerData>.Inst.RD(skillAy.Count)]);
        }
        if (type == EBattleBuffValue.Chaos)
        {
            // One draw picks camp 0 or 1, and the result is swapped when BattleSys.IsAttacker is
            // false.
            cID = (byte)Singleton<GPlayerData>.Inst.RD(2);
            if (!MonoSingleton<BattleSys>.Inst.IsAttacker)
            {
                if (cID == 1)
                {
                    cID = 0;
                }
                else
                {
                    cID = 1;
                }
            }
        }
        else
        {
            // Under Betray, UseType 2, 3 and 5 aim at the camp opposite the attacker's; every
            // other type aims at its own camp.
            switch (type2.UseType)
            {
                case 2:
                case 3:
                case 5:
                    cID = (atkData.CID == 0) ? ((byte)1) : ((byte)0);
                    break;

                default:
                    cID = atkData.CID;
                    break;
            }
        }
        List<BattleManData> list2 = MonoSingleton<BattleSys>.Inst.GetOneTeamManAvailableAy(cID);
        if (list2 != null)
        {
            // A UseType 1 or 4 skill never picks the caster itself.
            if ((type2.UseType == 1) || (type2.UseType == 4))
            {
                for (int j = 0; j < list2.Count; j++)
                {
                    if ((list2[j].CID == atkData.CID) && (list2[j].WID == atkData.WID))
                    {
                        list2.RemoveAt(j);
                        break;
                    }
                }
            }
            if (list2.Count > 0)
            {
                defMain = list2[Singleton<GPlayerData>.Inst.RD(list2.Count)];
                // SkillUse validates the skill and starts its cooldown; SP is charged from the
                // drawn skill's cost whatever SkillUse returns.
                manSkill = SkillUse(atkData, type2.ID);
                atkData.NowSp = (ushort)(atkData.NowSp - type2.SpExpend);
            }
        }
    }

    /// <summary>
    /// Predicts the next skill without changing any state, in the same priority as GetMainAtk,
    /// except that listed skills are checked with CheckNextSkill, so neither SP nor a target is
    /// tested. Without CanUseSkill it goes straight to the common attack, and to the idle skill
    /// when the common attack fits no order type.
    /// </summary>
    public static sSkillInfo GetNextSkill(sBattleOrder order, BattleManData man)
    {
        if (man.CanUseSkill())
        {
            if ((man.NowSp >= 0x2710) && (CheckSelectSkill(man, man.WarriorTemp.BattleInfo.UltSkill) == BattleSys.ESkillStatus.Common))
            {
                return man.WarriorTemp.BattleInfo.UltSkill;
            }
            if (CheckSelectSkill(man, man.WarriorTemp.BattleInfo.PetSkill) == BattleSys.ESkillStatus.Common)
            {
                return man.WarriorTemp.BattleInfo.PetSkill;
            }
            for (int i = 0; i < order.Types.Length; i++)
            {
                for (int j = 0; j < man.WarriorTemp.BattleInfo.SkillAy.Length; j++)
                {
                    byte orderType = order.Types[i];
                    sBattleManInfo warriorTemp = man.WarriorTemp;
                    if (CheckNextSkill(orderType, warriorTemp.BattleInfo.SkillAy[j]))
                    {
                        warriorTemp = man.WarriorTemp;
                        return warriorTemp.BattleInfo.SkillAy[j];
                    }
                }
            }
            if (CheckSelectSkill(man, man.WarriorTemp.BattleInfo.PetSkill) == BattleSys.ESkillStatus.Common)
            {
                return man.WarriorTemp.BattleInfo.PetSkill;
            }
        }
        for (int k = 0; k < order.Types.Length; k++)
        {
            sBattleManInfo warriorTemp = man.WarriorTemp;
            if (CheckOrder(Singleton<GData>.Inst.GetSkillData(warriorTemp.BattleInfo.CommonAtk.ID).Order, order.Types[k]))
            {
                warriorTemp = man.WarriorTemp;
                return warriorTemp.BattleInfo.CommonAtk;
            }
        }
        sBattleManInfo info = man.WarriorTemp;
        return info.BattleInfo.IdleSkill;
    }

    /// <summary>
    /// Applies a skill scripted for the current round in RoundSkillDic; only the first entry for
    /// this fighter's camp and slot is used. SkillUse validates it, and when it returns ID 0 the
    /// target is left as it was and FightCalculate goes on to GetMainAtk.
    /// </summary>
    public static void CheckSkillUse(BattleManData man, ref sSkillInfo skillInf, ref BattleManData target)
    {
        if (MonoSingleton<BattleSys>.Inst.RoundSkillDic.ContainsKey(MonoSingleton<BattleActShow>.Inst.Round))
        {
            List<BattleSys.sSkillUse> skillUseList = MonoSingleton<BattleSys>.Inst.RoundSkillDic[MonoSingleton<BattleActShow>.Inst.Round].SkillUseList;
            for (int idx = 0; idx < skillUseList.Count; idx++)
            {
                if (skillUseList[idx].ACID == man.CID)
                {
                    if (skillUseList[idx].AWID == man.WID)
                    {
                        skillInf = SkillUse(man, skillUseList[idx].SkillID);
                        if (skillInf.ID != 0)
                        {
                            target = MonoSingleton<BattleSys>.Inst.GetBattleManData(skillUseList[idx].DCID, skillUseList[idx].DWID);
                        }
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Matches skillID against the fighter's skills and returns that slot, restarting its cooldown.
    /// Listed skills, the ultimate at 10000 SP or more, the pet skill and the capture skill need
    /// CanUseSkill, and the first three must also pass CheckSelectSkill. The common attack is
    /// returned with no cooldown change, the idle skill is always returned, and an unmatched ID
    /// gives an empty skill with ID 0.
    /// </summary>
    private static sSkillInfo SkillUse(BattleManData man, ushort skillID)
    {
        if (man.CanUseSkill())
        {
            for (int j = 0; j < man.WarriorTemp.BattleInfo.SkillAy.Length; j++)
            {
                if (man.WarriorTemp.BattleInfo.SkillAy[j].ID == skillID)
                {
                    sBattleManInfo warriorTemp = man.WarriorTemp;
                    if (CheckSelectSkill(man, warriorTemp.BattleInfo.SkillAy[j]) == BattleSys.ESkillStatus.Common)
                    {
                        warriorTemp = man.WarriorTemp;
                        warriorTemp.BattleInfo.SkillAy[j].NowCD = warriorTemp.BattleInfo.SkillAy[j].MaxCD;
                        warriorTemp = man.WarriorTemp;
                        return warriorTemp.BattleInfo.SkillAy[j];
                    }
                }
            }
            // When the ID is the ultimate's but SP is below 10000, the pet and capture checks are
            // skipped and only the common and idle matches remain.
            if ((skillID == man.WarriorTemp.BattleInfo.UltSkill.ID) && (man.NowSp >= 0x2710))
            {
                if (CheckSelectSkill(man, man.WarriorTemp.BattleInfo.UltSkill) == BattleSys.ESkillStatus.Common)
                {
                    sBattleManInfo ultTemp = man.WarriorTemp;
                    ultTemp.BattleInfo.UltSkill.NowCD = ultTemp.BattleInfo.UltSkill.MaxCD;
                    man.WarriorTemp = ultTemp;
                    return man.WarriorTemp.BattleInfo.UltSkill;
                }
            }
            else if (skillID == man.WarriorTemp.BattleInfo.PetSkill.ID)
            {
                if (CheckSelectSkill(man, man.WarriorTemp.BattleInfo.PetSkill) == BattleSys.ESkillStatus.Common)
                {
                    sBattleManInfo petTemp = man.WarriorTemp;
                    petTemp.BattleInfo.PetSkill.NowCD = petTemp.BattleInfo.PetSkill.MaxCD;
                    man.WarriorTemp = petTemp;
                    return man.WarriorTemp.BattleInfo.PetSkill;
                }
            }
            else if (skillID == man.WarriorTemp.BattleInfo.CatchSkill.ID)
            {
                sBattleManInfo catchTemp = man.WarriorTemp;
                catchTemp.BattleInfo.CatchSkill.NowCD = catchTemp.BattleInfo.CatchSkill.MaxCD;
                man.WarriorTemp = catchTemp;
                return man.WarriorTemp.BattleInfo.CatchSkill;
            }
        }
        if (skillID == man.WarriorTemp.BattleInfo.CommonAtk.ID)
        {
            return man.WarriorTemp.BattleInfo.CommonAtk;
        }
        if (skillID == man.WarriorTemp.BattleInfo.IdleSkill.ID)
        {
            sBattleManInfo idleTemp = man.WarriorTemp;
            idleTemp.BattleInfo.IdleSkill.NowCD = idleTemp.BattleInfo.IdleSkill.MaxCD;
            man.WarriorTemp = idleTemp;
            return man.WarriorTemp.BattleInfo.IdleSkill;
        }
        return new sSkillInfo();
    }

    /// <summary>
    /// Maps the kind of the fighter's first item to a common attack skill ID; unlisted kinds,
    /// including 0 when there is no item, give 6.
    /// </summary>
    public static ushort GetCommonAtkID(byte itemKind)
    {
        switch (itemKind)
        {
            case 0x65:
                return 1;

            case 0x66:
                return 2;

            case 0x67:
                return 3;

            case 0x69:
                return 4;

            case 0x6a:
                return 5;

            case 0x6c:
                return 7;

            case 0x6d:
                return 8;
        }
        return 6;
    }

    /// <summary>
    /// Builds an own-team fighter in camp 0 from saved data, and an empty save with ID 0 gives the
    /// default record. The slot comes from TeamPos, and WIdx 0 marks the player's own character.
    /// </summary>
    public static sBattleManInfo SetMyTeamMan(sBattlePosMan PosMan, sSaveMan man, sManTemp manTemp)
    {
        sBattleManInfo info = new sBattleManInfo(true);
        if (man.ID != 0)
        {
            sId2nLv[] skillAy = new sId2nLv[man.SkillAy.Length];
            sWarriorType warriorData = Singleton<GData>.Inst.GetWarriorData(man.ID);
            info.CID = 0;
            info.WID = PosMan.TeamPos;
            info.EquipLv = manTemp.EquipLv;
            info.WarriorID = warriorData.ID;
            if (PosMan.WIdx == 0)
            {
                info.IsPlayer = true;
            }
            info.ManAtrr.LV = man.Level.Lv;
            info.ManAtrr.Arms = warriorData.Arms;
            // Evolution levels 1 to 3 pick the matching model; any other level picks the first.
            if ((man.EvoLevel.Lv >= 1) && (man.EvoLevel.Lv <= 3))
            {
                info.ModelAppr = warriorData.EvoModule[man.EvoLevel.Lv - 1];
            }
            else
            {
                info.ModelAppr = warriorData.EvoModule[0];
            }
            info.ModelAni = warriorData.Skeleton;
            info.ManAtrr.Atrr = manTemp.BatAttr;
            info.ManAtrr.Atrr.Relation = warriorData.Idea;
            for (int i = 0; i < skillAy.Length; i++)
            {
                skillAy[i].Id = man.SkillAy[i].Id;
                skillAy[i].Lv = man.SkillAy[i].Lv;
            }
            // The first two skill entries are replaced by TiesSys base skills, so man.SkillAy
            // needs at least two entries. Entry 0 later becomes the ultimate in SetWarriorSkill.
            skillAy[0].Id = Singleton<TiesSys>.Inst.GetBaseSkill(0, man, manTemp);
            skillAy[1].Id = Singleton<TiesSys>.Inst.GetBaseSkill(1, man, manTemp);
            if (info.IsPlayer)
            {
                info.ManAtrr.Arms = Singleton<GPlayerData>.Inst.Arms;
                info.Name = Singleton<GPlayerData>.Inst.Name;
                for (byte j = 0; j < skillAy.Length; j = (byte)(j + 1))
                {
                    // For the player, any skill that ChangeSkillSys does not allow is emptied.
                    if (!Singleton<ChangeSkillSys>.Inst.CheckCanUseSkill(skillAy[j].Id))
                    {
                        skillAy[j] = new sId2nLv();
                    }
                }
            }
            else
            {
                info.Name = GText.Get(warriorData.Name);
                for (byte k = 0; k < skillAy.Length; k = (byte)(k + 1))
                {
                    // For other warriors, any slot not yet opened at the warrior's rank is
                    // emptied.
                    if (!Singleton<WarriorSys>.Inst.CheckOffOpenSkill(k, man.Rank))
                    {
                        skillAy[k] = new sId2nLv();
                    }
                }
            }
            // With no item found, kind 0 is used below, which gives the default common attack.
            ItemInfo info2 = GFunction.GetBagItemInfoData(manTemp.ItemAy[0]);
            ushort usedSkillId = 0;
            PetInfo pet = Singleton<PetSys>.Inst.GetPetByRealIdx(manTemp.Pet);
            if (pet != null)
            {
                info.PetId = pet.Id;
                sPetData data2;
                // The pet's model and used skill only apply when its pet data is found.
                if (Singleton<GData>.Inst.TryGetPetDataByID(info.PetId, out data2))
                {
                    info.PetModelAppr = data2.mEvoModel[pet.Evolution];
                    info.PetModelAni = data2.mSkeleton[pet.Evolution];
                    usedSkillId = pet.UsedSkillId;
                }
            }
            SetWarriorSkill(ref info, GetCommonAtkID((info2 != null) ? info2.Kind : ((byte)0)), skillAy, usedSkillId);
        }
        return info;
    }

    /// <summary>
    /// Builds a PvP fighter from received data at the given camp and slot; the skills, common
    /// attack and pet skill are taken as given. Warrior IDs from 1 to MAX_PLAYER_WARRIOR_ID mark a
    /// player character, which takes its name from GPlayerData.
    /// </summary>
    public static sBattleManInfo SetPlayerMan(byte cid, byte wid, sPVPMan man)
    {
        sBattleManInfo info = new sBattleManInfo(true);
        if (man.ID != 0)
        {
            sWarriorType warriorData = Singleton<GData>.Inst.GetWarriorData(man.ID);
            info.CID = cid;
            info.WID = wid;
            info.EquipLv = man.EquipLv;
            info.WarriorID = warriorData.ID;
            if ((info.WarriorID != 0) && (info.WarriorID <= GConst.MAX_PLAYER_WARRIOR_ID))
            {
                info.IsPlayer = true;
            }
            info.ManAtrr.LV = man.Lv;
            info.ManAtrr.Arms = man.Arms;
            if ((man.EvoLv >= 1) && (man.EvoLv <= 3))
            {
                info.ModelAppr = warriorData.EvoModule[man.EvoLv - 1];
            }
            else
            {
                info.ModelAppr = warriorData.EvoModule[0];
            }
            info.ModelAni = warriorData.Skeleton;
            info.ManAtrr.Atrr = man.Attr;
            info.ManAtrr.Atrr.Relation = warriorData.Idea;
            if (info.IsPlayer)
            {
                info.Name = Singleton<GPlayerData>.Inst.Name;
            }
            else
            {
                info.Name = GText.Get(warriorData.Name);
            }
            sPetData data2;
            if (Singleton<GData>.Inst.TryGetPetDataByID(man.PetId, out data2))
            {
                info.PetId = man.PetId;
                info.PetModelAppr = data2.mEvoModel[man.PetEvoLv];
                info.PetModelAni = data2.mSkeleton[man.PetEvoLv];
            }
            SetWarriorSkill(ref info, man.CommonAtk, man.SkillAy, man.PetSkill);
        }
        return info;
    }

    /// <summary>
    /// Builds an NPC fighter from stage data. The default record comes back when the value, base or
    /// extra attribute ID, the growth value or either Hp is zero. Each attribute is floor(scale *
    /// base * extra + 0.00001) with scale = 0.01 * grow / 2762. Example: grow 2762 gives a scale of
    /// 0.01, so attack 500 with extra 120 gives 600.
    /// </summary>
    public static sBattleManInfo SetNpcMan(byte cid, byte wid, sStageNpc stageNpc)
    {
        sNpcValue npcValueData = Singleton<GData>.Inst.GetNpcValueData(stageNpc.NpcValueID);
        sBattleManInfo info = new sBattleManInfo(true);
        if (((npcValueData.ID != 0) && (npcValueData.AttrID != 0)) && (npcValueData.ExtraAttr != 0))
        {
            uint grow = Singleton<GData>.Inst.GetPrestigeExpData(npcValueData.Level).Grow;
            sAttrValue attrValueData = Singleton<GData>.Inst.GetAttrValueData(npcValueData.AttrID);
            sAttrValue value4 = Singleton<GData>.Inst.GetAttrValueData(npcValueData.ExtraAttr);
            float num3 = 0.01f * (((float)grow) / 2762f);
            if ((grow != 0) && ((attrValueData.Hp != 0) && (value4.Hp != 0)))
            {
                info.ModelAppr = Singleton<GData>.Inst.GetNpcBasicData(stageNpc.ID).ModelAppear;
                info.ModelAni = Singleton<GData>.Inst.GetNpcBasicData(stageNpc.ID).ActGroup;
                info.Name = GText.Get(Singleton<GData>.Inst.GetNpcBasicData(stageNpc.ID).NpcNameNo);
                info.CID = cid;
                info.WID = wid;
                info.NpcID = stageNpc.ID;
                info.NpcValueID = npcValueData.ID;
                info.WarriorID = npcValueData.WarriorID;
                info.ManAtrr.LV = npcValueData.Level;
                info.ManAtrr.Job = npcValueData.Job;
                info.ManAtrr.Arms = npcValueData.Arms;
                float num = attrValueData.Attack;
                float num2 = value4.Attack;
                // The small addend stops a product that should be whole but lands just below it,
                // such as 599.99999, from flooring one lower.
                info.ManAtrr.Atrr.Attack = (uint)Mathf.FloorToInt(((num3 * num) * num2) + 1E-05f);
                num = attrValueData.MagicAtk;
                num2 = value4.MagicAtk;
                info.ManAtrr.Atrr.MagicAtk = (uint)Mathf.FloorToInt(((num3 * num) * num2) + 1E-05f);
                num = attrValueData.Heal;
                num2 = value4.Heal;
                info.ManAtrr.Atrr.Heal = (ushort)Mathf.FloorToInt(((num3 * num) * num2) + 1E-05f);
                num = attrValueData.Hp;
                num2 = value4.Hp;
                info.ManAtrr.Atrr.Hp = (uint)Mathf.FloorToInt(((num3 * num) * num2) + 1E-05f);
                num = attrValueData.Defense;
                num2 = value4.Defense;
                info.ManAtrr.Atrr.Defense = (uint)Mathf.FloorToInt(((num3 * num) * num2) + 1E-05f);
                num = attrValueData.Speed;
                num2 = value4.Speed;
                info.ManAtrr.Atrr.Speed = (ushort)Mathf.FloorToInt(((num3 * num) * num2) + 1E-05f);
                num = attrValueData.Hit;
                num2 = value4.Hit;
                info.ManAtrr.Atrr.Hit = (ushort)Mathf.FloorToInt(((num3 * num) * num2) + 1E-05f);
                num = attrValueData.Dodge;
                num2 = value4.Dodge;
                info.ManAtrr.Atrr.Dodge = (ushort)Mathf.FloorToInt(((num3 * num) * num2) + 1E-05f);
                num = attrValueData.AtkBack;
                num2 = value4.AtkBack;
                info.ManAtrr.Atrr.AtkBack = (byte)Mathf.FloorToInt(((num3 * num) * num2) + 1E-05f);
                num = attrValueData.Guard;
                num2 = value4.Guard;
                info.ManAtrr.Atrr.Guard = (byte)Mathf.FloorToInt(((num3 * num) * num2) + 1E-05f);
                num = attrValueData.GuardValue;
                num2 = value4.GuardValue;
                info.ManAtrr.Atrr.GuardValue = (ushort)Mathf.FloorToInt(((num3 * num) * num2) + 1E-05f);
                num = attrValueData.IncDamage;
                num2 = value4.IncDamage;
                info.ManAtrr.Atrr.IncDamage = (ushort)Mathf.FloorToInt(((num3 * num) * num2) + 1E-05f);
                num = attrValueData.DecDamage;
                num2 = value4.DecDamage;
                info.ManAtrr.Atrr.DecDamage = (ushort)Mathf.FloorToInt(((num3 * num) * num2) + 1E-05f);
                num = attrValueData.BuffHit;
                num2 = value4.BuffHit;
                info.ManAtrr.Atrr.BuffHit = (ushort)Mathf.FloorToInt(((num3 * num) * num2) + 1E-05f);
                num = attrValueData.BuffDodge;
                num2 = value4.BuffDodge;
                info.ManAtrr.Atrr.BuffDodge = (ushort)Mathf.FloorToInt(((num3 * num) * num2) + 1E-05f);
                num = attrValueData.BreakValue;
                num2 = value4.BreakValue;
                info.ManAtrr.Atrr.BreakValue = (ushort)Mathf.FloorToInt(((num3 * num) * num2) + 1E-05f);
                num = attrValueData.BreakAdd;
                num2 = value4.BreakAdd;
                info.ManAtrr.Atrr.BreakAdd = (ushort)Mathf.FloorToInt(((num3 * num) * num2) + 1E-05f);
                num = attrValueData.ArmorValue;
                num2 = value4.ArmorValue;
                info.ManAtrr.Atrr.ArmorValue = (ushort)Mathf.FloorToInt(((num3 * num) * num2) + 1E-05f);
                num = attrValueData.ArmorDec;
                num2 = value4.ArmorDec;
                info.ManAtrr.Atrr.ArmorDec = (ushort)Mathf.FloorToInt(((num3 * num) * num2) + 1E-05f);
                num = attrValueData.SpAdd;
                num2 = value4.SpAdd;
                info.ManAtrr.Atrr.SpAdd = (ushort)Mathf.FloorToInt(((num3 * num) * num2) + 1E-05f);
                num = attrValueData.InitAction;
                num2 = value4.InitAction;
                info.ManAtrr.Atrr.InitAction = (ushort)Mathf.FloorToInt(((num3 * num) * num2) + 1E-05f);
                num = attrValueData.UniteRate;
                num2 = value4.UniteRate;
                info.ManAtrr.Atrr.UniteRate = (byte)Mathf.FloorToInt(((num3 * num) * num2) + 1E-05f);
                info.BattleInfo.CatchRate = npcValueData.CatchRate;
                // Without a WarriorID the NPC cannot be captured, and EffectFunc_15 reports
                // CatchUnable.
                if (npcValueData.WarriorID == 0)
                {
                    info.BattleInfo.CatchRate = 0;
                }
                info.BattleInfo.CommonAtk.ID = npcValueData.ComonAtk;
                info.BattleInfo.CommonAtk.Lv = 1;
                info.BattleInfo.CommonAtk.MaxCD = 0;
                info.BattleInfo.IdleSkill.ID = 0x80;
                info.BattleInfo.IdleSkill.Lv = 1;
                info.BattleInfo.IdleSkill.MaxCD = Singleton<GData>.Inst.GetSkillData(0x80).CountDown;
                info.BattleInfo.IdleSkill.NowCD = 0;
                info.BattleInfo.IdleSkill.UseType = Singleton<GData>.Inst.GetSkillData(0x80).UseType;
                // NPC skills keep their slot index, unlike SetWarriorSkill, which shifts them down
                // by one, and all of them are level 1.
                for (int i = 0; i < info.BattleInfo.SkillAy.Length; i++)
                {
                    if (npcValueData.SkillAy[i].ID != 0)
                    {
                        info.BattleInfo.SkillAy[i].ID = npcValueData.SkillAy[i].ID;
                        info.BattleInfo.SkillAy[i].Lv = 1;
                        info.BattleInfo.SkillAy[i].MsgTime = npcValueData.SkillAy[i].MsgTime;
                        info.BattleInfo.SkillAy[i].MsgNo = npcValueData.SkillAy[i].MsgNo;
                        info.BattleInfo.SkillAy[i].MaxCD = Singleton<GData>.Inst.GetSkillData(npcValueData.SkillAy[i].ID).CountDown;
                        info.BattleInfo.SkillAy[i].NowCD = 0;
                        info.BattleInfo.SkillAy[i].UseType = Singleton<GData>.Inst.GetSkillData(npcValueData.SkillAy[i].ID).UseType;
                        // These flags gate CheckGuard and the counter checks in FightCalculate:
                        // UseType 6 marks a guard, 10 a dodge and 8 an atkback.
                        if (info.BattleInfo.SkillAy[i].UseType == 6)
                        {
                            info.HaveGuard = true;
                        }
                        if (info.BattleInfo.SkillAy[i].UseType == 10)
                        {
                            info.HaveDodge = true;
                        }
                        if (info.BattleInfo.SkillAy[i].UseType == 8)
                        {
                            info.HaveAtkback = true;
                        }
                    }
                }
            }
        }
        return info;
    }

    /// <summary>
    /// Fills the skill slots of a fighter record: the common attack at level 1, the idle skill, the
    /// capture skill for the player when the battle allows it, and the pet skill when one is given.
    /// skillAy[0] becomes the ultimate, and the rest go into SkillAy one slot lower, so
    /// BattleInfo.SkillAy needs at least skillAy.Length - 1 entries.
    /// </summary>
    public static void SetWarriorSkill(ref sBattleManInfo man, ushort commonAtk, sId2nLv[] skillAy, ushort petSkillId)
    {
        man.BattleInfo.CommonAtk.ID = commonAtk;
        man.BattleInfo.CommonAtk.Lv = 1;
        man.BattleInfo.IdleSkill.ID = 0x80;
        man.BattleInfo.IdleSkill.Lv = 1;
        man.BattleInfo.IdleSkill.MaxCD = Singleton<GData>.Inst.GetSkillData(0x80).CountDown;
        man.BattleInfo.IdleSkill.NowCD = 0;
        man.BattleInfo.IdleSkill.UseType = Singleton<GData>.Inst.GetSkillData(0x80).UseType;
        // Besides giving the player the capture skill, this switches capturing on for the whole
        // battle in BattleSys.
        if (man.IsPlayer && (MonoSingleton<BattleSys>.Inst.BattleLimit.NoCatch == 0))
        {
            MonoSingleton<BattleSys>.Inst.CanCatch = true;
            man.BattleInfo.CatchSkill.ID = 0xfb;
            man.BattleInfo.CatchSkill.Lv = 1;
            man.BattleInfo.CatchSkill.MaxCD = Singleton<GData>.Inst.GetSkillData(0xfb).CountDown;
            man.BattleInfo.CatchSkill.NowCD = 0;
            man.BattleInfo.CatchSkill.UseType = Singleton<GData>.Inst.GetSkillData(0xfb).UseType;
        }
        if (petSkillId != 0)
        {
            sSkillType skillData = Singleton<GData>.Inst.GetSkillData(petSkillId);
            man.BattleInfo.PetSkill.ID = skillData.ID;
            man.BattleInfo.PetSkill.Lv = 1;
            man.BattleInfo.PetSkill.MaxCD = skillData.CountDown;
            man.BattleInfo.PetSkill.NowCD = 0;
            man.BattleInfo.PetSkill.UseType = skillData.UseType;
        }
        if (skillAy != null)
        {
            man.BattleInfo.UltSkill.ID = Singleton<GData>.Inst.GetSkillData(skillAy[0].Id).ID;
            man.BattleInfo.UltSkill.Lv = skillAy[0].Lv;
            man.BattleInfo.UltSkill.MaxCD = Singleton<GData>.Inst.GetSkillData(skillAy[0].Id).CountDown;
            man.BattleInfo.UltSkill.NowCD = 0;
            man.BattleInfo.UltSkill.UseType = Singleton<GData>.Inst.GetSkillData(skillAy[0].Id).UseType;
            for (int i = 1; i < skillAy.Length; i++)
            {
                // An empty entry or a skill marked NotBattle leaves that SkillAy slot as it was.
                if ((skillAy[i].Id != 0) && !Singleton<GData>.Inst.GetSkillData(skillAy[i].Id).NotBattle)
                {
                    man.BattleInfo.SkillAy[i - 1].ID = skillAy[i].Id;
                    man.BattleInfo.SkillAy[i - 1].Lv = skillAy[i].Lv;
                    man.BattleInfo.SkillAy[i - 1].MaxCD = Singleton<GData>.Inst.GetSkillData(skillAy[i].Id).CountDown;
                    man.BattleInfo.SkillAy[i - 1].NowCD = 0;
                    man.BattleInfo.SkillAy[i - 1].UseType = Singleton<GData>.Inst.GetSkillData(skillAy[i].Id).UseType;
                    // The same UseType flags as in SetNpcMan mark guard, dodge and atkback skills.
                    if (man.BattleInfo.SkillAy[i - 1].UseType == 6)
                    {
                        man.HaveGuard = true;
                    }
                    if (man.BattleInfo.SkillAy[i - 1].UseType == 10)
                    {
                        man.HaveDodge = true;
                    }
                    if (man.BattleInfo.SkillAy[i - 1].UseType == 8)
                    {
                        man.HaveAtkback = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shape of every effect handler: aInfo is the attacker-side entry, dInfo the defender-side one
    /// and share the per-target accumulator. A true return from a column on the main target sets
    /// firstHit in EffectCalculate.
    /// </summary>
    public delegate bool EffectFunc(sEffectColumn effect, BattleManData atkData, BattleManData defData, bool isMainDmg, ref EffectInfo aInfo, ref EffectInfo dInfo, ref sShareInfo share);
}
