/// <summary>
/// Provides a cash URL string and the array of product ID strings.
/// </summary>
public interface ICommonCashFlowData
{
    string CashUrl { get; }

    string[] ProductIDAy { get; }
}
