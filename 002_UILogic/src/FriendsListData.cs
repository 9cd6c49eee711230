public struct FriendsListData
{
    /// <summary>
    /// Flag 0 marks a friend and 1 marks a blacklist entry. Both kinds share this record.
    /// </summary>
    public uint ManID; //朋友ID	
    public byte TFriendStatus;//狀態
    public byte Flag;//0:好友,1:黑名單
}
