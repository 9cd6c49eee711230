/// <summary>
/// Design-table record; StructReader.ReadsDateForm fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sDateForm
{
    public ushort Year;
    public byte Month;
    public byte Day;
}
