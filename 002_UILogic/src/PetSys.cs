/*
 * Holds the pet screens' shared state and the rules that link saved pet records to them. Three
 * incubator slots are stored with a dirty flag each. Updates set a slot and mark it dirty, and
 * CheckIncubatorDirty reports which slots need redrawing. The pet list is rebuilt from the saved
 * pet array by one of three filters. The selection is kept as both a list index and the pet's
 * save-array index, and each setter updates the other. Reinforce IDs are computed from growth,
 * rank and evolution, then looked up in the reinforce table to give attribute multipliers.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public partial class PetSys : Singleton<PetSys>
{
    #region System

    public readonly Color32 COLOR_CLOSE = new Color32(133, 133, 133, 150);
    public readonly Color32 COLOR_BTN_LB_ENABLE = new Color32(255, 232, 193, 255);
    public readonly Color32 COLOR_BTN_LB_DISABLE = new Color32(165, 154, 135, 255);
    public readonly Color32 COLOR_TAG_DONE = new Color32(249, 66, 13, 255);
    public readonly Color32 COLOR_TAG_UNDONE = new Color32(247, 242, 86, 255);

    /// <summary>
    /// Indexed by a pet's color grade; each entry is added to 1000 to form the color multiplier, so
    /// the color must be below the array's length.
    /// </summary>
    public readonly ushort[] PET_ATTR_COLOR_RATE = new ushort[] { 0, 0, 0, 0, 0, 0 };

    public const ushort ITEM_ADD_STAMINA = 11902;

    public const byte Max_Pet_Incubator_Num = 3; //孵蛋總數量限制3個

    /// <summary>
    /// Number of usable incubators; any value above 3 is stored as 3.
    /// </summary>
    public byte IncubatorCount
    {
        get { return mIncubatorCount; }
        set
        {
            mIncubatorCount = value;
            if (mIncubatorCount > 3)
            {
                mIncubatorCount = 3;
            }
        }
    }
    private byte mIncubatorCount = 1;

    /// <summary>
    /// One entry per incubator; CheckIncubateEgg and CheckIncubateEggEnd treat an entry with mID 0
    /// as empty.
    /// </summary>
    private sPetIncubator[] mPetIncubatorAy = new sPetIncubator[3];
    private bool[] mPetIncubatorDirtyAy = new bool[3];
    #endregion

    private List<PetInfo> mPetInfoAy = new List<PetInfo>();

    /// <summary>
    /// Index into the current filtered list, not into the saved pet array.
    /// </summary>
    private ushort mSelectedPetInfoIdx;

    //use for update list data
    public ushort SelectedPetInfoIdx
    {
        get { return mSelectedPetInfoIdx; }
        set
        {
            // An out-of-range index falls back to the first entry, and the save-array index is
            // copied from whichever pet ends up selected. With an empty list, the real index goes
            // back to ushort.MaxValue, its initial value.
            if (mPetInfoAy.Count > 0)
            {
                mSelectedPetInfoIdx = value;
                if (mPetInfoAy.Count > value)
                {
                    mSelectedPetInfoIdx = value;
                }
                else
                {
                    mSelectedPetInfoIdx = 0;
                }
                mSelectedPetRealIdx = mPetInfoAy[mSelectedPetInfoIdx].RealIdx;
            }
            else
            {
                mSelectedPetInfoIdx = 0;
                mSelectedPetRealIdx = ushort.MaxValue;
            }
        }
    }

    private ushort mSelectedPetRealIdx = ushort.MaxValue;

    public ushort SelectedPetRealIdx
    {
        get { return mSelectedPetRealIdx; }
        set
        {
            // Looks the pet up by its save-array index; if it is not in the current list, the
            // first pet is selected instead. After a list rebuild, setting this again keeps the
            // same pet selected if it passed the filter.
            if (mPetInfoAy.Count > 0)
            {
                int findIdx =
                    mPetInfoAy.FindIndex(x => x.RealIdx == value);
                if (findIdx == -1)
                {
                    mSelectedPetInfoIdx = 0;
                    mSelectedPetRealIdx = mPetInfoAy[mSelectedPetInfoIdx].RealIdx;
                }
                else
                {
                    mSelectedPetRealIdx = value;
                    mSelectedPetInfoIdx = (ushort)findIdx;
                }
            }
            else
            {
                mSelectedPetInfoIdx = 0;
                mSelectedPetRealIdx = ushort.MaxValue;
            }
        }
    }

    /// <summary>
    /// 255 is the initial value, the same value UpdatePetInfoAy treats as meaning no particular
    /// warrior.
    /// </summary>
    private byte mSelectedWarrior = 255;

    public byte SelectedWarrior
    {
        get { return mSelectedWarrior; }
        set { mSelectedWarrior = value; }
    }

    public byte mWarriorIdx;

    public UI148_PetInfo PetInfoUI
    {
        get { return MonoSingleton<UGUIManager>.Inst.GetUIComponent(EUINum.PetInfo) as UI148_PetInfo; }
    }

    public UI149_PetIncubator PetIncubatorUI
    {
        get { return MonoSingleton<UGUIManager>.Inst.GetUIComponent(EUINum.PetIncubator) as UI149_PetIncubator; }
    }

    public UI150_PetReinforce PetReinforceUI
    {
        get { return MonoSingleton<UGUIManager>.Inst.GetUIComponent(EUINum.PetReinforce) as UI150_PetReinforce; }
    }

    /// <summary>
    /// Builds an appearance for the model and waits for the render-texture display to finish. The
    /// completion callback then applies the pet's own scale to the loaded object.
    /// </summary>
    public IEnumerator LoadUIPetModel(sSimpleAppearanceData data, ushort showID, Transform parent)
    {
        Appearance apperance = new Appearance(showID, data.ID, data);
        yield return
            CoroutineMgr.StartCoroutineEx(RenderTextureManager.ShowModel_Complete(showID, parent, apperance,
                  (idx, obj) =>
                  {
                      obj.transform.localScale = data.PetScale;
                  }, true));
    }

    public void RoleCountCallback(bool success, Dictionary<ushort, sRoleCountInfo> infoAy)
    {
        sRoleCountInfo info;
        // Only reacts when the counts include the incubator entry. The new count can change which
        // slots are usable, so every slot is marked dirty for redrawing.
        if (infoAy.TryGetValue(GUtil.ToUshort(ERoleCount.PetIncubatorCount), out info))
        {
            IncubatorCount = info.Now;
            MarkIncubatorAllDirty(true);
        }
    }

    public void SetIncubator(byte idx, sPetIncubator data)
    {
        // Indexes outside the three slots are ignored.
        if (GFunction.CheckAyIdx(mPetIncubatorAy, idx))
        {
            mPetIncubatorAy[idx] = data;
            MarkIncubatorDirty(idx, true);
        }
    }

    public sPetIncubator GetIncubator(byte idx)
    {
        if (GFunction.CheckAyIdx(mPetIncubatorAy, idx))
        {
            return mPetIncubatorAy[idx];
        }
        // An out-of-range index yields a freshly constructed record instead of throwing.
        return new sPetIncubator();
    }

    public bool CheckIncubateEgg(byte idx)//懷孕中
    {
        sPetIncubator data = GetIncubator(idx);
        if (data.mID == 0)
            return false;

        if (!Singleton<GData>.Inst.CheckItemType(data.mID))
            return false;

        // Still incubating while the stored time, converted by DelphiTimeToDateTime, is at or
        // after the server time. CheckIncubateEggEnd uses the opposite comparison, so for a filled
        // slot with a valid item exactly one of the two holds.
        return GFunction.DelphiTimeToDateTime(data.mTime) >= Singleton<GData>.Inst.ServerDateTime;
    }

    public bool CheckIncubateEggEnd(byte idx)//懷孕完成
    {
        sPetIncubator data = GetIncubator(idx);
        if (data.mID == 0)
            return false;

        // Unlike CheckIncubateEgg, this does not check the item type.
        return GFunction.DelphiTimeToDateTime(data.mTime) < Singleton<GData>.Inst.ServerDateTime;
    }

    public void MarkIncubatorAllDirty(bool isDirty)
    {
        // Loops over the flag array's length, so all three slots are set whatever IncubatorCount
        // is.
        for (byte i = 0; i < mPetIncubatorDirtyAy.Length; ++i)
        {
            MarkIncubatorDirty(i, isDirty);
        }
    }

    public void MarkIncubatorDirty(byte idx, bool isDirty)
    {
        if (GFunction.CheckAyIdx(mPetIncubatorDirtyAy, idx))
        {
            mPetIncubatorDirtyAy[idx] = isDirty;
        }
    }

    public bool CheckIncubatorDirty(byte idx)
    {
        if (GFunction.CheckAyIdx(mPetIncubatorDirtyAy, idx))
        {
            return mPetIncubatorDirtyAy[idx];
        }
        return false;
    }


    public void RefreshPetUI()
    {
        // Refreshes each of the two pet screens that is currently open; both can refresh in one
        // call.
        if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.PetInfo))
        {
            var ui = PetInfoUI;
            ui?.RefreshShow();
        }

        if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.PetReinforce))
        {
            var ui = PetReinforceUI;
            ui?.RefreshShow();
        }
    }

    public void UpdatePetInfoAyWithRankUp()
    {
        // The list is rebuilt from scratch, and each PetInfo keeps its index in the saved array as
        // RealIdx.
        sSavePet[] petAy = Singleton<GPlayerData>.Inst.GetPetAy;
        mPetInfoAy.Clear();

        for (ushort i = 0; i < petAy.Length; ++i)
        {
            if (petAy[i].ID == 0)
            {
                continue;
            }
            // Pets at evolution 0, and those at rank 7 or above, are left out of this list.
            if (petAy[i].Evolution == 0)
            {
                continue;
            }
            if (petAy[i].Rank < 7)
            {
                PetInfo pi = new PetInfo(petAy[i], i);
                mPetInfoAy.Add(pi);
            }
        }
    }

    public void UpdatePetInfoAyWithEvo()
    {
        sSavePet[] petAy = Singleton<GPlayerData>.Inst.GetPetAy;
        mPetInfoAy.Clear();

        // Entries 201 and 202 are the IDs GetEvoReinforceId gives for stages 1 and 2. A pet is
        // listed when its evolution, growth level and star rank equal an entry's mEvolution,
        // mLimitGrowLv and mStarRank.
        sPetReinforce targetData1;
        Singleton<GData>.Inst.TryGetPetReinforceById(201, out targetData1);
        sPetReinforce targetData2;
        Singleton<GData>.Inst.TryGetPetReinforceById(202, out targetData2);

        for (ushort i = 0; i < petAy.Length; ++i)
        {
            if (petAy[i].ID == 0)
            {
                continue;
            }
            if (petAy[i].Evolution == targetData1.mEvolution && petAy[i].GrowLv == targetData1.mLimitGrowLv &&
                petAy[i].Rank == targetData1.mStarRank)
            {
                PetInfo pi = new PetInfo(petAy[i], i);
                mPetInfoAy.Add(pi);
            }

            if (petAy[i].Evolution == targetData2.mEvolution && petAy[i].GrowLv == targetData2.mLimitGrowLv &&
                petAy[i].Rank == targetData2.mStarRank)
            {
                PetInfo pi = new PetInfo(petAy[i], i);
                mPetInfoAy.Add(pi);
            }
        }
    }

    public void UpdatePetInfoAy(byte warriorIdx = 255)
    {
        sSavePet[] petAy = Singleton<GPlayerData>.Inst.GetPetAy;
        mPetInfoAy.Clear();

        List<PetInfo> tPetInfoAy = new List<PetInfo>();
        for (ushort i = 0; i < petAy.Length; ++i)
        {
            if (petAy[i].ID == 0)
            {
                continue;
            }
            // 255 lists every pet; any other value lists the pets whose UseId is that warrior or
            // 255.
            if (warriorIdx == 255)//顯示全部寵物
            {
                PetInfo pi = new PetInfo(petAy[i], i);
                tPetInfoAy.Add(pi);
            }
            else //顯示指定戰士寵物
            {
                if (petAy[i].UseId == warriorIdx || petAy[i].UseId == 255)
                {
                    PetInfo pi = new PetInfo(petAy[i], i);
                    tPetInfoAy.Add(pi);
                }
            }
        }

        // Sorting by UseId puts pets used by a warrior before those with UseId 255, and OrderBy is
        // stable, so ties keep save-array order. The selection fields are not touched here;
        // setting SelectedPetRealIdx again re-finds the pet in the new list.
        mPetInfoAy =
            tPetInfoAy.OrderBy(pet => pet.UseId).ToList();
    }

    public int GetPetCount()
    {
        return mPetInfoAy.Count;
    }

    /// <summary>
    /// An out-of-range index gives an empty PetInfo rather than null.
    /// </summary>
    public PetInfo GetPetByIdx(int idx)
    {
        if (!GUtil.CheckIndex(mPetInfoAy, idx))
            return new PetInfo();
        return mPetInfoAy[idx];
    }

    public PetInfo GetPetByRealIdx(int realIdx)
    {
        // Returns null when the pet is not in the current filtered list.
        var data = mPetInfoAy.Find(item => item.RealIdx == realIdx);
        return data;
    }

    public void OnSelectWarrior(byte manIdx)
    {
        // Sends the warrior index, the selected pet's save-array index and a byte 1 as message
        // 26/5. It then stores the total battle point as it stands when the request goes out, and
        // returns to the previous page.
        TPacket.PushByte(manIdx);
        TPacket.PushWord(SelectedPetRealIdx);
        TPacket.PushByte(1);
        GSocket.SendMsg(26, 5, true);
        mTempBattlePoint = Singleton<GPlayerData>.Inst.GetTotalBattlePoint();
        MonoSingleton<UGUIManager>.Inst.LastPage();
    }

    public byte GetGrowReinforceId(byte growLv, byte evo)
    {
        // Grow IDs run on across evolution stages: a stage's ID is its growth level plus the
        // maximum levels of the earlier stages. With maximums of 10 for stage 0 and 10 for stage
        // 1, evo 2 at level 3 gives 23. Level 0, a level above the stage maximum, or an unknown
        // stage gives 0.
        if (evo < GConst.PET_MAX_GROW_LEVEL.Length && growLv > 0 && growLv <= GConst.PET_MAX_GROW_LEVEL[evo])
        {
            if (evo == 1)
            {
                return (byte)(growLv + GConst.PET_MAX_GROW_LEVEL[0]);
            }
            else if (evo == 2)
            {
                return (byte)(growLv + GConst.PET_MAX_GROW_LEVEL[0] + GConst.PET_MAX_GROW_LEVEL[1]);
            }
            return growLv;
        }
        return 0;
    }

    public byte GetRankReinforceId(byte starRank, byte evo)
    {
        if (starRank > 0)
        {
            // For example, evo 1 at rank 3 gives 113, and rank 0 gives 0.
            return (byte)(100 + (10 * evo) + starRank);
        }
        return 0;
    }

    public byte GetEvoReinforceId(byte evo)
    {
        if (evo > 0)
        {
            // Evo 1 gives 201 and evo 2 gives 202, the IDs that UpdatePetInfoAyWithEvo reads.
            return (byte)(200 + evo);
        }
        return 0;
    }

    public float GetBaseAttrReinforceRate(byte growLv, byte evo, byte color)
    {
        // Rates are in thousandths, so 1000 is a factor of 1.
        float rate = 1000f;
        float rateColor = 1000f + PET_ATTR_COLOR_RATE[color];

        sPetReinforce data;

        byte idx = GetGrowReinforceId(growLv, evo);
        if (Singleton<GData>.Inst.TryGetPetReinforceById(idx, out data))
        {
            // Only entries of type 1 add to base attributes.
            if (data.mType == 1)
            {
                rate += data.mValue;
            }
        }

        idx = GetEvoReinforceId(evo);
        if (Singleton<GData>.Inst.TryGetPetReinforceById(idx, out data))
        {
            if (data.mType == 1)
            {
                rate += data.mValue;
            }
        }

        // For example, a grow entry worth 150 and an evo entry worth 200 give 1350, which becomes
        // 1.35 times the color factor.
        rate = (rate / 1000) * (rateColor / 1000);
        return rate;
    }

    public float GetAddAttrReinforceRate(byte starRank, byte evo, byte color)
    {
        float rate = 1000f;
        float rateColor = 1000f + PET_ATTR_COLOR_RATE[color];
        sPetReinforce data;
        byte idx = GetRankReinforceId(starRank, evo);
        if (Singleton<GData>.Inst.TryGetPetReinforceById(idx, out data))
        {
            // Only entries of type 2 add to added attributes; star rank and evolution select the
            // entry.
            if (data.mType == 2)
            {
                rate += data.mValue;
            }
        }
        rate = (rate / 1000) * (rateColor / 1000);
        return rate;
    }

    public uint mTempBattlePoint;

    public void ShowEggAbandonReward(sPrizeReward[] prizeAy)
    {
        Singleton<GMessage>.Inst.ShowMessage(EMessageType.Item, GText.Get(370965));
        GFunction.GetPrizeShowOneMessage(prizeAy, false);
    }

    public void ShowPetDestroyReward(sPrizeReward[] prizeAy)
    {
        Singleton<GMessage>.Inst.ShowMessage(EMessageType.Item, GText.Get(370968));
        GFunction.GetPrizeShowOneMessage(prizeAy, false);
    }

    public void ShowPetBornReward(sPrizeReward[] prizeAy)
    {
        if (prizeAy.Length == 0)
        {
            return;
        }
        sPetData data;
        string message = string.Empty;
        for (int i = 0; i < prizeAy.Length; ++i)
        {
            // Entries with ItemID 54 carry a pet ID in Num. Each one found in the pet table shows
            // its own message, and all other entries are skipped.
            if (prizeAy[i].ItemID == 54)
            {
                if (Singleton<GData>.Inst.TryGetPetDataByID((ushort)prizeAy[i].Num, out data))
                {
                    message = string.Format(GText.Get(370964), GText.Get(data.mName));
                    Singleton<GMessage>.Inst.ShowMessage(EMessageType.Item, message);
                }
            }
        }
    }

    public void ShowReinforceEffect()
    {
        // Only one effect is shown; the pet info screen takes precedence when both screens are
        // open.
        if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.PetInfo))
        {
            var ui = PetInfoUI;
            ui?.ShowReinforceEffect();
        }
        else if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.PetReinforce))
        {
            var ui = PetReinforceUI;
            ui?.ShowSussesEffect();
        }
    }
    
}
