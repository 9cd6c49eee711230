/// <summary>
/// Design-table record; StructReader.ReadsFeatures fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sFeatures
{
    public byte Kind;
    public ushort Value;
}
