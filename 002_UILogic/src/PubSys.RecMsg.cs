/// <summary>
/// PubSys's answers: 3-21 (the pubs refreshed) the pubs' heroes (count byte, then each hero's pub
/// kind byte, warrior word, ending time (OLE date, double), feeling word, gift-taken byte); 3-22 (a
/// gift given) the prizes (count byte, sPrizeReward each).
/// </summary>
public partial class PubSys
{
    public void RecMsg_Open(ref TNetMsg Msg)
    {
        byte count = TPacket.GetBufToByte(ref Msg.Value);
        mPubInfoAy = new sPubInfo[TOTAL_PUB];
        for (int i = 0; i < count; i++)
        {
            sPubInfo info = new sPubInfo();
            info.kind = TPacket.GetBufToByte(ref Msg.Value);
            info.WarriorID = TPacket.GetBufToWord(ref Msg.Value);
            info.EndingTime = System.DateTime.FromOADate(TPacket.GetBufToDouble(ref Msg.Value));
            info.Feeling = TPacket.GetBufToWord(ref Msg.Value);
            info.GetGift = TPacket.GetBufToBool(ref Msg.Value);
            if (i < TOTAL_PUB)
            {
                mPubInfoAy[i] = info;
            }
        }
        After0321();
    }

    public void RecMsg_Gift(ref TNetMsg Msg)
    {
        ShowRewardRes(TPacket.GetBufToTypeAy<sPrizeReward>(ref Msg.Value));
    }
}
