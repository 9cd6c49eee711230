/*
 * Orders probability entries so that higher grades come first. Two warrior entries compare by
 * rarity. A warrior and a reward compare the warrior's rarity against the reward's ColorLv, then
 * the counts, and on a full tie the warrior goes first. Two reward entries compare ColorLv, then
 * the isWarrior flag, then Kind, then Num. GroupWarriorComparer sorts warriors alone by rarity,
 * highest first.
 */
using System.Collections.Generic;

/// <summary>
/// 機率資料
/// </summary>
public struct ProbabilityData
{
    public bool isWarrior;
    public sWarriorType warrior;
    public RewardSys.sRewardInfo rewardInfo;
    public double Probability;

    /// <summary>
    /// 是否為角色類型
    /// </summary>
    public bool isWarriorType()
    {
        // An entry counts as a warrior only when its warrior ID is nonzero. The separate isWarrior
        // flag is not consulted here.
        return warrior.ID != 0;
    }
}

/// <summary>
/// 角色依稀有度排序
/// </summary>
public class GroupWarriorComparer : IComparer<sWarriorType>
{
    public int Compare(sWarriorType x, sWarriorType y)
    {
        // Returning -1 for the higher rarity makes a sort place rarer warriors first. Equal
        // rarities return 0.
        if (x.Rarity > y.Rarity)
            return -1;
        if (x.Rarity == y.Rarity)
            return 0;
        return 1;
    }
}

/// <summary>
/// 機率資料排序
/// </summary>
public class ProbabilityComparer : IComparer<ProbabilityData>
{
    private List<ushort> CardList = new List<ushort> { 5476, 5477, 5478, 5479 };

    public int Compare(ProbabilityData x, ProbabilityData y)
    {
        bool xIsType = x.isWarriorType();
        bool yIsType = y.isWarriorType();

        //皆為角色
        if (xIsType && yIsType)
        {
            if (x.warrior.Rarity == y.warrior.Rarity)
                return 0;
            return x.warrior.Rarity > y.warrior.Rarity ? -1 : 1;
        }

        //其中之一為角色
        if (xIsType || yIsType)
        {
            // whoWarriorType records the warrior's side (1 for x, 2 for y), and the warrior side
            // keeps Num at 1. Example: x is a warrior of rarity 4, and y is a reward with ColorLv
            // 4 and Num 3. The rarities tie, then 1 < 3, so the method returns 1 and y comes
            // first.
            byte whoWarriorType = 0;
            byte xRarity = 0;
            uint xNum = 1u;
            WhoIsWarriorType(ref x, ref xRarity, ref xNum, ref whoWarriorType, 1);
            byte yRarity = 0;
            uint yNum = 1u;
            WhoIsWarriorType(ref y, ref yRarity, ref yNum, ref whoWarriorType, 2);

            if (xRarity != yRarity)
                return xRarity > yRarity ? -1 : 1;
            if (xNum != yNum)
                return xNum > yNum ? -1 : 1;
            if (whoWarriorType == 1)
                return -1;
            if (whoWarriorType == 2)
                return 1;
            return 0;
        }

        //皆為獎勵
        if (x.rewardInfo.ColorLv != y.rewardInfo.ColorLv)
            return x.rewardInfo.ColorLv > y.rewardInfo.ColorLv ? -1 : 1;

        // Among rewards of equal ColorLv, entries whose isWarrior is false come before those where
        // it is true.
        if (x.isWarrior != y.isWarrior)
            return x.isWarrior ? 1 : -1;

        // A lower Kind sorts first here, unlike the descending order used for ColorLv and Num.
        if (x.rewardInfo.Kind != y.rewardInfo.Kind)
            return x.rewardInfo.Kind > y.rewardInfo.Kind ? 1 : -1;

        // Higher count sorts first; equal counts return 0.
        if (x.rewardInfo.Num == y.rewardInfo.Num)
            return 0;
        return x.rewardInfo.Num > y.rewardInfo.Num ? -1 : 1;
    }

    /// <summary>
    /// 取得排序用的稀有度與數量
    /// </summary>
    private void WhoIsWarriorType(ref ProbabilityData data, ref byte Rarity, ref uint Num, ref byte whoWarriorType, byte Idx)
    {
        // Only the warrior side writes whoWarriorType. The reward side fills Rarity from ColorLv
        // and overwrites the caller's Num.
        if (data.isWarriorType())
        {
            Rarity = data.warrior.Rarity;
            whoWarriorType = Idx;
        }
        else
        {
            Rarity = data.rewardInfo.ColorLv;
            Num = data.rewardInfo.Num;
        }
    }
}
