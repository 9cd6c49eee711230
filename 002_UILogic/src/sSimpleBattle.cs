/// <summary>
/// Design-table record; StructReader.ReadsSimpleBattle fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sSimpleBattle
{
    public ushort BattleID;
    public uint EventID;
    [ArrayLength(4)]
    public sSimplebattleData[] BattleData;
}
