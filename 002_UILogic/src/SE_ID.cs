/// <summary>
/// Static holder of one compile-time integer constant, SE_ID_GET, needing no instance.
/// </summary>
public static class SE_ID
{
    public const int SE_ID_GET = 0;
}
