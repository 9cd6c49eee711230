/// <summary>
/// Design-table record; StructReader.ReadsPrestigeExpType fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sPrestigeExpType
{
    public ushort Level;
    public uint Prestige;
    public uint Exp;
    public uint PrestigeBase;
    public uint ExpBase;
    public uint CoinBase;
    public uint Grow;
    public uint PkExp;
}
