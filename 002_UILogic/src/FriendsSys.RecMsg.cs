/// <summary>
/// FriendsSys's server answers and pushes (NetNumbers.md). The 8-12 answer starts with the kind
/// byte of its request (ECallFriend), 255 carrying an error code instead.
/// </summary>
public partial class FriendsSys
{
    public const byte KIND_ERROR = 255;

    /// <summary>
    /// 8-12: kind, then by kind: search (1, 2) and friend list (4) FriendInfo rows (count byte,
    /// rows); agree (3) the man's id; greet (5) id and flag; the first visit (6) four suggested
    /// ids; gifts (8, 11) and greet-all (10) nothing; intro (9) a result byte; a collected greet
    /// (12) the greet count; 255 an error code.
    /// </summary>
    public void RecMsg_Friends(ref TNetMsg Msg)
    {
        byte kind = TPacket.GetBufToByte(ref Msg.Value);
        switch (kind)
        {
            case (byte)ECallFriend.SearchList:
            case (byte)ECallFriend.SearchID:
                SetFriendInfo(TPacket.GetBufToTypeAy<FriendInfo>(ref Msg.Value));
                break;
            case (byte)ECallFriend.SendList:
                FriendInfo[] infoAy = TPacket.GetBufToTypeAy<FriendInfo>(ref Msg.Value);
                SetFriendInfo(infoAy);
                Singleton<MailSys>.Inst.SetFriendInfo(infoAy);
                break;
            case (byte)ECallFriend.Agree:
                UpdateFriendsData(TPacket.GetBufToDWord(ref Msg.Value));
                break;
            case (byte)ECallFriend.Greet:
                uint manID = TPacket.GetBufToDWord(ref Msg.Value);
                UpdateGreetData(manID, TPacket.GetBufToByte(ref Msg.Value));
                break;
            case (byte)ECallFriend.OneKey:
                uint m1 = TPacket.GetBufToDWord(ref Msg.Value);
                uint m2 = TPacket.GetBufToDWord(ref Msg.Value);
                uint m3 = TPacket.GetBufToDWord(ref Msg.Value);
                SetSearchList(m1, m2, m3, TPacket.GetBufToDWord(ref Msg.Value));
                break;
            case (byte)ECallFriend.UserGift:
            case (byte)ECallFriend.SupportReq:
                SetGiftFlag();
                break;
            case (byte)ECallFriend.FindFriend:
                SetIntro(TPacket.GetBufToByte(ref Msg.Value));
                break;
            case (byte)ECallFriend.SimpleInfo:
                SetFriendAllFlag();
                break;
            case (byte)ECallFriend.SearchMan:
                SetGreetNum(TPacket.GetBufToByte(ref Msg.Value));
                break;
            case KIND_ERROR:
                ShowErrorCode(TPacket.GetBufToByte(ref Msg.Value));
                break;
            default:
                D.warn(string.Format("Friends packet kind {0} unknown", kind));
                break;
        }
    }

    /// <summary>
    /// 8-13: the man no longer a friend.
    /// </summary>
    public void RecMsg_DelFriend(ref TNetMsg Msg)
    {
        UpdateDelFriendsData(TPacket.GetBufToDWord(ref Msg.Value));
    }

    /// <summary>
    /// Push 77-1: the friend list (Friend rows).
    /// </summary>
    public void RecMsg_FriendList(ref TNetMsg Msg)
    {
        SetFriendsData(TPacket.GetBufToTypeAy<Friend>(ref Msg.Value));
    }

    /// <summary>
    /// Push 77-2: a man asking to be a friend or made one: id and status.
    /// </summary>
    public void RecMsg_AddFriend(ref TNetMsg Msg)
    {
        uint manID = TPacket.GetBufToDWord(ref Msg.Value);
        AddFriendsData(manID, TPacket.GetBufToByte(ref Msg.Value));
    }

    /// <summary>
    /// Push 77-3: one value of a friend changed: id, the value's name (DearValue, ...), value.
    /// </summary>
    public void RecMsg_FriendValue(ref TNetMsg Msg)
    {
        uint manID = TPacket.GetBufToDWord(ref Msg.Value);
        string kind = TPacket.GetBufToStr(ref Msg.Value);
        SetMenuFlag(manID, kind, (int)TPacket.GetBufToDWord(ref Msg.Value));
    }
}
