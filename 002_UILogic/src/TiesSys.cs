using System.Collections.Generic;

/// <summary>
/// Bonds (ties) between warriors: each warrior has up to six (sWarriorType.Ties); a bond is open
/// when every warrior or item it names (sTiesType.ConditionAy) is with him: warriors in his
/// formation (kind 1) or owned (kind 0), items worn. Open bonds are bits 1..6 of sManTemp.Ties and
/// give the bonus values of the bond.
/// </summary>
public class TiesSys : Singleton<TiesSys>
{
    /// <summary>
    /// Works out which of the warrior's bonds are open into the bits of ties.
    /// </summary>
    public void CheckTies(ref byte ties, byte warIdx, byte kind, sManTemp manTemp, sBattlePosAy posAy)
    {
        ties = 0;
        sSaveMan man = Singleton<GPlayerData>.Inst.GetWarrior(warIdx);
        if (man.ID == 0)
        {
            return;
        }
        sWarriorType warrior = Singleton<GData>.Inst.GetWarriorData(man.ID);
        if (warrior.Ties == null)
        {
            return;
        }
        HashSet<ushort> present = GetPresent(kind, posAy, manTemp);
        for (int j = 0; j < warrior.Ties.Length; j++)
        {
            if (warrior.Ties[j] == 0)
            {
                break;
            }
            sTiesType tie = Singleton<GData>.Inst.GetTiesData(warrior.Ties[j]);
            if (tie.ID == 0 || tie.Kind == 2)
            {
                continue;
            }
            if (IsOpen(tie, present))
            {
                ties = (byte)(ties | (1 << (j + 1)));
            }
        }
    }

    /// <summary>
    /// The warriors (kind 1: of the formation; otherwise all the player owns) and the worn items.
    /// </summary>
    private static HashSet<ushort> GetPresent(byte kind, sBattlePosAy posAy, sManTemp manTemp)
    {
        HashSet<ushort> present = new HashSet<ushort>();
        if (kind == 1 && posAy.batMan != null)
        {
            for (int i = 0; i < posAy.batMan.Length; i++)
            {
                if (posAy.batMan[i].WIdx != 255)
                {
                    present.Add(Singleton<GPlayerData>.Inst.GetWarrior(posAy.batMan[i].WIdx).ID);
                }
            }
        }
        else
        {
            for (int i = 0; i < Singleton<GPlayerData>.Inst.WarriorPossessionLimit && i <= byte.MaxValue; i++)
            {
                ushort id = Singleton<GPlayerData>.Inst.GetWarrior((byte)i).ID;
                if (id != 0)
                {
                    present.Add(id);
                }
            }
        }
        if (manTemp.ItemAy != null)
        {
            for (int i = 0; i < manTemp.ItemAy.Length; i++)
            {
                if (manTemp.ItemAy[i] != (ushort)eManIndex.EquipNullE)
                {
                    present.Add(Singleton<GPlayerData>.Inst.GetBagItem(manTemp.ItemAy[i]).ID);
                }
            }
        }
        return present;
    }

    private static bool IsOpen(sTiesType tie, HashSet<ushort> present)
    {
        if (tie.ConditionAy == null)
        {
            return false;
        }
        for (int k = 0; k < tie.ConditionAy.Length; k++)
        {
            if (tie.ConditionAy[k] != 0 && !present.Contains(tie.ConditionAy[k]))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Bonds of bonus kind (AddID1) open and not yet told: each is told once and marked in
    /// TiesFirstOpen.
    /// </summary>
    public sManTemp TiesShowCheck(byte manIdx, sManTemp manTemp, byte kind)
    {
        return TiesShow(manIdx, manTemp, kind, (j) => manTemp.TiesFirstOpen[j]);
    }

    /// <summary>
    /// Bonds of bonus kind (AddID1) open now and not open before the change (manTempOld).
    /// </summary>
    public sManTemp TiesShowCheck(byte manIdx, sManTemp manTemp, sManTemp manTempOld, byte kind)
    {
        return TiesShow(manIdx, manTemp, kind, (j) => GUtil.GetFlag(manTempOld.Ties, j + 1));
    }

    private sManTemp TiesShow(byte manIdx, sManTemp manTemp, byte kind, System.Func<int, bool> wasOpen)
    {
        sSaveMan man = Singleton<GPlayerData>.Inst.GetWarrior(manIdx);
        if (man.ID == 0 || manTemp.TiesFirstOpen == null)
        {
            return manTemp;
        }
        sWarriorType warrior = Singleton<GData>.Inst.GetWarriorData(man.ID);
        if (warrior.Ties == null)
        {
            return manTemp;
        }
        for (int j = 0; j < warrior.Ties.Length && j < manTemp.TiesFirstOpen.Length; j++)
        {
            if (warrior.Ties[j] == 0)
            {
                break;
            }
            sTiesType tie = Singleton<GData>.Inst.GetTiesData(warrior.Ties[j]);
            if (tie.AddID1 != kind)
            {
                continue;
            }
            bool open = GUtil.GetFlag(manTemp.Ties, j + 1);
            if (open && !wasOpen(j))
            {
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.System, GText.Get(tie.Name));
            }
            manTemp.TiesFirstOpen[j] = open;
        }
        return manTemp;
    }

    /// <summary>
    /// The bond's text, in the open colour or greyed.
    /// </summary>
    public string GetTiesInfoStr(ushort tiesID, ushort manID, ushort[] itemAy, bool isOpen)
    {
        sTiesType tie = Singleton<GData>.Inst.GetTiesData(tiesID);
        string text = GText.Get(tie.Name);
        return GText.ColorText(text, isOpen ? GColor.Game_Color_1 : GColor.Game_Color_93);
    }

    /// <summary>
    /// The bonus values of the bond, one line each.
    /// </summary>
    public string GetTiesAddInfoStr(ushort tiesID)
    {
        sTiesType tie = Singleton<GData>.Inst.GetTiesData(tiesID);
        string text = string.Empty;
        if (tie.AddID1 != 0)
        {
            text = GFunction.ItemEffect(tie.AddID1) + "+" + GFunction.GetItemEffectValueStr(tie.AddID1, tie.AddValue1);
        }
        if (tie.AddID2 != 0)
        {
            text += "\n" + GFunction.ItemEffect(tie.AddID2) + "+" + GFunction.GetItemEffectValueStr(tie.AddID2, tie.AddValue2);
        }
        return text;
    }

    /// <summary>
    /// The skill of base slot 0 or 1: the one the warrior has learnt there, or his table's.
    /// </summary>
    public ushort GetBaseSkill(int slot, sSaveMan man, sManTemp manTemp)
    {
        if (man.SkillAy != null && slot >= 0 && slot < man.SkillAy.Length && man.SkillAy[slot].Id != 0)
        {
            return man.SkillAy[slot].Id;
        }
        sWarriorType warrior = Singleton<GData>.Inst.GetWarriorData(man.ID);
        return warrior.SkillAy != null && slot >= 0 && slot < warrior.SkillAy.Length ? warrior.SkillAy[slot] : (ushort)0;
    }
}
