/// <summary>
/// ContestSys's 43-2 answer (the rivals: count byte, sPKRival each) and 81-1 push (a rival's
/// index, level and fight).
/// </summary>
public partial class ContestSys
{
    public void RecMsg_Rivals(ref TNetMsg Msg)
    {
        sPKRival[] rivalAy = TPacket.GetBufToTypeAy<sPKRival>(ref Msg.Value);
        for (int i = 0; i < rivalAy.Length; i++)
        {
            SetRivalPlayer(rivalAy[i]);
        }
        CoroutineMgr.StartCoroutineEx(ReflashAllRival());
    }

    public void RecMsg_RivalUpdate(ref TNetMsg Msg)
    {
        byte index = TPacket.GetBufToByte(ref Msg.Value);
        ushort lv = TPacket.GetBufToWord(ref Msg.Value);
        RivalUpdate(index, lv, TPacket.GetBufToDWord(ref Msg.Value));
    }
}
