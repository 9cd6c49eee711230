/// <summary>
/// Single formation cell of UI screen 31. UpdateUnit passes its index and mItem by reference to
/// that screen's SetData.
/// </summary>
public class FormationSingleUnit : UnityEngine.EventSystems.UIBehaviour, IUnitSetup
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
		UI031_FormationExpress ui031_FormationExpress = MonoSingleton<UGUIManager>.Inst.GetUIComponent(31) as UI031_FormationExpress;
		// Nothing happens when screen 31 is missing, is not a UI031_FormationExpress, or is
		// inactive in the hierarchy, so the cell keeps whatever it showed before.
		bool flag = ui031_FormationExpress != null && ui031_FormationExpress.gameObject.activeInHierarchy;
		if (flag)
		{
			ui031_FormationExpress.SetData(count, ref this.mItem);
		}
	}

	public void UpdateNowItemNo(int nowItemNo)
	{
	}

	[UnityEngine.SerializeField]
	private FormationSingleUnit.SForUnit mItem = default(FormationSingleUnit.SForUnit);

	[System.Serializable]
	public struct SForUnit
	{
		public UnityEngine.GameObject Self;

		public UnityEngine.UI.Image Image;

		public UnityEngine.UI.Text Kind;

		public UnityEngine.UI.Text Lv;

		public UnityEngine.UI.Image Block;

		public UnityEngine.UI.Image[] ColorGroup;

		public UnityEngine.UI.Button Select;

		public UnityEngine.GameObject Equip;
    }
}
