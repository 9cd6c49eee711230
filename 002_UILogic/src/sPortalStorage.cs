/// <summary>
/// Design-table record; StructReader.ReadsPortalStorage fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sPortalStorage
{
    public ushort ID;
    public EPortalKind portalkind;
    public ushort SceneID;
    public int X;
    public int Y;
    public ushort SceneID_2;
    public int X_2;
    public int Y_2;
    public uint Facedirection;
    public byte SearchKind;
    public ushort SceneIndex;
}
