using System;

/// <summary>
/// FactionSys's server answers (main 10, each with its request's number; NetNumbers.md). Arrays
/// come as a count byte and then the elements; structs field by field in declared order.
/// </summary>
public partial class FactionSys
{
    /// <summary>
    /// 10-1: the guilds of a camp.
    /// </summary>
    public void RecMsg_ExistingMenu(ref TNetMsg Msg)
    {
        ExistingMenuDataResults(TPacket.GetBufToTypeAy<FactionMenuData>(ref Msg.Value));
    }

    /// <summary>
    /// 10-2: the create result byte.
    /// </summary>
    public void RecMsg_CreateFaction(ref TNetMsg Msg)
    {
        CreateFactionResults(TPacket.GetBufToByte(ref Msg.Value));
    }

    /// <summary>
    /// 10-3 join request, 10-5 its cancel, 10-4/10-6 agree, 10-9 invite, 10-27 refuse all: a
    /// result dword each.
    /// </summary>
    public void RecMsg_RequestFaction(ref TNetMsg Msg)
    {
        RequestFactionResults((int)TPacket.GetBufToDWord(ref Msg.Value));
    }

    public void RecMsg_RequestCancelFaction(ref TNetMsg Msg)
    {
        RequestCancelFactionResults((int)TPacket.GetBufToDWord(ref Msg.Value));
    }

    public void RecMsg_AgreeApply(ref TNetMsg Msg)
    {
        AgreeApplyFactionResults((int)TPacket.GetBufToDWord(ref Msg.Value));
    }

    public void RecMsg_InviteAdd(ref TNetMsg Msg)
    {
        InviteAddFactionResults((int)TPacket.GetBufToDWord(ref Msg.Value));
    }

    public void RecMsg_RefuseAllApply(ref TNetMsg Msg)
    {
        RefuseAllApplyResults((int)TPacket.GetBufToDWord(ref Msg.Value));
    }

    /// <summary>
    /// 10-7: kind byte and the member's id.
    /// </summary>
    public void RecMsg_KickMember(ref TNetMsg Msg)
    {
        byte type = TPacket.GetBufToByte(ref Msg.Value);
        KickFactionMemberResults(type, TPacket.GetBufToDWord(ref Msg.Value));
    }

    /// <summary>
    /// 10-8: left or not.
    /// </summary>
    public void RecMsg_LeaveFaction(ref TNetMsg Msg)
    {
        LeaveFactionResults(TPacket.GetBufToBool(ref Msg.Value));
    }

    /// <summary>
    /// 10-11: the player's guild, FactionData's fields in declared order (the limits as 10-14
    /// sends them); its id, camp and name become the player's. MailSys asks with the same number
    /// for the guild's camp and name, and the guild activity screen redraws from it.
    /// </summary>
    public void RecMsg_FactionData(ref TNetMsg Msg)
    {
        FactionData data = new FactionData();
        data.ID = TPacket.GetBufToWord(ref Msg.Value);
        data.LeaderID = TPacket.GetBufToDWord(ref Msg.Value);
        data.Name = TPacket.GetBufToStr(ref Msg.Value);
        data.Camp = TPacket.GetBufToByte(ref Msg.Value);
        data.Level = (int)TPacket.GetBufToDWord(ref Msg.Value);
        data.Num = (int)TPacket.GetBufToDWord(ref Msg.Value);
        data.Money = TPacket.GetBufToDWord(ref Msg.Value);
        data.MoneyKeep = TPacket.GetBufToDWord(ref Msg.Value);
        data.Bulletin = TPacket.GetBufToStr(ref Msg.Value);
        data.ActBoxdNum = TPacket.GetBufToByte(ref Msg.Value);
        data.ActRankdNum = TPacket.GetBufToByte(ref Msg.Value);
        data.PunchCardToday = TPacket.GetBufToByte(ref Msg.Value);
        data.PunchCardYesterday = TPacket.GetBufToByte(ref Msg.Value);
        data.LevelUpMoney = TPacket.GetBufToDWord(ref Msg.Value);
        data.DeputyLeaderNumNow = TPacket.GetBufToByte(ref Msg.Value);
        data.DeputyLeaderNumMax = TPacket.GetBufToByte(ref Msg.Value);
        data.ArmyAdviserNumNow = TPacket.GetBufToByte(ref Msg.Value);
        data.ArmyAdviserNumMax = TPacket.GetBufToByte(ref Msg.Value);
        data.ManCountNow = TPacket.GetBufToByte(ref Msg.Value);
        data.ManCountMax = TPacket.GetBufToByte(ref Msg.Value);
        data.State = TPacket.GetBufToByte(ref Msg.Value);
        data.AddMemberLevelLimitIdx = TPacket.GetBufToByte(ref Msg.Value);
        data.AddMemberLevelLimitAy = ReadWords(ref Msg.Value);
        data.PurviewLimitedNowAy = ReadGrid(ref Msg.Value);
        data.PurviewLimitOperableAy = ReadGrid(ref Msg.Value);
        SetCampAndFactionID(data.ID, data.Camp, data.Name);
        ObtainFactionDataResults(data, true);
        Singleton<MailSys>.Inst.ReGuildIDHandler(data.Camp, data.Name);
        UI138_FactionActivity ui = MonoSingleton<UGUIManager>.Inst.GetUIComponent(138) as UI138_FactionActivity;
        if (ui != null && ui.Visible)
        {
            ui.ServerUpdateUI();
        }
    }

