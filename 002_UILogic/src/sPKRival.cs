/// <summary>
/// A contest rival. Wire order, fixed for the server's answers: Idx, Name, Level, WarriorID,
/// EvoLv, Fight.
/// </summary>
public struct sPKRival
{
    public byte Idx;
    public string Name;
    public ushort Level;
    public ushort WarriorID;
    public byte EvoLv;
    public uint Fight;
}
