/// <summary>
/// Two window kinds: TeamMemberInfo is 0 and SimpleTeamInfo is 1.
/// </summary>
public enum WindowsType
{
    TeamMemberInfo,
    SimpleTeamInfo,
}
