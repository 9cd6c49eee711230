/*
 * Prepares the data behind the warrior-group info window and then opens it, in one of two modes.
 * The warrior mode copies a list of IDs, looks up each warrior, drops empty and low-rarity ones,
 * sorts them and splits them into rows. The probability mode turns seek and prize weights into
 * per-entry chances, sorts each section and merges both into AllPDList. Both modes rebuild
 * RowBeginIdx, the start index of each display row: a new row begins at each rarity change or
 * after eight entries of one rarity. The window reads everything through the getters, so the data
 * is built before OpenUI is called.
 */
using System.Collections.Generic;

public class WarriorGroupInfoSys : Singleton<WarriorGroupInfoSys>
{
    public WarriorGroupInfoSys() { }

    /// <summary>
    /// Set by each ShowWarriorInfo overload; tells the window which of the two data sets to read.
    /// </summary>
    private eInfoStatus mInfoStatus;
    private bool mIsShowProbability;

    private List<ushort> mWarriorIdList = new List<ushort>();
    private List<sWarriorType> mWarriorData = new List<sWarriorType>();
    /// <summary>
    /// Start index of each display row, rebuilt by GetRarityIdx in warrior mode and by
    /// SetListToAllPDList in probability mode, so it only holds the rows of the latest mode.
    /// </summary>
    private List<int> RowBeginIdx = new List<int>();
    private bool mIsShowTitle = true;
    /// <summary>
    /// Staging lists for the seek and prize sections; each is filled and sorted on its own, then
    /// merged into AllPDList.
    /// </summary>
    private List<ProbabilityData> mSeekPDList = new List<ProbabilityData>();
    private List<ProbabilityData> mPrizePDList = new List<ProbabilityData>();

    // ProbabilityDataList.
    public List<ProbabilityData> AllPDList = new List<ProbabilityData>();
    public double SeekPercent = 0;
    public double PrizePercent = 0;
    /// <summary>
    /// Row start index of each section in the merged numbering, or -1 when that section was empty
    /// at the last SetListToAllPDList.
    /// </summary>
    public int SeekPDListRowIdx = 0;
    public int PrizePDListRowIdx = 0;
    // Properties
    public int RowAmount { get { return RowBeginIdx.Count; } }
    public eInfoStatus InfoStatus { get { return mInfoStatus; } }
    public bool IsShowProbability { get { return mIsShowProbability; } }
    public bool IsShowTitle { get {return mIsShowTitle;} }

    public void ShowWarriorInfo(List<ushort> IdList, byte filterRarity = (byte)0)
    {
        // An empty ID list leaves all previous state untouched and opens nothing.
        if (IdList.Count <= 0)
        {
            return;
        }
        mIsShowProbability = false;
        mInfoStatus = eInfoStatus.SeekDataStatus;
        SetIdList(IdList);
        FilterWarriorData(filterRarity);
        // If every ID was dropped, the window stays closed, although the lists have already been
        // cleared.
        if (mWarriorData.Count <= 0)
        {
            return;
        }
        MonoSingleton<UGUIManager>.Inst.OpenUI((int)eUINameType.WarriorGroupInfo);
    }

    public void ShowWarriorInfo(int SeekWeights, byte SeekKind, int PrizeWeights, ushort PrizeID, bool ShowProbability = false) 
    {
        mInfoStatus = eInfoStatus.ProbabilityDataStatus;
        mIsShowProbability = ShowProbability;
        // The title is shown only when both sections have weight, so both will be listed.
        mIsShowTitle = (SeekWeights > 0 && PrizeWeights > 0) ? true : false;
        // Summing into a float keeps the later divisions fractional: weights 30 and 70 give
        // SeekPercent 0.3 and PrizePercent 0.7.
        float TotalWeights = SeekWeights + PrizeWeights;
        // Both sections are built before SetListToAllPDList, which reads them.
        ProcessSeekPDData(SeekWeights, SeekKind, TotalWeights);
        ProcessPrizePDData(PrizeWeights, PrizeID, TotalWeights);
        SetListToAllPDList();
        if (AllPDList.Count <= 0)
        {
            return;
        }
        MonoSingleton<UGUIManager>.Inst.OpenUI((int)eUINameType.WarriorGroupInfo);
    }

