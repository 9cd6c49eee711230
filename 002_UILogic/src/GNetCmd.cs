/// <summary>
/// C2M_REQ_CG_CHALLENGE (52) is the MsgNo of the two ChapterLevelSys challenge slots in
/// NetMsgTable.
/// </summary>
public static class GNetCmd
{
    public const int C2M_REQ_CG_CHALLENGE = 52;
}
