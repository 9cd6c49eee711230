/// <summary>
/// ActiveSys's server answers around the ones NetMsgTable hands straight on, and its pushes
/// (NetNumbers.md).
/// </summary>
public partial class ActiveSys
{
    /// <summary>
    /// 15-1: the activities (count byte, sActInfo rows); the month-card ones (UIKind
    /// CelID.MonthCard) start MonthCardSys. After the rows, the limited products' slots (count
    /// byte, then slot index byte and sAddItemAy each), read before the asker's callback
    /// (LimitedProductSys.OpenUI empties them and reads them in its callback). A count of 0
    /// followed by an activity id is the failed update of that activity (15-2 is answered through
    /// 15-1).
    /// </summary>
    public void RecMsg_Query(ref TNetMsg Msg)
    {
        ByteArray rows = Msg.Value;
        byte count = TPacket.GetBufToByte(ref rows);
        if (count == 0 && rows.Size - rows.Index >= 2)
        {
            Protocol_RecQueryFail(TPacket.GetBufToWord(ref rows));
            return;
        }
        sActInfo info = new sActInfo();
        for (int i = 0; i < count && TPacket.GetBufToType(ref rows, ref info); i++)
        {
            sActData data = Singleton<GData>.Inst.GetActData(info.Idx);
            if (data.UIKind == (byte)CelID.MonthCard)
            {
                Singleton<MonthCardSys>.Inst.InitActiveData(data);
            }
        }
        if (rows.Size > rows.Index)
        {
            ReadLimitedProductSlots(ref rows);
        }
        Protocol_RecQueryActive(ref Msg.Value);
    }

    /// <summary>
    /// 15-3: as Protocol_RecPlayActive reads it; for the limited products' activity the success
    /// header is followed by its slots (count byte, then slot index byte and sAddItemAy each).
    /// </summary>
    public void RecMsg_PlayActive(ref TNetMsg Msg)
    {
        ByteArray rest = Msg.Value;
        byte kind = TPacket.GetBufToByte(ref rest);
        ushort actId = TPacket.GetBufToWord(ref rest);
        if (kind == 0x01 && actId == Singleton<LimitedProductSys>.Inst.ActID)
        {
            ReadLimitedProductSlots(ref rest);
        }
        Protocol_RecPlayActive(ref Msg.Value);
    }

    private void ReadLimitedProductSlots(ref ByteArray rest)
    {
        byte count = TPacket.GetBufToByte(ref rest);
        for (int i = 0; i < count; i++)
        {
            byte idx = TPacket.GetBufToByte(ref rest);
            sAddItemAy data = new sAddItemAy();
            TPacket.GetBufToType(ref rest, ref data);
            Singleton<LimitedProductSys>.Inst.SetAddItemData(idx, data);
        }
    }

    /// <summary>
    /// 15-4: as Protocol_RecTakeActivePrize reads it; a prize taken (kind 1) is shown by the month
    /// card or the grow-up plan it belongs to.
    /// </summary>
    public void RecMsg_TakePrize(ref TNetMsg Msg)
    {
        ByteArray head = Msg.Value;
        byte kind = TPacket.GetBufToByte(ref head);
        ushort actId = TPacket.GetBufToWord(ref head);
        Protocol_RecTakeActivePrize(ref Msg.Value);
        if (kind == 0x01)
        {
            Singleton<MonthCardSys>.Inst.ShowReceivePrizeMessage(actId);
            if (actId == GrowUpPlanSys.ACTIVE_ID)
            {
                Singleton<GrowUpPlanSys>.Inst.ShowReceivePrizeMessage();
            }
        }
    }

    /// <summary>
    /// Push 76-1: an activity ended (its id).
    /// </summary>
    public void RecMsg_ActiveEnd(ref TNetMsg Msg)
    {
        ActiveEnd(TPacket.GetBufToWord(ref Msg.Value));
    }

    /// <summary>
    /// Push 76-2: the guild war ranking: a count byte, then each guild's id, points and name.
    /// </summary>
    public void RecMsg_GuildWarList(ref TNetMsg Msg)
    {
        ClearGuildInfo();
        byte count = TPacket.GetBufToByte(ref Msg.Value);
        for (int i = 0; i < count; i++)
        {
            ushort id = TPacket.GetBufToWord(ref Msg.Value);
            uint num = TPacket.GetBufToDWord(ref Msg.Value);
            AddGuildInfo(new GuildWarActiveInfo(id, num, TPacket.GetBufToStr(ref Msg.Value)));
        }
    }

    /// <summary>
    /// Push 76-3: one guild's new points (id, points).
    /// </summary>
    public void RecMsg_GuildWarPoints(ref TNetMsg Msg)
    {
        ushort id = TPacket.GetBufToWord(ref Msg.Value);
        ResetGuildInfo(id, TPacket.GetBufToDWord(ref Msg.Value));
    }
}
