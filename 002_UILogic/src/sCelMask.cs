/// <summary>
/// Design-table record; StructReader.ReadsCelMask fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sCelMask
{
    public string SpriteName;
    public sCelRectTransform Unit;
}
