/*
 * General-visit table row: the visit kind, the general, the level, VIP, time and town
 * requirements, an item and two text IDs. GetAllTextID returns those two text IDs.
 */
using System.Collections.Generic;

[System.Serializable]
public struct sSeekWarrior : GetAllTextID
{
    public ushort ID;        //編號
    public byte Kind;      //探訪類型
    public ushort WarriorID; //武將ID
    public byte IsHide;    //是否隱藏
    public ushort LimitValue;//出現條件值
    public ushort Lv;        //需求等級
    public byte VipLv;     //需求Vip等級
    public byte Time;      //需求時間 1:根據探訪劇情自動計算
    public byte Need;      //需求城鎮
    public ushort GoldProbability;//出現條件值的相反
    public ushort ItemID;      //物品ID
    public uint giftHint;  //武將對白
    public uint giftGet;   //武將給予
    public ushort Parm;

    public sSeekWarrior(bool flag)
    {
        ID = 0;
        Kind = 0;
        WarriorID = 0;
        IsHide = 0;
        LimitValue = 0;
        Lv = 0;
        VipLv = 0;
        Time = 0;
        Need = 0;
        GoldProbability = 0;
        ItemID = 0;
        giftHint = 0;
        giftGet = 0;
        Parm = 0;
    }

    /// <summary>
    /// Returns [giftHint, giftGet] in that order; both are always present, so the result is never
    /// null.
    /// </summary>
    public uint[] GetAllTextID()
    {
        List<uint> list = new List<uint>();
        list.Add(giftHint);
        list.Add(giftGet);
        return (list.Count > 0) ? list.ToArray() : null;
    }
}
