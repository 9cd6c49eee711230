/// <summary>
/// Design-table record; StructReader.ReadsSceneLimit fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sSceneLimit
{
    public uint ID;
    public ushort LimitLv;
    public ushort LimitFlag;
    public byte PlayShow;
    public uint LimitValue;
    public byte LimitParty;
    public byte CopyPeopleNum;
    public byte CopySceneNum;
    public byte ModelKind;
    public ushort Model1;
    public ushort Model2;
    public byte UseLightMove;
}
