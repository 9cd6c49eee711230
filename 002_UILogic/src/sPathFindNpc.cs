/// <summary>
/// Clear zeroes all six fields, giving the same value as default(sPathFindNpc).
/// </summary>
public struct sPathFindNpc
{
    public uint ManID;
    public ushort SceneID;
    public ushort SceneIndex;
    public byte SearchKind;
    public float X;
    public float Y;

    public void Clear()
    {
        ManID = 0;
        SceneID = 0;
        SceneIndex = 0;
        SearchKind = 0;
        X = 0f;
        Y = 0f;
    }
}
