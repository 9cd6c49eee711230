/// <summary>
/// Design-table record; StructReader.ReadsRandomName fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sRandomName
{
    public ushort ID;
    public string FirstName;
    public string BoyName;
    public string GirlName;
    public string SPNameA;
    public string SPNameB;
}
