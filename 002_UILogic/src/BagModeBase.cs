/*
 * Drives three modes of one shared bag screen, all through the singletons under BagSys.Inst: a
 * compound picker, a store view with multi-select, and an equipment picker for a warrior. Each
 * mode's InitUI sets the panel group and scroll state, and sets StandBy last; the store and wear
 * modes also replace BagSys.Inst.ItemDataList. UpdateUnit fills one row of icons, turning the row
 * number into bag indices, and binds each icon's click to BagUI.ItemInfoDisplay. A mode's
 * ItemInfoDisplay fills the shared main info panel and rebinds its buttons; CloseUI closes the bag
 * and resets the selection.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using static Bag;

/*
 *  合成用的背包
 */
public class BagCompound : IBagUI, IItemUnit, IBagItemInfoDisPlay
{
    /// <summary>
    /// Scratch slot that TryGetItemData fills for each icon in UpdateUnit; it holds whichever item
    /// was read last.
    /// </summary>
    private ItemInfo mItemInfo;

    //---兜底左右切換旗標
    private bool mLeftPageFlag;

    //// 上手了沒
    private bool mStandBy;

    //---點選到的背包索引
    private ushort mBagIdx;

    /// <summary>
    /// Read once when the mode object is built, so BagSys.Inst.BagUI must already exist before this
    /// mode is constructed.
    /// </summary>
    private UI071_Bag.sMainInfo mMainInfo = BagSys.Inst.BagUI.mMainInfo;

    /// <summary>
    /// -1 means no selection; ItemInfoDisplay compares against it to ignore a repeat click on the
    /// same slot.
    /// </summary>
    private int mNowSelect = -1;

    /// <summary>
    /// Applied in InitUI; includes Mask and LeftPanel so the item detail panel is visible in this
    /// mode.
    /// </summary>
    BagSys.eBagGroup mBagGroup = BagSys.eBagGroup.Mask | BagSys.eBagGroup.LeftPanel | BagSys.eBagGroup.RightPanel;

    /// <summary>
    /// Despite the name, this is a getter: true only while ItemInfoDisplay has accepted a valid
    /// index.
    /// </summary>
    public bool SetLeftPageFlag { get { return mLeftPageFlag; } }

    public int NowSelect { set { mNowSelect = value; } }

    /// <summary>
    /// Returns the item count itself, not divided by the four slots per row that UpdateUnit uses.
    /// </summary>
    public int BagRowNum
    {
        get
        {
            return BagSys.Inst.ItemDataCount;
        }
    }

    public bool StandBy { get { return mStandBy; } }

    #region BtnFun
    /// <summary>
    /// 某個道具位置狀態重新刷新
    /// </summary>
    /// <param name="btnIdx"></param>
    public void ItemInfoDisplay(int btnIdx)
    {
        // Valid range is 0 to ItemDataCount-1; with 5 items, btnIdx 5 gives 6 > 5, so the
        // selection and left-page flag are cleared.
        if (btnIdx + 1 > BagSys.Inst.ItemDataCount
        || btnIdx < 0)
        {
            mLeftPageFlag = false;
            mNowSelect = -1;
            return;
        }

        // 如果不一樣才更換 順便過濾背包本身之間的Btn相關事件
        if (mNowSelect == btnIdx)
        {
            return;
        }

        ItemInfo infoData = null;

        // On a failed lookup the previous selection stays as it was.
        if (!BagSys.Inst.TryGetItemData(btnIdx, ref infoData))
        {
            return;
        }

        mNowSelect = btnIdx;
        // UseLeftBtn reads this stored RealIdx rather than its own argument, so it must be set
        // before the left button's listener can run.
        BagSys.Inst.NowCompoundEquipRealIdx = infoData.RealIdx; //關鍵

        mLeftPageFlag = true;

        mMainInfo.SetItemImage(infoData.ID, infoData.ColorLv);
        mMainInfo.SetKind(infoData.KindName);
        mMainInfo.SetName(infoData.Name, infoData.ColorLv);
        mMainInfo.SetNum(infoData.StackStr);
        mMainInfo.SetWeaponKind(infoData.WeaponKind);
        mMainInfo.SetLimitLv(infoData.LimitLv);
        mMainInfo.SetAuction(infoData.IsAuction);
        mMainInfo.SetMainInfo(infoData);
        // Only the left button is shown in this mode, labelled with text id 20001.
        mMainInfo.SetMainBtn(true, false, false);
        mMainInfo.SetLeftBtnText(20001);
        mMainInfo.SetMixNum(infoData);

        // Clearing first stops repeated selections from stacking callbacks; the lambda captures
        // this call's infoData.
        mMainInfo.LeftBtn.onClick.RemoveAllListeners();
        mMainInfo.LeftBtn.onClick.AddListener(() =>
        {
            UseLeftBtn(infoData);
        });


        // 如果有則把框框關閉然後刷新new tip資料
        if (infoData.NewTip)
        {
            // The new mark is cleared on the item, then in ItemSys and BagSys, and only then are
            // the select boxes redrawn.
            infoData.SetNewTip(false);
            ItemSys.Inst.ChangeNewTip(infoData);
            BagSys.Inst.SetNewTip(infoData, btnIdx);
            BagSys.Inst.BagUI.SelectBoxUpDate();
        }

    }

