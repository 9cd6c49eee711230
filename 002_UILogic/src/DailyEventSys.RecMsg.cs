using System.Collections.Generic;

/// <summary>
/// DailyEventSys's 4-17 answer: the day's random missions (count byte, sDayMission each).
/// </summary>
public partial class DailyEventSys
{
    public void RecMsg_RandomEvent(ref TNetMsg Msg)
    {
        SetRandomEvent(new List<sDayMission>(TPacket.GetBufToTypeAy<sDayMission>(ref Msg.Value)));
    }
}
