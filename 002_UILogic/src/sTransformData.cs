/// <summary>
/// Design-table record; StructReader.ReadsTransformData fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sTransformData
{
    public int X;
    public int Y;
    public int Z;
}
