/// <summary>
/// C2GS_AUCTION (42) is the MsgNo of the four AuctionSys slots in NetMsgTable.
/// </summary>
public enum EServiceProtocols
{
    C2GS_AUCTION = 42,
}
