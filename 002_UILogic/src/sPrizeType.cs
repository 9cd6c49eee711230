/*
 * Prize table row: an ID, a required field count and twenty sPrizeReward entries.
 */
using System;

[System.Serializable]
public struct sPrizeType
{
    public ushort ID;             //編號
    public byte NeedField;            // 所需欄位

    [ArrayLength(20)]
    public sPrizeReward[] Reward;      // 每一單元獎品內容 物品編號、物品數量、機率
    public sPrizeType(bool flag)
    {
        ID = 0;
        NeedField = 0;
        // Twenty default entries, each with ItemID, Num and Probability all zero.
        Reward = new sPrizeReward[20];
    }

}
