public static class EBINGO
{
    public const int MAIN_ID = 0;
}
