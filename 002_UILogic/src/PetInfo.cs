/*
 * Wraps one saved pet record together with its static table entry, so UI code can read both
 * through one object. The constructor scales the stored stamina and growth, and looks up the table
 * row by pet ID to fill the name and the current model. It then scans warrior tie data to find a
 * fate link. Later getters read only these two records, except GetPetModel, which goes back to the
 * appearance table. The attribute getters return 0 for an out-of-range index, and GetEvoSkillId
 * clamps its index.
 */
using System.Collections.Generic;
using System.Linq;

public class PetInfo
{
    private sSavePet mSavePet;
    private sPetData mPetData = new sPetData(true);

    /// <summary>
    /// Position of the pet in the player's saved pet array, kept so a filtered list can still map
    /// back to the saved slot.
    /// </summary>
    public ushort RealIdx { get; private set; }

    public PetInfo(sSavePet savePet, ushort idx)
    {
        mSavePet = savePet;
        RealIdx = idx;

        // Stored values are scaled by 1000 and truncated, so 12345 gives 12.
        Stamina = (ushort)(savePet.Stamina / 1000);
        Growing = (ushort)(savePet.Growing / 1000);
        // mPetData is an out argument, so its initial value is replaced by whatever the lookup
        // writes, whether or not the pet is found.
        if (Singleton<GData>.Inst.TryGetPetDataByID(savePet.ID, out mPetData))
        {
            Name = GText.Get(mPetData.mName);
            // The model is picked by the pet's current evolution, which indexes mEvoModel.
            AppearanceData = Singleton<GData>.Inst.GetSimpleAppearanceData(mPetData.mEvoModel[savePet.Evolution]);
        }
        else
        {
            Name = string.Empty;
            AppearanceData = new sSimpleAppearanceData();
        }

        SetFate();
    }

    /// <summary>
    /// Placeholder built on an empty save record. Name stays null, the fate fields stay 0, and the
    /// table record keeps its initializer value. PetSys.GetPetByIdx returns this for an
    /// out-of-range index.
    /// </summary>
    public PetInfo()
    {
        mSavePet = new sSavePet(true);
    }

    public ushort Id { get { return mSavePet.ID; } }
    public string Name { get; private set; }
    public byte ColorLv { get { return mPetData.mColor; } }
    public byte Quality { get { return mPetData.mQuality; } }
    public byte StarRank { get { return mSavePet.Rank; } }
    public byte GrowLv { get { return mSavePet.GrowLv; } }
    public byte Evolution { get { return mSavePet.Evolution; } }
    public byte UseId { get { return mSavePet.UseId; } }
    public ushort Stamina { get; private set; }
    public ushort Growing { get; private set; }
    public sSimpleAppearanceData AppearanceData { get; private set; }
    public ushort FateWarriorId { get; private set; }
    public ushort FateTieId { get; private set; }
    public byte SkillSelectedIdx { get { return mSavePet.SkillIdx; } }
    public ushort InnateSkillId { get { return mSavePet.SkillAy[0]; } }
    public ushort AcquiredSkillId { get { return mSavePet.SkillAy[1]; } }
    /// <summary>
    /// SkillIdx selects between the entries read by InnateSkillId (0) and AcquiredSkillId (1).
    /// </summary>
    public ushort UsedSkillId { get { return mSavePet.SkillAy[mSavePet.SkillIdx]; } }
    public ushort RankUpCostEgg { get { return mPetData.mRankUpEgg; } }
    public byte PetType { get { return mPetData.PetType; } }

    public bool CheckGrowFull()
    {
        // Compares the raw stored value, not the scaled Growing property, which would be 10000 at
        // this point.
        if (mSavePet.Growing == 10000000)
            return true;
        return false;
    }

    public bool CheckIsMaxGrowLv()
    {
        // The limit depends on the evolution stage, which indexes PET_MAX_GROW_LEVEL.
        if (GConst.PET_MAX_GROW_LEVEL[Evolution] <= GrowLv)
            return true;

        return false;
    }

