/// <summary>
/// Opt_DailyGift (1) is the sub number routed to DailyEventSys.RecMsg_DailyGift.
/// </summary>
public enum EClientReq
{
    Opt_DailyGift = 1,
}
