/// <summary>
/// Design-table record; StructReader.ReadsBstring fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sBstring
{
    public EBstringKind Kind;
    public uint StringBaseId;
}
