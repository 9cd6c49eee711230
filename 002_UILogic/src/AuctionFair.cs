/*
 * Drives the auction's browse-and-buy page, keeping all state on the shared AuctionSys singleton
 * rather than in this object. InitUI resets selection and paging, wires the search and buy
 * buttons, then rebuilds the left kind list through SetScrollToZero. InitData resizes the mid
 * scroll whenever auction data arrives. UpdateMainUnit fills each row and binds click handlers
 * that write MainSelectIdx. BuyItem and SearchItem read that selection, the left kind and the
 * search text to send requests through AuctionSys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Framework;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class AuctionFair 
: IAuction
{  
    /// <summary>
    /// Panel flags combined with bitwise OR; InitUI passes them to SetUIGroup to pick the panels
    /// shown for this page.
    /// </summary>
    private AuctionSys.eAuctionGroup mAuctionGroup 
    = AuctionSys.eAuctionGroup.G_Left01 | AuctionSys.eAuctionGroup.G_Down01;

    /// <summary>
    /// Scratch buffers that UpdateMainUnit overwrites for every row it fills.
    /// </summary>
    private sAuctionData mAuctionData;
    private sItemType mItemType;

    public AuctionFair()
    {

    }

    /// <summary>
    /// Clicking the current page does nothing, and the Launch page needs the VIP transaction flag.
    /// NotRefreshLeftScroll is set before the switch so that InitUI keeps LeftSelectKind and
    /// SetScrollToZero inquires it again instead of resetting to kind 0.
    /// </summary>
    public void TopPageSwitch(ref GameObject Obj)
    {
        AuctionSys.eAuction kind 
        = GFunction.GetBtnConverKind<AuctionSys.eAuction>(Obj.name);

        if (Singleton<AuctionSys>.Inst.NowTopPageKind == kind)
        {
            return;
        }

        if (kind == AuctionSys.eAuction.Launch && !Singleton<VipSys>.Inst.CheckVipFlag(EVipLimit.Transaction))
        {
            Singleton<AuctionSys>.Inst.VipNotEnoughHint();
            return;
        }

        Singleton<AuctionSys>.Inst.NotRefreshLeftScroll = true;
        Singleton<AuctionSys>.Inst.NowTopPageKind = kind;
        Singleton<AuctionSys>.Inst.UI.UISwitch(Singleton<AuctionSys>.Inst.NowTopPageKind);
        Singleton<AuctionSys>.Inst.UI.ScrollRefreshDataToZero(AuctionSys.eScrollSysKind.MidScroll);
    }

    /// <summary>
    /// Checks run in a fixed order, and any failing check returns before SendBuyItem. A negative
    /// MainSelectIdx means no row is selected. The money and bag checks return here without showing
    /// their own message.
    /// </summary>
    private void BuyItem()
    {
        if (!Singleton<VipSys>.Inst.CheckVipFlag(EVipLimit.Transaction))
        {
            Singleton<AuctionSys>.Inst.VipNotEnoughHint();
            return;
        }

        if (Singleton<AuctionSys>.Inst.MainSelectIdx < 0)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Description, 
            GText.Get(21248));
            return;
        }

        if (Singleton<AuctionSys>.Inst.CheckBuySelfItem())
        {
            Singleton<AuctionSys>.Inst.ShowBuySelfItem();
            return;
        }

        if (Singleton<AuctionSys>.Inst.CheckMoneyNotEnough())
        {
            return;
        }

        if (Singleton<AuctionSys>.Inst.CheckBagIsFull())
        {
            return;
        }

        Singleton<AuctionSys>.Inst.SendBuyItem();
    }

    /// <summary>
    /// Text equal to string.Empty only shows a hint; any other text starts an inquiry.
    /// </summary>
    private void SearchItem()
    {
        if (Singleton<AuctionSys>.Inst.UI.GetDown01SearchText() == string.Empty)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Description,
            GText.Get(20478));
        }
        else
        {
            int kind = Singleton<AuctionSys>.Inst.LeftSelectKind;

            // The two ALL kinds are tested before the ">= 151" branch because both values (256,
            // 257) would also pass that test.
            if (kind == GUtil.ToInt<ItemSys.eItemKind>(ItemSys.eItemKind.WeaponALL_256))
            {
                if (InquireItemRange(GUtil.ToByte<ItemSys.eItemKindRange>(ItemSys.eItemKindRange.WeaponRangeStart_101), 
                                        GUtil.ToByte<ItemSys.eItemKindRange>(ItemSys.eItemKindRange.WeaponRangeEnd_109)))
                {
                    return;
                }  
            }
            else if (kind == GUtil.ToInt<ItemSys.eItemKind>(ItemSys.eItemKind.EquipALL_257))
            {
                if (InquireItemRange(GUtil.ToByte<ItemSys.eItemKindRange>(ItemSys.eItemKindRange.EquipRangeStart_110), 
                                        GUtil.ToByte<ItemSys.eItemKindRange>(ItemSys.eItemKindRange.EquipRangeEnd_115)))
                {
                    return;
                }
            }
            else if (kind >= GUtil.ToByte<ItemSys.eItemKindRange>(ItemSys.eItemKindRange.ConsumablesRangeStart_151))
            {
                if (InquireItemRange(GUtil.ToByte<ItemSys.eItemKindRange>(ItemSys.eItemKindRange.ConsumablesRangeStart_151), 
                                        GUtil.ToByte<ItemSys.eItemKindRange>(ItemSys.eItemKindRange.ConsumablesRangeEnd_254)))
                {
                    return;
                }
            }
            else
            {
                // Only kinds below 151 reach here, so a single kind searches only itself, e.g.
                // kind 105 gives range 105..105; a negative kind would make Convert.ToByte throw
                // OverflowException.
                if (InquireItemRange(Convert.ToByte(kind), Convert.ToByte(kind)))
                {
                    return;
                }
            }
            // Reached only when an inquiry was sent; on no match the typed text stays for editing.
            Singleton<AuctionSys>.Inst.UI.SetDown01SearchText(string.Empty);
        }
    }

    /// <summary>
    /// Returns true when nothing was sent, so callers stop. Keeps item types whose Kind lies in the
    /// inclusive range and whose localized name contains the search text, then sends their IDs with
    /// the match count. Zero matches shows a message instead of sending.
    /// </summary>
    private bool InquireItemRange(byte startKind, byte endKind)
    {
        List<sItemType> type 
        = Singleton<GData>.Inst.GetItemTypeList().Where(X => X.Kind >= startKind)
                                                 .Where(X => X.Kind <= endKind)
                                                 .Where(X => GText.Get(X.Name).IndexOf(Singleton<AuctionSys>.Inst.UI.GetDown01SearchText()) >= 0)
                                                 .ToList();

        ushort[] iD = new ushort[type.Count];
        for (int i = 0; i < type.Count; i++)
        {
            iD[i] = type[i].ID;
        }

        if (type.Count == 0)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Description, 
            GText.Get(28101));
            return true;
        }
        else
        {
            Singleton<AuctionSys>.Inst.SendInquireItem(startKind, endKind, 0, type.Count, iD, 0);
            return false;
        }
    }

    public void CloseUI()
    {
        UGUIManager.Inst.ReturnToMainUI();
    }

    /// <summary>
    /// LeftSelectKind is kept only when a top-page switch set NotRefreshLeftScroll. The inquiry
    /// page and row selection always restart at 0.
    /// </summary>
    public void InitUI()
    {
        if (!Singleton<AuctionSys>.Inst.NotRefreshLeftScroll)
        {
            Singleton<AuctionSys>.Inst.LeftSelectKind = 0;
        }
        Singleton<AuctionSys>.Inst.NowInquirePage = 0;
        Singleton<AuctionSys>.Inst.MainSelectIdx = 0;
        
        Singleton<AuctionSys>.Inst.UI.SetTopPageKind(GUtil.ToInt<AuctionSys.eAuction>(Singleton<AuctionSys>.Inst.NowTopPageKind));
        Singleton<AuctionSys>.Inst.UI.SetDown01SearchBtn(SearchItem);
        Singleton<AuctionSys>.Inst.UI.SetPlayerMoney();
        Singleton<AuctionSys>.Inst.UI.SetUIGroup(mAuctionGroup);
        Singleton<AuctionSys>.Inst.UI.SetDown01BuyBtn(BuyItem);
        SetScrollToZero();
        // Runs after SetScrollToZero, so the hint and the buttons follow whatever data count
        // AuctionSys holds at this point.
        SetHint();
    }

    /// <summary>
    /// Sizes the mid scroll to the current auction data count and rewinds it to the top.
    /// </summary>
    public void InitData()
    {
        Singleton<AuctionSys>.Inst.UI.SetPlayerMoney();
        Singleton<AuctionSys>.Inst.UI.ScrollExpand(Singleton<AuctionSys>.Inst.GetAuctionDataCount(), AuctionSys.eScrollSysKind.MidScroll);
        Singleton<AuctionSys>.Inst.UI.ScrollRefreshDataToZero(AuctionSys.eScrollSysKind.MidScroll);
        SetHint();
    }

    /// <summary>
    /// A count of 0 shows the mid text and disables buy and search; any positive count does the
    /// reverse.
    /// </summary>
    private void SetHint()
    {
        Singleton<AuctionSys>.Inst.UI.SetMidText02(Singleton<AuctionSys>.Inst.GetAuctionDataCount() == 0);
        Singleton<AuctionSys>.Inst.UI.SetDown01BuyBtnInteractable(Singleton<AuctionSys>.Inst.GetAuctionDataCount() > 0);
        Singleton<AuctionSys>.Inst.UI.SetDown01SearchBtnInteractable(Singleton<AuctionSys>.Inst.GetAuctionDataCount() > 0);
    }

    /// <summary>
    /// Empties the mid list first, then picks one branch: a kept left kind is inquired again, a
    /// custom selection rebuilds the left titles from RootIdx and SubKind, and otherwise the titles
    /// start at root 0 with WeaponALL_256. The callback sizes and rewinds the left scroll to the
    /// title count.
    /// </summary>
    private void SetScrollToZero()
    {
        Singleton<AuctionSys>.Inst.UI.ScrollExpand(0, AuctionSys.eScrollSysKind.MidScroll);

        if(Singleton<AuctionSys>.Inst.NotRefreshLeftScroll)
        {            
            Singleton<AuctionSys>.Inst.SelectInquireType(Singleton<AuctionSys>.Inst.LeftSelectKind);
        }
        else if (Singleton<AuctionSys>.Inst.CustomSelect)
        {
            Singleton<AuctionSys>.Inst.SetLeaderTitle(() =>
            {
                Singleton<AuctionSys>.Inst.UI.ScrollExpand(Singleton<AuctionSys>.Inst.GetTitleListCount(), AuctionSys.eScrollSysKind.LeftKindScroll);
                Singleton<AuctionSys>.Inst.UI.ScrollRefreshDataToZero(AuctionSys.eScrollSysKind.LeftKindScroll);
            },
            Singleton<AuctionSys>.Inst.RootIdx,
            Singleton<AuctionSys>.Inst.SubKind);
        }
        else
        {
            Singleton<AuctionSys>.Inst.SetLeaderTitle(() =>
            {
                Singleton<AuctionSys>.Inst.UI.ScrollExpand(Singleton<AuctionSys>.Inst.GetTitleListCount(), AuctionSys.eScrollSysKind.LeftKindScroll);
                Singleton<AuctionSys>.Inst.UI.ScrollRefreshDataToZero(AuctionSys.eScrollSysKind.LeftKindScroll);
            }, 
            0, 
            GUtil.ToInt<ItemSys.eItemKind>(ItemSys.eItemKind.WeaponALL_256));
        }
    }

    /// <summary>
    /// count is the row index. No data for the row, or an item ID missing from the item table, both
    /// give the hint row. A row is drawn as selected when MainSelectIdx equals count.
    /// </summary>
    public void UpdateMainUnit(int count, ref AuctionMainUnit.sAuctionMainUnit MainUnit)
    {
        if (Singleton<AuctionSys>.Inst.GetAuctionData(count, ref mAuctionData))
        {
            if (!Singleton<GData>.Inst.TryGetItemType(mAuctionData.ItemData.ID, out mItemType))
            {
                MainUnit.HintGroup.SetActive(true);
                MainUnit.AuctionGroup.SetActive(false);
                MainUnit.HintText.text = GText.Get(20494);
                SetNoAuctionItemBtn(ref MainUnit.Btn, count);
                return;
            }

            MainUnit.HintGroup.SetActive(false);
            MainUnit.AuctionGroup.SetActive(true);
            MainUnit.Share.gameObject.SetActive(false);
            ItemIconManager.ProcessAuction(ref MainUnit.ItemIcon, mAuctionData.ItemData, Singleton<AuctionSys>.Inst.MainSelectIdx == count);
            MainUnit.Lv.text = string.Format(GText.Get(20008), mItemType.LimitLV);
            MainUnit.Time.text = Singleton<AuctionSys>.Inst.GetRemoveTime(mAuctionData.RemoveTime);
            MainUnit.Coin.sprite = UGUIManager.Inst.GetSprite("bk299");
            MainUnit.Price.text = mAuctionData.Price.ToString();
            SetHaveAuctionItemBtn(ref MainUnit.Btn, count);
            SetItemHint(ref MainUnit.ItemIcon.Button, mAuctionData.ItemData, count);

            // Kinds 101 to 115 (weapons and equipment) hide the stack number.
            if (Singleton<ItemSys>.Inst.CheckKindRange(mItemType.Kind, ItemSys.eItemKindRange.WeaponRangeStart_101, ItemSys.eItemKindRange.EquipRangeEnd_115))
            {
                MainUnit.Num.gameObject.SetActive(false);
            }
            else
            {
                MainUnit.Num.gameObject.SetActive(true);
                MainUnit.Num.text = mAuctionData.ItemData.NumStack.ToString();
            }
            // Every time a row at or past the update limit is filled, the kept left kind is
            // inquired again and NowInquirePage advances.
            if(count >= Singleton<AuctionSys>.Inst.GetUpdateLimit())
            {
                //拍賣所搜尋重新處理
                Singleton<AuctionSys>.Inst.SelectInquireType(Singleton<AuctionSys>.Inst.LeftSelectKind);
                Singleton<AuctionSys>.Inst.NowInquirePage++;
            }
        }
        else
        {
            MainUnit.HintGroup.SetActive(true);
            MainUnit.AuctionGroup.SetActive(false);
            MainUnit.HintText.text = GText.Get(20494);
            SetNoAuctionItemBtn(ref MainUnit.Btn, count);
        }
    }


    /// <summary>
    /// Listeners are cleared first so a button that is filled again carries only the handler for
    /// its current index. This click only records the selection and does not refresh the list.
    /// </summary>
    private void SetNoAuctionItemBtn(ref Button Btn, int Idx)
    {
        Btn.onClick.RemoveAllListeners();
        Btn.onClick.AddListener(() =>
        {
            Singleton<AuctionSys>.Inst.MainSelectIdx = Idx;
        }
        );
    }

    /// <summary>
    /// Refreshes the mid scroll after selecting so ProcessAuction redraws which row is selected.
    /// </summary>
    private void SetHaveAuctionItemBtn(ref Button Btn, int Idx)
    {
        Btn.onClick.RemoveAllListeners();
        Btn.onClick.AddListener(() =>
        {
            Singleton<AuctionSys>.Inst.MainSelectIdx = Idx;
            Singleton<AuctionSys>.Inst.UI.ScrollRefreshData(AuctionSys.eScrollSysKind.MidScroll);
        }
        );
    }

    /// <summary>
    /// Opens the item hint and selects the row, redrawing the list.
    /// </summary>
    private void SetItemHint(ref Button Btn, sSaveItem saveItem, int Idx)
    {
        Btn.onClick.RemoveAllListeners();
        Btn.onClick.AddListener(() =>
        {
            GFunction.ItemHint(saveItem);
            Singleton<AuctionSys>.Inst.MainSelectIdx = Idx;
            Singleton<AuctionSys>.Inst.UI.ScrollRefreshData(AuctionSys.eScrollSysKind.MidScroll);
        }
        );
    }
}
