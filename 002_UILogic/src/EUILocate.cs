/// <summary>
/// Has a single member, Middle, set to 1, so the default 0 is unnamed.
/// </summary>
public enum EUILocate
{
    Middle = 1,
}
