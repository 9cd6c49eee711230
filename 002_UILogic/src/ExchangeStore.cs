/*
 * Drives the exchange store screen. Its Exchange kind shows goods here; any other main kind leaves
 * the store and opens the forge UI in MeltingSys. Products come from StoreSys.ExchangeItemList,
 * whose entries are resolved through GData.GetStore, with one flag per entry in
 * ExchangeCanbuyList. InitData selects the page, queries exchange time and opens a spinner, then
 * lays out the screen. UseProtocal sends the exchange data request behind the spinner, and
 * ClearProtocal closes it. UpdateDragUnitG01 maps scroll rows onto the list, reserving two top
 * positions.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExchangeStore : IStore, IStoreMainPage, IStoreSecondaryPage, IStoreDragUnitG01, IStoreUseProtocal//兑换商店
{
    /// <summary>
    /// Starts on Exchange, the only kind with product tabs in this class.
    /// </summary>
    private StoreSys.eExchangeStore mExchangeStoreKind = StoreSys.eExchangeStore.Exchange;
    /// <summary>
    /// Includes G_TOP2 and G_MIDTOP4, the sections filled by the SetTopType02 and SetMidTop04 calls
    /// below.
    /// </summary>
    private StoreSys.eStoreGroup mStoreGroup = StoreSys.eStoreGroup.G_MID1 | StoreSys.eStoreGroup.Page |
                                               StoreSys.eStoreGroup.G_TOP2 | StoreSys.eStoreGroup.G_MIDTOP4;
    /// <summary>
    /// Per-cell scratch for UpdateDragUnitG01, overwritten for each cell.
    /// </summary>
    private sStore mStoreData;
    private ushort mIdx;
    //Start
    private readonly ushort[] BONUS_ITEM_ICON = new ushort[] { 1, 49, 0 };
    //Name
    private readonly uint[] OTHER_PAGE_NAME = new uint[] { 20324, 0, 0, 0 };
    /// <summary>
    /// MAIN_PAGE_NAME goes whole to SetMainPageName. OTHER_PAGE_NAME is the only secondary-name
    /// table returned.
    /// </summary>
    private readonly uint[] MAIN_PAGE_NAME = new uint[] { 20488, 20127, 21068 };
    //Text
    private readonly uint[] INTRODUCTION = new uint[] { 0, 0, 21393 };
    //Button
    public byte SecondaryPageIdx { get; set; }
    /// <summary>
    /// Set by callers before InitData when AssignFlag is true; SetSecondaryPageKind writes
    /// SecondaryPageIdx back.
    /// </summary>
    public byte MainPageIdx { get; set; }

    /// <summary>
    /// All branches, including default, return OTHER_PAGE_NAME.
    /// </summary>
    private uint[] GetMainPageName()
    {
        switch (mExchangeStoreKind)
        {
            case StoreSys.eExchangeStore.Warrior:
                return OTHER_PAGE_NAME;

            case StoreSys.eExchangeStore.Equip:
                return OTHER_PAGE_NAME;

            case StoreSys.eExchangeStore.Exchange:
            default:
                return OTHER_PAGE_NAME;
        }
    }

    /// <summary>
    /// Pressing the current tab does nothing. Any other kind returns to the main UI and opens
    /// MeltingSys with ExchangeUI set. The forge kind is taken from this enum's integer value, so
    /// the two enums must match numerically. Switching to Exchange only stores the kind; nothing is
    /// redrawn here.
    /// </summary>
    public void SwitchMainPage(ref GameObject Obj)
    {
        StoreSys.eExchangeStore mTemp = GFunction.GetBtnConverKind<StoreSys.eExchangeStore>(Obj.name);

        if (mExchangeStoreKind == mTemp)
            return;

        mExchangeStoreKind = mTemp;

        if (mExchangeStoreKind != StoreSys.eExchangeStore.Exchange)
        {
            MonoSingleton<UGUIManager>.Inst.ReturnToMainUI();
            Singleton<MeltingSys>.Inst.ExchangeUI = true;
            Singleton<MeltingSys>.Inst.OpenUI(EnumUtil.ToEnum<MeltingSys.eKindOfForge>(GUtil.ToInt(mExchangeStoreKind)));
            return;
        }
    }

    public void SetMainPageName()
    {
        Singleton<StoreSys>.Inst.UI.SetMainPageName(MAIN_PAGE_NAME);
    }

    /// <summary>
    /// Restores the layout, sets StoreNum from the pressed button's index, then reloads products
    /// and the scroll.
    /// </summary>
    public void SwitchSecondaryPage(ref GameObject Obj)
    {
        Singleton<StoreSys>.Inst.UI.AdjustUIDisplay(mStoreGroup);
        SetSecondaryPageKind(GFunction.BtnNameConverIdx(Obj.name));

        Singleton<StoreSys>.Inst.InitializeProductsData();
        Singleton<StoreSys>.Inst.UI.SetScroll();
    }

    /// <summary>
    /// Only Exchange has secondary tabs; other kinds leave StoreNum and SecondaryPageIdx unchanged.
    /// </summary>
    private void SetSecondaryPageKind(byte Idx)
    {
        switch (mExchangeStoreKind)
        {
            case StoreSys.eExchangeStore.Exchange:
                StoreSys.eExchangeNum ExchangeTemp = GFunction.GetBtnConverKind<StoreSys.eExchangeNum>(Idx);
                Singleton<StoreSys>.Inst.UI.SetSecondaryPageColor(ExchangeTemp);
                Singleton<StoreSys>.Inst.StoreNum = GUtil.ToInt(ExchangeTemp);
                SecondaryPageIdx = GUtil.ToByte(ExchangeTemp);
                break;
        }
    }

    /// <summary>
    /// Always labels tabs with eExchangeNum, whatever the current kind.
    /// </summary>
    public void SetSecondaryPageName()
    {
        Singleton<StoreSys>.Inst.UI.SetPageName<StoreSys.eExchangeNum>(GetMainPageName());
    }

    /// <summary>
    /// Two-slot top bar. The first two BONUS_ITEM_ICON entries are shown as icons and converted to
    /// eItemValueKind to read their values through GetItemValue; the third entry is not used here.
    /// </summary>
    private void SetBonus()
    {
        ushort[] BonusItemID = new ushort[] { BONUS_ITEM_ICON[0], BONUS_ITEM_ICON[1] };
        uint[] BonusValue = Singleton<StoreSys>.Inst.GetInfoAy(GFunction.GetItemValue(EnumUtil.ToEnum<ItemSys.eItemValueKind>(BONUS_ITEM_ICON[0])), GFunction.GetItemValue(EnumUtil.ToEnum<ItemSys.eItemValueKind>(BONUS_ITEM_ICON[1])));

        Singleton<StoreSys>.Inst.UI.SetTopType02Icon(BonusItemID);
        Singleton<StoreSys>.Inst.UI.SetTopType02Value(BonusValue);
    }

    /// <summary>
    /// Indexed by the kind's position, so INTRODUCTION needs an entry for each kind.
    /// </summary>
    private void SetIntroductionText()
    {
        Singleton<StoreSys>.Inst.UI.SetMidTop04Info(INTRODUCTION[EnumUtil.AutoSelectConverToIdx(mExchangeStoreKind)]);
    }

    /// <summary>
    /// Recomputes the two values the same way as SetBonus and leaves the icons untouched.
    /// </summary>
    public void RefreshCurrencyInfo()
    {
        uint[] BonusValue = Singleton<StoreSys>.Inst.GetInfoAy(GFunction.GetItemValue(EnumUtil.ToEnum<ItemSys.eItemValueKind>(BONUS_ITEM_ICON[0])), GFunction.GetItemValue(EnumUtil.ToEnum<ItemSys.eItemValueKind>(BONUS_ITEM_ICON[1])));
        Singleton<StoreSys>.Inst.UI.SetTopType02Value(BonusValue);
    }

    /// <summary>
    /// Clears every page hint and top dot; nothing in this class sets them.
    /// </summary>
    private void SetVipDot()
    {
        for (int i = 0; i < 4; i++)
            Singleton<StoreSys>.Inst.UI.SetPageHint(i, false);

        for (int i = 0; i < 3; i++)
            Singleton<StoreSys>.Inst.UI.SetTopType01Dot(i, false);
    }

    /// <summary>
    /// Clearing PreviewFlag makes the next InitData choose the page again.
    /// </summary>
    public void CloseUI()
    {
        MonoSingleton<UGUIManager>.Inst.ReturnToMainUI();

        Singleton<StoreSys>.Inst.PreviewFlag = false;
    }

    public void Return()
    {
        MonoSingleton<UGUIManager>.Inst.LastPage();
    }

    /// <summary>
    /// Uses the same page rule as the other stores: keep the page while previewing, else use an
    /// assigned page once, else Exchange tab 0. It then requests exchange time and opens the
    /// spinner if hidden, before building the display.
    /// </summary>
    public void InitData()
    {
        if (Singleton<StoreSys>.Inst.PreviewFlag == false)
        {
            byte SelectPageIdx = 0;

            if (Singleton<StoreSys>.Inst.AssignFlag == true)
            {
                // Direct cast, so MainPageIdx must hold an eExchangeStore value.
                mExchangeStoreKind = (StoreSys.eExchangeStore)MainPageIdx;
                SelectPageIdx = SecondaryPageIdx;
                Singleton<StoreSys>.Inst.AssignFlag = false;
            }
            else
            {
                mExchangeStoreKind = StoreSys.eExchangeStore.Exchange;
                SelectPageIdx = 0;
            }

            Singleton<StoreSys>.Inst.UI.SetMainPageColor(mExchangeStoreKind);
            SetSecondaryPageKind(SelectPageIdx);
        }

        Singleton<StoreSys>.Inst.InquiryExchangeTime();

        if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.Spinner) == false)
        {
            MonoSingleton<UGUIManager>.Inst.OpenUI(EUINum.Spinner);
        }

        Singleton<StoreSys>.Inst.UI.AdjustUIDisplay(mStoreGroup);
        Singleton<StoreSys>.Inst.InitializeProductsData();
        SetBonus();
        SetIntroductionText();
        SetVipDot();
    }

    /// <summary>
    /// Opens the spinner only if it is not already shown, then asks MeltingSys to send the exchange
    /// data request.
    /// </summary>
    public void UseProtocal()
    {
        if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.Spinner) == false)
        {
            MonoSingleton<UGUIManager>.Inst.OpenUI(EUINum.Spinner);
        }
        Singleton<MeltingSys>.Inst.SendInquiryExcangeData();
    }

    /// <summary>
    /// Closes the spinner only when visible, so a call with no spinner open does nothing.
    /// </summary>
    public void ClearProtocal()
    {
        if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.Spinner) == true)
        {
            MonoSingleton<UGUIManager>.Inst.CloseUI(EUINum.Spinner, true);
        }
    }

    /// <summary>
    /// Same row mapping as the other stores: position count*2+i, positions 0 and 1 reserved for the
    /// top group, the rest shifted by 2. Data comes from ExchangeItemList and ExchangeCanbuyList
    /// rather than StoreList.
    /// </summary>
    public void UpdateDragUnitG01(int count, ref DragUnitG01.sStoreUnitG01[] Unit)
    {
        for (int i = 0; i < Unit.Length; i++)
        {
            mIdx = (ushort)((count * 2) + i);

            if (mIdx == 0 || mIdx == 1)
            {
                Singleton<StoreSys>.Inst.UI.SetMidTopGroup(true);

                for (int j = 0; j < Unit.Length; j++)
                {
                    Unit[j].Self.gameObject.SetActive(false);
                }

                return;
            }
            else
            {
                if (count > 4)
                    Singleton<StoreSys>.Inst.UI.SetMidTopGroup(false);
            }

            mIdx = (ushort)(mIdx - 2);

            // Cells past the end of the list are hidden and their icon is closed.
            if (mIdx < Singleton<StoreSys>.Inst.ExchangeItemList.Count)
            {
                // List entries are keys resolved through GData.GetStore rather than stored
                // records.
                mStoreData = Singleton<GData>.Inst.GetStore(Singleton<StoreSys>.Inst.ExchangeItemList[mIdx]);

                Unit[i].Self.gameObject.SetActive(true);
                Unit[i].Name.text = Singleton<StoreSys>.Inst.GetName(Singleton<GData>.Inst.GetItemType(mStoreData.ItemID), mStoreData.Num);
                Unit[i].Name.color = GColor.GetColorLv(GFunction.GetItemColor(mStoreData.ItemID));

                // ExchangeCanbuyList shares this index, so it must be at least as long as
                // ExchangeItemList. Its flag drives the sold-out mark and mask together.
                Unit[i].SoldOut.gameObject.SetActive(Singleton<StoreSys>.Inst.ExchangeCanbuyList[mIdx]);
                Unit[i].Mask.SetActive(Singleton<StoreSys>.Inst.ExchangeCanbuyList[mIdx]);
                ItemIconManager.ProcessNormal(ref Unit[i].ItemIcon, mStoreData.ItemID, (uint)mStoreData.Num, false);

                if (mStoreData.Explain == 0)
                {
                    Unit[i].Info.gameObject.SetActive(false);
                }
                else
                {
                    Unit[i].Info.gameObject.SetActive(true);
                    // The same flag, turned into 0 or 1 by Convert.ToByte, is formatted into the
                    // explain text and also picks the text colour.
                    Unit[i].Info.text = string.Format(GText.Get(mStoreData.Explain), System.Convert.ToByte(Singleton<StoreSys>.Inst.ExchangeCanbuyList[mIdx]));

                    if (Singleton<StoreSys>.Inst.ExchangeCanbuyList[mIdx])
                        Unit[i].Info.color = GColor.Game_Color_31;
                    else
                        Unit[i].Info.color = GColor.Game_Color_21;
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

                // Equal values show one price; otherwise discounted and original prices show with
                // the same icon.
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
                Unit[i].Self.gameObject.SetActive(false);
                ItemIconManager.ProcessClose(ref Unit[i].ItemIcon);
            }

            // Hooks are bound for every cell, hidden ones included, using the shifted index.
            Singleton<StoreSys>.Inst.SetBuyExchangeItem(ref Unit[i].Self, mIdx);
            Singleton<StoreSys>.Inst.SetExchangeRewardDisplay(ref Unit[i].IconBtn, mIdx);
        }
    }
}
