public static class EUI
{
    public const int MainUI = 2;
    public const int CommonMessageUI = 5;
    public const int UI035_TeamMember = 35;
    public const int MissionNavigationUI = 51;
    public const int PurchaseProductUI = 78;
    public const int CelebrationEventUI = 90;
}
