using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The skill pop-up (UGUIManager.eUGUI.UIPop_Skill), opened with { kind, skill number, skill
/// level }: shows that skill's name, level and what it does at that level. The kind says which
/// screen asked (Star: the role skill screen's inheritance).
/// </summary>
public class UI025_Skill : BaseUGUI
{
    public enum eUIPopSkill
    {
        Star,
    }

    [SerializeField]
    private Text mName;
    [SerializeField]
    private Text mLv;
    [SerializeField]
    private Text mInfo;
    [SerializeField]
    private Button mCloseBtn;

    public override string ResName
    {
        get { return "UI025_Skill"; }
    }

    protected override void InitBtnFunc()
    {
        mCloseBtn.onClick.AddListener(OnClick_Close);
    }

    protected override void OnShow(int[] pageAy)
    {
        // Three values in order: kind, skill number, skill level; anything else closes it.
        if (pageAy == null || pageAy.Length != 3)
        {
            OnClick_Close();
            return;
        }
        ushort skillNo = (ushort)pageAy[1];
        ushort skillLv = (ushort)pageAy[2];
        var skillData = Singleton<GData>.Inst.GetSkillData(skillNo);
        mName.text = GText.Get(skillData.Name);
        mLv.text = skillLv.ToString();
        mInfo.text = Singleton<WarriorSys>.Inst.GetSkillInfoStr(skillNo, skillLv);
    }

    public void OnClick_Close()
    {
        MonoSingleton<UGUIManager>.Inst.CloseUI((int)UGUIManager.eUGUI.UIPop_Skill);
    }
}