    /// <summary>
    /// 合成按鈕行為
    /// </summary>
    private void UseLeftBtn(ItemInfo infoData)
    {
        // The bag closes first; then the compound UI opens with the RealIdx saved by
        // ItemInfoDisplay.
        MonoSingleton<UGUIManager>.Inst.CloseUI(EUINum.Bag);    // 關閉背包

        // 打開合成界面
        CompoundItemSys.Inst.mUI.SelectCompoundEquip(BagSys.Inst.NowCompoundEquipRealIdx);

        // Both selections are reset so the next open does not hit the mNowSelect == btnIdx early
        // return.
        BagSys.Inst.NowSelect = -1;
        mNowSelect = -1;
    }

    #endregion

    #region ExternalFun

    /// <summary>
    /// Empty here: the compound mode never rebuilds ItemDataList on update.
    /// </summary>
    public void ItemUpDate()
    {
    }


    public void CloseUI()
    {
        MonoSingleton<UGUIManager>.Inst.CloseUI(EUINum.Bag);    // 關閉背包

        BagSys.Inst.NowSelect = -1;
        mNowSelect = -1;
        mStandBy = false;
    }

    public void InitUI()
    {
        BagSys.Inst.BagUI.SetUIGroup(mBagGroup);
        BagSys.Inst.BagUI.SetScrollExtend();
        BagSys.Inst.BagUI.ScrollMoveToSomeOne(0);
        // Item 0 is shown before NowSelect is set to 0, and ScrollReFreshData runs last so the
        // icon highlight sees index 0.
        BagSys.Inst.BagUI.ItemInfoDisplay(0);
        BagSys.Inst.NowSelect = 0;
        BagSys.Inst.BagUI.ScrollReFreshData();

        mStandBy = true;
    }

    public void UpdateUnit(int count, ref sItemIcon[] itemUnit)
    {
        for (int i = 0; i < itemUnit.Length; ++i)
        {
            // Four slots per row: row 2, slot 3 gives index 2*4+3 = 11; the ushort cast wraps past
            // 65535.
            mBagIdx = (ushort)((count * 4) + i);

            if (BagSys.Inst.TryGetItemData(mBagIdx, ref mItemInfo))
            {
                ItemIconManager.ProcessBagCompound(ref itemUnit[i], mItemInfo, BagSys.Inst.NowSelect == mBagIdx);
            }
            else
            {
                // Empty slots still get a click listener below; their index fails the checks in
                // ItemInfoDisplay.
                ItemIconManager.ProcessNoItemData(ref itemUnit[i]);
            }

            SetItemInfoDisplay(ref itemUnit[i].Button, mBagIdx);
        }
    }


