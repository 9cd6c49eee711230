/*
 * Runs the equipment-melting page of the forge UI. A left scrolling list shows every meltable
 * item, a right grid shows the selected ones, and a text shows the reward the selection would
 * give. All shared state lives in the MeltingSys singleton: the item list, the selected indices,
 * the forge kind and the ForgeUI. The handlers here change that selection, recompute the reward
 * totals and redraw both lists. InitUI must run before the lists are drawn, because it loads
 * ItemsWhichCanBeMelted, whose length sizes the left list.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MeltingEquip : IForgeUI, IMeltingLeftDrag, IMeltingRightDrag, IForgeMainPage, IForgeButton
{


    /// <summary>
    /// Scratch indices written while a cell is drawn. Button closures capture their own Idx
    /// parameter, not these fields.
    /// </summary>
    int mLeftIdx = 0;
    int mRightIdx = 0;
    /// <summary>
    /// Shared buffer filled by TryGetItemData in MeltingValue and both drag updaters. Its contents
    /// are only meaningful right after a successful call.
    /// </summary>
    ItemInfo mItemInfo;
    Color mSelectColor;

    private MeltingSys.eUIGroup mUIGroup = MeltingSys.eUIGroup.G_TOP02;

    /// <summary>
    /// Text ids passed as a whole to SetMainPageName.
    /// </summary>
    readonly uint[] MAIN_PAGE_NAME = new uint[] {
        20488,
        20127,
        21068
    };

    /// <summary>
    /// Icon ids used both for the top currency bar in SetBonus and for the reward value images in
    /// InitUI.
    /// </summary>
    readonly ushort[] COIN_ICON = new ushort[] {
        42,
        49,
    };

    /// <summary>
    /// Maps the clicked tab's object name to a forge kind and ignores a click on the current tab.
    /// Otherwise it stores the kind, recolours the tabs and clears the selection, so the new page
    /// starts with nothing selected, then calls SwitchUI.
    /// </summary>
    public void SwitchMainPage(ref GameObject Obj)
    {
        MeltingSys.eKindOfForge KindNum = GetMainPageKindNum(Obj.name);

        if (Singleton<MeltingSys>.Inst.ForgeKind == KindNum)
        {
            return;
        }

        Singleton<MeltingSys>.Inst.ForgeKind = KindNum;
        Singleton<MeltingSys>.Inst.ForgeUI.SetMainPageColor(Singleton<MeltingSys>.Inst.ForgeKind);
        Singleton<MeltingSys>.Inst.RemoveAllDataFromSelectedThings();
        Singleton<MeltingSys>.Inst.ForgeUI.SwitchUI();
    }

    public void SetMainPageName()
    {
        Singleton<MeltingSys>.Inst.ForgeUI.SetMainPageName(MAIN_PAGE_NAME);
    }
    /// <summary>
    /// B01, B02 and B03 map to Warrior, Equip and Exchange. Any other name, such as "B04", falls
    /// back to Warrior.
    /// </summary>
    MeltingSys.eKindOfForge GetMainPageKindNum(string Name)
	{
		switch (Name)
		{
            case "B01":
                {
                    return MeltingSys.eKindOfForge.Warrior;
                }
            case "B02":
                {
                    return MeltingSys.eKindOfForge.Equip;
                }
            case "B03":
                {
                    return MeltingSys.eKindOfForge.Exchange;
                }
            default:
                {
                    return MeltingSys.eKindOfForge.Warrior;
                }
		}
	}    
    
    /// <summary>
    /// Sets both the icons and the values of the top currency bar from the player's grow item value
    /// and soul stone.
    /// </summary>
    void SetBonus()
    {
        //Currency
        uint[] TempGet = Singleton<StoreSys>.Inst.GetInfoAy(
              Singleton<GPlayerData>.Inst.GrowItemValue       
            , Singleton<GPlayerData>.Inst.SoulStone
            );

        Singleton<MeltingSys>.Inst.ForgeUI.SetTop02InfoIcon(COIN_ICON);
        Singleton<MeltingSys>.Inst.ForgeUI.SetInfoValue(TempGet);
    }

    /// <summary>
    /// Updates only the currency values and leaves the icons as SetBonus set them.
    /// </summary>
    public void RefreshCurrencyInfo()
    {
        //Currency
        uint[] TempGet = Singleton<StoreSys>.Inst.GetInfoAy(
              Singleton<GPlayerData>.Inst.GrowItemValue
            , Singleton<GPlayerData>.Inst.SoulStone
            );

        Singleton<MeltingSys>.Inst.ForgeUI.SetInfoValue(TempGet);
    }

    /// <summary>
    /// Select-all button. With no meltable items it shows message 21501 and stops. Otherwise it
    /// fills the selection, recomputes the reward totals and redraws both lists.
    /// </summary>
    public void InvokeLeftButtonEvent()
    {
        if (Singleton<MeltingSys>.Inst.LengthOfItemsWhichCanBeMelted == 0)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.End, GText.Get(21501));
            return;
        }
        SelectAll();

        SetMeltingValue();
        Singleton<MeltingSys>.Inst.ForgeUI.RefreshLeftDrag();
        Singleton<MeltingSys>.Inst.ForgeUI.RefreshRightDrag();
    }

    /// <summary>
    /// Walks the meltable list in order and adds each index not yet selected until the selection
    /// holds 10. For example, with 20 items and indices 0, 5 and 9 already chosen, it adds 1, 2, 3,
    /// 4, 6, 7 and 8. The cap of 10 matches the one enforced per click in SetLeftBtn.
    /// </summary>
    void SelectAll()
    {
        for (int idx = 0; idx < Singleton<MeltingSys>.Inst.LengthOfItemsWhichCanBeMelted; idx++)
        {
            if (Singleton<MeltingSys>.Inst.GetCountOfListOfSelectedThings() >= 10)
            {
                break;
            }
            else if (!Singleton<MeltingSys>.Inst.CheckDataIsInSelectedThings(idx))
            {
                Singleton<MeltingSys>.Inst.AddItemToSelectedItems(idx);
            }
        }
    }

    /// <summary>
    /// Melt button with three guards in order: no meltable items (21501), an empty selection
    /// (21502), then CheckGrowLv. When CheckGrowLv is true, AskGrowLv is called instead and
    /// MeltEquipment is not reached here.
    /// </summary>
    public void InvokeRightButtonEvent()
    {
        if (Singleton<MeltingSys>.Inst.LengthOfItemsWhichCanBeMelted == 0)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.End, GText.Get(21501));
            return;
        }

        if (Singleton<MeltingSys>.Inst.GetCountOfListOfSelectedThings() == 0)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.End, GText.Get(21502));
            return;
        }

        if (Singleton<MeltingSys>.Inst.CheckGrowLv())
        {
            Singleton<MeltingSys>.Inst.AskGrowLv();
            return;
        }

        Singleton<MeltingSys>.Inst.MeltEquipment();
    }

    /// <summary>
    /// Adds each selected item's soul stone and grow value onto the caller's totals. If any lookup
    /// fails, both totals are reset to 0 and the loop stops, so the page shows zero rather than a
    /// partial sum.
    /// </summary>
    void MeltingValue(ref uint GrowValue, ref uint SoldStone)
    {
        for (int idx = 0; idx < Singleton<MeltingSys>.Inst.GetCountOfListOfSelectedThings(); idx++)
        {
            if(!Singleton<MeltingSys>.Inst.TryGetItemData(Singleton<MeltingSys>.Inst.GetSingleDataFromSelectedThings(idx), ref mItemInfo))
            {
                SoldStone = 0;
                GrowValue = 0;
                break;
            }

            SoldStone += Singleton<MeltingSys>.Inst.GetEquipSoldStone(mItemInfo.Kind, mItemInfo.ColorLv, mItemInfo.Rank);
            GrowValue += Singleton<MeltingSys>.Inst.GetDismantleGrowItemValue(mItemInfo.GrowLv, mItemInfo.ColorLv);
        }
    }
    /// <summary>
    /// Both totals start at zero because MeltingValue accumulates onto what it is given.
    /// </summary>
    void SetMeltingValue()
    {
        uint GrowValue = 0;
        uint SoldStone = 0;
        MeltingValue(ref GrowValue, ref SoldStone);

        Singleton<MeltingSys>.Inst.ForgeUI.SetValueText(GrowValue, SoldStone);
    }

    /// <summary>
    /// Sizes the left list to the meltable count, rebuilds the right grid and scrolls the left list
    /// back to its first entry.
    /// </summary>
    void SetDrag()
    {
        Singleton<MeltingSys>.Inst.ForgeUI.SetLeftDrag(Singleton<MeltingSys>.Inst.LengthOfItemsWhichCanBeMelted);
        Singleton<MeltingSys>.Inst.ForgeUI.SetRightDrag();

        Singleton<MeltingSys>.Inst.ForgeUI.MoveToSomeOneLeftDrag(0);
    }

    /// <summary>
    /// Clears the selection before going back so it does not carry into the next visit.
    /// </summary>
    public void CloseUI()
    {
        Singleton<MeltingSys>.Inst.RemoveAllDataFromSelectedThings();
        UGUIManager.Inst.LastPage();
    }

    /// <summary>
    /// Always opens on the Equip kind. ItemsWhichCanBeMelted is assigned before SetDrag and
    /// SetNoSelect because both read its length; SetNoSelect gets true with text 21447 when the
    /// list is empty.
    /// </summary>
    public void InitUI()
    {
        Singleton<MeltingSys>.Inst.ForgeKind = MeltingSys.eKindOfForge.Equip;
        Singleton<MeltingSys>.Inst.ForgeUI.SetMainPageColor(Singleton<MeltingSys>.Inst.ForgeKind);
        Singleton<MeltingSys>.Inst.ForgeUI.SetUIGroup(mUIGroup);
        Singleton<MeltingSys>.Inst.ForgeUI.SetTitle(21383);
        Singleton<MeltingSys>.Inst.ForgeUI.SetLittleTitle(21384);
        Singleton<MeltingSys>.Inst.ForgeUI.SetGetValueText(21385);
        Singleton<MeltingSys>.Inst.ForgeUI.SetBtnText(20349, 21386);
        Singleton<MeltingSys>.Inst.ForgeUI.SetValueText(0, 0);
        Singleton<MeltingSys>.Inst.ForgeUI.SetValueImage(COIN_ICON);

        SetBonus();

        Singleton<MeltingSys>.Inst.ItemsWhichCanBeMelted = Singleton<ItemSys>.Inst.GetMeltingResult(MeltingSys.eMeltingPageKind.All);
        SetDrag();

        Singleton<MeltingSys>.Inst.ForgeUI.SetNoSelect(Singleton<MeltingSys>.Inst.LengthOfItemsWhichCanBeMelted == 0, 21447);
    }

    /// <summary>
    /// Clears the selection first, so SetMeltingValue then shows 0 and 0. It then reloads the
    /// meltable list and redraws both lists from it.
    /// </summary>
    public void RefreshData()
    {
        Singleton<MeltingSys>.Inst.RemoveAllDataFromSelectedThings();

        RefreshCurrencyInfo();

        SetMeltingValue();
        Singleton<MeltingSys>.Inst.ItemsWhichCanBeMelted = Singleton<ItemSys>.Inst.GetMeltingResult(MeltingSys.eMeltingPageKind.All);

        SetDrag();
    }

    /// <summary>
    /// Draws the left cell for list index count. The toggle uses Game_Color_0 when the item is
    /// selected and Game_Color_12 otherwise. The star shows only for a non-zero Rank. When the
    /// lookup fails the cell is hidden, but both buttons are still rebound to this index.
    /// </summary>
    public void UpdateForgeLeftDrag(int count, ref WarriorListUnit.sWarriorListUnit Unit)
    {
        mLeftIdx = count;
        if (Singleton<MeltingSys>.Inst.TryGetItemData(mLeftIdx, ref mItemInfo))
        {
            Unit.UnitObj.SetActive(true);
            Unit.IsSkill.gameObject.SetActive(false);

            Unit.HeadImge.sprite = GFunction.GetItemIcon(mItemInfo.ID);
            Unit.Name.color = GColor.GetColorLv(mItemInfo.ColorLv);
            Unit.Name.text = mItemInfo.Name;
            Unit.Block.overrideSprite = GFunction.GetColorLvIcon(mItemInfo.ColorLv);
            Unit.Lv.text = string.Empty;

            mSelectColor = Singleton<MeltingSys>.Inst.CheckDataIsInSelectedThings(mLeftIdx)
                            ? GColor.Game_Color_0
                            : GColor.Game_Color_12;
            Unit.ToggleImg.color = mSelectColor;

            if (mItemInfo.Rank != 0)
            {
                Unit.StarLvImg.gameObject.SetActive(true);
                Unit.StarLvImg.overrideSprite = GFunction.GetRankStarIcon(mItemInfo.Rank);
            }
            else
            {
                Unit.StarLvImg.gameObject.SetActive(false);
            }
        }
        else
        {
            Unit.UnitObj.SetActive(false);
        }
        SetLeftBtn(ref Unit.ToggleBtn, mLeftIdx);
        SetIconBtn(ref Unit.IconBtn, mLeftIdx);
    }

    /// <summary>
    /// Cells are reused, so RemoveAllListeners runs first; otherwise earlier closures would also
    /// fire for the old index. A click is refused with message 21505 when 10 items are selected and
    /// this index is not among them.
    /// </summary>
    void SetLeftBtn(ref Button Btn, int Idx)
    {
        Btn.onClick.RemoveAllListeners();
        Btn.onClick.AddListener(() =>
        {
            if (Singleton<MeltingSys>.Inst.GetCountOfListOfSelectedThings() == 10 && !Singleton<MeltingSys>.Inst.CheckDataIsInSelectedThings(Idx))
            {
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.End, GText.Get(21505));
                return;
            }

            Singleton<MeltingSys>.Inst.NowSelectIdx = Idx;

            Singleton<MeltingSys>.Inst.AddItemToSelectedItems(Idx);
            SetMeltingValue();
            Singleton<MeltingSys>.Inst.ForgeUI.RefreshLeftDrag();
            Singleton<MeltingSys>.Inst.ForgeUI.RefreshRightDrag();
        });
    }

    /// <summary>
    /// Uses a local ItemInfo rather than mItemInfo, because the click happens later, when the
    /// shared buffer may hold another item.
    /// </summary>
    void SetIconBtn(ref Button Btn, int Idx)
    {
        Btn.onClick.RemoveAllListeners();
        Btn.onClick.AddListener(() =>
        {
            ItemInfo iteminfo = new ItemInfo();
            if (Singleton<MeltingSys>.Inst.TryGetItemData(Idx, ref iteminfo))
            {
                GFunction.ItemHint(iteminfo);
            }
        });
    }

    /// <summary>
    /// Draws one row of the selection grid. Each unit shows selection slot count*5+idx, so row 1,
    /// column 2 shows slot 7.
    /// </summary>
    public void UpdateForgeRightDrag(int count, ref WarriorSelectUnit.sWarriorSelectUnit[] Unit)
    {
        for (int idx = 0; idx < Unit.Length; idx++)
        {
            mRightIdx = count * 5 + idx;
            if(Singleton<MeltingSys>.Inst.TryGetItemData(Singleton<MeltingSys>.Inst.GetSingleDataFromSelectedThings(mRightIdx), ref mItemInfo))
            {
                Unit[idx].UpEffect.gameObject.SetActive(false);
                Unit[idx].HeadImge.gameObject.SetActive(true);
                Unit[idx].Block.gameObject.SetActive(true);
                Unit[idx].Num.gameObject.SetActive(true);
                Unit[idx].GrowLv.gameObject.SetActive(true);
                Unit[idx].IsSkill.SetActive(false);

                Unit[idx].Btn.enabled = true;
                Unit[idx].HeadImge.sprite = GFunction.GetItemIcon(mItemInfo.ID);
                Unit[idx].Color.sprite = GFunction.GetColorLvIcon(mItemInfo.ColorLv);
                Unit[idx].GrowLv.text = Singleton<ItemSys>.Inst.SetGrowLvStr(mItemInfo.Kind, mItemInfo.GrowLv);
                Unit[idx].Num.text = string.Empty;

                if (mItemInfo.Rank != 0)
                {
                    Unit[idx].StarLvImg.gameObject.SetActive(true);
                    Unit[idx].StarLvImg.overrideSprite = GFunction.GetRankStarIcon(mItemInfo.Rank);
                }
                else
                {
                    Unit[idx].StarLvImg.gameObject.SetActive(false);
                }
            }
            else
            {
                Unit[idx].UpEffect.gameObject.SetActive(false);
                Unit[idx].HeadImge.gameObject.SetActive(false);
                Unit[idx].Block.gameObject.SetActive(true);
                Unit[idx].IsSkill.SetActive(false);
                Unit[idx].Num.gameObject.SetActive(false);
                Unit[idx].GrowLv.gameObject.SetActive(false);
                Unit[idx].StarLvImg.gameObject.SetActive(false);
                Unit[idx].Color.sprite = UGUIManager.Inst.GetSprite("bk044");
            }
            SetRightBtn(ref Unit[idx].Btn, mRightIdx);
        }
    }

    /// <summary>
    /// On click, the slot is turned back into a list index, and the item is removed only while that
    /// index is still selected. Then the reward totals and both lists are refreshed.
    /// </summary>
    void SetRightBtn(ref Button Btn, int Idx)
    {
        Btn.onClick.RemoveAllListeners();
        Btn.onClick.AddListener(() =>
        {
            if (Singleton<MeltingSys>.Inst.CheckDataIsInSelectedThings(Singleton<MeltingSys>.Inst.GetSingleDataFromSelectedThings(Idx)))
            {
                Singleton<MeltingSys>.Inst.NowSelectIdx = Singleton<MeltingSys>.Inst.GetSingleDataFromSelectedThings(Idx);
                Singleton<MeltingSys>.Inst.RemoveItemFromSelectedItems(Singleton<MeltingSys>.Inst.NowSelectIdx);
                SetMeltingValue();
                Singleton<MeltingSys>.Inst.ForgeUI.RefreshLeftDrag();
                Singleton<MeltingSys>.Inst.ForgeUI.RefreshRightDrag();
            }
        });
    }
}
