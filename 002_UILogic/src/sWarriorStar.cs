/// <summary>
/// Design-table record; StructReader.ReadsWarriorStar fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sWarriorStar
{
    public byte ID;
    public ushort Addition;
    [ArrayLength(4)]
    public sRankItem[] Item;
}
