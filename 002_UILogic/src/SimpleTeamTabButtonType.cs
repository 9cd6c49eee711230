/// <summary>
/// Two tab choices, NearBy and Apply, implicitly numbered 0 and 1.
/// </summary>
public enum SimpleTeamTabButtonType
{
    NearBy,
    Apply,
}
