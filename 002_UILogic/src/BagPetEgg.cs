/*
 * Runs the bag screen for hatching pet eggs. InitUI loads BagSys's item list with only pet-egg
 * items. If that list is empty, it shows a notice and closes; otherwise it shows the first entry.
 * UpdateUnit draws four icons per row and wires each to select its entry. ItemInfoDisplay fills
 * the shared detail panel and binds the left button to BagSys.UseItemPretreatment for the shown
 * egg. ItemUpDate reloads the same filtered list, so the grid stays limited to eggs after an item
 * changes.
 */
using UnityEngine.UI;

public class BagPetEgg : IBagUI, IItemUnit, IBagItemInfoDisPlay, IUIStandBy
{
    ItemInfo mItemInfo;
    bool mStandBy = false;
    /// <summary>
    /// -1 means nothing is selected; it is reset on close and whenever ItemInfoDisplay gets an
    /// out-of-range index.
    /// </summary>
    int mNowSelect = -1;
    bool mLeftPageFlag = false;
    ushort mBagIdx;

    /// <summary>
    /// Taken from BagSys.BagUI at construction time, so the bag UI must exist before this object is
    /// created.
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
    /// Clears only the local selection and StandBy; BagSys.NowSelect is not reset here.
    /// </summary>
    public void CloseUI()
    {
        MonoSingleton<UGUIManager>.Inst.CloseUI(EUINum.Bag);
        mNowSelect = -1;
        mStandBy = false;
    }

    /// <summary> 開背包畫面初始化 </summary>
    /// 適用：孵蛋
    public void InitUI()
    {
        // 個別處理
        Singleton<BagSys>.Inst.ItemDataList = Singleton<ItemSys>.Inst.GetBagItemOneItemKindResult(ItemSys.eItemKind.PetEgg_197);

        // The count is checked after the list is replaced, so a bag with no eggs never reaches the
        // panel setup.
        if (Singleton<BagSys>.Inst.ItemDataCount <= 0)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Notify, GText.Get(370945));
            CloseUI();
            return;
        }

        Singleton<BagSys>.Inst.BagUI.SetUIGroup(mBagGroup);
        Singleton<BagSys>.Inst.BagUI.SetScrollExtend();
        Singleton<BagSys>.Inst.BagUI.ScrollMoveToSomeOne(0);
        // Selecting entry 0 before the refresh makes the first egg the highlighted, displayed one.
        Singleton<BagSys>.Inst.BagUI.ItemInfoDisplay(0);
        Singleton<BagSys>.Inst.NowSelect = 0;
        Singleton<BagSys>.Inst.BagUI.ScrollReFreshData();

        // StandBy becomes true only after a successful setup; the empty-bag path leaves it false.
        mStandBy = true;
    }

    public void ItemInfoDisplay(int btnIdx)
    {
        // Negative indices and indices at or past the item count clear the detail state without
        // touching the panel.
        if (btnIdx >= Singleton<BagSys>.Inst.ItemDataCount || btnIdx < 0)
        {
            mLeftPageFlag = false;
            mNowSelect = -1;
            return;
        }

        // Reselecting the shown egg returns early, so the listener below is not rebound.
        if (mNowSelect == btnIdx)
            return;

        ItemInfo itemInfo = null;
        if (!Singleton<BagSys>.Inst.TryGetItemData(btnIdx, ref itemInfo))
            return;

        mNowSelect = btnIdx;
        // Stores the egg's real index in BagSys alongside the local selection.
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

        mMainInfo.SetLeftBtnText(20133); // 孵蛋
        mMainInfo.SetMixNum(itemInfo);

        // The old listener is removed so the button uses only the egg currently shown, which the
        // lambda captures.
        mMainInfo.LeftBtn.onClick.RemoveAllListeners();
        mMainInfo.LeftBtn.onClick.AddListener(() =>
        {
            UseLeftBtn(itemInfo);
        });

    }

    /// <summary>
    /// Unlike the equip-growth bag, this leaves the bag open and passes the egg straight to BagSys.
    /// </summary>
    void UseLeftBtn(ItemInfo itemInfo)
    {
        Singleton<BagSys>.Inst.UseItemPretreatment(itemInfo);
    }

    public void ItemUpDate()
    {
        // Applies the same pet-egg filter as InitUI.
        Singleton<BagSys>.Inst.ItemDataList = Singleton<ItemSys>.Inst.GetBagItemOneItemKindResult(ItemSys.eItemKind.PetEgg_197);
    }

    public void UpdateUnit(int count, ref sItemIcon[] itemUnit)
    {
        for (int i = 0; i < itemUnit.Length; i++)
        {
            // Four icons per row: row 3, column 2 maps to item index 14.
            mBagIdx = (ushort)((count * 4) + i);
            if (Singleton<BagSys>.Inst.TryGetItemData(mBagIdx, ref mItemInfo))
            {
                // The icon is drawn highlighted when its index matches BagSys.NowSelect.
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
    /// Captures the bagIdx parameter, so each button keeps its own index rather than the last value
    /// of mBagIdx.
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