    private void SetFate()
    {
        // Pet-kind ties whose first condition names this pet's ID.
        List<sTiesType> petFates =
            Singleton<GData>.Inst.GetTiesDataAy().Values.Where(X => X.Kind == GUtil.ToByte(eFateKind.Pet)).Where(X => X.ConditionAy[0] == Id).ToList();
        List<sWarriorType> warriorDataAy = Singleton<GData>.Inst.GetWarriorDataAy().Values.ToList();

        // Takes the first warrior, in the order the table yields them, that lists one of those
        // ties. If none does, FateWarriorId and FateTieId stay 0.
        for (int i = 0; i < warriorDataAy.Count; i++)
        {
            for (int j = 0; j < warriorDataAy[i].Ties.Length; j++)
            {
                for (int k = 0; k < petFates.Count; k++)
                {
                    if (warriorDataAy[i].Ties[j] == petFates[k].ID)
                    {
                        FateWarriorId = warriorDataAy[i].ID;
                        FateTieId = warriorDataAy[i].Ties[j];
                        return;
                    }
                }
            }
        }
    }

    public string GetEvoTitle(int evo = -1)
    {
        // -1 means the pet's current evolution. Stages 0 to 2 each have a title, and any other
        // value yields an empty string.
        if (evo == -1)
            evo = mSavePet.Evolution;
        switch (evo)
        {
            case 0: return GText.Get(370913);
            case 1: return GText.Get(370914);
            case 2: return GText.Get(370915);
            default: break;
        }
        return string.Empty;
    }

    public sSimpleAppearanceData GetPetModel(int evo = -1)
    {
        sSimpleAppearanceData data;
        // Only stages 0 to 2 are looked up directly. Any other value, including the default -1,
        // falls back to the current evolution.
        if (evo >= 0 && evo <= 2)
        {
            data = Singleton<GData>.Inst.GetSimpleAppearanceData(mPetData.mEvoModel[evo]);
        }
        else
        {
            data = Singleton<GData>.Inst.GetSimpleAppearanceData(mPetData.mEvoModel[mSavePet.Evolution]);
        }
        return data;
    }

    public ushort GetEvoSkillId(int evo)
    {
        // Clamps into the skill table: evo 5 with three skills reads index 2, and a negative evo
        // reads index 0.
        if (evo >= mPetData.mSkillAy.Length)
            evo = mPetData.mSkillAy.Length - 1;
        else if (evo < 0)
            evo = 0;
        return mPetData.mSkillAy[evo];
    }

    public byte GetBaseAttrKind(byte idx)
    {
        if (idx < mPetData.mBaseAttrAy.Length)
            return mPetData.mBaseAttrAy[idx].Kind;

        return 0;
    }

    /// <summary>
    /// Pairs by index with GetBaseAttrKind: the kind comes from the table, the value from the saved
    /// record.
    /// </summary>
    public ushort GetOrgBaseAttrValue(byte idx)
    {
        if (idx < mSavePet.AttrAy.Length)
            return mSavePet.AttrAy[idx];

        return 0;
    }

    public byte GetAddAttrKind(byte idx)
    {
        if (idx < mPetData.mExAttrAy.Length)
            return mPetData.mExAttrAy[idx].Kind;

        return 0;
    }

    public ushort GetOrgAddAttrValue(byte idx)
    {
        if (idx < mPetData.mExAttrAy.Length)
            return mPetData.mExAttrAy[idx].Value;

        return 0;
    }

    public byte GetEffectAttrKind(byte idx)
    {
        if (idx < mSavePet.EffectAy.Length)
            return mSavePet.EffectAy[idx].Kind;

        return 0;
    }

    public ushort GetEffectAttrValue(byte idx)
    {
        if (idx < mSavePet.EffectAy.Length)
            return mSavePet.EffectAy[idx].Value;

        return 0;
    }
}
