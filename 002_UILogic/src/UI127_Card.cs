/*
 * Runs a card screen with four panels: a warrior card list, a combination list, a card level-up
 * view and a combination detail view. OpenUI swaps between them by hiding every panel root and
 * then showing the chosen one. Each panel is a serializable nested class wired in the inspector,
 * and each reads its data from the CardSys and GData singletons. OnLoadComplete initialises the
 * scrolls of every panel, so it has to run before any panel's OnShow. Showing the whole window
 * refreshes whichever panel was open last and then switches back to the warrior panel.
 */
using System.Collections.Generic;

using UnityEngine;
using System;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Window controller that forwards button and scroll events to the matching panel object, so the
/// panels never call each other directly.
/// </summary>
public class UI127_Card : BaseUGUI
{

    /// <summary>
    /// The Info kind does not replace the combination list: OpenUI shows the combination panel
    /// underneath the info panel.
    /// </summary>
    public enum UIKind : byte
    {
        CardWarrior,
        Combin,
        Lvup,
        Info
    }
    /// <summary>
    /// Panel that was opened last; OnShow reads it to decide which panel to refresh before it
    /// resets the view to CardWarrior.
    /// </summary>
    UIKind mUIKind;

    [UnityEngine.SerializeField]
    private CardWarriorUI mWarriorUI;

    [UnityEngine.SerializeField]
    private CardCombineUI mCombineUI;

    [UnityEngine.SerializeField]
    private CardLvUpUI mLvUpUI;

    [UnityEngine.SerializeField]
    private CardInfoUI mInfoUI;

    /// <summary>
    /// The zero-based equipment slot index currently held by the combination panel, narrowed to a
    /// byte.
    /// </summary>
    public byte CombineUINowSelect
    {
        get
        {
            return mCombineUI.Select();
        }
    }

    /// <summary>
    /// Integer overload for UI event bindings; the value is cast without a range check, so a value
    /// outside 0..3 matches no case and leaves all four panels hidden.
    /// </summary>
    public void OpenUI(int Kind)
    {
        OpenUI((UIKind)Kind);
    }

    /// <summary>
    /// Every root is hidden first so that only the requested panels stay active; this method never
    /// calls a panel's OnShow, so callers refresh the data themselves.
    /// </summary>
    public void OpenUI(UIKind Kind)
    {
        mUIKind = Kind;
        mWarriorUI.SetActive(false);
        mCombineUI.SetActive(false);
        mLvUpUI.SetActive(false);
        mInfoUI.SetActive(false);

        switch (Kind)
        {
            case UIKind.CardWarrior:
                {
                    mWarriorUI.SetActive(true);
                }
                break;
            case UIKind.Combin:
                {
                    mCombineUI.SetActive(true);


                }
                break;
            case UIKind.Lvup:
                {
                    mLvUpUI.SetActive(true);
                }
                break;
            case UIKind.Info:
                {
                    mCombineUI.SetActive(true);
                    mInfoUI.SetActive(true);
                }
                break;
        }
    }

    /// <summary>
    /// OpenUI only toggles visibility, so OnShow(true) is what recolours the tabs and rebuilds both
    /// combination scrolls.
    /// </summary>
    public void OpenCombineUI()
    {
        OpenUI(UIKind.Combin);
        mCombineUI.OnShow(true);
    }

    /// <summary>
    /// CloseUI resets the combination tab to 0 and clears the scroll flag, so the next opening
    /// starts from the top of the first tab; the warrior panel is shown again without being
    /// refreshed.
    /// </summary>
    public void CloseCombinUI()
    {
        mCombineUI.CloseUI();
        OpenUI(UIKind.CardWarrior);
    }

    public void SelectCombin(int aIndex)
    {
        if (mCombineUI != null)
        {
            mCombineUI.Select(aIndex);
        }
    }

    /// <summary>
    /// If the card is not in the owned list, the level-up panel's OnShow returns early and the
    /// panel becomes visible still holding its previous data.
    /// </summary>
    public void OpenLvUpUI(ushort aCardIdx)
    {
        OpenUI(UIKind.Lvup);
        mLvUpUI.OnShow(true, aCardIdx);
    }

    /// <summary>
    /// Reopens the level-up view on the card it was last showing.
    /// </summary>
    public void OpenLvUpUI()
    {
        ushort modeCardIdx = mLvUpUI.ModeCardIdx();
        OpenLvUpUI(modeCardIdx);
    }

    public void ResetLvUp()
    {
        if (mLvUpUI != null)
        {
            mLvUpUI.ResetData();
        }
    }

    public void LvUpUI_EatCard(int ListIdx)
    {
        mLvUpUI.EatCard(ListIdx);
    }

    public void LvUpUI_ClearEat(int ListIdx)
    {
        mLvUpUI.ClearEat(ListIdx);
    }

    public void OpenInfoUI(byte aCombinIdx)
    {
        OpenUI(UIKind.Info);
        mInfoUI.OnShow(true, aCombinIdx);
    }

