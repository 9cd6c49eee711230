/// <summary>
/// Two ushort values, ABreak and APoint, each 0 to 65535.
/// </summary>
public struct sEquipSpValue
{
    public ushort ABreak;
    public ushort APoint;
}
