/*
 * Client-side logic for the auction house. It is a singleton that holds the browse results, the
 * player's own listings and the bag items offered for listing. It also builds the collapsible kind
 * menu on the left and writes the auction request packets sent to the server. OpenUI records which
 * page to show, and its two-argument form also records a listing to preselect, which the PreSelect
 * coroutine and SubClick later turn into clicks and a targeted inquiry. Listing an item runs as a
 * chain of message boxes: CheckLaunchItem picks the stackable or non-stackable path, and each
 * confirmation callback checks the fee before calling SendLaunchItemProtocol. Fields such as
 * LaunchSelectIdx, MainSelectIdx, mLaunchStack and SendLaunchPRICE carry state between these
 * callbacks, so they must be set before the boxes that read them are confirmed.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
public partial class AuctionSys : Singleton<AuctionSys> {
    /// <summary>
    /// These values double as the page index passed to UGUIManager.NextPage through GUtil.ToInt, so
    /// Fair opens page 0 and Launch opens page 1.
    /// </summary>
    public enum eAuction
    {
        [EnumOrderAttribute(Order = 0)] Fair,
        [EnumOrderAttribute(Order = 1)] Launch
    }
    public enum ePageKind {
        [EnumOrderAttribute(Order = 0)] Equip,
        [EnumOrderAttribute(Order = 1)] Other,
        [EnumOrderAttribute(Order = 2)] Warrior
    }
    public enum eScrollSysKind {
        LeftKindScroll,
        MidScroll,
        LaunchScroll
    }
    /// <summary>
    /// Each member is a distinct bit, so groups can be combined, e.g. G_Left01 | G_Pop01 gives 17.
    /// </summary>
    [System.Flags]
    public enum eAuctionGroup {
        None = 0,
        G_Left01 = 1 << 0,
        G_Left02 = 1 << 1,
        G_Down01 = 1 << 2,
        G_Down02 = 1 << 3,
        G_Pop01 = 1 << 4,
    }
    /// <summary>
    /// Looked up from UGUIManager on every access rather than cached; the as cast yields null if
    /// the registered component is not a UI074_Auction.
    /// </summary>
    public UI074_Auction UI {
        get { return UGUIManager.Inst.GetUIComponent(EUINum.Auction) as UI074_Auction; }
    }

    /// <summary>
    /// Listing fee per item color level, read as LAUNCH_PRICE[ColorLv - 1]; a color level of 3
    /// costs 30.
    /// </summary>
    public readonly ushort[] LAUNCH_PRICE = new ushort[5] { 10, 20, 30, 40, 50 };
    public const int LAUNCH_MAX_NUM = 5;
    public const byte LAUNCH_MIN_PRICE = 10;


    #region Search Kind static
    /// <summary>
    /// Parallel with ROOT_NAME: entry i of one belongs to entry i of the other, and InitTitleData
    /// relies on this pairing, as it does for each SUB_KIND and SUB_NAME pair below.
    /// </summary>
    public readonly ushort[] ROOT_KIND = new ushort[3]
        {
            101,
        110,
        151
        };
    public readonly uint[] ROOT_NAME = new uint[3] { 20194, 20127, 20474 };
    public readonly ushort[] SUB_KIND_WEAPON
        = new ushort[9] { 256, 101, 102, 103, 105, 106, 107, 108, 109 };
    public readonly uint[] SUB_NAME_WEAPON = new uint[9] { 20126, 210653, 210654, 210655, 210656, 210657, 210658, 210659, 210660 };
    public readonly ushort[] SUB_KIND_EQUIP = new ushort[7] { 257, 110, 111, 112, 113, 114, 115 };
    public readonly uint[] SUB_NAME_EQUIP = new uint[7] { 20126, 20195, 20196, 20197, 20198, 20199, 20200 };
    private readonly byte SUB_KIND_OTHER = 151;
    private readonly uint SUB_NAME_OTHER = 20474;

#endregion

    #region Serach Kind system
    /// <summary>
    /// One menu entry: RootKind groups it, SubKind is the filter value used when it is selected,
    /// and Name is a text ID passed to GText.Get.
    /// </summary>
    struct sKindUnit {
        public ushort RootKind;
        public ushort SubKind;
        public uint Name;
    }

    /// <summary>
    /// -1 means nothing is selected; LaunchSelectIdx indexes mItemDataList, while MainSelectIdx
    /// indexes AuctionDataList for buying and LaunchDataList for removal.
    /// </summary>
    public int LaunchSelectIdx = -1;
    public int MainSelectIdx = -1;

    // 處分大類的結構
    List<sKindUnit> mRootList = new List<sKindUnit>();
    // 處分子類的結構
    List<sKindUnit> mSubList = new List<sKindUnit>();
    List<ItemInfo> mItemDataList = new List<ItemInfo>();
    List<sAuctionData> AuctionDataList = new List<sAuctionData>();
    /// <summary>
    /// Only an initial capacity; the index range is enforced by SetLaunchData.
    /// </summary>
    List<sAuctionData> LaunchDataList = new List<sAuctionData>(LAUNCH_MAX_NUM);

    public int ItemDataCount
    {
        get { return mItemDataList.Count; }
    }
    public List<ItemInfo> ItemDataList {
        // Stores the given list itself, so later changes by the caller show up here.
        set { mItemDataList = value; }
    }

    /// <summary>
    /// Returns whatever GUtil.CheckIndex reports for Idx; every caller in this class returns early
    /// on false before reading itemInfo.
    /// </summary>
    public bool TryGetItemData(int Idx, ref ItemInfo itemInfo) {
        return GUtil.CheckIndex(mItemDataList, Idx, ref itemInfo);
    }

    #region NextExecute
    /// <summary>
    /// Price of the next extra field, refreshed by BuyField and shown by ShowBuyBagMessageBox.
    /// </summary>
    uint mFieldPrice = 0;
    
    /// <summary>
    /// Quantity to list, written by CheckLaunchItemStack or SendLaunchNoStackItem and read when the
    /// request is finally sent, possibly from the CheckUseGoldMoney callback.
    /// </summary>
    uint mLaunchStack = 0;
    #endregion

    #region LeftPage - Kind System
    /// <summary>
    /// Sub kind currently highlighted; RootClick uses it to mark the matching sub row when a root
    /// is expanded.
    /// </summary>
    public int LeftSelectKind = 101;
    List<sLeaderTitle> mTitleList = new List<sLeaderTitle>();
    #endregion
    #endregion

    #region open UI
    public eAuction NowTopPageKind = eAuction.Fair;

    /* 用作後續自定義 */
    private sAuctionData mCustomAuctionData;
    /// <summary>
    /// When true, SetLeaderTitle returns without rebuilding the menu.
    /// </summary>
    public bool NotRefreshLeftScroll = false;
    /// <summary>
    /// Set by the two-argument OpenUI and consumed once by SubClick, which then sends a single-item
    /// inquiry instead of a kind browse.
    /// </summary>
    public bool CustomSelect = false;

    /// <summary>
    /// Preselection targets for PreSelect, filled by OpenUI(eAuction, sAuctionData).
    /// </summary>
    public int RootIdx = 0;
    public ushort SubKind = 0;

    #endregion
    #region 之後要用
    public byte BuyNowCount = 0;
    public byte BuyMax = 0;
    /// <summary>
    /// Zero-based result page; GetUpdateLimit turns it into an item count.
    /// </summary>
    public byte NowInquirePage = 0;

    #endregion
    #region Leader Title


    #endregion

    #region Param
    public bool ComeBack = false;
    public uint LaunchPrice = 0;
    #endregion

    

    #region Base
    /// <summary>
    /// Menu data is built once here, so mRootList and mSubList persist for the singleton's
    /// lifetime.
    /// </summary>
    protected override void Init() {
        InitTitleData();
    }

    /// <summary>
    /// Fills mRootList with 3 roots and mSubList with 17 subs: 9 weapon, 7 equipment and 1 other.
    /// </summary>
    private void InitTitleData() {
        sKindUnit Idea;
        Idea = new sKindUnit();

        List<ushort> SubByteAyTemp = new List<ushort>(SUB_KIND_WEAPON);
        List<uint> SubNameAyTemp = new List<uint>(SUB_NAME_WEAPON);
        List<ushort> EqSubByteAyTemp = new List<ushort>(SUB_KIND_EQUIP);
        List<uint> EqSubNameAyTemp = new List<uint>(SUB_NAME_EQUIP);
        // The sub arrays are reversed because RootClick inserts every sub at the same slot right
        // after its root, which reverses them again; the menu thus shows them in array order, e.g.
        // 256 first for weapons.
        SubByteAyTemp.Reverse();
        SubNameAyTemp.Reverse();
        EqSubByteAyTemp.Reverse();
        EqSubNameAyTemp.Reverse();

        // Idea is reused across all loops; root entries keep SubKind 0 because SubKind is only
        // assigned from the second loop on.
        for(int i = 0; i < ROOT_KIND.Length; i++) {
            Idea.RootKind = ROOT_KIND[i];
            Idea.Name = ROOT_NAME[i];

            mRootList.Add(Idea);
        }
        for(int i = 0; i < SUB_KIND_WEAPON.Length; i++) {
            Idea.RootKind = ROOT_KIND[0];
            Idea.SubKind = SubByteAyTemp[i];
            Idea.Name = SubNameAyTemp[i];

            mSubList.Add(Idea);
        }
        for (int i = 0; i < SUB_KIND_EQUIP.Length; i++) {
            Idea.RootKind = ROOT_KIND[1];
            Idea.SubKind = EqSubByteAyTemp[i];
            Idea.Name = EqSubNameAyTemp[i];

            mSubList.Add(Idea);
        }

        // The consumables root gets a single sub whose kind is SUB_KIND_OTHER, 151, standing for
        // the whole consumables range.
        Idea.RootKind = ROOT_KIND[2];
        Idea.SubKind = SUB_KIND_OTHER;
        Idea.Name = SUB_NAME_OTHER;
        mSubList.Add(Idea);
        
    }

    #endregion
    #region Open UI

    /// <summary>
    /// 開啟拍賣所UI
    /// </summary>
    public void OpenUI(eAuction Kind) {
        // 瀏覽
        Singleton<UIConsumeSys>.Inst.Send_UIQuery(EUISell.Auction, null);
        // The page kind must be stored before NextPage opens the UI.
        NowTopPageKind = Kind;
        UGUIManager.Inst.NextPage(EUINum.Auction, GUtil.ToInt(NowTopPageKind));
    }

    public void OpenUI(eAuction Kind, sAuctionData Data) {
        mCustomAuctionData = Data;

        // The root index follows the item's kind range: 101–109 gives 0, 110–115 gives 1, anything
        // else gives 2. For example, kind 112 gives RootIdx 1 and SubKind 112.
        sItemType typeTemp = Singleton<GData>.Inst.GetItemType(Data.ItemData.ID);

        // 為了之後進來預選擇時使用
        // root 武器
        if (Singleton<ItemSys>.Inst
            .CheckKindRange(typeTemp.Kind, 
                ItemSys.eItemKindRange.WeaponRangeStart_101, 
                ItemSys.eItemKindRange.WeaponRangeEnd_109)) {
            RootIdx = 0;
        }
        // root 裝備
        else if (Singleton<ItemSys>.Inst
            .CheckKindRange(typeTemp.Kind,
                ItemSys.eItemKindRange.EquipRangeStart_110,
                ItemSys.eItemKindRange.EquipRangeEnd_115)) {
            RootIdx = 1;
        }
        // root 消耗
        else {
            RootIdx = 2;
        }

        // sub
        SubKind = typeTemp.Kind;

        // Tells SubClick that the next selection should look up this one listing.
        CustomSelect = true;

        Singleton<UIConsumeSys>.Inst.Send_UIQuery(EUISell.Auction, null);

        NowTopPageKind = Kind;
        UGUIManager.Inst.NextPage(EUINum.Auction, GUtil.ToInt(NowTopPageKind));
    }
    #endregion
    // tool

    #region CheckValue
    /// <summary>
    /// GOTO VIP UI
    /// </summary>
    public void VipNotEnoughHint() {
        // One-button box whose button callback, GotoVipUI, opens the VIP page.
        Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(
            GText.Get(20460),
            GText.Get(21084),
            null, 0, GotoVipUI, 0,
            GText.Get(21085),  TextAnchor.MiddleCenter);
    }

    private void GotoVipUI(GameObject Obj, int Num) {
        UGUIManager.Inst.NextPage(EUINum.VipUI);
    }

    public bool CheckMoneyNotEnough() {
        // MainSelectIdx must be a valid index into AuctionDataList. Returns true, after showing
        // the shortage hint, when the price exceeds GFunction.GetItemValueByID(2).
        bool tBool = AuctionDataList[MainSelectIdx].Price > GFunction.GetItemValueByID(2);

        if (tBool) {
            GFunction.NotEnoughHint(ItemSys.eItemValueKind.GoldMoney_2, null, null);
            return tBool;
        }
        else
            return tBool;
    }

    public bool CheckBuySelfItem() {
        // True when the selected listing's owner ID equals the player's ManID; it has the same
        // index precondition as CheckMoneyNotEnough.
        return AuctionDataList[MainSelectIdx].OwerManID == Singleton<GPlayerData>.Inst.ManID;
    }

    public void ShowBuySelfItem() {
        Singleton<GMessage>.Inst.ShowMessage(EMessageType.Center, GText.Get(21250));
    }

    public bool CheckBagIsFull() {
        // When the bag is full, shows a two-button box leading to the melting UI or the bag UI and
        // returns true; callers abort on true.
        if (GFunction.CheckBagIsFull()) {
            Singleton<GMessage>.Inst.ShowMessageBox(
                GText.Get(28097),
                GText.Get(38144),
                null, 0,
                OpenMeltingEvent, 0,
                GText.Get(38142),
                OpenBagEvent, 0,
                GText.Get(38143),
                TextAnchor.MiddleCenter);

            return true;
        }
        else {
            return false;
        }
    }

    private void OpenMeltingEvent(GameObject Obj, int Num) {
        Singleton<MeltingSys>.Inst.OpenUI(MeltingSys.eKindOfForge.Equip);
    }

    private void OpenBagEvent(GameObject Obj, int Num) {
        Singleton<BagSys>.Inst.OpenBagUI(BagSys.eBagKind.Bag);
    }

    #endregion

    #region Get Array

    public void SetAuctionData(sAuctionData data) {
        // Appends in arrival order, so ClearAucionDataList must run before a new result set is
        // added.
        AuctionDataList.Add(data);
    }

    public void ClearAucionDataList() {
        if (AuctionDataList != null) {
            AuctionDataList.Clear();
        }
    }

    public int GetAuctionDataCount() {
        return AuctionDataList.Count;
    }

    public bool GetAuctionData(int i, ref sAuctionData Data) {
        // Out-of-range indices return false and leave Data unchanged.
        if (i < 0 || AuctionDataList.Count == 0 ||
            i >= AuctionDataList.Count) {
            return false;
        }

        Data = AuctionDataList[i];

        return true;
    }

    #endregion

    #region Normal Method

    public int GetUpdateLimit() {
        // Number of results covered up to the current page, at 18 per page: page 2 gives (2 + 1) *
        // 18 = 54.
        return (NowInquirePage + 1) * 18;
    }

    /// <summary>
    /// 為了不同介面進來
    /// 重置本次進來拍賣所的起始頁面
    /// 
    /// 使用:
    /// 需全部清除搜尋資料才歸0(MID List)
    /// 點擊開啟介面列表按鈕(左側選單頁面)/(左側搜尋欄位)
    /// 
    /// 底下的頁面搜尋則不會自動歸0
    /// 
    /// 一進來需注意
    /// 上方按鈕搜尋列表(SelectInquireType)使用同一個建構決方
    /// 但使用頁面kind : Now -> 拍賣所介面kind : 拍賣所詳細頁面 
    /// 點下拍賣所其他button時使用
    /// 需"一定要"刷新列表
    /// </summary>
    public void ResetNowInquirePage() {
        NowInquirePage = 0;
    }

    /// <summary>
    /// 設定架設區列表
    /// </summary>
    /// <param name="data"></param>
    public void SetLaunchData(int Idx, sAuctionData data) {
        // Idx is only range-checked against LAUNCH_MAX_NUM, 0 to 4; the entry is appended, so list
        // order follows call order until LaunchDataSort runs.
        if(Idx < 0 || Idx >= LAUNCH_MAX_NUM) {
            D.error("SetLaunchData Idx Error");
            return;
        }

        LaunchDataList.Add(data);
    }

    public void LaunchDataSort() {
        // Orders listings by ascending SeriaNo and replaces the list with a new one.
        LaunchDataList = LaunchDataList.OrderBy(X => X.SeriaNo).ToList();
    }

    /// <summary>
    /// 清除列表
    /// </summary>
    public void ClearAllLaunchDatAy() {
        if (LaunchDataList != null) {
            LaunchDataList.Clear();
        }
    }

    public int GetLaunchListCount() {
        return LaunchDataList.Count;
    }

    public bool GetLaunchData(int i, ref sAuctionData Data) {
        if (i < 0 || LaunchDataList.Count == 0 ||
           i >= LaunchDataList.Count) {
            return false;
        }

        // Beyond the bounds check, an entry with SeriaNo 0 also counts as missing.
        if(LaunchDataList[i].SeriaNo == 0) {
            return false;
        }

        Data = LaunchDataList[i];

        return true;
    }

    public void CheckLaunchItem() {

        ItemInfo itemInfo = null;
        if (!TryGetItemData(LaunchSelectIdx, ref itemInfo)) {
            return;
        }

        // Kinds 101 through 115 are listed one at a time; every other kind first asks for a
        // quantity.
        if (Singleton<ItemSys>.Inst
            .CheckKindRange(itemInfo.Kind,
                ItemSys.eItemKindRange.WeaponRangeStart_101,
                ItemSys.eItemKindRange.EquipRangeEnd_115)) {
            LaunchItemNoStack();
        }
        else {
            LaunchItemStack();
        }
    }

    private void LaunchItemNoStack() {
        ItemInfo itemInfo = null;
        if (!TryGetItemData(LaunchSelectIdx, ref itemInfo)) {
            return;
        }

        // The fee is indexed by ColorLv - 1, so ColorLv 1 maps to the first price, 10.
        ushort money = LAUNCH_PRICE[itemInfo.ColorLv-1];
        string name = GColor.FormatStringColor(
                GColor.GetColorLv(GFunction.GetItemColor(itemInfo.ID)),
                itemInfo.Name);

        // The confirm button calls SendLaunchNoStackItem; LaunchPrice must already hold the asking
        // price shown in the text.
        Singleton<GMessage>.Inst
            .ShowMessageBox(GText.Get(20493),
            string.Format(GText.Get(28108), name, LaunchPrice, money), null,
            0, null, 0, string.Empty,
            SendLaunchNoStackItem, 0,
            string.Empty, TextAnchor.MiddleCenter);
    }

    private void LaunchItemStack() {
        ItemInfo itemInfo = null;
        if (!TryGetItemData(LaunchSelectIdx, ref itemInfo)) {
            return;
        }

        ushort totalNum = 0;

        totalNum = GFunction.GetBagItemTotalNum(itemInfo.ID);

        // The quantity picker's upper bound is capped at 255 even if the bag holds more; 300 of an
        // item gives the range 1 to 255.
        if (totalNum > 255) {
            totalNum = 255;
        }

        // The range runs from 1 to totalNum with a default of 1; the chosen number arrives in
        // CheckLaunchItemStack as Num.
        Singleton<GMessage>.Inst
            .ShowMessageBoxByCheckValue(
            GText.Get(20501),
            GText.Get(21304),
            1,
            totalNum,
            1,
            null,
            CheckLaunchItemStack, string.Empty);
    }

    private void CheckLaunchItemStack(GameObject Obj, int Num) {
        ItemInfo itemInfo = null;
        if (!TryGetItemData(LaunchSelectIdx, ref itemInfo)) {
            return;
        }

        ushort money = LAUNCH_PRICE[itemInfo.ColorLv - 1];

        // Stored because SendLaunchStackItem and CheckUseGoldMoney send mLaunchStack rather than
        // their own Num argument.
        mLaunchStack = System.Convert.ToUInt32(Num);
        
        string name = GColor.FormatStringColor(
                GColor.GetColorLv(GFunction.GetItemColor(itemInfo.ID)),
                itemInfo.Name);

        string tempItemNum = string.Format(GText.Get(21249), name, mLaunchStack);

        Singleton<GMessage>.Inst
            .ShowMessageBox(GText.Get(20493),
            string.Format(GText.Get(28108), tempItemNum, LaunchPrice, money), null,
            0, null, 0, string.Empty,
            SendLaunchStackItem, 0, 
            string.Empty, TextAnchor.MiddleCenter);
    }

    /// <summary>
    /// Resets selection and flags for the next visit; the item, listing and result lists are left
    /// as they are.
    /// </summary>
    public void Clear() {
        MainSelectIdx = -1;
        CustomSelect = false;

        NowTopPageKind = eAuction.Fair;
        NotRefreshLeftScroll = false;

        ComeBack = false;
    }
    #endregion

    #region UI Event

    /// <summary>
    /// removeTime is an OLE Automation date, and the time left against the server clock picks a
    /// text. For example, 45 minutes gives 21082, 2 hours 21081, 10 hours 21080, 36 hours 21079, 3
    /// days 21078, and a time already past gives 38315.
    /// </summary>
    public string GetRemoveTime(double removeTime) {
        System.DateTime endTime = System.DateTime.FromOADate(removeTime);

        System.TimeSpan removeDays = endTime.Subtract(Singleton<GData>.Inst.ServerDateTime);

        if (removeDays.TotalMinutes <= 0) {
            return GText.Get(38315);
        }
        else if (removeDays.TotalMinutes < 30) {
            return GText.Get(21083);
        }
        else if (removeDays.TotalMinutes > 30 && removeDays.TotalMinutes < 60) {
            return GText.Get(21082);
        }
        else if (removeDays.TotalMinutes > 60 && removeDays.TotalMinutes < 180) {
            return GText.Get(21081);
        }
        else if (removeDays.TotalMinutes > 180 && removeDays.TotalDays < 1) {
            return GText.Get(21080);
        }
        else if (removeDays.TotalMinutes > 1440 && removeDays.TotalMinutes < 2880) {
            return GText.Get(21079);
        }
        else {
            return GText.Get(21078);
        }
    }

    public void UpdateBuyField(bool success, EUISell id) {
        // Only a successful auction purchase refreshes; failures and other sell IDs do nothing
        // here.
        if (success) {
            if (id == EUISell.Auction) {
                // 刷新拍賣所狀態
                Singleton<UIConsumeSys>.Inst.Send_UIQuery(EUISell.Auction, null);
                Singleton<GMessage>.Inst
                .ShowMessage(EMessageType.Center, GText.Get(28134));

                UI.SwitchUI.InitUI();
            }
        }
    }

    public void BuyField() {
        mFieldPrice = Singleton<UIConsumeSys>.Inst.GetUIConsumerNextPrice(EUISell.Auction);

        // BuyNowCount and BuyMax come from SendRoleCount; once the count reaches the maximum, a
        // box leading to page 83 replaces the purchase confirmation.
        if (BuyNowCount == BuyMax)
            Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(
                GText.Get(210652),
                GText.Get(210504),
                null, 0,
                (go, tagIndex) => UGUIManager.Inst.NextPage(83), 0,
                GText.Get(20802),
                TextAnchor.MiddleCenter
                );

        else {
            ShowBuyBagMessageBox();
        }
    }
    public void SendRoleCount() {
        // Requests the auction role counter; GetBuyFieldCount stores the result when the reply
        // arrives.
        Singleton<RoleCountSys>
            .Inst.Send_RoleCountInfo(
            GUtil.ToUshort(ERoleCount.Auction),
            GetBuyFieldCount);
    }

    private void GetBuyFieldCount(bool success, Dictionary<ushort, sRoleCountInfo> infoAy) {
        // Reads the entry keyed by the auction counter; on failure the previous counts stay.
        if (success) {
            BuyNowCount = infoAy[GUtil.ToUshort(ERoleCount.Auction)].Now;
            BuyMax = infoAy[GUtil.ToUshort(ERoleCount.Auction)].Max;
        }
    }

    private void ShowBuyBagMessageBox() {
        Singleton<GMessage>.Inst
              .ShowMessageBox(GText.Get(21094),
              string.Format(GText.Get(21095), mFieldPrice), null, 0,
              null, 0, string.Empty,
              BuyFieldProtocol, 0,
              string.Empty, TextAnchor.MiddleCenter);
    }

    public void SendRemoveItem() {

        if (MainSelectIdx < 0 ||
            LaunchDataList.Count == 0) {
            return;
        }

        // The bag-full check shows its own box and aborts before the serial of
        // LaunchDataList[MainSelectIdx] is sent with C2GS_AUCTION_20.
        if (Singleton<AuctionSys>.Inst.CheckBagIsFull()) {
            return;
        }

        TPacket.PushDWord(LaunchDataList[MainSelectIdx].SeriaNo);
        GSocket.SendMsg((int)EServiceProtocols.C2GS_AUCTION,
          (int)EAuctionProtocol.C2GS_AUCTION_20, true);
    }

    public void SendLaunchItemProtocol(uint Num) {

        ItemInfo itemInfo = null;
        if (!TryGetItemData(LaunchSelectIdx, ref itemInfo)) {
            return;
        }

        // Fields are pushed in the order the packet carries them: the byte 1, the item's RealIdx,
        // the quantity and LaunchPrice, then sent as C2GS_AUCTION_10.
        TPacket.PushByte(1);
        TPacket.PushDWord((int)itemInfo.RealIdx);
        TPacket.PushDWord(Num);
        TPacket.PushDWord(LaunchPrice);
        GSocket.SendMsg((int)EServiceProtocols.C2GS_AUCTION,
          (int)EAuctionProtocol.C2GS_AUCTION_10, true);
    }

    public void SendInquireItemPage(byte startKind, byte endKind, byte Page) {
        // Browse request for kinds startKind through endKind on the given page.
        TPacket.PushByte(startKind);
        TPacket.PushByte(endKind);
        TPacket.PushByte(Page);
        GSocket.SendMsg((int)EServiceProtocols.C2GS_AUCTION,
          (int)EAuctionProtocol.C2GS_AUCTION_40, true);
    }

    public void SendInquireItem(byte startKind, byte endKind, byte Page, int Count, ushort[] ItemID, uint seriaNo = 0) {
        // Count goes out as one byte, so more than 255 IDs abort the request, and ItemID must hold
        // at least Count entries. With Count 1 and a non-zero serial, the packet holds four bytes,
        // one word and one dword.
        if (Count > 255) {
            return;
        }

        TPacket.PushByte(startKind);
        TPacket.PushByte(endKind);
        TPacket.PushByte(Page);
        TPacket.PushByte((byte)Count);

        for (int i = 0; i < Count; i++) {
            TPacket.PushWord(ItemID[i]);
        }

        // The serial is only appended when non-zero.
        if(seriaNo != 0) {
            TPacket.PushDWord(seriaNo);
        }
        
        GSocket.SendMsg((int)EServiceProtocols.C2GS_AUCTION,
          (int)EAuctionProtocol.C2GS_AUCTION_40, true);
    }

    public void SendBuyItem() {
        // Nothing is sent while no listing is selected or no results are held.
        if (MainSelectIdx < 0 ||
            AuctionDataList.Count == 0) {
            return;
        }

        TPacket.PushDWord(AuctionDataList[MainSelectIdx].SeriaNo);
        GSocket.SendMsg((int)EServiceProtocols.C2GS_AUCTION,
          (int)EAuctionProtocol.C2GS_AUCTION_30, true);
    }

    /// <summary>
    /// 選擇搜尋種類
    /// </summary>
    /// <param name="Kind"></param>
    public void SelectInquireType(int Kind) {

        // Maps a menu kind to a range: 256 gives 101–109, 257 gives 110–115, 151 or above gives
        // 151–254, and anything else a single kind, e.g. 112 gives 112–112. The 256 and 257 tests
        // must come first because both exceed 151.
        if (Kind == GUtil.ToInt(ItemSys.eItemKind.WeaponALL_256)) {
            SendInquireItemPage
               (GUtil.ToByte(ItemSys.eItemKindRange.WeaponRangeStart_101),
               GUtil.ToByte(ItemSys.eItemKindRange.WeaponRangeEnd_109),
               NowInquirePage);
        }
        else if (Kind == GUtil.ToInt(ItemSys.eItemKind.EquipALL_257)) {
            SendInquireItemPage
                (GUtil.ToByte(ItemSys.eItemKindRange.EquipRangeStart_110),
                GUtil.ToByte(ItemSys.eItemKindRange.EquipRangeEnd_115),
                NowInquirePage);
        }
        else if (Kind >= GUtil.ToByte(ItemSys.eItemKindRange.ConsumablesRangeStart_151)) {
            SendInquireItemPage
                (GUtil.ToByte(ItemSys.eItemKindRange.ConsumablesRangeStart_151),
                GUtil.ToByte(ItemSys.eItemKindRange.ConsumablesRangeEnd_254),
                NowInquirePage);
        }
        else {
            SendInquireItemPage(
                System.Convert.ToByte(Kind),
                System.Convert.ToByte(Kind),
                NowInquirePage);
        }
    }




    private void BuyFieldProtocol(GameObject Obj, int Num) {
        // 發送購買協議
        TPacket.SendBufToTemp();
        // TPacket.SendBufToTemp runs first so that Send_UIConsume gets TPacket.TempBuf;
        // UpdateBuyField handles the answer.
        Singleton<UIConsumeSys>.Inst.Send_UIConsume(EUISell.Auction, TPacket.TempBuf, UpdateBuyField);
    }

    private void SendLaunchNoStackItem(GameObject Obj, int Num) {
        // The pop group is hidden first, even if the item lookup below fails.
        UI.SetPopGroup(false);

        ItemInfo itemInfo = null;
        if (!TryGetItemData(LaunchSelectIdx, ref itemInfo)) {
            return;
        }

        // The fee is kept in a field so that CheckUseGoldMoney can compare it again.
        SendLaunchPRICE = LAUNCH_PRICE[itemInfo.ColorLv - 1];

        //不夠錢再繼續架設拍賣  
        if (Singleton<GPlayerData>.Inst.FakeMoney < SendLaunchPRICE) {
            // Quantity 1 is stored here because the CheckUseGoldMoney callback sends mLaunchStack.
            mLaunchStack = 1;
            GFunction
            .NotEnoughHint(ItemSys.eItemValueKind.GoldMoney_1, CheckUseGoldMoney, null);
            return;
        }

        SendLaunchItemProtocol(1);
    }

    private void SendLaunchStackItem(GameObject Obj, int Num) {

        UI.SetPopGroup(false);

        ItemInfo itemInfo = null;
        if (!TryGetItemData(LaunchSelectIdx, ref itemInfo)) {
            return;
        }

        SendLaunchPRICE = LAUNCH_PRICE[itemInfo.ColorLv - 1];

        //不夠錢再繼續架設拍賣  
        if (Singleton<GPlayerData>.Inst.FakeMoney < SendLaunchPRICE) {
            GFunction
            .NotEnoughHint(ItemSys.eItemValueKind.GoldMoney_1, CheckUseGoldMoney, null);
            return;
        }

        SendLaunchItemProtocol(System.Convert.ToUInt32(mLaunchStack));
    }
    private ushort SendLaunchPRICE;
    /// <summary>
    /// Runs after FakeMoney alone fell short: the listing is sent if FakeAndGoldMoney covers
    /// SendLaunchPRICE; otherwise the gold shortage hint appears.
    /// </summary>
    private void CheckUseGoldMoney(GameObject obj, int Num) {

        if (Singleton<GPlayerData>.Inst.FakeAndGoldMoney < SendLaunchPRICE) {
            GFunction
         .NotEnoughHint(ItemSys.eItemValueKind.GoldMoney_2, null, null);
            return;
        }

        SendLaunchItemProtocol(System.Convert.ToUInt32(mLaunchStack));
    }
    #endregion

    #region ScrollRectSys Interface Function


    public void SetLeaderTitle(UnityEngine.Events.UnityAction callBcak, int rootIdx, int subKind) {
        // Rebuilds the menu as collapsed root rows only, calls callBcak so the scroll can read the
        // new list, then starts PreSelect.
        if (NotRefreshLeftScroll) {
            return;
        }

        mTitleList.Clear();
        sLeaderTitle idea;
        idea = new sLeaderTitle();

        for(int i = 0; i < mRootList.Count; i++) {
            // The FindIndex guard keeps one row per root kind.
            int rootIdx2 = mTitleList.FindIndex(x =>
                       x.TitleKind == ELeaderTitleKind.Root &&
                       x.Value1 == mRootList[i].RootKind);

            if (rootIdx2 == -1) {
                idea.TitleKind = ELeaderTitleKind.Root;
                idea.Value1 = mRootList[i].RootKind;
                idea.Value2 = false;
                idea.Name = GText.Get(mRootList[i].Name);
                idea.Click = RootClick;

                mTitleList.Add(idea);
            }
        }

        callBcak();
        // Any consumable kind is reduced to 151, the only sub under the consumables root, so that
        // PreSelect can find its row; e.g. 160 becomes 151.
        if (subKind != GUtil.ToInt(ItemSys.eItemKind.WeaponALL_256)
            && subKind != GUtil.ToInt(ItemSys.eItemKind.EquipALL_257)
            && Singleton<ItemSys>.Inst.CheckKindRange(
                    System.Convert.ToByte(subKind),
                    ItemSys.eItemKindRange.ConsumablesRangeStart_151, 
                    ItemSys.eItemKindRange.ConsumablesRangeEnd_254)) {
            subKind = GUtil.ToUshort(ItemSys.eItemKindRange.ConsumablesRangeStart_151);
        }
        CoroutineMgr.StartCoroutineEx(PreSelect(rootIdx,subKind));
    }

    public void RootClick(GameObject go, ushort kind, bool isOpen) {
           
        // Clicks are ignored while the scroll is locked.
        if (UI.GetLeftKindScroll.IsLock) {
            return;
        }

        // 找到正確指標
        int TitleListRootIdx = mTitleList.FindIndex(x =>
            x.TitleKind == ELeaderTitleKind.Root && x.Value1 == kind);

        if (TitleListRootIdx == -1) {
            return;
        }

        // 子目錄數量
        int SubCount = 0;

        sLeaderTitle titleTemp;
        titleTemp = new sLeaderTitle();

        titleTemp = mTitleList[TitleListRootIdx];
        // isOpen is the row's state before the click, so the stored flag is flipped.
        titleTemp.Value2 = (isOpen) ? false : true;
        mTitleList[TitleListRootIdx] = titleTemp;

        // 如果大類沒開啟，開啟
        if (!isOpen) {
            // A closed root gets its subs inserted right after it, and the scroll is told how many
            // units were added.
            for (int i = 0; i < mSubList.Count; i++) {
                if (mSubList[i].RootKind == kind) {
                    titleTemp.TitleKind = ELeaderTitleKind.Sub;
                    titleTemp.Value1 = mSubList[i].SubKind;
                    titleTemp.Value2 = (LeftSelectKind == mSubList[i].SubKind) ? true : false;
                    titleTemp.Name = GText.Get(mSubList[i].Name);
                    titleTemp.Click = SubClick;

                    mTitleList.Insert(TitleListRootIdx + 1, titleTemp);

                    SubCount++;
                }
            }

            UI.GetLeftKindScroll.InsertUnit(go, SubCount,null);
        }
        // 關閉，則移除子目錄
        else {
            // Removal stops at the first non-Sub row, which is the next root; i-- keeps the index
            // on the row that moved up.
            for (int i = TitleListRootIdx + 1; i < mTitleList.Count; i++) {

                if (mTitleList[i].TitleKind == ELeaderTitleKind.Sub) {
                    mTitleList.RemoveAt(i);
                    i--;
                    SubCount++;
                }
                else {
                    break;
                }
            }

            UI.GetLeftKindScroll.RemoveUnit(go, SubCount,null);
        }
    }

    public void SubClick(GameObject go, ushort id, bool isSelect) {
        // Clicking a sub that is already selected does nothing.
        if (isSelect) {
            return;
        }

        if (UI.GetLeftKindScroll.IsLock) {
            return;
        }

        sLeaderTitle titleTemp;
        titleTemp = new sLeaderTitle();

        // 修改列表中資訊
        for (int i = 0; i < mTitleList.Count; i++) {
            if (mTitleList[i].TitleKind == ELeaderTitleKind.Sub) {
                titleTemp = mTitleList[i];
                // Only the clicked sub is marked as selected; every other sub is cleared.
                titleTemp.Value2 = (mTitleList[i].Value1 == id) ? true : false;

                mTitleList[i] = titleTemp;
            }
        }

        LeftSelectKind = id;

        // 全新搜索開始頁數為 0
        ResetNowInquirePage();

        // The custom single-item inquiry replaces the kind browse once, then the flag is cleared.
        if (CustomSelect) {
            SendInquireItem(
                System.Convert.ToByte(SubKind),
                System.Convert.ToByte(SubKind),
                0,
                1,
                new ushort[1] { mCustomAuctionData.ItemData.ID },
                mCustomAuctionData.SeriaNo);
            CustomSelect = false;
        }
        else {
            SelectInquireType(LeftSelectKind);
        }

        UI.GetLeftKindScroll.RefreshData();
    }

    public int GetTitleListCount() {
        return mTitleList.Count;
    }

    public sLeaderTitle GetLeaderTitle(int idx) {
        // Out-of-range indices give a default sLeaderTitle rather than throwing.
        if (idx >= 0 && idx < mTitleList.Count) {
            return mTitleList[idx];
        }
        else {
            return default(sLeaderTitle);
        }
    }

    /// <summary>
    /// Replays the user's clicks. It first clicks the root row whose scroll index equals rootIdx,
    /// which works because the menu holds only root rows at that point, then clicks the sub row
    /// whose kind is subKind.
    /// </summary>
    IEnumerator PreSelect(int rootIdx = 0,int subKind = 0) {

        if (mTitleList.Count == 0) {
            yield break;
        }

        if (rootIdx >= mSubList.Count)
        {
            yield break;
        }

        var titles = UI.GetLeftKindScroll.GetComponentsInChildren<AuctionKindUnit>();
        if (titles == null || titles.Length == 0)
        {
            yield break;
        }

        for (int i = 0; i < titles.Length; i++)
        {
            if (titles[i].Unit.activeSelf && titles[i].Index == rootIdx)
            {
                mTitleList[rootIdx].Click(titles[i].Unit, mTitleList[rootIdx].Value1, mTitleList[rootIdx].Value2);
                break;
            } 
        }

        // Waits for the scroll to unlock after the root click, then reads the units again because
        // the inserted subs changed them.
        yield return CoroutineUtil.WaitBool(() => !UI.GetLeftKindScroll.IsLock);
        titles = UI.GetLeftKindScroll.GetComponentsInChildren<AuctionKindUnit>();

        sLeaderTitle firstSub = default(sLeaderTitle);
        for (int i = 0; i < mTitleList.Count; i++)
        {
            if (mTitleList[i].TitleKind == ELeaderTitleKind.Sub)
            {
                if (mTitleList[i].Value1 == subKind)
                {
                    firstSub = mTitleList[i];
                    break;
                }
            }
        }
        if (firstSub.TitleKind == ELeaderTitleKind.Sub)
        {
            for (int i = 0; i < titles.Length; i++)
            {
                var aucKind = mTitleList.FindIndex(x => x.Value1 == firstSub.Value1);
                if (titles[i].Unit.activeSelf &&
                    titles[i].Index == aucKind)
                {
                    firstSub.Click(titles[i].Unit, firstSub.Value1, firstSub.Value2);
                    break;
                } 
            }
        }
    }

    #endregion
}
