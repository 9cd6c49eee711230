/*
 * Drives the inventory panel and its item-detail pane on top of a per-mode handler. OnShow reads
 * the bag kind from pageAy[0], positions the right panel for that kind, and stores the handler for
 * that mode in SwitchBagUI; most public methods then forward to it through IBagItemInfoDisPlay,
 * IBagPage or IItemUnit. The nested sMainInfo fills the detail pane in a fixed order: it sets
 * text, heights and visibility first, then stacks the sections, sizes the scroll content and
 * decides whether dragging is allowed. The eight equipment filter buttons fan out and collapse
 * with a DOTween sequence, and each click filters the bag by its button's GameObject name. The
 * equipment-grow panel shows three option cards, and two of them are dimmed or bright depending on
 * EquipGrowSys checks and function locks.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// SwitchBagUI is null until the first OnShow, so calls that cast it assume a show has already
/// happened and that the current handler implements the cast interface.
/// </summary>
public class UI071_Bag : BaseUGUI,IUIStandBy
{
    /// <summary>
    /// One text section of the detail pane. Self toggles it, and RectTransform is the container
    /// whose height is set from InfoText and later read by the position and length methods.
    /// </summary>
    [Serializable]
    public struct sCommonInfo
    {
        public GameObject Self;
        public Text InfoText;
        public RectTransform RectTransform;
    }
    /// <summary>
    /// The fate-warrior section. Its RectTransform height is 150 or 190, and the section sits
    /// between the text sections and the source list.
    /// </summary>
    [Serializable]
    public struct sFateWarriorInfo
    {
        public GameObject Self;
        public Text InfoText;
        public RectTransform RectTransform;
        public sFateWarriorUnit Unit;
    }
    /// <summary>
    /// Parallel arrays indexed by the same slot. SetFateWarrior writes up to eight slots, so every
    /// array needs at least eight entries.
    /// </summary>
    [Serializable]
    public struct sFateWarriorUnit
    {
        public GameObject[] Self;
        public Text[] Name;
        public Image[] Color;
        public Image[] Icon;
    }
    /// <summary>
    /// SourceAy entries are paired by index with the item type's Source array of text ids.
    /// </summary>
    [Serializable]
    public struct sSourceInfo
    {
        public GameObject Self;
        public Text Title;
        public UrlText[] SourceAy;
        public RectTransform RectTransform;
    }
    [Serializable]
    public class sMainInfo
    {
        #region ButtonText
        public Button LeftBtn;
        public Button RightBtn;
        public Button DetailedBtn;
        public Text LeftBtnText;
        public Text RightBtnText;
        #endregion

        #region InfoShow
        public Text MixNum;
        public Text Name;
        public Text Kind;
        public Text Num;
        public Text LimitLv;
        public Text IsAuciton;
        public Text WeaponKindText;
        public Text Rank;
        public GameObject WeaponKindObj;
        public Image WeaponKindColor;
        public Image Icon;
        public Image ColorLv;
        public Image StarLv;
        public ImageAnimation EffectAnimation;
        public RectTransform RectContent;
        public ScrollRect ScrollRect;

        /// <summary>
        /// Section 0 holds the detail text, section 1 is always hidden by SetTraninText, and
        /// section 2 holds the explanation. The layout code treats index 0 specially by adding no
        /// gap after it.
        /// </summary>
        public sCommonInfo[] MainInfo = new sCommonInfo[3];
        public sFateWarriorInfo FateWarriorInfo;
        public sSourceInfo SourceInfo;

        /// <summary>
        /// The order matters. The setters toggle Self and write sizeDelta heights, and the position
        /// methods read those values. The fate-warrior position must be set before the source
        /// position, because the source reads the fate section's anchored position. warriorCount is
        /// filled through ref by SetFateWarrior and reused by the later layout calls. SetDragMove
        /// must come after the content length is set, because it compares that length.
        /// </summary>
        public void SetMainInfo(ItemInfo info)
        {
            byte warriorCount = 0;
            SetInfoText(info);
            SetTraninText(info);
            SetDescriptionText(info);
            SetFateWarrior(ref warriorCount, info);
            SetSourceText(info);
            SetInfoTextPosition();
            SetFateWarriorTextPosition();
            SetSourceTextPosition(warriorCount);
            SetSrcollContentLength(warriorCount);
            SetStarLv(info);
            SetRank(info);
            SetDragMove();
            ItemIconManager.SetEffectAnimation(info, EffectAnimation);
        }
        public void SetRank(ItemInfo info)
        {
            // A Feature.Kind of 0 hides the rank label. Any other value is mapped to a text id
            // through GFunction.GetRankIdx.
            sItemType TypeInfo = Singleton<GData>.Inst.GetItemType(info.ID);
            if (TypeInfo.Feature.Kind != 0)
            {
                Rank.gameObject.SetActive(true);
                Rank.text = GText.Get(GFunction.GetRankIdx(TypeInfo.Feature.Kind));
            }
            else
            {
                Rank.gameObject.SetActive(false);
            }
        }
        public void SetStarLv(ItemInfo info)
        {
            sItemType TypeInfo = Singleton<GData>.Inst.GetItemType(info.ID);
            // Fragments whose first base value has Kind 1 show the star of the warrior whose id is
            // in UpBound, using rarity + 1 (rarity 2 gives star icon 3). Items in the
            // weapon-to-equip kind range show their own Rank only when it is above 0. Every other
            // item hides the star.
            if (TypeInfo.Kind == GUtil.ToByte(ItemSys.eItemKind.Fragment_116) && TypeInfo.BaseValueAy[0].Kind == 1)
            {
                StarLv.gameObject.SetActive(true);
                StarLv.overrideSprite = GFunction.GetRankStarIcon(Convert.ToByte(Singleton<GData>.Inst.GetWarriorData(TypeInfo.BaseValueAy[0].UpBound).Rarity + 1));
            }
            else if (Singleton<ItemSys>.Inst.CheckKindRange(TypeInfo.Kind, ItemSys.eItemKindRange.WeaponRangeStart_101, ItemSys.eItemKindRange.EquipRangeEnd_115) && info.Rank > 0)
            {
                StarLv.gameObject.SetActive(true);
                StarLv.overrideSprite = GFunction.GetRankStarIcon(info.Rank);
            }
            else
            {
                StarLv.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Registers the callback on every source link. CloseUI passes null to clear it.
        /// </summary>
        public void SetHintCallBack(Action callback)
        {
            for (int i = 0; i < SourceInfo.SourceAy.Length; i++)
            {
                SourceInfo.SourceAy[i].SetNotifyBeforeDo(callback);
            }
        }
        #endregion

        #region MainInfo Display
        private void SetInfoText(ItemInfo info)
        {
            // The text height and the container height are both set to the text's preferred
            // height, so the stacking code can use RectTransform.sizeDelta.y as the section
            // height.
            MainInfo[0].InfoText.text = info.DetailInfoStr;

            MainInfo[0].InfoText.rectTransform.sizeDelta = new Vector2(MainInfo[0].InfoText.rectTransform.sizeDelta.x, MainInfo[0].InfoText.preferredHeight);
            MainInfo[0].RectTransform.sizeDelta = new Vector2(0, MainInfo[0].InfoText.preferredHeight);
        }

        private void SetTraninText(ItemInfo info)
        {
            // Section 1 is hidden for every item. The info argument is not read.
            MainInfo[1].Self.SetActive(false);
        }

        private void SetDescriptionText(ItemInfo info)
        {
            // Only an exactly empty explanation hides section 2. Any other value is shown and
            // sized the same way as section 0.
            if (info.ExplainStr == string.Empty)
            {
                MainInfo[2].Self.SetActive(false);
                return;
            }
            MainInfo[2].Self.SetActive(true);
            MainInfo[2].InfoText.text = info.ExplainStr;

            MainInfo[2].InfoText.rectTransform.sizeDelta = new Vector2(MainInfo[2].InfoText.rectTransform.sizeDelta.x, MainInfo[2].InfoText.preferredHeight);
            MainInfo[2].RectTransform.sizeDelta = new Vector2(0, MainInfo[2].InfoText.preferredHeight);
        }
        #endregion

        #region Source Info Display
        private void SetSourceTitleText()
        {
            SourceInfo.Title.text = GText.ColorText(GText.Get(20500), GColor.Game_Color_65);
        }

        /// <summary>
        /// Returns true when no entry is nonzero, which includes an empty array. As a side effect
        /// it shows the source panel only when at least one nonzero id exists, so callers treat
        /// true as "nothing to show".
        /// </summary>
        private bool CheckSourceHaveData(uint[] Source)
        {
            bool flag = true;
            for (int i = 0; i < Source.Length; i++)
            {
                if (Source[i] != 0)
                {
                    flag = false;
                }
            }
            SourceInfo.Self.SetActive(!flag);
            return flag;
        }

        private void SetSourceText(ItemInfo info)
        {
            sItemType itemType = Singleton<GData>.Inst.GetItemType(info.ID);

            // The panel was already hidden inside the check, so returning here leaves the source
            // list untouched.
            if (CheckSourceHaveData(itemType.Source))
            {
                return;
            }

            SetSourceTitleText();

            byte SourceCount = 0;
            // The loop runs over SourceAy.Length and indexes itemType.Source, so Source must have
            // at least as many entries as there are link slots. Zero ids hide their slot, and the
            // others are counted.
            for (int i = 0; i < SourceInfo.SourceAy.Length; i++)
            {
                if (itemType.Source[i] == 0)
                {
                    SourceInfo.SourceAy[i].gameObject.SetActive(false);
                    continue;
                }

                SourceCount++;
                SourceInfo.SourceAy[i].gameObject.SetActive(true);
                SourceInfo.SourceAy[i].text = GText.Get(itemType.Source[i]);
            }

            // Panel height is 85 plus 30 for each visible source. For example, 3 sources give 85 +
            // 90 = 175.
            float HeightValue = 85 + 30 * SourceCount;
            SourceInfo.RectTransform.sizeDelta = new Vector2(SourceInfo.RectTransform.sizeDelta.x, HeightValue);
        }
        #endregion

        #region Fate Warrior Info Display
        /// <summary>
        /// Gets the item's fate warriors from BagSys and caps the count at 8 (10 warriors show 8).
        /// The count is written back through warriorCount for the layout calls. When the count is
        /// zero the section is hidden and nothing else changes.
        /// </summary>
        private void SetFateWarrior(ref byte warriorCount, ItemInfo Info)
        {
            ushort[] data = Singleton<BagSys>.Inst.GetItemFateWarrior(Info.ID);

            if (data.Length > 8)
            {
                warriorCount = 8;
            }
            else
            {
                warriorCount = Convert.ToByte(data.Length);
            }

            if (warriorCount == 0)
            {
                FateWarriorInfo.Self.SetActive(false);
                return;
            }

            FateWarriorInfo.Self.SetActive(true);

            // Hides every slot first, so slots left over from a previous item with more warriors
            // do not stay visible.
            for (int i = 0; i < FateWarriorInfo.Unit.Self.Length; i++)
            {
                FateWarriorInfo.Unit.Self[i].SetActive(false);
            }

            for (int i = 0; i < warriorCount; i++)
            {
                FateWarriorInfo.Unit.Self[i].SetActive(true);
                // Each slot gets the warrior's name, a name color from its rarity, its icon, and a
                // frame from rarity + 1.
                FateWarriorInfo.Unit.Name[i].text = GText.Get(Singleton<GData>.Inst.GetWarriorData(data[i]).Name);
                FateWarriorInfo.Unit.Name[i].color = GFunction.GetWarColorLv(Singleton<GData>.Inst.GetWarriorData(data[i]).Rarity);
                FateWarriorInfo.Unit.Icon[i].overrideSprite = GFunction.GetWarriorIcon(data[i]);
                FateWarriorInfo.Unit.Color[i].overrideSprite = GFunction.GetColorLvIcon(Convert.ToByte(Singleton<GData>.Inst.GetWarriorData(data[i]).Rarity + 1));
            }

            // More than 4 warriors make the section 190 high, and 1 to 4 make it 150.
            // SetSourceTextPosition and SetSrcollContentLength add their own offsets under the
            // same more-than-4 rule.
            if (warriorCount > 4)
            {
                FateWarriorInfo.RectTransform.sizeDelta = new Vector2(FateWarriorInfo.RectTransform.sizeDelta.x, 190);
            }
            else
            {
                FateWarriorInfo.RectTransform.sizeDelta = new Vector2(FateWarriorInfo.RectTransform.sizeDelta.x, 150);
            }
        }
        #endregion

        #region Text Position
        /// <summary>
        /// Stacks the active sections downward starting at y = -10. Each section moves y down by
        /// its height, plus 15 after every section except index 0. For example, with heights 40
        /// (section 0) and 60 (section 2), section 0 sits at -10, section 2 at -50, and y ends at
        /// -125.
        /// </summary>
        private void SetInfoTextPosition()
        {
            float yValue = -10;
            for (int i = 0; i < MainInfo.Length; i++)
            {
                if (MainInfo[i].Self.activeSelf)
                {
                    MainInfo[i].RectTransform.anchoredPosition3D = new Vector3(0, yValue, 0);
                    yValue += -MainInfo[i].RectTransform.sizeDelta.y;
                    if (i != 0)
                    {
                        yValue += -15;
                    }
                }
            }
        }
        /// <summary>
        /// Places the source list under the lowest active text section. Without fate warriors it
        /// goes 30 below that section's bottom. With fate warriors it goes below the fate section's
        /// bottom, with a further 65 when there are more than 4. If no text section is active, the
        /// position is left unchanged.
        /// </summary>
        private void SetSourceTextPosition(byte fatewarriorcount)
        {
            if (!SourceInfo.Self.activeSelf)
            {
                return;
            }
            for (int i = MainInfo.Length - 1; i >= 0; i--)
            {
                // In the fate-warrior branch the found section is not used for the position. It
                // only has to exist.
                if (MainInfo[i].Self.activeSelf)
                {
                    if (!FateWarriorInfo.Self.activeSelf)
                    {
                        SourceInfo.RectTransform.anchoredPosition3D = new Vector3(0, MainInfo[i].RectTransform.anchoredPosition3D.y - MainInfo[i].RectTransform.sizeDelta.y - 30f, 0);
                    }
                    else
                    {
                        float ContentValue = 0;
                        if (fatewarriorcount > 4)
                        {
                            ContentValue = -65;
                        }
                        SourceInfo.RectTransform.anchoredPosition3D = new Vector3(0, FateWarriorInfo.RectTransform.anchoredPosition3D.y - FateWarriorInfo.RectTransform.sizeDelta.y + ContentValue, 0);
                    }
                    break;
                }
            }
        }
        /// <summary>
        /// Places the fate section directly under the lowest active text section, with a 35 gap
        /// unless that section is index 0. Leaves it unchanged when it is hidden or no text section
        /// is active.
        /// </summary>
        private void SetFateWarriorTextPosition()
        {
            if (!FateWarriorInfo.Self.activeSelf)
            {
                return;
            }
            for (int i = MainInfo.Length - 1; i >= 0; i--)
            {
                if (MainInfo[i].Self.activeSelf)
                {
                    if (i != 0)
                    {
                        FateWarriorInfo.RectTransform.anchoredPosition3D = new Vector3(0, MainInfo[i].RectTransform.anchoredPosition3D.y - MainInfo[i].RectTransform.sizeDelta.y - 35f, 0);
                    }
                    else
                    {
                        FateWarriorInfo.RectTransform.anchoredPosition3D = new Vector3(0, MainInfo[i].RectTransform.anchoredPosition3D.y - MainInfo[i].RectTransform.sizeDelta.y, 0);
                    }
                    break;
                }
            }
        }
        /// <summary>
        /// Content height is 20, plus each active section's height, plus 30 for each active section
        /// other than index 0, plus the fate height (with 75 more above 4 warriors), plus the
        /// source height minus 20 (with 30 more when there are no warriors and only one text
        /// section). For example: sections of 40 and 60, 3 warriors (150), and 3 sources (175) give
        /// 20 + 40 + 60 + 30 + 150 + 155 = 455.
        /// </summary>
        private void SetSrcollContentLength(byte fatewarriorCount)
        {
            float contentLengthValue = 20f;
            #region show total content length calculation
            int infoNum = 0;
            for (int i = 0; i < MainInfo.Length; i++)
            {
                if (MainInfo[i].Self.activeSelf)
                {
                    infoNum++;
                    contentLengthValue += MainInfo[i].RectTransform.sizeDelta.y;
                    if (i != 0)
                    {
                        contentLengthValue += 30;
                    }
                }
            }
            if (FateWarriorInfo.Self.activeSelf)
            {
                contentLengthValue += FateWarriorInfo.RectTransform.sizeDelta.y;
                if (fatewarriorCount > 4)
                {
                    contentLengthValue += 75;
                }
            }
            if (SourceInfo.Self.activeSelf)
            {
                contentLengthValue += SourceInfo.RectTransform.sizeDelta.y - 20;
                if (fatewarriorCount == 0 && infoNum == 1)
                {
                    contentLengthValue += 30;
                }
            }
            #endregion

            RectContent.sizeDelta = new Vector2(0, contentLengthValue);
            // Resetting the anchored position scrolls each newly shown item back to the start of
            // the content.
            RectContent.anchoredPosition = Vector2.zero;
        }

        private void SetDragMove()
        {
            // Dragging is enabled only when the content is at least as tall as the ScrollRect's
            // own RectTransform height. Shorter content stays fixed.
            ScrollRect.enabled = RectContent.sizeDelta.y >= ScrollRect.GetComponent<RectTransform>().sizeDelta.y;
        }
        #endregion
        #region SetValue
        /// <summary>
        /// Sets the item icon from the item id and its frame from the color level.
        /// </summary>
        public void SetItemImage(ushort itemID, byte Lv)
        {
            Icon.overrideSprite = GFunction.GetItemIcon(itemID);
            ColorLv.overrideSprite = GFunction.GetColorLvIcon(Lv);
        }
        public void SetAuction(bool flag)
        {
            if (flag)
            {
                IsAuciton.text = GText.Get(20137);
            }
            else
            {
                IsAuciton.text = GText.Get(20136);
            }
        }
        public void SetWeaponKind(ItemInfo.eWeaponKind weaponKind)
        {
            // Kind values other than the three listed leave WeaponKindObj and its text as they
            // were.
            switch (weaponKind)
            {
                case ItemInfo.eWeaponKind.None:
                    WeaponKindObj.SetActive(false);
                    return;
                case ItemInfo.eWeaponKind.WeaponGroup:
                    WeaponKindObj.SetActive(true);
                    WeaponKindText.text = GText.Get(21176);
                    break;
                case ItemInfo.eWeaponKind.EquipGroup:
                    WeaponKindObj.SetActive(true);
                    WeaponKindText.text = GText.Get(21177);
                    break;
            }
        }
        public void SetKind(string Text)
        {
            Kind.text = Text;
        }
        /// <summary>
        /// Name color comes from the color level through GColor.GetColorLv.
        /// </summary>
        public void SetName(string Text, byte colorLv)
        {
            Name.text = Text;
            Name.color = GColor.GetColorLv(colorLv);
        }
        public void SetNum(string Text)
        {
            Num.text = Text;
        }
        public void SetLimitLv(ushort limitLv)
        {
            // A limit of 0 leaves the label's text and color from the previously shown item.
            // Otherwise the label uses Game_Color_31 when the limit is above the player's level,
            // and Game_Color_11 when it is not.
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
        public void SetMainBtn(bool left, bool right, bool detail)
        {
            LeftBtn.gameObject.SetActive(left);
            RightBtn.gameObject.SetActive(right);
            DetailedBtn.gameObject.SetActive(detail);
        }

        public void SetLeftBtnText(uint leftBtnID)
        {
            LeftBtnText.text = GText.Get(leftBtnID);
        }

        public void SetRightBtnText(uint rightBtnID)
        {
            RightBtnText.text = GText.Get(rightBtnID);
        }
        /// <summary>
        /// Moves the fragment count label. Callers choose its position per layout.
        /// </summary>
        public void SetMixNumPosition(Vector3 vect3)
        {
            MixNum.GetComponent<RectTransform>().anchoredPosition3D = vect3;
        }
        public void SetMixNum(ItemInfo infoData)
        {
            // Only fragments show the count. The integer division is above 0 once the owned total
            // reaches the required amount. For example, 7 owned against 10 needed gives 0, so the
            // owned number is drawn in FontRed.
            if (infoData.Kind == GUtil.ToByte(ItemSys.eItemKind.Fragment_116))
            {
                MixNum.gameObject.SetActive(true);
                ushort totalNum = GFunction.GetBagItemTotalNum(infoData.ID);
                byte needNum = infoData.MosaicNum;
                if ((int)(totalNum / needNum) > 0)
                {
                    MixNum.text = string.Format(GText.Get(20338), totalNum, needNum);
                }
                else
                {
                    MixNum.text = string.Format(GText.Get(20338), GText.ColorText(totalNum.ToString(), GColor.FontRed), needNum);
                }
            }
            else
            {
                MixNum.gameObject.SetActive(false);
            }
        }
        #endregion
    }

    [Serializable]
    public class sPageKind
    {
        public Button Btn;
        public Text Name;
    }

    [Serializable]
    public class sFilterBtn
    {
        public Button Btn;
        public Text BtnName;
        /// <summary>
        /// Despite its name, this only hides the button.
        /// </summary>
        public void SetBtnActive()
        {
            Btn.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// One option card in the equipment-grow panel: background, picture, title, description and
    /// action button.
    /// </summary>
    [Serializable]
    public class EquipGrowShow
    {
        public Image mBG;
        public RawImage mTexture;
        public Text mTitle;
        public Text mInfo;
        public Button mBtn;
    }

    #region Vars
    /// <summary>
    /// Page tabs. SetPageName addresses the first seven, and SetPageBtnColor indexes them by the
    /// byte value of the page kind.
    /// </summary>
    public sPageKind[]                 mPageKind;
    /// <summary>
    /// Filter buttons. Index 0 is the toggle that is recolored by ExpandMove and does not move.
    /// Indices 1 and up are the buttons that fan out.
    /// </summary>
    public sFilterBtn[]                mFilterBtn;
    public sMainInfo                   mMainInfo = new sMainInfo();
    [SerializeField]
    private InfiniteScrollSys          mScrollSys;
    [SerializeField]
    private Text                       mBagNum;
    [SerializeField]
    private Image                      mBG;
    [SerializeField]
    private GameObject                 mCloseBtn;
    [SerializeField]
    private GameObject                 mFilterListObj;
    [SerializeField]
    private GameObject                 mNoObjHint;
    [SerializeField]
    private GameObject                 mContents;
    [SerializeField]
    private GameObject                 mPageObj;
    [SerializeField]
    private GameObject                 mTitleObj;
    [SerializeField]
    private GameObject                 mLeftPlane;
    [SerializeField]
    private RectTransform              mRightPlane;
    [SerializeField]
    private RectTransform              mRightBG;
    [SerializeField]
    private RectTransform              mPage;
    [SerializeField]
    private GameObject                 mMask;
    [SerializeField]
    private GameObject                 mDot;
    [SerializeField]
    private GameObject                 mSellBtn;
    [SerializeField]
    private GameObject                 mEquipGrow;
    [SerializeField]
    private EquipGrowShow              mEquipGrowGroup;
    [SerializeField]
    private EquipGrowShow              mEquipOpenLightGroup;
    [SerializeField]
    private EquipGrowShow              mEquipEvolutionGroup;
    [SerializeField]
    private GameObject                 mMainInfoLeftBtnDot;
    [SerializeField]
    private GameObject                 mEquipEvolutionBtnDot;

    /// <summary>
    /// True while the filter buttons are spread out. Each ExpandMove call flips it after starting
    /// the tweens.
    /// </summary>
    private bool                       mExpandMoveFlag = false;

    /// <summary>
    /// The handler for the current bag mode, set in OnShow. StandBy reports false while it is null.
    /// </summary>
    public IBagUI                      SwitchBagUI;

    /// <summary>
    /// The cached handlers, one per bag kind, are passed by ref to GFunction.GetUnit in OnShow,
    /// which returns the handler assigned to SwitchBagUI.
    /// </summary>
    private Bag mBag;
	private BagWearEquite mWearEquite;
	private BagStore mBagStore;
	private BagCompound mBagCompound;
	private BagEvolution mBagEvolution;
	private BagPetSkill mBagPetSkill;
    private BagPetEgg mBagPetEgg;

    /// <summary>
    /// Eight text ids, index-matched with mFilterBtn by SetEquipName, so mFilterBtn needs at least
    /// eight entries.
    /// </summary>
    private uint[]                     mEquipName = new uint[8] { 20130, 20200, 20199, 20198, 20197, 20196, 20195, 20194 };
    /// <summary>
    /// Layout presets for SetRightObj. BagStore uses the Change values for the right plane and
    /// background, and every other kind uses the Original values. All kinds use OriginalPage.
    /// </summary>
    private Vector3                    OriginalRightPlane = new Vector3(185f, 0.0f, 0.0f);
    private Vector2                    OriginalRightBG = new Vector2(395f, 463f);
    private Vector3                    OriginalPage = new Vector3(-60f, -8f, 0.0f);
    private Vector3                    ChangeRightPlane = new Vector3(205f, -25f, 0.0f);
    private Vector2                    ChangeRightBG = new Vector2(395f, 445f);
    #endregion

    #region PropertyForDataMember
    /// <summary>
    /// Lets other code tell whether the filter list is currently spread out.
    /// </summary>
    public bool ExpandMoveFlag
    {
        get
        {
            return mExpandMoveFlag;
        }
    }
    #endregion

    #region PageInteract

    /// <summary> 裝備資訊顯示 </summary>
    public void ItemInfoDisplay(int btnIdx)
    {
        ((IBagItemInfoDisPlay)SwitchBagUI).ItemInfoDisplay(btnIdx);
        // After the handler updates the detail pane, the left page is shown or replaced by the
        // empty hint according to the handler's SetLeftPageFlag.
        SetLeftPage(((IBagItemInfoDisPlay)SwitchBagUI).SetLeftPageFlag);
    }

    /// <summary> 道具更新 </summary>
    public void ItemUpDate()
    {
        ((IBagItemInfoDisPlay)SwitchBagUI).ItemUpDate();
        // Redisplays the item BagSys currently has selected, then refreshes the scroll list so
        // cell contents match the updated data.
        ItemInfoDisplay(Singleton<BagSys>.Inst.NowSelect);
        ScrollReFreshData();
    }

    /// <summary> 道具數量購買後更新 </summary>
    public void BuyBagUpDate()
    {
        // Only handlers implementing IItemUnit provide a row count, and the others get no scroll
        // update.
        if (SwitchBagUI is IItemUnit)
            ScrollMoveToSomeOne((SwitchBagUI as IItemUnit).BagRowNum);
    }

    /// <summary> 可選擇箱子刷新 </summary>
    public void SelectBoxUpDate()
    {
        mScrollSys.RefreshData();
    }

    /// <summary> 背包道具更新 </summary>
    public void UpDateBagNum()
    {
        // The count turns Game_Color_31 when GFunction.GetBagDataCount exceeds the capacity
        // BagNowNum. The displayed count itself comes from BagSys.ItemDataCount.
        if (GFunction.GetBagDataCount() > Singleton<GPlayerData>.Inst.BagNowNum)
            mBagNum.text = GText.ColorText(string.Format(GText.Get(20146), Singleton<BagSys>.Inst.ItemDataCount, Singleton<GPlayerData>.Inst.BagNowNum), GColor.Game_Color_31);
        else
            mBagNum.text = string.Format(GText.Get(20146), Singleton<BagSys>.Inst.ItemDataCount, Singleton<GPlayerData>.Inst.BagNowNum);
    }

    /// <summary> 背包道具數量Obj顯示 </summary>
    public void SetBagNumObj(bool Flag)
    {
        mBagNum.gameObject.SetActive(Flag);
    }

    /// <summary> Row::道具數量排版方式改變(移至已開啟背包頁面第0項) </summary>
    public void ScrollReFreshData()
    {
        mScrollSys.RefreshData();
    }

    /// <summary> Row::道具數量排版方式改變(移至已開啟背包頁面第some項) </summary>
    public void ScrollMoveToSomeOne(int someOne)
    {
        // The same 4 is passed here and to OneRowMuitItemExpand, so changing one without the other
        // would change how rows are laid out between the calls.
        mScrollSys.MoveToSomeOneForMutil(4, someOne);
        mScrollSys.RefreshData();
    }

    /// <summary> Row::InitUI中不移至背包頁面第0項的ReFreshData()方式 </summary>
    public void RefreshScrollExtend()
    {
        // Re-initialises the handler, re-expands the rows for its row count, and then jumps to
        // entry 0 with a refresh.
        SwitchBagUI.InitUI();
        if(SwitchBagUI is IItemUnit)
            mScrollSys.OneRowMuitItemExpand(4, (SwitchBagUI as IItemUnit).BagRowNum);
        ScrollMoveToSomeOne(0);
    }

    /// <summary> Row::維持當前背包頁面顯示位置 </summary>
    public void SetScrollExtend()
    {
        // Re-expands rows without moving or refreshing, so the current scroll position is kept.
        if (SwitchBagUI is IItemUnit)
            mScrollSys.OneRowMuitItemExpand(4, (SwitchBagUI as IItemUnit).BagRowNum);
    }

    /// <summary> 頁面切換 </summary>
    private void PageSwitch(GameObject Obj)
    {
        ((IBagPage)SwitchBagUI).PageSwitch(ref Obj);
    }

    /// <summary> 設置切換頁面Button顏色 </summary>
    public void SetPageBtnColor<T>(T pageKind)
    {
        // Every tab is first set to the inactive color, and then the tab at
        // Convert.ToByte(pageKind) is highlighted. An enum value of 2 highlights tab 2, so T must
        // convert to a valid tab index.
        for (int i = 0; i < mPageKind.Length; i++)
        {
            mPageKind[i].Btn.image.color = GColor.Game_Color_91;
            mPageKind[i].Name.color = GColor.Game_Color_91;
        }
        mPageKind[Convert.ToByte(pageKind)].Btn.image.color = GColor.Game_Color_1;
        mPageKind[Convert.ToByte(pageKind)].Name.color = GColor.Game_Color_21;
    }

    public void SetPageName(uint[] pageName)
    {
        // Exactly seven slots are processed, so pageName and mPageKind need at least seven
        // entries. A zero id hides that tab.
        for (int i = 0; i < 7; i++)
        {
            if (pageName[i] == 0)
            {
                mPageKind[i].Btn.gameObject.SetActive(false);
            }
            else
            {
                mPageKind[i].Btn.gameObject.SetActive(true);
                mPageKind[i].Name.text = GText.Get(pageName[i]);
            }
        }
    }

    /// <summary> 設置切換頁面文字-for裝備頁 </summary>
    private void SetPageName()
    {
        // Only handlers implementing IBagPage supply tab names, and for the others the tabs keep
        // their previous state.
        if (SwitchBagUI is IBagPage)
            ((IBagPage)SwitchBagUI).SetPageName();
    }

    /// <summary> 關閉UI </summary>
    public void CloseUI()
    {
        // The handler closes first. The source links' callbacks are then cleared, and any open
        // item hint is closed with the bag.
        SwitchBagUI.CloseUI();
        mMainInfo.SetHintCallBack(null);
        if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.ItemHint))
        {
            MonoSingleton<UGUIManager>.Inst.CloseUI(EUINum.ItemHint, true);
        }
    }

    /// <summary> 左側物品詳細資訊display設置 </summary>
    public void SetLeftPage(bool Flag)
    {
        // The empty-selection hint and the detail contents are always shown opposite to each
        // other.
        mNoObjHint.SetActive(!Flag);
        mContents.SetActive(Flag);
    }

    /// <summary> 背包道具Num變更時，清空選擇物品的顯示 </summary>
    public void ReSetLeftPageAndSelection()
    {
        // -1 marks "no selection" in BagSys.
        Singleton<BagSys>.Inst.NowSelect = -1;
        SetLeftPage(false);
    }

    /// <summary> 隱藏部分UI-在瀏覽資訊面板時使用(可逆向還原) </summary>
    public void SetOnlyRight(bool flag)
    {
        // True hides the close button, the background image and the left detail page. False brings
        // all three back.
        mCloseBtn.SetActive(!flag);
        mBG.enabled = !flag;
        SetLeftPage(!flag);
    }

    public void SetMask(bool flag)
    {
        mMask.SetActive(flag);
    }

    public void SetEquipGrow(bool flag)
    {
        mEquipGrow.SetActive(flag);
    }

    /// <summary> 設置UI批次顯示 </summary>
    public void SetUIGroup(BagSys.eBagGroup bagGroup)
    {
        // Each flag in the bagGroup bitmask drives one element. OnlyRight goes through
        // SetOnlyRight, so it also flips the left page contents, while LeftPanel controls the
        // whole left plane.
        mMask.SetActive(GUtil.Have(bagGroup, BagSys.eBagGroup.Mask));
        mPageObj.SetActive(GUtil.Have(bagGroup, BagSys.eBagGroup.Page));
        mTitleObj.SetActive(GUtil.Have(bagGroup, BagSys.eBagGroup.Title));
        mLeftPlane.SetActive(GUtil.Have(bagGroup, BagSys.eBagGroup.LeftPanel));

        mRightPlane.gameObject.SetActive(GUtil.Have(bagGroup, BagSys.eBagGroup.RightPanel));
        mBagNum.gameObject.SetActive(GUtil.Have(bagGroup, BagSys.eBagGroup.NumObj));
        mFilterListObj.SetActive(GUtil.Have(bagGroup, BagSys.eBagGroup.FilterObj));
        SetOnlyRight(GUtil.Have(bagGroup, BagSys.eBagGroup.OnlyRight));
        mSellBtn.SetActive(GUtil.Have(bagGroup, BagSys.eBagGroup.SellBtn));

        mEquipGrow.SetActive(GUtil.Have(bagGroup, BagSys.eBagGroup.EquipGrow));
        mMainInfoLeftBtnDot.SetActive(GUtil.Have(bagGroup, BagSys.eBagGroup.EquipEvoDot));
    }

    /// <summary> 設置是否為進化、裝備瀏覽 </summary>
    private void SetRightObj(Vector3 rightPlaneVector, Vector2 rightBGVector, Vector3 pageVector)
    {
        mRightPlane.anchoredPosition3D = rightPlaneVector;
        mRightBG.sizeDelta = rightBGVector;
        mPage.anchoredPosition3D = pageVector;
    }

    /// <summary> 設置裝備Button名稱 </summary>
    private void SetEquipName()
    {
        // Labels each filter button and rewires its click handlers. This runs on every OnShow.
        for (int i = 0; i < mEquipName.Length; i++)
        {
            mFilterBtn[i].BtnName.text = GText.Get(mEquipName[i]);
            SetPageClick(ref mFilterBtn[i].Btn, mFilterBtn[i].Btn.gameObject);
        }
    }

    /// <summary> 設置裝備Button功能 </summary>
    private void SetPageClick(ref Button Btn, GameObject Obj)
    {
        // Existing listeners are removed first, so repeated shows do not stack handlers. Each
        // click first toggles the fan-out and then applies the filter.
        Btn.onClick.RemoveAllListeners();
        Btn.onClick.AddListener(delegate() { ExpandMove(); });
        Btn.onClick.AddListener(delegate () { SetEquipKind(Obj); });
    }

    /// <summary> Kickoff：設置裝備類型功能 </summary>
    private void SetEquipKind(GameObject Obj)
    {
        // The button's GameObject name picks the equipment kind. "FilterBtn" (the toggle) returns
        // without filtering. Unknown names leave the list empty, which leads to the message
        // branch.
        List<ItemInfo> result = new List<ItemInfo>();
        switch (Obj.name)
        {
            case "Btn01": result = Singleton<ItemSys>.Inst.GetBagItemOneKindResult(ItemSys.eEquipKind.Mounts); break;
            case "Btn02": result = Singleton<ItemSys>.Inst.GetBagItemOneKindResult(ItemSys.eEquipKind.Treasure); break;
            case "Btn03": result = Singleton<ItemSys>.Inst.GetBagItemOneKindResult(ItemSys.eEquipKind.Shoe); break;
            case "Btn04": result = Singleton<ItemSys>.Inst.GetBagItemOneKindResult(ItemSys.eEquipKind.InnerArmor); break;
            case "Btn05": result = Singleton<ItemSys>.Inst.GetBagItemOneKindResult(ItemSys.eEquipKind.Armor); break;
            case "Btn06": result = Singleton<ItemSys>.Inst.GetBagItemOneKindResult(ItemSys.eEquipKind.Helmet); break;
            case "Btn07": result = Singleton<ItemSys>.Inst.GetBagItemOneKindResult(ItemSys.eEquipKind.Weapon); break;
            case "FilterBtn": return;
            default: break;
        }

        if (result.Count > 0)
        {
            // A non-empty result replaces BagSys's item list and selects index 0. The handler's
            // own NowSelect is reset to -1 before index 0 is displayed and the count label is
            // updated.
            Singleton<BagSys>.Inst.ItemDataList = result;
            Singleton<BagSys>.Inst.NowSelect = 0;
            (SwitchBagUI as IBagItemInfoDisPlay).NowSelect = -1;
            ItemInfoDisplay(0);
            UpDateBagNum();
        }
        else
        {
            // With no matching items, only a bottom message is shown. The item list, selection and
            // scroll are unchanged.
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Bottom, GText.Get(21244));
            return;
        }
        SetScrollExtend();
        ScrollMoveToSomeOne(0);
    }

    /// <summary> 搜尋過濾條件 </summary>
    public void ExpandMove()
    {
        // Collapsing tweens buttons 1 and up back to (0, -15). Expanding places button i at -15 +
        // 40 * i, so button 3 lands at y = 105. All moves run together in one 0.15 s sequence, and
        // button 0 is only recolored.
        Vector3 BasePosition = new Vector3(0.0f, -15f, 0f);
        Vector3 IncreasePosition = new Vector3(0.0f, 40f, 0f);

        Sequence s = DOTween.Sequence().SetLoops(1);

        if (mExpandMoveFlag)
        {
            mFilterBtn[0].Btn.image.color = GColor.Game_Color_1;
            for (int i = (mFilterBtn.Length - 1); i > 0; i--)
            {
                s.Join(mFilterBtn[i].Btn.GetComponent<RectTransform>().DOAnchorPos3D(BasePosition, 0.15f).SetAutoKill(true));
            }
        }
        else
        {
            mFilterBtn[0].Btn.image.color = GColor.Game_Color_91;
            for (int i = 1; i < mFilterBtn.Length; i++)
            {
                BasePosition += IncreasePosition;
                s.Join(mFilterBtn[i].Btn.GetComponent<RectTransform>().DOAnchorPos3D(BasePosition, 0.15f).SetAutoKill(true));
            }
        }
        mExpandMoveFlag = !mExpandMoveFlag;
    }
    public void SetFilterObj(bool Flag)
    {
        mFilterListObj.SetActive(Flag);
    }

    #region BagWearEquite UI Func.
    public void SetDot(bool Flag)
    {
        mDot.SetActive(Flag);
    }
    /// <summary>
    /// 裝備進化按鈕提示圖示
    /// </summary>
    /// <param name="Flag"></param>
    public void SetMaininfoLeftBtnEvoDot(bool Flag)
    {
        mMainInfoLeftBtnDot.SetActive(Flag);
    }
    /// <summary>
    /// 裝備進化介面按鈕提示圖示
    /// </summary>
    /// <param name="Flag"></param>
    public void SetEvoDotBtn(bool Flag)
    {
        mEquipEvolutionBtnDot.SetActive(Flag);
    }
    #endregion

    #region Panel_InfoShow UI Func.
    public void SetSellBtn(bool Flag)
    {
        mSellBtn.SetActive(Flag);
    }
    /// <summary>
    /// 背包賣物按鈕功能
    /// </summary>
    public void SellBtn()
    {
        Singleton<BagSys>.Inst.GetPorableShopInfo();
    }
    #endregion

    #region EquipGrowSys UI Func.
    /// <summary>
    /// Opens the grow panel for one item. The first card opens the grow UI for non-mounts, and for
    /// mounts it only shows a bottom message. The light and evolution cards look active only when
    /// EquipGrowSys allows them for the item's RealIdx and the function is not locked, but their
    /// buttons always call the Next methods, which check again. Each button has its old listeners
    /// removed first, so reopening replaces the captured infoData.
    /// </summary>
    public void EquipGrowOpenUI(ItemInfo infoData)
    {
        SetEquipGrow(true);
        TextureManager.Load("T_010", mEquipGrowGroup.mTexture);
        if (infoData.Kind == GUtil.ToByte(ItemSys.eEquipKind.Mounts))
        {
            mEquipGrowGroup.mTitle.text = GText.Get(20988);
            mEquipGrowGroup.mInfo.text = GText.Get(20541);
            mEquipGrowGroup.mBtn.onClick.RemoveAllListeners();
            mEquipGrowGroup.mBtn.onClick.AddListener(delegate () { Singleton<GMessage>.Inst.ShowMessage(EMessageType.Bottom, GText.Get(20541)); });
        }
        else
        {
            mEquipGrowGroup.mTitle.text = GText.Get(20986);
            mEquipGrowGroup.mInfo.text = GText.Get(21590);
            mEquipGrowGroup.mBtn.onClick.RemoveAllListeners();
            mEquipGrowGroup.mBtn.onClick.AddListener(delegate () { NextGrowItem(infoData); });
        }
        bool flag = Singleton<EquipGrowSys>.Inst.CheckOpenLightBool(infoData.RealIdx) && !GFunction.CheckFunctionLock(EFunctionNum.EquipLight, false);
        mEquipOpenLightGroup.mBG.color = flag ? GColor.Game_Color_0 : GColor.Game_Color_91;
        
        TextureManager.Load("T_011", mEquipOpenLightGroup.mTexture);
        mEquipOpenLightGroup.mTexture.color = flag ? GColor.Game_Color_0 : GColor.Game_Color_91;
        mEquipOpenLightGroup.mTitle.color = flag ? GColor.Game_Color_21 : GColor.Game_Color_91;
        mEquipOpenLightGroup.mInfo.color = flag ? GColor.Game_Color_21 : GColor.Game_Color_91;
        mEquipOpenLightGroup.mBtn.onClick.RemoveAllListeners();
        mEquipOpenLightGroup.mBtn.onClick.AddListener(delegate () { NextOpenLightItem(infoData); });
        mEquipOpenLightGroup.mBtn.image.sprite = flag ? MonoSingleton<UGUIManager>.Inst.GetSprite("but02") : MonoSingleton<UGUIManager>.Inst.GetSprite("but04");
        
        bool flag2 = Singleton<EquipGrowSys>.Inst.CheckEvolutionBool(infoData.RealIdx) && !GFunction.CheckFunctionLock(EFunctionNum.EquipEvolution, false);
        mEquipEvolutionGroup.mBG.color = flag2 ? GColor.Game_Color_0 : GColor.Game_Color_91;
        TextureManager.Load("T_012", mEquipEvolutionGroup.mTexture);
        mEquipEvolutionGroup.mTexture.color = flag2 ? GColor.Game_Color_0 : GColor.Game_Color_91;
        mEquipEvolutionGroup.mTitle.color = flag2 ? GColor.Game_Color_21 : GColor.Game_Color_91;
        mEquipEvolutionGroup.mInfo.color = flag2 ? GColor.Game_Color_21 : GColor.Game_Color_91;
        mEquipEvolutionGroup.mBtn.onClick.RemoveAllListeners();
        mEquipEvolutionGroup.mBtn.onClick.AddListener(delegate () { NextEvolutionItem(infoData); });
        mEquipEvolutionGroup.mBtn.image.sprite = flag2 ? MonoSingleton<UGUIManager>.Inst.GetSprite("but02") : MonoSingleton<UGUIManager>.Inst.GetSprite("but04");
    }

    public void EquipGrowCloseUI()
    {
        SetEquipGrow(false);
    }

    /// <summary>
    /// When the current mode is the wear-equipment bag, the bag is closed before the grow UI opens
    /// for the item's equipment kind and RealIdx.
    /// </summary>
    private void NextGrowItem(ItemInfo infoData)
    {
        if (SwitchBagUI is BagWearEquite)
        {
            CloseUI();
        }
        Singleton<GrowItemSys>.Inst.OpenGrowItemUI(GUtil.ToInt(Singleton<ItemSys>.Inst.ConverToEquipKind(infoData.Kind)), infoData.RealIdx);
    }

    private void NextOpenLightItem(ItemInfo infoData)
    {
        // The function lock is checked first, then a player level of at least 45. Either failure
        // returns before the bag is closed.
        if (GFunction.CheckFunctionLock(EFunctionNum.EquipLight, true))
        {
            return;
        }
        if (Singleton<GPlayerData>.Inst.Lv < 45)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Bottom, string.Format(GText.Get(20376), 45));
            return;
        }
        if (SwitchBagUI is BagWearEquite)
        {
            CloseUI();
        }
        Singleton<EquipGrowSys>.Inst.OpenUI(EquipGrowSys.eUIKind.OpenLight, infoData.RealIdx);
    }

    private void NextEvolutionItem(ItemInfo infoData)
    {
        // Same gating as the light option, but requiring level 35.
        if (GFunction.CheckFunctionLock(EFunctionNum.EquipEvolution, true))
        {
            return;
        }
        if (Singleton<GPlayerData>.Inst.Lv < 35)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Bottom, string.Format(GText.Get(20376), 35));
            return;
        }
        if (SwitchBagUI is BagWearEquite)
        {
            CloseUI();
        }
        Singleton<EquipGrowSys>.Inst.OpenUI(EquipGrowSys.eUIKind.Evolution, infoData.RealIdx);
    }
    #endregion

    #endregion

    #region Override
    protected override void OnLoadComplete()
    {
        // The scroll system is initialised once after loading, before any OnShow refreshes it.
        mScrollSys.Init();
    }

    protected override void OnShow(int[] pageAy)
    {
        // pageAy[0] picks the bag kind, which is stored in BagSys for other code to read. A kind
        // not listed below leaves SwitchBagUI and the right-panel layout as they were.
        Singleton<BagSys>.Inst.NowBagKind = EnumUtil.ToEnum<BagSys.eBagKind>(pageAy[0]);

        switch (Singleton<BagSys>.Inst.NowBagKind)
        {
            case BagSys.eBagKind.Bag:
                SetRightObj(OriginalRightPlane, OriginalRightBG, OriginalPage);
				SwitchBagUI = GFunction.GetUnit<Bag>(ref mBag);
                break;
            case BagSys.eBagKind.BagWearEquite:
                SetRightObj(OriginalRightPlane, OriginalRightBG, OriginalPage);
				SwitchBagUI = GFunction.GetUnit<BagWearEquite>(ref mWearEquite);
                break;
            case BagSys.eBagKind.BagStore:
                SetRightObj(ChangeRightPlane, ChangeRightBG, OriginalPage);
				SwitchBagUI = GFunction.GetUnit<BagStore>(ref mBagStore);
                break;
            case BagSys.eBagKind.BagCompound:
                SetRightObj(OriginalRightPlane, OriginalRightBG, OriginalPage);
				SwitchBagUI = GFunction.GetUnit<BagCompound>(ref mBagCompound);
                break;
            case BagSys.eBagKind.BagEvolution:
                SetRightObj(OriginalRightPlane, OriginalRightBG, OriginalPage);
				SwitchBagUI = GFunction.GetUnit<BagEvolution>(ref mBagEvolution);
                break;
            case BagSys.eBagKind.BagPetSkill:
                SetRightObj(OriginalRightPlane, OriginalRightBG, OriginalPage);
				SwitchBagUI = GFunction.GetUnit<BagPetSkill>(ref mBagPetSkill);
                break;
            case BagSys.eBagKind.BagPetEgg:
                SetRightObj(OriginalRightPlane, OriginalRightBG, OriginalPage);
                SwitchBagUI = GFunction.GetUnit<BagPetEgg>(ref mBagPetEgg);
                break;
        }

        // After the handler is chosen, the dot is cleared, the filter buttons are relabelled and
        // rewired, the tabs are named through the handler, and the handler initialises its UI
        // last.
        SetDot(false);
        SetEquipName();
        SetPageName();
        SwitchBagUI.InitUI();
    }

    public bool StandBy
    {
        get
        {
            // Readiness comes from the current handler. Before the first show there is none, so
            // the panel reports not ready.
            if (SwitchBagUI != null)
            {
                return SwitchBagUI.StandBy;
            }
            return false;
        }
    }

    public override string ResName
    {
        get
        {
            // The resource name is the GameObject's own name.
            return name;
        }
    }
    #endregion
}
