/// <summary>
/// Design-table record; StructReader.ReadsEquipmentSetValue fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sEquipmentSetValue
{
    public byte Kind01;
    public ushort Value01;
    public byte Kind02;
    public ushort Value02;
}