    private void SetIdList(List<ushort> IdList)
    {
        // The IDs are copied, so later changes to the caller's list do not reach this one.
        mWarriorIdList.Clear();
        for (int i = 0; i < IdList.Count; i++)
        {
            mWarriorIdList.Add(IdList[i]);
        }
    }

    private void FilterWarriorData(byte filterRarity = 0)
    {
        mWarriorData.Clear();
        for (int i = 0; i < mWarriorIdList.Count; i++)
        {
            sWarriorType data = new sWarriorType();
            data = GData.Inst.GetWarriorData(mWarriorIdList[i]);
            // Entries whose looked-up ID is 0 are skipped. Because filterRarity is at least 0,
            // rarity 0 is always dropped too, which lets GetRarityIdx use 0 as its "no rarity yet"
            // marker.
            if (data.ID == 0)
            {
                continue;
            }
            if (data.Rarity <= filterRarity)
            {
                continue;
            }
            mWarriorData.Add(data);
        }
        if (mWarriorData.Count > 1)
        {
            WarriorDataSort();
        }
        // Runs even when the list is empty, so the row list is cleared in that case as well.
        GetRarityIdx();
    }

    private void WarriorDataSort()
    {
        GroupWarriorComparer comparer = new GroupWarriorComparer();
        mWarriorData.Sort(comparer);
    }

    //每種等級由左至右，上至下顯示，每排最多8個同稀有度的單位
    private void GetRarityIdx()
    {
        byte Rarity = 0;
        int TempIdx = 0;
        int Num = 0;
        ClearRowList();
        // Example: ten rarity-5 warriors followed by two rarity-4 ones give rows starting at 0, 8
        // and 10. At the ninth rarity-5 warrior, Num = 8 - 0 = 8, which opens a row; the first
        // rarity-4 warrior opens another.
        for (int i = 0; i < mWarriorData.Count; i++)
        {
            if (Rarity == 0)
            {
                Rarity = mWarriorData[i].Rarity;
                TempIdx = 0;
                RowBeginIdx.Add(TempIdx);
                continue;
            }
            if (Rarity == mWarriorData[i].Rarity)
            {
                Num = i - TempIdx;
                if (Num == 0)
                {
                    continue;
                }
                if (Num >= 8)
                {
                    TempIdx = i;
                    RowBeginIdx.Add(TempIdx);
                    continue;
                }
                continue;
            }
            Rarity = mWarriorData[i].Rarity;
            TempIdx = i;
            RowBeginIdx.Add(TempIdx);
        }
    }

    public void ProcessPDData(int SeekWeights, byte SeekKind, int PrizeWeights, ushort PrizeID) 
    {
        mSeekPDList.Clear();
        mPrizePDList.Clear();
        // Both ratios share one denominator, so they add up to 1. With both weights 0 the float
        // division gives NaN. This path neither skips a zero-weight section nor rebuilds AllPDList
        // or the rows.
        SeekPercent = (float)SeekWeights / (SeekWeights + PrizeWeights);
        PrizePercent = (float)PrizeWeights / (SeekWeights + PrizeWeights);
        SetSeekWarriorData((float)SeekPercent, SeekKind);
        SetPrizeData((float)PrizePercent, PrizeID);
        ProbabilityDataSort(ref mSeekPDList);
        ProbabilityDataSort(ref mPrizePDList);
    }

    public void ProcessSeekPDData(int SeekWeights, byte SeekKind, float TotalWeights)
    {
        mSeekPDList.Clear();
        // A zero weight leaves the section empty, and SeekPercent keeps its previous value.
        if (SeekWeights == 0)
        {
            return;
        }
        SeekPercent = SeekWeights / TotalWeights;
        SetSeekWarriorData((float)SeekPercent, SeekKind);
        ProbabilityDataSort(ref mSeekPDList);
    }

