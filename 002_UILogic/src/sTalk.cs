/// <summary>
/// Design-table record; StructReader.ReadsTalk fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sTalk
{
    public uint ID;
    [ArrayLength(30)]
    public sSpeak[] Speak;
}
