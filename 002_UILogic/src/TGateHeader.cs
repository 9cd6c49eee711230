/// <summary>
/// Packet header: a ushort Header, a ushort packet length, then category and subcategory bytes.
/// </summary>
public struct TGateHeader
{
    public ushort Header;
    public ushort PacketLen;
    public byte MsgNo;
    public byte SubNo;
}
