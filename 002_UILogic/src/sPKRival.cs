public struct sPKRival
{
    public byte EvoLv;
    public uint Fight;
    public byte Idx;
    public ushort Level;
    public string Name;
    public ushort WarriorID;
}
