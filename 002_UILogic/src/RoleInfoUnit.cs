/*
 * Fills one role info cell. It goes to the role info screen (UI component 15) while that screen is
 * active in the hierarchy, and otherwise to the warrior upgrade screen (UI component 22).
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class RoleInfoUnit : UIBehaviour, IUnitSetup
{
	[SerializeField]
	private SRoleInfoUnit mItem = new SRoleInfoUnit();

	public GameObject Unit	{	get { return gameObject; }	}
	public void UpdateUnit(int count)
	{
		UI015_RoleInfo UI = MonoSingleton<UGUIManager>.Inst.GetUIComponent(15) as UI015_RoleInfo;

        if (UI != null && UI.gameObject.activeInHierarchy)        //防止在角色强化的时候重新刷新界面
        {
            // The data is set through WarriorSys's RoleInfoUI reference, not through the component
            // looked up above.
            Singleton<WarriorSys>.Inst.RoleInfoUI.SetData(count ,ref mItem);
            return ;
        }

        UI022_WarriorUpgrade UI2 = MonoSingleton<UGUIManager>.Inst.GetUIComponent(22) as UI022_WarriorUpgrade;
        UI2.SetData(count, ref mItem);
	}

	[System.Serializable]
	public struct SRoleInfoUnit
	{
		public Transform		Position;

        public Transform[]      PositionPetAy;

		public Image			Image;
	}
}
