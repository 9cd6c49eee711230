/// <summary>
/// A tween play of the design table, keyed by its PlayID.
/// </summary>
public struct sTweenPlay
{
    public ushort PlayID;

    public sTweenPlay(ref sTweendPlayStorage data)
    {
        PlayID = data.PlayID;
    }
}
