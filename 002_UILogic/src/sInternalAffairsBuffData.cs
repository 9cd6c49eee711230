/// <summary>
/// Design-table record; StructReader.ReadsInternalAffairsBuffData fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sInternalAffairsBuffData
{
    public ushort mID;
    public byte mKind;
    [ArrayLength(5)]
    public sFeatures[] mValueAy;
}
