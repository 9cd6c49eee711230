/// <summary>
/// Design-table record; StructReader.ReadsMissionPrize fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sMissionPrize
{
    public ushort ItemID;
    public uint Num;
    public byte Kind;
}
