/// <summary>
/// A portal of the design table: where it leads for each camp and how the target is searched.
/// </summary>
public struct sPortal
{
    public EPortalKind portalkind;
    public ushort SceneID;
    public int X;
    public int Y;
    public ushort SceneID_2;
    public int X_2;
    public int Y_2;
    public byte SearchKind;
    public ushort SceneIndex;

    public sPortal(ref sPortalStorage data)
    {
        portalkind = data.portalkind;
        SceneID = data.SceneID;
        X = data.X;
        Y = data.Y;
        SceneID_2 = data.SceneID_2;
        X_2 = data.X_2;
        Y_2 = data.Y_2;
        SearchKind = data.SearchKind;
        SceneIndex = data.SceneIndex;
    }
}
