/// <summary>
/// Single member Player, which is 0 and therefore the default value.
/// </summary>
public enum eOfficeType
{
    Player,
}
