/// <summary>
/// Design-table record; StructReader.ReadsSkillLight fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sSkillLight
{
    public ushort ID;
    public byte Space;
}
