/*
 * Fills a row of warrior cells (five by default) for the forge's right list. It goes through
 * UISwitch when that implements IMeltingRightDrag, and through the forge screen's SetRightData
 * when UISwitch is null.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class WarriorSelectUnit : UIBehaviour, IUnitSetup
{
	[SerializeField]
	private sWarriorSelectUnit[] mItem = new sWarriorSelectUnit[5];

	public GameObject Unit	{	get { return gameObject; }	}
	public void UpdateUnit(int count)
	{
		// When UISwitch is set but lacks that interface, no cell is filled.
		if (Singleton<MeltingSys>.Inst.ForgeUI.UISwitch != null)
		{
			if (Singleton<MeltingSys>.Inst.ForgeUI.UISwitch is IMeltingRightDrag)
				(Singleton<MeltingSys>.Inst.ForgeUI.UISwitch as IMeltingRightDrag).UpdateForgeRightDrag(count, ref mItem);
		}
		else
			Singleton<MeltingSys>.Inst.ForgeUI.SetRightData(count, ref mItem);
	}

	[System.Serializable]
	public struct sWarriorSelectUnit
	{
		public Button	Btn;
		public Text		Num;
		public Text		GrowLv;
		public Image	HeadImge;
		public Image	Color;
		public GameObject	Block;
		public GameObject	IsSkill;		// 是否有技能
		public Image			UpEffect;
		public Image			StarLvImg;
		public bool			IsToggle;
	}
}
