/// <summary>
/// Design-table record; StructReader.ReadsRankType fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sRankType : GetAllTextID
{
    public ushort ID;
    public byte OfficeType;
    public byte OfficeLevel;
    public uint StringNum;
    [ArrayLength(3)]
    public sRankEffect[] Prop;
    [ArrayLength(4)]
    public sRankItem[] Item;
    public byte Lvlimit;

    public uint[] GetAllTextID()
    {
        return new uint[] { StringNum };
    }
}
