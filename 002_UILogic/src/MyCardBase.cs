/*
 * Drives a MyCard web payment. BuyMyCard builds a signed order request from the data stored by
 * Init, fetches an auth code from the auth URL and hands it to the Android MyCard SDK through
 * StartPay. The SDK result comes back to PayCompleted or PayCancel. On a completed payment,
 * AddPoint calls the add URL with the same auth code and passes its response to BuySuccess, while
 * failures go to BuyError. mAuthCode links these steps, so PayCompleted must follow a StartPay on
 * the same instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameSDK_QUARIZO.UI;
using Newtonsoft.Json;
using GameSDK_QUARIZO;

public class GetAuthCodeResult
{
    public string ReturnCode { get; set; }
    public string ReturnMsg { get; set; }
    public string AuthCode { get; set; }
    public string TradeSeq { get; set; }
}

/// <summary>
/// Filled by JsonConvert in PayCompleted, which matches JSON keys to these property names; all
/// values stay strings, so result codes are compared as text.
/// </summary>
public class SDKResult
{
    public string ReturnCode { get; set; }
    public string ReturnMsg { get; set; }
    public string PayResult { get; set; }
    public string FacTradeSeq { get; set; }
    public string PaymentType { get; set; }
    public string Amount { get; set; }
    public string Currency { get; set; }
    public string MyCardTradeNo { get; set; }
    public string MyCardType { get; set; }
    public string PromoCode { get; set; }
    public string SerialId { get; set; }
}

public abstract class MyCardBase : ICashFlowBase
{
    #region CashFlow 介面
    public abstract bool IsInit
    {
        get;
    }
    public abstract void BuyProduct(ushort productPirce);
    public abstract void BuyError();
    public abstract void BuySuccess(string info);
    public abstract void ClearAll();

    protected MyCardBase()
    {
    }
    #endregion
    #region MyCard 專用

    // 手動輸入更改
    private bool mSandBoxMode = false;
    private readonly string TradeType = "1";
    private readonly string ObjName = "Main";
    private readonly string Currency = "TWD";
    private string mAuthCode = string.Empty;

    private string mAccount = string.Empty;
    public string Account
    {
        get
        {
            return this.mAccount;
        }
    }
    private string mCustomerId = string.Empty;

    private string mGameType = string.Empty;
    private string mMyCardAuthUrl = string.Empty;
    private string mMyCardAddUrl = string.Empty;

    private string mFacTradeSeq = string.Empty;
    private string mCheckCode = string.Empty;

    /// <summary>
    /// Placeholders until Init copies the real ids; these ids go into both the order request and
    /// its hash.
    /// </summary>
    private int mDB_ID = int.MaxValue;
    private int mGS_ID = int.MaxValue;
    private uint mManID = uint.MaxValue;
    private string PlatformName
    {
        get
        {
            return "A";
        }
    }
    /// <summary>
    /// Data must also implement IMyCardData; otherwise the as cast yields null and reading its
    /// members throws. The account serves as both Account and the CustomerId sent with orders.
    /// </summary>
    protected virtual void Init(CashFlowDataBase Data)
    {
        this.mCustomerId = Data.Account;
        this.mAccount = Data.Account;
        this.mDB_ID = Data.DB_ID;
        this.mGS_ID = Data.GS_ID;
        this.mManID = Data.ManID;
        this.mGameType = Data.GameType;

        this.mMyCardAuthUrl = (Data as IMyCardData).MyCardAuthUrl;
        this.mMyCardAddUrl = (Data as IMyCardData).MyCardAddUrl;

        this.mSandBoxMode = (Data as IMyCardData).SandBoxMode;
        this.mCheckCode = (Data as IMyCardData).CheckCode;
        this.DebugLog("[MyCardBase] Init Data Success");

    }
    protected IEnumerator BuyMyCard(int productPirce)
    {
        // Order id built from the platform name, game type, today's date as yyyyMMdd and eight
        // random letters, joined by underscores. This local shadows the mFacTradeSeq field, which
        // keeps its empty value.
        string mFacTradeSeq = string.Format("{0}_{1}_{2}_{3}",
            this.PlatformName,
            this.mGameType,
            System.DateTime.Now.ToString("yyyyMMdd"),
            GenerateRandomString(8));

        // A price of 150 gives ProductName 150Points and Amount 150.
        string aProductName = string.Format("{0}Points", productPirce);
        string aAmount = productPirce.ToString();
        // MD5 over the order fields in a fixed order ending with mCheckCode, then lowercased; the
        // check code enters only the hash and is not sent in the query.
        string aHash = StringUtil.GetToMD5(mFacTradeSeq + TradeType + this.mDB_ID.ToString() + this.mCustomerId + aProductName + aAmount + Currency + this.mGameType + this.mGS_ID.ToString() + this.mCheckCode).ToLower();

        string aParam = string.Format("?FacTradeSeq={0}&TradeType={1}&ServerId={2}&CustomerId={3}&ProductName={4}&Amount={5}&Currency={6}&GameType={7}&FlowId={8}&hash={9}",
            mFacTradeSeq,
            TradeType,
            this.mDB_ID.ToString(),
            this.mCustomerId,
            aProductName,
            aAmount,
            Currency,
            this.mGameType,
            this.mGS_ID.ToString(),
            aHash);

        this.DebugLog("[MyCardBase] BuyMyCard Param : " + mMyCardAuthUrl + aParam);
        Singleton<OrderTransferSys>.Inst.SendData(ePlugin.MyCard, eCashFlowCsutomState.OrderState_1, mMyCardAuthUrl + aParam);
        WWW aWWW = new WWW(mMyCardAuthUrl + aParam);
        yield return aWWW;

        // On a network error the loading UI is closed, the failure is reported as ErrorState_5 and
        // a message box is shown; StartPay is never reached.
        if (aWWW.error != null)
        {
            this.ErrorLog("[MyCardBase] BuyMyCard : " + aWWW.error);
            this.CloseLoadingUI();
            Singleton<OrderTransferSys>.Inst.SendData(ePlugin.MyCard, eCashFlowCsutomState.ErrorState_5, mMyCardAuthUrl + aParam, aWWW.error + "");
            Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.Get(980008u), GText.Get(21247u) + "\n" + string.Format(GText.Get(980010u), aWWW.error));
            yield break;
        }
        this.DebugLog("[MyCardBase] BuyMyCard : " + aWWW.text);
        // The whole response body is used as the auth code.
        StartPay(aWWW.text);
        yield break;
    }

    /// <summary>
    /// The sandbox flag is passed as the text true or false.
    /// </summary>
    private void StartPay(string iAuthCode)
    {
        mAuthCode = iAuthCode;
        this.DebugLog("[MyCardBase] StartPay SandBoxMode : " + this.mSandBoxMode.ToString().ToLower());
        // The using block disposes the Java class reference after the two static calls.
        using (AndroidJavaClass aJavaClass = new AndroidJavaClass("tw.com.mycard.paymentsdk.unity.MyCardSDK"))
        {
            aJavaClass.CallStatic("SetIsTestServer", this.mSandBoxMode.ToString().ToLower());
            aJavaClass.CallStatic("StartPayment", ObjName, mAuthCode);
        }
    }
    /// <summary>
    /// Expects result to be JSON matching SDKResult.
    /// </summary>
    public void PayCompleted(string result)
    {
        this.DebugLog("[MyCardBase] PayCompleted : " + result);
        SDKResult aResult = JsonConvert.DeserializeObject<SDKResult>(result);
        this.DebugLog("[MyCardBase] aResult.ReturnCode : " + aResult.ReturnCode);
        this.DebugLog("[MyCardBase] aResult.PayResult : " + aResult.PayResult);
        /* ReturnCode = 1 表示付款交易完成，交易結果為 PayResult = 3 表示付款完成 */
        if (aResult.ReturnCode == "1" && aResult.PayResult == "3")
        {
            this.DebugLog("[MyCardBase] PayCompleted Success");
            Singleton<OrderTransferSys>.Inst.SendData(ePlugin.MyCard, eCashFlowCsutomState.OrderState_1, result);
            CoroutineMgr.StartCoroutineEx(AddPoint());
        }
        else
        {
            this.BuyError();
            Singleton<OrderTransferSys>.Inst.SendData(ePlugin.MyCard, eCashFlowCsutomState.ErrorState_5, result + " ReturnCode : " + aResult.ReturnCode + " PayResult : " + aResult.PayResult);
        }
    }

    /// <summary>
    /// Reuses mAuthCode from StartPay. On a network error BuyError handles the UI and message; on
    /// success BuySuccess receives the response text.
    /// </summary>
    private IEnumerator AddPoint()
    {
        var aParam = string.Format("?authcode={0}", mAuthCode);
        this.DebugLog("[MyCardBase] AddPoint : " + mMyCardAddUrl + aParam);
        Singleton<OrderTransferSys>.Inst.SendData(ePlugin.MyCard, eCashFlowCsutomState.OrderState_2, mMyCardAddUrl + aParam);
        var aWWW = new WWW(mMyCardAddUrl + aParam);
        yield return aWWW;
        if (aWWW.error != null)
        {
            this.ErrorLog("[MyCardBase] AddPoint Error : " + aWWW.error);
            Singleton<OrderTransferSys>.Inst.SendData(ePlugin.MyCard, eCashFlowCsutomState.ErrorState_5, mMyCardAddUrl + aParam, aWWW.error + "");
            this.BuyError();
            yield break;
        }
        this.DebugLog("[MyCardBase] AddPoint BuySuccess");
        this.BuySuccess(aWWW.text);
        this.CloseLoadingUI();
        yield break;
    }

    /// <summary>
    /// Only closes the loading UI; nothing is reported.
    /// </summary>
    public void PayCancel(string result)
    {
        this.DebugLog("[MyCardBase] PayCancel");
        this.CloseLoadingUI();
    }
    protected virtual void OpenLoadingUI()
    {
        if (!MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.Spinner))
            MonoSingleton<UGUIManager>.Inst.OpenUI(EUINum.Spinner);
    }
    protected virtual void CloseLoadingUI()
    {
        if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.Spinner))
            MonoSingleton<UGUIManager>.Inst.CloseUI(EUINum.Spinner);
    }
    /// <summary>
    /// Empty here, so nothing is logged unless a subclass overrides these.
    /// </summary>
    protected virtual void DebugLog(string infomation) { }

    protected virtual void ErrorLog(string infomation) { }

    #endregion
    /// <summary>
    /// Each character is upper or lower case with equal chance. Next's upper bound is exclusive,
    /// hence Z + 1 and z + 1. Seeding from a new Guid keeps calls made in quick succession from
    /// producing the same string.
    /// </summary>
    private string GenerateRandomString(int length)
    {
        string Key = string.Empty;
        System.Random mRandom = new System.Random(Guid.NewGuid().GetHashCode());
        for (int i = 0; i < length; i++)
        {
            switch (mRandom.Next(0, 2))
            {
                case 0:
                    Key += (char)mRandom.Next('A', 'Z' + 1);
                    break;
                case 1:
                    Key += (char)mRandom.Next('a', 'z' + 1);
                    break;
            }
        }
        return Key;
    }
}
