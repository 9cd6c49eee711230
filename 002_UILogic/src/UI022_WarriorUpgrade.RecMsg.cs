/// <summary>
/// The office page's answers: 4-26 (Send4_26) and 4-27 (named by Rcv_4_27), a byte each.
/// </summary>
public partial class UI022_WarriorUpgrade
{
    /// <summary>
    /// Looks up UI 22 through UGUIManager on every read and gives null when there is no result or
    /// it is not this page type, so the handlers need no stored page reference.
    /// </summary>
    private static WarriorOffice Office
    {
        get
        {
            UI022_WarriorUpgrade ui = MonoSingleton<UGUIManager>.Inst.GetUIComponent(22) as UI022_WarriorUpgrade;
            return ui != null ? ui.mWarriorOffice : null;
        }
    }

    public static void RecMsg_Office(ref TNetMsg Msg)
    {
        // The byte is read even when no page is open to take it.
        byte re = TPacket.GetBufToByte(ref Msg.Value);
        if (Office != null)
        {
            Office.Rcv_4_26(re);
        }
    }

    public static void RecMsg_OfficeKind(ref TNetMsg Msg)
    {
        byte kind = TPacket.GetBufToByte(ref Msg.Value);
        if (Office != null)
        {
            Office.Rcv_4_27(kind);
        }
    }
}
