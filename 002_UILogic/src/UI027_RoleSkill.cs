/*
 * Drives a two-mode warrior screen. In Inherit mode the player picks a warrior on the left, one of
 * its skill slots 2 to 4, and an offering warrior on the right, then sees a success rate and sends
 * an inherit request. In WarEvolution mode the picked warrior's current and evolved forms are
 * shown with level-1 stats, and an evolve request is sent. OnShow sets mUIKind and calls InitUI,
 * which chooses LeftManIdx and SelectSkillIdx and then refreshes the left side, the right side and
 * the offer list, in that order. Left and right state (manLeft, warLeft, manRight, warRight,
 * RightManIdx, SelectSkillIdx, the item toggles and StoreAdd) lives in fields shared across the
 * methods, so helpers reload what they read before using it, and server replies come back through
 * ResetUpdateUI, which shows a result message and rebuilds the screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Events;

public partial class UI027_RoleSkill : BaseUGUI
{
    /// <summary>
    /// The numeric values match pageAy[0] in OnShow(int[]): 0 selects Inherit and 1 selects
    /// WarEvolution; any other value keeps the previous mode.
    /// </summary>
    public enum eUIKind : byte
    {
        Inherit = 0,
        WarEvolution
    }
    /// <summary>
    /// Item IDs read from the bag for counts and icons. In Inherit mode SkillPellet and AvoidReel
    /// are the two optional items written into the inherit packet; in WarEvolution mode GoldItem
    /// and WarPellet are the costs checked in UpdateConfirm.
    /// </summary>
    private const UInt16 SkillPellet = 6551;
    private const UInt16 AvoidReel = 6586;
    private const UInt16 GoldItem = 5539;
    private const UInt16 WarPellet = 5480;
    /// <summary>
    /// Bag count of AvoidReel last seen; ResetUpdateUI compares the current count against it to
    /// tell whether a failed request used one up.
    /// </summary>
    private int OldAvoidReelNum = 0;
    /// <summary>
    /// Sizes storeBG; mStoreItem also holds two entries, and only indices 0 and 1 are used for item
    /// rows.
    /// </summary>
    static byte storeItem_Max = 2;

    /// <summary>
    /// Current mode; the mode-dependent methods switch on it, so OnShow must set it before InitUI
    /// runs.
    /// </summary>
    eUIKind mUIKind = eUIKind.Inherit;
    [SerializeField]
    SkillIcon[] mSkillIcon = new SkillIcon[2];
    [SerializeField]
    StoreItem[] mStoreItem = new StoreItem[2];
    public Image[] storeBG = new Image[storeItem_Max];

    /// <summary>
    /// Success-rate multiplier: 1.5 while the SkillPellet toggle is on, 1.0 otherwise.
    /// SetStoreItemDataReset sets it back to 1.0, and so does ResetUpdateUI when no pellets remain.
    /// </summary>
    float StoreAdd = 1.0f;
    //=============================================================
    sSaveMan manLeft;
    /// <summary>
    /// Cached save record and table row of the left warrior; SetLeftInfo must refresh them before
    /// LeftInfoShow, LeftSelectSkillButton, SetWarModel or SetWarValue read them.
    /// </summary>
    sWarriorType warLeft;
    /// <summary>
    /// Role index saved from WarriorSys when the screen opens; GoLastUI restores it in WarEvolution
    /// mode. It is 255 until the first OnShow(int[]).
    /// </summary>
    byte tempWarIdx = 255;
    //=============================================================
    [SerializeField]
    SelectSkillInfo[] mLeftSkillInfo = new SelectSkillInfo[3];
    /// <summary>
    /// Six stat labels each for the current form (left) and the evolved form (right), filled by
    /// ShowWarValue in a fixed order.
    /// </summary>
    [SerializeField]
    Text[] mLeftWarValue = new Text[6];
    [SerializeField]
    Text[] mRightWarValue = new Text[6];
    /// <summary>
    /// Cached right-side warrior. RightManIdx 0 means nothing is chosen, and GetSuccessRate,
    /// SelectSkillShow and UpdateConfirm treat 0 as no selection.
    /// </summary>
    sSaveMan manRight;
    sWarriorType warRight;
    [SerializeField]
    SelectSkillInfo[] mRightSkillInfo = new SelectSkillInfo[3];

    public Text mTitle;
    [SerializeField]
    InfiniteScrollSys mScrollSys;
    public GameObject WarnGoToCapture;
    public Text mNoWarText;
    //=============================================================
    byte SelectSkillIdx = 0;
    /// <summary>
    /// Number of skill rows shown per side; row i shows SkillAy[i + 2], so only slots 2, 3 and 4
    /// appear. SelectSkillIdx above indexes SkillAy directly (2 to 4), not the row.
    /// </summary>
    const byte SkillItemNum = 3;
    public GameObject mLeftSkillObj;
    public GameObject mSkillInfoObj;
    public GameObject mWarInfoObj;
    float SuccessRate = 0;
    /// <summary>
    /// Toggle states of the two Inherit item rows; Send004_21 writes them into the packet, and
    /// SetStoreItemData switches a toggle off when its item count is 0.
    /// </summary>
    bool StoreIdx_1 = false;
    bool StoreIdx_2 = false;
    //=============================================================
    public Text mRate;
    public Image ConfirmBG;
    public Image mRateBackImage;
    public Text ConfirmName;
    //=============================================================
    byte LeftManIdx = 0;
    public Text mLeftName;
    [SerializeField]
    InfiniteScrollSys mLeftRoleScrollSys;

    public Text mItemInfoTxt1;
    public Text mItemInfoTxt2;
    public Text mButtonInfoTxt;

    public Text mRightEvoWarName;
    public Button mRightMagnifier;

    public GameObject mLeftWarriorPosObj;
    public GameObject mNowEvoInfoObj;
    public GameObject mSimpleWarInfoBtnObj;
    public RawImage  mLeftNoManImage;
    public RawImage  mRightNoManImage;
    //===============
    byte RightManIdx = 0;
    public GameObject mRightSkillObj;
    //---------------
    public Image mRightRole;
    public Text mRightName;
    public Image mRightRoleBG;
    public Text mRightLevel;
    public Image mRightRankStar;
    public Text PleaseSelect;
    public GameObject mRightWarriorPosObj;

    /// <summary>
    /// Last scroll position (Inherit) or LeftManIdx (WarEvolution) applied to the left side.
    /// onChangeSetLeftData returns early when its target equals this value, so callers set it to -1
    /// to force a refresh.
    /// </summary>
    int mUpdateLeftFlag = 0;

    /// <summary>
    /// Set by EvoSucess; the next OnShow(int[]) clears it and opens with InitUI(0) in place of the
    /// passed warrior.
    /// </summary>
    bool mIsReturnFlag = false;

    #region Function
    /// <summary>
    /// Both scroll lists are initialised once after load, before InitUI expands and refreshes them.
    /// </summary>
    protected override void OnLoadComplete()
    {
        mScrollSys.Init();
        mLeftRoleScrollSys.Init();
    }

    /// <summary>
    /// Chooses the two item icons by mode: the item rows hold optional boosts in Inherit and costs
    /// in WarEvolution.
    /// </summary>
    void UpdateItemIcon()
    {
        switch (mUIKind)
        {
            case eUIKind.Inherit:
                mStoreItem[0].Icon.sprite = GFunction.GetItemIcon((UInt16)UI027_RoleSkill.SkillPellet);
                mStoreItem[1].Icon.sprite = GFunction.GetItemIcon((UInt16)UI027_RoleSkill.AvoidReel);
                break;
            case eUIKind.WarEvolution:
                mStoreItem[0].Icon.sprite = GFunction.GetItemIcon((UInt16)UI027_RoleSkill.GoldItem);
                mStoreItem[1].Icon.sprite = GFunction.GetItemIcon((UInt16)UI027_RoleSkill.WarPellet);
                break;
        }
    }


    /// <summary>
    /// 女角資料設定
    /// </summary>
    /// <param name="count"></param>
    /// <param name="unit"></param>
    public void SetRoleData(int count, ref RoleSelect.SRoleSelect unit)
    {
        // Negative positions are ignored. The list position is turned into a save index through
        // the warrior list held by WarriorSys.
        if (count < 0) return;
        byte ListIdx = (byte)count;
        byte index = Singleton<WarriorSys>.Inst.GetWarriorDataIdx(ListIdx);
        sSaveMan man = Singleton<GPlayerData>.Inst.GetWarrior(index);
        sWarriorType war = Singleton<GData>.Inst.GetWarriorData(man.ID);
        // A warrior ID of 0 marks an empty entry, so the frame and icon are hidden and the level
        // and star fields keep what they had.
        if (man.ID == 0)
        {
            unit.WarriorBG.gameObject.SetActive(false);
            unit.Icon.gameObject.SetActive(false);
        }
        else
        {
            unit.WarriorBG.gameObject.SetActive(true);
            // The frame colour is picked with Rarity + 1, the same offset used for frames in
            // SetOfferData and RightInfoShow and for rank in SetWarValue.
            unit.WarriorBG.sprite = GFunction.GetColorLvIcon((byte)(war.Rarity + 1));
            unit.Icon.gameObject.SetActive(true);
            unit.Level.text = string.Format(GText.Get(20008), man.Level.Lv);
            unit.RankStar.sprite = GFunction.GetRankStarIcon(man.Rank);
            unit.Icon.sprite = GFunction.GetWarriorIcon(man.ID);
        }
    }

    /// <summary>
    /// Refreshes the left side for the current LeftManIdx without stepping the scroll list. Inherit
    /// goes through onChangeSetLeftData(0) and WarEvolution through ChangeLeftWarData.
    /// </summary>
    public void SetLeftData()
    {
        switch (mUIKind)
        {
            case eUIKind.Inherit:
                onChangeSetLeftData(0);
                break;
            case eUIKind.WarEvolution:
                ChangeLeftWarData(0);
                break;
        }
    }
    /// <summary>
    /// 往左切換女角
    /// </summary>
    public void onChangeLeft()
    {
        onChangeSetLeftData(-1);
    }
    /// <summary>
    /// 往右切換女角
    /// </summary>
    public void onChangeRight()
    {
        onChangeSetLeftData(+1);
    }

    /// <summary>
    /// 腳色變更狀況
    /// </summary>
    void onChangeSetLeftData(int ChangeValue = 0)
    {
        // The target position is the scroll list's current item plus -1, 0 or +1. A ChangeValue of
        // 0 reapplies the current item, which only does work after mUpdateLeftFlag was set to -1.
        var nextItemNo = mLeftRoleScrollSys.NowItemNo() + ChangeValue;
        if (nextItemNo == mUpdateLeftFlag)
            return;

        int dataIdx = Singleton<WarriorSys>.Inst.GetWarriorDataIdx((byte)nextItemNo);
        // A value of 255 from GetWarriorDataIdx means there is no warrior at that position, so
        // stepping past either end of the list does nothing and leaves mUpdateLeftFlag unchanged.
        if (dataIdx < 0 || dataIdx == 255) return;
        LeftManIdx = (byte)dataIdx;
        mUpdateLeftFlag = nextItemNo;

        // SetLeftInfo runs first because LeftInfoShow and LeftSelectSkillButton read manLeft and
        // warLeft.
        SetLeftInfo(LeftManIdx);
        LeftInfoShow();

        sSaveMan man = Singleton<GPlayerData>.Inst.GetWarrior(LeftManIdx);
        sSkillType skill = new sSkillType();
        // Picks the first of slots 2 to 4 that is not a special skill and has a positive
        // InheritRate. For example, if slot 2 is special, slot 3 has rate 0 and slot 4 has rate
        // 30, SelectSkillIdx becomes 4. If no slot qualifies, the previous SelectSkillIdx is kept.
        for (byte i = 2; i < 5; i++)
        {
            skill = Singleton<GData>.Inst.GetSkillData(man.SkillAy[i].Id);
            if (Singleton<WarriorSys>.Inst.CheckSpSkill(skill)) continue;
            if (skill.InheritRate > 0)
            {
                SelectSkillIdx = i;
                break;
            }
        }
        // Applying the slot also clears the right-side choice and rebuilds the offer list for this
        // warrior and slot.
        LeftSelectSkillButton(SelectSkillIdx);
        Singleton<WarriorSys>.Inst.SetNowRoleIdx(LeftManIdx);

        // Only a real step animates the list; a refresh with 0 leaves the scroll position as it
        // is.
        if (ChangeValue != 0)
            mLeftRoleScrollSys.MoveToSomeOneForOneUnitByDoTween(nextItemNo);
    }

    
    /// <summary>
    /// WarEvolution counterpart of onChangeSetLeftData. It records LeftManIdx in mUpdateLeftFlag,
    /// reloads the left warrior, draws both models and the level-1 stats, and then sets the left
    /// name and the evolved-form label.
    /// </summary>
    private void ChangeLeftWarData(int ChangeValue = 0)
    {
        mUpdateLeftFlag = LeftManIdx;

        // SetWarModel and SetWarValue both work from warLeft, so the reload comes first.
        SetLeftInfo(LeftManIdx);        
        SetWarModel();
        SetWarValue();

        if (LeftManIdx == 255)
        {
            mLeftName.text = string.Empty;
        }
        else
        {
            mLeftName.text = GFunction.GetWarName(manLeft.ID);
            mLeftName.color = GFunction.GetWarColorLv(warLeft.Rarity);
        }

        if (mUIKind == eUIKind.WarEvolution)
        {
            // An EvoWarId of 0 means the warrior has no evolved form, and in that case the evolved
            // name and the magnifier button are hidden.
            if (warLeft.EvoWarId != 0)
            {
                var epostWar = Singleton<GData>.Inst.GetWarriorData(warLeft.EvoWarId);
                mRightEvoWarName.gameObject.SetActive(true);
                mRightEvoWarName.text = GFunction.GetWarName(epostWar.ID);
                mRightEvoWarName.color = GFunction.GetWarColorLv(epostWar.Rarity);
                mRightMagnifier.gameObject.SetActive(true);
            }
            else
            {
                mRightEvoWarName.gameObject.SetActive(false);
                mRightMagnifier.gameObject.SetActive(false);
            }
        }
        else
        {
            mRightEvoWarName.gameObject.SetActive(false);
            mRightMagnifier.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Only Inherit mode uses the left role scroll. The list is sized to the warrior list, scrolled
    /// to LeftManIdx's position and then redrawn.
    /// </summary>
    void SetSelectLeftRole()
    {
        if (mUIKind == eUIKind.Inherit)
        {
            mLeftRoleScrollSys.CommonExpand(Singleton<WarriorSys>.Inst.GetWarriorDataCount());
            mLeftRoleScrollSys.MoveToSomeOneForOneUnit(Singleton<WarriorSys>.Inst.GetIdxByWarIdx(LeftManIdx));
            mLeftRoleScrollSys.RefreshData();
        }
    }

    /// <summary>
    /// Reloads the left save record and its table row; the left-side displays read these two
    /// fields.
    /// </summary>
    void SetLeftInfo(byte NowManIdx)
    {
        manLeft = Singleton<GPlayerData>.Inst.GetWarrior(NowManIdx);
        warLeft = Singleton<GData>.Inst.GetWarriorData(manLeft.ID);
    }

    void LeftInfoShow()
    {
        PleaseSelect.text = GText.Get(20776);
        mLeftName.text = GFunction.GetWarName(manLeft.ID);
        mLeftName.color = GFunction.GetWarColorLv(warLeft.Rarity);
        sSkillType skill = new sSkillType();
        UInt16 lv = 0;
        // UI row i shows SkillAy[i + 2]; for example, row 0 is slot 2 and is highlighted when
        // SelectSkillIdx is 2.
        for (byte i = 0; i < SkillItemNum; i++)
        {
            skill = Singleton<GData>.Inst.GetSkillData(manLeft.SkillAy[i + 2].Id);
            lv = manLeft.SkillAy[i + 2].Lv;
            bool isSkill = skill.ID > 0;
            mLeftSkillInfo[i].ItemSelt.SetActive(isSkill);
            if (isSkill)
            {
                // A special skill (CheckSpSkill) gets the Game_Color_0 background and LightPink
                // name and level text, in place of its use-type colour and Game_Color_21 text.
                if (Singleton<WarriorSys>.Inst.CheckSpSkill(skill))
                    mLeftSkillInfo[i].SkillBG.color = GColor.Game_Color_0;
                else
                    mLeftSkillInfo[i].SkillBG.color = GColor.GetSkillBGColor(skill.UseType);
                mLeftSkillInfo[i].SkillKindText.text = GFunction.GetSkillKindText(skill.Kind, skill.UseType);
                mLeftSkillInfo[i].Name.text = GText.Get(skill.Name);
                // A skill whose name text ID is 0 shows no level.
                mLeftSkillInfo[i].Level.text = skill.Name > 0 ? string.Format(GText.Get(20008), lv) : string.Empty;
                mLeftSkillInfo[i].SelectSelf.SetActive(SelectSkillIdx == (i + 2));
                mLeftSkillInfo[i].Lock.SetActive(false);
                bool isGotSkill = !Singleton<WarriorSys>.Inst.CheckSpSkill(skill);
                mLeftSkillInfo[i].Name.color = isGotSkill ? GColor.Game_Color_21 : GColor.LightPink;
                mLeftSkillInfo[i].Level.color = isGotSkill ? GColor.Game_Color_21 : GColor.LightPink;
            }
        }
        // Any change of left warrior or slot switches both item toggles off and sets StoreAdd back
        // to 1.0.
        SetStoreItemDataReset();
    }

    /// <summary>
    /// In Inherit mode, shows the offering warrior at WarriorIdx with its three skill rows, then
    /// refreshes the skill icons, rate and item rows through InfoShow. In other modes it only
    /// redraws the item rows and clears the right header.
    /// </summary>
    void RightInfoShow(byte WarriorIdx)
    {
        if (mUIKind != eUIKind.Inherit)
        {
            SetStoreItemData();
            SetRightDataEmpty();
            return;
        }

        // WarriorIdx becomes the current right choice even when it is not in the offer list;
        // InitUI and ResetUpdateUI pass 0 so that the screen starts with no right choice.
        RightManIdx = WarriorIdx;
        sSkillType skill = new sSkillType();
        UInt16 lv = 0;
        manRight = Singleton<GPlayerData>.Inst.GetWarrior(RightManIdx);
        warRight = Singleton<GData>.Inst.GetWarriorData(manRight.ID);
        skill = Singleton<GData>.Inst.GetSkillData(manRight.SkillAy[SelectSkillIdx].Id);
        // A value of -1 means this warrior is not in the current offer list (index 0, for
        // example), so the right header is cleared and every skill row is hidden.
        if (Singleton<WarriorSys>.Inst.GetIdxByWarOfferIdx(RightManIdx) == -1)
        {
            PleaseSelect.gameObject.SetActive(true);
            lv = manRight.SkillAy[SelectSkillIdx].Lv;
            SetRightDataEmpty();
            for (byte i = 0; i < SkillItemNum; i++)
            {
                mRightSkillInfo[i].ItemSelt.SetActive(false);
            }
        }
        else
        {
            PleaseSelect.gameObject.SetActive(false);
            mRightRoleBG.gameObject.SetActive(true);
            mRightName.text = GFunction.GetWarName(manRight.ID);
            mRightName.color = GFunction.GetWarColorLv(warRight.Rarity);
            mRightRoleBG.sprite = GFunction.GetWarriorIcon(manRight.ID);
            mRightLevel.text = string.Format(GText.Get(20008), manRight.Level.Lv);
            mRightRankStar.sprite = GFunction.GetRankStarIcon(manRight.Rank);
            mRightRole.gameObject.SetActive(true);
            mRightRole.sprite = GFunction.GetColorLvIcon((byte)(warRight.Rarity + 1));
            for (byte i = 0; i < SkillItemNum; i++)
            {
                skill = Singleton<GData>.Inst.GetSkillData(manRight.SkillAy[i + 2].Id);
                lv = manRight.SkillAy[i + 2].Lv;
                bool isSkill = skill.ID > 0;
                mRightSkillInfo[i].ItemSelt.SetActive(isSkill);
                if (isSkill)
                {
                    mRightSkillInfo[i].SkillBG.color = Singleton<WarriorSys>.Inst.CheckSpSkill(skill) ? GColor.Game_Color_0 : GColor.GetSkillBGColor(skill.UseType);
                    mRightSkillInfo[i].SkillKindText.text = GFunction.GetSkillKindText(skill.Kind, skill.UseType);
                    mRightSkillInfo[i].Name.text = GText.Get(skill.Name);
                    mRightSkillInfo[i].Level.text = skill.Name > 0 ? string.Format(GText.Get(20008), lv) : string.Empty;
                    // Row i is highlighted when it holds the slot being inherited; for example,
                    // SelectSkillIdx 3 highlights row 1.
                    mRightSkillInfo[i].SelectSelf.SetActive((SelectSkillIdx - 2) == i);
                    mRightSkillInfo[i].Lock.SetActive(false);
                    bool isGotSkill = !Singleton<WarriorSys>.Inst.CheckSpSkill(skill);
                    mRightSkillInfo[i].Name.color = isGotSkill ? GColor.Game_Color_21 : GColor.LightPink;
                    mRightSkillInfo[i].Level.color = isGotSkill ? GColor.Game_Color_21 : GColor.LightPink;
                }
            }
        }
        InfoShow();
    }

    /// <summary>
    /// Clears the right header only; the right skill rows are handled by the caller.
    /// </summary>
    void SetRightDataEmpty()
    {
        mRightName.text = string.Empty;
        mRightRoleBG.gameObject.SetActive(false);
        mRightLevel.text = string.Empty;
        mRightRole.gameObject.SetActive(false);
    }

    /// <summary>
    /// Reloads both warriors, then in Inherit mode computes SuccessRate = (InheritRate / 100) × c ×
    /// StoreAdd, where c grows as the two warriors' Idea values get closer.
    /// </summary>
    void GetSuccessRate()
    {
        manLeft = Singleton<GPlayerData>.Inst.GetWarrior(LeftManIdx);
        warLeft = Singleton<GData>.Inst.GetWarriorData(manLeft.ID);

        manRight = Singleton<GPlayerData>.Inst.GetWarrior(RightManIdx);
        warRight = Singleton<GData>.Inst.GetWarriorData(manRight.ID);

        // The rate comes from the right (offering) warrior's skill in the selected slot.
        sSkillType skill = Singleton<GData>.Inst.GetSkillData(manRight.SkillAy[SelectSkillIdx].Id);
        if (mUIKind == eUIKind.Inherit)
        {
            float a = skill.InheritRate / 100f;
            //--------------------------------------------------------
            // 計算意志 差異
            int b = (byte)(warLeft.Idea - warRight.Idea) > 128 ? 256 - (byte)(warLeft.Idea - warRight.Idea) : (byte)(warLeft.Idea - warRight.Idea);
            // b is the Idea difference taken around a 256 ring, so it runs from 0 to 128. Idea 10
            // against 250 gives (byte)(-240) = 16; 250 against 10 gives 240, which is above 128,
            // so b = 256 - 240 = 16. c is 1.5 at b = 0, 1.0 at b = 100 and 0.86 at b = 128; for b
            // = 16, c = (100 + 84 × 0.5) × 0.01 = 1.42.
            float c = (100f + ((100 - b) * 0.5f)) * 0.01f;
            //--------------------------------------------------------
            SuccessRate = a * c * StoreAdd;
        }
        // With no right choice the rate is forced to 0. In WarEvolution mode SuccessRate is not
        // recalculated above, so only this check changes it.
        SuccessRate = RightManIdx == 0 ? 0 : SuccessRate;
        // The display truncates and caps at 100%. For example, InheritRate 40 with b = 16 and the
        // pellet on gives 0.4 × 1.42 × 1.5 = 0.852, shown as "85%".
        mRate.text = string.Format("{0}%", (int)Mathf.Min(SuccessRate * 100, 100.0f));
    }

    /// <summary>
    /// Refreshes the two large skill icons (the left warrior's selected skill and the right
    /// warrior's same slot), the rate, the confirm button tint and the item rows.
    /// </summary>
    void InfoShow()
    {
        bool isShow = mUIKind == eUIKind.Inherit;
        // GetSuccessRate reloads the cached warriors, so the values read below come from the
        // current indices.
        GetSuccessRate();
        manLeft = Singleton<GPlayerData>.Inst.GetWarrior(LeftManIdx);
        sSkillType skill = Singleton<GData>.Inst.GetSkillData(manLeft.SkillAy[SelectSkillIdx].Id);
        if (isShow)
        {
            manRight = Singleton<GPlayerData>.Inst.GetWarrior(RightManIdx);
            sSkillType skillRight = Singleton<GData>.Inst.GetSkillData(manRight.SkillAy[SelectSkillIdx].Id);

            mSkillIcon[0].Icon.sprite = GFunction.GetSkillIcon(skill.Icon);
            mSkillIcon[0].Name.text = GText.Get(skill.Name);
            mSkillIcon[0].SkillBG.color = Singleton<WarriorSys>.Inst.CheckSpSkill(skill) ? GColor.Game_Color_0 : GColor.GetSkillBGColor(skill.UseType);
            mSkillIcon[0].SkillKindText.text = GFunction.GetSkillKindText(skill.Kind, skill.UseType);
            // If the right warrior is not in the offer list, empty records replace its data, so
            // the right icon, name and info are blanked.
            bool isNowIdx = (Singleton<WarriorSys>.Inst.GetIdxByWarOfferIdx(RightManIdx) != -1);
            if (!isNowIdx)
            {
                manRight = new sSaveMan();
                skillRight = new sSkillType();
            }
            mSkillIcon[1].Icon.gameObject.SetActive(isNowIdx);
            mSkillIcon[1].Icon.sprite = skillRight.Icon > 0 ? GFunction.GetSkillIcon(skillRight.Icon) : null;
            mSkillIcon[1].Name.text = GText.Get(skillRight.Name);
            mSkillIcon[1].InfoSelf.SetActive(isNowIdx);
            if (isNowIdx)
            {

                mSkillIcon[1].SkillBG.color = Singleton<WarriorSys>.Inst.CheckSpSkill(skillRight) ?
                GColor.Game_Color_0 : GColor.GetSkillBGColor(skillRight.UseType);
                mSkillIcon[1].SkillKindText.text = GFunction.GetSkillKindText(skillRight.Kind, skillRight.UseType);
            }
        }
        // haveMan is true when RightManIdx is not in the offer list, and in that case the confirm
        // background is dimmed with Game_Color_91.
        bool haveMan = (Singleton<WarriorSys>.Inst.GetIdxByWarOfferIdx(RightManIdx) == -1);
        ConfirmBG.color = haveMan ? GColor.Game_Color_91 : GColor.Game_Color_1;
        SetStoreItemData();
    }

    void SetStoreItemDataReset()
    {
        StoreIdx_1 = false;
        StoreIdx_2 = false;
        StoreAdd = 1.0f;
    }

    /// <summary>
    /// Redraws the two item rows from bag counts: on/off toggles in Inherit mode, and owned/needed
    /// counts in WarEvolution mode.
    /// </summary>
    void SetStoreItemData()
    {
        int need = 0;
        int ownNum = 0;
        string msg = string.Empty;
        switch (mUIKind)
        {
            case eUIKind.Inherit:
                int Item01Num = GFunction.GetBagItemTotalNum(UI027_RoleSkill.SkillPellet);
                // A toggle cannot stay on once its item is gone from the bag, so it is switched
                // off here. "bk041" is the on frame and "bk044" the off frame, the same pair
                // UseStoreItem uses.
                StoreIdx_1 = (Item01Num == 0) ? false : StoreIdx_1;
                mStoreItem[0].ColorLv.sprite = StoreIdx_1 ?
                    MonoSingleton<UGUIManager>.Inst.GetSprite("bk041") : MonoSingleton<UGUIManager>.Inst.GetSprite("bk044");
                mStoreItem[0].Icon.color = StoreIdx_1 ? GColor.Game_Color_1 : GColor.Game_Color_91;
                mStoreItem[0].Num.text = string.Format("{0}", Item01Num);

                int Item02Num = GFunction.GetBagItemTotalNum(UI027_RoleSkill.AvoidReel);
                StoreIdx_2 = (Item02Num == 0) ? false : StoreIdx_2;
                mStoreItem[1].ColorLv.sprite = StoreIdx_2 ?
                    MonoSingleton<UGUIManager>.Inst.GetSprite("bk041") : MonoSingleton<UGUIManager>.Inst.GetSprite("bk044");
                mStoreItem[1].Icon.color = StoreIdx_2 ? GColor.Game_Color_1 : GColor.Game_Color_91;
                mStoreItem[1].Num.text = string.Format("{0}", Item02Num);
                break;
            case eUIKind.WarEvolution:
                // The costs shown are 1 GoldItem and 255 WarPellet, matching the checks in
                // UpdateConfirm. A short count is coloured; for example, 100 owned shows a
                // coloured "100" followed by "/255".
                mStoreItem[0].ColorLv.sprite = GFunction.GetColorLvIcon(GFunction.GetItemColor(UI027_RoleSkill.GoldItem));
                ownNum = GFunction.GetBagItemTotalNum(UI027_RoleSkill.GoldItem);
                need = 1;
                msg = ownNum >= need ? ownNum.ToString() : GText.ColorText(ownNum.ToString(), GColor.Game_Color_33);
                mStoreItem[0].Num.text = string.Format("{0}/{1}", msg, need.ToString());
                mStoreItem[0].Icon.color = ownNum >= need ? GColor.Game_Color_1 : GColor.Game_Color_91;

                mStoreItem[1].ColorLv.sprite = GFunction.GetColorLvIcon(GFunction.GetItemColor(UI027_RoleSkill.WarPellet));
                ownNum = GFunction.GetBagItemTotalNum(UI027_RoleSkill.WarPellet);
                need = 255;
                msg = ownNum >= need ? ownNum.ToString() : GText.ColorText(ownNum.ToString(), GColor.Game_Color_33);
                mStoreItem[1].Num.text = string.Format("{0}/{1}", msg, need.ToString());
                mStoreItem[1].Icon.color = ownNum >= need ? GColor.Game_Color_1 : GColor.Game_Color_91;
                break;
        }
    }

    /// <summary>
    /// 顯示進化前後的角色模型
    /// </summary>
    void SetWarModel()
    {
        // The left point shows the current model and the right point the evolved one; when there
        // is no warrior or no evolved form, the "T_Ch_006" texture is shown in its place.
        sWarriorType nowWar = warLeft;
        sWarriorType evoWar = Singleton<GData>.Inst.GetWarriorData(nowWar.EvoWarId);
        // Both 0 and 255 are treated as no left warrior here.
        if (LeftManIdx == 0 || LeftManIdx == 255)
        {
            mLeftWarriorPosObj.SetActive(false);
            mLeftNoManImage.gameObject.SetActive(true);
            TextureManager.Load("T_Ch_006", mLeftNoManImage, true, null);
        }
        else
        {
            mLeftWarriorPosObj.SetActive(true);
            mLeftNoManImage.gameObject.SetActive(false);
            ShowModel(mLeftWarriorPosObj, nowWar, 0);
        }

        // The current-evolution info object shows only when there is no evolved form, and the
        // simple info button only when there is one.
        bool hasEvoWar = evoWar.ID != 0;
        mRightWarriorPosObj.SetActive(hasEvoWar);
        mNowEvoInfoObj.SetActive(!hasEvoWar);
        mSimpleWarInfoBtnObj.SetActive(hasEvoWar);
        mRightNoManImage.gameObject.SetActive(!hasEvoWar);
        if (hasEvoWar)
            ShowModel(mRightWarriorPosObj, evoWar, 1);
        else
            TextureManager.Load("T_Ch_006", mRightNoManImage, true, null);
    }

    /// <summary>
    /// 顯示進化前後的一級能力值
    /// </summary>
    void SetWarValue()
    {
        // One scratch record is filled for the current form at level 1 with rank Rarity + 1
        // (Rarity 2 gives rank 3) and shown on the left. The same record is then refilled with the
        // evolved ID and rank and shown on the right.
        sSaveMan man = new sSaveMan(true);
        sWarriorType nowWar = warLeft;

        man.ID = warLeft.ID;
        man.Level.Lv = 1;
        man.Rank = (byte)(nowWar.Rarity + 1);
        ShowWarValue(mLeftWarValue, CountWarValue(man));

        sWarriorType evoWar = Singleton<GData>.Inst.GetWarriorData(nowWar.EvoWarId);
        man.ID = nowWar.EvoWarId;
        man.Level.Lv = 1;
        man.Rank = (byte)(evoWar.Rarity + 1);
        ShowWarValue(mRightWarValue, CountWarValue(man));
    }

    /// <summary>
    /// Runs the four calculation steps in this fixed order over one shared exTemp, with default
    /// count info and no equipment special values, and returns the filled exTemp.
    /// </summary>
    sExManTemp CountWarValue(sSaveMan man)
    {
        sExManTemp exTemp = new sExManTemp();
        sAddTemp addTemp = new sAddTemp();
        GCalculate.CountAttrValue(man, ref exTemp);
        GCalculate.CountTotalBaseValue(ref exTemp, addTemp, man);
        GCalculate.CountManAddTemp(man, ref exTemp, addTemp, new sCountInfo(true), new sEquipSpValue());
        GCalculate.CountBattlePoint(ref exTemp, new sCountInfo(true), true);
        return exTemp;
    }

    /// <summary>
    /// valueTexts needs at least six labels, in the order HP, Attack, MagicAtk, Heal, Defense,
    /// Speed.
    /// </summary>
    void ShowWarValue(Text[] valueTexts, sExManTemp exTemp)
    {
        valueTexts[0].text = exTemp.BatAttr.Hp.ToString();
        valueTexts[1].text = exTemp.BatAttr.Attack.ToString();
        valueTexts[2].text = exTemp.BatAttr.MagicAtk.ToString();
        valueTexts[3].text = exTemp.BatAttr.Heal.ToString();
        valueTexts[4].text = exTemp.BatAttr.Defense.ToString();
        valueTexts[5].text = exTemp.BatAttr.Speed.ToString();
    }

    /// <summary>
    /// Renders a warrior into point using render slot idx (0 for the left point, 1 for the right
    /// one in SetWarModel). A non-zero first EvoModule selects that appearance; otherwise a default
    /// appearance is built from the warrior's sex. A warrior ID of 0 draws nothing.
    /// </summary>
    public void ShowModel(GameObject point, sWarriorType war, int idx)
    {
        if (war.ID == 0)
            return;

        UInt16 evoModule = war.EvoModule[0];
        Appearance appearance;
        if (evoModule != 0)
            appearance = new Appearance((uint)evoModule, war, 0);
        else
            appearance = new Appearance(0u, (EGender)war.Sex, ECareer.Warrior);
        CoroutineMgr.StartCoroutineEx(RenderTextureManager.ShowModel_Complete(idx, point.transform, appearance, null, true));
    }

    /// <summary>
    /// Fills one cell of the right-hand list. In Inherit mode positions map through the offer list;
    /// in WarEvolution mode they map through the same warrior list as the left side, and tapping a
    /// cell replaces the left warrior in place of picking an offering warrior.
    /// </summary>
    public void SetOfferData(int count, ref OfferRoleSelect.SOfferRoleSelect unit)
    {
        if (count < 0) return;
        byte ListIdx = (byte)count;
        byte manIdx = 0;
        switch (mUIKind)
        {
            case eUIKind.Inherit:
                manIdx = Singleton<WarriorSys>.Inst.GetWarriorOfferDataIdx(ListIdx);
                break;
            case eUIKind.WarEvolution:
                manIdx = Singleton<WarriorSys>.Inst.GetWarriorDataIdx(ListIdx);
                break;
        }

        sSaveMan man = Singleton<GPlayerData>.Inst.GetWarrior(manIdx);
        sWarriorType war = Singleton<GData>.Inst.GetWarriorData(man.ID);
        if (man.ID == 0)
        {
            unit.WarriorBut.gameObject.SetActive(false);
            unit.Icon.gameObject.SetActive(false);
        }
        else
        {
            unit.WarriorBut.gameObject.SetActive(true);
            unit.WarriorBG.sprite = GFunction.GetColorLvIcon((byte)(war.Rarity + 1));
            unit.Icon.gameObject.SetActive(true);
            unit.Level.text = string.Format(GText.Get(20008), man.Level.Lv);
            unit.RankStar.sprite = GFunction.GetRankStarIcon(man.Rank);
            unit.Icon.sprite = GFunction.GetWarriorIcon(man.ID);
            var tempBtn = unit.WarriorBut;
            // Old listeners are removed so that a cell filled again does not also run handlers
            // from an earlier fill.
            tempBtn.onClick.RemoveAllListeners();
          
            switch (mUIKind)
            {
                case eUIKind.Inherit:
                    // manIdx is a local of this call, so each cell's handler keeps its own warrior
                    // index.
                    tempBtn.onClick.AddListener(() => //當按鈕被按下，要做什麼事
                    {
                        RightInfoShow(manIdx);
                        SetSelectWarrior();
                    });
                    unit.Select.gameObject.SetActive(RightManIdx == manIdx);
                    break;
                case eUIKind.WarEvolution:                   
                    // In WarEvolution the list highlights the current left warrior.
                    unit.Select.gameObject.SetActive(LeftManIdx == manIdx);
                    tempBtn.onClick.AddListener(() => //當按鈕被按下，要做什麼事
                    {
                        // Choosing a warrior here changes the left side, then the list is rebuilt
                        // so the highlight moves.
                        LeftManIdx = manIdx;
                        SetLeftData();
                        SetSelectWarrior();
                    });
                    break;
            }
        }
    }
    #endregion
    #region UIEvent
    /// <summary>
    /// 攻擊技、防禦技、補助技查詢
    /// </summary>
    /// <param name="Idx"></param>
    public void SelectSkillShow(int Idx)
    {
        int skillId = 0;
        UInt16 skillLv = 0;
        // Idx 1 shows the left warrior's selected skill and 2 shows the right warrior's; with no
        // right choice, nothing opens. Any other value opens the popup with skill 0 and level 0.
        switch (Idx)
        {
            case 1:
                manLeft = Singleton<GPlayerData>.Inst.GetWarrior(LeftManIdx);
                skillId = manLeft.SkillAy[SelectSkillIdx].Id;
                skillLv = manLeft.SkillAy[SelectSkillIdx].Lv;
                break;
            case 2:
                if (RightManIdx == 0)
                    return;
                manRight = Singleton<GPlayerData>.Inst.GetWarrior(RightManIdx);
                skillId = manRight.SkillAy[SelectSkillIdx].Id;
                skillLv = manRight.SkillAy[SelectSkillIdx].Lv;
                break;
        }
        MonoSingleton<UGUIManager>.Inst.OpenUI((int)UGUIManager.eUGUI.UIPop_Skill, new int[3] { (int)UI025_Skill.eUIPopSkill.Star, skillId, skillLv });
    }

    /// <summary>
    /// 選擇左方要繼承的技能
    /// </summary>
    /// <param name="Idx"></param>
    public void LeftSelectSkillButton(int Idx)
    {
        // Reads manLeft, so SetLeftInfo must already have run for the current LeftManIdx.
        sSkillType skill = Singleton<GData>.Inst.GetSkillData(manLeft.SkillAy[Idx].Id);
        // Special skills cannot be picked for inheriting; in WarEvolution mode this check is
        // skipped.
        if (mUIKind == eUIKind.Inherit && Singleton<WarriorSys>.Inst.CheckSpSkill(skill))
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.TextAndTextID, GText.Get(69976));
            return;
        }

        SelectSkillIdx = GUtil.ToByte<int>(Idx);
        // The offer list depends on the left warrior and the slot, so the right choice is cleared
        // before SetSelectWarrior rebuilds it.
        RightManIdx = 0;
        LeftInfoShow();
        RightInfoShow(RightManIdx);
        SetSelectWarrior();
    }

    public void CloseUI()
    {
        MonoSingleton<UGUIManager>.Inst.ReturnToMainUI();
    }

    /// <summary>
    /// 前一個UI
    /// </summary>
    public void GoLastUI()
    {
        // Stores the role index WarriorSys should show after going back: the current left warrior
        // in Inherit mode, or the index saved at open in WarEvolution mode.
        switch (mUIKind)
        {
            case eUIKind.Inherit:
                Singleton<WarriorSys>.Inst.SetNowRoleIdx(LeftManIdx);
                MonoSingleton<UGUIManager>.Inst.LastPage();
                break;
            case eUIKind.WarEvolution:
                Singleton<WarriorSys>.Inst.SetNowRoleIdx(tempWarIdx);
                MonoSingleton<UGUIManager>.Inst.LastPage();
                break;
        }
    }
    /// <summary>
    /// 前往捕獲女人
    /// </summary>
    public void GoToCapture()
    {
        Singleton<GMessage>.Inst.ShowMessage(EMessageType.TextAndTextID, GText.Get(20772));
    }
    /// <summary>
    /// 商店物品使用鈕
    /// </summary>
    /// <param name="StoreNo"></param>
    public void UseStoreItem(int StoreNo)
    {
        // Items toggle only in Inherit mode, and only after a valid offering warrior is chosen.
        if (mUIKind == eUIKind.WarEvolution)
            return;

        if (Singleton<WarriorSys>.Inst.GetIdxByWarOfferIdx(RightManIdx) == -1)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.TextAndTextID, GText.Get(20764));
            return;
        }

        switch (StoreNo)
        {
            // With none of the item in the bag, a one-button box offers GotoStore. Otherwise the
            // pellet toggles and sets StoreAdd, which raises, for example, a 0.568 rate to 0.852.
            case 1:
                //無道具時 則跳轉到商城 詢問是否要購買
                if (GFunction.GetBagItemTotalNum(UI027_RoleSkill.SkillPellet) == 0)
                {
                    Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.Get(69872),
                        string.Format(GText.Get(69873), GText.Get(30106)),
                        null, 0,
                        GotoStore, 0, // 按下按鈕要執行的內容
                        GText.Get(20004));
                    return;
                }
                StoreIdx_1 = !StoreIdx_1;
                StoreAdd = StoreIdx_1 ? 1.5f : 1.0f;
                mStoreItem[0].ColorLv.sprite = StoreIdx_1 ?
                    MonoSingleton<UGUIManager>.Inst.GetSprite("bk041") : MonoSingleton<UGUIManager>.Inst.GetSprite("bk044");
                mStoreItem[0].Icon.color = StoreIdx_1 ? GColor.Game_Color_1 : GColor.Game_Color_91;
                break;
            case 2:
                //無道具時 則跳轉到商城 詢問是否要購買
                if (GFunction.GetBagItemTotalNum(UI027_RoleSkill.AvoidReel) == 0)
                {
                    Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.Get(69872),
                        string.Format(GText.Get(69873), GText.Get(30057)),
                        null, 0,
                        GotoStore, 0, // 按下按鈕要執行的內容
                        GText.Get(20004));
                    return;
                }
                // AvoidReel only changes the flag sent in the packet; it does not touch StoreAdd
                // or the displayed rate.
                StoreIdx_2 = !StoreIdx_2;
                mStoreItem[1].ColorLv.sprite = StoreIdx_2 ?
                    MonoSingleton<UGUIManager>.Inst.GetSprite("bk041") : MonoSingleton<UGUIManager>.Inst.GetSprite("bk044");
                mStoreItem[1].Icon.color = StoreIdx_2 ? GColor.Game_Color_1 : GColor.Game_Color_91;
                break;
        }
        // Recomputes the displayed rate after the toggle.
        GetSuccessRate();
    }

    /// <summary>
    /// Matches the message-box button callback signature; both arguments are ignored, and the
    /// gold-ingot store opens at its product page.
    /// </summary>
    static void GotoStore(GameObject obj, int Num)
    {
        Singleton<StoreSys>.Inst.OpenStoreAssignUI<StoreSys.eGoldIngotStore, StoreSys.eGoldIngotNum>(StoreSys.eStoreUI.GoldIngot, StoreSys.eGoldIngotStore.GoldIngot, StoreSys.eGoldIngotNum.Product, 0);
    }

    /// <summary>
    /// Validates the request and asks for confirmation. Inherit confirms through Send004_21.
    /// WarEvolution checks the evolution rules and costs, asks to unequip items if any are worn,
    /// and otherwise sends the evolve request.
    /// </summary>
    public void UpdateConfirm()
    {
        string Title = string.Empty;
        string Message = string.Empty;
        manRight = Singleton<GPlayerData>.Inst.GetWarrior(RightManIdx);
        warRight = Singleton<GData>.Inst.GetWarriorData(manRight.ID);
        sSkillType levelStoneData = new sSkillType();
        sSkillType newSkill = new sSkillType();
        switch (mUIKind)
        {
            case eUIKind.Inherit:
                // Nothing is sent without a right choice, and the right warrior's skill in the
                // selected slot must not be special.
                if (RightManIdx == 0)
                    return;

                levelStoneData = Singleton<GData>.Inst.GetSkillData(manLeft.SkillAy[SelectSkillIdx].Id);
                newSkill = Singleton<GData>.Inst.GetSkillData(manRight.SkillAy[SelectSkillIdx].Id);
                if (Singleton<WarriorSys>.Inst.CheckSpSkill(newSkill))
                {
                    Singleton<GMessage>.Inst.ShowMessage(EMessageType.TextAndTextID, GText.Get(68714));
                    return;
                }
                Title = GText.Get(20768);
                // The message joins three texts: one formatted with the new skill's name, one with
                // the left warrior's name, and one with the left slot's current skill name and the
                // new skill's name.
                Message = string.Format(GText.Get(20769), GText.Get(newSkill.Name)) + "\n" +                            
                    string.Format(GText.Get(20770), GFunction.GetWarName(manLeft.ID)) + "\n\n" +
                    string.Format(GText.Get(20775), GText.Get(levelStoneData.Name), GText.Get(newSkill.Name));
                //--------確認框------------
                Singleton<GMessage>.Inst.ShowMessageBox(Title, Message, null, 0, null, 0, string.Empty, Send004_21);
                break;
            case eUIKind.WarEvolution:
                // These checks return without a message when there is no left warrior, no table
                // row, an EvoOpenKind other than 1, no evolved form, or a rank not equal to
                // Warrior_Max_Rank for the warrior's rarity. A non-zero State shows a message
                // instead.
                var leftMan = Singleton<GPlayerData>.Inst.GetWarrior(LeftManIdx);
                if (leftMan.ID == 0)
                    return;

                var leftManData = Singleton<GData>.Inst.GetWarriorData(leftMan.ID);
                if (leftManData.ID == 0)
                    return;
                if (leftManData.EvoOpenKind != 1)
                    return;
                if (leftManData.EvoWarId == 0)
                    return;
                if (leftMan.Rank != GConst.Warrior_Max_Rank[leftManData.Rarity])
                    return;
                if (leftMan.State != 0)
                {
                    Singleton<GMessage>.Inst.ShowMessage(EMessageType.TextAndTextID, GText.Get(230919));
                    return;
                }

                sItemType stItem01ItemType;
                // Costs are checked in this order: at least 1 GoldItem, then at least 255
                // WarPellet. The first shortfall offers the store and stops.
                if (Singleton<ItemSys>.Inst.GetBagItemTotalNum(GoldItem) < 1)
                {
                    stItem01ItemType = Singleton<GData>.Inst.GetItemType(UI027_RoleSkill.GoldItem);
                    Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.Get(69872), string.Format(GText.Get(69873), GText.Get(stItem01ItemType.Name)), null, 0,
                        GotoStore, 0, // 按下按鈕要執行的內容
                        GText.Get(20004));
                    return;
                }

                if (Singleton<ItemSys>.Inst.GetBagItemTotalNum(WarPellet) < 255)
                {
                    stItem01ItemType = Singleton<GData>.Inst.GetItemType(UI027_RoleSkill.WarPellet);
                    Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.Get(69872), string.Format(GText.Get(69873), GText.Get(stItem01ItemType.Name)), null, 0,
                        GotoStore, 0, // 按下按鈕要執行的內容
                        GText.Get(20004));
                    return;
                }

                sManTemp leftUIManTemp = Singleton<GPlayerData>.Inst.GetManTemp(LeftManIdx);
                if (leftUIManTemp.ItemAy == null)
                    return;
                bool isShowStr = false;
                // Any ItemAy entry other than 0xFFFF counts as an equipped item. If there is one,
                // the player is asked to unequip through DoEquipOff, and no evolve request is sent
                // on this press.
                for (int i = 0; i < leftUIManTemp.ItemAy.Length; i++)
                {
                    if (leftUIManTemp.ItemAy[i] != 0xFFFF)
                    {
                        isShowStr = true;
                        break;
                    }
                }

                if (isShowStr)
                {
                    Singleton<GMessage>.Inst.ShowMessageBox(
                        GText.Get(230917),
                        GText.Get(230920),
                        null, 0,
                        null, 0, string.Empty,DoEquipOff);
                }
                else
                {
                    // The evolve packet carries only the left warrior's index.
                    TPacket.PushByte(LeftManIdx);
                    GSocket.SendMsg((byte)PacketType.MAIN, (byte)EMUISubMsgCmd.SMSG_004_69, true, null);
                }
                    break;
        }
    }

    /// <summary>
    /// 顯示繼承後的英雄資訊
    /// </summary>
    public void DoShowSimpleWarInfo()
    {
        // Opens the simple info view for the evolved form, or does nothing when there is none.
        if (warLeft.EvoWarId == 0)
            return;
        Singleton<WarriorSys>.Inst.OpenSimpleRoleUI(warLeft.EvoWarId, WarriorSys.eOpenKind.OpenUI);
    }
    #endregion
    #region Send
    /// <summary>
    /// Removes each ItemAy slot's item from the left warrior through BagSys, then sends a single
    /// wear-equip update covering all the changes.
    /// </summary>
    public void DoEquipOff(GameObject Obj, int kind)
    {
        sManTemp leftUIManTemp = Singleton<GPlayerData>.Inst.GetManTemp(LeftManIdx);
        for (int i = 0; i < leftUIManTemp.ItemAy.Length; i++)
        {
            ItemInfo itemInfo = GFunction.GetBagItemInfoData(leftUIManTemp.ItemAy[i]);
            Singleton<BagSys>.Inst.ReomveEquip(itemInfo.RealIdx, LeftManIdx, GFunction.TransEquipIdx(itemInfo.Kind), itemInfo);
        }
        Singleton<BagSys>.Inst.SendWearEquip();
    }

    public void Rec_RemoveWeapan()
    {
        Singleton<GMessage>.Inst.ShowMessage(EMessageType.TextAndTextID, GText.Get(230921));
    }

    /// <summary>
    /// The packet layout must stay in this order: left index, right index and skill slot as bytes,
    /// then SkillPellet or 0 and AvoidReel or 0 as words, depending on the toggles.
    /// </summary>
    void Send004_21(GameObject Obj, int kind)
    {
        TPacket.PushByte(LeftManIdx);
        TPacket.PushByte(RightManIdx);
        TPacket.PushByte(SelectSkillIdx);
        if (StoreIdx_1)
        {
            TPacket.PushWord(SkillPellet);
        }
        else
        {
            TPacket.PushWord(0);
        }

        if (StoreIdx_2)
        {
            TPacket.PushWord(AvoidReel);
        }
        else
        {
            TPacket.PushWord(0);
        }

        GSocket.SendMsg((byte)PacketType.MAIN, (byte)EMUISubMsgCmd.SMSG_004_21, true, null);
    }
    #endregion
    #region Receive
    /// <param name="result">
    /// 01 = 確認傳送 
    ///	02 = 品質補償傳送
    ///	03 = 左方武將魅力不足無法繼承
    ///	04 = 右方武將魅力不足無法繼承
    ///	05 = 左方繼承技能Key不足無法繼承
    ///	06 = 右方繼承技能Key不足無法繼承
    ///	07 = 意願度不足無法繼承
    ///	08 = 左方武將等級不足無法繼承
    ///	09 = 右方武將技能等級不足無法繼承
    ///	10 = 繼承物品不足無法繼承
    ///	11 = 右方或左方武將負傷中無法繼承
    ///	12 =右方或左方武將 排程中
    /// </param>
    public void ResetUpdateUI(byte result)
    {
        // Result codes are as listed above; code 9 reuses the text that UpdateConfirm shows for a
        // special right skill.
        switch (result)
        {
            case 1://確認繼承都進來
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.TextAndTextID, GText.Get(20867));
                break;
            case 2://品質補償傳送
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.TextAndTextID, GText.Get(20868));
                break;
            case 3://左方武將魅力不足無法繼承
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.TextAndTextID, GText.Get(68715));
                break;
            case 4://右方武將魅力不足無法繼承
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.TextAndTextID, GText.Get(68716));
                break;
            case 5://左方繼承技能Key不足無法繼承
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.TextAndTextID, GText.Get(68717));
                break;
            case 6://右方繼承技能Key不足無法繼承
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.TextAndTextID, GText.Get(68718));
                break;
            case 7://意願度不足無法繼承
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.TextAndTextID, GText.Get(68719));
                break;
            case 8://左方武將等級不足無法繼承
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.TextAndTextID, GText.Get(68720));
                break;
            case 9://右方武將技能等級不足無法繼承
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.TextAndTextID, GText.Get(68714));
                break;
            case 10://繼承物品不足無法繼承
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.TextAndTextID, GText.Get(68721));
                break;
            case 11://右方或左方武將負傷中無法繼承
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.TextAndTextID, GText.Get(68722));
                break;
            case 12://右方或左方武將 排程中
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.TextAndTextID, GText.Get(68723));
                break;
        }
        // With no pellets left, the 1.5 multiplier is dropped.
        if (GFunction.GetBagItemTotalNum(UI027_RoleSkill.SkillPellet) == 0)
        {
            StoreAdd = 1.0f;
        }

        // On success the AvoidReel count is re-read as the new baseline. On failure, a changed
        // count means one was used up, so only the item rows and the rate are redrawn and the
        // selections stay.
        if (result == 1)
        {
            OldAvoidReelNum = GFunction.GetBagItemTotalNum(UI027_RoleSkill.AvoidReel);
        }
        else
        {
            if(OldAvoidReelNum != GFunction.GetBagItemTotalNum(UI027_RoleSkill.AvoidReel))
            {
                //庫存數有異動
                SetStoreItemData();
                GetSuccessRate();
                OldAvoidReelNum = GFunction.GetBagItemTotalNum(UI027_RoleSkill.AvoidReel);
                return;
            }
        }

        // Setting -1 makes onChangeSetLeftData reapply even at the same position. The full rebuild
        // follows the same order as InitUI, and in Inherit mode it also clears the toggles through
        // LeftInfoShow.
        mUpdateLeftFlag = -1;
        //UI全部更新
        SetSelectLeftRole();
        SetLeftData();
        RightInfoShow(0);
        SetSelectWarrior();
        SetStoreItemData();

    }
    #endregion
    /// <summary>
    /// 押對背景時會開啟此UI
    /// </summary>
    /// <param name="isShow"></param>
    protected override void OnShow(bool isShow)
    {
        // The bool overload opens with WarriorIndex 0, the default left warrior.
        if (isShow)
        {
            InitUI( 0 );
        }
    }

    /// <summary>
    /// pageAy[0] selects the mode, and pageAy[1] is read as the left warrior's save index only when
    /// pageAy has exactly two entries; for example, {1, 5} opens WarEvolution on warrior 5.
    /// </summary>
    protected override void OnShow(int[] pageAy)
    {
        if (pageAy.Length < 1)
            return;

        byte ManId = pageAy.Length == 2 ? (byte)pageAy[1] : (byte)0;
        switch (pageAy[0])
        {
            case 0:
                mUIKind = eUIKind.Inherit;
                break;
            case 1:
                mUIKind = eUIKind.WarEvolution;
                break;
        }
        // Saved before InitUI changes the current role, so that GoLastUI can restore it.
        tempWarIdx = Singleton<WarriorSys>.Inst.GetRoleInfoNowIdx();
      
        if (mIsReturnFlag)
        {
            mIsReturnFlag = false;
            InitUI( 0 );
        }
        else
            InitUI( ManId );
    } 

    /// <summary>
    /// Only sets the flag; its effect comes in the next OnShow(int[]).
    /// </summary>
    public void EvoSucess()
    {
         mIsReturnFlag = true;
    }
    /// <summary>
    /// Sets the labels and visibility for the mode, chooses LeftManIdx and the starting skill slot,
    /// then rebuilds both sides and the offer list. A WarriorIndex of 0 means the first warrior of
    /// the freshly built list is used.
    /// </summary>
    void InitUI( byte WarriorIndex )
    {
        ConfirmBG.color = GColor.Game_Color_1;
        // Baseline for the AvoidReel comparison in ResetUpdateUI.
        OldAvoidReelNum = GFunction.GetBagItemTotalNum(UI027_RoleSkill.AvoidReel);
        SetUIChange();
        UpdateItemIcon();
        switch (mUIKind)
        {
            case eUIKind.Inherit:
                mTitle.text = GText.Get(20766);
                ConfirmName.text = GText.Get(20779);
                if (WarriorIndex == 0)
                {
                    Singleton<WarriorSys>.Inst.UpdateWarriorList(WarriorSys.ShowAptKind.All, WarriorSys.ShowKind.All, WarriorSys.OutListKind.NoPlayer, false);
                    Singleton<WarriorSys>.Inst.SetNowRoleIdx(Singleton<WarriorSys>.Inst.GetWarriorDataIdx(WarriorIndex));
                    LeftManIdx = Singleton<WarriorSys>.Inst.GetRoleInfoNowIdx();
                }
                else
                {
                    LeftManIdx = WarriorIndex;
                }
                mItemInfoTxt1.text = GText.Get(20777);
                mItemInfoTxt2.text = GText.Get(20778);
                mButtonInfoTxt.gameObject.SetActive(true);
                mRate.gameObject.SetActive(true);

                // 255 marks that no slot was found; unlike onChangeSetLeftData, this scan does not
                // skip special skills.
                SelectSkillIdx = 255;
                
                sSaveMan man = Singleton<GPlayerData>.Inst.GetWarrior(LeftManIdx);
                sSkillType skill = new sSkillType();
                for (byte i = 2; i < 5; i++)
                {
                    skill = Singleton<GData>.Inst.GetSkillData(man.SkillAy[i].Id);
                    if (skill.InheritRate > 0)
                    {
                        SelectSkillIdx = i;
                        break;
                    }
                }

                // For a warrior with no inheritable skill, the screen is left with a message and
                // nothing else is set up.
                if (SelectSkillIdx == 255)//沒有可繼承就會收到這個
                {
                    GoLastUI();
                    Singleton<GMessage>.Inst.ShowMessage(EMessageType.TextAndTextID, GText.Get(68724));
                    return;
                }
                
                mRightNoManImage.gameObject.SetActive(false);
                mLeftNoManImage.gameObject.SetActive(false);
                mRightEvoWarName.gameObject.SetActive(false);
                mNowEvoInfoObj.gameObject.SetActive(false);
                mRightMagnifier.gameObject.SetActive(false);
                
                mRateBackImage.gameObject.SetActive(true);
                break;
            case eUIKind.WarEvolution:
                ConfirmName.text = GText.Get(230917);
                mTitle.text = GText.Get(230915);
                Singleton<WarriorSys>.Inst.UpdateEvoWarriorList(WarriorSys.ShowAptKind.All, WarriorSys.ShowKind.All, WarriorSys.OutListKind.NoPlayer);

                if (WarriorIndex == 0)
                {
                    // The default left warrior is the first entry of the evolution list.
                    WarriorIndex = Singleton<WarriorSys>.Inst.GetWarriorDataIdx(0);
                }
                LeftManIdx = WarriorIndex;
                sItemType itemType = Singleton<GData>.Inst.GetItemType(GoldItem);
                mItemInfoTxt1.text = GText.ColorText(GText.Get(itemType.Name), GColor.GetColorLv(GFunction.GetItemColor(GoldItem)));
                itemType = Singleton<GData>.Inst.GetItemType(WarPellet);
                mItemInfoTxt2.text = GText.ColorText(GText.Get(itemType.Name), GColor.GetColorLv(GFunction.GetItemColor(WarPellet)));

                mButtonInfoTxt.gameObject.SetActive(false);
                mRate.gameObject.SetActive(false);
                mRateBackImage.gameObject.SetActive(false);
                break;
        }
        // Same rebuild order as ResetUpdateUI: the left list, the left side, an empty right side,
        // then the offer list.
        mUpdateLeftFlag = -1;
        SetSelectLeftRole();
        SetLeftData();
        RightInfoShow(0);
        SetSelectWarrior();
    }

    /// <summary>
    /// Inherit shows the skill panels and hides the model points, and WarEvolution does the
    /// reverse; SetWarModel later adjusts the model points for each warrior.
    /// </summary>
    void SetUIChange()
    {
        switch (mUIKind)
        {
            case eUIKind.Inherit:
                mWarInfoObj.SetActive(false);
                mSkillInfoObj.SetActive(true);
                mLeftSkillObj.SetActive(true);
                mRightSkillObj.SetActive(true);
                mLeftWarriorPosObj.SetActive(false);
                mRightWarriorPosObj.SetActive(false);
                break;
            case eUIKind.WarEvolution:
                mWarInfoObj.SetActive(true);
                mSkillInfoObj.SetActive(false);
                mLeftSkillObj.SetActive(false);
                mRightSkillObj.SetActive(false);
                mLeftWarriorPosObj.SetActive(true);
                mRightWarriorPosObj.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Rebuilds the right list. In Inherit mode the offer list is recomputed for LeftManIdx and
    /// SelectSkillIdx; in WarEvolution mode the warrior list count is reused.
    /// </summary>
    void SetSelectWarrior()
    {
        int Count = 0;
        switch (mUIKind)
        {
            case eUIKind.Inherit:
                Singleton<WarriorSys>.Inst.UpdateInheritOfferList(LeftManIdx, SelectSkillIdx);
                Count = Singleton<WarriorSys>.Inst.GetWarriorOfferDtatCount();
                mNoWarText.text = GText.Get(20767);
                break;
            case eUIKind.WarEvolution:
                Count = Singleton<WarriorSys>.Inst.GetWarriorDataCount();
                mNoWarText.text = GText.Get(230922);
                break;
        }
       
        // An empty list clears the right choice, hides the scroll and shows the capture hint.
        if (Count <= 0)
        {
            RightManIdx = 0;
            mScrollSys.gameObject.SetActive(false);
            WarnGoToCapture.SetActive(true);
        }
        else
        {
            mScrollSys.gameObject.SetActive(true);
            WarnGoToCapture.SetActive(false);
            // The list gets Count + 1 cells and starts at the top; SetOfferData hides any cell
            // whose warrior ID is 0.
            mScrollSys.CommonExpand(Count + 1);
            mScrollSys.MoveToSomeOneForOneUnit(0);
            mScrollSys.RefreshData();
        }

    }

    #region Structure
    /// <summary>
    /// One skill row: ItemSelt hides the whole row when the slot has no skill, SelectSelf marks the
    /// slot being inherited, and Lock is switched off by both show methods.
    /// </summary>
    [Serializable]
    private struct SelectSkillInfo
    {
        public GameObject ItemSelt;
        public Image SkillBG;
        public Text SkillKindText;
        public Text Name;
        public Text Level;
        public GameObject SelectSelf;
        public GameObject Lock;
    }
    /// <summary>
    /// One large skill icon in InfoShow; index 0 is the left warrior's skill and index 1 the right
    /// warrior's.
    /// </summary>
    [Serializable]
    private struct SkillIcon
    {
        public Image Icon;
        public Text Name;
        public Image SkillBG;
        public Text SkillKindText;
        public GameObject InfoSelf;
    }
    /// <summary>
    /// One item row: a frame whose sprite shows the toggle or colour level, the item icon, and its
    /// count text.
    /// </summary>
    [Serializable]
    private struct StoreItem
    {
        public Image ColorLv;
        public Image Icon;
        public Text Num;
    }
    #endregion

    /// <summary>
    /// The resource name is the GameObject's own name.
    /// </summary>
    public override string ResName { get { return name; } }
}