    /// <summary>
    /// bagIdx is a value parameter, so each lambda keeps its own index even though mBagIdx changes
    /// on every loop pass.
    /// </summary>
    private void SetItemInfoDisplay(ref Button Btn, ushort bagIdx)
    {
        //--設定點擊狀態
        Btn.onClick.RemoveAllListeners();
        Btn.onClick.AddListener(
            () =>
            {
                // Order: show details, record the selection in BagSys, then redraw the select
                // boxes so the new highlight appears.
                BagSys.Inst.BagUI.ItemInfoDisplay(bagIdx);
                BagSys.Inst.NowSelect = bagIdx;

                //--刷新
                BagSys.Inst.BagUI.SelectBoxUpDate();
            }
        );
    }

    #endregion

}
/*
 *	庫存背包
 */
public class BagStore : IBagUI, IItemUnit, IBagItemInfoDisPlay
{
    //---兜底左右切換旗標
    private bool mLeftPageFlag;

    // 上手了沒
    private bool mStandBy;

    //---點選到的背包索引
    private ushort mBagIdx;

    private ItemInfo mItemInfo;
    private int mNowSelect = -1;

    /// <summary>
    /// Right panel only, with no Mask or LeftPanel, which matches ItemInfoDisplay here never
    /// filling the main info panel.
    /// </summary>
    BagSys.eBagGroup mBagGroup = BagSys.eBagGroup.OnlyRight | BagSys.eBagGroup.RightPanel;

    public bool SetLeftPageFlag { get { return mLeftPageFlag; } }

    public int NowSelect { set { mNowSelect = value; } }

    public int BagRowNum
    {
        get
        {
            // Rows come from GFunction.GetBagDataCount, while ItemInfoDisplay checks its bounds
            // against BagSys.Inst.ItemDataCount.
            return GFunction.GetBagDataCount();
        }
    }

    public bool StandBy { get { return mStandBy; } }

    #region BtnFun
    /// <summary>
    /// 某個道具位置狀態重新刷新
    /// </summary>
    /// <param name="btnIdx"></param>
    public void ItemInfoDisplay(int btnIdx)
    {
        // Same bounds rule as the other modes; here a valid pick only records the selection and
        // clears the new mark.
        if (btnIdx + 1 > BagSys.Inst.ItemDataCount
        || btnIdx < 0)
        {
            mLeftPageFlag = false;
            mNowSelect = -1;
            return;
        }

        // 如果不一樣才更換 順便過濾背包本身之間的Btn相關事件
        if (mNowSelect == btnIdx)
        {
            return;
        }

        ItemInfo infoData = null;

        if (!BagSys.Inst.TryGetItemData(btnIdx, ref infoData))
        {
            return;
        }
        mNowSelect = btnIdx;

        mLeftPageFlag = true;

        // 如果有則把框框關閉然後刷新new tip資料
        if (infoData.NewTip)
        {
            infoData.SetNewTip(false);
            ItemSys.Inst.ChangeNewTip(infoData);
            BagSys.Inst.SetNewTip(infoData, btnIdx);
            BagSys.Inst.BagUI.SelectBoxUpDate();
        }
    }

    #endregion

    #region ExternalFun

    public void ItemUpDate()
    {
        // Rebuilds the visible list from the sorted store/sold items.
        BagSys.Inst.ItemDataList = ItemSys.Inst.SortStoreSoldItem();
    }

    public void CloseUI()
    {
        MonoSingleton<UGUIManager>.Inst.CloseUI(EUINum.Bag);    // 關閉背包

        // Unlike the other two modes, BagSys.Inst.NowSelect is left untouched here.
        mNowSelect = -1;
        mStandBy = false;
    }

