/// <summary>
/// Single member eMagicBoxValue, which is 0 and therefore the default.
/// </summary>
public enum ePlayerWordConstants
{
    eMagicBoxValue,
}
