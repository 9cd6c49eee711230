/*
 * Selects and drives the in-app payment backend. Initialization picks a platform, stores it as the
 * formal platform and points the shared mSwitch field at a cached unit for that platform. After
 * that, purchases, product lookups and verification callbacks are forwarded to whichever unit
 * mSwitch holds. The #define must stay above all code; with the Conditional attributes it decides
 * which regional init bodies are compiled. Only the Global variants are called and only Global is
 * defined, so this file always configures Google Play with the GLOBAL data kind. SetSwitchSystem
 * must run before Init_Google or PluginInit_Google, because it fills mGoogleCashFlow, which they
 * read.
 */
#define Global

using System.Diagnostics;

// 결제 관리자
public partial class CashFlowManager : Singleton<CashFlowManager>
{
    /// <summary>
    /// The active payment unit; every purchase, info lookup and Clear goes through it, and it stays
    /// null until SetSwitchSystem runs with a kind that has a case.
    /// </summary>
    ICashFlowBase mSwitch; // Switch
    /// <summary>
    /// Handed to the Google unit inside Init_Google, so it must be set before InitData to be
    /// attached.
    /// </summary>
    private CashFlowTrackCallBack mCashFlowTrackCallBack;

    public CashFlowManager() { }

    #region Manager
    /// <summary>
    /// Per-platform units are cached here and filled by reference in SetSwitchSystem, so switching
    /// back to a platform reuses the same object.
    /// </summary>
    GoogleCashFlow	mGoogleCashFlow;
    WebCashFlow	mWebCashFlow;

    /// <summary>
    /// The kind last passed to SetSwitchSystem, compared there to skip repeated switches.
    /// </summary>
    private eCashFlowType mNowCashFlowKind;
    /// <summary>
    /// Every init variant sets this to Google.
    /// </summary>
    private eCashFlowType mFormalPlatform;

	#endregion
	#region Get/Set/Is

	public eCashFlowType FormalPlatform
	{
		get { return mFormalPlatform; }
	}

    public bool IsInit
    {
        // False while no unit has been selected, otherwise the selected unit's own flag.
        get { return mSwitch == null ? false : mSwitch.IsInit; }
    }
    #endregion
    // CashFlowTrackCallBack 설정
    public void InitCashFlowTrackCallBack(CashFlowTrackCallBack cashFlowTrackCallBack)
    {
        this.mCashFlowTrackCallBack = cashFlowTrackCallBack;
        D.log("[CashFlowManager] InitCashFlowTrackCallBack");
    }

    // SDK 초기화
    public void InitData()
    {
        // The call to the Global variant is compiled in because its Conditional symbol is defined
        // at the top of this file.
        InitData_Global();
    }

    /// <summary>
    /// The regional variants differ only in the data kind passed to Init_Google; calls to them are
    /// removed unless their symbol is defined.
    /// </summary>
    [Conditional("TW")]
    private void InitData_TW()                                  // 대만
    {
        mFormalPlatform = eCashFlowType.Google;
        SetSwitchSystem(mFormalPlatform);
        Init_Google(eCashFlowDataKind.TW_Google);
    }

    [Conditional("Global")]
    private void InitData_Global()                              // 글로벌
    {
        mFormalPlatform = eCashFlowType.Google;
        SetSwitchSystem(mFormalPlatform);
        this.Init_Google(eCashFlowDataKind.GLOBAL_Google);
    }

    [Conditional("HK")]
    private void InitData_HK()                                  // 홍콩
    {
        mFormalPlatform = eCashFlowType.Google;
        SetSwitchSystem(mFormalPlatform);
        Init_Google(eCashFlowDataKind.HK_Google);
    }

    [Conditional("CN")]
    private void InitData_CN()                                  // 중국
    {
        mFormalPlatform = eCashFlowType.Google;
        SetSwitchSystem(mFormalPlatform);
        Init_Google(eCashFlowDataKind.CN_Google);
    }

    [Conditional("TH")]
    private void InitData_TH()                                  // 태국
    {
        mFormalPlatform = eCashFlowType.Google;
        SetSwitchSystem(mFormalPlatform);
        Init_Google(eCashFlowDataKind.TH_Google);
    }

    // Plugin SDK 초기화
    public void PluginInit()
    {
        // Loads the product list and public key into the Google unit; as with InitData, only the
        // Global variant is invoked.
        InitPlugin_Global();
    }

