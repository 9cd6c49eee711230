/// <summary>
/// Design-table record; StructReader.ReadsGrowItem fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sGrowItem
{
    public byte Lv;
    [ArrayLength(2)]
    public sGrowRate[] RateAy;
    [ArrayLength(5)]
    public sGrowItemData[] GrowDataAy;
    public byte unGrowKind;
    public byte unEvolutionKind;
    public ushort FamousExp;
    public byte FamousRate;
}
