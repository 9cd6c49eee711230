/// <summary>
/// Row of formation entries in a list. UpdateUnit walks each SForUnit slot in mItem.Unit and has
/// FormationSys's ForListUI fill it by reference, given the row index and the slot's column.
/// </summary>
public class FormationListUnit : UnityEngine.EventSystems.UIBehaviour, IUnitSetup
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
		// The slot count comes from the Inspector-sized Unit array; for example, row 2 with 3
		// slots calls SetData with (2,0), (2,1) and (2,2).
		for (int i = 0; i < this.mItem.Unit.Length; i++)
		{
			Singleton<FormationSys>.Inst.ForListUI.SetData(count, i, ref this.mItem.Unit[i]);
		}
	}

	[UnityEngine.SerializeField]
	private FormationListUnit.SForListUnit mItem = default(FormationListUnit.SForListUnit);

	[System.Serializable]
	public struct SForListUnit
	{
		public FormationListUnit.SForUnit[] Unit;
	}

	[System.Serializable]
	public struct SForUnit
	{
		public UnityEngine.GameObject Self;

		public UnityEngine.UI.Image Image;

		public UnityEngine.UI.Text Kind;

		public UnityEngine.UI.Text Lv;

		public UnityEngine.UI.Image Back1;

		public UnityEngine.UI.Image Back2;

		public UnityEngine.UI.Image Back3;

		public UnityEngine.UI.Image Back4;

		public UnityEngine.UI.Image Select;

		public UnityEngine.GameObject Equip;
    }
}
