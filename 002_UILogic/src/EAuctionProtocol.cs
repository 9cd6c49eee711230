public enum EAuctionProtocol
{
    C2GS_AUCTION_20,
    C2GS_AUCTION_10,
    C2GS_AUCTION_40,
    C2GS_AUCTION_30,
}
