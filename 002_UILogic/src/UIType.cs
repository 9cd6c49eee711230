/// <summary>
/// The first six members run from 0 to 5, and the last two are fixed at 87 and 110.
/// </summary>
public enum UIType
{
    CheckValueInquiry,
    CheckValueUse,
    CheckValueInquiryShop,
    CheckValueShop,
    PromptInquiryShop,
    EditAnnounce,
    DailySignInUI = 87,
    FeedBoBoUI = 110,
}
