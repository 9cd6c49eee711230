/// <summary>
/// Design-table record; StructReader.ReadsEffectColumn fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sEffectColumn
{
    public byte ID;
    public ushort Column1;
    public ushort Column2;
    public ushort Column3;
    public ushort Column4;
    public ushort Column5;
}
