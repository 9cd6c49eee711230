/// <summary>
/// The practice screen's answers: 4-30 (a practice) the result byte; 4-31 (the practice list)
/// the warriors in training (count byte, id words).
/// </summary>
public partial class UI025_WarriorPractice
{
    private static UI025_WarriorPractice Open
    {
        get { return MonoSingleton<UGUIManager>.Inst.GetUIComponent(25) as UI025_WarriorPractice; }
    }

    public static void RecMsg_Practice(ref TNetMsg Msg)
    {
        byte result = TPacket.GetBufToByte(ref Msg.Value);
        if (Open != null)
        {
            Open.Rcv_4_30(result);
        }
    }

    public static void RecMsg_Training(ref TNetMsg Msg)
    {
        ushort[] ary = new ushort[TPacket.GetBufToByte(ref Msg.Value)];
        for (int i = 0; i < ary.Length; i++)
        {
            ary[i] = TPacket.GetBufToWord(ref Msg.Value);
        }
        if (Open != null)
        {
            Open.SetWarrior(ary);
        }
    }
}
