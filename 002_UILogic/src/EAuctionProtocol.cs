/// <summary>
/// Auction request codes; each value is the number in its name.
/// </summary>
public enum EAuctionProtocol
{
    C2GS_AUCTION_20 = 20,
    C2GS_AUCTION_10 = 10,
    C2GS_AUCTION_40 = 40,
    C2GS_AUCTION_30 = 30,
}
