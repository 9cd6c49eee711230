/// <summary>
/// Packet types; MAIN, set explicitly to 4, is the single member.
/// </summary>
public enum PacketType
{
    MAIN = 4,
}
