/// <summary>
/// Design-table record; StructReader.ReadsSimplebattleData fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sSimplebattleData
{
    public ushort NpcID;
    public ushort NpcValueID;
}
