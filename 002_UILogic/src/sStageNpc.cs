/// <summary>
/// Design-table record; StructReader.ReadsStageNpc fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sStageNpc
{
    public ushort ID;
    public ushort NpcValueID;
    public uint DeadEvent;
    public uint Attack;
    public uint MagicAtk;
    public uint MaxHP;
    public uint Defense;
    public ushort Speed;
}
