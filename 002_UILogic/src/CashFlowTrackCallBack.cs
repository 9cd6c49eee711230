/// <summary>
/// Reports a purchase to the tracking side.
/// </summary>
public delegate void CashFlowTrackCallBack(sCashFlowTrackInfo info);
