/// <summary>
/// GetWarriorSys: the 83-1 push of warriors gained (count byte, then id word and rank byte each),
/// shown one after another on UI086.
/// </summary>
public partial class GetWarriorSys
{
    public void RecMsg_Warriors(ref TNetMsg Msg)
    {
        byte count = TPacket.GetBufToByte(ref Msg.Value);
        for (int i = 0; i < count; i++)
        {
            ushort id = TPacket.GetBufToWord(ref Msg.Value);
            AddWarrior(id, TPacket.GetBufToByte(ref Msg.Value));
        }
        ShowAll();
    }
}
