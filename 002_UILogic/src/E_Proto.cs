/// <summary>
/// BagProto (40) is the MsgNo of every ItemSys bag slot that NetMsgTable registers.
/// </summary>
public static class E_Proto
{
    public const int BagProto = 40;
}
