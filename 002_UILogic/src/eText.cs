public static class eText
{
    public const uint ActionHint = 0;
    public const uint Auction_Launch_PriceText = 1;
    public const uint System_Error_7 = 2;
}
