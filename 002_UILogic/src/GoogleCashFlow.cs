/*
 * Runs Google Play in-app billing for the game and ties each purchase to a stored receipt that the
 * game's server verifies before the item is consumed. PluginInit subscribes to GoogleIABManager
 * events and starts GoogleIAB. Billing support triggers an inventory query whose SKUs fill the
 * product list and set IsInit, and whose unconsumed purchases are kept for LoginCheck. BuyProduct
 * will not start a new order while a receipt file from an earlier one exists. A successful
 * purchase is written to that file and sent to the server, and CashFlowVerifyCallback removes the
 * receipt and consumes the product once the server reports success.
 */
using GameSDK_QUARIZO;
using GameSDK_QUARIZO.UI;
using System;
using System.Collections.Generic;
using UnityEngine;


public class GoogleCashFlow : CashFlowBase, ICashFlowPlatformVerify
{
    /// <summary>
    /// Set only by billing and inventory events: true after an inventory query returns at least one
    /// SKU, false after billing is reported unsupported or a query fails.
    /// </summary>
    private bool mIsInit = false;
    public override bool IsInit { get { return mIsInit; } }

    /// <summary>
    /// Receipt file shared by BuyProduct, LoginCheck, CheckRetransmit, Retransmit,
    /// VerificationPurchase and the server result callbacks; while it exists, new purchases are
    /// blocked.
    /// </summary>
    private readonly string mFileName = "GoogleReceiptInfo.text";
    /// <summary>
    /// Latest purchase being handled. VerificationPurchase and LoginCheck set it. The parameterless
    /// ConsumeProduct reads its productId, so it must be set before a server result arrives;
    /// CallbackBuySuccess and ClearAll reset it to null.
    /// </summary>
    private GooglePurchase Purchase = null;

    /// <summary>
    /// BuyProduct, VerificationPurchase and PurchaseFailedEvent invoke this without a null check,
    /// so a callback must be assigned before buying.
    /// </summary>
    private CashFlowTrackCallBack mCashFlowTrackCallBack;
    public override CashFlowTrackCallBack CashFlowTrackCallBack
    {
        set
        {
            mCashFlowTrackCallBack = value;
        }
    }
    /// <summary>
    /// Unconsumed purchases reported by the last successful inventory query; LoginCheck walks this
    /// list.
    /// </summary>
    private List<GooglePurchase> mPurchaseList = new List<GooglePurchase>();
    private readonly string mCashFlowName = "GooglePlay";
    public override string VirtualType
    {
        get
        {
            return "GoldMoney";
        }
    }

