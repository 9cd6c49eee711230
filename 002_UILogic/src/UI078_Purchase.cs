/*
 * Purchase screen that shows gold and a second currency, VIP level progress, a two-per-row scroll
 * of PurchaseSys entries, and reward-activity buttons. OnLoadComplete sets up the scroll and the
 * fixed layout once. OnShow reloads the PurchaseSys data before the money, VIP and scroll views
 * read it. VIP values arrive through UpdateVipData, the callback given to GetVipInfo, while reward
 * buttons send an activity request through ActiveSys and pass the reply to PurchaseSys and
 * StepPrizeSys.
 */
using UnityEngine;
using UnityEngine.SceneManagement ;
using UnityEngine.UI;
using System.Diagnostics;

public class UI078_Purchase : BaseUGUI
{
    #region param
    [SerializeField]
    InfiniteScrollSys mScrollSys;
    [SerializeField]
    Text mGoldMoney;
    [SerializeField]
    Text mFakeMoney;
    [SerializeField]
    Text mMemberLv;
    [SerializeField]
    Text mExpandGoldMoney;
    [SerializeField]
    Text mExpandMemberLv;
    [SerializeField]
    Text mSliderBarText;
    [SerializeField]
    Image mSliderFill;
    [SerializeField]
    RectTransform mMoveObj;
    [SerializeField]
    GameObject VIPNextInfo;

    [SerializeField]
    private GameObject mComplexIcon;
    [SerializeField]
    private GameObject mMyCardIcon;
    [SerializeField]
    private GameObject mAlipayIcon;
    [SerializeField]
    private GameObject mNineCardIcon;
    [SerializeField]
    private GameObject mGoogleIcon;
    [SerializeField]
    private GameObject mBindingGoldMoney;
    [SerializeField]
    public GameObject[] mPurchaseRewardAy;
   
    #endregion

    #region function
    private void InitUI()
	{
        UpDateGoldMoney();
        SetComplexIcon();
    }
	
	/// <summary>
	/// The VIP part is filled in by UpdateVipData when VipSys invokes the callback; the two money
	/// texts are set here directly.
	/// </summary>
	private void UpDateGoldMoney()
	{
        Singleton<VipSys>.Inst.GetVipInfo(UpdateVipData);
		mGoldMoney.text = Singleton<GPlayerData>.Inst.GoldMoney.ToString();
		mFakeMoney.text = Singleton<GPlayerData>.Inst.FakeMoney.ToString();
    }
    void SetComplexIcon()
    {
        mComplexIcon.SetActive(false);
    }

    /// <summary>
    /// Because of Conditional, calls to this method are compiled only when the TH symbol is
    /// defined; the Friday method below works the same way with its own symbol.
    /// </summary>
    [Conditional("TH")]
    void SetTHComplexIcon()
    {
        mComplexIcon.SetActive(false);
    }

    [Conditional("Friday")]
    void SetFridayComplexIcon()
    {
        mComplexIcon.SetActive(true);
        mMyCardIcon.SetActive(true);
        mAlipayIcon.SetActive(false);
        mNineCardIcon.SetActive(false);
        mGoogleIcon.SetActive(false);

        GameObject tGameObject03 = GameObjectUtil.FindChildGameObjectByName(mMyCardIcon,"S01") ;
        Image tImageA=tGameObject03.GetComponent<Image>();
        tImageA.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk303");
    }

    /// <summary>
    /// Below the top VIP level, the bar shows progress to the next level: nowexp 300 and nextexp
    /// 1200 give a 0.25 fill and 900 shown as still needed. At the top level the bar is full and
    /// shows maxexp over maxexp.
    /// </summary>
    void UpdateVipData(byte lv, uint nowexp, uint nextexp, uint maxexp)
    {
        mSliderFill.fillAmount = 0;

        mMemberLv.text = GFunction.GetVipName(lv);
        GFunction.SetVipNameColor(lv, mMemberLv);
        if (lv < Singleton<VipSys>.Inst.Max_PlayVip)
        {
            VIPNextInfo.SetActive(true);
            mExpandGoldMoney.text = string.Format(GText.Get(20418),(nextexp-nowexp).ToString());
            mExpandMemberLv.text = GFunction.GetVipName((byte)(lv + 1));
            GFunction.SetVipNameColor((byte)(lv + 1), mExpandMemberLv);
            mSliderBarText.text = string.Format(GText.Get(20146u), nowexp, nextexp);
            // This zero check comes after the label text is built, so the label still shows the
            // original nextexp while the division uses 1.
            if (nextexp == 0)
            {
                nextexp = 1;
            }
            float tValue = (float)nowexp;
            float tValue2 = (float)nextexp;
            mSliderFill.fillAmount = (tValue / tValue2);
            // Places mMoveObj just past the width of the remaining-amount text, with a 10 unit
            // gap, and keeps its y.
            mMoveObj.anchoredPosition = new Vector2(mExpandGoldMoney.preferredWidth + 10f, mMoveObj.anchoredPosition.y);
        }
        else
        {
            VIPNextInfo.SetActive(false);
            mSliderBarText.text = string.Format(GText.Get(20146u), maxexp, maxexp);
            mSliderFill.fillAmount = 1;
        }
    }
	
