/// <summary>
/// Has a single member, SRWC, which takes the default value 0.
/// </summary>
public enum EItemCountType
{
    SRWC,
}
