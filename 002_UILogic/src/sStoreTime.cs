/// <summary>
/// Design-table record; StructReader.ReadsStoreTime fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sStoreTime
{
    public ushort Year;
    public byte Month;
    public byte Day;
    public byte Hour;
}