    #region CashFlow 介面
    // 開戳 & 設定值
    private sCashFlowTrackInfo mSaveTrackInfo = new sCashFlowTrackInfo();
    /// <summary>
    /// The catalogue entry's Price is the key passed to GetCashFlowInfo. VirtualCoinAmount is
    /// therefore the in-game price, and CurrencyAmount is the store price converted in
    /// QueryInventorySucceededEvent. If either lookup fails, an empty record is returned rather
    /// than an error.
    /// </summary>
    public override sCashFlowTrackInfo SetCashFlowTrackInfo(int Idx)
    {
        sCashFlowTrackInfo aCashFlowTrackInfo = new sCashFlowTrackInfo();
        sCashFlowInfo aCashFlowInfo = new sCashFlowInfo(true);
        sCashFlowData mCashFlowData = new sCashFlowData(true);
        if (!Singleton<GData>.Inst.GetCashFlowData(Idx, ref mCashFlowData))
        {
            this.ErrorLog("[googleIAB] GetCashFlowData Idx Error : " + Idx);
            return aCashFlowTrackInfo;
        }
        if (!this.GetCashFlowInfo(mCashFlowData.Price, ref aCashFlowInfo))
        {
            ErrorLog("[googleIAB] GetCashFlowInfo Idx Error : " + mCashFlowData.Price);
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
        // Product IDs are stored first so BillingSupportedEvent has them when the billing service
        // answers.
        PluginInitData(productIDAy);
        if (publicKey == string.Empty)
        {
            this.ErrorLog("[googleIAB] PublicKey Is Empty");
        }
        this.DebugLog("[googleIAB] PublicKey : " + publicKey);
        this.DebugLog("[googleIAB] =========Initialize GoogleIAB...=========");
        // Handlers are attached before GoogleIAB.init so any event raised from initialisation
        // reaches this object.
        SetEvent();
        GoogleIAB.init(publicKey);
        this.DebugLog("[googleIAB] =========Initialize GoogleIAB Success!=========");
    }

    // 產品購買，依照Idx去索引
    public override void BuyProduct(ushort Idx)
    {
        // IsInit stays false until the inventory query returns products, so purchases are refused
        // until then.
        if (!this.IsInit)
        {
            this.DebugLog("[googleIAB] Is Not Init");
            return;
        }
        // A leftover receipt file stands for an unfinished earlier order; no new purchase starts
        // while it exists.
        if (this.CheckFileIsExist(this.mFileName))
        {
            sReceiptInfo sReceiptInfo;
            // If ConditionIsTure fails, the order is reported as ErrorState_1 and nothing is
            // resent. Otherwise Retransmit resends the stored receipt and ErrorState_2 is
            // reported. Both branches take the order id for the report from sReceiptInfo.
            if (!this.ConditionIsTure(this.mFileName, out sReceiptInfo))
            {
                ShowErrorBox((byte)eErrorState.eCashFlowCsutomState, (byte)eCashFlowCsutomState.ErrorState_1);
                Singleton<OrderTransferSys>.Inst.SendData(ePlugin.Platform, eCashFlowCsutomState.ErrorState_1, sReceiptInfo.OrderId);
                this.DebugLog("[googleIAB] 卡單而且不是原帳號，因此不給購買");
            }
            else
            {
                this.Retransmit();
                ShowErrorBox((byte)eErrorState.eCashFlowCsutomState, (byte)eCashFlowCsutomState.ErrorState_2);
                Singleton<OrderTransferSys>.Inst.SendData(ePlugin.Platform, eCashFlowCsutomState.ErrorState_2, sReceiptInfo.OrderId);
                this.DebugLog("[googleIAB] 原帳號卡單");
            }
            // Both branches end with message 21247 and return, so the user must buy again once the
            // pending order is cleared.
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.SimpleText, GText.Get(21247u));
            return;
        }
        // The purchase goes ahead only when this returns true; otherwise ErrorState_4 is shown.
        if (GoogleIAB.areSubscriptionsSupported())
        {
            sCashFlowInfo aCashFlowInfo = new sCashFlowInfo(true);
            sCashFlowData mCashFlowData = new sCashFlowData(true);
            if (!Singleton<GData>.Inst.GetCashFlowData(Idx, ref mCashFlowData))
            {
                return;
            }
            if (!GetCashFlowInfo(mCashFlowData.Price, ref aCashFlowInfo))
            {
                ErrorLog("[googleIAB] GetCashFlowInfo Idx Error : " + mCashFlowData.Price);
                return;
            }
            this.DebugLog("[googleIAB] BuyProduct : " + aCashFlowInfo.ProductID);
            OpenLoadingUI();
            // Kept in mSaveTrackInfo so PurchaseFailedEvent and VerificationPurchase can resend
            // the same record marked Cancel or BuySuccess.
            mSaveTrackInfo = SetCashFlowTrackInfo(Idx);
            mSaveTrackInfo.CashFlowDataKind = eCashFlowTrackKind.Buy;
            mCashFlowTrackCallBack(mSaveTrackInfo);
            // The result arrives later through PurchaseSucceededEvent or PurchaseFailedEvent; the
            // loading UI opened above stays up until one of them runs.
            GoogleIAB.purchaseProduct(aCashFlowInfo.ProductID);
        }
        else
        {
            ShowErrorBox((byte)eErrorState.eCashFlowCsutomState, (byte)eCashFlowCsutomState.ErrorState_4);
            this.DebugLog("[googleIAB] areSubscriptionsSupported = false");
        }
    }