    public void InitUI()
    {
        BagSys.Inst.BagUI.SetUIGroup(mBagGroup);

        // The list is replaced after the panel group is set; no item is shown automatically at
        // open.
        BagSys.Inst.ItemDataList = ItemSys.Inst.SortStoreSoldItem();

        BagSys.Inst.BagUI.SetScrollExtend();
        BagSys.Inst.BagUI.ScrollMoveToSomeOne(0);

        mStandBy = true;
    }

    public void UpdateUnit(int count, ref sItemIcon[] itemUnit)
    {
        for (int i = 0; i < itemUnit.Length; ++i)
        {
            mBagIdx = (ushort)((count * 4) + i);

            if (BagSys.Inst.TryGetItemData(mBagIdx, ref mItemInfo))
            {
                // The highlight comes from CheckMultiSelect rather than NowSelect, so several
                // icons can be highlighted at once.
                ItemIconManager.ProcessBagStore(ref itemUnit[i], mItemInfo, BagSys.Inst.CheckMultiSelect(mItemInfo));
            }
            else
            {
                ItemIconManager.ProcessNoItemData(ref itemUnit[i]);
            }

            // The current mItemInfo reference is passed as an argument, so the lambda keeps that
            // item even after the field is reassigned.
            SetItemInfoDisplay(ref itemUnit[i].Button, mItemInfo, mBagIdx);
        }
    }

    private void SetItemInfoDisplay(ref Button Btn, ItemInfo infoData, ushort Idx)
    {
        //--設定點擊狀態
        Btn.onClick.RemoveAllListeners();
        Btn.onClick.AddListener(
            () =>
            {
                BagSys.Inst.BagUI.ItemInfoDisplay(Idx);
                // After the display step, the clicked item's multi-select state is updated in
                // BagSys.
                BagSys.Inst.SetMultiSelect(infoData, Idx);
            }
        );
    }

    #endregion

}
/*
 *  穿戴用的背包
 */
public class BagWearEquite : IBagUI, IItemUnit, IBagItemInfoDisPlay
{
    private ItemInfo mItemInfo;

    /// <summary>
    /// Holds the evolution-dot result computed at the end of ItemInfoDisplay.
    /// </summary>
    private bool     mDotReslut;

    //---兜底左右切換旗標
    private bool mLeftPageFlag;

    //// 上手了沒
    private bool mStandBy;

    //---點選到的背包索引
    private ushort mBagIdx;

    private UI071_Bag.sMainInfo mMainInfo = BagSys.Inst.BagUI.mMainInfo;

    private int mNowSelect = -1;

    /// <summary>
    /// Same group as the compound mode, so the left info panel is shown.
    /// </summary>
    BagSys.eBagGroup mBagGroup = BagSys.eBagGroup.Mask | BagSys.eBagGroup.LeftPanel | BagSys.eBagGroup.RightPanel;

    public bool SetLeftPageFlag { get { return mLeftPageFlag; } }

    public int NowSelect { set { mNowSelect = value; } }

    public int BagRowNum
    {
        get
        {
            return BagSys.Inst.ItemDataCount;
        }
    }
    public bool StandBy { get { return mStandBy; } }

