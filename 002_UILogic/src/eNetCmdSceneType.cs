public enum eNetCmdSceneType
{
    MOVE_TELEPORT,
}