    public override void ClearAll()
    {
        this.Purchase = null;
        this.mPurchaseList.Clear();
    }
    /// <summary>
    /// Every unconsumed purchase from the last inventory query is added as a receipt to mFileName
    /// and reported as ErrorState_6. CheckRetransmit can then resend it, and BuyProduct is blocked
    /// until then. Purchase ends up holding the last item in the list.
    /// </summary>
    public override void LoginCheck()
    {
        foreach (var item in mPurchaseList)
        {
            Purchase = item;
            this.DebugLog("[googleIAB] productId:" + Purchase.productId);
            this.DebugLog("[googleIAB] OriginalJson:" + Purchase.originalJson);
            this.DebugLog("[googleIAB] Signature:" + Purchase.signature);
            string aOrder = CreateGoogleOrder(Purchase.originalJson, Purchase.signature);
            this.DebugLog("[googleIAB] OrderData : " + aOrder);
            var ReceiptInfo = CreateReceiptInfo(Purchase.signature, Purchase.originalJson, Purchase.orderId, Purchase.productId);
            ReceiptInfo = AddReceipt(ReceiptInfo, this.mFileName);
            Singleton<OrderTransferSys>.Inst.SendData(ePlugin.Platform, eCashFlowCsutomState.ErrorState_6, aOrder);
            this.DebugLog("[googleIAB] AddToPendingReceiptList:" + item.productId);
        }
    }
    /// <summary>
    /// Resends only when the receipt file exists and ConditionIsTure passes; in every other case
    /// the file is left as it is.
    /// </summary>
    public override void CheckRetransmit()
    {
        if (this.CheckFileIsExist(this.mFileName))
        {
            if (this.ConditionIsTure(this.mFileName))
            {
                this.Retransmit();
                this.DebugLog("[googleIAB] 原帳號卡單，重送單");
            }
            return;
        }
    }
    /// <summary>
    /// Repeats the ConditionIsTure check, opens the loading UI and starts the server verification
    /// coroutine with the stored receipt. The server's answer returns through
    /// CashFlowVerifyCallback. Any exception closes the loading UI so it is not left open.
    /// </summary>
    protected override void Retransmit()
    {
        try
        {
            this.DebugLog("[googleIAB] Retransmit");
            sReceiptInfo sReceiptInfo;
            if (!ConditionIsTure(this.mFileName, out sReceiptInfo))
            {
                this.DebugLog("[googleIAB] 卡單而且不是原帳號，因此不重送");
                return;
            }
            OpenLoadingUI();
            this.DebugLog("[googleIAB] Start Retransmit");
            Singleton<OrderTransferSys>.Inst.SendData(ePlugin.Platform, eCashFlowCsutomState.ErrorState_3, sReceiptInfo.OrderId);
            CoroutineMgr.StartCoroutineEx(CashFlowServerService((byte)eCashFlowType.Google, sReceiptInfo));
        }
        catch (Exception Er)
        {
            CloseLoadingUI();
            this.DebugLog(Er.Message);
        }
    }
    #endregion

    #region CashFlow 事件設定 & 註銷 & VirtualFunction

    /// <summary>
    /// Each call adds the handlers again, so a second PluginInit would make every event run its
    /// handler twice.
    /// </summary>
    private void SetEvent()
    {
        this.DebugLog("[googleIAB] Event Start");
        GoogleIABManager.billingSupportedEvent += BillingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent += BillingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent += QueryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent += QueryInventoryFailedEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += PurchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent += PurchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += PurchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent += ConsumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent += ConsumePurchaseFailedEvent;
    }

    private void ClearEvent()
    {
        this.DebugLog("[googleIAB] ClearEvent");
        GoogleIABManager.billingSupportedEvent -= BillingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent -= BillingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent -= QueryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent -= QueryInventoryFailedEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= PurchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent -= PurchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent -= PurchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent -= ConsumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent -= ConsumePurchaseFailedEvent;
        GoogleIAB.unbindService();
    }

