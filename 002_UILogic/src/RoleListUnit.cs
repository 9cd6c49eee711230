/*
 * Fills a row of warrior cells (two by default) by passing the row index, slot index and each cell
 * to WarriorSys's role list screen. When that screen is not set, nothing is drawn.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class RoleListUnit : UIBehaviour, IUnitSetup
{
	[SerializeField]
	private SRoleListUnit[] mItem = new SRoleListUnit[2];

	public GameObject Unit	{	get { return gameObject; }	}
	public void UpdateUnit(int count)
	{
		for (int i = 0; i < mItem.Length; i++)
		{
            if(Singleton<WarriorSys>.Inst.RoleListUI != null)
            {
                Singleton<WarriorSys>.Inst.RoleListUI.SetData(count, i ,ref mItem[i]);
            }
        }

	}

	[System.Serializable]
	public struct SRoleListUnit
	{
		public GameObject	WarriorObj;
		public GameObject	NullObj;
		public Text			Nation;
		public Text			State;
		public Text			Name;
		public Text			Level;
		public Image		Rank;
        public Image        Ran2;
        public Text			Job;
		public Image		Icon;
		public Image		Apt;
		public GameObject	Dot;
	}

}
