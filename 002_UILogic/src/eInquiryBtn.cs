/// <summary>
/// UI001's inquiry slots, as GMessage fills them: 0 the close event, 1 the first function (the
/// cancel button's place, hidden in the one-button layout), 2 the second function (confirm).
/// </summary>
public enum eInquiryBtn
{
    Close,
    Cancel,
    Confirm,
}
