/*
 * Applies and removes buff effects on a battle unit through a dispatch table of handlers indexed
 * by effect-column ID. SetSkillBuff and DoSceneBuffFunc look up an effect's columns and call the
 * handler for each column ID; they skip IDs that are out of range or have no handler. Most
 * handlers add a computed amount to a BuffValueAy slot or an attribute, and the same call with
 * isClear set removes it again. SelfBuffProcess later reads the HealTurn and DmgTurn slots once
 * per turn. Initialization must run first, because it is the only place that fills the table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class BuffCalculate
{
	/// <summary>
	/// Size of the dispatch table; the highest usable ID is 37.
	/// </summary>
	private const byte BUFF_EFFECT_NUM = 38;

	/// <summary>
	/// Shared handler signature; isClear selects whether the buff is applied or removed.
	/// </summary>
	public delegate void BuffFunc(sEffectColumn effect, ushort lv, byte atkCID, byte atkWID, sTotalInfo total, BattleManData target, bool isClear);

	private static BuffFunc[] mBuffFunc;

	public static void Initialization()
	{
		// Only IDs 1–13, 36 and 37 get handlers; every other slot stays null and is skipped during
		// dispatch.
		mBuffFunc = new BuffFunc[BUFF_EFFECT_NUM];
		mBuffFunc[1] = BuffFunc_1;
		//每回合扣血
		mBuffFunc[2] = BuffFunc_2;
		//加速
		mBuffFunc[3] = BuffFunc_3;
		//增加属性
		mBuffFunc[4] = BuffFunc_4;
		//减少属性
		mBuffFunc[5] = BuffFunc_5;
		mBuffFunc[6] = BuffFunc_6;
		mBuffFunc[7] = BuffFunc_7;
		//嘲讽
		mBuffFunc[8] = BuffFunc_8;
		mBuffFunc[9] = BuffFunc_9;
		mBuffFunc[10] = BuffFunc_10;
		//晕眩
		mBuffFunc[11] = BuffFunc_11;
		//吸收伤害
		mBuffFunc[12] = BuffFunc_12;
		//变化攻击类型
		mBuffFunc[13] = BuffFunc_13;
		mBuffFunc[36] = BuffFunc_36;
		mBuffFunc[37] = BuffFunc_37;
	}

	#region BuffFunc
	private static void BuffFunc_1(sEffectColumn effect, ushort lv, byte atkCID, byte atkWID, sTotalInfo total, BattleManData target, bool isClear)
	{
		// The amount grows with level, e.g. Column2 100, Column3 10, level 3 gives 130; Column1 2
		// or 3 reads that as ten-thousandths of Hp or Heal, so 130 × 0.0001 × 5000 Hp gives 65.
		int realValue = effect.Column2 + lv * effect.Column3;

		switch(effect.Column1)
		{
			case 2:
				realValue = Mathf.FloorToInt(0.0001f * realValue * target.WarriorTemp.ManAtrr.Atrr.Hp);
				break;
			case 3:
				realValue = Mathf.FloorToInt(0.0001f * realValue * target.WarriorTemp.ManAtrr.Atrr.Heal);
				break;
		}

		// Raised to at least 1 before negation, so even a tiny percentage heals 1 per turn.
		realValue = Math.Max(1, realValue);
		
		if(isClear)
		{
			realValue *= -1;
		}

		target.BuffValueAy[(int)EBattleBuffValue.HealTurn] += realValue;
	}

	private static void BuffFunc_2(sEffectColumn effect, ushort lv, byte atkCID, byte atkWID, sTotalInfo total, BattleManData target, bool isClear)
	{
		int realValue = effect.Column2 + lv * effect.Column3;

		switch(effect.Column1)
		{
			case 2:
				realValue = Mathf.FloorToInt(0.0001f * realValue * target.WarriorTemp.ManAtrr.Atrr.Hp);
				break;
			case 3:
				// Column1 3 scales by the Dmg recorded in the buff's total info; unlike
				// BuffFunc_1, there is no minimum of 1 here.
				realValue = Mathf.FloorToInt(0.0001f * realValue * total.Dmg);
				break;
		}

		if(isClear)
		{
			realValue *= -1;
		}

		target.BuffValueAy[(int)EBattleBuffValue.DmgTurn] += realValue;
	}

	private static void BuffFunc_3(sEffectColumn effect, ushort lv, byte atkCID, byte atkWID, sTotalInfo total, BattleManData target, bool isClear)
	{
		// Uses Column1 as the base and Column2 as the per-level step, one column earlier than the
		// attribute handlers.
		int realValue = effect.Column1 + lv * effect.Column2;

		if(isClear)
		{
			realValue *= -1;
		}

		target.BuffValueAy[(int)EBattleBuffValue.AddSpeed] += realValue;
	}

	private static void BuffFunc_4(sEffectColumn effect, ushort lv, byte atkCID, byte atkWID, sTotalInfo total, BattleManData target, bool isClear)
	{
		int realValue = effect.Column2 + lv * effect.Column3;

		if(isClear)
		{
			realValue *= -1;
		}

		target.SetExAttr((byte)effect.Column1, realValue);
	}

	private static void BuffFunc_5(sEffectColumn effect, ushort lv, byte atkCID, byte atkWID, sTotalInfo total, BattleManData target, bool isClear)
	{
		int realValue = effect.Column2 + lv * effect.Column3;

		// The sign is reversed from BuffFunc_4: applying lowers the attribute and clearing gives
		// it back.
		if(!isClear)
		{
			realValue *= -1;
		}

		target.SetExAttr((byte)effect.Column1, realValue);
	}

	private static void BuffFunc_6(sEffectColumn effect, ushort lv, byte atkCID, byte atkWID, sTotalInfo total, BattleManData target, bool isClear)
	{
		// Counter-style buffs add 1 on apply and subtract 1 on clear, so overlapping buffs of the
		// same kind stack and the slot stays non-zero until every one is cleared.
		int realValue = 1;

		if(isClear)
		{
			realValue = -1;
		}

		target.BuffValueAy[(int)EBattleBuffValue.Achieve] += realValue;
	}

	private static void BuffFunc_7(sEffectColumn effect, ushort lv, byte atkCID, byte atkWID, sTotalInfo total, BattleManData target, bool isClear)
	{
		int realValue = effect.Column1 + lv * effect.Column2;

		if(isClear)
		{
			realValue *= -1;
		}

		target.BuffValueAy[(int)EBattleBuffValue.DefTurn] += realValue;
	}

	private static void BuffFunc_8(sEffectColumn effect, ushort lv, byte atkCID, byte atkWID, sTotalInfo total, BattleManData target, bool isClear)
	{
		// Encodes the attacker as CID × 10 + WID + 1, e.g. CID 1 and WID 2 give 13, so 0 can mean
		// no guard; assignment means the latest caster replaces any earlier one, and clearing
		// resets it to 0 whoever set it.
		int realValue = atkCID * 10 + atkWID + 1;

		if(isClear)
		{
			realValue = 0;
		}

		target.BuffValueAy[(int)EBattleBuffValue.Guard] = realValue;
	}

	private static void BuffFunc_9(sEffectColumn effect, ushort lv, byte atkCID, byte atkWID, sTotalInfo total, BattleManData target, bool isClear)
	{
		int realValue = 1;

		if(isClear)
		{
			realValue = -1;
		}

		target.BuffValueAy[(int)EBattleBuffValue.DmgNull] += realValue;
	}

	private static void BuffFunc_10(sEffectColumn effect, ushort lv, byte atkCID, byte atkWID, sTotalInfo total, BattleManData target, bool isClear)
	{
		int realValue = 1;

		if(isClear)
		{
			realValue = -1;
		}

		target.BuffValueAy[(int)EBattleBuffValue.BuffNull] += realValue;
	}

	private static void BuffFunc_11(sEffectColumn effect, ushort lv, byte atkCID, byte atkWID, sTotalInfo total, BattleManData target, bool isClear)
	{
		int realValue = 1;

		if(isClear)
		{
			realValue = -1;
		}

		target.BuffValueAy[(int)EBattleBuffValue.Dizzy] += realValue;
		// Called on both apply and clear.
		target.ClearControlBuff();
	}

	private static void BuffFunc_12(sEffectColumn effect, ushort lv, byte atkCID, byte atkWID, sTotalInfo total, BattleManData target, bool isClear)
	{
		// Clearing zeroes both slots outright instead of subtracting what was added.
		if(isClear)
		{
			target.BuffValueAy[(int)EBattleBuffValue.HurtChange] = 0;
			target.BuffValueAy[(int)EBattleBuffValue.AbsorbNum] = 0;
			return;
		}

		BattleManData atker = MonoSingleton<BattleSys>.Inst.GetBattleManData(atkCID, atkWID);
		int realValue = 1;

		// Column1 1–3 scales the attacker's Attack, MagicAtk or Hp by Column2 in ten-thousandths,
		// e.g. 2000 Attack × 5000 gives 1000; case 4 stores Column2 directly in AbsorbNum; any
		// other Column1 adds 1.
		switch(effect.Column1)
		{
			case 1:
				realValue = Mathf.FloorToInt(atker.WarriorTemp.ManAtrr.Atrr.Attack * effect.Column2 * 0.0001f);
				break;
			case 2:
				realValue = Mathf.FloorToInt(atker.WarriorTemp.ManAtrr.Atrr.MagicAtk * effect.Column2 * 0.0001f);
				break;
			case 3:
				realValue = Mathf.FloorToInt(atker.WarriorTemp.ManAtrr.Atrr.Hp * effect.Column2 * 0.0001f);
				break;
			case 4:
				target.BuffValueAy[(int)EBattleBuffValue.AbsorbNum] = effect.Column2;
				return;
		}

		target.BuffValueAy[(int)EBattleBuffValue.HurtChange] += realValue;
	}

	private static void BuffFunc_13(sEffectColumn effect, ushort lv, byte atkCID, byte atkWID, sTotalInfo total, BattleManData target, bool isClear)
	{
		int realValue = 1;

		if(isClear)
		{
			realValue = -1;
		}

		// Column1 0 marks a physical change; any other value counts as magical.
		if(effect.Column1 == 0)
		{
			target.BuffValueAy[(int)EBattleBuffValue.AtackChangePhy] += realValue;
		}
		else
		{
			target.BuffValueAy[(int)EBattleBuffValue.AtackChangeMag] += realValue;
		}
	}

	private static void BuffFunc_36(sEffectColumn effect, ushort lv, byte atkCID, byte atkWID, sTotalInfo total, BattleManData target, bool isClear)
	{
		int realValue = effect.Column2 + lv * effect.Column3;

		if(isClear)
		{
			realValue *= -1;
		}

		target.SetAttr((byte)effect.Column1, realValue);
	}

	private static void BuffFunc_37(sEffectColumn effect, ushort lv, byte atkCID, byte atkWID, sTotalInfo total, BattleManData target, bool isClear)
	{
		int realValue = effect.Column2 + lv * effect.Column3;

		// Same reversed sign as BuffFunc_5, but on base attributes via SetAttr.
		if(!isClear)
		{
			realValue *= -1;
		}

		target.SetAttr((byte)effect.Column1, realValue);
	}
	#endregion

	/// <summary>
	/// Runs the handler for every column of the buff's effect, passing the level, attacker and
	/// totals captured in the buff info.
	/// </summary>
	public static void SetSkillBuff(sBuffInfo buffInfo, bool isClear, BattleManData target)
	{
		sShareEffect effect = Singleton<GData>.Inst.GetSkillEffectData(buffInfo.Buff.EffectID);
		
		for(int i = 0, count = effect.Column.Length; i < count; i++)
		{
			if(!GUtil.CheckIndex(mBuffFunc, effect.Column[i].ID)
				|| mBuffFunc[effect.Column[i].ID] == null)
			{
				continue;
			}

			mBuffFunc[effect.Column[i].ID](effect.Column[i], buffInfo.Lv, buffInfo.AtkCID, buffInfo.AtkWID, buffInfo.Total, target, isClear);
		}
	}

	/// <summary>
	/// Effect ID 0 means there is no scene effect. Scene effects only apply, at level 1 and with a
	/// newly built sTotalInfo in place of a recorded hit.
	/// </summary>
	public static void DoSceneBuffFunc(ushort effectID, byte cid, byte wid, BattleManData target)
	{
		if(effectID == 0)
		{
			return;
		}

		sShareEffect effect = Singleton<GData>.Inst.GetSkillEffectData(effectID);
		sTotalInfo totalInfo = new sTotalInfo();
		
		for(int i = 0, count = effect.Column.Length; i < count; i++)
		{
			if(!GUtil.CheckIndex(mBuffFunc, effect.Column[i].ID)
				|| mBuffFunc[effect.Column[i].ID] == null)
			{
				continue;
			}

			mBuffFunc[effect.Column[i].ID](effect.Column[i], 1, cid, wid, totalInfo, target, false);
		}
	}

	/// <summary>
	/// Heals first, then deals damage over time; each is logged as an EffectInfo for display before
	/// the unit's calculation runs.
	/// </summary>
	public static void SelfBuffProcess(BattleManData man, ref List<EffectInfo> effectList)
	{
		if(man.BuffValueAy[(int)EBattleBuffValue.HealTurn] > 0)
		{
			EffectInfo info = new EffectInfo();
			info.EffectType = EEffectType.Healthy;
			info.HurtType = EHurtType.Heal;
			info.BattleValue = man.BuffValueAy[(int)EBattleBuffValue.HealTurn];
			effectList.Add(info);

			// The slot has been checked as positive, so the cast to uint never sees a negative
			// value.
			man.DoHealCalculate((uint)man.BuffValueAy[(int)EBattleBuffValue.HealTurn]);
		}

		// Damage over time is skipped when CheckBuffValue reports DmgNull.
		if(man.BuffValueAy[(int)EBattleBuffValue.DmgTurn] > 0 && !man.CheckBuffValue(EBattleBuffValue.DmgNull))
		{
			EffectInfo info = new EffectInfo();
			info.EffectType = EEffectType.Attack;
			info.HurtType = EHurtType.Common;
			info.BattleValue = man.BuffValueAy[(int)EBattleBuffValue.DmgTurn];
			effectList.Add(info);

			man.DoDamageCalculate((uint)man.BuffValueAy[(int)EBattleBuffValue.DmgTurn]);
		}
	}
}
