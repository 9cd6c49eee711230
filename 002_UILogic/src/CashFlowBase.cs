using System.Collections;
using System.Collections.Generic;

/// <summary>
/// What every store channel shares: the channel's settings (account, database and server,
/// game, hash key, cash url), the store's products by price, the player's pending receipts, and
/// sending a receipt to the game server, whose answer comes back as CashFlowVerifyCallback.
/// </summary>
public abstract class CashFlowBase : SaveReceiptData, ICashFlowBase, ICashFlowPlatform, ICashFlowTrackBase
{
    /// <summary>
    /// The receipt packet: main number and sub number.
    /// </summary>
    public const byte MSG_CASHFLOW = 10;
    public const byte SUB_RECEIPT = 30;

    private string mAccount = string.Empty;
    private int mDB_ID;
    private int mGS_ID;
    private string mGameType = string.Empty;
    private string mHashKey = string.Empty;
    private string mCashUrl = string.Empty;
    private List<sCashFlowInfo> mProductList = new List<sCashFlowInfo>();

    protected string[] ProductIDAy = new string[0];

    public abstract bool IsInit { get; }

    public abstract CashFlowTrackCallBack CashFlowTrackCallBack { set; }

    public abstract string VirtualType { get; }

    public abstract sCashFlowTrackInfo SetCashFlowTrackInfo(int Idx);

    public abstract void PluginInit(string[] productIDAy, string publicKey);

    public abstract void BuyProduct(ushort Idx);

    public abstract void ClearAll();

    /// <summary>
    /// Purchases the store still holds at login go to the pending receipts.
    /// </summary>
    public abstract void LoginCheck();

    public abstract void CheckRetransmit();

    protected abstract void Retransmit();

    public string Account { get { return mAccount; } }

    public int ProductCount { get { return mProductList.Count; } }

    public void Init(string account, int dbID, int gsID, string gameType, string hashKey, string cashUrl)
    {
        mAccount = account;
        mDB_ID = dbID;
        mGS_ID = gsID;
        mGameType = gameType;
        mHashKey = hashKey;
        mCashUrl = cashUrl;
    }

    public void PluginInitData(string[] productIDAy)
    {
        ProductIDAy = productIDAy ?? new string[0];
    }

    #region products

    protected void ClearProductList()
    {
        mProductList.Clear();
    }

    /// <summary>
    /// A product of the store: price in millionths of the currency.
    /// </summary>
    protected void Add(string productID, string title, string priceAmountMicros, string currencyCode)
    {
        sCashFlowInfo info = new sCashFlowInfo(true);
        long micros;
        long.TryParse(priceAmountMicros, out micros);
        info.ProductID = productID;
        info.Title = title;
        info.Price = (int)(micros / 1000000);
        info.PriceStr = priceAmountMicros;
        info.CurrencyCode = currencyCode;
        mProductList.Add(info);
    }

    protected void SortData()
    {
        mProductList.Sort((a, b) => a.Price.CompareTo(b.Price));
    }

    /// <summary>
    /// The product of a price of the game's cash table.
    /// </summary>
    public bool GetCashFlowInfo(int price, ref sCashFlowInfo info)
    {
        for (int i = 0; i < mProductList.Count; i++)
        {
            if (mProductList[i].Price == price)
            {
                info = mProductList[i];
                return true;
            }
        }
        return false;
    }

    #endregion

    #region receipts

    public sReceiptInfo CreateReceiptInfo(string signature, string originalJson, string orderID, string productID)
    {
        sReceiptInfo info = new sReceiptInfo(true);
        info.OrderId = orderID;
        info.ProductId = productID;
        info.DB_ID = mDB_ID;
        info.GS_ID = mGS_ID;
        info.ManID = Singleton<GPlayerData>.Inst.ManID;
        return info;
    }

    /// <summary>
    /// A store order as it is logged: its data and signature, signed with the hash key.
    /// </summary>
    protected string CreateGoogleOrder(string originalJson, string signature)
    {
        string hash = StringUtil.GetToMD5(originalJson + signature + mHashKey).ToLower();
        return string.Format("{0}|{1}|{2}|{3}", mGameType, originalJson, signature, hash);
    }

    /// <summary>
    /// Sends a receipt of a channel (eCashFlowType) to the game server to be checked and paid.
    /// </summary>
    protected IEnumerator CashFlowServerService(byte cashFlowType, sReceiptInfo receipt)
    {
        TPacket.PushByte(cashFlowType);
        TPacket.PushDWord((uint)receipt.DB_ID);
        TPacket.PushDWord((uint)receipt.GS_ID);
        TPacket.PushDWord(receipt.ManID);
        TPacket.PushString(receipt.OrderId ?? string.Empty);
        TPacket.PushString(receipt.ProductId ?? string.Empty);
        TPacket.PushString(StringUtil.GetToMD5(receipt.OrderId + receipt.ManID + mHashKey).ToLower());
        GSocket.SendMsg(MSG_CASHFLOW, SUB_RECEIPT, true, null);
        yield return null;
    }

    #endregion

    #region UI and log

    protected virtual void ShowErrorBox(byte errorState, int errorCode)
    {
        Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.Get(980008),
            GText.Get(21247) + "\n" + string.Format(GText.Get(980009), errorState) + "\n" + string.Format(GText.Get(980010), errorCode));
    }

    protected virtual void OpenLoadingUI()
    {
        if (!MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.Spinner))
        {
            MonoSingleton<UGUIManager>.Inst.OpenUI(EUINum.Spinner);
        }
    }

    protected virtual void CloseLoadingUI()
    {
        if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.Spinner))
        {
            MonoSingleton<UGUIManager>.Inst.CloseUI(EUINum.Spinner, true);
        }
    }

    protected virtual void DebugLog(string information)
    {
        D.log(information);
    }

    protected virtual void ErrorLog(string information)
    {
        D.error(information);
    }

    #endregion
}