    [Conditional("TW")]
    private void InitPlugin_TW() // 대만
    {
        mFormalPlatform = eCashFlowType.Google;
        SetSwitchSystem(mFormalPlatform);
        PluginInit_Google(eCashFlowDataKind.TW_Google);
    }

    [Conditional("HK")]
    private void InitPlugin_HK() //홍콩
    {
        mFormalPlatform = eCashFlowType.Google;
        SetSwitchSystem(mFormalPlatform);
        PluginInit_Google(eCashFlowDataKind.HK_Google);
    }

    [Conditional("CN")]
    private void InitPlugin_CN() // 중국
    {
        mFormalPlatform = eCashFlowType.Google;
        SetSwitchSystem(mFormalPlatform);
        PluginInit_Google(eCashFlowDataKind.CN_Google);
    }

    [Conditional("TH")]
    private void InitPlugin_TH() // 태국
    {
        mFormalPlatform = eCashFlowType.Google;
        SetSwitchSystem(mFormalPlatform);
        PluginInit_Google(eCashFlowDataKind.TH_Google);
    }

    [Conditional("Global")]
    private void InitPlugin_Global() // 글로벌 
    {
        mFormalPlatform = eCashFlowType.Google;
        SetSwitchSystem(mFormalPlatform);
        PluginInit_Google(eCashFlowDataKind.GLOBAL_Google);
    }

    // 플랫폼에 따른 초기화
    private void Init_Google(eCashFlowDataKind dataKind)
    {
        // Filled by GetData; the block runs only when the lookup reports success, so a missing
        // record leaves the unit uninitialized without any message.
        CashFlowDataBase Data = null;

        if (Singleton<CashFlowDataManager>.Inst.GetData(dataKind, ref Data))
        {
            // Passes the account, database and server numbers, game type, hash key and cash URL,
            // then runs the login check and the retransmit check in that order.
            mGoogleCashFlow.Init(Data.Account, Data.DB_ID, Data.GS_ID, Data.GameType,
                Data.HashKey,
                 (Data as ICommonCashFlowData).CashUrl);
            mGoogleCashFlow.LoginCheck();
            mGoogleCashFlow.CheckRetransmit();

            // The tracking callback is attached only here, so one set later through
            // InitCashFlowTrackCallBack is not picked up until Init_Google runs again.
            if (mGoogleCashFlow != null && mCashFlowTrackCallBack != null)  
                (mGoogleCashFlow as ICashFlowTrackBase).CashFlowTrackCallBack = mCashFlowTrackCallBack;
        }
    }

    private void Init_IOS(eCashFlowDataKind dataKind)
    {
        CashFlowDataBase Data = null;

        if (Singleton<CashFlowDataManager>.Inst.GetData(dataKind, ref Data))
        {
        }
    }

    private void Init_MyCard(eCashFlowDataKind dataKind)
    {
        CashFlowDataBase Data = null;

        if (Singleton<CashFlowDataManager>.Inst.GetData(dataKind, ref Data))
        { }
    }

    private void Init_Alipay(eCashFlowDataKind dataKind)
    {
        CashFlowDataBase Data = null;

        if (Singleton<CashFlowDataManager>.Inst.GetData(dataKind, ref Data))
        { }
    }

    private void Init_Friday(eCashFlowDataKind dataKind)
    {
        CashFlowDataBase Data = null;

        if (Singleton<CashFlowDataManager>.Inst.GetData(dataKind, ref Data))
        {
        }
    }

    private void Init_quarizo(eCashFlowDataKind dataKind)
    {
        CashFlowDataBase Data = null;

        if (Singleton<CashFlowDataManager>.Inst.GetData(dataKind, ref Data))
        {
        }
    }

    private void PluginInit_Google(eCashFlowDataKind dataKind)
    {
        CashFlowDataBase Data = null;

        if (Singleton<CashFlowDataManager>.Inst.GetData(dataKind, ref Data))
        {
            // The same record is cast to both the common and the Google data interfaces to read
            // the product ID array and the public key.
            mGoogleCashFlow.PluginInit((Data as ICommonCashFlowData).ProductIDAy,
                                      (Data as IGoogleCashFlowData).PublicKey);
        }
    }

