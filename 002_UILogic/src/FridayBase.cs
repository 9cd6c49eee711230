/*
 * Carries out a Friday purchase on Android and confirms it with the game's web service. A subclass
 * calls Init with a Friday data record; then CallSDKBuyProduct stores the price and invokes a Java
 * method on the app's MainActivity. The SDK's reply comes back through PayCompleted, PayCancel or
 * PayFail. PayCompleted keeps the serial number and starts CashFlowWebService, which signs the
 * account, server numbers, price and serial with the check code and sends them as a query string.
 * The integer reply is then mapped to BuySuccess or BuyError, which subclasses implement, and both
 * ends of the request are reported to OrderTransferSys.
 */
using System.Collections;

using UnityEngine;
using System;

/// <summary>
/// Friday결제 
/// </summary>
public abstract class FridayBase : SaveReceiptData, ICashFlowBase
{
    public abstract bool IsInit { get; }
    public abstract void BuyProduct(ushort productIdx);
    public abstract void BuyError();
    public abstract void BuySuccess(string info);
    public abstract void ClearAll();

    //*** FIELD
    //** PRIVATE
    private readonly string Param = "?uid={0}&dbno={1}&flowno={2}&gametype={3}&amount={4}&pid={5}&hash={6}";
    private string _AuthCode = string.Empty;                                   // 결제 타입
    private string _Account = string.Empty;
    private string _GameType = string.Empty;                                   // 게임 타입
    private string _CheckCode = string.Empty;                                  // 체크코드
    private string _AddPointUrl = string.Empty;                                //웹서비스 URL

    private string _SN = string.Empty;
    /// <summary>
    /// Holds int.MaxValue until CallSDKBuyProduct sets it; the web request sends whatever value is
    /// stored at that time.
    /// </summary>
    private int _Pirce = int.MaxValue;

    /// <summary>
    /// These hold MaxValue until Init copies them from the data record.
    /// </summary>
    int _DB_ID = int.MaxValue;			// DB 번호
    int _GS_ID = int.MaxValue;			// 서버 번호
    /// <summary>
    /// Copied in Init, while CreateReceiptInfo reads the player ID from GPlayerData instead.
    /// </summary>
    uint _ManID = uint.MaxValue;		// Player ID

    /// <summary>
    /// A field initializer, so it is evaluated when the unit is constructed and needs the bundle ID
    /// to be available by then.
    /// </summary>
    private string SDK_JAVA_CLASS = ProjectDataManager.GetCustomData.Bundle_ID + ".MainActivity";         //프로젝트 자체 메인액티비티



    //*** PROPERTY
    public string Account
    {
        get { return _Account; }
    }


    //*** METHOD
    //** PROTECTED

    /// <summary>
    /// 초기화 작업
    /// </summary>
    /// <param name="Data"></param>
    protected virtual void Init(CashFlowDataBase Data)
    {
        // The record must be a CashFlowDataFriday; for any other type the as casts below give
        // null, and reading AddUrl or CheckCode from null throws.
        _Account = Data.Account;
        _DB_ID = Data.DB_ID;
        _GS_ID = Data.GS_ID;
        _ManID = Data.ManID;
        _GameType = Data.GameType;
        _AddPointUrl = (Data as CashFlowDataFriday).AddUrl;
        _CheckCode = (Data as CashFlowDataFriday).CheckCode;
        DebugLog("Init Data Success");
    }

    //** PUBLIC

    /// <summary>
    /// 结账
    /// </summary>
    /// <param name="productPirce">単価</param>
    /// <param name="productName">商品名</param>
    /// <param name="CusID">账号ID</param>
    public virtual void CallSDKBuyProduct(ushort productPirce, string productName, string CusID)
    {
        // Stored before the SDK call so that CashFlowWebService, started later from PayCompleted,
        // signs and sends the same amount.
        _Pirce = productPirce;

        // The Java side receives the name, the price widened to double, and the customer ID.
        CallJava("SetInfoToBuy", productName, (double)productPirce, CusID);
    }

