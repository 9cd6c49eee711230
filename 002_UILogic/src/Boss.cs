/// <summary>
/// Boss 獎勵
/// </summary>
[System.Serializable]
public struct sBossReward
{
    /// <summary>
    /// Item ID of the reward; GetPrizeReward copies it into sPrizeReward.ItemID unchanged.
    /// </summary>
    public ushort ItemID;
    public uint Num;

    public sBossReward(bool flag)
    {
        ItemID = 0;
        Num = 0;
    }
}

/// <summary>
/// 世界Boss
/// </summary>
[System.Serializable]
public struct sBoss
{
    public ushort ID;             //編號

    public ushort CoordinateID;   //座標參照地圖編號

    public byte Tag;              //標誌(屬性標示用)

    public byte SortIdx;          //排名- 客戶端用於對照排名(每日重置)

    /// <summary>
    /// The sBoss(bool) constructor allocates exactly five entries to match this length, and
    /// GetPrizeReward returns one reward per entry.
    /// </summary>
    [ArrayLength(5)]
    public sBossReward[] PrizeAy; // 物品編號、物品數量

    public sBoss(bool value)
    {
        ID = 0;
        CoordinateID = 0;
        Tag = 0;
        SortIdx = 0;
        PrizeAy = new sBossReward[5];
    }

    /// <summary>
    /// Builds a new array the same length as PrizeAy and copies ItemID and Num from each entry.
    /// Probability stays 0 from the sPrizeReward(bool) constructor, so {ItemID 7, Num 3} becomes
    /// {7, 3, 0}. On a default sBoss, PrizeAy is null and reading its Length throws
    /// NullReferenceException.
    /// </summary>
    public sPrizeReward[] GetPrizeReward()
    {
        sPrizeReward[] PrizeReward = new sPrizeReward[PrizeAy.Length];
        for (int i = 0; i < PrizeReward.Length; i++)
        {
            PrizeReward[i] = new sPrizeReward(true);
            PrizeReward[i].ItemID = PrizeAy[i].ItemID;
            PrizeReward[i].Num = PrizeAy[i].Num;
        }
        return PrizeReward;
    }
}
