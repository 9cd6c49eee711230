/// <summary>
/// Screen numbers as integer constants, for example Main is 2 and Role_Simple 97.
/// </summary>
public static class DialogType
{
    public const int Main = 2;
    public const int Role_Info = 15;
    public const int Role_List = 16;
    public const int WarriorMulti = 18;
    public const int WarriorUpgrade = 22;
    public const int OfficeTalent = 33;
    public const int SkillHint = 39;
    public const int Role_Simple = 97;
}
