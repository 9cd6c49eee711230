/// <summary>
/// AuctionSys's 42-40 answer (a page of the auction): the items on sale and then the player's
/// own (count byte, sAuctionData each, for both).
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
    }
}