    public void ProcessPrizePDData(int PrizeWeights, ushort PrizeID, float TotalWeights)
    {
        mPrizePDList.Clear();
        if (PrizeWeights == 0)
        {
            return;
        }
        PrizePercent = PrizeWeights / TotalWeights;
        SetPrizeData((float)PrizePercent, PrizeID);
        ProbabilityDataSort(ref mPrizePDList);
    }

    public void SetListToAllPDList()
    {
        ClearRowList();
        AllPDList.Clear();
        int Rarity = 0;
        int TempIdx = 0;
        int Num = 0;
        // -1 marks a section with no entries.
        SeekPDListRowIdx = -1;
        PrizePDListRowIdx = -1;
        if (mSeekPDList.Count > 0)
        {
            SeekPDListRowIdx = TempIdx;
            for (int i = 0; i < mSeekPDList.Count; i++)
            {
                // The rarity, row start and count are passed by ref, so row tracking carries over
                // from one entry to the next.
                SetRowBeginIdx(ref Rarity, ref TempIdx, ref Num, i, mSeekPDList[i]);
                AllPDList.Add(mSeekPDList[i]);
            }
        }
        if (mPrizePDList.Count > 0)
        {
            Rarity = 0;
            // The prize section starts one past the current end, leaving a gap index between the
            // two sections; when no recruit entries precede it, the prize section starts at zero.
            TempIdx = AllPDList.Count == 0 ? 0 : AllPDList.Count + 1;
            Num = 0;
            PrizePDListRowIdx = TempIdx;
            // idx is incremented before use, so the first prize entry gets Count + 1, matching
            // TempIdx. The prize row indices therefore run one higher than the entries' positions
            // in AllPDList. With no seek entries, idx starts at -1 and the first entry gets 0.
            int idx = AllPDList.Count == 0 ? -1 : AllPDList.Count;
            for (int i = 0; i < mPrizePDList.Count; i++)
            {
                idx++;
                SetRowBeginIdx(ref Rarity, ref TempIdx, ref Num, idx, mPrizePDList[i]);
                AllPDList.Add(mPrizePDList[i]);
            }
        }
    }

    private void SetRowBeginIdx(ref int RarityTemp, ref int RowBeginIdxTemp, ref int numTemp, int num, ProbabilityData data)
    {
        // First entry of a section: its first row opens at the section's start index.
        if (RarityTemp == 0)
        {
            RowBeginIdx.Add(RowBeginIdxTemp);
            RarityTemp = GetPDRarity(data);
            numTemp++;
            return;
        }
        if (RarityTemp == GetPDRarity(data))
        {
            // numTemp counts the entries in the current row, this one included. A ninth entry (num
            // - start + 1 = 9) opens a new row, so rows hold at most eight, as in GetRarityIdx.
            numTemp = num - RowBeginIdxTemp + 1;
            if (numTemp == 0)
            {
                return;
            }
            if (numTemp > 8)
            {
                RowBeginIdxTemp = num;
                RowBeginIdx.Add(RowBeginIdxTemp);
                return;
            }
            return;
        }
        // A change of rarity always opens a new row at this entry.
        RarityTemp = GetPDRarity(data);
        RowBeginIdxTemp = num;
        RowBeginIdx.Add(RowBeginIdxTemp);
    }

    private byte GetPDRarity(ProbabilityData data)
    {
        // Warrior entries group by the warrior's rarity; other rewards group by their ColorLv.
        if (data.warrior.ID != 0)
        {
            return data.warrior.Rarity;
        }
        return data.rewardInfo.ColorLv;
    }

    public void SetSeekWarriorData(double weightsRatio, byte seekKind)
    {
        List<sSeekWarrior> seekWarriorList = GData.Inst.GetSeekWarriorByKind(seekKind);
        // Each seek warrior's chance is its GoldProbability over the sum for this kind, scaled by
        // weightsRatio: a ratio of 0.3 and 20 out of 100 gives 0.06.
        int SumProbability = 0;
        for (int i = 0; i < seekWarriorList.Count; i++)
        {
            SumProbability += seekWarriorList[i].GoldProbability;
        }
        List<ProbabilityData> list = new List<ProbabilityData>();
        for (int i = 0; i < seekWarriorList.Count; i++)
        {
            sWarriorType war = GData.Inst.GetWarriorData(seekWarriorList[i].WarriorID);
            ProbabilityData PDData = ProcessData(weightsRatio, (int)seekWarriorList[i].GoldProbability, SumProbability, war);
            list.Add(PDData);
        }
        AddDataToList(ref mSeekPDList, list);
    }

