/// <summary>
/// Two list tags, ApplyMenuList as 0 and NearbyJoinableList as 1.
/// </summary>
public enum SimpleTeamTagType
{
    ApplyMenuList,
    NearbyJoinableList,
}
