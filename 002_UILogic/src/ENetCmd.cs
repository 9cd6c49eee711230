/// <summary>
/// C2M_STAGE (51) is the MsgNo of the two DungeonSys slots in NetMsgTable.
/// </summary>
public static class ENetCmd
{
    public const int C2M_STAGE = 51;
}
