/// <summary>
/// Has a single member, Contest, which takes the default value 0.
/// </summary>
public enum EItemType
{
    Contest,
}
