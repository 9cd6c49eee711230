/*
 * Drives a store screen with three main kinds (Merit, Militant, Honor), each with its own set of
 * secondary tabs, a currency readout and an introduction text. It fills the scrolling product
 * cells from the StoreSys singleton. State is split between this object (selected kind, page
 * indices) and StoreSys, whose StoreNum and StoreList these methods set and read. InitData builds
 * the first view from either an assigned page or the Merit default. The two Switch handlers change
 * tabs and then reload products and the scroll. UpdateDragUnitG01 is called per scroll row and
 * maps rows onto StoreList, reserving the first two positions for the top group.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComplexStore : IStore, IStoreMainPage, IStoreSecondaryPage, IStoreDragUnitG01//博物商店
{
    /// <summary>
    /// Selected main kind, read by every switch in this class. EnumUtil.AutoSelectConverToIdx turns
    /// it into an index into BONUS_ITEM_ICON and INTRODUCTION, so that index must fall within their
    /// three entries.
    /// </summary>
    private StoreSys.eComplexStore mComplexKind;
    /// <summary>
    /// UI groups combined with bitwise OR and passed to AdjustUIDisplay, so this one value decides
    /// which top and middle sections the page shows.
    /// </summary>
    private StoreSys.eStoreGroup mStoreGroup = StoreSys.eStoreGroup.G_TOP1 | StoreSys.eStoreGroup.G_TOP1_MAIN_PAGE |
                                               StoreSys.eStoreGroup.G_MIDTOP3 | StoreSys.eStoreGroup.G_MID1 | StoreSys.eStoreGroup.Page;
    /// <summary>
    /// Per-cell data scratch, overwritten for each product drawn in UpdateDragUnitG01.
    /// </summary>
    private sStore mStoreData;
    /// <summary>
    /// Per-cell index scratch; after UpdateDragUnitG01 it holds the shifted index of the last cell
    /// processed.
    /// </summary>
    private ushort mIdx;
    //Start
    private readonly ushort[] BONUS_ITEM_ICON = new ushort[] { 5, 28, 27 };
    //Name
    private readonly uint[] OTHER_PAGE_NAME = new uint[] { 20324, 0, 0, 0 };
    /// <summary>
    /// MAIN_PAGE_NAME is handed whole to SetMainPageName. OTHER_PAGE_NAME is the four-slot list of
    /// secondary tab names.
    /// </summary>
    private readonly uint[] MAIN_PAGE_NAME = new uint[] { 20503, 20504, 20506 };
    //Text
    private readonly uint[] INTRODUCTION = new uint[] { 20508, 20509, 20511 };
    //Button
    public byte SecondaryPageIdx { get; set; }
    /// <summary>
    /// Callers set these before InitData when StoreSys.AssignFlag is true, to open a chosen page.
    /// SetSecondaryPageKind also writes SecondaryPageIdx back.
    /// </summary>
    public byte MainPageIdx { get; set; }

    /// <summary>
    /// Every branch, including default, returns OTHER_PAGE_NAME, so all kinds share one
    /// secondary-name table.
    /// </summary>
    private uint[] GetMainPageName()
    {
        switch (mComplexKind)
        {
            case StoreSys.eComplexStore.Merit:
                return OTHER_PAGE_NAME;

            case StoreSys.eComplexStore.Militant:
                return OTHER_PAGE_NAME;
            case StoreSys.eComplexStore.Honor:
                return OTHER_PAGE_NAME;
            default:
                return OTHER_PAGE_NAME;
        }
    }

    /// <summary>
    /// Main-tab handler; the pressed object's name is converted to a kind, and pressing the current
    /// tab does nothing. The kind is stored before the other steps because they all read it.
    /// Products are reinitialised only after SetSecondaryPageKind has set StoreNum, and the scroll
    /// is rebuilt last from the new data.
    /// </summary>
    public void SwitchMainPage(ref GameObject Obj)
    {
        StoreSys.eComplexStore mTemp = GFunction.GetBtnConverKind<StoreSys.eComplexStore>(Obj.name);

        if (mComplexKind == mTemp)
            return;

        mComplexKind = mTemp;
        Singleton<StoreSys>.Inst.UI.SetMainPageColor(mComplexKind);

        SetSecondaryPageName();
        // A new main kind always starts on its first secondary tab.
        SetSecondaryPageKind(0);
        SetBonus();
        SetIntroductionText();

        Singleton<StoreSys>.Inst.InitializeProductsData();
        Singleton<StoreSys>.Inst.UI.SetScroll();
    }

    public void SetMainPageName()
    {
        Singleton<StoreSys>.Inst.UI.SetMainPageName(MAIN_PAGE_NAME);
    }

    /// <summary>
    /// Secondary-tab handler. It restores the group layout, turns the button name into an index,
    /// sets StoreNum, then reloads products and the scroll. Unlike SwitchMainPage, it does not
    /// return early when the current tab is pressed.
    /// </summary>
    public void SwitchSecondaryPage(ref GameObject Obj)
    {
        Singleton<StoreSys>.Inst.UI.AdjustUIDisplay(mStoreGroup);
        SetSecondaryPageKind(GFunction.BtnNameConverIdx(Obj.name));

        Singleton<StoreSys>.Inst.InitializeProductsData();
        Singleton<StoreSys>.Inst.UI.SetScroll();
    }

    /// <summary>
    /// Converts the index into the current kind's tab enum, highlights that tab, and stores the
    /// same value as StoreSys.StoreNum and as SecondaryPageIdx. A kind outside the three cases
    /// leaves everything unchanged.
    /// </summary>
    private void SetSecondaryPageKind(byte Idx)
    {
        switch (mComplexKind)
        {
            case StoreSys.eComplexStore.Merit:
                StoreSys.eMeritNum MeritTemp = GFunction.GetBtnConverKind<StoreSys.eMeritNum>(Idx);
                Singleton<StoreSys>.Inst.UI.SetSecondaryPageColor(MeritTemp);
                Singleton<StoreSys>.Inst.StoreNum = GUtil.ToInt(MeritTemp);
                SecondaryPageIdx = GUtil.ToByte(MeritTemp);
                break;

            case StoreSys.eComplexStore.Militant:
                StoreSys.eMilitantNum MilitantTemp = GFunction.GetBtnConverKind<StoreSys.eMilitantNum>(Idx);
                Singleton<StoreSys>.Inst.UI.SetSecondaryPageColor(MilitantTemp);
                Singleton<StoreSys>.Inst.StoreNum = GUtil.ToInt(MilitantTemp);
                SecondaryPageIdx = GUtil.ToByte(MilitantTemp);
                break;

            case StoreSys.eComplexStore.Honor:
                StoreSys.eHonorNum MeratCoinTemp = GFunction.GetBtnConverKind<StoreSys.eHonorNum>(Idx);
                Singleton<StoreSys>.Inst.UI.SetSecondaryPageColor(MeratCoinTemp);
                Singleton<StoreSys>.Inst.StoreNum = GUtil.ToInt(MeratCoinTemp);
                SecondaryPageIdx = GUtil.ToByte(MeratCoinTemp);
                break;
        }
    }

    /// <summary>
    /// Labels the secondary tabs by passing the current kind's tab enum as the type argument, with
    /// names from GetMainPageName; other kinds set nothing.
    /// </summary>
    public void SetSecondaryPageName()
    {
        switch (mComplexKind)
        {
            case StoreSys.eComplexStore.Merit:
                Singleton<StoreSys>.Inst.UI.SetPageName<StoreSys.eMeritNum>(GetMainPageName());
                break;

            case StoreSys.eComplexStore.Militant:
                Singleton<StoreSys>.Inst.UI.SetPageName<StoreSys.eMilitantNum>(GetMainPageName());
                break;
            case StoreSys.eComplexStore.Honor:
                Singleton<StoreSys>.Inst.UI.SetPageName<StoreSys.eHonorNum>(GetMainPageName());
                break;
        }
    }

    /// <summary>
    /// Returns the player's coin balance for the current kind, or 0 for any other kind.
    /// </summary>
    public uint GetBonusValue()
    {
        switch (mComplexKind)
        {
            case StoreSys.eComplexStore.Merit:
                return Singleton<GPlayerData>.Inst.ActivityCoin;

            case StoreSys.eComplexStore.Militant:
                return Singleton<GPlayerData>.Inst.PKCoin;
            case StoreSys.eComplexStore.Honor:
                return Singleton<GPlayerData>.Inst.HonorCoin;

            default:
                return 0;
        }
    }

    /// <summary>
    /// Uses only the middle slot of the three-slot top bar. The icon comes from BONUS_ITEM_ICON at
    /// the kind's index and the value from GetBonusValue, with 0 in the outer slots. For example, a
    /// kind mapping to index 2 gives icons {0, 27, 0}.
    /// </summary>
    private void SetBonus()
    {
        ushort[] BonusItemID = new ushort[] { 0, BONUS_ITEM_ICON[EnumUtil.AutoSelectConverToIdx(mComplexKind)], 0 };

        uint[] BonusValue = Singleton<StoreSys>.Inst.GetInfoAy(0, GetBonusValue(), 0);

        Singleton<StoreSys>.Inst.UI.SetTopType01Icon(BonusItemID);
        Singleton<StoreSys>.Inst.UI.SetTopType01Value(BonusValue);
    }

    private void SetIntroductionText()
    {
        Singleton<StoreSys>.Inst.UI.SetMidTop03Info(INTRODUCTION[EnumUtil.AutoSelectConverToIdx(mComplexKind)]);
    }

    /// <summary>
    /// Refreshes only the middle balance, leaving the icons as SetBonus placed them.
    /// </summary>
    public void RefreshCurrencyInfo()
    {
        uint[] BonusValue = Singleton<StoreSys>.Inst.GetInfoAy(0, GetBonusValue(), 0);
        Singleton<StoreSys>.Inst.UI.SetTopType01Value(BonusValue);
    }

    /// <summary>
    /// Clears all four page hints and all three top-bar dots; nothing in this class turns one on.
    /// </summary>
    private void SetVipDot()
    {
        for (int i = 0; i < 4; i++)
            Singleton<StoreSys>.Inst.UI.SetPageHint(i, false);

        for (int i = 0; i < 3; i++)
            Singleton<StoreSys>.Inst.UI.SetTopType01Dot(i, false);
    }

    /// <summary>
    /// Clearing PreviewFlag makes the next InitData run the full page selection again.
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
    /// While PreviewFlag is set, the previous kind and tab are kept and only the display is
    /// rebuilt. Otherwise an assigned page is used once, then AssignFlag is cleared, so later opens
    /// fall back to Merit, tab 0.
    /// </summary>
    public void InitData()
    {
        if (Singleton<StoreSys>.Inst.PreviewFlag == false)
        {
            byte SelectPageIdx = 0;

            if (Singleton<StoreSys>.Inst.AssignFlag == true)
            {
                // Direct cast, so MainPageIdx must hold an eComplexStore value.
                mComplexKind = (StoreSys.eComplexStore)MainPageIdx;
                SelectPageIdx = SecondaryPageIdx;
                Singleton<StoreSys>.Inst.AssignFlag = false;
            }
            else
            {
                mComplexKind = StoreSys.eComplexStore.Merit;
                SelectPageIdx = 0;
            }

            Singleton<StoreSys>.Inst.UI.SetMainPageColor(mComplexKind);
            SetSecondaryPageKind(SelectPageIdx);
        }

        // Runs in both branches; products load after StoreNum was set above, or kept from before.
        Singleton<StoreSys>.Inst.UI.AdjustUIDisplay(mStoreGroup);
        Singleton<StoreSys>.Inst.InitializeProductsData();
        SetBonus();
        SetIntroductionText();
        SetVipDot();
    }

    /// <summary>
    /// Fills one scroll row. The flat position count*2+i assumes two cells per row, and positions 0
    /// and 1 belong to the top group. Other positions shift down by 2 into StoreList; for example,
    /// count 3, i 1 gives position 7 and product 5.
    /// </summary>
    public void UpdateDragUnitG01(int count, ref DragUnitG01.sStoreUnitG01[] Unit)
    {
        for (int i = 0; i < Unit.Length; i++)
        {
            mIdx = (ushort)((count * 2) + i);

            // Only row 0 reaches this. It shows the top group, hides every cell of the row and
            // returns at once.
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
                // From row 5 on the top group is hidden; rows 1 to 4 leave its state unchanged.
                if (count > 4)
                    Singleton<StoreSys>.Inst.UI.SetMidTopGroup(false);
            }

            mIdx = (ushort)(mIdx - 2);

            // Cells past the end of the list are hidden and their icon is closed.
            if (mIdx < Singleton<StoreSys>.Inst.StoreList.Count)
            {
                mStoreData = Singleton<StoreSys>.Inst.StoreList[mIdx];

                Unit[i].Self.gameObject.SetActive(true);
                Unit[i].Name.text = Singleton<StoreSys>.Inst.GetName(Singleton<GData>.Inst.GetItemType(mStoreData.ItemID), mStoreData.Num);
                Unit[i].Name.color = GColor.GetColorLv(GFunction.GetItemColor(mStoreData.ItemID));

                // CheckStock's result drives both the sold-out mark and the mask, so they appear
                // together.
                Unit[i].SoldOut.gameObject.SetActive(Singleton<StoreSys>.Inst.CheckStock(mStoreData));
                Unit[i].Mask.SetActive(Singleton<StoreSys>.Inst.CheckStock(mStoreData));
                ItemIconManager.ProcessNormal(ref Unit[i].ItemIcon, mStoreData.ItemID, (uint)mStoreData.Num, false);

                // Explain 0 means no text for this product. Otherwise StoreSys.Limit chooses
                // between the two text colours.
                if (mStoreData.Explain == 0)
                {
                    Unit[i].Info.gameObject.SetActive(false);
                }
                else
                {
                    Unit[i].Info.gameObject.SetActive(true);
                    Unit[i].Info.text = GText.Get(mStoreData.Explain);

                    if (Singleton<StoreSys>.Inst.Limit(mStoreData))
                        Unit[i].Info.color = GColor.Game_Color_31;
                    else
                        Unit[i].Info.color = GColor.Game_Color_21;
                }

                // IconNum 0 hides the badge; any other value picks its colour and label.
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

                // Equal pricing and discount shows one price. Otherwise the discounted and
                // original prices both show, each with the same currency icon.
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
            }

            // Button hooks are bound for every cell, hidden ones included, with the shifted index.
            Singleton<StoreSys>.Inst.SetBuyItem(ref Unit[i].Self, mIdx);
            Singleton<StoreSys>.Inst.SetRewardDisplay(ref Unit[i].IconBtn, mIdx);
        }
    }
}
