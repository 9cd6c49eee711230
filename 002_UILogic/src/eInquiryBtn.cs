public enum eInquiryBtn
{
    Cancel,
    Confirm,
    Close,
}
