/// <summary>
/// Design-table record; StructReader.ReadsFlagship fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sFlagship
{
    public ushort ID;
    public byte DisplayOrNot;
    public byte SortedOrder;
    public byte TypeOfInterface;
    public byte TypeOfTag;
    public byte ColourOfTag;
    public ushort ExhibitedItemID;
    public ushort SaledItemID;
    public byte DisplayDescriptionOrNot;
    public uint DescriptionID;
}
