/// <summary>
/// Design-table record; StructReader.ReadsNpcValue fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sNpcValue : GetAllTextID
{
    public ushort ID;
    public ushort Prize;
    public byte Group;
    public byte Job;
    public byte Arms;
    public ushort Level;
    public ushort AttrID;
    public ushort ExtraAttr;
    public byte PrizeRole;
    public ushort KeepBuff;
    public byte CatchRate;
    public ushort WarriorID;
    public ushort ComonAtk;
    [ArrayLength(10)]
    public sNpcSkill[] SkillAy;

    /// <summary>
    /// The record holds no text.
    /// </summary>
    public uint[] GetAllTextID()
    {
        return null;
    }
}
