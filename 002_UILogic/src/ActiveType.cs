public enum ActiveType
{
    ACTIVE_SIGN,
}
