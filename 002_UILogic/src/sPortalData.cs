/// <summary>
/// A move flag, a ushort portal index and a uint prize.
/// </summary>
public struct sPortalData
{
    public bool isSelectMove;
    public ushort portalIndex;
    public uint prize;
}
