/// <summary>
/// A warrior reduced to a ushort ID and a byte Rank.
/// </summary>
public struct sSimpleWarrior
{
    public ushort ID;
    public byte Rank;
}
