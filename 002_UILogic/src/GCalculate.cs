/*
 * Computes a warrior's final stats and battle rating from save data, static game tables and a
 * caller-built sCountInfo. CountManTemp and CountWarSupManTemp both run a staged pipeline. Each
 * source stage adds flat amounts into a scratch sExManTemp, or flat and permille bonuses into an
 * sAddTemp; equipment also adds into an sEquipSpValue. CountTotalBaseValue then turns the five
 * base properties into totals, CountManAddTemp derives battle attributes from those totals, and
 * CountBattlePoint scores the result. SetExManTempValue narrows the scratch back into the caller's
 * sManTemp. Numeric kind codes route every bonus: 1–28 are flat stats, and 29 and above are mostly
 * percentage bonuses.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds no fields; every shown method besides the constructor is static and passes its
/// accumulators by reference.
/// </summary>
public class GCalculate
{
    /// <summary>
    /// Empty constructor; the class keeps no state to initialize.
    /// </summary>
    public GCalculate()
    {
        return;
    }

    /// <summary>
    /// Recomputes man and returns it with fresh BaseValue, BatAttr and BattlePoint. Stages run in a
    /// fixed order: the per-source collectors first, then formation for State 1 only, then totals,
    /// derived attributes and the score. The last three stages read everything the collectors
    /// wrote, so any new source must run before CountTotalBaseValue to count.
    /// </summary>
    public static sManTemp CountManTemp(sSaveMan saveManTemp, sManTemp man, sCountInfo countInfo)
    {
        var saveMan = saveManTemp;
        // Scratch accumulator. Its base values, Attack, MagicAtk and Hp accept int amounts without
        // a cast, so negative skill amounts subtract directly before the final narrowing.
        var manTemp = new sExManTemp();

        // Only the equipment list is carried into the scratch; CountEquipValue uses its length as
        // the slot count.
        manTemp.ItemAy = man.ItemAy;
        // Clears the caller's stats; every BaseValue and BatAttr field is written again by
        // SetExManTempValue at the end.
        man.BaseValue = default(sProperty);
        man.BatAttr = default(sBattleAtrr);

        manTemp.TiesFirstOpen = man.TiesFirstOpen;

        // addTemp collects flat and permille bonuses that CountTotalBaseValue and CountManAddTemp
        // apply later. spValue collects equipment break and armor points, which only
        // CountManAddTemp reads.
        var addTemp = new sAddTemp();
        var spValue = new sEquipSpValue();

        // Collector stages. Each adds into manTemp, addTemp or both, and none reads another's
        // sums, so their order among themselves does not change the totals.
        CountAttrValue(saveMan, ref manTemp);
        CountClassValue(saveMan, ref manTemp, ref addTemp, countInfo);
        CountSkillValue(saveMan, ref manTemp, ref addTemp);
        CountTransformation(saveMan, ref manTemp, ref addTemp);
        CountEvoValue(saveMan, ref manTemp);
        CountEquipValue(saveMan, ref manTemp, ref addTemp, countInfo, ref spValue);
        CountPetValue(saveMan, ref manTemp, ref addTemp, countInfo);
        CountTrainValue(saveMan, ref manTemp);
        CountOffRankValue(saveMan, ref manTemp, ref addTemp);
        CountCollectionValue(ref addTemp, countInfo);

        // Formation bonuses depend on countInfo.BattlePos and apply only when the save entry's
        // State is 1; any other state skips them.
        if (saveManTemp.State == 1)
        {
            CountFormationValue(saveMan, ref addTemp, countInfo);
        }

        CountUnitsClass(ref addTemp);
        // Receives the caller's man rather than the scratch because the ties flags it checks are
        // read from man.Ties.
        CountTiesValue(saveMan, man, ref addTemp);
        CountRuneValue(ref addTemp);
        CountStateValue(ref addTemp);
        CountCardValue(ref addTemp, countInfo);
        CountWarSupValue(ref addTemp, countInfo);

        // Must follow every collector. It folds the collected flat base values and the P* permille
        // bonuses into final base totals, which CountManAddTemp then reads.
        CountTotalBaseValue(ref manTemp, addTemp, saveManTemp);
        CountManAddTemp(saveMan, ref manTemp, addTemp, countInfo, spValue);
        // The player flag raises the weight of total skill level in the score from 1 to 30.
        CountBattlePoint(ref manTemp, countInfo, GFunction.CheckIsPlayer(saveManTemp.ID));

        // Narrows the scratch into man. BattlePoint is copied on the next line because
        // SetExManTempValue copies only BaseValue and BatAttr.
        SetExManTempValue(ref man, manTemp);
        man.BattlePoint = manTemp.BattlePoint;

        return man;
    }

    /// <summary>
    /// Same pipeline as CountManTemp, but it writes into man by reference instead of returning it.
    /// It leaves out the transformation, evolution, formation, rune, state and war-support stages,
    /// so countInfo.FormationUse, BattlePos and WarSupValue have no effect here.
    /// </summary>
    public static void CountWarSupManTemp(sSaveMan saveManTemp, ref sManTemp man, sCountInfo countInfo)
    {
        var saveMan = saveManTemp;
        var manTemp = new sExManTemp();

        manTemp.ItemAy = man.ItemAy;
        man.BaseValue = default(sProperty);
        man.BatAttr = default(sBattleAtrr);

        manTemp.TiesFirstOpen = man.TiesFirstOpen;

        var addTemp = new sAddTemp();
        var spValue = new sEquipSpValue();

        CountAttrValue(saveMan, ref manTemp);
        CountClassValue(saveMan, ref manTemp, ref addTemp, countInfo);
        CountSkillValue(saveMan, ref manTemp, ref addTemp);
        CountEquipValue(saveMan, ref manTemp, ref addTemp, countInfo, ref spValue);
        CountPetValue(saveMan, ref manTemp, ref addTemp, countInfo);
        CountTrainValue(saveMan, ref manTemp);
        CountOffRankValue(saveMan, ref manTemp, ref addTemp);
        CountCollectionValue(ref addTemp, countInfo);

        CountUnitsClass(ref addTemp);
        CountTiesValue(saveMan, man, ref addTemp);
        CountCardValue(ref addTemp, countInfo);

        CountTotalBaseValue(ref manTemp, addTemp, (sSaveMan)saveManTemp);
        CountManAddTemp(saveMan, ref manTemp, addTemp, countInfo, spValue);
        CountBattlePoint(ref manTemp, countInfo, GFunction.CheckIsPlayer(saveManTemp.ID));

        SetExManTempValue(ref man, manTemp);
        man.BattlePoint = manTemp.BattlePoint;
    }

#region 蜷?ｮ悟ｱ樊ｧ
///////////////////////////////////////////////////////////////////////////
//////////////////////蜷?ｮ悟ｱ樊ｧ
///////////////////////////////////////////////////////////////////////////

    public static void CountAttrValue(sSaveMan saveMan, ref sExManTemp manTemp)
    {
        // Adds the flat battle attributes of the template chosen by the warrior type's GrowKind. A
        // save ID of 0 means an empty entry and adds nothing, and a template with ID 0 is treated
        // as not found. Only BatAttr is touched, never BaseValue.
        var info = saveMan;

        if (info.ID == 0)
        {
            return;
        }

        var wartype = Singleton<GData>.Inst.GetWarriorData(info.ID);
        var attrData = Singleton<GData>.Inst.GetAttrValueData(wartype.GrowKind);

        if (attrData.ID != 0)
        {
            // Attack, MagicAtk, Hp and Defense are cast to int to fit the scratch's fields; the
            // rest are added without a cast.
            manTemp.BatAttr.Attack += (int)attrData.Attack;
            manTemp.BatAttr.MagicAtk += (int)attrData.MagicAtk;
            manTemp.BatAttr.Heal += attrData.Heal;
            manTemp.BatAttr.Hp += (int)attrData.Hp;
            manTemp.BatAttr.Defense += (int)attrData.Defense;
            manTemp.BatAttr.Speed += attrData.Speed;
            manTemp.BatAttr.Hit += attrData.Hit;
            manTemp.BatAttr.Dodge += attrData.Dodge;
            manTemp.BatAttr.AtkBack += attrData.AtkBack;
            manTemp.BatAttr.Guard += attrData.Guard;
            manTemp.BatAttr.GuardValue += attrData.GuardValue;
            manTemp.BatAttr.IncDamage += attrData.IncDamage;
            manTemp.BatAttr.DecDamage += attrData.DecDamage;
            manTemp.BatAttr.BuffHit += attrData.BuffHit;
            manTemp.BatAttr.BuffDodge += attrData.BuffDodge;
            manTemp.BatAttr.BreakAdd += attrData.BreakAdd;
            manTemp.BatAttr.BreakValue += attrData.BreakValue;
            manTemp.BatAttr.ArmorValue += attrData.ArmorValue;
            manTemp.BatAttr.ArmorDec += attrData.ArmorDec;
            manTemp.BatAttr.SpAdd += attrData.SpAdd;
            manTemp.BatAttr.InitAction += attrData.InitAction;
        }
    }

///////////////////////////////////////////////////////////////////////////
//////////////////////蜷?ｮ悟ｱ樊ｧ
///////////////////////////////////////////////////////////////////////////
#endregion

#region 閨エ･?
///////////////////////////////////////////////////////////////////////////
//////////////////////閨エ･雁多
///////////////////////////////////////////////////////////////////////////

    static void CountClassValue(sSaveMan saveMan, ref sExManTemp manTemp, ref sAddTemp addTemp, sCountInfo info)
    {
        // JobSkill1 is applied as flat stats straight onto the scratch, so AddManTempValue drops
        // its permille fields. JobSkill2 is merged whole into addTemp, where its permille fields
        // take effect later.
        AddManTempValue(ref manTemp, info.JobSkill1);
        AddTempValue(ref addTemp, info.JobSkill2);
    }

///////////////////////////////////////////////////////////////////////////
//////////////////////閨エ･雁多
///////////////////////////////////////////////////////////////////////////
#endregion

#region 謚??
///////////////////////////////////////////////////////////////////////////
//////////////////////謚?評倡ｮ玲ｰ泌?
///////////////////////////////////////////////////////////////////////////

    static void CountSkillValue(sSaveMan saveMan, ref sExManTemp manTemp, ref sAddTemp addTemp)
    {
        // Applies passive skill effects. A skill counts only if its slot index is open at the
        // warrior's Rank and its UseType is 9. Within it, effect column ID 13 adds and ID 14
        // subtracts the amount Column3 + Column4 × (Lv − 1); with Column3 50, Column4 10 and Lv 3
        // that is 70. Column2 is the kind code: below 29 it goes to the scratch as a flat stat, 29
        // and above goes to addTemp.
        if (saveMan.ID == 0)
        {
            return;
        }

        // A null skill list means no passive skills; an empty list simply skips the loop.
        if (saveMan.SkillAy == null)
        {
            return;
        }

        sId2nLv[] skillAy = saveMan.SkillAy;

		// 蛟区橿謚??
		for (byte n = 0; n < skillAy.Length; n++)
		{
			// The slot index n, not the skill ID, decides whether the skill is open at this rank,
			// so the order of SkillAy matters.
			var skillData = Singleton<GData>.Inst.GetSkillData(skillAy[n].Id);

            if (!Singleton<WarriorSys>.Inst.CheckOffOpenSkill(n, saveMan.Rank))
            {
                continue;
            }

			if (skillData.UseType != 9)
			{
				continue;
			}

			var effectInfo = Singleton<GData>.Inst.GetSkillEffectData(skillData.EffectID);

			for (var j = 0; j < effectInfo.Column.Length; j++)
			{
				if (effectInfo.Column[j].ID == 13)
				{
					if (effectInfo.Column[j].Column2 < 29)
					{
						SetTempValue((byte)effectInfo.Column[j].Column2,
							effectInfo.Column[j].Column3 + effectInfo.Column[j].Column4 * (skillAy[n].Lv - 1),
							ref manTemp);
					}
					else
					{
						SetAddTempValue((byte)effectInfo.Column[j].Column2,
							effectInfo.Column[j].Column3 + effectInfo.Column[j].Column4 * (skillAy[n].Lv - 1),
							ref addTemp);
					}
				}
				else if (effectInfo.Column[j].ID == 14)
				{
					if (effectInfo.Column[j].Column2 < 29)
					{
						// The negated amount is passed as a negative int. On scratch fields that
						// SetTempValue casts to ushort or byte, unchecked wraparound turns the
						// addition into a subtraction: 100 plus (ushort)(−40) wraps to 60.
						SetTempValue((byte)effectInfo.Column[j].Column2,
							-(effectInfo.Column[j].Column3 + effectInfo.Column[j].Column4 * (skillAy[n].Lv - 1)),
							ref manTemp);
					}
					else
					{
						SetAddTempValue((byte)effectInfo.Column[j].Column2,
							-(effectInfo.Column[j].Column3 + effectInfo.Column[j].Column4 * (skillAy[n].Lv - 1)),
							ref addTemp);
					}
				}
			}
		}
    }

///////////////////////////////////////////////////////////////////////////
//////////////////////謚?評倡ｮ玲ｰ泌?
///////////////////////////////////////////////////////////////////////////
#endregion

    // 蟾·ｩ萓姿ｴ
    static void CountTransformation(sSaveMan saveMan, ref sExManTemp manTemp, ref sAddTemp addTemp)
    {
        // Returns at once; this stage adds nothing to either accumulator.
        return;
    }

#region 髯??
///////////////////////////////////////////////////////////////////////////
//////////////////////髯坂燕?ｬ直
///////////////////////////////////////////////////////////////////////////
    static void CountEvoValue(sSaveMan saveMan, ref sExManTemp manTemp)
    {
        // Returns at once without touching the scratch.
        return;
    }
///////////////////////////////////////////////////////////////////////////
//////////////////////髯坂燕?ｬ直
///////////////////////////////////////////////////////////////////////////
#endregion

    // 荳ｻ?霑伜斤
    static void CountPetValue(sSaveMan saveMan, ref sExManTemp manTemp, ref sAddTemp addTemp, sCountInfo countInfo)
    {
        //宕ｾ97: 謚?｝吶?閠先忰?謚?屮?庄?ｺ謾ｾ荳ｻ菴懊?髯??
        if (countInfo.EquipPet.ID == 0)
        {
            // With no equipped pet (ID 0) this stage adds nothing; the same holds when the pet
            // template lookup below fails.
            return;
        }

        var petAttr = countInfo.EquipPet;

        sPetData petType;

        if (!Singleton<GData>.Inst.TryGetPetDataByID(petAttr.ID, out petType))
        {
            return;
        }

        //蛻晄ｺ門ｱ樊ｧ
        var rate = Singleton<PetSys>.Inst.GetBaseAttrReinforceRate(petAttr.GrowLv, petAttr.Evolution, petType.mColor);
        for (var i = 0; i < petType.mBaseAttrAy.Length; i++)
        {
            var value = Mathf.FloorToInt(petAttr.AttrAy[i] * rate);
            // Goes through SetTempValue, so only kind codes 1–28 have an effect; percentage kinds
            // from pets are dropped.
            SetTempValue(petType.mBaseAttrAy[i].Kind, value, ref manTemp);
        }

        //髱晏?柱?諤ｧ
        rate = Singleton<PetSys>.Inst.GetAddAttrReinforceRate(petAttr.Rank, petAttr.Evolution, petType.mColor);
        for (var i = 0; i < petType.mExAttrAy.Length; i++)
        {
            var value = Mathf.FloorToInt(petType.mExAttrAy[i].Value * rate);
            SetTempValue(petType.mExAttrAy[i].Kind, value, ref manTemp);
        }

        //隹襍魄ｱ樊ｧ
        for (var i = 0; i < petAttr.EffectAy.Length; i++)
        {
            var value = Mathf.FloorToInt(petAttr.AttrAy[i] * rate);
            // Effect values are added as stored, without any reinforcement rate.
            SetTempValue(petAttr.EffectAy[i].Kind, (int)petAttr.EffectAy[i].Value, ref manTemp);
        }
    }

#region 陬ｽ髮??
///////////////////////////////////////////////////////////////////////////
//////////////////////陬ｽ髮???
///////////////////////////////////////////////////////////////////////////
    static void CountEquipValue(sSaveMan saveMan, ref sExManTemp manTemp, ref sAddTemp addTemp,
        sCountInfo countInfo, ref sEquipSpValue equipSp)
    {
        // Sums every equipped item's stats and counts pieces per equipment set, then grants set
        // bonuses. countInfo.EquipAy is indexed by slot and must be at least as long as
        // manTemp.ItemAy, which sets the loop bound. Base attributes go to the scratch, added
        // attributes and rolled effects go to addTemp, and feature values go to equipSp.
        var setTempAy = new List<sEquipSetTemp>();

        // Without an equipment array or an item list there is nothing to count.
        if (countInfo.EquipAy == null)
        {
            return;
        }

        if (manTemp.ItemAy == null)
        {
            return;
        }

        for (var i = 0; i < manTemp.ItemAy.Length; i++)
        {
            // Empty slots, and IDs with no item template, are skipped; they neither add stats nor
            // count toward a set.
            if (countInfo.EquipAy[i].ID == 0)
            {
                continue;
            }

            var itemType = Singleton<GData>.Inst.GetItemType(countInfo.EquipAy[i].ID);

            if (itemType.ID == 0)
            {
                continue;
            }

            var temp1 = false;
            var setTemp = new sEquipSetTemp();

            if (itemType.SetOfEquip != 0)
            {
                temp1 = false;

                // Linear search for an existing tally of this set. The entry read from the list is
                // incremented and stored back so the count persists.
                for (var j = 0; j < setTempAy.Count; j++)
                {
                    if (setTempAy[j].ID == itemType.SetOfEquip)
                    {
                        temp1 = true;
                        setTemp = setTempAy[j];
                        setTemp.Count++;
                        setTempAy[j] = setTemp;
                        break;
                    }
                }

                // The first piece of a new set starts its tally at 1.
                if (!temp1)
                {
                    setTemp = new sEquipSetTemp();
                    setTemp.ID = itemType.SetOfEquip;
                    setTemp.Count = 1;
                    setTempAy.Add(setTemp);
                }
            }

            var temp2 = 0;
            var growInfo = Singleton<GData>.Inst.GetGrowItem(countInfo.EquipAy[i].GrowLv);

            // Slots 5, 6 and 7 skip base values and feature points, but they still add their added
            // attributes and effects below.
            if (i != 5 && i != 6 && i != 7)
            {
                // Each of the two rolled base values passes through GetGrowUpLevel with the item's
                // growth level, color level and rank before being added under the template's kind.
                temp2 = countInfo.EquipAy[i].AttrAy[0];
                temp2 = GFunction.GetGrowUpLevel(temp2, countInfo.EquipAy[i].GrowLv, itemType.ColorLv, countInfo.EquipAy[i].Rank);
                SetTempValue(itemType.BaseValueAy[0].Kind, Mathf.FloorToInt(temp2), ref manTemp);
                temp2 = countInfo.EquipAy[i].AttrAy[1];
                temp2 = GFunction.GetGrowUpLevel(temp2, countInfo.EquipAy[i].GrowLv, itemType.ColorLv, countInfo.EquipAy[i].Rank);
                SetTempValue(itemType.BaseValueAy[1].Kind, Mathf.FloorToInt(temp2), ref manTemp);

                // Slot 0 feeds its feature value into ABreak; every other base slot feeds APoint.
                // The feature is grown only when GrowLv is above 0, whereas the base values above
                // always pass through GetGrowUpLevel.
                if (i == 0)
                {
                    temp2 = itemType.Feature.Value;

                    if (countInfo.EquipAy[i].GrowLv > 0)
                    {
                        temp2 = GFunction.GetGrowUpLevel(temp2, countInfo.EquipAy[i].GrowLv, itemType.ColorLv,
                            countInfo.EquipAy[i].Rank);
                    }

                    // These totals are capped at 2000 each only later, when CountManAddTemp uses
                    // them.
                    equipSp.ABreak += (ushort)Mathf.FloorToInt(temp2);
                }
                else
                {
                    temp2 = itemType.Feature.Value;

                    if (countInfo.EquipAy[i].GrowLv > 0)
                    {
                        temp2 = GFunction.GetGrowUpLevel(temp2, countInfo.EquipAy[i].GrowLv, itemType.ColorLv,
                            countInfo.EquipAy[i].Rank);
                    }

                    equipSp.APoint += (ushort)Mathf.FloorToInt(temp2);
                }
            }

            // Template added attributes are grown like base values but routed to addTemp, so
            // percentage kinds from equipment take effect.
            for (var j = 0; j < itemType.AddAttrAy.Length; j++)
            {
                temp2 = itemType.AddAttrAy[j].Value;
                temp2 = GFunction.GetGrowUpLevel(temp2, countInfo.EquipAy[i].GrowLv, itemType.ColorLv, countInfo.EquipAy[i].Rank);
                SetAddTempValue(itemType.AddAttrAy[j].Kind, Mathf.FloorToInt(temp2), ref addTemp);
            }

            // Per-item rolled effects are added raw, with no growth scaling.
            for (var j = 0; j < countInfo.EquipAy[i].EffectAy.Length; j++)
            {
                SetAddTempValue(countInfo.EquipAy[i].EffectAy[j].Kind, (int)countInfo.EquipAy[i].EffectAy[j].Value, ref addTemp);
            }
        }

        var set = new sEquipmentSet();
        var temp = 0;

        // A set bonus needs at least two pieces. n pieces unlock tiers 0 through n − 2, so 3
        // pieces apply tiers 0 and 1, and each tier adds two kind/value pairs to addTemp.
        for (var j = 0; j < setTempAy.Count; j++)
        {
            if (setTempAy[j].ID == 0)
            {
                continue;
            }

            if (setTempAy[j].Count >= 2)
            {
                // set is filled in by reference; a result with ID 0 means an unknown set, which is
                // skipped.
                Singleton<GData>.Inst.GetEquipmentSet(setTempAy[j].ID, ref set);

                if (set.ID == 0)
                {
                    continue;
                }

                temp = setTempAy[j].Count - 1;

                for (var m = 0; m < temp; m++)
                {
                    SetAddTempValue(set.EquipSetValueAy[m].Kind01, (int)set.EquipSetValueAy[m].Value01, ref addTemp);
                    SetAddTempValue(set.EquipSetValueAy[m].Kind02, (int)set.EquipSetValueAy[m].Value02, ref addTemp);
                }
            }
        }
    }

///////////////////////////////////////////////////////////////////////////
//////////////////////陬ｽ髮???
///////////////////////////////////////////////////////////////////////////
#endregion

    // 隶譎ｮ遘奇ｹ?			隶壼､г讒ｩ隶壻ｸ溯忰隶?
    static void CountTrainValue(sSaveMan saveMan, ref sExManTemp manTemp)
    {
        // Adds the five trained base properties as flat base values. The kind codes follow
        // SetTempValue's mapping, where 3 is POL and 4 is LED.
        SetTempValue(1, (int)saveMan.TransProp.STR, ref manTemp);
        SetTempValue(2, (int)saveMan.TransProp.INT, ref manTemp);
        SetTempValue(3, (int)saveMan.TransProp.POL, ref manTemp);
        SetTempValue(4, (int)saveMan.TransProp.LED, ref manTemp);
        SetTempValue(5, (int)saveMan.TransProp.SEP, ref manTemp);
    }

#region  閨?｡堺ｸ守ｺｧ
///////////////////////////////////////////////////////////////////////////
//////////////////////閨?｡堺ｸ守ｺｧ
///////////////////////////////////////////////////////////////////////////
    static void CountOffRankValue(sSaveMan saveMan, ref sExManTemp manTemp, ref sAddTemp addTemp)
    {
        // Accumulates the bonuses of every rank row from the rank mapped to officer level 2 up to
        // the rank for the warrior's current Officer, inclusive. Each higher rank therefore adds
        // on top of all lower ones. The mapping also depends on Job and on whether the warrior is
        // a player. If the end rank is below the start, nothing is added.
        var wartype = Singleton<GData>.Inst.GetWarriorData(saveMan.ID);
        var isPlayer = GFunction.CheckIsPlayer(saveMan.ID);
		ushort startRank = 0;

        startRank = GFunction.GetWarRank(wartype.Job, 2, isPlayer);

		// The upper bound is recomputed through GetWarRank on every pass of the loop.
		for (ushort n = startRank; n <= GFunction.GetWarRank(wartype.Job, saveMan.Officer, isPlayer); n++)
		{
			var rankData = Singleton<GData>.Inst.GetRankData(n);

			// Rank IDs with no table row are skipped rather than ending the loop.
			if (rankData.ID == 0)
			{
				continue;
			}

			for (int j = 0; j < rankData.Prop.Length; j++)
			{
				// Kinds below 29 are flat and go to the scratch; 29 and above are routed to
				// addTemp.
				if (rankData.Prop[j].Kind < 29)
				{
					SetTempValue(rankData.Prop[j].Kind, (int)rankData.Prop[j].Value, ref manTemp);
				}
				else
				{
					SetAddTempValue(rankData.Prop[j].Kind, (int)rankData.Prop[j].Value, ref addTemp);
				}
			}
		}
    }
///////////////////////////////////////////////////////////////////////////
//////////////////////閨?｡堺ｸ守ｺｧ
///////////////////////////////////////////////////////////////////////////
#endregion

    /// <summary>
    /// 荳取ｨ｡陲?
    /// </summary>
    /// <param name="addTemp"></param>
    /// <param name="countInfo"></param>
    static void CountCollectionValue(ref sAddTemp addTemp, sCountInfo countInfo)
    {
        // Adds the precomputed Appellation bundle to addTemp, field by field.
        AddTempValue(ref addTemp, countInfo.Appellation);
    }

    /// <summary>
    /// Decides whether a formation effect with this target kind applies to a warrior of type war at
    /// grid position pos (0–8). Kinds 1–7 select position groups, 8–27 select a Nation, 28–37 an
    /// Arms value and 38–57 a Job; kind 0 and anything above 57 return false.
    /// </summary>
    public static bool CheckIsFormationTarget(byte kind, sWarriorType war, byte pos)
    {
        switch (kind)
        {
            case 1:
                {
                    return true;
                }
            // Kinds 2–4 each pick one group of three positions: 0–2, 3–5 or 6–8.
            case 2:
                {
                    return pos == 0 || pos == 1 || pos == 2;
                }
            case 3:
                {
                    return pos == 3 || pos == 4 || pos == 5;
                }
            case 4:
                {
                    return pos == 6 || pos == 7 || pos == 8;
                }
            // Kinds 5–7 pick two of those groups: the first and second, the second and third, or
            // the first and third.
            case 5:
                {
                    return pos == 0 || pos == 1 || pos == 2 || pos == 3 || pos == 4 || pos == 5;
                }
            case 6:
                {
                    return pos == 3 || pos == 4 || pos == 5 || pos == 6 || pos == 7 || pos == 8;
                }
            case 7:
                {
                    return pos == 0 || pos == 1 || pos == 2 || pos == 6 || pos == 7 || pos == 8;
                }
            default:
                {
                    // Nation is kind − 8, so kind 10 matches nation 2.
                    if (kind > 7 && kind <= 27)
                    {
                        return war.Nation == (kind - 8);
                    }

                    // Arms is kind − 28, so kind 30 matches arms 2.
                    if (kind > 27 && kind <= 37)
                    {
                        return war.Arms == (kind - 28);
                    }

                    // Job uses kind − 37, not kind − 38. Kind 38 therefore matches Job 1, and Job
                    // 0 can never match.
                    if (kind > 37 && kind <= 57)
                    {
                        return war.Job == (kind - 37);
                    }

                    return false;
                }
        }
    }

    /// <summary>
    /// 髯?椛ｵ陲?
    /// </summary>
    /// <param name="addTemp"></param>
    /// <param name="countInfo"></param>
    static void CountFormationValue(sSaveMan man, ref sAddTemp addTemp, sCountInfo countInfo)
    {
        // 蟷?ｽ謨?
        if (countInfo.FormationUse.ID == 0)
        {
            // No formation in use (ID 0) adds nothing.
            return;
        }

        // The formation item must exist and be of Kind 151. Its SetOfEquip, narrowed to a byte,
        // selects the formation table row, and a row with ID 0 adds nothing.
        var itemType = Singleton<GData>.Inst.GetItemType(countInfo.FormationUse.ID);

        if (itemType.ID == 0 || itemType.Kind != 151)
        {
            return;
        }

        var formData = Singleton<GData>.Inst.GetFormationData((byte)itemType.SetOfEquip);

        if (formData.ID == 0)
        {
            return;
        }

        var manWarType = Singleton<GData>.Inst.GetWarriorData(man.ID);
        var temp = 0;

        // Effects 0 through AttrAy[0] inclusive are unlocked, so an AttrAy[0] of 2 applies three
        // effects, and EffectAy must be at least that long. Only effects with Target 0 whose
        // TargetKind matches this warrior's type and countInfo.BattlePos count.
        for (var i = 0; i <= countInfo.FormationUse.AttrAy[0]; i++)
        {
            if (formData.EffectAy[i].Target == 0 && CheckIsFormationTarget(formData.EffectAy[i].TargetKind, manWarType, countInfo.BattlePos))
            {
                // Amount = BaseValue + UpValue × GrowLv; e.g. 20 + 5 × 4 = 40.
                temp = formData.EffectAy[i].BaseValue + formData.EffectAy[i].UpValue * countInfo.FormationUse.GrowLv;

                // IsInc 0 adds the amount. Any other value adds its negation, which
                // SetAddTempValue's unsigned casts turn into a wrapping subtraction.
                if (formData.EffectAy[i].IsInc == 0)
                {
                    SetAddTempValue(formData.EffectAy[i].ValueKind, temp, ref addTemp);
                }
                else
                {
                    SetAddTempValue(formData.EffectAy[i].ValueKind, temp * -1, ref addTemp);
                }
            }
        }
    }

#region 蜉?ｩ
///////////////////////////////////////////////////////////////////////////
//////////////////////蜉?ｩ
///////////////////////////////////////////////////////////////////////////
    static void CountUnitsClass(ref sAddTemp addTemp)
    {
    }
///////////////////////////////////////////////////////////////////////////
//////////////////////蜉?ｩ
///////////////////////////////////////////////////////////////////////////
#endregion

    static void CountTiesValue(sSaveMan saveMan, sManTemp man, ref sAddTemp addTemp)
    {
        // Applies bonuses from the warrior type's ties list. Entry i counts only if it is non-zero
        // and GUtil.GetFlag reports flag i + 1 set in man.Ties. Each active tie adds two
        // kind/value pairs to addTemp. A null Ties array adds nothing, and ties with no table row
        // are skipped.
        var warTypeData = Singleton<GData>.Inst.GetWarriorData(saveMan.ID);

        if (warTypeData.Ties == null)
        {
            return;
        }

        for (var i = 0; i < warTypeData.Ties.Length; i++)
        {
            if (warTypeData.Ties[i] == 0)
            {
                continue;
            }

            if (GUtil.GetFlag(man.Ties, i + 1))
            {
                var tmpData = Singleton<GData>.Inst.GetTiesData(warTypeData.Ties[i]);

                if (tmpData.ID == 0)
                {
                    continue;
                }

                SetAddTempValue(tmpData.AddID1, (int)tmpData.AddValue1, ref addTemp);
                SetAddTempValue(tmpData.AddID2, (int)tmpData.AddValue2, ref addTemp);
            }
        }
    }

    static void CountRuneValue(ref sAddTemp addTemp)
    {
        // Returns at once; this stage adds nothing to addTemp.
        return;
    }

    static void CountStateValue(ref sAddTemp addTemp)
    {
        // Returns at once; this stage adds nothing to addTemp.
        return;
    }

    static void CountCardValue(ref sAddTemp addTemp, sCountInfo countInfo)
    {
        // Merges the three card bundles from countInfo into addTemp, each as a complete sAddTemp.
        AddTempValue(ref addTemp, countInfo.CardPointValue);
        AddTempValue(ref addTemp, countInfo.CardLvValue);
        AddTempValue(ref addTemp, countInfo.CardEquipValue);
    }

    static void CountWarSupValue(ref sAddTemp addTemp, sCountInfo countInfo)
    {
        // Merges the war-support bundle into addTemp; CountWarSupManTemp does not call this stage.
        AddTempValue(ref addTemp, countInfo.WarSupValue);
    }

    // 閨?｡朱??ｮ門ｱ樊ｧ
    public static void CountTotalBaseValue(ref sManTemp manTemp, sAddTemp addTemp, sSaveMan man)
    {
        var warType = Singleton<GData>.Inst.GetWarriorData(man.ID);
        // grow rises by 0.1 every ten levels and is 1 from level 100 on. Level 47 gives floor(4.7)
        // × 0.1 = 0.4, and level 9 gives 0.
        var grow = man.Level.Lv > 100 ? 1 : Mathf.FloorToInt(man.Level.Lv * 0.1f) * 0.1f;
        // Per-level gain = GrowProp × (0.5 + 0.5 × grow) × 0.1, so growth runs at half rate at low
        // levels and at full rate from level 100.
        var temp = warType.GrowProp.STR * (0.5f + 0.5f * grow) * 0.1f;
        // Star multiplier: an Addition of 120 scales the property by 1.2.
        var temp2 = Singleton<GData>.Inst.GetStarData(man).Addition / 100f;
        // Total = floor((BaseProp + floor(gain × Lv) + collected flat) × star × (1 + P/1000)) +
        // flat bonus. Example with GrowProp 30, Lv 47, BaseProp 50, collected 20, Addition 120,
        // PStr 50 and Str 5: the gain is 2.1 and floor(98.7) = 98. Then (50 + 98 + 20) × 1.2 ×
        // 1.05 = 211.68 → 211, plus 5 = 216.
        manTemp.BaseValue.STR =
            (ushort)
            (Mathf.FloorToInt((warType.BaseProp.STR + Mathf.FloorToInt(temp * man.Level.Lv) + manTemp.BaseValue.STR) *
                              temp2 * (1 + addTemp.PStr * 0.001f)) + addTemp.Str);

        // The same formula repeats for INT, LED, POL and SEP, each with its own permille and flat
        // bonus; SEP uses the PAgi and Agi fields.
        temp = warType.GrowProp.INT * (0.5f + 0.5f * grow) * 0.1f;
        manTemp.BaseValue.INT =
            (ushort)
            (Mathf.FloorToInt((warType.BaseProp.INT + Mathf.FloorToInt(temp * man.Level.Lv) + manTemp.BaseValue.INT) *
                              temp2 * (1 + addTemp.PInt * 0.001f)) + addTemp.Int);

        temp = warType.GrowProp.LED * (0.5f + 0.5f * grow) * 0.1f;
        manTemp.BaseValue.LED =
            (ushort)
            (Mathf.FloorToInt((warType.BaseProp.LED + Mathf.FloorToInt(temp * man.Level.Lv) + manTemp.BaseValue.LED) *
                              temp2 * (1 + addTemp.PLead * 0.001f)) + addTemp.Lead);

        temp = warType.GrowProp.POL * (0.5f + 0.5f * grow) * 0.1f;
        manTemp.BaseValue.POL =
            (ushort)
            (Mathf.FloorToInt((warType.BaseProp.POL + Mathf.FloorToInt(temp * man.Level.Lv) + manTemp.BaseValue.POL) *
                              temp2 * (1 + addTemp.PPol * 0.001f)) + addTemp.Pol);

        temp = warType.GrowProp.SEP * (0.5f + 0.5f * grow) * 0.1f;
        manTemp.BaseValue.SEP =
            (ushort)
            (Mathf.FloorToInt((warType.BaseProp.SEP + Mathf.FloorToInt(temp * man.Level.Lv) + manTemp.BaseValue.SEP) *
                              temp2 * (1 + addTemp.PAgi * 0.001f)) + addTemp.Agi);
    }

    // 閨?｡朱??ｮ門ｱ樊ｧ
    public static void CountTotalBaseValue(ref sExManTemp manTemp, sAddTemp addTemp, sSaveMan man)
    {
        // Same formula as the sManTemp overload, but evaluated with Math.Floor in double precision
        // on the scratch sExManTemp. This is the overload that CountManTemp and CountWarSupManTemp
        // reach.
        var warType = Singleton<GData>.Inst.GetWarriorData(man.ID);
        double grow = man.Level.Lv > 100 ? 1 : Mathf.FloorToInt(man.Level.Lv * 0.1f) * 0.1f;
        var temp = warType.GrowProp.STR * (0.5 + 0.5 * grow) * 0.10000000149011612;
        double temp2 = Singleton<GData>.Inst.GetStarData(man).Addition / 100f;

        manTemp.BaseValue.STR =
            (ushort)
            (Math.Floor((warType.BaseProp.STR + Math.Floor(temp * man.Level.Lv) + manTemp.BaseValue.STR) *
                              temp2 * (1f + addTemp.PStr * 0.001f)) + addTemp.Str);

        temp = warType.GrowProp.INT * (0.5f + 0.5f * grow) * 0.1f;
        manTemp.BaseValue.INT =
            (ushort)
            (Math.Floor((warType.BaseProp.INT + Math.Floor(temp * man.Level.Lv) + manTemp.BaseValue.INT) *
                              temp2 * (1f + addTemp.PInt * 0.001f)) + addTemp.Int);

        temp = warType.GrowProp.LED * (0.5f + 0.5f * grow) * 0.1f;
        manTemp.BaseValue.LED =
            (ushort)
            (Math.Floor((warType.BaseProp.LED + Math.Floor(temp * man.Level.Lv) + manTemp.BaseValue.LED) *
                              temp2 * (1f + addTemp.PLead * 0.001f)) + addTemp.Lead);

        temp = warType.GrowProp.POL * (0.5f + 0.5f * grow) * 0.1f;
        manTemp.BaseValue.POL =
            (ushort)
            (Math.Floor((warType.BaseProp.POL + Math.Floor(temp * man.Level.Lv) + manTemp.BaseValue.POL) *
                              temp2 * (1f + addTemp.PPol * 0.001f)) + addTemp.Pol);

        temp = warType.GrowProp.SEP * (0.5f + 0.5f * grow) * 0.1f;
        manTemp.BaseValue.SEP =
            (ushort)
            (Math.Floor((warType.BaseProp.SEP + Math.Floor(temp * man.Level.Lv) + manTemp.BaseValue.SEP) *
                              temp2 * (1f + addTemp.PAgi * 0.001f)) + addTemp.Agi);
    }



    // 閨?｡朱祈錙ｩ蜉?î
    public static void CountManAddTemp(sSaveMan saveMan, ref sExManTemp manTemp, sAddTemp addTemp, sCountInfo countInfo, sEquipSpValue equipSp)
    {
        // Derives final battle attributes from the base totals, the class-rate row for the
        // warrior's Job, addTemp and equipSp, so it must run after CountTotalBaseValue. Most
        // formulas take (collected flat + base contributions) × (1 + (P + PAllValue)/1000) + flat
        // bonus + AllValue, with class rates acting as percentages. Several results are capped
        // afterwards.
        var man = saveMan;
        var warType = Singleton<GData>.Inst.GetWarriorData(man.ID);
        var calRate = Singleton<GData>.Inst.GetClassRateData(warType.Job);
        var itemData = new sSaveItem();

        // Without an equipment array the weapon slot stays default; only its item template's Speed
        // is used below.
        if (countInfo.EquipAy != null)
        {
            itemData = countInfo.EquipAy[0];
        }

        var itemType = Singleton<GData>.Inst.GetItemType(itemData.ID);
        float temp1 = 0;
        float temp2 = 0;
        float temp3 = 0;
        float temp4 = 0;
        float temp5 = 0;

        temp1 = calRate.Atk1;
        temp2 = calRate.Atk2;
        // Attack example: collected 100; STR 200 at Atk1 150% gives 300; LED 100 at Atk2 50% gives
        // 50. Then 450 × (1 + 100/1000) = 495, plus Atk 10 gives 505.
        manTemp.BatAttr.Attack = Mathf.FloorToInt((manTemp.BatAttr.Attack + manTemp.BaseValue.STR * temp1 * 0.01f +
                                                   manTemp.BaseValue.LED * temp2 * 0.01f) *
                                                  (1 + (addTemp.PAtk + addTemp.PAllValue) * 0.001f) +
                                                  addTemp.Atk + addTemp.AllValue);

        temp1 = calRate.Matk1;
        temp2 = calRate.Matk2;
        manTemp.BatAttr.MagicAtk = Mathf.FloorToInt((manTemp.BatAttr.MagicAtk + manTemp.BaseValue.INT * temp1 * 0.01f +
                                                     manTemp.BaseValue.POL * temp2 * 0.01f) *
                                                    (1 + (addTemp.PMatk + addTemp.PAllValue) * 0.001f) +
                                                    addTemp.Matk + addTemp.AllValue);

        temp1 = calRate.Heal;
        temp2 = 3;
        // The permille multiplier applies only to the POL × 3 × Heal-rate part, not to the
        // collected heal.
        manTemp.BatAttr.Heal = (ushort)(Mathf.FloorToInt(manTemp.BatAttr.Heal +
                                           manTemp.BaseValue.POL * temp2 * temp1 * 0.01f *
                                           (1 + (addTemp.PHeal + addTemp.PAllValue) * 0.001f)) +
                               addTemp.Heal + addTemp.AllValue);

        temp1 = calRate.Hp1;
        temp2 = calRate.Hp2;
        temp4 = 100;
        // HP adds 100 per level to the LED share before the Hp2 rate. With LED 200 at Hp1 100% and
        // level 50, that is 200 + 5000 = 5200, × 80% = 4160, before the permille and flat bonuses.
        manTemp.BatAttr.Hp = Mathf.FloorToInt((manTemp.BatAttr.Hp + (manTemp.BaseValue.LED * temp1 * 0.01f +
                                                                    man.Level.Lv * temp4) * temp2 * 0.01f) *
                                              (1 + (addTemp.PHp + addTemp.PAllValue) * 0.001f) + addTemp.Hp +
                                              addTemp.AllValue);

        temp1 = calRate.Def;
        manTemp.BatAttr.Defense = Mathf.FloorToInt((manTemp.BatAttr.Defense + (manTemp.BaseValue.LED * temp1 * 0.01f)) *
                                                   (1 + (addTemp.PDef + addTemp.PAllValue) * 0.001f) + addTemp.Def +
                                                   addTemp.AllValue);

        temp1 = calRate.Spd;
        temp5 = itemType.Speed;
        // Speed adds the floored SEP share and the weapon template's Speed before scaling.
        manTemp.BatAttr.Speed = (ushort)Mathf.FloorToInt((manTemp.BatAttr.Speed +
                                                         (Mathf.FloorToInt(manTemp.BaseValue.SEP * temp1 * 0.01f) +
                                                          temp5)) *
                                                        (1 + (addTemp.PSpd + addTemp.PAllValue) * 0.001f) +
                                                        addTemp.Spd + addTemp.AllValue);

        // SEP adds one point of Hit and Dodge per 1000 SEP: Hit 50 with SEP 2500 gives floor(52.5)
        // = 52. Hit and Dodge get no permille or AllValue bonus.
        temp1 = manTemp.BaseValue.SEP;
        manTemp.BatAttr.Hit = (ushort)(Mathf.FloorToInt(manTemp.BatAttr.Hit + temp1 * 0.001f) + addTemp.Hit);

        temp1 = manTemp.BaseValue.SEP;
        manTemp.BatAttr.Dodge = (ushort)(Mathf.FloorToInt(manTemp.BatAttr.Dodge + temp1 * 0.001f) + addTemp.Dodge);

        // Counter chance is the collected value plus 30 × class rate %, plus Counter, capped at
        // 50.
        temp1 = 30;
        temp2 = calRate.AtkBack;
        manTemp.BatAttr.AtkBack =
            (byte)(Mathf.FloorToInt(manTemp.BatAttr.AtkBack + temp1 * temp2 * 0.01f) + addTemp.Counter);

        if (manTemp.BatAttr.AtkBack > 50)
        {
            manTemp.BatAttr.AtkBack = 50;
        }

        // Protect acts as a multiplier here rather than as permille. A base of 10 plus a Guard
        // rate of 5 gives 15, which doubles to 30 when Protect is 1. The result is capped at 70.
        temp1 = 10;
        temp2 = calRate.Guard;
        manTemp.BatAttr.Guard = (byte)Mathf.FloorToInt(manTemp.BatAttr.Guard + (temp1 + temp2) * (1 + addTemp.Protect));

        if (manTemp.BatAttr.Guard > 70)
        {
            manTemp.BatAttr.Guard = 70;
        }

        // Guard value is the collected value plus 300 × rate/100 plus ProDef, capped at 500; a
        // rate of 50 contributes 150.
        temp1 = 300;
        temp2 = calRate.GuardValue / 100f;
        manTemp.BatAttr.GuardValue = (ushort)Mathf.FloorToInt(manTemp.BatAttr.GuardValue + temp1 * temp2 + addTemp.ProDef);

        if (manTemp.BatAttr.GuardValue > 500)
        {
            manTemp.BatAttr.GuardValue = 500;
        }

        manTemp.BatAttr.IncDamage = (ushort)Mathf.FloorToInt(manTemp.BatAttr.IncDamage + addTemp.IncDmg);
        manTemp.BatAttr.DecDamage = (ushort)Mathf.FloorToInt(manTemp.BatAttr.DecDamage + addTemp.DecDmg);

        // Buff hit and buff resistance add the class rate directly, with no scaling.
        temp1 = calRate.BuffHit;
        manTemp.BatAttr.BuffHit = (ushort)Mathf.FloorToInt(manTemp.BatAttr.BuffHit + temp1 + addTemp.Accuracy);

        temp1 = calRate.BuffDodge;
        manTemp.BatAttr.BuffDodge = (ushort)Mathf.FloorToInt(manTemp.BatAttr.BuffDodge + temp1 + addTemp.Res);

        // Equipment break points are capped at 2000 and the break permille at 4000 before use, so
        // the multiplier never exceeds 5.
        temp2 = equipSp.ABreak;
        temp3 = addTemp.PArmorBreak;

        if (temp2 > 2000)
        {
            temp2 = 2000;
        }
        if (temp3 > 4000)
        {
            temp3 = 4000;
        }
        // With no collected break, 1000 equipment points and 500 permille: 1000 × 1.5 = 1500.
        manTemp.BatAttr.BreakValue = (ushort)Mathf.FloorToInt((manTemp.BatAttr.BreakValue + temp2) * (1 + (temp3 / 1000f)));   

        // A zero break value is raised to 1.
        if (manTemp.BatAttr.BreakValue == 0)
        {
            manTemp.BatAttr.BreakValue = 1;
        }

        // BreakAdd derives from the final BreakValue, so it must come after it: 1500 × 0.05 × (1 +
        // 20%) = 90. The derived part is capped at 3000 and ABIncDmg at 7000 before they are
        // summed.
        temp1 = 0.05f;
        temp2 = calRate.BreakAdd;
        temp3 = manTemp.BatAttr.BreakAdd + manTemp.BatAttr.BreakValue * temp1 * (1 + temp2 * 0.01f);

        if (temp3 > 3000)
        {
            temp3 = 3000;
        }
        if (addTemp.ABIncDmg > 7000)
        {
            addTemp.ABIncDmg = 7000;
        }
        manTemp.BatAttr.BreakAdd = (ushort)(Mathf.FloorToInt(temp3) + addTemp.ABIncDmg);

        // Armor points mirror break: equipment points are capped at 2000 and then scaled by the
        // PArmorPoint permille.
        temp3 = equipSp.APoint;

        if (temp3 > 2000)
        {
            temp3 = 2000;
        }
        if (addTemp.ArmorPoint > 4000)
        {
            addTemp.ArmorPoint = 4000;
        }
        manTemp.BatAttr.ArmorValue = (ushort)Mathf.FloorToInt((manTemp.BatAttr.ArmorValue + temp3) * (1 + addTemp.PArmorPoint * 0.001f));

        // ArmorDec uses the final ArmorValue: 2000 × 0.0125 = 25 at a class rate of 0. The derived
        // part is capped at 350 and APDecDmg at 300 before they are summed.
        temp1 = 0.0125f;
        temp2 = calRate.ArmorDec;
        temp3 = manTemp.BatAttr.ArmorDec + manTemp.BatAttr.ArmorValue * temp1 * (1 + temp2 * 0.01f);

        if (temp3 > 350)
        {
            temp3 = 350;
        }
        if (addTemp.APDecDmg > 300)
        {
            addTemp.APDecDmg = 300;
        }
        manTemp.BatAttr.ArmorDec = (ushort)(Mathf.FloorToInt(temp3) + addTemp.APDecDmg);

        // SP recovery: POL adds 0.002 per point (500 POL adds 1), then the sum is floored; the 10
        // × 0.1 factor nets out to 1.
        temp2 = 10;
        temp4 = manTemp.BaseValue.POL * 0.002f;
        manTemp.BatAttr.SpAdd = (ushort)Mathf.FloorToInt(Mathf.FloorToInt(manTemp.BatAttr.SpAdd + temp4 + addTemp.MPRec) * temp2 *
                                        0.1f);

        // Initial action is the collected value plus StartAP, capped at 10000.
        manTemp.BatAttr.InitAction = (ushort)(manTemp.BatAttr.InitAction + addTemp.StartAP);

        if (manTemp.BatAttr.InitAction > 10000)
        {
            manTemp.BatAttr.InitAction = 10000;
        }

        // Run speed takes only the flat addTemp bonus.
        manTemp.RunSpd += addTemp.RunSpd;
    }

    /// <summary>
    /// Scores the scratch's stats as a weighted sum, keeps a tenth of it and adds skill levels. The
    /// weights are 100 plus 3 per base point, 2 per attack and magic attack, 1 per heal, 0.1 per
    /// HP, 1.5 per defense, 2 per speed and 1.3 per hit and dodge, with fixed factors for the
    /// remaining attributes. Each group is floored separately.
    /// </summary>
    public static void CountBattlePoint(ref sExManTemp manTemp, sCountInfo countInfo, bool isPlayer = false)
    {
        var baseProp = manTemp.BaseValue;
        var battleAttr = manTemp.BatAttr;
        var temp = 0u;

        manTemp.BattlePoint = 0;

        temp = (uint)((100) + (baseProp.STR + baseProp.INT + baseProp.LED + baseProp.POL + baseProp.SEP) * 3);
        manTemp.BattlePoint += temp;

        temp = (uint)(((battleAttr.Attack + battleAttr.MagicAtk) * 2 + battleAttr.Heal) + Mathf.FloorToInt(battleAttr.Hp * 0.1f));
        manTemp.BattlePoint += temp;
        temp = (uint)(Mathf.FloorToInt(battleAttr.Defense * 1.5f) + battleAttr.Speed * 2 + Mathf.FloorToInt((battleAttr.Hit + battleAttr.Dodge) * 1.3f));
        manTemp.BattlePoint += temp;
        temp = (uint)Mathf.FloorToInt((battleAttr.AtkBack + battleAttr.Guard + battleAttr.BuffHit + battleAttr.BuffDodge) * 1.2f);
        manTemp.BattlePoint += temp;
        temp = (uint)(battleAttr.GuardValue + Mathf.FloorToInt((battleAttr.IncDamage + battleAttr.DecDamage) * 2.5f));
        manTemp.BattlePoint += temp;
        temp = (uint)Mathf.FloorToInt((battleAttr.BreakValue + (battleAttr.ArmorValue)) * 1.5f);
        manTemp.BattlePoint += temp;
        temp = (uint)Mathf.FloorToInt((battleAttr.BreakAdd + battleAttr.ArmorDec) * 1.3f);
        manTemp.BattlePoint += temp;
        temp = (uint)(Mathf.FloorToInt(battleAttr.SpAdd * 1.1f) + Mathf.FloorToInt(battleAttr.InitAction * 1.4f));
        manTemp.BattlePoint += temp;

        byte temp2 = 0;

        if (isPlayer == true)
        {
            temp2 = 30;
        }
        else
        {
            temp2 = 1;
        }

        // Final = floor(sum × 0.1) + TotalSkillLv × 30 for players, or × 1 otherwise. A sum of
        // 12345 with skill level 20 gives 1234 + 600 = 1834 for a player and 1254 otherwise.
        manTemp.BattlePoint = (uint)Mathf.FloorToInt(manTemp.BattlePoint * 0.1f) + (uint)countInfo.TotalSkillLv * temp2;
    }

    /// <summary>
    /// Same scoring for an sManTemp, with the base sum done in unsigned arithmetic.
    /// </summary>
    public static void CountBattlePoint(ref sManTemp manTemp, sCountInfo countInfo, bool isPlayer = false)
    {
        var baseProp = manTemp.BaseValue;
        var battleAttr = manTemp.BatAttr;
        var temp = 0u;

        manTemp.BattlePoint = 0;

        temp = 100u + (((uint)baseProp.STR + baseProp.INT + baseProp.LED + (uint)baseProp.POL + baseProp.SEP) * 3u);
        manTemp.BattlePoint += temp;

        temp = (uint)(((battleAttr.Attack + battleAttr.MagicAtk) * 2 + battleAttr.Heal) + Mathf.FloorToInt(battleAttr.Hp * 0.1f));
        manTemp.BattlePoint += temp;
        temp = (uint)(Mathf.FloorToInt(battleAttr.Defense * 1.5f)) + battleAttr.Speed * 2u + (uint)Mathf.FloorToInt((battleAttr.Hit + battleAttr.Dodge) * 1.3f);
        manTemp.BattlePoint += temp;
        temp = (uint)Mathf.FloorToInt((battleAttr.AtkBack + battleAttr.Guard + battleAttr.BuffHit + battleAttr.BuffDodge) * 1.2f);
        manTemp.BattlePoint += temp;
        temp = (uint)(battleAttr.GuardValue + Mathf.FloorToInt((battleAttr.IncDamage + battleAttr.DecDamage) * 2.5f));
        manTemp.BattlePoint += temp;
        temp = (uint)Mathf.FloorToInt((battleAttr.BreakValue + (battleAttr.ArmorValue)) * 1.5f);
        manTemp.BattlePoint += temp;
        temp = (uint)Mathf.FloorToInt((battleAttr.BreakAdd + battleAttr.ArmorDec) * 1.3f);
        manTemp.BattlePoint += temp;
        temp = (uint)(Mathf.FloorToInt(battleAttr.SpAdd * 1.1f) + Mathf.FloorToInt(battleAttr.InitAction * 1.4f));
        manTemp.BattlePoint += temp;

        byte temp2 = 0;

        if (isPlayer == true)
        {
            temp2 = 30;
        }
        else
        {
            temp2 = 1;
        }

        manTemp.BattlePoint = (uint)Mathf.FloorToInt(manTemp.BattlePoint * 0.1f) + (uint)countInfo.TotalSkillLv * temp2;
    }

    // 蜷?ｺｿ蛟

    public static void SetTempValue(byte kind, int avalue, ref sManTemp temp)
    {
        // Forwards to the four-argument sManTemp form with value1 set to 0.
        SetTempValue(kind, avalue, 0, ref temp);
    }

    /// <summary>
    /// Forwards to the four-argument sExManTemp form with value1 set to 0.
    /// </summary>
    public static void SetTempValue(byte kind, int avalue, ref sExManTemp temp)
    {
        SetTempValue(kind, avalue, 0, ref temp);
    }

    /// <summary>
    /// Forwards to the four-argument form with value1 set to 0.
    /// </summary>
    public static void SetAddTempValue(byte kind, int avalue, ref sAddTemp temp)
    {
        SetAddTempValue(kind, avalue, 0, ref temp);
    }

    /// <summary>
    /// Adds avalue to the sManTemp field named by kind code. Codes 1–5 are STR, INT, POL, LED and
    /// SEP; 6–24 are the battle attributes from Attack to ArmorDec; 26 is SpAdd and 28 is
    /// InitAction. Codes 25, 27 and anything above 28 are ignored. Values are cast to the field's
    /// type first, so negatives wrap and act as subtraction in unchecked arithmetic.
    /// </summary>
    public static void SetTempValue(byte kind, int avalue, int value1, ref sManTemp temp)
    {
        switch (kind)
        {
            case 1:
                {
                    temp.BaseValue.STR += (ushort)avalue;
                    break;
                }
            case 2:
                {
                    temp.BaseValue.INT += (ushort)avalue;
                    break;
                }
            case 3:
                {
                    temp.BaseValue.POL += (ushort)avalue;
                    break;
                }
            case 4:
                {
                    temp.BaseValue.LED += (ushort)avalue;
                    break;
                }
            case 5:
                {
                    temp.BaseValue.SEP += (ushort)avalue;
                    break;
                }
            case 6:
                {
                    temp.BatAttr.Attack += (uint)avalue;
                    break;
                }
            case 7:
                {
                    temp.BatAttr.MagicAtk += (uint)avalue;
                    break;
                }
            case 8:
                {
                    temp.BatAttr.Heal += (ushort)avalue;
                    break;
                }
            case 9:
                {
                    temp.BatAttr.Hp += (uint)avalue;
                    break;
                }
            case 10:
                {
                    temp.BatAttr.Defense += (ushort)avalue;
                    break;
                }
            case 11:
                {
                    temp.BatAttr.Speed += (ushort)avalue;
                    break;
                }
            case 12:
                {
                    temp.BatAttr.Hit += (ushort)avalue;
                    break;
                }
            case 13:
                {
                    temp.BatAttr.Dodge += (ushort)avalue;
                    break;
                }
            case 14:
                {
                    temp.BatAttr.AtkBack += (byte)avalue;
                    break;
                }
            case 15:
                {
                    temp.BatAttr.Guard += (byte)avalue;
                    break;
                }
            case 16:
                {
                    temp.BatAttr.GuardValue += (ushort)avalue;
                    break;
                }
            case 17:
                {
                    temp.BatAttr.IncDamage += (ushort)avalue;
                    break;
                }
            case 18:
                {
                    temp.BatAttr.DecDamage += (ushort)avalue;
                    break;
                }
            case 19:
                {
                    temp.BatAttr.BuffHit += (ushort)avalue;
                    break;
                }
            case 20:
                {
                    temp.BatAttr.BuffDodge += (ushort)avalue;
                    break;
                }
            case 21:
                {
                    temp.BatAttr.BreakValue += (ushort)avalue;
                    break;
                }
            case 22:
                {
                    temp.BatAttr.BreakAdd += (ushort)avalue;
                    break;
                }
            case 23:
                {
                    temp.BatAttr.ArmorValue += (ushort)avalue;
                    break;
                }
            case 24:
                {
                    temp.BatAttr.ArmorDec += (ushort)avalue;
                    break;
                }
            case 26:
                {
                    temp.BatAttr.SpAdd += (ushort)avalue;
                    break;
                }
            case 28:
                {
                    temp.BatAttr.InitAction += (ushort)avalue;
                    break;
                }
        }
    }

    /// <summary>
    /// Same kind mapping as the sManTemp form. Here base values, Attack, MagicAtk and Hp take
    /// avalue with no cast, so negative amounts subtract without wrapping.
    /// </summary>
    public static void SetTempValue(byte kind, int avalue, int value1, ref sExManTemp temp)
    {
        switch (kind)
        {
            case 1:
                {
                    temp.BaseValue.STR += avalue;
                    break;
                }
            case 2:
                {
                    temp.BaseValue.INT += avalue;
                    break;
                }
            case 3:
                {
                    temp.BaseValue.POL += avalue;
                    break;
                }
            case 4:
                {
                    temp.BaseValue.LED += avalue;
                    break;
                }
            case 5:
                {
                    temp.BaseValue.SEP += avalue;
                    break;
                }
            case 6:
                {
                    temp.BatAttr.Attack += avalue;
                    break;
                }
            case 7:
                {
                    temp.BatAttr.MagicAtk += avalue;
                    break;
                }
            case 8:
                {
                    temp.BatAttr.Heal += (ushort)avalue;
                    break;
                }
            case 9:
                {
                    temp.BatAttr.Hp += avalue;
                    break;
                }
            case 10:
                {
                    temp.BatAttr.Defense += (ushort)avalue;
                    break;
                }
            case 11:
                {
                    temp.BatAttr.Speed += (ushort)avalue;
                    break;
                }
            case 12:
                {
                    temp.BatAttr.Hit += (ushort)avalue;
                    break;
                }
            case 13:
                {
                    temp.BatAttr.Dodge += (ushort)avalue;
                    break;
                }
            case 14:
                {
                    temp.BatAttr.AtkBack += (byte)avalue;
                    break;
                }
            case 15:
                {
                    temp.BatAttr.Guard += (byte)avalue;
                    break;
                }
            case 16:
                {
                    temp.BatAttr.GuardValue += (ushort)avalue;
                    break;
                }
            case 17:
                {
                    temp.BatAttr.IncDamage += (ushort)avalue;
                    break;
                }
            case 18:
                {
                    temp.BatAttr.DecDamage += (ushort)avalue;
                    break;
                }
            case 19:
                {
                    temp.BatAttr.BuffHit += (ushort)avalue;
                    break;
                }
            case 20:
                {
                    temp.BatAttr.BuffDodge += (ushort)avalue;
                    break;
                }
            case 21:
                {
                    temp.BatAttr.BreakValue += (ushort)avalue;
                    break;
                }
            case 22:
                {
                    temp.BatAttr.BreakAdd += (ushort)avalue;
                    break;
                }
            case 23:
                {
                    temp.BatAttr.ArmorValue += (ushort)avalue;
                    break;
                }
            case 24:
                {
                    temp.BatAttr.ArmorDec += (ushort)avalue;
                    break;
                }
            case 26:
                {
                    temp.BatAttr.SpAdd += (ushort)avalue;
                    break;
                }
            case 28:
                {
                    temp.BatAttr.InitAction += (ushort)avalue;
                    break;
                }
        }
    }

    /// <summary>
    /// Reads a field by percentage kind code. Codes 29–52 read the field whose SetTempValue code is
    /// 28 lower (29 → STR, 34 → Attack, 52 → ArmorDec), and 53 and 54 read SpAdd and InitAction.
    /// Any other code returns 0.
    /// </summary>
    public static int GetTempValue(byte kind, sManTemp temp)
    {
        int returnValue = 0;

        switch (kind)
        {
            case 29:
                {
                    returnValue = temp.BaseValue.STR;
                    break;
                }
            case 30:
                {
                    returnValue = temp.BaseValue.INT;
                    break;
                }
            case 31:
                {
                    returnValue = temp.BaseValue.POL;
                    break;
                }
            case 32:
                {
                    returnValue = temp.BaseValue.LED;
                    break;
                }
            case 33:
                {
                    returnValue = temp.BaseValue.SEP;
                    break;
                }
            case 34:
                {
                    returnValue = (int)temp.BatAttr.Attack;
                    break;
                }
            case 35:
                {
                    returnValue = (int)temp.BatAttr.MagicAtk;
                    break;
                }
            case 36:
                {
                    returnValue = temp.BatAttr.Heal;
                    break;
                }
            case 37:
                {
                    returnValue = (int)temp.BatAttr.Hp;
                    break;
                }
            case 38:
                {
                    returnValue = (int)temp.BatAttr.Defense;
                    break;
                }
            case 39:
                {
                    returnValue = temp.BatAttr.Speed;
                    break;
                }
            case 40:
                {
                    returnValue = temp.BatAttr.Hit;
                    break;
                }
            case 41:
                {
                    returnValue = temp.BatAttr.Dodge;
                    break;
                }
            case 42:
                {
                    returnValue = temp.BatAttr.AtkBack;
                    break;
                }
            case 43:
                {
                    returnValue = temp.BatAttr.Guard;
                    break;
                }
            case 44:
                {
                    returnValue = temp.BatAttr.GuardValue;
                    break;
                }
            case 45:
                {
                    returnValue = temp.BatAttr.IncDamage;
                    break;
                }
            case 46:
                {
                    returnValue = temp.BatAttr.DecDamage;
                    break;
                }
            case 47:
                {
                    returnValue = temp.BatAttr.BuffHit;
                    break;
                }
            case 48:
                {
                    returnValue = temp.BatAttr.BuffDodge;
                    break;
                }
            case 49:
                {
                    returnValue = temp.BatAttr.BreakValue;
                    break;
                }
            case 50:
                {
                    returnValue = temp.BatAttr.BreakAdd;
                    break;
                }
            case 51:
                {
                    returnValue = temp.BatAttr.ArmorValue;
                    break;
                }
            case 52:
                {
                    returnValue = temp.BatAttr.ArmorDec;
                    break;
                }
            case 53:
                {
                    returnValue = temp.BatAttr.SpAdd;
                    break;
                }
            case 54:
                {
                    returnValue = temp.BatAttr.InitAction;
                    break;
                }
        }

        return returnValue;
    }

    /// <summary>
    /// Converts a percentage kind to its flat counterpart by subtracting 28, e.g. 34 → 6. Codes 28
    /// and below are logged and return 0.
    /// </summary>
    public static byte GetPToValue(byte kind)
    {
        if (kind <= 28)
        {
            D.log("itemEffect Error");
            return 0;
        }

        return (byte)(kind - 28);
    }

    /// <summary>
    /// Adds avalue into the sAddTemp field for kind. Codes 1–28 are flat bonuses matching
    /// SetTempValue's codes, and 29–39 are permille bonuses for the five base properties and for
    /// attack through speed. 49 and 51 are the break and armor permille, 55 is run speed, 56 is a
    /// flat bonus to all main attributes and 57 is its permille form. Codes 40–48, 50 and 52–54 are
    /// accepted but ignored, as are 25, 27 and unknown codes.
    /// </summary>
    public static void SetAddTempValue(byte kind, int avalue, int value1, ref sAddTemp temp)
    {
        switch (kind)
        {
            case 1:
                {
                    temp.Str += (ushort)avalue;
                    break;
                }
            case 2:
                {
                    temp.Int += (ushort)avalue;
                    break;
                }
            case 3:
                {
                    temp.Pol += (ushort)avalue;
                    break;
                }
            case 4:
                {
                    temp.Lead += (ushort)avalue;
                    break;
                }
            case 5:
                {
                    temp.Agi += (ushort)avalue;
                    break;
                }
            case 6:
                {
                    temp.Atk += (uint)avalue;
                    break;
                }
            case 7:
                {
                    temp.Matk += (uint)avalue;
                    break;
                }
            case 8:
                {
                    temp.Heal += (ushort)avalue;
                    break;
                }
            case 9:
                {
                    temp.Hp += (uint)avalue;
                    break;
                }
            case 10:
                {
                    temp.Def += (ushort)avalue;
                    break;
                }
            case 11:
                {
                    temp.Spd += (ushort)avalue;
                    break;
                }
            case 12:
                {
                    temp.Hit += (ushort)avalue;
                    break;
                }
            case 13:
                {
                    temp.Dodge += (ushort)avalue;
                    break;
                }
            case 14:
                {
                    temp.Counter += (byte)avalue;
                    break;
                }
            case 15:
                {
                    temp.Protect += (byte)avalue;
                    break;
                }
            case 16:
                {
                    temp.ProDef += (ushort)avalue;
                    break;
                }
            case 17:
                {
                    temp.IncDmg += (ushort)avalue;
                    break;
                }
            case 18:
                {
                    temp.DecDmg += (ushort)avalue;
                    break;
                }
            case 19:
                {
                    temp.Accuracy += (ushort)avalue;
                    break;
                }
            case 20:
                {
                    temp.Res += (ushort)avalue;
                    break;
                }
            case 21:
                {
                    temp.ArmorBreak += (ushort)avalue;
                    break;
                }
            case 22:
                {
                    temp.ABIncDmg += (ushort)avalue;
                    break;
                }
            case 23:
                {
                    temp.ArmorPoint += (ushort)avalue;
                    break;
                }
            case 24:
                {
                    temp.APDecDmg += (ushort)avalue;
                    break;
                }
            case 26:
                {
                    temp.MPRec += (ushort)avalue;
                    break;
                }
            case 28:
                {
                    temp.StartAP += (ushort)avalue;
                    break;
                }
            case 29:
                {
                    temp.PStr += (ushort)avalue;
                    break;
                }
            case 30:
                {
                    temp.PInt += (ushort)avalue;
                    break;
                }
            case 31:
                {
                    temp.PPol += (ushort)avalue;
                    break;
                }
            case 32:
                {
                    temp.PLead += (ushort)avalue;
                    break;
                }
            case 33:
                {
                    temp.PAgi += (ushort)avalue;
                    break;
                }
            case 34:
                {
                    temp.PAtk += (ushort)avalue;
                    break;
                }
            case 35:
                {
                    temp.PMatk += (ushort)avalue;
                    break;
                }
            case 36:
                {
                    temp.PHeal += (ushort)avalue;
                    break;
                }
            case 37:
                {
                    temp.PHp += (ushort)avalue;
                    break;
                }
            case 38:
                {
                    temp.PDef += (ushort)avalue;
                    break;
                }
            case 39:
                {
                    temp.PSpd += (ushort)avalue;
                    break;
                }
            case 40:
                {
                    break;
                }
            case 41:
                {
                    break;
                }
            case 42:
                {
                    break;
                }
            case 43:
                {
                    break;
                }
            case 44:
                {
                    break;
                }
            case 45:
                {
                    break;
                }
            case 46:
                {
                    break;
                }
            case 47:
                {
                    break;
                }
            case 48:
                {
                    break;
                }
            case 49:
                {
                    temp.PArmorBreak += (ushort)avalue;
                    break;
                }
            case 50:
                {
                    break;
                }
            case 51:
                {
                    temp.PArmorPoint += (ushort)avalue;
                    break;
                }
            case 52:
                {
                    break;
                }
            case 53:
                {
                    break;
                }
            case 54:
                {
                    break;
                }
            case 55:
                {
                    temp.RunSpd += (ushort)avalue;
                    break;
                }
            case 56:
                {
                    temp.AllValue += (ushort)avalue;
                    break;
                }
            case 57:
                {
                    temp.PAllValue += (ushort)avalue;
                    break;
                }
        }
    }

    /// <summary>
    /// Adds every field of temp2 into temp, merging precomputed bundles such as the card and
    /// war-support values. Each field keeps its own width, so sums past a field's maximum wrap.
    /// </summary>
    public static void AddTempValue(ref sAddTemp temp, sAddTemp temp2)
    {
        temp.Str += temp2.Str;
        temp.Int += temp2.Int;
        temp.Pol += temp2.Pol;
        temp.Lead += temp2.Lead;
        temp.Agi += temp2.Agi;
        temp.Atk += temp2.Atk;
        temp.Matk += temp2.Matk;
        temp.Heal += temp2.Heal;
        temp.Hp += temp2.Hp;
        temp.Def += temp2.Def;
        temp.Spd += temp2.Spd;
        temp.Hit += temp2.Hit;
        temp.Dodge += temp2.Dodge;
        temp.Counter += temp2.Counter;
        temp.Protect += temp2.Protect;
        temp.ProDef += temp2.ProDef;
        temp.IncDmg += temp2.IncDmg;
        temp.DecDmg += temp2.DecDmg;
        temp.Accuracy += temp2.Accuracy;
        temp.Res += temp2.Res;
        temp.ArmorBreak += temp2.ArmorBreak;
        temp.ABIncDmg += temp2.ABIncDmg;
        temp.ArmorPoint += temp2.ArmorPoint;
        temp.APDecDmg += temp2.APDecDmg;
        temp.MPRec += temp2.MPRec;
        temp.StartAP += temp2.StartAP;
        temp.PStr += temp2.PStr;
        temp.PInt += temp2.PInt;
        temp.PPol += temp2.PPol;
        temp.PLead += temp2.PLead;
        temp.PAgi += temp2.PAgi;
        temp.PAtk += temp2.PAtk;
        temp.PMatk += temp2.PMatk;
        temp.PHeal += temp2.PHeal;
        temp.PHp += temp2.PHp;
        temp.PDef += temp2.PDef;
        temp.PSpd += temp2.PSpd;
        temp.RunSpd += temp2.RunSpd;
        temp.PArmorBreak += temp2.PArmorBreak;
        temp.PArmorPoint += temp2.PArmorPoint;
        temp.AllValue += temp2.AllValue;
        temp.PAllValue += temp2.PAllValue;
    }

    /// <summary>
    /// Applies only the flat fields of an sAddTemp onto an sManTemp. It maps Counter → AtkBack,
    /// Protect → Guard, ProDef → GuardValue, Accuracy → BuffHit, Res → BuffDodge, ArmorBreak →
    /// BreakValue, ABIncDmg → BreakAdd, ArmorPoint → ArmorValue, APDecDmg → ArmorDec, MPRec → SpAdd
    /// and StartAP → InitAction. Permille fields, RunSpd and AllValue are not transferred.
    /// </summary>
    public static void AddManTempValue(ref sManTemp temp, sAddTemp temp2)
    {
        temp.BaseValue.STR += temp2.Str;
        temp.BaseValue.INT += temp2.Int;
        temp.BaseValue.POL += temp2.Pol;
        temp.BaseValue.LED += temp2.Lead;
        temp.BaseValue.SEP += temp2.Agi;
        temp.BatAttr.Attack += temp2.Atk;
        temp.BatAttr.MagicAtk += temp2.Matk;
        temp.BatAttr.Heal += temp2.Heal;
        temp.BatAttr.Hp += temp2.Hp;
        temp.BatAttr.Defense += temp2.Def;
        temp.BatAttr.Speed += temp2.Spd;
        temp.BatAttr.Hit += temp2.Hit;
        temp.BatAttr.Dodge += temp2.Dodge;
        temp.BatAttr.AtkBack += temp2.Counter;
        temp.BatAttr.Guard += temp2.Protect;
        temp.BatAttr.GuardValue += temp2.ProDef;
        temp.BatAttr.IncDamage += temp2.IncDmg;
        temp.BatAttr.DecDamage += temp2.DecDmg;
        temp.BatAttr.BuffHit += temp2.Accuracy;
        temp.BatAttr.BuffDodge += temp2.Res;
        temp.BatAttr.BreakValue += temp2.ArmorBreak;
        temp.BatAttr.BreakAdd += temp2.ABIncDmg;
        temp.BatAttr.ArmorValue += temp2.ArmorPoint;
        temp.BatAttr.ArmorDec += temp2.APDecDmg;
        temp.BatAttr.SpAdd += temp2.MPRec;
        temp.BatAttr.InitAction += temp2.StartAP;
    }

    /// <summary>
    /// Same mapping onto the scratch, casting the attack, magic attack, HP and defense bonuses to
    /// int.
    /// </summary>
    public static void AddManTempValue(ref sExManTemp temp, sAddTemp temp2)
    {
        temp.BaseValue.STR += temp2.Str;
        temp.BaseValue.INT += temp2.Int;
        temp.BaseValue.POL += temp2.Pol;
        temp.BaseValue.LED += temp2.Lead;
        temp.BaseValue.SEP += temp2.Agi;
        temp.BatAttr.Attack += (int)temp2.Atk;
        temp.BatAttr.MagicAtk += (int)temp2.Matk;
        temp.BatAttr.Heal += temp2.Heal;
        temp.BatAttr.Hp += (int)temp2.Hp;
        temp.BatAttr.Defense += (int)temp2.Def;
        temp.BatAttr.Speed += temp2.Spd;
        temp.BatAttr.Hit += temp2.Hit;
        temp.BatAttr.Dodge += temp2.Dodge;
        temp.BatAttr.AtkBack += temp2.Counter;
        temp.BatAttr.Guard += temp2.Protect;
        temp.BatAttr.GuardValue += temp2.ProDef;
        temp.BatAttr.IncDamage += temp2.IncDmg;
        temp.BatAttr.DecDamage += temp2.DecDmg;
        temp.BatAttr.BuffHit += temp2.Accuracy;
        temp.BatAttr.BuffDodge += temp2.Res;
        temp.BatAttr.BreakValue += temp2.ArmorBreak;
        temp.BatAttr.BreakAdd += temp2.ABIncDmg;
        temp.BatAttr.ArmorValue += temp2.ArmorPoint;
        temp.BatAttr.ArmorDec += temp2.APDecDmg;
        temp.BatAttr.SpAdd += temp2.MPRec;
        temp.BatAttr.InitAction += temp2.StartAP;
    }

    //蟆?ｺｿ蛟簖ManTempValue霆臥?ExManTempValue
    public static void SetExManTempValue(ref sManTemp temp, sExManTemp temp2)
    {
        // Narrows every base value and battle attribute of the scratch into man's field types.
        // Only BaseValue and BatAttr are written, so callers copy BattlePoint themselves.
        temp.BaseValue.STR = (ushort)temp2.BaseValue.STR;
        temp.BaseValue.INT = (ushort)temp2.BaseValue.INT;
        temp.BaseValue.POL = (ushort)temp2.BaseValue.POL;
        temp.BaseValue.LED = (ushort)temp2.BaseValue.LED;
        temp.BaseValue.SEP = (ushort)temp2.BaseValue.SEP;

        temp.BatAttr.Attack = (uint)temp2.BatAttr.Attack;
        temp.BatAttr.MagicAtk = (uint)temp2.BatAttr.MagicAtk;
        temp.BatAttr.Heal = (ushort)temp2.BatAttr.Heal;
        temp.BatAttr.Hp = (uint)temp2.BatAttr.Hp;
        temp.BatAttr.Defense = (ushort)temp2.BatAttr.Defense;
        temp.BatAttr.Speed = (ushort)temp2.BatAttr.Speed;
        temp.BatAttr.Hit = (ushort)temp2.BatAttr.Hit;
        temp.BatAttr.Dodge = (ushort)temp2.BatAttr.Dodge;
        temp.BatAttr.AtkBack = (byte)temp2.BatAttr.AtkBack;
        temp.BatAttr.Guard = (byte)temp2.BatAttr.Guard;
        temp.BatAttr.GuardValue = (ushort)temp2.BatAttr.GuardValue;
        temp.BatAttr.IncDamage = (ushort)temp2.BatAttr.IncDamage;
        temp.BatAttr.DecDamage = (ushort)temp2.BatAttr.DecDamage;
        temp.BatAttr.BuffHit = (ushort)temp2.BatAttr.BuffHit;
        temp.BatAttr.BuffDodge = (ushort)temp2.BatAttr.BuffDodge;
        temp.BatAttr.BreakValue = (ushort)temp2.BatAttr.BreakValue;
        temp.BatAttr.BreakAdd = (ushort)temp2.BatAttr.BreakAdd;
        temp.BatAttr.ArmorValue = (ushort)temp2.BatAttr.ArmorValue;
        temp.BatAttr.ArmorDec = (ushort)temp2.BatAttr.ArmorDec;
        temp.BatAttr.SpAdd = (ushort)temp2.BatAttr.SpAdd;
        temp.BatAttr.InitAction = (ushort)temp2.BatAttr.InitAction;
    }
}
