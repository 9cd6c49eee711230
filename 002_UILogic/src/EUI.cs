/// <summary>
/// Screen numbers the screens open each other by.
/// </summary>
public static class EUI
{
    public const int MainUI = 2;
    public const int CommonMessageUI = 5;
    public const int UI013 = 13;
    public const int UI015 = 15;
    public const int UI016 = 16;
    public const int UI029 = 29;
    public const int UI035_TeamMember = 35;
    public const int MissionNavigationUI = 51;
    public const int PurchaseProductUI = 78;
    public const int CelebrationEventUI = 90;
}
