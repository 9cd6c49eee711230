/// <summary>
/// Design-table record; StructReader.ReadsServer fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sServer
{
    public ushort ID;
    public byte Kind;
    public string Name;
    public string IP;
    public string PORT;
}
