/*
 * Runs a warrior enhancement screen with three modes: level up, office (rank) promotion and star
 * up. All three share one scrolling warrior list, a left stat panel, four material slots and a
 * render-texture model preview. OnShow reads the mode and a main flag from its page arguments,
 * shows the matching page and routes Update, scroll changes, close and back actions through
 * SwitchUI to one of three serializable nested handlers. The scroll position decides the current
 * warrior index, which is written to WarriorSys so the handlers read the same selection. Chosen
 * material warriors live in WarriorSys.ManPack, where 0xFF marks an empty entry. Each handler
 * sends its request, updates local player data and shows results when the reply arrives.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using UnityEngine.EventSystems;
using DG.Tweening;

public partial class UI022_WarriorUpgrade : BaseUGUI
{

    #region 變數
    /// <summary>
    /// The integer values 0, 1 and 2 come from pageAy[0] in OnShow, and SetUIGroup also uses them
    /// as indices into SuccessG.
    /// </summary>
    public enum eUIType
    {
        Updategrade,
        Office,
        Star
    }
    /// <summary>
    /// Set only in OnShow; the three handlers and MoveToCanUpWarrior branch on it through the
    /// read-only UIState and directly.
    /// </summary>
    private UI022_WarriorUpgrade.eUIType eUI;
    public UI022_WarriorUpgrade.eUIType UIState
    {
        get { return eUI; }
    }

    /// <summary>
    /// Four material slots shared by the office and star handlers; each of their refresh methods
    /// rewrites all four entries, so indices 0 to 3 must be assigned in the inspector.
    /// </summary>
    [SerializeField]
    private ItemObj[] mItemObj = new ItemObj[4];


    public InfiniteScrollSys mScrollSys;
    public UnityEngine.UI.RawImage[] P_T01 = new UnityEngine.UI.RawImage[2];
    public GameObject mPropPage;
    public GameObject ItemGroup;
    public GameObject mSlider01;
    public GameObject SuccessPage;
    public GameObject[] SuccessG;
    public Text PnlGetText;
    public Text mNameText;
    public Text mLevelText;
    public ValueText[] mLValueTextAy;



    /// <summary>
    /// Receives mNowManIdx each time ShowModel builds a model; 999 is its value before any model
    /// has been shown.
    /// </summary>
    private ushort lastApperancIdx = 999;
    /// <summary>
    /// Three preview anchors; a scroll item number modulo 3 picks one, so item 7 uses
    /// mModelPoint[1]. SetData fills any anchor left unassigned.
    /// </summary>
    public Transform[] mModelPoint = new Transform[3];
    /// <summary>
    /// Written by the office and star handlers just before they open the UI016 picker.
    /// </summary>
    private byte mLastSelectManIdx;

    /// <summary>
    /// Scroll item number that onChage last applied; -1 forces the next onChage to refresh.
    /// onChangeLeft and onChangeRight step from this value rather than from the live scroll
    /// position.
    /// </summary>
    private int mUpdateRightFlag;
    /// <summary>
    /// Set when a handler opens the UI016 warrior picker. When this page is shown again, the office
    /// and star InitData see it, keep the ManPack choices and skip MoveToCanUpWarrior, then clear
    /// it.
    /// </summary>
    private bool isUI016CallBack;

    /// <summary>
    /// Effect handles for the success page, filled by the office and star success methods and
    /// handed back to EffectSys in CloseSuccess.
    /// </summary>
    private EffectData[] mhEffect = new EffectData[2];
    /// <summary>
    /// Voice id stored by PlayWarriorSound; navigation and close actions mute this id.
    /// </summary>
    private ushort LastSoundIndex;
    public byte mNowManIdx;
    Appearance mNowApperance;
    /// <summary>
    /// True when pageAy[1] is nonzero; MoveToCanUpWarrior does nothing unless it is set.
    /// </summary>
    private bool isMain = false;
    public GameObject[] mEffectObj;

    /// <summary>
    /// Active mode handler chosen in OnShow; Update, onChage, close_UI and Last_UI all call through
    /// it, so it must be set before any of them runs.
    /// </summary>
    public IMain SwitchUI;


    [SerializeField]
    public WarriorUpgradeUI mWarriorUpgradeUI;
    [SerializeField]
    public WarriorOffice mWarriorOffice;
    [SerializeField]
    public WarriorStarUI mWarriorStarUI;


    #endregion

    /// <summary>
    /// Forwards the frame tick to the active handler; only the level-up handler has a non-empty
    /// UpdateFx, which drives its long-press logic.
    /// </summary>
    private void Update()
    {
        if (SwitchUI != null)
        {
            SwitchUI.UpdateFx();
        }
    }

    /// <summary>
    /// 主UI顯示
    /// </summary>
    protected override void OnShow(bool isShow)
    {
        // On hide, drops the cached appearance and hides all render-texture models so the next
        // show starts with an empty preview.
        if (!isShow)
        {
            mNowApperance = null;
            RenderTextureManager.HideAll();
        }
    }

    /// <summary>
    /// 划面顯示
    /// </summary>
    protected override void OnShow(int[] pageAy)
    {
        // Reset to -1 so the onChage inside restWarriorList always treats the current item as new
        // and refreshes the panels.
        mUpdateRightFlag = -1;

        TextureManager.Load("T_002", P_T01[0]);
        TextureManager.Load("T_002", P_T01[1]);
        // pageAy must hold at least two entries: index 0 is the mode and index 1 is the main flag.
        eUI = EnumUtil.ToEnum<eUIType>(pageAy[0]);
        // The page visibility is set before the handler's InitData runs, because InitData toggles
        // shared groups such as mPropPage and ItemGroup after it.
        SetUIGroup(eUI);
        isMain = Convert.ToBoolean(pageAy[1]);
        // A mode value outside the three members leaves SwitchUI unchanged.
        switch (eUI)
        {
            case eUIType.Updategrade:
                SwitchUI = mWarriorUpgradeUI;

                break;
            case eUIType.Office:
                SwitchUI = mWarriorOffice;
                break;
            case eUIType.Star:
                SwitchUI = mWarriorStarUI;
                break;
        }
        // The scroll system is initialised before InitData, because InitData may call
        // MoveToCanUpWarrior, which scrolls the list.
        mScrollSys.Init();
        mNowManIdx = Singleton<WarriorSys>.Inst.GetRoleInfoNowIdx();
        SwitchUI.InitData();
        // restWarriorList reads the role index again, so a warrior chosen by MoveToCanUpWarrior
        // through SetNowRoleIdx is the one the list centres on.
        restWarriorList();
        SuccessPage.SetActive(false);
    }

    /// <summary>
    /// Only in main mode, scans the current team's formation and picks the first member that passes
    /// the check for the active mode: a rank-up result for Office, a level-up dot for Updategrade
    /// or a star-up dot for Star. That member becomes the current role and the scroll target. If no
    /// member passes, move stays 0 and the list scrolls to item 0.
    /// </summary>
    public void MoveToCanUpWarrior()
    {
        if (isMain)
        {
            sBattlePosAy NowSelect = Singleton<GPlayerData>.Inst.GetFormation(Singleton<GPlayerData>.Inst.GetNowTeam());
            byte move = 0;
            bool outCon = false;
            for (int i = 0; i < NowSelect.batMan.Length; i++)
            {
                // Formation entries with WIdx 255 are skipped.
                if (NowSelect.batMan[i].WIdx == 255)
                {
                    continue;
                }
                switch (eUI)
                {
                    case eUIType.Office:
                        if (Singleton<WarriorSys>.Inst.GetWarriorRankUpResult(NowSelect.batMan[i].WIdx, true))
                        {
                            outCon = true;
                        }
                        break;
                    case eUIType.Updategrade:
                        // In level-up mode warrior index 0 is never taken as the target, even when
                        // its level-up dot would be set.
                        if (NowSelect.batMan[i].WIdx != 0)
                        {
                            if (Singleton<WarriorSys>.Inst.GetWarriorLvUpDot(NowSelect.batMan[i].WIdx))
                            {
                                outCon = true;
                            }
                        }
                        break;
                    case eUIType.Star:
                        if (Singleton<WarriorSys>.Inst.GetWarriorStarUpDot(NowSelect.batMan[i].WIdx))
                        {
                            outCon = true;
                        }
                        break;

                }

                // outCon is never cleared inside the loop, so the first member that passes ends
                // the scan.
                if (outCon)
                {
                    // Converts the warrior index into its position in the scroll list; the result
                    // is cast to byte before it is used as the scroll target.
                    move = (byte)Singleton<WarriorSys>.Inst.GetIdxByWarIdx(NowSelect.batMan[i].WIdx);
                    Singleton<WarriorSys>.Inst.SetNowRoleIdx(NowSelect.batMan[i].WIdx);
                    break;
                }
            }
            mScrollSys.MoveToSomeOneForOneUnit(move);
        }
    }

    /// <summary>
    /// 切換頁面
    /// </summary>
    /// <param name="TypeGroup"></param>
    public void SetUIGroup(UI022_WarriorUpgrade.eUIType TypeGroup)
    {
        // Exactly one of the three mode pages is active after these three calls.
        mWarriorUpgradeUI.mPage.SetActive(TypeGroup.Equals(UI022_WarriorUpgrade.eUIType.Updategrade));
        mWarriorOffice.mPage.SetActive(TypeGroup.Equals(UI022_WarriorUpgrade.eUIType.Office));
        mWarriorStarUI.mPage.SetActive(TypeGroup.Equals(UI022_WarriorUpgrade.eUIType.Star));

        // Only the SuccessG entry whose index equals the mode's integer value stays active; for
        // Star (2), only SuccessG[2] is shown.
        for (int i = 0; i < SuccessG.Length; i++)
        {
            int intTG = (int)TypeGroup;
            SuccessG[i].SetActive(intTG.Equals(i));
        }
    }

    /// <summary>
    /// Builds the preview for warrior Idx. It takes the model id from EvoModule at EvoLevel.Lv - 1,
    /// so the evolution level must be at least 1. A model id of 0 falls back to a generic
    /// appearance built from the warrior's Sex with the Warrior career.
    /// </summary>
    public void ShowModel(byte Idx)
    {
        sSaveMan war = Singleton<GPlayerData>.Inst.GetWarrior(Idx);
        sWarriorType sWarriorType = Singleton<GData>.Inst.GetWarriorData(war.ID);

        ushort models = sWarriorType.EvoModule[war.EvoLevel.Lv - 1];

        Appearance appNew;
        if (models != 0)
        {
            appNew = new Appearance((uint)models, sWarriorType, war.EvoLevel.Lv - 1);
        }
        else
        {
            appNew = new Appearance(0, (EGender)(sWarriorType.Sex), ECareer.Warrior);
        }

        // Picks the render slot from the current scroll item; item 5 gives slot 2 and anchor
        // mModelPoint[2].
        byte idx = (byte)(mScrollSys.NowItemNo() % 3);

        mNowApperance = appNew;
        lastApperancIdx = mNowManIdx;

        // The model loads in a coroutine, so the preview appears after this method returns.
        CoroutineMgr.StartCoroutineEx(RenderTextureManager.ShowModel_Complete(idx, mModelPoint[idx], appNew, null, true));
    }
    /// <summary>
    /// Per-row callback from the scroll list that records row transforms as preview anchors. Rows
    /// that map to no warrior data (-1) are ignored.
    /// </summary>
    public void SetData(int count, ref RoleInfoUnit.SRoleInfoUnit unit)
    {
        if (count < 0 && count >= 255)
        {
            return;
        }
        int WarriorIdx = Singleton<WarriorSys>.Inst.GetWarriorDataIdx((ushort)count);
        if (WarriorIdx == -1)
        {
            return;
        }

        // count modulo 3 selects the anchor, so row 4 maps to K = 1. Unity's null test on the
        // Transform means only a missing or destroyed anchor is replaced, and the first row seen
        // for each position keeps it.
        int K = (count % 3);
        if (!mModelPoint[K])
        {
            mModelPoint[K] = unit.Position;
        }
    }
    /// <summary>
    /// 武將改變
    /// </summary>
    public void onChage()
    {
        // Applies the scroll selection only when the item number differs from the last applied
        // one. It hides the models, maps the item to a warrior index, stores that index as the
        // current role in WarriorSys, refreshes the left panel and then lets the active handler
        // refresh its page.
        int now_ = mScrollSys.NowItemNo();
        if (now_ != mUpdateRightFlag)
        {
            RenderTextureManager.HideAll();
            int NowPos_ = Singleton<WarriorSys>.Inst.GetWarriorDataIdx((byte)now_);
            // A negative lookup returns before mUpdateRightFlag is updated, so a later call tries
            // the same item again.
            if (NowPos_ < 0)
            {
                return;
            }
            mNowManIdx = (byte)NowPos_;
            mUpdateRightFlag = (byte)now_;

            Singleton<WarriorSys>.Inst.SetNowRoleIdx(mNowManIdx);
            setData(mNowManIdx);

            SwitchUI.OnCange();
        }

    }

    /// <summary>
    /// Rebuilds the list with the current WarriorSys count, scrolls to the current role's position
    /// and refreshes the rows. It then resets the flag to -1 so that the final onChage refreshes
    /// the panels and the active handler.
    /// </summary>
    public void restWarriorList()
    {
        mNowManIdx = Singleton<WarriorSys>.Inst.GetRoleInfoNowIdx();
        mScrollSys.CommonExpand(Singleton<WarriorSys>.Inst.GetWarriorDataCount());

        mScrollSys.MoveToSomeOneForOneUnit(Singleton<WarriorSys>.Inst.GetIdxByWarIdx(mNowManIdx));
        mScrollSys.RefreshData();

        mUpdateRightFlag = -1;

        setData(mNowManIdx);
        onChage();

    }



    #region 角色數據

    /// <summary>
    /// Fills the left panel for warrior Idx from CountManTemp: six battle attributes (Hp, Attack,
    /// MagicAtk, Heal, Defense, Speed), each labelled by an ItemEffect id. The name is coloured by
    /// rarity, and the level line is a GText prefix followed by Level.Lv. mLValueTextAy needs at
    /// least six entries.
    /// </summary>
    public void setData(byte Idx)
    {
        sSaveMan sSaveMan = Singleton<GPlayerData>.Inst.GetWarrior(Idx);
        sManTemp NewTemp = Singleton<GPlayerData>.Inst.CountManTemp((byte)Idx, sSaveMan);
        sWarriorType sWarriorType = Singleton<GData>.Inst.GetWarriorData(sSaveMan.ID);
        mLValueTextAy[0].Attr.text = GFunction.ItemEffect(9);
        mLValueTextAy[0].Value.text = NewTemp.BatAttr.Hp.ToString();
        mLValueTextAy[1].Attr.text = GFunction.ItemEffect(6);
        mLValueTextAy[1].Value.text = NewTemp.BatAttr.Attack.ToString();
        mLValueTextAy[2].Attr.text = GFunction.ItemEffect(7);
        mLValueTextAy[2].Value.text = NewTemp.BatAttr.MagicAtk.ToString();
        mLValueTextAy[3].Attr.text = GFunction.ItemEffect(8);
        mLValueTextAy[3].Value.text = NewTemp.BatAttr.Heal.ToString();
        mLValueTextAy[4].Attr.text = GFunction.ItemEffect(10);
        mLValueTextAy[4].Value.text = NewTemp.BatAttr.Defense.ToString();
        mLValueTextAy[5].Attr.text = GFunction.ItemEffect(11);
        mLValueTextAy[5].Value.text = NewTemp.BatAttr.Speed.ToString();
        mNameText.text = GFunction.GetWarName(sSaveMan.ID);
        mNameText.color = GFunction.GetWarColorLv(sWarriorType.Rarity);

        mNameText.text = GFunction.GetWarName(sSaveMan.ID);
        mNameText.color = GFunction.GetWarColorLv(sWarriorType.Rarity);
        mLevelText.text = GText.Get(161825) + sSaveMan.Level.Lv.ToString();
    }
    #endregion

    /// <summary>
    /// Does the index part of onChage without touching any UI: it updates mNowManIdx and the flag
    /// for a new scroll item and clears the cached appearance.
    /// </summary>
    private void SetModelShow()
    {
        int now_ = mScrollSys.NowItemNo();
        if (now_ != mUpdateRightFlag)
        {
            int NowPos_ = Singleton<WarriorSys>.Inst.GetWarriorDataIdx((byte)now_);
            if (NowPos_ < 0)
            {
                return;
            }
            mNowManIdx = (byte)NowPos_;
            mUpdateRightFlag = now_;
            mNowApperance = null;
        }
    }
    /// <summary>
    /// Tweens the list one item to the right of the last applied item. It clears the level-up
    /// animation flag and mutes the last voice first, and leaves mUpdateRightFlag alone; onChage
    /// applies the new item when it next runs.
    /// </summary>
    public void onChangeRight()
    {
        // Starts from mUpdateRightFlag, so after OnShow resets it to -1 and before onChage runs,
        // the target is item 0.
        int now_ = mUpdateRightFlag + 1;
        if (Singleton<WarriorSys>.Inst.GetWarriorDataIdx((byte)now_) == 255)
        {
            return;
        }
        mWarriorUpgradeUI.onPlayAin = false;
        MonoSingleton<MultimediaSys>.Inst.MuteSound(LastSoundIndex);
        mScrollSys.MoveToSomeOneForOneUnitByDoTween(now_);
        mScrollSys.RefreshData();
    }


    /// <summary>
    /// 更換對象按鈕
    /// </summary>
    public void onChangeLeft()
    {
        // From item 0 the target is -1, and the byte cast below turns it into 255 before the
        // lookup.
        int now_ = mUpdateRightFlag - 1;
        if (Singleton<WarriorSys>.Inst.GetWarriorDataIdx((byte)now_) == 255)
        {
            return;
        }
        mWarriorUpgradeUI.onPlayAin = false;
        MonoSingleton<MultimediaSys>.Inst.MuteSound(LastSoundIndex);
        mScrollSys.MoveToSomeOneForOneUnitByDoTween(now_);
        mScrollSys.RefreshData();
    }

    public void close_UI()
    {
        SwitchUI.CloseUI();
    }

    public void Last_UI()
    {
        SwitchUI.LastUI();
    }

    /// <summary>
    /// Used to dismiss the office or star success page: it rebuilds the list so changed data shows,
    /// hides the page and returns the two effect handles stored by the success methods.
    /// </summary>
    public void CloseSuccess()
    {
        restWarriorList();
        SuccessPage.SetActive(false);
        MonoSingleton<EffectSys>.Inst.Return(mhEffect[0]);
        MonoSingleton<EffectSys>.Inst.Return(mhEffect[1]);
    }

    public byte GetNowManID()
    {
        return mNowManIdx;
    }
    /// <summary>
    /// Sets all four ManPack entries to 0xFF. The office and star pages show a slot with that value
    /// as awaiting a choice.
    /// </summary>
    public void ClearSelectManIdx()
    {
        for (byte i = 0; i < 4; i++)
        {
            Singleton<WarriorSys>.Inst.ManPack[i] = 0xFF;
        }
    }

    /// <summary>
    /// Resource name this UI is loaded under.
    /// </summary>
    public override string ResName
    {
        get { return "UI022"; }
    }

    /// <summary>
    /// Level-up mode. A short click on the press target sends a single level. Holding it past
    /// START_PRESS_TIME lets UpdateFx add levels one at a time while exp, gold and the player-level
    /// cap allow, then sends the total on release. The auto button asks the consume system for a
    /// price, computes how many levels can be afforded and confirms through a message box.
    /// </summary>
    [Serializable]
    public class WarriorUpgradeUI : IMain
    {

        public Text mPlayerGold;
        public Text mPlayerCoin;
        public GameObject mSlider01;
        public Image[] ExpIcon;
        public Text[] AddProp;
        public Text mNeedMoney;
        public Text mNeedExp;

        public UnityEngine.UI.ScrollRect mScollRect;
        public ValueText[] mRValueTextAy;
        public GameObject mPage;
        public Button[] UpdateBtn;

        /// <summary>
        /// isPressing is true between an accepted pointer-down and release. isPress becomes true
        /// once the hold passes START_PRESS_TIME, and PressOut uses it to choose between a batch
        /// send and a single-level click.
        /// </summary>
        private bool isPressing;
        private bool isPress;
        private UI022_WarriorUpgrade _mUI;
        /// <summary>
        /// Looks up the outer UI022 component through UGUIManager on first use and caches it; the
        /// cast gives null if the registered component is another type.
        /// </summary>
        public UI022_WarriorUpgrade UI
        {
            get
            {
                if (_mUI == null)
                {
                    _mUI = MonoSingleton<UGUIManager>.Inst.GetUIComponent(UI_TYPE.UI022) as UI022_WarriorUpgrade;
                }
                return _mUI;
            }
        }

        private byte nowPage;
        private bool onShow = false;
        /// <summary>
        /// True until the first InitData, which uses it to add the pointer handlers to mEvent only
        /// once.
        /// </summary>
        private bool mIsShow = true;

        public GameObject UpdateGroup;
        public Text TipText;
        public GameObject mDot;
        public GameObject mEffect;
        public EventTrigger mEvent;

        /// <summary>
        /// Seconds used by both UpdateFx countdowns: clearing onPlayAin and running the delayed
        /// closeAnim.
        /// </summary>
        private float TIMER_COUNT = 1.0f;
        /// 玩家戰力戰力
        private uint newPower, oldPower;
        /// <summary>
        /// Gold multiplier loaded from WarriorSys in InitData. The gold for the step from level L
        /// is GoldCost * L, so with GoldCost 100, level 12 costs 1200.
        /// </summary>
        private uint GoldCost;
        /// <summary>
        /// Shared by setData (cost of one level), AutoUpdate (summed cost) and the hold logic
        /// (running total from 0), so whichever ran last decides what it holds.
        /// </summary>
        private uint needGold;
        /// <summary>
        /// 累加升级需求經驗數值
        /// </summary>
        private int needExp;
        /// <summary>
        /// Number of levels gathered by a hold or by AutoUpdate; CheackSend treats 0 as one level.
        /// </summary>
        private ushort Auto_pos;
        /// <summary>
        /// 速率
        /// </summary>
        private float RATE_FX_TIME;
        /// <summary>
        /// 长按時間
        /// </summary>
        private float START_PRESS_TIME = 1.0f;
        //速率特效時間
        private float timer_rate_fx = 0f;
        /// <summary>
        /// Seconds since the last hold step; compared against timer_rate_fx in UpdateFx.
        /// </summary>
        private float timer_rate = 0f;
        /// <summary>
        /// Seconds the pointer has been held; reset on release.
        /// </summary>
        private float timer;
        /// <summary>
        /// True while the victory animation counts as playing; UpdateFx clears it TIMER_COUNT
        /// seconds after it was last reset.
        /// </summary>
        public bool onPlayAin;
        private float stuckTime = 0f;
        private float restAnimTime;
        /// <summary>
        /// True until showUpdateAnimation runs, and set again by closeAnim; PressIng only cancels a
        /// pending close when it is false.
        /// </summary>
        private bool onFirst = true;
        /// <summary>
        /// 升級特效提示
        /// </summary>
        public GameObject AnimParticle;
        /// <summary>
        /// Delayed-close timer armed by Invoke(true); when it runs out, UpdateFx calls closeAnim.
        /// </summary>
        private bool mVoke;
        private float mVokeTime;
        /// <summary>
        /// Warrior and exp data captured at press time; the hold steps compute levels relative to
        /// this captured level.
        /// </summary>
        private sSaveMan mMan;
        private sPrestigeExpType mExpType;
        private EffectData mLvUpEffect;
        private EffectData mLvUpLightEffect;
        private int lvOld;
        private int lvNew;
        /// <summary>
        /// Set to the old level when the animation starts and incremented by successful replies
        /// that arrive while the pointer is still held.
        /// </summary>
        private int countNum;
        /// <summary>
        /// True while the level-up effects are up; AutoUpdate and LastUI do nothing during this
        /// time.
        /// </summary>
        private bool onAnim = false;
        /// <summary>
        /// True from Send4_5 until Upgrade_Sucess; PressIng does not start a new hold while a
        /// request is pending.
        /// </summary>
        private bool onSokcet = false;

        /// <summary>
        /// The first call sets both exp icons and adds pointer-up and pointer-down entries to
        /// mEvent. Every call rebinds the auto button (clearing first so reopening does not stack
        /// listeners), shows the slider, hides the prop and item groups used by the other modes,
        /// loads GoldCost and scrolls to a candidate.
        /// </summary>
        public void InitData()
        {
            if (mIsShow)
            {
                mIsShow = false;
                ExpIcon[0].sprite = GFunction.GetItemIcon(16);
                ExpIcon[1].sprite = GFunction.GetItemIcon(16);
                EventTrigger.Entry entry = new EventTrigger.Entry();
                EventTrigger.Entry entry2 = new EventTrigger.Entry();
                entry.callback.AddListener(PressOut);
                entry.eventID = EventTriggerType.PointerUp;
                entry2.callback.AddListener(PressIng);
                entry2.eventID = EventTriggerType.PointerDown;
                mEvent.triggers.Add(entry);
                mEvent.triggers.Add(entry2);
                closeAnim();
            }
            UpdateBtn[1].onClick.RemoveAllListeners();
            UpdateBtn[1].onClick.AddListener(AutoUpdate);
            mSlider01.SetActive(true);
            UI.mPropPage.SetActive(false);
            UI.ItemGroup.SetActive(false);
            GoldCost = Singleton<WarriorSys>.Inst.WarriorLvUPCost;
            UI.MoveToCanUpWarrior();
        }

        /// <summary>
        /// Fills the right panel for warrior Idx with the five base values and the per-level growth
        /// of each. It shows the gold and exp needed for one level and enables both buttons only
        /// when the player's money and exp pool cover them. When isresult is true, the model
        /// preview is not reloaded.
        /// </summary>
        public void setData(byte Idx, bool isresult = false)
        {
            onPlayAin = false;
            // 0xFF means no warrior is selected; the panel is left as it was.
            if (Idx == 0xFF)
            {
                return;
            }
            sSaveMan mWarrior = Singleton<GPlayerData>.Inst.GetWarrior(Idx);
            sWarriorType mWarriorType = Singleton<GData>.Inst.GetWarriorData(mWarrior.ID);
            // A warrior record with ID 0 leaves the panel untouched.
            if (mWarrior.ID == 0)
            {
                return;
            }
            sManTemp mManTemp;
            mManTemp = new sManTemp();
            GCalculate.CountTotalBaseValue(ref mManTemp, default(sAddTemp), mWarrior);
            mRValueTextAy[0].Value.text = mManTemp.BaseValue.STR.ToString();
            mRValueTextAy[1].Value.text = mManTemp.BaseValue.INT.ToString();
            mRValueTextAy[2].Value.text = mManTemp.BaseValue.LED.ToString();
            mRValueTextAy[3].Value.text = mManTemp.BaseValue.POL.ToString();
            mRValueTextAy[4].Value.text = mManTemp.BaseValue.SEP.ToString();

            // Growth is formatted with one decimal and a plus sign, so a growth of 3.14 shows as
            // "+3.1".
            AddProp[0].text = "+" + String.Format("{0:0.0}", GFunction.GetWarriorPorpGrow(mWarrior.Level.Lv, mWarriorType, EWarriorPropType.STR));
            AddProp[1].text = "+" + String.Format("{0:0.0}", GFunction.GetWarriorPorpGrow(mWarrior.Level.Lv, mWarriorType, EWarriorPropType.INT));
            AddProp[2].text = "+" + String.Format("{0:0.0}", GFunction.GetWarriorPorpGrow(mWarrior.Level.Lv, mWarriorType, EWarriorPropType.LED));
            AddProp[3].text = "+" + String.Format("{0:0.0}", GFunction.GetWarriorPorpGrow(mWarrior.Level.Lv, mWarriorType, EWarriorPropType.POL));
            AddProp[4].text = "+" + String.Format("{0:0.0}", GFunction.GetWarriorPorpGrow(mWarrior.Level.Lv, mWarriorType, EWarriorPropType.SEP));

            sPrestigeExpType sPrestigeExpType = Singleton<GData>.Inst.GetPrestigeExpData(mWarrior.Level.Lv);

            // One level's gold is GoldCost times the current level, e.g. 100 * 12 = 1200; the exp
            // comes from the prestige table row for the same level.
            needGold = GoldCost * mWarrior.Level.Lv;
            mNeedMoney.text = needGold.ToString();
            mNeedExp.text = (sPrestigeExpType.Exp).ToString();

            mNeedMoney.color = GColor.Game_Color_21;
            mNeedExp.color = GColor.Game_Color_21;
            //檢查按鈕是否能按
            if (
              needGold > Singleton<GPlayerData>.Inst.Money ||
              sPrestigeExpType.Exp > Singleton<GPlayerData>.Inst.ExpPoolValue
              )
            {
                UpdateBtn[0].interactable = false;
                UpdateBtn[1].interactable = false;

                // Disabled buttons get the but04 sprite and grey label text, and each resource
                // that falls short has its cost text tinted.
                UpdateBtn[0].gameObject.GetComponent<Image>().sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("but04");
                UpdateBtn[1].gameObject.GetComponent<Image>().sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("but04");
                UpdateBtn[0].transform.Find("L01").GetComponent<Text>().color = GColor.Game_Color_94;
                UpdateBtn[1].transform.Find("L01").GetComponent<Text>().color = GColor.Game_Color_94;

                if (needGold > Singleton<GPlayerData>.Inst.Money)
                {
                    mNeedMoney.color = new Color(255, 0, 0); ;
                }
                if (sPrestigeExpType.Exp > Singleton<GPlayerData>.Inst.ExpPoolValue)
                {
                    mNeedExp.color = new Color(255, 0, 0);
                }
                mDot.SetActive(false);
            }
            else
            {
                UpdateBtn[0].interactable = true;
                UpdateBtn[1].interactable = true;

                UpdateBtn[0].gameObject.GetComponent<Image>().sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("but01");
                UpdateBtn[1].gameObject.GetComponent<Image>().sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("but01");
                UpdateBtn[0].transform.Find("L01").GetComponent<Text>().color = GColor.Game_Color_21;
                UpdateBtn[1].transform.Find("L01").GetComponent<Text>().color = GColor.Game_Color_21;

                // The red dot is shown only when the level is affordable and the warrior's State
                // is 1.
                if (mWarrior.State == 1)
                {
                    mDot.SetActive(true);
                }
                else
                    mDot.SetActive(false);

            }

            //介面狀態切換
            //超過主角階級(轉生提示)
            if (Singleton<GPlayerData>.Inst.Level.Lv <= mWarrior.Level.Lv)
            {
                UpdateGroup.SetActive(false);
                TipText.enabled = true;
            }
            else
            //未超過主角階級
            {
                UpdateGroup.SetActive(true);
                TipText.enabled = false;
            }
            mPlayerGold.text = Singleton<GPlayerData>.Inst.Money.ToString();
            mPlayerCoin.text = Singleton<GPlayerData>.Inst.ExpPoolValue.ToString();

            if (!isresult)
            {
                UI.ShowModel(Idx);
            }
        }

        /// <summary>
        /// Asks the consume system about the level-up entry. On success it starts from the current
        /// level's exp and the queried price. The loop then adds later levels while exp pool, gold
        /// and the rule player level &gt; WarriorLv + 1 allow it. The confirm box shows target
        /// level WarriorLv + 1 with the summed exp and gold; confirming calls CheackSend with
        /// Auto_pos levels.
        /// </summary>
        private void AutoUpdate()
        {
            if (!onAnim)
            {
                Singleton<UIConsumeSys>.Inst.Send_UIQuery(EUISell.Page22_Lv_Update_Midas_1, (bool success, EUISell[] id) =>
                {
                    if (success == true)
                    {
                        sSaveMan sSaveMan = Singleton<GPlayerData>.Inst.GetWarrior(UI.mNowManIdx);
                        uint Gold = Singleton<GPlayerData>.Inst.Money;
                        uint pool = Singleton<GPlayerData>.Inst.ExpPoolValue;
                        uint mCost = Singleton<UIConsumeSys>.Inst.GetUIConsumerNextPrice(id[0]);
                        var dan = Singleton<GData>.Inst.GetPrestigeExpData(sSaveMan.Level.Lv);
                        needExp = (int)dan.Exp;
                        needGold = mCost;
                        //戰力
                        oldPower = Singleton<GPlayerData>.Inst.GetTotalBattlePoint();
                        ushort WarriorLv = sSaveMan.Level.Lv;
                        // Trace: warrior level 10, player level 13, enough exp and gold. The first
                        // pass moves to 11 and adds 11's exp plus GoldCost*11; the second moves to
                        // 12; then 12 + 1 < 13 fails. Auto_pos = 12 - 10 + 1 = 3 and the target
                        // shown is 13.
                        while (needExp <= pool && needGold <= Gold && Singleton<GPlayerData>.Inst.Level.Lv > WarriorLv + 1)
                        {
                            WarriorLv++;
                            dan = Singleton<GData>.Inst.GetPrestigeExpData(WarriorLv);
                            // If the next level would overrun the exp pool or gold, the increment
                            // is undone before leaving, so WarriorLv stays at the last affordable
                            // level.
                            if (needExp + dan.Exp > pool || needGold + (GoldCost * WarriorLv) > Gold)
                            {
                                WarriorLv--;
                                break;
                            }
                            needGold += (GoldCost * WarriorLv);
                            needExp += (int)dan.Exp;
                        }
                        // If the loop never runs, Auto_pos is 1 and the request covers a single
                        // level.
                        Auto_pos = (ushort)(WarriorLv - sSaveMan.Level.Lv + 1);

                        D.log("最大升級至:" + Auto_pos + "等");

                        Singleton<GMessage>.Inst.ShowMessageBox(GText.Get(20676), string.Format(GText.Get(20869),(WarriorLv+1), needExp, needGold), null, 0, null, 0, GText.Get(20002), CheackSend, 1, GText.Get(20001));

                        // lvOld and lvNew are set only after the box is shown; the box's callback
                        // runs later, so it sees these values.
                        lvOld = sSaveMan.Level.Lv;
                        lvNew = Auto_pos + sSaveMan.Level.Lv;
                    }
                }, true, UI.mNowManIdx);
            }
        }

        /// <summary>
        /// 批次升級提示
        /// </summary>
        private void SetWarriorUpLv(ushort lv)
        {

            // Hold preview. It writes "Lv." plus lv to the outer level text and shows each base
            // value plus growth multiplied by Auto_pos. The growth row comes from TempLv =
            // Level.Lv + lv - 1. With base STR 40, growth 2.5 and Auto_pos 3, STR shows 47.5.
            sSaveMan sSaveMan = Singleton<GPlayerData>.Inst.GetWarrior(UI.mNowManIdx);
            sManTemp NewTemp = Singleton<GPlayerData>.Inst.CountManTemp((byte)UI.mNowManIdx, sSaveMan);
            sWarriorType sWarriorType = Singleton<GData>.Inst.GetWarriorData(sSaveMan.ID);
            //Lv
            UI.mLevelText.text = "Lv." + lv;
            ushort TempLv = (ushort)(sSaveMan.Level.Lv + lv - 1);
            mRValueTextAy[0].Value.text = string.Format("{0:0.0}", NewTemp.BaseValue.STR + ((GFunction.GetWarriorPorpGrow(TempLv, sWarriorType, EWarriorPropType.STR)) * Auto_pos));
            mRValueTextAy[1].Value.text = string.Format("{0:0.0}", NewTemp.BaseValue.INT + ((GFunction.GetWarriorPorpGrow(TempLv, sWarriorType, EWarriorPropType.INT)) * Auto_pos));
            mRValueTextAy[2].Value.text = string.Format("{0:0.0}", NewTemp.BaseValue.LED + ((GFunction.GetWarriorPorpGrow(TempLv, sWarriorType, EWarriorPropType.LED)) * Auto_pos));
            mRValueTextAy[3].Value.text = string.Format("{0:0.0}", NewTemp.BaseValue.POL + ((GFunction.GetWarriorPorpGrow(TempLv, sWarriorType, EWarriorPropType.POL)) * Auto_pos));
            mRValueTextAy[4].Value.text = string.Format("{0:0.0}", NewTemp.BaseValue.SEP + ((GFunction.GetWarriorPorpGrow(TempLv, sWarriorType, EWarriorPropType.SEP)) * Auto_pos));
        }

        /// <summary>
        /// 按鈕效果管理器
        /// </summary>
        public void UpdateFx()
        {
            if (isPressing)
            {
                if (timer > START_PRESS_TIME)
                {
                    stuckTime = 0f;
                    isPress = true;
                    if (!onAnim)
                    {
                        showUpdateAnimation();
                    }
                    // The stepping below runs only while onShow is true; showUpdateAnimation sets
                    // it to false.
                    if (!onShow)
                    {
                        return;
                    }
                    if (timer_rate > timer_rate_fx)
                    {
                        mScollRect.enabled = false;

                        // Prestige row for the next level above the captured level plus the levels
                        // already gathered.
                        mExpType = Singleton<GData>.Inst.GetPrestigeExpData((ushort)(mMan.Level.Lv + (Auto_pos)));
                        if (needExp + mExpType.Exp <= Singleton<GPlayerData>.Inst.ExpPoolValue
                                                           && needGold + (GoldCost * (mMan.Level.Lv + (Auto_pos))) <= Singleton<GPlayerData>.Inst.Money
                                                           && mMan.Level.Lv + Auto_pos < Singleton<GPlayerData>.Inst.Lv
                                                           )
                        {
                            // The gold for the step at level L is GoldCost * L. From level 10 with
                            // Auto_pos 0, the first step adds GoldCost*10 and the level's exp,
                            // then Auto_pos becomes 1.
                            needGold += (uint)(GoldCost * (mMan.Level.Lv + Auto_pos));
                            needExp += (int)mExpType.Exp;
                            Auto_pos++;
                            SetWarriorUpLv((ushort)(mMan.Level.Lv + Auto_pos - 1));
                        }
                        else
                        {
                            if (needExp + mExpType.Exp > Singleton<GPlayerData>.Inst.ExpPoolValue)
                            {
                                D.log("軍功不足 - 需要:" + (needExp + mExpType.Exp));
                            }
                            if (needGold + mExpType.CoinBase > Singleton<GPlayerData>.Inst.Money)
                            {
                                D.log("金錢不足 - 需要:" + (needGold + mExpType.CoinBase));
                            }
                            if (mMan.Level.Lv + Auto_pos >= Singleton<GPlayerData>.Inst.Lv)
                            {
                                D.log("等級不符 - 目標等級:" + mMan.Level.Lv + Auto_pos);
                            }
                            // Only the sprites and label colours change here; interactable is
                            // untouched, so PressOut's guard lets the release logic run.
                            UpdateBtn[0].gameObject.GetComponent<Image>().sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("but04");
                            UpdateBtn[1].gameObject.GetComponent<Image>().sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("but04");
                            UpdateBtn[0].transform.Find("L01").GetComponent<Text>().color = GColor.Game_Color_94;
                            UpdateBtn[1].transform.Find("L01").GetComponent<Text>().color = GColor.Game_Color_94;
                            PressOut();
                        }

                        // Interval update: an interval of 0.5 or less becomes 0.5, and a larger
                        // one grows by 0.1. Starting from RATE_FX_TIME 0 it becomes 0.5 and stays
                        // there, since 0.5 is not greater than 0.5. Starting at 0.7 it goes 0.8,
                        // 0.9 and so on.
                        timer_rate = 0f;
                        if (timer_rate_fx > 0.5f)
                        {
                            timer_rate_fx += 0.1f;
                        }
                        else
                        {
                            timer_rate_fx = 0.5f;
                        }
                    }
                    else
                    {
                        timer_rate += Time.deltaTime;
                    }
                }
                else
                {
                    timer += Time.deltaTime;
                }
            }
            // Clears onPlayAin TIMER_COUNT seconds after it was set, so that a later
            // showUpdateAnimation can start the victory animation again.
            if (onPlayAin)
            {
                if (restAnimTime > TIMER_COUNT)
                {
                    restAnimTime = 0f;
                    onPlayAin = false;
                }
                else
                {
                    restAnimTime += Time.deltaTime;
                }
            }
            // Delayed close: once mVokeTime passes TIMER_COUNT, the level-up effects are hidden
            // through closeAnim.
            if (mVoke)
            {
                if (mVokeTime > TIMER_COUNT)
                {
                    mVokeTime = 0f;
                    mVoke = false;
                    closeAnim();
                }
                else
                {
                    mVokeTime += Time.deltaTime;
                }
            }
        }
        /// <summary>
        /// Arms (true) or cancels (false) the delayed closeAnim and restarts its count from 0; it
        /// has nothing to do with MonoBehaviour.Invoke.
        /// </summary>
        private void Invoke(bool open)
        {
            mVoke = open;
            mVokeTime = 0;
        }
        /// <summary>
        /// 按下事件
        /// </summary>
        public void PressIng(BaseEventData data)
        {
            if (!onFirst)
            {
                Invoke(false);
            }
            if (!UpdateBtn[0].interactable || !UpdateBtn[1].interactable)
            {
                return;
            }
            Auto_pos = 0;
            stuckTime = 0f;
            if (!onSokcet)
            {
                mMan = Singleton<GPlayerData>.Inst.GetWarrior(UI.mNowManIdx);
                mExpType = Singleton<GData>.Inst.GetPrestigeExpData(mMan.Level.Lv);
                timer_rate_fx = RATE_FX_TIME;
                needGold = 0;
                needExp = 0;
                lvOld = mMan.Level.Lv;
                lvNew = mMan.Level.Lv;
                isPressing = true;
                isPress = false;
            }
        }
        /// <summary>
        /// 放開事件
        /// </summary>
        public void PressOut(BaseEventData data = null)
        {
            if (!UpdateBtn[0].interactable || !UpdateBtn[1].interactable)
            {
                return;
            }
            isPressing = false;
            timer = 0f;
            //發送更新強化等階
            if (isPress)
            {
                // Sends Auto_pos levels, or one level when none were gathered.
                CheackSend(null, 0);
                onAnim = false;
                Invoke(true);
                D.log("累計的等級:" + Auto_pos);
                isPress = false;
            }
            else
            {
                isPress = false;
                //click
                lvNew = lvOld + 1;
                if (!onAnim)
                {
                    Invoke(false);
                }
                // A click always sends one level, whatever Auto_pos holds.
                Send4_5(UI.mNowManIdx, 1);
            }
            mScollRect.enabled = true;
        }

        /// <summary>
        /// 升級成功後動畫
        /// </summary>
        /// <param name="isfirst">第一次動畫</param>
        private void showUpdateAnimation(bool isfirst = true)
        {
            onAnim = true;
            onShow = false;
            countNum = lvOld;
            AnimParticle.SetActive(true);

            if (!onPlayAin)
            {
                onPlayAin = true;
                RenderTextureManager.PlayAni(UI.mScrollSys.NowItemNo() % 3, EPlayAniType.Victory);
            }

            if (isfirst)
            {
                onFirst = false;
                oldPower = Singleton<GPlayerData>.Inst.GetTotalBattlePoint();
                if (mLvUpEffect == null)
                {
                    mLvUpEffect = MonoSingleton<EffectSys>.Inst.Play(EShowParticle.UI, 23, true, AnimParticle.transform);
                }
                else
                {
                    mLvUpEffect.Play();
                }
                if (mLvUpLightEffect == null)
                {
                    mLvUpLightEffect = MonoSingleton<EffectSys>.Inst.Play(EShowParticle.UI, 24, true, AnimParticle.transform);
                }
                else
                {
                    mLvUpLightEffect.Play();
                }
            }
        }
        /// <summary>
        /// Every call of showUpdateAnimation here uses the default isfirst true, so whenever onAnim
        /// is set both effect handles already exist and can be hidden.
        /// </summary>
        public void closeAnim()
        {
            if (onAnim)
            {
                onFirst = true;
                onAnim = false;
                mLvUpEffect.Hide();
                mLvUpLightEffect.Hide();
            }
        }

        /// <summary>
        /// Confirm-box callback and hold-release sender; an Auto_pos of 0 becomes a one-level
        /// request.
        /// </summary>
        private void CheackSend(GameObject obj, int Num)
        {
            if (Auto_pos == 0)
            {
                Send4_5(UI.mNowManIdx, 1);
            }
            else
            {
                Send4_5(UI.mNowManIdx, (byte)Auto_pos);
            }
        }

        /// <summary>
        /// 發送伍將升級
        /// </summary>
        /// <param name="Idx"></param>
        private void Send4_5(byte Idx, byte lv)
        {
            onSokcet = true;
            if (UI.mNowManIdx > 0 && UI.mNowManIdx < 255)
            {
                if (Singleton<GPlayerData>.Inst.GetWarrior(UI.mNowManIdx).ID == 0)
                {
                    return;
                }
            }
            Singleton<UIConsumeSys>.Inst.Send_UIQuery(EUISell.Page22_Lv_Update_Midas_1, (bool success, EUISell[] id) =>
            {
                if (success)
                {
                    TPacket.PushByte((sbyte)1);
                    TPacket.PushByte(Idx);
                    // lv is a byte, so the level count sent is the low 8 bits of Auto_pos.
                    TPacket.PushByte(lv);
                    TPacket.SendBufToTemp();
                    Singleton<UIConsumeSys>.Inst.Send_UIConsume(EUISell.Page22_Lv_Update_Midas_1, TPacket.TempBuf, Upgrade_Sucess, UI.mNowManIdx);
                }
            }, true, UI.mNowManIdx);
        }

        /// <summary>
        /// Reply handler: clears the pending flag and arms the delayed close. On success while the
        /// pointer is up, it refreshes both panels without reloading the model and recomputes all
        /// warrior stats. It shows a power change if total battle power moved, plays the
        /// first-upgrade effect while flag 1360 is unset, and restarts the level-up animation.
        /// Replies that arrive during a hold only bump countNum.
        /// </summary>
        public void Upgrade_Sucess(bool success, EUISell id)
        {
            onSokcet = false;
            Invoke(true);
            if (success)
            {
                if (!isPressing)
                {
                    setData(UI.mNowManIdx, true);
                    UI.setData(UI.mNowManIdx);
                    Singleton<GPlayerData>.Inst.CountAllManTemp();
                    newPower = Singleton<GPlayerData>.Inst.GetTotalBattlePoint();
                    //戰力
                    if (newPower != oldPower)
                    {
                        Singleton<ShowSys>.Inst.AddPowerStep(oldPower, newPower);
                        Singleton<ShowSys>.Inst.Show();
                    }
                    if (!Singleton<GPlayerData>.Inst.CheckFlagAy(1360))
                    {
                        FristUpgradeEffect();
                    }
                    showUpdateAnimation();
                    Invoke(true);
                }
                else
                {
                    countNum++;
                }
            }
            else
            {
               Singleton<GMessage>.Inst.ShowMessage(EMessageType.Attention, GText.Get(68739));
            }
        }

        /// <summary>
        /// 第一次升級慶賀特效
        /// </summary>
        private void FristUpgradeEffect()
        {
            onPlayAin = true;
            restAnimTime = 0f;
            RenderTextureManager.PlayAni(UI.mScrollSys.NowItemNo() % 3, EPlayAniType.Victory);
            MonoSingleton<EffectSys>.Inst.Play(EShowParticle.UI, 60, 0, false, mEffect.transform, EffectCallBack);
        }

        private void EffectCallBack(EffectData a)
        {
            D.log("Effect");
            showUpdateAnimation();
            Invoke(true);
        }

        /// <summary>
        /// Plays the voice of the current warrior's evolution model and stores its id in the outer
        /// LastSoundIndex so navigation can mute it; unlike ShowModel, it has no fallback when the
        /// model id is 0.
        /// </summary>
        private void PlayWarriorSound()
        {
            sSaveMan war = Singleton<GPlayerData>.Inst.GetWarrior(UI.mNowManIdx);
            sWarriorType sWarriorType = Singleton<GData>.Inst.GetWarriorData(war.ID);

            ushort models = sWarriorType.EvoModule[war.EvoLevel.Lv - 1];

            Appearance appNew = new Appearance((uint)models, sWarriorType, war.EvoLevel.Lv - 1);

            UI.LastSoundIndex = appNew.voiceId;
            MonoSingleton<MultimediaSys>.Inst.PlayAudio((int)appNew.voiceId, MultimediaSys.PlayMode.MuteOnPlaying);
        }

        /// <summary>
        /// 關閉UI
        /// </summary>
        public void CloseUI()
        {
            closeAnim();
            onPlayAin = false;
            MonoSingleton<MultimediaSys>.Inst.MuteSound(UI.LastSoundIndex);
            MonoSingleton<UGUIManager>.Inst.ReturnToMainUI();
        }

        /// <summary>
        /// 上一頁
        /// </summary>
        public void LastUI()
        {
            if (onAnim)
            {
                return;
            }
            onPlayAin = false;
            MonoSingleton<UGUIManager>.Inst.LastPage();
            MonoSingleton<MultimediaSys>.Inst.MuteSound(UI.LastSoundIndex);
        }

        /// <summary>
        /// Called by onChage after the selection changes: mutes the previous warrior's voice and
        /// redraws the right panel, including the model.
        /// </summary>
        public void OnCange()
        {
            MonoSingleton<MultimediaSys>.Inst.MuteSound(UI.LastSoundIndex);
            setData(UI.mNowManIdx);
        }

    }

    /// <summary>
    /// Office (rank) promotion mode. RefreshUI shows the current and next office, up to three stat
    /// gains and four material slots, which are either bag items or warrior picks. It enables the
    /// button when all four slots and the coin cost are met. BUpdate opens a confirm box that leads
    /// to Send4_26, which sends protocol 4/26, and Rcv_4_26 handles the server's result code.
    /// </summary>
    [Serializable]
    public class WarriorOffice : IMain, IPnlGet
    {


        public GameObject mPage;
        private byte nowID;
        private sSaveMan man;
        private sWarriorType war;
        public Text OfficeName_Left;
        public Text OfficeLevel_Left;
        public Text OfficeName_Right;
        public Text OfficeLevel_Right;
        public Button mUpdateBtn;
        public Button mOfficeVeiwBtn;


        /// <summary>
        /// KindPos[0] is the first rank id for the warrior's job and player status, and KindPos[1]
        /// = KindPos[0] + 27; a current rank id equal to KindPos[1] is treated as the top office.
        /// </summary>
        private ushort[] KindPos = new ushort[2];
        public sRankType NowRank;
        public sRankType NextRank;
        public Text RankName;
        public Text[] RankProp;
        public Text[] UpAtrText;
        public Text[] UpValueNew;
        public Text[] UpValueOld;

        public Text CostCoin;
        public Text OwnCoin;
        public GameObject mDot;

        public byte mNowManIdx = 0xFF;
        /// <summary>
        /// Payload for 4/26: 255 for item slots, and for warrior slots the ManPack index chosen in
        /// the picker.
        /// </summary>
        public byte[] SendPack = new byte[4];
        private bool mIsShow = false;
        /// <summary>
        /// True only when RefreshUI found all four slots satisfied and the coin cost affordable;
        /// Send4_26 refuses to send otherwise.
        /// </summary>
        private bool mItemCheak = false;
        private bool NowIsPlayer = false;

        private UI022_WarriorUpgrade _mUI;
        public UI022_WarriorUpgrade UI
        {
            get
            {
                if (_mUI == null)
                {
                    _mUI = MonoSingleton<UGUIManager>.Inst.GetUIComponent(UI_TYPE.UI022) as UI022_WarriorUpgrade;
                }
                return _mUI;
            }
        }
        private uint oldPower, newPower;
        private sManTemp oldManTemp;
        /// <summary>
        /// The first call clears the material picks. Buttons are rebound on every call. Unless
        /// returning from the UI016 picker, the picks are cleared again and the list scrolls to a
        /// promotable team member. The item group and prop page are shown and the level slider is
        /// hidden.
        /// </summary>
        public void InitData()
        {
            if (!mIsShow)
            {
                mIsShow = true;
                UI.ClearSelectManIdx();
            }
            mUpdateBtn.onClick.RemoveAllListeners();
            mUpdateBtn.onClick.AddListener(BUpdate);

            mOfficeVeiwBtn.onClick.RemoveAllListeners();
            mOfficeVeiwBtn.onClick.AddListener(BViewOffice);
            if (!UI.isUI016CallBack)
            {
                UI.ClearSelectManIdx();
                UI.MoveToCanUpWarrior();
            }
            else
            {
                UI.isUI016CallBack = false;
            }
            UI.mPropPage.SetActive(true);
            UI.ItemGroup.SetActive(true);
            UI.mSlider01.SetActive(false);
        }

        /// <summary>
        /// 介面改變時
        /// </summary>
        public void OnCange()
        {
            RefreshUI();
        }

        /// <summary>
        /// Restores the full warrior list and replaces the previous page with this UI in Office
        /// mode.
        /// </summary>
        public void SetWarriorSelect(byte Idx)
        {
            Singleton<WarriorSys>.Inst.UpdateWarriorList(WarriorSys.ShowAptKind.All, WarriorSys.ShowKind.All, WarriorSys.OutListKind.Normal, false);
            MonoSingleton<UGUIManager>.Inst.InsteadOfLast(UI_TYPE.UI022, (int)eUIType.Office, nowID);

        }

        /// <summary>
        /// 點擊升階按鈕
        /// </summary>
        private void BUpdate()
        {
            string mUPStr = string.Empty;
            string mNameStr = GText.Get(20844);


            mUPStr = string.Format(mNameStr, GText.ColorText(GFunction.GetWarName(man.ID), GFunction.GetWarColorLv(war.Rarity))) + "\r\n\r\n";
            ushort NowID = GFunction.GetWarRank(war.Job, man.Officer, (mNowManIdx == 0));

            if (man.Officer == 1)
            {
                mUPStr = mUPStr + string.Format(GText.Get(20245), string.Empty,
              GText.Get(Singleton<GData>.Inst.GetRankData(man.Officer).StringNum)) + "\r\n";
            }
            else
            {
                mUPStr = mUPStr + string.Format(GText.Get(20245), GetRank(Singleton<GData>.Inst.GetRankData(NowID).OfficeLevel),
               GText.Get(Singleton<GData>.Inst.GetRankData(NowID).StringNum)) + "\r\n";
            }

            mUPStr += string.Format(GText.Get(28053), GetRank(NextRank.OfficeLevel),
               GText.Get(NextRank.StringNum)) + "\r\n";


            uint skillstrId = 0;
            //可升階但技能不符合條件
            if (!CheckSkill())
            {
                skillstrId = 20827;
            }
            if (!NowIsPlayer && !CheckSkill())
            {
                mUPStr += GText.ColorText(GText.Get(skillstrId), GColor.Yellow);
            }

            Singleton<GMessage>.Inst.ShowMessageBox(GText.Get(20249), mUPStr, null, 0, null, 0, GText.Get(20002), Send4_26, 0, GText.Get(20001));


        }
        /// <summary>
        /// Opens the office overview UI024 with the warrior's job kind, 0 for the player character
        /// or 1 otherwise, and the current index.
        /// </summary>
        private void BViewOffice()
        {
            int isPplayer = NowIsPlayer ? 0 : 1;
            MonoSingleton<UGUIManager>.Inst.OpenUI(UI_TYPE.UI024, war.JobKind, isPplayer, nowID);
        }


        /// <summary>
        /// 刷新介面
        /// </summary>
        public void RefreshUI()
        {
            nowID = Singleton<WarriorSys>.Inst.GetRoleInfoNowIdx();
            //切換武將清除所選武將
            if (mNowManIdx != nowID)
            {
                UI.ClearSelectManIdx();
            }

            mNowManIdx = nowID;
            man = Singleton<GPlayerData>.Inst.GetWarrior(nowID);
            war = Singleton<GData>.Inst.GetWarriorData(man.ID);
            NowIsPlayer = Singleton<WarriorSys>.Inst.IsPlayer(nowID);


            OwnCoin.text = Singleton<GPlayerData>.Inst.Money.ToString();
            KindPos[0] = GFunction.GetWarRankStart(war.Job, NowIsPlayer);
            KindPos[1] = (ushort)(KindPos[0] + 27);


            ushort Position;
            // Officer 1 is a base state. The next rank is KindPos[0] + 1, so with KindPos[0] = 100
            // the next rank id is 101, and the current rank is looked up as id 1. Higher officers
            // use GetWarRank for Officer and Officer + 1.
            if (man.Officer == 1)
            {
                Position = (ushort)(man.Officer + KindPos[0]);
                NowRank = Singleton<GData>.Inst.GetRankData(man.Officer);
            }
            else
            {
                Position = GFunction.GetWarRank(war.Job, (byte)(man.Officer + 1), NowIsPlayer);
                NowRank = Singleton<GData>.Inst.GetRankData(GFunction.GetWarRank(war.Job, man.Officer, NowIsPlayer));
            }
            NextRank = Singleton<GData>.Inst.GetRankData(Position);



            //官職標題
            if (NowRank.ID == 1)
            {
                OfficeLevel_Left.text = "--";
                OfficeName_Left.text = GText.Get(69510);
            }
            else
            {
                OfficeLevel_Left.text = GetRank(NowRank.OfficeLevel);
                OfficeName_Left.text = GText.Get(NowRank.StringNum);
            }


            // At the top office (id equal to KindPos[1]) the right side and property rows show
            // "--".
            if (NowRank.ID != KindPos[1])
            {
                OfficeName_Right.text = GText.Get(NextRank.StringNum);
                OfficeLevel_Right.text = GetRank(NextRank.OfficeLevel);
                RankName.text = GText.Get(NextRank.StringNum);
            }
            else
            {
                OfficeName_Right.text = "--";
                OfficeLevel_Right.text = "--";
                RankName.text = GText.Get(28057);
            }

            //增加屬性部分

            byte KindA;
            for (byte i = 0; i < 3; i++)
            {
                if (NowRank.ID == KindPos[1])
                {
                    RankProp[i].text = "--";
                }
                else
                {
                    // A property kind of 0 leaves its row empty.
                    KindA = NextRank.Prop[i].Kind;
                    if (KindA != 0)
                    {
                        RankProp[i].text = GFunction.ItemEffect(KindA);
                        string value = NextRank.Prop[i].Value.ToString();
                        // Kind 37 values are shown in tenths as a percentage, rounded to one
                        // decimal: a value of 125 shows as "+12.5%".
                        if (KindA == 37)
                        {
                            value = (Math.Round((NextRank.Prop[i].Value / 10.0), 1)).ToString() + "%";
                        }
                        RankProp[i].text += "+" + value;
                    }
                    else
                    {
                        RankProp[i].text = string.Empty;
                    }
                }
            }


            //物品消耗部份
            byte MaxBag = 0;
            // MaxBag counts satisfied slots. An item slot counts when the bag holds at least the
            // required number. A slot whose item ID is 65535 is a warrior slot and counts once its
            // ManPack entry is not 255. At the top office every slot shows the lock icon and none
            // counts.
            for (byte i = 0; i < 4; i++)
            {
                UI.mItemObj[i].mDot.SetActive(false);
                UI.mItemObj[i].StarImg.enabled = false;
                // Each slot's button listeners are cleared before a new one is added, so repeated
                // refreshes do not stack handlers.
                Button BB = UI.mItemObj[i].itemImg.gameObject.GetComponent<Button>();
                BB.onClick.RemoveAllListeners();
                if (NowRank.ID != KindPos[1])
                {
                    sItemType sItemType = Singleton<GData>.Inst.GetItemType(NextRank.Item[i].ID);
                    if (NextRank.Item[i].ID != 65535)
                    {

                        UI.mItemObj[i].Name.text = GText.Get(sItemType.Name);
                        UI.mItemObj[i].Name.color = GColor.GetColorLv(sItemType.ColorLv);
                        UI.mItemObj[i].itemImg.overrideSprite = GFunction.GetItemIcon(sItemType.ID);
                        UI.mItemObj[i].itemImg.rectTransform.sizeDelta = new Vector2(70, 70);
                        UI.mItemObj[i].itemImg.color = Color.white;
                        UI.mItemObj[i].SelectImg.enabled = false;
                        UI.mItemObj[i].img.sprite = GFunction.GetColorLvIcon(sItemType.ColorLv);

                        Color BagItemColor;
                        if (GFunction.GetBagItemTotalNum(sItemType.ID) >= NextRank.Item[i].Num)
                        {
                            MaxBag++;
                            BagItemColor = GColor.Game_Color_1;
                        }
                        else
                        {
                            BagItemColor = GColor.FontRed;
                        }
                        UI.mItemObj[i].Num.text = GText.ColorText(GFunction.GetBagItemTotalNum(sItemType.ID).ToString(), BagItemColor) + "/" + NextRank.Item[i].Num;
                        SendPack[i] = 255;
                        // The id is copied into a local so the lambda keeps this iteration's
                        // value.
                        ushort id = NextRank.Item[i].ID;
                        BB.onClick.AddListener(() => { GFunction.ItemHint(id); });
                    }
                    else
                    {
                        // Copies the loop variable because a C# for-loop variable is shared by all
                        // closures; without the copy every slot's callback would see the final
                        // value of i.
                        byte Pos = i;
                        BB.onClick.AddListener(() => { ClickSelectBtn(Pos); });
                        UI.mItemObj[i].Name.text = GText.Get(war.Name);
                        UI.mItemObj[i].Name.color = GFunction.GetWarColorLv(war.Rarity);
                        UI.mItemObj[i].img.sprite = GFunction.GetColorLvIcon((byte)(war.Rarity + 1));
                        UI.mItemObj[i].itemImg.overrideSprite = GFunction.GetWarriorIcon(war.ID);
                        UI.mItemObj[i].itemImg.rectTransform.sizeDelta = new Vector2(65, 65);
                        UI.mItemObj[i].Num.text = string.Empty;


                        if (Singleton<WarriorSys>.Inst.ManPack[i] == 255)
                        {
                            UI.mItemObj[i].SelectImg.enabled = true;
                            UI.mItemObj[i].itemImg.color = GColor.Game_Color_91;
                        }
                        else
                        {
                            MaxBag++;
                            // The chosen warrior's index is copied into the payload slot.
                            SendPack[i] = Singleton<WarriorSys>.Inst.ManPack[i];
                            UI.mItemObj[i].itemImg.color = Color.white;
                            UI.mItemObj[i].SelectImg.enabled = false;
                        }

                    }
                }
                else
                {
                    UI.mItemObj[i].SelectImg.enabled = false;
                    UI.mItemObj[i].itemImg.enabled = true;
                    UI.mItemObj[i].img.sprite = GFunction.GetColorLvIcon(0);
                    UI.mItemObj[i].itemImg.overrideSprite = MonoSingleton<UGUIManager>.Inst.GetSprite(GConst.ITEM_LOCK_ICON);
                    UI.mItemObj[i].itemImg.rectTransform.sizeDelta = new Vector2(80, 80);
                    UI.mItemObj[i].Name.text = string.Empty;
                    UI.mItemObj[i].Num.text = string.Empty;
                }

            }



            if (GFunction.GetWarriorOfficePayCoin(man.Officer) <= Singleton<GPlayerData>.Inst.Money)
            {
                CostCoin.color = GColor.Game_Color_21;
            }
            else
            {
                CostCoin.color = GColor.Game_Color_31;
            }
            CostCoin.text = GFunction.GetWarriorOfficePayCoin(man.Officer).ToString();

            mDot.SetActive(Singleton<WarriorSys>.Inst.GetWarriorRankUpResult(nowID, true));

            // The button is enabled only when all four slots are met and the coin cost is
            // affordable; otherwise the red dot is also hidden.
            if (MaxBag == 4 && GFunction.GetWarriorOfficePayCoin(man.Officer) <= Singleton<GPlayerData>.Inst.Money)
            {
                mItemCheak = true;
                mUpdateBtn.interactable = true;
                mUpdateBtn.gameObject.GetComponent<Image>().sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("but02");
            }
            else
            {
                mDot.SetActive(false);
                mItemCheak = false;
                mUpdateBtn.interactable = false;
                mUpdateBtn.gameObject.GetComponent<Image>().sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("but04");
            }
            UI.ShowModel(nowID);

        }

        /// <summary>
        /// 點選武將選擇
        /// </summary>
        private void ClickSelectBtn(byte pos)
        {
            nowID = UI.GetNowManID();
            UI.mLastSelectManIdx = nowID;
            MonoSingleton<UGUIManager>.Inst.LastPage();
            MonoSingleton<UGUIManager>.Inst.NextPage(UI_TYPE.UI016, 4, nowID, pos);
            UI.isUI016CallBack = true;
        }
        /// <summary>
        /// 檢查技能
        /// </summary>
        /// <returns></returns>
        private bool CheckSkill()
        {
            sSkillType sSkillType;
            sSaveMan sSaveMan;
            sSaveMan = new sSaveMan();
            bool isOK = true;
            for (int i = 0; i < 4; i++)
            {
                sSaveMan = Singleton<GPlayerData>.Inst.GetWarrior((Singleton<WarriorSys>.Inst.ManPack[i]));
                if (sSaveMan.SkillAy != null)
                {
                    for (int j = 0; j < sSaveMan.SkillAy.Length; j++)
                    {
                        if (sSaveMan.SkillAy[j].Id == 0 || i == 0 || i == 1)
                        {
                            isOK = true;
                        }
                        sSkillType = Singleton<GData>.Inst.GetSkillData(sSaveMan.SkillAy[j].Id);
                        if (sSkillType.Kind == 2)
                        {
                            isOK = false;
                        }
                    }
                }
            }
            return isOK;
        }

        /// <summary>
        /// 發送4_26
        /// </summary>
        private void Send4_26(GameObject obj, int num)
        {
            if (mItemCheak)
            {
                sSaveMan sSaveMan = Singleton<GPlayerData>.Inst.GetWarrior(nowID);
                sSaveMan sSaveManPlayer = Singleton<GPlayerData>.Inst.GetWarrior((byte)0);
                sWarriorType sWarriorType = Singleton<GData>.Inst.GetWarriorData(sSaveMan.ID);
                sRankType Ranklimit;
                Ranklimit = new sRankType();
                Ranklimit = Singleton<GData>.Inst.GetRankData(GFunction.GetWarRank(sWarriorType.Job, (byte)(sSaveMan.Officer + 1), (nowID == 0)));
                oldManTemp = Singleton<GPlayerData>.Inst.CountManTemp(nowID, sSaveMan);
                oldPower = Singleton<GPlayerData>.Inst.GetTotalBattlePoint(nowID, oldManTemp);
                D.log("武將舊戰力 :" + oldPower);
                if (Ranklimit.Lvlimit > Singleton<GPlayerData>.Inst.Lv)
                {
                    Singleton<GMessage>.Inst.ShowMessage(EMessageType.Attention, GText.Get(68738) + Ranklimit.Lvlimit);
                    return;
                }
                //玩家需要比任用官職高一階
                if (Ranklimit.OfficeLevel > Singleton<GData>.Inst.GetRankData(GFunction.GetWarRank(sWarriorType.Job, sSaveManPlayer.Officer, true)).OfficeLevel &&
                    !Singleton<WarriorSys>.Inst.IsPlayer(nowID))
                {
                    Singleton<GMessage>.Inst.ShowMessage(EMessageType.Attention, string.Format(GText.Get(68737), GFunction.GetRankLvStr(Ranklimit.OfficeLevel)));
                    return;
                }
                TPacket.PushByte(UI.GetNowManID());
                for (byte i = 0; i < 4; i++)
                {
                    TPacket.PushByte(SendPack[i]);
                }
                GSocket.SendMsg(4, 26, true);
                D.log("協定發送:" + UI.GetNowManID());
            }
            else
            {
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Attention, GText.Get(68722));
            }


        }
        /// <summary>
        /// Result code 1 clears the picks, shows the success page and redraws the page. Codes 2 and
        /// 3 have their own messages, 4 and 5 share one, and any other code is ignored.
        /// </summary>
        public void Rcv_4_26(byte re)
        {
            D.log("4_26:" + re);
            switch (re)
            {
                case 1:
                    UI.ClearSelectManIdx();
                    Open_Success(nowID);
                    RefreshUI();
                    break;
                case 2:
                    Singleton<GMessage>.Inst.ShowMessage(EMessageType.Attention, GText.Get(68734));
                    break;
                case 3:
                    Singleton<GMessage>.Inst.ShowMessage(EMessageType.Attention, GText.Get(68735));
                    break;
                case 4:
                    Singleton<GMessage>.Inst.ShowMessage(EMessageType.Attention, GText.Get(68736));
                    break;
                case 5:
                    Singleton<GMessage>.Inst.ShowMessage(EMessageType.Attention, GText.Get(68736));
                    break;
            }

        }


        /// <summary>
        /// Raises the warrior's Officer by one in local data and saves it, then recomputes stats
        /// and power. Each non-zero property of the new rank gets an old/new pair; kind 37 rows
        /// compare kind 9 values instead. It loads the model under the success page's
        /// Unit/Model_Position and starts effects 26 and 52, whose handles the outer CloseSuccess
        /// returns.
        /// </summary>
        private void Open_Success(byte idx)
        {
            sSaveMan sSaveMan = Singleton<GPlayerData>.Inst.GetWarrior(nowID);
            sSaveMan.Officer++;
            sRankType Ranklimit = Singleton<GData>.Inst.GetRankData(GFunction.GetWarRank(war.Job, sSaveMan.Officer, mNowManIdx == 0));
            Singleton<GPlayerData>.Inst.SetWarrior(nowID, sSaveMan, true);
            sManTemp NewTemp = Singleton<GPlayerData>.Inst.CountManTemp(nowID, sSaveMan);
            newPower = Singleton<GPlayerData>.Inst.GetTotalBattlePoint(nowID, NewTemp);




            UI.PnlGetText.text = string.Format(GText.Get(20845), GText.Get(Ranklimit.StringNum));


            for (int i = 0; i < 3; i++)
            {
                if (Ranklimit.Prop[i].Kind != 0)
                {
                    int GetNumber = GFunction.GetManKindValue(Ranklimit.Prop[i].Kind, NewTemp);
                    if (Ranklimit.Prop[i].Kind == 37)
                    {
                        UpAtrText[i].text = GFunction.ItemEffect(9);
                        UpValueOld[i].text = GFunction.GetManKindValue(9, oldManTemp).ToString();
                        UpValueNew[i].text = GFunction.GetManKindValue(9, NewTemp).ToString();
                    }
                    else
                    {
                        UpAtrText[i].text = GFunction.ItemEffect(Ranklimit.Prop[i].Kind);
                        UpValueOld[i].text = GFunction.GetManKindValue(Ranklimit.Prop[i].Kind, oldManTemp).ToString();
                        UpValueNew[i].text = GetNumber.ToString();
                    }

                }
            }

            var effecttransform = UI.SuccessPage.transform.Find("Unit").Find("Model_Position");
            ShowModel(idx, effecttransform);

            UI.SuccessPage.SetActive(true);
            UI.mhEffect[0] = MonoSingleton<EffectSys>.Inst.Play(EShowParticle.UI, 26, true, UI.mEffectObj[0].transform);
            UI.mhEffect[1] = MonoSingleton<EffectSys>.Inst.Play(EShowParticle.UI, 52, true, UI.mEffectObj[1].transform);
        }
        /// <summary>
        /// Loads the warrior into render slot 9, apart from the list's slots 0 to 2, at the given
        /// transform; the fallback rules match the outer ShowModel. EndLoadModel then plays the
        /// victory animation.
        /// </summary>
        private void ShowModel(byte manIdx, Transform trans)
        {
            sSaveMan war = Singleton<GPlayerData>.Inst.GetWarrior(manIdx);
            sWarriorType sWarriorType = Singleton<GData>.Inst.GetWarriorData(war.ID);

            ushort models = sWarriorType.EvoModule[war.EvoLevel.Lv - 1];

            Appearance appNew;
            if (models != 0)
            {
                appNew = new Appearance((uint)models, sWarriorType, war.EvoLevel.Lv - 1);
            }
            else
            {
                appNew = new Appearance(0, (EGender)(sWarriorType.Sex), ECareer.Warrior);
            }
            CoroutineMgr.StartCoroutineEx(RenderTextureManager.ShowModel_Complete(9, trans, appNew, this.EndLoadModel, true));
        }

        private void EndLoadModel(int idx, GameObject obj = null)
        {
            RenderTextureManager.PlayAni(idx, EPlayAniType.Victory);
        }

        /// <summary>
        /// Office level text is GText id 69500 plus the level, so level 3 reads id 69503.
        /// </summary>
        private string GetRank(byte lv)
        {
            return GText.Get(69500u + lv);
        }

        /// <summary>
        /// 關閉UI
        /// </summary>
        public void CloseUI()
        {
            MonoSingleton<UGUIManager>.Inst.ReturnToMainUI();
        }

        /// <summary>
        /// 上一頁
        /// </summary>
        public void LastUI()
        {
            MonoSingleton<UGUIManager>.Inst.LastPage();
        }
        public void UpdateFx()
        {

        }
        public void Rcv_4_27(byte kind)
        {

        }
        /// <summary>
        /// Shows the power change between the values saved in Send4_26 and Open_Success.
        /// </summary>
        public void CloseSuccess()
        {
            Singleton<ShowSys>.Inst.AddPowerStep(oldPower, newPower);
            Singleton<ShowSys>.Inst.Show();
        }

    }


    /// <summary>
    /// Star (Rank) up mode. RefeashUI compares the current and next rank's base values and fills
    /// four material slots from the next star data; some slots need bag items and some need
    /// duplicate warriors from the picker. SendUpdate optionally confirms, then SendUISell sends a
    /// consume request priced by the current rank, and Rcv_Update shows the result.
    /// </summary>
    [Serializable]
    public class WarriorStarUI : IMain, IPnlGet
    {


        public GameObject mPage;
        public Image LStarImg;
        public Image RStarImg;
        public ValueText[] LValue;
        public ValueText[] RValue;
        public Button DoBtn;
        public Image SSkillicon;
        public Text SSkillText;
        public Text SSkillName;
        public GameObject SSkillG;
        public GameObject SHideG;
        public GameObject MaxHideG;
        public Text MaxLvText;
        public Text costCoin;
        /// <summary>
        /// Counts slots that need nothing more; the button is enabled only when it reaches 4.
        /// </summary>
        private byte ckeck = 0;

        private UI022_WarriorUpgrade _mUI;
        public UI022_WarriorUpgrade UI
        {
            get
            {
                if (_mUI == null)
                {
                    _mUI = MonoSingleton<UGUIManager>.Inst.GetUIComponent(UI_TYPE.UI022) as UI022_WarriorUpgrade;
                }
                return _mUI;
            }
        }
        public byte mNowManIdx;
        public byte[] SendPack = new byte[4];
        private bool firstShow = true;
        /// <summary>
        /// One consume entry per rank from 1 to 6, indexed by Rank - 1 both for prices and for
        /// sending.
        /// </summary>
        private EUISell[] mEuisell = new EUISell[] { EUISell.Page22_Star_1, EUISell.Page22_Star_2, EUISell.Page22_Star_3, EUISell.Page22_Star_4, EUISell.Page22_Star_5, EUISell.Page22_Star_6 };
        /// <summary>
        /// Prices for the six entries, filled asynchronously by the query in InitData; until that
        /// reply arrives they stay 0.
        /// </summary>
        private uint[] CostVaule = new uint[6];
        /// <summary>
        /// Clears picks on first show. It rebinds the action button and, unless returning from the
        /// picker, clears picks and scrolls to a candidate. It then queries all six star prices
        /// without a blocking flag and logs a warning on failure.
        /// </summary>
        public void InitData()
        {
            if (firstShow)
            {
                firstShow = false;
                UI.ClearSelectManIdx();
            }
            UI.mPropPage.SetActive(true);
            UI.ItemGroup.SetActive(true);
            DoBtn.onClick.RemoveAllListeners();
            DoBtn.onClick.AddListener(() => { SendUpdate(); });
            if (!UI.isUI016CallBack)
            {
                UI.ClearSelectManIdx();
                UI.MoveToCanUpWarrior();
            }
            else
            {
                UI.isUI016CallBack = false;
            }
            Singleton<UIConsumeSys>.Inst.Send_UIQuery(mEuisell, (bool success, EUISell[] id) =>
           {
               if (!success)
               {
                   D.warn("獲取介消失敗");
                   return;
               }
               else
               {
                   for (int i = 0; i < id.Length; i++)
                   {
                       CostVaule[i] = Singleton<UIConsumeSys>.Inst.GetUIConsumerNextPrice(id[i]);
                   }
               }
           }, false);
        }


        public void OnCange()
        {
            RefeashUI();
        }

        /// <summary>
        /// Redraws the page for the current role. Switching warriors clears the picks, and ckeck is
        /// recounted from 0. Both sides' star sprites are "bk25" plus the rank, and base values are
        /// shown for the current rank and for the next rank, capped at the rarity's maximum.
        /// </summary>
        private void RefeashUI()
        {
            byte NowManIdx = Singleton<WarriorSys>.Inst.GetRoleInfoNowIdx();
            //切換武將清除所選武將
            if (mNowManIdx != NowManIdx)
            {
                UI.ClearSelectManIdx();
            }
            mNowManIdx = NowManIdx;
            ckeck = 0;
            sSaveMan sSaveMan = Singleton<GPlayerData>.Inst.GetWarrior(UI.mNowManIdx);
            sWarriorType NowInfo = Singleton<GData>.Inst.GetWarriorData(sSaveMan.ID);


            LStarImg.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk25" + sSaveMan.Rank);
            sManTemp mManTemp;
            mManTemp = new sManTemp();
            sAddTemp AddTemp;
            AddTemp = new sAddTemp();

            GCalculate.CountTotalBaseValue(ref mManTemp, AddTemp, sSaveMan);
            LValue[0].Value.text = mManTemp.BaseValue.STR.ToString();
            LValue[1].Value.text = mManTemp.BaseValue.INT.ToString();
            LValue[2].Value.text = mManTemp.BaseValue.LED.ToString();
            LValue[3].Value.text = mManTemp.BaseValue.POL.ToString();
            LValue[4].Value.text = mManTemp.BaseValue.SEP.ToString();

            // Below the maximum rank the cost is CostVaule[Rank - 1], so rank 1 shows the first
            // price.
            if (sSaveMan.Rank < GConst.Warrior_Max_Rank[(byte)NowInfo.Rarity])
            {
                costCoin.text = CostVaule[sSaveMan.Rank - 1].ToString();
            }

            sManTemp mManTempNext;
            mManTempNext = new sManTemp();
            sSaveMan mNextMan = sSaveMan;
            if (mNextMan.Rank < GConst.Warrior_Max_Rank[(byte)NowInfo.Rarity])
            {
                mNextMan.Rank++;
            }
            GCalculate.CountTotalBaseValue(ref mManTempNext, AddTemp, mNextMan);
            RValue[0].Value.text = mManTempNext.BaseValue.STR.ToString();
            RValue[1].Value.text = mManTempNext.BaseValue.INT.ToString();
            RValue[2].Value.text = mManTempNext.BaseValue.LED.ToString();
            RValue[3].Value.text = mManTempNext.BaseValue.POL.ToString();
            RValue[4].Value.text = mManTempNext.BaseValue.SEP.ToString();

            RStarImg.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk25" + mNextMan.Rank);

            sWarriorStar NextStar = Singleton<GData>.Inst.GetNextStarData(sSaveMan);

            for (byte i = 0; i < 4; i++)
            {
                Button BB = UI.mItemObj[i].itemImg.gameObject.GetComponent<Button>();
                BB.onClick.RemoveAllListeners();
                UI.mItemObj[i].mDot.SetActive(false);
                UI.mItemObj[i].StarImg.enabled = false;
                // At maximum rank, for slots whose item ID is 65535, and for index 0 with warrior
                // ID 1 or 2, the slot is blanked and still counts toward ckeck. At maximum rank
                // all four count, so ckeck reaches 4.
                if (sSaveMan.Rank == GConst.Warrior_Max_Rank[(byte)NowInfo.Rarity]
                    || NextStar.Item[i].ID == 65535
                    || (UI.mNowManIdx == 0 && (sSaveMan.ID == 1 || sSaveMan.ID == 2)))
                {
                    UI.mItemObj[i].Name.text = string.Empty;
                    UI.mItemObj[i].Num.text = string.Empty;
                    UI.mItemObj[i].SelectImg.enabled = false;
                    UI.mItemObj[i].itemImg.overrideSprite = MonoSingleton<UGUIManager>.Inst.GetSprite("Item_65532");
                    UI.mItemObj[i].img.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk044");

                    UI.mItemObj[i].itemImg.rectTransform.sizeDelta = new Vector2(70, 70);
                    UI.mItemObj[i].itemImg.color = GColor.Game_Color_0;
                    ckeck++;
                    continue;
                }
                // Item ID 0 marks a warrior slot filled from the picker.
                if (NextStar.Item[i].ID == 0)
                {
                    byte imgPos = i;
                    BB.onClick.AddListener(() => { ClickSelectBtn(imgPos); });
                    UI.mItemObj[i].Name.text = GText.Get(NowInfo.Name);
                    UI.mItemObj[i].Name.color = GFunction.GetWarColorLv(NowInfo.Rarity);
                    UI.mItemObj[i].img.sprite = GFunction.GetColorLvIcon((byte)(NowInfo.Rarity + 1));
                    UI.mItemObj[i].itemImg.overrideSprite = GFunction.GetWarriorIcon(NowInfo.ID);
                    UI.mItemObj[i].itemImg.rectTransform.sizeDelta = new Vector2(65, 65);
                    UI.mItemObj[i].Num.text = string.Empty;

                    if (Singleton<WarriorSys>.Inst.ManPack[i] == 255)
                    {
                        // The red dot appears on an empty warrior slot when at least one unused
                        // warrior with the same ID exists.
                        if (Singleton<WarriorSys>.Inst.GetWariiorNum(sSaveMan.ID, WarriorSys.ShowKind.NoUse) >= 1)
                        {
                            UI.mItemObj[i].mDot.SetActive(true);
                        }
                        UI.mItemObj[i].SelectImg.enabled = true;
                        UI.mItemObj[i].itemImg.color = GColor.Game_Color_91;
                    }
                    else
                    {
                        ckeck++;
                        SendPack[i] = Singleton<WarriorSys>.Inst.ManPack[i];
                        UI.mItemObj[i].itemImg.color = Color.white;
                        UI.mItemObj[i].SelectImg.enabled = false;
                        UI.mItemObj[i].StarImg.enabled = true;
                        // A filled slot shows the chosen warrior's own star sprite, looked up
                        // through the index just stored in SendPack.
                        UI.mItemObj[i].StarImg.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk25" + Singleton<GPlayerData>.Inst.GetWarrior(SendPack[i]).Rank);
                    }
                }
                else
                {
                    sItemType NextItemType = Singleton<GData>.Inst.GetItemType(NextStar.Item[i].ID);
                    Color aColor;
                    if (GFunction.GetBagItemTotalNum(NextItemType.ID) >= NextStar.Item[i].Num)
                    {
                        aColor = GColor.Game_Color_1;
                        ckeck++;
                    }
                    else
                    {
                        aColor = GColor.FontRed;
                    }
                    ushort ItmeIdTemp = NextItemType.ID;
                    BB.onClick.AddListener(() => { GFunction.ItemHint(ItmeIdTemp); });
                    UI.mItemObj[i].Name.text = GText.Get(NextItemType.Name);
                    UI.mItemObj[i].Name.color = GColor.GetColorLv(NextItemType.ColorLv);
                    UI.mItemObj[i].itemImg.overrideSprite = GFunction.GetItemIcon(NextItemType.ID);
                    UI.mItemObj[i].itemImg.rectTransform.sizeDelta = new Vector2(70, 70);
                    UI.mItemObj[i].itemImg.color = Color.white;
                    UI.mItemObj[i].SelectImg.enabled = false;
                    UI.mItemObj[i].img.sprite = GFunction.GetColorLvIcon(NextItemType.ColorLv);
                    UI.mItemObj[i].Num.text = GText.ColorText(GFunction.GetBagItemTotalNum(NextItemType.ID).ToString(), aColor) + "/" + NextStar.Item[i].Num;
                }


            }

            if (ckeck < 4)
            {
                DoBtn.transform.GetComponent<Image>().sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("but04");
                DoBtn.interactable = false;
            }
            else
            {
                DoBtn.transform.GetComponent<Image>().sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("but02");
                DoBtn.interactable = true;
            }

            // The max-level text replaces the upgrade controls at maximum rank or for index 0 with
            // warrior ID 1 or 2.
            if (sSaveMan.Rank == GConst.Warrior_Max_Rank[(byte)NowInfo.Rarity]
                || (UI.mNowManIdx == 0 && (sSaveMan.ID == 1 || sSaveMan.ID == 2)))
            {
                MaxHideG.SetActive(false);
                MaxLvText.gameObject.SetActive(true);
            }
            else
            {
                MaxHideG.SetActive(true);
                MaxLvText.gameObject.SetActive(false);
            }
            UI.ShowModel(UI.mNowManIdx);
        }

        /// <summary>
        /// Filters the warrior list for this warrior. If nothing is left, it shows a message and
        /// restores the full list; otherwise it opens the UI016 picker in mode 6 for the given slot
        /// and sets the callback flag.
        /// </summary>
        private void ClickSelectBtn(byte pos)
        {
            UI.mLastSelectManIdx = UI.mNowManIdx;
            Singleton<WarriorSys>.Inst.UpdateWarriorList(UI.mNowManIdx, WarriorSys.ShowAptKind.All);
            if (Singleton<WarriorSys>.Inst.GetWarriorDataCount() == 0)
            {
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Attention, GText.Get(21604));
                Singleton<WarriorSys>.Inst.UpdateWarriorList(WarriorSys.ShowAptKind.All, WarriorSys.ShowKind.All, WarriorSys.OutListKind.Normal, false);
            }
            else
            {
                MonoSingleton<UGUIManager>.Inst.NextPage(UI_TYPE.UI016, 6, UI.mNowManIdx, pos);
                UI.isUI016CallBack = true;
            }
        }
        public void SetWarriorSelect(byte Idx)
        {
            Singleton<WarriorSys>.Inst.UpdateWarriorList(WarriorSys.ShowAptKind.All, WarriorSys.ShowKind.All, WarriorSys.OutListKind.Normal, false);
            MonoSingleton<UGUIManager>.Inst.LastPage();
        }
        /// <summary>
        /// Looks at the pack warrior at ManPackPos. If its Rank is above its Rarity + 1 (for
        /// example Rarity 2 and Rank 4), a confirm box runs before sending; otherwise the request
        /// goes out at once.
        /// </summary>
        private void SendUpdate()
        {
            sSaveMan sSaveMan = Singleton<GPlayerData>.Inst.GetWarrior(Singleton<WarriorSys>.Inst.ManPack[(int)Singleton<WarriorSys>.Inst.ManPackPos]);
            sSaveMan NowMan = Singleton<GPlayerData>.Inst.GetWarrior(UI.mNowManIdx);
            sWarriorType sWarriorType = Singleton<GData>.Inst.GetWarriorData(sSaveMan.ID);
            if (sSaveMan.Rank > sWarriorType.Rarity + 1)
            {
                string mContext = string.Empty;
                mContext += GText.Get(69746);
                Singleton<GMessage>.Inst.ShowMessageBox(GText.Get(69745), mContext,
                  null, 0,
                  null, 0,
                  string.Empty, (obj, num) =>
                   {
                       SendUISell(NowMan);
                   }, 0,
                  string.Empty);
            }
            else
            {
                SendUISell(NowMan);
            }


        }

        /// <summary>
        /// The consume entry depends on the current rank: Rank 3 uses mEuisell[2], so Rank must be
        /// between 1 and 6. The payload is the warrior index followed by the four ManPack bytes,
        /// and Rcv_Update handles the reply.
        /// </summary>
        private void SendUISell(sSaveMan man)
        {
            Singleton<UIConsumeSys>.Inst.Send_UIQuery(mEuisell[man.Rank - 1], (bool success, EUISell[] id) =>
            {
                if (success)
                {
                    TPacket.PushByte(UI.mNowManIdx);
                    for (byte i = 0; i < 4; i++)
                    {
                        TPacket.PushByte(Singleton<WarriorSys>.Inst.ManPack[i]);
                    }
                    TPacket.SendBufToTemp();
                    Singleton<UIConsumeSys>.Inst.Send_UIConsume(id[0], TPacket.TempBuf, Rcv_Update, (ushort)0);
                }
            }, true, (ushort)0);
        }
        /// <summary>
        /// On success the rank is raised and the success page shown before the picks are cleared
        /// and the page redrawn, so the redraw reads the new rank.
        /// </summary>
        private void Rcv_Update(bool success, EUISell id)
        {
            if (success)
            {
                D.log("成功");
                OpenSuccess();
                UI.ClearSelectManIdx();
                RefeashUI();
            }
            else
            {
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Attention, GText.Get(980068));
            }
        }

        public void UpdateFx()
        {

        }
        public void LastUI()
        {
            MonoSingleton<UGUIManager>.Inst.LastPage();
        }
        public void CloseUI()
        {
            MonoSingleton<UGUIManager>.Inst.ReturnToMainUI();
        }

        /// <summary>
        /// Raises Rank by one in local data and saves it. It sets the result text, loads the model
        /// into the success page and starts effects 51 and 52 for the outer CloseSuccess to return.
        /// For ranks 4 to 6 on non-zero indices, it shows the skill at SkillAy[Rank - 2], so rank 5
        /// shows SkillAy[3].
        /// </summary>
        public void OpenSuccess()
        {
            sSaveMan sSaveMan = Singleton<GPlayerData>.Inst.GetWarrior(UI.mNowManIdx);
            sWarriorType sWarriorType = Singleton<GData>.Inst.GetWarriorData(sSaveMan.ID);


            sSaveMan.Rank++;
            Singleton<GPlayerData>.Inst.SetWarrior(UI.mNowManIdx, sSaveMan, true);

            UI.PnlGetText.text = String.Format(GText.Get(21582), GText.Get(sWarriorType.Name), sSaveMan.Rank);
            var effecttransform = UI.SuccessPage.transform.Find("Unit").Find("Model_Position");
            ShowModel(UI.mNowManIdx, effecttransform);

            UI.SuccessPage.SetActive(true);
            UI.mhEffect[0] = MonoSingleton<EffectSys>.Inst.Play(EShowParticle.UI, 51, true, UI.mEffectObj[0].transform);

            UI.mhEffect[1] = MonoSingleton<EffectSys>.Inst.Play(EShowParticle.UI, 52, true, UI.mEffectObj[1].transform);

            if (sSaveMan.Rank == 4 || sSaveMan.Rank == 5 || sSaveMan.Rank == 6)
            {
                if (UI.mNowManIdx != 0)
                {
                    SHideG.SetActive(true);
                    sSkillType sSkillType = Singleton<GData>.Inst.GetSkillData(sSaveMan.SkillAy[sSaveMan.Rank - 2].Id);
                    SSkillicon.sprite = GFunction.GetSkillIcon(sSkillType.Icon);
                    SSkillName.text = GText.Get(sSkillType.Name);
                    SSkillText.text = Singleton<WarriorSys>.Inst.GetSkillInfoStr(sSkillType.ID, 1);
                }
                else
                {
                    SHideG.SetActive(false);
                    SSkillicon.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("Item_65532");
                    SSkillText.text = GText.Get(21603);
                }
            }
            else
            {
                SHideG.SetActive(false);
                SSkillicon.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("Item_65532");
                SSkillText.text = GText.Get(21603);

            }
        }
        /// <summary>
        /// Same model selection as the office handler, loaded into render slot 9 at the given
        /// transform.
        /// </summary>
        private void ShowModel(byte manIdx, Transform trans)
        {
            sSaveMan war = Singleton<GPlayerData>.Inst.GetWarrior(manIdx);
            sWarriorType sWarriorType = Singleton<GData>.Inst.GetWarriorData(war.ID);

            ushort models = sWarriorType.EvoModule[war.EvoLevel.Lv - 1];

            Appearance appNew;
            if (models != 0)
            {
                appNew = new Appearance((uint)models, sWarriorType, war.EvoLevel.Lv - 1);
            }
            else
            {
                appNew = new Appearance(0, (EGender)(sWarriorType.Sex), ECareer.Warrior);
            }
            CoroutineMgr.StartCoroutineEx(RenderTextureManager.ShowModel_Complete(9, trans, appNew, this.EndLoadModel, true));
        }

        private void EndLoadModel(int idx, GameObject obj = null)
        {
            RenderTextureManager.PlayAni(idx, EPlayAniType.Victory);
        }

        public void CloseSuccess()
        {

        }
    }
    /// <summary>
    /// Contract SwitchUI relies on: every mode supplies navigation, initialisation, a
    /// selection-change refresh and a per-frame tick, even if empty.
    /// </summary>
    public interface IMain
    {
        void LastUI();
        void CloseUI();
        void InitData();
        void OnCange();
        void UpdateFx();

    }

    /// <summary>
    /// Implemented by the office and star handlers.
    /// </summary>
    public interface IPnlGet
    {

        void CloseSuccess();
    }
    /// <summary>
    /// One material slot: frame, icon, pick-needed marker, count, name, red dot and star badge.
    /// </summary>
    [Serializable]
    public struct ItemObj
    {

        public Image img;
        public Image itemImg;
        public Image SelectImg;
        public Text Num;
        public Text Name;
        public GameObject mDot;
        public Image StarImg;

    }

    /// <summary>
    /// Pairs a value label with its attribute label; some panels write only Value.
    /// </summary>
    [Serializable]
    public struct ValueText
    {



        public Text Value;
        public Text Attr;

    }


}
