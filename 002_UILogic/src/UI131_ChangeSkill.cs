/*
 * Shows the skill-change panel for one character. Opening it selects a character index in
 * ChangeSkillSys: the page argument, or 0 when no argument is given. If that selection fails, the
 * panel returns to the previous page. On success, ResetUI selects ChangeSkillSys.mSendUpManIdx,
 * closes the change sub-page, fills the selected skill's details and rebuilds the base skill list,
 * and then a skill-level request is sent.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI131_ChangeSkill : BaseUGUI
{
    public Text SkillUpValue;
    public Text Select_Name;
    public Image Select_BG;
    public Image Select_Pic;
    public Text Select_Lv;
    public Image Select_Kind;
    public Text Select_KindName;
    public Text Select_Range;
    public Text Select_CD;
    public Text Select_Msg;
    public Button Select_Btn;

    public GameObject ChangePage;

    [SerializeField]
    InfiniteScrollSys mBaseScrollSys;
    [SerializeField]
    InfiniteScrollSys mChangeScrollSys;

    #region 按鈕事件
    public void OnClick_Close()
    {
        MonoSingleton<UGUIManager>.Inst.ReturnToMainUI();
    }
    public void OnClick_Return()
    {
        MonoSingleton<UGUIManager>.Inst.LastPage();
    }

    /// <summary>
    /// Does nothing when there are no skills to change. Otherwise it opens the sub-page, sizes its
    /// list to changeCount items, scrolls to the start and redraws.
    /// </summary>
    public void OnClick_ChangeSkill()
    {
        int changeCount = Singleton<ChangeSkillSys>.Inst.GetChangeSkillCount();
        if (changeCount == 0)
        {
            return;
        }
        ChangePage.SetActive(true);
        mChangeScrollSys.OneRowMuitItemExpand(1, changeCount);
        mChangeScrollSys.MoveToSomeOneForMutil(1, 0);
        mChangeScrollSys.RefreshData();
    }
    public void OnClick_PageClose()
    {
        ChangePage.SetActive(false);
    }
    #endregion

    #region Other
    /// <summary>
    /// With isMove false, the base list keeps its size and scroll position and only its items are
    /// redrawn.
    /// </summary>
    public void ResetUI(bool isMove = true)
    {
        Singleton<ChangeSkillSys>.Inst.SetSelect(Singleton<ChangeSkillSys>.Inst.mSendUpManIdx);
        ChangePage.SetActive(false);
        SetSelectSkillInfo();
        SetBaseScrollSys(isMove);
    }
    void SetSelectMan(byte manidx)
    {
        // SetSelect returns false when no character matches manidx.
        if (!Singleton<ChangeSkillSys>.Inst.SetSelect(manidx))
        {
            // 如果找不到人，回到上一頁
            MonoSingleton<UGUIManager>.Inst.LastPage();
            return;
        }
        ResetUI();
        // The skill-level request goes out only after the UI has been reset for the new selection.
        Singleton<ChangeSkillSys>.Inst.Protocol_SendSkillLv();
    }
    /// <summary>
    /// Reads the selected skill and its level from ChangeSkillSys. The change button shows only
    /// when CanChange is true.
    /// </summary>
    void SetSelectSkillInfo()
    {
        SkillUpValue.text = Singleton<GPlayerData>.Inst.SkillPoint.ToString();
        sSkillType skill = Singleton<ChangeSkillSys>.Inst.Skill;
        Select_Name.text = GText.Get(skill.Name);
        Select_BG.color = GColor.GetSkillBGColor(skill.UseType);
        Select_Pic.sprite = GFunction.GetSkillIcon(skill.Icon);
        Select_Lv.text = Singleton<ChangeSkillSys>.Inst.GetLvString();
        Select_Kind.sprite = GFunction.GetSkillKind(skill.Kind);
        Select_Kind.color = GColor.GetSkillKindColor(skill.Kind, skill.UseType);
        Select_KindName.text = GFunction.GetSkillKindWord(skill.Kind, skill.UseType);
        Select_Range.text = string.Format(GText.Get(21450), GText.Get(skill.RangeInfo));
        Select_CD.text = string.Format(GText.Get(21451), skill.CountDown.ToString());
        Select_Msg.text = Singleton<WarriorSys>.Inst.GetSkillInfoStr(skill.ID, Singleton<ChangeSkillSys>.Inst.Lv);
        Select_Btn.gameObject.SetActive(Singleton<ChangeSkillSys>.Inst.CanChange);
    }
    void SetBaseScrollSys(bool isMove = true)
    {
        if (isMove)
        {
            mBaseScrollSys.OneRowMuitItemExpand(1, Singleton<ChangeSkillSys>.Inst.GetSkillCount());
            mBaseScrollSys.MoveToSomeOneForMutil(1, 0);
        }
        mBaseScrollSys.RefreshData();
    } 
    #endregion

    // 初始設定
    protected override void OnLoadComplete()
    {
        mBaseScrollSys.Init();
        mChangeScrollSys.Init();
    }

    // 打開或關閉的初始設定
    protected override void OnShow(bool isShow)
    {
        if (isShow)
        {
            // Sets the selected skill to 0 before choosing the first character.
            Singleton<ChangeSkillSys>.Inst.SetSelectSkill(0, false);
            SetSelectMan(0);
        }
    }

    // 打開的初始設定
    protected override void OnShow(int[] pageAy)
    {
        // Expects exactly one page argument, the character index. Any other count returns to the
        // previous page.
        if (pageAy.Length != 1)
        {
            MonoSingleton<UGUIManager>.Inst.LastPage();
            return;
        }
        int index = pageAy[0];
        Singleton<ChangeSkillSys>.Inst.SetSelectSkill(0, false);
        SetSelectMan((byte)index);
    }

    public override string ResName { get { return "UI131"; } }
}
