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

    /// <summary>
    /// The loot as prize-reward lines, one per slot; boss loot carries no chance.
    /// </summary>
    public sPrizeReward[] GetLootData()
    {
        sPrizeReward[] loot = new sPrizeReward[Loot.Length];
        for (int i = 0; i < loot.Length; i++)
        {
            loot[i] = new sPrizeReward(true);
            loot[i].ItemID = Loot[i].ItemID;
            loot[i].Num = Loot[i].Num;
        }
        return loot;
    }
}
