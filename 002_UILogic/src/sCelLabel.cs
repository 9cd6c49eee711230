/// <summary>
/// Design-table record; StructReader.ReadsCelLabel fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sCelLabel
{
    public uint TextInfo;
    public sCelRectTransform Unit;
}
