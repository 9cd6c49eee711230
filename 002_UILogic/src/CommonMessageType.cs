/// <summary>
/// Two message kinds: General is zero, Param is one.
/// </summary>
public enum CommonMessageType
{
    General,
    Param,
}
