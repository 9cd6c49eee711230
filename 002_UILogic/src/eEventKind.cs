/// <summary>
/// Single member E_EVENT, which is 0 and therefore the enum's default.
/// </summary>
public enum eEventKind
{
    E_EVENT,
}
