/*
 * Item data. sItemType is an item table row with text IDs, base values, add-on attributes, a
 * feature block, source text IDs and sale and flag fields. Its arrays are sized from GConst
 * constants. GetAllTextID flattens every text ID, including the three source entries, into one
 * array. sPrizeReward is one prize entry: item, amount and probability.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public struct sItemType : GetAllTextID
{
    public ushort ID;             //編號
    public uint Name;          //名稱
    public uint KindNo;        //種類名稱
    public byte Kind;             //物品、裝備、材料、卷軸、資訊
    public byte ColorLv;          //顏色
    public ushort LimitLV;           //裝備等級
    public byte MosaicNum;        //開孔數
    public byte NumStack;         //可堆疊數 0:為裝備或消耗品 x:typeId - x = 可堆疊數

    [ArrayLength(2)]
    public sBaseValue[] BaseValueAy;  //基礎值1,2

    [ArrayLength(4)]
    public sAddAttr[] AddAttrAy;  //屬性增益值, ID = 255為空
    public sFeatures Feature;     //獨特屬性

    public ushort RandomNum;         //隨機值

    public ushort Speed;             //裝備使用速度

    [ArrayLength(3)]
    public uint[] Source;     //取得來源

    public ushort SetOfEquip;        //套裝類型

    public ushort WeaponKind;        //武器種類

    public uint SellMoney;     //販賣的金錢
    public ushort PicNo;             //圖片編號
    public uint SimpleExlpainNo;     //簡單說明編號
    public uint ExplainNo;     //說明編號
    public ushort BitAy;             //bit欄位:1--可丟棄,2--可變賣,3--才能交易

    public sItemType(bool flag)
    {
        ID = 0;
        Name = 0;
        KindNo = 0;
        Kind = 0;
        ColorLv = 0;
        LimitLV = 0;
        MosaicNum = 0;
        NumStack = 0;

        // These array lengths come from GConst rather than the ArrayLength literals. GetAllTextID
        // reads Source[0..2] directly, so MAX_ITEM_SOURCE must be at least 3 or that loop throws
        // IndexOutOfRangeException.
        BaseValueAy = new sBaseValue[(int)GConst.MAX_ITEM_BASEVALUE];
        AddAttrAy = new sAddAttr[(int)GConst.MAX_ITEM_ADD_ATTR];
        Feature = new sFeatures();

        Source = new uint[(int)GConst.MAX_ITEM_SOURCE];

        RandomNum = 0;
        Speed = 0;
        SetOfEquip = 0;
        WeaponKind = 0;
        SellMoney = 0;
        PicNo = 0;
        SimpleExlpainNo = 0;
        ExplainNo = 0;
        BitAy = 0;
    }

    /// <summary>
    /// Returns seven IDs in fixed order: Name, KindNo, Source[0], Source[1], Source[2],
    /// SimpleExlpainNo, ExplainNo. Zero IDs are kept, and the result is never null. On a default
    /// struct, Source is null and the loop throws.
    /// </summary>
    public uint[] GetAllTextID()
    {
        List<uint> list = new List<uint>();
        list.Add(Name);
        list.Add(KindNo);
        for (int i = 0; i < 3; i++)
            list.Add(Source[i]);
        list.Add(SimpleExlpainNo);
        list.Add(ExplainNo);

        return (list.Count > 0) ? list.ToArray() : null;
    }
}

[System.Serializable]
public struct sPrizeReward
{
    public ushort ItemID;
    public uint Num;
    public ushort Probability;

    /// <summary>
    /// All three fields start at zero; sBoss.GetPrizeReward relies on this to leave Probability at
    /// 0.
    /// </summary>
    public sPrizeReward(bool flag)
    {
        ItemID = 0;
        Num = 0;
        Probability = 0;
    }

}
