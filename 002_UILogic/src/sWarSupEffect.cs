/// <summary>
/// Design-table record; StructReader.ReadsWarSupEffect fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sWarSupEffect
{
    public byte Kind;
    public ushort BaseValue;
    public ushort Value;
}