    public void SetPrizeData(double weightsRatio, ushort PrizeID)
    {
        List<ProbabilityData> list = new List<ProbabilityData>();
        int SumProbability = 0;
        sPrizeType prize = GData.Inst.GetPrize(PrizeID);
        for (int i = 0; i < prize.Reward.Length; i++)
        {
            // Entries with these item IDs are left out of the denominator.
            if (prize.Reward[i].ItemID == 0 || prize.Reward[i].ItemID == 29 || prize.Reward[i].ItemID == 30)
                continue;
            SumProbability += prize.Reward[i].Probability;
        }
        for (int i = 0; i < prize.Reward.Length; i++)
        {
            switch (prize.Reward[i].ItemID)
            {
                // An entry with item ID 14 names another prize in Num. That prize is expanded
                // recursively, with the ratio scaled by this entry's share, and its entries reach
                // mPrizePDList before this prize's own entries.
                case 14:
                    SetPrizeData(weightsRatio * ((float)prize.Reward[i].Probability / (float)SumProbability), (ushort)prize.Reward[i].Num);
                    break;
            }
        }
        // Each returned entry is weighted against the same filtered sum computed above.
        var arry = Singleton<RewardSys>.Inst.GetRewardDataNoSort(prize.Reward);
        for (int i = 0; i < arry.Length; i++)
        {
            list.Add(ProcessData(weightsRatio, (int)arry[i].Probability, SumProbability, arry[i]));
        }
        AddDataToList(ref mPrizePDList, list);
    }

    private void AddDataToList(ref List<ProbabilityData> DataList, List<ProbabilityData> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            DataList.Add(list[i]);
        }
    }

    private void ProbabilityDataSort(ref List<ProbabilityData> data)
    {
        if (data.Count <= 0)
        {
            return;
        }
        ProbabilityComparer comparer = new ProbabilityComparer();
        data.Sort(comparer);
    }

    private void ClearRowList()
    {
        RowBeginIdx.Clear();
    }

    public int GetRowBeginIdx(int Row)
    {
        // Returns -1 for a row that GUtil.CheckIndex rejects.
        if (GUtil.CheckIndex(RowBeginIdx, Row))
        {
            return RowBeginIdx[Row];
        }
        return -1;
    }

    public sWarriorType GetWarriorData(int idx)
    {
        // Returns a default struct when the index is rejected; callers can detect it by its ID of
        // 0.
        if (GUtil.CheckIndex(mWarriorData, idx))
        {
            return mWarriorData[idx];
        }
        return default(sWarriorType);
    }

    public ProbabilityData GetProbabilityData(int idx)
    {
        // Returns a default ProbabilityData when the index is rejected.
        if (GUtil.CheckIndex(AllPDList, idx))
        {
            return AllPDList[idx];
        }
        return default(ProbabilityData);
    }

    private ProbabilityData ProcessData(double weightsRatio, int Probability, int sumProbability, sWarriorType war)
    {
        ProbabilityData temp = new ProbabilityData();
        temp.isWarrior = true;
        temp.warrior = war;
        // The float cast avoids integer division: ratio 0.7 and 10 out of 40 gives 0.175.
        temp.Probability = weightsRatio * ((float)Probability / sumProbability);
        return temp;
    }
    
    private ProbabilityData ProcessData(double weightsRatio, int Probability, int sumProbability, RewardSys.sRewardInfo info)
    {
        ProbabilityData temp = new ProbabilityData();
        temp.isWarrior = info.IsWarrior; 
        temp.rewardInfo = info;
        temp.Probability = weightsRatio * ((float)Probability / sumProbability);
        return temp;
    }
}
