/// <summary>
/// Design-table record; StructReader.ReadsChapterBase fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sChapterBase
{
    public uint ID;
    public byte Rank;
    public byte Chapter;
    public byte Stage;
    public uint Name;
    public EChapterBaseDifficult Difficult;
}
