public enum eCg_Challenge
{
    CG_CHALLENGE_DOUBLE,
    CG_CHALLENGE_CLEAR,
}
