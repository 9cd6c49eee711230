/*
 * Lists drop rates for the current reward box. On each show, DropRateSys gets RewardBoxSys's
 * rewards, and the list is resized to the rate count, reset to the top and redrawn.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 道具機率一覽
/// </summary>
public class UI099_Rates : BaseUGUI {
    /// <summary>
    /// 掉率內容
    /// </summary>
    [SerializeField]
    private InfiniteScrollSys mRatesScrollSys;

    [SerializeField]
    private ScrollRect mScrollRect;

    protected override void OnLoadComplete()
    {
        mRatesScrollSys.Init();
    }
    
    protected override void OnShow(bool isShow)
    {
        if (isShow)
        {
            DropRateSys.Inst.SetRewards(RewardBoxSys.Inst.Rewards);
            mRatesScrollSys.CommonExpand(DropRateSys.Inst.PrizeDropRates.Count);
            mRatesScrollSys.MoveToSomeOneForOneUnit(0);
            mRatesScrollSys.RefreshData();
            // Dragging is on only when there are more than seven rows: 7 rows leave it off, 8 turn
            // it on.
            mScrollRect.enabled = DropRateSys.Inst.PrizeDropRates.Count > 7;
        }
    }
    
    public override string ResName {
        get { return name; }
    }

    public void CloseRates()
    {
        // Closing goes through DropRateSys, not directly through UGUIManager.
        DropRateSys.Inst.CloseRatesUI();
    }
}
