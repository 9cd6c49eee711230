public enum PacketType
{
    MAIN,
}
