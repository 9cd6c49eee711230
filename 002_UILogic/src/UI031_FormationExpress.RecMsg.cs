/// <summary>
/// The formation express screen's answers: 57-1 (a formation locked, eCRC/LockFormation) the
/// formation's index word; 4-53 (named by Rcv_4_53) the result byte.
/// </summary>
public partial class UI031_FormationExpress
{
    private static UI031_FormationExpress Open
    {
        get { return MonoSingleton<UGUIManager>.Inst.GetUIComponent(31) as UI031_FormationExpress; }
    }

    public static void RecMsg_Lock(ref TNetMsg Msg)
    {
        ushort idx = TPacket.GetBufToWord(ref Msg.Value);
        if (Open != null)
        {
            Open.Rcv_4_52(idx);
        }
    }

    public static void RecMsg_Express(ref TNetMsg Msg)
    {
        byte result = TPacket.GetBufToByte(ref Msg.Value);
        if (Open != null)
        {
            Open.Rcv_4_53(result);
        }
    }
}
