/// <summary>
/// Design-table record; StructReader.ReadsGrowItemData fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sGrowItemData
{
    public byte ItemRate;
    public byte ItemNum;
    public uint GetValue;
    public uint NeedValue;
    public uint MoneyCost;
    public ushort Coefficient;
}
