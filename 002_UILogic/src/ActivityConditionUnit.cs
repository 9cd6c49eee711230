/// <summary>
/// List row for one activity prize condition. UpdateUnit looks up UI screen 138 and hides the row
/// when its index is not below that screen's actprizeNum. Otherwise it shows the row and passes
/// mItem by reference so the screen fills the title and condition text.
/// </summary>
public class ActivityConditionUnit : UnityEngine.EventSystems.UIBehaviour, IUnitSetup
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
		UI138_FactionActivity ui = MonoSingleton<UGUIManager>.Inst.GetUIComponent(138) as UI138_FactionActivity;
		// Indices count from 0, so with actprizeNum 3, rows 0 to 2 show and row 3 hides.
		bool flag = count < ui.actprizeNum;
		if (flag)
		{
			this.Unit.SetActive(true);
			ui.SetActivityConditionData(count, ref this.mItem);
		}
		else
		{
			this.Unit.SetActive(false);
		}
	}

	[UnityEngine.SerializeField]
	public ActivityConditionUnit.SActivityConditionUnit mItem = default(ActivityConditionUnit.SActivityConditionUnit);

	[System.Serializable]
	public struct SActivityConditionUnit
	{
		public UnityEngine.UI.Text mTitle;

		public UnityEngine.UI.Text mConditionInfo;
    }
}
