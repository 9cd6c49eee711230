/*
 * Drives one legion store page inside the shared StoreSys screen. It picks a secondary page kind,
 * then pushes the matching layout, title, currency and page names to StoreSys.UI, and fills
 * two-column product cells from StoreSys.StoreList. InitData runs when the page opens and
 * SwitchSecondaryPage runs when a page button is pressed; both set StoreSys.StoreNum before
 * calling InitializeProductsData. UpdateDragUnitG01 is then called for each scroll row and binds
 * the buy and reward buttons of each filled cell. mStoreData and mIdx are scratch fields that are
 * overwritten for every cell.
 */
using System;
using UnityEngine;
using UnityEngine.Events ;
using UnityEngine.SceneManagement ;
using UnityEngine.UI;

public class LegionStore : IStore, IStoreSecondaryPage, IStoreDragUnitG01 
{
    private sStore mStoreData;
    private ushort mIdx;
    /// <summary>
    /// Handed as a whole to SetPageName for the eLegionNum page buttons.
    /// </summary>
    private readonly uint[] OTHER_PAGE_NAME = { 20324, 38267, 0, 0 };
    /// <summary>
    /// SetBonus indexes this by the position of mLegionKind within eLegionNum; only the middle top
    /// slot uses it.
    /// </summary>
    private readonly ushort[] BONUS_ITEM_ICON ={ 43, 0, 0 };
    StoreSys.eLegionNum mLegionKind= StoreSys.eLegionNum.Product;
    /// <summary>
    /// Flags for the groups of StoreSys.UI elements that AdjustUIDisplay shows for this store.
    /// </summary>
    StoreSys.eStoreGroup mStoreGroup = StoreSys.eStoreGroup.G_TOP1 | StoreSys.eStoreGroup.G_TOP1_TITLE | StoreSys.eStoreGroup.G_MID1 | StoreSys.eStoreGroup.Page;

    /// <summary>
    /// Page to open when StoreSys.AssignFlag is set before InitData. SetSecondaryPageKind also
    /// writes it, so it follows the current page.
    /// </summary>
    public byte SecondaryPageIdx { get; set; }

    /// <summary>
    /// The pressed button's name becomes a page index and that page kind is applied. The product
    /// data and the scroll are then rebuilt, in that order, so they read the new StoreNum.
    /// </summary>
    public void SwitchSecondaryPage(ref GameObject Obj)
    {
        Singleton<StoreSys>.Inst.UI.AdjustUIDisplay(mStoreGroup);
        SetSecondaryPageKind(GFunction.BtnNameConverIdx(Obj.name));
        Singleton<StoreSys>.Inst.InitializeProductsData();
        Singleton<StoreSys>.Inst.UI.SetScroll();
    }

    private void SetSecondaryPageKind(byte Idx)
    {
        switch (mLegionKind)
        {
            case StoreSys.eLegionNum.Product:
            default:
                // The button index becomes an eLegionNum kind. That one kind sets the button
                // colour, StoreSys.StoreNum and SecondaryPageIdx, which keeps the three in step.
                StoreSys.eLegionNum tKind = GFunction.GetBtnConverKind<StoreSys.eLegionNum>(Idx);

                Singleton<StoreSys>.Inst.UI.SetSecondaryPageColor(tKind);
                Singleton<StoreSys>.Inst.StoreNum = GUtil.ToInt(tKind);
                SecondaryPageIdx = GUtil.ToByte(tKind);
                break;
        }
    }

    public void SetSecondaryPageName()
    {
        Singleton<StoreSys>.Inst.UI.SetPageName<StoreSys.eLegionNum>(OTHER_PAGE_NAME);
    }

    public uint GetBonusValue()
    {
        return Singleton<GPlayerData>.Inst.FactionMoney;
    }

    void SetBonus()
    {
        // Only the middle of the three top slots gets an icon and a value; the outer slots are
        // passed 0.
        ushort[] tItemAy = { 0, BONUS_ITEM_ICON[EnumUtil.AutoSelectConverToIdx<StoreSys.eLegionNum>(mLegionKind)], 0 };
        uint[] tMoneyAy = Singleton<StoreSys>.Inst.GetInfoAy(0, GetBonusValue(), 0);

        Singleton<StoreSys>.Inst.UI.SetTopType01Icon(tItemAy);
        Singleton<StoreSys>.Inst.UI.SetTopType01Value(tMoneyAy);
    }

    /// <summary>
    /// Updates only the top values; the icons set by SetBonus stay as they are.
    /// </summary>
    public void RefreshCurrencyInfo()
    {
        uint[] tMoneyAy = Singleton<StoreSys>.Inst.GetInfoAy(0, GetBonusValue(), 0);
        Singleton<StoreSys>.Inst.UI.SetTopType01Value(tMoneyAy);
    }

    /// <summary>
    /// Turns off all four page hints and all three top dots; nothing here turns one on.
    /// </summary>
    void SetVipDot()
    {
        for (int i = 0; i < 4; ++i)
        {
            Singleton<StoreSys>.Inst.UI.SetPageHint(i, false);
        }

        for (int i = 0; i < 3; ++i)
        {
            Singleton<StoreSys>.Inst.UI.SetTopType01Dot(i, false);
        }
    }