    /// <summary>
    /// 10-12: the members.
    /// </summary>
    public void RecMsg_FactionMembers(ref TNetMsg Msg)
    {
        ObtainFactionMembersResults(TPacket.GetBufToTypeAy<FactionMemberData>(ref Msg.Value));
    }

    /// <summary>
    /// 10-13: the applicants.
    /// </summary>
    public void RecMsg_ApplyAdded(ref TNetMsg Msg)
    {
        FactionApplyAddedDataResults(TPacket.GetBufToTypeAy<FactionApplyAddedData>(ref Msg.Value));
    }

    /// <summary>
    /// 10-14: state, limit index, the level limits (count byte, words) and the two permission
    /// grids (rows byte, columns byte, then the bytes row by row, as 10-16 sends them).
    /// </summary>
    public void RecMsg_FactionLimit(ref TNetMsg Msg)
    {
        byte state = TPacket.GetBufToByte(ref Msg.Value);
        byte idx = TPacket.GetBufToByte(ref Msg.Value);
        ushort[] limitAy = ReadWords(ref Msg.Value);
        byte[,] nowAy = ReadGrid(ref Msg.Value);
        FactionLimitGetResults(state, idx, limitAy, nowAy, ReadGrid(ref Msg.Value));
    }

    /// <summary>
    /// 10-15: the new bulletin.
    /// </summary>
    public void RecMsg_Bulletin(ref TNetMsg Msg)
    {
        UpdateFactionBulletinResults(TPacket.GetBufToStr(ref Msg.Value));
    }

    /// <summary>
    /// 10-18: the member's id and new rank.
    /// </summary>
    public void RecMsg_ChangeMemberRank(ref TNetMsg Msg)
    {
        uint id = TPacket.GetBufToDWord(ref Msg.Value);
        ChangeMemberRankResults(id, TPacket.GetBufToByte(ref Msg.Value));
    }

    /// <summary>
    /// 10-19: the searched guild's camp and row.
    /// </summary>
    public void RecMsg_Inquiry(ref TNetMsg Msg)
    {
        byte camp = TPacket.GetBufToByte(ref Msg.Value);
        FactionMenuData data = new FactionMenuData();
        TPacket.GetBufToType(ref Msg.Value, ref data);
        InquiryResults(camp, data);
    }

    /// <summary>
    /// 10-22: the mission key dword.
    /// </summary>
    public void RecMsg_FactionMission(ref TNetMsg Msg)
    {
        FactionMissionResults((int)TPacket.GetBufToDWord(ref Msg.Value));
    }

    /// <summary>
    /// 10-23: a count byte, then each news: kind, text id, two names, value and time.
    /// </summary>
    public void RecMsg_FactionNews(ref TNetMsg Msg)
    {
        byte count = TPacket.GetBufToByte(ref Msg.Value);
        for (int i = 0; i < count; i++)
        {
            byte kind = TPacket.GetBufToByte(ref Msg.Value);
            uint infoID = TPacket.GetBufToDWord(ref Msg.Value);
            string str1 = TPacket.GetBufToStr(ref Msg.Value);
            string str2 = TPacket.GetBufToStr(ref Msg.Value);
            uint value = TPacket.GetBufToDWord(ref Msg.Value);
            FactionNewsResults(kind, infoID, str1, str2, value, DateTime.FromOADate(TPacket.GetBufToDouble(ref Msg.Value)));
        }
    }

    /// <summary>
    /// Push 75-1: a member joined.
    /// </summary>
    public void RecMsg_AddMember(ref TNetMsg Msg)
    {
        FactionMemberData data = new FactionMemberData();
        TPacket.GetBufToType(ref Msg.Value, ref data);
        AddFactionMembersData(data);
    }

    private static ushort[] ReadWords(ref ByteArray buf)
    {
        ushort[] words = new ushort[TPacket.GetBufToByte(ref buf)];
        for (int i = 0; i < words.Length; i++)
        {
            words[i] = TPacket.GetBufToWord(ref buf);
        }
        return words;
    }

    private static byte[,] ReadGrid(ref ByteArray buf)
    {
        byte rows = TPacket.GetBufToByte(ref buf);
        byte cols = TPacket.GetBufToByte(ref buf);
        byte[,] grid = new byte[rows, cols];
        for (int i = 0; i < rows; i++)
        {
            for (int j = 0; j < cols; j++)
            {
                grid[i, j] = TPacket.GetBufToByte(ref buf);
            }
        }
        return grid;
    }
}
