/*
 * Proto namespace enum: REQ_BUYDUNGEONMAX_CHECK is 1, REQ_BUYDUNGEONMAX is 2.
 */
namespace Proto
{
    public enum DUNGEON
    {
        REQ_BUYDUNGEONMAX_CHECK = 1,
        REQ_BUYDUNGEONMAX = 2,
    }
}
