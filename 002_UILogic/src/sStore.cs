/// <summary>
/// Design-table record; StructReader.ReadsStore fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sStore : GetAllTextID
{
    public ushort ID;
    public byte StoreNum;
    public ushort Kind;
    public byte Sort;
    public byte Open;
    public ushort ItemID;
    public byte Num;
    public ushort PriceKind;
    public int Pricing;
    public int Discount;
    public byte Bonus;
    public byte IconNum;
    public byte LimitKind;
    public ushort LimitSign;
    public ushort LimitStep;
    public byte BuyKind;
    public ushort BuySign;
    public byte BuyStep;
    public uint Explain;
    public byte TimeKind;
    [ArrayLength(2)]
    public sStoreTime[] TimeData;
    public ushort CheckPlayerLv;

    /// <summary>
    /// An empty row with its two time slots.
    /// </summary>
    public sStore(bool flag)
    {
        this = default(sStore);
        TimeData = new sStoreTime[2];
    }

    public uint[] GetAllTextID()
    {
        return new uint[] { Explain };
    }
}
