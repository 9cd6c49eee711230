/// <summary>
/// Design-table record; StructReader.ReadsTranferTableStorage fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sTranferTableStorage
{
    public ushort ID;
    [ArrayLength(100)]
    public ushort[] mRow;
}
