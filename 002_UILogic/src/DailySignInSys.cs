/*
 * Keeps the monthly daily sign-in reward list and the player's progress through it, and sends the
 * sign-in requests. Loading runs as a chain of callbacks: LoadSignInData asks ActiveSys for the
 * sign-in activity, ActiveUpdateCallback rebuilds signInDataList from the prize table and requests
 * two role counters, RoleCountCallback works out the current day and marks each entry as claimed,
 * claimable today or retroactive, and UIQueryCallback fetches the retroactive price and refreshes
 * the sign-in window if it is visible. The counter ids stored in the first callback are read in
 * the second, so the steps only work in this order. VIP level changes and player fix notifications
 * both restart the chain.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DailySignInSys : Singleton<DailySignInSys>, IWatcher<UpdateVipLvEvent>, IWatcher<sFixPlayerNotify>{

    /// <summary>
    /// Set by BindingUI on every call; the `as` cast leaves it null when the looked-up component is
    /// not a UI087_DailySignIn.
    /// </summary>
    UI087_DailySignIn DailySignInUI;

    /// <summary>
    /// Gates the D.error and D.log trace lines throughout this class; Init sets it back to false.
    /// </summary>
    public bool IsDebugMode = false;
    public bool HidePopup = false;

    public const int SIGNIN_ONE_ROW_NUM = 7;

    /// <summary>
    /// Counter ids taken from the activity's ValueAy[1] and ValueAy[2]. They are the keys of the
    /// RoleCountInfo request and of the dictionary that comes back, and the byte cast keeps only
    /// their low 8 bits.
    /// </summary>
    private byte SignInCountIdx;
    private byte SignInRetroactiveIdx;
    public int Day;
    public string DailySignInTitle { get; private set; }
    /// <summary>
    /// MonthTargetItem reads list position 27, the 28th entry.
    /// </summary>
    private const int MONTH_TARGET_INDEX = 28;
    /// <summary>
    /// Set to this month's sign-in count. Because list positions follow day order, this is the
    /// index of the next unclaimed entry: entries below it are claimed, and the entry at it is
    /// either today's claim or the retroactive one.
    /// </summary>
    private int NEWEST_TARGET_INDEX;
    /// <summary>
    /// 此列表序號與下標吻合
    /// </summary>
    private List<SignInData> signInDataList = new List<SignInData>();
    
    public bool SwornSignInOpen = false;

    /// <summary>
    /// 觸發廣播自動輕UI，如有需要請搜尋'廣播'
    /// </summary>
    public bool BindingUI() {
        // Returns whether the sign-in window component could be found, so callers can touch
        // DailySignInUI only when this is true.
        DailySignInUI = MonoSingleton<UGUIManager>.Inst.GetUIComponent((int)UIType.DailySignInUI) as UI087_DailySignIn;
        return DailySignInUI != null;
    }

    /// <summary>
    /// Seeds 31 placeholder entries with item ids 1 to 31, so the list has data before the server
    /// answers. Each placeholder still runs the ItemID setter's item lookup. It also registers for
    /// both notifications that trigger a reload.
    /// </summary>
    protected override void Init() {
        base.Init();
        //最多31天，月表格31 年表格43(12月31 1月30)
        for (int i = 1; i <= 31; i++)
            signInDataList.Add(new SignInData { ItemID = (ushort)i, Amount = i.ToString() } );
        IsDebugMode = false;
        // The casts pick which IWatcher registration is made, because this class implements two
        // IWatcher interfaces.
        Singleton<NotifyManager>.Inst.Register((IWatcher<UpdateVipLvEvent>)this);
        Singleton<NotifyManager>.Inst.Register((IWatcher<sFixPlayerNotify>)this);
        if (IsDebugMode) D.error(" #269--------------- DailySignInSys Init ");
    }
    /// <summary>
    /// 簽到奬勵 42 -> 天數索引
    /// </summary>
    /// <returns></returns>
    public int GetSignInDataCount() {
        // Holds 31 before the first load. After a load it is the number of days in the month, less
        // any days with a zero prize id.
        return this.signInDataList.Count;
    }
    public SignInData GetSignInData(int listIdx) {
        // An out-of-range index is logged and returns null, so callers must check for null.
        if (listIdx < 0 || listIdx >= signInDataList.Count) {
            D.error("GetSignInData ListIdx Error");
            return null;
        }
        return signInDataList[listIdx];
    }

    public void LoadSignInData() {
        if (IsDebugMode) D.error(" #258-------------------- LoadSignInData ServerTime = {0}  Month = {1}", Singleton<GData>.Inst.ServerDateTime, Singleton<GData>.Inst.ServerDateTime.Month);
        // Each load resets the progress to 0 of 75, so SwornSignInAmount reads 0 after it.
        SwornSignInCurrent = 0;
        SwornSignInMax = 75;
        // Asynchronous; the result arrives in ActiveUpdateCallback, which drives the rest of the
        // load.
        Singleton<ActiveSys>.Inst.Send_UpdateActive((ushort)ActiveType.ACTIVE_SIGN, ActiveUpdateCallback);
    }

    public void ActiveUpdateCallback(bool success, ActivePackage activePackage) {
        if (success) {
            sActData actData = activePackage.GetActData();
            // The month number shown in the title comes from the activity's start date, not from
            // server time.
            DailySignInTitle = string.Format(GText.Get(21018u), GFunction.GetNumberText(activePackage.GetActStart().Month));
            // ValueAy[0] is a flag id, and the player's flag tells whether today's reward has been
            // taken. The main-UI hint below reads this value, so it must be set first.
            IsTodayAlreadyGet = Singleton<GPlayerData>.Inst.CheckFlagAy((ushort)actData.ValueAy[0]);
            SwitchMainUIDailySignInHint();
            SignInCountIdx = (byte)actData.ValueAy[1];
            SignInRetroactiveIdx = (byte)actData.ValueAy[2];
            if (IsDebugMode) D.error(" #257--------------- ActiveUpdateCallback  -----------------------1111 sign1 = {0} sign2 = {1} 每日領獎所引 = {2} 每日領獎日清標記 = {3}", SignInCountIdx, SignInRetroactiveIdx, actData.ValueAy[0], IsTodayAlreadyGet);
            sActPrizeInfo[] prizeInfoAy = activePackage.GetPrize().InfoAy;
            //月表格長度
            int length = (Singleton<GData>.Inst.ServerDateTime.Day == 1 && Singleton<GData>.Inst.ServerDateTime.Hour < 6) ?
                /*上個月格式, 簽到0點->6點區間會判斷為上個月 == 需要取得上個月最後一天 31天不固定*/
                DateTime.DaysInMonth(Singleton<GData>.Inst.ServerDateTime.AddDays(-1).Year, Singleton<GData>.Inst.ServerDateTime.AddDays(-1).Month) :
                DateTime.DaysInMonth(Singleton<GData>.Inst.ServerDateTime.Year, Singleton<GData>.Inst.ServerDateTime.Month);
            // The length above follows the same 06:00 day boundary that RoleCountCallback uses.
            // Server time March 1 03:00 counts as February and gives 28 or 29 entries, while March
            // 1 07:00 gives 31. The list is cleared and then rebuilt in day order.
            signInDataList.Clear();
            for (int i = 0; i < length; i++) {
                // prizeInfoAy must hold at least `length` entries, or this indexing throws.
                sActPrizeInfo prizeInfo = prizeInfoAy[i];
                // A day whose prize id is zero gets no entry. Later list positions then shift
                // down, and DayIndex still keeps the day index i.
                if (prizeInfo.PrizeID == 0)
                    continue;
                SignInData data = new SignInData();
                sPrizeType prize = Singleton<GData>.Inst.GetPrize(prizeInfo.PrizeID);
                // The first reward is the one displayed. Assigning ItemID also resolves the item
                // and its role data.
                data.ItemID = prize.Reward[0].ItemID;
                data.Amount = prize.Reward[0].Num.ToString();
                // The VipLimit setter derives IsDoubleReward, CanGetDoubleReward and GetDoubleInfo
                // from this value and the current VIP level.
                data.VipLimit = (int)prizeInfo.Value;
                data.DoubleRewardFlag = prizeInfo.PrizeFlag;
                // Counts the rewards with a nonzero item id. For rewards [A, B, 0] the count is 2,
                // so CanChangePrize is true, while a single reward gives false.
                int sizeOfPrize = prize.Reward.Length, countOfPrize = 0;
                for (int n = 0; n < sizeOfPrize; n++)
                    if (prize.Reward[n].ItemID != 0)
                        countOfPrize++;
                data.CanChangePrize = (countOfPrize > 1);
                data.DayIndex = i;                
                signInDataList.Add(data);                
            }
            if (IsDebugMode) D.error(" #256--------------- ActiveUpdateCallback  ----------------------取得簽到次數 & 補簽到次數");
            // Both counters are requested together, and RoleCountCallback receives them keyed by
            // these same ids.
            Singleton<RoleCountSys>.Inst.Send_RoleCountInfo(new ushort[] { SignInCountIdx, SignInRetroactiveIdx }, RoleCountCallback);

        }
    }
    /// <summary>
    /// 本月已簽到次數
    /// </summary>
    public int MonthAlreadySignCount { get; private set; }
    /// <summary>
    /// 本月未簽到次數
    /// </summary>
    public int MonthRetroactiveCount { get; private set; }
   
    /// <summary>
    /// Turns the two counters into the claimed count and the remaining retroactive uses, finds
    /// today's day number, and sets the per-entry flags. It then starts the price query. A counter
    /// missing from the result keeps its previous value.
    /// </summary>
    private void RoleCountCallback(bool success, Dictionary<ushort, sRoleCountInfo> infoAy) {
        if (IsDebugMode) D.error(" #255--------------- Get  RoleDWordCountCallback ----result = {0}", success);
        if (success) {
            if (IsDebugMode) D.error(" Get  RoleDWordCountCallback DATA  2575 --------------- ActiveUpdateCallback  -----------------------2222");
            sRoleCountInfo countInfo;
            if (infoAy.TryGetValue(SignInCountIdx, out countInfo)) {
                // Now is the number of sign-ins this month, and it also becomes the index of the
                // next entry.
                MonthAlreadySignCount = countInfo.Now;  
                NEWEST_TARGET_INDEX = countInfo.Now;                
                if (IsDebugMode) D.error(" Get  RoleDWordCountCallback DATA  3096 ------------- 簽到次數 = {0}", countInfo.Now);
            }
            if (infoAy.TryGetValue(SignInRetroactiveIdx, out countInfo)) {                
                // Remaining retroactive uses are Max minus Now; for example Max 3 and Now 1 leave
                // 2.
                MonthRetroactiveCount = countInfo.Max - countInfo.Now; //補登次數                
                if (IsDebugMode) D.error(" Get  RoleDWordCountCallback DATA  3097 ------------- 補簽次數 = {0}  最大可補簽 = {1}", countInfo.Now, countInfo.Max);
            }
            //從半夜0點至早上6點取得前一天日期
            Day = Singleton<GData>.Inst.ServerDateTime.Day;
            // Before 06:00, the day counts as the previous day. At March 5 03:00, Day is 4. At
            // March 1 03:00, sixTime steps back one day, so Day becomes the last day of February.
            DateTime sixTime = new DateTime(Singleton<GData>.Inst.ServerDateTime.Year, Singleton<GData>.Inst.ServerDateTime.Month, Singleton<GData>.Inst.ServerDateTime.Day, 6, 0, 0);
            if (Singleton<GData>.Inst.ServerDateTime < sixTime) {
                if (Day == 1) {
                    sixTime = sixTime.AddDays(-1);
                    Day = sixTime.Day;
                } else {
                    Day = Day - 1;
                }
            }
            //可以補簽 = 當日已領獎(先處理當日簽到) & 有補簽次數 & 簽到資料中只有小於領獎日的資料表 &   **排除本月需要領獎的log
            //本月 有補簽次數 &
            HasRetroactiveSignIn = IsTodayAlreadyGet && NEWEST_TARGET_INDEX < Day;            
            // Only the remaining quota decides this. SendRetroactiveSignIn checks it before
            // spending.
            CanRetroactiveSignIn = MonthRetroactiveCount > 0;
            int count = signInDataList.Count;
            for (int i = 0; i < count; i++) {
                SignInData data = signInDataList[i];
                data.IsRetroactiveSignInDay = false;
                //補簽
                if (HasRetroactiveSignIn && i == NEWEST_TARGET_INDEX) {
                    // Only the next entry can be the retroactive one. The flag is cleared again
                    // when quota remains but the count already equals Day.
                    data.IsRetroactiveSignInDay = true;
                    //只剩本月領獎才需將可補簽物件關閉
                    if (MonthRetroactiveCount > 0 && MonthAlreadySignCount == Day)
                        data.IsRetroactiveSignInDay = false;
                }
                data.IsCurrentSignInDay = false;
                // Both this flag and the retroactive one depend on IsTodayAlreadyGet, which they
                // read with opposite values. So the next entry is today's claim before today is
                // taken, and can only become retroactive after.
                if (!IsTodayAlreadyGet && i == NEWEST_TARGET_INDEX)
                    data.IsCurrentSignInDay = true;
                // Every entry before the next index counts as claimed. For 7 sign-ins, entries 0
                // to 6 are marked.
                data.IsAlreadyGet = (i < NEWEST_TARGET_INDEX);
                
                if (data.IsAlreadyGet) {
                    // IsGetDoubleReward picks which of the two text ids a claimed entry shows.
                    if (!data.IsGetDoubleReward())
                        data.GetRewardInfo = GText.Get(210470u);
                    else
                        data.GetRewardInfo = GText.Get(38131u);
                }
            }
            // Next step in the load chain: fetch the retroactive price, which then refreshes the
            // window.
            Send_UIQuery_GetCost();	
        } else {
            D.error("On DailySignInSys RoleDWordCountCallback Error");
        }
    }
    private void Send_UIQuery_GetCost() {
        Singleton<UIConsumeSys>.Inst.Send_UIQuery(EUISell.RetroactiveSignIn, UIQueryCallback);
    }
    private void UIQueryCallback(bool success, EUISell[] id) {
        if (success) {
            // The price is stored only when the first returned id is the retroactive sell type.
            // Otherwise the previous cost stays.
            if (id[0] == EUISell.RetroactiveSignIn)
                RetroactiveCost = (int)Singleton<UIConsumeSys>.Inst.GetUIConsumerNextPrice(EUISell.RetroactiveSignIn);
            if (IsDebugMode) D.error(" #275--------------- GUIQueryCallback ---- cost = {0} id = {1}  size = {2}", RetroactiveCost, id[0], id.Length);
            // The window is redrawn only when it can be found and is visible. Otherwise it shows
            // the new data the next time it is drawn.
            if (BindingUI()) {
                if (IsDebugMode) D.error("UI Exist ================================== DailySignInUI ================isVisible = {0}", MonoSingleton<UGUIManager>.Inst.IsUIVisible((int)UIType.DailySignInUI));
                if (MonoSingleton<UGUIManager>.Inst.IsUIVisible((int)UIType.DailySignInUI)) {
                    DailySignInUI.RefreshUIView();
                }
            }
        } else {
            D.error("On DailySignInSys UIQueryCallback Error");
        }
    }
    /// <summary>
    /// 取得本月最後次數道具
    /// </summary>
    public SignInData MonthTargetItem
    {
        // Always reads list position 27, whatever the current list length is.
        get {
            /*最後本月次數道具*/
            return signInDataList[MONTH_TARGET_INDEX - 1];
        }
    }
    /// <summary>
    /// 最近簽到的道具 - 1號以前本月最後一天道具，其餘為簽到當月次數道具
    /// </summary>
    public SignInData NewestItemData {
        get {
            // When every entry has been claimed, the next index equals the list size, so the last
            // entry is returned. For example, 30 entries with 30 sign-ins returns index 29.
            if (NEWEST_TARGET_INDEX == signInDataList.Count)
                return signInDataList[NEWEST_TARGET_INDEX - 1];
            return signInDataList[NEWEST_TARGET_INDEX];
        }
    }
    /// <summary>
    /// 今日是否已完成領獎
    /// </summary>
    public bool IsTodayAlreadyGet { get; private set; }
    /// <summary>
    /// 是否可以補簽 - 當日已領獎 & 有補簽次數 & 簽到資料中只有小於領獎日的資料表
    /// </summary>
    public bool HasRetroactiveSignIn { get; private set; }
    /// <summary>
    /// 是否可以補簽 - 有補簽次數 & 簽到資料中只有小於領獎日的資料表
    /// </summary>
    public bool CanRetroactiveSignIn { get; private set; }

    /// <summary>
    /// 補簽價格
    /// </summary>
    public int RetroactiveCost { get; private set; }
    /// <summary>
    /// 折返
    /// </summary>
    public int SwornSignInMax { get; private set; }
    /// <summary>
    /// 折返
    /// </summary>
    public int SwornSignInCurrent { get; private set; }
    /// <summary>
    /// 累積簽到領取文字訊息
    /// </summary>
    public string SwornSignInAmountInfo
    {
        // Text id 21283 is formatted with the current accumulated count.
        get { return string.Format(GText.Get(21283u), SwornSignInCurrent); }
    }
    public float SwornSignInAmount
    {
        // Both values are converted to float before dividing, so integer division cannot truncate
        // the ratio; 15 of 75 gives 0.2.
        get { return (SwornSignInCurrent * 1.0f) / (SwornSignInMax * 1.0f); }
    }
    public void SendTodaySignIn() {
        if (IsDebugMode) D.log(" #129--------------- SendTodaySignIn");
        // SendNextSignIn pushes the same leading value plus an index byte, and calls SendMsg with
        // 4 instead of 3 as its second argument.
        TPacket.PushWord(1);
        GSocket.SendMsg(15, 3, true, null);
    }
    public void SendRetroactiveSignIn() {
        if (IsDebugMode) D.log(" #125--------------- SendRetroactiveSignIn");
        // Only allowed while uses remain. UIConsumeSys then does both the spending and the send.
        if (CanRetroactiveSignIn) {   //花費物品及送封包交由consumeSys
            Singleton<UIConsumeSys>.Inst.Send_UIConsume(EUISell.RetroactiveSignIn);
        } else {
            D.log(" No Retroactive Quota To Use .");
        }
    }
    public void SendNextSignIn(byte idx) {
        if (IsDebugMode) D.log(" #129--------------- SendTodaySignIn");
        TPacket.PushWord(1);
        TPacket.PushByte(idx);
        GSocket.SendMsg(15, 4, true, null);
    }

    #region  IWatcher<UpdateVipLvEvent> 
    /// <summary>
    /// Reloading is needed because CanGetDoubleReward is fixed from the VIP level at the time each
    /// entry is built.
    /// </summary>
    void IWatcher<UpdateVipLvEvent>.OnStateChange(UpdateVipLvEvent state) {
        if (IsDebugMode) D.error(" #264--------------- IWatcher OnStateChange ---------VIP Lv變更 舊: {0}  新: {1}", state.oldLv, state.newLv);
        LoadSignInData();
    }

    void IWatcher<sFixPlayerNotify>.OnStateChange(sFixPlayerNotify state) {        
        LoadSignInData();
    }
    #endregion

    /// <summary>
    /// Shows the main-UI dot while today's reward is still unclaimed. It does nothing when the main
    /// UI component cannot be found.
    /// </summary>
    private void SwitchMainUIDailySignInHint() {
        if (IsDebugMode) D.error(" #364--------------- SwitchMainUIDailySignInHint --------- 執行檢查MainUI簽到Hint ");
        UI002_Main ui002 = MonoSingleton<UGUIManager>.Inst.GetUIComponent((int)EUINum.MainUI) as UI002_Main;
        if (ui002 != null) {
            Singleton<HintSys>.Inst.showDailySignDot = !IsTodayAlreadyGet;
            Singleton<HintSys>.Inst.Refresh_G_RightDot();
            ui002.mDailySignDot.SetActive(Singleton<HintSys>.Inst.showDailySignDot);
        }
    }
}

