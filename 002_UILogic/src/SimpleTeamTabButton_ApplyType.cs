/// <summary>
/// One-member enum; Cancel is 0, so it is also the type's default.
/// </summary>
public enum SimpleTeamTabButton_ApplyType
{
    Cancel,
}