    /// <summary>
    /// Returns through OpenCombineUI, which switches the view and also rebuilds the combination
    /// lists.
    /// </summary>
    public void CloseInfoUI()
    {
        mInfoUI.OnShow(false, 0);
        OpenCombineUI();
    }

    public void PlayLvUpAni()
    {
        if (mLvUpUI != null)
        {
            mLvUpUI.PlayAni();
        }
    }

    /// <summary>
    /// Equips a combination into the selected slot only when the index is non-zero, the combination
    /// is finished and it is not already equipped; any other case returns without sending anything.
    /// </summary>
    public void EquipCombin(byte aCombinIdx)
    {
        if (aCombinIdx == 0)
            return;
        if (!Singleton<CardSys>.Inst.IsFinishCombin(aCombinIdx))
        {
            return;
        }

        if (Singleton<CardSys>.Inst.Get_CardEquipsByIdx(aCombinIdx) > 0)
        {
            //装备已存在
            return;
        }

        // The request uses a one-based slot number, so a selection of 0 is sent as 1 and a
        // selection of 9 as 10.
        byte no = (byte)((byte)(mCombineUI.Select() + 1));

        Singleton<CardSys>.Inst.SendMsg003(aCombinIdx, no);


    }
    /// <summary>
    /// Closing hides every render-texture model and clears the cached appearance, then shows the
    /// warrior panel and refreshes it.
    /// </summary>
    public void CloseLvUpUI()
    {
        mLvUpUI.CloseUI();
        OpenUI(UIKind.CardWarrior);
        mWarriorUI.OnShow(true);
    }

    public void CloseUI()
    {
        MonoSingleton<UGUIManager>.Inst.ReturnToMainUI();
    }
    public void LvUpOnChange()
    {
        if (mLvUpUI != null)
        {
            mLvUpUI.OnChange();
        }
    }
    public void OnLvUpChangeLeft()
    {
        if (mLvUpUI != null)
        {
            mLvUpUI.OnChangeLeft();
        }
    }
    public void OnLvUpChangeRight()
    {
        if (mLvUpUI != null)
        {
            mLvUpUI.OnChangeRight();
        }
    }
    /// <summary>
    /// Scroll items call this to register the transform their model should be drawn at.
    /// </summary>
    public void LvUpModelPoint(int count, ref CardLvUpModeUnit.CardMode unit)
    {
        if (mLvUpUI != null)
        {
            mLvUpUI.ModelPoint(count, ref unit);
        }
    }

    public void CardLvUp()
    {
        if (mLvUpUI != null)
        {
            mLvUpUI.LvUp();
        }
    }

    /// <summary>
    /// Stores the filter tag before OnShow reads it; a tag of 255 selects the first tab button.
    /// </summary>
    public void ResetShowWarrior(int tag)
    {
        mWarriorUI.PageTag((byte)tag);
        mWarriorUI.OnShow(true);
    }

    /// <summary>
    /// Filters and redraws the combination list for a tab without moving the selected slot.
    /// </summary>
    public void ResetShowCombin(int tag)
    {
        mCombineUI.ResetScroll((byte)tag);
    }

    /// <summary>
    /// CardSys is told first, then the panel recorded in mUIKind is refreshed or hidden, and
    /// finally the view always goes back to the warrior panel whatever kind was open.
    /// </summary>
    protected override void OnShow(bool isShow)
    {
        Singleton<CardSys>.Inst.OnShow(isShow);
        switch (mUIKind)
        {
            case UIKind.CardWarrior:
                mWarriorUI.OnShow(isShow);
                break;
            case UIKind.Combin:
                mCombineUI.OnShow(isShow);
                break;
            case UIKind.Lvup:
                mLvUpUI.OnShow(isShow, mLvUpUI.ModeCardIdx());
                break;
            case UIKind.Info:
                mInfoUI.OnShow(isShow, 0);
                break;
        }
       
        OpenUI(UIKind.CardWarrior);
    }

    /// <summary>
    /// Resets the recorded kind and initialises CardSys before the panels, which set up their
    /// scrolls here.
    /// </summary>
    protected override void OnLoadComplete()
    {
        mUIKind = UIKind.CardWarrior;

        Singleton<CardSys>.Inst.OnLoadComplete();
        mWarriorUI.OnLoadComplete();
        mCombineUI.OnLoadComplete();
        mLvUpUI.OnLoadComplete();
        mInfoUI.OnLoadComplete();
    }
    /// <summary>
    /// Name of the resource this window is loaded from.
    /// </summary>
    public override string ResName { get { return "UI127"; } }


    /// <summary>
    /// Warrior list panel: a card grid with four cards per row, a list of score entries and a row
    /// of filter tabs.
    /// </summary>
    [System.Serializable]
    public class CardWarriorUI
    {

       
        public GameObject mUIRoot;

        [UnityEngine.SerializeField]
        public InfiniteScrollSys mRoleScroll;

        [UnityEngine.SerializeField]
        public InfiniteScrollSys mSocreScroll;

        /// <summary>
        /// Index 0 is the tab for tag 255; every other tag n highlights the tab at index n+1.
        /// </summary>
        public sPageTag[] mPageTag;

        public Text mTotalSocre;

