/// <summary>
/// Two buy kinds: Flag is 0 and DynamicFlag is 1.
/// </summary>
public enum eBuyKind
{
    Flag,
    DynamicFlag,
}
