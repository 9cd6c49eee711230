/// <summary>
/// Seek-warrior ranks; the value indexes SeekWarriorSys' lists by rank.
/// </summary>
public enum CallGirl_Rank
{
    G01,
    G02,
    G03,
    G04,
    G05,
}
