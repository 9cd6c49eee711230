/// <summary>
/// Design-table record; StructReader.ReadsCelSprite fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sCelSprite
{
    public string SpriteName;
    public byte SpriteType;
    public sCelRectTransform Unit;
}
