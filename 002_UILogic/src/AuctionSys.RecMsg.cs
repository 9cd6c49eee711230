/// <summary>
/// AuctionSys's answers. 42-40 (a page of the auction): the items on sale and then the player's
/// own (count byte, sAuctionData each, for both). 42-10 (launch), 42-20 (take back) and 42-30
/// (buy): result byte (1 done, else nothing follows); the currency paid (value kind byte, new
/// balance dword); the bag slots changed (count byte, then real index word and sSaveItem each; ID 0
/// empties the slot); then the lists as 42-40.
/// </summary>
public partial class AuctionSys
{
    public void RecMsg_Inquire(ref TNetMsg Msg)
    {
        sAuctionData[] saleAy = TPacket.GetBufToTypeAy<sAuctionData>(ref Msg.Value);
        sAuctionData[] launchAy = TPacket.GetBufToTypeAy<sAuctionData>(ref Msg.Value);
        AuctionDataList.Clear();
        for (int i = 0; i < saleAy.Length; i++)
        {
            SetAuctionData(saleAy[i]);
        }
        LaunchDataList.Clear();
        for (int i = 0; i < launchAy.Length; i++)
        {
            SetLaunchData(i, launchAy[i]);
        }
        LaunchDataSort();
        // The open page shows the lists the answer brought.
        if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.Auction) && UI.SwitchUI != null)
        {
            UI.SwitchUI.InitData();
        }
    }

    public void RecMsg_Trade(ref TNetMsg Msg)
    {
        if (TPacket.GetBufToByte(ref Msg.Value) != 1)
        {
            return;
        }
        byte valueKind = TPacket.GetBufToByte(ref Msg.Value);
        Singleton<StoreSys>.Inst.SetItemValue(valueKind, TPacket.GetBufToDWord(ref Msg.Value));
        Singleton<StoreSys>.Inst.SetBagSlots(ref Msg);
        MainSelectIdx = -1;
        RecMsg_Inquire(ref Msg);
    }
}
