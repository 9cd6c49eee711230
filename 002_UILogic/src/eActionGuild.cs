/// <summary>
/// Guild action code. GUILD_CHANGE_NAME carries the fixed value 55.
/// </summary>
public enum eActionGuild
{
    GUILD_CHANGE_NAME = 55,
}
