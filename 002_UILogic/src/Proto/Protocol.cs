namespace Proto
{
    /// <summary>
    /// Message modules.
    /// </summary>
    public enum Protocol
    {
        ACTOR = 46,
        CAMPAIGN = 47,
        DUNGEON = 48,
    }
}
