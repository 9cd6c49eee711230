/// <summary>
/// DAY, WEEK, MONTHLY and SUGGEST, valued 0 to 3 in that order.
/// </summary>
public enum EMissionType
{
    DAY,
    WEEK,
    MONTHLY,
    SUGGEST,
}
