/*
 * Turns a set of prize rewards into display rows of item name, amount and drop-rate percentage,
 * kept in PrizeDropRates for a rates UI that this class opens and closes. Rewards come either from
 * a given list or from the prize table for a reward ID. In both cases entries with item ID 0 are
 * dropped before SetRates builds the rows.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DropRateSys : Singleton<DropRateSys>
{
    /// <summary>
    /// Rebuilt from scratch by each SetRewards call.
    /// </summary>
    private List<sPrizeDropRate> mPrizeDropRates = new List<sPrizeDropRate>();
    List<sPrizeReward> mPrizeData = new List<sPrizeReward>();

    public List<sPrizeDropRate> PrizeDropRates
    {
        get { return mPrizeDropRates; }
    }

    public void SetRewards(List<sPrizeReward> data)
    {
        mPrizeData.Clear();
        for (int i = 0; i < data.Count; i++)
        {
            if (data[i].ItemID != 0)
                mPrizeData.Add(data[i]);
        }

        SetRates(mPrizeData);
    }

    public void SetRewards(ushort RewardID)
    {
        mPrizeData.Clear();
        sPrizeType data = Singleton<GData>.Inst.GetPrize(RewardID);

        for (int i = 0; i < data.Reward.Length; i++)
        {
            if (data.Reward[i].ItemID != 0)
                mPrizeData.Add(data.Reward[i]);
        }

        SetRates(mPrizeData);
    }

    /// <summary>
    /// Each rate is that entry's probability over the sum of all passed-in probabilities;
    /// probabilities 1 and 3 give 25 and 75. A probability of 0 shows as 100. The struct is reused,
    /// and adding it to the list stores a copy.
    /// </summary>
    void SetRates(List<sPrizeReward> prizeData)
    {
        mPrizeDropRates.Clear();

        sPrizeDropRate newPrize = new sPrizeDropRate();
        var totalFactor = SumProbabilityFactor(prizeData.ToList());

        for (int i = 0; i < prizeData.Count; i++)
        {
            // Entries with no item or a zero amount get no row, but their probability still counts
            // toward totalFactor.
            if (prizeData[i].ItemID == 0 || prizeData[i].Num == 0)
                continue;

            if (prizeData[i].ItemID == GUtil.ToUshort(eSpecialReward.Flag) ||
               prizeData[i].ItemID == GUtil.ToUshort(eSpecialReward.DynamicFlag) ||
                prizeData[i].ItemID == GUtil.ToUshort(eSpecialReward.EmptyItem))
                continue;

            // For warrior rewards, Num holds the warrior ID, so the name comes from warrior data
            // and the amount is 1.
            if (prizeData[i].ItemID == GUtil.ToUshort(eSpecialReward.Warrior))
            {
                newPrize.Name = GText.Get(Singleton<GData>.Inst.GetWarriorData((ushort)prizeData[i].Num).Name);
                newPrize.Amount = 1;
            }
            else
            {
                newPrize.Name = GText.Get(Singleton<GData>.Inst.GetItemType(prizeData[i].ItemID).Name);
                newPrize.Amount = prizeData[i].Num;
            }

            if (prizeData[i].Probability == 0)
            {
                newPrize.DropRate = 100f;
            }
            else
            {
                newPrize.DropRate = (float)(prizeData[i].Probability) / (float)totalFactor * 100f;
            }

            mPrizeDropRates.Add(newPrize);
        }
    }

    ushort SumProbabilityFactor(List<sPrizeReward> prizeData)
    {
        ushort factor = 0;
        for (int i = 0; i < prizeData.Count; i++)
        {
            factor += prizeData[i].Probability;
        }

        return factor;
    }

    /// <summary>
    /// Returns a new sorted list and leaves the input unchanged.
    /// </summary>
    List<sPrizeDropRate> SortByDropRate(List<sPrizeDropRate> prizeData, bool decending)
    {
        if (decending)
            return prizeData.OrderByDescending(x => x.DropRate).ToList();
        return prizeData.OrderBy(x => x.DropRate).ToList();
    }

    public void OpenRatesUI()
    {
        MonoSingleton<UGUIManager>.Inst.OpenUI(EUINum.Rates);
    }

    public void CloseRatesUI()
    {
        MonoSingleton<UGUIManager>.Inst.CloseUI(EUINum.Rates);
    }

    public struct sPrizeDropRate
    {
        public string Name;
        public uint Amount;
        public float DropRate;

        public sPrizeDropRate
            (
            string name, uint amount, float dropRate = 0f

            )
        {
            Name = name;
            Amount = amount;
            DropRate = dropRate;
        }
    }

    /// <summary>
    /// Item IDs that SetRates treats specially: flags and the empty item are skipped, and warriors
    /// are looked up by Num.
    /// </summary>
    private enum eSpecialReward
    {
        InsideBox = 14,
        Warrior = 15,
        Flag = 29,
        DynamicFlag = 30,
        EmptyItem = 65535,
    }
}
