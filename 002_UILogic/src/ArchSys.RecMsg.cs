/// <summary>
/// ArchSys's answers: 4-14 (an achievement reached) and 4-15 (its prize taken) the achievement's
/// number; 4-118 (a title worn) a kind byte and the title's flag word.
/// </summary>
public partial class ArchSys
{
    public void RecMsg_ArchDone(ref TNetMsg Msg)
    {
        ShowArchResult(TPacket.GetBufToWord(ref Msg.Value));
    }

    public void RecMsg_ArchPrize(ref TNetMsg Msg)
    {
        SetPrizeRwardData(TPacket.GetBufToWord(ref Msg.Value));
    }

    public void RecMsg_Title(ref TNetMsg Msg)
    {
        byte kind = TPacket.GetBufToByte(ref Msg.Value);
        ReTitleHandler(kind, TPacket.GetBufToWord(ref Msg.Value));
    }
}
