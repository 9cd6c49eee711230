public static class EUIConsume
{
    public const int MAIN_ID = 0;
    public const int EtcCharge = 1;
}