    /// <summary>
    /// Clearing PreviewFlag makes the next InitData choose a page again instead of keeping the
    /// current one.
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
    /// While PreviewFlag is set, the current page kind and StoreNum are kept. Otherwise the page
    /// comes from SecondaryPageIdx when AssignFlag is set, and is Product when it is not.
    /// </summary>
    public void InitData()
    {
        if (!Singleton<StoreSys>.Inst.PreviewFlag)
        {
            byte tPageIdx = 0;

            if (Singleton<StoreSys>.Inst.AssignFlag)
            {
                mLegionKind = EnumUtil.ToEnum<StoreSys.eLegionNum>(SecondaryPageIdx);
                tPageIdx = SecondaryPageIdx;

                // Clearing the flag here means a later open without a new assignment falls back to
                // Product.
                Singleton<StoreSys>.Inst.AssignFlag = false;
            }
            else
            {
                mLegionKind = StoreSys.eLegionNum.Product;
                tPageIdx = 0;;
            }

            SetSecondaryPageKind(tPageIdx);
        }

        // Layout, title, product data, top currency and hints are refreshed on every call, in
        // preview or not.
        Singleton<StoreSys>.Inst.UI.AdjustUIDisplay(mStoreGroup);
        Singleton<StoreSys>.Inst.UI.SetTopType01Title(210299);
        Singleton<StoreSys>.Inst.InitializeProductsData();
        SetBonus();
        SetVipDot();
    }

    /// <summary>
    /// Each row holds Unit.Length cells and count is the row index. With two cells per row, row 3
    /// cell 1 maps to list index 3*2+1 = 7. Indices at or past StoreList.Count hide the cell.
    /// </summary>
    public void UpdateDragUnitG01(int count, ref DragUnitG01.sStoreUnitG01[] Unit)
    {
        for (int i = 0; i < Unit.Length; i++)
        {
            mIdx = (ushort)(count * 2 + i);

            if (mIdx < Singleton<StoreSys>.Inst.StoreList.Count)
            {
                mStoreData = Singleton<StoreSys>.Inst.StoreList[mIdx];
                Unit[i].Self.gameObject.SetActive(true);
                Unit[i].Name.text = Singleton<StoreSys>.Inst.GetName(Singleton<GData>.Inst.GetItemType(mStoreData.ItemID), mStoreData.Num);
                Unit[i].Name.color = GColor.GetColorLv(GFunction.GetItemColor(mStoreData.ItemID));
                // SoldOut and Mask both follow the same CheckStock result.
                Unit[i].SoldOut.gameObject.SetActive(Singleton<StoreSys>.Inst.CheckStock(mStoreData));
                Unit[i].Mask.SetActive(Singleton<StoreSys>.Inst.CheckStock(mStoreData));
                ItemIconManager.ProcessNormal(ref Unit[i].ItemIcon, mStoreData.ItemID, GUtil.ToUint(mStoreData.Num));

                if (mStoreData.Explain == 0)//mStoreData.Explain這是部分商品的介紹，例如斬妖除魔
                {
                    Unit[i].Info.gameObject.SetActive(false);
                }
                else
                {
                    Unit[i].Info.gameObject.SetActive(true);
                    Unit[i].Info.text = GText.Get(mStoreData.Explain);

                    // Limit only decides the colour of the explanation text.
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

                // When the list price equals the discount price, one price is shown. Otherwise the
                // discount is shown beside the original price, and all of them use the PriceKind
                // icon.
                if (mStoreData.Pricing == mStoreData.Discount)
                {
                    Unit[i].TradeinPriceObj.SetActive(false);
                    Unit[i].PriceObj.SetActive(true);
                    Unit[i].Price.text = mStoreData.Pricing.ToString();
                    Unit[i].PriceIcon.overrideSprite = GFunction.GetItemIcon((ushort)mStoreData.PriceKind);
                }
                else
                {
                    Unit[i].TradeinPriceObj.SetActive(true);
                    Unit[i].PriceObj.SetActive(false);
                    Unit[i].TradeinPrice.text = mStoreData.Discount.ToString();
                    Unit[i].TradeinPriceIcon.overrideSprite = GFunction.GetItemIcon((ushort)mStoreData.PriceKind);
                    Unit[i].OriginalPirce.text = mStoreData.Pricing.ToString();
                    Unit[i].OriginalPriceIcon.overrideSprite = GFunction.GetItemIcon((ushort)mStoreData.PriceKind);
                }
            }
            else
            {
                // Past the end of the list the icon is closed and the cell is hidden; its buttons
                // are not bound.
                ItemIconManager.ProcessClose(ref Unit[i].ItemIcon);
                Unit[i].Self.gameObject.SetActive(false);
                continue;
            }

            // Reached only for filled cells. The buttons are bound to the cell's list index, not
            // to its row.
            Singleton<StoreSys>.Inst.SetBuyItem(ref Unit[i].Self, mIdx);
            Singleton<StoreSys>.Inst.SetRewardDisplay(ref Unit[i].IconBtn, mIdx);
        }
    }
}
