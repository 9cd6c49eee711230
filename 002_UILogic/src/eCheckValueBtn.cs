/// <summary>
/// UI001's amount-box slots, as GMessage fills them: 0 close, 1 confirm (2 the shop box's live
/// update).
/// </summary>
public enum eCheckValueBtn
{
    Close,
    Confirm,
}
