/// <summary>
/// DungeonSys's 51-1 answer (a stage entered): the team members' ids (count byte, dwords), the
/// achievements (count byte, bytes) and the reward boxes (count byte, bytes).
/// </summary>
public partial class DungeonSys
{
    public void RecMsg_Stage(ref TNetMsg Msg)
    {
        byte count = TPacket.GetBufToByte(ref Msg.Value);
        for (int i = 0; i < count; i++)
        {
            SetTeamMemberID(TPacket.GetBufToDWord(ref Msg.Value));
        }
        count = TPacket.GetBufToByte(ref Msg.Value);
        for (int i = 0; i < count; i++)
        {
            SetDungeonAchieveTemp(i, TPacket.GetBufToByte(ref Msg.Value));
        }
        count = TPacket.GetBufToByte(ref Msg.Value);
        for (int i = 0; i < count; i++)
        {
            SetRewardBox(i, TPacket.GetBufToByte(ref Msg.Value));
        }
    }
}
