/*
 * Runs the ActivityCoin store screen through the StoreSys singleton. On opening, InitData chooses
 * a secondary page, sets the displayed UI groups and title, loads products, fills the currency bar
 * and clears the hint dots. A tab press goes through SwitchSecondaryPage, which reloads products
 * and resets scrolling. UpdateDragUnitG01 writes StoreSys.StoreList entries into the visible
 * cells. The page state is split between mMeritKind and SecondaryPageIdx, and PreviewFlag and
 * AssignFlag on StoreSys control whether InitData resets it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 各商店.功勳分類
/// </summary
public class MeritStore : IStore, IStoreSecondaryPage, IStoreDragUnitG01
{
    /// <summary>
    /// Reused for every cell; a cell beyond the list leaves this holding the last valid entry.
    /// </summary>
    private sStore mStoreData;
    private ushort mIdx;

    /// <summary>
    /// 獎賞品展示 圖示
    /// </summary
    private readonly ushort[] BONUS_ITEM_ICON = new ushort[] { 5, 28, 27 };

    /// <summary>
    /// 各二階分頁顯示名稱
    /// </summary>
    private readonly uint[] OTHER_PAGE_NAME = new uint[] { 20324, 0, 0, 0 };

    /// <summary>
    /// 目前正在使用哪一個二階分頁
    /// </summary>
    private StoreSys.eMeritNum mMeritKind = StoreSys.eMeritNum.Product;

    /// <summary>
    /// Passed unchanged to AdjustUIDisplay on open and on every tab switch.
    /// </summary>
    private StoreSys.eStoreGroup mStoreGroup = StoreSys.eStoreGroup.G_TOP1 | StoreSys.eStoreGroup.G_TOP1_TITLE | StoreSys.eStoreGroup.G_MID1 | StoreSys.eStoreGroup.Page;

    /// <summary>
    /// Only InitData's AssignFlag branch reads this; SetSecondaryPageKind writes it after each page
    /// change.
    /// </summary>
    public byte SecondaryPageIdx { get; set; }

    /// <summary>
    /// Converts the button object's name into a tab index, applies it, then reloads products and
    /// calls SetScroll. mMeritKind itself stays the same.
    /// </summary>
    public void SwitchSecondaryPage(ref GameObject Obj)
    {
        Singleton<StoreSys>.Inst.UI.AdjustUIDisplay(mStoreGroup);
        SetSecondaryPageKind(GFunction.BtnNameConverIdx(Obj.name));
        Singleton<StoreSys>.Inst.InitializeProductsData();
        Singleton<StoreSys>.Inst.UI.SetScroll();
    }

    /// <summary>
    /// The switch tests the stored mMeritKind, not the incoming Idx, so nothing happens unless the
    /// kind is Product. In that case Idx becomes an eMeritNum that sets the tab color, StoreNum and
    /// SecondaryPageIdx.
    /// </summary>
    private void SetSecondaryPageKind(byte Idx)
    {
        switch (mMeritKind)
        {
            case StoreSys.eMeritNum.Product:
                StoreSys.eMeritNum MeritConver = GFunction.GetBtnConverKind<StoreSys.eMeritNum>(Idx);
                Singleton<StoreSys>.Inst.UI.SetSecondaryPageColor(MeritConver);
                Singleton<StoreSys>.Inst.StoreNum = GUtil.ToInt(MeritConver);
                SecondaryPageIdx = GUtil.ToByte(MeritConver);
                break;
        }
    }

    /// <summary>
    /// 設定各二階分頁名稱
    /// </summary
    public void SetSecondaryPageName()
    {
        // Four tab name ids are passed; the last three are 0.
        Singleton<StoreSys>.Inst.UI.SetPageName<StoreSys.eMeritNum>(OTHER_PAGE_NAME);
    }

    /// <summary>
    /// 獎賞幣
    /// </summary
    public uint GetBonusValue()
    {
        // Returns ActivityCoin, the amount shown in the middle top-bar slot.
        return Singleton<GPlayerData>.Inst.ActivityCoin;
    }

    private void SetBonus()
    {
        // The middle slot's icon comes from BONUS_ITEM_ICON at the kind's index, and the outer
        // slots get 0. For example, index 1 yields entry 28.
        ushort[] Bonusicon = new ushort[] { 0, BONUS_ITEM_ICON[mMeritKind.AutoSelectConverToIdx()], 0 };
        // The coin value sits in the middle position, matching the icon slot above.
        uint[] Bonusinfo = Singleton<StoreSys>.Inst.GetInfoAy(0, GetBonusValue(), 0);

        Singleton<StoreSys>.Inst.UI.SetTopType01Icon(Bonusicon);
        Singleton<StoreSys>.Inst.UI.SetTopType01Value(Bonusinfo);
    }

    /// <summary>
    /// Refreshes the numbers only; the icons keep whatever SetBonus last set.
    /// </summary>
    public void RefreshCurrencyInfo()
    {
        uint[] Bonusinfo = Singleton<StoreSys>.Inst.GetInfoAy(0, GetBonusValue(), 0);

        Singleton<StoreSys>.Inst.UI.SetTopType01Value(Bonusinfo);
    }

    /// <summary>
    /// Clears four tab hints and three top-bar dots, so this screen shows none of them.
    /// </summary>
    private void SetVipDot()
    {
        for (int i = 0; i < 0 + 4; i++)
            Singleton<StoreSys>.Inst.UI.SetPageHint(i, false);

        for (int i = 0; i < 0 + 3; i++)
            Singleton<StoreSys>.Inst.UI.SetTopType01Dot(i, false);
    }
    /// <summary>
    /// Resetting PreviewFlag on close lets the next InitData run its page selection.
    /// </summary>
    public void CloseUI()
    {
        MonoSingleton<UGUIManager>.Inst.ReturnToMainUI();
        Singleton<StoreSys>.Inst.PreviewFlag = false;
    }

    /// <summary>
    /// Goes back one page without touching PreviewFlag.
    /// </summary>
    public void Return()
    {
        MonoSingleton<UGUIManager>.Inst.LastPage();
    }

    public void InitData()
    {
        // When PreviewFlag is set, the previous StoreNum and SecondaryPageIdx are reused
        // unchanged.
        if (!Singleton<StoreSys>.Inst.PreviewFlag)
        {
            byte Idx;

            // A raised AssignFlag means SecondaryPageIdx was preset. It is consumed here and
            // cleared so the next open falls back to index 0.
            if (Singleton<StoreSys>.Inst.AssignFlag)
            {
                mMeritKind = (StoreSys.eMeritNum)SecondaryPageIdx;
                Idx = SecondaryPageIdx;
                Singleton<StoreSys>.Inst.AssignFlag = false;
            }
            else
            {
                mMeritKind = StoreSys.eMeritNum.Product;
                Idx = 0;
            }
            SetSecondaryPageKind(Idx);
        }

        // This ordering sets StoreNum before InitializeProductsData runs.
        Singleton<StoreSys>.Inst.UI.AdjustUIDisplay(mStoreGroup);
        Singleton<StoreSys>.Inst.UI.SetTopType01Title(20503);
        Singleton<StoreSys>.Inst.InitializeProductsData();
        SetBonus();
        SetVipDot();
    }

    /// <summary>
    /// For scroll position count, cell i reads entry count*2+i; for example, count 5 gives entries
    /// 10 and 11 to the first two cells. The result is truncated to 16 bits by the ushort cast.
    /// </summary>
    public void UpdateDragUnitG01(int count, ref DragUnitG01.sStoreUnitG01[] Unit)
    {
        for (int i = 0; i < Unit.Length; i++)
        {
            mIdx = (ushort)((count * 2) + i);

            // Entries past the end of StoreList get their icon closed and their cell hidden.
            if (mIdx < Singleton<StoreSys>.Inst.StoreList.Count)
            {
                // The stock check runs twice per cell, driving the sold-out label and the mask
                // together.
                mStoreData = Singleton<StoreSys>.Inst.StoreList[mIdx];

                // 開啟品項格子
                Unit[i].Self.gameObject.SetActive(true);
                // 設定品項名稱
                Unit[i].Name.text = Singleton<StoreSys>.Inst.GetName(Singleton<GData>.Inst.GetItemType(mStoreData.ItemID), mStoreData.Num);
                // 品項名稱底色
                Unit[i].Name.color = GColor.GetColorLv(GFunction.GetItemColor(mStoreData.ItemID));
                // 賣光
                Unit[i].SoldOut.gameObject.SetActive(Singleton<StoreSys>.Inst.CheckStock(mStoreData));
                // 遮罩
                Unit[i].Mask.SetActive(Singleton<StoreSys>.Inst.CheckStock(mStoreData));
                // 品項icon
                ItemIconManager.ProcessNormal(ref Unit[i].ItemIcon, mStoreData.ItemID, (uint)mStoreData.Num);
                // Info說明
                if (mStoreData.Explain == 0)
                {
                    // Explain 0 stands for no description text, so the label is turned off.
                    Unit[i].Info.gameObject.SetActive(false);
                }
                else
                {
                    Unit[i].Info.gameObject.SetActive(true);
                    Unit[i].Info.text = GText.Get(mStoreData.Explain);
                    // Limit switches the description color between Game_Color_31 for true and
                    // Game_Color_21 for false.
                    if (Singleton<StoreSys>.Inst.Limit(mStoreData))
                        Unit[i].Info.color = GColor.Game_Color_31;
                    else
                        Unit[i].Info.color = GColor.Game_Color_21;
                }
                // Suggest亮點文字提示
                if (mStoreData.IconNum != 0)
                {
                    // The highlight badge's background, text and text color all come from
                    // StoreSys, keyed by IconNum.
                    Unit[i].Suggest.gameObject.SetActive(true);
                    Unit[i].Suggest.color = Singleton<StoreSys>.Inst.GetSuggesBGColor(mStoreData.IconNum);
                    Unit[i].SuggestName.text = Singleton<StoreSys>.Inst.GetSuggesString(mStoreData.IconNum);
                    Unit[i].SuggestName.color = Singleton<StoreSys>.Inst.GetSuggesStringColor(mStoreData.IconNum);
                }
                else
                    Unit[i].Suggest.gameObject.SetActive(false);

                // Matching Pricing and Discount use the single-price block. A mismatch, such as
                // Pricing 50 with Discount 40, shows 40 as the trade-in price and 50 as the
                // original. PriceKind supplies every icon.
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
                // The buy and reward setup below still runs for this hidden cell, using the
                // out-of-range index.
                ItemIconManager.ProcessClose(ref Unit[i].ItemIcon);
                Unit[i].Self.gameObject.SetActive(false);
            }

            // 購買按鈕設置
            Singleton<StoreSys>.Inst.SetBuyItem(ref Unit[i].Self, mIdx);
            // 獎勵按鈕設置
            Singleton<StoreSys>.Inst.SetRewardDisplay(ref Unit[i].IconBtn, mIdx);
        }
    }
}
