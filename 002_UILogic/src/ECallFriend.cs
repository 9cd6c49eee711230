/// <summary>
/// Consecutive values from SearchList = 1 to SearchMan = 12, each one above the one before.
/// </summary>
public enum ECallFriend
{
    SearchList = 1,
    SearchID,
    Agree,
    SendList,
    Greet,
    OneKey,
    GreetNumDayUp,
    UserGift,
    FindFriend,
    SimpleInfo,
    SupportReq,
    SearchMan,
}
