using System.Collections.Generic;

/// <summary>
/// Skills of the main character's class (sClassSkill by job): which are open at the player's
/// level, their highest level and skill point cost, the one chosen on the change skill screen
/// (131) and the other skills of its kind it can be changed for.
/// </summary>
public class ChangeSkillSys : Singleton<ChangeSkillSys>
{
    /// <summary>
    /// Skill level request: main number and sub number.
    /// </summary>
    public const byte MSG_SKILL = 4;
    public const byte SUB_SKILL_LV = 70;

    private byte mManIdx;
    private List<sClassSkill> mClassSkillList = new List<sClassSkill>();
    private List<sClassSkill> mChangeList = new List<sClassSkill>();
    private sClassSkill mSelect;

    /// <summary>
    /// The fighter whose skill levels were asked for last.
    /// </summary>
    public byte mSendUpManIdx;

    public byte GetManIdx()
    {
        return mManIdx;
    }

    /// <summary>
    /// Chooses the fighter; false when there is none at that index.
    /// </summary>
    public bool SetSelect(byte manIdx)
    {
        sSaveMan man = Singleton<GPlayerData>.Inst.GetWarrior(manIdx);
        if (man.ID == 0)
        {
            return false;
        }
        mManIdx = manIdx;
        byte job = Singleton<GData>.Inst.GetWarriorData(man.ID).Job;
        List<sClassSkill> list = Singleton<GData>.Inst.GetClassSkill(job);
        mClassSkillList = list != null ? new List<sClassSkill>(list) : new List<sClassSkill>();
        mClassSkillList.Sort((a, b) => a.Sort.CompareTo(b.Sort));
        return true;
    }

    private bool TryGetClassSkill(ushort skillID, out sClassSkill skill)
    {
        for (int i = 0; i < mClassSkillList.Count; i++)
        {
            if (mClassSkillList[i].SkillNo == skillID)
            {
                skill = mClassSkillList[i];
                return true;
            }
        }
        skill = new sClassSkill();
        return false;
    }

    /// <summary>
    /// The skill is of the fighter's class and the player's level has reached its lock level.
    /// </summary>
    public bool CheckCanUseSkill(ushort skillID)
    {
        sClassSkill skill;
        return TryGetClassSkill(skillID, out skill) && Singleton<GPlayerData>.Inst.Level.Lv >= skill.LockLv;
    }

    public byte GetSkillLvMax(ushort skillID)
    {
        sClassSkill skill;
        return TryGetClassSkill(skillID, out skill) ? skill.SkillMaxLv : (byte)0;
    }

    public bool CheckSkillLvMax(ushort skillID, ushort lv)
    {
        return lv >= GetSkillLvMax(skillID);
    }

    /// <summary>
    /// Skill points to raise the skill from level lv.
    /// </summary>
    public uint GetSkillSpend(ushort skillID, ushort lv)
    {
        sClassSkill skill;
        if (!TryGetClassSkill(skillID, out skill) || skill.SpendAy == null || skill.SpendAy.Length == 0)
        {
            return 0;
        }
        return skill.SpendAy[lv < skill.SpendAy.Length ? lv : skill.SpendAy.Length - 1];
    }

    public int GetSkillCount()
    {
        return mClassSkillList.Count;
    }

    /// <summary>
    /// The other skills of the chosen one's kind that are open.
    /// </summary>
    public int GetChangeSkillCount()
    {
        return mChangeList.Count;
    }

    /// <summary>
    /// Chooses a skill of the class list, or with isChange of the list it can be changed for.
    /// </summary>
    public void SetSelectSkill(int idx, bool isChange)
    {
        List<sClassSkill> list = isChange ? mChangeList : mClassSkillList;
        if (idx < 0 || idx >= list.Count)
        {
            mSelect = new sClassSkill();
            mChangeList.Clear();
            return;
        }
        mSelect = list[idx];
        mChangeList.Clear();
        for (int i = 0; i < mClassSkillList.Count; i++)
        {
            if (mClassSkillList[i].SkillKind == mSelect.SkillKind && mClassSkillList[i].SkillNo != mSelect.SkillNo
                && CheckCanUseSkill(mClassSkillList[i].SkillNo))
            {
                mChangeList.Add(mClassSkillList[i]);
            }
        }
    }

    public sSkillType Skill
    {
        get { return Singleton<GData>.Inst.GetSkillData(mSelect.SkillNo); }
    }

    /// <summary>
    /// The chosen skill's level on the fighter (0 when he does not have it).
    /// </summary>
    public ushort Lv
    {
        get { return GetSkillLv(mSelect.SkillNo); }
    }

    /// <summary>
    /// The skill's level on the fighter (0 when he does not have it).
    /// </summary>
    public ushort GetSkillLv(ushort skillID)
    {
        sSaveMan man = Singleton<GPlayerData>.Inst.GetWarrior(mManIdx);
        if (man.SkillAy == null)
        {
            return 0;
        }
        for (int i = 0; i < man.SkillAy.Length; i++)
        {
            if (man.SkillAy[i].Id == skillID)
            {
                return man.SkillAy[i].Lv;
            }
        }
        return 0;
    }

    /// <summary>
    /// A skill of the class list, or with isChange of the list the chosen one can be changed for
    /// (UI131's rows, ChangeSkillUnit).
    /// </summary>
    public sClassSkill GetSkill(int idx, bool isChange)
    {
        List<sClassSkill> list = isChange ? mChangeList : mClassSkillList;
        return idx >= 0 && idx < list.Count ? list[idx] : new sClassSkill();
    }

    public string GetLvString()
    {
        return string.Format("Lv.{0}/{1}", Lv, mSelect.SkillMaxLv);
    }

    public bool CanChange
    {
        get { return mSelect.SkillNo != 0 && mChangeList.Count > 0; }
    }

    public void Protocol_SendSkillLv()
    {
        mSendUpManIdx = mManIdx;
        TPacket.PushByte(mManIdx);
        GSocket.SendMsg(MSG_SKILL, SUB_SKILL_LV, true, null);
    }

    public void Clear()
    {
        mManIdx = 0;
        mSendUpManIdx = 0;
        mClassSkillList.Clear();
        mChangeList.Clear();
        mSelect = new sClassSkill();
    }
}
