/// <summary>
/// Design-table record; StructReader.ReadsMineBattle fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sMineBattle
{
    public byte typeRate;
    public ushort DaySimpleBattleID;
    public ushort NightSimpleBattleID;
}
