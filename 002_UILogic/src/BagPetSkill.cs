/*
 * Runs the bag screen for replacing a pet's skill. InitUI and ItemUpDate both fill BagSys's item
 * list with pet-skill items. Each item is kept only if its type's second base-value entry is
 * unrestricted (both bounds 0) or names the currently selected pet's Id. When nothing passes,
 * InitUI shows a notice and closes the bag. Otherwise, ItemInfoDisplay shows an entry and binds
 * the left button. UseLeftBtn checks the button flag and the level limit, then sends the item to
 * BagSys.UseItemPretreatment and closes the bag. UpdateUnit and SetItemInfoDisplay draw the grid
 * and wire each icon to select its entry.
 */
using UnityEngine.UI;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class BagPetSkill : IBagUI, IItemUnit, IBagItemInfoDisPlay, IUIStandBy
{
    ItemInfo mItemInfo;
    bool mStandBy = false;
    /// <summary>
    /// -1 means no entry is selected; ItemInfoDisplay compares against it to skip redrawing the
    /// shown entry.
    /// </summary>
    int mNowSelect = -1;
    bool mLeftPageFlag = false;
    ushort mBagIdx;

    /// <summary>
    /// Read from BagSys.BagUI during construction, so the bag UI must already exist.
    /// </summary>
    UI071_Bag.sMainInfo mMainInfo = Singleton<BagSys>.Inst.BagUI.mMainInfo;
    BagSys.eBagGroup mBagGroup = BagSys.eBagGroup.Mask |
                                        BagSys.eBagGroup.LeftPanel |
                                        BagSys.eBagGroup.RightPanel;

    public bool SetLeftPageFlag
    {
        get
        {
            return mLeftPageFlag;
        }
    }

    public int NowSelect
    {
        set
        {
            mNowSelect = value;
        }
    }

    public int BagRowNum
    {
        get
        {
            return Singleton<BagSys>.Inst.ItemDataCount;
        }
    }

    public bool StandBy
    {
        get
        {
            return mStandBy;
        }
    }

    /// <summary>
    /// Resets the local selection and StandBy but leaves BagSys.NowSelect as it is.
    /// </summary>
    public void CloseUI()
    {
        MonoSingleton<UGUIManager>.Inst.CloseUI(EUINum.Bag);
        mNowSelect = -1;
        mStandBy = false;
    }

    /// <summary> 開背包畫面初始化 </summary>
    /// 適用：寵物技能替換
    public void InitUI()
    {
        List<ItemInfo> itemData;
        itemData = Singleton<ItemSys>.Inst.GetBagItemOneItemKindResult(ItemSys.eItemKind.PetSkill_199);

        // 個別處理
        PetInfo petInfo = Singleton<PetSys>.Inst.GetPetByIdx(Singleton<PetSys>.Inst.SelectedPetInfoIdx);

        // Example: if the selected pet's Id is 5, a book with bounds 0 and 0 passes as usable on
        // any pet. A book with UpBound 5 and DnBound 0 passes on the second test. A book with
        // bounds 7 and 8 is dropped.
        Singleton<BagSys>.Inst.ItemDataList = itemData.Where(item =>
        {
            var itemType = Singleton<GData>.Inst.GetItemType(item.ID);
            // 沒指定的都會進來
            var result = false;

            // 等於0，代表可以用在任意寵物上
            if (itemType.BaseValueAy[1].UpBound == 0 && itemType.BaseValueAy[1].DnBound == 0) result = true;
            // 有指定，且是寵物本身才能顯示
            else if (itemType.BaseValueAy[1].UpBound == petInfo.Id ||
                itemType.BaseValueAy[1].DnBound == petInfo.Id) result = true;
            return result;
        }).ToList();

        // The count is taken after filtering, so books that only fit other pets do not keep the
        // bag open.
        if (Singleton<BagSys>.Inst.ItemDataCount <= 0)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Notify, GText.Get(370949));
            CloseUI();
            return;
        }

        Singleton<BagSys>.Inst.BagUI.SetUIGroup(mBagGroup);
        Singleton<BagSys>.Inst.BagUI.SetScrollExtend();
        Singleton<BagSys>.Inst.BagUI.ScrollMoveToSomeOne(0);
        // Entry 0 is shown and made BagSys.NowSelect before the refresh so the first book appears
        // selected.
        Singleton<BagSys>.Inst.BagUI.ItemInfoDisplay(0);
        Singleton<BagSys>.Inst.NowSelect = 0;
        Singleton<BagSys>.Inst.BagUI.ScrollReFreshData();

        mStandBy = true;
    }

    public void ItemInfoDisplay(int btnIdx)
    {
        // Out-of-range or negative indices clear the detail state and leave the panel untouched.
        if (btnIdx >= Singleton<BagSys>.Inst.ItemDataCount || btnIdx < 0)
        {
            mLeftPageFlag = false;
            mNowSelect = -1;
            return;
        }

        // Clicking the shown book again returns early, so the left button is not rebound.
        if (mNowSelect == btnIdx)
            return;

        ItemInfo itemInfo = null;
        if (!Singleton<BagSys>.Inst.TryGetItemData(btnIdx, ref itemInfo))
            return;

        mNowSelect = btnIdx;
        // The book's real index is stored in BagSys along with the local selection.
        Singleton<BagSys>.Inst.NowSelectEquipRealIdx = itemInfo.RealIdx;

        mLeftPageFlag = true;

        mMainInfo.SetItemImage(itemInfo.ID, itemInfo.ColorLv);
        mMainInfo.SetKind(itemInfo.KindName);
        mMainInfo.SetName(itemInfo.Name, itemInfo.ColorLv);
        mMainInfo.SetNum(itemInfo.StackStr);
        mMainInfo.SetWeaponKind(itemInfo.WeaponKind);
        mMainInfo.SetLimitLv(itemInfo.LimitLv);

        mMainInfo.SetAuction(itemInfo.IsAuction);
        mMainInfo.SetMainInfo(itemInfo);
        mMainInfo.SetMainBtn(true, false, false);

        mMainInfo.SetLeftBtnText(370842);// 技能替換
        mMainInfo.SetMixNum(itemInfo);

        // The old handler is removed so the left button acts only on the book now shown.
        mMainInfo.LeftBtn.onClick.RemoveAllListeners();
        mMainInfo.LeftBtn.onClick.AddListener(() =>
        {
            UseLeftBtn(itemInfo);
        });

    }

    void UseLeftBtn(ItemInfo itemInfo)
    {

        // When the IsOpenUse flag check returns true for this item, a notice is shown and nothing
        // is used.
        if (GFunction.GetItemBtnActiveFlag(itemInfo.ID, BagSys.eBtnFlag.IsOpenUse))
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Notify, GText.Get(20541));
            return;
        }

        //如果是等級限制的道具
        if (itemInfo.LimitLv > Singleton<GPlayerData>.Inst.Lv && itemInfo.Kind >= (ushort)ItemSys.eItemKind.FormationBook_151)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Notify, GText.Get(31845)); //使用需求等級不足
            return;
        }

        // The book is handed to BagSys before the selection is cleared and the bag closes.
        Singleton<BagSys>.Inst.UseItemPretreatment(itemInfo);
        mNowSelect = -1;

        CloseUI();
    }

    public void ItemUpDate()
    {
        // This reloads the pet skill books with the same per-pet filter that InitUI applies.
        PetInfo petInfo = Singleton<PetSys>.Inst.GetPetByIdx(Singleton<PetSys>.Inst.SelectedPetInfoIdx);
        Singleton<BagSys>.Inst.ItemDataList = Singleton<ItemSys>.Inst.GetBagItemOneItemKindResult(ItemSys.eItemKind.PetSkill_199).Where(item =>
        {
            var itemType = Singleton<GData>.Inst.GetItemType(item.ID);
            // Same rule as the filter in InitUI, written as a single boolean expression.
            return (itemType.BaseValueAy[1].UpBound == 0 && itemType.BaseValueAy[1].DnBound == 0) ||
                itemType.BaseValueAy[1].UpBound == petInfo.Id || itemType.BaseValueAy[1].DnBound == petInfo.Id;
        }).ToList();
    }

    public void UpdateUnit(int count, ref sItemIcon[] itemUnit)
    {
        for (int i = 0; i < itemUnit.Length; i++)
        {
            // Four icons per row, so row 1, column 3 maps to item index 7.
            mBagIdx = (ushort)((count * 4) + i);
            if (Singleton<BagSys>.Inst.TryGetItemData(mBagIdx, ref mItemInfo))
            {
                // Highlighted when the icon's index equals BagSys.NowSelect.
                ItemIconManager.ProcessBagCompound(ref itemUnit[i], mItemInfo, Singleton<BagSys>.Inst.NowSelect == mBagIdx);
            }
            else
            {
                ItemIconManager.ProcessNoItemData(ref itemUnit[i]);
            }
            // 個別處理
            SetItemInfoDisplay(ref itemUnit[i].Button, mBagIdx);
        }
    }

    /// <summary>
    /// The handler captures the bagIdx parameter, so each button keeps its own index as mBagIdx
    /// moves on.
    /// </summary>
    void SetItemInfoDisplay(ref Button Btn, ushort bagIdx)
    {
        Btn.onClick.RemoveAllListeners();
        Btn.onClick.AddListener(() =>
        {
            Singleton<BagSys>.Inst.BagUI.ItemInfoDisplay(bagIdx);
            Singleton<BagSys>.Inst.NowSelect = bagIdx;
            Singleton<BagSys>.Inst.BagUI.SelectBoxUpDate();
        });
    }

}