        /// <summary>
        /// Current filter tag; it starts at 255 in OnLoadComplete, which maps to the first tab.
        /// </summary>
        private byte mTag;
        public void PageTag(byte aTag)
        {
            mTag = aTag;
        }
        /// <summary>
        /// All tabs are greyed first and then one is highlighted. For example, tag 2 highlights
        /// index 3 and tag 255 highlights index 0, so the array needs more than tag+1 entries.
        /// </summary>
        void SetPageBtnColor(byte tag)
        {
            mTag = tag;
            for (int i = 0; i < mPageTag.Length; i++)
            {
                mPageTag[i].image.color = GColor.Game_Color_91;
                mPageTag[i].Name.color = GColor.Game_Color_91;
            }
            byte thisFlag = 0;
            if (tag == 255)
                thisFlag = 0;
            else
                thisFlag = (byte)(tag + 1);

            mPageTag[thisFlag].image.color = GColor.Game_Color_1;
            mPageTag[thisFlag].Name.color = GColor.Game_Color_21;
        }

        /// <summary>
        /// The score list is sized once here, one entry per row, from the number of score entries
        /// in GData; OnShow never resizes it.
        /// </summary>
        public void OnLoadComplete()
        {
            mTag = 255;

            mRoleScroll.Init();
            mSocreScroll.Init();

            mSocreScroll.OneRowMuitItemExpand(1, Singleton<GData>.Inst.GetCardSocre().Count);
        }
        /// <summary>
        /// ResetShowCard must run first so that Get_ShowCardCount returns the filtered count before
        /// the grid is resized, scrolled to the top and refreshed; hiding the panel changes
        /// nothing.
        /// </summary>
        public void OnShow(bool isShow)
        {

            if (isShow)
            {
                Singleton<CardSys>.Inst.ResetShowCard(mTag);
                SetPageBtnColor(mTag);
                // Shows the total score through a formatted text entry.
                mTotalSocre.text = String.Format(GText.Get(21546), Singleton<CardSys>.Inst.Get_TotalSocre());
                mRoleScroll.OneRowMuitItemExpand(4, Singleton<CardSys>.Inst.Get_ShowCardCount());
                mRoleScroll.MoveToSomeOneForMutil(4, 0);
                mRoleScroll.RefreshData();

                mSocreScroll.MoveToSomeOneForMutil(1, 0);
                mSocreScroll.RefreshData();
            }
        }

        public void SetActive(bool Bool)
        {
            mUIRoot.SetActive(Bool);
        }
    }
    /// <summary>
    /// Combination panel: a list of combinations filtered by tab, and a list of equipment slots
    /// from which the player picks a target slot.
    /// </summary>
    [System.Serializable]
    public class CardCombineUI
    {
        [UnityEngine.SerializeField]
        public InfiniteScrollSys mCombineScroll;

        [UnityEngine.SerializeField]
        public InfiniteScrollSys mSelfCombineScroll;

        [UnityEngine.SerializeField]
        public GameObject mShowText;

        public static int LockSize = 36;

        public sPageTag[] mPageTag;

        public GameObject mUIRoot;

        /// <summary>
        /// Zero-based slot index; Select only accepts values from 0 to 9.
        /// </summary>
        private int mSelect;
        /// <summary>
        /// True once the combination list has been scrolled to the top since the panel last opened,
        /// so switching tabs keeps the scroll position.
        /// </summary>
        private bool mScrollflag;

        /// <summary>
        /// Current tab; unlike the warrior panel, it is used directly as the index into mPageTag.
        /// </summary>
        byte mTag;
        /// <summary>
        /// Select(0) goes through the same level and ownership checks as a click, so slot 0 is only
        /// stored if it is usable.
        /// </summary>
        public void OnLoadComplete()
        {
            mCombineScroll.Init();
            mSelfCombineScroll.Init();
            Select(0);
            mScrollflag = false;
            mTag = 0;
        }

        public void CloseUI()
        {
            OnShow(false);
        }
        /// <summary>
        /// Hiding clears the tab and the scroll flag, so the next show rebuilds from tab 0 at the
        /// top of the list.
        /// </summary>
        public void OnShow(bool isShow)
        {
            if (isShow)
            {
                SetPageBtnColor(mTag);
                ResetScroll(mTag);
                ResetSelfScrollCombine();
            }
            else
            {
                mScrollflag = false;
                mTag = 0;
            }
        }

