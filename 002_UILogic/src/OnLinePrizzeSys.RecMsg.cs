/// <summary>
/// OnLinePrizzeSys's 15-24 answer: the kind byte of the request, then kind 1 the day's online
/// seconds (dword) and the draw state (byte), kind 2 the activity's seconds (dword) and the login
/// days (word).
/// </summary>
public partial class OnLinePrizzeSys
{
    public void RecMsg_OnlineTime(ref TNetMsg Msg)
    {
        byte kind = TPacket.GetBufToByte(ref Msg.Value);
        uint seconds = TPacket.GetBufToDWord(ref Msg.Value);
        if (kind == 1)
        {
            ReceiveOnlineDayTimeData(seconds, TPacket.GetBufToByte(ref Msg.Value));
        }
        else
        {
            ReceiveOnlineSpecialTimeData(seconds, TPacket.GetBufToWord(ref Msg.Value));
        }
    }
}