    #region BtnFun
    /// <summary>
    /// 某個道具位置狀態重新刷新
    /// </summary>
    /// <param name="btnIdx"></param>
    public void ItemInfoDisplay(int btnIdx)
    {
        if (btnIdx + 1 > BagSys.Inst.ItemDataCount
        || btnIdx < 0)
        {
            mLeftPageFlag = false;
            mNowSelect = -1;
            return;
        }


        // 如果不一樣才更換 順便過濾背包本身之間的Btn相關事件
        if (mNowSelect == btnIdx)
        {
            return;
        }

        ItemInfo infoData = null;

        if (!BagSys.Inst.TryGetItemData(btnIdx, ref infoData))
        {
            return;
        }

        mNowSelect = btnIdx;

        mLeftPageFlag = true;

        mMainInfo.SetItemImage(infoData.ID, infoData.ColorLv);
        mMainInfo.SetKind(infoData.KindName);
        mMainInfo.SetName(infoData.Name, infoData.ColorLv);
        mMainInfo.SetNum(infoData.StackStr);
        mMainInfo.SetWeaponKind(infoData.WeaponKind);
        mMainInfo.SetLimitLv(infoData.LimitLv);
        mMainInfo.SetAuction(infoData.IsAuction);
        mMainInfo.SetMainInfo(infoData);
        // Each of the three main buttons is shown or hidden from the item's button flags; see
        // SetLeft, SetRight and SetDetailed.
        mMainInfo.SetMainBtn(SetLeft(infoData), SetRight(infoData), SetDetailed(infoData));
        mMainInfo.SetRightBtnText(SetRightBtnStr(infoData));
        mMainInfo.SetLeftBtnText(SetBtnUseStr(infoData)); // 更換穿戴的文字

        mMainInfo.SetMixNum(infoData);

        mMainInfo.LeftBtn.onClick.RemoveAllListeners();
        mMainInfo.LeftBtn.onClick.AddListener(() =>
        {
            UseLeftBtn(infoData);
        });

        // +2 檢查訓練所等級狀態
        sSaveMan warrior = Singleton<GPlayerData>.Inst.GetWarrior(BagSys.Inst.WarriorIdx);
        // A warrior below the item's LimitLv gets a greyed, non-interactable left button and a
        // recoloured limit text; e.g. Lv 10 against LimitLv 15 disables wearing.
        if (warrior.Level.Lv < infoData.LimitLv)
        {
            mMainInfo.LeftBtn.GetComponent<Image>().color = GColor.Game_Color_91;
            mMainInfo.LeftBtnText.color = GColor.Game_Color_91;
            mMainInfo.LimitLv.color = GColor.Game_Color_31;
            mMainInfo.LeftBtn.interactable = false;
        }
        else
        {
            mMainInfo.LeftBtn.GetComponent<Image>().color = GColor.Game_Color_0;
            mMainInfo.LeftBtnText.color = GColor.Game_Color_0;
            mMainInfo.LimitLv.color = GColor.Game_Color_11;
            mMainInfo.LeftBtn.interactable = true;
        }

        // Detailed and right buttons are rebound the same way, each capturing this infoData.
        mMainInfo.DetailedBtn.onClick.RemoveAllListeners();
        mMainInfo.DetailedBtn.onClick.AddListener(() =>
        {
            UseDetailedBtn(infoData);
        });

        mMainInfo.RightBtn.onClick.RemoveAllListeners();
        mMainInfo.RightBtn.onClick.AddListener(() =>
        {
            UseRightBtn(infoData);
        });

        // 如果有則把框框關閉然後刷新new tip資料
        if (infoData.NewTip)
        {
            infoData.SetNewTip(false);
            ItemSys.Inst.ChangeNewTip(infoData);
            BagSys.Inst.SetNewTip(infoData, btnIdx);
            BagSys.Inst.BagUI.SelectBoxUpDate();
        }

        // A dot is requested from ItemSys, but it is forced off once Rank reaches
        // GConst.MAX_RANK_LV; the same value drives both dot displays.
        mDotReslut = ItemSys.Inst.GetEquipEvolutionDot(infoData.ID, infoData.Kind);
        mDotReslut = infoData.Rank >= GConst.MAX_RANK_LV ? false : mDotReslut;
        BagSys.Inst.BagUI.SetMaininfoLeftBtnEvoDot(mDotReslut);
        BagSys.Inst.BagUI.SetEvoDotBtn(mDotReslut);
    }

    /// <summary>
    /// 穿戴按鈕字
    /// </summary>
    /// <param name="infoData"></param>
    /// <returns></returns>
    private uint SetBtnUseStr(ItemInfo infoData)
    {
        // The selected item counts as worn only when its RealIdx equals NowWearEquipRealIdx.
        if (BagSys.Inst.NowWearEquipRealIdx != infoData.RealIdx)
        {
            return 20127; // 穿戴
        }
        else
        {
            return 20339; // 取消穿戴
        }
    }

