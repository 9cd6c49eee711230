/// <summary>
/// The formation level-up screen's answers: 4-51 (a level-up finished) its rate byte; 4-52 (a
/// slot's state) warrior index, formation index (word), skill value, lead value (dword) and time
/// kind.
/// </summary>
public partial class UI028_FormationLvUp
{
    private static UI028_FormationLvUp Open
    {
        get { return MonoSingleton<UGUIManager>.Inst.GetUIComponent(28) as UI028_FormationLvUp; }
    }

    public static void RecMsg_Finish(ref TNetMsg Msg)
    {
        byte value = TPacket.GetBufToByte(ref Msg.Value);
        if (Open != null)
        {
            Open.Rcv_4_51(value);
        }
    }

    public static void RecMsg_Information(ref TNetMsg Msg)
    {
        byte warIdx = TPacket.GetBufToByte(ref Msg.Value);
        ushort formIdx = TPacket.GetBufToWord(ref Msg.Value);
        byte skillValue = TPacket.GetBufToByte(ref Msg.Value);
        int leadValue = (int)TPacket.GetBufToDWord(ref Msg.Value);
        byte timeKind = TPacket.GetBufToByte(ref Msg.Value);
        if (Open != null)
        {
            Open.SetInformation(warIdx, formIdx, skillValue, leadValue, timeKind);
        }
    }
}
