/// <summary>
/// WarriorSys's answers with no fields: 4-60 (UI033's skill points) and 4-22 (UI015's skill
/// level up).
/// </summary>
public partial class WarriorSys
{
    public void RecMsg_GetSP(ref TNetMsg Msg)
    {
        GetSPSucess();
    }

    public void RecMsg_SkillLvUp(ref TNetMsg Msg)
    {
        DoSkillLvUpSucess();
    }
}
