/// <summary>
/// CashFlowManager's answer to a receipt (10-30) or an order handed on (1-101): the
/// verification state byte and the order's id.
/// </summary>
public partial class CashFlowManager
{
    public void RecMsg_Verify(ref TNetMsg Msg)
    {
        eCashFlowServerVerifyState state = (eCashFlowServerVerifyState)TPacket.GetBufToByte(ref Msg.Value);
        PlatformVerifyReceiver(state, TPacket.GetBufToStr(ref Msg.Value));
    }
}
