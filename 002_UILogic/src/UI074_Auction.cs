/*
 * Drives the auction screen, which has a Fair page and a Launch page, by switching the IAuction
 * handler in SwitchUI and exposing setters for the serialized widget groups that the handler
 * calls. UISwitch picks and initializes the handler; OnShow calls it only when AuctionSys.ComeBack
 * is false, so returning from another screen keeps the current state. Top tabs, inner page
 * switches and closing are forwarded to SwitchUI. The three InfiniteScrollSys lists are
 * initialized in OnLoadComplete and are then driven through eScrollSysKind by the Scroll methods.
 * Close hands off to the handler and resets the shared AuctionSys fields to their defaults.
 */
using UnityEngine;
using UnityEngine.UI;



public class UI074_Auction : BaseUGUI
{
    [SerializeField]
    sTop01 mTop01;

    [SerializeField]
    GameObject mLeft01;

    [SerializeField]
    GameObject mLeft02;

    [SerializeField]
    sMid01 mMid01;

    [SerializeField]    
    sDown01 mDown01;

    [SerializeField]
    sDown02 mDown02;

    [SerializeField]
    sPopGroup mPopGroup;

    [SerializeField]
    InfiniteScrollSys mLeftKindScroll;

    [SerializeField]
    InfiniteScrollSys mMidScroll;

    [SerializeField]
    InfiniteScrollSys mLaunchScroll;

    [SerializeField]
    RawImage mHintImage;

    [SerializeField]
    Text mInfoText;


    /// <summary>
    /// Set only in UISwitch. TopPageSwitch, PageSwitch and Close call through it, so those methods
    /// need UISwitch to have run first.
    /// </summary>
    public IAuction SwitchUI;
    /// <summary>
    /// Both handler fields are passed by ref to GFunction.GetUnit when their page is chosen.
    /// </summary>
    AuctionFair mAuctionFair;
    AuctionLaunch mAuctionLaunch;


    public InfiniteScrollSys GetLeftKindScroll
    {
        get { return mLeftKindScroll; }
    }

    public void SetPlayerMoney()
    {
        mTop01.SetMoney();
    }

    /// <summary>
    /// Highlights the tab whose index equals pageIdx and dims the rest. For pageIdx = 1, tab 1 gets
    /// Game_Color_1 and shows its Hint, while tabs 0 and 2 get Game_Color_91 with their Hint
    /// hidden. An index outside the array dims every tab.
    /// </summary>
    public void SetTopPageKind(int pageIdx)
    {
        for(int i = 0; i < mTop01.TopPageKind.Length; i++)
        {
            bool Flag = i == pageIdx;

            mTop01.TopPageKind[i]
            .Btn.color = Flag ? GColor.Game_Color_1 : GColor.Game_Color_91;

            mTop01.TopPageKind[i]
            .HinText.color = Flag ? GColor.Game_Color_1 : GColor.Game_Color_91;

            mTop01.TopPageKind[i]
            .Hint.SetActive(Flag);
        }     
    }

    public void TopPageSwitch(GameObject Obj)
    {
        SwitchUI.TopPageSwitch(ref Obj);
    }

    /// <summary>
    /// The flag is set before the purchase screen opens so the left list is not refreshed on the
    /// way back. Close sets it to false again.
    /// </summary>
    public void GotoMidasTouch()
    {
        Singleton<AuctionSys>.Inst.NotRefreshLeftScroll = true;
        Singleton<PurchaseSys>.Inst.OpenPurchase(PurchaseSys.eOpenKind.NextPage);
    }

    public void SetRawImage()
    {
        TextureManager.Load("T_007", mHintImage);
    }

    public void SetInfoText()
    {
        mInfoText.text = GText.Get(eText.ActionHint);
    }

    public void SetLeftDrag01(bool Flag)
    {
        mLeft01.SetActive(Flag);
    }
    
    public void SetLeftText02(bool Flag)
    {
        mLeft02.SetActive(Flag);
    }

    public void SetMidDrag01(bool Flag)
    {
        mMid01.DragContent.SetActive(Flag);
    }

    public void SetMidText02(bool Flag)
    {
        mMid01.ItemEmpty.SetActive(Flag);
    }

    /// <summary>
    /// Old listeners are removed first, so calling this again replaces the handler instead of
    /// stacking a second one. The other Set...Btn methods follow the same pattern.
    /// </summary>
    public void SetDown01BuyBtn(UnityEngine.Events.UnityAction action)
    {
        mDown01.Buy.onClick.RemoveAllListeners();
        mDown01.Buy.onClick.AddListener(action);
    }

