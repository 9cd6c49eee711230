/// <summary>
/// Design-table record; StructReader.ReadsBaseValue fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sBaseValue
{
    public byte Kind;
    public ushort UpBound;
    public ushort DnBound;
}
