/*
 * Lists bingo prize rates. On each show BingoSys rebuilds the rates, and the list is resized to
 * their count, moved to the first row and redrawn.
 */
using System;
using UnityEngine;

public class UI098_BingoRates : BaseUGUI
{
    [myatt(3)]
    public GameObject[] ObjField;
    
    [SerializeField]
    private InfiniteScrollSys mScrollSys;
    
    protected override void OnLoadComplete()
    {
        mScrollSys.Init();
    }
    
    protected override void OnShow(bool isShow)
    {
        if (isShow)
        {
            BingoSys.Inst.InitBingoRates();
            mScrollSys.CommonExpand(BingoSys.Inst.BingoPrizeRates.Count);
            mScrollSys.MoveToSomeOneForOneUnit(0);
            mScrollSys.RefreshData();
        }
    }
    
    public override string ResName
    {
        // The resource name is the GameObject's own name, not a fixed string.
        get { return name; }
    }

    public void CloseUI()
    {
        MonoSingleton<UGUIManager>.Inst.CloseUI(EUINum.BingoRates);
    }
}
