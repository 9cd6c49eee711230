namespace Proto
{
    /// <summary>
    /// Message modules.
    /// </summary>
    public enum Protocol
    {
        ACTOR,
        CAMPAIGN,
        DUNGEON,
    }
}