    private uint SetRightBtnStr(ItemInfo infoData)
    {
        // The right button reads "training" when the item has the Training flag; otherwise it
        // reads "upgrade".
        if (GFunction.GetItemBtnActiveFlag(infoData.ID, BagSys.eBtnFlag.Training))
        {
            return 20337; // 訓練
        }
        else
        {
            return 20134; // 升級
        }
    }

    /// <summary>
    /// 設定是否進行按鈕顯示的項目
    /// </summary>
    /// <param name="infoData"></param>
    private bool SetLeft(ItemInfo infoData)
    {
        // The left button shows if any one of the Use, Composite or Equip flags is set.
        return GFunction.GetItemBtnActiveFlag(infoData.ID, BagSys.eBtnFlag.Use)
            || GFunction.GetItemBtnActiveFlag(infoData.ID, BagSys.eBtnFlag.Composite)
            || GFunction.GetItemBtnActiveFlag(infoData.ID, BagSys.eBtnFlag.Equip);
    }

    private bool SetRight(ItemInfo infoData)
    {
        return GFunction.GetItemBtnActiveFlag(infoData.ID, BagSys.eBtnFlag.Training)
            || GFunction.GetItemBtnActiveFlag(infoData.ID, BagSys.eBtnFlag.GrowItem);
    }

    private bool SetDetailed(ItemInfo infoData)
    {
        return GFunction.GetItemBtnActiveFlag(infoData.ID, BagSys.eBtnFlag.Detail);
    }

    /// <summary>
    /// 穿戴按鈕行為
    /// </summary>
    private void UseLeftBtn(ItemInfo infoData)
    {

        // .宅訓練中無穿脫動作
        if (GFunction.GetItemBtnActiveFlag(infoData.ID, BagSys.eBtnFlag.IsOpenUse))
        {
            // Items flagged IsOpenUse cannot be worn or removed; message text 20541 is shown
            // instead.
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Txt, GText.Get(20541));
            return;
        }

        // 檢查訓練所等級狀態
        sSaveMan warrior = Singleton<GPlayerData>.Inst.GetWarrior(BagSys.Inst.WarriorIdx);
        // The level check is repeated here, apart from the button's interactable state set in
        // ItemInfoDisplay.
        if (warrior.Level.Lv < infoData.LimitLv)
        {
            return;
        }

