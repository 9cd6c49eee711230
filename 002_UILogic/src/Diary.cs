using System.Collections.Generic;

/// <summary>
/// The missions of one diary chapter: main-line and country mission IDs, in table order.
/// </summary>
public struct Diary
{
    public byte Chapter;
    public List<ushort> MainList;
    public List<ushort> CountryList;

    public Diary(bool flag)
    {
        Chapter = 0;
        MainList = new List<ushort>();
        CountryList = new List<ushort>();
    }

    /// <summary>
    /// The complete flag of the chapter's first mission of this kind; 0 when there is none.
    /// </summary>
    public ushort GetCompleteFlag(EMission kind)
    {
        Mission mission = GetFirstMission(kind);
        return mission == null ? (ushort)0 : mission.conditionData.CompleteFlag;
    }

    /// <summary>
    /// The dynamic flag of the chapter's first mission of this kind; 0 when there is none.
    /// </summary>
    public ushort GetFirstDyFlagID(EMission kind)
    {
        Mission mission = GetFirstMission(kind);
        return mission == null ? (ushort)0 : mission.conditionData.FlagID;
    }

    private Mission GetFirstMission(EMission kind)
    {
        List<ushort> list = kind == EMission.Main ? MainList : kind == EMission.Country ? CountryList : null;
        if (list == null || list.Count == 0)
            return null;
        return Singleton<GData>.Inst.GetMissionData(list[0]);
    }
}
