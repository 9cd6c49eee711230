/// <summary>
/// Members are numbered from 1: DOUBLE is 1 and CLEAR is 2, so 0 has no name.
/// </summary>
public enum eCg_Challenge
{
    CG_CHALLENGE_DOUBLE = 1,
    CG_CHALLENGE_CLEAR = 2,
}
