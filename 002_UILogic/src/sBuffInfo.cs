/// <summary>
/// A buff with its type, CD, level, totals and the AtkCID and AtkWID bytes.
/// </summary>
public struct sBuffInfo
{
    public sBuffType Buff;
    public ushort CD;
    public byte AtkCID;
    public byte AtkWID;
    public ushort Lv;
    public sTotalInfo Total;
}
