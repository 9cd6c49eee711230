/// <summary>
/// A tracking record. Amounts are kept as strings, CashFlowDataIdx is an int and CashFlowDataKind
/// is an enum.
/// </summary>
public struct sCashFlowTrackInfo
{
    public string TitleName;
    public string CurrencyType;
    public string ProductID;
    public int CashFlowDataIdx;
    public eCashFlowTrackKind CashFlowDataKind;
    public string CurrencyAmount;
    public string PaymentType;
    public string VirtualCoinAmount;
    public string VirtualType;
}