        /// <summary>
        /// Both slot lists are sized from Max_OpenCardEquip.
        /// </summary>
        public void SetmCombineScroll()
        {
            mCombineScroll.CommonExpand(Singleton<CardSys>.Inst.Max_OpenCardEquip);
            mCombineScroll.RefreshData();
        }
        /// <summary>
        /// The index must be 0..9 and the player level must reach EquipLvs[aIndex], otherwise
        /// nothing happens. A slot that fails CheckEquipCombin opens a purchase box showing the
        /// cost and the player's FakeMoney, with the index passed back to BuyCombinMsgBox. A usable
        /// slot is stored and the slot list is redrawn.
        /// </summary>
        public void Select(int aIndex)
        {
            if (aIndex < 0)
                return;
            if (aIndex >= 10)
                return;
            if (Singleton<GPlayerData>.Inst.Lv < Singleton<CardSys>.Inst.EquipLvs[aIndex])
                return;


            if (!Singleton<CardSys>.Inst.CheckEquipCombin(aIndex))
            {
                Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(
                    GText.Get(69943),
                    string.Format(GText.Get(28031), Singleton<CardSys>.Inst.GetCombinCost(aIndex))
                    + "\n\n" +
                    String.Format(GText.Get(21460), Singleton<GPlayerData>.Inst.FakeMoney),
                    null,
                     0,
                   new OnClickEvent3(BuyCombinMsgBox),
                   aIndex,
                   GText.Get(20001)
                  );
            }
            else
            {
                mSelect = aIndex;
               
                mSelfCombineScroll.RefreshData();
            }
        }
        /// <summary>
        /// Runs all the checks again because the state may change while the box is open. Only
        /// indices 1..9 map to a purchase kind, so index 0 returns. The packet carries tagIndex+1,
        /// so slot 3 is sent as 4.
        /// </summary>
        void BuyCombinMsgBox(GameObject Obj, int tagIndex)
        {
            if (tagIndex < 0)
                return;
            if (tagIndex >= 10)
                return;
            if (Singleton<GPlayerData>.Inst.Lv < Singleton<CardSys>.Inst.EquipLvs[tagIndex])
                return;


            if (Singleton<CardSys>.Inst.CheckEquipCombin(tagIndex))
                return;

            EUISell PurChase = EUISell.None;
            switch (tagIndex)
            {
                case 1:
                    PurChase = EUISell.CardCombin1;
                    break;
                case 2:
                    PurChase = EUISell.CardCombin2;
                    break;
                case 3:
                    PurChase = EUISell.CardCombin3;
                    break;
                case 4:
                    PurChase = EUISell.CardCombin4;
                    break;
                case 5:
                    PurChase = EUISell.CardCombin5;
                    break;
                case 6:
                    PurChase = EUISell.CardCombin6;
                    break;
                case 7:
                    PurChase = EUISell.CardCombin7;
                    break;
                case 8:
                    PurChase = EUISell.CardCombin8;
                    break;
                case 9:
                    PurChase = EUISell.CardCombin9;
                    break;
            }
            if (PurChase == EUISell.None)
                return;

            // The byte is pushed into the packet buffer and copied to TempBuf before
            // Send_UIConsume reads TempBuf, so these three calls must stay in this order.
            TPacket.PushByte((byte)(tagIndex + 1));
            TPacket.SendBufToTemp();

            Singleton<UIConsumeSys>.Inst.Send_UIConsume(PurChase, TPacket.TempBuf);
        }
        

        public byte Select()
        {
            return (byte)(mSelect);
        }

        /// <summary>
        /// Resizes the slot list, scrolls it to the first slot and redraws it.
        /// </summary>
        public void ResetSelfScrollCombine()
        {
            mSelfCombineScroll.CommonExpand(Singleton<CardSys>.Inst.Max_OpenCardEquip);
            mSelfCombineScroll.MoveToSomeOneForOneUnit(0);
            mSelfCombineScroll.RefreshData();
        }

        /// <summary>
        /// ResetShowCombin filters by tab before the count is read. The list shows one combination
        /// per row and only scrolls to the top the first time after opening. The empty-list text is
        /// shown when the count is 0.
        /// </summary>
        public void ResetScroll(byte tag)
        {
            Singleton<CardSys>.Inst.ResetShowCombin(tag);
            SetPageBtnColor(tag);
            mCombineScroll.OneRowMuitItemExpand(1, Singleton<CardSys>.Inst.Get_ShowCombinCount());
            if (!mScrollflag)
            {
                mCombineScroll.MoveToSomeOneForMutil(1, 0);
                mScrollflag = true;
            }
            mCombineScroll.RefreshData();
            mShowText.SetActive(Singleton<CardSys>.Inst.Get_ShowCombinCount() == 0);
        }

        public void SetActive(bool Bool)
        {
            mUIRoot.SetActive(Bool);
        }

        /// <summary>
        /// Every tab is greyed, then the tab at index tag is highlighted and recorded; tag must be
        /// less than mPageTag.Length.
        /// </summary>
        void SetPageBtnColor(byte tag)
        {
            for (int i = 0; i < mPageTag.Length; i++)
            {
                mPageTag[i].image.color = GColor.Game_Color_91;
                mPageTag[i].Name.color = GColor.Game_Color_91;
            }

            mPageTag[(int)tag].image.color = GColor.Game_Color_1;
            mPageTag[(int)tag].Name.color = GColor.Game_Color_21;

            mTag = tag;
        }
    }

    /// <summary>
    /// Level-up panel: shows the selected owned card's model, its four level effects and an
    /// experience bar, and lets the player queue other cards to eat for experience.
    /// </summary>
    [System.Serializable]
    public class CardLvUpUI
    {
        public GameObject mUIRoot;

        [UnityEngine.SerializeField]
        public InfiniteScrollSys mScrollSys;

