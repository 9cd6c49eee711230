/// <summary>
/// Single member E_RANGE_NONE, which is 0 and therefore the default value.
/// </summary>
public enum eEvent_Range
{
    E_RANGE_NONE,
}
