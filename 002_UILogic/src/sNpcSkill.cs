/// <summary>
/// Design-table record; StructReader.ReadsNpcSkill fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sNpcSkill
{
    public ushort ID;
    public byte MsgTime;
    public uint MsgNo;
}
