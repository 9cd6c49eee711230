/// <summary>
/// ItemIdx and Max are ints, while Now is a byte, so 0 to 255.
/// </summary>
public struct sEatCard
{
    public ushort AddRate;
    public ushort CardIdx;
    public ushort Exp;
    public byte Genre;
    public ushort ItemID;
    public int ItemIdx;
    public int Max;
    public byte Now;
    public ushort WarriorID;
}
