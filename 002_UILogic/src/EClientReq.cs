public enum EClientReq
{
    Opt_DailyGift,
}
