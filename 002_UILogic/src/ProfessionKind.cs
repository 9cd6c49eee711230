/// <summary>
/// Profession kinds with implicit values: Country is 0, Group is 1.
/// </summary>
public enum ProfessionKind
{
    Country,
    Group,
}
