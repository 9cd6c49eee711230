/*
 * Declares the payment contracts: a client base that buys by product index, clears its data and
 * reports the account; a platform that answers product info lookups and receives product IDs; a
 * receiver of server verification results; and a tracker that builds track info per index.
 */
using UnityEngine;

//金流客戶端基礎
public interface ICashFlowBase
{
    bool IsInit { get; }

    //執行購買 詢問儲值
    //Idx:道具的流水號，0~999
    void BuyProduct(ushort Idx);
    
    //清空目前所有的資料
    void ClearAll();    

    //取得帳號
    string Account { get; }
}

//外掛提供此金流商品資訊
public interface ICashFlowPlatform
{
    //取得指定Id的道具資訊
    bool GetCashFlowInfo(int Idx, ref sCashFlowInfo info);

    //詢問產品數量
    int ProductCount { get; }

    //開啟時，傳送要給SDk外掛查詢的金流商品ID
    void PluginInitData(string[] productIDAy);
}

public interface ICashFlowPlatformVerify
{
    //金流驗證結果
    //state:驗證的結果 Success:0
    //OrderId:訂單號碼
    void CashFlowVerifyCallback(eCashFlowServerVerifyState state, string orderId);
}

public interface ICashFlowTrackBase
{
    string VirtualType { get; }
    /// <summary>
    /// Set-only, so implementers receive the callback but never expose it back.
    /// </summary>
    CashFlowTrackCallBack CashFlowTrackCallBack { set; }

    sCashFlowTrackInfo SetCashFlowTrackInfo(int Idx);
}
