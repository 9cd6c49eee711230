/*
 * Runs the battle screen's UI. On load it registers itself as BattleSys.BattleUI, builds pools for
 * floating battle text, warrior portrait buttons and floating icons, and applies the saved auto
 * and speed settings. Input comes in two ways: Update raycasts a finished touch onto battle
 * models, and button handlers for skip, give up, pause, auto and speed first check the limits in
 * BattleSys.BattleLimit. SetSkillBtn rebuilds the skill bar for one warrior. Each skill button's
 * listener starts target selection in BattleSys and stores the choice in CurrentSelect. Public
 * display methods update the portrait HP/SP, the buff and HP panel, next-skill labels, pooled text
 * and icons, and the central message, while the mUsing collections track pooled objects until they
 * are returned one at a time or cleared together.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ResourceManagement;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UI011_Battle : BaseUGUI, IUIStandBy
{
    /// <summary>
    /// Number of attribute buff cells in the info panel. They map to BuffAy slots 1 through 5, and
    /// the value also sizes CharacterInfo.AttrBuff.
    /// </summary>
    private const byte BUFF_ATTR_NUM = 5;
    /// <summary>
    /// Number of common-status cells. They map to BuffAy slots 6 through 11 and size
    /// CharacterInfo.ComBuff.
    /// </summary>
    private const byte BUFF_COMMON_NUM = 6;
    /// <summary>
    /// Number of objects each pool is built with in OnLoadComplete. The warrior-button pool uses a
    /// literal 6 instead.
    /// </summary>
    private const byte BATTLE_TEXT_POOL_NUM = 30;
    private const byte BATTLE_ICON_POOL_NUM = 9;
    /// <summary>
    /// Delay in seconds between successive damage numbers in one ShowDamageText run.
    /// </summary>
    private const float DAMAGE_GAP_TIME = 0.15f;
    /// <summary>
    /// Duration of each half of the size pulse on a clicked skill button: it grows, then shrinks,
    /// for 0.3 s in total.
    /// </summary>
    private const float SKILL_CHANGE_TIME = 0.15f;

    #region //技能Btn的Position與size設定
    /// <summary>
    /// Local position of the first portrait button. Each later button is offset by WARRIOR_BTN_GAP
    /// times the number already placed.
    /// </summary>
    private readonly Vector3 WARRIOR_BTN_BASE_POS = new Vector3(50, -70, 0);
    private readonly Vector3 WARRIOR_BTN_GAP = new Vector3(112, 0, 0);

    /// <summary>
    /// Resting size a skill button returns to after its click pulse, which briefly grows it to
    /// SKILL_BTN_SELECT_SIZE.
    /// </summary>
    private readonly Vector2 SKILL_BTN_COMMON_SIZE = new Vector2(178, 46);
    private readonly Vector2 SKILL_BTN_SELECT_SIZE = new Vector2(200, 60);
    #endregion

    /// <summary>
    /// DataID of the character shown in the info panel. It is 0 when the panel is closed, and
    /// InfoHpBarShow and CheckBuffInfo key on it.
    /// </summary>
    private int mChInfoID;
    /// <summary>
    /// Exposed through StandBy for IUIStandBy. SetStandBy sets it, and the hide animation in
    /// HideSelectSkillUI clears it.
    /// </summary>
    private bool mStandyBy;

    /// <summary>
    /// Active portrait buttons keyed by the character's DataID. Insertion count sets each new
    /// button's position and sibling index.
    /// </summary>
    private Dictionary<int, WarriorBtn>    mUsingWarriorBtnDic     = new Dictionary<int, WarriorBtn>();
    /// <summary>
    /// Text and icons taken from the pools and not yet returned. They can hold null entries, which
    /// ReSetAllBattleTextPos skips.
    /// </summary>
    private List<BattleText>               mUsingBattleTextList    = new List<BattleText>();
    private List<BattleIcon>               mUsingBattleIconList    = new List<BattleIcon>();

    private MonoBehaviourPool<BattleText>    mBattleTextPool;
    private MonoBehaviourPool<WarriorBtn>    mWarriorBtnPool;
    private MonoBehaviourPool<BattleIcon>    mBattleIconPool;

    [SerializeField]
    public sBattleCentralMsg                CentralMsg                  = new sBattleCentralMsg();
    [SerializeField]
    public sCharacterInfo                   CharacterInfo               = new sCharacterInfo(true);
    [SerializeField]
    public sSKillHintUI                     SkillHintUI                 = new sSKillHintUI();
    [SerializeField]
    public sPauseUI                         PauseUI                     = new sPauseUI();

    [SerializeField]
    private Text                               mRoundText;
    [SerializeField]
    private Text                               mAIText;
    [SerializeField]
    private Text                               mAITextUse;
    [SerializeField]
    private Text                               mChangeSpeedText;
    [SerializeField]
    private Text                               mTestLogText;
    [SerializeField]
    private Image                              mAIIconUse;
    [SerializeField]
    private GameObject                         mMainGroup;
    [SerializeField]
    private GameObject                         mTestLogObj;
    [SerializeField]
    private GameObject                         mSkipBtnObj;
    /// <summary>
    /// Inactive clones made in OnLoadComplete. The pools use them as templates.
    /// </summary>
    private GameObject                         mEmptyWarBtn;
    private GameObject                         mEmptyText;
    private GameObject                         mEmptyIcon;

    #region //新手教學技能指引路徑RectTransform
    /// <summary>
    /// Rect data for the three empty "Target" objects that SetTargetGameObject creates under fixed
    /// scene paths during a new-hand battle.
    /// </summary>
    private readonly Vector2 PLAYER_INFO_LOCAL_POSITION = new Vector3(-320, -8, 0);
    private readonly Vector2 PLAYER_INFO_SZIE_DELTA = new Vector2(200, 120);
    private readonly string PLAYER_INFO_PARENT_PATH = "UGUIManager/UICamera/Canvas/Layer_3/UI011/G01/G_down";

    private readonly Vector2 BATTLE_TURN_LOCAL_POSITION = new Vector3(-82, 0, 0);
    private readonly Vector2 BATTLE_TURN_SZIE_DELTA = new Vector2(260, 100);
    private readonly string BATTLE_TURN_PARENT_PATH = "UGUIManager/UICamera/Canvas/Layer_3/UI011/G01/G_top";

    private readonly Vector2 BATTLE_COMMAND_LOCAL_POSITION = new Vector3(-15, 20, 0);
    private readonly Vector2 BATTLE_command_SZIE_DELTA = new Vector2(250, 180);
    private readonly string BATTLE_COMMAND_PARENT_PATH = "UGUIManager/UICamera/Canvas/Layer_3/UI011/G01/G_right";
    #endregion

    #region //技能列
    public GameObject RightSettingObj;
    /// <summary>
    /// Six skill bar slots. SetSkillBtn fills them from the front, may add one page-toggle slot
    /// after the last skill, and hides the rest.
    /// </summary>
    public sSKillBtn[] SkillBtns = new sSKillBtn[6];
    public GameObject WarriorBtnObj;
    public GameObject BattleTextObj;
    public GameObject BattleIconObj;
    public GameObject SkillGroup;
    public RectTransform ArrowRt;
    /// <summary>
    /// Set to -1 when the skill bar hide animation finishes.
    /// </summary>
    public int SkillSelectIdx;
    /// <summary>
    /// Blocks further skill clicks from the moment a skill is accepted until its click effect calls
    /// back. SetSkillBtn also clears it when the bar is rebuilt.
    /// </summary>
    public bool IsSkillScrollLock;
    public Sequence SelectSkillSeq;
    public Sequence AiSeq;
    /// <summary>
    /// Effect attached to the first skill slot while an ultimate-type skill there is usable. It is
    /// kept so it plays only once and can be returned.
    /// </summary>
    private EffectData mSkillBtnEffect;
    #endregion

    /// <summary>
    /// Ensures SetTargetGameObject runs once per instance, whether or not the battle is a new-hand
    /// one.
    /// </summary>
    private bool mInitTeach;

    #region 外部接口
    public int InfoID
    {
        get
        {
            return mChInfoID;
        }
    }
    #endregion

    //----------------------------處理戰鬥UI---------------------------
    private void ShowBattleView()
    {
        if (Singleton<TeachSys>.Inst.HaveTeachFlag)
        {
            RightSettingObj.SetActive(true);
        }
        else
        {
            RightSettingObj.SetActive(false);
        }

        CloseCharacterInfo();
        mRoundText.text = MonoSingleton<BattleActShow>.Inst.Round.ToString();

        // The skip button is turned off, its scale is reset, and then it is turned back on, so it
        // becomes active again at unit scale.
        mSkipBtnObj.SetActive(false);
        mSkipBtnObj.transform.localScale = Vector3.one;
        mSkipBtnObj.SetActive(true);
        // Parks the skill group at a fixed anchored offset. Nothing in this UI code slides it back
        // in; HideSelectSkillUI only moves it to BattleSys.SkillUIHidePos.
        SkillGroup.GetComponent<RectTransform>().anchoredPosition = new Vector2(1000, 145);

        ShowAuto(MonoSingleton<BattleActShow>.Inst.IsAuto);

        ClosePauseUI();
    }

    public void SetRoundText(ushort value)
    {
        mRoundText.text = value.ToString();
    }
        //-------------------------------結算界面-------------------------
    public void OpenPauseUI()
    {
        MonoSingleton<BattleActShow>.Inst.Pause();
        ShowWinCon();
        ShowLoseCon();
        ShowTitle();
        PauseUI.RootObj.SetActive(true);
        MonoSingleton<UGUIManager>.Inst.OpenUI(103);

        if (MonoSingleton<BattleActShow>.Inst.IsSelectSkill)
        {
            HideSelectSkillUI();
        }
    }

    /// <summary>
    /// Skips the rest of the battle if BattleLimit.Skip allows it. It does nothing when a skip has
    /// already ended the battle.
    /// </summary>
    public void EndBattle()
    {
        if (MonoSingleton<BattleSys>.Inst.EndKind == EBattleEndKind.Skip &&
            MonoSingleton<BattleActShow>.Inst.BattleStatus == EBattleStatus.End)
        {
            return;
        }
        // Skip rules by value: 0 always refuses; 2 needs VIP skip rights or at least round 2; 3
        // needs VIP and a passed stage; 4 needs VIP and at least round 2; 5 needs VIP. Any other
        // value passes straight through. For example, with Skip 2 and no VIP rights, a skip in
        // round 1 is refused and one in round 2 is accepted.
        switch (MonoSingleton<BattleSys>.Inst.BattleLimit.Skip)
        {
            case 0:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.System, GText.Get(21115));
                return;
            case 2:
                if (Singleton<VipSys>.Inst.CheckVipFlag(EVipLimit.SkipBattle) == false)
                {
                    if (MonoSingleton<BattleActShow>.Inst.Round < 2)
                    {
                        Singleton<GMessage>.Inst.ShowMessage(EMessageType.System, GText.Get(21116));
                        return;
                    }
                }
                break;
            case 3:
                if (Singleton<VipSys>.Inst.CheckVipFlag(EVipLimit.SkipBattle) == false)
                {
                    Singleton<GMessage>.Inst.ShowMessage(EMessageType.System, GText.Get(21728));
                    return;
                }
                if (Singleton<ChapterLevelSys>.Inst.CheckStagePass(MonoSingleton<BattleSys>.Inst.StageID) == false)
                {
                    Singleton<GMessage>.Inst.ShowMessage(EMessageType.System, GText.Get(21117));
                    return;
                }
                break;
            case 4:
                if (Singleton<VipSys>.Inst.CheckVipFlag(EVipLimit.SkipBattle) == false)
                {
                    Singleton<GMessage>.Inst.ShowMessage(EMessageType.System, GText.Get(21728));
                    return;
                }
                if (MonoSingleton<BattleActShow>.Inst.Round < 2)
                {
                    Singleton<GMessage>.Inst.ShowMessage(EMessageType.System, GText.Get(21116));
                    return;
                }
                break;
            case 5:
                if (Singleton<VipSys>.Inst.CheckVipFlag(EVipLimit.SkipBattle) == false)
                {
                    Singleton<GMessage>.Inst.ShowMessage(EMessageType.System, GText.Get(21728));
                    return;
                }
                break;
        }
        // Once allowed, it marks the end kind before WaveEndProcess so the end processing sees a
        // skip.
        Singleton<GMessage>.Inst.ShowMessage(EMessageType.System, GText.Get(21114));
        MonoSingleton<BattleSys>.Inst.EndKind = EBattleEndKind.Skip;
        MonoSingleton<BattleSys>.Inst.WaveEndProcess();
    }

    /// <summary>
    /// Ends the battle as a give-up. It is ignored if a give-up is already set or the battle has
    /// ended, so repeated taps do not rerun WaveEndProcess.
    /// </summary>
    public void BattleGiveUP()
    {
        if (MonoSingleton<BattleSys>.Inst.EndKind == EBattleEndKind.GiveUp || MonoSingleton<BattleActShow>.Inst.BattleStatus == EBattleStatus.End)
        {
            return;
        }
        Singleton<GMessage>.Inst.ShowMessage(EMessageType.System, GText.Get(21114));
        MonoSingleton<BattleSys>.Inst.EndKind = EBattleEndKind.GiveUp;
        MonoSingleton<BattleSys>.Inst.WaveEndProcess();
    }

    //改變顯示速率
    public void ChangeBattleSpeed()
    {
        if (MonoSingleton<BattleSys>.Inst.BattleLimit.SpeedUp != 0)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.System, GText.Get(21596));
            return;
        }
        if (MonoSingleton<BattleActShow>.Inst.BattleSpeed == 0.8f)
        {
            SetSpeed(2);
        }
        else if (MonoSingleton<BattleActShow>.Inst.BattleSpeed == 0.66f)
        {
            SetSpeed(3);
        }
        else
        {
            SetSpeed(1);
        }
    }
    
    /// <summary>
    /// Toggles auto battle. AutoKind 0 forbids turning auto on, and AutoKind 2 forbids turning it
    /// off. Turning it off also stops the current auto run in AutoDungeonSys before the new state
    /// is applied.
    /// </summary>
    public void ChangeAutoBattle()
    {
        bool flag = !MonoSingleton<BattleActShow>.Inst.IsAuto;
        if (flag)
        {
            if (MonoSingleton<BattleSys>.Inst.BattleLimit.AutoKind == 0)
            {
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.System, GText.Get(21595));
                return;
            }
        }
        else if (MonoSingleton<BattleSys>.Inst.BattleLimit.AutoKind == 2)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.System, GText.Get(21118));
            return;
        }
        if (flag == false)
        {
            MonoSingleton<AutoDungeonSys>.Inst.CloseCurrentAutoBattale();
        }
        SetAuto(flag);
        ShowAuto(flag);
    }
    
    //將顯示速度改為Value倍
    public void SetSpeed(byte speed)
    {
        switch (speed) // 依照速度設置遊戲速度
        {
            case 1:
                Singleton<SettingSys>.Inst.BattleSpeed1 = false;
                Singleton<SettingSys>.Inst.BattleSpeed2 = false;
                MonoSingleton<BattleActShow>.Inst.SetBattleSpeed(0.8f);
                break;
            case 2:
                Singleton<SettingSys>.Inst.BattleSpeed1 = true;
                Singleton<SettingSys>.Inst.BattleSpeed2 = false;
                MonoSingleton<BattleActShow>.Inst.SetBattleSpeed(0.66f);
                break;
            case 3:
                Singleton<SettingSys>.Inst.BattleSpeed1 = true;
                Singleton<SettingSys>.Inst.BattleSpeed2 = true;
                MonoSingleton<BattleActShow>.Inst.SetBattleSpeed(0.5f);
                break;
            default:
                return;
        }
        mChangeSpeedText.text = string.Format(GText.Get(20555), speed);
    }
    
    //將Auto改成isAuto
    public void SetAuto(bool isAuto)
    {
        Singleton<SettingSys>.Inst.autoBattle = isAuto;
        MonoSingleton<BattleActShow>.Inst.IsAuto = isAuto;
        if (MonoSingleton<BattleActShow>.Inst.BattleStatus == EBattleStatus.SelectSkill)
        {
            MonoSingleton<BattleSys>.Inst.SkillSelectEnd();
        }
        ShowAuto(isAuto);
    }
    
    //顯示是否在Auto
    public void ShowAuto(bool isAuto)
    {
        if (isAuto)
        {
            if (MonoSingleton<BattleSys>.Inst.IsSeverBattle == false)
            {
                OpentAutoMsg();
            }

            mAIText.gameObject.SetActive(false);
            mAITextUse.gameObject.SetActive(true);
            mAIIconUse.gameObject.SetActive(true);

            ClearSequence(AiSeq);
            // Dividing by 255 gives white with zero alpha, so the loop starts from an invisible
            // icon.
            mAIIconUse.color = new Color(255, 255, 255, 0) / 255;
            AiSeq = DOTween.Sequence().Pause().SetLoops(-1);
            AiSeq.Append(mAIIconUse.DOFade(0.0f, 0.5f));
            AiSeq.Append(mAIIconUse.DOFade(255.0f, 0.5f));
            AiSeq.Play();
        }
        else
        {
            if(MonoSingleton<BattleSys>.Inst.IsSeverBattle == false)
            {
                CloseCentralMsg();
            }

            ClearSequence(AiSeq);
            mAIIconUse.DOFade(0.0f, 0.1f);
            mAIText.gameObject.SetActive(true);
            mAITextUse.gameObject.SetActive(false);
        }
    }

    //------------------------選單技能displayUI--------------------------
    //隱藏技能列UI
    public void HideSelectSkillUI()
    {
        HideArrowUI();

        // Any earlier skill bar sequence is killed first so two slides never run at once.
        ClearSequence(SelectSkillSeq);
        SelectSkillSeq = DOTween.Sequence().Pause()
            .OnComplete(() => ClearSequence(SelectSkillSeq));

        SelectSkillSeq.Append(SkillGroup.GetComponent<RectTransform>().DOAnchorPos(MonoSingleton<BattleSys>.Inst.SkillUIHidePos, 0.2f).
            OnComplete(() =>
            {
                SkillSelectIdx = -1;
                SelectSkillSeq.Kill();
                this.mStandyBy = false;
            }));

        SelectSkillSeq.Play();
    }

    /// <summary>
    /// Fills the hint panel from the skill table. The type line is built from text IDs offset by
    /// the skill's Range and UseType; for example, Range 2 and UseType 1 look up texts 21296 and
    /// 21290. The description uses the skill's level from info.Lv.
    /// </summary>
    public void ShowSkillHint(sSkillInfo info)
    {
        sSkillType data = Singleton<GData>.Inst.GetSkillData(info.ID);
        SkillHintUI.Name.text = GText.Get(data.Name);
        SkillHintUI.Icon.sprite = GFunction.GetSkillIcon(data.Icon);
        SkillHintUI.Back.color = GColor.GetSkillBGColor(data.UseType);

        SkillHintUI.TypeStr.text = string.Format(GText.Get(21166), GText.Get((ushort)(21294 + data.Range)),
            GText.Get((ushort)(21289 + data.UseType)));
        
        SkillHintUI.Explan.text = Singleton<WarriorSys>.Inst.GetSkillInfoStr(data.ID, info.Lv);

        SkillHintUI.RootObj.SetActive(true);
    }

    public void HideSkillHint()
    {
        SkillHintUI.RootObj.SetActive(false);
    }

    //依照傳進的當前會員資訊來重置技能列
    public void SetSkillBtn(BattleManData man, bool isSkill = true)
    {
        BattleSys.sSelectSkill select = new BattleSys.sSelectSkill();

        // Holds skills already placed on the skill page so each pass picks a new one.
        List<ushort> SkillIDList = new List<ushort>(3);

        select.WID = man.WID;
        int idx = 0;
        for (int i = 0; i < SkillBtns.Length; i++)
        {
            // The slot at idx is reset to its normal look before it is filled. A pass that finds
            // no skill leaves idx unchanged, so the same slot is reset again on the next pass.
            SkillBtns[idx].Icon.gameObject.SetActive(true);
            SkillBtns[idx].Name.rectTransform.anchoredPosition = new Vector2(11.4f, 0f);
            SkillBtns[idx].BG.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("but15");
            SkillBtns[idx].BG.color = GColor.Game_Color_91;

            select.Skill = new sSkillInfo();
            select.Status = BattleSys.ESkillStatus.Common;
            // On the skill page, the first pass takes the ultimate, which is Unable below 10000
            // SP. Later passes find the ultimate already listed and take the first unlisted active
            // SkillAy entry. Example: ultimate 300 and SkillAy [0, 120, 130 with UseType 7] give
            // 300, then 120, then nothing, so idx ends at 2 and the toggle goes in slot 2.
            if (isSkill) //放必殺
            {
                if (SkillIDList.Contains(man.WarriorTemp.BattleInfo.UltSkill.ID) == false)
                {
                    select.Skill = man.WarriorTemp.BattleInfo.UltSkill;
                    if (man.NowSp < 10000)
                    {
                        select.Status = BattleSys.ESkillStatus.Unable;
                    }
                }

                if (select.Skill.ID == 0)
                {
                    for (int j = 0; j < man.WarriorTemp.BattleInfo.SkillAy.Length; j++)
                    {
                        if (man.WarriorTemp.BattleInfo.SkillAy[j].ID == 0)
                        {
                            continue;
                        }
                        if (SkillIDList.Contains(man.WarriorTemp.BattleInfo.SkillAy[j].ID)) continue;

                        if (man.WarriorTemp.BattleInfo.SkillAy[j].UseType > 5)
                        {
                            // 被動技能不加入
                            continue;
                        }

                        select.Skill = man.WarriorTemp.BattleInfo.SkillAy[j];
                        break; //只拿一個技能
                    }
                }

                if (select.Skill.ID != 0)
                {
                    SkillIDList.Add(select.Skill.ID);
                }
            }
            else //放普通
            {
                // On the common page, passes 0 to 3 take the common attack, idle, catch and pet
                // skills. The first two are NewHandLock until player flags 844 and 806 are set.
                // Passes 4 and 5 set no skill and fall through with the blank info from the start
                // of the pass.
                switch (i)
                {
                    case 0:
                        select.Skill = man.WarriorTemp.BattleInfo.CommonAtk;
                        if (!Singleton<GPlayerData>.Inst.CheckFlagAy(844))
                        {
                            select.Status = BattleSys.ESkillStatus.NewHandLock;
                        }
                        break;
                    case 1:
                        select.Skill = man.WarriorTemp.BattleInfo.IdleSkill;
                        if (!Singleton<GPlayerData>.Inst.CheckFlagAy(806))
                        {
                            select.Status = BattleSys.ESkillStatus.NewHandLock;
                        }
                        break;
                    case 2:
                        select.Skill = man.WarriorTemp.BattleInfo.CatchSkill;
                        break;
                    case 3:
                        select.Skill = man.WarriorTemp.BattleInfo.PetSkill;
                        break;
                }
            }
            if (select.Skill.ID == 0)
            {
                continue;
            }
            // Only skills still Common are re-checked by BattleCalculate.CheckSelectSkill. A Mum
            // buff then marks every skill except the common attack and idle as Unable, so those
            // two stay usable under it.
            if (select.Status == BattleSys.ESkillStatus.Common)
            {
                select.Status = BattleCalculate.CheckSelectSkill(man, select.Skill);
                if (select.Skill.ID != man.WarriorTemp.BattleInfo.CommonAtk.ID && select.Skill.ID != man.WarriorTemp.BattleInfo.IdleSkill.ID)
                {
                    if (man.CheckBuffValue(EBattleBuffValue.Mum))
                    {
                        select.Status = BattleSys.ESkillStatus.Unable;
                    }
                }
            }
            sSkillType data = Singleton<GData>.Inst.GetSkillData(select.Skill.ID);
            SkillBtns[idx].Name.text = GText.Get(data.Name);
            // The icon sprite is picked by UseType, and any value above 4 uses the default sprite.
            switch (data.UseType)
            {
                //普通
                case 1:
                    SkillBtns[idx].Icon.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk074");
                    break;
                //必殺
                case 2:
                    SkillBtns[idx].Icon.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk073");
                    break;
                //自盡
                case 3:
                    SkillBtns[idx].Icon.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk201");
                    break;
                //捕捉&放寵
                case 4:
                    SkillBtns[idx].Icon.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk075");
                    break;
                //發呆
                default:
                    SkillBtns[idx].Icon.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk076");
                    break;
            }
            SkillBtns[idx].Status = select.Status;
            // The listener is rebuilt for every filled slot, so clicks always act on the skill now
            // shown there.
            SetSelectBtnEvent(SkillBtns[idx].Click, idx, select);
            if (select.Status != BattleSys.ESkillStatus.Common)
            {
                SkillBtns[idx].Name.color = GColor.Game_Color_93;
            }
            else
            {
                SkillBtns[idx].Name.color = GColor.Game_Color_21;
            }

            // A slot whose skill matches BattleSys.CurrentSelect keeps the highlighted background
            // after the rebuild.
            if (select.Skill.ID == MonoSingleton<BattleSys>.Inst.CurrentSelect.Skill.ID)
            {
                SkillBtns[idx].BG.color = GColor.Game_Color_0;
            }

            SkillBtns[idx].RootObj.SetActive(true);

            //必殺&捕捉&放寵&發呆特效
            if (i == 0)
            {
                if (GFunction.CheckIsUltSkill(data.Kind) && select.Status == BattleSys.ESkillStatus.Common)
                {
                    if (mSkillBtnEffect == null)
                    {
                        mSkillBtnEffect = MonoSingleton<EffectSys>.Inst.Play(EShowParticle.UI, 42, true, SkillBtns[i].RootObj.transform);
                    }
                }
                else
                {
                    MonoSingleton<EffectSys>.Inst.Return(mSkillBtnEffect);
                    mSkillBtnEffect = null;
                }
            }

            idx++;
        }


        // The toggle slot reuses the next free index. Its listener rebuilds the bar with the
        // opposite page, and its label and sprite show which page it leads to.
        if (GUtil.CheckIndex(SkillBtns,idx))
        {
            SkillBtns[idx].RootObj.SetActive(true);
            SkillBtns[idx].Icon.gameObject.SetActive(false);
            SkillBtns[idx].Name.rectTransform.anchoredPosition = new Vector2(0f, 0f);
            SkillBtns[idx].Name.color = GColor.Game_Color_21;

            SkillBtns[idx].Click.onClick.RemoveAllListeners();
            SkillBtns[idx].Click.onClick.AddListener(delegate
            {
                SetSkillBtn(man, !isSkill); //翻頁
            });

            if (isSkill)
            {
                SkillBtns[idx].Name.text = GText.Get(21711);
                SkillBtns[idx].BG.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("but20");
            }
            else
            {
                SkillBtns[idx].Name.text = GText.Get(21712);
                SkillBtns[idx].BG.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("but19");
            }
            idx++;
        }

        for (int i = idx; i < SkillBtns.Length; i++)
        {
            SkillBtns[i].RootObj.SetActive(false);
        }
        // Clears the click lock on every rebuild, so a page flip or a refresh can unblock skill
        // clicks.
        IsSkillScrollLock = false;
    }

    //給技能Btn添加事件
    public void SetSelectBtnEvent(Button btn, int idx, BattleSys.sSelectSkill select)
    {
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(delegate
        {
            if (select.Status == BattleSys.ESkillStatus.NewHandLock)
            {
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.System, GText.Get(100455));
                return;
            }
            if (select.Status != BattleSys.ESkillStatus.Common)
            {
                return;
            }
            if (IsSkillScrollLock)
            {
                return;
            }
            if (MonoSingleton<BattleSys>.Inst.ShowTargetSelcet(select) == false) //顯示可選敵人並檢測是否有可選目標
            {
                return;
            }
            // The lock is cleared only by the click effect's callback or by a later SetSkillBtn
            // rebuild.
            IsSkillScrollLock = true;

            SetWarriorBtnFocus(MonoSingleton<BattleSys>.Inst.GetBattleManData(0, select.WID).DataID); //強調己方的人
            SetCentralMask(false);
            // The central prompt text depends on whether the chosen skill, or this warrior's
            // common attack, has ID 251.
            if (select.Skill.ID == 251)
            {
                SetCentralMsgText(GText.Get(21674));
            }
            else if (MonoSingleton<BattleSys>.Inst.GetBattleManData(0, select.WID).WarriorTemp.BattleInfo.CommonAtk.ID == 251)
            {
                SetCentralMsgText(GText.Get(21673));
            }
            else
            {
                SetCentralMsgText(GText.Get(21675));
            }

            //所有技能按鈕的背景圖都換掉，被選擇的技能的背景圖特別顯示出來，讓玩家可以知道現在選的技能是哪個
            for (int i = 0; i < SkillBtns.Length; i++)
            {
                if (i != idx)
                {
                    SkillBtns[i].BG.color = GColor.Game_Color_91;
                }
                else
                {
                    SkillBtns[i].BG.color = GColor.Game_Color_0;
                }
            }
            ShowNextSkill(MonoSingleton<BattleSys>.Inst.GetBattleManData(0, select.WID).DataID, Singleton<GData>.Inst.GetSkillData(select.Skill.ID), true);
            MonoSingleton<BattleSys>.Inst.CurrentSelect = select;

            ShowSkillHint(select.Skill);

            btn.GetComponent<RectTransform>().DOSizeDelta(SKILL_BTN_SELECT_SIZE, SKILL_CHANGE_TIME).OnComplete(()=>

            {
                btn.GetComponent<RectTransform>().DOSizeDelta(SKILL_BTN_COMMON_SIZE, SKILL_CHANGE_TIME);
            });

            // The effect's finish callback releases IsSkillScrollLock so another skill can be
            // picked.
            MonoSingleton<EffectSys>.Inst.Play(EShowParticle.UI, 38, 5, false, SkillBtns[idx].RootObj.transform,
                (a) => { IsSkillScrollLock = false; });
        });
        // In a new-hand battle, TeachSys.NextStep is added as a second listener. Listeners run in
        // the order they were added, so it runs after the main one on every click, including
        // clicks the main listener rejected.
        if (NewHandBattle.isNewHand)
        {
            btn.onClick.AddListener(Singleton<TeachSys>.Inst.NextStep);
        }
    }
    //----------------------------右下界面-------------------------------

    public void ClosePauseUI()
    {
        MonoSingleton<BattleActShow>.Inst.ReStart();
        PauseUI.RootObj.SetActive(false);
        if (MonoSingleton<BattleActShow>.Inst.IsSelectSkill && 
            MonoSingleton<BattleActShow>.Inst.IsAuto == false &&
            MonoSingleton<BattleSys>.Inst.IsInBattle == true)
        {
            MonoSingleton<BattleSys>.Inst.ResetSkillSelect();
        }
    }

    public void ShowWinCon()
    {
        PauseUI.WinCon.text = MonoSingleton<BattleSys>.Inst.GetWinConStr();
    }

    public void ShowLoseCon()
    {
        PauseUI.LoseCon.text = MonoSingleton<BattleSys>.Inst.GetLoseConStr();
    }

    /// <summary>
    /// Uses the same title format as OpenWaveMessageShow: battle name, current wave and max wave.
    /// </summary>
    public void ShowTitle()
    {
        PauseUI.Title.text = string.Format(GText.Get(20170),
            
            MonoSingleton<BattleSys>.Inst.BattleName, MonoSingleton<BattleSys>.Inst.NowWave,
            MonoSingleton<BattleSys>.Inst.MaxWave);
    }

    //----------------------------角色資訊-------------------------------

    public void ShowCharacterInfo(int id)
    {
        BattleManData man = MonoSingleton<BattleSys>.Inst.GetBattleManData(id);
        if (man == null)
        {
            return;
        }
        // mChInfoID is set before CheckBuffInfo because that method looks the character up by this
        // field.
        mChInfoID = id;
        CheckBuffInfo();
        // The fill amount is set before CheckHpColor, which reads it.
        CharacterInfo.HpBar.fillAmount = man.Body.HpRatio;
        CheckHpColor();
        CharacterInfo.RootObj.SetActive(true);
        if (Singleton<ChatRoomSys>.Inst.ChatRoomUI && MonoSingleton<BattleSys>.Inst.IsInBattle)
        {
            Singleton<ChatRoomSys>.Inst.ChatRoomUI.InBattleSimpleUI();
        }

        if (man.CID == 0) //依陣營顯示背景顏色
        {
            CharacterInfo.CampBg.color = GColor.EmeraldGreen;
        }
        else
        {
            CharacterInfo.CampBg.color = GColor.LightRed;
        }
        SetCharacterName(man.WarriorTemp.Name, man.Body.HpRatio);
        sSimpleAppearanceData data = Singleton<GData>.Inst.GetSimpleAppearanceData(man.WarriorTemp.ModelAppr);
        // The head sprite name pads the number to four digits; for example, HeadIcon 7 gives
        // "H_0007".
        CharacterInfo.Icon.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite(string.Format("H_{0:0000}", data.HeadIcon));
    }

    /// <summary>
    /// Maps the shown character's BuffAy into the panel. Slot 0 is never shown. Slots 1 to 5 become
    /// attribute cells 0 to 4, coloured neutral, up (not bad) or down (bad). Slots 6 to 11 become
    /// common-status cells 0 to 5, and later slots are ignored. For example, a good buff in slot 3
    /// colours attribute cell 2 as up, and slot 8 fills status cell 2.
    /// </summary>
    public void CheckBuffInfo()
    {
        BattleManData man = MonoSingleton<BattleSys>.Inst.GetBattleManData(mChInfoID);

        if (man == null)
        {
            return;
        }

        for (int i = 1; i < man.BuffAy.Length; i++)
        {
            if (i < BUFF_ATTR_NUM + 1) //前五格是屬性BUFF
            {
                if (man.BuffAy[i].Buff.ID == 0)
                {
                    ShowCharacterAttrBuff(i, 0); //沒有不需要在右下顯示的BUFF(通常是Exist)
                    continue;
                }
                if (man.BuffAy[i].Buff.IsBAD == false)
                {
                    ShowCharacterAttrBuff(i, 1);
                }
                else
                {
                    ShowCharacterAttrBuff(i, 2);
                }
            }
            else if (i < 12) //後面顯示特殊狀態
            {
                ShowCharacterComBuff(i, man.BuffAy[i]);
            }
        }

        // Run after all cells are updated so the "no buff" text reflects the final visibility.
        CheckComBuffNum();
    }

    /// <summary>
    /// group is the BuffAy slot (1 to 5) and is shifted to a zero-based cell. kind 0 is neutral, 1
    /// is raised and 2 is lowered; any other kind leaves the cell as it was.
    /// </summary>
    public void ShowCharacterAttrBuff(int group, byte kind)
    {
        if (group == 0 || group > BUFF_ATTR_NUM)
        {
            return;
        }
        group--;

        switch (kind)
        {
            case 0:
                CharacterInfo.AttrBuff[group].BG.color = GColor.INFO_ATTR_BG_COM;
                CharacterInfo.AttrBuff[group].Attr.color = GColor.INFO_ATTR_TEXT_COM;
                CharacterInfo.AttrBuff[group].Line.effectColor = GColor.INFO_ATTR_LINE_COM;
                break;
            case 1:
                CharacterInfo.AttrBuff[group].BG.color = GColor.INFO_ATTR_BG_UP;
                CharacterInfo.AttrBuff[group].Attr.color = GColor.INFO_ATTR_TEXT_UP;
                CharacterInfo.AttrBuff[group].Line.effectColor = GColor.INFO_ATTR_LINE_UP;
                break;
            case 2:
                CharacterInfo.AttrBuff[group].BG.color = GColor.INFO_ATTR_BG_DOWN;
                CharacterInfo.AttrBuff[group].Attr.color = GColor.INFO_ATTR_TEXT_DOWN;
                CharacterInfo.AttrBuff[group].Line.effectColor = GColor.INFO_ATTR_LINE_DOWN;
                break;
            default:break;
        }
    }

    /// <summary>
    /// group is the BuffAy slot, shifted by 6 to a zero-based status cell. A buff with no ID or no
    /// icon hides the cell. The sprite is reloaded only when the icon ID differs from the cached
    /// IconID, and the round text shows the buff's CD.
    /// </summary>
    public void ShowCharacterComBuff(int group, sBuffInfo buff)
    {
        if (group < BUFF_ATTR_NUM + 1 || group > 12)
        {
            return;
        }
        group -= BUFF_ATTR_NUM + 1;

        if (buff.Buff.ID == 0 || buff.Buff.Icon == 0)
        {
            CharacterInfo.ComBuff[group].RootObj.SetActive(false);
            return;
        }

        if (buff.Buff.Icon != CharacterInfo.ComBuff[group].IconID)
        {
            CharacterInfo.ComBuff[group].Icon.sprite = GFunction.GetSkillIcon(buff.Buff.Icon);
            CharacterInfo.ComBuff[group].IconID = buff.Buff.Icon;
        }
        CharacterInfo.ComBuff[group].Round.text = buff.CD.ToString();
        CharacterInfo.ComBuff[group].RootObj.SetActive(true);
    }

    /// <summary>
    /// Refreshes the buffs only while the panel is open, since mChInfoID may be stale otherwise.
    /// </summary>
    public void ReFreshCharacterInfo()
    {
        if (CharacterInfo.RootObj.activeSelf == false)
        {
            return;
        }

        CheckBuffInfo();
    }

    /// <summary>
    /// Shows the "no buff" text only when every status cell is inactive; a single active cell
    /// blanks it.
    /// </summary>
    public void CheckComBuffNum()
    {
        for (int i = 0; i < CharacterInfo.ComBuff.Length; i++)
        {
            if (CharacterInfo.ComBuff[i].RootObj.activeSelf == true)
            {
                CharacterInfo.NoBuffText.text = string.Empty;
                return;
            }
        }
        CharacterInfo.NoBuffText.text = GText.Get(20981);
    }

    /// <summary>
    /// Tweens the panel's HP bar from its current fill to ratio over BattleSpeed*0.8 seconds, only
    /// when dataID is the character on show and the panel is open. The colour and the name
    /// percentage change only when the tween completes, so both lag behind the bar while it moves.
    /// </summary>
    public void InfoHpBarShow(int dataID, string name, float ratio)
    {
        if (dataID != mChInfoID || CharacterInfo.RootObj.activeSelf == false)
        {
            return;
        }

        DOTween.To(()=> CharacterInfo.HpBar.fillAmount, (value)=> CharacterInfo.HpBar.fillAmount = value, ratio, MonoSingleton<BattleActShow>.Inst.BattleSpeed * 0.8f).
                SetEase(Ease.Linear).OnComplete(()=> { CheckHpColor(); SetCharacterName(name, ratio); });
    }

    /// <summary>
    /// Thresholds: 0.5 and above uses the common colour, below 0.3 the danger colour, and anything
    /// in between, such as 0.4, the reduced colour.
    /// </summary>
    private void CheckHpColor()
    {
        if (CharacterInfo.HpBar.fillAmount >= 0.5f)
        {
            CharacterInfo.HpBar.color = GColor.HP_COMMON_COLOR;
        }
        else if (CharacterInfo.HpBar.fillAmount < 0.3f)
        {
            CharacterInfo.HpBar.color = GColor.HP_DANGER_COLOR;
        }
        else
        {
            CharacterInfo.HpBar.color = GColor.HP_LESS_COLOR;
        }
    }

    private void SetCharacterName(string name, float ratio)
    {
        // The byte cast truncates, so a ratio of 0.456 shows 45. Values just over 1, such as 1.2
        // giving 120, are clamped to 100.
        byte percent = (byte)(ratio * 100);
        if (percent > 100)
        {
            percent = 100;
        }
        CharacterInfo.Name.text = name + string.Format(GText.Get(20980), percent);
    }

    /// <summary>
    /// Resetting mChInfoID to 0 stops later HP tweens and buff refreshes from targeting the closed
    /// panel.
    /// </summary>
    public void CloseCharacterInfo()
    {
        mChInfoID = 0;
        CharacterInfo.RootObj.SetActive(false);
        if (Singleton<ChatRoomSys>.Inst.ChatRoomUI && MonoSingleton<BattleSys>.Inst.IsInBattle)
        {
            Singleton<ChatRoomSys>.Inst.ChatRoomUI.InBattleSimpleUI();
        }
    }
    //----------------------------角色頭像系列----------------------------

    public void InitWarriorBtn(BattleManData man)
    {
        WarriorBtn btn = mWarriorBtnPool.GetObject();
        btn.Init(man.DataID, 1, 0, man.ModelAppr);
        btn.transform.localPosition = WARRIOR_BTN_BASE_POS + WARRIOR_BTN_GAP * mUsingWarriorBtnDic.Count;
        mUsingWarriorBtnDic.Add(man.DataID, btn);
        // The sibling index is the count after adding, so newer buttons come later in the
        // hierarchy.
        mUsingWarriorBtnDic[man.DataID].transform.SetSiblingIndex(mUsingWarriorBtnDic.Count);
    }

    public WarriorBtn GetWarriorBtn(int dataID)
    {
        if (mUsingWarriorBtnDic.ContainsKey(dataID))
        {
            return mUsingWarriorBtnDic[dataID];
        }
        return null;
    }

    /// <summary>
    /// Leaves only the matching portrait visible and clickable. ShowAllWarriorBtn reactivates the
    /// others but does not change their clickability.
    /// </summary>
    public void SetWarriorBtnFocus(int dataID)
    {
        foreach (var temp in mUsingWarriorBtnDic)
        {
            temp.Value.SetBtnCanClick(temp.Key == dataID);
            temp.Value.gameObject.SetActive(temp.Key == dataID);
        }
    }

    public void ShowAllWarriorBtn()
    {
        foreach (var temp in mUsingWarriorBtnDic)
        {
            temp.Value.gameObject.SetActive(true);
        }
    }

    public void SetWarriorHp(int dataID, float value)
    {
        if (mUsingWarriorBtnDic.ContainsKey(dataID))
        {
            mUsingWarriorBtnDic[dataID].SetHp(value);
        }
    }

    public void SetWarriorSp(int dataID, float value)
    {
        if (mUsingWarriorBtnDic.ContainsKey(dataID))
        {
            mUsingWarriorBtnDic[dataID].SetSp(value);
        }
    }

    public void ShowUltClick(int dataID)
    {
        if (mUsingWarriorBtnDic.ContainsKey(dataID))
        {
            mUsingWarriorBtnDic[dataID].ShowUltEffect(1);
        }
    }

    public void ShowNextSkill(int dataID, sSkillType skill, bool isRotate = false)
    {
        if (mUsingWarriorBtnDic.ContainsKey(dataID))
        {
            mUsingWarriorBtnDic[dataID].SetSkill(GText.Get(skill.Name), skill.UseType, isRotate);
        }
    }

    /// <summary>
    /// For each portrait, the label shows the skill this warrior is recorded as using this round:
    /// the first SkillUseList entry with ACID 0 and a matching WID. If there is none and the
    /// warrior is available, BattleCalculate.GetNextSkill predicts one from PlayerOrder. Portraits
    /// with no skill keep their old label.
    /// </summary>
    public void ShowAllNextSkill(bool isRotate = false)
    {
        sSkillType skill = new sSkillType();
        List<BattleSys.sSkillUse> useList = null;
        if (MonoSingleton<BattleSys>.Inst.RoundSkillDic.ContainsKey(MonoSingleton<BattleActShow>.Inst.Round))
        {
            useList = MonoSingleton<BattleSys>.Inst.RoundSkillDic[MonoSingleton<BattleActShow>.Inst.Round].SkillUseList;
        }

        foreach (var id in mUsingWarriorBtnDic)
        {
            if (useList != null)
            {
                for (int i = 0; i < useList.Count; i++)
                {
                    if (useList[i].ACID == 0)
                    {
                        if(useList[i].AWID == MonoSingleton<BattleSys>.Inst.GetBattleManData(id.Key).WID)
                        {
                            skill = Singleton<GData>.Inst.GetSkillData(useList[i].SkillID);
                            break;
                        }
                    }
                }
            }

            if (skill.ID == 0 && MonoSingleton<BattleSys>.Inst.GetBattleManData(id.Key).IsAvailable)
            {
                skill = Singleton<GData>.Inst.GetSkillData(BattleCalculate.GetNextSkill(MonoSingleton<BattleSys>.Inst.PlayerOrder, MonoSingleton<BattleSys>.Inst.GetBattleManData(id.Key)).ID);
            }

            if (skill.ID != 0)
            {
                ShowNextSkill(id.Key, skill, isRotate);
            }
            // Reset at the end of each pass so one warrior's skill is not reused for the next.
            skill.ID = 0;
        }
    }

    public void ClearAllNextSkill()
    {
        foreach (var temp in mUsingWarriorBtnDic)
        {
            temp.Value.SetSkill(string.Empty, 0);
        }
    }

    public void SetWarriorBtnDead(int dataID)
    {
        if (mUsingWarriorBtnDic.ContainsKey(dataID))
        {
            mUsingWarriorBtnDic[dataID].DieHandle();
        }
    }

    /// <summary>
    /// Returns every active portrait to the pool and empties the map, so the next InitWarriorBtn
    /// starts at the base position again.
    /// </summary>
    public void ClearUseWarriorBtn()
    {
        foreach (var temp in mUsingWarriorBtnDic)
        {
            mWarriorBtnPool.PoolObject(temp.Value);
        }
        mUsingWarriorBtnDic.Clear();
    }

    /// <summary>
    /// Returns a portrait only if it is tracked, removing it by its own DataId so pooled and
    /// tracked sets stay in step.
    /// </summary>
    public void ReturnWarriorBtnPool(WarriorBtn btn)
    {
        if (mUsingWarriorBtnDic.ContainsValue(btn))
        {
            mUsingWarriorBtnDic.Remove(btn.DataId);
            mWarriorBtnPool.PoolObject(btn);
        }
    }

    //--------------------------戰鬥中文字特效系列------------------------

    public struct sTextData
    {
        public EHurtType HurtType;
        public string StatusStr;
        public string DataValue;
    }

    public static sTextData CreateData(EHurtType type, string status, string avalue)
    {
        sTextData data = new sTextData();
        data.HurtType = type;
        data.StatusStr = status;
        data.DataValue = avalue;
        return data;
    }
    //顯示傷害數字
    public IEnumerator ShowDamageText(BatBody body, sTextData[] dataAy)
    {
        float height = 0f;
        for (int i = 0; i < dataAy.Length; i++)
        {
            BattleText txt = mBattleTextPool.GetObject();

            if (txt != null && body != null && body.ModelCtrl != null)
            {
                height += txt.ShowDamage(body.ModelCtrl.transform, height, dataAy[i]);
            }

            mUsingBattleTextList.Add(txt);

            yield return new WaitForSeconds(DAMAGE_GAP_TIME);
        }
    }

    /// <summary>
    /// Same stacking and timing as ShowDamageText, anchored to a pet's model.
    /// </summary>
    public IEnumerator ShowPetDamageText(BattlePet body, sTextData[] dataAy)
    {
        float height = 0f;
        for (int i = 0; i < dataAy.Length; i++)
        {
            BattleText txt = mBattleTextPool.GetObject();
            if (txt != null && body != null && body.ModelCtrl != null)
            {
                height += txt.ShowDamage(body.ModelCtrl.transform, height, dataAy[i]);
            }
            mUsingBattleTextList.Add(txt);
            yield return new WaitForSeconds(DAMAGE_GAP_TIME);
        }
    }
    /// <summary>
    /// Calls ReSetRootPos on every active text and icon, skipping null entries.
    /// </summary>
    public void ReSetAllBattleTextPos()
    {
        for (int i = 0; i < mUsingBattleTextList.Count; i++)
        {
            if (mUsingBattleTextList[i] != null)
            {
                mUsingBattleTextList[i].ReSetRootPos();
            }
        }
        
        for (int i = 0; i < mUsingBattleIconList.Count; i++)
        {
            if (mUsingBattleIconList[i] != null)
            {
                mUsingBattleIconList[i].ReSetRootPos();
            }
        }
    }
    //顯示對話text
    public void ShowSkillMsgText(string msg)
    {
        BattleText txt = mBattleTextPool.GetObject();
        mUsingBattleTextList.Add(txt);
        txt.ShowMiddleMsg(msg);
    }

    /// <summary>
    /// Shows an ultimate skill name read from the text table by nameNo, using a pooled text.
    /// </summary>
    public void ShowUltSkillText(uint nameNo)
    {
        BattleText txt = mBattleTextPool.GetObject();
        mUsingBattleTextList.Add(txt);
        txt.ShowUltSkillName(GText.Get(nameNo));
    }

    /// <summary>
    /// Returns every tracked text to the pool and empties the list.
    /// </summary>
    public void ClearUseBattleText()
    {
        for (int i = 0; i < mUsingBattleTextList.Count; i++)
        {
            mBattleTextPool.PoolObject(mUsingBattleTextList[i]);
        }
        mUsingBattleTextList.Clear();
    }

    /// <summary>
    /// Pools the text only if the active list holds it. The Unity object truth test also treats a
    /// destroyed text as not found.
    /// </summary>
    public void ReturnTextPool(BattleText txt)
    {
        var findText = mUsingBattleTextList.Find((x) => x == txt);
        if (findText)
        {
            mUsingBattleTextList.Remove(findText);
            mBattleTextPool.PoolObject(txt);
        }
    }

    //--------------------------戰鬥中漂浮特效系列------------------------
    public void ShowPrizeAppr(BatBody body)
    {
        BattleIcon icon = mBattleIconPool.GetObject();
        Transform owner = MonoSingleton<BattleSys>.Inst.BattleCour.BattlePos.CharacterPointAy[body.CID, body.WID].transform;
        icon.ShowPrize(owner);
        mUsingBattleIconList.Add(icon);
    }

    /// <summary>
    /// Returns every tracked icon to the pool and empties the list.
    /// </summary>
    public void ClearUseBattleIcon()
    {
        for (int i = 0; i < mUsingBattleIconList.Count; i++)
        {
            mBattleIconPool.PoolObject(mUsingBattleIconList[i]);
        }
        mUsingBattleIconList.Clear();
    }

    /// <summary>
    /// Pools the icon only if the active list holds it, matching ReturnTextPool.
    /// </summary>
    public void ReturnIconPool(BattleIcon icon)
    {
        var findIcon = mUsingBattleIconList.Find((x) => x == icon);
        if (findIcon)
        {
            mUsingBattleIconList.Remove(findIcon);
            mBattleIconPool.PoolObject(icon);
        }
    }
    //-----------------------------------------------------
    //----------------中央訊息---------------
    [System.Serializable]
    public struct sBattleCentralMsg
    {
        public GameObject RootObj;
        public GameObject IconGroup;
        public Image BG;   
        public Image Mask;
        public Text Msg;
        public Text Value;
    }

    [System.Serializable]
    public struct sCharacterInfo
    {
        public GameObject RootObj;
        public Text Name;
        public Text NoBuffText;
        public Image Icon;
        public Image CampBg;
        public Image HpBar;
        public sAttrBuff[] AttrBuff;
        public sComBuff[] ComBuff;

        /// <summary>
        /// The bool argument is not read. This constructor sizes AttrBuff to 5 and ComBuff to 6,
        /// matching the slots CheckBuffInfo fills.
        /// </summary>
        public sCharacterInfo(bool flag)
        {
            RootObj = null;
            Name = null;
            NoBuffText = null;
            Icon = null;
            CampBg = null;
            HpBar = null;
            AttrBuff = new sAttrBuff[BUFF_ATTR_NUM];
            ComBuff = new sComBuff[BUFF_COMMON_NUM];
        }
    }

    [System.Serializable]
    public struct sAttrBuff
    {
        public Image BG;
        public Text Attr;
        public Outline Line;
    }

    [System.Serializable]
    public struct sComBuff
    {
        public GameObject RootObj;
        public Image Icon;
        public Text Round;
        public ushort IconID;
    }

    [System.Serializable]
    public struct sPauseUI
    {
        public GameObject RootObj;
        public Text Title;
        public Text WinCon;
        public Text LoseCon;
    }

    [System.Serializable]
    public struct sSKillBtn
    {
        public GameObject RootObj;
        public Image BG;
        public Image Icon;
        public Text Name;
        public Button Click;
        public BattleSys.ESkillStatus Status;
    }

    [System.Serializable]
    public struct sSKillHintUI
    {
        public GameObject RootObj;
        public Image Icon;
        public Image Back;
        public Text Name;
        public Text TypeStr;
        public Text Explan;
    }

    //開啟回合數等等
    public void OpenWaveMessageShow()
    {
        CentralMsg.Msg.text = string.Format(
            GText.Get(20170), MonoSingleton<BattleSys>.Inst.BattleName, MonoSingleton<BattleSys>.Inst.NowWave,
            MonoSingleton<BattleSys>.Inst.MaxWave);

        CentralMsg.Msg.rectTransform.anchoredPosition = new Vector2(0, 247);
        CentralMsg.Msg.fontSize = 22;
        CentralMsg.Value.text = string.Empty;
        CentralMsg.Mask.gameObject.SetActive(false);
        CentralMsg.Value.gameObject.SetActive(true);
        CentralMsg.IconGroup.SetActive(true);
        CentralMsg.RootObj.SetActive(true);
    }
    //顯示Auto
    public void OpentAutoMsg()
    {
        CentralMsg.Msg.text = GText.Get(20979);
        CentralMsg.Msg.rectTransform.anchoredPosition = new Vector2(0, 250);
        CentralMsg.Msg.fontSize = 20;
        CentralMsg.Value.gameObject.SetActive(false);
        CentralMsg.Mask.gameObject.SetActive(false);
        CentralMsg.IconGroup.SetActive(false);
        CentralMsg.RootObj.SetActive(true);
    }

    //顯示等待其他人操作中
    public void OpenWaitOtherMsg()
    {

        CentralMsg.Msg.text = GText.Get(100006);
        CentralMsg.Msg.rectTransform.anchoredPosition = new Vector2(0, 247);
        CentralMsg.Msg.fontSize = 22;
        CentralMsg.Value.text = string.Empty;
        CentralMsg.Mask.gameObject.SetActive(false);
        CentralMsg.IconGroup.SetActive(true);
        CentralMsg.Value.gameObject.SetActive(false);
        CentralMsg.RootObj.SetActive(true);
    }

    /// <summary>
    /// Wave layout with the value line cleared and shown, ready for a countdown value to be written
    /// in.
    /// </summary>
    public void OpenTimeCount()
    {
        CentralMsg.Msg.text = GText.Get(20273);
        CentralMsg.Msg.rectTransform.anchoredPosition = new Vector2(0, 247);
        CentralMsg.Msg.fontSize = 22;
        CentralMsg.Value.text = string.Empty;
        CentralMsg.Value.gameObject.SetActive(true);
        CentralMsg.Mask.gameObject.SetActive(false);
        CentralMsg.IconGroup.SetActive(true);
        CentralMsg.RootObj.SetActive(true);
    }
    public void SetCentralMsgText(string str)
    {
        CentralMsg.Msg.text = str;
    }

    /// <summary>
    /// The mask is off after every Open method; this is the only method shown here that toggles it
    /// independently.
    /// </summary>
    public void SetCentralMask(bool isOpen)
    {
        CentralMsg.Mask.gameObject.SetActive(isOpen);
    }

    //關閉中央顯示
    public void CloseCentralMsg()
    {
        CentralMsg.RootObj.SetActive(false);
    }
    //-----------------------------------------------------
    public void HideSet()
    {
        mMainGroup.GetComponent<RectTransform>().anchoredPosition = new Vector2(10000f, 0);
    }

    public void ReSet()
    {
        mMainGroup.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
    }

    /// <summary>
    /// Kills the sequence if one exists; null is ignored. The OnKill callback assigns only the
    /// local parameter, so callers set their own field to a new sequence after calling this.
    /// </summary>
    public void ClearSequence(Sequence seq)
    {
        if (seq != null)
        {
            seq.OnKill(() => seq = null);
            seq.Kill();
        }
    }

    /// <summary>
    /// Reparents the arrow to this UI's root before hiding it, so it no longer sits under whatever
    /// element it last marked.
    /// </summary>
    public void HideArrowUI()
    {
        ArrowRt.SetParent(transform);
        ArrowRt.gameObject.SetActive(false);
    }

    /// <summary>
    /// Touch handling is skipped while the chat room status is HasOpen.
    /// </summary>
    void Update()
    {
        if(UI103_ChatRoom.Now_UIStatus == EChatroom_UIStatus.HasOpen)
        {
            return;
        }
        MobileInput();
    }

    /// <summary>
    /// Mouse-click version of MobileInput with the same raycast and target rules.
    /// </summary>
    private void MouseInput()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Vector3 mousePos = Input.mousePosition;
            Ray ray = MonoSingleton<SceneSys>.Inst.MainCamera.ScreenPointToRay(mousePos);
            var hits = Physics.RaycastAll(ray).OrderBy(h => h.distance).ToArray();
            for (int i = 0; i < hits.Length; i++)
            {
                int dataId;
                if (hits[i].transform.GetComponent<RoleController>() != null && int.TryParse(hits[i].transform.name, out dataId))
                {
                    if (MonoSingleton<BattleActShow>.Inst.BattleStatus == EBattleStatus.SelectSkill)
                    {
                        MonoSingleton<BattleSys>.Inst.SelectTarget(dataId);
                    }
                    else
                    {
                        ShowCharacterInfo(dataId);
                    }
                    return;
                }
            }
            if (CharacterInfo.RootObj.activeSelf)
            {
                CloseCharacterInfo();
            }
        }
    }

    /// <summary>
    /// 手機專用
    /// </summary>
    private void MobileInput()
    {
        if (Input.touchCount > 0)
        {
            // Acts when the first touch ends. All hits along the camera ray are sorted nearest
            // first, and the first one with a RoleController whose object name parses as an
            // integer is used. A model named "12" gives DataID 12. During skill selection that ID
            // becomes the target; otherwise its info panel opens. A tap that hits no such model
            // closes an open info panel.
            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                Vector3 mousePos = Input.mousePosition;
                Ray ray = MonoSingleton<SceneSys>.Inst.MainCamera.ScreenPointToRay(mousePos);
                var hits = Physics.RaycastAll(ray).OrderBy(h => h.distance).ToArray();
                for (int i = 0; i < hits.Length; i++)
                {
                    int dataId;
                    if (hits[i].transform.GetComponent<RoleController>() != null && int.TryParse(hits[i].transform.name, out dataId))
                    {
                        if (MonoSingleton<BattleActShow>.Inst.BattleStatus == EBattleStatus.SelectSkill)
                        {
                            MonoSingleton<BattleSys>.Inst.SelectTarget(dataId);
                        }
                        else
                        {
                            ShowCharacterInfo(dataId);
                        }
                        return;
                    }
                }
                if (CharacterInfo.RootObj.activeSelf)
                {
                    CloseCharacterInfo();
                }
            }
        }
    }

    //--------------------------------初始化與開閉---------------------------
    protected override void OnLoadComplete()
    {
        MonoSingleton<BattleSys>.Inst.BattleUI = this;

        //進行初次戰鬥飄字的加載
        BattleTextObj.SetActive(false);
        mEmptyText = Instantiate(BattleTextObj);
        mEmptyText.name = "EmptyText";
        mEmptyText.transform.SetParent(transform);
        mBattleTextPool = new MonoBehaviourPool<BattleText>(transform, BATTLE_TEXT_POOL_NUM, mEmptyText, Vector3.zero, Quaternion.identity);

        //進行初次戰鬥按鈕元件的加載
        WarriorBtnObj.SetActive(false);
        mEmptyWarBtn = Instantiate(WarriorBtnObj);
        mEmptyWarBtn.name = "EmptyWarBtn";
        mEmptyWarBtn.transform.SetParent(WarriorBtnObj.transform.parent);
        mWarriorBtnPool = new MonoBehaviourPool<WarriorBtn>(WarriorBtnObj.transform.parent, 
            6, mEmptyWarBtn, Vector3.zero, Quaternion.identity);

        //進行初次戰鬥漂浮元件的加載
        BattleIconObj.SetActive(false);
        mEmptyIcon = Instantiate(BattleIconObj);
        mEmptyIcon.name = "EmptyIcon";
        mEmptyIcon.transform.SetParent(BattleIconObj.transform.parent);
        mBattleIconPool = new MonoBehaviourPool<BattleIcon>(BattleIconObj.transform.parent, BATTLE_ICON_POOL_NUM, mEmptyIcon, Vector3.zero, Quaternion.identity);

        //關閉的公告
        CentralMsg.RootObj.SetActive(false);

        HideArrowUI();
        mTestLogObj.SetActive(false);
        SetAuto(Singleton<SettingSys>.Inst.autoBattle);
        // Reverses SetSpeed's flag mapping: both flags give level 3, Speed1 alone gives level 2,
        // and any other combination, including Speed2 alone, gives level 1.
        if (Singleton<SettingSys>.Inst.BattleSpeed1 && Singleton<SettingSys>.Inst.BattleSpeed2)
        {
            SetSpeed(3);
        }
        else if (Singleton<SettingSys>.Inst.BattleSpeed1 && !Singleton<SettingSys>.Inst.BattleSpeed2)
        {
            SetSpeed(2); 
        }
        else
        {
            SetSpeed(1);
        }
    }

    /// <summary>
    /// Marks the teach targets as done before checking the new-hand flag, so a later new-hand
    /// battle on the same instance does not create them.
    /// </summary>
    private void SetTargetGameObject()
    {
        mInitTeach = true;
        if (NewHandBattle.isNewHand)
        {
            CreateTargetGameObject(PLAYER_INFO_LOCAL_POSITION, PLAYER_INFO_SZIE_DELTA, PLAYER_INFO_PARENT_PATH);
            CreateTargetGameObject(BATTLE_TURN_LOCAL_POSITION, BATTLE_TURN_SZIE_DELTA, BATTLE_TURN_PARENT_PATH);
            CreateTargetGameObject(BATTLE_COMMAND_LOCAL_POSITION, BATTLE_command_SZIE_DELTA, BATTLE_COMMAND_PARENT_PATH);
        }
    }

    /// <summary>
    /// Creates an empty RectTransform named "Target" under the object found at parentPath, then
    /// sets its local position and size directly.
    /// </summary>
    private void CreateTargetGameObject(Vector2 localPosition, Vector2 sizeDelat, string parentPath)
    {
        GameObject target = new GameObject("Target");
        RectTransform targertRect = target.AddComponent<RectTransform>();
        GameObject parent = GameObject.Find(parentPath);

        target.transform.SetParent(parent.transform, false);
        targertRect.localPosition = localPosition;
        targertRect.sizeDelta = sizeDelat;
    }

    /// <summary>
    /// On show, it creates the teach targets once, resets the battle view and opens the companion
    /// UIs: 8, 62 for new-hand battles, and 103 outside the battle editor. On hide, it closes those
    /// three, closes the pause panel (which calls BattleActShow.ReStart) and kills both sequences.
    /// In both cases the sibling index goes to the chat room UI if one exists.
    /// </summary>
    protected override void OnShow(bool show)
    {
        if (show)
        {
            if (mInitTeach == false)
            {
                SetTargetGameObject();
            }

            ShowBattleView();
            MonoSingleton<UGUIManager>.Inst.OpenUI(8);
            // The new-hand battle offers its skip (UI062, whose skip closes it).
            if (NewHandBattle.isNewHand)
            {
                MonoSingleton<UGUIManager>.Inst.OpenUI(62);
            }
            // 工作室戰不需要顯示聊天室UI
            if (MonoSingleton<BattleSys>.Inst.IsBattleEditor == false)
            {
                MonoSingleton<UGUIManager>.Inst.OpenUI(103);
            }
        }
        else
        {
            MonoSingleton<UGUIManager>.Inst.CloseUI(8, true);
            MonoSingleton<UGUIManager>.Inst.CloseUI(62, true);
            MonoSingleton<UGUIManager>.Inst.CloseUI(103, true);
            ClosePauseUI();
            ClearSequence(AiSeq);
            ClearSequence(SelectSkillSeq);
        }
        int idx = transform.GetSiblingIndex();
        if (Singleton<ChatRoomSys>.Inst.ChatRoomUI)
        {
            Singleton<ChatRoomSys>.Inst.ChatRoomUI.SetSimpleUIPos(show, idx);
        }
    }

    /// <summary>
    /// Resource name this UI is loaded under.
    /// </summary>
    public override string ResName
    {
        get
        {
            return "UI011";
        }
    }

    /// <summary>
    /// True from SetStandBy(true) until the skill bar hide animation finishes.
    /// </summary>
    public bool StandBy
    {
        get
        {
            return mStandyBy;
        }
    }

    public void SetStandBy(bool flag)
    {
        mStandyBy = flag;
    }
}
