/// <summary>
/// Design-table record; StructReader.ReadsCelButton fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sCelButton
{
    public uint TextInfo;
    public string SpriteName;
    public byte SpriteType;
    public sCelRectTransform Unit;
}
