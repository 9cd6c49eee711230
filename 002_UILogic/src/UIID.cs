/// <summary>
/// Int constants for UI numbers. SYSSETTING is 53 and PROGRESSINSCENE is 54.
/// </summary>
public static class UIID
{
    public const int UI002 = 2;
    public const int UI007 = 7;
    public const int UI010 = 10;
    public const int SYSSETTING = 53;
    public const int PROGRESSINSCENE = 54;
}