/// <summary>
/// One day's reward entry. Its setters compute the derived display fields at the moment a value is
/// assigned, so later changes to player data are not reflected until the entry is rebuilt.
/// </summary>
public class SignInData {
    /// <summary>
    /// 當月簽到陣列索引
    /// </summary>
    public int DayIndex;   
    private ushort _itemID;
    public ushort ItemID {
        get { return _itemID; }
        set { _itemID = value;
            SignInItem = Singleton<GData>.Inst.GetItemType(_itemID);
            // IsRole depends on two kind codes of the item. When it is true, the first base
            // value's UpBound is the warrior id used for RoleID and warType.
            IsRole = ( SignInItem.Kind == 116 && SignInItem.BaseValueAy[0].Kind == 1 );
            RoleID = IsRole ? SignInItem.BaseValueAy[0].UpBound : (ushort)0;
            // warType is set only for role items. Elsewhere it is read only when IsRole is true.
            if (IsRole) warType = Singleton<GData>.Inst.GetWarriorData(SignInItem.BaseValueAy[0].UpBound);
        }
    }
    private int _vipLimit;
    public int VipLimit {
        get { return _vipLimit; }
        set { _vipLimit = value;
            // A limit of zero or less means no double reward. The VIP check and the text are
            // computed regardless of that.
            IsDoubleReward = _vipLimit > 0;
            CanGetDoubleReward = Singleton<GPlayerData>.Inst.VipLv >= _vipLimit;
            GetDoubleInfo = string.Format(GText.Get(21022u), _vipLimit.ToString());
        }
    }
    private ushort _doubleRewardFlag;
    public ushort DoubleRewardFlag {
        get { return _doubleRewardFlag; }
        set { _doubleRewardFlag = value;  }
    }

