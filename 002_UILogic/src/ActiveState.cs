/// <summary>
/// Four states numbered 0 to 3 in declared order, from ACTIVE to NOTACTIVE.
/// </summary>
public enum ActiveState
{
    ACTIVE,
    None,
    POINT,
    NOTACTIVE,
}
