/// <summary>
/// VipSys's 3-101 answer: the VIP levels (as Protocol_RecVipRange reads them) and then the VIP
/// flag word.
/// </summary>
public partial class VipSys
{
    public void RecMsg_VipInfo(ref TNetMsg Msg)
    {
        Protocol_RecVipRange(ref Msg.Value);
        Protocol_RecVipFlag(ref Msg.Value);
    }
}
