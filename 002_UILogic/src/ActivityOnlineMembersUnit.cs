/// <summary>
/// Row in the online-members list of UI screen 138. UpdateUnit shows it only while its index is
/// below that screen's MembersCount, then hands mItem by reference to the screen to fill.
/// OnClicEvent forwards mItem.mID to FactionSys to open that member's info.
/// </summary>
public class ActivityOnlineMembersUnit : UnityEngine.EventSystems.UIBehaviour, IUnitSetup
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
		bool flag = count < ui.MembersCount;
		if (flag)
		{
			this.Unit.SetActive(true);
			ui.SetActivityOnlineMembersData(count, ref this.mItem);
		}
		else
		{
			this.Unit.SetActive(false);
		}
	}

	public void OnClicEvent()
	{
		// Reads mItem.mID, which the screen can write through the ref passed in UpdateUnit, so the
		// click names the member this row last showed.
		Singleton<FactionSys>.Inst.ShowMemberInfoClickEvent(this.mItem.mID);
	}

	[UnityEngine.SerializeField]
	public ActivityOnlineMembersUnit.SOnlineMembersUnit mItem = default(ActivityOnlineMembersUnit.SOnlineMembersUnit);

	[System.Serializable]
	public struct SOnlineMembersUnit
	{
		public uint mID;

		public UnityEngine.UI.Button btnSimpleInfo;

		public UnityEngine.UI.Text txtMemberName;

		public UnityEngine.UI.Text txtLevel;

		public UnityEngine.UI.Text txtJob;

		public UnityEngine.UI.Text txtRank;

		public UnityEngine.UI.Text DonateNum;

		public UnityEngine.UI.Button btnSend;
    }
}
