using System.Collections.Generic;

/// <summary>
/// Every mission of the story table by its flag, as GData loads them.
/// </summary>
public class MissionManager : Singleton<MissionManager>
{
    private Dictionary<int, Mission> mMissionAy = new Dictionary<int, Mission>();

    public void AddMission(Mission mission)
    {
        mMissionAy[(int)mission.conditionData.FlagID] = mission;
    }
}
