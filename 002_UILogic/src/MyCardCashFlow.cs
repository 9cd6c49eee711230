/*
 * MyCard purchase entry point. InitData stores the connection data and marks the flow ready.
 * BuyProduct looks up the catalogue entry and starts BuyMyCard with its MyCardDisPlay value as the
 * amount.
 */
using GameSDK_QUARIZO;
using UnityEngine;

public class MyCardCashFlow : MyCardBase
{
    private bool mIsInit;
    private sCashFlowData mCashFlowData = new sCashFlowData(true);
    public override bool IsInit { get { return this.mIsInit; } }

    #region CashFlow 介面

    public void InitData(CashFlowDataBase dataBase)
    {
        this.Init(dataBase);
        mIsInit = true;
    }
    public override void BuyProduct(ushort productIdx)
    {
        // An unknown index returns before the loading UI opens.
        if (!Singleton<GData>.Inst.GetCashFlowData(productIdx, ref mCashFlowData))
            return;
        this.OpenLoadingUI();
        CoroutineMgr.StartCoroutineEx(this.BuyMyCard(this.mCashFlowData.MyCardDisPlay));
    }
    public override void ClearAll()
    {
        // Only the flag is reset; data from InitData stays until the next InitData call.
        this.mIsInit = false;
    }
    public override void BuyError()
    {
        this.CloseLoadingUI();
        Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.Get(980008u), GText.Get(21247u));
    }
    public override void BuySuccess(string info)
    {
        this.CloseLoadingUI();
        // Shows the add-point response text as it is.
        Singleton<GMessage>.Inst.ShowMessage(EMessageType.SimpleText, info);
    }
    #endregion
}
