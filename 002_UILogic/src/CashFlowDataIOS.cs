/// <summary>
/// App Store settings: product IDs per region, and the top-up endpoint.
/// </summary>
public abstract class CashFlowDataIOS : CashFlowDataBase, ICommonCashFlowData
{
    public abstract string[] ProductIDAy { get; }

    /// <summary>
    /// Only the TH region names a top-up endpoint; the others have none.
    /// </summary>
    public virtual string CashUrl { get { return string.Empty; } }
}
