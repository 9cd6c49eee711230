/// <summary>
/// Design-table record; StructReader.ReadsSpeak fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sSpeak
{
    public ESpeaker Speaker;
    public EActNumber Act;
    public byte Mode;
    public EModelLocation Location;
    [ArrayLength(7)]
    public uint[] TextID;
}
