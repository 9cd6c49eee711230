/// <summary>
/// JailSys's answers: 3-50 (the jail opened) the rooms (count byte, then each room's lock state
/// byte (EJailRoomState), prisoner warrior word (0 none) and freed byte); 3-52 (hire) and 3-53
/// (release) the prizes (count byte, sPrizeReward each).
/// </summary>
public partial class JailSys
{
    public void RecMsg_Open(ref TNetMsg Msg)
    {
        byte count = TPacket.GetBufToByte(ref Msg.Value);
        mJailAy = new sJailRoomInfo[MAX_JAIL_ROOM];
        curPrisonManCount = 0;
        for (int i = 0; i < count; i++)
        {
            sJailRoomInfo info = new sJailRoomInfo(true);
            info.lockStatus = (EJailRoomState)TPacket.GetBufToByte(ref Msg.Value);
            info.PrisonMan.WarriorID = TPacket.GetBufToWord(ref Msg.Value);
            info.PrisonMan.GetFree = TPacket.GetBufToBool(ref Msg.Value);
            if (i < MAX_JAIL_ROOM)
            {
                mJailAy[i] = info;
                if (info.PrisonMan.WarriorID > 0)
                {
                    curPrisonManCount++;
                }
            }
        }
        RefreshJailData(true);
    }

    public void RecMsg_Decide(ref TNetMsg Msg)
    {
        ShowRewardRes(TPacket.GetBufToTypeAy<sPrizeReward>(ref Msg.Value));
    }
}
