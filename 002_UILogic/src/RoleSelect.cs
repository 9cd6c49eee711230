/*
 * Two cell types for the role skill screen (UI component 27). OfferRoleSelect hands that screen
 * its offer cell, which has a button and a selection mark. Each type looks the screen up again on
 * every update and passes its cell by reference.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class OfferRoleSelect : UIBehaviour, IUnitSetup
{
    private UI027_RoleSkill mRoleSkillUI;

    [SerializeField]
    private SOfferRoleSelect mItem = new SOfferRoleSelect();

    public GameObject Unit { get { return gameObject; } }
    public void UpdateUnit(int count)
    {
        mRoleSkillUI = MonoSingleton<UGUIManager>.Inst.GetUIComponent(27) as UI027_RoleSkill;
        mRoleSkillUI.SetOfferData(count, ref mItem);
    }

    [System.Serializable]
    public struct SOfferRoleSelect
    {
		public Button	WarriorBut;
		public Image	WarriorBG;
        public Image    Icon;
        public Text		Level;
        public Image	RankStar;

        public Image Select;
    }
}

/// <summary>
/// Works like OfferRoleSelect but carries no button or selection mark; the screen fills it through
/// SetRoleData.
/// </summary>
public class RoleSelect : UIBehaviour, IUnitSetup
{
    private UI027_RoleSkill mRoleSkillUI;

    [SerializeField]
    private SRoleSelect mItem = new SRoleSelect();

    public GameObject Unit { get { return gameObject; } }
    public void UpdateUnit(int count)
    {
        mRoleSkillUI = MonoSingleton<UGUIManager>.Inst.GetUIComponent(27) as UI027_RoleSkill;
        mRoleSkillUI.SetRoleData(count, ref mItem);
    }

    [System.Serializable]
    public struct SRoleSelect
    {
        public Image WarriorBG;
        public Image Icon;
        public Text Level;
        public Image RankStar;
    }

}