    /// <summary>
    /// Sets interactable and also recolours the button, so its look matches its state.
    /// </summary>
    public void SetDown01BuyBtnInteractable(bool Flag)
    {
        mDown01.Buy.interactable = Flag;
        SetButtonActivity(ref mDown01.Buy, Flag);
    }

    public void SetDown01SearchBtn(UnityEngine.Events.UnityAction action)
    {
        mDown01.Search.onClick.RemoveAllListeners();
        mDown01.Search.onClick.AddListener(action);
    }

    public void SetDown01SearchBtnInteractable(bool Flag)
    {
        mDown01.Search.interactable = Flag;
        SetButtonActivity(ref mDown01.Search, Flag);
    }

    public string GetDown01SearchText() { return mDown01.SearchInput.text; }

    public void SetDown01SearchText(string Text) { mDown01.SearchInput.text = Text; }

    public void SetDown02RemoveItemBtn(UnityEngine.Events.UnityAction action)
    {
        mDown02.Launch.onClick.RemoveAllListeners();
        mDown02.Launch.onClick.AddListener(action);
    }

    public void SetDown02RemoveItemBtnInteractable(bool Flag)
    {
        mDown02.Launch.interactable = Flag;
        SetButtonActivity(ref mDown02.Launch, Flag);
    }

    /// <summary>
    /// The price template from eText.Auction_Launch_PriceText receives Now as {0} and Max as {1}.
    /// </summary>
    public void SetDown02PriceText(int Now, int Max)
    {
        mDown02.LaunchCount.text = string.Format(GText.Get(eText.Auction_Launch_PriceText), Now, Max);
    }

    void PopGroupClose()
    {
        if(mPopGroup.Self.activeSelf)
            mPopGroup.Self.SetActive(false);
    }

    public void SetPopGroup(bool Flag) { mPopGroup.Self.SetActive(Flag); }

    public string GetPopLaunchPriceText() { return mPopGroup.LaunchPrice.text; }

    public void SetPopLaunchPriceText(string Text) { mPopGroup.LaunchPrice.text = Text; }

    public void SetPopItemEmpty(bool Flag) { mPopGroup.ItemEmpty.SetActive(Flag); }

    public void SetLaunchBtn(UnityEngine.Events.UnityAction action)
    {
        mPopGroup.LaunchBtn.onClick.RemoveAllListeners();
        mPopGroup.LaunchBtn.onClick.AddListener(action);
    }

    public void SetLaunchBtnInteractable(bool Flag)
    {
        mPopGroup.LaunchBtn.interactable = Flag;
        SetButtonActivity(ref mPopGroup.LaunchBtn, Flag);
    }

    //內頁切換
    public void PageSwitch(GameObject Obj)
    {
        // Only a handler that implements IAuctionLaunch has inner pages. While the Fair handler is
        // active, this call does nothing.
        if (SwitchUI is IAuctionLaunch)
            (SwitchUI as IAuctionLaunch).PageSwitch(ref Obj);
    }

    /// <summary>
    /// The generic enum value is converted to a tab index. The selected tab gets a Game_Color_1
    /// background and a Game_Color_21 label, and the other tabs get Game_Color_91 for both.
    /// </summary>
    public void SetSecondaryPageColor<T>(T NowPage)
    {
        int PageIdx = (int)EnumUtil.AutoSelectConverToIdx<T>(NowPage);

        for (int i = 0; i < mPopGroup.PageKind.Length; i++)
        {
            bool Flag = (i == PageIdx);

            mPopGroup.PageKind[i]
            .Btn.image.color = Flag ? GColor.Game_Color_1 : GColor.Game_Color_91;

            mPopGroup.PageKind[i]
            .Name.color = Flag ? GColor.Game_Color_21 : GColor.Game_Color_91;
        }
    }

    /// <summary>
    /// A zero text id hides that tab, and a nonzero id shows it with the looked-up text. With {5,
    /// 0}, tab 0 shows GText.Get(5) and tab 1 is hidden. Name needs at least as many entries as
    /// PageKind.
    /// </summary>
    public void SetPageName(uint[] Name)
    {
        for(int i = 0; i < mPopGroup.PageKind.Length; i++)
        {
            if (Name[i] != 0)
            {
                mPopGroup.PageKind[i].Btn.gameObject.SetActive(true);
                mPopGroup.PageKind[i].Name.text = GText.Get(Name[i]);
            }
                
            else
                mPopGroup.PageKind[i].Btn.gameObject.SetActive(false);
        }
    }

