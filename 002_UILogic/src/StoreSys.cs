/*
 * Holds the shop state as one shared instance and runs the buy, sell and exchange flows against
 * the static store tables, the player's balances and the server socket. GetStoreKindData builds
 * the product list. It filters table entries by store number, kind, open flag, player level and
 * opening time, keeps one entry per shared Sort value, and orders the result. The UI indexes
 * StoreList through NowSelectIdx, which GetStoreData reads again on every access. A buy click runs
 * AutoSelect, which checks limits and stock, loads the balance into mCostKind, and opens a
 * single-item or quantity dialog; that dialog's callback sends the packet and reports the spend.
 * Many steps share mCostKind, mCanBuyNum and NowSelectIdx, so they must run in the order these
 * flows set up.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public partial class StoreSys : Singleton<StoreSys>
{
    /// <summary>
    /// Chooses which page enum GetSecodaryPageIdx converts with. It also decides whether
    /// UpdateStackItem shows bonus points, which it does only for GoldIngot. ProcessCDTime does
    /// work only when this is Exchange.
    /// </summary>
    public eStoreUI StoreUIKind;
    public bool ExpandMoveFlag;
    public bool PreviewFlag;
    public bool AssignFlag;
    public bool InquiryExchangeTimeFlag;
    /// <summary>
    /// Stops a second sell request from going out while one is pending. SoldOutProtocal sets it and
    /// returns early while it is true. Within this class only Clear sets it back to false.
    /// </summary>
    public bool SoldOutFlag;
    public bool UseProtocalFlag;
    /// <summary>
    /// Set to true when an exchange purchase packet is sent. Within this class only Clear resets
    /// it.
    /// </summary>
    public bool BuyBuyExchangeItemFlag;
    /// <summary>
    /// Raw time value that GFunction.DelphiTimeToDateTime converts. ProcessCDTime adds
    /// FREE_CD_TIME_PLUS hours to it to get the end of the free-refresh cooldown.
    /// </summary>
    public double FreeCDTime;
    /// <summary>
    /// Remaining free exchange refreshes. ProcessCDTime compares it with MAX_FREE_COUNT, and
    /// RefreshExChangeBtn shows it as count over maximum while it is above zero.
    /// </summary>
    public byte FreeCount;

    /// <summary>
    /// Entries currently listed. NowSelectIdx and the Idx captured by the button handlers index
    /// into it. SetStoreListAsFlagshipList replaces its contents with the entries behind the
    /// flagship list.
    /// </summary>
    public List<sStore> StoreList = new List<sStore>();
    public List<sFlagship> FlagshipList = new List<sFlagship>();

    /// <summary>
    /// Set by ProcessHint and ProcessExchangeHint when a treasure-box item is inspected. -1 means
    /// nothing has been previewed yet.
    /// </summary>
    public int PreviewIdx = -1;
    /// <summary>
    /// At -1, or at any index outside StoreList, GetStoreData returns an empty entry until a buy
    /// button stores a real index.
    /// </summary>
    public int NowSelectIdx = -1;
    /// <summary>
    /// int.MaxValue marks the store number and kind as not yet set. GetStoreKindData logs an error
    /// and falls back to kind 1 when StoreKind still holds it.
    /// </summary>
    public int StoreNum = int.MaxValue;
    public int StoreKind = int.MaxValue;

    /// <summary>
    /// Parallel lists for the exchange tab, both indexed by NowSelectIdx. ExchangeItemList holds
    /// store IDs. A true entry in ExchangeCanbuyList makes the exchange buy handler refuse with a
    /// message.
    /// </summary>
    public List<ushort> ExchangeItemList = new List<ushort>();
    public List<bool> ExchangeCanbuyList = new List<bool>();

    /// <summary>
    /// Supplied through ItemDataList. ProcessMultiBuy subtracts its count from the bag maximum to
    /// get the free slots for items that do not stack.
    /// </summary>
    List<ItemInfo> mItemDataList = new List<ItemInfo>();
    /// <summary>
    /// Selling batches filled by SoldOutOverLimitFilter. The first 255 selected items go here, and
    /// any further ones go to mOverLimitSelectData for SoldOutProtocalLast.
    /// </summary>
    List<ItemInfo> mMultiSelectDataList = new List<ItemInfo>();
    List<ItemInfo> mOverLimitSelectData = new List<ItemInfo>();
    /// <summary>
    /// Time-limited entries from the last open-checked load, each with whether it was open then.
    /// ProcessStoeOpenTime compares these with the current time to detect a change.
    /// </summary>
    List<sCheckOpen> mCheckOpenList = new List<sCheckOpen>();
    /// <summary>
    /// Kind values of open entries in the Smithy Buy store, without duplicates. CheckStoreScene
    /// fills it lazily.
    /// </summary>
    List<ushort> mStoreSceneData = new List<ushort>();
    
    /// <summary>
    /// Buffer that GetStoreData copies the selected StoreList entry into.
    /// </summary>
    sStore mStoreData = new sStore();
    
    DateTime mFreeCDTime;
    /// <summary>
    /// Local clock time of the last select or deselect notice. ProcessFadeOut clears the notice
    /// FADE_OUT_TIME seconds after it.
    /// </summary>
    DateTime mSelectTime;

    /// <summary>
    /// Raw value from the role-count reply. VipBounsFeedBackDisplay divides it by 10 and
    /// VipBounsFeedBackCount divides it by 1000, so 500 shows as 50 and multiplies as 0.5.
    /// </summary>
    float mVipBounsFeedBack;
    /// <summary>
    /// Holds the player's balance in the currency last picked by SetCostKind. Quantity checks
    /// divide it by GetPrice.
    /// </summary>
    uint mCostKind;
    int mTotalSeconds;
    /// <summary>
    /// Units the balance covers, as last set by OtherCanBuy. AutoSelect starts it at 1, and a value
    /// of 1 sends AutoSelect and CheckUseGoldMoney to the single-item dialog.
    /// </summary>
    int mCanBuyNum;

    /// <summary>
    /// True while a select or deselect notice is on screen and waiting for ProcessFadeOut to clear
    /// it.
    /// </summary>
    bool mSelectActive;
    bool mStoreSceneFlag;

    /// <summary>
    /// Buffers that the GetInfoAy overloads reuse. Init creates them.
    /// </summary>
    uint[] mInfoAy_2;
    uint[] mInfoAy_3;

    public const byte MAX_DRAG_UNIT_G01_NUM = 2;
    public const byte MAX_FLAGSHIP_UNIT_NUM = 1;
    public const byte MAX_ASSOCIATED_WARRIOR_UNIT_NUM = 1;
    public const byte MID_TOP_EXPAND = 2;
    public const byte MID_TOP_DISPALY_LIMIT = 4;
    /// <summary>
    /// Hours added to FreeCDTime to get the end of the free-refresh cooldown.
    /// </summary>
    public const byte FREE_CD_TIME_PLUS = 3;
    public const byte MAX_FREE_COUNT = 3;
    public const byte SECOND_PAGE_DOT_MAX_NUM = 4;
    public const byte MAIN_PAGE_DOT_MAX_NUM = 3;
    public const byte FIRST_PAGE_IDX = 0;
    public const byte ASSIGN_LIMIT = 3;
    public const ushort ICON_NO_ITEM = 0;
    public const ushort ICON_GROW_VALUE = 42;
    public const ushort ICON_MOMEY = 3;
    public const ushort ICON_GOLD_MONEY = 2;
    public const ushort MID_TOP_GROUP_LIMIT = 6;
    /// <summary>
    /// Seconds a select or deselect notice stays before ProcessFadeOut clears it.
    /// </summary>
    const float FADE_OUT_TIME = 1f;
    /// <summary>
    /// Store item ID that ProcessMultiBuy and ProcessNotSatck still let through when the bag is
    /// full.
    /// </summary>
    const byte BAG_SPACE_ITEM_ID = 38;

    /// <summary>
    /// Text, outline and background colours for the tag kinds. Components are given on a 0–255
    /// scale and divided by 255 to reach Unity's 0–1 range.
    /// </summary>
    public readonly Color STRING_NEW = new Color(255, 229, 46, 255) / 255f;
    public readonly Color STRING_LIMIT = new Color(254, 162, 206, 255) / 255;
    public readonly Color STRING_FREE = new Color(182, 255, 150, 255) / 255;
    public readonly Color STRING_SUGGEST = new Color(247, 255, 127, 255) / 255;
    public readonly Color STRING_DISCOUNT = new Color(181, 205, 255, 255) / 255;

    public readonly Color OUTLINE_NEW = new Color(199, 84, 0, 255) / 255;
    public readonly Color OUTLINE_LIMIT = new Color(113, 0, 69, 255) / 255;
    public readonly Color OUTLINE_FREE = new Color(0, 84, 58, 255) / 255;
    public readonly Color OUTLINE_SUGGEST = new Color(33, 0, 0, 255) / 255;
    public readonly Color OUTLINE_DISCOUNT = new Color(0, 12, 92, 255) / 255;

    public readonly Color BG_NEW = new Color(255, 138, 0, 255) / 255;
    public readonly Color BG_LIMIT = new Color(221, 31, 152, 255) / 255;
    public readonly Color BG_FREE = new Color(0, 241, 108, 255) / 255;
    public readonly Color BG_SUGGEST = new Color(255, 24, 24, 255) / 255;
    public readonly Color BG_DISCOUNT = new Color(20, 145, 255, 255) / 255;

    public Vector3[] StoreSoldoutState1 = new Vector3[] { new Vector3(-250, 95, 0), new Vector3(-250, 60, 0) };
    public Vector3 StoreSoldoutState2 = new Vector3(-250, 80, 0);

    /// <summary>
    /// Values of sStore.TimeKind. CheckOpenTime rejects any number outside this enum, and
    /// ProcessOpenTime picks the opening rule by it.
    /// </summary>
    private enum eTimeKind
    {
        NotLimite,
        EveryDay,
        EveryMonth,
        SpecifiedTime
    }
    [Flags]
    public enum eStoreGroup
    {
        None = 0,
        G_TOP1 = 1,
        G_TOP1_TITLE = 2,
        G_TOP1_MAIN_PAGE = 4,
        G_MIDTOP1 = 8,
        G_MIDTOP2 = 16,
        G_MIDTOP3 = 32,
        G_MID1 = 64,
        G_MID2 = 128,
        G_MID3 = 256,
        G_MID4 = 1024,
        Page = 2048,
        G_TOP2 = 4096,
        G_MIDTOP4 = 8192,
    }

    [Flags]
    public enum eFlagshipGroup
    {
        None = 0,
        Warrior = 1,
        Item = 2,
        Aura = 4,
        Inscription = 8,
        Equipment = 16,
        AssociatedWarriors = 32,
        AssociatedEquipments = 64,
    }

    [Flags]
    public enum eFlagshipEquipmentGroup
    {
        None = 0,
        AssociatedWarriors = 1,
        AssociatedEquipments = 2,
    }

    public enum EFlagshipType
    {
        Warrior = 1,
        Item = 2,
        EquipmentWithFate = 3,
        EquipmentWithSet = 4,
        Aura = 5,
    }

    public enum ETagType
    {
        None = 0,
        New = 1,
        LimitedTime = 2,
        LimitedQuantity = 3,
        Free = 4,
        Recommended = 5,
        Discount = 6,
        HotSale = 7,
        DailyLimitedQuantity = 8
    }

    public enum ETagColour
    {
        White = 0,
        Red = 1,
        Orange = 2,
        Yellow = 3,
        Green = 4,
        Blue = 5
    }

    public enum EDisplayIntroduction
    {
        Hide = 0,
        Show = 1
    }

    /// <summary>
    /// Pairs a time-limited entry with whether it was open when the list was built.
    /// ProcessStoeOpenTime rebuilds the list once any pair no longer matches the clock.
    /// </summary>
    private struct sCheckOpen
    {
        public sStore StoreData;
        public bool CheckOpen;

        /// <summary>
        /// The bool argument is never read. It only gives the struct an explicit constructor that
        /// fills both fields.
        /// </summary>
        public sCheckOpen(bool Flag)
        {
            this.StoreData = new sStore(true);
            this.CheckOpen = false;
        }
    }

    /// <summary>
    /// Puts entries with IconNum 1 before all others and treats every other pair as equal. The
    /// later ThenBy keys in GetStoreKindData therefore decide the order within each group.
    /// </summary>
    public class SortIconNum : IComparer<sStore>
    {
        public int Compare(sStore s1, sStore s2)
        {
            if (s1.IconNum == s2.IconNum)
            {
                return 0;
            }
            else if (s1.IconNum == 1)
            {
                return -1;
            }
            else if (s2.IconNum == 1)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }
    }

    /// <summary>
    /// Looked up from the UI manager on every access. The as cast yields null when the registered
    /// component is not a UI080_Store.
    /// </summary>
    public UI080_Store UI
    {
        get
        {
            return MonoSingleton<UGUIManager>.Inst.GetUIComponent(EUINum.Store) as UI080_Store;
        }
    }

    public UI154_Flagship FlagshipUI
    {
        get
        {
            return MonoSingleton<UGUIManager>.Inst.GetUIComponent(EUINum.Flagship) as UI154_Flagship;
        }
    }

    /// <summary>
    /// The setter stores the raw value, and the getter divides it by 10.
    /// </summary>
    public float VipBounsFeedBackDisplay
    {
        get
        {
            return mVipBounsFeedBack * 0.1f;
        }
        set
        {
            mVipBounsFeedBack = value;
        }
    }

    public float VipBounsFeedBackCount
    {
        get
        {
            // Divides by 1000 and rounds to five decimals. For example, a raw value of 500 becomes
            // 0.5, which GetBounsPoint uses as its multiplier.
            return (float)Math.Round(mVipBounsFeedBack * 0.001, 5);
        }
    }

    public int ItemDataCount
    {
        get
        {
            return this.mItemDataList.Count;
        }
    }

    /// <summary>
    /// Stores the given list itself rather than a copy, so later changes the caller makes to it
    /// show up here.
    /// </summary>
    public List<ItemInfo> ItemDataList
    {
        set
        {
            this.mItemDataList = value;
        }
    }
    /// <summary>
    /// Re-reads StoreList at NowSelectIdx on every access and returns a new empty sStore when the
    /// index is out of range. Because purchase steps call this repeatedly, changing NowSelectIdx or
    /// StoreList partway through a flow changes the entry that later steps use.
    /// </summary>
    public sStore GetStoreData
    {
        get
        {
            if (!GUtil.CheckIndex<sStore>(StoreList, NowSelectIdx,ref mStoreData))
            {
                return new sStore();
            }
            return mStoreData;
        }
    }

    /// <summary>
    /// Collects the Kind of every open entry in the Smithy Buy store, in Sort order, skipping kinds
    /// already present. It only adds to the list, so clearing is left to Clear.
    /// </summary>
    void InitStoreSceneData()
    {
        List<sStore> SceneList = Singleton<GData>.Inst.GetStoreList().
            Where<sStore>(X => X.Open == 1).
            Where<sStore>(X => X.StoreNum == GUtil.ToInt<eSmithyNum>(eSmithyNum.Buy)).
            OrderBy(X => X.Sort).
            ToList<sStore>();

        for (int i = 0; i < SceneList.Count; ++i)
        {
            if (!mStoreSceneData.Contains(SceneList[i].Kind))
            {
                mStoreSceneData.Add(SceneList[i].Kind);
            }
        }
    }
    /// <summary>
    /// Allocates the two GetInfoAy buffers, so GetInfoAy only works after Init has run.
    /// </summary>
    protected override void Init()
    {
        base.Init();
        mInfoAy_2 = new uint[2];
        mInfoAy_3 = new uint[3];
    }

    public bool TryGetItemData(int Idx,ref ItemInfo itemInfo)
    {
        return GUtil.CheckIndex<ItemInfo>(mItemDataList, Idx, ref itemInfo);
    }

    /// <summary>
    /// Builds the scene kind list on first use. Clear resets the flag, so the next call after a
    /// Clear rebuilds it.
    /// </summary>
    public bool CheckStoreScene(ushort Idx)
    {
        if (!mStoreSceneFlag)
        {
            InitStoreSceneData();
            mStoreSceneFlag = true;
        }

        return mStoreSceneData.Contains(Idx);
    }

    /// <summary>
    /// Returns the same shared array on every call, overwriting its previous contents. A caller
    /// must copy the values before the next GetInfoAy call with the same arity.
    /// </summary>
    public uint[] GetInfoAy(uint a , uint b)
    {
        mInfoAy_2[0] = a;
        mInfoAy_2[1] = b;
        return mInfoAy_2;
    }

    public uint[] GetInfoAy(uint a, uint b ,uint c)
    {
        mInfoAy_3[0] = a;
        mInfoAy_3[1] = b;
        mInfoAy_3[2] = c;
        return mInfoAy_3;
    }

    /// <summary>
    /// Resets the lists and the sell and purchase flags. It leaves StoreNum, StoreKind,
    /// NowSelectIdx, PreviewIdx, FreeCount, AssignFlag and InquiryExchangeTimeFlag unchanged.
    /// </summary>
    public void Clear()
    {
        StoreList.Clear();
        FlagshipList.Clear();
        ExchangeItemList.Clear();
        ExchangeCanbuyList.Clear();
        mStoreSceneData.Clear();
        mMultiSelectDataList.Clear();
        mOverLimitSelectData.Clear();
        mItemDataList.Clear();
        mCheckOpenList.Clear();
        mStoreSceneFlag = false;
        mSelectActive = false;
        SoldOutFlag = false;
        UseProtocalFlag = false;
        BuyBuyExchangeItemFlag = false;
    }

    /// <summary>
    /// Opens the store page with three int arguments: UI kind, store number and store kind.
    /// Convert.ToInt32 turns the enum or number argument into its underlying value.
    /// </summary>
    public void OpenStoreUI<T>(eStoreUI storeUI, T storeNum, int storeKind = 0)
    {
        MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.Store, new int[] { Convert.ToInt32(storeUI), Convert.ToInt32(storeNum), storeKind });
    }

    /// <summary>
    /// Sets AssignFlag first, so the fourth argument sent is 1. The resulting array is UI kind,
    /// secondary page, store kind, 1, main page, secondary page.
    /// </summary>
    public void OpenStoreAssignUI<T1,T2>(eStoreUI storeUI, T1 mainPage, T2 secodaryPage, int storeKind = 0)
    {
        AssignFlag = true;
        MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.Store, new int[] { Convert.ToInt32(storeUI), Convert.ToInt32(secodaryPage), storeKind ,Convert.ToInt32(AssignFlag),Convert.ToInt32(mainPage), Convert.ToInt32(secodaryPage) });
    }

    /// <summary>
    /// Same layout as the overload above, but sends 0 as the main page.
    /// </summary>
    public void OpenStoreAssignUI<T>(eStoreUI storeUI, T secodaryPage, int storeKind)
    {
        AssignFlag = true;
        MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.Store, new int[] { Convert.ToInt32(storeUI), Convert.ToInt32(secodaryPage), storeKind, Convert.ToInt32(AssignFlag), 0, Convert.ToInt32(secodaryPage) });
    }

    public void GotoPurchase()
    {
        Singleton<PurchaseSys>.Inst.OpenPurchase(PurchaseSys.eOpenKind.NextPage);
    }

    /// <summary>
    /// Turns a raw page number into the index EnumUtil gives for the page enum matching
    /// StoreUIKind. None, and kinds without a case such as Legion and Portable, return 0.
    /// </summary>
    public byte GetSecodaryPageIdx(int secodaryPage)
    {
        int idx = 0;

        switch (StoreUIKind)
        {
            case eStoreUI.None:
                break;
            case eStoreUI.GoldIngot:
                idx = EnumUtil.AutoSelectConverToIdx<eGoldIngotNum>(EnumUtil.ToEnum<eGoldIngotNum>(secodaryPage));
                break;
            case eStoreUI.Smithy:
                idx = EnumUtil.AutoSelectConverToIdx<eSmithyNum>(EnumUtil.ToEnum<eSmithyNum>(secodaryPage));
                break;
            case eStoreUI.Grocery:
                idx = EnumUtil.AutoSelectConverToIdx<eGroceryNum>(EnumUtil.ToEnum<eGroceryNum>(secodaryPage));
                break;
            case eStoreUI.ComplexStore:
                idx = EnumUtil.AutoSelectConverToIdx<eCommerceNum>(EnumUtil.ToEnum<eCommerceNum>(secodaryPage));
                break;
            case eStoreUI.Exchange:
                idx = EnumUtil.AutoSelectConverToIdx<eExchangeNum>(EnumUtil.ToEnum<eExchangeNum>(secodaryPage));
                break;
            case eStoreUI.Merit:
                idx = EnumUtil.AutoSelectConverToIdx<eMeritNum>(EnumUtil.ToEnum<eMeritNum>(secodaryPage));
                break;
            case eStoreUI.Militant:
                idx = EnumUtil.AutoSelectConverToIdx<eMilitantNum>(EnumUtil.ToEnum<eMilitantNum>(secodaryPage));
                break;
            case eStoreUI.Honor:
                idx = EnumUtil.AutoSelectConverToIdx<eHonorNum>(EnumUtil.ToEnum<eHonorNum>(secodaryPage));
                break;
        }
        
        return Convert.ToByte(idx);
    }

    /// <summary>
    /// Rebuilds both product lists from StoreNum and StoreKind. The open-check pass also refreshes
    /// mCheckOpenList, which ProcessStoeOpenTime relies on.
    /// </summary>
    public void InitializeProductsData()
    {
        StoreList = GetStoreKindData(StoreNum, StoreKind, true);
        FlagshipList = GetFlagshipData();
    }

    /// <summary>
    /// Replaces StoreList with the store entry behind each flagship, in flagship order. This lets a
    /// flagship index be used as NowSelectIdx.
    /// </summary>
    public void SetStoreListAsFlagshipList()
    {
        StoreList.Clear();
        for (int i = 0; i < FlagshipList.Count; i++)
        {
            StoreList.Add(Singleton<GData>.Inst.GetStore(FlagshipList[i].SaledItemID));
        }
    }

    /// <summary>
    /// Looks at only the first matching table entry for the item ID and returns CheckStock for it.
    /// It returns false when no open, displayable entry in that store has the item.
    /// </summary>
    public bool CheckProductCanBuy<T>(T storeNum ,int itemID, int storeKind = 0)
    {
        bool canBuy = false;
        sStore checkData = new sStore(true);
        List<sStore> dataList = GetStoreKindData(Convert.ToInt32(storeNum), storeKind, false).
            Where<sStore>(X => X.ItemID == itemID).ToList<sStore>();

        if (!GUtil.CheckIndex<sStore>(dataList, 0, ref checkData))
        {
            return false;
        }

        canBuy = CheckStock(checkData);
        return canBuy;
    }
    /// <summary>
    /// Public form that skips open-time tracking, so it leaves mCheckOpenList untouched.
    /// </summary>
    public List<sStore> GetStoreKindData<T>(T storeNum,int storeKind = 0)
    {
        return GetStoreKindData(Convert.ToInt32(storeNum), storeKind,false);
    }

    /// <summary>
    /// Returns true when the entry is used up. For a Flag buy kind that means the player's flag is
    /// set. For a DynamicFlag buy kind it means the counter equals BuyStep. Any other buy kind
    /// returns false.
    /// </summary>
    public bool CheckStock(sStore storeData)
    {
        if (storeData.BuyKind == GUtil.ToByte<eBuyKind>(eBuyKind.Flag))
        {
            return Singleton<GPlayerData>.Inst.CheckFlagAy(storeData.BuySign);
        }
        else if (storeData.BuyKind == GUtil.ToByte<eBuyKind>(eBuyKind.DynamicFlag))
        {
            ushort count = Singleton<GPlayerData>.Inst.GetDynamicFlag(storeData.BuySign).Status;
            return (count == storeData.BuyStep);
        }

        return false;
    }

    /// <summary>
    /// Filters the store table by open flag, store number, kind and level display. It applies the
    /// opening-time rule, collapses entries that share a Sort value, then orders IconNum 1 first,
    /// then higher CheckPlayerLv, then Sort ascending.
    /// </summary>
    private List<sStore> GetStoreKindData(int storeNum, int storeKind,bool checkOpenFlag)
    {
        // Also writes 1 back into the StoreKind field, so later calls stop hitting this fallback.
        if (storeKind == int.MaxValue)
        {
            StoreKind = 1;
            storeKind = 1;
            D.error("UI080 pageAy Error StoreKind Is Int.MaxValue");
        }

        List<sStore> showStoreList = new List<sStore>();
        List<sStore> allStore = new List<sStore>();

        // When checkOpenFlag is set, time-limited entries are recorded with their open state
        // before closed ones are dropped. This lets ProcessStoeOpenTime notice later transitions.
        if (checkOpenFlag)
        {
            showStoreList = Singleton<GData>.Inst.GetStoreList().
            Where<sStore>(X => X.Open == 1).
            Where<sStore>(X => X.StoreNum == storeNum).
            Where<sStore>(X => X.Kind == storeKind).
            Where<sStore>(X => CheckDisplayItem(X)).
            ToList<sStore>();

            mCheckOpenList.Clear();
            for (int i = 0; i < showStoreList.Count; ++i)
            {
                if ((StoreSys.eTimeKind)showStoreList[i].TimeKind != StoreSys.eTimeKind.NotLimite)
                {
                    sCheckOpen newData = new sCheckOpen(true);

                    newData.StoreData = showStoreList[i];
                    newData.CheckOpen = CheckOpenTime(showStoreList[i]);
                    mCheckOpenList.Add(newData);
                }
            }

            // Closed time-limited entries are removed only after the whole list has been recorded.
            // Entries that are always open never enter mCheckOpenList.
            for (int i = 0; i < mCheckOpenList.Count; ++i)
            {
                if (mCheckOpenList[i].CheckOpen == false)
                {
                    showStoreList.Remove(mCheckOpenList[i].StoreData);
                }
            }
        }
        else
        {
            // Without tracking, closed entries are filtered out directly inside the query.
            showStoreList = Singleton<GData>.Inst.GetStoreList().
            Where<sStore>(X => X.Open == 1).
            Where<sStore>(X => X.StoreNum == storeNum).
            Where<sStore>(X => X.Kind == storeKind).
            Where<sStore>(X => CheckOpenTime(X) == true).
            Where<sStore>(X => CheckDisplayItem(X)).
            ToList<sStore>();
        }

        // SelectionSpaceItem empties its second list, so a copy goes in. The first list loses
        // every entry from a shared-Sort group, and the chosen survivors are appended afterwards.
        allStore.AddRange(showStoreList);
        showStoreList.AddRange(SelectionSpaceItem(ref showStoreList, allStore));
        // OrderBy is stable. Within the IconNum 1 group and within the rest, CheckPlayerLv and
        // then Sort decide the order.
        SortIconNum sortIconNum = new SortIconNum();
        List<sStore> resultList = showStoreList.OrderBy(X => X, sortIconNum).
            ThenByDescending(X => X.CheckPlayerLv).
            ThenBy(X => X.Sort).
            ToList<sStore>();

        return resultList;
    }

    /// <summary>
    /// Keeps flagships marked for display, ordered by SortedOrder. It drops any whose sale entry is
    /// missing from the store table or is outside its opening time.
    /// </summary>
    private List<sFlagship> GetFlagshipData()
    {
        List<sFlagship> showList = new List<sFlagship>();
        showList = Singleton<GData>.Inst.GetFlagshipList().
            Where<sFlagship>(X => X.DisplayOrNot == 1).
            OrderBy(X => X.SortedOrder).
            ToList<sFlagship>();

        // Walks backwards so that RemoveAt does not shift entries that have not been checked yet.
        for (int i = showList.Count - 1; i >= 0; --i)
        {
            sStore storeData = Singleton<GData>.Inst.GetStore(showList[i].SaledItemID);

            // An entry equal to a default sStore means GetStore found no row for that ID.
            if (storeData.Equals(new sStore()))
            {
                showList.RemoveAt(i);
            }
            else if (!CheckOpenTime(storeData))
            {
                showList.RemoveAt(i);
            }
        }

        return showList;
    }

    /// <summary>
    /// Entries with IconNum 1 show regardless of level. Any other entry needs the player's Lv to be
    /// at least CheckPlayerLv.
    /// </summary>
    public bool CheckDisplayItem(sStore storeData)
    {
        if (storeData.IconNum == 1)
        {
            return true;
        }
        else if (storeData.CheckPlayerLv <= Singleton<GPlayerData>.Inst.Lv)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Groups the entries by Sort. Every group with more than one entry is removed from resultList,
    /// and the returned list holds, for each such group, the first entry whose BuySign flag is not
    /// yet set. Example: A (flag set) and B (flag unset) share Sort 5, and C alone has Sort 7. C
    /// stays, A and B are removed, and B comes back in the returned list. A group whose flags are
    /// all set returns nothing.
    /// </summary>
    private List<sStore> SelectionSpaceItem(ref List<sStore> resultList, List<sStore> SelectList)
    {
        List<List<sStore>> checkList = new List<List<sStore>>();
        List<sStore> addList = new List<sStore>();

        while (SelectList.Count > 0)
        {
            // ToList takes a snapshot before the removals below, so the group stays fixed while
            // SelectList shrinks.
            List<sStore> temp = SelectList.Where<sStore>(X => X.Sort == SelectList[0].Sort).ToList<sStore>();
            if (temp.Count > 1)
            {
                checkList.Add(temp);
            }

            for (int i = 0; i < temp.Count; ++i)
            {
                SelectList.Remove(temp[i]);
                if (temp.Count > 1)
                {
                    resultList.Remove(temp[i]);
                }
            }
        }

        for (int i = 0; i < checkList.Count; ++i)
        {
            for (int j = 0; j < checkList[i].Count; ++j)
            {
                if (!Singleton<GPlayerData>.Inst.CheckFlagAy(checkList[i][j].BuySign))
                {
                    addList.Add(checkList[i][j]);
                    break;                    
                }
            }
        }

        return addList;
    }

    /// <summary>
    /// Blocks on Limit and then on sold-out with a message. It then loads the balance, lets
    /// OtherCanBuy handle shortfalls, and picks the single or quantity dialog.
    /// </summary>
    public void AutoSelect() //按下讀取商店購買物品，跳出訊息框
    {
        if (Limit(GetStoreData))
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.MB, GText.Get(21150));
            return;
        }
        else if (CheckIsSoldOut())
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.MB, GText.Get(28092));
            return;
        }

        SetCostKind(GetStoreData.PriceKind);
        // Starts at 1 so that a price of 0, which skips the division in OtherCanBuy, still leads
        // to the single-item dialog.
        mCanBuyNum = 1;

        if (OtherCanBuy())
        {
            return;
        }
        else if (NotStack(Singleton<GData>.Inst.GetItemType(GetStoreData.ItemID).Kind) || RemainingNumberOfPurchases() || mCanBuyNum == 1)
        {
            ProcessNotSatck();
        }
        else
        {
            ProcessMultiBuy();
        }
    }

    /// <summary>
    /// Returns true when the purchase is blocked. Kinds 1, 6, 7 and any unknown kind never block.
    /// Kinds 2 and 3 block until their flag is set. Kinds 4 and 5 block while the player's level or
    /// VIP level is below LimitSign.
    /// </summary>
    public bool Limit(sStore storeData)
    {
        switch (storeData.LimitKind)
        {
            case 1://無限制
                return false;
            case 2://旗標限制
                return !Singleton<GPlayerData>.Inst.CheckFlagAy(storeData.LimitSign);
            case 3://次數限購
                return !Singleton<GPlayerData>.Inst.CheckDynamicFlag(storeData.LimitSign);
            case 4://練氣士等級限制
                return Singleton<GPlayerData>.Inst.Lv < storeData.LimitSign;
            case 5://VIP等級限制
                return Singleton<GPlayerData>.Inst.VipLv < storeData.LimitSign;
            case 6:
                return false;
            case 7:
                return false;
            default:
                return false;
        }
    }

    private bool HKCanBuy()
    {
        bool outCanBuy = false;

        if (GetPrice() > 0)
        {
            mCanBuyNum = (int)mCostKind / GetPrice();
        }

        if (mCanBuyNum == 0)
        {
            GFunction.NotEnoughHint((ItemSys.eItemValueKind)GetStoreData.PriceKind, null, null);
            outCanBuy = true;
        }

        return outCanBuy;
    }

    /// <summary>
    /// Returns true when AutoSelect must stop here, either because a shortfall hint was shown or
    /// because that hint's callback will continue the purchase. GoldMoney_1 prices may fall back to
    /// GoldMoney_2. Every other price kind simply divides its balance by the price.
    /// </summary>
    private bool OtherCanBuy()
    {
        bool outCanBuy = false;
        ItemSys.eItemValueKind buyType = (ItemSys.eItemValueKind)GetStoreData.PriceKind;

        SetCostKind(GetStoreData.PriceKind);

        // Example at price 100. Fake 50 and gold 300 give 0 and 3 units, so a hint offers gold and
        // the callback continues with mCanBuyNum 3. Fake 60 and gold 60 give 0, 0 and 1 in total,
        // so the hint offers paying with both. Fake 150 buys 1 with the fake balance alone.
        if (buyType == ItemSys.eItemValueKind.GoldMoney_1 && GetPrice() > 0)
        {
            uint fake = mCostKind;

            SetCostKind(GUtil.ToUshort<ItemSys.eItemValueKind>(ItemSys.eItemValueKind.GoldMoney_2));

            uint gold = mCostKind;

            if (fake == 0 && gold == 0)
            {
                GFunction.NotEnoughHint(ItemSys.eItemValueKind.GoldMoney_2);
                return true;
            }

            int fakeCanBuyNum = (int)fake / GetPrice();
            int goldCanBuyNum = (int)gold / GetPrice();
            int totalCanBuyNum = (int)(fake + gold) / GetPrice();

            if (fakeCanBuyNum == 0 && goldCanBuyNum > 0)
            {
                mCanBuyNum = goldCanBuyNum;
                GFunction.NotEnoughHint(ItemSys.eItemValueKind.GoldMoney_1, CheckUseGoldMoney);
                return true;
            }
            else
            {
                // When the fake balance alone covers a unit, mCostKind is put back to it, so the
                // quantity below counts fake money only.
                if (fakeCanBuyNum > 0)
                {
                    mCostKind = fake;
                }
                else if (totalCanBuyNum > 0)
                {
                    mCanBuyNum = totalCanBuyNum;
                    GFunction.NotEnoughHint(ItemSys.eItemValueKind.GoldMoney_1, CheckUseGoldMoney);
                    return true;
                }
            }
        }
        // Outside the fallback branches, mCostKind still holds the last currency loaded. When
        // nothing is affordable the hint names the item's own price kind.
        if (GetPrice() > 0)
        {
            mCanBuyNum = (int)mCostKind / GetPrice();
        }

        if (mCanBuyNum == 0)
        {
            GFunction.NotEnoughHint(buyType);
            outCanBuy = true;
        }

        return outCanBuy;
    }

    /// <summary>
    /// Callback for the currency-switch hint. It repeats AutoSelect's final choice, using the
    /// mCanBuyNum that OtherCanBuy stored before showing the hint.
    /// </summary>
    private void CheckUseGoldMoney(GameObject obj, int Num)
    {
        if (NotStack(Singleton<GData>.Inst.GetItemType(GetStoreData.ItemID).Kind) || RemainingNumberOfPurchases() || mCanBuyNum == 1)
        {
            ProcessNotSatck();
        }
        else
        {
            ProcessMultiBuy();
        }
    }

    /// <summary>
    /// Loads the player's balance for a price kind into mCostKind. GoldMoney_1 and
    /// LimitedGoldMoney_7 both read FakeMoney. Unknown kinds log an error and leave 0, so no unit
    /// is affordable.
    /// </summary>
    private void SetCostKind(ushort priceKind)
    {
        switch (EnumUtil.ToEnum<ItemSys.eItemValueKind>(priceKind))
        {
            case ItemSys.eItemValueKind.GoldMoney_1:
                mCostKind = Singleton<GPlayerData>.Inst.FakeMoney;
                break;
            case ItemSys.eItemValueKind.GoldMoney_2:
                mCostKind = Singleton<GPlayerData>.Inst.GoldMoney;
                break;
            case ItemSys.eItemValueKind.Money_3:
                mCostKind = Singleton<GPlayerData>.Inst.Money;
                break;
            case ItemSys.eItemValueKind.Bouns_4:
                mCostKind = Singleton<GPlayerData>.Inst.Bonus;
                break;
            case ItemSys.eItemValueKind.ActivityCoin_5:
                mCostKind = Singleton<GPlayerData>.Inst.ActivityCoin;
                break;
            case ItemSys.eItemValueKind.LimitedGoldMoney_7:
                mCostKind = Singleton<GPlayerData>.Inst.FakeMoney;
                break;
            case ItemSys.eItemValueKind.Honor_27:
                mCostKind = Singleton<GPlayerData>.Inst.HonorCoin;
                break;
            case ItemSys.eItemValueKind.PKCoin_28:
                mCostKind = Singleton<GPlayerData>.Inst.PKCoin;
                break;
            case ItemSys.eItemValueKind.Salaries_43:
                mCostKind = Singleton<GPlayerData>.Inst.FactionMoney;
                break;
            case ItemSys.eItemValueKind.SoulStone_49:
                mCostKind = Singleton<GPlayerData>.Inst.SoulStone;
                break;
            default:
                D.error("[StoreSys] SetCostKind Out of Case : " + priceKind);
                mCostKind = 0;
                break;
        }
    }

    /// <summary>
    /// Reached only when more than one unit is affordable, which requires a price above 0 for the
    /// divisions below. It caps the quantity by balance, remaining purchases, bag space and 255,
    /// then opens a quantity dialog.
    /// </summary>
    private void ProcessMultiBuy()//多個可疊加物品
    {
        if (GFunction.CheckBagAddOverLimit(GetStoreData.ItemID, 1))
        {
            if (GetStoreData.ItemID != BAG_SPACE_ITEM_ID)
            {
                BagIsFullMessage();
                return;
            }
        }

        int showNum = 0;
        int dyFlagNum = 0;

        // Affordable units from the loaded balance. Example: 1000 at price 20 gives 50.
        showNum = (int)mCostKind / GetPrice();
        // With a purchase limit, the cap is what remains. BuyStep 10 with the counter at 3 gives
        // 7. Without a limit, the cap is the affordable count.
        if (GetStoreData.BuyStep != 0)
        {
            dyFlagNum = GetStoreData.BuyStep - Singleton<GPlayerData>.Inst.GetDynamicFlag(GetStoreData.BuySign).Status;
        }
        else
        {
            dyFlagNum = showNum;
        }

        // Items that do not stack take one slot each, so the cap becomes the number of free bag
        // slots.
        if (GFunction.CheckBagAddOverLimit(GetStoreData.ItemID, dyFlagNum) &&
            NotStack(Singleton<GData>.Inst.GetItemType(GetStoreData.ItemID).Kind))//不能疊加
        {
            dyFlagNum = Singleton<GPlayerData>.Inst.BagMaxNum - mItemDataList.Count;
        }
        else if (dyFlagNum >= 255)
        {
            dyFlagNum = 255;
        }

        // A final bag check replaces the cap with the amount GFunction says the bag can still
        // take.
        if (GFunction.CheckBagAddOverLimit(GetStoreData.ItemID, dyFlagNum))
        {
            dyFlagNum = GFunction.GetBagCanAddItemNum(GetStoreData.ItemID);
        }

        // The dialog's maximum is the smaller of affordable units and the cap. In the example
        // above that is min(50, 7) = 7.
        if (showNum > dyFlagNum)
        {
            showNum = dyFlagNum;
        }

        sItemType moneyItem = Singleton<GData>.Inst.GetItemType(GetStoreData.PriceKind);

        ItemInfo itemInfotItem;
        if (!GFunction.TryGetItemInfo(GetStoreData.ItemID, out itemInfotItem))
        {
            return;
        }

        // Leaves a literal {0} in the text for the message box to fill in with the chosen
        // quantity.
        string Msg = string.Format(GText.Get(36165), GText.ColorText(itemInfotItem.Name, GColor.GetColorLv(itemInfotItem.ColorLv)), "{0}", showNum);

        // Gold-ingot price kinds also show the bonus points earned for one unit. Other kinds leave
        // the bonus slot empty.
        if (GetStoreData.PriceKind == GUtil.ToByte<ItemSys.eItemValueKind>(ItemSys.eItemValueKind.GoldMoney_1) ||
           GetStoreData.PriceKind == GUtil.ToByte<ItemSys.eItemValueKind>(ItemSys.eItemValueKind.GoldMoney_2))
        {
            Singleton<GMessage>.Inst.ShowMessageBoxByCheckValue(
                GText.Get(20501),
                Msg,
                1, showNum, 1,
                GText.Get(20328), GText.Get(20329),
                GFunction.GetItemIcon(moneyItem.ID), GFunction.GetItemIcon(GUtil.ToUshort<ItemSys.eItemValueKind>(ItemSys.eItemValueKind.Bouns_4)),
                GetPrice().ToString(), GetBounsPoint(GetPrice()).ToString(), null, MultiItemEvent, GText.Get(20001), UpdateStackItem);
        }
        else
        {
            Singleton<GMessage>.Inst.ShowMessageBoxByCheckValue(
                GText.Get(20501),
                Msg,
                1, showNum, 1,
                GText.Get(20328), string.Empty,
                GFunction.GetItemIcon(moneyItem.ID), null,
                GetPrice().ToString(), string.Empty, null, MultiItemEvent, GText.Get(20001), UpdateStackItem);
        }
    }

    private void UpdateStackItem(GameObject Obj,int Num)
    {
        UpdateStackItem(Num);
    }

    /// <summary>
    /// Called as the quantity changes and shows the total cost, quantity × price. Bonus points
    /// appear only when StoreUIKind is GoldIngot. Example: 7 × 20 gives 140.
    /// </summary>
    private void UpdateStackItem(int Num)
    {
        if (StoreUIKind == eStoreUI.GoldIngot)
        {
            Singleton<GMessage>.Inst.UpdateCheckValueShopNeedInfo((Num * GetPrice()).ToString(), GetBounsPoint(Num * GetPrice()).ToString());
        }
        else
        {
            Singleton<GMessage>.Inst.UpdateCheckValueShopNeedInfo((Num * GetPrice()).ToString(), string.Empty);
        }
    }

    /// <summary>
    /// True for the equipment kind range, the space kind range, and any entry bought by flag. These
    /// are always sold one at a time.
    /// </summary>
    private bool NotStack(byte kind)
    {
        return Singleton<ItemSys>.Inst.CheckKindRange(kind, ItemSys.eItemKindRange.WeaponRangeStart_101, ItemSys.eItemKindRange.EquipRangeEnd_115) ||
            Singleton<ItemSys>.Inst.CheckKindRange(kind, ItemSys.eItemKindRange.SpaceKindSart_31, ItemSys.eItemKindRange.SpaceKindEnd_41) ||
            GetStoreData.BuyKind == GUtil.ToByte<eBuyKind>(eBuyKind.Flag);
    }

    /// <summary>
    /// True only for limited entries with at most one purchase left. Example: BuyStep 5 with the
    /// counter at 4 gives 1 remaining, so it returns true. With the counter at 3 it returns false.
    /// </summary>
    private bool RemainingNumberOfPurchases()
    {
        if (GetStoreData.BuyStep == 0)
        {
            return false;
        }
        else if (GetStoreData.BuyStep - Singleton<GPlayerData>.Inst.GetDynamicFlag(GetStoreData.BuySign).Status > 1)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Same test as CheckStock, but applied to the selected entry.
    /// </summary>
    private bool CheckIsSoldOut()
    {
        if (GetStoreData.BuyKind == GUtil.ToByte<eBuyKind>(eBuyKind.Flag))
        {
            return Singleton<GPlayerData>.Inst.CheckFlagAy(GetStoreData.BuySign);
        }
        else if (GetStoreData.BuyKind == GUtil.ToByte<eBuyKind>(eBuyKind.DynamicFlag))
        {
            if (GetStoreData.BuyStep - Singleton<GPlayerData>.Inst.GetDynamicFlag(GetStoreData.BuySign).Status == 0)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Confirm callback of the quantity dialog. Counts above 255 are dropped because the packet
    /// holds the count in one byte. After sending, the total spent, price × Num, is reported to
    /// tracking.
    /// </summary>
    private void MultiItemEvent(GameObject Obj, int Num)
    {
        if (Num > 255)
        {
            return;
        }

        BuyStackItem((byte)Num);

        string itemID, itemName, currencyKind;
        itemID = GetStoreData.ItemID.ToString();
        sItemType itemType = Singleton<GData>.Inst.GetItemType(GetStoreData.ItemID);
        itemName = GText.Get(itemType.Name);
        sItemType moneyType = Singleton<GData>.Inst.GetItemType(GetStoreData.PriceKind);
        currencyKind = GText.Get(moneyType.Name);
        int currencyNumber = (GetPrice() * Num);
        MonoSingleton<GameTrackManager>.Inst.Game_Economy(itemID, itemName, Num, currencyKind, currencyNumber);
    }

    /// <summary>
    /// Single-item confirm dialog. It is blocked when the bag is full, unless the item is
    /// BAG_SPACE_ITEM_ID. For gold-ingot price kinds the dialog also shows bonus points.
    /// </summary>
    private void ProcessNotSatck()
    {
        if (GFunction.CheckBagIsFull())
        {
            if (GetStoreData.ItemID != BAG_SPACE_ITEM_ID)
            {
                BagIsFullMessage();
                return;
            }
        }

        string name = string.Format(GText.Get(21270), GText.Get(Singleton<GData>.Inst.GetItemType(GetStoreData.ItemID).Name));
        Sprite sprite = GFunction.GetItemIcon(GetStoreData.PriceKind);

        if (GetStoreData.PriceKind == GUtil.ToByte<ItemSys.eItemValueKind>(ItemSys.eItemValueKind.GoldMoney_1) ||
            GetStoreData.PriceKind == GUtil.ToByte<ItemSys.eItemValueKind>(ItemSys.eItemValueKind.GoldMoney_2))
        {
            Singleton<GMessage>.Inst.ShowMessageBoxByNeedValue(GText.Get(20005), name,
            GText.Get(20328), sprite, GetPrice().ToString(),
            GText.Get(20329), GFunction.GetItemIcon(GUtil.ToUshort<ItemSys.eItemValueKind>(ItemSys.eItemValueKind.Bouns_4)), GetBounsPoint(GetPrice()).ToString(),
            null, 0, null, 0, string.Empty, SmithyEvent, 0, string.Empty);
        }
        else
        {
            Singleton<GMessage>.Inst.ShowMessageBoxByNeedValue(GText.Get(20005), name,
            GText.Get(20328), sprite, GetPrice().ToString(),
            string.Empty, null, string.Empty,
            null, 0, null, 0, string.Empty, SmithyEvent, 0, string.Empty);
        }
    }

    /// <summary>
    /// Confirm callback of the single-item dialog. It always buys one unit and reports one unit's
    /// price, while the Num from the dialog is passed to tracking as given.
    /// </summary>
    private void SmithyEvent(GameObject Obj, int Num)
    {
        BuyNotStackItem();

        string itemID, itemName, currencyKind;
        itemID = GetStoreData.ItemID.ToString();
        sItemType itemType = Singleton<GData>.Inst.GetItemType(GetStoreData.ItemID);
        itemName = GText.Get(itemType.Name);
        sItemType moneyType = Singleton<GData>.Inst.GetItemType(GetStoreData.PriceKind);
        currencyKind = GText.Get(moneyType.Name);
        int currencyNumber = (GetPrice());
        MonoSingleton<GameTrackManager>.Inst.Game_Economy(itemID, itemName, Num, currencyKind, currencyNumber);
    }

    /// <summary>
    /// Offers two ways out of a full bag: the equipment melting screen or the bag screen.
    /// </summary>
    private void BagIsFullMessage()
    {
        Singleton<GMessage>.Inst.ShowMessageBox(GText.Get(28097), GText.Get(38144),
            null, 0, OpenMeltingEvent, 0, GText.Get(38142), OpenBagEvent, 0, GText.Get(38143));
    }

    private void OpenMeltingEvent(GameObject Obj, int Num)
    {
        Singleton<MeltingSys>.Inst.OpenUI(MeltingSys.eKindOfForge.Equip);
    }

    private void OpenBagEvent(GameObject Obj, int Num)
    {
        Singleton<BagSys>.Inst.OpenBagUI(BagSys.eBagKind.Bag);
    }

    /// <summary>
    /// True when any item selected in the bag for selling has ColorLv 3 or higher. SoldOut uses
    /// this to ask for confirmation first.
    /// </summary>
    private bool CheckHaveColorLv3Item()
    {
        for (int i = 0; i < Singleton<BagSys>.Inst.GetMultiSelectData().Count; ++i)
        {
            if (Singleton<BagSys>.Inst.GetMultiSelectData()[i].ColorLv >= 3)
            {
                return true;
            }
        }

        return false;
    }

    private void SendSoldOut(GameObject Obj, int Num)
    {
        SoldOutProtocal();
    }

    /// <summary>
    /// Kinds 1–5 each have their own text. Kinds 6–14 fill text 36137 with 1 through 9, and kinds
    /// 15–21 fill text 36138 with 2, 5, 10, 50, 100, 200 and 500. Any other kind gives an empty
    /// string.
    /// </summary>
    public string GetSuggesString(byte Kind)
    {
        switch(Kind)
        {
            case 1:
                return GText.Get(36132);
            case 2:
                return GText.Get(36133);
            case 3:
                return GText.Get(36134);
            case 4:
                return GText.Get(36135);
            case 5:
                return GText.Get(36136);
            case 6:
                return string.Format(GText.Get(36137),1);
            case 7:
                return string.Format(GText.Get(36137),2);
            case 8:
                return string.Format(GText.Get(36137),3);
            case 9:
                return string.Format(GText.Get(36137),4);
            case 10:
                return string.Format(GText.Get(36137),5);
            case 11:
                return string.Format(GText.Get(36137),6);
            case 12:
                return string.Format(GText.Get(36137), 7);
            case 13:
                return string.Format(GText.Get(36137), 8);
            case 14:
                return string.Format(GText.Get(36137), 9);
            case 15:
                return string.Format(GText.Get(36138), 2);
            case 16:
                return string.Format(GText.Get(36138), 5);
            case 17:
                return string.Format(GText.Get(36138), 10);
            case 18:
                return string.Format(GText.Get(36138), 50);
            case 19:
                return string.Format(GText.Get(36138), 100);
            case 20:
                return string.Format(GText.Get(36138), 200);
            case 21:
                return string.Format(GText.Get(36138), 500);
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Kinds 2 and 3 share the limit colour, and kinds 6–21 share the discount colour. Unknown
    /// kinds fall back to GColor.Game_Color_1.
    /// </summary>
    public Color GetSuggesStringColor(byte Kind)
    {
        switch (Kind)
        {
            case 1:
                return STRING_NEW;
            case 2:
                return STRING_LIMIT;
            case 3:
                return STRING_LIMIT;
            case 4:
                return STRING_FREE;
            case 5:
                return STRING_SUGGEST;
            case 6:
            case 7:
            case 8:
            case 9:
            case 10:
            case 11:
            case 12:
            case 13:
            case 14:
            case 15:
            case 16:
            case 17:
            case 18:
            case 19:
            case 20:
            case 21:
                return STRING_DISCOUNT;
            default:
                return GColor.Game_Color_1;
        }
    }

    /// <summary>
    /// Uses the same kind grouping as GetSuggesStringColor, but with the background set.
    /// </summary>
    public Color GetSuggesBGColor(byte Kind)
    {
        switch (Kind)
        {
            case 1:
                return BG_NEW;
            case 2:
                return BG_LIMIT;
            case 3:
                return BG_LIMIT;
            case 4:
                return BG_FREE;
            case 5:
                return BG_SUGGEST;
            case 6:
            case 7:
            case 8:
            case 9:
            case 10:
            case 11:
            case 12:
            case 13:
            case 14:
            case 15:
            case 16:
            case 17:
            case 18:
            case 19:
            case 20:
            case 21:
                return BG_DISCOUNT;
            default:
                return GColor.Game_Color_1;
        }
    }

    /// <summary>
    /// Types 1–8 map to texts 36267–36274. Any other type gives an empty string.
    /// </summary>
    public string GetHotStoreSuggestString(byte suggestionType)
    {
        switch (suggestionType)
        {
            case 1:
                return GText.Get(36267);
            case 2:
                return GText.Get(36268);
            case 3:
                return GText.Get(36269);
            case 4:
                return GText.Get(36270);
            case 5:
                return GText.Get(36271);
            case 6:
                return GText.Get(36272);
            case 7:
                return GText.Get(36273);
            case 8:
                return GText.Get(36274);
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Every colour type returns GColor.Game_Color_1.
    /// </summary>
    public Color GetHotStoreSuggestionColour(byte colorType)
    {
        switch (colorType)
        {
            default:
                return GColor.Game_Color_1;
        }
    }

    /// <summary>
    /// Type 0 and every unknown type get the same sprite. Types 1–5 each get their own.
    /// </summary>
    public Sprite GetHotStoreSuggestionBackground(byte type)
    {
        switch (type)
        {
            case 0:
                return MonoSingleton<UGUIManager>.Inst.GetSprite("bk327");
            case 1:
                return MonoSingleton<UGUIManager>.Inst.GetSprite("bk322");
            case 2:
                return MonoSingleton<UGUIManager>.Inst.GetSprite("bk323");
            case 3:
                return MonoSingleton<UGUIManager>.Inst.GetSprite("bk324");
            case 4:
                return MonoSingleton<UGUIManager>.Inst.GetSprite("bk325");
            case 5:
                return MonoSingleton<UGUIManager>.Inst.GetSprite("bk326");
            default:
                return MonoSingleton<UGUIManager>.Inst.GetSprite("bk327");
        }
    }

    /// <summary>
    /// Asks for the VIP bonus feedback count. The reply lands in GetBuyFieldCount.
    /// </summary>
    public void SendRoleCount()
    {
        Singleton<RoleCountSys>.Inst.Send_RoleCountInfo(Convert.ToUInt16(GUtil.ToByte<ERoleCount>(ERoleCount.VipBonusFeedBack)), GetBuyFieldCount);
    }

    /// <summary>
    /// On success, stores the Max of the VipBonusFeedBack entry as the raw feedback value. On
    /// failure, the previous value is kept.
    /// </summary>
    private void GetBuyFieldCount(bool success, Dictionary<ushort, sRoleCountInfo> infoAy)
    {
        if (success)
        {
            mVipBounsFeedBack = infoAy[Convert.ToUInt16(GUtil.ToByte<ERoleCount>(ERoleCount.VipBonusFeedBack))].Max;
        }
    }

    #region Protocal
    /// <summary>
    /// Packet: a byte 1, the store entry ID as a word, then quantity 1 as a byte, sent on message
    /// 3/10.
    /// </summary>
    public void BuyNotStackItem()//購買物品實際動作
    {
        TPacket.PushByte((sbyte)1);
        TPacket.PushWord(GetStoreData.ID);
        TPacket.PushByte((sbyte)1);
        GSocket.SendMsg(3, 10, true, null);
    }

    /// <summary>
    /// The flag stops repeat queries. Nothing in this class clears it except a reload of the whole
    /// system.
    /// </summary>
    public void InquiryExchangeTime()
    {
        if (InquiryExchangeTimeFlag)
        {
            return;
        }
        InquiryExchangeTimeFlag = true;

        TPacket.PushByte((sbyte)1);
        GSocket.SendMsg(3, 34, true, null);
    }

    /// <summary>
    /// Shares message 3/34 with InquiryExchangeTime, but sends 2 as the leading byte instead of 1.
    /// </summary>
    public void RefreshExchangeItem()
    {
        TPacket.PushByte((sbyte)2);
        GSocket.SendMsg(3, 34, true, null);
    }

    /// <summary>
    /// Sells the bag's multi-selection. If any selected item has ColorLv 3 or higher, the player
    /// confirms first through SendSoldOut.
    /// </summary>
    public void SoldOut()
    {
        if (CheckHaveColorLv3Item())
        {
            Singleton<GMessage>.Inst.ShowMessageBox(GText.Get(20453), GText.Get(20457), null, 0, null, 0, string.Empty, SendSoldOut,0,string.Empty);
        }
        else
        {
            SoldOutProtocal();
        }
    }

    /// <summary>
    /// Sends the items left over after the first 255. The count byte, then per item the RealIdx
    /// word, ID word and SoldNum byte, mirror SoldOutProtocalNormal. Nothing is sent when no items
    /// are left over.
    /// </summary>
    public void SoldOutProtocalLast()
    {
        int num = mOverLimitSelectData.Count;
        if (num == 0)
        {
            return;
        }

        TPacket.PushByte((byte)num);
        for (int i = 0; i < num; ++i)
        {
            TPacket.PushWord(mOverLimitSelectData[i].RealIdx);
            TPacket.PushWord(mOverLimitSelectData[i].ID);
            TPacket.PushByte(mOverLimitSelectData[i].SoldNum);
        }
        GSocket.SendMsg(3, 4, true, null);
    }

    /// <summary>
    /// True while a second sell batch is waiting for SoldOutProtocalLast.
    /// </summary>
    public bool CheckOverLimit()
    {
        return mOverLimitSelectData.Count > 0 ? true : false;
    }

    public void ClearSoldOut()
    {
        mMultiSelectDataList.Clear();
        mOverLimitSelectData.Clear();
    }

    /// <summary>
    /// Empty selections and pending requests return without sending. Up to 255 items go in one
    /// packet. Larger selections are split so that the count still fits in a byte.
    /// </summary>
    private void SoldOutProtocal()
    {
        if (Singleton<BagSys>.Inst.GetMultiSelectData().Count <= 0)
        {
            return;
        }
        else if(SoldOutFlag)
        {
            return;
        }

        SoldOutFlag = true;

        if (Singleton<BagSys>.Inst.GetMultiSelectData().Count <= 255)
        {
            SoldOutProtocalNormal();
        }
        else
        {
            SoldOutProtocalOverLimit();
        }
    }

    /// <summary>
    /// Per item it pushes the RealIdx word, ID word and SoldNum byte after a count byte, on message
    /// 3/4.
    /// </summary>
    private void SoldOutProtocalNormal()
    {
        int num = Singleton<BagSys>.Inst.GetMultiSelectData().Count;
        if (num == 0)
        {
            return;
        }

        TPacket.PushByte((byte)num);
        for (int i = 0; i < num; ++i)
        {
            TPacket.PushWord(Singleton<BagSys>.Inst.GetMultiSelectData()[i].RealIdx);
            TPacket.PushWord(Singleton<BagSys>.Inst.GetMultiSelectData()[i].ID);
            TPacket.PushByte(Singleton<BagSys>.Inst.GetMultiSelectData()[i].SoldNum);
        }
        GSocket.SendMsg(3, 4, true, null);
    }

    /// <summary>
    /// Sends the first 255 items of the split selection. The rest stay in mOverLimitSelectData.
    /// </summary>
    private void SoldOutProtocalOverLimit()
    {
        SoldOutOverLimitFilter();

        int num = mMultiSelectDataList.Count;
        if (num == 0)
        {
            return;
        }

        TPacket.PushByte((byte)num);
        for (int i = 0; i < num; ++i)
        {
            TPacket.PushWord(mMultiSelectDataList[i].RealIdx);
            TPacket.PushWord(mMultiSelectDataList[i].ID);
            TPacket.PushByte(mMultiSelectDataList[i].SoldNum);
        }
        GSocket.SendMsg(3, 4, true, null);
    }

    /// <summary>
    /// Splits the selection at index 255. Example: 300 selected items become 255 now and 45 later.
    /// </summary>
    private void SoldOutOverLimitFilter()
    {
        List<ItemInfo> allSelectData = Singleton<BagSys>.Inst.GetMultiSelectData();

        mMultiSelectDataList.Clear();
        mOverLimitSelectData.Clear();

        for (int i = 0; i < allSelectData.Count; ++i)
        {
            if (i < 255)
            {
                mMultiSelectDataList.Add(allSelectData[i]);
            }
            else
            {
                mOverLimitSelectData.Add(allSelectData[i]);
            }
        }
    }

    /// <summary>
    /// Same packet as BuyNotStackItem, with the chosen quantity in the count byte.
    /// </summary>
    private void BuyStackItem(byte totalNum)
    {
        TPacket.PushByte((sbyte)1);
        TPacket.PushWord(GetStoreData.ID);
        TPacket.PushByte(totalNum);
        GSocket.SendMsg(3, 10, true, null);
    }

    /// <summary>
    /// Confirm callback for an exchange purchase. It uses the store ID at NowSelectIdx in
    /// ExchangeItemList and always buys one.
    /// </summary>
    private void SendBuyExchangeItem(GameObject obj, int Num)
    {
        BuyBuyExchangeItemFlag = true;
        TPacket.PushByte((sbyte)1);
        TPacket.PushWord(ExchangeItemList[NowSelectIdx]);
        TPacket.PushByte((sbyte)1);
        GSocket.SendMsg(3, 10, true, null);
    }
    #endregion

    #region UI
    /// <summary>
    /// Shows the item hint. For a treasure box it also records the index and raises PreviewFlag for
    /// the store UI to react to.
    /// </summary>
    public void ProcessHint(ushort Idx)
    {
        GFunction.ItemHint(StoreList[Idx].ItemID);
        if (Singleton<GData>.Inst.GetItemType(StoreList[Idx].ItemID).Kind == GUtil.ToByte<ItemSys.eItemKind>(ItemSys.eItemKind.TreasureBox_194))//如果是寶箱類就打開寶箱面板
        {
            PreviewIdx = Idx;
            PreviewFlag = true;
        }
    }

    /// <summary>
    /// Treasure boxes open a reward preview built from the prize whose ID is in the box's first
    /// BaseValueAy UpBound. Other items get the normal item hint.
    /// </summary>
    public void ProcessExchangeHint(ushort Idx)
    {
        ushort itemID = Singleton<GData>.Inst.GetStore(ExchangeItemList[Idx]).ItemID;
        if (Singleton<GData>.Inst.GetItemType(itemID).Kind == GUtil.ToByte<ItemSys.eItemKind>(ItemSys.eItemKind.TreasureBox_194))
        {
            sItemType DBData = Singleton<GData>.Inst.GetItemType(itemID);
            Singleton<RewardBoxSys>.Inst.SetRewards(Singleton<GData>.Inst.GetPrize(DBData.BaseValueAy[0].UpBound).Reward.ToList<sPrizeReward>());
            Singleton<RewardBoxSys>.Inst.OpenRewardBox(GText.Get(28042), GText.Get(DBData.SimpleExlpainNo), string.Empty);
            PreviewIdx = Idx;
            PreviewFlag = true;
        }
        else
        {
            GFunction.ItemHint(itemID);
        }
    }

    public void ProcessOccupiedCityHint()
    {
        Singleton<GMessage>.Inst.ShowMessage(EMessageType.MB, GText.Get(36197));
    }

    /// <summary>
    /// Clearing the listeners first keeps a reused button from running several handlers. The lambda
    /// captures Idx and makes it the selection when clicked.
    /// </summary>
    public void SetBuyExchangeItem(ref Button Btn, ushort Idx)
    {
        Btn.onClick.RemoveAllListeners();
        Btn.onClick.AddListener(() =>
        {
            NowSelectIdx = Idx;

            // A true entry means this exchange item can't be bought, so the handler shows a
            // message and stops.
            if (ExchangeCanbuyList[NowSelectIdx])
            {
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.MB, GText.Get(21042));
                return;
            }

            int cost = ExchangeItemPrice();
            sStore DBData = Singleton<GData>.Inst.GetStore(ExchangeItemList[NowSelectIdx]);

            SetCostKind(DBData.PriceKind);

            // GoldMoney_1 may fall back to GoldMoney_2. Example at cost 100: fake 40 and gold 50
            // are short overall, so the hint names GoldMoney_2. Fake 40 and gold 80 get a switch
            // hint whose callback continues to BuyExchangeItem.
            if (DBData.PriceKind == GUtil.ToUshort<ItemSys.eItemValueKind>(ItemSys.eItemValueKind.GoldMoney_1))
            {
                uint fake = mCostKind;

                SetCostKind(GUtil.ToUshort<ItemSys.eItemValueKind>(ItemSys.eItemValueKind.GoldMoney_2));

                uint gold = mCostKind;

                if (fake + gold < cost)
                {
                    GFunction.NotEnoughHint(ItemSys.eItemValueKind.GoldMoney_2);
                    return;
                }
                else if (fake < cost)
                {
                    GFunction.NotEnoughHint(ItemSys.eItemValueKind.GoldMoney_1, BuyExchangeItem);
                    return;
                }
            }
            else if (mCostKind < cost)
            {
                GFunction.NotEnoughHint((ItemSys.eItemValueKind)DBData.PriceKind);
                return;
            }

            BuyExchangeItem(null, 0);

            return;
        });
    }

    /// <summary>
    /// Opens the exchange confirm dialog for the entry at NowSelectIdx. The handler calls it
    /// directly or through the currency hint callback, and its arguments are unused.
    /// </summary>
    private void BuyExchangeItem(GameObject obj, int value)
    {
        int cost = ExchangeItemPrice();
        sStore DBData = Singleton<GData>.Inst.GetStore(ExchangeItemList[NowSelectIdx]);
        string itemName = GText.Get(Singleton<GData>.Inst.GetItemType(DBData.ItemID).Name);
        byte num = DBData.Num;
        Singleton<GMessage>.Inst.ShowMessageBoxByNeedValue(GText.Get(20005), string.Format(GText.Get(21540), itemName, num),
           GText.Get(20328), GFunction.GetItemIcon(DBData.PriceKind), cost.ToString(),
           string.Empty, null, string.Empty, null, 0, null, 0, string.Empty, SendBuyExchangeItem, 0, GText.Get(20005));
    }

    public void SetExchangeRewardDisplay(ref Button Btn, ushort Idx)
    {
        Btn.onClick.RemoveAllListeners();
        Btn.onClick.AddListener(() =>
        {
            ProcessExchangeHint(Idx);
        });
    }

    /// <summary>
    /// Makes the clicked index the selection and starts the normal purchase checks.
    /// </summary>
    public void SetBuyItem(ref Button Btn, ushort Idx)
    {
        Btn.onClick.RemoveAllListeners();
        Btn.onClick.AddListener(() =>
        {
            NowSelectIdx = Idx;
            AutoSelect();
        });
    }

    /// <summary>
    /// Rebuilds StoreList from the flagship list before selecting, so the captured flagship index
    /// points at the matching store entry.
    /// </summary>
    public void SetFlagshipBuyItem(ref Button Btn, ushort Idx)
    {
        Btn.onClick.RemoveAllListeners();
        Btn.onClick.AddListener(() =>
        {
            SetStoreListAsFlagshipList();
            NowSelectIdx = Idx;
            AutoSelect();
        });
    }

    public void SetRewardDisplay(ref Button Btn, ushort Idx)
    {
        Btn.onClick.RemoveAllListeners();
        Btn.onClick.AddListener(() =>
        {
            ProcessHint(Idx);
        });
    }

    /// <summary>
    /// Floors one percent of the total plus the player's TotalCashAdd, then multiplies by 100 and
    /// the feedback multiplier. Example: a total of 250 with TotalCashAdd 0 gives 2, and with
    /// multiplier 0.5 that yields 100.
    /// </summary>
    private int GetBounsPoint(int totalPirce)//回饋點數
    {
        int tempBouns = Mathf.FloorToInt((totalPirce + Singleton<GPlayerData>.Inst.TotalCashAdd) * 0.01F);
        return Mathf.FloorToInt(tempBouns * 100 * VipBounsFeedBackCount);
    }

    /// <summary>
    /// Exchange tab only. The cooldown ends FREE_CD_TIME_PLUS hours after FreeCDTime. A countdown
    /// shows while refreshes remain and time is left. At exactly zero seconds the server is asked
    /// again. Any other case shows a zero timer.
    /// </summary>
    public void ProcessCDTime()
    {
        if (this.StoreUIKind == eStoreUI.Exchange)
        {
            mFreeCDTime = GFunction.DelphiTimeToDateTime(FreeCDTime).AddHours(FREE_CD_TIME_PLUS);
            mTotalSeconds = Convert.ToInt32((mFreeCDTime - Singleton<GData>.Inst.ServerDateTime).TotalSeconds);
            if (FreeCount >= 0 && FreeCount < MAX_FREE_COUNT && mTotalSeconds > 0)
            {
                this.UI.SetMidTop04Time(String.Format(GText.Get(21392), GFunction.DateTimeToString(Singleton<GData>.Inst.ServerDateTime, mFreeCDTime)));
            }
            else if (FreeCount != MAX_FREE_COUNT && mTotalSeconds == 0)
            {
                InquiryExchangeTime();
            }
            else
            {
                this.UI.SetMidTop04Time(String.Format(GText.Get(21392), String.Format(GConst.SYSTEM_TIMEGAP_HMS, 0, 0, 0)));
            }
        }
    }

    /// <summary>
    /// Rebuilds the list when any tracked time-limited entry has opened or closed since the last
    /// build.
    /// </summary>
    public void ProcessStoeOpenTime()//檢查時間是否從開轉關 反之亦然
    {
        for (int i = 0; i < mCheckOpenList.Count; ++i)
        {
            if(CheckOpenTime(mCheckOpenList[i].StoreData) != mCheckOpenList[i].CheckOpen)
            {
                this.InitializeProductsData();
                this.UI.SetScroll();
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.MB, GText.Get(38291));
                // InitializeProductsData has just replaced mCheckOpenList, so the loop must stop
                // rather than read the new list with old indices.
                break;
            }
        }
    }

    /// <summary>
    /// While free refreshes remain, the button shows count over maximum. After that it shows the
    /// next paid price from UIConsumeSys. Both versions use SetBtnFun.
    /// </summary>
    public void RefreshExChangeBtn()
    {
        if (FreeCount > 0)
        {
            this.UI.SetMidTop04Btn(String.Format(GText.Get(21391), FreeCount, MAX_FREE_COUNT), SetBtnFun);
        }
        else
        {
            this.UI.SetMidTop04Btn(String.Format(GText.Get(21437), Singleton<UIConsumeSys>.Inst.GetUIConsumerNextPrice(EUISell.Melting)), SetBtnFun);
        }
    }

    public void QueryExchangePriceNoRefresh()
    {
        Singleton<UIConsumeSys>.Inst.Send_UIQuery(EUISell.Melting, null, false);
    }

    private void QueryExchangePrice()
    {
        Singleton<UIConsumeSys>.Inst.Send_UIQuery(EUISell.Melting, InquiryExChangePrice, false);
    }

    /// <summary>
    /// A free refresh is sent directly. A paid one first queries the price, then consumes it in
    /// InquiryExChangePrice, and finally updates the display in Inquiry.
    /// </summary>
    private void SetBtnFun()
    {
        if (FreeCount > 0)
        {
            RefreshExchangeItem();
        }
        else
        {
            QueryExchangePrice();
        }
    }

    /// <summary>
    /// Consumes only when the query succeeded and its first ID is Melting. Any other reply only
    /// logs an error.
    /// </summary>
    private void InquiryExChangePrice(bool success, EUISell[] id)
    {
        if (success && id[0] == EUISell.Melting)
        {
            Singleton<UIConsumeSys>.Inst.Send_UIConsume(EUISell.Melting, Inquiry);
        }
        else
        {
            D.error("InquiryExChangePrice Error");
        }
    }

    /// <summary>
    /// After a successful charge, refreshes the currency display and the refresh button, then shows
    /// a message.
    /// </summary>
    private void Inquiry(bool success, EUISell id)
    {
        if (success && id == EUISell.Melting)
        {
            this.UI.RefreshCurrencyInfo();
            this.RefreshExChangeBtn();
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.MB, GText.Get(21541));
        }
    }

    /// <summary>
    /// One flag each for the Product and RankGift stores of kind 0.
    /// </summary>
    public bool[] GetDotFlag()
    {
        List<bool> dotList = new List<bool>();
        dotList.Add(DotFlag(0, GUtil.ToInt<eCommerceNum>(eCommerceNum.Product)));
        dotList.Add(DotFlag(0, GUtil.ToInt<eCommerceNum>(eCommerceNum.RankGift)));
        return dotList.ToArray();
    }

    /// <summary>
    /// Activates the object if any store has a purchasable entry, and hides it otherwise.
    /// </summary>
    public void SetDot(GameObject Obj)
    {
        bool[] dotFlags = GetDotFlag();

        for (int i = 0; i < dotFlags.Length; ++i)
        {
            if (dotFlags[i])
            {
                Obj.SetActive(true);
                return;
            }
        }

        Obj.SetActive(false);
    }

    /// <summary>
    /// True when any currently open, displayable entry is neither blocked by Limit nor used up per
    /// CheckStock.
    /// </summary>
    private bool DotFlag(int storeKind, int storeNum)
    {
        List<sStore> dataList = new List<sStore>();
        dataList = GetStoreKindData(storeNum, storeKind, false);

        for (int i = 0; i < dataList.Count; ++i)
        {
            if (!Limit(dataList[i]) && !CheckStock(dataList[i]))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// A zero ID means no item and gives an empty name.
    /// </summary>
    public string GetName(sItemType itemType)
    {
        string name = string.Empty;

        if (itemType.ID == 0)
        {
            return name;
        }

        name = GText.Get(itemType.Name);
        return name;
    }

    /// <summary>
    /// Equipment-range items and formation books show their name alone. Any other item gets its
    /// name, then X and the count, so a count of 5 appends X5.
    /// </summary>
    public string GetName(sItemType itemType, byte Num)
    {
        string name = string.Empty;

        if (itemType.ID == 0)
        {
            return name;
        }

        if (Singleton<ItemSys>.Inst.CheckKindRange(itemType.Kind, ItemSys.eItemKindRange.WeaponRangeStart_101, ItemSys.eItemKindRange.EquipRangeEnd_115) ||
            itemType.Kind == GUtil.ToByte<ItemSys.eItemKind>(ItemSys.eItemKind.FormationBook_151))
        {
            name = GText.Get(itemType.Name);
        }
        else
        {
            name = string.Format("{0}X{1}", GText.Get(itemType.Name), Num);
        }

        return name;
    }

    /// <summary>
    /// The result always equals Discount: when the two fields match, Pricing is that same number.
    /// </summary>
    public int GetPrice()
    {
        int price = 0;

        if (GetStoreData.Pricing == GetStoreData.Discount)
        {
            price = GetStoreData.Pricing;
        }
        else
        {
            price = GetStoreData.Discount;
        }

        return price;
    }

    /// <summary>
    /// Same price rule as GetPrice, applied to the exchange entry at NowSelectIdx.
    /// </summary>
    public int ExchangeItemPrice()
    {
        int price = 0;
        sStore DBData = Singleton<GData>.Inst.GetStore(ExchangeItemList[NowSelectIdx]);

        if (DBData.Pricing == DBData.Discount)
        {
            price = DBData.Pricing;
        }
        else
        {
            price = DBData.Discount;
        }

        return price;
    }

    /// <summary>
    /// Clears the select or deselect notice once FADE_OUT_TIME seconds have passed since it was
    /// shown.
    /// </summary>
    public void ProcessFadeOut()
    {
        if (mSelectActive)
        {
            if ((DateTime.Now - mSelectTime).TotalSeconds >= FADE_OUT_TIME)
            {
                SelectStateNone();
            }
        }
    }

    /// <summary>
    /// Shows the notice and stamps the time that ProcessFadeOut measures from.
    /// </summary>
    public void SelectStateSelect(string itemName)
    {
        mSelectActive = true;
        this.UI.SetFadeOut(string.Format(GText.Get(36163), itemName));
        mSelectTime = DateTime.Now;
    }

    public void SelectStateDeSelect(string itemName)
    {
        mSelectActive = true;
        this.UI.SetFadeOut(string.Format(GText.Get(36164), itemName));
        mSelectTime = DateTime.Now;
    }

    private void SelectStateNone()
    {
        mSelectActive = false;
        this.UI.SetFadeOut(string.Empty);
    }

    /// <summary>
    /// Treats an entry as closed and logs the error when its TimeKind is not a valid value or when
    /// TimeData lacks index 0 or 1. Both entries are required even for NotLimite.
    /// </summary>
    private bool CheckOpenTime(sStore storeData)
    {
        bool isOpen = false;
        sStoreTime onTime = new sStoreTime();
        sStoreTime offTime = new sStoreTime();

        if (!EnumUtil.CheckHaveEnum<eTimeKind>(storeData.TimeKind))
        {
            D.error("[StoreSys] CheckOpenTime TimeKind Error Store ID: " + storeData.ID);
            return isOpen;
        }

        if (!GUtil.CheckIndex<sStoreTime>(storeData.TimeData, 0, ref onTime))
        {
            D.error("[StoreSys] CheckOpenTime TimeData Error Store ID: " + storeData.ID);
            return isOpen;
        }

        if (!GUtil.CheckIndex<sStoreTime>(storeData.TimeData, 1, ref offTime))
        {
            D.error("[StoreSys] CheckOpenTime TimeData Error Store ID: " + storeData.ID);
            return isOpen;
        }

        isOpen = ProcessOpenTime(EnumUtil.ToEnum<eTimeKind>(storeData.TimeKind), onTime, offTime);
        return isOpen;
    }

    /// <summary>
    /// Picks the window by kind and compares it with the server time, not the local clock.
    /// </summary>
    private bool ProcessOpenTime(eTimeKind timeKind, sStoreTime onTime, sStoreTime offTime)
    {
        bool isOpen = false;
        DateTime now = Singleton<GData>.Inst.ServerDateTime;

        switch (timeKind)
        {
            case eTimeKind.NotLimite:
                isOpen = true;
                break;
            case eTimeKind.EveryDay:
                // Uses today's date with the on and off hours.
                isOpen = TimeConversion(now.Year, now.Month, now.Day, onTime.Hour, now.Year, now.Month, now.Day, offTime.Hour);
                break;
            case eTimeKind.EveryMonth:
                // Clamps the days to the month's length at midnight. Example: on day 31 in a
                // 28-day February becomes the 28th. An off day of 15 closes at 15th 00:00:00.
                int lastDay = DateTime.DaysInMonth(now.Year, now.Month);
                isOpen = TimeConversion(now.Year, now.Month, Math.Min(onTime.Day, lastDay), 0, now.Year, now.Month, Math.Min(offTime.Day, lastDay), 0);
                break;
            case eTimeKind.SpecifiedTime:
                // Uses absolute start and end times taken from both TimeData entries.
                isOpen = TimeConversion(onTime.Year, onTime.Month, onTime.Day, onTime.Hour, offTime.Year, offTime.Month, offTime.Day, offTime.Hour);
                break;
        }

        return isOpen;
    }

    /// <summary>
    /// Both ends are inclusive. For EveryDay with hours 10 and 22, the entry is open from 10:00
    /// through 22:00:00. DateTime's constructor throws if a day does not exist in the month, for
    /// example day 31 in a 30-day month.
    /// </summary>
    private bool TimeConversion(int onYear, int onMonth, int onDay, int onHour, int offYear, int offMonth, int offDay, int offHour)
    {
        bool isOpen = false;
        DateTime onDateTime = new DateTime(onYear, onMonth, onDay, onHour, 0, 0);
        DateTime offDateTime = new DateTime(offYear, offMonth, offDay, offHour, 0, 0);

        if (Singleton<GData>.Inst.ServerDateTime >= onDateTime && Singleton<GData>.Inst.ServerDateTime <= offDateTime)
        {
            isOpen = true;
        }

        return isOpen;
    }

    /// <summary>
    /// GetDotFlag checks the Product and RankGift pages of this enum in store kind 0.
    /// </summary>
    public enum eCommerceNum
    {
        [EnumNameAttribute(Name = "商品")]
        [EnumOrderAttribute(Order = 0)]
        Product = 22,
        [EnumNameAttribute(Name = "位階禮")]
        [EnumOrderAttribute(Order = 1)]
        RankGift = 26,
        [EnumNameAttribute(Name = "無")]
        [EnumOrderAttribute(Order = 255)]
        None = 255
    }

    public enum eComplexStore
    {
        [EnumNameAttribute(Name = "功祿處")]
        [EnumOrderAttribute(Order = 0)]
        Merit = 0,
        [EnumNameAttribute(Name = "武鬥商店")]
        [EnumOrderAttribute(Order = 1)]
        Militant = 1,
        [EnumNameAttribute(Name = "榮譽商店")]
        [EnumOrderAttribute(Order = 2)]
        Honor = 2,
        [EnumNameAttribute(Name = "無")]
        [EnumOrderAttribute(Order = 255)]
        None = 255
    }

    public enum eExchangeNum
    {
        [EnumNameAttribute(Name = "商品")]
        [EnumOrderAttribute(Order = 0)]
        Product = 253,
        [EnumNameAttribute(Name = "無")]
        [EnumOrderAttribute(Order = 255)]
        None = 255
    }

    public enum eExchangeStore
    {
        [EnumNameAttribute(Name = "武將")]
        [EnumOrderAttribute(Order = 0)]
        Warrior = 0,
        [EnumNameAttribute(Name = "裝備")]
        [EnumOrderAttribute(Order = 1)]
        Equip = 1,
        [EnumNameAttribute(Name = "兌換")]
        [EnumOrderAttribute(Order = 2)]
        Exchange = 2,
        [EnumNameAttribute(Name = "無")]
        [EnumOrderAttribute(Order = 255)]
        None = 255
    }

    public enum eGoldIngotNum
    {
        [EnumNameAttribute(Name = "商品")]
        [EnumOrderAttribute(Order = 0)]
        Product = 1,
        [EnumNameAttribute(Name = "特殊商品")]
        [EnumOrderAttribute(Order = 1)]
        SpecialGoods = 4,
        [EnumNameAttribute(Name = "VIP商品")]
        [EnumOrderAttribute(Order = 2)]
        VIPProduct = 22,
        [EnumNameAttribute(Name = "限時商品")]
        [EnumOrderAttribute(Order = 3)]
        LimitedTime = 5,
        [EnumNameAttribute(Name = "特價")]
        [EnumOrderAttribute(Order = 4)]
        OnSale = 2,
        [EnumNameAttribute(Name = "任選")]
        [EnumOrderAttribute(Order = 5)]
        Optionally = 3,
        [EnumNameAttribute(Name = "無")]
        [EnumOrderAttribute(Order = 255)]
        None = 255
    }

    public enum eGoldIngotStore
    {
        [EnumNameAttribute(Name = "金元寶")]
        [EnumOrderAttribute(Order = 0)]
        GoldIngot = 0,
        [EnumNameAttribute(Name = "富貴閣")]
        [EnumOrderAttribute(Order = 1)]
        RichPavilion = 1,
        [EnumNameAttribute(Name = "無")]
        [EnumOrderAttribute(Order = 255)]
        None = 255
    }

    public enum eGroceryNum
    {
        [EnumNameAttribute(Name = "購買")]
        [EnumOrderAttribute(Order = 0)]
        Buy = 32,
        [EnumNameAttribute(Name = "販賣")]
        [EnumOrderAttribute(Order = 1)]
        Sold = 33,
        [EnumNameAttribute(Name = "無")]
        [EnumOrderAttribute(Order = 255)]
        None = 255
    }

    public enum eGroceryStore
    {
        [EnumNameAttribute(Name = "雜貨店")]
        [EnumOrderAttribute(Order = 0)]
        Grocery = 0,
        [EnumNameAttribute(Name = "無")]
        [EnumOrderAttribute(Order = 255)]
        None = 255
    }

    public enum eHonorNum
    {
        [EnumNameAttribute(Name = "商品")]
        [EnumOrderAttribute(Order = 0)]
        Product = 25,
        [EnumNameAttribute(Name = "無")]
        [EnumOrderAttribute(Order = 255)]
        None = 255
    }

    public enum eHonorStore
    {
        [EnumNameAttribute(Name = "榮譽商店")]
        [EnumOrderAttribute(Order = 0)]
        Honor = 0,
        [EnumNameAttribute(Name = "無")]
        [EnumOrderAttribute(Order = 255)]
        None = 255
    }

    public enum eLegionNum
    {
        [EnumNameAttribute(Name = "商品")]
        [EnumOrderAttribute(Order = 0)]
        Product = 14,
        [EnumNameAttribute(Name = "特殊商品")]
        [EnumOrderAttribute(Order = 1)]
        Special = 15,
        [EnumNameAttribute(Name = "無")]
        [EnumOrderAttribute(Order = 255)]
        None = 255
    }

    public enum eLegionStore
    {
        [EnumNameAttribute(Name = "軍團商店")]
        [EnumOrderAttribute(Order = 0)]
        Legion = 0,
        [EnumNameAttribute(Name = "無")]
        [EnumOrderAttribute(Order = 255)]
        None = 255
    }

    public enum eMeritNum
    {
        [EnumNameAttribute(Name = "商品")]
        [EnumOrderAttribute(Order = 0)]
        Product = 21,
        [EnumNameAttribute(Name = "無")]
        [EnumOrderAttribute(Order = 255)]
        None = 255
    }

    public enum eMeritStore
    {
        [EnumNameAttribute(Name = "功祿處")]
        [EnumOrderAttribute(Order = 0)]
        Merit = 0,
        [EnumNameAttribute(Name = "無")]
        [EnumOrderAttribute(Order = 255)]
        None = 255
    }

    public enum eMilitantNum
    {
        [EnumNameAttribute(Name = "商品")]
        [EnumOrderAttribute(Order = 0)]
        Product = 24,
        [EnumNameAttribute(Name = "無")]
        [EnumOrderAttribute(Order = 255)]
        None = 255
    }

    public enum eMilitantStore
    {
        [EnumNameAttribute(Name = "武鬥商店")]
        [EnumOrderAttribute(Order = 0)]
        Militant = 0,
        [EnumNameAttribute(Name = "無")]
        [EnumOrderAttribute(Order = 255)]
        None = 255
    }

    public enum ePortableNum
    {
        [EnumNameAttribute(Name = "購買")]
        [EnumOrderAttribute(Order = 0)]
        Buy = 31,
        [EnumNameAttribute(Name = "販賣")]
        [EnumOrderAttribute(Order = 1)]
        Sold = 32,
        [EnumNameAttribute(Name = "無")]
        [EnumOrderAttribute(Order = 255)]
        None = 255
    }

    public enum ePortableStore
    {
        [EnumNameAttribute(Name = "鐵匠鋪")]
        [EnumOrderAttribute(Order = 0)]
        Smithy = 0,
        [EnumNameAttribute(Name = "無")]
        [EnumOrderAttribute(Order = 255)]
        None = 255
    }

    public enum eRichPavilionNum
    {
        [EnumNameAttribute(Name = "商品")]
        [EnumOrderAttribute(Order = 0)]
        Product = 11,
        [EnumNameAttribute(Name = "翻倍")]
        [EnumOrderAttribute(Order = 1)]
        Double = 12,
        [EnumNameAttribute(Name = "抽獎")]
        [EnumOrderAttribute(Order = 2)]
        Lottery = 3,
        [EnumNameAttribute(Name = "無")]
        [EnumOrderAttribute(Order = 255)]
        None = 255
    }

    /// <summary>
    /// InitStoreSceneData collects kinds from the Buy page of this enum.
    /// </summary>
    public enum eSmithyNum
    {
        [EnumNameAttribute(Name = "購買")]
        [EnumOrderAttribute(Order = 0)]
        Buy = 31,
        [EnumNameAttribute(Name = "販賣")]
        [EnumOrderAttribute(Order = 1)]
        Sold = 32,
        [EnumNameAttribute(Name = "無")]
        [EnumOrderAttribute(Order = 255)]
        None = 255
    }

    public enum eSmithyStore
    {
        [EnumNameAttribute(Name = "鐵匠鋪")]
        [EnumOrderAttribute(Order = 0)]
        Smithy = 0,
        [EnumNameAttribute(Name = "無")]
        [EnumOrderAttribute(Order = 255)]
        None = 255
    }

    /// <summary>
    /// Legion and Portable have no case in GetSecodaryPageIdx, so their pages map to index 0.
    /// </summary>
    public enum eStoreUI
    {
        [EnumNameAttribute(Name = "無")]
        None = 0,
        [EnumNameAttribute(Name = "金元寶商店")]
        GoldIngot = 1,
        [EnumNameAttribute(Name = "鐵匠鋪")]
        Smithy = 2,
        [EnumNameAttribute(Name = "雜貨店")]
        Grocery = 3,
        [EnumNameAttribute(Name = "綜合商店")]
        ComplexStore = 4,
        [EnumNameAttribute(Name = "兌換")]
        Exchange = 6,
        [EnumNameAttribute(Name = "功祿處")]
        Merit = 7,
        [EnumNameAttribute(Name = "武鬥商店")]
        Militant = 8,
        [EnumNameAttribute(Name = "榮譽商店")]
        Honor = 9,
        [EnumNameAttribute(Name = "軍團商店")]
        Legion = 10,
        [EnumNameAttribute(Name = "隨身商店")]
        Portable = 255
    }

    public enum eMID04BtnKind
    {
        UpperLeft,
        UpperRight,
        LowerLeft,
        LowerRight,
        Confirm
    }
    #endregion
}
