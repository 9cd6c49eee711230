/// <summary>
/// Two-state enum; Free is 0 and the default value, Busy is 1.
/// </summary>
public enum SimpleTeamMemberStatus
{
    Free,
    Busy,
}
