using System;

/// <summary>
/// Value type, so edits to a copy do not reach the stored element.
/// </summary>
public struct FactionMemberData
{
    public byte Idx;//索引值
    public uint ID; //玩家ID
    public string Name;//玩家名子	
    public byte Rank;//職位
    public ushort Level;//等級
    public byte Job;//類別
    public uint ContributionAll;//累積貢獻
    public uint ContributionToday;//今天貢獻度
    public uint ContributionWeek;//本週貢獻度
    public uint ContributionLastWeek;//上週貢獻度
    public bool IsOnline;//是否線上
    public byte GetAward;//領獎資料
    /// <summary>
    /// Read together with IsOnline for offline members.
    /// </summary>
    public DateTime LogoutTime;//登出時間
    public ushort SceneID;//場景OID
    public byte SceneIndex;//場景索引值
    public string InScene;//在那個場景
    public byte VipLv;           //Vip等級
}