    /// <summary>
    /// The inventory query starts only when product IDs were supplied; with none, IsInit stays
    /// false.
    /// </summary>
    protected virtual void BillingSupportedEvent()
    {
        this.DebugLog("[googleIAB] BillingSupportedEvent, ProductID Count : " + this.ProductIDAy.Length);
        if (this.ProductIDAy.Length > 0)
        {
            GoogleIAB.queryInventory(this.ProductIDAy);
        }
    }
    protected virtual void BillingNotSupportedEvent(string error)
    {
        this.mIsInit = false;
        this.DebugLog("[googleIAB] BillingNotSupportedEvent: " + error);
    }
    protected virtual void QueryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
        // IsInit depends on the store returning at least one SKU. The product list is cleared
        // first so repeated queries, after failed or consumed purchases, replace entries instead
        // of duplicating them.
        this.mIsInit = (skus.Count > 0);
        this.ClearProductList();
        this.DebugLog("[googleIAB] Product Count : " + skus.Count);
        if (skus.Count > 0)
        {
            int aPriceAmountMicros = 0;
            for (int i = 0; i < skus.Count; i++)
            {
                this.DebugLog("[googleIAB] Title : " + skus[i].title);
                this.DebugLog("[googleIAB] ProductID : " + skus[i].productId);
                this.DebugLog("[googleIAB] Price : " + skus[i].price);
                this.DebugLog("[googleIAB] priceAmountMicros : " + skus[i].priceAmountMicros);
                this.DebugLog("[googleIAB] priceCurrencyCode : " + skus[i].priceCurrencyCode);
                this.DebugLog("[googleIAB] description : " + skus[i].description);
                this.DebugLog("[googleIAB] type : " + skus[i].type);
                // Micros are millionths of the currency unit, and Convert.ToInt32 rounds to the
                // nearest whole number. For example, 30000000 gives 30 and 1490000 (1.49) gives 1,
                // so fractional prices lose their cents.
                aPriceAmountMicros = Convert.ToInt32((skus[i].priceAmountMicros)*1e-6f);
                this.Add(skus[i].productId, skus[i].title, aPriceAmountMicros.ToString(), skus[i].priceCurrencyCode);
            }
            this.SortData();
        }
        // Replaces, rather than appends to, the pending purchase list read by LoginCheck.
        this.mPurchaseList = purchases;
    }
    protected virtual void QueryInventoryFailedEvent(string error)
    {
        this.mIsInit = false;
        this.DebugLog("[googleIAB] QueryInventoryFailedEvent: " + error);
    }
    protected virtual void PurchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
    {
        this.DebugLog(string.Concat(new string[]
        {
            "[googleIAB] PurchaseCompleteAwaitingVerificationEvent. purchaseData: ",
            purchaseData,
            ", signature: ",
            signature
        }));
    }
    protected virtual void PurchaseSucceededEvent(GooglePurchase purchase)
    {
        this.DebugLog("[googleIAB] PurchaseSucceededEvent: " + purchase.productId);
        this.VerificationPurchase(purchase);
    }
    protected virtual void PurchaseFailedEvent(string error, int response)
    {
        this.DebugLog("[googleIAB] PurchaseFailedEvent: " + error);
        this.DebugLog("[googleIAB] PurchaseFailedEvent response: " + response);
        this.CloseLoadingUI();
        // Reuses the record saved by BuyProduct, marking it Cancel whatever the response code,
        // then re-queries inventory to refresh products and pending purchases.
        mSaveTrackInfo.CashFlowDataKind = eCashFlowTrackKind.Cancel;
        mCashFlowTrackCallBack(mSaveTrackInfo);
        GoogleIAB.queryInventory(this.ProductIDAy);
    }
    protected virtual void ConsumePurchaseSucceededEvent(GooglePurchase purchase)
    {
        this.DebugLog("[googleIAB] ConsumePurchaseSucceededEvent: " + purchase);
        // Re-querying refreshes mPurchaseList, so the next LoginCheck works from the current set
        // of unconsumed purchases.
        GoogleIAB.queryInventory(this.ProductIDAy);
    }
    protected virtual void ConsumePurchaseFailedEvent(string error)
    {
        this.DebugLog("[googleIAB] ConsumePurchaseFailedEvent: " + error);
        GoogleIAB.queryInventory(this.ProductIDAy);
    }
    #endregion

    /// <summary>
    /// The purchase is written to the receipt file before the server is contacted, so an
    /// interrupted verification leaves a receipt that CheckRetransmit and BuyProduct find later.
    /// Consumption waits for the server result, and exceptions close the loading UI.
    /// </summary>
    protected virtual void VerificationPurchase(GooglePurchase ipurchase)
    {
        try
        {
            OpenLoadingUI();
            mSaveTrackInfo.CashFlowDataKind = eCashFlowTrackKind.BuySuccess;
            mCashFlowTrackCallBack(mSaveTrackInfo);
            this.Purchase = ipurchase;
            this.DebugLog("[googleIAB] productId:" + Purchase.productId);
            this.DebugLog("[googleIAB] OriginalJson:" + Purchase.originalJson);
            this.DebugLog("[googleIAB] Signature:" + Purchase.signature);
            var aOrder = CreateGoogleOrder(Purchase.originalJson, Purchase.signature);
            this.DebugLog("[googleIAB] OrderData : " + aOrder);
            var ReceiptInfo = CreateReceiptInfo(Purchase.signature, Purchase.originalJson, Purchase.orderId, Purchase.productId);
            ReceiptInfo = AddReceipt(ReceiptInfo, this.mFileName);
            this.DebugLog("[googleIAB] 傳送給系統收據 : " + System.DateTime.Now.ToString());
            Singleton<OrderTransferSys>.Inst.SendData(ePlugin.Platform, eCashFlowCsutomState.OrderState_1, aOrder);
            CoroutineMgr.StartCoroutineEx(CashFlowServerService((byte)eCashFlowType.Google, ReceiptInfo));
        }
        catch (System.Exception Er)
        {
            CloseLoadingUI();
            this.DebugLog(Er.Message);
        }
    }

    /// <summary>
    /// Consumes only when RemoveReceipt finds orderId in the file. It uses the product id stored in
    /// that receipt, so resent orders are consumed even when Purchase is null.
    /// </summary>
    protected virtual void CallbackBuySuccess(string orderId)
    {
        this.DebugLog("[googleIAB] callbackBuySuccess");
        sReceiptInfo ReceiptInfo;
        this.DebugLog("[googleIAB] Google 回傳結束 : " + DateTime.Now.ToString());
        if (this.RemoveReceipt(orderId, this.mFileName, out ReceiptInfo))
        {
            ConsumeProduct(ReceiptInfo.ProductId);
        }
        this.Purchase = null;
    }
    private void UpdateCallBack()
    {
    }
    /// <summary>
    /// Requires Purchase to be non-null.
    /// </summary>
    private void ConsumeProduct()
    {
        ConsumeProduct(Purchase.productId);
    }
    /// <summary>
    /// Any exception from the plugin is logged and swallowed.
    /// </summary>
    private void ConsumeProduct(string productId)
    {
        try
        {
            GoogleIAB.consumeProduct(productId);
        }
        catch
        {
            this.ErrorLog("[googleIAB] consumeProduct Error");
        }
    }
    /// <summary>
    /// None returns before the loading UI is closed. Every other listed state consumes Purchase's
    /// product. ReceiptHasExisted and the buy, parameter and hash errors also delete the receipt
    /// file, which unblocks BuyProduct. Unlisted states only close the loading UI.
    /// </summary>
    protected virtual void CallbackWebServiceResult(eCashFlowState state)
    {
        if (state == eCashFlowState.None)
            return;
        this.DebugLog("[googleIAB] CallbackWebServiceResult:" + EnumUtil.GetName(state));
        switch (state)
        {
            case eCashFlowState.Success_0:
                // order check完畢
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.SimpleText, GText.Get(28045u));
                break;
            case eCashFlowState.PurchaseDataError_1:
                // 購買資訊與 Google 系統中回復的資料不符合
                ConsumeProduct();
                break;
            case eCashFlowState.ReceiptHasExisted_2:
                // 此交易為重送單。之前已送過單才會有的狀況。
                ConsumeProduct();
                if (CheckFileIsExist(this.mFileName))
                {
                    DeleteReceiptFile(this.mFileName);
                }
                break;
            case eCashFlowState.ServerMaintain_3:
                // ServerMaintain
                ConsumeProduct();
                break;
            case eCashFlowState.BuyFailure_4:
            case eCashFlowState.ParameterEmpty_7:
            case eCashFlowState.HashComparisonError_8:
            case eCashFlowState.ParameterError_9:
                // 購買失敗
                // 未收到 Google Play 的購買數據
                // Hash 驗算失敗
                // 網頁訪問參數不正確，或未按要求格式傳送
                ConsumeProduct();
                if (CheckFileIsExist(this.mFileName))
                {
                    DeleteReceiptFile(this.mFileName);
                }
                break;
            default:
                break;
        }
        CloseLoadingUI();
        this.DebugLog("[googleIAB] 系統回傳收據結果 : " + DateTime.Now.ToString());
    }

    /// <summary>
    /// Only Success_0 shows message 28045 and finishes the order. Any other state just closes the
    /// loading UI and leaves the receipt stored for a later retransmit.
    /// </summary>
    public void CashFlowVerifyCallback(eCashFlowServerVerifyState state, string orderId)
    {
        this.DebugLog("[googleIAB] CashFlowVerifyCallback: Name: " + EnumUtil.GetName(state) + ", Code:" + (byte)state);
        switch (state)
        {
            case eCashFlowServerVerifyState.Success_0:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.SimpleText, GText.Get(28045u));
                CallbackBuySuccess(orderId);
                break;
        }
        CloseLoadingUI();
        this.DebugLog("[googleIAB] 系統回傳收據結果 : " + DateTime.Now.ToString());
    }
}
