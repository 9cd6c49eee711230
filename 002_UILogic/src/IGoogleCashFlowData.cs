/// <summary>
/// Exposes one read-only public key string for the Google cash flow data.
/// </summary>
public interface IGoogleCashFlowData
{
    string PublicKey { get; }
}
