/// <summary>
/// WarriorSys's answers: 4-60 (UI033's talent points: dword, GPlayerData.JobSkillPoint) and 4-22
/// (UI015's skill level up: no fields).
/// </summary>
public partial class WarriorSys
{
    public void RecMsg_GetSP(ref TNetMsg Msg)
    {
        Singleton<GPlayerData>.Inst.JobSkillPoint = TPacket.GetBufToDWord(ref Msg.Value);
        GetSPSucess();
    }

    public void RecMsg_SkillLvUp(ref TNetMsg Msg)
    {
        DoSkillLvUpSucess();
    }
}