        // CloseUI runs after the wear request, which also refreshes the role's equipment data.
        BagSys.Inst.ProcessWearEquip(infoData);
        CloseUI();

    }


    /// <summary>
    /// 強化按鈕行為
    /// </summary>
    private void UseRightBtn(ItemInfo infoData)
    {
        // 宅訓練中無動作
        if (GFunction.GetItemBtnActiveFlag(infoData.ID, BagSys.eBtnFlag.IsOpenUse))
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Txt, GText.Get(20541));
            return;
        }

        // 選擇會變更為選中的那把武器
        if (ItemSys.Inst.CheckKindRange(infoData.Kind, ItemSys.eItemKindRange.WeaponRangeStart_101, ItemSys.eItemKindRange.EquipRangeEnd_115))
        {
            // Only kinds in the 101 to 115 weapon/equip range act here; the wear state is sent
            // before the grow UI opens.
            Singleton<BagSys>.Inst.SendWearEquip();
            BagSys.Inst.BagUI.EquipGrowOpenUI(infoData);
        }
    }

    /// <summary>
    /// 詳細按鈕行為
    /// </summary>
    private void UseDetailedBtn(ItemInfo infoData)
    {
        if (ItemSys.Inst.CheckKindRange(infoData.Kind, ItemSys.eItemKindRange.WeaponRangeStart_101, ItemSys.eItemKindRange.EquipRangeEnd_115))
        {
            // The same kind range gates the detail view.
            DetailInfoSys.Inst.OpenUI(DetailInfoSys.eOpenKind.OpenUI, infoData);
            D.log("詳細介面");
        }
    }

    #endregion

    #region ExternalFun

    public void ItemUpDate()
    {
        // Rebuilds the list from the weapon limit, real equipment kind, worn RealIdx and the
        // warrior's current level.
        BagSys.Inst.ItemDataList = ItemSys.Inst.GetWarriorItemResult(BagSys.Inst.GetLimitWeapon(), BagSys.Inst.GetRealEquipKind(),
            BagSys.Inst.NowWearEquipRealIdx, BagSys.Inst.GetNowWarriorLv());
    }

    public void CloseUI()
    {
        MonoSingleton<UGUIManager>.Inst.CloseUI(EUINum.Bag);    // 關閉背包

        BagSys.Inst.NowSelect = -1;
        // The worn-item index is reset to ushort.MaxValue before RoleInfoUI refreshes its
        // equipment data.
        BagSys.Inst.NowWearEquipRealIdx = ushort.MaxValue;
        mNowSelect = -1;

        WarriorSys.Inst.RoleInfoUI.UpdateEquipData();

        // Restores the left button's colours and interactable state, since ItemInfoDisplay may
        // have disabled them for a level-locked item and the panel is shared.
        mMainInfo.LeftBtn.GetComponent<Image>().color = GColor.Game_Color_0;
        mMainInfo.LeftBtnText.color = GColor.Game_Color_0;
        mMainInfo.LimitLv.color = GColor.Game_Color_11;
        mMainInfo.LeftBtn.interactable = true;

        mStandBy = false;
    }

    public void InitUI()
    {
        BagSys.Inst.BagUI.SetUIGroup(mBagGroup);
        BagSys.Inst.BagUI.SetScrollExtend();
        BagSys.Inst.BagUI.ScrollMoveToSomeOne(0);

        // The list must be replaced before ItemInfoDisplay(0); otherwise index 0 would be looked
        // up in the previous list.
        BagSys.Inst.ItemDataList = ItemSys.Inst.GetWarriorItemResult(
            BagSys.Inst.GetLimitWeapon(), BagSys.Inst.GetRealEquipKind(),
            BagSys.Inst.NowWearEquipRealIdx, BagSys.Inst.GetNowWarriorLv());

        BagSys.Inst.BagUI.ItemInfoDisplay(0);
        BagSys.Inst.NowSelect = 0;
        BagSys.Inst.BagUI.ScrollReFreshData();

        // The main panel's hint callback is set to this mode's CloseUI.
        mMainInfo.SetHintCallBack(CloseUI);

        mStandBy = true;
    }

    public void UpdateUnit(int count, ref sItemIcon[] itemUnit)
    {
        for (int i = 0; i < itemUnit.Length; ++i)
        {
            // Same four-per-row mapping as the other modes: index = count*4 + i.
            mBagIdx = (ushort)((count * 4) + i);

            if (BagSys.Inst.TryGetItemData(mBagIdx, ref mItemInfo))
            {
                // Highlighted when BagSys.Inst.NowSelect matches this slot's index.
                ItemIconManager.ProcessWearEquip(ref itemUnit[i], mItemInfo, BagSys.Inst.NowSelect == mBagIdx);
            }
            else
            {
                ItemIconManager.ProcessNoItemData(ref itemUnit[i]);
            }

            SetItemInfoDisplay(ref itemUnit[i].Button, mBagIdx);
        }
    }


    private void SetItemInfoDisplay(ref Button Btn, ushort bagIdx)
    {
        //--設定點擊狀態
        Btn.onClick.RemoveAllListeners();

        Btn.onClick.AddListener(
            () =>
            {
                // Order matches the compound mode: show details, record NowSelect, then redraw the
                // select boxes.
                BagSys.Inst.BagUI.ItemInfoDisplay(bagIdx);
                BagSys.Inst.NowSelect = bagIdx;

                //--刷新
                BagSys.Inst.BagUI.SelectBoxUpDate();
            }
        );
    }

    #endregion
}
