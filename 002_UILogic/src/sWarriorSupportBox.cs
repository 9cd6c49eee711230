/// <summary>
/// ID and WarIdx are bytes, while Lv and Rank are signed ints.
/// </summary>
public struct sWarriorSupportBox
{
    public byte ID;
    public int Lv;
    public int Rank;
    public byte WarIdx;
}
