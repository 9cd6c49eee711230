/// <summary>
/// One-member enum; CloseWindows is 0, so it is also the type's default.
/// </summary>
public enum SimpleTeamUIClickType
{
    CloseWindows,
}
