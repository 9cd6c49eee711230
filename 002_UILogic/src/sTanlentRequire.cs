/// <summary>
/// Design-table record; StructReader.ReadsTanlentRequire fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sTanlentRequire
{
    public byte Id;
    public byte Lv;
}
