/// <summary>
/// Design-table record; StructReader.ReadsPathFindNpcStorage fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sPathFindNpcStorage
{
    public uint Prompt;
    public ushort SceneID;
    public int X;
    public int Y;
    public byte SearchKind;
    public ushort SceneIndex;
    public EMissionHUD Direction;
}
