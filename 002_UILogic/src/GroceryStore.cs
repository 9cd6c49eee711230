/*
 * Runs a two-tab store screen, buy and sell, by driving the StoreSys singleton and its UI.
 * InitData picks the starting tab, sets the UI group mask, loads products, wires the five
 * sell-panel buttons and resets their selection states. SwitchSecondaryPage repeats much of that
 * path when a tab button is pressed. SetUISwitch then opens the bag view on the sell tab or closes
 * it elsewhere. On the sell tab, three buttons toggle bag multi-selection by item color or kind,
 * one clears the selection and Confirm sells. UpdateDragUnitG01 fills scroll units from StoreList.
 */
using System;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

public class GroceryStore : IStore, IStoreSoldOut, IStoreSecondaryPage, IStoreDragUnitG01
{
    public GroceryStore() { }
    public byte SecondaryPageIdx { get; set; }
    /// <summary>
    /// Tab label text IDs, passed whole to SetPageName.
    /// </summary>
    readonly uint[] PAGE_NAME = new uint[] { 20005, 20443, 0, 0 };
    /// <summary>
    /// Five label IDs handed to SetMid04BtnName; SetBtnInterrelated wires five button actions to go
    /// with them.
    /// </summary>
    readonly uint[] BTN_KIND_NAME = new uint[] { 20449, 20450, 20451, 20452, 20453 };
    /// <summary>
    /// Passed whole to SetTopType01Icon; element 1 is also cast to an item value kind in
    /// RefreshCurrencyInfo to read the amount shown.
    /// </summary>
    readonly ushort[] MONEY_ICON = new ushort[] { 0, 3, 0 };
    /// <summary>
    /// Active tab; SwitchSecondaryPage compares against it to skip reloading the tab already shown.
    /// </summary>
    StoreSys.eGroceryNum mKindNum = StoreSys.eGroceryNum.Buy;
    /// <summary>
    /// Working index for UpdateDragUnitG01, reassigned for every slot.
    /// </summary>
    ushort mIdx;
    /// <summary>
    /// Starts equal to the buy-tab mask that SetStoreGroup builds, matching the buy default of
    /// mKindNum.
    /// </summary>
    StoreSys.eStoreGroup mStoreGroup = (StoreSys.eStoreGroup.G_TOP1
        | StoreSys.eStoreGroup.G_TOP1_TITLE | StoreSys.eStoreGroup.G_MIDTOP2
        | StoreSys.eStoreGroup.G_MID1 | StoreSys.eStoreGroup.Page);
    /// <summary>
    /// Working copy of the StoreList entry being drawn in UpdateDragUnitG01.
    /// </summary>
    sStore mStoreData;
    /// <summary>
    /// Toggle state for each sell-panel selection button, passed by ref to SetMultiSelectKindOfAll
    /// and then used to color that button; ResetAllSelectionKind puts all three back to AllSelect.
    /// </summary>
    BagSys.eSelectionKind mUpperRight;
    BagSys.eSelectionKind mUpperLeft;
    BagSys.eSelectionKind mLowerLeft;

    // 次頁
    public void SwitchSecondaryPage(ref GameObject Obj)
    {
        // The button's name yields an index, and the index yields the tab kind.
        byte _idx = GFunction.BtnNameConverIdx(Obj.name);
        StoreSys.eGroceryNum _kind = GFunction.GetBtnConverKind<StoreSys.eGroceryNum>(_idx);
        if (mKindNum == _kind) { return; }
        mKindNum = _kind;
        // The group mask must be rebuilt before AdjustUIDisplay reads it, and products must be
        // reinitialized before SetScroll rebuilds the list.
        SetStoreGroup();
        SetSecondaryPageKind(_idx);
        Singleton<StoreSys>.Inst.UI.AdjustUIDisplay(mStoreGroup);
        Singleton<StoreSys>.Inst.InitializeProductsData();
        Singleton<StoreSys>.Inst.UI.SetScroll();
        SetUISwitch();
    }

