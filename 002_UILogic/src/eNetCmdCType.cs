/// <summary>
/// Network command type. CTYPE_SCENE carries the fixed value 61.
/// </summary>
public enum eNetCmdCType
{
    CTYPE_SCENE = 61,
}
