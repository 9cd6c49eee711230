public struct TCommands
{
    /// <summary>
    /// Handler table indexed in two dimensions, alongside the MsgNo and SubNo message classes.
    /// </summary>
    public TNetMessageProc[,] NetMsgProcs; // 網路訊息處理常式
    public TNetMsg[] Cmds; //訊息內容

    /// <summary>
    /// CmdHead and CmdTail are positions into Cmds.
    /// </summary>
    public int CmdHead;
    public int CmdTail;

    public int Who;	   // 嘗試傳送目標
    public byte MsgNo; //封包大類
    public byte SubNo; //封包小類
}
