/// <summary>
/// StoreSys: the stores an NPC keeps, opened when the player reaches him (NpcManager.NpcTrigInputEvent).
/// </summary>
public partial class StoreSys
{
    /// <summary>
    /// The store of the NPC's mode: the blacksmith's smithy and the merchant's grocery, each with the
    /// goods of the town it stands in (Store_C Kind: the scene's city, as the portable store takes
    /// it). Other NPCs keep none.
    /// </summary>
    public void OpenNpcStore(ENpcMode npcMode)
    {
        int city = Singleton<GData>.Inst.GetSceneData(Singleton<GPlayerData>.Inst.LocalSceneID).CityNo;
        switch (npcMode)
        {
            case ENpcMode.BlackSmith_Npc:
                OpenStoreUI(eStoreUI.Smithy, eSmithyNum.Buy, city);
                break;
            case ENpcMode.Merchant_Npc:
                OpenStoreUI(eStoreUI.Grocery, eGroceryNum.Buy, city);
                break;
        }
    }
}