    //無参数调用java静态方法
    private void CallJava(string methodName)
    {
        // Each call fetches the static ActivityContext from the MainActivity class; the using
        // block disposes the class handle after the call.
        using (AndroidJavaClass SDKClass = new AndroidJavaClass(SDK_JAVA_CLASS))
        {
            AndroidJavaObject SDKActivity = SDKClass.GetStatic<AndroidJavaObject>("ActivityContext");
            SDKActivity.Call(methodName);
        }
    }

    //有参数调用java静态方法
    private void CallJava(string methodName, params object[] args)
    {
        using (AndroidJavaClass SDKClass = new AndroidJavaClass(SDK_JAVA_CLASS))
        {
            AndroidJavaObject SDKActivity = SDKClass.GetStatic<AndroidJavaObject>("ActivityContext");
            SDKActivity.Call(methodName, args);
        }
    }



    #region CALLBACK

    /// <summary>
    /// Android Friday 付款成功(Receiver)
    /// </summary>
    /// <param name="result"></param>
    public void PayCompleted(string result)
    {
        // The result string becomes the serial number: it is sent as pid in the query and is also
        // part of the hash.
        _SN = result;
        DebugLog("PayCompleted");
        CoroutineMgr.StartCoroutineEx(CashFlowWebService());

    }

    /// <summary>
    /// Android Friday 取消付款(Receiver)
    /// </summary>
    /// <param name="result"></param>
    public void PayCancel(string result)
    {
        DebugLog("PayCancel");
        // Cancel and failure only close the spinner; no web request is made.
        CloseLoadingUI();
    }

    /// <summary>
    /// Android Friday 付款失败(Receiver)
    /// </summary>
    /// <param name="result"></param>
    public void PayFail(string result)
    {
        DebugLog("PayFail");
        CloseLoadingUI();
    }
    #endregion

    #region 웹서비스 관련
    /// <summary>
    /// 트래픽 코루틴함수
    /// </summary>
    /// <returns></returns>
    protected IEnumerator CashFlowWebService()
    {
        // Values are joined as text with no separators and the MD5 is lowercased; for example,
        // account "a", DB 1, GS 2, game type "g", price 100, serial "s" and check code "c" hash
        // the string "a12g100sc".
        string hash = StringUtil.GetToMD5(_Account + _DB_ID + _GS_ID + _GameType + _Pirce + _SN + _CheckCode).ToLower();

        // This local shadows the template field, which is read through this.Param.
        string Param = string.Format(this.Param, _Account, _DB_ID, _GS_ID, _GameType, _Pirce, _SN, hash);
        DebugLog("CashFlowWebService:" + _AddPointUrl + Param);

        // Records the outgoing URL before the request; the matching OrderState_2 record at the end
        // is sent on every path and carries the response text.
        Singleton<OrderTransferSys>.Inst.SendData(ePlugin.Friday, eCashFlowCsutomState.OrderState_1, _AddPointUrl + Param, "None");

        #region 원본

        WWW aWWW = new WWW(_AddPointUrl + Param);

        DebugLog("CASHFLOW_URL = " + _AddPointUrl);

        yield return aWWW;

        // On a network error only a log is written; neither BuySuccess nor BuyError runs on this
        // path.
        if (aWWW.error != null && aWWW.error != string.Empty)
        {
            if (aWWW.error == "Couldn't Connect To Host") ErrorLog("CashFlowWebService error1 =" + aWWW.error);
            else ErrorLog("CashFlowWebService error2" + aWWW.error);
        }
        else
        {
            // An empty body, or one starting with an angle bracket, counts as a failed call; any
            // other body must be a plain integer for Convert.ToInt32.
            if (aWWW.text == null || aWWW.text == string.Empty || aWWW.text.Substring(0, 1) == "<")//웹서비스dll로딩시HTML 문서내리는 경우가 있어 분기
            {
                ErrorLog("response is empty");
            }
            else
            {
                DebugLog("text = " + aWWW.text);

                eStateKind state = eStateKind.None;

                int resValue = Convert.ToInt32(aWWW.text); //웹서비스 리턴값 int형으로 변환

                // Replies outside eStateKind leave state at None and are handled as failures; for
                // example, "1" gives Success_1 and BuySuccess, while "-2" gives HashError, an
                // error box and then BuyError.
                if (EnumUtil.CheckHaveEnum<eStateKind>(resValue))
                    state = EnumUtil.ToEnum<eStateKind>(resValue);

                if (state != eStateKind.Success_1)
                    ShowErrorBox(GUtil.ToByte(eErrorState.CashFlowState), GUtil.ToInt(state));

                if (state == eStateKind.Success_1) BuySuccess(string.Empty);
                else
                {
                    ErrorLog("OtherFail : " + aWWW.text);
                    BuyError();
                }
            }
        }

        Singleton<OrderTransferSys>.Inst.SendData(ePlugin.Friday, eCashFlowCsutomState.OrderState_2, Param, aWWW.text);

        // Disposed only after the last read of its text.
        aWWW.Dispose();
        aWWW = null;


        #endregion
    }
    #endregion
    #region CreateReceiptInfo
    public sReceiptInfo CreateReceiptInfo(string Order)
    {
        // An empty order ID returns the default receipt from the bool constructor, without server
        // or player numbers.
        sReceiptInfo temp = new sReceiptInfo(true);

        if (Order == string.Empty)
            return temp;

        temp.OrderId = Order;
        temp.GS_ID = _GS_ID;
        temp.DB_ID = _DB_ID;
        temp.ManID = Singleton<GPlayerData>.Inst.ManID;

        return temp;
    }
    #endregion

