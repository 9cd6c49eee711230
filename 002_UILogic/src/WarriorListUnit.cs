/*
 * Fills one cell of the forge's left warrior list. If the forge screen's UISwitch holds a
 * sub-screen implementing IMeltingLeftDrag, that sub-screen fills the cell. If UISwitch is null,
 * the forge screen's SetLeftData fills it instead.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class WarriorListUnit : UIBehaviour, IUnitSetup
{
	[SerializeField]
	private sWarriorListUnit			mItem		= new sWarriorListUnit();

	public GameObject Unit	{	get { return gameObject; }	}

	public void UpdateUnit(int count)
	{
		// When UISwitch is set but lacks that interface, the cell is left untouched.
		if (Singleton<MeltingSys>.Inst.ForgeUI.UISwitch != null)
		{
			if (Singleton<MeltingSys>.Inst.ForgeUI.UISwitch is IMeltingLeftDrag)
				(Singleton<MeltingSys>.Inst.ForgeUI.UISwitch as IMeltingLeftDrag).UpdateForgeLeftDrag(count, ref mItem);
		}
		else
			Singleton<MeltingSys>.Inst.ForgeUI.SetLeftData(count, ref mItem);
	}

	[System.Serializable]
	public struct sWarriorListUnit
	{
		public Text		Name;
		public Text		Lv;
		public Image	HeadImge;
		public Button	ToggleBtn;
		public Button	IconBtn;

		public GameObject	Plane;
		public Image		Block;
		public GameObject	UnitObj;
		public Image		ToggleImg;
		public Image		StarLvImg;
		public GameObject	IsSkill;		// 是否有技能

		public bool			IsOn;
	}
}
