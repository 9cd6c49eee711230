/// <summary>
/// Design-table record; StructReader.ReadsRankEffect fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sRankEffect
{
    public byte Kind;
    public ushort Value;
}
