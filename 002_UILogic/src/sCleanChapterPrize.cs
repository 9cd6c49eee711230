/// <summary>
/// Design-table record; StructReader.ReadsCleanChapterPrize fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sCleanChapterPrize
{
    public uint ID;
    public ushort NormalPrize;
    public ushort HardPrize;
    public ushort HellPrize;
    public ushort NormalPrizeFlagID;
    public ushort HardPrizedFlagID;
    public ushort HellPrizeFlagID;
}
