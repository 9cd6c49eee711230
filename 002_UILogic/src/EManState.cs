/// <summary>
/// Has a single member, NPCINTERNALAFFAIRS, which takes the default value 0.
/// </summary>
public enum EManState
{
    NPCINTERNALAFFAIRS,
}
