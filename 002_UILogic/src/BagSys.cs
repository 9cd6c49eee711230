/*
 * Runs the bag screen's logic as a singleton. It fills mItemDataList, the list the bag UI shows,
 * in a different way for each mode: wearing equipment, compounding, choosing evolution material.
 * It checks item use against level, bag space, warrior and buff rules, then writes the matching
 * request with TPacket and sends it through GSocket. Equipment changes are staged per warrior in
 * ten-record arrays, applied to local bag data at once, and sent later by SendWearEquip. Several
 * dialog callbacks read mItemInfoData, so they act on whichever item was stored last. The class
 * also caches fate (tie) lookups per warrior and tracks the sell multi-selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using eMessageType = EMessageType;
using UnityEngine;


public class BagSys : Singleton<BagSys>
{
    /// <summary>
    /// None comes last, so BAG_PAGE_KIND takes its value, 7, which equals the number of page kinds
    /// declared before it.
    /// </summary>
    public enum eBagPageKind : int
    {
        All = 0,
        Equip,
        Fragment,
        Consumables,
        Temp1,
        Temp2,
        Temp3,
        None,
    }
    /// <summary>
    /// OpenBagUI passes the integer value of a kind to the Bag UI as its only argument, so these
    /// values must stay in step with what that UI reads.
    /// </summary>
    public enum eBagKind : int
    {
        Bag = 0,
        BagWearEquite,
        BagStore,
        BagCompound,
        BagEvolution,
        BagPetSkill,
        BagPetEgg,
    }

    /// <summary>
    /// Every value is set explicitly and the sequence skips 10, so reordering members does not
    /// change the numbers they carry.
    /// </summary>
    public enum eBtnFlag : int
    {
        Detail = 4,
        Use = 5,
        GrowItem = 6,
        Training = 7,
        Composite = 8,
        Equip = 9,
        NewItemMarquee = 11,
        IsOpenUse = 12,
    }
    /// <summary>
    /// Each member owns one distinct bit, so groups combine with bitwise OR. For example, Mask |
    /// Title is 1 + 4 = 5, and None (0) means no group is set.
    /// </summary>
    [Flags]
    public enum eBagGroup : int
    {
        None        = 0,
        Mask        = 1 << 0,
        Page        = 1 << 1,
        Title       = 1 << 2,
        LeftPanel   = 1 << 3,
        NumObj      = 1 << 4,
        FilterObj   = 1 << 5,
        OnlyRight   = 1 << 6,
        RightPanel  = 1 << 7,
        SellBtn     = 1 << 8,
        EquipGrow   = 1 << 9,
        EquipEvoDot = 1 << 10,
    }

    public enum EquipGrowKind : int
    {
        GrowItem = 0,
        OpenLight,
        Evolution,
    }

    public enum eGrowItemPageKind : int
    {
        Weapon = 0,
        Helmet,
        Armor,
        InnerArmor,
        Shoe,
        Treasure,
        None,
    }
    public enum ePorableItemKind : int
    {
        Store = 1,
        Formation = 2,
    }
    public enum eSelectionKind : int
    {
        AllSelect = 0,
        AntiSelect,
        Single,
    }

    public const byte BAG_ONE_ROW_NUM = 4;
    public const byte BAG_PAGE_KIND = (byte)eBagPageKind.None;
    public const byte BUY_BAG_FIELD = 4;//買背包格數
    public const byte FILTER_BTN_NUM = 8;   //顯示8種品階[白1 綠2 藍3 紫4 金5 橙6 紅7 黑8]
    public const byte LEVEL_DICTANCE = 5;   //LimitLv * 5 = 顯示文字效果

    /// <summary>
    /// Slot indexes 0 to 7 map to equipment kinds in GetRealEquipKind. Each warrior's staging array
    /// holds MAX_WEAR_EQUIP_NUM + 2 = 10 records. The two treasure slots sit at MAX_WEAR_EQUIP_NUM
    /// - 2 = 6 and MAX_WEAR_EQUIP_NUM - 1 = 7, the same numbers as LEFT_TREASURE_IDX and
    /// RIGHT_TREASURE_IDX.
    /// </summary>
    public const byte MAX_WEAR_EQUIP_NUM = 8;

    public  const byte ONE_PAGE_ITEM_COUNT = 16;//每頁格數(BAG_ONE_ROW_NUM * 4)

    public  const byte LEFT_TREASURE_IDX = 6;
    public  const byte RIGHT_TREASURE_IDX = 7;

    public const byte MONEY_ITEM_ID = 3;//錢幣ID
    public const byte GOLD_MONEY_ITEM_ID = 1;//金幣ID
    public const byte REAL_GOLD_MONEY_ITEM_ID = 2;//真實金幣ID

    public const byte EVOLUTION_LIMIT_LV = 35;  //武將進化等級限制

    public const byte OPEN_LIGHT_LIMIT_LV = 45; //武將開光等級限制
    private const byte TREASUREBOX_194_USE_LIMIT = 50;//限制:使用的寶箱需低於此數量始開啟

    /// <summary>
    /// Compared against the Kind of a fragment item type's first base value in CheckOverLimit, to
    /// decide which limit applies to that fragment.
    /// </summary>
    const byte FRAGMENT_WARRIOR = 1;
    const byte FRAGMENT_EQUIP = 2;
    const byte FRAGMENT_MOUNTS = 3;

    /// <summary>
    /// Passed to GPlayerData.GetPortalCommand when the portable shop flow starts; its reply arrives
    /// in TransferCallBack.
    /// </summary>
    const ushort TRANSFER_IDX = 10005;

    /// <summary>
    /// The portable shop dialog counts this item in the bag and uses one of it when the player
    /// chooses to pay with the item.
    /// </summary>
    const ushort PORTABLE_SHOP_ITEM_ID = 6566;
    /// <summary>
    /// CheckExclusiveWeapon tests this bit number in an item type's BitAy.
    /// </summary>
    const byte EXCLUSIVE_WEAPON_BIT_NO = 10;
    const byte TITLE_CHEST_KIND = 1;    //稱號寶箱種類:1
    public eBagKind NowBagKind = eBagKind.Bag;
    public eBagGroup BagGroup = eBagGroup.None;

    /// <summary>
    /// Filled from the BuyBag role count's Now value in GetBuyBagCount. It is compared with
    /// mBuyBagMax and, multiplied by LEVEL_DICTANCE, shown in the purchase dialog.
    /// </summary>
    int mLvLimit = 0;
    int mBuyBagMax = 0;
    /// <summary>
    /// Price of the next bag purchase, read from UIConsumeSys just before the purchase dialog
    /// opens.
    /// </summary>
    uint mPrice = 0;
    /// <summary>
    /// Set by UseItemProtocol when a value-adding item is used and read once by ShowItemUseHint,
    /// which clears mShowHint so the hint is shown a single time per use.
    /// </summary>
    ushort mShowHintNum = 0;
    bool mShowHint = false;
    /// <summary>
    /// The item currently being used, sold or hinted. It is written by UseItemPretreatment,
    /// SetHintItemInfo, MultiSelectStack and CheckPortableShopItem, and read by later dialog
    /// callbacks, so a callback always acts on the item stored most recently.
    /// </summary>
    ItemInfo mItemInfoData = null;
    /// <summary>
    /// Null until TransferCallBack stores the portal reply; GetTransferSpend and UseCoin read it
    /// after that.
    /// </summary>
    PortalConsume mPortalData = null;

    public int NowSelect = -1;

    /// <summary>
    /// Fetched from UGUIManager on every access instead of being cached. The as cast yields null if
    /// the component found is not a UI071_Bag.
    /// </summary>
    public UI071_Bag BagUI { get { return UGUIManager.Inst.GetUIComponent(EUINum.Bag) as UI071_Bag; } }

    /// <summary>
    /// Per-warrior fate data read by CheckFate. Normal ties match an item by exact ID in their
    /// condition arrays. Special ties were expanded into lists of every equipment type that shares
    /// a weapon kind. The bool constructor parameter only lets the struct allocate both lists.
    /// </summary>
    struct sFateCache
    {
        //各武將的已穿戴武將綁定緣分 Key 無序
        public List<sTiesType> NormalTiesType;

        /// <summary>
        /// One inner list per nonzero special-tie condition whose item type has a weapon kind; each
        /// list holds all weapon and equipment item types of that weapon kind.
        /// </summary>
        public List<List<sItemType>> SpecialEquipList;

        public sFateCache(bool flag)
        {
            NormalTiesType = new List<sTiesType>();
            SpecialEquipList = new List<List<sItemType>>();
        }
    }

    /// <summary>
    /// Keyed by warrior index. An entry is built once by CreateFateCache and only replaced after
    /// UpdateFateCache removes it.
    /// </summary>
    Dictionary<byte, sFateCache> mFateCacheDic = new Dictionary<byte, sFateCache>();
    /// <summary>
    /// Items picked for selling. Every add path checks the count against byte.MaxValue first, so
    /// the list holds at most 255 entries.
    /// </summary>
    List<ItemInfo> mMultiSelect = new List<ItemInfo>();

    /// <summary>
    /// The list the bag UI displays. OpenWearEquip, CheckAutoWearEquip, PickUpAutoWearEquip,
    /// OpenCompoundEquip and OpenSelectEquip each replace it outright, and the ItemDataList setter
    /// swaps in the caller's own list reference.
    /// </summary>
    List<ItemInfo> mItemDataList = new List<ItemInfo>();

    #region Wear Equip
    /// <summary>
    /// Built in Init. It holds all item types in the weapon-to-equipment kind range and is filtered
    /// by weapon kind when special fate ties are expanded.
    /// </summary>
    List<sItemType> mFateEquiptList = new List<sItemType>();
    /// <summary>
    /// The warrior whose slots are being edited. CheckFate, GetLimitWeapon, GetNowWarriorLv,
    /// InitWarriorEquip and the staging helpers read it implicitly, so it must be set before any of
    /// them runs.
    /// </summary>
    public byte WarriorIdx = 0;
    /// <summary>
    /// The real index of the item in the slot being edited; ushort.MaxValue means the slot is
    /// empty.
    /// </summary>
    public ushort NowWearEquipRealIdx = ushort.MaxValue;
    /// <summary>
    /// Slot index 0 to 7 of the slot being edited; GetRealEquipKind turns it into an equipment kind
    /// and it also indexes the warrior's staging array.
    /// </summary>
    byte mRealEquipKind = 0;
    /// <summary>
    /// Bag indexes queued for TOS_EquitUse. AddEquipItem keeps them distinct, and
    /// SendEquipItemProtocol empties the list after sending.
    /// </summary>
    List<ushort> mEquipItemList = new List<ushort>();
    /// <summary>
    /// Ten staging records per warrior, created lazily by InitWarriorEquip. Each record holds the
    /// current, baseline and send data, plus the items removed from that slot.
    /// </summary>
    Dictionary<byte, sWarriorEquip[]> mWarriorEquipDic = new Dictionary<byte, sWarriorEquip[]>();
    /// <summary>
    /// Set whenever wear changes are staged. SendWearEquip sends only while it is set and clears it
    /// afterwards.
    /// </summary>
    bool mWearEquipFlag = false;
    #endregion

    #region compound
    /// <summary>
    /// ushort.MaxValue means no equipment has been preselected for compounding.
    /// </summary>
    public ushort NowCompoundEquipRealIdx = ushort.MaxValue;
    #endregion

    #region Evolution
    /// <summary>
    /// ushort.MaxValue means no evolution material has been preselected.
    /// </summary>
    public ushort NowSelectEquipRealIdx = ushort.MaxValue;
    #endregion

    public int ItemDataCount { get { return mItemDataList.Count; } }
    /// <summary>
    /// Write-only; it stores the given list reference itself, so later changes the caller makes to
    /// that list show in the bag.
    /// </summary>
    public List<ItemInfo> ItemDataList { set { mItemDataList = value; } }

    /// <summary>
    /// Creates the staging array for WarriorIdx first if it is missing, so reading the dictionary
    /// here cannot miss the key.
    /// </summary>
    public sWarriorEquip[] WarriorEquipAy { get { InitWarriorEquip(); return mWarriorEquipDic[WarriorIdx]; } }

    public byte RealEquipKind { get { return mRealEquipKind; } }

    /// <summary>
    /// Returns GUtil.CheckIndex's result; itemInfo receives the entry only when that check accepts
    /// Idx.
    /// </summary>
    public bool TryGetItemData(int Idx, ref ItemInfo itemInfo)
    {
        return GUtil.CheckIndex<ItemInfo>(mItemDataList, Idx, ref itemInfo);
    }

    /// <summary>
    /// The entry is replaced only when GUtil.CheckIndex accepts Idx; otherwise the call changes
    /// nothing.
    /// </summary>
    public void SetNewTip(ItemInfo InfoData, int Idx)
    {
        if (GUtil.CheckIndex<ItemInfo>(mItemDataList, Idx))
        {
            mItemDataList[Idx] = InfoData;
        }
    }

    /// <summary>
    /// Keeps only item types whose Kind lies in the inclusive range from WeaponRangeStart_101 to
    /// EquipRangeEnd_115, applied as two separate Where filters. CreateFateCache and
    /// GetItemFateWarrior then filter this list by weapon kind to expand special fate ties.
    /// </summary>
    protected override void Init()
    {
        mFateEquiptList =

        GData.Inst.GetItemTypeList()
        .Where(X => X.Kind >= GUtil.ToByte(ItemSys.eItemKindRange.WeaponRangeStart_101))
        .Where(X => X.Kind <= GUtil.ToByte(ItemSys.eItemKindRange.EquipRangeEnd_115))
        .ToList();
    }

    /// <summary>
    /// The plain bag pushes a new page through NextPage, while every other kind opens the bag on
    /// top of the current screen. The switch has no default, so a kind outside the listed ones
    /// opens nothing.
    /// </summary>
    public void OpenBagUI(eBagKind bagKind)
    {
        switch (bagKind)
        {
            case eBagKind.Bag:
                UGUIManager.Inst.NextPage(EUINum.Bag, new int[] { GUtil.ToInt(bagKind) });
                break;
            case eBagKind.BagWearEquite:
            case eBagKind.BagStore:
            case eBagKind.BagCompound:
            case eBagKind.BagEvolution:
            case eBagKind.BagPetSkill:
            case eBagKind.BagPetEgg:
                UGUIManager.Inst.OpenUI(EUINum.Bag, new int[] { GUtil.ToInt(bagKind) });
                break;
        }
    }

    /// <summary>
    /// Shares mItemInfoData with the item-use flow, so storing a hint item replaces any item whose
    /// use is still pending in a dialog.
    /// </summary>
    public void SetHintItemInfo(ItemInfo itemInfo)
    {
        mItemInfoData = itemInfo;
    }

    public ItemInfo GetHintIemInfoData()
    {
        return mItemInfoData;
    }

    /// <summary>
    /// Entry point for using an item. Too high a level requirement stops it with a message. A
    /// stacked item (NumStack of 1 or more) first goes through ExceptionProcessing, which either
    /// finishes the job itself or returns false and leaves the count dialog to UseMultiItem. Any
    /// other item is sent straight to UseItemProtocol with a count of 1.
    /// </summary>
    public void UseItemPretreatment(ItemInfo infoData)
    {
        mItemInfoData = infoData;

        if (mItemInfoData.LimitLv > Singleton<GPlayerData>.Inst.Lv)
        {
            Singleton<GMessage>.Inst.ShowMessage(eMessageType.BubbleMessage_7, GText.Get(31845));
            return;
        }

        if (mItemInfoData.NumStack >= 1)
        {
            // Counts every bag stack with the same item ID, not just the stack that was clicked,
            // so the limits below use the player's whole holding.
            ushort totalNum = GFunction.GetBagItemTotalNum(mItemInfoData.ID);

            // A true result means the item kind was fully handled, either sent or refused, and the
            // count dialog must not open.
            if (ExceptionProcessing(totalNum)) return;

            UseMultiItem(totalNum);
        }
        else
            UseItemProtocol(1);
    }

    /// <summary>
    /// Handles kinds that skip the count dialog. It returns true once it has sent or refused the
    /// item, and false to let UseMultiItem open the dialog. Kinds not listed here, and listed kinds
    /// whose conditions fail, reach the final false.
    /// </summary>
    private bool ExceptionProcessing(ushort totalNum)
    {
        bool exceptionItemFlag = false;
        int itemResult = 0;

        if (mItemInfoData.Kind == GUtil.ToByte(ItemSys.eItemKind.Fragment_116))
        {
            // Integer division gives the number of whole composites. With MosaicNum 10: 12 pieces
            // gives 1, so 10 pieces are used at once; 25 pieces gives 2, and 5 pieces gives 0, and
            // both fall through to the dialog, where CheckOverLimit reports the shortage for 5.
            itemResult = totalNum / mItemInfoData.MosaicNum;

            if (itemResult == 1)
            {
                if (!CheckOverLimit(totalNum))
                    UseItemProtocol(mItemInfoData.MosaicNum);

                return true;
            }
        }
        else if (mItemInfoData.Kind == GUtil.ToByte(ItemSys.eItemKind.WarriorCard_154))
        {
            // CheckOverLimit has no branch for this kind and returns false, so a single card is
            // sent and true is returned every time.
            if (!CheckOverLimit(totalNum))
            {
                UseItemProtocol(1);
                return true;
            }
        }
        else if (mItemInfoData.Kind == GUtil.ToByte(ItemSys.eItemKind.TreasureBox_194))//即使使用有限制,還是要點擊按鈕方便使用者使用multiMessage,因此不做flag限制
        {
            // Only a single box is opened directly; larger counts fall through to UseMultiItem so
            // the player can pick how many to open.
            if (totalNum == 1)
            {
                if (!CheckOverLimit(totalNum))
                    UseItemProtocol(1);

                return true;
            }
        }
        else if (mItemInfoData.Kind == GUtil.ToByte(ItemSys.eItemKind.PortableItem_155))
        {
            // Portable items are sent one at a time with no limit check.
            UseItemProtocol(1);
            return true;
        }
        else if (mItemInfoData.Kind == GUtil.ToByte(ItemSys.eItemKind.AddValueItem_166))
        {
            sItemType itemType = GData.Inst.GetItemType(mItemInfoData.ID);

            // A MosaicNum of 1 on the item type means the item is used singly, whatever the stack
            // count.
            if (itemType.MosaicNum == 1)
            {
                UseItemProtocol(1);
                return true;
            }

            if (totalNum == 1)
            {
                if (!CheckOverLimit(totalNum))
                    UseItemProtocol(1);

                return true;
            }
        }
        else if (mItemInfoData.Kind == GUtil.ToByte(ItemSys.eItemKind.AgingItem_184))
        {
            sItemType itemType = GData.Inst.GetItemType(mItemInfoData.ID);

            if (itemType.MosaicNum == 1)
            {
                // Aging items with MosaicNum 1 are sent only when CheckBuffItem allows the buff to
                // be applied. The kind counts as handled either way, so no dialog follows.
                bool buff = CheckBuffItem(itemType);

                if (buff)
                {
                    UseItemProtocol(1);
                }

                return true;
            }
            if (totalNum == 1)
            {
                if (!CheckOverLimit(totalNum))
                    UseItemProtocol(1);

                return true;
            }
        }
        else if (mItemInfoData.Kind == GUtil.ToByte(ItemSys.eItemKind.PetSkill_199))
        {
            // A skill book is sent only when PetSys has a pet selected (not ushort.MaxValue). The
            // method returns true in both cases, so no count dialog opens.
            if (Singleton<PetSys>.Inst.SelectedPetRealIdx != ushort.MaxValue)
            {
                UseItemForPetProtocol(Singleton<PetSys>.Inst.SelectedPetRealIdx, 1);
            }

            return true;
        }

        return exceptionItemFlag;
    }
    /// <summary>
    /// 檢查使用時效是否銜接
    /// </summary>
    /// <param name="itemType"></param>
    /// <returns></returns>

    private bool CheckBuffItem(sItemType itemType)
    {
        // Starts as allowed and becomes false only on the refusal branches below.
        bool flag = true;
        // Refreshes the player's buff list so the comparison below uses the buffs active right
        // now.
        Singleton<BufSys>.Inst.SetPlayerBufInfo();

        if (Singleton<BufSys>.Inst.buffInfoList.Count == 0)
        {
            return flag;
        }

        // The item type's Speed field holds the ID of the buff the item grants.
        sBuffType buff = GData.Inst.GetBuffData(itemType.Speed);

        List<sUIBuff> buffInfoSameID = Singleton<BufSys>.Inst.buffInfoList.Where(X => X.Buff.ID == buff.ID).ToList();
        List<sUIBuff> buffInfoSameGroup = Singleton<BufSys>.Inst.buffInfoList.Where(X => X.Buff.Group == buff.Group).ToList();

        // No active buff shares this buff's ID or group, so nothing can conflict.
        if (buffInfoSameID.Count == 0 && buffInfoSameGroup.Count == 0)
        {
            return flag;
        }

        // A different buff of the same group is active; the new buff's DiffHandle chooses the
        // rule: 1 allows the use, 2 refuses with a message, 3 or 4 compare priorities, and any
        // other value refuses without a message.
        if (buffInfoSameID.Count == 0 && buffInfoSameGroup.Count > 0)
        {
            if (buff.DiffHandle == 1)
            {
                return flag;
            }
            else if (buff.DiffHandle == 2)
            {
                Singleton<GMessage>.Inst.ShowMessage(eMessageType.BubbleMessage_7, GText.Get(100539));
            }
            else if (buff.DiffHandle == 3 || buff.DiffHandle == 4)
            {
                // Only the first same-group entry is compared. A new priority of 2 against an
                // active 3 is refused; 3 against 3, or 4 against 3, is allowed.
                byte usePriority = buff.Priority;
                sUIBuff buffToadd = buffInfoSameGroup[0];

                if (usePriority < buffToadd.Buff.Priority)
                {
                    Singleton<GMessage>.Inst.ShowMessage(eMessageType.BubbleMessage_7, GText.Get(100538));
                }
                else
                {
                    return flag;
                }

            }

            flag = false;
        }
        else if (buffInfoSameID.Count > 0)
        {
            // The same buff is already active; SameHandle 1 allows the use, 2 refuses it, and any
            // other value refuses only while enough time remains.
            if (buff.SameHandle == 1)
            {
                return flag;
            }
            else if (buff.SameHandle == 2)
            {
                Singleton<GMessage>.Inst.ShowMessage(eMessageType.BubbleMessage_7, GText.Get(100539));

                flag = false;
            }
            else
            {
                // The total remaining hours are read. A remaining time of 1 day 2 hours reads as
                // 26.
                long remain = (long)GFunction.DateTimeToTimeSpan(Singleton<GData>.Inst.ServerDateTime,
                    GFunction.DelphiTimeToDateTime(buffInfoSameID[0].EndingTime)).TotalHours;

                // At 26 remaining hours the use is refused. At 22.9 hours the cast truncates to 22
                // and the use is allowed, as it is for an expired buff whose remaining time is
                // negative.
                if (remain >= 23)
                {
                    Singleton<GMessage>.Inst.ShowMessage(eMessageType.BubbleMessage_7, GText.Get(100537));
                    flag = false;
                }
            }
        }
        return flag;
    }

    /// <summary>
    /// Opens a count-picking dialog whose confirm button goes to MultiItemEvent. The top of the
    /// range depends on the kind: fragments offer whole composites, treasure boxes at most 50,
    /// other items at most 255. Pet eggs get a plain confirmation that always uses one.
    /// </summary>
    private void UseMultiItem(ushort totalNum)
    {
        // When a limit fails, CheckOverLimit has already shown its own message, so no dialog
        // opens.
        if (CheckOverLimit(totalNum)) return;

        int mItemResult = 0;

        if (mItemInfoData.Kind == GUtil.ToByte(ItemSys.eItemKind.Fragment_116))
        {
            // For example, 25 pieces with MosaicNum 10 offers up to 2 composites; MultiItemEvent
            // later turns the chosen count back into pieces.
            mItemResult = totalNum / mItemInfoData.MosaicNum;
            Singleton<GMessage>.Inst.ShowMessageBoxByCheckValue(GText.Get(20172), GText.Get(20173),
            1, mItemResult, 1, null, MultiItemEvent);
        }
        else if (mItemInfoData.Kind == GUtil.ToByte(ItemSys.eItemKind.TreasureBox_194))
        {
            // For example, 80 boxes cap the range at 50, while 12 boxes allow up to 12.
            mItemResult = (int)(totalNum >= TREASUREBOX_194_USE_LIMIT ? TREASUREBOX_194_USE_LIMIT : totalNum);
            // Passing "{0}" as an argument puts the literal text {0} into the message, so the
            // string handed to the dialog still holds a placeholder besides the item name and
            // count.
            string itemName = string.Format
                (GText.Get(36165), GText.ColorText(mItemInfoData.Name, GColor.GetColorLv(mItemInfoData.ColorLv)), "{0}", mItemResult);

            Singleton<GMessage>.Inst.ShowMessageBoxByCheckValue(GText.Get(20172), itemName,
                1, mItemResult, 1, null, MultiItemEvent);
        }
        else if (mItemInfoData.Kind == GUtil.ToByte(ItemSys.eItemKind.PetEgg_197))
        {
            Singleton<GMessage>.Inst.ShowMessageBox(GText.Get(370936), GText.Get(370937), null, 0, null, 0, string.Empty, (GameObject a, int b) =>
            {
                UseItemProtocol(1);
            }, 0, string.Empty, TextAnchor.MiddleCenter);
        }
        else
        {
            // Counts of 255 or more are capped at byte.MaxValue, so 300 items offer a range of 1
            // to 255.
            mItemResult = totalNum >= byte.MaxValue ? byte.MaxValue : totalNum;
            string itemName = string.Format
                (GText.Get(36165), GText.ColorText(mItemInfoData.Name, GColor.GetColorLv(mItemInfoData.ColorLv)), "{0}", mItemResult);

            Singleton<GMessage>.Inst.ShowMessageBoxByCheckValue(GText.Get(20172), itemName,
                1, mItemResult, 1, null, MultiItemEvent);
        }
    }

    private bool CheckWarriorLimit()
    {
        // True once the number of owned warriors has reached or passed the possession limit.
        return Singleton<GPlayerData>.Inst.GetWarriorCount() >= Singleton<GPlayerData>.Inst.WarriorPossessionLimit;
    }

    private void GoToWarroirUI(GameObject Obj, int Num)
    {
        Singleton<MeltingSys>.Inst.OpenUI(MeltingSys.eKindOfForge.Warrior);
    }

    /// <summary>
    /// Returns true when the use must stop, and every true path shows its own message first. For
    /// fragments: warrior fragments are refused at the warrior limit, fewer pieces than MosaicNum
    /// are refused, and equipment or mount fragments are refused when the bag is full. For treasure
    /// boxes, the count is first clamped to the free space and then checked.
    /// </summary>
    private bool CheckOverLimit(ushort totalNum)
    {
        if (mItemInfoData.Kind == (GUtil.ToByte(ItemSys.eItemKind.Fragment_116)))
        {
            byte fragmentKind = 0;
            sBaseValue tempBase = new sBaseValue();

            // The fragment kind comes from the item type's first base value. If that value is
            // missing, an error is logged and fragmentKind stays 0, which matches none of the
            // fragment kinds, so only the piece-count rule applies.
            if (GUtil.CheckIndex(GData.Inst.GetItemType(mItemInfoData.ID).BaseValueAy, 0, ref tempBase))
                fragmentKind = tempBase.Kind;
            else
                D.error("[BagSys] CheckOverLimit Error ItemID : " + mItemInfoData.ID);

            if (CheckWarriorLimit() && fragmentKind == FRAGMENT_WARRIOR)
            {
                Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.Get(28097), GText.Get(38145), null, 0, GoToWarroirUI, 0, GText.Get(20004));
                return true;
            }

            if (totalNum < mItemInfoData.MosaicNum)
            {
                Singleton<GMessage>.Inst.ShowMessage(eMessageType.BubbleMessage_7, GText.Get(28040));
                return true;
            }

            if (fragmentKind == FRAGMENT_EQUIP || fragmentKind == FRAGMENT_MOUNTS)
            {
                if (GFunction.CheckBagIsFull())
                {
                    TreasureBoxIsFullMessage();
                    return true;
                }
            }
        }

        if (mItemInfoData.Kind == GUtil.ToByte(ItemSys.eItemKind.TreasureBox_194))
        {
            // Only as many boxes as there are free slots are checked, so 30 boxes with 12 free
            // slots are checked as 12.
            totalNum = Convert.ToUInt16( totalNum > GFunction.GetBagSurplusSpace() ? GFunction.GetBagSurplusSpace() : totalNum);


            if (GFunction.CheckBagAddOverLimit(mItemInfoData.ID, totalNum) || GFunction.CheckBagIsFull())
            {
                TreasureBoxIsFullMessage();
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Offers two ways out of a full bag: opening the equipment forge through OpenMeltingEvent, or
    /// scrolling to the bag purchase area through MoveToBuyBag.
    /// </summary>
    private void TreasureBoxIsFullMessage()
    {
        Singleton<GMessage>.Inst.ShowMessageBox(GText.Get(28097), GText.Get(38144), null, 0, OpenMeltingEvent, 0, GText.Get(38142),
      MoveToBuyBag, 0, GText.Get(38143));
    }

    void OpenMeltingEvent(GameObject Obj, int Num)
    {
        Singleton<MeltingSys>.Inst.OpenUI(MeltingSys.eKindOfForge.Equip);
    }

    void MoveToBuyBag(GameObject Obj, int Num)
    {
        // Scrolls the bag view to the index equal to the player's current bag size.
        BagUI.ScrollMoveToSomeOne(Singleton<GPlayerData>.Inst.BagNowNum);
    }

    /// <summary>
    /// Num is the count chosen in the dialog. For fragments it counts composites and is multiplied
    /// by MosaicNum, so 2 chosen with MosaicNum 10 sends 20 pieces; for other kinds it is sent as
    /// is.
    /// </summary>
    void MultiItemEvent(GameObject Obj, int Num)
    {
        if (Singleton<ItemSys>.Inst.CheckIsFragment(mItemInfoData.Kind))
        {
            UseItemProtocol((ushort)(Num * mItemInfoData.MosaicNum));
        }
        else
        {
            UseItemProtocol((ushort)Num);
        }
    }

    /// <summary>
    /// Reply to the BuyBag consumption request. Only a successful BuyBag reply refreshes the bag
    /// UI, queries the next price and shows the confirmation bubble.
    /// </summary>
    public void UpdateBuyBag(bool success, EUISell id)
    {
        if (success && id == EUISell.BuyBag)
        {
            BagUI.BuyBagUpDate();
            BagUI.UpDateBagNum();
            UIConsumeSys.Inst.Send_UIQuery(EUISell.BuyBag, null);
            Singleton<GMessage>.Inst.ShowMessage(eMessageType.BubbleMessage_7, GText.Get(28134));
        }
    }

    /// <summary>
    /// First step of the purchase chain: BuyBag, then GetBuyBagCount, ShowBuyBagMessageBox,
    /// BuyBagPrtocol, and finally UpdateBuyBag.
    /// </summary>
    public void BuyBag()
    {
        // The count reply arrives asynchronously, so the limit check and the dialog run in
        // GetBuyBagCount once the reply arrives.
        RoleCountSys.Inst.Send_RoleCountInfo(GUtil.ToUshort(ERoleCount.BuyBag), GetBuyBagCount);
    }

    /// <summary>
    /// Reads the BuyBag entry of the reply, which must contain that key or the lookup throws. When
    /// Now equals Max, no more purchases are left and only a message is shown. A failed reply does
    /// nothing.
    /// </summary>
    private void GetBuyBagCount(bool success, Dictionary<ushort, sRoleCountInfo> infoAy)
    {
        if (success)
        {
            mLvLimit = infoAy[GUtil.ToUshort(ERoleCount.BuyBag)].Now;
            mBuyBagMax = infoAy[GUtil.ToUshort(ERoleCount.BuyBag)].Max;
            mPrice = UIConsumeSys.Inst.GetUIConsumerNextPrice(EUISell.BuyBag);

            if (mLvLimit == mBuyBagMax)
            {
                Singleton<GMessage>.Inst.ShowMessage(eMessageType.BubbleMessage_7, GText.Get(21042));
                return;
            }

            ShowBuyBagMessageBox();
        }
    }

    void ShowBuyBagMessageBox()
    {
        // The text shows mLvLimit times LEVEL_DICTANCE, so 3 purchases made so far display as 15.
        Singleton<GMessage>.Inst.ShowMessageBoxByNeedValue(GText.Get(28132),
            string.Format(GText.Get(28133), mLvLimit * LEVEL_DICTANCE),
            GText.Get(20328),
            GFunction.GetItemIcon(Convert.ToByte(ItemSys.eItemValueKind.Money_3)),
            mPrice.ToString(), string.Empty, null, string.Empty, null,
            0, null, 0, string.Empty, BuyBagPrtocol);
    }

    /// <summary>
    /// Request layout: the item ID as a word, then the count as a word, sent as TOS_BagUse. Nothing
    /// is sent when the stored item has no stack. For value-adding items the count is kept so
    /// ShowItemUseHint can scale its message.
    /// </summary>
    private void UseItemProtocol(ushort Num)
    {
        if (mItemInfoData.NumStack <= 0)
            return;

        if (mItemInfoData.Kind == GUtil.ToByte(ItemSys.eItemKind.AddValueItem_166))
        {
            mShowHintNum = Num;
            mShowHint = true;
        }

        // The order of the pushes is the field order on the wire and must match what the server
        // reads for this message.
        TPacket.PushWord(mItemInfoData.ID);
        TPacket.PushWord(Num);
        GSocket.SendMsg(E_Proto.BagProto, (byte)BagProto.TOS_BagUse, true, null);
    }

    /// <summary>
    /// Request layout: the item's real index, its ID, and a one-byte count, sent as TOS_BagDelProp;
    /// nothing is sent when the item has no stack.
    /// </summary>
    private void DelItemProtocol(byte Num)
    {
        if (mItemInfoData.NumStack <= 0)
            return;

        TPacket.PushWord(mItemInfoData.RealIdx);
        TPacket.PushWord(mItemInfoData.ID);
        TPacket.PushByte(Num);
        GSocket.SendMsg(E_Proto.BagProto, (byte)BagProto.TOS_BagDelProp, true, null);
    }

    /// <summary>
    /// CheckWearEquipSend first normalizes the treasure slots and recomputes the change flags, and
    /// nothing is sent if no record changed. The packet is a one-byte change count followed, for
    /// each change, by the warrior index, slot index and equipment real index.
    /// </summary>
    private void UseEquipProtocol()
    {
        if (!CheckWearEquipSend())
            return;

        var SingleList = GetChangeWearEquipData();

        TPacket.PushByte(Convert.ToByte(SingleList.Count));

        for (int i = 0; i < SingleList.Count; i++)
        {
            TPacket.PushByte(SingleList[i].SendData.WarriorIdx);
            TPacket.PushByte(SingleList[i].SendData.EquipIdx);
            TPacket.PushWord(SingleList[i].SendData.EquipRealIdx);
        }

        GSocket.SendMsg(E_Proto.BagProto, (byte)BagProto.TOS_WearEquite, true, null);
    }

    //用以確認送出之Proto是否正確
    [System.Diagnostics.Conditional("EquipDebug")]
    void UseEquipDebug()
    {
        // The Conditional attribute removes calls to this method unless the EquipDebug symbol is
        // defined. It logs each staged change next to the warrior's current ItemAy slots.
        var SingleList = GetChangeWearEquipData();

        ushort[] ItemAy = null;

        D.log("======Start=====");
        D.log("Total Count : " + SingleList.Count);

        for (int i = 0; i < SingleList.Count; i++)
        {
            // Records with no target slot are skipped, the same rule GetChangeWearEquipData
            // applies when building the list.
            if (SingleList[i].SendData.EquipIdx == byte.MaxValue)
                continue;

            D.log("======Now Count : " + i + "=====");
            D.log("腳色 : " + GText.Get(GData.Inst.GetWarriorData(GPlayerData.Inst.GetWarrior(SingleList[i].SendData.WarriorIdx).ID).Name));
            D.log("裝備名稱 : " + GFunction.GetBagItemInfoData(SingleList[i].SendData.EquipRealIdx).Name);
            D.log("裝備UseIdx : " + GFunction.GetBagItemInfoData(SingleList[i].SendData.EquipRealIdx).UseIdx);
            D.log("WarriorIdx : " + SingleList[i].SendData.WarriorIdx);
            D.log("EquipIdx : " + SingleList[i].SendData.EquipIdx);
            D.log("ItemRealIdx : " + SingleList[i].SendData.EquipRealIdx);
            D.log("OldItemRealIdx : " + SingleList[i].SendData.OldEquipRealIdx);

            ItemAy = GPlayerData.Inst.GetManTemp(SingleList[i].SendData.WarriorIdx).ItemAy;

            for (int j = 0; j < ItemAy.Length; j++)
            {
                D.log(string.Format("ItemAy[{0}] : {1}", j, ItemAy[j]));

                if (ItemAy[j] != ushort.MaxValue)
                    D.log(string.Format("ItemName : {0}", GFunction.GetBagItemInfoData(ItemAy[j]).Name));
            }
        }
        D.log("=======End======");
    }

    /// <summary>
    /// Packet layout: a one-byte count followed by each queued bag index as a word, sent as
    /// TOS_EquitUse. Nothing is sent while the queue is empty.
    /// </summary>
    public void SendEquipItemProtocol()
    {
        if (mEquipItemList.Count > 0)
        {
            TPacket.PushByte(Convert.ToByte(mEquipItemList.Count));
            for (int i = 0; i < mEquipItemList.Count; i++)
            {
                TPacket.PushWord(mEquipItemList[i]);
            }
            GSocket.SendMsg(E_Proto.BagProto, (byte)BagProto.TOS_EquitUse, true, null);
            // Sent once: the slots were sent again with every later wear change.
            ClearEquipItem();
        }
    }

	/// <summary>
	/// Packet layout: the item's real index, its ID and the warrior index, each as a word, sent as
	/// TOS_StrengthUseNth; nothing is sent when the item has no stack.
	/// </summary>
	private void UseItemForWarrorProtocol(ushort warriorIdx)
	{
		if (mItemInfoData.NumStack <= 0)
			return;

		TPacket.PushWord(mItemInfoData.RealIdx);
		TPacket.PushWord(mItemInfoData.ID);
		TPacket.PushWord(warriorIdx);
		GSocket.SendMsg(E_Proto.BagProto, (byte)BagProto.TOS_StrengthUseNth, true, null);
	}

    /// <summary>
    /// Packet layout: the item's real index, its ID and the pet's real index as words, then a
    /// one-byte count, sent as TOS_PetUseSkillBook.
    /// </summary>
    private void UseItemForPetProtocol(ushort petRealIdx, byte num)
    {
        if (mItemInfoData.NumStack <= 0)
            return;

        TPacket.PushWord(mItemInfoData.RealIdx);
        TPacket.PushWord(mItemInfoData.ID);
        TPacket.PushWord(petRealIdx);
        TPacket.PushByte(num);
        GSocket.SendMsg(E_Proto.BagProto, (byte)BagProto.TOS_PetUseSkillBook, true, null);
    }

    private void BuyBagPrtocol(GameObject Obj, int Num)
    {
        // Nothing is pushed before this copy, so the current send buffer is moved to TempBuf and
        // handed to the consumption request, whose reply goes to UpdateBuyBag.
        TPacket.SendBufToTemp();
        UIConsumeSys.Inst.Send_UIConsume(EUISell.BuyBag, TPacket.TempBuf, UpdateBuyBag, (ushort)0);
    }

    /// <summary>
    /// Shows the stat gain of the value-adding item used last. The stat kind and per-item amount
    /// come from the item type's first base value, and the stat's name comes from looking that kind
    /// up as an item type. Using 3 items with an upper bound of 20 reports 60.
    /// </summary>
    public void ShowItemUseHint()
    {
        if (mItemInfoData == null)
            return;

        if (mItemInfoData.Kind == GUtil.ToByte(ItemSys.eItemKind.AddValueItem_166) && mShowHint)
        {
            byte valueKind = GData.Inst.GetItemType(mItemInfoData.ID).BaseValueAy[0].Kind;
            ushort boundValue = GData.Inst.GetItemType(mItemInfoData.ID).BaseValueAy[0].UpBound;
            string kindName = GText.Get(GData.Inst.GetItemType(valueKind).Name);

            Singleton<GMessage>.Inst.ShowMessage(eMessageType.BubbleMessage_7, string.Format(GText.Get(21168), kindName, boundValue * mShowHintNum));
            mShowHint = false;
        }
    }

    public void ShowItemEffectHint()
    {
        if (mItemInfoData == null)
            return;

        // Only aging items show an effect hint; every other kind shows nothing.
        if (mItemInfoData.Kind == GUtil.ToByte(ItemSys.eItemKind.AgingItem_184))
        {
            Singleton<GMessage>.Inst.ShowMessage(eMessageType.BubbleMessage_7, GText.Get(31261));
        }
    }

    /// <summary>
    /// Stages the slot being edited, then fills the bag with candidates that match the warrior's
    /// allowed weapons, the slot's equipment kind, the current item and the warrior's level. With
    /// no candidates it shows the missing-equipment message and returns false, though
    /// mWearEquipFlag has already been set. The current item, when there is one, must be equipment
    /// of a known real index.
    /// </summary>
    public bool OpenWearEquip(ushort itemRealIdx, byte warriorIdx, byte realEquipKind)
    {
        if (itemRealIdx != ushort.MaxValue)
        {
            ItemInfo infoData = GFunction.GetBagItemInfoData(itemRealIdx);

            if (infoData == null)
            {
                D.error("Equip RealIdx Not Find");
                return false;
            }

            if (!Singleton<ItemSys>.Inst.CheckKindRange(infoData.Kind,
                ItemSys.eItemKindRange.WeaponRangeStart_101, ItemSys.eItemKindRange.EquipRangeEnd_115))
            {
                D.error("Equip Kind Error");
                return false;
            }
        }

        mWearEquipFlag = true;
        WarriorIdx = warriorIdx;
        NowWearEquipRealIdx = itemRealIdx;
        mRealEquipKind = realEquipKind;

        mItemDataList.Clear();
        mItemDataList = Singleton<ItemSys>.Inst.GetWarriorItemResult(
            GetLimitWeapon(), GetRealEquipKind(), NowWearEquipRealIdx, GetNowWarriorLv());

        if (mItemDataList.Count == 0)
        {
            Singleton<GMessage>.Inst.ShowMessage(eMessageType.BubbleMessage_7, GetNoEquipStr(GetRealEquipKind()));
            return false;
        }

        OpenBagUI(eBagKind.BagWearEquite);
        return true;
    }

    /// <summary>
    /// Stages the given slot and passes info to ProcessWearEquip. When info is the item already in
    /// that slot, the strip path runs.
    /// </summary>
    public void ReomveEquip(ushort itemRealIdx, byte warriorIdx, byte realEquipKind, ItemInfo info)
    {
        mWearEquipFlag = true;
        WarriorIdx = warriorIdx;
        NowWearEquipRealIdx = itemRealIdx;
        mRealEquipKind = realEquipKind;

        ProcessWearEquip(info);
    }

    /// <summary>
    /// True when the slot has a candidate and the best candidate beats what is worn, which is the
    /// case where an upgrade should be flagged.
    /// </summary>
    public bool CheckWearEquipDotByOne(byte warriorIdx, byte realEquipKind)
    {
        bool consortFlag = true;
        bool isBatter = false;

        CheckAutoWearEquip(GPlayerData.Inst.GetManTemp(warriorIdx).ItemAy[realEquipKind],
            warriorIdx, realEquipKind, ref consortFlag, ref isBatter);

        return !consortFlag && !isBatter;
    }

    /// <summary>
    /// Checks the eight slots in order and stops at the first slot that has an upgrade. With no
    /// upgrade anywhere, the result reflects slot 7, the last one checked.
    /// </summary>
    public bool CheckWearEquipDot(byte warriorIdx)
    {
        bool consortFlag = true;
        bool isBatter = false;

        for (byte i = 0; i < MAX_WEAR_EQUIP_NUM; i++)
        {
            consortFlag = true;
            isBatter = false;
            CheckAutoWearEquip(GPlayerData.Inst.GetManTemp(warriorIdx).ItemAy[i],
                warriorIdx, i, ref consortFlag, ref isBatter);

            if (!consortFlag && !isBatter)
                break;
        }

        return !consortFlag && !isBatter;
    }

    /// <summary>
    /// Fills consortFlag and isBatter for one slot. consortFlag stays true when no candidate
    /// exists, and isBatter becomes true when the worn item is at least as good. It overwrites
    /// WarriorIdx, NowWearEquipRealIdx, mRealEquipKind and mItemDataList as side effects. The early
    /// error returns leave both flags as the caller set them.
    /// </summary>
    private void CheckAutoWearEquip(ushort itemRealIdx, byte warriorIdx, byte realEquipKind, ref bool consortFlag, ref bool isBatter)
    {
        if (itemRealIdx != ushort.MaxValue)
        {
            ItemInfo infoData = GFunction.GetBagItemInfoData(itemRealIdx);

            if (infoData == null)
            {
                D.error("Equip RealIdx Not Find");
                return;
            }

            if (!Singleton<ItemSys>.Inst.CheckKindRange(infoData.Kind,
                ItemSys.eItemKindRange.WeaponRangeStart_101, ItemSys.eItemKindRange.EquipRangeEnd_115))
            {
                D.error("Equip Kind Error");
                return;
            }
        }

        WarriorIdx = warriorIdx;
        NowWearEquipRealIdx = itemRealIdx;
        mRealEquipKind = realEquipKind;

        mItemDataList.Clear();
        // Candidates come back ordered so that the first entry is the one compared as the best by
        // battle point.
        mItemDataList = Singleton<ItemSys>.Inst.GetWarriorItemByBattlePointResult(
            GetLimitWeapon(), GetRealEquipKind(), NowWearEquipRealIdx, GetNowWarriorLv());

        if (mItemDataList.Count == 0)
        {
            return;
        }

        consortFlag = false;

        // For an empty slot any candidate is an upgrade, so isBatter stays false.
        if (NowWearEquipRealIdx != ushort.MaxValue)
        {
            ItemInfo nowEquip = GFunction.GetBagItemInfoData(itemRealIdx);
            ItemInfo maxEquip = mItemDataList[0];
            bool wearFateFlag = CheckFate(maxEquip.ID);
            bool nowFateFlag = CheckFate(nowEquip.ID);

            // A fate item always beats one without fate; otherwise the battle point decides. For
            // example, both with fate and 1200 against a worn 1000 gives isBatter false, meaning
            // an upgrade exists; 1000 against 1000 gives true.
            if (wearFateFlag && nowFateFlag)
            {
                isBatter = maxEquip.BattlePoint <= nowEquip.BattlePoint;
            }
            else if (!wearFateFlag && nowFateFlag)
            {
                isBatter = true;
            }
            else if (wearFateFlag && !nowFateFlag)
            {
                isBatter = false;
            }
            else if (!wearFateFlag && !nowFateFlag)
            {
                isBatter = maxEquip.BattlePoint <= nowEquip.BattlePoint;
            }
            else
            {
                isBatter = true;
            }
        }

    }

    /// <summary>
    /// Runs PickUpAutoWearEquip on all eight slots, which stages an upgrade wherever one exists.
    /// equipFullFlag stays true only when no slot was upgraded, and only then are messages shown.
    /// </summary>
    public void AutoWearEquip(byte warriorIdx)
    {
        bool consortFlag = true;
        bool isBatter = false;
        bool equipFullFlag = true;

        for (byte i = 0; i < MAX_WEAR_EQUIP_NUM; i++)
        {
            consortFlag = true;
            isBatter = false;
            PickUpAutoWearEquip(GPlayerData.Inst.GetManTemp(warriorIdx).ItemAy[i],
                warriorIdx, i, ref consortFlag, ref isBatter);

            if (!consortFlag && !isBatter && equipFullFlag)
                equipFullFlag = false;
        }


        // The loop overwrites both flags for every slot, so the messages here depend on the values
        // left by slot 7.
        if (equipFullFlag)
        {
            if (consortFlag)
            {
                Singleton<GMessage>.Inst.ShowMessage(eMessageType.BubbleMessage_7, string.Format
                    (GText.Get(20440), GText.Get(20127)));
            }

            if (isBatter)
            {
                Singleton<GMessage>.Inst.ShowMessage(eMessageType.BubbleMessage_7, GText.Get(21179));
            }
        }
    }

    /// <summary>
    /// Uses the same comparison as CheckAutoWearEquip, but stages the winning candidate through
    /// ProcessWearEquip and sets mWearEquipFlag so the result is sent later.
    /// </summary>
    private void PickUpAutoWearEquip(ushort itemRealIdx, byte warriorIdx, byte realEquipKind, ref bool consortFlag, ref bool isBatter)
    {
        if (itemRealIdx != ushort.MaxValue)
        {
            ItemInfo infoData = GFunction.GetBagItemInfoData(itemRealIdx);

            if (infoData == null)
            {
                D.error("Equip RealIdx Not Find");
                return;
            }

            if (!Singleton<ItemSys>.Inst.CheckKindRange(infoData.Kind,
                ItemSys.eItemKindRange.WeaponRangeStart_101, ItemSys.eItemKindRange.EquipRangeEnd_115))
            {
                D.error("Equip Kind Error");
                return;
            }
        }

        mWearEquipFlag = true;
        WarriorIdx = warriorIdx;
        NowWearEquipRealIdx = itemRealIdx;
        mRealEquipKind = realEquipKind;

        mItemDataList.Clear();
        mItemDataList = Singleton<ItemSys>.Inst.GetWarriorItemByBattlePointResult(
            GetLimitWeapon(), GetRealEquipKind(), NowWearEquipRealIdx, GetNowWarriorLv());

        if (mItemDataList.Count == 0)
        {
            return;
        }

        consortFlag = false;

        // An empty slot simply receives the best candidate.
        if ((NowWearEquipRealIdx == ushort.MaxValue))
        {
            ProcessWearEquip(mItemDataList[0]);
        }
        else
        {
            ItemInfo nowEquip = GFunction.GetBagItemInfoData(itemRealIdx);
            ItemInfo maxEquip = mItemDataList[0];
            bool wearFateFlag = CheckFate(maxEquip.ID);
            bool nowFateFlag = CheckFate(nowEquip.ID);

            // Fate takes priority over battle point here too: a fate candidate replaces a worn
            // item without fate, a worn fate item is never replaced by one without fate, and
            // within the same fate state only a strictly higher battle point replaces the worn
            // item.
            if (wearFateFlag && nowFateFlag)
            {
                if (maxEquip.BattlePoint > nowEquip.BattlePoint)
                {
                    isBatter = false;
                    ProcessWearEquip(maxEquip);
                }
                else
                {
                    isBatter = true;
                }
            }
            else if (!wearFateFlag && nowFateFlag)
            {
                isBatter = true;
            }
            else if (wearFateFlag && !nowFateFlag)
            {
                isBatter = false;
                ProcessWearEquip(maxEquip);
            }
            else if (!wearFateFlag && !nowFateFlag)
            {
                if (maxEquip.BattlePoint > nowEquip.BattlePoint)
                {
                    isBatter = false;
                    ProcessWearEquip(maxEquip);
                }
                else
                {
                    isBatter = true;
                }
            }
            else
            {
                isBatter = true;
            }
        }
    }

    /// <summary>
    /// Gathers, across every staged warrior and all ten records, the records that changed and have
    /// a target slot; UseEquipProtocol sends exactly this list.
    /// </summary>
    public List<sWarriorEquip> GetChangeWearEquipData()
    {
        List<sWarriorEquip> SingleWarriorEquip = new List<sWarriorEquip>();
        byte[] keyAy = mWarriorEquipDic.Keys.ToArray();

        for (int i = 0; i < keyAy.Length; i++)
        {
            for (int j = 0; j < MAX_WEAR_EQUIP_NUM + 2; j++)
            {
                if (mWarriorEquipDic[keyAy[i]][j].IsDataChange &&
                    mWarriorEquipDic[keyAy[i]][j].SendData.EquipIdx != byte.MaxValue)
                {
                    SingleWarriorEquip.Add(mWarriorEquipDic[keyAy[i]][j]);
                }
            }
        }

        return SingleWarriorEquip;
    }

    public ushort GetNowWarriorLv()
    {
        // Reads the level of the warrior at WarriorIdx, so WarriorIdx must point to an owned
        // warrior.
        sSaveMan NowWarrior = GPlayerData.Inst.GetWarrior(WarriorIdx);

        return NowWarrior.Level.Lv;
    }

    /// <summary>
    /// Sends the wear changes first and the queued item list second, then clears the flag, so a
    /// second call sends nothing until new changes are staged.
    /// </summary>
    public void SendWearEquip()
    {
        if (mWearEquipFlag)
        {
            UseEquipProtocol();
            SendEquipItemProtocol();
            mWearEquipFlag = false;
        }
    }

    public void ClearWarriorEquipData()
    {
        // Drops every staged warrior and resets the selection, with NowWearEquipRealIdx set to 0
        // rather than ushort.MaxValue.
        if (mWarriorEquipDic != null)
            mWarriorEquipDic.Clear();

        mRealEquipKind = 0;
        WarriorIdx = 0;
        NowWearEquipRealIdx = 0;
    }

    /// <summary>
    /// Re-baselines every staged record: clears its removal list and change flag, then calls
    /// SetInitail. While the bag is still visible, the flag is set so the next SendWearEquip checks
    /// again; otherwise the selection fields are reset.
    /// </summary>
    public void ResetWarriorEquipData()
    {
        byte[] keyAy = null;

        for (int i = 0; i < mWarriorEquipDic.Count; i++)
        {
            // The key array is rebuilt on every pass, but the dictionary is not modified inside
            // the loop, so index i always points at the same key.
            keyAy = mWarriorEquipDic.Keys.ToArray();

            for (int j = 0; j < MAX_WEAR_EQUIP_NUM + 2; j++)
            {
                mWarriorEquipDic[keyAy[i]][j].RemoveData.Clear();
                mWarriorEquipDic[keyAy[i]][j].IsDataChange = false;
                mWarriorEquipDic[keyAy[i]][j].SetInitail();
            }
        }

        if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.Bag))
        {
            mWearEquipFlag = true;
        }
        else
        {
            mRealEquipKind = 0;
            WarriorIdx = 0;
            NowWearEquipRealIdx = 0;
        }
    }

    /// <summary>
    /// Builds a warrior's ten records only on first use. Each filled ItemAy slot becomes both the
    /// current and the baseline entry, so a record counts as changed only after later staging.
    /// ItemAy must hold no more than ten entries, and records past its length keep their defaults.
    /// </summary>
    private void InitWarriorEquip()
    {
        if (!mWarriorEquipDic.ContainsKey(WarriorIdx))
        {
            sWarriorEquip[] AllEquipAy = new sWarriorEquip[MAX_WEAR_EQUIP_NUM + 2]
        {
            new sWarriorEquip(true),
            new sWarriorEquip(true),
            new sWarriorEquip(true),
            new sWarriorEquip(true),
            new sWarriorEquip(true),
            new sWarriorEquip(true),
            new sWarriorEquip(true),
            new sWarriorEquip(true),
            new sWarriorEquip(true),
            new sWarriorEquip(true)
        };

            ushort[] ItemAy = GPlayerData.Inst.GetManTemp(WarriorIdx).ItemAy;

            for (byte i = 0; i < ItemAy.Length; i++)
            {
                if (ItemAy[i] != ushort.MaxValue)
                {
                    AllEquipAy[i].NowEquip.EquipIdx = i;
                    AllEquipAy[i].NowEquip.EquipRealIdx = ItemAy[i];
                    AllEquipAy[i].NowEquip.WarriorIdx = WarriorIdx;
                    AllEquipAy[i].SetSendData();
                    AllEquipAy[i].SetInitail();
                }
            }

            mWarriorEquipDic.Add(WarriorIdx, AllEquipAy);
        }
    }

    /// <summary>
    /// For each warrior, when both treasure records aim at the same slot index and both carry a
    /// warrior, they are forced back to indexes 6 and 7 so the two treasures do not land in one
    /// slot. The change flags of all ten records are then recomputed, and the result is true if any
    /// record in any warrior changed.
    /// </summary>
    private bool CheckWearEquipSend()
    {
        bool flag = false;
        byte[] keyAy = mWarriorEquipDic.Keys.ToArray();

        for (int i = 0; i < keyAy.Length; i++)
        {
            if (mWarriorEquipDic[keyAy[i]][MAX_WEAR_EQUIP_NUM - 2].SendData.EquipIdx ==
                mWarriorEquipDic[keyAy[i]][MAX_WEAR_EQUIP_NUM - 1].SendData.EquipIdx &&
                mWarriorEquipDic[keyAy[i]][MAX_WEAR_EQUIP_NUM - 2].SendData.WarriorIdx != byte.MaxValue &&
                mWarriorEquipDic[keyAy[i]][MAX_WEAR_EQUIP_NUM - 1].SendData.WarriorIdx != byte.MaxValue)
            {
                mWarriorEquipDic[keyAy[i]][MAX_WEAR_EQUIP_NUM - 2].SendData.EquipIdx = MAX_WEAR_EQUIP_NUM - 2;
                mWarriorEquipDic[keyAy[i]][MAX_WEAR_EQUIP_NUM - 1].SendData.EquipIdx = MAX_WEAR_EQUIP_NUM - 1;
            }

            for (int j = 0; j < MAX_WEAR_EQUIP_NUM + 2; j++)
            {
                mWarriorEquipDic[keyAy[i]][j].CheckHaveChange();
            }
        }

        for (int i = 0; i < keyAy.Length; i++)
        {
            for (int j = 0; j < MAX_WEAR_EQUIP_NUM + 2; j++)
            {
                if (mWarriorEquipDic[keyAy[i]][j].IsDataChange)
                {
                    flag = true;
                    break;
                }
            }
        }

        return flag;
    }

    /// <summary>
    /// The warrior's Weapon field is a bit set. Flag number i, from 1 to MAX_WEAPON_KIND, selects
    /// the i-th value returned by Enum.GetValues, which sorts values numerically. Flags 1 and 3 set
    /// yield allWeapon[0] and allWeapon[2].
    /// </summary>
    public List<ItemSys.eWeaponKind> GetLimitWeapon()
    {
        List<ItemSys.eWeaponKind> limitList = new List<ItemSys.eWeaponKind>();
        ItemSys.eWeaponKind[] allWeapon = (ItemSys.eWeaponKind[])System.Enum.GetValues(typeof(ItemSys.eWeaponKind));

        ushort warriorWeapon = GData.Inst.GetWarriorData(GPlayerData.Inst.GetWarrior(WarriorIdx).ID).Weapon;

        for (int i = 1; i <= GConst.MAX_WEAPON_KIND; i++)
        {
            if (GUtil.GetFlag(warriorWeapon, i))
            {
                limitList.Add(allWeapon[i - 1]);
            }
        }

        return limitList;
    }

    /// <summary>
    /// Maps slot index to equipment kind: 0 to 5 go to weapon, helmet, armor, inner armor, shoes
    /// and mounts, and 6 and 7 both go to treasure. Any other value falls back to Weapon.
    /// </summary>
    public ItemSys.eEquipKind GetRealEquipKind()
    {
        switch (mRealEquipKind)
        {
            case 0:
                return ItemSys.eEquipKind.Weapon;
            case 1:
                return ItemSys.eEquipKind.Helmet;
            case 2:
                return ItemSys.eEquipKind.Armor;
            case 3:
                return ItemSys.eEquipKind.InnerArmor;
            case 4:
                return ItemSys.eEquipKind.Shoe;
            case 5:
                return ItemSys.eEquipKind.Mounts;
            case 6:
            case 7:
                return ItemSys.eEquipKind.Treasure;
        }
        return ItemSys.eEquipKind.Weapon;
    }

    /// <summary>
    /// Applies the staged state to the local bag at once. The treasure pair is normalized first.
    /// Every removed item is then marked unequipped (byte.MaxValue) and given the warrior it was
    /// removed from in its man-temp field, and every current item is marked as worn by its warrior.
    /// Finally ItemSys.SetEquip runs.
    /// </summary>
    public void SetWearEquipToBag()
    {
        byte key = 0;

        for (int i = 0; i < mWarriorEquipDic.Count; i++)
        {
            key = mWarriorEquipDic.Keys.ToArray()[i];
            ProcessTreasureChange(key, mWarriorEquipDic[key][MAX_WEAR_EQUIP_NUM - 2].NowEquip, mWarriorEquipDic[key][MAX_WEAR_EQUIP_NUM - 1].NowEquip);

            for (int j = 0; j < MAX_WEAR_EQUIP_NUM + 2; j++)
            {
                for (int k = 0; k < mWarriorEquipDic[key][j].RemoveData.Count; k++)
                {
                    GPlayerData.Inst.SetBagEquip(mWarriorEquipDic[key][j].RemoveData[k].OldEquipRealIdx, byte.MaxValue);
                    GPlayerData.Inst.SetBagManTemp(mWarriorEquipDic[key][j].RemoveData[k].OldEquipRealIdx, mWarriorEquipDic[key][j].RemoveData[k].WarriorIdx);
                }

                if (mWarriorEquipDic[key][j].NowEquip.EquipIdx != byte.MaxValue &&
                    mWarriorEquipDic[key][j].NowEquip.EquipRealIdx != ushort.MaxValue)
                {
                    GPlayerData.Inst.SetBagEquip(mWarriorEquipDic[key][j].NowEquip.EquipRealIdx, mWarriorEquipDic[key][j].NowEquip.WarriorIdx);
                    GPlayerData.Inst.SetBagManTemp(mWarriorEquipDic[key][j].NowEquip.EquipRealIdx, mWarriorEquipDic[key][j].NowEquip.WarriorIdx);
                }
            }
        }

        Singleton<ItemSys>.Inst.SetEquip();
    }

    /// <summary>
    /// Swaps the two treasure real indexes for any warrior whose left and right records hold
    /// exactly this pair. Only the current entries change; baseline and send data stay where they
    /// are.
    /// </summary>
    public void ChangeTreasure(ushort leftIdx, ushort rightIdx)
    {
        byte key = 0;

        for (int i = 0; i < mWarriorEquipDic.Count; i++)
        {
            key = mWarriorEquipDic.Keys.ToArray()[i];

            if (mWarriorEquipDic[key][MAX_WEAR_EQUIP_NUM - 2].NowEquip.EquipRealIdx == leftIdx &&
                mWarriorEquipDic[key][MAX_WEAR_EQUIP_NUM - 1].NowEquip.EquipRealIdx == rightIdx)
            {
                mWarriorEquipDic[key][MAX_WEAR_EQUIP_NUM - 2].NowEquip.EquipRealIdx = rightIdx;
                mWarriorEquipDic[key][MAX_WEAR_EQUIP_NUM - 1].NowEquip.EquipRealIdx = leftIdx;
            }
        }
    }

    /// <summary>
    /// Central staging step for one slot. If the warrior already has an item of this slot kind
    /// staged, ProcessWearEquipHaveData decides. Otherwise the item's UseIdx decides: the same item
    /// worn by this warrior is stripped, a different item of this warrior swaps in, an unowned item
    /// either replaces the slot's item or fills the empty slot, and an item worn by another warrior
    /// is simply worn here. The result is then applied to the bag.
    /// </summary>
    public void ProcessWearEquip(ItemInfo infoData)
    {
        InitWarriorEquip();
        mWarriorEquipDic[WarriorIdx][mRealEquipKind].IsDataChange = true;

        if (CheckHaveWearEquip(mRealEquipKind))
        {
            ProcessWearEquipHaveData(infoData);
            SetWearEquipToBag();
            return;
        }

        if (WarriorIdx == infoData.UseIdx)
        {
            if (NowWearEquipRealIdx == infoData.RealIdx)
                StripEquip(WarriorIdx, mRealEquipKind, infoData.RealIdx, SetStripEquipData(infoData));
            else
                ChangeEquip(WarriorIdx, mRealEquipKind, SetStripEquipData(GFunction.GetBagItemInfoData(NowWearEquipRealIdx)), SetWearEquipData(infoData));
        }
        else
        {
            // UseIdx values byte.MaxValue and byte.MaxValue - 1 are both treated as not worn by
            // anyone.
            if ((infoData.UseIdx == byte.MaxValue || infoData.UseIdx == byte.MaxValue - 1) && NowWearEquipRealIdx != ushort.MaxValue)
                ChangeEquip
                    (WarriorIdx, mRealEquipKind, SetStripEquipData(GFunction.GetBagItemInfoData(NowWearEquipRealIdx)), SetWearEquipData(infoData));
            else
                WearEquip(WarriorIdx, mRealEquipKind, SetWearEquipData(infoData));

        }

        SetWearEquipToBag();
    }

    private void ProcessWearEquipHaveData(ItemInfo infoData)
    {
        // Acts only when the record belongs to this warrior and its slot index matches the item's
        // slot, with treasures using the selected slot. The same item is stripped, an empty slot
        // is filled, and any other item is swapped out.
        if (mWarriorEquipDic[WarriorIdx][mRealEquipKind].NowEquip.WarriorIdx == WarriorIdx)
        {
            byte tempIdx;

            if (infoData.Kind == GUtil.ToInt(ItemSys.eEquipKind.Treasure))
                tempIdx = mRealEquipKind;
            else
                tempIdx = GFunction.TransEquipIdx(infoData.Kind);

            if (mWarriorEquipDic[WarriorIdx][mRealEquipKind].NowEquip.EquipIdx != tempIdx) return;

            if (mWarriorEquipDic[WarriorIdx][mRealEquipKind].NowEquip.EquipRealIdx == infoData.RealIdx)
                StripEquip(WarriorIdx, mRealEquipKind, infoData.RealIdx, SetStripEquipData(infoData));
            else if (mWarriorEquipDic[WarriorIdx][mRealEquipKind].NowEquip.EquipRealIdx == ushort.MaxValue)
                WearEquip(WarriorIdx, mRealEquipKind, SetWearEquipData(infoData));
            else
                ChangeEquip
                    (WarriorIdx, mRealEquipKind, SetStripEquipData(GFunction.GetBagItemInfoData(mWarriorEquipDic[WarriorIdx][mRealEquipKind].NowEquip.EquipRealIdx)), SetWearEquipData(infoData));
        }
    }

    /// <summary>
    /// When the left treasure slot is empty but the right one is filled, the right item moves to
    /// the left record, index 6, together with its send data, and the comparison baselines swap as
    /// well. For example, left empty and right holding real index 40 leaves 40 in record 6. Both
    /// change flags are recomputed afterwards.
    /// </summary>
    private void ProcessTreasureChange(byte key, sWarriorEquipData leftData, sWarriorEquipData rightData)
    {
        if (leftData.EquipRealIdx == ushort.MaxValue && rightData.EquipRealIdx != ushort.MaxValue)
        {
            sWarriorEquipData tempLeftComparison = mWarriorEquipDic[key][MAX_WEAR_EQUIP_NUM - 1].Comparison;
            sWarriorEquipData tempRightComparison = mWarriorEquipDic[key][MAX_WEAR_EQUIP_NUM - 2].Comparison;
            sWarriorEquipData tempLeftSendData = mWarriorEquipDic[key][MAX_WEAR_EQUIP_NUM - 1].SendData;
            sWarriorEquipData tempRightSendData = mWarriorEquipDic[key][MAX_WEAR_EQUIP_NUM - 2].SendData;

            rightData.EquipIdx = MAX_WEAR_EQUIP_NUM - 2;
            tempLeftSendData.EquipIdx = MAX_WEAR_EQUIP_NUM - 2;

            if (leftData.EquipIdx != byte.MaxValue)
                leftData.EquipIdx = MAX_WEAR_EQUIP_NUM - 1;

            mWarriorEquipDic[key][MAX_WEAR_EQUIP_NUM - 2].NowEquip = rightData;
            mWarriorEquipDic[key][MAX_WEAR_EQUIP_NUM - 2].Comparison = tempLeftComparison;
            mWarriorEquipDic[key][MAX_WEAR_EQUIP_NUM - 2].SendData = tempLeftSendData;

            mWarriorEquipDic[key][MAX_WEAR_EQUIP_NUM - 1].NowEquip = leftData;
            mWarriorEquipDic[key][MAX_WEAR_EQUIP_NUM - 1].Comparison = tempRightComparison;
            mWarriorEquipDic[key][MAX_WEAR_EQUIP_NUM - 1].SendData = tempRightSendData;

            mWarriorEquipDic[key][MAX_WEAR_EQUIP_NUM - 2].CheckHaveChange();
            mWarriorEquipDic[key][MAX_WEAR_EQUIP_NUM - 1].CheckHaveChange();
        }
    }

    private void StripEquip(byte warriorIdx, byte realEquipKind, ushort itemRealIdx, sWarriorEquipData Data)
    {
        // Keeps the removed entry so SetWearEquipToBag can mark the item unequipped, then lets the
        // record apply the strip to its own data.
        mWarriorEquipDic[warriorIdx][realEquipKind].RemoveData.Add(Data);
        mWarriorEquipDic[warriorIdx][realEquipKind].ChangeEquip(warriorIdx, realEquipKind, itemRealIdx);
    }

    private void ChangeEquip(byte warriorIdx, byte realEquipKind, sWarriorEquipData removeData, sWarriorEquipData wearData)
    {
        // Records the outgoing item for the bag update and makes the incoming item both the
        // current entry and the one to send.
        mWarriorEquipDic[warriorIdx][realEquipKind].RemoveData.Add(removeData);
        mWarriorEquipDic[warriorIdx][realEquipKind].NowEquip = wearData;
        mWarriorEquipDic[warriorIdx][realEquipKind].SendData = wearData;
    }

    private void WearEquip(byte warriorIdx, byte realEquipKind, sWarriorEquipData wearData)
    {
        // No removal entry is needed because the slot held nothing.
        mWarriorEquipDic[warriorIdx][realEquipKind].NowEquip = wearData;
        mWarriorEquipDic[warriorIdx][realEquipKind].SendData = wearData;
    }

    /// <summary>
    /// Builds the entry for the item leaving a slot. The slot index comes from the item kind, and
    /// treasures use the selected slot instead. When the stripped item is the selected one,
    /// EquipRealIdx becomes ushort.MaxValue, an empty slot, and OldEquipRealIdx becomes the staged
    /// current item if the warrior has one of this kind, else the item itself.
    /// </summary>
    private sWarriorEquipData SetStripEquipData(ItemInfo infoData)
    {
        sWarriorEquipData tempWearEquip = new sWarriorEquipData(true);
        tempWearEquip.WarriorIdx = WarriorIdx;

        if (infoData.Kind == GUtil.ToByte(ItemSys.eEquipKind.Treasure))
            tempWearEquip.EquipIdx = mRealEquipKind;
        else
            tempWearEquip.EquipIdx = GFunction.TransEquipIdx(infoData.Kind);

        //送的時候如果是武將卸下武器 判斷武將有武器的情況下OldEquipRealIdx為其背包內裝備realIdx
        if (NowWearEquipRealIdx == infoData.RealIdx)
        {
            if (CheckHaveWearEquip(GFunction.TransEquipIdx(infoData.Kind)))
                tempWearEquip.OldEquipRealIdx = mWarriorEquipDic[WarriorIdx][mRealEquipKind].NowEquip.EquipRealIdx;
            else
                tempWearEquip.OldEquipRealIdx = infoData.RealIdx;

            tempWearEquip.EquipRealIdx = ushort.MaxValue;
        }

        return tempWearEquip;
    }

    private sWarriorEquipData SetWearEquipData(ItemInfo infoData)
    {
        // The slot index follows the same treasure rule as SetStripEquipData.
        sWarriorEquipData tempWearEquip = new sWarriorEquipData(true);
        tempWearEquip.WarriorIdx = WarriorIdx;

        if (infoData.Kind == GUtil.ToInt(ItemSys.eEquipKind.Treasure))
            tempWearEquip.EquipIdx = mRealEquipKind;
        else
            tempWearEquip.EquipIdx = GFunction.TransEquipIdx(infoData.Kind);

        // Both indexes are set to the new item only when it differs from the selected slot item;
        // otherwise the constructor's values remain.
        if (NowWearEquipRealIdx != infoData.RealIdx)
        {
            tempWearEquip.OldEquipRealIdx = infoData.RealIdx;
            tempWearEquip.EquipRealIdx = infoData.RealIdx;
        }

        return tempWearEquip;
    }

    private bool CheckHaveWearEquip(byte equipKind)
    {
        // Searches all ten records of the current warrior for a non-empty entry owned by that
        // warrior in the given slot.
        for (int i = 0; i < mWarriorEquipDic[WarriorIdx].Length; i++)
        {
            if (mWarriorEquipDic[WarriorIdx][i].NowEquip.WarriorIdx == WarriorIdx &&
                mWarriorEquipDic[WarriorIdx][i].NowEquip.EquipIdx == equipKind &&
                mWarriorEquipDic[WarriorIdx][i].NowEquip.EquipRealIdx != ushort.MaxValue)
            {
                return true;
            }
        }

        return false;
    }

    private string GetNoEquipStr(ItemSys.eEquipKind equipKind)
    {
        // The slot name fills the template's placeholder. A kind missing from the switch leaves
        // midStr at 0.
        string noEquipStr = GText.Get(20440);
        uint midStr = 0;

        switch (equipKind)
        {
            case ItemSys.eEquipKind.Weapon:
                midStr = 20194;
                break;
            case ItemSys.eEquipKind.Helmet:
                midStr = 20195;
                break;
            case ItemSys.eEquipKind.Armor:
                midStr = 20196;
                break;
            case ItemSys.eEquipKind.InnerArmor:
                midStr = 20197;
                break;
            case ItemSys.eEquipKind.Shoe:
                midStr = 20198;
                break;
            case ItemSys.eEquipKind.Mounts:
                midStr = 20200;
                break;
            case ItemSys.eEquipKind.Treasure:
                midStr = 20199;
                break;
        }
        return string.Format(noEquipStr, GText.Get(midStr));
    }

    public void AddEquipItem(ushort bagIdx)
    {
        // Duplicate bag indexes are ignored, so each item is queued once.
        if (!mEquipItemList.Contains(bagIdx))
            mEquipItemList.Add(bagIdx);
    }

    public void ClearEquipItem()
    {
        mEquipItemList.Clear();
    }

    public void InitWarriorAyFateCache(List<byte> warriorIdxAy)
    {
        // CreateFateCache skips warriors already cached, so existing entries are kept rather than
        // rebuilt.
        for (int i = 0; i < warriorIdxAy.Count; i++)
        {
            CreateFateCache(warriorIdxAy[i]);
        }
    }

    /// <summary>
    /// The old entry is removed first because CreateFateCache ignores keys already present; a
    /// delete request skips the rebuild.
    /// </summary>
    public void UpdateFateCache(byte warriorIdx, bool delete)
    {
        if (mFateCacheDic.ContainsKey(warriorIdx))
        {
            mFateCacheDic.Remove(warriorIdx);
        }

        if (!delete)
        {
            CreateFateCache(warriorIdx);
        }
    }

    /// <summary>
    /// Builds a warrior's cache once. Ties with ID 0 are dropped, normal equipment ties are kept
    /// whole, and every nonzero condition of a special tie whose item type has a weapon kind
    /// becomes a list of all equipment sharing that weapon kind. Condition IDs missing from item
    /// data are skipped.
    /// </summary>
    public void CreateFateCache(byte warriorIdx)
    {
        sItemType itemtype;
        sWarriorType warrior;
        sTiesType tie;
        sFateCache cache = new sFateCache(true);
        List<sTiesType> tempTiesType = new List<sTiesType>();
        List<sTiesType> tempTiesType2 = new List<sTiesType>();

        if (!mFateCacheDic.ContainsKey(warriorIdx))
        {
            warrior = GData.Inst.GetWarriorData(GPlayerData.Inst.GetWarrior(warriorIdx).ID);

            for (int j = 0; j < warrior.Ties.Length; j++)
            {
                tie = GData.Inst.GetTiesData(warrior.Ties[j]);
                if (tie.ID != 0)
                {
                    tempTiesType.Add(tie);
                }
            }

            //紀錄一般配件緣分設定
            tempTiesType2 = tempTiesType;
            // The assignment above shares the list reference, but Where creates new lists, so
            // tempTiesType itself is never changed.
            cache.NormalTiesType = tempTiesType2.Where(X => X.Kind == GUtil.ToByte(eFateKind.NormalEquip)).ToList();

            //紀錄特殊配件緣分設定
            tempTiesType2 = tempTiesType2.Where(X => X.Kind == GUtil.ToByte(eFateKind.SpecialEquip)).ToList();

            //配件緣分
            for (int j = 0; j < tempTiesType2.Count; j++)
            {
                for (int m = 0; m < tempTiesType2[j].ConditionAy.Length; m++)
                {
                    if (tempTiesType2[j].ConditionAy[m] == 0)
                    {
                        continue;
                    }

                    if (!GData.Inst.TryGetItemType(tempTiesType2[j].ConditionAy[m], out itemtype))
                    {
                        continue;
                    }

                    if (itemtype.WeaponKind == 0)
                    {
                        continue;
                    }

                    //武器種類
                    List<sItemType> tempItemList = new List<sItemType>();

                    tempItemList = mFateEquiptList.Where(X => X.WeaponKind == itemtype.WeaponKind).ToList();

                    cache.SpecialEquipList.Add(tempItemList);
                }
            }

            //寫入已穿戴武將的緣別
            mFateCacheDic.Add(warriorIdx, cache);
        }
    }

    public void ClearFateCache()
    {
        mFateCacheDic.Clear();
    }

    /// <summary>
    /// Uses the cache of the current WarriorIdx only; an uncached warrior gives false. For example,
    /// if a special tie's condition item has weapon kind 3, every equipment item of weapon kind 3
    /// counts as fate.
    /// </summary>
    public bool CheckFate(ushort itemID)
    {
        bool flag = false;
        sFateCache cache;

        if (mFateCacheDic.TryGetValue(WarriorIdx, out cache))
        {
            //緣分1.1 一般
            for (int i = 0; i < cache.NormalTiesType.Count; i++)
            {
                for (int j = 0; j < cache.NormalTiesType[i].ConditionAy.Length; j++)
                {
                    if (cache.NormalTiesType[i].ConditionAy[j] == itemID)
                        return true;
                }
            }

            //緣分1.2 特殊
            for (int i = 0; i < cache.SpecialEquipList.Count; i++)
            {
                for (int j = 0; j < cache.SpecialEquipList[i].Count; j++)
                {
                    if (cache.SpecialEquipList[i][j].ID == itemID)
                        return true;
                }
            }
        }

        return flag;
    }

    /// <summary>
    /// Reverse lookup: collects the IDs of ties that involve the item, by exact ID for normal ties
    /// and by shared weapon kind for special ties, then returns the IDs of every warrior type whose
    /// Ties contain any of them. The local WarriorIdx list hides the field and holds warrior type
    /// IDs, each added once.
    /// </summary>
    public ushort[] GetItemFateWarrior(ushort itemID)
    {
        List<sTiesType> matchList1 = new List<sTiesType>();
        List<sTiesType> matchList2 = new List<sTiesType>();
        List<ushort> FateIdx = new List<ushort>();
        List<ushort> WarriorIdx = new List<ushort>();

        matchList1 = GData.Inst.GetTiesDataAy().Values.Where(X => X.Kind == GUtil.ToByte(eFateKind.NormalEquip)).ToList();

        for (int i = 0; i < matchList1.Count; i++)
        {
            for (int j = 0; j < matchList1[i].ConditionAy.Length; j++)
            {
                if (matchList1[i].ConditionAy[j] == itemID)
                {
                    FateIdx.Add(matchList1[i].ID);
                    break;
                }
            }
        }

        //配件緣分
        matchList2 = GData.Inst.GetTiesDataAy().Values.Where(X => X.Kind == GUtil.ToByte(eFateKind.SpecialEquip)).ToList();

        sItemType item = new sItemType(true);
        List<sItemType> tempItemList = new List<sItemType>();

        for (int i = 0; i < matchList2.Count; i++)
        {
            for (int j = 0; j < matchList2[i].ConditionAy.Length; j++)
            {
                if (matchList2[i].ConditionAy[j] == 0)
                {
                    continue;
                }

                if (!GData.Inst.TryGetItemType(matchList2[i].ConditionAy[j], out item))
                {
                    continue;
                }

                if (item.WeaponKind == 0)
                {
                    continue;
                }

                //武器種類
                tempItemList.Clear();
                tempItemList = mFateEquiptList.Where(X => X.WeaponKind == item.WeaponKind).ToList();

                for (int k = 0; k < tempItemList.Count; k++)
                {
                    if (tempItemList[k].ID == itemID)
                        FateIdx.Add(matchList2[i].ID);
                }
            }
        }

        //寫入已穿戴武將的緣別
        List<sWarriorType> wTypeList = GData.Inst.GetWarriorDataAy().Values.ToList();

        for (int i = 0; i < wTypeList.Count; i++)
        {
            for (int j = 0; j < wTypeList[i].Ties.Length; j++)
            {
                for (int k = 0; k < FateIdx.Count; k++)
                {
                    if (wTypeList[i].Ties[j] == FateIdx[k])
                    {
                        if (!WarriorIdx.Contains(wTypeList[i].ID))
                        {
                            WarriorIdx.Add(wTypeList[i].ID);
                        }
                    }
                }
            }
        }

        return WarriorIdx.ToArray();
    }

    /// <summary>
    /// An item ID missing from item data gives false.
    /// </summary>
    public bool CheckExclusiveWeapon(ushort itemID)
    {
        bool flag = false;
        sItemType item;

        if (GData.Inst.TryGetItemType(itemID, out item))
        {
            flag = GUtil.GetFlag(item.BitAy, EXCLUSIVE_WEAPON_BIT_NO);
        }

        return flag;
    }

    /// <summary>
    /// A one-button dialog whose button logs the player out; InquiryUICloseBtnHide runs right after
    /// it opens.
    /// </summary>
    public void DataErrorDoOffLine()
    {
        Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.Get(21570), GText.Get(21569), null, 0, DoOffLine, 0, GText.Get(20001));
        Singleton<GMessage>.Inst.InquiryUICloseBtnHide();
    }

    private void DoOffLine(GameObject Obj, int Num)
    {
        Singleton<SettingSys>.Inst.Logout();
    }

    /// <summary>
    /// Ignores indexes beyond the displayed list. Equipment toggles as a single unit. For other
    /// items, a second click deselects, sets SoldNum to 0 and refreshes the UI; a first click goes
    /// to the stack count dialog.
    /// </summary>
    public void SetMultiSelect(ItemInfo infoData, ushort Idx)
    {
        if (Idx < mItemDataList.Count)
        {
            if (Singleton<ItemSys>.Inst.CheckKindRange(infoData.Kind, ItemSys.eItemKindRange.WeaponRangeStart_101, ItemSys.eItemKindRange.EquipRangeEnd_115))
            {
                MultiSelectOneSatck(infoData);
            }
            else
            {
                if (mMultiSelect.Contains(infoData))
                {
                    Singleton<StoreSys>.Inst.SelectStateDeSelect(infoData.Name);
                    mMultiSelect.Remove(infoData);
                    infoData.SoldNum = 0;
                    BagUI.SelectBoxUpDate();
                    Singleton<StoreSys>.Inst.UI.SetSoldOutText();
                }
                else
                {
                    MultiSelectStack(infoData);
                }
            }
        }
    }

    /// <summary>
    /// An empty set only shows a message. Otherwise the selection is applied, selectKind flips so
    /// the caller's button does the opposite next time, and the UI is refreshed.
    /// </summary>
    public void SetMultiSelectKindOfAll(ItemInfo[] infoData, bool oneKind, ref eSelectionKind selectKind)
    {
        if (infoData.Length == 0)
        {
            Singleton<GMessage>.Inst.ShowMessage(eMessageType.BubbleMessage_7, GText.Get(21244));
            return;
        }

        MultiSelectProcess(infoData, selectKind, oneKind);
        SetSelectionKind(ref selectKind);
        BagUI.SelectBoxUpDate();
        Singleton<StoreSys>.Inst.UI.SetSoldOutText();
    }

    public bool CheckMultiSelect(ItemInfo infoData)
    {
        return mMultiSelect.Contains(infoData);
    }

    public void ClearMultiSelect()
    {
        mMultiSelect.Clear();
    }

    public int GetMultiSelectDisplayCount()
    {
        // Sums SoldNum over the selection; equipment entries carry 1 each.
        int count = 0;

        for (int i = 0; i < mMultiSelect.Count; i++)
        {
            count += mMultiSelect[i].SoldNum;
        }

        return count;
    }

    public List<ItemInfo> GetMultiSelectData()
    {
        // Returns the live list, so changes made by the caller alter the selection itself.
        return mMultiSelect;
    }

    public uint GetMultiSelectPrice()
    {
        uint price = 0;

        for (int i = 0; i < mMultiSelect.Count; i++)
        {
            // Equipment is priced once; other items are priced per unit sold, so SellMoney 5 with
            // SoldNum 12 adds 60.
            if (Singleton<ItemSys>.Inst.CheckKindRange(mMultiSelect[i].Kind, ItemSys.eItemKindRange.WeaponRangeStart_101, ItemSys.eItemKindRange.EquipRangeEnd_115))
            {
                price += mMultiSelect[i].SellMoney;
            }
            else
            {
                price += mMultiSelect[i].SellMoney * mMultiSelect[i].SoldNum;
            }
        }

        return price;
    }

    void MultiSelectProcess(ItemInfo[] infoData, eSelectionKind selectKind, bool oneKind)
    {
        // AllSelect adds the given items. The other kinds remove either every selected item of the
        // first item's color level or exactly the given items.
        if (selectKind == eSelectionKind.AllSelect)
        {
            AllSelection(infoData, selectKind);
        }
        else
        {
            if (oneKind)
                AnitSelectionByOneKind(infoData);
            else
                AnitSelectionByMultiKind(infoData);
        }
    }

    void MultiSelectOneSatck(ItemInfo infoData)
    {
        // Toggles one item and holds the 255-entry cap; an item being added gets SoldNum 1.
        if (mMultiSelect.Contains(infoData))
        {
            Singleton<StoreSys>.Inst.SelectStateDeSelect(infoData.Name);
            mMultiSelect.Remove(infoData);
        }
        else
        {
            if (mMultiSelect.Count >= byte.MaxValue)
            {
                Singleton<GMessage>.Inst.ShowMessage(eMessageType.BubbleMessage_7, GText.Get(38239));
                return;
            }

            Singleton<StoreSys>.Inst.SelectStateSelect(infoData.Name);
            infoData.SoldNum = 1;
            mMultiSelect.Add(infoData);
        }

        BagUI.SelectBoxUpDate();
        Singleton<StoreSys>.Inst.UI.SetSoldOutText();
    }

    void MultiSelectStack(ItemInfo infoData)
    {
        // A stack of one is toggled directly. Larger stacks open a dialog ranging from 0 to the
        // total held, starting at the count already marked for sale.
        if (infoData.NumStack == 1)
        {
            MultiSelectOneSatck(infoData);
            return;
        }

        if (mMultiSelect.Count >= byte.MaxValue)
        {
            Singleton<GMessage>.Inst.ShowMessage(eMessageType.BubbleMessage_7, GText.Get(38239));
            return;
        }

        mItemInfoData = infoData;
        string itemName = string.Format
            (GText.Get(36165), GText.ColorText(mItemInfoData.Name, GColor.GetColorLv(mItemInfoData.ColorLv)), "{0}", mItemInfoData.NumStack);
        Singleton<GMessage>.Inst.ShowMessageBoxByCheckValue(GText.Get(20501), itemName,
           0, (int)Singleton<ItemSys>.Inst.GetBagItemTotalNum(mItemInfoData.ID), Singleton<ItemSys>.Inst.GetBagItemTotalStackSoldNum(mItemInfoData.ID), null, MultiSelectStackEvent);
    }

    void MultiSelectStackEvent(GameObject Obj, int Num)
    {
        MultiSelectStackEvent(Num);
    }

    /// <summary>
    /// Shares the chosen count out across the item's stacks. Stacks left at SoldNum 0 are removed,
    /// the others are added if missing. The cap is checked once before the loop.
    /// </summary>
    void MultiSelectStackEvent(int Num)
    {
        if (mMultiSelect.Count >= byte.MaxValue)
        {
            Singleton<GMessage>.Inst.ShowMessage(eMessageType.BubbleMessage_7, GText.Get(38239));
            return;
        }

        Singleton<StoreSys>.Inst.SelectStateSelect(mItemInfoData.Name);
        var stackAy = Singleton<ItemSys>.Inst.GetBagItemSoldStackAy(mItemInfoData.ID, Num);

        for (int i = 0; i < stackAy.Length; i++)
        {
            if (stackAy[i].SoldNum == 0)
            {
                if (mMultiSelect.Contains(stackAy[i]))
                    mMultiSelect.Remove(stackAy[i]);
            }
            else
            {
                if (!mMultiSelect.Contains(stackAy[i]))
                    mMultiSelect.Add(stackAy[i]);
            }
        }

        BagUI.SelectBoxUpDate();
        Singleton<StoreSys>.Inst.UI.SetSoldOutText();
    }

    void AllSelection(ItemInfo[] infoData, eSelectionKind selectKind)
    {
        // Items not yet selected get their full count as SoldNum, 1 for equipment. The loop stops
        // at the 255-entry cap and leaves the rest unselected. Already selected items are removed
        // only when the kind is AntiSelect.
        for (int i = 0; i < infoData.Length; i++)
        {
            if (!mMultiSelect.Contains(infoData[i]))
            {
                if (Singleton<ItemSys>.Inst.CheckKindRange(infoData[i].Kind, ItemSys.eItemKindRange.WeaponRangeStart_101, ItemSys.eItemKindRange.EquipRangeEnd_115))
                {
                    infoData[i].SoldNum = 1;
                }
                else
                {
                    infoData[i].SoldNum = infoData[i].NumStack;
                }

                if (mMultiSelect.Count >= byte.MaxValue)
                {
                    return;
                }

                mMultiSelect.Add(infoData[i]);
            }
            else if (selectKind == eSelectionKind.AntiSelect)
            {
                mMultiSelect.Remove(infoData[i]);
            }
        }
    }

    void AnitSelectionByOneKind(ItemInfo[] infoData)
    {
        for (int i = 0; i < mMultiSelect.Count; i++)
        {
            // The i-- undoes the index shift caused by removal. With [A(3), B(3), C(2)] and color
            // level 3, removing A at index 0 puts B at index 0, and the step back makes the loop
            // check it next.
            if (mMultiSelect[i].ColorLv == infoData[0].ColorLv)
            {
                mMultiSelect.Remove(mMultiSelect[i]);
                i--;
            }
        }
    }

    void AnitSelectionByMultiKind(ItemInfo[] infoData)
    {
        for (int i = 0; i < infoData.Length; i++)
        {
            // Items that were never selected are ignored by Remove.
            mMultiSelect.Remove(infoData[i]);
        }
    }

    void SetSelectionKind(ref eSelectionKind selectKind)
    {
        if (selectKind == eSelectionKind.AllSelect)
        {
            selectKind = eSelectionKind.AntiSelect;
        }
        else
        {
            selectKind = eSelectionKind.AllSelect;
        }
    }

    /// <summary>
    /// The item's second base value holds a card ID in DnBound, and the result is the player's flag
    /// for that card. An unknown item, or fewer than two base values, gives false.
    /// </summary>
    public bool CheckCardUsed(ItemInfo infoData)
    {
        bool flag = false;
        sItemType item = new sItemType(true);

        if (!GData.Inst.TryGetItemType(infoData.ID, out item))
        {
            return false;
        }

        sBaseValue BaseValue = new sBaseValue();

        if (!GUtil.CheckIndex<sBaseValue>(item.BaseValueAy, 1, ref BaseValue))
        {
            return false;
        }

        sCardType card = GData.Inst.GetCardData(BaseValue.DnBound);
        flag = GPlayerData.Inst.CheckFlagAy(card.Flag);

        return flag;
    }

    public bool IsExpCard(ItemInfo infoData)
    {
        bool flag = false;

        sItemType item = new sItemType(true);

        if (!GData.Inst.TryGetItemType(infoData.ID, out item))
        {
            return false;
        }

        sBaseValue baseValue = new sBaseValue();

        if (!GUtil.CheckIndex<sBaseValue>(item.BaseValueAy, 0, ref baseValue))
        {
            return false;
        }

        // Only the first base value matters: an UpBound of 0 marks the item as an experience card.
        flag = baseValue.UpBound == 0;

        return flag;
    }

    //Compound
    public bool OpenCompoundEquip(ushort Id, int itemRealIdx)
    {
        // The list is replaced with the compound candidates for this item ID.
        mItemDataList.Clear();
        mItemDataList = CompoundItemSys.Inst.GetBagItemInfo(Id);

        // A negative itemRealIdx means nothing is preselected. Otherwise the chosen item moves to
        // the front and the compound UI is told about it.
        if (itemRealIdx > -1)
        {
            NowCompoundEquipRealIdx = (ushort)itemRealIdx;
            ItemInfo itemInfo = GFunction.GetBagItemInfoData((ushort)itemRealIdx);
            mItemDataList.Remove(itemInfo);
            mItemDataList.Insert(0, itemInfo);

            CompoundItemSys.Inst.mUI.SelectCompoundEquip(NowCompoundEquipRealIdx);
        }

        // This check runs after the insert, so a preselected item always keeps the list non-empty.
        if (mItemDataList.Count == 0)
        {
            return false;
        }

        OpenBagUI(eBagKind.BagCompound);
        return true;
    }

    //Eveolution
    public bool OpenSelectEquip(ushort itemID, ushort ItemRealIdx, int SelectEquipRealIdx)
    {
        // Starts from every stack of the item ID and leaves out the item being evolved.
        mItemDataList.Clear();
        ItemInfo[] itemInfoAy = GFunction.GetBagItemStackAy(itemID);
        mItemDataList = new List<ItemInfo>(itemInfoAy);
        ItemInfo ItemInfoData = GFunction.GetBagItemInfoData(ItemRealIdx);
        mItemDataList.Remove(ItemInfoData);
        // Keeps only items that are not in use, of rank 0 and growth level 0, strongest battle
        // point first.
        mItemDataList = mItemDataList
        .Where(X => X.IsUsing == false)
        .Where(X => X.Rank == 0)
        .Where(X => X.GrowLv == 0)
        .OrderByDescending(X => X.BattlePoint)
        .ToList();

        // A negative value means no material is preselected; otherwise it moves to the front and
        // the grow UI records it.
        if (SelectEquipRealIdx > -1)
        {
            NowSelectEquipRealIdx = (ushort)SelectEquipRealIdx;
            ItemInfoData = GFunction.GetBagItemInfoData(NowSelectEquipRealIdx);
            mItemDataList.Remove(ItemInfoData);
            mItemDataList.Insert(0, ItemInfoData);

            EquipGrowSys.Inst.EquipGrowUI.SetSelectEquipRealIdx(SelectEquipRealIdx);
        }

        if (mItemDataList.Count == 0)
        {
            Singleton<GMessage>.Inst.ShowMessage(eMessageType.BubbleMessage_7, GText.Get(980016));
            return false;
        }

        OpenBagUI(eBagKind.BagEvolution);
        return true;
    }

    //Portable shop
    public void GetPorableShopInfo()
    {
        // Starts the portable shop flow; the portal reply goes to TransferCallBack, which opens
        // the payment dialog.
        GPlayerData.Inst.GetPortalCommand(TRANSFER_IDX, TransferCallBack);
    }

    public void TransferCallBack(PortalConsume data)
    {
        mPortalData = data;
        SellTransfer();
    }

    /// <summary>
    /// The count of the portable shop item turns red when the player holds none. One button pays
    /// with the item, the other pays with coins.
    /// </summary>
    void SellTransfer()
    {
        ushort value = GFunction.GetBagItemTotalNum(PORTABLE_SHOP_ITEM_ID);
        Color color = new Color();

        if (value == 0)
            color = GColor.CarrotRed;
        else
            color = GColor.Game_Color_1;

        string strColor = GText.ColorText(value.ToString(), color);
        string msg = string.Format(GText.Get(38168), strColor);

        Singleton<GMessage>.Inst.ShowMessageBoxByNeedValue(GText.Get(38172),
           msg, GText.Get(20328), GFunction.GetItemIcon(Convert.ToByte(ItemSys.eItemValueKind.Money_3)),
           GetTransferSpend().ToString(), string.Empty, null, string.Empty, null,
           0, UsePortableShop, 0, GText.Get(38170), UseCoin, 0, GText.Get(38171));
    }

    void UsePortableShop()
    {
        // Sends only when the stored item is a portable item, so the item must be loaded into
        // mItemInfoData first.
        if (mItemInfoData.Kind == GUtil.ToByte(ItemSys.eItemKind.PortableItem_155))
        {
            UseItemProtocol(1);
        }
    }

    void UsePortableShop(GameObject Obj, int Num)
    {
        // With the item in the bag, CheckPortableShopItem loads it into mItemInfoData and it is
        // used; otherwise the alternative payment flow starts.
        if (CheckPortableShopItem())
            UsePortableShop();
        else
            NotPortableShopItem();
    }

    bool CheckPortableShopItem()
    {
        if (GFunction.CheckBagItem(PORTABLE_SHOP_ITEM_ID))
            return GFunction.TryGetItemInfo(PORTABLE_SHOP_ITEM_ID, 1, out mItemInfoData);

        return false;
    }

    uint GetTransferSpend()
    {
        // The cost is zero in a store scene; elsewhere it is the portal's Prize.
        uint value = 0;

        if (!Singleton<StoreSys>.Inst.CheckStoreScene(Singleton<GPlayerData>.Inst.LocalSceneID))
        {
            value = mPortalData.Prize;
        }

        return value;
    }

    void UseCoin(GameObject Obj, int Num)
    {
        // Without enough money, only the shortage hint is shown; otherwise the portal runs and
        // returns to the main UI.
        if (!GFunction.CheckItemValueEnough(GUtil.ToByte(ItemSys.eItemValueKind.Money_3), GetTransferSpend()))
        {
            GFunction.NotEnoughHint(ItemSys.eItemValueKind.Money_3, null, null);
            return;
        }

        mPortalData.Invoke(UGUIManager.Inst.ReturnToMainUI);
    }

    void NotPortableShopItem()
    {
        // Closes the current dialog and asks for the price of going on without the item; the reply
        // goes to QueryNotPorableShopItem.
        Singleton<GMessage>.Inst.CloseMessageBox();
        UIConsumeSys.Inst.Send_UIQuery(EUISell.NotPorableShopItem, QueryNotPorableShopItem);
    }

    void QueryNotPorableShopItem(bool success, EUISell[] id)
    {
        // Shows the price. One button returns to the first portable shop dialog; the other sends
        // the consumption request with no callback.
        if (success)
        {
            string sery = UIConsumeSys.Inst.GetUIConsumerNextPrice(EUISell.NotPorableShopItem).ToString();

            Singleton<GMessage>.Inst.ShowMessageBoxByNeedValue(GText.Get(38172),
            GText.Get(38174), GText.Get(20328), GFunction.GetItemIcon(Convert.ToByte(ItemSys.eItemValueKind.Stamina_1)),
            sery, string.Empty, null, string.Empty, ReturnToQueryPorableShop,
            0, null, 0, string.Empty, ShowUseCoinPorableShop, 0, GText.Get(20001));
        }
    }

    void ReturnToQueryPorableShop(GameObject Obj, int Num)
    {
        GetPorableShopInfo();
    }

    void ShowUseCoinPorableShop(GameObject Obj, int Num)
    {
        UIConsumeSys.Inst.Send_UIConsume(EUISell.NotPorableShopItem, (UIConsumeSys.UIConsumerCallback)null, (ushort)0);
    }

    public void ProcessPortable(ePorableItemKind Kind)
    {
        // The store opens in the city of the player's current scene; any other kind only logs an
        // error.
        switch (Kind)
        {
            case BagSys.ePorableItemKind.Store:
                //商店
                Singleton<StoreSys>.Inst.OpenStoreUI(StoreSys.eStoreUI.Portable, StoreSys.ePortableNum.Buy, GData.Inst.GetSceneData(GPlayerData.Inst.LocalSceneID).CityNo);
                break;
            case BagSys.ePorableItemKind.Formation:
                //陣形
                UGUIManager.Inst.NextPage(EUINum.FormationLvUp, new int[] { 0 });
                break;
            default:
                D.error("PorableItemKind Error 3-35");
                break;
        }
    }

    /// <summary>
    /// 檢查輸入prizeNum 是否從稱號寶箱拿出並取得item
    /// </summary>
    /// <param name="prizeNum">prizeCenterId</param>
    /// <param name="itemID"> itemID for output</param>
    /// <returns></returns>
    public bool CheckTitleChest(uint prizeNum, ref ushort itemID)
    {
        // itemID stays unchanged unless a title chest is found.
        sPrizeType prizeType = new sPrizeType();
        bool isTitleChest = false;
        sItemType titleChest = new sItemType();

        // Takes the prizes whose first reward Num equals prizeNum; every prize needs at least one
        // reward, or this lookup throws.
        sPrizeType[] prizeTypeList = GData.Inst.GetPrizeList.Where(x=>x.Reward[0].Num == prizeNum).ToArray();

        if (GUtil.CheckIndex(prizeTypeList, 0, ref prizeType))
        {
            // Looks for the first item type whose first base value's UpBound is the prize ID;
            // every item type needs at least one base value.
            sItemType[] itemTypeList = GData.Inst.GetItemTypeList().Where(x => x.BaseValueAy[0].UpBound == prizeType.ID).ToArray();

            if (GUtil.CheckIndex(itemTypeList, 0, ref titleChest))
            {
                // The item counts as a title chest only when that base value's Kind equals
                // TITLE_CHEST_KIND.
                isTitleChest = titleChest.BaseValueAy[0].Kind == TITLE_CHEST_KIND;
            }

            if (isTitleChest)
                itemID = titleChest.ID;
        }
        return isTitleChest;
    }
}
