/// <summary>
/// Design-table record; StructReader.ReadsChapterBase fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sChapterBase : GetAllTextID
{
    public uint ID;
    public byte Rank;
    public byte Chapter;
    public byte Stage;
    public uint Name;
    public EChapterBaseDifficult Difficult;

    public uint[] GetAllTextID()
    {
        return new uint[] { Name };
    }
}
