using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// One row of the change skill screen's lists (UI131, ChangeSkillSys's entries by list index): the
/// class's skills, or with mIsChange the skills the chosen one can be changed for; its name and
/// level, and its button choosing it (ChangeSkillSys.SetSelectSkill).
/// </summary>
public class ChangeSkillUnit : UIBehaviour, IUnitSetup
{
    /// <summary>A row of the change page's list (set in the prefab), else of the class list.</summary>
    [SerializeField]
    bool mIsChange;

    [SerializeField]
    Text mName;

    [SerializeField]
    Text mLv;

    private int mIdx;

    public void UpdateUnit(int count)
    {
        mIdx = count;
        sClassSkill skill = Singleton<ChangeSkillSys>.Inst.GetSkill(count, mIsChange);
        mName.text = GText.Get(Singleton<GData>.Inst.GetSkillData(skill.SkillNo).Name);
        mLv.text = string.Format("Lv.{0}/{1}", Singleton<ChangeSkillSys>.Inst.GetSkillLv(skill.SkillNo), skill.SkillMaxLv);
    }

    public GameObject Unit { get { return gameObject; } }

    public void Click_Select()
    {
        Singleton<ChangeSkillSys>.Inst.SetSelectSkill(mIdx, mIsChange);
        UI131_ChangeSkill ui = MonoSingleton<UGUIManager>.Inst.GetUIComponent(131) as UI131_ChangeSkill;
        ui.ResetUI(false);
    }
}
