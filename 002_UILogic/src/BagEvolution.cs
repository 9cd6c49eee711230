/*
 * Runs the bag screen for the equipment-growth flow, working on whatever item list BagSys already
 * holds, since ItemUpDate leaves it untouched. InitUI sets up the panels and selects entry 0.
 * UpdateUnit fills each row of icons and wires every icon to select its entry. ItemInfoDisplay
 * fills the shared detail panel and binds the left button, which closes the bag and hands the
 * chosen item's real index to the EquipGrowSys UI. The selection is kept in two places: the local
 * mNowSelect, which skips redraws, and BagSys.NowSelect, which drives the icon highlight.
 */
using UnityEngine.UI;


public class BagEvolution : IBagUI, IItemUnit, IBagItemInfoDisPlay, IUIStandBy
{
    ItemInfo mItemInfo;
    bool mLeftPageFlag = false;
    bool mStandBy = false;
    ushort mBagIdx;

    /// <summary>
    /// Read while the instance is being built, so BagSys.BagUI must already exist when this class
    /// is constructed.
    /// </summary>
    UI071_Bag.sMainInfo mMainInfo = Singleton<BagSys>.Inst.BagUI.mMainInfo;
    /// <summary>
    /// -1 means nothing is selected; ItemInfoDisplay compares against it to skip redrawing the same
    /// entry.
    /// </summary>
    int mNowSelect = -1;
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

    public void ItemInfoDisplay(int btnIdx)
    {
        // btnIdx + 1 > count is the same test as btnIdx >= count: with 3 items, index 3 gives 4 >
        // 3 and is rejected, which clears the detail state.
        if (btnIdx + 1 > Singleton<BagSys>.Inst.ItemDataCount || btnIdx < 0)
        {
            mLeftPageFlag = false;
            mNowSelect = -1;
            return;
        }

        // A repeat click on the shown entry returns early, so the panel is not rebuilt and the
        // left button is not rebound.
        if (mNowSelect == btnIdx)
            return;

        ItemInfo info = null;
        if (!Singleton<BagSys>.Inst.TryGetItemData(btnIdx, ref info))
            return;

        mNowSelect = btnIdx;

        // UseLeftBtn reads this value back after the bag closes, so it must be set before the left
        // button can fire.
        Singleton<BagSys>.Inst.NowSelectEquipRealIdx = info.RealIdx;

        mLeftPageFlag = true;

        mMainInfo.SetItemImage(info.ID, info.ColorLv);
        mMainInfo.SetKind(info.KindName);
        mMainInfo.SetName(info.Name, info.ColorLv);
        mMainInfo.SetNum(info.StackStr);
        mMainInfo.SetWeaponKind(info.WeaponKind);
        mMainInfo.SetLimitLv(info.LimitLv);

        mMainInfo.SetAuction(info.IsAuction);
        mMainInfo.SetMainInfo(info);
        mMainInfo.SetMainBtn(true, false, false);

        mMainInfo.SetLeftBtnText(20001);
        mMainInfo.SetMixNum(info);

        // Clearing the listeners first means the left button acts only on the latest selection
        // instead of stacking one handler per selection.
        mMainInfo.LeftBtn.onClick.RemoveAllListeners();
        mMainInfo.LeftBtn.onClick.AddListener(() =>
        {
            UseLeftBtn(info);
        });

        // The new-item marker is cleared on the item, in ItemSys and in BagSys, and then the
        // select box is redrawn.
        if (info.NewTip)
        {
            info.SetNewTip(false);
            Singleton<ItemSys>.Inst.ChangeNewTip(info);
            Singleton<BagSys>.Inst.SetNewTip(info, btnIdx);
            Singleton<BagSys>.Inst.BagUI.SelectBoxUpDate();
        }

    }

    /// <summary>
    /// Closes the bag first, then passes the real index stored by ItemInfoDisplay to the equip-grow
    /// UI and resets both selections to -1.
    /// </summary>
    void UseLeftBtn(ItemInfo infoData)
    {
        MonoSingleton<UGUIManager>.Inst.CloseUI(EUINum.Bag);
        Singleton<EquipGrowSys>.Inst.EquipGrowUI.SetSelectEquipRealIdx(Singleton<BagSys>.Inst.NowSelectEquipRealIdx);
        Singleton<BagSys>.Inst.NowSelect = -1;
        mNowSelect = -1;
    }

    public void ItemUpDate()
    {
    }

    public void CloseUI()
    {
        MonoSingleton<UGUIManager>.Inst.CloseUI(EUINum.Bag);
        Singleton<BagSys>.Inst.NowSelect = -1;
        mNowSelect = -1;
        mStandBy = false;
    }

    /// <summary>
    /// Entry 0 is shown and set as BagSys.NowSelect before the scroll refresh, so the first icon
    /// comes up highlighted.
    /// </summary>
    public void InitUI()
    {
        Singleton<BagSys>.Inst.BagUI.SetUIGroup(mBagGroup);
        Singleton<BagSys>.Inst.BagUI.SetScrollExtend();
        Singleton<BagSys>.Inst.BagUI.ScrollMoveToSomeOne(0);
        Singleton<BagSys>.Inst.BagUI.ItemInfoDisplay(0);
        Singleton<BagSys>.Inst.NowSelect = 0;
        Singleton<BagSys>.Inst.BagUI.ScrollReFreshData();

        mStandBy = true;
    }

    public void UpdateUnit(int count, ref sItemIcon[] itemUnit)
    {
        for (int i = 0; i < itemUnit.Length; i++)
        {
            // Icons are laid out four per row, so row 2, column 1 maps to item index 9.
            mBagIdx = (ushort)((count * 4) + i);
            if (Singleton<BagSys>.Inst.TryGetItemData(mBagIdx, ref mItemInfo))
            {
                // The last argument highlights the icon whose index equals BagSys.NowSelect.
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
    /// The handler captures the bagIdx parameter, not the mBagIdx field, so each button keeps its
    /// own index even though the field changes on every loop pass.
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
