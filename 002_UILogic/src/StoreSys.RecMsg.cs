/// <summary>
/// StoreSys: the answers to its requests.
/// 3-10 (a purchase, BuyNotStackItem / BuyStackItem / SendBuyExchangeItem): result byte (1 bought);
/// when bought, the currency paid (value kind byte, new balance dword), the entry's count (dynamic
/// flag ID word, Status word) and the bag slots filled (count byte, then real index word and
/// sSaveItem each).
/// 3-34 kinds 1 and 2 (InquiryExchangeTime, RefreshExchangeItem; kind 0 is MeltingSys's): the last
/// free refresh (OLE date), free refreshes left byte, then the exchange goods (count byte, then
/// Store_C id word and a bought byte each).
/// </summary>
public partial class StoreSys
{
    public void RecMsg_Buy(ref TNetMsg Msg)
    {
        byte result = TPacket.GetBufToByte(ref Msg.Value);
        if (result != 1)
        {
            BuyBuyExchangeItemFlag = false;
            return;
        }

        byte valueKind = TPacket.GetBufToByte(ref Msg.Value);
        SetItemValue(valueKind, TPacket.GetBufToDWord(ref Msg.Value));

        ushort flagID = TPacket.GetBufToWord(ref Msg.Value);
        ushort status = TPacket.GetBufToWord(ref Msg.Value);
        Singleton<GPlayerData>.Inst.SetDynamicFlagIDStatus(flagID, status, true);

        byte count = TPacket.GetBufToByte(ref Msg.Value);
        for (int i = 0; i < count; i++)
        {
            ushort realIdx = TPacket.GetBufToWord(ref Msg.Value);
            sSaveItem saveItem = new sSaveItem(true);
            TPacket.GetBufToType(ref Msg.Value, ref saveItem);
            Singleton<ItemSys>.Inst.AddNewItem(realIdx);
            Singleton<ItemSys>.Inst.UpdateItemData(saveItem, realIdx);
        }

        // The exchange goods bought this way show as sold until the next refresh.
        if (BuyBuyExchangeItemFlag && GUtil.CheckIndex(ExchangeCanbuyList, NowSelectIdx))
        {
            ExchangeCanbuyList[NowSelectIdx] = true;
        }
        BuyBuyExchangeItemFlag = false;

        if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.Store))
        {
            UI.RefreshCurrencyInfo();
            UI.ScrollRefreshData();
        }
    }

    public void RecMsg_Exchange(byte kind, ref TNetMsg Msg)
    {
        FreeCDTime = TPacket.GetBufToDouble(ref Msg.Value);
        FreeCount = TPacket.GetBufToByte(ref Msg.Value);

        ExchangeItemList.Clear();
        ExchangeCanbuyList.Clear();
        byte count = TPacket.GetBufToByte(ref Msg.Value);
        for (int i = 0; i < count; i++)
        {
            ExchangeItemList.Add(TPacket.GetBufToWord(ref Msg.Value));
            ExchangeCanbuyList.Add(TPacket.GetBufToByte(ref Msg.Value) != 0);
        }

        // InquiryExchangeTime sends again only once its answer is in.
        InquiryExchangeTimeFlag = false;

        if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.Spinner))
        {
            MonoSingleton<UGUIManager>.Inst.CloseUI(EUINum.Spinner, true);
        }
        if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.Store) && StoreUIKind == eStoreUI.Exchange)
        {
            UI.SetScroll();
            UI.RefreshCurrencyInfo();
            RefreshExChangeBtn();
        }
    }

    /// <summary>
    /// The balance of one value kind, as SetCostKind reads it.
    /// </summary>
    public void SetItemValue(byte valueKind, uint value)
    {
        switch (EnumUtil.ToEnum<ItemSys.eItemValueKind>(valueKind))
        {
            case ItemSys.eItemValueKind.GoldMoney_1:
            case ItemSys.eItemValueKind.LimitedGoldMoney_7:
                Singleton<GPlayerData>.Inst.FakeMoney = value;
                break;
            case ItemSys.eItemValueKind.GoldMoney_2:
                Singleton<GPlayerData>.Inst.GoldMoney = value;
                break;
            case ItemSys.eItemValueKind.Money_3:
                Singleton<GPlayerData>.Inst.Money = value;
                break;
            case ItemSys.eItemValueKind.Bouns_4:
                Singleton<GPlayerData>.Inst.Bonus = value;
                break;
            case ItemSys.eItemValueKind.ActivityCoin_5:
                Singleton<GPlayerData>.Inst.ActivityCoin = value;
                break;
            case ItemSys.eItemValueKind.Honor_27:
                Singleton<GPlayerData>.Inst.HonorCoin = value;
                break;
            case ItemSys.eItemValueKind.PKCoin_28:
                Singleton<GPlayerData>.Inst.PKCoin = value;
                break;
            case ItemSys.eItemValueKind.Salaries_43:
                Singleton<GPlayerData>.Inst.FactionMoney = value;
                break;
            case ItemSys.eItemValueKind.SoulStone_49:
                Singleton<GPlayerData>.Inst.SoulStone = value;
                break;
        }
    }
}
