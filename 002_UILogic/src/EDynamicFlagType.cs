/// <summary>
/// Three begin and end pairs, valued 0 to 5 in declaration order.
/// </summary>
public enum EDynamicFlagType
{
    Challenge_21DAYSBEGIN_2,
    Challenge_21DAYEND_2,
    WEEK_CHALLENGE_BEGIN,
    WEEK_CHALLENGE_END,
    MonCARD_STATUTE_BEGIN,
    MonCARD_STATUTE_END,
}
