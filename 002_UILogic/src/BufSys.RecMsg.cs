/// <summary>
/// BufSys's answers: 46-1 (the buffs asked for again when one ran out; the server also sends it
/// unasked when it gives or ends one) and 46-2 (a buff cancelled): the player's buffs, a count byte,
/// then each buff's id word (State_C), its ending time (a Delphi date, double), its plus and less
/// values (ints). The slots after them are emptied.
/// </summary>
public partial class BufSys
{
    public void RecMsg_Buff(ref TNetMsg Msg)
    {
        byte count = TPacket.GetBufToByte(ref Msg.Value);
        for (int i = 0; i < MAX_BUF_COUNT; i++)
        {
            buffInfoAy[i].Clear();
            if (i < count)
            {
                buffInfoAy[i].Buff = Singleton<GData>.Inst.GetBuffData(TPacket.GetBufToWord(ref Msg.Value));
                buffInfoAy[i].EndingTime = TPacket.GetBufToDouble(ref Msg.Value);
                buffInfoAy[i].PlusValue = (int)TPacket.GetBufToDWord(ref Msg.Value);
                buffInfoAy[i].LessValue = (int)TPacket.GetBufToDWord(ref Msg.Value);
            }
        }
        UpdateBuffInfo();
        RefreshBufInfo();
    }
}
