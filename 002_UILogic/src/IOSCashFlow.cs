/*
 * Apple store counterpart of GoogleCashFlow that builds the same tracking record, with AppleStore
 * as the payment type. PluginInit stores the product IDs and calls SetEvent; its public key
 * argument is not used. BuyProduct gets past its guard only when mIsInit is true.
 */
using GameSDK_QUARIZO;
using GameSDK_QUARIZO.UI;
using UnityEngine;

public class IOSCashFlow : CashFlowBase, ICashFlowPlatformVerify
{
    /// <summary>
    /// Read by IsInit and checked by BuyProduct.
    /// </summary>
    private bool mIsInit = false;
    public override bool IsInit { get { return mIsInit; } }
    public override string VirtualType
    {
        get
        {
            return "GoldMoney";
        }
    }
    private CashFlowTrackCallBack mCashFlowTrackCallBack;
    public override CashFlowTrackCallBack CashFlowTrackCallBack
    {
        set
        {
            mCashFlowTrackCallBack = value;
        }
    }
    private readonly string mCashFlowName = "AppleStore";

    #region CashFlow 介面
    // 開戳 & 設定值
    public override sCashFlowTrackInfo SetCashFlowTrackInfo(int Idx)
    {
        // As in the Google flow, the catalogue entry's Price is the key for the store info lookup,
        // and a failed lookup returns an empty record.
        sCashFlowTrackInfo aCashFlowTrackInfo = new sCashFlowTrackInfo();
        sCashFlowInfo aCashFlowInfo = new sCashFlowInfo(true);
        sCashFlowData mCashFlowData = new sCashFlowData(true);
        if (!Singleton<GData>.Inst.GetCashFlowData(Idx, ref mCashFlowData))
        {
            this.ErrorLog("[iosIAP] GetCashFlowData Idx Error : " + Idx);
            return aCashFlowTrackInfo;
        }
        if (!this.GetCashFlowInfo(mCashFlowData.Price, ref aCashFlowInfo))
        {
            ErrorLog("[iosIAP] GetCashFlowInfo Idx Error : " + mCashFlowData.Price);
            return aCashFlowTrackInfo;
        }
        aCashFlowTrackInfo.CashFlowDataIdx = Idx;
        aCashFlowTrackInfo.TitleName = aCashFlowInfo.Title;
        aCashFlowTrackInfo.PaymentType = mCashFlowName;
        aCashFlowTrackInfo.CurrencyType = aCashFlowInfo.CurrencyCode;
        aCashFlowTrackInfo.VirtualType = VirtualType;
        aCashFlowTrackInfo.ProductID = aCashFlowInfo.ProductID;
        aCashFlowTrackInfo.VirtualCoinAmount = mCashFlowData.Price.ToString();
        aCashFlowTrackInfo.CurrencyAmount = aCashFlowInfo.Price.ToString();
        return aCashFlowTrackInfo;
    }

    // 初始化
    public override void PluginInit(string[] productIDAy, string publicKey)
    {
        this.DebugLog("[iosIAP] =========Initialize Plugin iosIAP...=========");
        // Product IDs are stored through the shared base before events are set up.
        PluginInitData(productIDAy);
        SetEvent();
        this.DebugLog("[iosIAP] =========Initialize iosIAP Plugin Success!=========");
    }

    // 產品購買，依照Idx去索引
    public override void BuyProduct(ushort Idx)
    {
        // Returns at once while the flow is not initialised.
        if (!mIsInit)
        {
            this.DebugLog("[iosIAP] isInit = false");
            return;
        }

    }

    public override void ClearAll()
    {
    }
    public override void CheckRetransmit()
    {
    }
    public override void LoginCheck()
    {
    }
    protected override void Retransmit()
    {
    }
    #endregion

    #region CashFlow 事件設定 & 註銷 & VirtualFunction

    private void SetEvent()
    {
    }

    private void ClearEvent()
    {
    }

    #endregion

    public void CashFlowVerifyCallback(eCashFlowServerVerifyState state, string orderId)
    {
    }
}