        [UnityEngine.SerializeField]
        public InfiniteScrollSys mEatScroll;

        /// <summary>
        /// One row per card level; OnChange fills indices 0 to 3.
        /// </summary>
        [UnityEngine.SerializeField]
        public CardLvUpValue[] mShowValues;

        public GameObject mNoCardMark;

        public Button mLvUpBtn;

        public Slider mSliderAdd;
        public Slider mSliderNow;

        public Text mBarText;
        public Text mBarLv;

        public Text mModeName;

        public RawImage mModelLight;

        /// <summary>
        /// Scroll item number currently displayed; -1 makes OnChange rebuild whatever item the
        /// scroll sits on.
        /// </summary>
        int mModeFlag;
        /// <summary>
        /// Card index being levelled; 0 means no card, and EatCard and ClearEat do nothing in that
        /// case.
        /// </summary>
        ushort mModeCardIdx;
        /// <summary>
        /// Level the card would reach with the queued experience added; Init_BarInfo sets it to the
        /// current level. EatCard refuses to queue more once it reaches 4.
        /// </summary>
        byte mAddLv;
        /// <summary>
        /// Eat-list row waiting for the quantity dialog's answer in EatBarEvent.
        /// </summary>
        byte mEatListIdx;

        Appearance mNowApperance;

        /// <summary>
        /// Three model anchors, reallocated empty in OnLoadComplete and filled by ModelPoint; a
        /// scroll item uses the anchor at its item number % 3.
        /// </summary>
        public Transform[] mModelPoint;

        EffectData mLvUpEffect;

        EffectData mLvUpLightEffect;

        /// <summary>
        /// Timer that hides the level-up effects 1.2 seconds after PlayAni.
        /// </summary>
        Sequence mEffectSeq;

        public void OnLoadComplete()
        {
            mModelPoint = new Transform[3];

            mAddLv = 1;
            mNowApperance = null;

            mScrollSys.Init();
            mEatScroll.Init();
            mSliderAdd.value = 0;
            mSliderNow.value = 0;
        }

        /// <summary>
        /// Setting mModeFlag to -1 forces OnShow's OnChange call to rebuild the same card, for
        /// example to show new values after a level-up.
        /// </summary>
        public void ResetData()
        {
            mModeFlag = -1;
            OnShow(true, mModeCardIdx);
        }

        /// <summary>
        /// 初始化经验条信息
        /// </summary>
        public void Init_BarInfo(ushort aCardIdx)
        {
            // Card data with Index 0 means the card is unknown, and the bar is left unchanged.
            sCardType cardInfo = Singleton<GData>.Inst.GetCardData(aCardIdx);
            if (cardInfo.Index == 0)
                return;

            ushort now;
            ushort max;
            if (!Singleton<CardSys>.Inst.Get_CardLv(cardInfo.Index, Singleton<CardSys>.Inst.Get_CardExp(cardInfo.Index), out mAddLv, out now, out max))
                return;

            mBarLv.text = String.Format("Lv{0}", mAddLv);
            mBarText.text = String.Format("{0}/{1}", now, max);

            // Both sliders get the same ratio, so no queued gain shows: for example, 30/120 sets
            // both to 0.25.
            float value = (float)now / (float)max;
            mSliderNow.gameObject.SetActive(true);
            mSliderNow.value = value;
            mSliderAdd.value = value;


        }

        /// <summary>
        /// 初始化被吃
        /// </summary>
        public void Init_Eat()
        {
            // Queued counts are zeroed before the list is sized, so changing card drops any
            // pending eats.
            Singleton<CardSys>.Inst.Init_EatListZeor();

            mEatScroll.CommonExpand(Singleton<CardSys>.Inst.Get_EatListCount());
            mEatScroll.MoveToSomeOneForOneUnit(0);
            mEatScroll.RefreshData();
            mNoCardMark.SetActive(Singleton<CardSys>.Inst.Get_EatListCount() == 0);
        }

       

        /// <summary>
        /// 设置经验条信息
        /// </summary>
        public void Set_BarInfo()
        {
            byte oLv;
            ushort oNow;
            ushort oMax;
           
            // The old level comes from the card's stored experience alone; the second Get_CardLv
            // call adds the experience of every queued eat.
            if (!Singleton<CardSys>.Inst.Get_CardLv(mModeCardIdx, Singleton<CardSys>.Inst.Get_CardExp(mModeCardIdx), out oLv, out oNow, out oMax ))
                return;


            ushort now;
            ushort max;
            ushort afterExp = Singleton<CardSys>.Inst.GetEatExp(mModeCardIdx);
            if (!Singleton<CardSys>.Inst.Get_CardLv(mModeCardIdx, (ushort)(Singleton<CardSys>.Inst.Get_CardExp(mModeCardIdx) + afterExp), out mAddLv, out now, out max))
                return;
            float value = (float)now / (float)max;
            // With the same level, the current slider stays under the added slider to show the
            // gain. When the level rises, the current slider is hidden because its ratio belonged
            // to the lower level.
            if (oLv == mAddLv)
            {
                mSliderNow.gameObject.SetActive(true);
                mSliderAdd.value = value;
            }
            else
            {
                mSliderNow.gameObject.SetActive(false);
                mSliderAdd.value = value;
            }
            
            mBarLv.text = String.Format("Lv{0}", mAddLv);
            mBarText.text = String.Format("{0}/{1}", now, max);

            mEatScroll.RefreshData();
        }

