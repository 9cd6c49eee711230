/// <summary>
/// Left-list row of the warrior support panel. UpdateUnit passes its index and mItem by reference
/// to FormationSys's FormationUI.mWarriotSupportUI, which fills the title, the status image, two
/// info lines and the warrior name.
/// </summary>
public class WarriorSupportList : UnityEngine.EventSystems.UIBehaviour, IUnitSetup
{
	public UnityEngine.GameObject Unit
	{
		get
		{
			return base.gameObject;
		}
	}

	public void UpdateUnit(int count)
	{
		Singleton<FormationSys>.Inst.FormationUI.mWarriotSupportUI.SetLeftList(count, ref this.mItem);
	}

	[UnityEngine.SerializeField]
	private WarriorSupportList.WarriorSupListUnit mItem = default(WarriorSupportList.WarriorSupListUnit);

	[System.Serializable]
	public struct WarriorSupListUnit
	{
		public UnityEngine.UI.Image titleImg;

		public UnityEngine.UI.Text titleText;

		public UnityEngine.UI.Image enableImg;

		public UnityEngine.UI.Text Infor;

		public UnityEngine.UI.Text Infor2;

		public UnityEngine.UI.Text WarriorName;
	}
}
