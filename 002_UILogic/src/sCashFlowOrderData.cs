/// <summary>
/// An order record held entirely as strings, MAC and platform included.
/// </summary>
public struct sCashFlowOrderData
{
    public string CashFlowCsutomState;
    public string CashFlowKind;
    public string CashFlowMode;
    public string CashFlowState;
    public string MAC;
    public string Order;
    public string RuntimePlatform;
    public string Version;
}
