/// <summary>
/// Sub numbers 1 to 4 under EBINGO.MAIN_ID, each routed to a BingoSys handler.
/// </summary>
public enum EBingo
{
    PROP_SECRET_MAP = 1,
    FLAGS_DOUBLE = 2,
    COIN_USE = 3,
    PLAY = 4,
}
