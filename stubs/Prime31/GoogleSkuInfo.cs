// Stand-in for Prime31's Google In-App Billing product record (GoogleSkuInfo).
public class GoogleSkuInfo
{
    public string title;
    public string price;
    public string type;
    public string description;
    public string productId;
    public long priceAmountMicros;
    public string priceCurrencyCode;
}
