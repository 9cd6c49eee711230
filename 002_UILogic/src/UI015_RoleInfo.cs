/*
 * Drives a character-info screen: a scrolling list of warriors on the left, and on the right three
 * pages (stats, skills, ties) for the selected warrior. When the list position changes,
 * SetRightData turns it into a warrior index, ResetManTemp rebuilds the cached mManTemp from
 * player data, pending equipment, ties, held-skill levels and quick-level plans, and SetPage
 * redraws the chosen page from that cache. A skill upgrade is first shown locally: holding a
 * level-up button raises mFakeSkillCount on a timer in Update, and releasing sends the whole count
 * in one packet. Quick level-up plans skill and warrior levels against money and pooled
 * experience, stores the plan in mSkillUpTempAy and mManLvTemp, asks for confirmation, then sends
 * the level-up request followed by the skill packets. mNowManIdx, mManTemp, mFakeSkillCount and
 * mState are read by most methods, so the code recomputes mManTemp before each redraw that follows
 * a change of warrior or equipment.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI015_RoleInfo : BaseUGUI
{
    /// <summary>
    /// One floating text line for a changed stat, holding its text and color; SetEquipShowStr
    /// builds these into mEquipShowList and EquipChangeShow plays them.
    /// </summary>
    public struct EquipShowUint
    {
        public string Str;
        public Color Color;
    }

    /// <summary>
    /// Red dot on the stats page, switched by UpdateRoleData from WarriorSys.GetWarriorDot.
    /// </summary>
    public GameObject mDot;
    /// <summary>
    /// Dot on the skill tab, switched by UpdateSkillDot when any skill of the current warrior can
    /// still be raised.
    /// </summary>
    public GameObject mSkillDot;

    /// <summary>
    /// Balance shown on the skill page: skill points when warrior index 0 is selected, money for
    /// every other index (see UpdatePlayerMoney).
    /// </summary>
    public Text mPlayerMoney;
    public Image mPlayerMoneyIcon;

    /// <summary>
    /// Components are given on a 0-255 scale and divided by 255 to reach Unity's 0-1 color range;
    /// the integer components convert to float implicitly.
    /// </summary>
    private Color EQUIP_ADD_COLOR = new Color(146f, 231f, 63, 255) / 255f;
    private Color TIES_INFO_GRAY = new Color(86f, 86f, 86f, 255f) / 255f;

    /// <summary>
    /// Tab group for the three pages; OnShow fires its click event with the starting page so the
    /// tab highlight matches mNowPage.
    /// </summary>
    public MultiGroupManager mTagGroup;
    public Text mExpKindText;
    public Image mJobImage;

    /// <summary>
    /// Levels added locally to the skill at WarriorSys.NowUpSkillIdx while its button is held and
    /// not yet sent; SetPage, OnShow and the End state reset it to zero.
    /// </summary>
    public ushort mFakeSkillCount = 0;
    /// <summary>
    /// Countdown in seconds until the next automatic level step while a skill button is held;
    /// reloaded from SKILLUP_TIMECOUNT after each step.
    /// </summary>
    public float mTimeCount = 0f;
    private Color Skill_TextColor;
    private Color Skill_BackGroundColor;
    /// <summary>
    /// 圖的比較有特殊所以沒塞成隱藏度越來越低 而是綠的變暗
    /// </summary>
    public static readonly Color TIES_GRAY = new Color(223f, 223f, 223f, 255f) / 255f;
    /// <summary>
    /// Background of an active tie's name in SetTiesTexColor.
    /// </summary>
    public static readonly Color TIES_GREEN = new Color(92f, 255f, 113f, 255f) / 255f;
    /// <summary>
    /// 連計算檔
    /// </summary>
    private byte mNowManIdx = 0;
    /// <summary>
    /// 連計算檔
    /// </summary>
    private sManTemp mManTemp;

    /// <summary>
    /// Anchor whose local position places the stat-change texts queued by EquipChangeShow.
    /// </summary>
    public GameObject mSetEffectPoint;
    /// <summary>
    /// Set just before an equipment change; the next ResetManTemp plays the stat-difference and
    /// power animation once and clears it.
    /// </summary>
    private bool mIsOpenEquip = false;
    /// <summary>
    /// Set when a skill level step is shown; the next ResetManTemp plays the particle on that skill
    /// icon and the power animation, then clears it.
    /// </summary>
    private bool mIsSkillShow = false;
    /// <summary>
    /// Set by SendCanUpSkill so the following ResetManTemp shows the power change of a quick
    /// level-up once.
    /// </summary>
    private bool mIsQuickLvUpShow = false;
    /// <summary>
    /// Rebuilt on every EquipChangeShow call; entries exist only for stats whose value changed.
    /// </summary>
    public List<EquipShowUint> mEquipShowList = new List<EquipShowUint>();
    /// <summary>
    /// The ten slot arrays below share the slot index used for mManTemp.ItemAy; slots 8 and 9 get
    /// no dot in UpdateEquip and are ignored by OpenEquipUI.
    /// </summary>
    [SerializeField]
    public Image[] mItemIcon = new Image[10];
    [SerializeField]
    public Image[] mItemApt = new Image[10];
    [SerializeField]
    public GameObject[] mItemDot = new GameObject[10];
    [SerializeField]
    public Text[] mItemLv = new Text[10];
    [SerializeField]
    public Image[] mItemStar = new Image[10];
    /// <summary>
    /// One entry per skill slot, indexed like the warrior's SkillAy and like the S01-S05 button
    /// names read in DoClickSkillLvUpBtn.
    /// </summary>
    [SerializeField]
    private SkillIconInfo[] mSkillIconInfo = new SkillIconInfo[5];
    /// <summary>
    /// Indexed by skill slot; SetSkillUpShow reads the local position of the entry to place the
    /// level-up text.
    /// </summary>
    [SerializeField]
    public Transform[] mSkillShowPoint;
    /// <summary>
    /// Three anchors, filled by SetData from count % 3 and chosen by ShowModel from the list item
    /// number % 3.
    /// </summary>
    public Transform[] mModelPoint = null;    // 三個英雄模型的位置
    /// <summary>
    /// Per model anchor, the set of pet anchors; ShowPetModel takes entry 0 or 1 from it depending
    /// on the pet type.
    /// </summary>
    public Transform[][] mPetModelPoint = null;    // 三個英雄模型的位置
    public Text mNameText;
    public Image mStarImage;
    public RawImage mLight;
    public Text mWeaponName;
    [SerializeField]
    private InfiniteScrollSys mScrollSys;
    [SerializeField]
    private ScrollRect mScrollRect;
    [SerializeField]
    private sPetIcon mPetIcon;
    [SerializeField]
    private GameObject mPetDot;
    /// <summary>
    /// PAGE_BTN is a constant, so it can size this array even though it is declared on the next
    /// line.
    /// </summary>
    public Button[] mPageButton = new Button[PAGE_BTN];
    public const int PAGE_BTN = 3;
    /// <summary>
    /// Current page: 0 stats, 1 skills, 2 ties, as switched in UpdatePageObj and UpdatePageInfo.
    /// </summary>
    private byte mNowPage;
    public GameObject mInfoPageObj;
    public GameObject mSkillPageObj;
    public GameObject mTiesPageObj;
    public RawImage mLightImage;
    [SerializeField]
    public ValueText[] mValueTextAy;
    public Text mRankText;
    public Text mRankLv;
    public Text mLevelText;
    public Text mExpText;
    public Image mExpSpr;
    public Text mBattlePoint;
    public Text mCharText;
    public GameObject mValuePanel;
    /// <summary>
    /// Starting Y of the value panel, recorded in OnLoadComplete and restored by ResetValuePanelPos
    /// each time the screen is shown.
    /// </summary>
    private float mValuePanelPosY;
    public Text mInfoTitleLab;
    /// <summary>
    /// List item number that was last drawn; OnShow sets it to -1 so the next SetRightData redraws
    /// even for the same item.
    /// </summary>
    public int mUpdateRightFlag = 0;
    public int mNowChooseSkill = 0;
    [SerializeField]
    public TiesText[] mTiesInfoText;
    public GameObject mTiesInfoObj;
    public GameObject mSoulInfoObj;
    public GameObject mTiesDot;
    public Button mLvUpBtn;
    public Text mManLifeText;
    private bool mIsShow = true;
    /// <summary>
    /// Planned level increments per skill slot from quick level-up; ResetManTemp and
    /// UpdateQuickSkillData add them to the shown levels, and SendCanUpSkill replaces the array
    /// with an empty one after sending.
    /// </summary>
    public ushort[] mSkillUpTempAy;
    /// <summary>
    /// Planned warrior level increments counted by ClickQuickLvUpBtn and reset to 0 once the skill
    /// packets are sent.
    /// </summary>
    public byte mManLvTemp;
    /// <summary>
    /// Hold-to-upgrade state: Idel until a button press moves it to Doing, WaitSend after release
    /// and sending, End after SendSkillUpSucess, then back to Idel on the next Update with the fake
    /// count cleared.
    /// </summary>
    public CountState mState;
    /// <summary>
    /// Seconds between automatic level steps while a skill button stays held.
    /// </summary>
    private float SKILLUP_TIMECOUNT = 0.25f;
    /// <summary>
    /// Scratch warrior record refilled by Update before every held-button step check.
    /// </summary>
    public sSaveMan mSaveManTemp;
    /// <summary>
    /// Money left after a confirmed quick level-up plan, kept between the confirmation callback and
    /// LvUpSucess so SendCanUpSkill can apply it.
    /// </summary>
    public uint mBothUpMoneyTemp;

    /// <summary>
    /// Allocates three model anchors and three pet anchor arrays of four, and records the panel Y
    /// before any show or SetData call uses them.
    /// </summary>
    protected override void OnLoadComplete()
    {
        mModelPoint = new Transform[3];
        mValuePanelPosY = mValuePanel.transform.localPosition.y;
        mPetModelPoint = new Transform[3][];

        for (int i = 0; i < mPetModelPoint.Length; i++)
        {
            mPetModelPoint[i] = new Transform[4];
        }
    }

    /// <summary>
    /// Recomputes the stats of the current warrior from mManTemp and the player's count info, then
    /// logs each stat as "label : computed : given" against manTemp2 so the two calculations can be
    /// compared.
    /// </summary>
    public void ShowTestValue(sManTemp manTemp2)
    {
        sManTemp manTemp1 = mManTemp;
        manTemp1 = GCalculate.CountManTemp(Singleton<GPlayerData>.Inst.GetWarrior(mNowManIdx), manTemp1, Singleton<GPlayerData>.Inst.GetNowCountInfo(mNowManIdx));
        D.log("武力 : " + manTemp1.BaseValue.STR + " : " + manTemp2.BaseValue.STR);
        D.log("智力 : " + manTemp1.BaseValue.INT + " : " + manTemp2.BaseValue.INT);
        D.log("統御 : " + manTemp1.BaseValue.LED + " : " + manTemp2.BaseValue.LED);
        D.log("內政 : " + manTemp1.BaseValue.POL + " : " + manTemp2.BaseValue.POL);
        D.log("速度 : " + manTemp1.BaseValue.SEP + " : " + manTemp2.BaseValue.SEP);
        D.log("物理攻擊 : " + manTemp1.BatAttr.Attack + " : " + manTemp2.BatAttr.Attack);
        D.log("術法攻擊 : " + manTemp1.BatAttr.MagicAtk + " : " + manTemp2.BatAttr.MagicAtk);
        D.log("治療量 : " + manTemp1.BatAttr.Heal + " : " + manTemp2.BatAttr.Heal);
        D.log("血量 : " + manTemp1.BatAttr.Hp + " : " + manTemp2.BatAttr.Hp);
        D.log("防禦 : " + manTemp1.BatAttr.Defense + " : " + manTemp2.BatAttr.Defense);
        D.log("速度 : " + manTemp1.BatAttr.Speed + " : " + manTemp2.BatAttr.Speed);
        D.log("命中 : " + manTemp1.BatAttr.Hit + " : " + manTemp2.BatAttr.Hit);
        D.log("閃避 : " + manTemp1.BatAttr.Dodge + " : " + manTemp2.BatAttr.Dodge);
        D.log("反擊率 : " + manTemp1.BatAttr.AtkBack + " : " + manTemp2.BatAttr.AtkBack);
        D.log("守護率 : " + manTemp1.BatAttr.Guard + " : " + manTemp2.BatAttr.Guard);
        D.log("守護減傷 : " + manTemp1.BatAttr.GuardValue + " : " + manTemp2.BatAttr.GuardValue);
        D.log("增傷 : " + manTemp1.BatAttr.IncDamage + " : " + manTemp2.BatAttr.IncDamage);
        D.log("減傷 : " + manTemp1.BatAttr.DecDamage + " : " + manTemp2.BatAttr.DecDamage);
        D.log("狀態命中 : " + manTemp1.BatAttr.BuffHit + " : " + manTemp2.BatAttr.BuffHit);
        D.log("狀態抗性 : " + manTemp1.BatAttr.BuffDodge + " : " + manTemp2.BatAttr.BuffDodge);
        D.log("破甲值 : " + manTemp1.BatAttr.BreakValue + " : " + manTemp2.BatAttr.BreakValue);
        D.log("破甲增傷 : " + manTemp1.BatAttr.BreakAdd + " : " + manTemp2.BatAttr.BreakAdd);
        D.log("護甲值 : " + manTemp1.BatAttr.ArmorValue + " : " + manTemp2.BatAttr.ArmorValue);
        D.log("抵擋減傷 : " + manTemp1.BatAttr.ArmorDec + " : " + manTemp2.BatAttr.ArmorDec);
        D.log("士氣累積 : " + manTemp1.BatAttr.SpAdd + " : " + manTemp2.BatAttr.SpAdd);
        D.log("初始行動力 : " + manTemp1.BatAttr.InitAction + " : " + manTemp2.BatAttr.InitAction);
        D.log("戰力值 : " + manTemp1.BattlePoint + " : " + manTemp2.BattlePoint);
    }

    /// <summary>
    /// 初始化model位置
    /// </summary>
    /// <param name="unit">位置點們</param>

    public void SetData(int count, ref RoleInfoUnit.SRoleInfoUnit unit)
    {
        // Counts outside 0..254 are ignored; the value is later cast to ushort for the lookup.
        if (count < 0 || count >= 255)
            return;
        // -1 means no warrior has this count, so no anchor is stored.
        int warIdx = Singleton<WarriorSys>.Inst.GetWarriorDataIdx((ushort)count);
        if (warIdx == -1)
            return;
        // Three anchors are reused in turn: count 4 gives location 1, count 5 gives location 2,
        // count 6 wraps back to 0.
        int locationIdx = count % 3;

        // Unity's bool conversion on a Transform keeps the first position stored for a location;
        // later calls leave it, while the pet anchors on the next step are replaced on every call.
        if (!mModelPoint[locationIdx])
            mModelPoint[locationIdx] = unit.Position;

        mPetModelPoint[locationIdx] = unit.PositionPetAy;
    }

    /// <summary>
    /// 設定右邊該顯示的資料
    /// </summary>
    private void SetRightData()
    {
        // Redraws only when the list has moved to a different item than mUpdateRightFlag holds.
        int update = mScrollSys.NowItemNo();
        if (update != mUpdateRightFlag)
        {
            // A negative data index leaves mUpdateRightFlag unchanged, so the same item is tried
            // again on the next call.
            int idx = Singleton<WarriorSys>.Inst.GetWarriorDataIdx((byte)update);
            if (idx < 0)
                return;
            mNowManIdx = (byte)idx;

            // Warrior index 0 is handled apart in several places of this screen; here its skill
            // selection in ChangeSkillSys is reset to the first entry.
            if (mNowManIdx == 0)
                Singleton<ChangeSkillSys>.Inst.SetSelect(0);

            // mManTemp must be rebuilt before the pet model and the page are drawn, since
            // ShowPetModel reads mManTemp.Pet and SetPage draws from mManTemp.
            ResetManTemp();
            ShowModel();
            ShowPetModel();
            SetPage(mNowPage);
            mUpdateRightFlag = update;
            // Sends the wear-equipment state to BagSys after the switch to the new warrior.
            Singleton<BagSys>.Inst.SendWearEquip();
        }
    }

    /// <summary>
    /// 外部更新裝備用的函數 如果還是當前的相同武將才更新
    /// </summary>
    public void UpdateEquipData()
    {
        // Rebuilds the cache and redraws the current page for the warrior already selected; the
        // warrior itself is not changed.
        ResetManTemp();
        SetPage(mNowPage);
    }

    /// <summary>
    /// 更新主角色的資料
    /// </summary>
    public void UpdateRoleData()
    {
        // Fills the level, experience bar and dot of the stats page.
        sSaveMan man = Singleton<GPlayerData>.Inst.GetWarrior(mNowManIdx);
        //-------------------
        //下面等級的顯示
        mLevelText.text = man.Level.Lv.ToString();

        uint nowExp = man.Level.Exp;
        uint reqExp = 0;
        // A warrior that WarriorSys reports as the player needs the Prestige amount of the level
        // table row and gets label 21464; every other warrior needs the Exp amount and gets label
        // 21473.
        if (Singleton<WarriorSys>.Inst.IsPlayer(mNowManIdx))
        {
            reqExp = Singleton<GData>.Inst.GetPrestigeExpData(man.Level.Lv).Prestige;
            mExpKindText.text = GText.Get(21464);
        }
        else
        {
            reqExp = Singleton<GData>.Inst.GetPrestigeExpData(man.Level.Lv).Exp;
            mExpKindText.text = GText.Get(21473);
        }

        mExpText.text = string.Format("{0}/{1}", nowExp, reqExp);
        // Bar fill is the share of the requirement reached, e.g. 300 of 1200 gives 0.25.
        mExpSpr.fillAmount = (float)nowExp / reqExp;

        //------------------
        //顯示資料
        Singleton<TrainOverviewSys>.Inst.ClearDotFlag();
        // Runs after the TrainOverviewSys dot flags are cleared, so GetWarriorDot is read from
        // freshly cleared flags.
        mDot.SetActive(Singleton<WarriorSys>.Inst.GetWarriorDot(mNowManIdx, false));
    }

    /// <summary>
    /// Writes name, rarity color, rank stars, arms and weapon text, office rank and job icon from
    /// the warrior record and its data table row.
    /// </summary>
    private void UpdateWarriorName()
    {
        sSaveMan man = Singleton<GPlayerData>.Inst.GetWarrior(mNowManIdx);
        sWarriorType warData = Singleton<GData>.Inst.GetWarriorData(man.ID);
        mNameText.text = GFunction.GetWarName(man.ID);
        mNameText.color = GFunction.GetWarColorLv(warData.Rarity);
        mStarImage.sprite = GFunction.GetRankStarIcon(man.Rank);
        mCharText.text = GFunction.GetArmsStr(warData.Arms);

        mWeaponName.text = GFunction.GetCharacterWeapon(warData.Weapon);
        ushort rank = 0;

        // Officer value 1 is used as the rank directly; any other value is turned into a rank from
        // the job, the officer value and whether the ID is the player's.
        if (man.Officer == 1)
            rank = man.Officer;
        else
            rank = GFunction.GetWarRank(warData.Job, man.Officer, GFunction.CheckIsPlayer(man.ID));


        // Ranks above 1 are looked up in the rank table for level and title; rank 0 or 1 shows the
        // fixed texts 69510 and 69990.
        if (rank > 1)
        {
            mRankLv.text = GFunction.GetRankLvStr(Singleton<GData>.Inst.GetRankData(rank).OfficeLevel);
            mRankText.text = GText.Get(Singleton<GData>.Inst.GetRankData(rank).StringNum);
        }
        else
        {
            mRankText.text = GText.Get(69510);
            mRankLv.text = GText.Get(69990);
        }
        //------------------------------兵種
        mJobImage.gameObject.SetActive(true);
        mJobImage.sprite = GFunction.GetJobIcon(warData.Job);
    }

    /// <summary>
    /// 更新戰力值
    /// </summary>
    private void UpdateBattlePoint()
    {
        // Text 20007 is a format string with one slot for the cached battle point.
        mBattlePoint.text = string.Format(GText.Get(20007), mManTemp.BattlePoint);
    }

    /// <summary>
    /// 更新主介面式子
    /// </summary>
    private void UpdateBaseInfo()
    {
        // Stats on this page come from a fresh calculation, not straight from mManTemp, so pending
        // equipment and ties are applied first.
        sManTemp tempSave = mManTemp;

        // Order matters: pending equipment goes into mManTemp.ItemAy, ties are checked against
        // that equipment, count info is rebuilt from items and pet, and only then CountManTemp
        // yields the stats.
        UpdateEquipTemp();
        Singleton<TiesSys>.Inst.CheckTies(ref mManTemp.Ties, mNowManIdx, 0, mManTemp, default(sBattlePosAy));
        sCountInfo info = Singleton<GPlayerData>.Inst.GetNowCountInfo(mNowManIdx);
        Singleton<GPlayerData>.Inst.ResetCountInfo(mManTemp.ItemAy, mManTemp.Pet, ref info);
        tempSave = GCalculate.CountManTemp(Singleton<GPlayerData>.Inst.GetWarrior(mNowManIdx), tempSave, info);

        // Each row pairs a label from ItemEffect with the matching stat; the effect numbers are
        // the same ones SetEquipShowStr uses, so row labels and change texts read alike.
        mValueTextAy[0].Attr.text = GFunction.ItemEffect(9);
        mValueTextAy[0].Value.text = tempSave.BatAttr.Hp.ToString();
        mValueTextAy[1].Attr.text = GFunction.ItemEffect(10);
        mValueTextAy[1].Value.text = tempSave.BatAttr.Defense.ToString();
        mValueTextAy[2].Attr.text = GFunction.ItemEffect(6);
        mValueTextAy[2].Value.text = tempSave.BatAttr.Attack.ToString();
        mValueTextAy[3].Attr.text = GFunction.ItemEffect(8);
        mValueTextAy[3].Value.text = tempSave.BatAttr.Heal.ToString();
        mValueTextAy[4].Attr.text = GFunction.ItemEffect(7);
        mValueTextAy[4].Value.text = tempSave.BatAttr.MagicAtk.ToString();
        mValueTextAy[5].Attr.text = GFunction.ItemEffect(11);
        mValueTextAy[5].Value.text = tempSave.BatAttr.Speed.ToString();

        // Rows 6 to 10 hold the five base values; rows 0 to 5 above hold the main battle values.
        mValueTextAy[6].Attr.text = GFunction.ItemEffect(1);
        mValueTextAy[6].Value.text = tempSave.BaseValue.STR.ToString();
        mValueTextAy[7].Attr.text = GFunction.ItemEffect(2);
        mValueTextAy[7].Value.text = tempSave.BaseValue.INT.ToString();
        mValueTextAy[8].Attr.text = GFunction.ItemEffect(3);
        mValueTextAy[8].Value.text = tempSave.BaseValue.POL.ToString();
        mValueTextAy[9].Attr.text = GFunction.ItemEffect(4);
        mValueTextAy[9].Value.text = tempSave.BaseValue.LED.ToString();
        mValueTextAy[10].Attr.text = GFunction.ItemEffect(5);
        mValueTextAy[10].Value.text = tempSave.BaseValue.SEP.ToString();

        // Rows 11 to 25 hold the remaining battle values; effect numbers 25 and 27 do not appear
        // in this list.
        mValueTextAy[11].Attr.text = GFunction.ItemEffect(12);
        mValueTextAy[11].Value.text = tempSave.BatAttr.Hit.ToString();
        mValueTextAy[12].Attr.text = GFunction.ItemEffect(13);
        mValueTextAy[12].Value.text = tempSave.BatAttr.Dodge.ToString();
        mValueTextAy[13].Attr.text = GFunction.ItemEffect(14);
        mValueTextAy[13].Value.text = tempSave.BatAttr.AtkBack.ToString();
        mValueTextAy[14].Attr.text = GFunction.ItemEffect(15);
        mValueTextAy[14].Value.text = tempSave.BatAttr.Guard.ToString();
        mValueTextAy[15].Attr.text = GFunction.ItemEffect(16);
        mValueTextAy[15].Value.text = tempSave.BatAttr.GuardValue.ToString();
        mValueTextAy[16].Attr.text = GFunction.ItemEffect(17);
        mValueTextAy[16].Value.text = tempSave.BatAttr.IncDamage.ToString();
        mValueTextAy[17].Attr.text = GFunction.ItemEffect(18);
        mValueTextAy[17].Value.text = tempSave.BatAttr.DecDamage.ToString();
        mValueTextAy[18].Attr.text = GFunction.ItemEffect(19);
        mValueTextAy[18].Value.text = tempSave.BatAttr.BuffHit.ToString();
        mValueTextAy[19].Attr.text = GFunction.ItemEffect(20);
        mValueTextAy[19].Value.text = tempSave.BatAttr.BuffDodge.ToString();
        mValueTextAy[20].Attr.text = GFunction.ItemEffect(21);
        mValueTextAy[20].Value.text = tempSave.BatAttr.BreakValue.ToString();
        mValueTextAy[21].Attr.text = GFunction.ItemEffect(22);
        mValueTextAy[21].Value.text = tempSave.BatAttr.BreakAdd.ToString();
        mValueTextAy[22].Attr.text = GFunction.ItemEffect(23);
        mValueTextAy[22].Value.text = tempSave.BatAttr.ArmorValue.ToString();
        mValueTextAy[23].Attr.text = GFunction.ItemEffect(24);
        mValueTextAy[23].Value.text = tempSave.BatAttr.ArmorDec.ToString();
        mValueTextAy[24].Attr.text = GFunction.ItemEffect(26);
        mValueTextAy[24].Value.text = tempSave.BatAttr.SpAdd.ToString();
        mValueTextAy[25].Attr.text = GFunction.ItemEffect(28);
        mValueTextAy[25].Value.text = tempSave.BatAttr.InitAction.ToString();
    }

    /// <summary>
    /// 按下技能
    /// </summary>
    /// <param name="idx"></param>
    public void ClickSkillBtn(int idx)
    {
        sSaveMan man = Singleton<GPlayerData>.Inst.GetWarrior(mNowManIdx);
        // Ignores clicks whose index is outside the warrior's SkillAy.
        if (!GUtil.CheckIndex(man.SkillAy, idx))
            return;
        // First argument is 1 only when warrior index 0 is shown and its ID is neither 1 nor 2; in
        // every other case it is 0.
        Singleton<WarriorSys>.Inst.ShowSkillHint(mNowManIdx == 0 ? ((man.ID == 1 || man.ID == 2) ? 0 : 1) : 0, man.SkillAy[idx].Id, man.SkillAy[idx].Lv);
    }

    /// <summary>
    /// 按下快速裝整個
    /// </summary>
    public void ClickQuickEquipBtn()
    {
        // Flag is set before the wear call so the ResetManTemp inside UpdateEquipData plays the
        // stat-change animation.
        mIsOpenEquip = true;
        Singleton<BagSys>.Inst.AutoWearEquip(mNowManIdx);
        UpdateEquipData();
    }

    /// <summary>
    /// 按下快速升級
    /// </summary>
    public void ClickQuickLvUpBtn()
    {
        // Quick level-up is refused for warrior index 0 with message 69876.
        if (mNowManIdx == 0)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.PopupWords, GText.Get(69876));
            return;
        }
        //先判斷錢夠不夠
        uint moneyTemp = Singleton<GPlayerData>.Inst.Money;
        // Planning works on local copies of money and pooled experience; nothing is spent until
        // the confirmation callback.
        uint exp = Singleton<GPlayerData>.Inst.ExpPoolValue;
        sSaveMan man;
        sSaveMan tempMan;
        // Holds only rank, level and the skill slots taken into the plan, so the real warrior
        // record is not changed while planning.
        tempMan = new sSaveMan();

        man = Singleton<GPlayerData>.Inst.GetWarrior(mNowManIdx);

        tempMan.Rank = man.Rank;
        tempMan.Level = man.Level;

        // Cuts the plan at the first slot not opened at the current rank, e.g. slots 0-2 open and
        // slot 3 closed gives a three-slot plan.
        for (int i = 0; i < man.SkillAy.Length; i++)
        {
            /// 檢查技能是否開啟
            if (!Singleton<WarriorSys>.Inst.CheckOffOpenSkill((byte)i, tempMan.Rank))
            {
                tempMan.SkillAy = new sId2nLv[i];
                break;
            }
        }

        // Stays null when every slot is open, so the full skill count is used.
        if (tempMan.SkillAy == null)
        {
            tempMan.SkillAy = new sId2nLv[man.SkillAy.Length];
        }

        for (int i = 0; i < tempMan.SkillAy.Length; i++)
        {
            tempMan.SkillAy[i].Id = man.SkillAy[i].Id;
            tempMan.SkillAy[i].Lv = man.SkillAy[i].Lv;
        }

        // Starts every planned increment at zero; the three phases below raise these counts.
        mSkillUpTempAy = new ushort[tempMan.SkillAy.Length];

        // levelAy is sorted so phase one can raise skills from one distinct level to the next.
        ushort[] levelAy = new ushort[tempMan.SkillAy.Length];
        for (int i = 0; i < tempMan.SkillAy.Length; i++)
            levelAy[i] = tempMan.SkillAy[i].Lv;

        int upLimit = 0;
        uint moneyOri;
        //生等級陣列
        for (int i = 0; i < levelAy.Length; i++)
        {
            for (int j = 0; j < levelAy.Length; j++)
            {
                if (levelAy[i] < levelAy[j])
                {
                    ushort temp = levelAy[i];
                    levelAy[i] = levelAy[j];
                    levelAy[j] = temp;
                }
            }
        }

        //先升技能直到最大 
        for (int i = 0; i < levelAy.Length; i++)
        {
            // Stops at the last entry because each step compares an entry with the next one.
            if (i + 1 >= levelAy.Length)
                break;

            // For each level j between two neighbouring sorted levels, every skill whose planned
            // level is at most j is raised once; levels [2,2,4] give j = 2 (two skills at 2 x 350
            // = 700 each) and j = 3 (two skills at 1050 each), 3500 in all.
            for (int j = levelAy[i]; j < levelAy[i + 1]; j++)
            {
                // First pass only checks affordability on moneyOri, so a level step is either paid
                // for every lagging skill or not at all.
                moneyOri = moneyTemp;
                for (int k = 0; k < tempMan.SkillAy.Length; k++)
                {
                    if (tempMan.SkillAy[k].Lv + mSkillUpTempAy[k] <= j)
                    {
                        upLimit = (tempMan.SkillAy[k].Lv + mSkillUpTempAy[k]) * 350;
                        // When money runs out: if nothing has been spent yet, message 28049 is
                        // shown; otherwise the partial plan is offered with no warrior levels.
                        if (moneyOri < upLimit)
                        {
                            if (moneyTemp == Singleton<GPlayerData>.Inst.Money)
                                Singleton<GMessage>.Inst.ShowMessage(EMessageType.PopupWords, GText.Get(28049));
                            else
                                QuickUpMessage(mSkillUpTempAy, 0, moneyTemp, 0, (ushort)(tempMan.SkillAy[0].Lv + mSkillUpTempAy[0]));
                            return;
                        }
                        moneyOri -= (uint)upLimit;
                    }
                }

                // Second pass pays the step from moneyTemp and records it, now that the first pass
                // showed it is affordable.
                for (int k = 0; k < tempMan.SkillAy.Length; k++)
                {
                    if (tempMan.SkillAy[k].Lv + mSkillUpTempAy[k] <= j)
                    {
                        upLimit = (tempMan.SkillAy[k].Lv + mSkillUpTempAy[k]) * 350;
                        moneyTemp -= (uint)upLimit;
                        ++mSkillUpTempAy[k];
                    }
                }
            }
        }

        //都升到一樣醬子
        int times = tempMan.Level.Lv - (tempMan.SkillAy[0].Lv + mSkillUpTempAy[0]);
        // Phase two raises all slots together from their shared level up to the warrior's level;
        // e.g. warrior level 10 with skills at 4 gives 6 rounds, and with three skills the first
        // round costs 3 x 1400 = 4200.
        for (int i = 0; i < times; i++)
        {
            //一樣醬子去升的花費
            moneyOri = moneyTemp;
            // Same check-then-pay pattern as phase one, so a round is bought for every slot or the
            // plan stops.
            for (int j = 0; j < tempMan.SkillAy.Length; j++)
            {
                upLimit = (tempMan.SkillAy[j].Lv + mSkillUpTempAy[j]) * 350;
                if (moneyOri < upLimit)
                {
                    if (moneyTemp == Singleton<GPlayerData>.Inst.Money)
                        Singleton<GMessage>.Inst.ShowMessage(EMessageType.PopupWords, GText.Get(28049));
                    else
                        QuickUpMessage(mSkillUpTempAy, 0, moneyTemp, 0, (ushort)(tempMan.SkillAy[0].Lv + mSkillUpTempAy[0]));
                    return;
                }
                moneyOri -= (uint)upLimit;
            }

            //技能一起升
            for (int j = 0; j < tempMan.SkillAy.Length; j++)
            {
                upLimit = (tempMan.SkillAy[j].Lv + mSkillUpTempAy[j]) * 350;
                moneyTemp -= (uint)upLimit;
                ++mSkillUpTempAy[j];
            }
        }


        // Phase three raises the warrior and every skill one level per round, up to one below the
        // level of warrior index 0.
        sPrestigeExpType exp1_lv;
        mManLvTemp = 0;

        {
            int lvTemp = tempMan.Level.Lv;
            for (
                ; lvTemp <= Singleton<GPlayerData>.Inst.GetWarrior(0).Level.Lv - 1; lvTemp++)
            {
                /// 我要用該等級升級所需要消耗以及獲得的經驗來進行升級判斷哦
                moneyOri = moneyTemp;
                // Skill costs are reserved in moneyOri first; the warrior level cost is then
                // checked against what remains.
                for (int j = 0; j < tempMan.SkillAy.Length; j++)
                {
                    upLimit = lvTemp * 350;
                    if (moneyOri < upLimit)
                    {
                        if (moneyTemp == Singleton<GPlayerData>.Inst.Money)
                            Singleton<GMessage>.Inst.ShowMessage(EMessageType.PopupWords, GText.Get(28049));
                        else
                            QuickUpMessage(mSkillUpTempAy, mManLvTemp, moneyTemp, exp, (ushort)(tempMan.SkillAy[0].Lv + mSkillUpTempAy[0]));
                        return;
                    }
                    moneyOri -= (uint)upLimit;
                }
                // Experience needed for this round comes from the level table row for lvTemp.
                exp1_lv = Singleton<GData>.Inst.GetPrestigeExpData((ushort)lvTemp);

                // Warrior level cost grows with the planned level, e.g. a unit cost of 100 at
                // level 10 with 2 planned levels costs 1200.
                upLimit = (int)Singleton<WarriorSys>.Inst.WarriorLvUPCost * (tempMan.Level.Lv + mManLvTemp);

                // 狀態檢查(要是還能升就回到原本文字)
                if (moneyOri < upLimit || exp < exp1_lv.Exp)
                {
                    if (moneyTemp == Singleton<GPlayerData>.Inst.Money)
                    {
                        if (moneyOri < upLimit)
                            Singleton<GMessage>.Inst.ShowMessage(EMessageType.PopupWords, GText.Get(28049));
                        if (exp < exp1_lv.Exp)
                            Singleton<GMessage>.Inst.ShowMessage(EMessageType.PopupWords, GText.Get(28048));
                    }
                    else
                    {
                        QuickUpMessage(mSkillUpTempAy, mManLvTemp, moneyTemp, exp, (ushort)(tempMan.SkillAy[0].Lv + mSkillUpTempAy[0]));
                    }
                    return;
                }

                // Pays the warrior level from money and pool, counts it, then pays one level for
                // each skill at the price reserved above.
                moneyTemp -= (uint)upLimit;
                exp -= exp1_lv.Exp;
                ++mManLvTemp;

                //技能一起升
                for (int j = 0; j < tempMan.SkillAy.Length; j++)
                {
                    upLimit = lvTemp * 350;
                    moneyTemp -= (uint)upLimit;
                    ++mSkillUpTempAy[j];
                }
            }
        }
        
        // Reaching the level cap ends planning and offers the full plan with isFinal set.
        QuickUpMessage(mSkillUpTempAy, mManLvTemp, moneyTemp, exp, (ushort)(tempMan.SkillAy[0].Lv + mSkillUpTempAy[0]), true);
    }

    /// <summary>
    /// 快速升級的最終確認訊息
    /// </summary>
    /// <param name="skillLvAy"></param>
    /// <param name="lvTemp"></param>
    /// <param name="moneyTemp"></param>
    /// <param name="expTemp"></param>
    public void QuickUpMessage(ushort[] skillLvAy, byte lvTemp, uint moneyTemp, uint expTemp, ushort maxLv, bool isFinal = false)
    {
        // Both amounts shown are differences: pool minus remaining experience and current money
        // minus remaining money, i.e. what the plan spends.
        if (isFinal)
        {
            // Money left equal to the current money means the plan costs nothing, so message 21517
            // replaces the dialog.
            if (moneyTemp == Singleton<GPlayerData>.Inst.Money)
            {
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.PopupWords, GText.Get(21517));
                return;
            }

            // The confirm callback captures lvTemp and moneyTemp as they are now, so the plan sent
            // is the one shown in the dialog.
            Singleton<GMessage>.Inst.ShowMessageBox(GText.Get(20676), string.Format(GText.Get(69749), maxLv, Singleton<GPlayerData>.Inst.ExpPoolValue - expTemp, Singleton<GPlayerData>.Inst.Money - moneyTemp), null, 0, null, 0, string.Empty, (a, b) =>
            {
                SendBothLvAndSkill(lvTemp, moneyTemp);
            });
        }
        else if (lvTemp != 0)
        {
            Singleton<GMessage>.Inst.ShowMessageBox(GText.Get(20676), string.Format(GText.Get(69748), maxLv, Singleton<GPlayerData>.Inst.ExpPoolValue - expTemp, Singleton<GPlayerData>.Inst.Money - moneyTemp), null, 0, null, 0, string.Empty, (a, b) =>
            {
                SendBothLvAndSkill(lvTemp, moneyTemp);
            });
        }
        else
        {
            // Skill-only plans show no experience and go straight to SendCanUpSkill.
            Singleton<GMessage>.Inst.ShowMessageBox(GText.Get(20676), string.Format(GText.Get(69747), maxLv, Singleton<GPlayerData>.Inst.Money - moneyTemp), null, 0, null, 0, string.Empty, (a, b) =>
            {
                SendCanUpSkill(moneyTemp);
            });
        }
    }

    /// <summary>
    /// 所有技能加一等
    /// </summary>
    public void AddAllSkillUpTemp()
    {
        // Adds one level to every planned slot; does nothing when mSkillUpTempAy is empty.
        for (int i = 0; i < mSkillUpTempAy.Length; i++)
        {
            mSkillUpTempAy[i]++;
        }
    }

    /// <summary>
    /// 按下標示年齡的按鈕
    /// </summary>
    public void ClickShowOffBtn()
    {
        // Shows the fixed popup text 20541.
        Singleton<GMessage>.Inst.ShowMessage(EMessageType.PopupWords, GText.Get(20541));
    }

    /// <summary>
    /// 更新技能資訊
    /// </summary>
    public void UpdateSkillInfo()
    {
        // Redraws the skill rows and then the balance shown beside them.
        UpdateSkillData();
        UpdatePlayerMoney();
    }

    /// <summary>
    /// 更新技能資料
    /// </summary>
    private void UpdateSkillData()
    {
        // Reloads a fresh record for the current warrior and redraws every skill slot with its
        // stored level; UpdateSingleSkillData adds any held fake levels itself.
        sSaveMan man = new sSaveMan(true);
        Singleton<GPlayerData>.Inst.GetNewSaveMan(mNowManIdx, ref man);
        for (byte i = 0; i < man.SkillAy.Length; i++)
        {
            UpdateSingleSkillData(i, man.SkillAy[i].Id, man.SkillAy[i].Lv, man.Level.Lv, man);

        }
    }

    /// <summary>
    /// 更新技能資料
    /// </summary>
    public void UpdateQuickSkillData()
    {
        sSaveMan man = new sSaveMan(true);
        Singleton<GPlayerData>.Inst.GetNewSaveMan(mNowManIdx, ref man);
        // Adds the quick level-up increments to the shown levels; only slots covered by
        // mSkillUpTempAy are redrawn.
        for (byte i = 0; i < mSkillUpTempAy.Length; i++)
        {
            man.SkillAy[i].Lv += mSkillUpTempAy[i];
            UpdateSingleSkillData(i, man.SkillAy[i].Id, man.SkillAy[i].Lv, man.Level.Lv, man);

        }
    }

    /// <summary>
    /// Unity calls this every frame; it runs the hold-to-upgrade loop started in
    /// DoClickSkillLvUpBtn.
    /// </summary>
    public void Update()
    {
        switch (mState)
        {
            case CountState.Idel:
                break;
            case CountState.Doing:
                // GetMouseButton stays true while the button is held, so steps repeat every
                // SKILLUP_TIMECOUNT seconds until release.
                if (Input.GetMouseButton(0))
                {
                    mTimeCount -= Time.deltaTime;
                    if (mTimeCount <= 0f)
                    {
                        // The record is rebuilt each step so GetSkillDot checks the next level
                        // against fresh data plus mFakeSkillCount.
                        mSaveManTemp = new sSaveMan(true);
                        for (int i = 0; i < mSaveManTemp.SkillAy.Length; i++)
                        {
                            mSaveManTemp.SkillAy[i] = new sId2nLv();
                        }
                        Singleton<GPlayerData>.Inst.GetNewSaveMan(mNowManIdx, ref mSaveManTemp);
                        byte message = 0;
                        // A refused step leaves the timer at or below zero, so the check repeats
                        // each frame while the button stays held.
                        if (!Singleton<WarriorSys>.Inst.GetSkillDot(mSaveManTemp, Singleton<WarriorSys>.Inst.NowUpSkillIdx, mFakeSkillCount, ref message))
                        {
                            UpdateSkillData();
                            UpdateSkillDot();
                            UpdateBattlePoint();

                            // Message 1 is followed by a not-enough hint: skill books for warrior
                            // index 0, money for every other index.
                            if (message == 1)
                            {
                                if (mNowManIdx == 0)
                                    GFunction.NotEnoughHint(ItemSys.eItemValueKind.SkillBook_26);
                                else
                                    GFunction.NotEnoughHint(ItemSys.eItemValueKind.Money_3);
                            }
                        }
                        else
                        {
                            // An allowed step restarts the timer, adds one fake level and redraws
                            // with the level-up effects.
                            mTimeCount = SKILLUP_TIMECOUNT;
                            ++mFakeSkillCount;
                            mIsSkillShow = true;
                            SkillLvUpSucess(Singleton<WarriorSys>.Inst.NowUpSkillIdx);
                        }
                    }
                }
                else if (Input.GetMouseButtonUp(0))
                {
                    // Release sends the whole fake count in one packet; the state then waits for
                    // SendSkillUpSucess.
                    SendSkillLvUp();
                    mState = CountState.WaitSend;
                    mScrollRect.enabled = true;
                }
                break;
            // Cleared here rather than in SendSkillUpSucess so the reset happens on the next frame
            // in Update.
            case CountState.End:
                mFakeSkillCount = 0;
                mState = CountState.Idel;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Moves the hold loop to End; the next Update clears the fake count and returns to Idel.
    /// </summary>
    public void SendSkillUpSucess()
    {
        mState = CountState.End;
    }


    /// <summary>
    /// S技能升級成功
    /// </summary>
    public void SkillLvUpSucess(byte idx)
    {
        // Order matters: rows, balance and dot are redrawn, the level text is queued, mIsSkillShow
        // is set so ResetManTemp plays the particle and power change, then the balance with
        // pending spend and the new battle point follow.
        sSaveMan man = Singleton<GPlayerData>.Inst.GetWarrior(mNowManIdx);
        UpdateSkillData();
        UpdatePlayerMoney();
        UpdateSkillDot();
        SetSkillUpShow(idx);
        mIsSkillShow = true;
        ResetManTemp();
        UpdatePlayerMoney(true);
        UpdateBattlePoint();
    }

    /// <summary>
    /// Queues the skill's MaxInfo text at the slot's show point and starts the show queue.
    /// </summary>
    private void SetSkillUpShow(byte idx)
    {
        sSaveMan man = Singleton<GPlayerData>.Inst.GetWarrior(mNowManIdx);
        sSkillType skilTemp = Singleton<GData>.Inst.GetSkillData(man.SkillAy[idx].Id);
        Singleton<ShowSys>.Inst.AddEquipStep(GText.Get(skilTemp.MaxInfo), GColor.Game_Color_42, mSkillShowPoint[idx].localPosition);
        Singleton<ShowSys>.Inst.Show();
    }

    /// <summary>
    /// 更新單一招式的資料
    /// </summary>
    /// <param name="idx">第幾個</param>
    /// <param name="skillID">技能ID</param>
    /// <param name="skillLv">技能等級</param>
    private void UpdateSingleSkillData(byte idx, ushort skillID, ushort skillLv, ushort manlv, sSaveMan man)
    {
        // Adds the held fake levels only to the slot being raised, so other slots show stored
        // levels.
        sSkillType skill = Singleton<GData>.Inst.GetSkillData(skillID);
        ushort lv = skillLv;
        if (idx == Singleton<WarriorSys>.Inst.NowUpSkillIdx)
        {
            lv += mFakeSkillCount;
        }

        // Dot is hidden first so an empty slot (skill ID 0) keeps no dot; nothing else is drawn
        // for it.
        mSkillIconInfo[idx].Dot.SetActive(false);
        if (skill.ID != 0)
        {
            byte message = 0;
            mSkillIconInfo[idx].Dot.SetActive(Singleton<WarriorSys>.Inst.GetSkillDot(man, idx, mFakeSkillCount, ref message));

            mSkillIconInfo[idx].LvUpBtn.gameObject.SetActive(true);
            mSkillIconInfo[idx].IconImg.sprite = GFunction.GetSkillIcon(skill.Icon);
            mSkillIconInfo[idx].NameText.text = GText.Get(skill.Name);

            // For warriors other than index 0, slot 0 keeps its look, slot 1 gets the fixed text
            // 69900 and sprite, and slots 2 and up get use-type colors, kind text and the
            // special-skill marker.
            if (mNowManIdx != 0)
            {
                if (idx != 0 && idx != 1)
                {
                    mSkillIconInfo[idx].ColorImg.color = GColor.GetSkillBGColor(skill.UseType);
                    mSkillIconInfo[idx].KindText.text = GFunction.GetSkillKindWord(skill.Kind, skill.UseType);
                    mSkillIconInfo[idx].ColorImg2.color = GColor.GetSkillKindColor(skill.Kind, skill.UseType);
                    mSkillIconInfo[idx].SpSkillObj.SetActive(Singleton<WarriorSys>.Inst.CheckSpSkill(skill));
                }
                else if (idx == 1)
                {
                    ///顧問技
                    mSkillIconInfo[idx].KindText.text = GText.Get(69900);
                    mSkillIconInfo[idx].ColorImg2.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk045");
                    mSkillIconInfo[idx].ColorImg2.color = GColor.Game_Color_1;
                }
            }
            else
            {
                // For warrior index 0, slot 1 only changes its kind sprite, every slot above 0
                // gets use-type colors and kind text, and slots 2 and up also get the
                // special-skill marker.
                if (idx != 0)
                {
                    if (idx == 1)
                    {
                        //顧問技
                        mSkillIconInfo[idx].ColorImg2.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk030");
                    }

                    mSkillIconInfo[idx].ColorImg.color = GColor.GetSkillBGColor(skill.UseType);
                    mSkillIconInfo[idx].KindText.text = GFunction.GetSkillKindWord(skill.Kind, skill.UseType);
                    mSkillIconInfo[idx].ColorImg2.color = GColor.GetSkillKindColor(skill.Kind, skill.UseType);
                }

                if (idx != 0 && idx != 1)
                {
                    mSkillIconInfo[idx].SpSkillObj.SetActive(Singleton<WarriorSys>.Inst.CheckSpSkill(skill));
                }
            }

            bool isMaxLv = false;
            bool isMax = false;
            bool isUseLock = false;
            byte iconState = 0; //1是ㄨㄥ2是錢不夠3是老了4是locked
            //----------
            int neeMoney = 0;
            uint moneyNow = 0;
            Sprite moneySpr = null;
            string errorContent = string.Empty;

            // 檢查對應選擇的人的ㄧ些數值
            if (mNowManIdx == 0)
            {
                isUseLock = !Singleton<ChangeSkillSys>.Inst.CheckCanUseSkill(skillID);
                isMax = Singleton<ChangeSkillSys>.Inst.CheckSkillLvMax(skillID, lv);
            }
            else
            {
                if (lv >= GConst.MAX_WARRIOR_SKILL_LV)
                    isMax = true;

                isUseLock = !Singleton<WarriorSys>.Inst.CheckOffOpenSkill(idx, man.Rank);
            }



            if (mNowManIdx == 0)
            {
                isMaxLv = Singleton<ChangeSkillSys>.Inst.CheckSkillLvMax(skillID, lv);
                neeMoney = (int)Singleton<ChangeSkillSys>.Inst.GetSkillSpend(skillID, lv);
                moneyNow = Singleton<GPlayerData>.Inst.SkillPoint - GetNowUseItem(true);
                moneySpr = MonoSingleton<UGUIManager>.Inst.GetSprite("bk250");
                errorContent = string.Format(GText.Get(21456), Singleton<ChangeSkillSys>.Inst.GetSkillLvMax(skillID));
            }
            else
            {
                // Other warriors cannot raise a skill past their own level, and each level costs
                // lv x 350, e.g. level 7 costs 2450.
                isMaxLv = lv >= manlv;
                neeMoney = lv * 350;
                // Balance already lowers by the spend of held fake levels, so the cost check
                // reflects what is left.
                moneyNow = Singleton<GPlayerData>.Inst.Money - GetNowUseItem(false);
                moneySpr = MonoSingleton<UGUIManager>.Inst.GetSprite("bk060");
                errorContent = string.Format(GText.Get(69982), Singleton<WarriorSys>.Inst.GetRankOpenSkill(idx));
            }

            // Later checks overwrite earlier ones: lock (4) beats max (3), which beats
            // level-capped (5), which beats short of money (2) and upgradable (1); a capped and
            // short skill gets 5.
            iconState = 1;
            if (neeMoney > moneyNow)
                iconState = 2;
            if (isMaxLv)
                iconState = 5;
            if (isMax)
                iconState = 3;
            if (isUseLock)
                iconState = 4;
            D.log("lv : " + lv + "///  manLv : " + manlv + "/// state : " + iconState);

            // Shared parts are reset on every call because states 3 and 4 hide or replace them.
            mSkillIconInfo[idx].LockObj.SetActive(false);
            mSkillIconInfo[idx].LvUpBtn.gameObject.SetActive(true);
            mSkillIconInfo[idx].MoneyIcon.gameObject.SetActive(true);
            mSkillIconInfo[idx].LvText.gameObject.SetActive(true);
            mSkillIconInfo[idx].MoneyIcon.gameObject.SetActive(true);
            mSkillIconInfo[idx].NeedMoneyText.text = neeMoney.ToString();
            mSkillIconInfo[idx].IconImg.color = GColor.Game_Color_0;
            mSkillIconInfo[idx].BtnText.text = GText.Get(210134);
            switch (iconState)
            {
                case 1:
                    ///可以升級的叼圖
                    mSkillIconInfo[idx].BtnText.color = GColor.Game_Color_21;
                    mSkillIconInfo[idx].BtnTextLine.effectColor = GColor.Game_Color_11;
                    mSkillIconInfo[idx].LvUpBtn.image.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("but01");
                    mSkillIconInfo[idx].LvUpBtn.interactable = true;
                    mSkillIconInfo[idx].NeedMoneyText.color = GColor.Game_Color_11;
                    mSkillIconInfo[idx].MoneyIcon.sprite = moneySpr;
                    mSkillIconInfo[idx].LvText.text = lv.ToString();
                    break;
                case 2:
                    ///錢不夠的叼圖
                    mSkillIconInfo[idx].NeedMoneyText.color = GColor.Game_Color_35;
                    mSkillIconInfo[idx].BtnText.color = GColor.Game_Color_21;
                    mSkillIconInfo[idx].BtnTextLine.effectColor = GColor.Game_Color_11;
                    mSkillIconInfo[idx].LvUpBtn.interactable = true;
                    mSkillIconInfo[idx].LvUpBtn.image.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("but01");
                    mSkillIconInfo[idx].MoneyIcon.sprite = moneySpr;//改用不帶底圖的版本
                    mSkillIconInfo[idx].LvText.text = lv.ToString();
                    break;
                // Max level: button disabled and cost, button and level texts replaced, money icon
                // hidden.
                case 3:
                    ///滿等
                    mSkillIconInfo[idx].BtnText.color = GColor.Game_Color_1;
                    mSkillIconInfo[idx].BtnTextLine.effectColor = GColor.Game_Color_3;
                    mSkillIconInfo[idx].LvUpBtn.image.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("but04");
                    mSkillIconInfo[idx].LvUpBtn.interactable = false;
                    mSkillIconInfo[idx].NeedMoneyText.color = GColor.Game_Color_35;
                    mSkillIconInfo[idx].NeedMoneyText.text = GText.Get(21455);
                    mSkillIconInfo[idx].BtnText.text = GText.Get(21474);
                    mSkillIconInfo[idx].MoneyIcon.gameObject.SetActive(false);
                    mSkillIconInfo[idx].LvText.text = GText.Get(21453);
                    break;
                // Locked slot: lock shown, button, money icon and level hidden, the reason from
                // errorContent shown in the cost text and the icon tinted.
                case 4:
                    ///國籍不符的叼圖
                    mSkillIconInfo[idx].LockObj.SetActive(true);
                    mSkillIconInfo[idx].LvUpBtn.gameObject.SetActive(false);
                    mSkillIconInfo[idx].MoneyIcon.gameObject.SetActive(false);
                    mSkillIconInfo[idx].LvText.gameObject.SetActive(false);
                    mSkillIconInfo[idx].NeedMoneyText.text = errorContent;
                    mSkillIconInfo[idx].NeedMoneyText.color = GColor.Game_Color_35;
                    mSkillIconInfo[idx].IconImg.color = GColor.Game_Color_4;
                    break;
                // Level-capped: button stays pressable with the grey sprite and the cost colored
                // by whether the money suffices.
                case 5:
                    mSkillIconInfo[idx].BtnText.color = GColor.Game_Color_1;
                    mSkillIconInfo[idx].BtnTextLine.effectColor = GColor.Game_Color_3;
                    mSkillIconInfo[idx].LvUpBtn.interactable = true;
                    mSkillIconInfo[idx].LvUpBtn.image.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("but04");
                    mSkillIconInfo[idx].MoneyIcon.sprite = moneySpr;
                    mSkillIconInfo[idx].LvText.text = lv.ToString();
                    if (neeMoney > moneyNow)
                    {
                        mSkillIconInfo[idx].NeedMoneyText.color = GColor.Game_Color_35;
                    }
                    else
                    {
                        mSkillIconInfo[idx].NeedMoneyText.color = GColor.Game_Color_11;
                    }
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// 按下技能的升等按鈕
    /// </summary>
    /// <param name="obj"></param>
    public void DoClickSkillLvUpBtn(GameObject obj)
    {
        byte btnAt = 0;

        // Presses are ignored while a hold, a send or its end is in progress.
        if (mState != CountState.Idel)
        {
            return;
        }
        // Button names S01-S05 map to slots 0-4; any other name leaves slot 0.
        switch (obj.name)
        {
            case "S01":
                btnAt = 0;
                break;
            case "S02":
                btnAt = 1;
                break;
            case "S03":
                btnAt = 2;
                break;
            case "S04":
                btnAt = 3;
                break;
            case "S05":
                btnAt = 4;
                break;
        }

        sSaveMan tempSkill = Singleton<GPlayerData>.Inst.GetWarrior(mNowManIdx);

        // Adds any fake levels to the slot of NowUpSkillIdx before the check; after End this count
        // is zero.
        tempSkill.SkillAy[Singleton<WarriorSys>.Inst.NowUpSkillIdx].Lv = (ushort)(tempSkill.SkillAy[Singleton<WarriorSys>.Inst.NowUpSkillIdx].Lv + mFakeSkillCount);
        byte message = 0;
        // GetSkillDot decides whether one more level is allowed and sets message to the reason
        // when not.
        if (!Singleton<WarriorSys>.Inst.GetSkillDot(tempSkill, (byte)btnAt, mFakeSkillCount, ref message))
        {
            //檢查條件時警告訊息
            if (message == 1)
            {
                if (mNowManIdx == 0)
                    GFunction.NotEnoughHint(ItemSys.eItemValueKind.SkillBook_26);
                else
                    GFunction.NotEnoughHint(ItemSys.eItemValueKind.Money_3);
            }
        }
        else
        {
            // Starts the hold loop on this slot with one fake level already counted, and locks
            // list scrolling until release.
            Singleton<WarriorSys>.Inst.NowUpSkillIdx = (byte)btnAt;
            mTimeCount = SKILLUP_TIMECOUNT;
            mFakeSkillCount = 1;
            SkillLvUpSucess((byte)btnAt);
            mScrollRect.enabled = false;
            mState = CountState.Doing;
        }

    }

    /// <summary>
    /// Packet: warrior index, skill slot, then the level count as a word, sent as message 4/22;
    /// SendCanUpSkill uses the same layout per slot.
    /// </summary>
    public void SendSkillLvUp()
    {
        TPacket.PushByte(mNowManIdx);
        TPacket.PushByte(Singleton<WarriorSys>.Inst.NowUpSkillIdx);
        TPacket.PushWord(mFakeSkillCount);
        GSocket.SendMsg(4, 22, true);
    }

    /// <summary>
    /// Keeps the money target for LvUpSucess, which runs after the server answers.
    /// </summary>
    public void SendBothLvAndSkill(byte lv, uint moneyTemp)
    {
        mBothUpMoneyTemp = moneyTemp;
        SendWarLvUP(lv);
    }

    public void SendCanUpSkill(uint moneyTemp)
    {
        // Stops when the current money is below the planned remainder, which would not match the
        // plan.
        if (Singleton<GPlayerData>.Inst.Money < moneyTemp)
            return;
        // Money is set locally to the planned remainder before the packets are sent.
        Singleton<GPlayerData>.Inst.Money = moneyTemp;
        UpdatePlayerMoney();
        mIsQuickLvUpShow = true;
        UpdatePlayerMoney();
        mScrollSys.RefreshData();
        // ResetManTemp and UpdateQuickSkillData still read mSkillUpTempAy, so they must run before
        // the plan is cleared below.
        ResetManTemp();
        SetPage(mNowPage);
        UpdateQuickSkillData();
        // One packet per slot with a non-zero increment; untouched slots are not sent.
        for (int i = 0; i < mSkillUpTempAy.Length; i++)
        {
            if (mSkillUpTempAy[i] != 0)
            {
                TPacket.PushByte(mNowManIdx);
                TPacket.PushByte(((byte)i));
                TPacket.PushWord(mSkillUpTempAy[i]);
                GSocket.SendMsg(4, 22, true);
            }
        }
        mSkillUpTempAy = new ushort[0];
        mManLvTemp = 0;

    }

    public void SendWarLvUP(byte lv)
    {
        // A plan without warrior levels skips the consume request and sends only skills.
        if (lv == 0)
        {
            SendCanUpSkill(mBothUpMoneyTemp);
            return;
        }
        // First queries whether the level-up may be bought, then sends the consume packet (flag 1,
        // warrior index, level count) with LvUpSucess as its reply handler.
        Singleton<UIConsumeSys>.Inst.Send_UIQuery(EUISell.WarriorLvUp, (success, id) =>
        {
            if (success)
            {
                TPacket.PushByte((sbyte)1);
                TPacket.PushByte(mNowManIdx);
                TPacket.PushByte(lv);
                TPacket.SendBufToTemp();

                Singleton<UIConsumeSys>.Inst.Send_UIConsume(EUISell.WarriorLvUp, TPacket.TempBuf, LvUpSucess, mNowManIdx);
            }
        }, true, mNowManIdx);
    }

    public void LvUpSucess(bool success, EUISell id)
    {
        // On a failed consume the skill packets are not sent and mSkillUpTempAy keeps the plan.
        if (success)
        {
            SendCanUpSkill(mBothUpMoneyTemp);
        }
    }

    /// <summary>
    /// 更新左側技能點數
    /// </summary>
    /// <param name="isCal">是否要扣掉預計花費的點數</param>
    public void UpdatePlayerMoney(bool isCal = false)
    {
        // Shows skill points for warrior index 0 and money otherwise; with isCal the spend of held
        // fake levels is subtracted.
        uint nowMoney = 0;
        uint useMoney = 0;
        sSaveMan man = new sSaveMan(true);
        Singleton<GPlayerData>.Inst.GetNewSaveMan(mNowManIdx, ref man);

        if (mNowManIdx == 0)
        {
            nowMoney = Singleton<GPlayerData>.Inst.SkillPoint;
            if (isCal)
                useMoney = GetNowUseItem(true);
            mPlayerMoneyIcon.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk250");
        }
        else
        {
            nowMoney = Singleton<GPlayerData>.Inst.Money;
            if (isCal)
                useMoney = GetNowUseItem(false);
            mPlayerMoneyIcon.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk060");
        }
        mPlayerMoney.text = ((uint)(nowMoney - useMoney)).ToString();
    }

    /// <summary>
    /// 跟著技能變化，有更新要更動的地方
    /// </summary>
    public uint GetNowUseItem(bool isPlayer)
    {
        // Sums the cost of each held fake level from the stored level upward: stored level 3 with
        // 2 fake levels costs 3 x 350 + 4 x 350 = 2450 for a warrior other than index 0.
        uint moneyTemp = 0;
        sSaveMan man = new sSaveMan(true);
        Singleton<GPlayerData>.Inst.GetNewSaveMan(mNowManIdx, ref man);
        if (isPlayer)
        {
            for (int i = 0; i < mFakeSkillCount; i++)
            {
                moneyTemp += Singleton<ChangeSkillSys>.Inst.GetSkillSpend(man.SkillAy[Singleton<WarriorSys>.Inst.NowUpSkillIdx].Id,
                        (ushort)(man.SkillAy[Singleton<WarriorSys>.Inst.NowUpSkillIdx].Lv + i));
            }
        }
        else
        {
            for (int i = 0; i < mFakeSkillCount; i++)
            {
                moneyTemp += (uint)((man.SkillAy[Singleton<WarriorSys>.Inst.NowUpSkillIdx].Lv + i) * 350);
            }
        }
        return moneyTemp;
    }

    /// <summary>
    /// 檢查是否達到當前最大技能
    /// </summary>
    /// <param name="index"></param>
    /// <param name="man"></param>
    /// <returns></returns>
    public bool CheckMaxLvSkill(int index, sSaveMan man)
    {
        // Slots 0 and 1 depend on active ties whose AddID1 is 103 or 102 respectively, tie i being
        // bit i + 1 of mManTemp.Ties; index 2 and up checks skill slot index - 2 (index 3 reads
        // slot 1) for level 5 or more.
        sWarriorType wtp = Singleton<GData>.Inst.GetWarriorData(man.ID);
        switch (index)
        {
            case 0:
                for (int i = 0; i < wtp.Ties.Length; i++)
                {
                    if (Singleton<GData>.Inst.GetTiesData(wtp.Ties[i]).AddID1 == 103 &&
                        GUtil.GetFlag(mManTemp.Ties, i + 1))
                        return true;
                }
                return false;
            case 1:
                for (int i = 0; i < wtp.Ties.Length; i++)
                {
                    if (Singleton<GData>.Inst.GetTiesData(wtp.Ties[i]).AddID1 == 102 &&
                        GUtil.GetFlag(mManTemp.Ties, i + 1))
                        return true;
                }
                return false;
            case 2:
            case 3:
            case 4:
            default:
                return man.SkillAy[index - 2].Lv >= 5;
        }
    }

    public void UpdateTiesData()
    {
        // Draws the biography and one row per tie of the current warrior.
        sSaveMan man = Singleton<GPlayerData>.Inst.GetWarrior(mNowManIdx);
        sWarriorType wtp = Singleton<GData>.Inst.GetWarriorData(man.ID);
        mManLifeText.text = GText.Get(wtp.Biography);
        bool isOpen = false;
        for (int i = 0; i < mTiesInfoText.Length; i++)
        {
            // Colors are set before content so blank rows still get the inactive look.
            isOpen = (bool)GUtil.GetFlag(mManTemp.Ties, i + 1);
            SetTiesTexColor(i, isOpen);

            // A zero tie ID or a table row with ID 0 leaves the row blank.
            if (wtp.Ties[i] == 0)
            {
                SetNullTiesData(i);
            }
            else
            {
                sTiesType stp = Singleton<GData>.Inst.GetTiesData(wtp.Ties[i]);

                if (stp.ID == 0)
                {
                    SetNullTiesData(i);
                }
                else
                {
                    mTiesInfoText[i].Name.text = GText.Get(stp.Name);
                    // Active state is passed in so the description can include tie bonuses.
                    mTiesInfoText[i].Info.text = Singleton<TiesSys>.Inst.GetTiesInfoStr(stp.ID, man.ID, mManTemp.ItemAy, isOpen);  /// 經過羈絆補正後的敘述

                    mTiesInfoText[i].ColorBack.gameObject.SetActive(isOpen);
                    mTiesInfoText[i].AddInfo.text = Singleton<TiesSys>.Inst.GetTiesAddInfoStr(stp.ID);
                }
            }
        }
    }

    /// <summary>
    /// Clears all three texts of a row; its colors are left as set.
    /// </summary>
    public void SetNullTiesData(int idx)
    {
        mTiesInfoText[idx].Name.text = string.Empty;
        mTiesInfoText[idx].Info.text = string.Empty;
        mTiesInfoText[idx].AddInfo.text = string.Empty;
    }

    /// <summary>
    /// Active ties get the green background and bright name, inactive ones the grey pair.
    /// </summary>
    public void SetTiesTexColor(int idx, bool isOpen)
    {
        mTiesInfoText[idx].Name.color = isOpen ? GColor.Game_Color_21 : TIES_GRAY;
        mTiesInfoText[idx].Info.color = GColor.Game_Color_1;
        mTiesInfoText[idx].NameBack.color = isOpen ? TIES_GREEN : TIES_GRAY;
    }

    /// <summary>
    /// 設定當前畫面要顯示幾個equip
    /// </summary>
    /// <param name="page">0 = 主 , 1 = 技 ,2 = 裝 </param>
    public void SetPage(byte page)
    {
        // Changing page clears held fake levels, then shows the page object, updates buttons and
        // contents, and finally the skill and tie dots.
        mNowPage = page;
        mFakeSkillCount = 0;
        UpdatePageObj();
        UpdatePageBtn();
        UpdatePageInfo();
        UpdateSkillDot();
        UpdateTiesDot();
    }

    public void UpdateTiesDot()
    {
        bool isFlag = false;
        // Dot shows if any tie is flagged as newly opened.
        for (int i = 0; i < mManTemp.TiesFirstOpen.Length; i++)
        {
            if (mManTemp.TiesFirstOpen[i])
            {
                isFlag = true;
                break;
            }
        }

        mTiesDot.SetActive(isFlag);
    }

    public void UpdateLvUpBtn()
    {
        // Level-up button is disabled with the grey sprite for warrior index 0 and enabled for
        // every other index.
        if (mNowManIdx == 0)
        {
            mLvUpBtn.image.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("but04");
            mLvUpBtn.interactable = false;
        }
        else
        {
            mLvUpBtn.image.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("but02");
            mLvUpBtn.interactable = true;
        }
    }

    public void ClearTiesFlag()
    {
        // Clears newly-opened flags in the stored data for this warrior; mManTemp on this screen
        // keeps its flags until the next ResetManTemp.
        sManTemp man = Singleton<GPlayerData>.Inst.GetManTemp(mNowManIdx);
        for (int i = 0; i < mManTemp.TiesFirstOpen.Length; i++)
        {
            man.TiesFirstOpen[i] = false;
        }
        Singleton<GPlayerData>.Inst.SetManTemp(mNowManIdx, man);
    }

    public void UpdateSkillDot()
    {
        sSaveMan man = new sSaveMan(true);
        // Dot reflects whether any skill can be raised, counting the current fake levels.
        Singleton<GPlayerData>.Inst.GetNewSaveMan(mNowManIdx, ref man);
        mSkillDot.SetActive(Singleton<WarriorSys>.Inst.GetSkillDot(man, mFakeSkillCount));
    }
    /// <summary>
    /// 按下按鈕設定介面的方式
    /// </summary>
    /// <param name="obj"></param>
    public void SetPage(GameObject obj)
    {
        byte setPage = 0;
        // Button names B01-B03 map to pages 0-2; other names give page 0.
        switch (obj.name)
        {
            case "B01":

                setPage = 0;
                break;
            case "B02":
                setPage = 1;
                break;
            case "B03":
                setPage = 2;
                break;
        }
        // Page changes are ignored while a skill button is held.
        if (mState != CountState.Doing)
            SetPage(setPage);
    }

    private void UpdatePageInfo()
    {
        // Name, equipment, battle point and pet are drawn for every page before the page-specific
        // part.
        UpdateWarriorName();
        UpdateEquip();
        UpdateBattlePoint();
        UpdatePet();

        switch (mNowPage)
        {
            case 0:
                UpdateBaseInfo();
                UpdateRoleData();
                break;
            case 1:
                // Entering the skill page forces the hold loop back to idle.
                mState = CountState.Idel;
                UpdateSkillInfo();
                break;
            case 2:
                if (mNowManIdx == 0)
                {
                    mTiesInfoObj.SetActive(true);
                    mSoulInfoObj.SetActive(false);
                    UpdateTiesData();
                }
                else
                {
                    mTiesInfoObj.SetActive(true);
                    mSoulInfoObj.SetActive(false);
                    UpdateTiesData();
                }
                // Opening the ties page clears the newly-opened flags after the rows are drawn.
                ClearTiesFlag();
                break;

        }
        // Balance is refreshed last for every page.
        UpdatePlayerMoney();
    }

    private void UpdatePageObj()
    {
        // Shows one page object and hides the other two; other page numbers change nothing.
        switch (mNowPage)
        {
            case 0:
                mInfoPageObj.SetActive(true);
                mSkillPageObj.SetActive(false);
                mTiesPageObj.SetActive(false);
                break;
            case 1:
                mInfoPageObj.SetActive(false);
                mSkillPageObj.SetActive(true);
                mTiesPageObj.SetActive(false);
                break;
            case 2:
                mInfoPageObj.SetActive(false);
                mSkillPageObj.SetActive(false);
                mTiesPageObj.SetActive(true);
                break;

        }
    }

    private void UpdatePageBtn()
    {
    }

    private void UpdatePet()
    {
        // Only a warrior that WarriorSys reports as the player has a pet slot; any other warrior
        // gets the locked pet icon.
        if (Singleton<WarriorSys>.Inst.IsPlayer(mNowManIdx))
        {
            mPetIcon.mSelf.SetActive(true);
            // Pet value 65535 is drawn as no pet, with a dot on the slot.
            if (mManTemp.Pet == 65535)
            {
                PetIconManager.ProcessNoPetData(ref mPetIcon);
                mPetDot.SetActive(true);
            }
            else
            {
                PetInfo petInfo = Singleton<PetSys>.Inst.GetPetByRealIdx(mManTemp.Pet);
                PetIconManager.ProcessNormal(ref mPetIcon, petInfo, false, false);
                mPetDot.SetActive(false);
            }

            ShowPetModel();
        }
        else
        {
            PetIconManager.ProcessPetLock(ref mPetIcon);
            mPetDot.SetActive(false);
        }
    }

    /// <summary>
    /// 呼叫更新了所有裝備(直接改用等所有有關武將弄完)
    /// </summary>
    private void UpdateEquip()
    {
        // Draws each of the ten slots from mManTemp.ItemAy, which must be rebuilt first by
        // ResetManTemp.
        for (byte i = 0; i < mManTemp.ItemAy.Length; i++)
        {
            ItemInfo tempItem = new ItemInfo();
            // An entry of 65535 is drawn as an empty slot with the placeholder for its kind.
            if (mManTemp.ItemAy[i] == 65535)
            {
                byte kind = GetEquipKind(i + 1);
                mItemIcon[i].sprite = GFunction.GetEquipNullIcon(kind);
                mItemApt[i].sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk044");
                mItemLv[i].gameObject.SetActive(false);

                // Slots 8 and 9 map to kind 0 and get a smaller 40x47 placeholder; other slots get
                // 64x64.
                if (kind != 0)
                    mItemIcon[i].rectTransform.sizeDelta = new Vector2(64f, 64f);
                else
                    mItemIcon[i].rectTransform.sizeDelta = new Vector2(40f, 47f);

                mItemStar[i].gameObject.SetActive(false);
            }
            else
            {
                tempItem = GFunction.GetBagItemInfoData(mManTemp.ItemAy[i]);
                mItemIcon[i].sprite = GFunction.GetItemIcon(tempItem.ID);
                mItemApt[i].sprite = GFunction.GetColorLvIcon(tempItem.ColorLv);
                mItemLv[i].gameObject.SetActive(true);
                // Growth level text only appears above level 0, and stars only for a non-zero
                // rank.
                if (tempItem.GrowLv > 0)
                    mItemLv[i].text = string.Format(GText.Get(20733), tempItem.GrowLv);
                else
                    mItemLv[i].gameObject.SetActive(false);

                if (tempItem.Rank != 0)
                {
                    mItemStar[i].gameObject.SetActive(true);
                    mItemStar[i].sprite = GFunction.GetRankStarIcon(tempItem.Rank);
                }
                else
                    mItemStar[i].gameObject.SetActive(false);

                mItemIcon[i].rectTransform.sizeDelta = new Vector2(65f, 65f);
            }

            mItemDot[i].SetActive(false);
            // Slots 8 and 9 never get a dot; other slots show it when wearing or evolution is
            // possible.
            if (i != 8 && i != 9)
            {
                if (Singleton<BagSys>.Inst.CheckWearEquipDotByOne(mNowManIdx, i))
                {
                    mItemDot[i].SetActive(true);
                }

                bool isEvoDot = Singleton<ItemSys>.Inst.GetEquipEvolutionDot(tempItem.ID, GetEquipKind(i + 1));
                if (isEvoDot)
                {
                    mItemDot[i].SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Takes a one-based slot number; slots 1-8 map to kind codes, with 7 and 8 sharing 114, and
    /// anything else gives 0.
    /// </summary>
    private byte GetEquipKind(int idx)
    {
        switch (idx)
        {
            case 1:
                return 101;
            case 2:
                return 110;
            case 3:
                return 111;
            case 4:
                return 112;
            case 5:
                return 113;
            case 6:
                return 115;
            case 7:
                return 114;
            case 8:
                return 114;
        }
        return 0;
    }

    /// <summary>
    /// 打開裝備的頁面用的
    /// </summary>
    /// <param name="obj"></param>
    public void OpenEquipUI(GameObject obj)
    {
        // Slots 8 and 9 do not open the equipment page.
        byte equipIdx = TransObjNameToEquipIdx(obj.name);
        if (equipIdx == 8 || equipIdx == 9)
        {
            return;
        }

        ushort realIdx = mManTemp.ItemAy[equipIdx];
        // mIsOpenEquip is set only when BagSys opens the page, so the change animation plays on
        // the next recalculation.
        if (Singleton<BagSys>.Inst.OpenWearEquip(realIdx, mNowManIdx, equipIdx))
        {
            mIsOpenEquip = true;
            Singleton<WarriorSys>.Inst.SetNowRoleIdx(mNowManIdx);
        }
    }

    public void OpenPetInfoUI()
    {
        // Stores the pet in PetSys before moving to the pet page, which receives the warrior
        // index.
        Singleton<PetSys>.Inst.SelectedPetRealIdx = mManTemp.Pet;
        MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.PetInfo, mNowManIdx);
    }

    /// <summary>
    /// 帶選定的人 帶走
    /// </summary>
    public void GoTrainUI()
    {
        // Stores the warrior in WarriorSys and opens the training page with the warrior index and
        // 2.
        Singleton<WarriorSys>.Inst.SetNowRoleIdx(mNowManIdx);
        MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.Train,
            mNowManIdx, 2);
    }

    /// <summary>
    /// 把射裝備坑的名稱改成實際數字
    /// </summary>
    /// <param name="name">裝備頭子名稱</param>
    /// <returns></returns>
    private byte TransObjNameToEquipIdx(string name)
    {
        // Slot names S01-S10 map to 0-9; any other name gives 0.
        switch (name)
        {
            case "S01":
                return 0;
            case "S02":
                return 1;
            case "S03":
                return 2;
            case "S04":
                return 3;
            case "S05":
                return 4;
            case "S06":
                return 5;
            case "S07":
                return 6;
            case "S08":
                return 7;
            case "S09":
                return 8;
            case "S10":
                return 9;

        }
        return 0;
    }

    /// <summary>
    /// 關閉介面轉回來主介面的時候
    /// </summary>
    public void CloseUI()
    {
        // Stops running shows and sends equipment and formation before going back to the main
        // screen.
        Singleton<ShowSys>.Inst.StopUnitShow();
        Singleton<BagSys>.Inst.SendWearEquip();
        Singleton<FormationSys>.Inst.SendFormation();
        MonoSingleton<UGUIManager>.Inst.ReturnToMainUI();
    }

    /// <summary>
    /// 返回前一個Ui
    /// </summary>
    public void GoLastUI()
    {
        // Saves the shown warrior as the list index before going back to the previous page.
        Singleton<ShowSys>.Inst.StopUnitShow();
        Singleton<BagSys>.Inst.SendWearEquip();
        Singleton<WarriorSys>.Inst.NowRoleListIdx = mNowManIdx;
        MonoSingleton<UGUIManager>.Inst.LastPage();
    }

    public void SetNowManIdx(byte manIdx)
    {
        mNowManIdx = manIdx;
    }

    /// <summary>
    /// 重計算人物資料連裝備資料
    /// </summary>
    public void ResetManTemp()
    {
        // Rebuilds mManTemp and compares battle points before and after to play the pending
        // animations.
        uint battlePointOld = 0;
        uint battlePointNow = 0;

        // The old battle point is taken from the previous cache before it is replaced.
        battlePointOld = Singleton<GPlayerData>.Inst.GetTotalBattlePoint(mNowManIdx, mManTemp);

        sManTemp manTempOld = mManTemp;
        // The reloaded cache is then changed by pending equipment and ties before the stats are
        // counted.
        mManTemp = Singleton<GPlayerData>.Inst.GetManTemp(mNowManIdx);

        UpdateEquipTemp();
        //羈絆
        Singleton<TiesSys>.Inst.CheckTies(ref mManTemp.Ties, mNowManIdx, 0, mManTemp, default(sBattlePosAy));

        sCountInfo warData = Singleton<GPlayerData>.Inst.GetNowCountInfo(mNowManIdx);

        Singleton<GPlayerData>.Inst.ResetCountInfo(mManTemp.ItemAy, mManTemp.Pet, ref warData);

        sSaveMan man = new sSaveMan(true);

        for (int i = 0; i < man.SkillAy.Length; i++)
        {
            man.SkillAy[i] = new sId2nLv();
        }

        // Skill levels used for stats include held fake levels and planned quick increments, so
        // shown power matches the preview.
        Singleton<GPlayerData>.Inst.GetNewSaveMan(mNowManIdx, ref man);
        man.SkillAy[Singleton<WarriorSys>.Inst.NowUpSkillIdx].Lv += mFakeSkillCount;
        //--------------------------一口氣升後扣掉
        for (int i = 0; i < mSkillUpTempAy.Length; i++)
        {
            man.SkillAy[i].Lv += mSkillUpTempAy[i];
        }
        //---------------------------------
        Singleton<GPlayerData>.Inst.ResetCountInfo(mNowManIdx, man, ref warData);
        mManTemp = GCalculate.CountManTemp(man, mManTemp, warData);
        battlePointNow = Singleton<GPlayerData>.Inst.GetTotalBattlePoint(mNowManIdx, mManTemp);

        if (mIsOpenEquip)
        {
            // Tie checks for kinds 2 and 8 run against the old cache before the change texts are
            // built.
            mManTemp = Singleton<TiesSys>.Inst.TiesShowCheck(mNowManIdx, mManTemp, manTempOld, 2);
            mManTemp = Singleton<TiesSys>.Inst.TiesShowCheck(mNowManIdx, mManTemp, manTempOld, 8);
            EquipChangeShow(manTempOld, mManTemp, man.ID);
            Singleton<ShowSys>.Inst.AddPowerStep(battlePointOld, battlePointNow);
            Singleton<ShowSys>.Inst.Show();
            // The player's movement speed is updated after an equipment change.
            MonoSingleton<PlayerManager>.Inst.Self.UpdateSpeed();
            mIsOpenEquip = false;
            Singleton<WarriorSys>.Inst.UpdateWarriorDot();
        }

        if (mIsSkillShow)
        {
            MonoSingleton<EffectSys>.Inst.Play(EShowParticle.AddEquip, 10,
                false, mSkillIconInfo[Singleton<WarriorSys>.Inst.NowUpSkillIdx].IconBtn.transform);
            Singleton<ShowSys>.Inst.AddPowerStep(battlePointOld, battlePointNow);
            Singleton<ShowSys>.Inst.Show();
            mIsSkillShow = false;
        }

        if (mIsQuickLvUpShow)
        {
            Singleton<ShowSys>.Inst.AddPowerStep(battlePointOld, battlePointNow);
            Singleton<ShowSys>.Inst.Show();
            mIsQuickLvUpShow = false;
        }
    }


    /// <summary>
    /// 顯示出模型用的
    /// </summary>
    public void ShowModel()
    {
        // Picks the evolution model for the current evolution level; model 0 falls back to a
        // general appearance by sex.
        sSaveMan man = Singleton<GPlayerData>.Inst.GetWarrior(mNowManIdx);
        sWarriorType type = Singleton<GData>.Inst.GetWarriorData(man.ID);
        ushort module = type.EvoModule[man.EvoLevel.Lv - 1];
        Appearance app;
        if (module != 0)
            app = new Appearance(module, type, (int)(man.EvoLevel.Lv - 1));
        else
            app = new Appearance(0u, ((EGender)type.Sex), ECareer.General);

        // Renders into the anchor chosen by list item number % 3, matching SetData's layout.
        CoroutineMgr.StartCoroutineEx(RenderTextureManager.ShowModel_Complete(0, mModelPoint[mScrollSys.NowItemNo() % 3], app));
    }

    /// <summary>
    /// 顯示出該武將的寵物
    /// </summary>
    public void ShowPetModel()
    {
        // Renders the pet in slot 1, or hides that slot when the warrior has no pet.
        sSaveMan man = Singleton<GPlayerData>.Inst.GetWarrior(mNowManIdx);
        sWarriorType type = Singleton<GData>.Inst.GetWarriorData(man.ID);
        PetInfo petInfo = Singleton<PetSys>.Inst.GetPetByRealIdx(mManTemp.Pet);
        if (petInfo != null)
        {
            Appearance app = new Appearance(1u, petInfo.AppearanceData.ID, petInfo.AppearanceData);
            // Pet anchor 0 when the warrior's Pet flags include the pet's type, otherwise anchor
            // 1.
            int pos = GUtil.GetFlag(type.Pet, (int)petInfo.PetType) ? 0 : 1;
            CoroutineMgr.StartCoroutineEx(RenderTextureManager.ShowModel_Complete(1, mPetModelPoint[mScrollSys.NowItemNo() % 3][pos], app, LoadPetModelEnd));
        }
        else
        {
            RenderTextureManager.HideModel(1);
        }
    }

    /// <summary>
    /// Applies the pet's scale once the model is loaded; the pet is looked up again from mManTemp.
    /// </summary>
    private void LoadPetModelEnd(int idx, GameObject obj)
    {
        PetInfo petInfo = Singleton<PetSys>.Inst.GetPetByRealIdx(mManTemp.Pet);
        obj.transform.localScale = petInfo.AppearanceData.PetScale;
    }

    /// <summary>
    /// 裝備變化的跑動
    /// </summary>
    /// <param name="oldManTemp"></param>
    /// <param name="newManTemp"></param>
    public void EquipChangeShow(sManTemp oldManTemp, sManTemp newManTemp, ushort warID)
    {
        // Builds one change text per stat whose value changed, in the same effect numbering as
        // UpdateBaseInfo, then plays them at mSetEffectPoint.
        mEquipShowList.Clear();
        int show = 0;

        show = newManTemp.BaseValue.STR - oldManTemp.BaseValue.STR;
        SetEquipShowStr(1, show);

        show = newManTemp.BaseValue.INT - oldManTemp.BaseValue.INT;
        SetEquipShowStr(2, show);

        show = newManTemp.BaseValue.POL - oldManTemp.BaseValue.POL;
        SetEquipShowStr(3, show);

        show = newManTemp.BaseValue.LED - oldManTemp.BaseValue.LED;
        SetEquipShowStr(4, show);

        show = newManTemp.BaseValue.SEP - oldManTemp.BaseValue.SEP;
        SetEquipShowStr(5, show);

        show = (int)(newManTemp.BatAttr.Attack - oldManTemp.BatAttr.Attack);
        SetEquipShowStr(6, show);

        show = (int)(newManTemp.BatAttr.MagicAtk - oldManTemp.BatAttr.MagicAtk);
        SetEquipShowStr(7, show);

        show = newManTemp.BatAttr.Heal - oldManTemp.BatAttr.Heal;
        SetEquipShowStr(8, show);

        show = (int)(newManTemp.BatAttr.Hp - oldManTemp.BatAttr.Hp);
        SetEquipShowStr(9, show);

        show = (int)(newManTemp.BatAttr.Defense - oldManTemp.BatAttr.Defense);
        SetEquipShowStr(10, show);

        show = newManTemp.BatAttr.Speed - oldManTemp.BatAttr.Speed;
        SetEquipShowStr(11, show);

        show = newManTemp.BatAttr.Hit - oldManTemp.BatAttr.Hit;
        SetEquipShowStr(12, show);

        show = newManTemp.BatAttr.Dodge - oldManTemp.BatAttr.Dodge;
        SetEquipShowStr(13, show);

        show = newManTemp.BatAttr.AtkBack - oldManTemp.BatAttr.AtkBack;
        SetEquipShowStr(14, show);

        show = newManTemp.BatAttr.Guard - oldManTemp.BatAttr.Guard;
        SetEquipShowStr(15, show);

        show = newManTemp.BatAttr.GuardValue - oldManTemp.BatAttr.GuardValue;
        SetEquipShowStr(16, show);

        show = newManTemp.BatAttr.IncDamage - oldManTemp.BatAttr.IncDamage;
        SetEquipShowStr(17, show);

        show = newManTemp.BatAttr.DecDamage - oldManTemp.BatAttr.DecDamage;
        SetEquipShowStr(18, show);

        show = newManTemp.BatAttr.BuffHit - oldManTemp.BatAttr.BuffHit;
        SetEquipShowStr(19, show);

        show = newManTemp.BatAttr.BuffDodge - oldManTemp.BatAttr.BuffDodge;
        SetEquipShowStr(20, show);

        show = newManTemp.BatAttr.BreakValue - oldManTemp.BatAttr.BreakValue;
        SetEquipShowStr(21, show);

        show = newManTemp.BatAttr.BreakAdd - oldManTemp.BatAttr.BreakAdd;
        SetEquipShowStr(22, show);

        show = newManTemp.BatAttr.ArmorValue - oldManTemp.BatAttr.ArmorValue;
        SetEquipShowStr(23, show);

        show = newManTemp.BatAttr.ArmorDec - oldManTemp.BatAttr.ArmorDec;
        SetEquipShowStr(24, show);

        show = newManTemp.BatAttr.SpAdd - oldManTemp.BatAttr.SpAdd;
        SetEquipShowStr(26, show);

        show = newManTemp.BatAttr.InitAction - oldManTemp.BatAttr.InitAction;

        for (int i = 0; i < mEquipShowList.Count; i++)
        {
            Singleton<ShowSys>.Inst.AddEquipStep(mEquipShowList[i].Str, mEquipShowList[i].Color, mSetEffectPoint.transform.localPosition);
        }

        Singleton<ShowSys>.Inst.Show();

        // Collects ties of kind 2, 8 or 9 that are active in the new cache but not in the old one.
        sWarriorType man = Singleton<GData>.Inst.GetWarriorData(warID);
        List<ushort> tempList = new List<ushort>();
        for (int i = 0; i < man.Ties.Length; i++)
        {
            sTiesType temp = Singleton<GData>.Inst.GetTiesData(man.Ties[i]);
            if (temp.ID == 0)
                continue;
            if (temp.Kind != 2 && temp.Kind != 8 && temp.Kind != 9)
                continue;
            if (GUtil.GetFlag(newManTemp.Ties, i + 1)
                && !GUtil.GetFlag(oldManTemp.Ties, i + 1))
            {
                tempList.Add(temp.ID);
            }
        }
        // Newly active tie names are joined with "、" into one popup, using the player's name for
        // the player and the warrior's name otherwise.
        if (tempList.Count != 0)
        {
            string str = string.Empty;
            for (int i = 0; i < tempList.Count; i++)
            {
                if (i != 0)
                {
                    str += "、";
                }
                sTiesType temp = Singleton<GData>.Inst.GetTiesData(tempList[i]);
                str += GText.Get(temp.Name);
            }
            if (GFunction.CheckIsPlayer(warID))
            {
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.PopupWords, string.Format(GText.Get(65999), Singleton<GPlayerData>.Inst.Name, str));
            }
            else
            {
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.PopupWords, string.Format(GText.Get(65999), GText.Get(man.Name), str));
            }
        }
    }

    /// <summary>
    /// Zero changes add nothing; positive ones get "+" and color 62, negative ones keep their minus
    /// sign and get color 33, e.g. effect 6 with 12 becomes label+"+12".
    /// </summary>
    private void SetEquipShowStr(byte effectNum, int val)
    {
        if (val == 0)
            return;
        EquipShowUint temp = new EquipShowUint();
        Color tempStr;
        if (val > 0)
        {
            temp.Str = GFunction.ItemEffect(effectNum) + "+" + val.ToString();
            tempStr = GColor.Game_Color_62;
        }
        else
        {
            temp.Str = GFunction.ItemEffect(effectNum) + val.ToString();
            tempStr = GColor.Game_Color_33;
        }
        temp.Color = tempStr;
        mEquipShowList.Add(temp);
    }

    protected override void OnShow(bool isShow)
    {
        // The list is set up only on the first show; later shows reuse it.
        if (isShow)
        {
            if (mIsShow)
            {
                mScrollSys.Init();
                mIsShow = false;
            }
            // End state makes the next Update clear the fake count and return to idle.
            mState = CountState.End;
            mFakeSkillCount = 0;
            TextureManager.Load("T_002", mLight);

            Singleton<WarriorSys>.Inst.UpdateWarriorList(WarriorSys.ShowAptKind.All, WarriorSys.ShowKind.All, WarriorSys.OutListKind.Normal, false);
            SetNowManIdx(Singleton<WarriorSys>.Inst.GetRoleInfoNowIdx());
            // -1 forces SetRightData to redraw even when the list lands on the same item.
            mUpdateRightFlag = -1;
            mScrollSys.CommonExpand(Singleton<WarriorSys>.Inst.GetWarriorDataCount());
            mScrollSys.MoveToSomeOneForOneUnit(Singleton<WarriorSys>.Inst.GetIdxByWarIdx(mNowManIdx));
            mScrollSys.RefreshData();
            mNowPage = 0;
            mTagGroup.OnTabBtnClickEvent(0);
            SetRightData();
            ResetValuePanelPos();
            UpdateTexture();
            UpdateWarriorTalk();
        }
        else
        {
            // Hiding the screen hides all rendered models.
            RenderTextureManager.HideAll();
        }
    }

    protected override void OnShow(int[] pageAy)
    {
        // pageAy[0] is the page and pageAy[1] the warrior index to open.
        byte mPageJump = (byte)pageAy[0];
        byte mWarJump = (byte)pageAy[1];
        if (mIsShow)
        {
            mScrollSys.Init();
            mIsShow = false;
        }

        sSaveMan man = Singleton<GPlayerData>.Inst.GetWarrior(mWarJump);
        // An empty warrior record stops the show after the list set-up.
        if (man.ID == 0)
        {
            return;
        }
        Singleton<WarriorSys>.Inst.UpdateWarriorList(WarriorSys.ShowAptKind.All, WarriorSys.ShowKind.All, WarriorSys.OutListKind.Normal, false);
        // Sets the role index in WarriorSys before reading it back with GetRoleInfoNowIdx.
        Singleton<WarriorSys>.Inst.SetNowRoleIdx(mWarJump);
        MonoSingleton<MultimediaSys>.Inst.PlayWarriorTalking(man.ID, 0);
        mState = CountState.End;
        mFakeSkillCount = 0;
        TextureManager.Load("T_002", mLight);

        SetNowManIdx(Singleton<WarriorSys>.Inst.GetRoleInfoNowIdx());
        mUpdateRightFlag = -1;
        mScrollSys.CommonExpand(Singleton<WarriorSys>.Inst.GetWarriorDataCount());
        mScrollSys.MoveToSomeOneForOneUnit(Singleton<WarriorSys>.Inst.GetIdxByWarIdx(mNowManIdx));
        mScrollSys.RefreshData();
        mNowPage = mPageJump;
        mTagGroup.OnTabBtnClickEvent(mPageJump);
        SetRightData();
        ResetValuePanelPos();
        UpdateTexture();
        UpdateWarriorTalk();
    }

    /// <summary>
    /// Plays a random line for the appearance of the warrior's first evolution model.
    /// </summary>
    private void UpdateWarriorTalk()
    {
        sSaveMan man = Singleton<GPlayerData>.Inst.GetWarrior(mNowManIdx);
        sWarriorType warData = Singleton<GData>.Inst.GetWarriorData(man.ID);
        sSimpleAppearanceData app = Singleton<GData>.Inst.GetSimpleAppearanceData(warData.EvoModule[0]);
        MonoSingleton<MultimediaSys>.Inst.PlayRandTalking(app);
    }

    private void UpdateTexture()
    {
        TextureManager.Load("T_002", mLightImage);
    }

    private void ResetValuePanelPos()
    {
        TransformUtil.SetLocalPositionY(mValuePanel.transform, mValuePanelPosY);
    }

    /// <summary>
    /// 共用於更新裝備
    /// </summary>
    private void UpdateEquipTemp()
    {
        // Tells BagSys which warrior to list, then copies pending equipment of this warrior into
        // mManTemp.ItemAy.
        Singleton<BagSys>.Inst.WarriorIdx = mNowManIdx;
        sWarriorEquip[] data = Singleton<BagSys>.Inst.WarriorEquipAy;
        for (int i = 0; i < data.Length; i++)
        {
            // Entries with warrior index 255 and no removals are skipped.
            if (data[i].NowEquip.WarriorIdx == 255 && data[i].RemoveData.Count == 0)
                continue;
            if (data[i].NowEquip.WarriorIdx == mNowManIdx)
            {
                mManTemp.ItemAy[data[i].NowEquip.EquipIdx] = data[i].NowEquip.EquipRealIdx;
            }
        }
    }

    /// <summary>
    /// 按下下一位武將
    /// </summary>
    public void DoClickMoveToNext()
    {
        // Moves one entry forward; the last entry does not wrap.
        int warIdx = Singleton<WarriorSys>.Inst.GetIdxByWarIdx(mNowManIdx);
        if (warIdx + 1 < Singleton<WarriorSys>.Inst.GetWarriorDataCount())
        {
            mScrollSys.MoveToSomeOneForOneUnit(warIdx + 1);
            mScrollSys.RefreshData();
        }
    }

    /// <summary>
    /// 按下上一位武將
    /// </summary>
    public void DoClickMoveToLast()
    {
        // Moves one entry back; the first entry does not wrap.
        int warIdx = Singleton<WarriorSys>.Inst.GetIdxByWarIdx(mNowManIdx);
        if (warIdx - 1 >= 0)
        {
            mScrollSys.MoveToSomeOneForOneUnit(warIdx - 1);
            mScrollSys.RefreshData();
        }
    }

    /// <summary>
    /// Resource name of this screen.
    /// </summary>
    public override string ResName
    {
        get
        {
            return "UI015";
        }
    }

    /// <summary>
    /// UI parts of one skill slot, filled by UpdateSingleSkillData.
    /// </summary>
    [System.Serializable]
    public struct SkillIconInfo
    {
        public Image IconImg;
        public Image ColorImg;
        public Image ColorImg2;
        public Button IconBtn;
        public Button LvUpBtn;
        public Text NameText;
        public Text KindText;
        public Text NeedMoneyText;

        public GameObject LockObj;
        public Text LockText;
        public Text LvText;
        public Text BtnText;
        public Outline BtnTextLine;
        public Image MoneyIcon;
        public GameObject SpSkillObj;
        public GameObject SpeedObj;
        public GameObject Dot;
    }

    /// <summary>
    /// Label and value texts of one stat row.
    /// </summary>
    [System.Serializable]
    public struct ValueText
    {
        public Text Attr;
        public Text Value;
    }

    /// <summary>
    /// Texts and backgrounds of one tie row.
    /// </summary>
    [System.Serializable]
    public struct TiesText
    {
        public Text Name;
        public Text Info;
        public Text AddInfo;
        public Image NameBack;
        public Image ColorBack;
    }

    /// <summary>
    /// States of the hold-to-upgrade loop in Update.
    /// </summary>
    public enum CountState
    {
        Idel = 0,
        Doing = 1,
        WaitSend = 2,
        End = 3,
    }
}