	public void OpenVIPUI()
	{        
        MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.VipUI);
	}
 
    public void OpenFristPurchaseUI()
    {
        MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.FirstPurchase);
    }
    public void Close()
	{
        MonoSingleton<UGUIManager>.Inst.LastPage();
    }
	
	public void RefreshUI()
	{
        UpDateGoldMoney();
        // Sets two items per row, then jumps back to the first item before the cells are rebound.
        mScrollSys.OneRowMuitItemExpand(2, Singleton<PurchaseSys>.Inst.DataCount);
		mScrollSys.MoveToSomeOneForMutil(2, 0);
		mScrollSys.RefreshData();
	}
	
	/// <summary>
	/// Refreshes only money and VIP; the scroll list is left as it is.
	/// </summary>
	public void RefreshVIP()
	{
        UpDateGoldMoney();
	}
    void SetHK()
    {
    }
    /// <summary>
    /// Runs once after load. It shows the second-currency and bound-gold objects and moves the
    /// next-VIP panel to a fixed anchored position.
    /// </summary>
    void SetOtherVersion()
    {
        mFakeMoney.transform.parent.gameObject.SetActive(true);
        mBindingGoldMoney.transform.gameObject.SetActive(true);

        VIPNextInfo.GetComponent<RectTransform>().anchoredPosition = new Vector2(377, -180);

    }

    /// <summary>
    /// Walks mPurchaseRewardAy together with PurchaseSys.PurchaseRewardActFlagAy and
    /// PurchaseRewardActID by index, so both of those arrays must be at least as long. Hidden
    /// entries keep whatever listeners they already had.
    /// </summary>
    public void PurchaseRewardInit()
    {
        for (int i = 0; i < mPurchaseRewardAy.Length; i++)
        {
            bool ActFlag = Singleton<PurchaseSys>.Inst.PurchaseRewardActFlagAy[i];
            byte ActID = Singleton<PurchaseSys>.Inst.PurchaseRewardActID[i];
            mPurchaseRewardAy[i].SetActive(ActFlag);
            if (ActFlag)
            {
                Button Btn = mPurchaseRewardAy[i].GetComponentInChildren<Button>();
                SetPurchaseRewardAct(ref Btn,ActID);
            }
        }
    }
    void SetPurchaseRewardAct(ref Button Btn,ushort ActID)
    {
        PRZActiveInfo ActInfo=Singleton<ActiveSys>.Inst.GetPRZActiveInfo(ActID);
        // The total is reset to 0 each time an active button is bound.
        Singleton<PurchaseSys>.Inst.PurchaseRewardMoneyTotal = 0;
        // Removing old listeners keeps repeated init calls from stacking clicks. The click sends
        // the ActInfo fetched at bind time.
        Btn.onClick.RemoveAllListeners();
        Btn.onClick.AddListener(() =>
            {
                SendActivePRZ(ActInfo);
            });
    }
    void SendActivePRZ(PRZActiveInfo ActInfo)
    {
        // The reply's Money becomes the new total, and the activity's ID, title and message are
        // passed to StepPrizeSys.
        Singleton<ActiveSys>.Inst.Send_ActivePRZ((byte)ActInfo.ActIdx, (bool success, uint Money) =>
            {
                Singleton<PurchaseSys>.Inst.PurchaseRewardMoneyTotal = Money;
                Singleton<StepPrizeSys>.Inst.SetActData(ActInfo.ActID, 0, true, 1, ActInfo.Tilte, ActInfo.Msg);
            });
    }
	protected override void OnLoadComplete()
	{
		mScrollSys.Init();
        SetHK();
        SetOtherVersion();


    }
	
	protected override void OnShow(bool isShow)
	{
        if (isShow)
        {
            // Data is initialised first so that InitUI and the scroll expansion read the current
            // DataCount.
            Singleton<PurchaseSys>.Inst.InitData();
            InitUI();            
            mScrollSys.OneRowMuitItemExpand(2, Singleton<PurchaseSys>.Inst.DataCount);
            mScrollSys.MoveToSomeOneForMutil(2, 0);
            mScrollSys.RefreshData();
        }
	}
    #endregion

    #region override
    /// <summary>
    /// The resource name is the name of this Unity object.
    /// </summary>
    public override string ResName
	{
		get	{ return base.name ; }
	}
	#endregion
}
