/// <summary>
/// Design-table record; StructReader.ReadsMissionCondition fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sMissionCondition
{
    public ushort FlagID;
    public int TitleID;
    public int TaskID;
    public EMission Kind;
    public ushort Lv;
    public byte Kind2;
    public byte Num;
    public ushort TimeFlag;
    public ushort CompleteFlag;
    public ushort PresetFlag;
}
