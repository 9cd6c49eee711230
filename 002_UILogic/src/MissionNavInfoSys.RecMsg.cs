/// <summary>
/// MissionNavInfoSys's 18-34 answer (UI044 gives a mission up): the mission's flag word.
/// </summary>
public partial class MissionNavInfoSys
{
    public void RecMsg_GiveUp(ref TNetMsg Msg)
    {
        SetGiveUpMission(TPacket.GetBufToWord(ref Msg.Value));
    }
}
