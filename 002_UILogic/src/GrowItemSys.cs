using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Growing equipment (screen 32): the list of items of one equipment kind, the one chosen, the
/// costs of a grow (money, growth value, tickets) from the grow table, and the grow request, sent
/// once or again and again until cancelled.
/// </summary>
public class GrowItemSys : Singleton<GrowItemSys>
{
    /// <summary>
    /// Which tickets pay for a grow: Tiger is the grow without a ticket item; Student and Knight use
    /// the grow ticket items (TICKET_ITEM_ID order).
    /// </summary>
    public enum eTicketKind : byte
    {
        Tiger,
        Student,
        Knight,
    }

    public enum eGrowItemTime : byte
    {
        One,
        Continuous,
    }

    /// <summary>
    /// Grow request: main number and the sub numbers of the request and its answer.
    /// </summary>
    public const byte MSG_GROW_ITEM = 6;
    public const byte SUB_GROW_ITEM = 20;

    private ushort[] mTicketItemID;
    private List<ItemInfo> mItemList = new List<ItemInfo>();
    private ItemSys.eEquipKind mEquipKind;
    private bool mUseGoldMoney;

    public eTicketKind TicketKind = eTicketKind.Tiger;
    public eGrowItemTime GrowItemTime = eGrowItemTime.One;
    public bool ContinuousFlag;
    public bool SelectUseGrowValue;
    public ushort NowSelectItemRealIdx = ushort.MaxValue;

    public UI032_GrowItem UI
    {
        get { return MonoSingleton<UGUIManager>.Inst.GetUIComponent(EUINum.GrowItem) as UI032_GrowItem; }
    }

    /// <summary>
    /// The grow ticket items (kind GrowItem_168) in item number order.
    /// </summary>
    public ushort[] TICKET_ITEM_ID
    {
        get
        {
            if (mTicketItemID == null)
            {
                byte kind = GUtil.ToByte<ItemSys.eItemKind>(ItemSys.eItemKind.GrowItem_168);
                mTicketItemID = Singleton<GData>.Inst.GetItemTypeList().Where(x => x.Kind == kind)
                    .Select(x => x.ID).OrderBy(x => x).ToArray();
            }
            return mTicketItemID;
        }
    }

    public int ItemDataCount { get { return mItemList.Count; } }

    protected override void Init()
    {
        mItemList = new List<ItemInfo>();
    }

    public void OpenGrowItemUI(int equipKind)
    {
        OpenGrowItemUI(equipKind, eTicketKind.Tiger);
    }

