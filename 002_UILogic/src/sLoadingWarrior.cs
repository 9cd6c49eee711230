/// <summary>
/// Design-table record; StructReader.ReadsLoadingWarrior fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sLoadingWarrior
{
    public byte ID;
    public byte TexID;
    public ushort WarriorID;
}
