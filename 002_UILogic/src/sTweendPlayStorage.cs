/// <summary>
/// Design-table record; StructReader.ReadsTweendPlayStorage fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sTweendPlayStorage
{
    public ushort SceneID;
    public ushort PlayID;
    public int TweenCount;
    [ArrayLength(30)]
    public sTweenedItem[] TweenAy;
}