    // 左右切換
    private void SetUISwitch()
    {
        // Buy shows the top info strip and resets the scroll; sell shows the NPC line and zeroes
        // the sell totals.
        if (mKindNum == StoreSys.eGroceryNum.Buy) {
            Singleton<StoreSys>.Inst.UI.SetMidTop02Info(1048, 20444);
            Singleton<StoreSys>.Inst.UI.ScrollRefreshDataToZero();
        }
        else {
            Singleton<StoreSys>.Inst.UI.SetMid04NpcTalk(1048, 20446);
            SetSoldOutTextToZero();
        }
        // The bag opens only on the sell tab and only if it is not already showing. On the buy tab
        // an open bag is closed, while a sell refresh keeps an already open bag.
        if (mKindNum == StoreSys.eGroceryNum.Sold && (!MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.Bag))) {
            Singleton<BagSys>.Inst.OpenBagUI(BagSys.eBagKind.BagStore);
        }
        else if (mKindNum != StoreSys.eGroceryNum.Sold && MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.Bag)) {
            Singleton<BagSys>.Inst.BagUI.CloseUI();
        }
    }

    /// <summary>
    /// Idx is converted to a tab kind again; both cases color the tab and store SecondaryPageIdx,
    /// but only buy writes StoreNum. Any other mKindNum leaves everything unchanged.
    /// </summary>
    private void SetSecondaryPageKind(byte Idx)
    {
        switch (mKindNum) {
            case StoreSys.eGroceryNum.Buy:
                StoreSys.eGroceryNum _buyKind = GFunction.GetBtnConverKind<StoreSys.eGroceryNum>(Idx);
                Singleton<StoreSys>.Inst.UI.SetSecondaryPageColor<StoreSys.eGroceryNum>(_buyKind);
                Singleton<StoreSys>.Inst.StoreNum = GUtil.ToInt(_buyKind);
                SecondaryPageIdx = GUtil.ToByte(_buyKind);
                break;
            case StoreSys.eGroceryNum.Sold:
                StoreSys.eGroceryNum _soldKind = GFunction.GetBtnConverKind<StoreSys.eGroceryNum>(Idx);
                Singleton<StoreSys>.Inst.UI.SetSecondaryPageColor<StoreSys.eGroceryNum>(_soldKind);
                SecondaryPageIdx = GUtil.ToByte(_soldKind);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Both masks share G_TOP1, G_TOP1_TITLE and Page; buy adds G_MIDTOP2 and G_MID1, sell adds
    /// G_MID4 instead.
    /// </summary>
    private void SetStoreGroup()
    {
        switch (mKindNum) {
            case StoreSys.eGroceryNum.Buy:
                mStoreGroup = (StoreSys.eStoreGroup.G_TOP1
                | StoreSys.eStoreGroup.G_TOP1_TITLE | StoreSys.eStoreGroup.G_MIDTOP2
                | StoreSys.eStoreGroup.G_MID1 | StoreSys.eStoreGroup.Page);
                break;
            case StoreSys.eGroceryNum.Sold:
                mStoreGroup = (StoreSys.eStoreGroup.G_TOP1
                | StoreSys.eStoreGroup.G_TOP1_TITLE | StoreSys.eStoreGroup.G_MID4 | StoreSys.eStoreGroup.Page);
                break;
            default:
                break;
        }
    }

    public void SetSecondaryPageName()
    {
        Singleton<StoreSys>.Inst.UI.SetPageName<StoreSys.eGroceryNum>(PAGE_NAME);
    }

    // 重新
    public void RefreshSoldOut()
    {
        ResetAllSelectionKind();
    }

    // 鈕功能實作
    private void UpperRight()
    {
        // Selects or toggles every bag item of the green color sort kind; the call may flip
        // mUpperRight, which then sets the button color.
        Singleton<BagSys>.Inst.SetMultiSelectKindOfAll(Singleton<ItemSys>.Inst.SortStoreColorKind(GUtil.ToByte(eColorLv.Green)),
                                                       true, ref mUpperRight);
        Singleton<StoreSys>.Inst.UI.SetMid04SetBtnColor(StoreSys.eMID04BtnKind.UpperRight, mUpperRight);
    }

    private void UpperLeft()
    {
        // Same as UpperRight but for the blue color sort kind.
        Singleton<BagSys>.Inst.SetMultiSelectKindOfAll(Singleton<ItemSys>.Inst.SortStoreColorKind(GUtil.ToByte(eColorLv.Blue)),
                                                       true, ref mUpperLeft);
        Singleton<StoreSys>.Inst.UI.SetMid04SetBtnColor(StoreSys.eMID04BtnKind.UpperLeft, mUpperLeft);
    }

    private void LowerLeft()
    {
        // Uses the debris sort kind and passes false where the color buttons pass true.
        Singleton<BagSys>.Inst.SetMultiSelectKindOfAll(Singleton<ItemSys>.Inst.SortStoreDebrisKind(),
                                                       false, ref mLowerLeft);
        Singleton<StoreSys>.Inst.UI.SetMid04SetBtnColor(StoreSys.eMID04BtnKind.LowerLeft, mLowerLeft);

    }

    private void LowerRight()
    {
        // Clears the bag selection, redraws the bag select boxes, refreshes the sell totals and
        // resets all three toggles.
        Singleton<BagSys>.Inst.ClearMultiSelect();
        Singleton<BagSys>.Inst.BagUI.SelectBoxUpDate();
        Singleton<StoreSys>.Inst.UI.SetSoldOutText();
        ResetAllSelectionKind();
    }

    private void Confirm()
    {
        Singleton<StoreSys>.Inst.SoldOut();
    }

    private void SetBtnInterrelated()
    {
        Singleton<StoreSys>.Inst.UI.SetMid04BtnName(BTN_KIND_NAME);
        Singleton<StoreSys>.Inst.UI.SetMid04BtnFun(StoreSys.eMID04BtnKind.UpperRight, UpperRight);
        Singleton<StoreSys>.Inst.UI.SetMid04BtnFun(StoreSys.eMID04BtnKind.UpperLeft, UpperLeft);
        Singleton<StoreSys>.Inst.UI.SetMid04BtnFun(StoreSys.eMID04BtnKind.LowerRight, LowerRight);
        Singleton<StoreSys>.Inst.UI.SetMid04BtnFun(StoreSys.eMID04BtnKind.LowerLeft, LowerLeft);
        Singleton<StoreSys>.Inst.UI.SetMid04BtnFun(StoreSys.eMID04BtnKind.Confirm, Confirm);
    }

    private void ResetAllSelectionKind()
    {
        // AllSelect is the starting state for every toggle, so the next press of each button
        // begins from it.
        mUpperRight = BagSys.eSelectionKind.AllSelect;
        mUpperLeft = BagSys.eSelectionKind.AllSelect;
        mLowerLeft = BagSys.eSelectionKind.AllSelect;
        Singleton<StoreSys>.Inst.UI.SetMid04SetBtnColor(StoreSys.eMID04BtnKind.UpperRight, mUpperRight);
        Singleton<StoreSys>.Inst.UI.SetMid04SetBtnColor(StoreSys.eMID04BtnKind.UpperLeft, mUpperLeft);
        Singleton<StoreSys>.Inst.UI.SetMid04SetBtnColor(StoreSys.eMID04BtnKind.LowerLeft, mLowerLeft);
    }
    public void SetSoldOutText()
    {
        // The count is formatted into text 20831; the price is shown as a bare number.
        string _count = string.Format(GText.Get(20831), Singleton<BagSys>.Inst.GetMultiSelectDisplayCount());
        string _price = Singleton<BagSys>.Inst.GetMultiSelectPrice().ToString();
        Singleton<StoreSys>.Inst.UI.SetMid04CoinValueAndSelect(_price, string.Empty, _count);
    }
    public void ShowGetSoldOutText()
    {
        // The sale price is formatted into text 20542 and appended to text 20456 for the message.
        string _price = string.Format(GText.Get(20542), Singleton<BagSys>.Inst.GetMultiSelectPrice());
        Singleton<GMessage>.Inst.ShowMessage(EMessageType.Normal, (GText.Get(20456) + _price));
    }
    private void SetSoldOutTextToZero()
    {
        // The same "0" fills the coin value and is formatted into the count text.
        string _count = "0";
        string _countTotal = string.Format(GText.Get(20831), _count);
        Singleton<StoreSys>.Inst.UI.SetMid04CoinValueAndSelect(_count, string.Empty, _countTotal);
    }

    private void SetSoldOutIcon()
    {
        Singleton<StoreSys>.Inst.UI.SetMid04CoinGroup(true, false, 3, 0);
    }

    public void RefreshCurrencyInfo()
    {
        uint[] _ay = Singleton<StoreSys>.Inst.GetInfoAy(0, GFunction.GetItemValue((ItemSys.eItemValueKind)MONEY_ICON[1]), 0);
        Singleton<StoreSys>.Inst.UI.SetTopType01Value(_ay);
    }

    private void SetCurrencyInfo()
    {
        Singleton<StoreSys>.Inst.UI.SetTopType01Icon(MONEY_ICON);
    }

    private void SetVipDot()
    {
        // Turns off four page hints and three top dots; the counts are fixed here.
        for (int i = 0; i < 4; i++) {
            Singleton<StoreSys>.Inst.UI.SetPageHint(i, false);
        }
        for (int j = 0; j < 3; j++) {
            Singleton<StoreSys>.Inst.UI.SetTopType01Dot(j, false);
        }
    }

    public void CloseUI()
    {
        // The bag is closed first when visible, then the main UI is restored and PreviewFlag is
        // cleared.
        if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.Bag)) {
            MonoSingleton<UGUIManager>.Inst.CloseUI(EUINum.Bag, true);
        }
        MonoSingleton<UGUIManager>.Inst.ReturnToMainUI();
        Singleton<StoreSys>.Inst.PreviewFlag = false;
    }

    public void Return()
    {
        MonoSingleton<UGUIManager>.Inst.LastPage();
    }

    public void InitData()
    {
        // While PreviewFlag is set, the tab and SecondaryPageIdx are kept as they were and only
        // the shared setup below runs.
        if (!Singleton<StoreSys>.Inst.PreviewFlag) {
            byte _tmpIndex = 0;
            // AssignFlag is single-use: the stored SecondaryPageIdx picks the tab, then the flag
            // is cleared so later opens fall back to buy.
            if (Singleton<StoreSys>.Inst.AssignFlag) {
                mKindNum = EnumUtil.ToEnum<StoreSys.eGroceryNum>(EnumUtil.ConvertToValue<StoreSys.eGroceryNum>(SecondaryPageIdx));
                _tmpIndex = SecondaryPageIdx;
                Singleton<StoreSys>.Inst.AssignFlag = false;
            }
            else {
                mKindNum = StoreSys.eGroceryNum.Buy;
                _tmpIndex = 0;
            }
            // mKindNum is set before this call because SetSecondaryPageKind switches on it.
            SetSecondaryPageKind(_tmpIndex);
        }
        // Runs on every open: the mask, top texts and products come first, then the tab switch,
        // button wiring, currency icons, zeroed toggles and dots.
        SetStoreGroup();
        Singleton<StoreSys>.Inst.UI.AdjustUIDisplay(mStoreGroup);
        Singleton<StoreSys>.Inst.UI.SetMidTop02Info(1048, 20444);
        Singleton<StoreSys>.Inst.UI.SetTopType01Title(20441);
        Singleton<StoreSys>.Inst.InitializeProductsData();
        SetUISwitch();
        SetBtnInterrelated();
        SetCurrencyInfo();
        SetSoldOutIcon();
        ResetAllSelectionKind();
        SetVipDot();
    }

    public void UpdateDragUnitG01(int count, ref DragUnitG01.sStoreUnitG01[] Unit)
    {
        for (int i = 0; i < Unit.Length; i++) {
            // Slot index is count * 2 + i; 0 and 1 are a leading row that hides every unit, shows
            // the mid-top group and returns. Example: count 1, i 0 gives 2, and subtracting 2
            // reads StoreList[0].
            mIdx = (ushort)( count * 2 + i );
            if (mIdx == 0 || mIdx == 1) {
                Singleton<StoreSys>.Inst.UI.SetMidTopGroup(true);
                for (int j = 0; j < Unit.Length; j++) {
                    Unit[j].Self.gameObject.SetActive(false);
                }
                return;
            }
            else if (count > 4) {
                Singleton<StoreSys>.Inst.UI.SetMidTopGroup(false);
            }
            mIdx -= 2;
            // Slots past the end of the list get their icon closed instead of goods data, and the
            // unit is hidden.
            if (mIdx < Singleton<StoreSys>.Inst.StoreList.Count) {
                mStoreData = Singleton<StoreSys>.Inst.StoreList[mIdx];
                Unit[i].Self.gameObject.SetActive(true);
                Unit[i].Name.text = Singleton<StoreSys>.Inst.GetName(Singleton<GData>.Inst.GetItemType(mStoreData.ItemID), mStoreData.Num);
                Unit[i].Name.color = GColor.GetColorLv(GFunction.GetItemColor(mStoreData.ItemID));
                // The CheckStock result drives both the sold-out label and the mask.
                Unit[i].SoldOut.gameObject.SetActive((Singleton<StoreSys>.Inst.CheckStock(mStoreData)));
                Unit[i].Mask.SetActive((Singleton<StoreSys>.Inst.CheckStock(mStoreData)));
                ItemIconManager.ProcessNormal(ref Unit[i].ItemIcon, mStoreData.ItemID, (uint)mStoreData.Num);
                // An Explain of 0 hides the info text; otherwise Limit picks one of two colors.
                if (mStoreData.Explain == 0) {
                    Unit[i].Info.gameObject.SetActive(false);
                }
                else {
                    Unit[i].Info.gameObject.SetActive(true);
                    Unit[i].Info.text = GText.Get(mStoreData.Explain);
                    if (Singleton<StoreSys>.Inst.Limit(mStoreData)) {
                        Unit[i].Info.color = GColor.Game_Color_31;
                    }
                    else {
                        Unit[i].Info.color = GColor.Game_Color_21;
                    }
                }
                // A nonzero IconNum shows the suggestion badge, with its color, text and text
                // color all looked up from that number.
                if (mStoreData.IconNum != 0) {
                    Unit[i].Suggest.gameObject.SetActive(true);
                    Unit[i].Suggest.color = Singleton<StoreSys>.Inst.GetSuggesBGColor(mStoreData.IconNum);
                    Unit[i].SuggestName.text = Singleton<StoreSys>.Inst.GetSuggesString(mStoreData.IconNum);
                    Unit[i].SuggestName.color = Singleton<StoreSys>.Inst.GetSuggesStringColor(mStoreData.IconNum);
                }
                else {
                    Unit[i].Suggest.gameObject.SetActive(false);
                }
                // When Pricing equals Discount only one price is shown; otherwise the discount is
                // shown as the trade-in price beside the original, all with the same currency
                // icon.
                if (mStoreData.Pricing == mStoreData.Discount) {
                    Unit[i].TradeinPriceObj.SetActive(false);
                    Unit[i].PriceObj.SetActive(true);
                    Unit[i].Price.text = mStoreData.Pricing.ToString();
                    Unit[i].PriceIcon.overrideSprite = GFunction.GetItemIcon(mStoreData.PriceKind);
                }
                else {
                    Unit[i].TradeinPriceObj.SetActive(true);
                    Unit[i].PriceObj.SetActive(false);
                    Unit[i].TradeinPrice.text = mStoreData.Discount.ToString();
                    Unit[i].TradeinPriceIcon.overrideSprite = GFunction.GetItemIcon(mStoreData.PriceKind);
                    Unit[i].OriginalPirce.text = mStoreData.Pricing.ToString();
                    Unit[i].OriginalPriceIcon.overrideSprite = GFunction.GetItemIcon(mStoreData.PriceKind);
                }
            }
            else {
                ItemIconManager.ProcessClose(ref Unit[i].ItemIcon);
                Unit[i].Self.gameObject.SetActive(false);
            }
            // Runs for every slot, hidden ones included, with the index already reduced by 2.
            Singleton<StoreSys>.Inst.SetBuyItem(ref Unit[i].Self, mIdx);
            Singleton<StoreSys>.Inst.SetRewardDisplay(ref Unit[i].IconBtn, mIdx);
        }
    }
}
