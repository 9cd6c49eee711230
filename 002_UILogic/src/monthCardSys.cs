/*
 * Keeps client-side state for month-card activities, one entry per activity ID, and drives the
 * server round trips that refresh it. InitActiveData creates or re-initialises an entry, then
 * UpdateData gathers each entry's role-count ID, asks RoleCountSys for their values and, on
 * success, passes the result to every entry's Update before raising OnUpdateData. Each entry works
 * out remaining days, today's prize and a sorted display list with statuses, and its state decides
 * the red dot. A prize claim is split in two: ReceiveTodayPrize caches the expected prize and
 * sends the request, and ShowReceivePrizeMessage later shows and drops that cache. A filtered
 * cash-flow list maps a price to a product index for buying.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

class MonthCardSys : Singleton<MonthCardSys>
{
    // 管理活動資料的介面
    private interface IMonthCardActiveDataManage : IMonthCardActiveData
    {
        /// <summary>
        /// These three members hold the expected prize between sending a claim and showing its
        /// result.
        /// </summary>
        bool CacheTodayPrize();
        bool GetCachedPrize(ref sPrizeType prize);
        void CleanCachedPrize();
        void Update(Dictionary<ushort, sRoleCountInfo> infoAy); // 更新
        void Clear(); // 清除狀態
    }

    /// <summary>
    /// 月卡系統各活動的檢視資料介面
    /// </summary>
    public interface IMonthCardActiveData
    {
        /// <summary>
        /// 活動狀態
        /// </summary>
        ActiveState State { get; }
        /// <summary>
        /// 月卡剩餘天數
        /// </summary>
        byte LastDays { get; }
        /// <summary>
        /// 月卡剩餘天數（最大值）
        /// </summary>
        byte LastDays_Max { get; }
        /// <summary>
        /// 獎勵列表數量
        /// </summary>
        int PrizeCount { get; }
        /// <summary>
        /// 是否有持有月卡
        /// </summary>
        bool HaveMonthCard { get; }
        /// <summary>
        /// 是否本日獎勵曾領取
        /// </summary>
        bool TodayPrizeReceived { get; }

        /// <summary>
        /// 角色次數管理陣列
        /// </summary>
        ushort[] RoleCountAy { get; }

        /// <summary>
        /// 透過獎勵的索引編號，取得獎勵資料
        /// </summary>
        /// <param name="idx">活動用獎勵設定表中的獎勵索引</param>
        /// <param name="resultPrize">回傳值：獎勵一般資料</param>
        /// <returns></returns>
        bool GetPrizeDataByIdx(int idx, ref sMonthCardPrize resultPrize);

        /// <summary>
        /// 取得現在可領取的獎勵
        /// </summary>
        /// <param name="result">回傳值：獎勵資料</param>
        /// <returns></returns>
        bool GetTodayPrize(ref sPrizeType result);
    }

    /// <summary>
    /// 月卡系統獲得的資料，需要根據不同的玩家狀態呈現不同的樣子，透過這個介面能夠取得該狀態的活動資料
    /// </summary>
    private class MonthCardActiveData : IMonthCardActiveDataManage
    {
        /// <summary>
        /// An ID of 0 here means the prize lookup in Init failed.
        /// </summary>
        private sActPrize mActPrize;

        // 活動狀態
        private ActiveState mState;
        // 月卡剩餘天數
        private byte mLastDays;
        // 月卡剩餘天數（最大值）
        private byte mLastDays_Max;
        // 用來檢查獎勵是否當天領取的 Flag 編號
        private ushort mTodayPrizeReceivedFlag;
        /// <summary>
        /// Comes from the received flag in Update, and is also set there when today's prize entry
        /// is already claimed.
        /// </summary>
        private bool mTodayPrizeReceived;
        // 用來檢查月卡剩餘天數的 角色次數管理 編號
        private ushort mLastDaysRoleCount;

        // 已接檢查過的獎勵列表
        private List<sMonthCardPrize> mPrizelist = new List<sMonthCardPrize>();
        // 緩存的獎勵
        private sPrizeType mCachedTodayPrize;

        public ActiveState State
        {
            get { return mState; }
        }

        public byte LastDays
        {
            get { return mLastDays; }
        }

        public byte LastDays_Max
        {
            get { return mLastDays_Max; }
        }

        public int PrizeCount
        {
            get { return mPrizelist.Count; }
        }

        public bool HaveMonthCard
        {
            get { return mLastDays > 0; }
        }

        public ushort[] RoleCountAy
        {
            // A new one-element array on each read. UpdateData joins these from all entries into
            // one request.
            get { return new[] { mLastDaysRoleCount }; }
        }

        public bool TodayPrizeReceived
        {
            get { return mTodayPrizeReceived; }
        }

        /// <summary>
        /// 取得持有月卡的會員今日應有獎勵資料
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        public bool GetTodayPrize(ref sPrizeType result)
        {
            sActPrizeInfo info = default(sActPrizeInfo);
            // The index is the number of days used. For example, Max 30 and Now 28 give index 2.
            // An out-of-range index returns false and leaves result untouched.
            int index = mLastDays_Max - mLastDays;
            if (GUtil.CheckIndex(mActPrize.InfoAy, index, ref info))
            {
                result = Singleton<GData>.Inst.GetPrize(info.PrizeID);
                return true;
            }
            return false;
        }

        public bool GetPrizeDataByIdx(int idx, ref sMonthCardPrize resultPrize)
        {
            // idx is a position in the sorted display list, not in the prize table; the table
            // index is kept in prizeIdx.
            return GUtil.CheckIndex(mPrizelist, idx, ref resultPrize);
        }

        public MonthCardActiveData Init(sActData actData)
        {
            mActPrize = Singleton<GData>.Inst.GetActPrize(actData.PrizeID);
            // ValueAy[0] holds the received-flag ID and ValueAy[1] holds the role-count ID.
            mTodayPrizeReceivedFlag = GUtil.ToUshort(actData.ValueAy[0]);
            mLastDaysRoleCount = GUtil.ToUshort(actData.ValueAy[1]);
            mState = ActiveState.ACTIVE;
            // Clear sets the state to None and zeroes the role-count ID, so later updates look up
            // key 0.
            if (mActPrize.ID == 0)
            {
                D.warn("月卡活動資料初始化失敗: 抓不到獎勵資料");
                Clear();

                return this;
            }

            return this;
        }

        public void Update(Dictionary<ushort, sRoleCountInfo> infoAy)
        {
            // A missing role-count entry logs an error and leaves every value unchanged.
            if (!infoAy.ContainsKey(mLastDaysRoleCount))
            {
                D.error("MonthCardActiveData::Update RoleCountData NotFound, number:{0}",
                    mLastDaysRoleCount);
                return;
            }

            mLastDays = infoAy[mLastDaysRoleCount].Now;
            mLastDays_Max = infoAy[mLastDaysRoleCount].Max;
            mTodayPrizeReceived = Singleton<GPlayerData>.Inst.CheckFlagAy(mTodayPrizeReceivedFlag);

            // A zero state refreshes only the day counts and the received flag, leaving the prize
            // list and state as they are.
            if (mState == 0) return;

            mState = ActiveState.ACTIVE;

            bool isReceived;
            // Convert.ToByte throws if Now exceeds Max, because the difference would be negative.
            byte remainDayCount = Convert.ToByte(mLastDays_Max - mLastDays);
            List<sMonthCardPrize> tempPrizes = new List<sMonthCardPrize>();
            mPrizelist.Clear();

            for (int i = 0; i < mActPrize.InfoAy.Length; i++)
            {
                var prizeInfo = mActPrize.InfoAy[i];
                if (prizeInfo.PrizeID == 0) continue;

                isReceived = Singleton<GPlayerData>.Inst.CheckFlagAy(prizeInfo.PrizeFlag);
                sMonthCardPrize data = new sMonthCardPrize();
                data.mPrize = prizeInfo;
                data.prizeIdx = Convert.ToByte(i);

                // i is the prize-table index, skipped entries included. With Max 30 and Now 28,
                // remainDayCount is 2. Entries 0 and 1 are past days (2 if claimed, 3 if missed),
                // entry 2 is today (1 if claimable, 2 if claimed), and entries from 3 on are
                // future (0). An unclaimed today sets POINT.
                if (i < remainDayCount)
                {
                    data.statusShow = isReceived ? (byte)2 : (byte)3;
                }
                else if (i > remainDayCount)
                {
                    data.statusShow = 0;
                }
                else
                {
                    mTodayPrizeReceived = mTodayPrizeReceived || isReceived;
                    if (!isReceived)
                        mState = ActiveState.POINT;
                    data.statusShow = isReceived ? (byte)2 : (byte)1;
                }

                // 把領取過的獎勵放到最後顯示
                (data.statusShow >= 2 ? tempPrizes : mPrizelist).Add(data);
            }

            // With no days left, or no today or future entries, POINT is dropped back to ACTIVE.
            if (mLastDays <= 0 || mPrizelist.Count <= 0)
                mState = ActiveState.ACTIVE;
            mPrizelist.AddRange(tempPrizes);
        } // Update()

        public bool CacheTodayPrize()
        {
            // Resetting first means a failed lookup leaves an ID of 0, which GetCachedPrize treats
            // as empty.
            mCachedTodayPrize = default(sPrizeType);
            return GetTodayPrize(ref mCachedTodayPrize);
        }

        public bool GetCachedPrize(ref sPrizeType prize)
        {
            if (mCachedTodayPrize.ID == 0) return false;
            prize = mCachedTodayPrize;
            return true;
        }

        public void CleanCachedPrize()
        {
            mCachedTodayPrize = default(sPrizeType);
        }

        public void Clear()
        {
            mActPrize = default(sActPrize);
            mState = ActiveState.None;
            mLastDays = 0;
            mLastDays_Max = 0;
            mTodayPrizeReceived = false;
            mLastDaysRoleCount = 0;
            mPrizelist.Clear();
        }
    }

    public struct sMonthCardPrize
    {
        public sActPrizeInfo mPrize;
        public byte prizeIdx;
        public byte statusShow; //0=未領取，1=可領取，2=已領取，3=過期未領
    }

    private List<sCashFlowData> mMonthCardList = new List<sCashFlowData>();

    public UnityEvent OnUpdateData
    {
        get { return mOnUpdateDataEvent; }
    }

    private UnityEvent mOnUpdateDataEvent = new UnityEvent();

    // 各活動id的資料
    private Dictionary<ushort, IMonthCardActiveDataManage> mMonthCardDataDic = new Dictionary<ushort, IMonthCardActiveDataManage>();

    public void InitData()
    {
        InitMonthCardCashFlowList();
    }

    /// <summary>
    /// 初始化月卡系統活動資料
    /// </summary>
    /// <param name="actData"></param>
    public void InitActiveData(sActData actData)
    {
        IMonthCardActiveDataManage actDataManage;
        var actId = actData.ActID;

        // An existing entry of this class is cleared and re-initialised in place, so references to
        // it stay valid. Any other kind is removed and replaced.
        if (mMonthCardDataDic.TryGetValue(actId, out actDataManage))
        {
            if (actDataManage is MonthCardActiveData)
            {
                actDataManage.Clear();
                (actDataManage as MonthCardActiveData).Init(actData);
            }
            else
            {
                // 這邊表示從其他類型的活動切換過來 => 資料Remove掉，重新生成
                mMonthCardDataDic.Remove(actId);
                actDataManage = null;
            }
        }

        if (actDataManage == null)
        {
            actDataManage = new MonthCardActiveData().Init(actData);
            mMonthCardDataDic.Add(actId, actDataManage);
        }

        // Refreshes every entry, not just the one for this activity.
        UpdateData();
    }

    /// <summary>
    /// 取得月卡系統的獎勵資料
    /// </summary>
    /// <param name="actId"></param>
    /// <returns></returns>
    public IMonthCardActiveData GetMonthCardActiveData(ushort actId)
    {
        // A missing ID throws KeyNotFoundException, which is caught here, so callers get null and
        // need to check for it.
        try
        {
            return mMonthCardDataDic[actId];
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// 透過活動Id移除特定活動
    /// </summary>
    /// <param name="actId"></param>
    /// <returns></returns>
    public bool RemoveData(ushort actId)
    {
        return mMonthCardDataDic.Remove(actId);
    }

    /// <summary>
    /// 整理月卡類型的資料
    /// </summary>
    private void InitMonthCardCashFlowList()
    {
        // Replaces the list with entries of the current purchase version whose Kind is 1 or 2.
        mMonthCardList = Singleton<GData>.Inst.CashFlowDataDic.Values
            .Where(X => (X.Version == Singleton<PurchaseSys>.Inst.NowVersion))
            .Where(X => X.Kind == 1 || X.Kind == 2).ToList();
    }

    public void UpdateData(ushort actId)
    {
        if (!mMonthCardDataDic.ContainsKey(actId)) return;

        Singleton<RoleCountSys>.Inst.Send_RoleCountInfo(mMonthCardDataDic[actId].RoleCountAy, (success, infoAy) =>
        {
            if (!success)
            {
                D.warn("MonthCardSys::UpdateData({0}) NOT SUCCESS", actId);
                return;
            }
            // Checked again because the entry may be removed before the reply arrives; the event
            // is still raised in that case, but not on failure.
            if (mMonthCardDataDic.ContainsKey(actId))
                mMonthCardDataDic[actId].Update(infoAy);
            mOnUpdateDataEvent.Invoke();
        });
    }

    /// <summary>
    /// 通過伺服器取得新的狀態並回應到介面
    /// </summary>
    public void UpdateData()
    {
        // With no entries, an empty ID array is sent.
        List<ushort> roleCountIds = new List<ushort>();
        foreach (MonthCardSys.IMonthCardActiveData data in mMonthCardDataDic.Values)
        {
            roleCountIds.AddRange(data.RoleCountAy);
        }

        Singleton<RoleCountSys>.Inst.Send_RoleCountInfo(roleCountIds.ToArray(), (success, infoAy) =>
        {
            if (!success)
            {
                D.warn("MonthCardSys::UpdateData NOT SUCCESS");
                return;
            }

            foreach (IMonthCardActiveDataManage data in mMonthCardDataDic.Values)
            {
                data.Update(infoAy);
            }
            mOnUpdateDataEvent.Invoke();
        });
    }

    /// <summary>
    /// 決定是否顯示紅點
    /// </summary>
    /// <param name="actId"></param>
    /// <returns></returns>
    public bool GetRedDotByActId(ushort actId)
    {
        if (!mMonthCardDataDic.ContainsKey(actId))
            return false;

        // POINT is only left set when days remain and today's prize is unclaimed.
        return mMonthCardDataDic[actId].State == ActiveState.POINT;
    }

    /// <summary>
    /// 領取每日獎勵
    /// </summary>
    /// <param name="actId"></param>
    public bool ReceiveTodayPrize(ushort actId)
    {
        IMonthCardActiveDataManage data;
        if (!mMonthCardDataDic.TryGetValue(actId, out data))
            return false;

        // A claim is refused when no days are left or today's prize was already received. The
        // cache lets ShowReceivePrizeMessage show the prize once the server answers.
        if (!data.HaveMonthCard || data.TodayPrizeReceived)
            return false;

        if (!data.CacheTodayPrize())
            return false;

        TPacket.SendBufToTemp();
        Singleton<ActiveSys>.Inst.Send_TackActivePrize(actId, TPacket.TempBuf);

        return true;
    }

    public void ShowReceivePrizeMessage(ushort actId)
    {
        IMonthCardActiveDataManage data;
        if (!mMonthCardDataDic.TryGetValue(actId, out data))
            return;

        sPrizeType prize = default(sPrizeType);
        // Without a cached prize nothing is shown. An empty reward logs and keeps the cache, and a
        // shown one clears it, so repeating the call shows nothing.
        if (!data.GetCachedPrize(ref prize))
            return;

        if (null == prize.Reward || prize.Reward.Length <= 0)
        {
            D.log("MonthCardSys::ShowReceivePrizeMessage 領獎失敗. Reward is null? {0} ", null == prize.Reward);
            return;
        }

        GFunction.GetPrizeShowMessage(prize.Reward, true);
        data.CleanCachedPrize();
    }

    public void ShowBuyMonthCardMessage(ushort price)
    {
        // The first cash-flow entry with an equal price supplies the product index.
        byte idx = mMonthCardList.Find(data => { return data.Price == price; }).Idx;
        Singleton<CashFlowManager>.Inst.BuyProduct(idx, eCashFlowType.None);

    }

    public void Clear()
    {
        mMonthCardList.Clear();
        // Subscribers have to re-add their listeners after this, and InitData must run again to
        // rebuild the product list.
        mOnUpdateDataEvent.RemoveAllListeners();
        mMonthCardDataDic.Clear();
    }
}
