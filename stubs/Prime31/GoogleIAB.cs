// Stand-in for Prime31's Google In-App Billing plug-in (GoogleIAB): answers unpaid.
/// <summary>
/// The billing calls. No store is reachable here: billing is reported unsupported, inventory
/// queries and purchases fail, and nothing is ever bought. Answers come through GoogleIABManager's
/// events, as the plug-in's do.
/// </summary>
public static class GoogleIAB
{
    public const string Unavailable = "Billing unavailable: no store on this machine";

    /// <summary>The store's response code for billing being unavailable.</summary>
    public const int BillingUnavailable = 3;

    public static void init(string publicKey)
    {
        GoogleIABManager.RaiseBillingNotSupported(Unavailable);
    }

    public static bool areSubscriptionsSupported()
    {
        return false;
    }

    public static void queryInventory(string[] skus)
    {
        GoogleIABManager.RaiseQueryInventoryFailed(Unavailable);
    }

    public static void purchaseProduct(string sku)
    {
        GoogleIABManager.RaisePurchaseFailed(Unavailable, BillingUnavailable);
    }

    public static void consumeProduct(string sku)
    {
        GoogleIABManager.RaiseConsumePurchaseFailed(Unavailable);
    }

    public static void unbindService()
    {
    }
}
