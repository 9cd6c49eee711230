/// <summary>
/// The bool constructor ignores its flag and sets every string to empty and Price to 0.
/// default(sCashFlowInfo) leaves the strings null.
/// </summary>
public struct sCashFlowInfo
{
    public string Title;
    public string CurrencyCode;
    public int Price;
    public string PriceStr;
    public string ProductID;

    public sCashFlowInfo(bool flag)
    {
        Price = 0;
        PriceStr = string.Empty;
        ProductID = string.Empty;
        Title = string.Empty;
        CurrencyCode = string.Empty;
    }
}
