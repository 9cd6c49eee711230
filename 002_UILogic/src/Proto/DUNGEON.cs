namespace Proto
{
    public enum DUNGEON
    {
        REQ_BUYDUNGEONMAX_CHECK,
        REQ_BUYDUNGEONMAX,
    }
}
