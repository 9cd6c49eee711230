/// <summary>
/// Design-table record; StructReader.ReadsRankItem fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sRankItem
{
    public ushort ID;
    public byte Num;
}
