/// <summary>
/// Design-table record; StructReader.ReadsCelRawImage fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sCelRawImage
{
    public string SpriteName;
    public sCelRectTransform Unit;
}
