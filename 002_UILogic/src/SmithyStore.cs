/*
 * Drives the smithy store screen, which switches between a Buy page that lists StoreList products
 * and a Sold page that sells items picked in the bag. mKindNum holds the current page.
 * SetStoreGroup turns it into UI group flags, and SetUISwitch sets the matching NPC text and opens
 * or closes the bag; both follow each change of page in SwitchSecondaryPage and InitData. InitData
 * also wires the five sell-panel buttons, whose three selection toggles keep their state in
 * mUpperRight, mUpperLeft and mLowerLeft until ResetAllSelectionKind sets them back.
 * UpdateDragUnitG01 paints product rows with the same index math as GoldIngotStore.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using static StoreSys;

public class SmithyStore :
    IStore,
    IStoreSoldOut,
    IStoreSecondaryPage,
    IStoreDragUnitG01
{
    /// <summary>
    /// Scratch state for UpdateDragUnitG01, overwritten for every slot.
    /// </summary>
    private ushort mIdx;
    private sStore mStoreData;

    /// <summary>
    /// Toggle state for the three select buttons: each is passed by ref to
    /// BagSys.SetMultiSelectKindOfAll, which can change it, and the button is then recolored from
    /// the new value.
    /// </summary>
    private BagSys.eSelectionKind mUpperRight;
    private BagSys.eSelectionKind mUpperLeft;
    private BagSys.eSelectionKind mLowerLeft;

    //=數值設定=====================================================
    // 商店第二頁文字敘述
    private readonly uint[] PAGE_NAME = new uint[4] // 鑑定台 / 回收台
    {
        20005,
        20443,
        0,
        0,
    };

    // 功能按鈕
    private readonly uint[] BTN_KIND_NAME = new uint[5]
    {
        20449, // 价低优先
        20450, // 售价优先
        20451, // 无色优先
        20452, // 蓝色优先
        20453, // 金色优先
    };

    // 貨幣類別以及使用的 icon
    private readonly ushort[] MONEY_ICON = new ushort[3]
    {
        0,
        3,
        0,
    };

    // 介面種類設定
    private eSmithyNum mKindNum = eSmithyNum.Buy;

    // UI 物件群組
    private eStoreGroup mStoreGroup =
        eStoreGroup.G_TOP1
        | eStoreGroup.G_TOP1_TITLE
        | eStoreGroup.G_MIDTOP2
        | eStoreGroup.G_MID1
        | eStoreGroup.Page;

    /// <summary>
    /// Written by SetSecondaryPageKind and read by InitData when AssignFlag is set, where it
    /// chooses both mKindNum and the highlighted sub-page button.
    /// </summary>
    public byte SecondaryPageIdx { get; set; }  // 記錄使用者選取 第二頁按鈕類型

    //=IStoreSecondaryPage=========================================
    #region - IStoreSecondaryPage -
    public void SwitchSecondaryPage(ref GameObject Obj)
    {
        // The button name gives an index, and the index is turned into the page kind; pressing the
        // page that is already shown returns before any redraw.
        byte Idx = GFunction.BtnNameConverIdx(Obj.name);
        eSmithyNum index = GFunction.GetBtnConverKind<eSmithyNum>(Idx);

        //取得玩家選取按鈕類型
        if (mKindNum == index)  // 如果選到自已的話...
            return;
        // From here on the order matters: SetStoreGroup rebuilds mStoreGroup before
        // AdjustUIDisplay reads it, and SetUISwitch runs last to swap the NPC text and open or
        // close the bag.
        mKindNum = index;


        // 取得商店介面群組
        SetStoreGroup();

        // 紀錄第二頁按鈕類型
        SetSecondaryPageKind(Idx);


        // 商店介面群組開啟
        Singleton<StoreSys>.Inst.UI.AdjustUIDisplay(mStoreGroup);

        // 初始化商品資訊
        Singleton<StoreSys>.Inst.InitializeProductsData();

        // 重設商品捲軸至 0
        Singleton<StoreSys>.Inst.UI.SetScroll();


        // 設定介面狀態
        SetUISwitch();
    }
    private void SetSecondaryPageKind(byte Idx)// 第二頁菜單按鈕按下時
    {
        // Both pages color the button and record SecondaryPageIdx, but only Buy writes
        // StoreSys.StoreNum, so Sold leaves the previous value in place. Any other mKindNum
        // returns without changes.
        switch (mKindNum)
        {
            case eSmithyNum.Buy:
                {
                    eSmithyNum kind = GFunction.GetBtnConverKind<eSmithyNum>(Idx);
                    Singleton<StoreSys>.Inst.UI.SetSecondaryPageColor<eSmithyNum>(kind);
                    Singleton<StoreSys>.Inst.StoreNum = GUtil.ToInt<eSmithyNum>(kind);
                    SecondaryPageIdx = GUtil.ToByte<eSmithyNum>(kind);
                    break;
                }
            case eSmithyNum.Sold:
                {
                    eSmithyNum kind = GFunction.GetBtnConverKind<eSmithyNum>(Idx);
                    Singleton<StoreSys>.Inst.UI.SetSecondaryPageColor<eSmithyNum>(kind);
                    SecondaryPageIdx = GUtil.ToByte<eSmithyNum>(kind);
                    break;
                }
            default:
                return;
        }

        
    }
    private void SetUISwitch()
    {
        // Buy shows the mid-top NPC info and resets the scroll data; Sold shows the talk line in
        // the sell panel and zeroes its count and price text.
        if (mKindNum == eSmithyNum.Buy) // 購買頁面
        {
            Singleton<StoreSys>.Inst.UI.SetMidTop02Info(1048, 20444);  // 託尼
            Singleton<StoreSys>.Inst.UI.ScrollRefreshDataToZero();
        }
        else // 出售頁面
        {
            Singleton<StoreSys>.Inst.UI.SetMid04NpcTalk(1048, 20446);  // 託尼
            SetSoldOutTextToZero();
        }


        // 如果是販賣頁面, 且背包不存在時。
        if (mKindNum == eSmithyNum.Sold && !MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.Bag))
        {
            // The bag opens in store mode only on Sold when it is not already visible, and it is
            // closed on other pages only when it is visible. For example, going from Sold to Buy
            // with the bag open closes it.
            Singleton<BagSys>.Inst.OpenBagUI(BagSys.eBagKind.BagStore);
        }
        else if (mKindNum != eSmithyNum.Sold && MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.Bag))
        {
            Singleton<BagSys>.Inst.BagUI.CloseUI();  // 關閉背包 ※ 目前確定背包是開啟的狀態才關閉
        }
    }
    private void SetStoreGroup()// 設定使用者所選取的類別
    {
        // Buy shows the product list (MIDTOP2 and MID1), while Sold replaces them with the MID4
        // sell panel; any other kind keeps the previous flags.
        switch (mKindNum)
        {
            case eSmithyNum.Buy:
                mStoreGroup = eStoreGroup.G_TOP1
                    | eStoreGroup.G_TOP1_TITLE
                    | eStoreGroup.G_MIDTOP2
                    | eStoreGroup.G_MID1
                    | eStoreGroup.Page;
                break;

            case eSmithyNum.Sold:
                mStoreGroup = eStoreGroup.G_TOP1
                    | eStoreGroup.G_TOP1_TITLE
                    | eStoreGroup.G_MID4
                    | eStoreGroup.Page;
                break;
        }
    }
    public void SetSecondaryPageName()
    {
        Singleton<StoreSys>.Inst.UI.SetPageName<eSmithyNum>(PAGE_NAME);
    }
    #endregion
    
    //=IStoreSoldOut=================================================
    #region - IStoreSoldOut -
    public void RefreshSoldOut()
    {
        // Sets the three select toggles back to AllSelect and recolors their buttons.
        ResetAllSelectionKind();
    }

    #region - 功能按鈕 -
    /// <summary>
    /// Each press passes mUpperRight by ref, so BagSys can change the toggle, and the button color
    /// is repainted from the result.
    /// </summary>
    private void UpperRight() // 上排右邊按鈕
    {
        // 選取綠色物品
        Singleton<BagSys>.Inst.SetMultiSelectKindOfAll(Singleton<ItemSys>.Inst.SortStoreColorKind(GUtil.ToByte<eColorLv>(eColorLv.Green)), true, ref mUpperRight);

        // 設定按鈕類型
        Singleton<StoreSys>.Inst.UI.SetMid04SetBtnColor(eMID04BtnKind.UpperRight, mUpperRight);
    }
    /// <summary>
    /// Same pattern as UpperRight, using the Blue color level and mUpperLeft.
    /// </summary>
    private void UpperLeft() // 上排左邊按鈕
    {
        // 選取藍色物品
        Singleton<BagSys>.Inst.SetMultiSelectKindOfAll(Singleton<ItemSys>.Inst.SortStoreColorKind(GUtil.ToByte<eColorLv>(eColorLv.Blue)), true, ref mUpperLeft);

        // 設定按鈕類型
        Singleton<StoreSys>.Inst.UI.SetMid04SetBtnColor(eMID04BtnKind.UpperLeft, mUpperLeft);
    }
    /// <summary>
    /// Same pattern, using the debris list with false as the second argument and mLowerLeft as the
    /// toggle.
    /// </summary>
    private void LowerLeft() // 下排左邊按鈕
    {
        // 選取碎片物品
        Singleton<BagSys>.Inst.SetMultiSelectKindOfAll(Singleton<ItemSys>.Inst.SortStoreDebrisKind(), false, ref mLowerLeft);

        // 設定按鈕類型
        Singleton<StoreSys>.Inst.UI.SetMid04SetBtnColor(eMID04BtnKind.LowerLeft, mLowerLeft);
    }
    private void LowerRight()// 下排右邊按鈕
    {
        // 清空底下出售款物
        Singleton<BagSys>.Inst.ClearMultiSelect();
        // After the selection is cleared, the bag's select boxes are refreshed and the toggles are
        // reset, so the next select press starts from AllSelect.
        Singleton<BagSys>.Inst.BagUI.SelectBoxUpDate();

        // 設定物品訊息
        Singleton<StoreSys>.Inst.UI.SetSoldOutText();

        // 設定按鈕狀態
        ResetAllSelectionKind();
    }
    private void Confirm() // 販賣款物
    {
        // 出售
        Singleton<StoreSys>.Inst.SoldOut();
    }
    private void SetBtnInterrelated()// 設定功能按鈕
    {
        // Labels come from BTN_KIND_NAME, and each of the five sell-panel buttons is bound to its
        // handler; InitData runs this on every open.
        Singleton<StoreSys>.Inst.UI.SetMid04BtnName(BTN_KIND_NAME);
        Singleton<StoreSys>.Inst.UI.SetMid04BtnFun(eMID04BtnKind.UpperRight, UpperRight);
        Singleton<StoreSys>.Inst.UI.SetMid04BtnFun(eMID04BtnKind.UpperLeft, UpperLeft);
        Singleton<StoreSys>.Inst.UI.SetMid04BtnFun(eMID04BtnKind.LowerRight, LowerRight);
        Singleton<StoreSys>.Inst.UI.SetMid04BtnFun(eMID04BtnKind.LowerLeft, LowerLeft);
        Singleton<StoreSys>.Inst.UI.SetMid04BtnFun(eMID04BtnKind.Confirm, Confirm);
    }
    #endregion

    private void ResetAllSelectionKind()// 初始化按鈕
    {
        // AllSelect is the state each toggle returns to.
        mUpperRight = BagSys.eSelectionKind.AllSelect;
        mUpperLeft = BagSys.eSelectionKind.AllSelect;
        mLowerLeft = BagSys.eSelectionKind.AllSelect;

        Singleton<StoreSys>.Inst.UI.SetMid04SetBtnColor(eMID04BtnKind.UpperRight, mUpperRight);
        Singleton<StoreSys>.Inst.UI.SetMid04SetBtnColor(eMID04BtnKind.UpperLeft, mUpperLeft);
        Singleton<StoreSys>.Inst.UI.SetMid04SetBtnColor(eMID04BtnKind.LowerLeft, mLowerLeft);
    }
    public void SetSoldOutText()
    {
        // Shows the selected item count and the total sell price from the bag's multi-select, and
        // leaves the middle field empty.
        string SelectCount = string.Format(GText.Get(20831),
            Singleton<BagSys>.Inst.GetMultiSelectDisplayCount()); // 选取{0}件物品

        string Value = string.Format(GText.Get(20542),
            Singleton<BagSys>.Inst.GetMultiSelectPrice());  // {0}

        Singleton<StoreSys>.Inst.UI.SetMid04CoinValueAndSelect(Value, string.Empty, SelectCount);
    }
    public void ShowGetSoldOutText()
    {
        // Uses the same price text as SetSoldOutText, prefixed with another text id and shown as
        // an on-screen message.
        string Text = string.Format(GText.Get(20542),
            Singleton<BagSys>.Inst.GetMultiSelectPrice());

        Singleton<GMessage>.Inst.ShowMessage(EMessageType.LightRed, GText.Get(20456) + Text);
    }
    private void SetSoldOutTextToZero()// 設定第四介面 Zero 文字
    {
        // The literal "0" fills both the price and the count placeholder, matching an empty
        // selection.
        string Value = "0";
        string SelectCount = string.Format(GText.Get(20831), Value);

        Singleton<StoreSys>.Inst.UI.SetMid04CoinValueAndSelect(Value, string.Empty, SelectCount);
    }
    private void SetSoldOutIcon()
    {
        Singleton<StoreSys>.Inst.UI.SetMid04CoinGroup(true, false, 3, 0);
    }
    #endregion

    //=IStoreDragUnitG01=================================================
    #region - IStoreDragUnitG01 -
    public void RefreshCurrencyInfo()  // 商店介面有增減金額時, 刷新貨幣面板
    {
        // Only the second currency slot is read from the player's items; the first and third are
        // sent as 0, in line with the zero entries in MONEY_ICON.
        uint[] Ary = Singleton<StoreSys>.Inst.GetInfoAy(
            0,
            GFunction.GetItemValue(EnumUtil.ToEnum<ItemSys.eItemValueKind>(MONEY_ICON[1])), // 金幣
            0
            );

        Singleton<StoreSys>.Inst.UI.SetTopType01Value(Ary);  // 刷新貨幣面板
    }
    private void SetCurrencyInfo()  // 貨幣類別 icon 設定
    {
        Singleton<StoreSys>.Inst.UI.SetTopType01Icon(MONEY_ICON);
    }
    private void SetVipDot()
    {
        // Clears every page hint and top dot and lights none, so no dots carry over from another
        // store.
        for (int i = 0; i < 4; i += 1)
        {
            Singleton<StoreSys>.Inst.UI.SetPageHint(i, false);
        }
        for (int i = 0; i < 3; i += 1)
        {
            Singleton<StoreSys>.Inst.UI.SetTopType01Dot(i, false);
        }
    }
    #endregion

    //=IStore=========================================================
    #region - IStore -
    public void CloseUI()
    {
        // 關閉背包
        if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.Bag))
            MonoSingleton<UGUIManager>.Inst.CloseUI(EUINum.Bag, true);

        // 關閉商店
        MonoSingleton<UGUIManager>.Inst.ReturnToMainUI();

        // 初始化
        RefreshCurrencyInfo();
        // RefreshCurrencyInfo runs before the flags are cleared. Resetting PreviewFlag makes the
        // next InitData run page selection again.
        Singleton<StoreSys>.Inst.PreviewFlag = false;
        Singleton<StoreSys>.Inst.SoldOutFlag = false;
    }
    public void Return()
    {
        MonoSingleton<UGUIManager>.Inst.LastPage();
    }
    /// <summary>
    /// With PreviewFlag set, the page block is skipped and mKindNum keeps its previous value, which
    /// SetStoreGroup below then uses.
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
                // SecondaryPageIdx is converted to an eSmithyNum value to pick the page, and
                // AssignFlag is cleared so the assignment is used only once.
                mKindNum = EnumUtil.ToEnum<eSmithyNum>(EnumUtil.ConvertToValue<eSmithyNum>(SecondaryPageIdx));
                kind = SecondaryPageIdx;
                Singleton<StoreSys>.Inst.AssignFlag = false;
            }
            else // 沒有取得介面顯示種類
            {
                mKindNum = eSmithyNum.Buy;
                kind = 0;
            }

            // 子類別按鈕底圖顏色設定
            SetSecondaryPageKind(kind);

        }
        // 取得商店介面群組
        SetStoreGroup();

        // 商店介面群組開啟
        Singleton<StoreSys>.Inst.UI.AdjustUIDisplay(mStoreGroup);

        // 設定反饋介面
        Singleton<StoreSys>.Inst.UI.SetMidTop02Info(1048, 20444);  // 託尼

        // 設定出售欄位
        Singleton<StoreSys>.Inst.UI.SetTopType01Title(20441);

        // 初始化商品資訊
        Singleton<StoreSys>.Inst.InitializeProductsData();

        // 設定介面狀態
        SetUISwitch();

        // 設定功能按鈕
        SetBtnInterrelated();

        // 設定貨幣資訊
        SetCurrencyInfo();

        // 設定待出售按鈕
        SetSoldOutIcon();


        // 初始化出售按鈕顏色
        ResetAllSelectionKind();


        // Runs last, so every dot is off once the shared store UI has been set up.
        SetVipDot();
    }
    #endregion

    public void UpdateDragUnitG01(int count, ref DragUnitG01.sStoreUnitG01[] Unit)
    {
        for (int i = 0; i < Unit.Length; i++)
        {
            // Two slots per row at raw index count*2+i. For example, count 2 and i 0 give 4, which
            // becomes StoreList[2].
            mIdx = (ushort)((count * 2) + i);

            // Row 0 is a placeholder row: all its slots are hidden, the mid-top group is shown,
            // and the method returns.
            if (mIdx == 0 || mIdx == 1)
            {
                Singleton<StoreSys>.Inst.UI.SetMidTopGroup(true);
                for (int c = 0; c < Unit.Length; c++)
                {
                    Unit[c].Self.gameObject.SetActive(false);
                }
                return;
            }
            else
            {
                // Past row 4 the mid-top group is hidden.
                if (count > 4) Singleton<StoreSys>.Inst.UI.SetMidTopGroup(false);

                // mIdx is at least 2 here, so the subtraction cannot wrap.
                mIdx = (ushort)(mIdx - 2);

                if (mIdx < Singleton<StoreSys>.Inst.StoreList.Count)
                {
                    mStoreData = Singleton<StoreSys>.Inst.StoreList[mIdx];

                    Unit[i].Self.gameObject.SetActive(true);

                    Unit[i].Name.text = Singleton<StoreSys>.Inst.GetName(Singleton<GData>.Inst.GetItemType(mStoreData.ItemID), mStoreData.Num);
                    Unit[i].Name.color = GColor.GetColorLv(GFunction.GetItemColor(mStoreData.ItemID));
                    // The SoldOut badge and the Mask both follow CheckStock.
                    Unit[i].SoldOut.gameObject.SetActive(Singleton<StoreSys>.Inst.CheckStock(mStoreData));
                    Unit[i].Mask.SetActive(Singleton<StoreSys>.Inst.CheckStock(mStoreData));

                    ItemIconManager.ProcessNormal(ref Unit[i].ItemIcon, mStoreData.ItemID, mStoreData.Num);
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
                    
                    // Equal Pricing and Discount show one price; otherwise the Discount and the
                    // original Pricing are shown side by side with the PriceKind icon.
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
                    // Hidden slots are not skipped: they still reach SetBuyItem and
                    // SetRewardDisplay below with an index at or past StoreList.Count.
                    ItemIconManager.ProcessClose(ref Unit[i].ItemIcon);
                    Unit[i].Self.gameObject.SetActive(false);
                }
            }


            // Binds the purchase action and the reward display to the slot by its list index.
            Singleton<StoreSys>.Inst.SetBuyItem(ref Unit[i].Self, mIdx);
            Singleton<StoreSys>.Inst.SetRewardDisplay(ref Unit[i].IconBtn, mIdx);
        }
    }
}
