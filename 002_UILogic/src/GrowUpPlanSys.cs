/*
 * Runs a level-based gold reward plan for activity 10. InitData asks ActiveSys for the activity
 * package, stores its data and prize table, then calls UpdateData. UpdateData rebuilds the prize
 * rows, the received and maximum gold totals and the red-dot state from the player's level and
 * flags, then raises OnUpdateData. The plan can be bought with gold (a dialog, then
 * ConsumeGoldMoney, then Send_PlayActive) or as a cash-flow product, and both routes are gated by
 * VIP level. ReceivePrizeByIdx saves the gold balance before sending a claim, and
 * ShowReceivePrizeMessage later shows the difference. After Clear, UpdateData does nothing until
 * InitData succeeds again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 成長計劃
/// </summary>
public class GrowUpPlanSys : Singleton<GrowUpPlanSys>
{


    /// <summary>
    /// One prize row as the UI shows it. prizeIdx keeps the slot's position in the server prize
    /// array, and claims send that position because the list order is changed by sorting.
    /// </summary>
    public struct sGrowUpPlanPrize
    {
        public sActPrizeInfo mPrize;
        public byte prizeIdx;
        public byte statusShow; //0:不可領、1:可領、2:已領
        public string iconName;
    }



    /// <summary>成長計劃活動 - 活動資料 </summary>
    sActData mActData;
    /// <summary>成長計劃活動 - 獎勵設定 </summary>
    sActPrize mActPrize;

    /// <summary>
    /// Gold balance saved when a claim is sent; ShowReceivePrizeMessage compares the current
    /// balance against it.
    /// </summary>
    uint mOldGoldMoney;

    public const ushort ACTIVE_ID = 10;

    /// <summary>
    /// Icon per prize slot. Slots past the end of the array reuse the last entry, so with this
    /// single entry every slot gets the same icon.
    /// </summary>
    readonly string[] GROW_UP_PRIZE_ICON_NAME = new string[] { "Item_01202" };

    /// <summary>當前紅點狀態 </summary>
    ActiveState mState;
    /// <summary>成長計劃 - 是否有購買 </summary>
    bool mHaveGrowUpPlan;

    /// <summary>領取的元寶 </summary>
    uint mShowMoney;
    /// <summary>元寶最大值  </summary>
    uint mShowMoneyMax;

    /// <summary>成長計劃獎勵清單 </summary>
    List<sGrowUpPlanPrize> mPrizelist = new List<sGrowUpPlanPrize>();



    /// <summary>
    /// Raised at the end of each UpdateData that gets past its None check; Clear removes every
    /// listener, so the UI must subscribe again.
    /// </summary>
    UnityEvent mOnUpdateDataEvent = new UnityEvent();


    #region 取值
    /// <summary>當前紅點狀態 </summary>
    public ActiveState State { get { return mState; } }

    /// <summary>成長計劃 - 是否有購買 </summary>
    public bool HaveGrowUpPlan { get { return mHaveGrowUpPlan; } }


    /// <summary>資料數量 </summary>
    public int DataCount { get { return mPrizelist.Count; } }

    /// <summary>剩餘元寶數量 </summary>
    public uint MoneyRemain { get { return mShowMoneyMax - mShowMoney; } }

    /// <summary>已領取元寶數量 </summary>
    public uint MoneyReceived { get { return mShowMoney; } }

    /// <summary>元寶數量最大值 </summary>
    public uint MoneyMax { get { return mShowMoneyMax; } }


    /// <summary>更新資料事件 </summary>
    public UnityEvent OnUpdateData { get { return mOnUpdateDataEvent; } }

    #endregion



    /// <summary>
    /// 初始化
    /// </summary>
    public void InitData()
    {
        // The callback runs when the reply arrives. On failure the stored data and state are left
        // as they were.
        Singleton<ActiveSys>.Inst.Send_UpdateActive(ACTIVE_ID, (success, activePackage) =>
        {
            if (!success)
            {
                D.warn("GrowUpPlanSys::InitData NOT SUCCESS");
                return;
            }

            // Setting ACTIVE here is what lets UpdateData pass its None check.
            mState = ActiveState.ACTIVE;
            mActData = activePackage.GetActData();
            mActPrize = activePackage.GetPrize();

            UpdateData();
        });
    }

    /// <summary>
    /// 更新資料 - 依項件編號排序
    /// </summary>
    public void UpdateData()
    {
        // None is the state Clear leaves, so nothing is rebuilt and no event fires until a package
        // has been loaded. The state is reset to ACTIVE and may be lowered to POINT or NOTACTIVE
        // below.
        if (mState == ActiveState.None) return;
        mState = ActiveState.ACTIVE;

        // Claimed rows are collected here so they can be appended after every unclaimed row.
        var lastAy = new List<sGrowUpPlanPrize>();
        int lastCount = 0;

        mShowMoney = 0;
        mShowMoneyMax = 0;
        // ValueAy[0] holds the player flag index that marks the plan as bought.
        mHaveGrowUpPlan = Singleton<GPlayerData>.Inst.CheckFlagAy((ushort)mActData.ValueAy[0]);

        mPrizelist.Clear();
        for (int i = 0; i < mActPrize.InfoAy.Length; i++)
        {
            // Slots with PrizeID 0 are skipped entirely: they add nothing to the totals and get no
            // row. PrizeID is also used as the gold amount in the sums below.
            if (mActPrize.InfoAy[i].PrizeID == 0) continue;

            sGrowUpPlanPrize data = new sGrowUpPlanPrize();
            data.mPrize = mActPrize.InfoAy[i];
            // Convert.ToByte throws OverflowException if the prize array has more than 256 slots.
            data.prizeIdx = Convert.ToByte(i);
            data.iconName = (i >= GROW_UP_PRIZE_ICON_NAME.Length) ? GROW_UP_PRIZE_ICON_NAME.Last() : GROW_UP_PRIZE_ICON_NAME[i];

            // A row can be claimed only when the plan is bought and the level reaches the slot's
            // Value; otherwise statusShow stays 0.
            if (Singleton<GPlayerData>.Inst.Lv >= mActPrize.InfoAy[i].Value && mHaveGrowUpPlan)
            {
                // A set PrizeFlag means already claimed: status 2, and the slot's amount counts as
                // received. Otherwise the status is 1 and the red dot turns on.
                if (Singleton<GPlayerData>.Inst.CheckFlagAy(mActPrize.InfoAy[i].PrizeFlag))
                {
                    data.statusShow = 2;
                    mShowMoney += mActPrize.InfoAy[i].PrizeID;
                    lastCount++;
                }
                else
                {
                    data.statusShow = 1;
                    mState = ActiveState.POINT;
                }
            }

            // The maximum counts every non-empty slot whatever its status, so MoneyRemain is max
            // minus received. For example, slots of 100, 200 and 300 with the first claimed give
            // max 600, received 100 and remain 500.
            mShowMoneyMax += mActPrize.InfoAy[i].PrizeID;
            var tempAy = (data.statusShow == 2) ? lastAy : mPrizelist;
            tempAy.Add(data);
        }
        // Final order is unclaimed rows in array order, then claimed rows in array order. For
        // example, slots 0, 1 and 2 with slot 1 claimed give 0, 2, 1.
        mPrizelist.AddRange(lastAy);

        // When every row is claimed, or no row exists (0 <= 0), the state becomes NOTACTIVE.
        if (mPrizelist.Count <= lastCount) mState = ActiveState.NOTACTIVE;

        mOnUpdateDataEvent.Invoke();
    }





    /// <summary>
    /// 取得首頁按鈕是否顯示紅點
    /// </summary>
    public bool GetRedDot()
    {
        // True only when at least one row has status 1.
        return (mState == ActiveState.POINT);
    }

    /// <summary>
    /// 取得資料 - 檢查索引
    /// </summary>
    public bool GetPrizeDataByIdx(int idx, ref sGrowUpPlanPrize resultPrize)
    {
        // idx is a position in the sorted list, not the server prizeIdx.
        return GUtil.CheckIndex<sGrowUpPlanPrize>(mPrizelist, idx, ref resultPrize);
    }


    /// <summary>
    /// 購買成長計劃 - 只從元寶處購買
    /// </summary>
    public void ShowBuyPlanMessageByGold()
    {
        if (mHaveGrowUpPlan)
        {
            D.log("GrowUpPlanSys::ShowBuyPlanMessageByGold 已購買成長計劃");
            return;
        }


        // If the VIP limit is met, a price box shows ValueAy[1] with item icon 1 and calls
        // ConfirmBuy_Gold on confirm. Otherwise a one-button box leads to the VIP page.
        bool meetLimit = (Singleton<GPlayerData>.Inst.VipLv >= mActData.VIPLimit);
        if (meetLimit)
        {
            // VIP達到設置
            Singleton<GMessage>.Inst.ShowMessageBoxByNeedValue(GText.Get(20005), GText.Get(38054), GText.Get(38055)
                , GFunction.GetItemIcon(1), mActData.ValueAy[1].ToString(), string.Empty, null, string.Empty, null, 0, null, 0, string.Empty, ConfirmBuy_Gold);
        }
        else
        {
            // VIP未達到設置，則會出現 "升到VIP吧" 詢問視窗
            Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.Get(20005), GText.Get(38011), null, 0, OpenVIPUI, 0, GText.Get(20802));
        }
    }

    /// <summary>
    /// Send_PlayActive is issued from the callback handed to ConsumeGoldMoney, not directly, so the
    /// activity request follows the gold step. ValueAy[1] is the price.
    /// </summary>
    void ConfirmBuy_Gold(UnityEngine.GameObject Obj, int tagIndex)
    {
        GFunction.ConsumeGoldMoney(
            mActData.ValueAy[1],
            (obj, idx) =>
                {
                    Singleton<ActiveSys>.Inst.Send_PlayActive(mActData.ActID);
                }
        );
    }


    /// <summary>
    /// 購買成長計劃 - 只從充值處購買
    /// </summary>
    public void ShowBuyPlanMessageByPurchase()
    {
        if (mHaveGrowUpPlan)
        {
            D.log("GrowUpPlanSys::ShowBuyPlanMessageByPurchase 已購買成長計劃");
            return;
        }

        bool meetLimit = (Singleton<GPlayerData>.Inst.VipLv >= mActData.VIPLimit);
        if (meetLimit)
        {
            // VIP達到設置
            ConfirmBuy_Purchase();
        }
        else
        {
            // VIP未達到設置，則會出現 "升到VIP吧" 詢問視窗
            Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.Get(20005), GText.Get(38011), null, 0, OpenVIPUI, 0, GText.Get(20802));
        }
    }

    void ConfirmBuy_Purchase()
    {
        // Picks the first cash-flow entry whose Kind matches the GrowUpPlan kind.
        var kind = GUtil.ToByte(PurchaseSys.ePurchaseKind.GrowUpPlan);

        var cashFlowData = Singleton<GData>.Inst.CashFlowDataDic.Values.FirstOrDefault(data => (data.Kind == kind));
        var cashFlowIdx = cashFlowData.Idx;

        // An Idx of 0 is treated as no product, so nothing is bought.
        if (cashFlowIdx == 0) return;

        Singleton<CashFlowManager>.Inst.BuyProduct(cashFlowIdx, eCashFlowType.None);
    }

    void OpenVIPUI(GameObject Obj, int tagIndex)
    {
        MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.VipUI);
    }


    /// <summary>
    /// 領取獎勵 - 依序號
    /// </summary>
    public void ReceivePrizeByIdx(int index)
    {
        // An out-of-range index does nothing, not even the gold snapshot.
        if (!GUtil.CheckIndex<sGrowUpPlanPrize>(mPrizelist, index)) return;

        // The balance is saved before the claim so that ShowReceivePrizeMessage can compute the
        // gain once gold changes.
        mOldGoldMoney = GFunction.GetItemValue(ItemSys.eItemValueKind.GoldMoney_1);


        if (mPrizelist[index].statusShow == 1)
        {
            // The payload is pushed in this order: a byte 1, then the slot's server prizeIdx. It
            // is then moved to TempBuf and sent for this activity.
            TPacket.PushByte((byte)1);
            TPacket.PushByte(mPrizelist[index].prizeIdx);
            TPacket.SendBufToTemp();
            Singleton<ActiveSys>.Inst.Send_TackActivePrize(mActData.ActID, TPacket.TempBuf);
        }
        else if (mPrizelist[index].statusShow == 0)
        {
            // A status 0 row shows text 38141 if the plan is bought (level not yet reached) and
            // 38146 if it is not. Status 2 rows do nothing.
            if (mHaveGrowUpPlan)
            {
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.AttractAttention, GText.Get(38141));
            }
            else
            {
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.AttractAttention, GText.Get(38146));
            }

        }
    }


    /// <summary>
    /// Shows a reward popup for item 1 with the gold gained since the last snapshot, for example
    /// old 500 and new 600 shows 100. An unchanged balance is only logged. The snapshot is then
    /// updated, so a repeat call without new gold shows nothing. Nothing happens if the plan is not
    /// bought.
    /// </summary>
    public void ShowReceivePrizeMessage()
    {
        if (mHaveGrowUpPlan)
        {
            var newGoldMoney = GFunction.GetItemValue(ItemSys.eItemValueKind.GoldMoney_1);
            if (newGoldMoney == mOldGoldMoney)
            {
                D.log("GrowUpPlanSys::ShowReceivePrizeMessage 領獎失敗. newGoldMoney:{0}, oldGoldMoney{1}", newGoldMoney, mOldGoldMoney);
                return;
            }

            var prize_rw = new sPrizeReward[1];
            prize_rw[0].ItemID = 1;
            prize_rw[0].Num = (newGoldMoney - mOldGoldMoney);

            GFunction.GetPrizeShowMessage(prize_rw, true);
            mOldGoldMoney = newGoldMoney;
        }
    }

    /// <summary>
    /// 清除
    /// </summary>
    public void Clear()
    {
        // Returns every field to its empty state; mState None blocks UpdateData until InitData
        // runs again.
        mActData = new sActData();
        mActPrize = new sActPrize();
        mState = ActiveState.None;
        mHaveGrowUpPlan = false;
        mPrizelist.Clear();
        mShowMoney = 0;
        mShowMoneyMax = 0;
        mOldGoldMoney = 0;
        mOnUpdateDataEvent.RemoveAllListeners();
    }
}