    //ScrollSys
    public void ScrollRefreshDataToZero(AuctionSys.eScrollSysKind Kind)
    {
        // Each public Scroll method maps the kind to one of the three scroll fields. A kind with
        // no matching case does nothing.
        switch(Kind)
        {
            case AuctionSys.eScrollSysKind.LeftKindScroll:
                ScrollRefreshDataToZero(ref mLeftKindScroll);
                break;
            case AuctionSys.eScrollSysKind.MidScroll:
                ScrollRefreshDataToZero(ref mMidScroll);
                break;
            case AuctionSys.eScrollSysKind.LaunchScroll:
                ScrollRefreshDataToZero(ref mLaunchScroll);
                break;
        }
    }


    public void ScrollRefreshData(AuctionSys.eScrollSysKind Kind)
    {
        switch (Kind)
        {
            case AuctionSys.eScrollSysKind.LeftKindScroll:
                ScrollRefreshData(ref mLeftKindScroll);
                break;
            case AuctionSys.eScrollSysKind.MidScroll:
                ScrollRefreshData(ref mMidScroll);
                break;
            case AuctionSys.eScrollSysKind.LaunchScroll:
                ScrollRefreshData(ref mLaunchScroll);
                break;
        }
    }

    public void ScrollMoveToSomeOne(int someOne, AuctionSys.eScrollSysKind Kind)
    {
        switch (Kind)
        {
            case AuctionSys.eScrollSysKind.LeftKindScroll:
                ScrollMoveToSomeOne(someOne, ref mLeftKindScroll);
                break;
            case AuctionSys.eScrollSysKind.MidScroll:
                ScrollMoveToSomeOne(someOne, ref mMidScroll);
                break;
            case AuctionSys.eScrollSysKind.LaunchScroll:
                ScrollMoveToSomeOne(someOne, ref mLaunchScroll);
                break;
        }
    }

    public void ScrollExpand(int Num, AuctionSys.eScrollSysKind Kind)
    {
        switch (Kind)
        {
            case AuctionSys.eScrollSysKind.LeftKindScroll:
                ScrollExpand(Num, ref mLeftKindScroll);
                break;
            case AuctionSys.eScrollSysKind.MidScroll:
                ScrollExpand(Num, ref mMidScroll);
                break;
            case AuctionSys.eScrollSysKind.LaunchScroll:
                ScrollExpand(Num, ref mLaunchScroll);
                break;
        }
    }

    //-------------------------------------------

    void ScrollRefreshDataToZero(ref InfiniteScrollSys scrollSys)
    {
        scrollSys.MoveToSomeOneForOneUnit(0);
        scrollSys.RefreshData();
    }

    void ScrollRefreshData(ref InfiniteScrollSys scrollSys)
    {
        scrollSys.RefreshData();
    }

    void ScrollMoveToSomeOne(int someOne, ref InfiniteScrollSys scrollSys)
    {
        scrollSys.MoveToSomeOneForOneUnit(someOne);
        scrollSys.RefreshData();
    }

    /// <summary>
    /// CommonExpand is called with Num, and RefreshData follows, as in the other helpers, so the
    /// cells are redrawn after every change.
    /// </summary>
    void ScrollExpand(int Num, ref InfiniteScrollSys scrollSys)
    {
        scrollSys.CommonExpand(Num);
        scrollSys.RefreshData();
    }

    /// <summary>
    /// The argument is a flag set, and each group is shown when GUtil.Have finds its flag. For
    /// G_Left01 | G_Down01, mLeft01 and mDown01 are shown while mLeft02, mDown02 and the pop group
    /// are hidden. mMid01 is not affected here.
    /// </summary>
    public void SetUIGroup(AuctionSys.eAuctionGroup auctionGroup)
    {
        mLeft01.SetActive(GUtil.Have(auctionGroup,AuctionSys.eAuctionGroup.G_Left01));
        mLeft02.SetActive(GUtil.Have(auctionGroup, AuctionSys.eAuctionGroup.G_Left02));
        mDown01.Self.SetActive(GUtil.Have(auctionGroup, AuctionSys.eAuctionGroup.G_Down01));
        mDown02.Self.SetActive(GUtil.Have(auctionGroup, AuctionSys.eAuctionGroup.G_Down02));
        mPopGroup.Self.SetActive(GUtil.Have(auctionGroup, AuctionSys.eAuctionGroup.G_Pop01));
    }