        /// <summary>
        /// Rows with a Max of 5 or less add one card per click. Larger rows open a quantity dialog
        /// capped at what is needed. For example, maxExp 500 with 380 already counted leaves 120;
        /// at 50 per card that is 2 remainder 20, so 3 cards, which is then capped to Max - Now. If
        /// the card already holds maxExp or more, no dialog opens.
        /// </summary>
        public void EatCard(int EatListIdx)
        {
            if (mModeCardIdx == 0)
                return;
            if (mAddLv >= 4)
                return;
            sEatCard eatCard = Singleton<CardSys>.Inst.GetEatCard(EatListIdx);
            if (eatCard.Now < eatCard.Max)
            {
                mEatListIdx = (byte)EatListIdx;
                if (eatCard.Max <= 5)
                {
                    eatCard.Now++;
                    Singleton<CardSys>.Inst.SetEatCard((byte)EatListIdx, eatCard);
                    Set_BarInfo();
                }
                else
                {
                    ushort maxExp = Singleton<CardSys>.Inst.GetMaxExp(mModeCardIdx);
                    ushort oNowExp = (ushort)(Singleton<CardSys>.Inst.Get_CardExp(mModeCardIdx) + Singleton<CardSys>.Inst.GetEatExp(mModeCardIdx));
                    if (maxExp > oNowExp)
                    {
                        ushort surplusExp = (ushort)(maxExp - oNowExp);
                        ushort oneCardExp = eatCard.Exp;
                        if (mModeCardIdx == eatCard.CardIdx)
                        {
                            // AddRate is a percentage applied to the card's exp; the multiply is
                            // done before dividing by 100 so the rate is not truncated.
                            oneCardExp = (ushort)(oneCardExp * eatCard.AddRate / 100);
                         }
                        // Rounds up so that the last partial card still fills the bar.
                        ushort count = (ushort)(surplusExp / oneCardExp);
                        if (surplusExp % oneCardExp > 0)
                            count++;
                        if (count > eatCard.Max - eatCard.Now)
                            count = (byte)(eatCard.Max - eatCard.Now);
                        sItemType item;
                        if (Singleton<GData>.Inst.TryGetItemType(eatCard.ItemID, out item))
                        {
                            // A literal "{0}" is passed as an argument, so the formatted text
                            // still contains a placeholder after this call.
                            string str = string.Format(GText.Get(21482), GText.Get(item.Name), "{0}", count);
                            Singleton<GMessage>.Inst.ShowMessageBoxByCheckValue(
                                GText.Get(20172),
                                str,
                                1,
                                count,
                                1,null, new OnClickEvent3(EatBarEvent)
                                );
                        }
                    }
                }



            }
        }

        /// <summary>
        /// Removes every queued copy from one row and recomputes the bar; a row already at 0 is
        /// left alone.
        /// </summary>
        public void ClearEat(int EatListIdx)
        {
            if (mModeCardIdx == 0)
                return;
            sEatCard eatcard = Singleton<CardSys>.Inst.GetEatCard(EatListIdx);

            if (eatcard.Now > 0)
            {

                eatcard.Now = 0;
                Singleton<CardSys>.Inst.SetEatCard((byte)EatListIdx, eatcard);
                Set_BarInfo();
            }
        }

        /// <summary>
        /// Adds the chosen quantity to the row stored by EatCard, then resets the stored row to 0.
        /// </summary>
        public void EatBarEvent(GameObject obj,int Num)
        {
             sEatCard eatCard = Singleton<CardSys>.Inst.GetEatCard(mEatListIdx);
                {
                    eatCard.Now +=(byte) Num;
                    Singleton<CardSys>.Inst.SetEatCard(mEatListIdx, eatCard);
                    Set_BarInfo();
                }
            mEatListIdx = 0;
        }

        /// <summary>
        /// Sends the level-up request for the displayed card through CardSys.
        /// </summary>
        public void LvUp()
        {
            Singleton<CardSys>.Inst.SendMsg002(mModeCardIdx);
        }

        /// <summary>
        /// An index beyond the rows is ignored.
        /// </summary>
        public void SetShowValueColor(byte aIndex, Color aColor)
        {
            if (aIndex >= mShowValues.Length)
                return;
            mShowValues[aIndex].Lv.color = aColor;
            mShowValues[aIndex].Effect.color = aColor;
            mShowValues[aIndex].Socre.color = aColor;

        }

