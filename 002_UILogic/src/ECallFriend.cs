public enum ECallFriend
{
    SearchList,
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
