/// <summary>
/// Single member MATTER_EXP, which is 0 and therefore the default value.
/// </summary>
public enum eType
{
    MATTER_EXP,
}