        public void OnShow(bool isShow, ushort aCardIdx)
        {
            if (isShow)
            {
                // Position of the card in the owned list, or -1 when it is not owned; in the -1
                // case nothing changes.
                int modeCardIdx = Singleton<CardSys>.Inst.Get_HaveListByIdx(aCardIdx);
                if (modeCardIdx == -1)
                    return;
                mModeCardIdx = aCardIdx;
                // The eat list is rebuilt from item data before the scroll is sized and moved to
                // the card's position. mModeFlag is reset so that OnChange redraws even if the
                // position did not change.
                Singleton<CardSys>.Inst.ItemDataToEatList();
                mScrollSys.CommonExpand(Singleton<CardSys>.Inst.HaveListCount());
                mScrollSys.MoveToSomeOneForOneUnit(modeCardIdx);
                mScrollSys.RefreshData(); ;

                mModeFlag = -1;
                OnChange();
                LoadTexture();
            }
            else
            {
                // Clearing the appearance makes the next show reload the model even for the same
                // warrior.
                mNowApperance = null;
                RenderTextureManager.HideAll();
            }
            
        }
        public void CloseUI()
        {
            OnShow(false, 0);
        }

        void LoadTexture()
        {
            TextureManager.Load("T_002", mModelLight);
        }

        /// <summary>
        /// Redraws only when the scroll's current item differs from mModeFlag. An early return for
        /// missing card or warrior data leaves mModeFlag unchanged, so the redraw is attempted
        /// again on the next call.
        /// </summary>
        public void OnChange()
        {
            int nowItemFlag = mScrollSys.NowItemNo();

            if (nowItemFlag != mModeFlag)
            {

                ushort cardIdx = Singleton<CardSys>.Inst.Get_HaveListByCardIdx((ushort)nowItemFlag);
                sCardType sCardData = Singleton<GData>.Inst.GetCardData(cardIdx);
                if (sCardData.Index == 0)
                    return;

                if (sCardData.WarriorID == 0)
                    return;

                sWarriorType WarriorData = Singleton<GData>.Inst.GetWarriorData(sCardData.WarriorID);
                Appearance appearance = new Appearance((uint)sCardData.WarriorID, WarriorData, 0);
                // The model is rebuilt only when the warrior appearance changes, and it is drawn
                // at anchor item % 3.
                if (mNowApperance == null || mNowApperance.Id != appearance.Id)
                {
                    mNowApperance = appearance;
                    CoroutineMgr.StartCoroutineEx(RenderTextureManager.ShowModel_Complete(0, mModelPoint[mScrollSys.NowItemNo() % 3],
                   appearance, null, true));
                }
              

                byte level;

                Singleton<CardSys>.Inst.Get_CardLv(sCardData.Index, out level);

                // Rows up to the card's level are highlighted: at level 2, rows 0 and 1 turn
                // yellow and rows 2 and 3 stay grey.
                for (byte i = 0; i < 4; i++)
                {
                    string sShowStr = "";
                    for (int k = 0; k < sCardData.Effects[i].AddAttrs.Length; ++k)
                    {
                        if (sCardData.Effects[i].AddAttrs[k].Kind > 0)
                        {
                            sShowStr += GFunction.ItemEffect(sCardData.Effects[i].AddAttrs[k].Kind) + ":" + GFunction.GetItemEffectValueStr(sCardData.Effects[i].AddAttrs[k].Kind, sCardData.Effects[i].AddAttrs[k].Value, false, 1) + " ";
                        }
                    }
                    mShowValues[i].Effect.text = sShowStr;
                    mShowValues[i].Socre.text = sCardData.Effects[i].Socre.ToString();

                    if (level >= (i+1))
                    {
                        SetShowValueColor(i, GColor.LemonYellow);
                    }
                    else
                    {
                        SetShowValueColor(i, GColor.Game_Color_91);
                    }

                }

                // Level 4 is treated as the top level, so the button is disabled there.
                mLvUpBtn.interactable =  !(level == 4);
                mModeName.text = GFunction.GetWarName(sCardData.WarriorID);
                mModeName.color = GColor.GetColorLv(sCardData.Genre);
                mModeCardIdx = sCardData.Index;
                mModeFlag = nowItemFlag;
                // The bar and eat list are rebuilt after mModeCardIdx changes, because both read
                // the new card.
                Init_BarInfo(sCardData.Index);
                Init_Eat();
            }
        }
        /// <summary>
        /// Stops at the first item; the scroll's own change callback does the redraw.
        /// </summary>
        public void OnChangeLeft()
        {
            int modeFlag = mModeFlag - 1;
            if (modeFlag < 0)
                return;
            mScrollSys.MoveToSomeOneForOneUnit(modeFlag);
            mScrollSys.RefreshData();
        }

        public void OnChangeRight()
        {
            int modeFlag = mModeFlag + 1;
            // A card index of 0 marks a position past the end of the owned list.
            ushort cardIdx = Singleton<CardSys>.Inst.Get_HaveListByCardIdx((ushort)modeFlag);
            if (cardIdx == 0)
                return;

            mScrollSys.MoveToSomeOneForOneUnit(modeFlag);
            mScrollSys.RefreshData();
        }

