/// <summary>
/// Design-table record; StructReader.ReadsAreaBoss fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sAreaBoss
{
    public ushort ID;
    public ushort NPCNumber;
    public byte Label;
    public ushort SceneNumber;
    [ArrayLength(5)]
    public sBossReward[] Loot;
}
