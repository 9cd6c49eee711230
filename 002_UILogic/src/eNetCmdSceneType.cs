/// <summary>
/// Scene command. MOVE_TELEPORT is fixed at 1, so 0 has no name.
/// </summary>
public enum eNetCmdSceneType
{
    MOVE_TELEPORT = 1,
}
