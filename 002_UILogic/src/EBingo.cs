public enum EBingo
{
    PROP_SECRET_MAP,
    FLAGS_DOUBLE,
    COIN_USE,
    PLAY,
}
