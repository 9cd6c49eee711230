/// <summary>
/// FOREVER_MONTH_VIP_BEGIN is 0 and FOREVER_MONTH_VIP_END is 1.
/// </summary>
public enum eRoleCountType
{
    FOREVER_MONTH_VIP_BEGIN,
    FOREVER_MONTH_VIP_END,
}