    public bool IsDoubleReward;     
    public bool CanGetDoubleReward; 
    public sItemType SignInItem;
    public string Amount;
    public string GetDoubleInfo;
    public string GetRewardInfo;

    public bool CanChangePrize;

    /// <summary>
    /// 補簽
    /// </summary>
    public bool IsRetroactiveSignInDay;
    /// <summary>
    /// 領取
    /// </summary>
    public bool IsCurrentSignInDay;
    /// <summary>
    /// 已領取
    /// </summary>
    public bool IsAlreadyGet;

    public bool IsRole;
    public ushort RoleID;
    /// <summary>
    /// Returns a new three-element array on every read, and the third element is always zero. Role
    /// items use the warrior's skeleton and first evolution module. Other items use two fixed ids.
    /// </summary>
    public ushort[] GetRoleModelInfo
    {
        get {
            ushort[] models = new ushort[3];
            if (IsRole) {
                models[0] = warType.Skeleton;
                models[1] = warType.EvoModule[0];
                return models;
            } else {
                models[0] = 50001;
                models[1] = 10003;
                return models;
            }
        }
    }
    sWarriorType warType;
    /// <summary>
    /// Falls back to the item's own name when the entry is not a role item.
    /// </summary>
    public uint GetWarriorName {
        get {
            if (IsRole) return warType.Name;
            return SignInItem.Name;
        }
    }
    /// <summary>
    /// For role items this is the warrior's rank. Otherwise it is the item's color level.
    /// </summary>
    public byte GetWarriorLV {
        get {
            if (IsRole) return warType.Rank;
            return SignInItem.ColorLv;
        }
    }

    /// <summary>
    /// Counts as taken when there is no double reward or no flag id. Otherwise the player's flag
    /// decides.
    /// </summary>
    public bool IsGetDoubleReward() {
        if (!IsDoubleReward) return true;
        if (DoubleRewardFlag == 0) return true;
        return Singleton<GPlayerData>.Inst.CheckFlagAy(DoubleRewardFlag);
    }
}


/// <summary>
/// Carries the old and new VIP levels to the watchers; DailySignInSys only logs them and reloads.
/// </summary>
public class UpdateVipLvEvent {
    public uint oldLv;
    public uint newLv;
    public UpdateVipLvEvent(uint oldLv, uint newLv) {
        this.oldLv = oldLv;
        this.newLv = newLv;
    }
}
