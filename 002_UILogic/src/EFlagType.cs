/// <summary>
/// Same order as EDynamicFlagType, values 0 to 5, but the first pair has different names.
/// </summary>
public enum EFlagType
{
    Challenge_21DAYS,
    Challenge_21DAYEND,
    WEEK_CHALLENGE_BEGIN,
    WEEK_CHALLENGE_END,
    MonCARD_STATUTE_BEGIN,
    MonCARD_STATUTE_END,
}
