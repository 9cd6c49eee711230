/*
 * Drives the flagship store window: a currency bar at the top, a toggle mirrored into PlacardSys,
 * and an infinite scroll of cards built from StoreSys.FlagshipList. Each show goes through
 * ResetUI, which restores the toggle, fills currency values and icons from MONEY_ICON and sizes
 * the scroll to the list. UpdateFlagshipUnit fills a batch of cards starting at a list index. It
 * stores the current entry in mIdx and mFlagshipData, which the private fill helpers read, then
 * picks a warrior, aura, item or equipment layout from TypeOfInterface. Equipment with fate
 * warriors saves their IDs in mCurrentItemAssociatedWarriors, which UpdateAssociatedWarriorUnit
 * reads to fill the nested warrior scroll.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UI154_Flagship : BaseUGUI
{
    [Serializable]
    private class sTopType
    {
        public sPlayerValue[] Info;
        public Text UITitle;
        public Text ToggleContent;
        public Toggle ToggleSelf;

        /// <summary>
        /// IconID must have at least Info.Length entries. An ID of 0 hides the slot, and any other
        /// ID shows it with that item's icon. Only ID 2 also shows the slot button, which opens the
        /// purchase page and hides the flagship window. With MONEY_ICON {1, 2}, slot 0 gets no
        /// button and slot 1 does.
        /// </summary>
        public void SetInfoIcon(ushort[] IconID)
        {
            for (int i = 0; i < Info.Length; i++)
            {
                if (IconID[i] == 0)
                {
                    Info[i].Self.SetActive(false);
                    continue;
                }
                if (IconID[i] == 2)
                {
                    Info[i].Btn.gameObject.SetActive(true);
                    // Removing the old listeners first keeps repeated calls from stacking several
                    // purchase handlers on the same button.
                    Info[i].Btn.onClick.RemoveAllListeners();
                    Info[i].Btn.onClick.AddListener(() =>
                    {
                        Singleton<StoreSys>.Inst.GotoPurchase();
                        Singleton<StoreSys>.Inst.FlagshipUI.gameObject.SetActive(false);
                    });
                }
                else
                {
                    Info[i].Btn.gameObject.SetActive(false);
                }
                Info[i].Self.SetActive(true);
                Info[i].Icon.overrideSprite = GFunction.GetItemIcon(IconID[i]);
            }
        }

        /// <summary>
        /// Values must have at least Info.Length entries; slot i shows Values[i] through
        /// GetShortenerNumber, so each value lines up with the icon set from the same index.
        /// </summary>
        public void SetInfoValue(uint[] Values)
        {
            for (int i = 0; i < Info.Length; i++)
            {
                Info[i].Value.text = GFunction.GetShortenerNumber(Values[i], false);
            }
        }
    }

    [Serializable]
    private class sPlayerValue
    {
        public GameObject Self;
        public Image Icon;
        public Text Value;
        public Button Btn;
    }

    [SerializeField]
    private sTopType mTopType;
    [SerializeField]
    private InfiniteScrollSys mScrollSys;

    /// <summary>
    /// The flagship entry being filled. UpdateFlagshipUnit sets it, and SetSuggestionTag, SetPrice,
    /// SetIntroductionText, FillGeneralInformation and FillAuraStyleInformation read it. Those
    /// helpers only give the card's own data while they are called from inside that loop.
    /// </summary>
    private sFlagship mFlagshipData;
    /// <summary>
    /// Fate warrior IDs of the last equipment card filled with the EquipmentWithFate type;
    /// UpdateAssociatedWarriorUnit indexes into it.
    /// </summary>
    private ushort[] mCurrentItemAssociatedWarriors;

    /// <summary>
    /// Item IDs of the two top-bar currencies; they are used for both icons and values, so slot
    /// order matches.
    /// </summary>
    private readonly ushort[] MONEY_ICON = new ushort[] { 1, 2 };
    public override string ResName { get { return "UI154"; } }
    /// <summary>
    /// Position in FlagshipList of the entry being filled, kept alongside mFlagshipData for the
    /// purchase and magnifier buttons.
    /// </summary>
    private ushort mIdx;

    protected override void OnLoadComplete()
    {
        // Syncs PlacardSys' toggle from its stored flag before ResetUI reads
        // DoNotDisplayFlagshipAgainToggle; CloseUI does the reverse sync.
        Singleton<PlacardSys>.Inst.SyncFlagshipToggleAsFlag();
        mScrollSys.Init();
        mScrollSys.FixScrollSystem();
    }
    /// <summary>
    /// Both show overloads rebuild the whole window through ResetUI, whatever page array or flag
    /// they receive.
    /// </summary>
    protected override void OnShow(int[] pageAy)
    {
        ResetUI();
    }
    protected override void OnShow(bool isShow)
    {
        ResetUI();
    }

    public void CloseUI()
    {              
        // Writes the toggle back into PlacardSys' stored flag before leaving, then returns to the
        // store UI and hides this object.
        Singleton<PlacardSys>.Inst.SyncFlagshipFlagAsToggle();
        MonoSingleton<UGUIManager>.Inst.ReturnToUI(GUtil.ToInt(EUINum.Store));
        gameObject.SetActive(false);
    }
    public void ClickToggle()
    {
        // Only records the choice on PlacardSys; it reaches the stored flag when CloseUI calls
        // SyncFlagshipFlagAsToggle.
        Singleton<PlacardSys>.Inst.DoNotDisplayFlagshipAgainToggle = mTopType.ToggleSelf.isOn;
    }

    #region External Inheritance
    private void ResetUI()
    {
        // The window is activated and the toggle restored before the currency bar and scroll are
        // filled.
        gameObject.SetActive(true);
        mScrollSys.gameObject.SetActive(true);
        mTopType.ToggleSelf.isOn = Singleton<PlacardSys>.Inst.DoNotDisplayFlagshipAgainToggle;
        RefreshCurrencyInfo();
        SetCurrencyIconInfo();
        SetScroll();
    }
    #endregion

    #region CurrencyIcon

    public void RefreshCurrencyInfo()
    {
        // Each MONEY_ICON entry is converted to an item value kind and its amount read with
        // GetItemValue. GetInfoAy packs the two amounts into the array SetInfoValue expects.
        uint[] tUIntAy = Singleton<StoreSys>.Inst.GetInfoAy
            (GFunction.GetItemValue(EnumUtil.ToEnum<ItemSys.eItemValueKind>(MONEY_ICON[0])),
            GFunction.GetItemValue(EnumUtil.ToEnum<ItemSys.eItemValueKind>(MONEY_ICON[1])));
        mTopType.SetInfoValue(tUIntAy);
    }
    public void SetCurrencyIconInfo()
    {
        mTopType.SetInfoIcon(MONEY_ICON);
    }

    #endregion

    #region Refresh scroll.
    public void ScrollRefreshData()
    {
        mScrollSys.RefreshData();
    }

    public void SetScroll()
    {
        // Sizes the scroll to FlagshipList.Count before refreshing, so the card count follows the
        // list each time the window is shown.
        mScrollSys.OneRowMuitItemExpand(1,Singleton<StoreSys>.Inst.FlagshipList.Count);
        mScrollSys.RefreshData();
    }
    #endregion

    #region Update units.
    /// <summary>
    /// count is the list position of the first card in units, and card i shows FlagshipList[count +
    /// i]. With count 4 and three cards, entries 4, 5 and 6 are filled. If the list has only 5
    /// entries, card 0 is filled, the error is logged at index 5 and the method returns, leaving
    /// cards 1 and 2 as they were.
    /// </summary>
    public void UpdateFlagshipUnit(int count, ref FlagshipUnitGroup.sFlagshipCard[] units)
    {
        for (int i = 0; i < units.Length; i++)
        {
            mIdx = (ushort)(count + i);
            if (mIdx >= Singleton<StoreSys>.Inst.FlagshipList.Count)
            {
                D.error("index out of range : FlagshipList");
                return;
            }
            // Must be set before any Fill call, because the helpers read mFlagshipData and mIdx
            // instead of taking the entry as a parameter.
            mFlagshipData = Singleton<StoreSys>.Inst.FlagshipList[mIdx];
            // General information.
            FillGeneralInformation(ref units[i], mFlagshipData.SaledItemID);
            // Each branch ends with continue, so exactly one layout is applied per card.
            if (mFlagshipData.TypeOfInterface == GUtil.ToByte(StoreSys.EFlagshipType.Warrior))
            {
                FillWarriorStyleInformation(ref units[i], mFlagshipData.ExhibitedItemID, count);
                continue;
            }
            if (mFlagshipData.TypeOfInterface == GUtil.ToByte(StoreSys.EFlagshipType.Aura))
            {
                FillAuraStyleInformation(ref units[i], mFlagshipData.ExhibitedItemID);
                continue;
            }
            if (mFlagshipData.TypeOfInterface == GUtil.ToByte(StoreSys.EFlagshipType.Item))
            {
                // FillItemStyleInformation turns on the item part alone, then
                // FillInscriptionStyleInformation re-enables it with the inscription part, so this
                // order is required.
                FillItemStyleInformation(ref units[i], mFlagshipData.ExhibitedItemID);
                FillInscriptionStyleInformation(ref units[i], mFlagshipData.DescriptionID);
                continue;
            }
            else
            {
                // Any other type is treated as equipment. The item part is filled first, then
                // FillEquipmentStyleInformation widens the enabled parts and uses the type byte to
                // choose fate warriors or a set.
                FillItemStyleInformation(ref units[i], mFlagshipData.ExhibitedItemID);
                FillEquipmentStyleInformation(ref units[i], mFlagshipData.ExhibitedItemID,mFlagshipData.TypeOfInterface);
                continue;
            }
        }
    }

    /// <summary>
    /// Fills the nested fate-warrior scroll from mCurrentItemAssociatedWarriors, which must already
    /// hold at least count + units.Length IDs from the last fate equipment card. Each entry gets a
    /// portrait, a border chosen by rarity plus one, and a button that opens that warrior's panel.
    /// </summary>
    public void UpdateAssociatedWarriorUnit(int count, ref AssociatedWarriorUnit.sAssociatedWarriorComponent[] units)
    {
        for (int i = 0; i < units.Length; i++)
        {
            int tmpcount = count + i;
            sWarriorType tmpWarriorType =  Singleton<GData>.Inst.GetWarriorData(mCurrentItemAssociatedWarriors[tmpcount]);
            // Set portrait.
            units[i].WarriorPortrait.overrideSprite = GFunction.GetWarriorIcon(mCurrentItemAssociatedWarriors[tmpcount]);
            // Set portrait border.
            units[i].WarriorColor.overrideSprite = GFunction.GetColorLvIcon(Convert.ToByte(tmpWarriorType.Rarity + 1));
            // Set opening warrior data panel.
            SetOpenWarriorInformationPanelButton(ref units[i].ShowWarriorButton, mCurrentItemAssociatedWarriors[tmpcount]);
        }
    }
    #region Filling Parts.
    /// <summary>
    /// Fill tag, name, new and old price and introduction.
    /// </summary>
    /// <param name="currentUnit"></param>
    /// <param name="itemID"> Output item ID</param>
    private void FillGeneralInformation(ref FlagshipUnitGroup.sFlagshipCard currentUnit, ushort itemID)
    {
        // itemID is a store ID: the store entry is looked up first, and its ItemID finds the item
        // type used for name and colour.
        sItemType tmpItemType;
        Singleton<GData>.Inst.TryGetItemType(Singleton<GData>.Inst.GetStore(itemID).ItemID, out tmpItemType);

        SetSuggestionTag(ref currentUnit.Suggest, ref currentUnit.SuggestName);

        currentUnit.SaledItemName.text = Singleton<StoreSys>.Inst.GetName(tmpItemType);
        currentUnit.SaledItemName.color = GColor.GetColorLv(GFunction.GetItemColor(tmpItemType.ID));
        SetPrice(ref currentUnit);
        SetIntroductionText(ref currentUnit.Introduction);
        // Purchase and magnifier buttons are bound to mIdx, the card's position in FlagshipList,
        // not to an item ID.
        Singleton<StoreSys>.Inst.SetFlagshipBuyItem(ref currentUnit.Purchase,mIdx);
        SetFlagshipRewardBox(ref currentUnit.Magnifier,mIdx);

        // The sold-out image and mask follow the same CheckStock result, so they appear and
        // disappear together.
        currentUnit.SoldOutImage.gameObject.SetActive(Singleton<StoreSys>.Inst.CheckStock(Singleton<GData>.Inst.GetStore(mFlagshipData.SaledItemID)));
        currentUnit.SoldOutContent.text = GText.Get(36279);
        currentUnit.SoldOutMask.SetActive(Singleton<StoreSys>.Inst.CheckStock(Singleton<GData>.Inst.GetStore(mFlagshipData.SaledItemID)));
    }
    /// <summary>
    /// fill warrior style info.
    /// </summary>
    /// <param name="currentUnit"></param>
    /// <param name="WarriorID">Provide warrior ID.</param>
    /// <param name="count">Point out the index of model.</param>
    private void FillWarriorStyleInformation(ref FlagshipUnitGroup.sFlagshipCard currentUnit, ushort WarriorID, int count)
    {
        // Turns on only the warrior part; the item and aura parts are hidden.
        EnableStyle(ref currentUnit, StoreSys.eFlagshipGroup.Warrior);
        sWarriorType tmpWarriorData = Singleton<GData>.Inst.GetWarriorData(WarriorID);
        currentUnit.WarriorStyle.WarriorName.text = GText.Get(tmpWarriorData.Name);
        currentUnit.WarriorStyle.WarriorName.color = GFunction.GetWarColorLv(tmpWarriorData.Rarity);
        // Rank star and name colour both come from Rarity, with the star icon taking Rarity + 1.
        currentUnit.WarriorStyle.WarriorRankImage.sprite = GFunction.GetRankStarIcon((byte)( tmpWarriorData.Rarity + 1));
        currentUnit.WarriorStyle.WarriorClassImage.overrideSprite = GFunction.GetJobIcon(tmpWarriorData.Job);

        // count is passed on unchanged as the model slot index for the render-texture model.
        ShowSpecificWarriorModel(count, WarriorID, currentUnit.WarriorStyle.ModelPosition);
        // Set opening warrior information alert.
        SetOpenWarriorInformationPanelButton(ref currentUnit.WarriorStyle.OpenWarriorDetail, WarriorID);
    }

    /// <summary>
    /// Fill aura style info.
    /// </summary>
    /// <param name="currentUnit"></param>
    /// <param name="itemID">Provide item ID.</param>
    private void FillAuraStyleInformation(ref FlagshipUnitGroup.sFlagshipCard currentUnit, ushort itemID)
    {
        EnableStyle(ref currentUnit, StoreSys.eFlagshipGroup.Aura);
        ItemInfo tmpItem = null;
        // tmpItem supplies icon, colour level and kind, while tmpItemType supplies name and
        // colour; both come from the same itemID.
        GFunction.TryGetItemInfo(itemID, out tmpItem);
        // Item info.
        sItemType tmpItemType;
        Singleton<GData>.Inst.TryGetItemType(itemID, out tmpItemType);
        currentUnit.AuraStyle.ItemName.text = Singleton<StoreSys>.Inst.GetName(tmpItemType);
        currentUnit.AuraStyle.ItemName.color = GColor.GetColorLv(GFunction.GetItemColor(tmpItemType.ID));
        currentUnit.AuraStyle.ItemIcon.overrideSprite = GFunction.GetItemIcon(tmpItem.ID);
        currentUnit.AuraStyle.ItemColorLevel.overrideSprite = GFunction.GetColorLvIcon(tmpItem.ColorLv);
        ItemIconManager.SetMuitlImage(tmpItem.Kind, ref currentUnit.AuraStyle.MultiImage);
        // Item aura.
        currentUnit.AuraStyle.Aura.color = GColor.GetColorLv(GFunction.GetItemColor(tmpItem.ID));
        // Item description.
        currentUnit.AuraStyle.Description.text = GText.Get(mFlagshipData.DescriptionID);
        // The description text above uses mFlagshipData.DescriptionID, so this helper depends on
        // the entry set by UpdateFlagshipUnit; its colour matches the item name.
        currentUnit.AuraStyle.Description.color = GColor.GetColorLv(GFunction.GetItemColor(tmpItemType.ID));
        // Set Opening Item Box
        SetOpeningItemBox(ref currentUnit.AuraStyle.OpenDetail, tmpItemType.ID);
    }

    /// <summary>
    /// Fill item style info.
    /// </summary>
    /// <param name="currentUnit"></param>
    /// <param name="itemID">provide item id.</param>
    private void FillItemStyleInformation(ref FlagshipUnitGroup.sFlagshipCard currentUnit, ushort itemID)
    {
        // Enables the item part with its inscription and equipment children off; callers that need
        // those children call EnableStyle again afterwards.
        EnableStyle(ref currentUnit, StoreSys.eFlagshipGroup.Item);
        // Item info.
        ItemInfo tmpItem = null;
        GFunction.TryGetItemInfo(itemID, out tmpItem);


        // Item name.
        sItemType tmpItemType;
        Singleton<GData>.Inst.TryGetItemType(itemID, out tmpItemType);
        currentUnit.ItemStyle.ItemName.text = Singleton<StoreSys>.Inst.GetName(tmpItemType);
        currentUnit.ItemStyle.ItemName.color = GColor.GetColorLv(GFunction.GetItemColor(tmpItemType.ID));

        currentUnit.ItemStyle.ItemIcon.overrideSprite = GFunction.GetItemIcon(tmpItem.ID);
        currentUnit.ItemStyle.ItemColorLevel.overrideSprite = GFunction.GetColorLvIcon(tmpItem.ColorLv);

        ItemIconManager.SetMuitlImage(tmpItem.Kind, ref currentUnit.ItemStyle.MultiImage);

        // One of two fixed texts is chosen by the item's IsAuction flag.
        currentUnit.ItemStyle.Auctionable.text = tmpItem.IsAuction ? GText.Get(20137) : GText.Get(20136);
        // Set Opening Item Box
        SetOpeningItemBox(ref currentUnit.ItemStyle.OpenItemDetail,tmpItemType.ID);
        
    }
    /// <summary>
    /// Fill inscription style.
    /// </summary>
    /// <param name="currentUnit"></param>
    /// <param name="DescriptionID">describe this item.</param>
    private void FillInscriptionStyleInformation(ref FlagshipUnitGroup.sFlagshipCard currentUnit, uint DescriptionID)
    {
        // Widens the item part with the inscription child while keeping equipment hidden.
        EnableStyle(ref currentUnit, StoreSys.eFlagshipGroup.Item | StoreSys.eFlagshipGroup.Inscription);
        SetDescriptionText(ref currentUnit.InscriptionStyle.ItemDescription, GText.Get(DescriptionID));
    }

    /// <summary>
    /// Fill equipment style.
    /// </summary>
    /// <param name="currentUnit"></param>
    /// <param name="itemID">provide item id.</param>
    /// <param name="hotStoreType">distinguish type</param>
    private void FillEquipmentStyleInformation(ref FlagshipUnitGroup.sFlagshipCard currentUnit, ushort itemID, byte hotStoreType)
    {
        // Base equipment layout; both associated panels are hidden until a branch below enables
        // one.
        EnableStyle(ref currentUnit, StoreSys.eFlagshipGroup.Item | StoreSys.eFlagshipGroup.Equipment);
        // Item info.
        ItemInfo iteminfo = null;
        GFunction.TryGetItemInfo(itemID, out iteminfo);
        // weapon type
        currentUnit.EquipmentStyle.WeaponType.text = iteminfo.KindName;

        SetLimitedLevelText(ref currentUnit.EquipmentStyle.LimitedLevel, iteminfo.LimitLv);
        if (hotStoreType == GUtil.ToByte(StoreSys.EFlagshipType.EquipmentWithFate))
        {
            // This call overrides the earlier one: fate warriors are turned on and the set panel
            // is turned off.
            EnableStyle(ref currentUnit, StoreSys.eFlagshipGroup.Item | StoreSys.eFlagshipGroup.Equipment | StoreSys.eFlagshipGroup.AssociatedWarriors);
            // Set associated warriors.
            mCurrentItemAssociatedWarriors =Singleton<BagSys>.Inst.GetItemFateWarrior(iteminfo.ID);
            // Exactly one fate warrior uses the fixed single slot. Zero or several warriors go to
            // the nested scroll, which is sized to the ID count.
            if (mCurrentItemAssociatedWarriors.Length == 1)
            {
                currentUnit.EquipmentStyle.AssociatedWarriors.SingleAssociatedWarriorSelf.SetActive(true);
                currentUnit.EquipmentStyle.AssociatedWarriors.FateWarriorScrollSys.gameObject.SetActive(false);
                // With one entry, Length - 1 is index 0.
                ushort tmpId = mCurrentItemAssociatedWarriors[mCurrentItemAssociatedWarriors.Length - 1];
                sWarriorType tmpWarriorType = Singleton<GData>.Inst.GetWarriorData(tmpId);
                currentUnit.EquipmentStyle.AssociatedWarriors.AssociatedWarrior.overrideSprite = GFunction.GetWarriorIcon(tmpId);
                currentUnit.EquipmentStyle.AssociatedWarriors.BorderOfFateWarrior.overrideSprite = GFunction.GetColorLvIcon(Convert.ToByte(tmpWarriorType.Rarity + 1));
                SetOpenWarriorInformationPanelButton(ref currentUnit.EquipmentStyle.AssociatedWarriors.OpenWarriorBtton, tmpWarriorType.ID);
            }
            else
            {
                currentUnit.EquipmentStyle.AssociatedWarriors.FateWarriorScrollSys.gameObject.SetActive(true);
                currentUnit.EquipmentStyle.AssociatedWarriors.SingleAssociatedWarriorSelf.SetActive(false);
                // The nested scroll is initialised on every fill, before it is sized to the
                // warrior count and refreshed.
                currentUnit.EquipmentStyle.AssociatedWarriors.FateWarriorScrollSys.Init();
                currentUnit.EquipmentStyle.AssociatedWarriors.FateWarriorScrollSys.OneRowMuitItemExpand(1,mCurrentItemAssociatedWarriors.Length);
                currentUnit.EquipmentStyle.AssociatedWarriors.FateWarriorScrollSys.RefreshData();
            }

        }
        else if (hotStoreType == GUtil.ToByte(StoreSys.EFlagshipType.EquipmentWithSet))
        {
            EnableStyle(ref currentUnit, StoreSys.eFlagshipGroup.Item | StoreSys.eFlagshipGroup.Equipment | StoreSys.eFlagshipGroup.AssociatedEquipments);
            // Set associated equipments.
            sEquipmentSet tmpEquipSet = new sEquipmentSet(true);
            // If the set cannot be found, the set panel is hidden and the method returns, leaving
            // only the item and equipment parts.
            if (!Singleton<GData>.Inst.GetEquipmentSet(iteminfo.SetOfEquip, ref tmpEquipSet))
            {
                currentUnit.EquipmentStyle.AssociatedEquipments.Self.SetActive(false);
                return;
            }
            // All slots are hidden first, so slots from an earlier fill of this card don't stay
            // visible.
            for (int i = 0; i < currentUnit.EquipmentStyle.AssociatedEquipments.Equipments.Self.Length; i++)
            {
                currentUnit.EquipmentStyle.AssociatedEquipments.Equipments.Self[i].SetActive(false);
            }
            // count packs the non-zero set entries into consecutive slots. For SetAy {101, 0,
            // 103}, slots 0 and 1 show items 101 and 103, and count ends at 2. The slot arrays
            // need room for every non-zero entry.
            int count = 0;
            for (int j = 0; j < tmpEquipSet.SetAy.Length; j++)
            {

                // skip equipment if nonexistent.
                if (tmpEquipSet.SetAy[j] == 0)
                {
                    continue;
                }
                currentUnit.EquipmentStyle.AssociatedEquipments.Equipments.Self[count].SetActive(true);

                currentUnit.EquipmentStyle.AssociatedEquipments.Equipments.Icon[count].overrideSprite = GFunction.GetItemIcon(tmpEquipSet.SetAy[j]);
                currentUnit.EquipmentStyle.AssociatedEquipments.Equipments.Color[count].overrideSprite = GFunction.GetColorLvIcon(Singleton<GData>.Inst.GetItemType(tmpEquipSet.SetAy[j]).ColorLv);

                // Button is a reference type, so this local copy still targets the slot's button
                // when it is passed by ref.
                Button tmpButton = currentUnit.EquipmentStyle.AssociatedEquipments.Equipments.OpenInformation[count];
                SetOpeningItemBox(ref tmpButton, Singleton<GData>.Inst.GetItemType(tmpEquipSet.SetAy[j]).ID);
                count++;
            }
            // The scroll controller is sized to the number of slots filled, not to SetAy.Length.
            currentUnit.EquipmentStyle.AssociatedEquipments.ScrollController.Initialize(count);
            currentUnit.EquipmentStyle.AssociatedEquipments.NameOfSet.text =  GText.Get(tmpEquipSet.SetName);
            currentUnit.EquipmentStyle.AssociatedEquipments.NameOfSet.color = GColor.GetColorLv(GFunction.GetItemColor(itemID));
            // Set opening item information alert for associated equipment set.
            currentUnit.EquipmentStyle.AssociatedEquipments.OpenDetail.onClick.RemoveAllListeners();
            // The lambda captures iteminfo, so the detail panel opens for this card's item.
            currentUnit.EquipmentStyle.AssociatedEquipments.OpenDetail.onClick.AddListener(() => { Singleton<DetailInfoSys>.Inst.OpenUI(DetailInfoSys.eOpenKind.OpenUI, iteminfo); });
        }
    }
    /// <summary>
    /// Enable those flagship unit styles.
    /// </summary>
    /// <param name="currentUnit"></param>
    /// <param name="style">Do not concatenate equipment components.</param>
    private void EnableStyle(ref FlagshipUnitGroup.sFlagshipCard currentUnit, StoreSys.eFlagshipGroup style)
    {
        // Each flag in style turns its part on, and each missing flag turns its part off.
        // Inscription and equipment are only changed while the item part is on, and the associated
        // panels only while equipment is on. Under a hidden parent they keep their last state but
        // stay invisible.
        currentUnit.WarriorStyle.Self.SetActive(GUtil.Have(style, StoreSys.eFlagshipGroup.Warrior));
        currentUnit.ItemStyle.Self.SetActive(GUtil.Have(style, StoreSys.eFlagshipGroup.Item));
        currentUnit.AuraStyle.Self.SetActive(GUtil.Have(style, StoreSys.eFlagshipGroup.Aura));
        if (currentUnit.ItemStyle.Self.activeSelf)
        {
            currentUnit.InscriptionStyle.Self.SetActive(GUtil.Have(style, StoreSys.eFlagshipGroup.Inscription)); ;
            currentUnit.EquipmentStyle.Self.SetActive(GUtil.Have(style, StoreSys.eFlagshipGroup.Equipment));
            if (currentUnit.EquipmentStyle.Self.activeSelf)
            {
                currentUnit.EquipmentStyle.AssociatedWarriors.Self.SetActive(GUtil.Have(style, StoreSys.eFlagshipGroup.AssociatedWarriors));
                currentUnit.EquipmentStyle.AssociatedEquipments.Self.SetActive(GUtil.Have(style, StoreSys.eFlagshipGroup.AssociatedEquipments));
            }
        }
    }
    /// <summary>
    /// Enable those equipment unit styles.
    /// </summary>
    /// <param name="currentUnit"></param>
    /// <param name="style"></param>
    private void EnableEquipmentStyle(ref FlagshipUnitGroup.sFlagshipCard currentUnit, StoreSys.eFlagshipEquipmentGroup style)
    {
        // Does nothing while the equipment part is hidden; otherwise each associated panel follows
        // its flag in style.
        if (!currentUnit.EquipmentStyle.Self.activeSelf)
        {
            return;
        }
        currentUnit.EquipmentStyle.AssociatedWarriors.Self.SetActive(GUtil.Have(style, StoreSys.eFlagshipEquipmentGroup.AssociatedWarriors));
        currentUnit.EquipmentStyle.AssociatedEquipments.Self.SetActive(GUtil.Have(style, StoreSys.eFlagshipEquipmentGroup.AssociatedEquipments));
    }
    /// <summary>
    /// Show or hide the suggestion tag.
    /// </summary>
    /// <param name="background"></param>
    /// <param name="word"></param>
    private void SetSuggestionTag(ref Image background, ref Text word)
    {
        // A TypeOfTag of 0 hides the tag. Otherwise the background is chosen by ColourOfTag, and
        // the text and its colour are chosen by TypeOfTag.
        if (mFlagshipData.TypeOfTag != 0)
        {
            background.gameObject.SetActive(true);
            background.overrideSprite = Singleton<StoreSys>.Inst.GetHotStoreSuggestionBackground(mFlagshipData.ColourOfTag);
            word.color = Singleton<StoreSys>.Inst.GetHotStoreSuggestionColour(mFlagshipData.TypeOfTag);
            word.text = Singleton<StoreSys>.Inst.GetHotStoreSuggestString(mFlagshipData.TypeOfTag);
        }
        else
        {
            background.gameObject.SetActive(false);
        }
    }
    // Kind of currency.
    // Whether display the trade-in currency amount.
    private void SetPrice(ref FlagshipUnitGroup.sFlagshipCard currentUnit)
    {
        // When Pricing equals Discount, only the plain price is shown. Otherwise Discount is shown
        // as the current price next to Pricing as the original. For Pricing 300 and Discount 240
        // the card shows 240 and 300; for 300 and 300 it shows just 300. Every icon uses the same
        // PriceKind.
        sStore tStore = Singleton<GData>.Inst.GetStore(mFlagshipData.SaledItemID);
        if (tStore.Pricing == tStore.Discount)
        {
            currentUnit.TradeinPriceObject.SetActive(false);
            currentUnit.PriceObject.SetActive(true);
            currentUnit.Price.text = tStore.Pricing.ToString();
            currentUnit.PriceIcon.overrideSprite = GFunction.GetItemIcon(tStore.PriceKind);
        }
        else
        {
            currentUnit.TradeinPriceObject.SetActive(true);
            currentUnit.PriceObject.SetActive(false);
            // current price.
            currentUnit.TradeinPrice.text = tStore.Discount.ToString();
            currentUnit.TradeinPriceIcon.overrideSprite = GFunction.GetItemIcon(tStore.PriceKind);
            // original price.
            currentUnit.OriginalPrice.text = tStore.Pricing.ToString();
            currentUnit.OriginalPriceIcon.overrideSprite = GFunction.GetItemIcon(tStore.PriceKind);
        }
    }
    private void SetIntroductionText(ref Text introductionText)
    {
        // A hidden introduction switches the text object off. Otherwise the text shows the store
        // entry's Explain text, coloured Game_Color_31 when StoreSys.Limit returns true for that
        // entry and Game_Color_21 when it returns false.
        if (mFlagshipData.DisplayDescriptionOrNot == GUtil.ToByte(StoreSys.EDisplayIntroduction.Hide))
        {
            introductionText.gameObject.SetActive(false);
        }
        else
        {
            introductionText.gameObject.SetActive(true);
            introductionText.text = GText.Get(Singleton<GData>.Inst.GetStore(mFlagshipData.SaledItemID).Explain);

            if (Singleton<StoreSys>.Inst.Limit(Singleton<GData>.Inst.GetStore(mFlagshipData.SaledItemID)))
            {
                introductionText.color = GColor.Game_Color_31;
            }
            else
            {
                introductionText.color = GColor.Game_Color_21;
            }
        }
    }
    private void ShowSpecificWarriorModel(int numberOfModels, ushort warriorID, Transform modelPosition)
    {
        sWarriorType  tmpType = Singleton<GData>.Inst.GetWarriorData(warriorID);
        // Only the first evolution module decides the model. A non-zero ID builds the appearance
        // from that module, while 0 builds a default appearance from the warrior's sex with career
        // value 1.
        ushort evolvmentModuleId = tmpType.EvoModule[0];
        Appearance mAppearance;
        if (evolvmentModuleId != 0)
        {
            mAppearance = new Appearance(evolvmentModuleId, tmpType,0);
        }
        else
        {
            mAppearance = new Appearance(0, (EGender)tmpType.Sex, (ECareer)1);
        }

        // The model is loaded by a coroutine, so it appears after this method returns.
        CoroutineMgr.StartCoroutineEx(RenderTextureManager.ShowModel_Complete(numberOfModels, modelPosition, mAppearance));
    }
    private void SetOpenWarriorInformationPanelButton(ref Button Btn, ushort warriorID)
    {
        // Clearing listeners first means the button opens only the latest warrior when the card is
        // filled again.
        Btn.onClick.RemoveAllListeners();
        Btn.onClick.AddListener(() => { Singleton<WarriorSys>.Inst.OpenSimpleRoleUI(warriorID); });
    }

    private void SetLimitedLevelText(ref Text limitedLevelButton, ushort limitedLevel)
    {
        // With a limit of 0, no text is written and the colour is left unchanged. Otherwise the
        // text turns Game_Color_31 when the limit exceeds the player's level. For example, limit
        // 30 with level 25 gives Game_Color_31, and limit 30 with level 30 gives Game_Color_11.
        if (limitedLevel > 0)
        {
            limitedLevelButton.text = string.Format(GText.Get(20556), limitedLevel);
            if (limitedLevel > Singleton<GPlayerData>.Inst.Lv)
            {
                limitedLevelButton.color = GColor.Game_Color_31;
            }
            else
            {
                limitedLevelButton.color = GColor.Game_Color_11;
            }
        }
    }
    private void SetDescriptionText(ref Text descriptionText, string description)
    {
        descriptionText.text = description;
        // The height is set to the preferred height after the text is assigned, so the rect grows
        // or shrinks to fit while its width stays as laid out.
        descriptionText.rectTransform.sizeDelta = new Vector2(descriptionText.rectTransform.sizeDelta.x, descriptionText.preferredHeight);
    }

    private void SetOpeningItemBox(ref Button btn, ushort index)
    {
        // index is the item type ID passed to ItemHint; old listeners are removed so a click opens
        // only the latest item.
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(() => { GFunction.ItemHint(index); });
    }
    private void SetRewardBox(ref Button Btn,ushort Idx)
    {
        // Binds ProcessHint to Idx without switching StoreSys to the flagship list first.
        Btn.onClick.RemoveAllListeners();
        Btn.onClick.AddListener(() => { Singleton<StoreSys>.Inst.ProcessHint(Idx); });
    }
    private void SetFlagshipRewardBox(ref Button Btn,ushort Idx)
    {
        Btn.onClick.RemoveAllListeners();
        Btn.onClick.AddListener(() =>
        {
            // On each click the list switch runs before ProcessHint receives Idx, the card's
            // FlagshipList position.
            Singleton<StoreSys>.Inst.SetStoreListAsFlagshipList();
            Singleton<StoreSys>.Inst.ProcessHint(Idx);
        });
    }
    #endregion
    #endregion

}
