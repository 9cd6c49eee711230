/// <summary>
/// Google Play settings: product IDs and public key per region, and the top-up endpoint.
/// </summary>
public abstract class CashFlowDataGoogle : CashFlowDataBase, ICommonCashFlowData, IGoogleCashFlowData
{
    public abstract string[] ProductIDAy { get; }

    public abstract string PublicKey { get; }

    /// <summary>
    /// Only the TH region names a top-up endpoint; the others have none.
    /// </summary>
    public virtual string CashUrl { get { return string.Empty; } }
}
