/// <summary>
/// An ID and a level, both ushort, so each goes up to 65535.
/// </summary>
public struct sId2nLv
{
    public ushort Id;
    public ushort Lv;
}
