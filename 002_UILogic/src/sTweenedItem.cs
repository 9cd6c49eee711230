/// <summary>
/// Design-table record; StructReader.ReadsTweenedItem fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sTweenedItem
{
    public ushort Sceneindex;
    public ushort targetindex;
    public int duration;
    public int x1;
    public int y1;
    public int z1;
    public int x2;
    public int y2;
    public int z2;
    public ETweenTargetKind RoleKind;
    public ETweenTargetKind TargetKind;
    public ETweenActionKind TweenActionKind;
    public ETweenActionCustomKind TweenActionCustomKind;
    public ETweenAddKind AddKind;
    [ArrayLength(10)]
    public int[] param;

    /// <summary>
    /// A copy whose param array is its own.
    /// </summary>
    public sTweenedItem(sTweenedItem item)
    {
        this = item;
        param = item.param == null ? null : (int[])item.param.Clone();
    }
}
