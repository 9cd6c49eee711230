/// <summary>
/// Fields of an activity record's ValueAy; CommParamN is slot N.
/// </summary>
public enum ActField
{
    CommParam3 = 3,
    CommParam6 = 6,
    CommParam7 = 7,
}
