/// <summary>
/// Single member RBS_CHOICE, which is 0 and therefore the default value.
/// </summary>
public enum sRoleBagSoltEnum
{
    RBS_CHOICE,
}
