/*
 * Runs a two-mode store screen whose second-level page switches between buying items and selling
 * items from the bag. InitData sets everything up when the screen opens. SwitchSecondaryPage
 * changes mode later, and both go through the same steps: update mKindNum, recompute the panel
 * group flags, push them to the shared StoreSys UI, rebuild product data, then set the
 * mode-specific header and bag visibility. In Sell mode, five MID04 buttons drive multi-selection
 * in BagSys and track their toggle state in three selection fields. UpdateDragUnitG01 fills each
 * scrolled row of cells from StoreSys.StoreList.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 整備商店
/// </summary>
public class PortableStore : IStore, IStoreSoldOut, IStoreSecondaryPage, IStoreDragUnitG01
{
    /// <summary>
    /// 第二分頁種類
    /// </summary>
    public byte SecondaryPageIdx { get; set; }

    /// <summary>
    /// Panel flags used by the Buy page and as the starting value of mStoreGroup; Sold swaps
    /// G_MIDTOP2 and G_MID1 for G_MID4.
    /// </summary>
    const StoreSys.eStoreGroup DEFAULT_STORE_GROUP =
        StoreSys.eStoreGroup.G_TOP1 |
        StoreSys.eStoreGroup.G_TOP1_TITLE |
        StoreSys.eStoreGroup.G_MIDTOP2 |
        StoreSys.eStoreGroup.G_MID1 |
        StoreSys.eStoreGroup.Page;

    /// <summary>
    /// Scratch fields reused by UpdateDragUnitG01 for each cell; they carry no state between calls
    /// that other methods rely on.
    /// </summary>
    private ushort mIdx;
    private sStore mStoreData;

    /// <summary>
    /// Current second-level mode. Only Buy and Sold are handled by the switches below, so any other
    /// kind leaves the group and page state unchanged.
    /// </summary>
    private StoreSys.ePortableNum mKindNum = StoreSys.ePortableNum.Buy;
    private StoreSys.eStoreGroup mStoreGroup = DEFAULT_STORE_GROUP;

    //第二頁標題文字
    private readonly uint[] PAGE_NAME = { 20005u, 20443u, 0, 0 };
    //條件刪除按鈕文字
    private readonly uint[] BTN_KIND_NAME = 
    {
        20449u, 20450u, 20451u,
        20452u, 20453u
    };

    //上線選擇顏色
    private BagSys.eSelectionKind mUpperRight;
    /// <summary>
    /// These three fields hold the toggle state of the colour and debris buttons; they are passed
    /// by ref so BagSys can update them. The LowerRight button has no field because it only clears.
    /// </summary>
    private BagSys.eSelectionKind mUpperLeft;
    private BagSys.eSelectionKind mLowerLeft;
    //幣種種類
    private readonly ushort[] MONEY_ICON = { 0, 3, 0 };

    /// <summary>
    /// 切換第二分頁種類
    /// </summary>
    /// <param name="Obj"></param>
    public void SwitchSecondaryPage(ref GameObject Obj)
    {
        // The button index is converted to a kind here and again inside SetSecondaryPageKind, so
        // both conversions must agree.
        byte btnIdx = GFunction.BtnNameConverIdx(Obj.name);

        StoreSys.ePortableNum Kind = GFunction.GetBtnConverKind<StoreSys.ePortableNum>(btnIdx);

        // Clicking the already active tab returns early, so no product rebuild or scroll reset
        // happens.
        if (mKindNum == Kind)
        {
            return;//點擊一樣的種類  離開
        }

        mKindNum = Kind;

        // mKindNum has to be assigned before this call and before SetSecondaryPageKind, because
        // both switch on the new value.
        SetStoreGroup();//設定商店種類
            
        //設定第二分頁顏色
        SetSecondaryPageKind(btnIdx);
        // Order matters here: panels are shown or hidden first, then product data is rebuilt, then
        // the scroll is reset so the cells refill from the top.
        Singleton<StoreSys>.Inst.UI.AdjustUIDisplay(mStoreGroup);
        Singleton<StoreSys>.Inst.InitializeProductsData();//整理商品資料
        Singleton<StoreSys>.Inst.UI.SetScroll();//重置捲軸
        SetUISwitch();//設定UI
    }

    /// <summary>
    /// 設定第二分頁種類
    /// </summary>
    /// <param name="Idx"></param>
    private void SetSecondaryPageKind(byte Idx)
    {
        // The switch is on the current mode, while the tab colour comes from Idx. Only Buy writes
        // StoreSys.StoreNum; Sold keeps whatever store number was last set.
        switch (mKindNum)
        {
            case StoreSys.ePortableNum.Buy:
                StoreSys.ePortableNum Kind = GFunction.GetBtnConverKind<StoreSys.ePortableNum> (Idx);
                Singleton<StoreSys>.Inst.UI.SetSecondaryPageColor<StoreSys.ePortableNum>(Kind);
                Singleton<StoreSys>.Inst.StoreNum = GUtil.ToInt<StoreSys.ePortableNum>(Kind);
                SecondaryPageIdx = GUtil.ToByte<StoreSys.ePortableNum>(Kind);
                break;
            case StoreSys.ePortableNum.Sold:
                StoreSys.ePortableNum Kind2 = GFunction.GetBtnConverKind<StoreSys.ePortableNum>(Idx);
                Singleton<StoreSys>.Inst.UI.SetSecondaryPageColor<StoreSys.ePortableNum>(Kind2);
                SecondaryPageIdx = GUtil.ToByte<StoreSys.ePortableNum>(Kind2);
                break;
        }   
    }

    /// <summary>
    /// 設定整備商店UI
    /// </summary>
    private void SetUISwitch()
    {
        // Buy shows the MidTop02 header and resets the list scroll data. Sold shows the NPC talk
        // panel and zeroes the sale totals, because nothing is selected yet.
        if (mKindNum == StoreSys.ePortableNum.Buy)
        {
            Singleton<StoreSys>.Inst.UI.SetMidTop02Info(1048, 20444u);
            Singleton<StoreSys>.Inst.UI.ScrollRefreshDataToZero();
        }
        else
        {
            Singleton<StoreSys>.Inst.UI.SetMid04NpcTalk(1048, 20446u);
            SetSoldOutTextToZero();
        }

        // Entering Sold opens the bag when it is not yet visible. On Buy a visible bag is closed,
        // while a Sold refresh keeps an already open bag.
        if (mKindNum == StoreSys.ePortableNum.Sold && !MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.Bag))
        {
            Singleton<BagSys>.Inst.OpenBagUI(BagSys.eBagKind.BagStore);//開啟背包門
        }
        else if (mKindNum != StoreSys.ePortableNum.Sold && MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.Bag))
        {
            Singleton<BagSys>.Inst.BagUI.CloseUI(); 
        }
    }

    /// <summary>
    /// 設定商店顯示群組
    /// </summary>
    private void SetStoreGroup()
    {
        // The Sold branch builds its flags inline. Both branches include G_TOP1, G_TOP1_TITLE and
        // Page, so the top bar and page tabs stay visible in either mode.
        switch (mKindNum)
        {
            case StoreSys.ePortableNum.Buy:
                mStoreGroup = DEFAULT_STORE_GROUP;
                break;
            case StoreSys.ePortableNum.Sold:
                mStoreGroup = StoreSys.eStoreGroup.G_TOP1 |
                    StoreSys.eStoreGroup.G_TOP1_TITLE |
                    StoreSys.eStoreGroup.G_MID4 |
                    StoreSys.eStoreGroup.Page;
                break;
        }   
    }

    /// <summary>
    /// 設定第二分頁名稱
    /// </summary>
    public void SetSecondaryPageName()
    {
        Singleton<StoreSys>.Inst.UI.SetPageName<StoreSys.ePortableNum>(PAGE_NAME);   
    }

    /// <summary>
    /// 更新出售物品
    /// </summary>
    public void RefreshSoldOut()
    {
        ResetAllSelectionKind();//所有按鈕變為全部選取
    }

    /// <summary>
    /// 右上按鈕
    /// </summary>
    private void UpperRight()
    {
        // Multi-selects bag items of the green colour level. The true argument separates
        // colour-based selection from the debris selection in LowerLeft. The toggle result comes
        // back through mUpperRight, and the button colour is then repainted from it.
        Singleton<BagSys>.Inst.SetMultiSelectKindOfAll(Singleton<ItemSys>.Inst.SortStoreColorKind(GUtil.ToByte<eColorLv>(eColorLv.Green)), 
            true, ref mUpperRight);

        Singleton<StoreSys>.Inst.UI.SetMid04SetBtnColor(StoreSys.eMID04BtnKind.UpperRight, mUpperRight);
    }

    /// <summary>
    /// 左上按鈕
    /// </summary>
    private void UpperLeft()
    {
        Singleton<BagSys>.Inst.SetMultiSelectKindOfAll(Singleton<ItemSys>.Inst.SortStoreColorKind(GUtil.ToByte<eColorLv>(eColorLv.Blue)),
            true, ref mUpperLeft);

        Singleton<StoreSys>.Inst.UI.SetMid04SetBtnColor(StoreSys.eMID04BtnKind.UpperLeft, mUpperLeft);
    }

    /// <summary>
    /// 下左按鈕
    /// </summary>
    private void LowerLeft()
    {
        // Same pattern as the colour buttons, but it selects by debris kind with the flag set to
        // false and stores its toggle in mLowerLeft.
        Singleton<BagSys>.Inst.SetMultiSelectKindOfAll(Singleton<ItemSys>.Inst.SortStoreDebrisKind(), false, ref mLowerLeft);

        Singleton<StoreSys>.Inst.UI.SetMid04SetBtnColor(StoreSys.eMID04BtnKind.LowerLeft, mLowerLeft);

    }

    /// <summary>
    /// 下右按鈕
    /// </summary>
    private void LowerRight()
    {
        // Clearing goes through BagSys first, then the bag's selection boxes and the sale text are
        // redrawn. Finally the three toggle buttons return to AllSelect, so their state matches
        // the empty selection.
        Singleton<BagSys>.Inst.ClearMultiSelect();
        Singleton<BagSys>.Inst.BagUI.SelectBoxUpDate();
        Singleton<StoreSys>.Inst.UI.SetSoldOutText();

        ResetAllSelectionKind();//重置所有按鈕顏色
    }

    /// <summary>
    /// 確定按鈕
    /// </summary>
    private void Confirm()
    {
        Singleton<StoreSys>.Inst.SoldOut();
    }

    /// <summary>
    /// 設定按鈕連動
    /// </summary>
    private void SetBtnInterrelated()
    {
        //設定按鈕文字
        Singleton<StoreSys>.Inst.UI.SetMid04BtnName(BTN_KIND_NAME);
        //右上按鈕
        Singleton<StoreSys>.Inst.UI.SetMid04BtnFun(StoreSys.eMID04BtnKind.UpperRight, UpperRight);
        //左上按鈕
        Singleton<StoreSys>.Inst.UI.SetMid04BtnFun(StoreSys.eMID04BtnKind.UpperLeft, UpperLeft);
        //下右按鈕
        Singleton<StoreSys>.Inst.UI.SetMid04BtnFun(StoreSys.eMID04BtnKind.LowerRight, LowerRight);
        //下左按鈕
        Singleton<StoreSys>.Inst.UI.SetMid04BtnFun(StoreSys.eMID04BtnKind.LowerLeft, LowerLeft);
        //確定鈕
        Singleton<StoreSys>.Inst.UI.SetMid04BtnFun(StoreSys.eMID04BtnKind.Confirm, Confirm);
    }

    /// <summary>
    /// 重置所有選取種類
    /// </summary>
    private void ResetAllSelectionKind()
    {
        // Used on init, on RefreshSoldOut and after a clear. Each field and its button colour are
        // set together, so the stored state and the display cannot drift apart.
        mUpperRight = BagSys.eSelectionKind.AllSelect;
        mUpperLeft = BagSys.eSelectionKind.AllSelect;
        mLowerLeft = BagSys.eSelectionKind.AllSelect;

        Singleton<StoreSys>.Inst.UI.SetMid04SetBtnColor(StoreSys.eMID04BtnKind.UpperRight, mUpperRight);
        Singleton<StoreSys>.Inst.UI.SetMid04SetBtnColor(StoreSys.eMID04BtnKind.UpperLeft, mUpperLeft);
        Singleton<StoreSys>.Inst.UI.SetMid04SetBtnColor(StoreSys.eMID04BtnKind.LowerLeft, mLowerLeft);
    }

    /// <summary>
    /// 設定出售文字
    /// </summary>
    public void SetSoldOutText()
    {
        // Both strings are rebuilt from BagSys's current multi-selection, the selected count and
        // the total sale price. The middle argument of SetMid04CoinValueAndSelect is left empty.
        string selectText = string.Format(GText.Get(20831u), Singleton<BagSys>.Inst.GetMultiSelectDisplayCount());
        string tCoinText = string.Format(GText.Get(20542u), Singleton<BagSys>.Inst.GetMultiSelectPrice());

        Singleton<StoreSys>.Inst.UI.SetMid04CoinValueAndSelect(tCoinText, string.Empty, selectText);
    }

    /// <summary>
    /// 取得出售收入文字
    /// </summary>
    public void ShowGetSoldOutText()
    {
        string CoinNum = string.Format(GText.Get(20542u), Singleton<BagSys>.Inst.GetMultiSelectPrice());

        Singleton<GMessage>.Inst.ShowMessage(ConfigParam.ShowMessageTimeParam4001,  GText.Get(20456u) + CoinNum);
    }

    /// <summary>
    /// 設定出售文字為0
    /// </summary>
    private void SetSoldOutTextToZero()
    {
        // The same "0" string is used both as the coin value and as the argument of the
        // selection-count format, so both read zero before anything is picked.
        string tCoinText = "0";
        string selectText = string.Format(GText.Get(20831u), tCoinText);

        Singleton<StoreSys>.Inst.UI.SetMid04CoinValueAndSelect(tCoinText, string.Empty, selectText);
    }

    /// <summary>
    /// 設定出售幣種圖示
    /// </summary>
    private void SetSoldOutIcon()
    {
        // Uses the middle MONEY_ICON entry, the only nonzero one, as the sale currency icon.
        Singleton<StoreSys>.Inst.UI.SetMid04CoinGroup(true, false, MONEY_ICON[1], 0);
    }

    /// <summary>
    /// 設定幣種資訊
    /// </summary>
    public void RefreshCurrencyInfo()
    {
        // The value array mirrors MONEY_ICON: only the middle slot is filled, with the amount of
        // the currency kind taken from MONEY_ICON[1], and the two outer slots are 0.
        uint[] CurrencyInfo = Singleton<StoreSys>.Inst.GetInfoAy(0, GFunction.GetItemValue(EnumUtil.ToEnum<ItemSys.eItemValueKind>(MONEY_ICON[1])), 0);

        Singleton<StoreSys>.Inst.UI.SetTopType01Value(CurrencyInfo);
    }

    private void SetCurrencyInfo()
    {
        Singleton<StoreSys>.Inst.UI.SetTopType01Icon(MONEY_ICON);
    }

    /// <summary>
    /// 設定vip的圓點
    /// </summary>
    private void SetVipDot()
    {
        // Clears a hint dot for every PAGE_NAME entry (four) and every MONEY_ICON slot (three).
        // The loop bounds therefore follow those arrays' lengths.
        for(int i = 0; i < PAGE_NAME.Length; ++i)
        {
            Singleton<StoreSys>.Inst.UI.SetPageHint(i, false);
        }

        for(int j = 0; j < MONEY_ICON.Length; ++j)
        {
            Singleton<StoreSys>.Inst.UI.SetTopType01Dot(j, false);
        }
    }

    /// <summary>
    /// 關閉UI
    /// </summary>
    public void CloseUI()
    {
        // The bag may have been opened by Sell mode, so it is closed before returning to the main
        // UI. Clearing PreviewFlag and SoldOutFlag afterwards means the next InitData starts from
        // a fresh page choice.
        if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.Bag))
        {
            MonoSingleton<UGUIManager>.Inst.CloseUI(EUINum.Bag, true);//關閉背包
        }

        MonoSingleton<UGUIManager>.Inst.ReturnToMainUI();//返回主畫面
        RefreshCurrencyInfo();//更新貨幣資訊

        Singleton<StoreSys>.Inst.PreviewFlag = false;
        Singleton<StoreSys>.Inst.SoldOutFlag = false;
    }

    /// <summary>
    /// 返回
    /// </summary>
    public void Return()
    {
        MonoSingleton<UGUIManager>.Inst.LastPage();
    }

    public void InitData()
    {
        // When PreviewFlag is set, the previous mKindNum and SecondaryPageIdx are kept, so
        // reopening from a preview restores the same tab.
        if (!Singleton<StoreSys>.Inst.PreviewFlag)
        {
            byte Idx = 0;

            // AssignFlag is one-shot. The preselected SecondaryPageIdx is used once and the flag
            // is cleared, so a later open without it falls back to Buy with tab index 0.
            if (Singleton<StoreSys>.Inst.AssignFlag)
            {
                mKindNum = EnumUtil.ToEnum<StoreSys.ePortableNum>
                    (EnumUtil.ConvertToValue<StoreSys.ePortableNum>(SecondaryPageIdx));

                Idx = SecondaryPageIdx;
                Singleton<StoreSys>.Inst.AssignFlag = false;

            }
            else
            {
                mKindNum = StoreSys.ePortableNum.Buy;
                Idx = 0;
 
            }

            SetSecondaryPageKind(Idx);//設定第二分頁種類
        }

        SetStoreGroup();//設定商店種類
        Singleton<StoreSys>.Inst.UI.AdjustUIDisplay(mStoreGroup);
        // The Buy header is set unconditionally. In Sold mode, SetUISwitch then shows the NPC talk
        // panel instead.
        Singleton<StoreSys>.Inst.UI.SetMidTop02Info(1048, 20444u);
        Singleton<StoreSys>.Inst.UI.SetTopType01Title(20441u);
        Singleton<StoreSys>.Inst.InitializeProductsData();//初始化商品資料
        SetUISwitch();//設定UI轉換
        // Button callbacks and texts are bound on every init. Resetting the toggle states after
        // binding makes the three button colours start at AllSelect.
        SetBtnInterrelated();//設定按鈕連動
        SetCurrencyInfo();//設定幣種資訊
        SetSoldOutIcon();//設定出售幣種圖示
        ResetAllSelectionKind();//重置按鈕顏色
        SetVipDot();
    }

    /// <summary>
    /// 刷新DragUnitG01
    /// </summary>
    /// <param name="count"></param>
    /// <param name="Unit"></param>
    public void UpdateDragUnitG01(int count, ref DragUnitG01.sStoreUnitG01[] Unit)
    {
        //Unit[0] Unit[1]為上半 對其判斷
        for (int i = 0; i < Unit.Length; ++i)
        {
            // Each row holds two cells, so row count and cell i map to a flat slot. For example,
            // count 3 and i 1 give slot 7.
            mIdx = (ushort)(count * 2 + i);


            // Slots 0 and 1 only occur on row 0, which is taken by the MidTop group. All cells of
            // that row are hidden and the method returns at the first cell.
            if (mIdx == 0 || mIdx == 1)
            {
                Singleton<StoreSys>.Inst.UI.SetMidTopGroup(true);

                //連動上半設定 
                for (int j = 0; j < Unit.Length; ++j)
                {
                    Unit[j].Self.gameObject.SetActive(false);
                }

                return;
            }
            else
            {
                // The MidTop group is hidden only after the list scrolls past row 4. Rows 1 to 4
                // leave its visibility unchanged.
                if (count > 4)
                {
                    Singleton<StoreSys>.Inst.UI.SetMidTopGroup(false);
                }

                // Slots are shifted by the two header slots to index StoreList. For example, slot
                // 7 becomes StoreList[5].
                mIdx -= 2;

                // A slot past the end of the list has its icon closed and the cell hidden.
                if (mIdx < Singleton<StoreSys>.Inst.StoreList.Count)
                {
                    // When a cell is filled, the item name and colour come from the item ID, and
                    // the sold-out badge and mask both follow CheckStock. A zero Explain hides the
                    // info line; otherwise Limit chooses between two text colours.
                    mStoreData = Singleton<StoreSys>.Inst.StoreList[mIdx];

                    //設定物品
                    Unit[i].Self.gameObject.SetActive(true);

                    //顯示物品名子
                    Unit[i].Name.text = Singleton<StoreSys>.Inst.GetName(Singleton<GData>.Inst.GetItemType(mStoreData.ItemID), mStoreData.Num);
                    Unit[i].Name.color = GColor.GetColorLv(GFunction.GetItemColor(mStoreData.ItemID));

                    //設定無存貨
                    Unit[i].SoldOut.gameObject.SetActive(Singleton<StoreSys>.Inst.CheckStock(mStoreData));
                    Unit[i].Mask.SetActive(Singleton<StoreSys>.Inst.CheckStock(mStoreData));

                    //設定圖示
                    ItemIconManager.ProcessNormal(ref Unit[i].ItemIcon, mStoreData.ItemID, (uint)mStoreData.Num, false);

                    //敘述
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

                    //設定suggest
                    if (mStoreData.IconNum != 0)
                    {
                        // A nonzero IconNum selects the suggestion badge's background colour, its
                        // text and its text colour.
                        Unit[i].Suggest.gameObject.SetActive(true);
                        Unit[i].Suggest.color = Singleton<StoreSys>.Inst.GetSuggesBGColor(mStoreData.IconNum);
                        Unit[i].SuggestName.text = Singleton<StoreSys>.Inst.GetSuggesString(mStoreData.IconNum);
                        Unit[i].SuggestName.color = Singleton<StoreSys>.Inst.GetSuggesStringColor(mStoreData.IconNum);
                    }
                    else
                    {
                        Unit[i].Suggest.gameObject.SetActive(false);
                    }

                    //檢查是否有折價
                    if (mStoreData.Pricing == mStoreData.Discount)
                    {
                        //沒有折價
                        Unit[i].TradeinPriceObj.SetActive(false);
                        // When Pricing equals Discount, only the plain price is shown. Otherwise
                        // the discounted price is shown along with the original Pricing, and all
                        // three icons use the same PriceKind.
                        Unit[i].PriceObj.SetActive(true);
                        Unit[i].Price.text = mStoreData.Pricing.ToString();
                        Unit[i].PriceIcon.overrideSprite = GFunction.GetItemIcon(mStoreData.PriceKind);
                    }
                    else
                    {
                        //有折價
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
                    // Slots past the end of the list close their icon and hide the cell.
                    ItemIconManager.ProcessClose(ref Unit[i].ItemIcon);
                    Unit[i].Self.gameObject.SetActive(false);
                }

                // The buy and reward handlers are bound with the shifted index even for hidden
                // out-of-range cells.
                Singleton<StoreSys>.Inst.SetBuyItem(ref Unit[i].Self, mIdx);
                Singleton<StoreSys>.Inst.SetRewardDisplay(ref Unit[i].IconBtn, mIdx);
            }
        }
    }
}
