/*
 * Runs a compound (crafting) screen. A three-per-row infinite scroll lists recipes from
 * CompoundItemSys.ItemDataList, and choosing one fills the left info panel. It also resets a
 * drill-down path kept in mTopPageList (item IDs for the top strip) and mNowCompoundList (recipe
 * IDs), both indexed by mNowCompoundIdx. ToggleMainInfo switches among panel 0 (item info), panel
 * 1 (the recipe at the current level) and panel 2 (where a material comes from). Clicking a
 * material either opens the bag picker, descends into that material's own recipe, or shows its
 * sources. mBagIdxDic maps recipe IDs to four per-slot bag indexes (-1 for none picked), which
 * SelectCompoundEquip fills and SendCompoundInfo reads when it builds the per-run material lists
 * sent to CompoundItemSys. KeepUIDataReturn is set when the screen hides and cleared by CloseUI,
 * and it decides whether InitUI restores or resets page, filter and selection.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UI091_CompoundItem : BaseUGUI
{
    #region 外部变数
    /// <summary>
    /// Recipe ID the screen is drawing now; it changes as the player drills into material recipes,
    /// so it is not always the recipe picked in the list.
    /// </summary>
    public ushort NowCompoundItemId
    {
        get
        {
             return mNowCompoundItemId;
        }
    }

    /// <summary>
    /// True while the filter buttons are fanned out; ExpandMove flips it at the end of each toggle.
    /// </summary>
    public bool ExpandMoveFlag
    {
        get
        {
            return mExpandMoveFlag;
        }
    }
    #endregion
    #region 内部变数
    //依Page切换的Btn
    [SerializeField]
    private sPageKind[] mPageKind;

    //筛选Btn
    [SerializeField]
    public sFilterBtn[] mFilterBtn;

    //无限捲动组件
    [SerializeField]
    private InfiniteScrollSys mScrollSys;
    #region 主画面左边
    //主体讯息
    [SerializeField]
    public sMainInfo mMainInfo = new sMainInfo();

    //左边物件阵列
    [SerializeField]
    private GameObject[] LeftPanel;

    //上层合成过程捲动
    [SerializeField]
    public sMainTopInfo mMainTopInfo = new sMainTopInfo();
    #endregion
    #region 合成画面右边
    //主体讯息
    [SerializeField]
    public sMainCompoundInfo mCopoundInfo = new sMainCompoundInfo();

    //材料画面主体讯息
    [SerializeField]
    public sMainSourceInfo mSourceInfo = new sMainSourceInfo();

    //筛选物件Obj
    [SerializeField]
    private GameObject mFilterListObj;

    //目前页面种类
    public CompoundItemSys.ePageKind mNowPageKind;
    
    //筛选子物件种类
    public CompoundItemSys.eEquipKind mEquipKind = CompoundItemSys.eEquipKind.ALL;

    //新手背包最低需求等级
    private byte LimitColorLv = 3;

    //目前合成ID
    private ushort mNowCompoundItemId;

    //选项对照图片
    private List<ushort> mTopPageList = new List<ushort>();
    //种类对照名称
    private uint[] mEquipName = new uint[] { 20130, 20199, 20198, 20197, 20196, 20195, 20194 };
    //合成纲图
    private List<ushort> mNowCompoundList = new List<ushort>();

    //记录使用哪个背包装备，用于装备回传
    private Dictionary<ushort, int[]> mBagIdxDic = new Dictionary<ushort, int[]>();
    #endregion

    //介面ItemInfo资讯
              CompoundItemInfo NowCompoundInfo;
    //控制参数
    private byte mUIKind;
    /// <summary>
    /// Flat index into ItemDataList of the highlighted list cell; UpdateUnit compares each cell's
    /// index against it.
    /// </summary>
    private int NowSelect;
    /// <summary>
    /// Material slot, 0 to 3, clicked last in the recipe view; SelectCompoundEquip writes the
    /// picked bag index into this slot.
    /// </summary>
    private int mNowCheckSelect;
    /// <summary>
    /// Depth in the drill-down path: 0 is the recipe picked from the list and each material click
    /// adds one; it indexes both mTopPageList and mNowCompoundList.
    /// </summary>
    private int mNowCompoundIdx;
    private bool mExpandMoveFlag;
    #endregion

    #region 系统函式
    /// <summary>
    /// Both infinite scrolls are initialised once on load, before any InitUI call sizes or
    /// refreshes them.
    /// </summary>
    protected override void OnLoadComplete()
    {
        mMainTopInfo.mScrollSys.Init();
        mScrollSys.Init();
    }

    /// <summary>
    /// Hiding marks the state as kept, so the next InitUI only redraws instead of resetting page,
    /// filter and selection.
    /// </summary>
    protected override void OnShow(bool show)
    {
        if (show)
        {
            InitUI();
        }
        else
        {
            Singleton<CompoundItemSys>.Inst.KeepUIDataReturn = true;
        }
    }

    /// <summary>
    /// The first page value becomes the eUIKind that InitUI switches on, so pageAy needs at least
    /// one element.
    /// </summary>
    protected override void OnShow(int[] pageAy)
    {
        Singleton<CompoundItemSys>.Inst.NowUIKind = EnumUtil.ToEnum<CompoundItemSys.eUIKind>(pageAy[0]);
        InitUI();
    }
    #endregion
    #region 介面初始化
    /// <summary>
    /// Only eUIKind.Default is handled; any other kind leaves the screen as it is.
    /// </summary>
    private void InitUI()
    {
        switch (Singleton<CompoundItemSys>.Inst.NowUIKind)
        {
            case CompoundItemSys.eUIKind.Default:
                {
                    Singleton<CompoundItemSys>.Inst.InitData();
                    // Returning keeps the last page; a fresh open starts on All.
                    mNowPageKind = Singleton<CompoundItemSys>.Inst.KeepUIDataReturn ? mNowPageKind : CompoundItemSys.ePageKind.All;
                    // When returning to the Equip page with a sub-filter, the filtered list is
                    // rebuilt so the list matches mEquipKind; otherwise the whole page list is
                    // used.
                    Singleton<CompoundItemSys>.Inst.ItemDataList = (Singleton<CompoundItemSys>.Inst.KeepUIDataReturn
                        && mNowPageKind == CompoundItemSys.ePageKind.Equip
                        && mEquipKind != CompoundItemSys.eEquipKind.ALL)
                        ? Singleton<CompoundItemSys>.Inst.GetCompoundItemEquipResult(mEquipKind)
                        : Singleton<CompoundItemSys>.Inst.GetCompoundItemResult(mNowPageKind);

                    // A fresh open resets filter visibility, button colours and names, the
                    // bag-choice map, the selection and the scroll. ItemInfoDisplay runs before
                    // SetScrollExtend so index 0 is already highlighted when the cells redraw.
                    if (!Singleton<CompoundItemSys>.Inst.KeepUIDataReturn)
                    {
                        SetFilterObj(mNowPageKind == CompoundItemSys.ePageKind.Equip);
                        //按键控制
                        SetPageBtnColor(mNowPageKind);
                        SetEquipName();
                        //清空记录
                        BagIdxAyClear();
                        ItemInfoDisplay(0);
                        SetScrollExtend();
                    }
                    else
                    {
                        // Returning keeps the previous selection and panels and only redraws the
                        // list cells.
                        SelectBoxUpDate();
                    }
                }
                break;
        }
    }
    #endregion

    #region 关闭介面
    public void CloseUI()
    {
        MonoSingleton<UGUIManager>.Inst.LastPage();
        // Clearing the flag after LastPage makes the next InitUI take the reset branch.
        Singleton<CompoundItemSys>.Inst.KeepUIDataReturn = false;
    }
    #endregion

    #region 各Btn的Function
    //查看信息
    public void OpenDetailInfo()
    {
        // Only products in the weapon-to-equipment kind range open a detail view; anything else
        // shows a warning.
        ItemInfo info = NowCompoundInfo.MixItemInfo;
        if (Singleton<ItemSys>.Inst.CheckKindRange(info.Kind
            , ItemSys.eItemKindRange.WeaponRangeStart_101
            , ItemSys.eItemKindRange.EquipRangeEnd_115))
        {
            Singleton<DetailInfoSys>.Inst.OpenUI(DetailInfoSys.eOpenKind.OpenUI, NowCompoundInfo.MixItemInfo);
        }
        else
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.WarnAndSound, GText.Get(320566));
        }
    }

    //合成
    public void CompoundProcess()
    {
        // Opens the recipe panel at the current depth, which ItemInfoDisplay sets to 0 for a list
        // pick.
        ToggleMainInfo(1);
    }

    //返回
    public void ReturnCompoundProcess()
    {
        // From the source panel (kind 2), the depth steps back one level, never below 0, to the
        // recipe that listed this material. From the recipe panel, the current level is just
        // redrawn.
        if(mUIKind == 2)
        {
            mNowCompoundIdx = Math.Max(mNowCompoundIdx - 1, 0);

        }
        ToggleMainInfo(1);
    }

    //合成确认拨送请求
    public void SendCompound()
    {
        // Stops early when CompoundItemSys reports that the recipe cannot be made, before money or
        // materials are checked here.
        if (!Singleton<CompoundItemSys>.Inst.CheckCanFamouspay(mNowCompoundItemId))
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.WarnAndSound, GText.Get(21696));
            return;
        }

        // Starts at the byte maximum so any material with a required Num lowers it. Each such
        // material caps it at bag total divided by Num, so needing 2 of A with 7 held and 1 of B
        // with 5 held gives min(3, 5) = 3 runs.
        byte Num = byte.MaxValue;
        sCompoundItem item = Singleton<GData>.Inst.GetCompoundItemData(mNowCompoundItemId);
        // AddNum is the money cost of one compound, compared against the player's money.
        if (item.AddNum > Singleton<GPlayerData>.Inst.Money)
        {
            GFunction.NotEnoughHint(ItemSys.eItemValueKind.Money_3);
            return;
        }
        bool Flag = false;
        for (byte i = 0; i < item.CompoundItemAy.Length; i++)
        {
            sItemType detail;
            //统计装备新手背包最低需求
            if (item.CompoundItemAy[i].ID > 0
                && Singleton<GData>.Inst.TryGetItemType(item.CompoundItemAy[i].ID, out detail)
                && Singleton<ItemSys>.Inst.CheckKindRange(detail.Kind, ItemSys.eItemKindRange.WeaponRangeStart_101, ItemSys.eItemKindRange.EquipRangeEnd_115)
                && detail.ColorLv >= LimitColorLv)
            {
                // One high-colour equipment material (colour level at least LimitColorLv) is
                // enough to force the confirmation path below.
                Flag = true;
            }

            //统计可以合成数量
            if (item.CompoundItemAy[i].Num > 0)
            {
                int Cnt = Singleton<CompoundItemSys>.Inst.GetBagItemTotalNum(item.CompoundItemAy[i].ID) / item.CompoundItemAy[i].Num;
                Num = (byte)Math.Min(Cnt, Num);
            }
        }

        // High-colour equipment materials, or a quantity of only one, skip the quantity picker.
        // High-colour equipment still asks for confirmation, with SendCompoundInfo for one compound as the
        // callback. A plain single combine goes straight through with Num 1.
        if (Flag || Num == 1)
        {
            if (Flag)
            {
                Singleton<GMessage>.Inst.ShowMessageBox(GText.Get(20336), GText.Get(21752), null, 0, null, 0, string.Empty, SendCompoundInfo, 1);
            }
            else
            {
                SendCompoundInfo(null, 1);
            }
        }
        else
        {
            // Otherwise a quantity dialog opens with Num passed in and SendCompoundInfo as the
            // callback that receives the chosen count.
            Singleton<GMessage>.Inst.ShowMessageBoxByCheckValue(GText.Get(20501), GText.Get(20173), 1, Num, 1, null, SendCompoundInfo, string.Empty);
        }
    }

    /// <summary>
    /// Builds one material list per run, keyed 0 to Num-1, then sends them all in one request. Obj
    /// is not used.
    /// </summary>
    private void SendCompoundInfo(GameObject Obj, int Num)
    {
        Dictionary<int, List<CompoundStuff>> sendList = new Dictionary<int, List<CompoundStuff>>();
        sCompoundItem item = Singleton<GData>.Inst.GetCompoundItemData(mNowCompoundItemId);
        for (byte count = 0; count < Num; count++)
        {
            List<CompoundStuff> StuffAy = new List<CompoundStuff>();
            for (byte i = 0; i < item.CompoundItemAy.Length; i++)
            {
                sItemType detail;
                if (item.CompoundItemAy[i].ID > 0
                    && Singleton<GData>.Inst.TryGetItemType(item.CompoundItemAy[i].ID, out detail))
                {
                    CompoundStuff subInfo = new CompoundStuff();
                    // StuffIndex records the recipe slot so each entry can be matched to its
                    // material.
                    subInfo.StuffIndex = i;
                    subInfo.ItemId = detail.ID;

                    if (Singleton<ItemSys>.Inst.CheckKindRange(detail.Kind, ItemSys.eItemKindRange.WeaponRangeStart_101, ItemSys.eItemKindRange.EquipRangeEnd_115))
                    {
                        if (detail.ColorLv >= LimitColorLv)
                        {
                            // High-colour equipment uses the bag index picked through
                            // SelectCompoundEquip. SendCompound routes these recipes through a
                            // confirmation with a count of one, so one stored index per slot
                            // covers the request.
                            int bagIdx = -1;
                            //判断是否有选择装备回传
                            if (mBagIdxDic.ContainsKey(mNowCompoundItemId))
                            {
                                bagIdx = (mBagIdxDic[mNowCompoundItemId])[i];
                            }

                            //无选择装备就直接回传
                            if (bagIdx == -1)
                            {
                                // With nothing picked, the first bag entry for that item is used.
                                // When the recipe has a slot array, that index is written back so
                                // later sends reuse the same piece.
                                List<ItemInfo> ItemList = Singleton<CompoundItemSys>.Inst.GetBagItemInfo(item.CompoundItemAy[i].ID);
                                bagIdx = ItemList[0].RealIdx;
                                //有选择装备就更新，预设值为随机第一件
                                if (mBagIdxDic.ContainsKey(mNowCompoundItemId))
                                {
                                    (mBagIdxDic[mNowCompoundItemId])[i] = bagIdx;
                                }
                            }

                            subInfo.BagIndex = (ushort)bagIdx;
                            StuffAy.Add(subInfo);
                        }
                        else
                        {
                            // Lower-colour equipment takes a different bag entry per run, so three
                            // runs use entries 0, 1 and 2.
                            List<ItemInfo> ItemList = Singleton<CompoundItemSys>.Inst.GetBagItemInfo(detail.ID);
                            subInfo.BagIndex = ItemList[count].RealIdx;
                            StuffAy.Add(subInfo);
                        }
                    }
                    else if (detail.Kind == GUtil.ToByte<ItemSys.eItemKind>(ItemSys.eItemKind.FormationBook_151))
                    {
                        // Formation books pick per run in the same way; a material of any other
                        // kind adds no entry for its slot.
                        List<ItemInfo> ItemList = Singleton<CompoundItemSys>.Inst.GetBagItemInfo(detail.ID);
                        subInfo.BagIndex = ItemList[count].RealIdx;
                        StuffAy.Add(subInfo);
                    }
                }
            }
            // Each run's list is added even when it is empty.
            sendList.Add(count, StuffAy);
        }

        //背包满了
        if (GFunction.CheckBagAddOverLimit(item.ItemID, Num))
        {
            // When CheckBagAddOverLimit reports true for the product and Num, only a notice is
            // shown and nothing is sent.
            Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.Get(28097), GText.Get(28009), null, 0, null, 0, GText.Get(20001), TextAnchor.MiddleCenter);
        }
        else
        {
            // Num is narrowed to a byte for the request.
            Singleton<CompoundItemSys>.Inst.SendCompoundInfo(91, mNowCompoundItemId, GUtil.ToByte<int>(Num), sendList);
        }
    }

    //切换 合成/材料/装备 筛选画面
    public void PageSwitch(GameObject Obj)
    {
        // The page kind comes from the clicked button's name.
        CompoundItemSys.ePageKind kind = GFunction.GetBtnConverKind<CompoundItemSys.ePageKind>(Obj.name);
        List<CompoundItemInfo> DataList = new List<CompoundItemInfo>();
        DataList = Singleton<CompoundItemSys>.Inst.GetCompoundItemResult(kind);
        // An empty page is refused with a warning, and the current page, list and filter stay as
        // they were.
        if (DataList.Count == 0)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.WarnAndSound, GText.Get(21244));
            return;
        }

        mNowPageKind = kind;
        // Switching pages drops any equipment sub-filter; the filter row is visible only on the
        // Equip page.
        mEquipKind = CompoundItemSys.eEquipKind.ALL;
        SetFilterObj(mNowPageKind == CompoundItemSys.ePageKind.Equip);
        // An open filter fan is folded back before the list changes.
        if (ExpandMoveFlag)
        {
            ExpandMove();
        }

        Singleton<CompoundItemSys>.Inst.ItemDataList = DataList;
        SetPageBtnColor(mNowPageKind);
        ItemInfoDisplay(0);
        SetScrollExtend();
    }

    //设置依Page切换的Btn颜色
    public void SetPageBtnColor<T>(T pageKind)
    {
        // Every page button is dimmed first. Then the one whose array index equals pageKind's enum
        // value is highlighted, so mPageKind must be ordered by that enum.
        for (int i = 0; i < mPageKind.Length; i++)
        {
            mPageKind[i].Btn.image.color = GColor.Game_Color_91;
            mPageKind[i].Name.color = GColor.Game_Color_91;
        }
        mPageKind[Convert.ToByte(pageKind)].Btn.image.color = GColor.Game_Color_1;
        mPageKind[Convert.ToByte(pageKind)].Name.color = GColor.Game_Color_21;
    }
    #endregion
    #region 筛选
    //设定筛选选项名称
    private void SetEquipName()
    {
        // Labels the first seven filter buttons from mEquipName and rewires their clicks, so
        // mFilterBtn needs at least seven entries.
        for (int i = 0; i < mEquipName.Length; i++)
        {
            mFilterBtn[i].BtnName.text = GText.Get(mEquipName[i]);
            SetPageClick(ref mFilterBtn[i].Btn, mFilterBtn[i].Btn.gameObject);
        }
    }

    private void SetPageClick(ref Button Btn, GameObject Obj)
    {
        // Listeners are cleared first so repeated InitUI calls do not stack handlers. Each click
        // then toggles the fan and applies the filter, in that order.
        Btn.onClick.RemoveAllListeners();
        Btn.onClick.AddListener(() =>
        {
            ExpandMove();
        });
        Btn.onClick.AddListener(() =>
        {
            SetEquipKind(Obj);
        });
    }

    //设定筛选种类
    private void SetEquipKind(GameObject Obj)
    {
        List<CompoundItemInfo> DataList = new List<CompoundItemInfo>();
        CompoundItemSys.eEquipKind equipKind = CompoundItemSys.eEquipKind.ALL;
        mEquipKind = equipKind;
        // Btn01 to Btn06 select an equipment kind. FilterBtn returns here, so its click only
        // toggles the fan. Any other name leaves DataList empty and ends in the warning.
        switch (Obj.name)
        {
            case "Btn01":
                DataList = Singleton<CompoundItemSys>.Inst.GetCompoundItemEquipResult(CompoundItemSys.eEquipKind.Treasure);
                equipKind = CompoundItemSys.eEquipKind.Treasure;
                break;
            case "Btn02":
                DataList = Singleton<CompoundItemSys>.Inst.GetCompoundItemEquipResult(CompoundItemSys.eEquipKind.Shoe);
                equipKind = CompoundItemSys.eEquipKind.Shoe;
                break;
            case "Btn03":
                DataList = Singleton<CompoundItemSys>.Inst.GetCompoundItemEquipResult(CompoundItemSys.eEquipKind.InnerArmor);
                equipKind = CompoundItemSys.eEquipKind.InnerArmor;
                break;
            case "Btn04":
                DataList = Singleton<CompoundItemSys>.Inst.GetCompoundItemEquipResult(CompoundItemSys.eEquipKind.Armor);
                equipKind = CompoundItemSys.eEquipKind.Armor;
                break;
            case "Btn05":
                DataList = Singleton<CompoundItemSys>.Inst.GetCompoundItemEquipResult(CompoundItemSys.eEquipKind.Helmet);
                equipKind = CompoundItemSys.eEquipKind.Helmet;
                break;
            case "Btn06":
                DataList = Singleton<CompoundItemSys>.Inst.GetCompoundItemEquipResult(CompoundItemSys.eEquipKind.Weapon);
                equipKind = CompoundItemSys.eEquipKind.Weapon;
                break;
            case "FilterBtn":
                return;
        }
        
        // An empty result keeps the shown list and shows a warning.
        if (DataList.Count == 0)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.WarnAndSound, GText.Get(21244));
            return;
        }
        
        mEquipKind = equipKind;
        Singleton<CompoundItemSys>.Inst.ItemDataList = DataList;
        ItemInfoDisplay(0);
        SetScrollExtend();
    }

    //筛选开关动画
    public void ExpandMove()
    {
        // Collapsed buttons sit at y -15. Opening spaces them 40 apart, so button i moves to -15 +
        // 40 * i: button 1 goes to 25 and button 6 to 225.
        Vector3 initPos = new Vector3(0, -15, 0);
        Vector3 Offset = new Vector3(0, 40, 0);
        // Join places every tween at the same point in the sequence, so all buttons move together
        // over 0.15 seconds. Button 0 is the toggle itself and only changes colour.
        Sequence mMoveSequence = DOTween.Sequence();
        mMoveSequence.SetLoops(1);
        if (mExpandMoveFlag)
        {
            mFilterBtn[0].Btn.image.color = GColor.Game_Color_1;
            for (int i = mFilterBtn.Length - 1; i > 0; i--)
            {
                mMoveSequence.Join(mFilterBtn[i].Btn.GetComponent<RectTransform>().DOAnchorPos3D(initPos, 0.15f).SetAutoKill(true));
            }
        }
        else
        {
            mFilterBtn[0].Btn.image.color = GColor.Game_Color_91;
            for (int i = 1; i < mFilterBtn.Length; i++)
            {
                initPos += Offset;
                mMoveSequence.Join(mFilterBtn[i].Btn.GetComponent<RectTransform>().DOAnchorPos3D(initPos, 0.15f).SetAutoKill(true));
            }
        }
        // The flag flips as soon as the tweens are queued, before they finish.
        mExpandMoveFlag = !mExpandMoveFlag;
    }

    //Filter筛选功能Obj是否显示
    public void SetFilterObj(bool Flag)
    {
        mFilterListObj.SetActive(Flag);
    }
    #endregion
    #region 合成画面
    //上层合成过程阵列
    public void UpdateTopUnit(int count, ref CompoundTopInfoUnit.TopInfoUnit itemUnit)
    {
        // Draws one cell of the top path strip; cell count stands for path level count.
        if(count < 0)return;
        // mTopPageList can hold entries deeper than the current level after the player steps back,
        // because SelectCompoundItem overwrites entries instead of trimming them. The count <=
        // mNowCompoundIdx test hides those entries.
        if (GUtil.CheckIndex(mTopPageList, count) 
            && count <= mNowCompoundIdx)
        {
            itemUnit.mUnitObj.SetActive(true);
            // Adorn is hidden on the first cell, and the current level's icon is highlighted.
            itemUnit.Adorn.SetActive(count != 0);
            ItemIconManager.ProcessNormal(ref itemUnit.mItem, mTopPageList[count]
                                                            , 0
                                                            , mNowCompoundIdx == count) ;
            itemUnit.mItem.Button.onClick.RemoveAllListeners();
            itemUnit.mItem.Button.onClick.AddListener(() =>
            {
                // Clicking an earlier level jumps back to it and shows its recipe; clicking the
                // current level does nothing.
                if (mNowCompoundIdx != count)
                {
                    mNowCompoundIdx = count;
                    ToggleMainInfo(1);
                }
            });
        }
        else
        {
            itemUnit.mUnitObj.SetActive(false);
        }
    }

    //装备捲动物件阵列
    public void UpdateUnit(int count, ref CompoundItemUnit.CompoundUnit[] itemUnit)
    {
        // Each scroll row holds three cells, so cell i of row count maps to list index count * 3 +
        // i; row 2, cell 1 is index 7.
        for (byte i = 0; i < itemUnit.Length; i++)
        {
            ushort Idx = (ushort)(count * 3 + i);
            CompoundItemInfo Info = new CompoundItemInfo();
            if(Singleton<CompoundItemSys>.Inst.TryCompoundItemData(Idx, ref Info))
            {
                // The dot marks recipes that CompoundItemSys reports as makeable.
                bool Cango = Singleton<CompoundItemSys>.Inst.CheckCanFamouspay(Info.ID);
                ItemIconManager.ProcessNormal(ref itemUnit[i].mItem
                                            , Info.MixItemInfo.ID
                                            , 0
                                            , NowSelect == Idx );
                //神灵装备标记
                sItemType detail;
                if(Singleton<GData>.Inst.TryGetItemType(Info.MixItemInfo.ID, out detail))
                {
                    // Bit 10 of the item type's flags turns on the GodEquip marker.
                    itemUnit[i].GodEquip.SetActive(GUtil.GetFlag(detail.BitAy, 10));
                }

                itemUnit[i].mDot.SetActive(Cango);
            }
            else
            {
                // Indexes past the end of the list close the icon.
                ItemIconManager.ProcessClose(ref itemUnit[i].mItem);
            }
            // Listeners are replaced on every redraw so a cell always acts on the index it
            // currently draws.
            SetItemInfoBtn(ref itemUnit[i].mItem.Button, new ItemInfo(), Idx);
        }
    }

    private void SetItemInfoBtn(ref Button Btn, ItemInfo infoData, ushort Idx)
    {
        Btn.onClick.RemoveAllListeners();
        Btn.onClick.AddListener(() => {
            //强制维护被选中装备Index
            ItemInfoDisplay(Idx);
            // Redraws the cells so the highlight follows the new NowSelect.
            SelectBoxUpDate();
        });
    }

    public void ScrollMoveToSomeOne(int someOne)
    {
        // Scrolls a three-per-row layout to the given item and redraws.
        mScrollSys.MoveToSomeOneForMutil(3, someOne);
        mScrollSys.RefreshData();
    }

    public void SetScrollExtend()
    {
        // Resizes the scroll for the current list at three per row, jumps back to the first row
        // and redraws; it runs after every list change.
        mScrollSys.OneRowMuitItemExpand(3, Singleton<CompoundItemSys>.Inst.ItemDataCount);
        mScrollSys.MoveToSomeOneForMutil(3, 0);
        mScrollSys.RefreshData();
    }

    public void SelectBoxUpDate()
    {
        mScrollSys.RefreshData();
    }

    public void ItemInfoDisplay(int btnIdx)
    {
        // NowSelect is updated even when the lookup fails, and in that case the panels are left
        // unchanged.
        NowSelect = btnIdx;

        if(!Singleton<CompoundItemSys>.Inst.TryCompoundItemData(btnIdx, ref NowCompoundInfo))
        {
            return;
        }
        
        // Panel 0 is shown and the top path strip hidden before the info fields are filled.
        ToggleMainInfo(0);
        mMainInfo.SetItemImage(NowCompoundInfo.MixItemInfo.ID, NowCompoundInfo.MixItemInfo.ColorLv);
        mMainInfo.SetName(NowCompoundInfo.MixItemInfo.Name, NowCompoundInfo.MixItemInfo.ColorLv);
        mMainInfo.SetKind(NowCompoundInfo.MixItemInfo.KindName);
        mMainInfo.SetNum(NowCompoundInfo.MixItemInfo.StackStr);
        mMainInfo.SetLimitLv(NowCompoundInfo.MixItemInfo.LimitLv);
        mMainInfo.SetAcuiton(NowCompoundInfo.MixItemInfo.IsAuction);
        mMainInfo.SetMainInfo(NowCompoundInfo.MixItemInfo);
        // A list pick restarts the drill-down path at level 0, holding only this item and this
        // recipe.
        mNowCompoundIdx = 0;
        //初始化就只有目前物件
        mTopPageList.Clear();
        mTopPageList.Insert(mNowCompoundIdx, NowCompoundInfo.MixItemInfo.ID);
        
        mNowCompoundList.Clear();
        mNowCompoundList.Insert(mNowCompoundIdx, NowCompoundInfo.ID);
        mNowCompoundItemId = NowCompoundInfo.ID;

        // The bag-choice map is cleared and seeded with an all -1 entry for this recipe, so
        // SelectCompoundEquip and SendCompoundInfo find a slot array for it.
        BagIdxAyClear();
        SetBagIdxDic(mNowCompoundItemId);
    }
    #endregion
    #region 右边Info画面控制
    /// <summary>
    /// mKind picks the panel: 0 for item info, 1 for the recipe at the current level, 2 for a
    /// material's sources. LeftPanel must be ordered to match.
    /// </summary>
    public void ToggleMainInfo(byte mKind)
    {
        mUIKind = mKind;
        if(mUIKind == 1)
        {
            // For the recipe panel, the current recipe ID is taken from mNowCompoundList at the
            // current depth before the recipe is drawn.
            GUtil.CheckIndex(mNowCompoundList, mNowCompoundIdx, ref mNowCompoundItemId);
            mCopoundInfo.SetCompoundProcess(mNowCompoundItemId);
        }

        for (byte i = 0; i < LeftPanel.Length; i++)
        {
            LeftPanel[i].SetActive(i == mKind);
        }
        // The path strip shows only for panels 1 and 2.
        ShowTopItemAy(mKind == 1 || mKind == 2);
    }

    public void ShowTopItemAy(bool Flag)
    {
        mMainTopInfo.Self.SetActive(Flag);
        if(!Flag)
        {
            return;
        }

        // Icon 0 is the product, so only icons from 1 on get click handlers.
        for (byte i = 1; i < mCopoundInfo.mItemIcon.Length; i++)
        {
            //合成要用的按鈕才有点击功能
            SetCompoundItemInfoBtn(ref mCopoundInfo.mItemIcon[i].Button, mCopoundInfo.mItemIcon[i].Self);
        }

        // Up to level 3, the strip uses four cells, starts at cell 0 and cannot be dragged. Deeper
        // paths use one cell per level and start three cells back so the last four show; at level
        // 5 there are 6 cells starting at cell 2.
        if(mNowCompoundIdx < 4)
        {
            mMainTopInfo.mScrollSys.CommonExpand(4);
            mMainTopInfo.mScrollSys.MoveToSomeOneForOneUnit(0);
            mMainTopInfo.mScrollRect.enabled = false;
        }
        else
        {
            mMainTopInfo.mScrollSys.CommonExpand(mNowCompoundIdx + 1);
            mMainTopInfo.mScrollSys.MoveToSomeOneForOneUnit(mNowCompoundIdx - 3);
            mMainTopInfo.mScrollRect.enabled = true;
        }
        mMainTopInfo.mScrollSys.RefreshData();
    }

    private void SetCompoundItemInfoBtn(ref Button Btn, GameObject Obj)
    {
        Btn.onClick.RemoveAllListeners();
        Btn.onClick.AddListener(() =>
        {
            SelectCompoundItem(Obj);
        });
    }

    public void SelectCompoundItem(GameObject Obj)
    {
        // ItemUnit 01 to 04 map to slots 0 to 3; any other name keeps the previous slot.
        switch (Obj.name)
        {
            case "ItemUnit 01":
                mNowCheckSelect = 0;
                break;
            case "ItemUnit 02":
                mNowCheckSelect = 1;
                break;
            case "ItemUnit 03":
                mNowCheckSelect = 2;
                break;
            case "ItemUnit 04":
                mNowCheckSelect = 3;
                break;
            default:
                break;
        }
        sCompoundItem compounbdItem = Singleton<GData>.Inst.GetCompoundItemData(mNowCompoundItemId);

        ItemInfo info = null;
        // High-colour equipment held in enough quantity opens the bag picker with the current
        // choice (-1 for none) instead of adding a path level.
        if (GFunction.TryGetItemInfo(compounbdItem.CompoundItemAy[mNowCheckSelect].ID, out info))
        {
            if(Singleton<ItemSys>.Inst.CheckKindRange(info.Kind, ItemSys.eItemKindRange.WeaponRangeStart_101, ItemSys.eItemKindRange.EquipRangeEnd_115)
                && info.ColorLv >= LimitColorLv
                && Singleton<CompoundItemSys>.Inst.GetBagItemTotalNum(compounbdItem.CompoundItemAy[mNowCheckSelect].ID) 
                >= compounbdItem.CompoundItemAy[mNowCheckSelect].Num
                )
            {
                int bagIdx = -1;
                if (mBagIdxDic.ContainsKey(mNowCompoundItemId))
                {
                    bagIdx = (mBagIdxDic[mNowCompoundItemId])[mNowCheckSelect];
                }
                Singleton<BagSys>.Inst.OpenCompoundEquip(compounbdItem.CompoundItemAy[mNowCheckSelect].ID, bagIdx);
                return;
            }

            // Any other material becomes a new level: its sources are filled in, the depth grows
            // by one, and the path entry at that depth is overwritten or appended.
            mSourceInfo.ItemName.text = info.Name;
            mSourceInfo.SetMainSourceInfo(info);
            mNowCompoundIdx = mNowCompoundIdx + 1;
            if(GUtil.CheckIndex(mTopPageList, mNowCompoundIdx))
            {
                mTopPageList[mNowCompoundIdx] = info.ID;
            }
            else
            {
                mTopPageList.Add(info.ID);
            }

            CompoundItemInfo compoundInfo = new CompoundItemInfo();
            // If the material has its own recipe, that recipe gets a fresh bag-choice entry and is
            // inserted at the new depth for ToggleMainInfo(1) to draw. Otherwise the source panel
            // is shown, and mNowCompoundList gets no entry for this level.
            if(Singleton<CompoundItemSys>.Inst.TyrCompoundItemDataCheckItemID(info.ID, ref compoundInfo))
            {
                SetBagIdxDic(compoundInfo.ID);
                mNowCompoundList.Insert(mNowCompoundIdx, compoundInfo.ID);
                ToggleMainInfo(1);
            }
            else
            {
                ToggleMainInfo(2);
            }
        }
    }

    /// <summary>
    /// Each recipe ID maps to four bag indexes, one per material slot, where -1 means no piece
    /// picked yet; an existing entry is reset, not kept.
    /// </summary>
    public void SetBagIdxDic(ushort CompoundID)
    {
        if (mBagIdxDic.ContainsKey(CompoundID))
        {
            mBagIdxDic[CompoundID] = new int[] { -1, -1, -1, -1 };
        }
        else
        {
            mBagIdxDic.Add(CompoundID, new int[] { -1, -1, -1, -1 });
        }
    }

    public void BagIdxAyClear()
    {
        mBagIdxDic.Clear();
    }

    /// <summary>
    /// Stores a picked bag index in the clicked slot of the current recipe; nothing is stored if
    /// the recipe has no entry.
    /// </summary>
    public void SelectCompoundEquip(ushort ItemBagIdx)
    {
        if(mBagIdxDic.ContainsKey(mNowCompoundItemId))
        {
            mBagIdxDic[mNowCompoundItemId][mNowCheckSelect] = ItemBagIdx;
        }
    }

    #endregion
    #region 结构区
    #region 左边Panel
    [Serializable]
    public class sPageKind
    {
        public Button Btn;
        public Text Name;
    };

    [Serializable]
    public class sFilterBtn
    {
        public Button Btn;
        public Text BtnName;
        public void SetBtnActive()
        {
            Btn.gameObject.SetActive(false);
        }
    };
    #region 主体右边画面
    //主画面资讯区
    [Serializable]
    public class sMainInfo
    {
        public Image Icon;
        public Image ColorLv;
        public Text Name;
        public Text LimitLv;
        public Text Kind;
        public Text Num;
        public Text IsAuction;
        public sCommonInfo[] MainInfo = new sCommonInfo[2];
        public RectTransform RectContent;
        public ScrollRect ScrollRect;

        public void SetItemImage(ushort itemID, byte Lv)
        {
            Icon.sprite = GFunction.GetItemIcon(itemID);
            ColorLv.sprite = GFunction.GetColorLvIcon(Lv);
        }

        public void SetName(string Text, byte colorLv)
        {
            Name.text = Text;
            Name.color = GColor.GetColorLv(colorLv);
        }

        public void SetLimitLv(ushort limitLv)
        {
            // A limit of 0 leaves text and colour untouched. Otherwise the level takes one colour
            // when above the player's level and another when it is reachable.
            if (limitLv > 0)
            {
                LimitLv.text = string.Format(GText.Get(20556), limitLv);
                if (limitLv > Singleton<GPlayerData>.Inst.Lv)
                {
                    LimitLv.color = GColor.Game_Color_31;
                }
                else
                {
                    LimitLv.color = GColor.Game_Color_11;
                }
            }
        }

        public void SetKind(string Text)
        {
            Kind.text = Text;
        }

        public void SetNum(string Text)
        {
            Num.text = Text;
        }

        public void SetAcuiton(bool flag)
        {
            if (flag)
            {
                IsAuction.text = GText.Get(20137);
            }
            else
            {
                IsAuction.text = GText.Get(20136);
            }
        }

        /// <summary>
        /// Texts are set and sized first, since the positions, content height and drag decision all
        /// read those sizes.
        /// </summary>
        public void SetMainInfo(ItemInfo info)
        {
            byte fatewarriorCount = 0;
            //FWIT数值
            SetInfoText(info);
            //基础资讯
            SetDescriptionText(info);
            //各资讯设定座标
            SetInfoTextPosition();
            //设定SrcollContent大小
            SetSrcollContentLength(fatewarriorCount);
            //是否可以拖曳
            SetDragMove();
        }

        private void SetInfoText(ItemInfo info)
        {
            MainInfo[0].InfoText.text = info.DetailInfoStr;
            // The text and its section both take the text's preferred height, so long info makes
            // the section taller.
            MainInfo[0].InfoText.rectTransform.sizeDelta = new Vector2(MainInfo[0].InfoText.rectTransform.sizeDelta.x,
                MainInfo[0].InfoText.preferredHeight);
            MainInfo[0].RectTransform.sizeDelta = new Vector2(0, MainInfo[0].InfoText.preferredHeight);
        }

        private void SetDescriptionText(ItemInfo info)
        {
            // Without explanation text, the second section is hidden, and the layout steps below
            // skip it.
            if (info.ExplainStr == string.Empty)
            {
                MainInfo[1].Self.SetActive(false);
                return;
            }

            MainInfo[1].Self.SetActive(true);
            MainInfo[1].InfoText.text = info.ExplainStr;
            MainInfo[1].InfoText.rectTransform.sizeDelta = new Vector2(MainInfo[1].InfoText.rectTransform.sizeDelta.x,
                MainInfo[1].InfoText.preferredHeight);
            MainInfo[1].RectTransform.sizeDelta = new Vector2(0, MainInfo[1].InfoText.preferredHeight);
        }

        private void SetInfoTextPosition()
        {
            //起始位置
            float Pos = -10;
            // Visible sections stack downward from y -10, each below the previous one's height,
            // with a 15 gap after every section but the first. With section 0 at height 100,
            // section 1 sits at -110.
            for (int i = 0; i < MainInfo.Length; i++)
            {
                //Active条件成立的才往下接
                if (MainInfo[i].Self.activeSelf)
                {
                    MainInfo[i].RectTransform.anchoredPosition3D = new Vector3(0, Pos, 0);
                    Pos -= MainInfo[i].RectTransform.sizeDelta.y;
                    if (i != 0)
                    {
                        //直线间格
                        Pos -= 15;
                    }
                }
            }
        }

        private void SetSrcollContentLength(byte fatewarriorCount)
        {
            // Height is 20 plus each visible section's height, plus 30 for every visible section
            // after the first; heights 100 and 60 give 210.
            float contentLength = 20;
            for (int i = 0; i < MainInfo.Length; i++)
            {
                if (MainInfo[i].Self.activeSelf)
                {
                    contentLength += MainInfo[i].RectTransform.sizeDelta.y;
                    if (i != 0)
                    {
                        contentLength += 30f;
                    }
                }
            }
            RectContent.sizeDelta = new Vector2(0, contentLength);
            // The content is scrolled back to the top for each new item.
            RectContent.anchoredPosition = Vector2.zero;
        }

        //判断是否可以拖曳
        private void SetDragMove()
        {
            // Dragging is on only when the content is at least 195 tall, so 210 scrolls and 150
            // does not.
            ScrollRect.enabled = (RectContent.sizeDelta.y < 195) ? false : true;
        }

    };

    //捲动物件
    [Serializable]
    public class sMainTopInfo
    {
        public GameObject Self;
        public InfiniteScrollSys mScrollSys;
        public ScrollRect mScrollRect;
    };

    //请求画面资讯区
    [Serializable]
    public class sMainCompoundInfo
    {
        public sItemIcon[] mItemIcon;
        public Text[] mCompoundNum;
        public Image[] Line;
        public Text ItemName;
        public Text CostInfo;
        public Text SuccessRate;
        public Image ComoundBtu;

        public void SetCompoundProcess(ushort Id)
        {
            // Nothing is redrawn for a recipe whose ID is 0.
            sCompoundItem compoundItem = Singleton<GData>.Inst.GetCompoundItemData(Id);
            byte Cnt = 0;
            if (compoundItem.ID > 0)
            {
                // Icon 0 is the product; material slot i draws into icon i + 1 and count text i.
                ItemIconManager.ProcessNormal(ref mItemIcon[0], compoundItem.ItemID, 0, false);
                for (byte i = 0; i < compoundItem.CompoundItemAy.Length; i++)
                {
                    byte itemCnt = (byte)(i + 1);
                    if (compoundItem.CompoundItemAy[i].ID > 0)
                    {
                        ItemIconManager.ProcessNormal(ref mItemIcon[itemCnt], compoundItem.CompoundItemAy[i].ID, 0, false);
                        // The count text shows bag total against required amount, and its colour
                        // changes when the bag holds enough.
                        mCompoundNum[i].text = string.Format(GText.Get(20146), Singleton<CompoundItemSys>.Inst.GetBagItemTotalNum(compoundItem.CompoundItemAy[i].ID), compoundItem.CompoundItemAy[i].Num);
                        mCompoundNum[i].color = Singleton<CompoundItemSys>.Inst.GetBagItemTotalNum(compoundItem.CompoundItemAy[i].ID) >= compoundItem.CompoundItemAy[i].Num ? GColor.Game_Color_0 : GColor.Game_Color_36;
                        Cnt++;
                    }
                    else
                    {
                        ItemIconManager.ProcessClose(ref mItemIcon[itemCnt]);
                    }
                }
                // Materials are centred 90 apart. Four start at -135 (-135, -45, 45, 135), three
                // start at -90, two at -45, and one sits at 0 because the switch leaves the
                // defaults.
                float Spaceing = 90;
                float StartPosX = 0;
                float FirstPosX = 0;
                float FirstLineLeng = 0;
                switch (Cnt)
                {
                    case 4:
                        StartPosX = -45 * 3;
                        FirstPosX = 68;
                        FirstLineLeng = 152;
                        break;
                    case 3:
                        StartPosX = -45 * 2;
                        FirstPosX = 46;
                        FirstLineLeng = 106;
                        break;
                    case 2:
                        StartPosX = -45 * 1;
                        FirstPosX = 21;
                        FirstLineLeng = 65;
                        break;
                }
                // Line i shows with material icon i + 1. With more than one material, the first
                // and last lines use Lg_01, the last mirrored by a 180 degree Y rotation at
                // -FirstPosX. The rest, and a single material, use Lg_02 at width 35, at y 50 for
                // one material and 35 otherwise.
                for (byte i = 0; i < Line.Length; i++)
                {
                    byte itemID = (byte)(i + 1);
                    if (mItemIcon[itemID].Self.activeSelf)
                    {
                        mItemIcon[itemID].Self.GetComponent<RectTransform>().localPosition = new Vector3(StartPosX + Spaceing * i, -57);
                    }
                    Line[i].gameObject.SetActive(mItemIcon[itemID].Self.activeSelf);
                    if (i == 0 && Cnt != 1)
                    {
                        Line[i].sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("Lg_01");
                        Line[i].rectTransform.localPosition = new Vector3(FirstPosX, 42);
                        Line[i].rectTransform.sizeDelta = new Vector2(FirstLineLeng, 68);
                        Line[i].transform.SetLocalRotationY(0f);
                    }
                    else if (i == (Cnt - 1) && Cnt != 1)
                    {
                        Line[i].sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("Lg_01");
                        Line[i].rectTransform.localPosition = new Vector3(-FirstPosX, 42);
                        Line[i].rectTransform.sizeDelta = new Vector2(FirstLineLeng, 68);
                        Line[i].transform.SetLocalRotationY(180f);
                    }
                    else
                    {
                        Line[i].sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("Lg_02");
                        if(Cnt == 1)
                        {
                            Line[i].rectTransform.localPosition = new Vector3(0, 50);
                        }
                        else
                        {
                            Line[i].rectTransform.localPosition = new Vector3(0, 35);
                        }
                        Line[i].rectTransform.sizeDelta = new Vector2(35, 68);
                        Line[i].transform.SetLocalRotationY(0f);
                    }
                }

                CostInfo.text = string.Format(GText.Get(20536), compoundItem.AddNum);
                // The success rate is shown capped at 100 percent.
                SuccessRate.text = string.Format("{0}%", Mathf.Min(compoundItem.SucceseRate, 100));
                bool Cango = Singleton<CompoundItemSys>.Inst.CheckCanFamouspay(Id);
                // The button sprite shows whether CompoundItemSys reports the recipe as makeable.
                ComoundBtu.sprite = Cango ? MonoSingleton<UGUIManager>.Inst.GetSprite("but01") : MonoSingleton<UGUIManager>.Inst.GetSprite("but04");
            }
        }
    };

    //材料画面资讯区
    [Serializable]
    public class sMainSourceInfo
    {
        public Text ItemName;
        public sSourceInfo SourceInfo;
        public RectTransform RectContent;
        public ScrollRect ScrollRect;

        /// <summary>
        /// Text is set first, then position, content height and drag, each step reading what the
        /// previous one set.
        /// </summary>
        public void SetMainSourceInfo(ItemInfo info)
        {
            byte fatewarriorCount = 0;
            //基础资讯
            SetSourceText(info);
            //各资讯设定座标
            SetSourceTextPosition();
            //设定SrcollContent大小
            SetSrcollContentLength(fatewarriorCount);
            //是否可以拖曳
            SetDragMove();
        }

        private void SetSourceText(ItemInfo info)
        {
            sItemType detail = Singleton<GData>.Inst.GetItemType(info.ID);
            //如果都没有资料就隐藏起来
            if (CheckSourceHaveData(detail.Source))
            {
                // CheckSourceHaveData returns true when every source is 0, having already hidden
                // the block, so nothing else is filled in.
                return;
            }
            SetSourceTitleText();
            // Each source row shows the text for its ID, or hides when the ID is 0; detail.Source
            // needs at least as many entries as SourceAy.
            for (int i = 0; i < SourceInfo.SourceAy.Length; i++)
            {
                if (detail.Source[i] == 0)
                {
                    SourceInfo.SourceAy[i].gameObject.SetActive(false);
                }
                else
                {
                    SourceInfo.SourceAy[i].gameObject.SetActive(true);
                    SourceInfo.SourceAy[i].text = GText.Get(detail.Source[i]);
                }
            }
        }

        //如果都没有资料就隐藏起来
        private bool CheckSourceHaveData(uint[] Source)
        {
            // Starts true and turns false at any nonzero source; the block is shown only when some
            // source exists.
            bool Flag = true;
            for (int i = 0; i < Source.Length; i++)
            {
                if (Source[i] != 0)
                {
                    Flag = false;
                }
            }
            SourceInfo.Self.SetActive(!Flag);
            return Flag;
        }

        private void SetSourceTitleText()
        {
            SourceInfo.Title.text = GText.ColorText(GText.Get(20500), GColor.Game_Color_65);
        }

        private void SetSourceTextPosition()
        {
            //起始位置
            float Pos = -10;
            // The block is placed at y -10 only when it is visible.
            if (SourceInfo.Self.activeSelf)
            {
                SourceInfo.RectTransform.anchoredPosition3D = new Vector3(0, Pos, 0);
                Pos -= SourceInfo.RectTransform.sizeDelta.y;
            }
        }

        private void SetSrcollContentLength(byte fatewarriorCount)
        {
            // Height is 20 plus the block height less 20, minus 30 for each hidden source row. A
            // 200-tall block with two hidden rows gives 140, which is too short to drag.
            float contentLength = 20;
            if (SourceInfo.Self.activeSelf)
            {
                contentLength += SourceInfo.RectTransform.sizeDelta.y - 20;
            }

            for (int i = 0; i < SourceInfo.SourceAy.Length; i++)
            {
                if (!SourceInfo.SourceAy[i].gameObject.activeSelf)
                {
                    contentLength -= 30;
                }
            }

            RectContent.sizeDelta = new Vector2(0, contentLength);
            RectContent.anchoredPosition = Vector2.zero;
        }

        //判断是否可以拖曳
        private void SetDragMove()
        {
            // Uses the same 195 threshold as the item info panel.
            ScrollRect.enabled = (RectContent.sizeDelta.y < 195) ? false : true;
        }

    };

    //资讯内容
    [Serializable]
    public struct sCommonInfo
    {
        public GameObject Self;
        public Text InfoText;
        public RectTransform RectTransform;
    };

    //掉落资讯
    [Serializable]
    public struct sSourceInfo
    {
        public GameObject Self;
        public Text Title;
        public UrlText[] SourceAy;
        public RectTransform RectTransform;
    };
    #endregion
    #endregion
    #endregion

    //string 名称
    public override string ResName { get { return base.name; } }
}
