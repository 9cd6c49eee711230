/// <summary>
/// StoreSys: the answer to a sale (3-4, SoldOutProtocalNormal from a store's sell page): result
/// byte (1 sold); when sold, the player's money after it (dword) and the bag slots the sale
/// changed (count byte, then real index word and sSaveItem each; an ID of 0 empties the slot).
/// </summary>
public partial class StoreSys
{
    public void RecMsg_Sold(ref TNetMsg Msg)
    {
        SoldOutFlag = false;
        if (TPacket.GetBufToByte(ref Msg.Value) != 1)
        {
            return;
        }
        Singleton<GPlayerData>.Inst.Money = TPacket.GetBufToDWord(ref Msg.Value);
        // The income is the selection's price, so it shows before the selection is cleared.
        bool storeOpen = MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.Store);
        if (storeOpen)
        {
            UI.ShowGetSoldOutText();
        }

        SetBagSlots(ref Msg);

        ClearSoldOut();
        Singleton<BagSys>.Inst.ClearMultiSelect();
        // The bag beside the store's sell page is refreshed; in another mode its InitUI may close it.
        if (storeOpen && MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.Bag))
        {
            Singleton<BagSys>.Inst.BagUI.RefreshScrollExtend();
        }
        if (storeOpen)
        {
            UI.RefreshCurrencyInfo();
            UI.SetSoldOutText();
        }
    }

    /// <summary>
    /// The bag slots an answer changed: count byte, then real index word and sSaveItem each; ID 0
    /// empties the slot.
    /// </summary>
    public void SetBagSlots(ref TNetMsg Msg)
    {
        byte count = TPacket.GetBufToByte(ref Msg.Value);
        for (int i = 0; i < count; i++)
        {
            ushort realIdx = TPacket.GetBufToWord(ref Msg.Value);
            sSaveItem saveItem = new sSaveItem(true);
            TPacket.GetBufToType(ref Msg.Value, ref saveItem);
            if (saveItem.ID == 0)
            {
                Singleton<GPlayerData>.Inst.DeletBagItem(realIdx);
                Singleton<ItemSys>.Inst.RemoveItemData(realIdx);
            }
            else
            {
                Singleton<GPlayerData>.Inst.SetBagItem(realIdx, saveItem);
                Singleton<ItemSys>.Inst.UpdateItemData(saveItem, realIdx);
            }
        }
    }
}
