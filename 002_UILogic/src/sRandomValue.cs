/// <summary>
/// Design-table record; StructReader.ReadsRandomValue fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sRandomValue
{
    public ushort ID;
    [ArrayLength(12)]
    public sBaseValue[] Value;
}