        /// <summary>
        /// A running sequence is killed first; its OnKill hides both effects and clears mEffectSeq.
        /// The effects are created once through EffectSys and replayed afterwards.
        /// </summary>
        public void PlayAni()
        {
            if (mEffectSeq != null)
            {
                mEffectSeq.Kill(false);
                mEffectSeq = null;
                if (mLvUpEffect != null)
                {
                    mLvUpEffect.Hide();
                }
                if (mLvUpLightEffect != null)
                {
                    mLvUpLightEffect.Hide();
                }
            }

            if (mLvUpEffect == null)
            {
                mLvUpEffect = MonoSingleton<EffectSys>.Inst.Play(EShowParticle.Special,
                    23, true, mUIRoot.transform);
            }
            else
            {
                mLvUpEffect.Play();
            }

            if (mLvUpLightEffect == null)
            {
                mLvUpLightEffect = MonoSingleton<EffectSys>.Inst.Play(EShowParticle.Special,
                    24, true, mUIRoot.transform);
            }
            else
            {
                mLvUpLightEffect.Play();
            }

            // The sequence auto-kills when its 1.2 second interval ends, and that kill fires
            // OnKill, which hides the effects.
            mEffectSeq = DOTween.Sequence()
                .Pause().SetAutoKill(true);
            mEffectSeq.AppendInterval(1.2f);
            mEffectSeq.OnKill(() =>
            {
                mLvUpEffect.Hide();
                mLvUpLightEffect.Hide();
                mEffectSeq = null;
            });

            mEffectSeq.Play();
        }

        /// <summary>
        /// Counts outside 0..254 are ignored. Slot count % 3 keeps the first transform registered
        /// for it, because Unity's bool test is false only for a missing or destroyed object.
        /// </summary>
        public void ModelPoint(int count, ref CardLvUpModeUnit.CardMode unit)
        {
           if(count < 0 || count >= byte.MaxValue)
            {
                return;
            }
            byte nameFlag = (byte)(count % 3);
            if (!mModelPoint[nameFlag])
            {
                mModelPoint[nameFlag] = unit.Position;
            }

        }

        public void SetActive(bool Bool)
        {
            mUIRoot.SetActive(Bool);
        }

        public ushort ModeCardIdx()
        {
            return mModeCardIdx;
        }
    }
    /// <summary>
    /// Detail panel for one combination: its title, effect text, biography and the icons of its
    /// cards.
    /// </summary>
    [System.Serializable]
    public class CardInfoUI
    {
        public GameObject mUIRoot;
        public Text mTitle;
        public Text mEffect;
        public Text mBiography;
        public Text mEquip;

        public Button mEquipBtn;
        public Button mCloseBtn;

        public CardInfoPic[] mIcons;

        public void OnLoadComplete()
        { }

        /// <summary>
        /// Index 0 means the combination is missing and nothing is filled in. There must be at
        /// least as many mIcons entries as combination IDs. Hiding does nothing here.
        /// </summary>
        public void OnShow(bool isShow, byte aCombinIdx)
        {
            if (isShow)
            {
                sCardCombin combinInfo = Singleton<GData>.Inst.GetCardCombin(aCombinIdx);
                if (combinInfo.Index == 0) return;
                mTitle.text = GText.Get(combinInfo.Name);
                mBiography.text = GText.Get(combinInfo.Biography);
                mEffect.text = Singleton<CardSys>.Inst.Get_CombinAttrString(combinInfo);

                for (int i = 0; i < combinInfo.IDs.Length; ++i)
                {
                    sCardType cardType = Singleton<GData>.Inst.GetCardData((ushort)combinInfo.IDs[i]);
                    // A card without a warrior hides its icon slot.
                    if (cardType.WarriorID > 0)
                    {
                        mIcons[i].Self.SetActive(true);

                        mIcons[i].Icon.sprite = GFunction.GetWarriorIcon(cardType.WarriorID);
                        mIcons[i].ColorLv.sprite = GFunction.GetColorLvIcon(cardType.Genre);
                        mIcons[i].Name.text = GFunction.GetWarName(Singleton<GData>.Inst.GetWarriorData(cardType.WarriorID).ID);
                        mIcons[i].Name.color = GColor.GetColorLv(cardType.Genre);
                        // Cards found in this list are drawn in Game_Color_93; when the list is
                        // empty, every icon uses Game_Color_1.
                        List<ushort> noCards = Singleton<CardSys>.Inst.Get_NoCombinData(aCombinIdx);
                        Color color;
                        if (noCards.Count > 0)
                        {
                            if (noCards.IndexOf(cardType.Index) == -1)
                            {
                                color = GColor.Game_Color_1;
                            }
                            else
                            {
                                color = GColor.Game_Color_93;
                            }
                        }
                        else
                        {
                            color = GColor.Game_Color_1;
                        }
                        mIcons[i].Icon.color = color;
                        mIcons[i].ColorLv.color = color;
                    }
                    else
                    {
                        mIcons[i].Self.SetActive(false);
                    }
                }
            }
        }

        public void SetActive(bool Bool)
        {
            mUIRoot.SetActive(Bool);
        }
    }

}

/// <summary>
/// Image and label of one tab button, recoloured together by the panels' SetPageBtnColor methods.
/// </summary>
[Serializable]
public class sPageTag
{
    public Image image;
    public Text Name;
}
