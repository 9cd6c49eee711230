/// <summary>
/// Design-table record; StructReader.ReadsGrowRate fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sGrowRate
{
    public ushort Rate;
    public byte ItemNum;
}
