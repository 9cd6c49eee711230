/// <summary>
/// Design-table record; StructReader.ReadDiaryStorage fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct DiaryStorage
{
    public ushort ID;
    public byte Chapter;
    public ushort FlagID;
}
