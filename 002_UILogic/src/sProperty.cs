/// <summary>
/// Design-table record; StructReader.ReadsProperty fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sProperty
{
    public ushort STR;
    public ushort INT;
    public ushort LED;
    public ushort POL;
    public ushort SEP;
}
