/// <summary>
/// Design-table record; StructReader.ReadsCelRectTransform fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sCelRectTransform
{
    public string Parent;
    public ushort Depth;
    public byte Anchor;
    public int PosX;
    public int PosY;
    public int Width;
    public int Height;
}
