/// <summary>
/// Design-table record; StructReader.ReadsCelItem fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sCelItem
{
    public string SpriteName;
    public byte SpriteType;
    public sCelRectTransform Unit;
}
