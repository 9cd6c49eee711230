/*
 * Keeps the account from its init data and, for a purchase, checks PurchaseSys and looks up the
 * catalogue entry.
 */
using GameSDK_QUARIZO;
using GameSDK_QUARIZO.UI;
using UnityEngine;

public class SDK980xCashFlow : ICashFlowBase
{
    private bool mIsInit = false;
    private CashFlowDataBase mCashFlowDataBase;

    private string mAccount = string.Empty;
    public bool IsInit { get { return this.mIsInit; } }
    public string Account
    {
        get
        {
            return this.mAccount;
        }
    }

    private sCashFlowData mCashFlowData = new sCashFlowData(true);

    public void Init(CashFlowDataBase Data)
    {
        // IsInit becomes true on any call to Init; ClearAll resets it along with the account.
        this.mIsInit = true;
        this.mCashFlowDataBase = Data;
        this.mAccount = this.mCashFlowDataBase.Account;
    }

    public void BuyProduct(ushort Idx)
    {
        // Stops when PurchaseSys holds no data; an unknown index also returns.
        if (Singleton<PurchaseSys>.Inst.DataCount == 0)
        {
            D.error("[QuickSDKFlow] PurchaseData Count 0");
            return;
        }

        if (!Singleton<GData>.Inst.GetCashFlowData(Idx, ref mCashFlowData))
        {
            return;
        }
    }

    public void ClearAll()
    {
        this.mIsInit = false;
        this.mAccount = string.Empty;
    }
}
