/*
 * Runs the warrior melting page of the forge. It fills the shared forge UI with this mode's texts
 * and icons, lists the player's warriors in a left scroll list and shows the chosen ones in a
 * right grid, then melts the chosen warriors. The selection is held in MeltingSys, so each toggle
 * goes through AddItemToSelectedItems or RemoveItemFromSelectedItems. After each toggle the
 * returned-value preview is recalculated and both lists are redrawn. The melt button opens a chain
 * of message boxes, and each box passes the next step as its confirm callback until Melt runs. The
 * fields mLeftIndex, mRightIndex, mMainIndex, mSaveMan and mWarriroType are scratch state that
 * every row update overwrites.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;

/// <summary>
/// 重建-熔毀戰士介面
/// </summary>
public class MeltingWarrior : IForgeUI, IMeltingLeftDrag, IMeltingRightDrag, IForgeMainPage, IForgeButton
{
    #region 各種參數定義
    // 文字
    private readonly uint[] MAIN_PAGE_NAME = new uint[] { 20488, 20127, 21068 };

    // 資源圖
    private readonly ushort[] COIN_ICON = new ushort[] { 0x0010, 0x0031 };

    /// <summary>
    /// GetPreviewMessage turns these text ids into item names and reads them by position 0 to 6, so
    /// the order must match its CalculateReturned calls and its special handling of positions 3 and
    /// 5.
    /// </summary>
    private readonly uint[] RETURNED_ITEMS_IDs =
        new uint[] {
            30007, // 晶源
            30002, // 靈魂寶石
            30003, // 金幣
            162314, // 虎紋硬幣
            162316, // 戰士硬幣
            420194, // 熔毀戰士返還初級核心
            420195 // 熔毀戰士返還高級核心
        };
    private MeltingSys.eUIGroup mUIGroup = MeltingSys.eUIGroup.G_TOP02;
    /// <summary>
    /// mWarriroType and mSaveMan are filled per drawn row by UpdateForgeLeftDrag and
    /// UpdateForgeRightDrag; when a row maps to no warrior they keep the values from the previous
    /// row.
    /// </summary>
    private sWarriorType mWarriroType;
    private sSaveMan mSaveMan;

    private Color mSelectedColor;
    private int mLeftIndex = 0, mRightIndex = 0;
    /// <summary>
    /// 255 means "no warrior": it is the reset value before each row lookup and the value compared
    /// against the result of GetWarriorDataIdx.
    /// </summary>
    private byte mMainIndex = 0;
    #endregion

    /// <summary>
    /// ForgeKind is set to Warrior before SetMainPageColor so this tab is coloured as the current
    /// one. Preview values start at 0 and 0. The warrior list must be rebuilt before
    /// RefreshAllScrollSystem and SetNoSelect, because both read GetWarriorDataCount.
    /// </summary>
    public void InitUI()
    {
        Singleton<MeltingSys>.Inst.ForgeKind = MeltingSys.eKindOfForge.Warrior;
        Singleton<MeltingSys>.Inst.ForgeUI.SetMainPageColor(Singleton<MeltingSys>.Inst.ForgeKind);

        Singleton<MeltingSys>.Inst.ForgeUI.SetUIGroup(mUIGroup);
        Singleton<MeltingSys>.Inst.ForgeUI.SetTitle(21383);
        Singleton<MeltingSys>.Inst.ForgeUI.SetLittleTitle(21384);
        Singleton<MeltingSys>.Inst.ForgeUI.SetGetValueText(21385);
        Singleton<MeltingSys>.Inst.ForgeUI.SetBtnText(20349, 21386);
        Singleton<MeltingSys>.Inst.ForgeUI.SetValueText(0, 0);
        Singleton<MeltingSys>.Inst.ForgeUI.SetValueImage(COIN_ICON);
        Singleton<MeltingSys>.Inst.ForgeUI.SetUsingEmeraldStarlightCheckboxDisplay(true);

        SetBonus();

        // RefreshData repeats this filter, so the list after a refresh matches the one built on
        // opening.
        Singleton<WarriorSys>.Inst.UpdateWarriorList(WarriorSys.ShowAptKind.All, WarriorSys.ShowKind.NoUse, WarriorSys.OutListKind.NoPlayer, true);

        RefreshAllScrollSystem();

        Singleton<MeltingSys>.Inst.ForgeUI.SetNoSelect(Singleton<WarriorSys>.Inst.GetWarriorDataCount() == 0, 21446);
    }

    /// <summary>
    /// The selection is cleared first, so the preview computed next and the rebuilt lists both
    /// start with nothing selected; currency values are read again from GPlayerData.
    /// </summary>
    public void RefreshData()
    {
        Singleton<MeltingSys>.Inst.RemoveAllDataFromSelectedThings();

        RefreshCurrencyInfo();

        CalculatePreviewOfReturnedItems();

        Singleton<WarriorSys>.Inst.UpdateWarriorList(WarriorSys.ShowAptKind.All, WarriorSys.ShowKind.NoUse,
            WarriorSys.OutListKind.NoPlayer, true);

        RefreshAllScrollSystem();
    }

    /// <summary>
    /// Hides the checkbox shown in InitUI and empties the selection before going back a page, so
    /// picked warriors do not carry over.
    /// </summary>
    public void CloseUI()
    {
        Singleton<MeltingSys>.Inst.ForgeUI.SetUsingEmeraldStarlightCheckboxDisplay(false);

        Singleton<MeltingSys>.Inst.RemoveAllDataFromSelectedThings();

        MonoSingleton<UGUIManager>.Inst.LastPage();
    }

    #region IForgeMainPage
    /// <summary>
    /// The tab is identified by its GameObject name through GetMainPageKind. Clicking the current
    /// tab returns without resetting anything. Otherwise the checkbox is hidden and the selection
    /// is cleared before SwitchUI, so the next page does not inherit warriors picked here.
    /// </summary>
    public void SwitchMainPage(ref GameObject Obj)
    {
        var forgeKindTemp = GetMainPageKind(Obj.name);

        if (Singleton<MeltingSys>.Inst.ForgeKind == forgeKindTemp)
        {
            return;
        }

        Singleton<MeltingSys>.Inst.ForgeUI.SetUsingEmeraldStarlightCheckboxDisplay(false);

        Singleton<MeltingSys>.Inst.ForgeKind = forgeKindTemp;

        Singleton<MeltingSys>.Inst.ForgeUI.SetMainPageColor(Singleton<MeltingSys>.Inst.ForgeKind);

        Singleton<MeltingSys>.Inst.RemoveAllDataFromSelectedThings();

        Singleton<MeltingSys>.Inst.ForgeUI.SwitchUI();
    }

    public void SetMainPageName()
    {
        Singleton<MeltingSys>.Inst.ForgeUI.SetMainPageName(MAIN_PAGE_NAME);
    }

    /// <summary>
    /// Any name other than the three listed falls back to Warrior; for example "B04" keeps this
    /// page.
    /// </summary>
    private MeltingSys.eKindOfForge GetMainPageKind(string Name)
    {
        switch (Name)
        {
            case "B01": // 戰士分解
            {
                return MeltingSys.eKindOfForge.Warrior;
            }
            case "B02": // 裝備分解
            {
                return MeltingSys.eKindOfForge.Equip;
            }
            case "B03": // 多兌換
            {
                return MeltingSys.eKindOfForge.Exchange;
            }
            default:
            {
                return MeltingSys.eKindOfForge.Warrior;
            }
        }
    }
    #endregion

    /// <summary>
    /// The two values, ExpPoolValue then SoulStone, pair with the two COIN_ICON entries.
    /// RefreshCurrencyInfo sends the same pair again without setting the icons.
    /// </summary>
    private void SetBonus()
    {
        var value = new uint[] { Singleton<GPlayerData>.Inst.ExpPoolValue, Singleton<GPlayerData>.Inst.SoulStone };

        Singleton<MeltingSys>.Inst.ForgeUI.SetTop02InfoIcon(COIN_ICON);
        Singleton<MeltingSys>.Inst.ForgeUI.SetInfoValue(value);
    }

    public void RefreshCurrencyInfo()
    {
        var newValue = new uint[] { Singleton<GPlayerData>.Inst.ExpPoolValue, Singleton<GPlayerData>.Inst.SoulStone };
        Singleton<MeltingSys>.Inst.ForgeUI.SetInfoValue(newValue);
    }

    #region IForgeButton
    /// <summary>
    /// Auto-fill: if the list is empty it shows an alert and stops. Otherwise it adds warriors in
    /// list order until ten are selected, then updates the preview and both lists.
    /// </summary>
    public void InvokeLeftButtonEvent()
    {
        if (Singleton<WarriorSys>.Inst.GetWarriorDataCount() == 0)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Alert, GText.Get(21503));

            return;
        }

        FillSlotOfSelectedItems();

        CalculatePreviewOfReturnedItems();

        Singleton<MeltingSys>.Inst.ForgeUI.RefreshLeftDrag();
        Singleton<MeltingSys>.Inst.ForgeUI.RefreshRightDrag();
    }

    /// <summary>
    /// Starts melting only when at least one warrior is listed and at least one is selected. If
    /// CheckListSkill fails, a confirm box is shown and its confirm button continues into
    /// ShowEmeraldStarlightPreview; otherwise that step runs at once.
    /// </summary>
    public void InvokeRightButtonEvent()
    {
        if(Singleton<WarriorSys>.Inst.GetWarriorDataCount() == 0)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Alert, GText.Get(21503));            
            
            return;
        }

        if (Singleton<MeltingSys>.Inst.GetCountOfListOfSelectedThings() == 0)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Alert, GText.Get(21504));

            return;
        }

        if (!Singleton<MeltingSys>.Inst.CheckListSkill())
        {
            Singleton<GMessage>.Inst.ShowMessageBox(GText.Get(20182), GText.Get(28046), null, 0, null, 0, 
                GText.Get(20002), ShowEmeraldStarlightPreview,
                0, GText.Get(20001));
            return;
        }

        ShowEmeraldStarlightPreview();
    }

    /// <summary>
    /// The default parameters let the method be called directly and also match the (GameObject,
    /// int) signature that message box callbacks take.
    /// </summary>
    private void ShowEmeraldStarlightPreview(GameObject obj = null, int index = 0)
    {
        // With the checkbox on but not enough emerald starlight, the flag is turned off only while
        // the preview is recalculated and both lists redrawn, then turned back on. The player sees
        // the values without emerald starlight plus the amount owned, and the chain ends here.
        if(Singleton<MeltingSys>.Inst.IsUsingEmeraldStarlight && !Singleton<MeltingSys>.Inst.CheckEmeraldStarlightIsEnough())
        {
            Singleton<MeltingSys>.Inst.IsUsingEmeraldStarlight = false;

            CalculatePreviewOfReturnedItems();

            Singleton<MeltingSys>.Inst.ForgeUI.RefreshLeftDrag();
            Singleton<MeltingSys>.Inst.ForgeUI.RefreshRightDrag();

            Singleton<MeltingSys>.Inst.IsUsingEmeraldStarlight = true;

            Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.Get(28157), 
                string.Format(GText.Get(28158), Singleton<MeltingSys>.Inst.CountPossessedEmeraldStarlightNumber()),
                null, 0, null, 0, GText.Get(20001));

            return;
        }

        // When no selected warrior would consume emerald starlight, one box lists every return
        // including debris and its confirm melts. Otherwise the box leaves out debris and its
        // confirm opens ShowReturnedDebrisPreview as a second box.
        if (Singleton<MeltingSys>.Inst.CountHowManyWarriorWouldConsumeEmeraldStarlight() == 0)
        {
            Singleton<GMessage>.Inst.ShowMessageBox(GText.Get(28159), GetPreviewMessage(true), null, 0, null, 0,
            GText.Get(20002), Melt,
            0, GText.Get(20001));
        }
        else
        {
            Singleton<GMessage>.Inst.ShowMessageBox(GText.Get(28159), GetPreviewMessage(false), null, 0, null, 0,
            GText.Get(20002), ShowReturnedDebrisPreview,
            0, GText.Get(100007));
        }
    }

    private void ShowReturnedDebrisPreview(GameObject obj, int index)
    {
        string message = GetPreviewMessageOfDebris();

        // An empty debris text skips the second box and melts at once.
        if (message == string.Empty)
        {
            Melt(obj, index);
        }
        else
        {
            Singleton<GMessage>.Inst.ShowMessageBox(GText.Get(28159), message, null, 0, null, 0,
            GText.Get(20002), Melt,
            0, GText.Get(20001));
        }
    }

    /// <summary>
    /// MeltWarrior runs only when CheckBagIsFull is false; a full bag instead shows a box whose
    /// button opens the bag.
    /// </summary>
    private void Melt(GameObject obj, int index)
    {
        if (Singleton<ItemSys>.Inst.CheckBagIsFull())
        {
            Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.Get(28008), GText.Get(28009), null, 0,
                OpenBag, 0, GText.Get(20004));
        }
        else
        {
            // 熔毀戰士
            Singleton<MeltingSys>.Inst.MeltWarrior();
        }
    }

    private void OpenBag(GameObject obj, int t)
    {
        // 開啟背包
        Singleton<BagSys>.Inst.OpenBagUI(BagSys.eBagKind.Bag);
    }
    #endregion

    #region IMeltingLeftDrag
    /// <summary>
    /// Draws one row of the left list. count is the position in the WarriorSys list, and
    /// GetWarriorDataIdx turns it into the index that GPlayerData uses. Positions past the list
    /// end, and those that map to 255, hide the row. The click handlers are bound to the list
    /// position, not the GPlayerData index.
    /// </summary>
    public void UpdateForgeLeftDrag(int count, ref WarriorListUnit.sWarriorListUnit Unit)
    {
        mLeftIndex = count;       
        mMainIndex = 255;

        if (mLeftIndex < Singleton<WarriorSys>.Inst.GetWarriorDataCount())
        {
			mMainIndex = Singleton<WarriorSys>.Inst.GetWarriorDataIdx(System.Convert.ToUInt16(mLeftIndex));

			if (mMainIndex != 255)
			{
				mSaveMan = Singleton<GPlayerData>.Inst.GetWarrior(mMainIndex);
			}
        }

        mWarriroType = Singleton<GData>.Inst.GetWarriorData(mSaveMan.ID);

        if (mMainIndex == 255)
        {
            Unit.UnitObj.SetActive(false);
        }
        else
        {
            Unit.UnitObj.SetActive(true);
            Unit.StarLvImg.gameObject.SetActive(true);

            Unit.HeadImge.sprite = GFunction.GetWarriorIcon(mSaveMan.ID);
            Unit.Name.color = GFunction.GetWarColorLv(mWarriroType.Rarity);
            Unit.StarLvImg.overrideSprite = GFunction.GetRankStarIcon(System.Convert.ToByte(mSaveMan.Rank));
            Unit.Lv.text = string.Format(GText.Get(20757), mSaveMan.Level.Lv, (mSaveMan.Level.Exp / Singleton<GData>.Inst.GetPrestigeExpData(mSaveMan.Level.Lv).Exp).ToString());
            Unit.Block.overrideSprite = GFunction.GetColorLvIcon(System.Convert.ToByte(mWarriroType.Rarity + 1));
            // The selection stores left-list positions, so the check uses mLeftIndex. Selected
            // rows get Game_Color_0 and the others Game_Color_12.
            mSelectedColor = Singleton<MeltingSys>.Inst.CheckDataIsInSelectedThings(mLeftIndex) ? GColor.Game_Color_0 : GColor.Game_Color_12;
            Unit.ToggleImg.color = mSelectedColor;

            Unit.IsSkill.SetActive(!Singleton<MeltingSys>.Inst.CheckSkill(mMainIndex));
            
            // The player's own warrior shows the player name; every other warrior shows its data
            // name.
            if (Singleton<WarriorSys>.Inst.IsPlayer(mMainIndex))
            {
                Unit.Name.text = Singleton<GPlayerData>.Inst.Name;
            }
            else
            {
                Unit.Name.text = GText.Get(mWarriroType.Name);
            }
        }
      
        // Both buttons are rebound on every draw, including hidden rows, so they always target the
        // position drawn last.
        AddEventToLeftButton(ref Unit.ToggleBtn, mLeftIndex);
        AddEventToIconButton(ref Unit.IconBtn, mLeftIndex);
    }

    private void AddEventToLeftButton(ref Button Btn, int Idx)
    {
		// Removing the old listeners first keeps a repeatedly drawn button from firing one handler
		// per earlier draw.
		Btn.onClick.RemoveAllListeners();
        // When ten are already selected, only a position that is already in the selection gets
        // past this check; any other position shows the "full" alert. After adding, the preview,
        // both lists and the emerald starlight count label are updated.
        Btn.onClick.AddListener(() =>
		{
            // 防止重複加入
            if (Singleton<MeltingSys>.Inst.GetCountOfListOfSelectedThings() == 10 
                && !Singleton<MeltingSys>.Inst.CheckDataIsInSelectedThings(Idx))
            {
                //選擇物已滿
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Alert, GText.Get(21505));
                return;
            }

            // NowSelectIdx is set before AddItemToSelectedItems.
            Singleton<MeltingSys>.Inst.NowSelectIdx = Idx;
            Singleton<MeltingSys>.Inst.AddItemToSelectedItems(Idx);
            
            CalculatePreviewOfReturnedItems();

            Singleton<MeltingSys>.Inst.ForgeUI.RefreshLeftDrag();
            Singleton<MeltingSys>.Inst.ForgeUI.RefreshRightDrag();

            Singleton<MeltingSys>.Inst.ForgeUI.RemainedEmeraldStarlight.text 
                = Singleton<MeltingSys>.Inst.CountHowManyWarriorWouldConsumeEmeraldStarlight().ToString();
        });
    }

    private void AddEventToIconButton(ref Button Btn, int Idx)
	{
		Btn.onClick.RemoveAllListeners();
		Btn.onClick.AddListener(() =>
        {
            // This local mMainIndex hides the field, so an icon click does not change the row
            // state that was drawn.
            var mMainIndex = Singleton<WarriorSys>.Inst.GetWarriorDataIdx(System.Convert.ToUInt16(Idx));

            if (mMainIndex != 255)
			{
				var mData1 = Singleton<GPlayerData>.Inst.GetWarrior(mMainIndex);
				var mData2 = Singleton<GPlayerData>.Inst.GetManTemp(mMainIndex);
				// mData3 has one slot per ItemAy entry. Entries equal to 65535 are not looked up
				// and keep their default value.
				var mData3 = new sSaveItem[mData2.ItemAy.Length];
				for (int i2 = 0; i2 < mData2.ItemAy.Length; i2++)
				{
					if (mData2.ItemAy[i2] != 65535)
					{
						mData3[i2] = Singleton<GPlayerData>.Inst.GetBagItem(mData2.ItemAy[i2]);
					}
				}
				Singleton<WarriorSys>.Inst.OpenSimpleRoleUI(mData1, mData2, mData3, WarriorSys.eOpenKind.OpenUI);
			}
        });
    }
    #endregion

    #region IMeltingRightDrag
    /// <summary>
    /// Fills one row of the right grid. Slot i in row count reads selection position count*5+i; for
    /// example, row 2, slot 3 reads position 13. Positions past the selection count get the empty
    /// "bk044" frame. Empty slots also receive a click handler.
    /// </summary>
    public void UpdateForgeRightDrag(int count, ref WarriorSelectUnit.sWarriorSelectUnit[] Unit)
    {
        for (int i = 0; i < Unit.Length; i++)
        {
            mRightIndex = count * 5 + i;
            mMainIndex = 255;

            if (mRightIndex < Singleton<MeltingSys>.Inst.GetCountOfListOfSelectedThings())
            {
                mMainIndex = Singleton<WarriorSys>.Inst.GetWarriorDataIdx(System.Convert.ToUInt16
                    (Singleton<MeltingSys>.Inst.GetSingleDataFromSelectedThings(mRightIndex)));

                if (mMainIndex != 255)
                {
                    mSaveMan = Singleton<GPlayerData>.Inst.GetWarrior(mMainIndex);
                }
            }

            mWarriroType = Singleton<GData>.Inst.GetWarriorData(mSaveMan.ID);

            if (mMainIndex != 255)
            {
                Unit[i].UpEffect.gameObject.SetActive(false);
                Unit[i].HeadImge.gameObject.SetActive(true);
                Unit[i].Block.gameObject.SetActive(true);
                Unit[i].Num.gameObject.SetActive(false);
                Unit[i].GrowLv.gameObject.SetActive(true);
                Unit[i].StarLvImg.gameObject.SetActive(true);
                Unit[i].Btn.enabled = true;

                Unit[i].HeadImge.sprite = GFunction.GetWarriorIcon(mSaveMan.ID);
                Unit[i].Color.sprite = GFunction.GetColorLvIcon((byte)(mWarriroType.Rarity + 1));
                Unit[i].GrowLv.text = string.Format(GText.Get(20008), mSaveMan.Level.Lv);
                Unit[i].IsSkill.SetActive(!Singleton<MeltingSys>.Inst.CheckSkill(mMainIndex));
                Unit[i].StarLvImg.overrideSprite = GFunction.GetRankStarIcon(mSaveMan.Rank);
            }
            else
            {
                Unit[i].UpEffect.gameObject.SetActive(false);
                Unit[i].HeadImge.gameObject.SetActive(false);
                Unit[i].Block.gameObject.SetActive(true);
                Unit[i].IsSkill.SetActive(false);
                Unit[i].Num.gameObject.SetActive(false);
                Unit[i].GrowLv.gameObject.SetActive(false);
                Unit[i].StarLvImg.gameObject.SetActive(false);
                Unit[i].Color.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk044");
            }

            AddEventToRightButton(ref Unit[i].Btn, mRightIndex);
        }

    }

    /// <summary>
    /// Idx is a position in the selection. The left-list position stored there is checked for
    /// membership, saved as NowSelectIdx and removed. Then the preview, both lists and the emerald
    /// starlight count are refreshed.
    /// </summary>
    private void AddEventToRightButton(ref Button Btn, int Idx)
	{
        Btn.onClick.RemoveAllListeners();
        Btn.onClick.AddListener(() =>
		{
            if (Singleton<MeltingSys>.Inst.CheckDataIsInSelectedThings(
                Singleton<MeltingSys>.Inst.GetSingleDataFromSelectedThings(Idx)))
            {
                Singleton<MeltingSys>.Inst.NowSelectIdx = Singleton<MeltingSys>.Inst.GetSingleDataFromSelectedThings(Idx);
                Singleton<MeltingSys>.Inst.RemoveItemFromSelectedItems(Singleton<MeltingSys>.Inst.NowSelectIdx);

                CalculatePreviewOfReturnedItems();

                Singleton<MeltingSys>.Inst.ForgeUI.RefreshLeftDrag();
                Singleton<MeltingSys>.Inst.ForgeUI.RefreshRightDrag();

                Singleton<MeltingSys>.Inst.ForgeUI.RemainedEmeraldStarlight.text
                    = Singleton<MeltingSys>.Inst.CountHowManyWarriorWouldConsumeEmeraldStarlight().ToString();
            }
        });
    }
    #endregion

    /// <summary>
    /// Walks left-list positions from 0 upward, skips those already selected and stops at ten. For
    /// example, with positions 0, 4 and 7 selected among 20 warriors, it adds 1, 2, 3, 5, 6, 8 and
    /// 9.
    /// </summary>
    private void FillSlotOfSelectedItems()
    {
        for (int i = 0; i < Singleton<WarriorSys>.Inst.GetWarriorDataCount(); i++)
        {
            if (Singleton<MeltingSys>.Inst.GetCountOfListOfSelectedThings() >= 10)
            {
                break;
            }

            if (!Singleton<MeltingSys>.Inst.CheckDataIsInSelectedThings(i))
            {
                Singleton<MeltingSys>.Inst.AddItemToSelectedItems(i);
            }
        }
    }

    /// <summary>
    /// The on-screen preview shows only credit and soul stone; the other returns appear only in the
    /// message boxes.
    /// </summary>
    public void CalculatePreviewOfReturnedItems()
    {
        uint quantityOfCredit = 0, quantityOfSoulStone = 0;

        GetPreviewValueBeforeMelting(ref quantityOfCredit, ref quantityOfSoulStone);

        Singleton<MeltingSys>.Inst.ForgeUI.SetValueText(quantityOfCredit, quantityOfSoulStone);
    }

    private void GetPreviewValueBeforeMelting(ref uint quantityOfCredit, ref uint quantityOfSoulStone)
    {
        quantityOfCredit = Singleton<MeltingSys>.Inst.CalculateReturnedCredit();
        quantityOfSoulStone = Singleton<MeltingSys>.Inst.CalculateReturnedSoulStone();
    }

    /// <summary>
    /// Each entry becomes an item name followed by its shortened amount, and entries are joined by
    /// a full-width comma; zero amounts are skipped. Dictionary.Add throws if two text ids resolve
    /// to the same name. With debris included, the debris text is appended after a newline.
    /// </summary>
    private string GetPreviewMessage(bool includeDebris)
    {
        var ReturnedItems = new Dictionary<string, uint>();

        string PreviewMessage = string.Empty;

        ReturnedItems.Add(GText.Get(RETURNED_ITEMS_IDs[0]),
            Singleton<MeltingSys>.Inst.CalculateReturnedCredit()); // 晶源
        ReturnedItems.Add(GText.Get(RETURNED_ITEMS_IDs[1]),
            Singleton<MeltingSys>.Inst.CalculateReturnedSoulStone()); // 靈魂寶石            
        ReturnedItems.Add(GText.Get(RETURNED_ITEMS_IDs[2]),
            Singleton<MeltingSys>.Inst.CalculateReturnedCoin()); // 金幣
        ReturnedItems.Add(GText.Get(RETURNED_ITEMS_IDs[3]),
            Singleton<MeltingSys>.Inst.CalculateReturnedTigerCoin()); // 虎紋硬幣
        ReturnedItems.Add(GText.Get(RETURNED_ITEMS_IDs[4]),
            Singleton<MeltingSys>.Inst.CalculateReturnedWarriorCoin()); // 戰士硬幣
        ReturnedItems.Add(GText.Get(RETURNED_ITEMS_IDs[5]),
            Singleton<MeltingSys>.Inst.CalculateReturnedInferiorPack()); // 戰士返還初級核心
        ReturnedItems.Add(GText.Get(RETURNED_ITEMS_IDs[6]),
            Singleton<MeltingSys>.Inst.CalculateReturnedSuperiorPack()); // 戰士返還高級核心

        // index advances for every entry, including zero ones, so positions 3 and 5 always mean
        // the tiger coin and the inferior core.
        int index = 0;

        foreach (var item in ReturnedItems)
        {
            if (GUtil.ToUint(item.Value) > 0)
            {
                // Without debris, the tiger coin and inferior core entries start a new line
                // instead of following a comma.
                if ((index == 3 || index == 5) && !includeDebris)
                {
                    PreviewMessage = string.Format("{0}\n{1}{2}", PreviewMessage, item.Key, GFunction.GetShortenerNumber(item.Value));
                    index++;
                    continue;
                }

                // Only a nonzero entry at position 0 is written without a separator. If credit is
                // 0 and soul stone is 50, the text starts with the comma, then the soul stone name
                // and 50.
                if (index == 0) // considering the first one
                {
                    PreviewMessage = string.Format("{0}{1}", item.Key, GFunction.GetShortenerNumber(item.Value));
                }
                else
                {
                    PreviewMessage = string.Format("{0}，{1}{2}", PreviewMessage, item.Key, GFunction.GetShortenerNumber(item.Value));
                }
            }
            index++;
        }

        if(includeDebris)
        {
            PreviewMessage = string.Format("{0}\n{1}", PreviewMessage, GetPreviewMessageOfDebris());
        }

        return PreviewMessage;
    }

    /// <summary>
    /// Uses the same joining rule as GetPreviewMessage, over the dictionary from
    /// CalculateReturnedDebris. When every amount is 0 it returns an empty string, and
    /// ShowReturnedDebrisPreview then skips its box.
    /// </summary>
    private string GetPreviewMessageOfDebris()
    {
        Dictionary<string, uint> ReturnedItems = Singleton<MeltingSys>.Inst.CalculateReturnedDebris();

        string PreviewMessage = string.Empty;

        int index = 0;

        foreach (var item in ReturnedItems)
        {
            if (item.Value > 0)
            {
                if (index == 0) // considering the first one
                {
                    PreviewMessage = string.Format("{0}{1}", item.Key, GFunction.GetShortenerNumber(item.Value));
                }
                else
                {
                    PreviewMessage = string.Format("{0}，{1}{2}", PreviewMessage, item.Key, GFunction.GetShortenerNumber(item.Value));
                }
            }
            index++;
        }

        return PreviewMessage;
    }

    /// <summary>
    /// The left scroll is sized to the current warrior count and moved back to position 0, and the
    /// right grid is rebuilt.
    /// </summary>
    private void RefreshAllScrollSystem()
    {
        Singleton<MeltingSys>.Inst.ForgeUI.SetLeftDrag(Singleton<WarriorSys>.Inst.GetWarriorDataCount());
        Singleton<MeltingSys>.Inst.ForgeUI.SetRightDrag();
        Singleton<MeltingSys>.Inst.ForgeUI.MoveToSomeOneLeftDrag(0);
    }
}