    #region UI

    protected virtual void ShowErrorBox(byte errorState, int errorCode)
    {
        // Title text 980008; the body joins text 21247 with two format lines, filled with the
        // error state and the error code.
        Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.Get(980008)
                                                      , GText.Get(21247) + "\n" + string.Format(GText.Get(980009), errorState) + "\n" + string.Format(GText.Get(980010), errorCode));
    }

    protected virtual void OpenLoadingUI()
    {
        // Checking visibility keeps repeated calls from opening a second spinner.
        if (!MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.Spinner))
            MonoSingleton<UGUIManager>.Inst.OpenUI(EUINum.Spinner);

    }

    protected virtual void CloseLoadingUI()
    {
        if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.Spinner))
        {
            MonoSingleton<UGUIManager>.Inst.CloseUI(EUINum.Spinner, true);
        }
    }

    #endregion

    #region LOG 구분
    /// <summary>
    /// 디버그 로그 
    /// </summary>
    /// <param name="infomation"></param>
    protected virtual void DebugLog(string infomation)
    {
    }

    /// <summary>
    /// 에러 로그
    /// </summary>
    /// <param name="infomation"></param>
    protected virtual void ErrorLog(string infomation)
    {
    }
    #endregion
    /// <summary>
    /// Integer codes returned by the web service; None is not a server code but the value used when
    /// the reply matches none of them.
    /// </summary>
    private enum eStateKind
    {
        InquireDBError = -8,    //구입DB 조회 에러
        MoneyFail = -6,         //화폐단위 변환 에러
        RelayFail = -5,         //결제처 전송 실패
        InsertDBFail = -4,      //OTP 생성실패
        ParameterEmpty = -3,    //파라메타 공백
        HashError = -2,         //hash 에러
        FridayReturnFail = -1,  //Friday 결제 리턴 실패
        FridayRetrunInit_0 = 0,    //Friday 결제 리턴 초기화
        Success_1 = 1,          //Friday 결제리턴 성공
        FridayRefunds_2 = 2,    //Friday 환불
        Exception_99 = 99,      //exception 처리
        None = 255
    }
}
