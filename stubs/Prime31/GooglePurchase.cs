// Stand-in for Prime31's Google In-App Billing purchase record (GooglePurchase).
public class GooglePurchase
{
    public string orderId;
    public string productId;
    public string originalJson;
    public string signature;
}
