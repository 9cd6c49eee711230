/// <summary>
/// Static holder of the integer constant ResUI107, equal to 107.
/// </summary>
public static class ResType
{
    public const int ResUI107 = 107;
}