    public void OpenGrowItemUI(int equipKind, eTicketKind ticketKind)
    {
        TicketKind = ticketKind;
        LoadItemList(equipKind);
        NowSelectItemRealIdx = mItemList.Count > 0 ? mItemList[0].RealIdx : ushort.MaxValue;
        MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.GrowItem);
    }

    /// <summary>
    /// Opened from the bag with one item chosen: that item heads the list.
    /// </summary>
    public void OpenGrowItemUI(int equipKind, ushort realIdx)
    {
        TicketKind = eTicketKind.Tiger;
        LoadItemList(equipKind);
        Singleton<ItemSys>.Inst.GrowItemInsert(realIdx);
        NowSelectItemRealIdx = realIdx;
        MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.GrowItem);
    }

    private void LoadItemList(int equipKind)
    {
        mEquipKind = (ItemSys.eEquipKind)equipKind;
        ContinuousFlag = false;
        GrowItemTime = eGrowItemTime.One;
        mItemList = Singleton<ItemSys>.Inst.GetGrowItemResult(mEquipKind);
    }

    public bool TryGetData(int idx, ref ItemInfo info)
    {
        if (idx < 0 || idx >= mItemList.Count)
        {
            return false;
        }
        info = mItemList[idx];
        return true;
    }

    public ItemInfo NowSelectItem
    {
        get
        {
            for (int i = 0; i < mItemList.Count; i++)
            {
                if (mItemList[i].RealIdx == NowSelectItemRealIdx)
                {
                    return mItemList[i];
                }
            }
            return null;
        }
    }

    /// <summary>
    /// The grow table row of the next level and, in it, the costs for the item's quality.
    /// </summary>
    private bool GetNextGrowData(out sGrowItem grow, out sGrowItemData data)
    {
        grow = new sGrowItem();
        data = new sGrowItemData();
        ItemInfo info = NowSelectItem;
        List<sGrowItem> growAy = Singleton<GData>.Inst.GetGrowItemAy();
        if (info == null || growAy == null || info.GrowLv + 1 >= growAy.Count)
        {
            return false;
        }
        grow = Singleton<GData>.Inst.GetGrowItem((byte)(info.GrowLv + 1));
        if (grow.GrowDataAy == null || grow.GrowDataAy.Length == 0)
        {
            return false;
        }
        int color = Mathf.Clamp(info.ColorLv - 1, 0, grow.GrowDataAy.Length - 1);
        data = grow.GrowDataAy[color];
        return true;
    }

    /// <summary>
    /// The item can still grow: there is a next level in the grow table.
    /// </summary>
    public bool CheckGrowLvLimit()
    {
        sGrowItem grow;
        sGrowItemData data;
        return GetNextGrowData(out grow, out data);
    }

    public bool CheckMoneyEnough()
    {
        sGrowItem grow;
        sGrowItemData data;
        return GetNextGrowData(out grow, out data) && Singleton<GPlayerData>.Inst.Money >= data.MoneyCost;
    }

    public bool CheckGrowValueEnough()
    {
        sGrowItem grow;
        sGrowItemData data;
        return GetNextGrowData(out grow, out data) && Singleton<GPlayerData>.Inst.GrowItemValue >= data.NeedValue;
    }

    /// <summary>
    /// Tiger needs no ticket; the ticket kinds need the table's number of that ticket item.
    /// </summary>
    public bool CheckTicketEnough(eTicketKind kind)
    {
        if (kind == eTicketKind.Tiger)
        {
            return true;
        }
        sGrowItem grow;
        sGrowItemData data;
        if (!GetNextGrowData(out grow, out data))
        {
            return false;
        }
        int idx = kind == eTicketKind.Student ? 0 : 1;
        if (idx >= TICKET_ITEM_ID.Length)
        {
            return false;
        }
        return Singleton<ItemSys>.Inst.GetBagItemTotalNum(TICKET_ITEM_ID[idx]) >= data.ItemNum;
    }

    /// <summary>
    /// Not enough tickets: gold money pays for them once the player agrees (the gold money
    /// prompt), then the grow is sent.
    /// </summary>
    public void UseGoldMoneyGrowItem()
    {
        GFunction.NotEnoughHint(ItemSys.eItemValueKind.GoldMoney_1, (obj, num) =>
        {
            mUseGoldMoney = true;
            GrowItemProtocal();
        });
    }

    public void GrowItemProtocal()
    {
        ItemInfo info = NowSelectItem;
        if (info == null)
        {
            return;
        }
        ContinuousFlag = GrowItemTime == eGrowItemTime.Continuous;
        TPacket.PushWord(info.RealIdx);
        TPacket.PushByte((byte)TicketKind);
        TPacket.PushByte((byte)(SelectUseGrowValue ? 1 : 0));
        TPacket.PushByte((byte)(mUseGoldMoney ? 1 : 0));
        GSocket.SendMsg(MSG_GROW_ITEM, SUB_GROW_ITEM, true, null);
        mUseGoldMoney = false;
    }

    /// <summary>
    /// The grow answer: result (0 = success), the item's real index and its new grow level. A
    /// continuous run sends again while it can.
    /// </summary>
    public void RecMsg_GrowItem(ref TNetMsg Msg)
    {
        byte result = TPacket.GetBufToByte(ref Msg.Value);
        ushort realIdx = TPacket.GetBufToWord(ref Msg.Value);
        byte growLv = TPacket.GetBufToByte(ref Msg.Value);

        ItemInfo info = Singleton<ItemSys>.Inst.GetBagItemInfoData(realIdx);
        if (info != null && info.ID != 0)
        {
            info.GrowLv = growLv;
        }
        if (UI == null)
        {
            return;
        }
        UI.ShowResult(result == 0);
        UI.RefreshSelect();
        UI.SetLeftBtnInteractable(true);
        UI.SetRightBtnInteractable(true);

        if (ContinuousFlag && result == 0 && CheckGrowLvLimit() && CheckMoneyEnough()
            && (!SelectUseGrowValue || CheckGrowValueEnough()) && CheckTicketEnough(TicketKind))
        {
            GrowItemProtocal();
            return;
        }
        if (ContinuousFlag)
        {
            UI.CancelContinuous();
        }
    }

    public void CancelEffect()
    {
        if (UI != null)
        {
            UI.ClearEffect();
        }
    }

    public void Clear()
    {
        mItemList.Clear();
        ContinuousFlag = false;
        NowSelectItemRealIdx = ushort.MaxValue;
        mTicketItemID = null;
    }
}
