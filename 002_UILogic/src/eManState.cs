public enum eManState
{
    MSTATE_FIGHT,
}
