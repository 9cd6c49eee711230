/*
 * Drives the gold-ingot store screen, which has two main pages (GoldIngot and RichPavilion), each
 * with sub-page buttons, by pushing text ids, colors and group flags into StoreSys.Inst.UI.
 * InitData picks the starting pages, either from MainPageIdx and SecondaryPageIdx when
 * StoreSys.AssignFlag is set or from the defaults, and then fills every panel. SwitchMainPage and
 * SwitchSecondaryPage repeat parts of that setup when buttons are pressed. The chosen main page is
 * held in mGoldIngotStore, and the sub-page is written to StoreSys.StoreNum before each
 * InitializeProductsData call. UpdateDragUnitG01 then paints each scrolled row of two product
 * slots from StoreSys.StoreList.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using static StoreSys;

public class GoldIngotStore :
	IStore,
	IStoreMainPage,
	IStoreSecondaryPage,
	IStoreDragUnitG01
{

	/// <summary>
	/// Read by the page-name, sub-page, introduction and red-dot helpers to choose per-page data;
	/// CloseUI sets it back to GoldIngot.
	/// </summary>
	private eGoldIngotStore mGoldIngotStore; // 記錄使用者選取第一頁按鈕類型
	/// <summary>
	/// Scratch state for UpdateDragUnitG01: the entry and list index of the slot being painted,
	/// overwritten for every slot.
	/// </summary>
	private sStore mStoreData;
	private ushort mIdx;

	// 商店購買商品 UI 文字訊息
	private readonly uint[] GOLDINGOT_PAGE_NAME = new uint[4] // 聚宝堂
	{
		38245,
		38246,
		20828,
		38266,
	};
	private readonly uint[] RICH_PAVILION_PAGE_NAME = new uint[4] // 藏宝阁
	{
		20324,
		0,
		0,
		0,
	};
	private readonly uint[] OTHER_PAGE_NAME = new uint[4]
	{
		20324,
		0,
		0,
		0,
	};

	private readonly uint[] MAIN_PAGE_NAME = new uint[] // 取得第一頁 (Root) 子節點 文字訊息
	{
		20321,  // 聚宝堂
		20502,  // 藏宝阁
		0,  // 空按鈕
	};

	// 顯示介紹文字
	private readonly uint[] INTRODUCTION = new uint[]
	{
		38126,
		38127,
		38128,
	};

	/// <summary>
	/// Each entry is used twice: SetCurrencyIconInfo passes the whole array as the top-bar icons,
	/// and RefreshCurrencyInfo converts the same entries to eItemValueKind to read the amounts, so
	/// icons and values stay in the same slot order.
	/// </summary>
	private readonly ushort[] MONEY_ICON = new ushort[3] // 貨幣類別 icon
	{
		2,
		4,
		1,
	};

	// UI 物件群組
	private eStoreGroup mStoreGroup =
		eStoreGroup.G_TOP1
		| eStoreGroup.G_TOP1_MAIN_PAGE
		| eStoreGroup.G_MIDTOP1
		| eStoreGroup.G_MID1
		| eStoreGroup.Page;

	//===============================================================
	public eGoldIngotStore GoldingotStoreKind // 聚宝堂
	{
		get
		{
			return mGoldIngotStore;
		}
	}
	
	//===============================================================
	public byte SecondaryPageIdx { get; set; } // 記錄使用者選取 第二頁按鈕類型
	/// <summary>
	/// MainPageIdx is cast straight to eGoldIngotStore in InitData when AssignFlag is set, and
	/// nothing in this class writes it; SecondaryPageIdx above is read there too and is rewritten
	/// by SetSecondaryPage.
	/// </summary>
	public byte MainPageIdx { get; set; } // 記錄使用者選取 第一頁按鈕類型

    //=IStore=========================================================
    #region -  IStore -
    public void Return()
    {
        MonoSingleton<UGUIManager>.Inst.LastPage();
    }

    /// <summary>
    /// PreviewFlag is cleared here so the next InitData runs page selection again instead of
    /// keeping the current page.
    /// </summary>
    public void CloseUI()
    {
        MonoSingleton<UGUIManager>.Inst.ReturnToMainUI();
        mGoldIngotStore = eGoldIngotStore.GoldIngot; // 聚宝堂
        Singleton<StoreSys>.Inst.PreviewFlag = false;
    }

    /// <summary>
    /// When PreviewFlag is set, the page-selection block is skipped and mGoldIngotStore keeps its
    /// current value, so the screen reopens on the same page; the remaining panels are still
    /// rebuilt.
    /// </summary>
    public void InitData()
    {
        // 如果沒有裝備預覽的話...
        if (!Singleton<StoreSys>.Inst.PreviewFlag)
        {
            byte kind;

            // 有取得介面顯示種類...
            if (Singleton<StoreSys>.Inst.AssignFlag)
            {
                mGoldIngotStore = (eGoldIngotStore)MainPageIdx;
                kind = SecondaryPageIdx;
                // AssignFlag is used once: it is cleared after the assigned indices are read, so a
                // later open without a new assignment falls back to GoldIngot and sub-page 0.
                Singleton<StoreSys>.Inst.AssignFlag = false;
            }
            else // 沒有取得介面顯示種類
            {
                mGoldIngotStore = eGoldIngotStore.GoldIngot;
                kind = 0;
            }

            // 主類別按鈕底圖顏色設定
            Singleton<StoreSys>.Inst.UI.SetMainPageColor<eGoldIngotStore>(mGoldIngotStore);

            // 子類別按鈕底圖顏色設定
            SetSecondaryPage(kind);
        }

        // 前往商店會員等級介面
        Singleton<StoreSys>.Inst.SendRoleCount();

        // 商店介面群組開啟
        Singleton<StoreSys>.Inst.UI.AdjustUIDisplay(mStoreGroup);

        // 初始化商品資訊
        Singleton<StoreSys>.Inst.InitializeProductsData();

        // 設定集點狀態
        Singleton<StoreSys>.Inst.UI.SetSliderBarDisplay(Singleton<GPlayerData>.Inst.TotalCashAdd, 100);
        // 設定反饋介面
        Singleton<StoreSys>.Inst.UI.SetMidTop01Character("T_026");
        Singleton<StoreSys>.Inst.UI.SetMidTop01FeedBack(20830, Singleton<StoreSys>.Inst.VipBounsFeedBackDisplay);
        // The mid-top button is wired to NavigateToVIPInterface, which opens the VIP screen.
        Singleton<StoreSys>.Inst.UI.SetMidTop01Btn(NavigateToVIPInterface);

        // 設定貨幣資訊
        SetCurrencyIconInfo();

        // 設定說明介面
        SetIntroductionText();

        // 紅點處理
        SetRedDot();
    }

    public void RefreshCurrencyInfo()
    {
        // Amounts are read in MONEY_ICON order so they line up with the icons set by
        // SetCurrencyIconInfo.
        uint[] Ary = Singleton<StoreSys>.Inst.GetInfoAy(
            GFunction.GetItemValue(EnumUtil.ToEnum<ItemSys.eItemValueKind>(MONEY_ICON[0])), // 銀幣
            GFunction.GetItemValue(EnumUtil.ToEnum<ItemSys.eItemValueKind>(MONEY_ICON[1])), // 金幣
            GFunction.GetItemValue(EnumUtil.ToEnum<ItemSys.eItemValueKind>(MONEY_ICON[2]))  // 鑽石
            );

        // 刷新銀幣、金幣、鑽石數量
        Singleton<StoreSys>.Inst.UI.SetTopType01Value(Ary);

        // 刷新商店會員等級介面
        Singleton<StoreSys>.Inst.SendRoleCount();

        // 刷新集點狀態
        Singleton<StoreSys>.Inst.UI.SetSliderBarDisplay(Singleton<GPlayerData>.Inst.TotalCashAdd, 100);

        // 刷新反饋介面
        Singleton<StoreSys>.Inst.UI.SetMidTop01FeedBack(20830, Singleton<StoreSys>.Inst.VipBounsFeedBackDisplay);

        //紅點處理
        SetRedDot();
    }
    #endregion


    //=IStoreMainPage=================================================
    #region -  IStoreMainPage -
    public void SwitchMainPage(ref GameObject Obj)
    {
        // The main-page kind is parsed from the pressed button's GameObject name, and pressing the
        // page that is already selected returns before anything is redrawn. Otherwise the sub-page
        // is reset to index 0, and SetSecondaryPage writes StoreNum before InitializeProductsData
        // runs.
        eGoldIngotStore mKind = GFunction.GetBtnConverKind<eGoldIngotStore>(Obj.name);

        // 如果按到自已的話...
        if (mGoldIngotStore == mKind) return;

        // 紀錄按到的按鈕類別
        mGoldIngotStore = mKind;

        // 主類別按鈕底圖顏色設定
        Singleton<StoreSys>.Inst.UI.SetMainPageColor<eGoldIngotStore>(mGoldIngotStore);

        // 子類別按鈕名稱設定
        SetSecondaryPageName();

        // 子類別按鈕底圖顏色設定
        SetSecondaryPage(0);

        // 設定說明介面
        SetIntroductionText();

        // 重生子類商店物品
        Singleton<StoreSys>.Inst.InitializeProductsData();

        // 重設商品捲軸至 0
        Singleton<StoreSys>.Inst.UI.SetScroll();

        //更改第一頁時的紅點閃爍
        SetRedDot();
    }

    public void SetMainPageName()
    {
        Singleton<StoreSys>.Inst.UI.SetMainPageName(MAIN_PAGE_NAME);
    }
    #endregion


    //=IStoreSecondaryPage=========================================
    #region - IStoreSecondaryPage -
    public void SwitchSecondaryPage(ref GameObject Obj)
    {
        // 商店介面群組開啟
        Singleton<StoreSys>.Inst.UI.AdjustUIDisplay(GetSecondaryPage(mGoldIngotStore));

        // 記錄類別
        SetSecondaryPage(GFunction.BtnNameConverIdx(Obj.name));

        // 重生商店物品
        Singleton<StoreSys>.Inst.InitializeProductsData();

        //重設商品捲軸至 0
        Singleton<StoreSys>.Inst.UI.SetScroll();
    }
    /// <summary>
    /// Chooses the sub-page enum and the name array from GetMainPageName for the current main page;
    /// any other kind leaves the button names unchanged.
    /// </summary>
    public void SetSecondaryPageName()
    {
        switch (mGoldIngotStore)
        {
            case eGoldIngotStore.GoldIngot: // 聚宝堂
                Singleton<StoreSys>.Inst.UI.SetPageName<eGoldIngotNum>(GetMainPageName());
                break;

            case eGoldIngotStore.RichPavilion: // 藏宝阁
                Singleton<StoreSys>.Inst.UI.SetPageName<eRichPavilionNum>(GetMainPageName());
                break;
        }
    }
    #endregion
    
    
	//===IStoreDragUnitG01=================================================
	#region - IStoreDragUnitG01 -
	public void UpdateDragUnitG01(int count, ref DragUnitG01.sStoreUnitG01[] Unit)
	{
		// count is the scroll row and each row holds two slots, so the raw index is count*2+i. For
		// example, count 3 and i 1 give 7, which becomes StoreList[5] after the two placeholder
		// positions are removed.
		for (int i = 0; i < Unit.Length; i++)
		{
			mIdx = (ushort)(count * 2 + i);

			// Row 0 is a header row: its first slot yields index 0, so the whole row is hidden,
			// the mid-top group is shown, and the method returns without binding any slot.
			if (mIdx == 0 || mIdx == 1) // 佔位符
			{
                //※ 這個狀況只會發生一次
				Singleton<StoreSys>.Inst.UI.SetMidTopGroup(true);

				for (int c = 0; c < Unit.Length; c++)
				{
                    Unit[c].Self.gameObject.SetActive(false);
                }
				return;
			}
			else
			{
                // Once the list is scrolled past row 4, the mid-top group is hidden again.
                if (count > 4) Singleton<StoreSys>.Inst.UI.SetMidTopGroup(false);

                // This cannot wrap below zero, because indices 0 and 1 have already returned
                // above.
                mIdx -= 2; // 補償第一行佔位符

				// Slots past the end of the list get a closed icon and are hidden, and they get
				// no button handlers.
				if (mIdx < Singleton<StoreSys>.Inst.StoreList.Count)
				{
					mStoreData = Singleton<StoreSys>.Inst.StoreList[mIdx];

					Unit[i].Self.gameObject.SetActive(true);
					Unit[i].Name.text = Singleton<StoreSys>.Inst.GetName(Singleton<GData>.Inst.GetItemType(mStoreData.ItemID), mStoreData.Num);
					Unit[i].Name.color = GColor.GetColorLv(GFunction.GetItemColor(mStoreData.ItemID));
					// The SoldOut badge and the Mask both follow CheckStock, so they show and hide
					// together.
					Unit[i].SoldOut.gameObject.SetActive(Singleton<StoreSys>.Inst.CheckStock(mStoreData));
					Unit[i].Mask.SetActive(Singleton<StoreSys>.Inst.CheckStock(mStoreData));

					ItemIconManager.ProcessNormal(ref Unit[i].ItemIcon, mStoreData.ItemID, mStoreData.Num);
					// An Explain id of 0 hides the description line. Otherwise the text is colored
					// according to whether StoreSys.Limit holds for the entry.
					if (mStoreData.Explain == 0)
					{
						Unit[i].Info.gameObject.SetActive(false);
					}
					else
					{
                        Unit[i].Info.gameObject.SetActive(true);
						Unit[i].Info.text = GText.Get(mStoreData.Explain);
						if (Singleton<StoreSys>.Inst.Limit(mStoreData))
						{
							Unit[i].Info.color = GColor.Game_Color_31;
						}
						else
						{
							Unit[i].Info.color = GColor.Game_Color_21;
						}
					}

					// An IconNum of 0 hides the suggestion badge; any other value takes its
					// background, label and label color from StoreSys.
					if (mStoreData.IconNum != 0)
					{
						Unit[i].Suggest.gameObject.SetActive(true);
						Unit[i].Suggest.color = Singleton<StoreSys>.Inst.GetSuggesBGColor(mStoreData.IconNum);
						Unit[i].SuggestName.text = Singleton<StoreSys>.Inst.GetSuggesString(mStoreData.IconNum);
						Unit[i].SuggestName.color = Singleton<StoreSys>.Inst.GetSuggesStringColor(mStoreData.IconNum);
					}
					else
					{
						Unit[i].Suggest.gameObject.SetActive(false);
					}

					// Equal Pricing and Discount show a single price. Otherwise both prices are
					// shown: for example, Pricing 100 and Discount 80 put 80 in TradeinPrice and
					// 100 in OriginalPirce, all with the PriceKind icon.
					if (mStoreData.Pricing == mStoreData.Discount)
					{
                        Unit[i].TradeinPriceObj.SetActive(false);
						Unit[i].PriceObj.SetActive(true);

						Unit[i].Price.text = mStoreData.Pricing.ToString();
						Unit[i].PriceIcon.overrideSprite = GFunction.GetItemIcon(mStoreData.PriceKind);
					}
					else
					{
                        Unit[i].TradeinPriceObj.SetActive(true);
						Unit[i].PriceObj.SetActive(false);

						Unit[i].TradeinPrice.text = mStoreData.Discount.ToString();
						Unit[i].TradeinPriceIcon.overrideSprite = GFunction.GetItemIcon(mStoreData.PriceKind);

						Unit[i].OriginalPirce.text = mStoreData.Pricing.ToString();
						Unit[i].OriginalPriceIcon.overrideSprite = GFunction.GetItemIcon(mStoreData.PriceKind);
					}
				}
				else
				{
					ItemIconManager.ProcessClose(ref Unit[i].ItemIcon);
					Unit[i].Self.gameObject.SetActive(false);
					// continue skips the purchase and icon-button binding below, so empty slots
					// get no handlers.
					continue;
				}
			}

			// Only slots backed by a StoreList entry reach this point, and they are bound with
			// their list index.
			Singleton<StoreSys>.Inst.SetBuyItem(ref Unit[i].Self, mIdx);
            SetRewardBoxButtonEvent(Unit[i].IconBtn, mIdx);
        }
	}
    #endregion


    //=Private Function==============================================
    #region - PrivateFunction -
    private uint[] GetMainPageName()
    {
        // Main kinds other than the two pages fall back to OTHER_PAGE_NAME.
        switch (mGoldIngotStore)
        {
            case eGoldIngotStore.GoldIngot:
                return GOLDINGOT_PAGE_NAME;

            case eGoldIngotStore.RichPavilion:
                return RICH_PAVILION_PAGE_NAME;

            default:
                return OTHER_PAGE_NAME;
        }
    }

    /// <summary>
    /// 取得介面顯示種類
    /// </summary>
    private eStoreGroup GetSecondaryPage(eGoldIngotStore Kind)
    {
        // Only the two known main pages map to a group, and both give the same flags as
        // mStoreGroup; any other kind yields eStoreGroup.None.
        eStoreGroup result = eStoreGroup.None;
        switch (Kind)
        {
            case eGoldIngotStore.GoldIngot:
            case eGoldIngotStore.RichPavilion:
                result = eStoreGroup.G_TOP1
                    | eStoreGroup.G_TOP1_MAIN_PAGE
                    | eStoreGroup.G_MIDTOP1
                    | eStoreGroup.G_MID1
                    | eStoreGroup.Page;
                break;
        }

        return result;
    }

    /// <summary>
    /// 第二頁菜單按鈕按下時
    /// </summary>
    /// <param name="Idx"></param>
    private void SetSecondaryPage(byte Idx)
    {
        Singleton<StoreSys>.Inst.UI.AdjustUIDisplay(GetSecondaryPage(mGoldIngotStore));

        // The index is converted to the page's sub-kind enum, and that kind sets the button color,
        // StoreSys.StoreNum and SecondaryPageIdx, so the stored index is the converted kind rather
        // than the raw argument. For any other main kind, only the display is adjusted and
        // StoreNum keeps its old value.
        switch (mGoldIngotStore)
        {
            case eGoldIngotStore.GoldIngot: // 聚宝堂
            {
                eGoldIngotNum kind = GFunction.GetBtnConverKind<eGoldIngotNum>(Idx);
                Singleton<StoreSys>.Inst.UI.SetSecondaryPageColor<eGoldIngotNum>(kind);
                Singleton<StoreSys>.Inst.StoreNum = GUtil.ToInt<eGoldIngotNum>(kind);
                SecondaryPageIdx = GUtil.ToByte<eGoldIngotNum>(kind);
                break;
            }


            case eGoldIngotStore.RichPavilion: // 藏宝阁
            {
                eRichPavilionNum kind = GFunction.GetBtnConverKind<eRichPavilionNum>(Idx);
                Singleton<StoreSys>.Inst.UI.SetSecondaryPageColor<eRichPavilionNum>(kind);
                Singleton<StoreSys>.Inst.StoreNum = GUtil.ToInt<eRichPavilionNum>(kind);
                SecondaryPageIdx = GUtil.ToByte<eRichPavilionNum>(kind);
                break;
            }


            default:
                return;
        }
    }

    private void SetIntroductionText()
    {
        // The enum index of mGoldIngotStore selects from INTRODUCTION, so it has to stay within
        // that array's three entries.
        Singleton<StoreSys>.Inst.UI.SetMidTop01Info(INTRODUCTION[EnumUtil.AutoSelectConverToIdx<eGoldIngotStore>(mGoldIngotStore)]);
    }

    /// <summary>
    /// 貨幣類別 icon 設定
    /// </summary>
    private void SetCurrencyIconInfo()
    {
        Singleton<StoreSys>.Inst.UI.SetTopType01Icon(MONEY_ICON);  // 刷新貨幣icon
    }

    /// <summary>
    /// 紅點處理
    /// </summary>
    private void SetRedDot()
    {
        // 设置初始状态
        bool[] Flag = Singleton<StoreSys>.Inst.GetDotFlag();
        // All four page hints and three top dots are cleared first, so no dot from an earlier page
        // or store is left lit.
        for (int i = 0; i < 4; i += 1)
        {
            Singleton<StoreSys>.Inst.UI.SetPageHint(i, false);
        }
        for (int i = 0; i < 3; i += 1)
        {
            Singleton<StoreSys>.Inst.UI.SetTopType01Dot(i, false);
        }


        // 检查是否有能购买会员奖励
        for (int i = 0; i < Flag.Length; i += 1)
        {
            // Any true flag lights top dot 2. For example, flags {false, true, false} light dot 2
            // and, on the GoldIngot page, page hint 1.
            if (Flag[i])
            {
                Singleton<StoreSys>.Inst.UI.SetTopType01Dot(2, true);
            }
        }
        
        // 检查是否有购买权限
        if (mGoldIngotStore == eGoldIngotStore.GoldIngot)
        {
            for (int i = 0; i < Flag.Length; i += 1)
            {
                // Page hints follow the flags one to one only on the GoldIngot page; on
                // RichPavilion they all stay off.
                Singleton<StoreSys>.Inst.UI.SetPageHint(i, Flag[i]);
            }
        }
    }



	//=VIP獎勵說明跳轉至VIP介面=========================================
	private void NavigateToVIPInterface()
    {
		MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.VipUI);
	}
    #endregion

    private void SetRewardBoxButtonEvent(Button Btn, ushort Idx)
    {
        // Slot buttons are reused as the list scrolls, so old listeners are removed before the new
        // one is added. Idx is a value parameter, so each lambda keeps the index it was bound
        // with.
        Btn.onClick.RemoveAllListeners();
        Btn.onClick.AddListener(() => {
            Singleton<StoreSys>.Inst.ProcessHint(Idx);
        });
    }
}
