/// <summary>
/// Int constants for UI numbers, such as the formation pages 13, 28, 29 and 31. Every name carries
/// its number except UI_CardUI, which is 127.
/// </summary>
public static class UIName
{
    public const int UI013_FORMATION = 13;
    public const int UI028_FORMATION_LVUP = 28;
    public const int UI029_FORMATION_LIST = 29;
    public const int UI031_FORMATION_EXPRESS = 31;
    public const int UI033 = 33;
    public const int UI038 = 38;
    public const int UI105_Friends = 105;
    public const int UI_CardUI = 127;
    public const int UI143_InternalAffairs = 143;
}
