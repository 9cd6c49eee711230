/// <summary>
/// Uint text IDs of the kind GText.Get takes: 975012, 975013 and 975014.
/// </summary>
public static class eText
{
    public const uint ActionHint = 975013;
    public const uint Auction_Launch_PriceText = 975012;
    public const uint System_Error_7 = 975014;
}
