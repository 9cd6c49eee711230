/*
 * A skill tooltip popup. OnShow(int[]) expects exactly three values (show kind, skill number,
 * level), and SetInfo fills name, background color, icon, level, range, cooldown, description and
 * rank icon from the skill table. A wrong argument count or a skill with ID 0 closes the popup
 * instead. The show kind decides whether the change-skill button appears and sets the window
 * height.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI039_SkillShow : BaseUGUI
{
	public RectTransform mWindow;

	public Text Name;
	public Image BG;
	public Image Pic;
	public Text Lv;
	public Text Range;
	public Text CD;
	public Text Msg;
	public Image LvRank;

	public Button AllBtn;
	public Button Btn;

	private ESkillHintKind mShowType;
	private ushort mSkillNo;
	private ushort mSkillLv;

	private enum ESkillHintKind
	{
		None = 0,
		ChangeHint
	}

	private void SetInfo(int showType, int skillno, int skilllv)
	{
		var skillData = Singleton<GData>.Inst.GetSkillData((ushort)skillno);
		// ID 0 means the lookup found no skill, so the popup closes before any field changes.
		if (skillData.ID == 0)
		{
			OnClick_CloseUI();
			return;
		}
		mShowType = EnumUtil.ToEnum<ESkillHintKind>(showType);
		mSkillNo = (ushort)skillno;
		mSkillLv = (ushort)skilllv;

		Name.text = GText.Get(skillData.Name);
		BG.color = GColor.GetSkillBGColor(skillData.UseType);
		Pic.sprite = GFunction.GetSkillIcon(skillData.Icon);
		Lv.text = skilllv.ToString();
		Range.text = string.Format(GText.Get(21450), GText.Get(skillData.RangeInfo));
		// A zero cooldown shows a separate text instead of the formatted number.
		if (skillData.CountDown == 0)
		{
			CD.text = GText.Get(69981);
		}
		else
		{
			CD.text = string.Format(GText.Get(21451), skillData.CountDown.ToString());
		}
		Msg.text = Singleton<WarriorSys>.Inst.GetSkillInfoStr(mSkillNo, mSkillLv);
		// The icon lookup gets Rank + 1; for example, rank 0 asks for icon 1.
		LvRank.sprite = GFunction.GetLvRankIcon((byte)(skillData.Rank + 1));

		// None hides Btn and uses a 340-high window; ChangeHint shows Btn and grows the window to
		// 401.4. The width stays 474.5 in both cases.
		if (mShowType == ESkillHintKind.None)
		{
			Btn.gameObject.SetActive(false);
			AllBtn.gameObject.SetActive(true);
			mWindow.sizeDelta = new Vector2(474.5f, 340f);
		}
		else
		{
			Btn.gameObject.SetActive(true);
			AllBtn.gameObject.SetActive(true);
			mWindow.sizeDelta = new Vector2(474.5f, 401.4f);
		}
	}

	#region # OnLoadComplete ~ OnShow
	protected override void OnLoadComplete()
	{
		
	}

	public void OnClick_CloseUI()
	{
		MonoSingleton<UGUIManager>.Inst.CloseUI((int)ePopupIndex.Skill_ShowHint);
	}

	public void OnClick_ChangeSkill()
	{
		// This popup closes first, and then the SpecialSkill page opens.
		OnClick_CloseUI();
		MonoSingleton<UGUIManager>.Inst.NextPage((int)ePopupIndex.SpecialSkill);
	}

	protected override void OnShow(bool show)
	{
		// This overload ignores its argument and always shows skill 1 at level 1 with kind None.
		SetInfo(0, 1, 1);
	}

	protected override void OnShow(int[] pageAy)
	{
		if (pageAy.Length != 3)
		{
			OnClick_CloseUI();
			return;
		}

		SetInfo(pageAy[0], pageAy[1], pageAy[2]);
	}

	public override string ResName { get { return "UI039"; } }
	#endregion
}