    private void PluginInit_IOS(eCashFlowDataKind dataKind)
    {
        CashFlowDataBase Data = null;

        if (Singleton<CashFlowDataManager>.Inst.GetData(dataKind, ref Data))
        { }
    }

    public void Clear()
    {
        // Clears only the currently selected unit; the other cached units are untouched.
        if (mSwitch != null)
            mSwitch.ClearAll();
    }

    // CashFlowState에 따른 Swtich 변경
    public void SetSwitchSystem(eCashFlowType versionKind)
    {
        // Calling twice with Google fetches the unit once, because the second call returns here.
        if (mNowCashFlowKind == versionKind) return;

        // Only Google and Web have cases; for any other kind, such as MyCard or Friday from the
        // callbacks below, mSwitch keeps its previous unit while mNowCashFlowKind still records
        // the new kind.
        switch (versionKind)
        {
            case eCashFlowType.Google: mSwitch = GFunction.GetUnit<GoogleCashFlow>(ref mGoogleCashFlow); break;     // GOOGLE PLAY
            case eCashFlowType.Web: mSwitch = GFunction.GetUnit<WebCashFlow>(ref mWebCashFlow); break;	// Web
        }
        mNowCashFlowKind = versionKind;
    }

    //** PUBLIC METHOD

    // CashFlowInfo 가져오기
    public bool GetCashFlowInfo(int Idx, ref sCashFlowInfo info, eCashFlowType customVersionKind = eCashFlowType.None)
    {
        bool result = false;

        // A custom kind changes the shared selection and is not restored, so later calls without a
        // kind keep using it.
        if (customVersionKind != eCashFlowType.None)
            SetSwitchSystem(customVersionKind);

        // The is test is false for null as well as for units without the platform interface; in
        // both cases the method returns false without logging.
        if (mSwitch is ICashFlowPlatform)
        {
            if (mSwitch != null)
                result = (mSwitch as ICashFlowPlatform).GetCashFlowInfo(Idx, ref info);

            // The log shows the requested kind, which is None when the caller relied on the
            // current selection.
            if (result == false)
				D.error(string.Format("GetCashFlowInfo Error Idx : {0} Kind : {1}", Idx, EnumUtil.GetName(customVersionKind)));
		}

		return result;
	}

	// ShopLimitCash 제품 구매
	public void BuyProduct(ushort ID, eCashFlowType customVersionKind = eCashFlowType.None)
	{
        D.log("[CashFlow] BuyProduct ID : " + ID);
		if ( customVersionKind != eCashFlowType.None)
            SetSwitchSystem(customVersionKind);

        // Re-running InitData resets the selection to the Google unit, even if a custom kind was
        // just chosen above.
        if (mSwitch == null || mSwitch.Account == string.Empty) InitData();        // 계정정보 없으면 Init

        if (mSwitch != null)
        {
            // If the account is still empty after re-initializing, the user sees a one-button
            // message and no purchase is attempted.
            if (mSwitch.Account == string.Empty)
            {
                Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.Get(980008), GText.Get(980011), null);
                D.log("[CashFlow] Account Is Empty");
            }
            else
            {
                mSwitch.BuyProduct(ID);
            }
        }
    }

    //*** Callback Manager Message

    // MyCard Callback
    public void MyCardReceiver(string result)
    {
        // The MyCard and Friday callbacks only change the selected kind; their result strings are
        // not read.
        SetSwitchSystem(eCashFlowType.MyCard);
    }
    public void MyCardReceiverCancel(string result)
    {
        SetSwitchSystem(eCashFlowType.MyCard);
    }

    // Friday Callback
    public void FridayReceiver(string result)
    {
        SetSwitchSystem(eCashFlowType.Friday);
    }
    public void FridayReceiverCancel(string result)
    {
        SetSwitchSystem(eCashFlowType.Friday);
    }
    public void FridayReceiverFail(string result)
    {
        SetSwitchSystem(eCashFlowType.Friday);
    }

    /// <summary>
    /// Verification results always go to the Google unit, switching to it first, and are forwarded
    /// only if it implements the verify interface.
    /// </summary>
    public void PlatformVerifyReceiver(eCashFlowServerVerifyState state, string orderId)
    {
        SetSwitchSystem(eCashFlowType.Google);
        if (mSwitch != null && mSwitch is ICashFlowPlatformVerify)
            (mSwitch as ICashFlowPlatformVerify).CashFlowVerifyCallback(state, orderId);
    }

}
