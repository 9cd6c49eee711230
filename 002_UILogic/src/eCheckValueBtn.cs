public enum eCheckValueBtn
{
    Confirm,
}