    /// <summary>
    /// Colours both the button image and the first child Text with Game_Color_1 when enabled and
    /// Game_Color_91 when disabled.
    /// </summary>
    void SetButtonActivity(ref Button Btn,bool Flag)
    {
        Btn.image.color = Flag ? GColor.Game_Color_1 : GColor.Game_Color_91;
        Btn.GetComponentInChildren<Text>().color = Flag ? GColor.Game_Color_1 : GColor.Game_Color_91;
    }

    public void Close()
    {
        // The handler closes first. The AuctionSys fields are then put back to their defaults: no
        // main selection (-1), no custom select, the Fair top page, left refresh allowed, and
        // ComeBack false so the next OnShow rebuilds the page.
        SwitchUI.CloseUI();
        
        Singleton<AuctionSys>.Inst.MainSelectIdx = -1;
        Singleton<AuctionSys>.Inst.CustomSelect = false;
        Singleton<AuctionSys>.Inst.NowTopPageKind = AuctionSys.eAuction.Fair;
        Singleton<AuctionSys>.Inst.NotRefreshLeftScroll = false;
        Singleton<AuctionSys>.Inst.ComeBack = false;
    }

    /// <summary>
    /// The scroll systems are initialized here, before any ScrollRefresh or ScrollMove call can use
    /// them.
    /// </summary>
    protected override void OnLoadComplete()
    {
        mLeftKindScroll.Init();
        mMidScroll.Init();
        mLaunchScroll.Init();
    }

    /// <summary>
    /// Launch also loads the hint texture and info text, which the Fair page does not use. A Kind
    /// other than Fair or Launch leaves SwitchUI as it was before InitUI is called. ComeBack is set
    /// so a later OnShow skips the rebuild.
    /// </summary>
    public void UISwitch(AuctionSys.eAuction Kind)
    {
        switch (Kind)
        {
            case AuctionSys.eAuction.Fair:
                SwitchUI = GFunction.GetUnit(ref mAuctionFair);
                break;
            case AuctionSys.eAuction.Launch:
                SwitchUI = GFunction.GetUnit(ref mAuctionLaunch);
                SetRawImage();
                SetInfoText();
                break;
        }

        SwitchUI.InitUI();
        Singleton<AuctionSys>.Inst.ComeBack = true;
    }

    /// <summary>
    /// When the page shown before this one was Main, ComeBack is cleared so the screen always
    /// rebuilds from pageAy[0], cast to eAuction. Returning from another page with ComeBack still
    /// true keeps the existing handler and state.
    /// </summary>
    protected override void OnShow(int[] pageAy)
    {
        if(MonoSingleton<UGUIManager>.Inst.LastPageIndex() == (int)EUINum.Main)
            Singleton<AuctionSys>.Inst.ComeBack = false;

        if(!Singleton<AuctionSys>.Inst.ComeBack)
            UISwitch((AuctionSys.eAuction)pageAy[0]);
    }

    public override string ResName
    {
        get{ return name;}
    }

    #region  Struct
    [System.Serializable]
    struct sTop01
    {
        public GameObject FakeObj;
        public Text FakeMoney;
        public Text GoldMoney;
        public sTopPageKind[] TopPageKind;

        /// <summary>
        /// Shows FakeObj and writes both balances from GPlayerData as plain integer strings.
        /// </summary>
        public void SetMoney()
        {
            bool Flag = true;
            FakeObj.SetActive(Flag);
            if(Flag)
                FakeMoney.text = Singleton<GPlayerData>.Inst.FakeMoney.ToString();
            GoldMoney.text = Singleton<GPlayerData>.Inst.GoldMoney.ToString();
        }
    }

    [System.Serializable]
    struct sTopPageKind
    {
        public Image Btn;
        public Text HinText;
        public GameObject Hint;
    }

    [System.Serializable]
    struct sDown01
    {
        public GameObject Self;
        public Button Search;
        public Button Buy;
        public InputField SearchInput;
    }

    [System.Serializable]
    struct sDown02
    {
        public GameObject Self;
        public Button Launch;
        public Text LaunchCount;
    }

    [System.Serializable]
    struct sMid01
    {
        public GameObject DragContent;
        public GameObject ItemEmpty;
    }

    [System.Serializable]
    struct sPageKind
    {
        public Button Btn;
        public Text Name;
    }

    /// <summary>
    /// Groups the launch pop-up: its root, empty-list marker, price input, launch button and inner
    /// page tabs.
    /// </summary>
    [System.Serializable]
    struct sPopGroup
    {
        public GameObject Self;
        public GameObject ItemEmpty;
        public InputField LaunchPrice;
        public Button LaunchBtn;
        public sPageKind[] PageKind;
    }

    #endregion
}
