/*
 * Builds the recharge store list and the staged first-purchase event data that the Purchase and
 * FirstPurchase screens read, and tracks three recharge-reward activities. InitData loads the
 * config cash-flow rows for NowVersion into mCashFlowDataDic once and collects the
 * small-month-card counter ids. It then asks ActiveSys for activity 17 and for the reward
 * activities. The activity-17 reply (GetPurchaseData) reads the event step and then fills
 * FirstpurchaseData, mResultDataDic and mResultList and updates the main screen button. It does
 * this either at once or after fetching PlayFab time counts and then server role counts. The
 * month-card checks index the two counter dictionaries directly, so counts must be held before a
 * small-month-card row is evaluated. The Refresh methods rerun the same chain only while the
 * matching screen is visible, and Clear resets the cached config so the next InitData reloads it.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using System.Diagnostics;

/// <summary>
/// 购买系统
/// </summary>
public class PurchaseSys : Singleton<PurchaseSys>
{
    /// <summary>
    /// Selects how OpenPurchase and OpenFirstPurchase show their screen, through
    /// UGUIManager.NextPage or UGUIManager.OpenUI.
    /// </summary>
    public enum eOpenKind
    {
        NextPage,               /// UI开启新页方式
        OpenUI,                 /// UI塞入某一堆栈下
    }

    /// <summary>
    /// Values match the byte Kind column of cash-flow rows and are compared through GUtil.ToByte.
    /// Normal() leaves out both month-card kinds, the discount small card and GrowUpPlan.
    /// OncePurchase rows get their state from a player flag instead of the double-bonus rules.
    /// </summary>
    public enum ePurchaseKind
    {
        Normal = 0,             /// 一般的充值方案
        BigMonthCard = 1,       /// 大月卡方案
        SmallMonthCard = 2,     /// 小月卡方案
        DiscountSmallMothCard = 3, /// 折扣小月卡方案
        LimitedPurchase = 4,    /// 限购(废弃)
        OncePurchase = 5,       /// 首购(EX：帐号绑定)
        GrowUpPlan = 6,         /// 成长计划
    }

    /// <summary>
    /// Compared with the Version column of cash-flow rows through NowVersion; InitCashFlowDataDic
    /// keeps only rows whose Version equals NowVersion.
    /// </summary>
    enum eVersion
    {
        AnyVersion = 0,         /// 不分版本
        Android = 1,            /// 安卓
        IOS = 2,                /// IOS
        IOSubmittal = 3,        /// iPad专用包
        Other = 4,              /// 包含AppStore和RT平台
    }

    public const byte ROLE_COUNT_IDX = 0;                           /// 四个刷新勇者名单Idx
    public const byte ROLE_TIME_COUNT_IDX = 1;                      /// Play Fab月卡时间Idx
    public const byte ACTPURCHASE_TEXT_IDX = 8;                     /// 首赠活动默认字提示(活动标题)
    public const byte ONE_ROW_NUM = 2;                              /// 每一行显示2商品
    public const string RAW_IMAGE_DEFAULT = "T_008";                /// 默认显示勇者

    /// <summary>
    /// Size of FirstPurchaseAy and the number of prize slots InitFirstPurchaseData scans for each
    /// step.
    /// </summary>
    private const byte MAX_PRIZE_NUM = 4;                           /// 首赠活动最大购买数
    private const byte MAX_NUM = 8;                                 /// 充值活动最大数
    /// <summary>
    /// Key of the recharge event in the GData activity table; InitActData looks it up to fill
    /// mActData.
    /// </summary>
    private const byte PURCHASE_ACT_IDX = 17;                       /// 充值活动Index
    private const byte ActPrize_Start = 0;                          /// 开始值
    private const byte ActPrize_End = 4;                            /// 结束值

    #region 公开属性
    /// <summary>
    /// Set from ActivePackage.CanPlay(true) on each successful recharge-activity reply; it keeps
    /// its last value when a reply fails.
    /// </summary>
    public bool PurchaseActFlag;
    /// <summary>
    /// iPad 专用包
    /// </summary>
    public bool IOSSubmittal { get { return mIOSSubmittal; } }
    /// <summary>
    /// 充值项目数量
    /// </summary>
    public int DataCount { get { return mResultDataDic.Count; } }
    /// <summary>
    /// 活动ID;
    /// </summary>
    public ushort ActID { get { return mActData.ActID; } }
    /// <summary>
    /// 是否是首次购买
    /// </summary>
    public bool IsFirstPurchase { get { return mNowStep == 0; } }
    /// <summary>
    /// 首次购买活动标题
    /// </summary>
    public string ActPurchaseTitle { get { return FirstpurchaseData.Title; } }
    /// <summary>
    /// 是否结束活动
    /// </summary>
    private bool mActOver { get { return mNowStep + 1 > mTotalPurchaseCount; } }
    /// <summary>
    /// 现在活动商品要显示的版本(ios、android、other)
    /// </summary>
    public int NowVersion { get { return GUtil.ToInt(eVersion.Android); } }
    /// <summary>
    /// 购买的结果数据
    /// </summary>
    public struct sPurchaseData
    {
        //Store面板的Index
        public ushort Idx;
        //充值代码
        public ushort CashFlowIdx;
        // 品項名稱
        public string Name;
        // 販賣內容
        public string Info;
        // 價錢字串
        public string PriceStr;
        // 建議販賣
        public string SuggestInfo;
        // 價錢
        public int Price;
        // 畫像編號
        public ushort PicNo;
        // 特典編號
        public ushort PrizeNo;
        //是否显示活动商品
        public bool ActPurchaseFlag;
        // 是否已經購買商品
        public bool isUsed;
        //複合角色選擇完成
        public eComplexSelect ComplexSelect;

        /// <summary>
        /// The bool argument is not read. Calling this constructor gives the strings string.Empty
        /// instead of null and sets ComplexSelect to None, which Normal() and IOSSubmital() use as
        /// the start value of their reused result.
        /// </summary>
        public sPurchaseData(bool Flag)
        {
            Idx = 0;
            CashFlowIdx = 0;
            Name = string.Empty;
            Info = string.Empty;
            PriceStr = string.Empty;
            SuggestInfo = string.Empty;
            Price = 0;
            PicNo = 0;
            PrizeNo = 0;
            ActPurchaseFlag = false;
            isUsed = false;
            ComplexSelect = eComplexSelect.None;
        }
    }
    /// <summary>
    /// 首赠资料
    /// </summary>
    public struct sFirstPurchase
    {
        public ushort Idx;
        public string Info;
        public ushort PrizeID;
        //複合角色選擇完成
        public eComplexSelect ComplexSelect;
        /// <summary>
        /// The bool argument is not read; it only gives every field an explicit empty value.
        /// </summary>
        public sFirstPurchase(bool Flag)
        {
            Idx = 0;
            Info = string.Empty;
            PrizeID = 0;
            ComplexSelect = eComplexSelect.None;
        }
    }
    /// <summary>
    /// 首赠活动资料
    /// </summary>
    public struct sFirstPurchaseData
    {
        public string Title;
        public string RawImageName;
        public ushort WarriorIdx;
        public bool CanPurchase;
		public sFirstPurchase[] FirstPurchaseAy;        // 活动购买项目
        /// <summary>
        /// Allocates the four prize slots up front. A default-constructed sFirstPurchaseData would
        /// hold a null array, and InitFirstPurchaseData writes into the slots without allocating.
        /// </summary>
        public sFirstPurchaseData(bool Flag)
        {
            Title = string.Empty;
            RawImageName = string.Empty;
            WarriorIdx = 0;
            CanPurchase = false;
            FirstPurchaseAy = new sFirstPurchase[MAX_PRIZE_NUM];
        }
    }
    /// <summary>
    /// Built with its slot array allocated; InitFirstPurchaseData overwrites the slots in place for
    /// the current step.
    /// </summary>
    public sFirstPurchaseData FirstpurchaseData = new sFirstPurchaseData(true);
    public List<RewardSys.sRewardInfo[]> RewardInfoList = new List<RewardSys.sRewardInfo[]>();
    #endregion

    #region COSTOM VALUE
    /// <summary>
    /// Activity ids of the three recharge-reward events. InitActPurchaseRewardData maps each reply
    /// to a slot of PurchaseRewardActFlagAy by subtracting the first id, so the ids must stay
    /// consecutive and match that array's length of 3.
    /// </summary>
    public readonly byte[] PurchaseRewardActID = new byte[] { 94, 95, 96 };
    public readonly ushort[] PurchaseRewardExtraRewardID = new ushort[] { 30073, 30098, 30099 };
    #endregion
    //ActRockVIP主界面-充值奖励
    #region 公开属性
    /// <summary>
    ///  充值活动按钮是否启用,其它PurchaseSys开开启Purchase界面判断
    /// </summary>
    public Dictionary<byte, bool> PurchaseRewardActFlag = new Dictionary<byte, bool>();
    //充值活动按钮状态
    public bool[] PurchaseRewardActFlagAy = new bool[3];
    //充值活动个数
    public int PurchaseRewardActNum = 0;
    //充值总额
    public uint PurchaseRewardMoneyTotal = 0;
    #endregion

    #region 私有属性
    /// <summary>
    /// 充值活动資料
    /// </summary>
    private sActData mActData;
    /// <summary>
    /// 首次充值活动特典
    /// </summary>
    private sActPrize mNowActPrize;
    /// <summary>
    /// 交易項目資料
    /// </summary>
    private Dictionary<ushort, sCashFlowData> mCashFlowDataDic = new Dictionary<ushort, sCashFlowData>();
    /// <summary>
    /// 配表數值向Server取回的人數資料
    /// </summary>
    private Dictionary<ushort, sRoleCountInfo> mRoleCountDic = new Dictionary<ushort, sRoleCountInfo>();
    /// <summary>
    /// 配表數值需要向Server取回的人數資料索引列表
    /// </summary>
    private List<ushort> mRoleCountList = new List<ushort>();
    /// <summary>
    /// 配表數值向PlayFab取回的人數資料
    /// </summary>
    private Dictionary<byte, sRoleTimeCountInfo> mRoleTimeCountDic = new Dictionary<byte, sRoleTimeCountInfo>();
    /// <summary>
    /// 配表數值需要向PlayFab取回的人數資料索引列表
    /// </summary>
    private List<byte> mRoleTimeCountList = new List<byte>();
    /// <summary>
    /// 購買結果(提示和豁免會做兩個動作)
    /// </summary>
    private Dictionary<ushort, sPurchaseData> mResultDataDic = new Dictionary<ushort, sPurchaseData>();
    /// <summary>
    /// 購買結果列表
    /// </summary>
    private List<sPurchaseData> mResultList = new List<sPurchaseData>();
    /// <summary>
    /// 活动开启方式
    /// </summary>
    private eOpenKind mOpenKind;
    /// <summary>
    /// 当前活动Step值
    /// </summary>
    private int mNowStep;
    /// <summary>
    /// 最大可执行活动数量
    /// </summary>
    private int mTotalPurchaseCount;
    /// <summary>
    /// 是否为iPad 包
    /// </summary>
    private bool mIOSSubmittal = false;

	/// <summary>
	/// 交易数据是否以初始化
	/// </summary>
	private bool mCashDataInit = false;
    #endregion
    #region 公开接口

    /// <summary>
    /// 打开充值界面(活动或全部项目)
    /// </summary>
    /// <param name="openKind"></param>
    public void OpenPurchase(eOpenKind openKind)
    {
        mOpenKind = openKind;

        if (mOpenKind == eOpenKind.NextPage)
        {
            MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.Purchase);
        }
        else
        {
            MonoSingleton<UGUIManager>.Inst.OpenUI(EUINum.Purchase);
        }
    }

    public void OpenFirstPurchase(eOpenKind openKind)
    {
        if (openKind == eOpenKind.NextPage)
        {
            MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.FirstPurchase);
        }
        else
        {
            MonoSingleton<UGUIManager>.Inst.OpenUI(EUINum.FirstPurchase);
        }
    }

    /// <summary>
    /// 初始化首次活动和一般充值资料
    /// </summary>
    public void InitData()
    {
        // Nothing is loaded during the new-player battle, so every list and dictionary stays as it
        // was.
        if (NewHandBattle.isNewHand) 
        {
            return;
        }
        // Config rows and counter ids are loaded once until Clear or SetCashFlowData resets the
        // guard. The activity data below is requested again on every call.
        if (!mCashDataInit)
        {
            InitCashFlowDataDic();

            // Must follow InitCashFlowDataDic, since it scans mCashFlowDataDic for
            // small-month-card rows.
            ProcessRoleCount();

			mCashDataInit = true;
        }
      
		InitActData();
    }

    private void InitActData()
    {
        // On a miss, TryGetValue sets mActData to default and no request is sent, so this call
        // does not rebuild the store list.
        if (Singleton<GData>.Inst.GetActData().TryGetValue(PURCHASE_ACT_IDX, out mActData))
        {
            Singleton<ActiveSys>.Inst.Send_UpdateActive(mActData.ActID, GetPurchaseData);
        }
        // Runs whether or not activity 17 exists.
        InitActPurchaseRewardData();
    }
    /// <summary>
    /// 初始化活动首充，进入游戏主界面第一步
    /// </summary>
    private void InitActPurchaseRewardData()
    {
        // The count and flags are reset before the requests go out. Each successful reply sets its
        // own slot and adds one, so after all three replies PurchaseRewardActNum is between 0 and
        // 3.
        PurchaseRewardActNum = 0;
        for (int i = 0; i < PurchaseRewardActID.Length; i++)
        {
            PurchaseRewardActFlagAy[i] = false;
            Singleton<ActiveSys>.Inst.Send_UpdateActive(PurchaseRewardActID[i], delegate (bool success, ActivePackage activePackage)
            {
                if (success)
                {
                    byte actId = GUtil.ToByte(activePackage.GetActData().ActID);
                    // The slot comes from the returned ActID, not the loop counter. With ids 94,
                    // 95 and 96, a reply for 95 gives 95 - 94 = 1, and anything below 94 clamps to
                    // slot 0.
                    int index = Math.Max(actId - PurchaseRewardActID[0], 0);
                    PRZActiveInfo pbactiveinfo = Singleton<ActiveSys>.Inst.GetPRZActiveInfo(actId);
                    // A slot is lit only when the reply's ActID is nonzero and ActiveSys also
                    // holds a PRZ record with the same ActID.
                    if (actId != 0 && pbactiveinfo.ActID == actId)
                    {
                        //跟活动开关对应
                        PurchaseRewardActFlagAy[index] = true;
                        PurchaseRewardActNum++;
                    }
                }
                // Called for every reply, failed or not, so the Purchase screen and the hint dot
                // can be redrawn up to three times per InitData.
                RefreshPurchaseReward();
            });
        }
    }

    /// <summary>
    /// 充值充值必赠实际时间赋值
    /// </summary>
    /// <param name="success"></param>
    /// <param name="activePackage"></param>
    private void GetPurchaseData(bool success, ActivePackage activePackage)
    {
        // A failed reply leaves step, total, prize and result lists as they were from the previous
        // build.
        if (success)
        {
            PurchaseActFlag = activePackage.CanPlay(true);

            // ValueAy[0] names a dynamic player flag whose Status is the current event step, and
            // ValueAy[2] is the number of steps. mActOver is Step + 1 > total, so with a total of
            // 3, steps 0 to 2 keep the event open and step 3 ends it.
            mNowStep = Singleton<GPlayerData>.Inst.GetDynamicFlag(GUtil.ToUshort(activePackage.GetActData().ValueAy[0])).Status;
            mTotalPurchaseCount = GUtil.ToInt(activePackage.GetActData().ValueAy[2]);
            // Uses mActData set by InitActData, so the prize table is the one for activity 17.
            mNowActPrize = Singleton<GData>.Inst.GetActPrize(mActData.PrizeID);
            // When PlayFab counter ids exist and this is not the iPad package, the build waits for
            // two replies: time counts first, then server role counts (InquireRoleTimeCount, then
            // InquireRoleCount). Otherwise it builds at once with the counter dictionaries already
            // held.
            if (mRoleTimeCountList.Count > 0 && !mIOSSubmittal)
            {
                Singleton<RoleCountSys>.Inst.Send_RoleTimeCountInfo(mRoleTimeCountList.ToArray(), InquireRoleTimeCount);
            }
            else
            {
                InitNotRoleCount();
            }

            D.log("GetPurchaseData : " + PurchaseActFlag);
        }
    }

    /// <summary>
    /// 全部显示，没有活动和月卡显示组合
    /// </summary>
    private void InitNotRoleCount()
    {
        // Used when no counter fetch is needed, and by RefreshPurchaseRoleCount when there are no
        // PlayFab ids. It does the same three steps as InquireRoleCount but reads the counter
        // dictionaries as they already are.
        InitFirstPurchaseData();

        InitPurchaseData();

        SetUI002();
    }

    /// <summary>
    /// 設定UI002
    /// </summary>
    private void SetUI002()
    {
        // Acts only while the main screen is shown; otherwise the button keeps its old state until
        // a later rebuild.
        if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.Main))
        {
            UI002_Main UI = MonoSingleton<UGUIManager>.Inst.GetUIComponent(EUINum.Main) as UI002_Main;
            if (UI == null)
            {
                return;
            }
            // The button appears only when the main-screen switch for FirstPurchase allows it and
            // the event is not over.
            if (GFunction.CheckMainUIShow((byte)EnumSwitch.FirstPurchase))
            {
                UI.FirstPurchase.SetActive(CheckBtnActivte());
            }

            else
            {

                UI.FirstPurchase.SetActive(false);
            }

            // The dot is turned on regardless of the button state.
            UI.FirstPurchaseDot.SetActive(true);

            D.log("UI002 Set FirstPurchase Btn State : " + CheckBtnActivte());
        }
    }

    /// <summary>
    /// 初始化首次活动购买
    /// </summary>
    private void InitPurchaseData()
    {
        // Prices come from CashFlowManager, so until it is ready an error is logged and the
        // previous result list is kept.
        if (!Singleton<CashFlowManager>.Inst.IsInit)
        {
            D.error("CashFlow Not Init");
            return;
        }
        Normal();
    }

    //一般的购买
    private void Normal()
    {
        // Rows are walked in dictionary value order, and mResultList keeps that order for
        // GetPurchaseDataByIdx.
        List<sCashFlowData> temp = mCashFlowDataDic.Values.ToList();
        sCashFlowInfo infoTemp = new sCashFlowInfo(true);
        // One result struct is reused for all rows. Each kept row reassigns all twelve fields
        // before Add stores a copy, so nothing carries over from the previous row.
        sPurchaseData result = new sPurchaseData(true);
        mResultDataDic.Clear();
        for (int i = 0; i < temp.Count; i++)
        {
            // Rows with Switch 0 are hidden, and month cards, the discount card and the growth
            // plan are left out of this list.
            if (temp[i].Switch == 0) continue;
            if (temp[i].Kind == GUtil.ToByte(ePurchaseKind.BigMonthCard) ||
                temp[i].Kind == GUtil.ToByte(ePurchaseKind.SmallMonthCard) ||
                temp[i].Kind == GUtil.ToByte(ePurchaseKind.DiscountSmallMothCard) ||
                temp[i].Kind == GUtil.ToByte(ePurchaseKind.GrowUpPlan))
            {
                continue;
            }

            result.Idx = temp[i].Idx;
            result.CashFlowIdx = temp[i].CashFlowIdx;
            result.ComplexSelect = eComplexSelect.None;
            bool discountApplied = false;
            //小月卡活动，特殊小月卡原始
            if (temp[i].Kind == GUtil.ToByte(ePurchaseKind.SmallMonthCard))
            {
                if (GetMonthCardMarskState(result.Idx) || CheckHaveSmallMothCard(result.Idx)) //有月卡或小月卡(折扣小月卡替代)
                {
                    //查找对应的折扣小月卡
                    sCashFlowData[] discountIDs = temp.Where((X) => X.Kind == GUtil.ToByte(ePurchaseKind.DiscountSmallMothCard)).ToArray();
                    if (!discountIDs.CheckIndex(0) ||
                        !Singleton<CashFlowManager>.Inst.GetCashFlowInfo(discountIDs[0].Price, ref infoTemp))
                    {
                        continue;
                    }
                    result.CashFlowIdx = discountIDs[0].CashFlowIdx;
                    result.Price = infoTemp.Price;
                    result.PriceStr = infoTemp.PriceStr;
                    result.Name = GText.Get(temp[i].NameNo);
                    result.Info = GText.Get(temp[i].ExplanationAy[0]);
                    discountApplied = true;
                }
            }
            if (!discountApplied)
            {
                // Rows whose price has no entry in CashFlowManager are dropped from the list.
                if (!Singleton<CashFlowManager>.Inst.GetCashFlowInfo(temp[i].Price, ref infoTemp))
                {
                    continue;
                }
                result.Price = infoTemp.Price;
                result.PriceStr = infoTemp.PriceStr;
                if (temp[i].Kind == GUtil.ToByte(ePurchaseKind.BigMonthCard) ||
                    temp[i].Kind == GUtil.ToByte(ePurchaseKind.SmallMonthCard))
                {
                    // Month-card names get the price formatted in only when NowVersion is the iPad
                    // or Other value; mIOSSubmittal is not consulted here.
                    if (NowVersion == GUtil.ToInt(eVersion.IOSubmittal) ||
                        NowVersion == GUtil.ToInt(eVersion.Other))
                    {
                        result.Name = string.Format(GText.Get(temp[i].NameNo), temp[i].Price);
                        result.Info = GText.Get(temp[i].ExplanationAy[0]);
                    }
                    else
                    {
                        result.Name = GText.Get(temp[i].NameNo);
                        result.Info = GText.Get(temp[i].ExplanationAy[0]);
                    }
                }
                else
                {
                    // Other kinds put the config price into the name text and pick one of four
                    // explanation texts through ProcessPurchaseInfo.
                    result.Name = string.Format(GText.Get(temp[i].NameNo), temp[i].Price);
                    result.Info = ProcessPurchaseInfo(temp[i], CheckDoubleBonus(temp[i]), CheckDoubleBonusKind(temp[i]));
                }
            }

            // OncePurchase rows read one player flag: unset shows the offer as available, set
            // marks it as used.
            if (temp[i].Kind == GUtil.ToByte(ePurchaseKind.OncePurchase))//收藏
            {
                result.ActPurchaseFlag = !Singleton<GPlayerData>.Inst.CheckFlagAy(temp[i].Flag);
                result.isUsed = Singleton<GPlayerData>.Inst.CheckFlagAy(temp[i].Flag);
                result.SuggestInfo = GText.Get(241125);
            }
            else
            {
                // Other rows get their availability from GetFirstPurchaseFlag and are never marked
                // used.
                result.ActPurchaseFlag = GetFirstPurchaseFlag(result.Idx, temp[i].Price, CheckDoubleBonus(temp[i]), CheckDoubleBonusKind(temp[i]));
                result.isUsed = false;
                result.SuggestInfo = GetSuggestInfo(temp[i]);
            }

            result.PicNo = temp[i].PicNo;
            result.PrizeNo = temp[i].PrizeNo;
            // Idx is unique because InitCashFlowDataDic rejects repeated keys, so Add does not
            // throw here.
            mResultDataDic.Add(result.Idx, result);
        }

        mResultList = mResultDataDic.Values.ToList();
    }

    /// <summary>
    /// 用兌換花鑽處理購買
    /// </summary>
    private void IOSSubmital()
    {
        // Same loop as Normal but keeps every kind, including month cards and the growth plan.
        // Month-card names and texts stay plain unless the iPad package is active, in which case
        // they are built like other rows.
        List<sCashFlowData> temp = mCashFlowDataDic.Values.ToList();
        sCashFlowInfo infoTemp = new sCashFlowInfo(true);
        sPurchaseData result = new sPurchaseData(true);
        mResultDataDic.Clear();
        for (int i = 0; i < temp.Count; i++)
        {
            if (temp[i].Switch == 0) continue;
            result.Idx = temp[i].Idx;
            result.CashFlowIdx = temp[i].CashFlowIdx;
            result.ComplexSelect = eComplexSelect.None;
            if (!Singleton<CashFlowManager>.Inst.GetCashFlowInfo(temp[i].Price, ref infoTemp)) continue;
            result.Price = infoTemp.Price;
            result.PriceStr = infoTemp.PriceStr;
            if ((temp[i].Kind == GUtil.ToByte(ePurchaseKind.BigMonthCard) ||
                temp[i].Kind == GUtil.ToByte(ePurchaseKind.SmallMonthCard)) &&
                !mIOSSubmittal)
            {
                result.Name = GText.Get(temp[i].NameNo);
                result.Info = GText.Get(temp[i].ExplanationAy[0]);
            }
            else
            {
                result.Name = string.Format(GText.Get(temp[i].NameNo), temp[i].Price);
                result.Info = ProcessPurchaseInfo(temp[i], CheckDoubleBonus(temp[i]), CheckDoubleBonusKind(temp[i]));
            }

            if (temp[i].Kind == GUtil.ToByte(ePurchaseKind.OncePurchase))
            {
                result.ActPurchaseFlag = !Singleton<GPlayerData>.Inst.CheckFlagAy(temp[i].Flag);
                result.isUsed = Singleton<GPlayerData>.Inst.CheckFlagAy(temp[i].Flag);
                result.SuggestInfo = GText.Get(241125);
            }
            else
            {
                result.ActPurchaseFlag = GetFirstPurchaseFlag(result.Idx, temp[i].Price, CheckDoubleBonus(temp[i]), CheckDoubleBonusKind(temp[i]));
                result.isUsed = false;
                result.SuggestInfo = GetSuggestInfo(temp[i]);
            }

            result.PicNo = temp[i].PicNo;
            result.PrizeNo = temp[i].PrizeNo;
            mResultDataDic.Add(result.Idx, result);
        }

        mResultList = mResultDataDic.Values.ToList();
    }

    //查gflag值
    private bool GetFirstPurchaseFlag(ushort Idx, ushort goldMoney, bool doubleBonus, bool doubleBonusKind)
    {
        // The indexer throws if Idx is missing, so callers pass only Idx values taken from
        // mCashFlowDataDic.
        bool Flag = false;
        sCashFlowData TempData = mCashFlowDataDic[Idx];
        if (TempData.Kind == GUtil.ToByte(ePurchaseKind.BigMonthCard) ||
            TempData.Kind == GUtil.ToByte(ePurchaseKind.SmallMonthCard))
        {
            // A month card counts as available when its mask is off or a PlayFab time count is
            // present.
            Flag = !GetMonthCardMarskState(Idx) || CheckHaveSmallMothCard(Idx);
        }
        else if (doubleBonus == false)
        {
            Flag = false;
        }
        //doubleBonus
        else if (TempData.Flag != 0)
        {
            if (doubleBonusKind)
            {
                // Counted bonus: available while the flag's Status is below SharedParameterAy[0].
                // With a limit of 3, Status 1 gives true and Status 3 gives false. Otherwise it is
                // a one-time bonus that stays available while the flag bit is unset.
                Flag = Singleton<GPlayerData>.Inst.GetDynamicFlag(TempData.Flag).Status < TempData.SharedParameterAy[0];
            }
            else
            {
                Flag = !Singleton<GPlayerData>.Inst.CheckFlagAy(TempData.Flag);
            }
        }
        return Flag;
    }

    private string ProcessPurchaseInfo(sCashFlowData data, bool doubleBonus, bool doubleBonusKind)
    {
        // On the iPad package every non-Normal row shows only its first explanation text.
        if (mIOSSubmittal && data.Kind != GUtil.ToByte(ePurchaseKind.Normal)) return GText.Get(data.ExplanationAy[0]);
        // ExplanationAy needs at least four entries. Entries 0 and 1 are used while the event runs
        // (bonus available or not), 2 and 3 after it ends, and 0 and 2 get the price formatted in.
        string Info = GText.Get(data.ExplanationAy[3]);
        if (!mActOver)
        {
            if (GetFirstPurchaseFlag(data.Idx, data.Price, doubleBonus, doubleBonusKind))
            {
                Info = string.Format(GText.Get(data.ExplanationAy[0]), data.Price);
            }
            else
            {
                Info = GText.Get(data.ExplanationAy[1]);
            }
        }
        else
        {
            if (GetFirstPurchaseFlag(data.Idx, data.Price, doubleBonus, doubleBonusKind))
            {
                Info = string.Format(GText.Get(data.ExplanationAy[2]), data.Price);
            }
            else
            {
                Info = GText.Get(data.ExplanationAy[3]);
            }
        }
        return Info;
    }

    private string GetSuggestInfo(sCashFlowData data)
    {
        // Default hint is text 36136. A double-bonus row whose counter is below its limit shows
        // text 38278 with the remaining count; for example, limit 3 and Status 1 gives 2.
        string info = GText.Get(36136);
        if (data.Kind == 0 && CheckDoubleBonus(data))
        {
            byte need = data.SharedParameterAy[0];
            ushort Status = Singleton<GPlayerData>.Inst.GetDynamicFlag(data.Flag).Status;
            if (Status < need) info = string.Format(GText.Get(38278), need - Status);
        }
        return info;
    }

    private void InitFirstPurchaseData()
    {
        // Nothing is written once the event is over, so FirstpurchaseData keeps the last step's
        // content.
        if (mActOver) return;
        // The current step's entry in the event prize table names a second prize table. Its slots
        // 0 to 3 are the buyable items, and slot 5 holds the title text and image id.
        sActPrize TempPrize = Singleton<GData>.Inst.GetActPrize(mNowActPrize.InfoAy[mNowStep].PrizeID);
        sCashFlowData TempCashFlowData = new sCashFlowData(true);
        int idx = 0;

        for (int i = 0; i < MAX_PRIZE_NUM; i++)
        {
            // Slots with PrizeID 0 are skipped rather than cleared, so they keep whatever an
            // earlier step wrote there.
            if (TempPrize.InfoAy[i].PrizeID != 0)
            {
                // The item Value is a price. GetStoreFacdeIdx maps it to the first cash row with
                // that Price, or to 65535 when none matches.
                idx = i;
                //这个Idx是交易网址的Idx
                FirstpurchaseData.FirstPurchaseAy[idx].Idx = GetStoreFacdeIdx(TempPrize.InfoAy[i].Value);
                //購買資訊
                FirstpurchaseData.FirstPurchaseAy[idx].Info = string.Format(GText.Get(TempPrize.InfoAy[i].Explan), TempPrize.InfoAy[i].Value);
                FirstpurchaseData.FirstPurchaseAy[idx].PrizeID = TempPrize.InfoAy[i].PrizeID;
                FirstpurchaseData.FirstPurchaseAy[idx].ComplexSelect = eComplexSelect.None;
            }
        }
        FirstpurchaseData.Title = GText.Get(TempPrize.InfoAy[5].Explan);
        // The PrizeFlag of the current step gives the warrior index.
        FirstpurchaseData.WarriorIdx = mNowActPrize.InfoAy[mNowStep].PrizeFlag;
        FirstpurchaseData.RawImageName = GetRawName(TempPrize.InfoAy[5].PrizeID);
    }

    //信用卡传入的ID
    private ushort GetStoreFacdeIdx(uint value)
    {
        // A linear scan in dictionary value order: the first matching Price wins, and 65535 marks
        // no match.
        sCashFlowData[] data = mCashFlowDataDic.Values.ToArray();
        for (int i = 0; i < data.Length; i++)
        {
            if (data[i].Price == value) return data[i].Idx;
        }
        return 65535;
    }

    //角色图片规则
    private string GetRawName(uint rawImageName)
    {
        // A positive id gives a zero-padded name of at least three digits, so 7 becomes T_Ch_007
        // and 1234 becomes T_Ch_1234; 0 falls back to T_008.
        if (rawImageName > 0)
            return string.Format("T_Ch_{0}", rawImageName.ToString("000"));
        else
            return RAW_IMAGE_DEFAULT;
    }

    /// <summary>
    /// 判斷選擇類型
    /// </summary>
    private void ProcessRoleCount()
    {
        // The dictionaries are cleared too. Until fresh counts arrive, GetMonthCardMarskState and
        // CheckHaveSmallMothCard must not be called for small-month-card rows, because their
        // indexers would throw.
        mRoleCountList.Clear();
        mRoleTimeCountList.Clear();
        mRoleCountDic.Clear();
        mRoleTimeCountDic.Clear();

        List<sCashFlowData> TempList = mCashFlowDataDic.Values.Where((X) => X.Kind == GUtil.ToByte(ePurchaseKind.SmallMonthCard)).ToList();

        for (int i = 0; i < TempList.Count; i++)
        {
            if (TempList[i].Kind == GUtil.ToByte(ePurchaseKind.SmallMonthCard))
            {
                // SharedParameterAy[0] is the server role-count id and [1] is the PlayFab
                // time-count id. Each nonzero id is added only once.
                if (!mRoleCountList.Contains(TempList[i].SharedParameterAy[0]))
                {
                    if (TempList[i].SharedParameterAy[0] != 0)
                    {
                        mRoleCountList.Add(TempList[i].SharedParameterAy[0]);
                    }
                }
                if (!mRoleTimeCountList.Contains(TempList[i].SharedParameterAy[1]))
                {
                    if (TempList[i].SharedParameterAy[1] != 0)
                    {
                        mRoleTimeCountList.Add(TempList[i].SharedParameterAy[1]);
                    }
                }
            }
        }
    }

    // 是否開啟二倍回數版 
    private bool CheckDoubleBonus(sCashFlowData data)
    {
        bool Flag = false;
        //二次(活动)
        if (data.Kind == GUtil.ToByte(ePurchaseKind.Normal))
        {
            // Only Normal rows with a nonzero Flag take part in the double bonus; every other kind
            // gets false.
            Flag = data.Flag > 0;
        }
        return Flag;
    }
    /// <summary>
    /// 是否活动商品为2倍开启
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    private bool CheckDoubleBonusKind(sCashFlowData data)
    {
        bool Flag = false;
        // The counted variant also needs a positive limit in SharedParameterAy[0]. An empty array
        // gives false instead of an index error.
        if (data.Kind == GUtil.ToByte(ePurchaseKind.Normal) && data.SharedParameterAy.CheckIndex(0))
        {
            Flag = data.Flag > 0 && data.SharedParameterAy[0] > 0;
        }
        return Flag;
    }

    /// <summary>
    /// 取後端
    /// </summary>
    /// <param name="success"></param>
    /// <param name="RoleCount"></param>
    private void InquireRoleCount(bool success, Dictionary<ushort, sRoleCountInfo> infoAy)
    {
        if (success)
        {
            // The server reply replaces the dictionary outright, then the event data, store list
            // and main button are rebuilt. A failed reply ends the chain with nothing rebuilt.
            mRoleCountDic = infoAy;
            InitFirstPurchaseData();
            InitPurchaseData();
            SetUI002();
        }
    }

    /// <summary>
    /// 取PlayFab
    /// </summary>
    /// <param name="success"></param>
    /// <param name="RoleCount"></param>
    private void InquireRoleTimeCount(bool success, Dictionary<byte, sRoleTimeCountInfo> infoAy)
    {
        if (success)
        {
            // Stores the PlayFab counts and then asks the server for role counts; the build waits
            // for that second reply.
            mRoleTimeCountDic = infoAy;
            Singleton<RoleCountSys>.Inst.Send_RoleCountInfo(mRoleCountList.ToArray(), InquireRoleCount);
        }
    }

    /// <summary>
    ///  取中間者購買的內容
    /// </summary>
    /// <param name="Idx"></param>
    /// <param name="info"></param>
    public bool GetPurchaseData(ushort Idx, ref sPurchaseData resultData)
    {
        // On a miss TryGetValue sets resultData to default, so the caller's value is cleared even
        // when false is returned.
        if (mResultDataDic.TryGetValue(Idx, out resultData))
            return true;

        return false;
    }
    /// <summary>
    /// 按索引搜索交易数据，一般按顺序查询
    /// </summary>
    /// <param name="Idx"></param>
    /// <returns></returns>
    public bool GetPurchaseDataByIdx(int Idx,ref sPurchaseData resultData)
    {
        // Indexes into mResultList, which follows the dictionary value order of the last build.
        return mResultList.CheckIndex(Idx, ref resultData);
    }
    //從字串計算金額
    private int PriceStrToInt(string PriceStr)
    {
        // Cuts from the first "$" up to the first "." after it. For "$1,234.56" that gives
        // "$1,234", which is parsed with a currency symbol and thousands separators allowed. A
        // string without "$", or without a "." after it, makes Substring throw.
        PriceStr = PriceStr.Substring(PriceStr.IndexOf("$"), PriceStr.IndexOf(".") - PriceStr.IndexOf("$"));   
        return int.Parse(PriceStr, System.Globalization.NumberStyles.AllowCurrencySymbol | System.Globalization.NumberStyles.AllowThousands);
    }

    /// <summary>
    /// 取月卡遮罩状态
    /// </summary>
    /// <param name="Idx"></param>
    /// <returns></returns>
    public bool GetMonthCardMarskState(ushort Idx)
    {
        // The iPad package and the Other version never show a mask.
        if (mIOSSubmittal || NowVersion == GUtil.ToInt(eVersion.Other)) return false;

        sCashFlowData data = mCashFlowDataDic[Idx];
        //大月卡
        if (data.Kind == GUtil.ToByte(ePurchaseKind.BigMonthCard))
        {
            // A big card is masked while its player flag is set.
            return Singleton<GPlayerData>.Inst.CheckFlagAy(data.Flag);
        }
        //小月卡
        else if (data.Kind == GUtil.ToByte(ePurchaseKind.SmallMonthCard))
        {
            // A small card is masked while the server count for SharedParameterAy[0] is above 0.
            // That key must already be in mRoleCountDic, or the indexer throws.
            return mRoleCountDic[data.SharedParameterAy[0]].Now > 0;
        }
        return false;
    }

    public bool CheckHaveSmallMothCard(ushort Idx)
    {
        if (mIOSSubmittal) return false;
        sCashFlowData data = mCashFlowDataDic[Idx];
        if (data.Kind == GUtil.ToByte(ePurchaseKind.SmallMonthCard))
        {
            // True while the PlayFab count for SharedParameterAy[1] is above 0; that key must
            // already be in mRoleTimeCountDic.
            return mRoleTimeCountDic[data.SharedParameterAy[1]].Now > 0;
        }

        return false;
    }

    /// <summary>
    /// 刷新充值活动人数
    /// </summary>
    public void RefreshPurchaseRoleCount()
    {
        // Same two-step fetch as GetPurchaseData, but it ends in RefreshRoleCount, which reloads
        // through InitData; with no PlayFab ids the list is rebuilt directly. Each path changes
        // data only if the Purchase screen is visible when the last step runs.
        if (mRoleTimeCountList.Count > 0)
        {
            Singleton<RoleCountSys>.Inst.Send_RoleTimeCountInfo(mRoleTimeCountList.ToArray(), RefreshRoleTimeCount);
        }
        else
        {
            RefreshPurchaseUI(InitNotRoleCount);
        }
    }

    /// <summary>
    /// 刷新充值VIP界面
    /// 充值成功后刷新
    /// </summary>
    public void RefreshPurchaseVIP()
    {
        // Acts only while the Purchase screen is shown and its component is a UI078_Purchase.
        if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.Purchase))
        {
            UI078_Purchase UI = MonoSingleton<UGUIManager>.Inst.GetUIComponent(EUINum.Purchase) as UI078_Purchase;
            if (UI == null)
            {
                return;
            }
            UI.RefreshVIP();
            UI = null;
        }
    }

    /// <summary>
    /// The callback runs before RefreshUI so the screen reads rebuilt data. When the screen is
    /// hidden or the component is not a UI078_Purchase, neither of them runs.
    /// </summary>
    private void RefreshPurchaseUI(Action callBack)
    {
        if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.Purchase))
        {
            UI078_Purchase UI = MonoSingleton<UGUIManager>.Inst.GetUIComponent(EUINum.Purchase) as UI078_Purchase;
            if (UI == null)
            {
                return;
            }
            callBack();
            UI.RefreshUI();
            UI = null;
        }
    }

    private void RefreshRoleCount(bool success, Dictionary<ushort, sRoleCountInfo> infoAy)
    {
        if (success)
        {
            mRoleCountDic = infoAy;
            // InitData here also sends new activity requests; the screen is refreshed right after
            // InitData returns.
            RefreshPurchaseUI(InitData);
        }
    }

    private void RefreshRoleTimeCount(bool success, Dictionary<byte, sRoleTimeCountInfo> infoAy)
    {
        if (success)
        {
            mRoleTimeCountDic = infoAy;
            Singleton<RoleCountSys>.Inst.Send_RoleCountInfo(mRoleCountList.ToArray(), RefreshRoleCount);
        }
    }

    /// <summary>
    /// 刷新首次购买界面
    /// </summary>
    public void RefreashFirstPurchaseUI()
    {
        if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.FirstPurchase))
        {
            UI077_FirstPurchase UI = MonoSingleton<UGUIManager>.Inst.GetUIComponent(EUINum.FirstPurchase) as UI077_FirstPurchase;
            if (UI == null)
            {
                return;
            }
            // Reloads first, then leaves the page with LastPage if the event has ended; RefreshUI
            // is still called afterwards.
            InitData();
            if (mActOver && MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.FirstPurchase))
            {
                MonoSingleton<UGUIManager>.Inst.LastPage();
            }
            UI.RefreshUI();
            UI = null;
        }
    }

    public void RefreshPurchase()
    {
        // Counters are refreshed only while the Purchase screen is open; the celebration system is
        // refreshed every time.
        if(MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.Purchase))
            RefreshPurchaseRoleCount();
        Singleton<CelebrationActiveSys>.Inst.RefreshPurchase();
    }

    public void RefreshPurchaseReward()
    {
        if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.Purchase))
        {
            UI078_Purchase UI = MonoSingleton<UGUIManager>.Inst.GetUIComponent(EUINum.Purchase) as UI078_Purchase;
            if (UI == null)
            {
                return;
            }
            UI.PurchaseRewardInit();
            UI = null;
        }
        // The hint dot is refreshed even when the Purchase screen is hidden.
        Singleton<HintSys>.Inst.Refresh_G_DownDot();
    }

    /// <summary>
    /// 首次活动购买结束
    /// </summary>
    /// <returns></returns>
    public bool CheckBtnActivte()
    {
        // mActOver is Step + 1 > total, so with 3 steps the button stays on for steps 0, 1 and 2.
        return !mActOver;
    }

    public void Clear()
    {
        // Resets the iPad flag and the cash-data guard so the next InitData reloads config.
        // Activity step, FirstpurchaseData and reward flags are left unchanged.
        mIOSSubmittal = false;
        mCashDataInit = false;
        mCashFlowDataDic.Clear();
        mResultDataDic.Clear();

        mRoleCountList.Clear();
        mRoleCountDic.Clear();
        mRoleTimeCountDic.Clear();
        mRoleTimeCountList.Clear();

        mResultList.Clear();
    }

    public void SetCashFlowData(bool Flag)
    {
        // Only a change of the iPad flag triggers a reload: config rows, counter ids, activity
        // requests, then a counter refresh that redraws the Purchase screen if it is visible.
        if (mIOSSubmittal != Flag)
        {
            mIOSSubmittal = Flag;
            InitCashFlowDataDic();
            ProcessRoleCount();
            InitActData();
            RefreshPurchaseRoleCount();
        }
    }

    /// <summary>
    /// 初始化充值数据
    /// </summary>
    private void InitCashFlowDataDic()
    {
        // Only rows whose Version equals NowVersion are kept; for a repeated Idx the first row
        // stays and an error is logged.
        mCashFlowDataDic.Clear();
        List<sCashFlowData> temp = Singleton<GData>.Inst.CashFlowDataDic.Values.Where((X) => X.Version == NowVersion).ToList();
        for (int i = 0; i < temp.Count; i++)
        {
            if (!mCashFlowDataDic.ContainsKey(temp[i].Idx))
            {
                mCashFlowDataDic.Add(temp[i].Idx, temp[i]);
            }
            else
            {
                D.error("PurchaseSys CashFlowDataDic Idx Repeat : " + temp[i].Idx);
            }
        }
    }

    /// <summary>
    /// Calls to this and the other Purchase-conditional logging helpers are left out unless the
    /// Purchase symbol is defined.
    /// </summary>
    [Conditional("Purchase")]
    private void ShowInitCashFlowDataLog()
    {
        D.log("[PurchaseSys] CashFlowDataDic Count : " + mCashFlowDataDic.Count);
        ushort[] data = mCashFlowDataDic.Keys.ToArray();
        for (int i = 0; i < data.Length; i++)
        {
            D.log("[PurchaseSys] CashFlowDataDic Idx : " + mCashFlowDataDic[data[i]].Idx);
            D.log("[PurchaseSys] CashFlowDataDic CashFlowIdx :" + mCashFlowDataDic[data[i]].CashFlowIdx);
        }
    }

    [Conditional("Purchase")]
    private void ShowProcessRoleCount()
    {
        D.log("[PurchaseSys] RoleCountList Count : " + mRoleCountList.Count);
        for (int i = 0; i < mRoleCountList.Count; i++)
        {
            D.log("[PurchaseSys] RoleCountList ID: " + mRoleCountList[i]);
        }
        D.log("[PurchaseSys] -------------------------");
        D.log("[PurchaseSys] RoleTimeCountList Count : " + mRoleTimeCountList.Count);
        for (int i = 0; i < mRoleTimeCountList.Count; i++)
        {
            D.log("[PurchaseSys] RoleTimeCountDic ID: " + mRoleTimeCountList[i]);
        }
    }

    [Conditional("Purchase")]
    private void ShowInitPurchaseData()
    {
        D.log("[PurchaseSys] ResultDataList Count : " + mResultDataDic.Count);
        ushort[] data = mResultDataDic.Keys.ToArray();
        for (int i = 0; i < data.Length; i++)
        {
            D.log("[PurchaseSys] ResultDataList Name : " + mResultDataDic[data[i]].Name);
            D.log("[PurchaseSys] ResultDataList PriceStr : " + mResultDataDic[data[i]].PriceStr);
            D.log("[PurchaseSys] ResultDataList Info : " + mResultDataDic[data[i]].Info);
        }
    }

    /// <summary>
    /// Calls exist only where UNITY_EDITOR is defined. It shows a Reconnect-type message and logs
    /// the same text as a warning.
    /// </summary>
    [Conditional("UNITY_EDITOR")]
    public void ShowPlatformHint()
    {
        Singleton<GMessage>.Inst.ShowMessage(EMessageType.Reconnect, "Platform Is Not Android or IOS.");
        D.warn("Platform Is Not Android or IOS.");
    }
    #endregion
}
