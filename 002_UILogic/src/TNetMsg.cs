/// <summary>
/// Value type. Value holds the payload.
/// </summary>
public struct TNetMsg
{
    public int Who;            //對應主角流水號
    public byte MsgNo;         //封包大類
    public byte SubNo;         //封包小類
    public ushort GSWho;       //要用此型態接收，gs的同一流水號為1台機器中唯一值。 
    public int GSSN;           //呼叫API時自動+1
    public ByteArray Value;    //訊息內容
}
