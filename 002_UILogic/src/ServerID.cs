/// <summary>
/// Enum with one member, CMD_INTERNAL_AFFAIRS, pinned to the explicit value 25.
/// </summary>
public enum ServerID
{
    CMD_INTERNAL_AFFAIRS = 25,
}
