/// <summary>
/// Design-table record; StructReader.ReadsDirtyWord fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sDirtyWord
{
    public ushort ID;
    public string DirtyWord;
    public byte Kind;
}
