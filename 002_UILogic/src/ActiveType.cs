public enum ActiveType
{
    /// <summary>
    /// The daily sign-in is activity 1: DailySignInSys sends word 1 with 15-3 and 15-4, and
    /// ActiveSys reloads the sign-in on the answers for activity 1.
    /// </summary>
    ACTIVE_SIGN = 1,
}
