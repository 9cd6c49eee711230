/// <summary>
/// Reward icon in the game guide. UpdateUnit reads reward number count from ReddotSys's current
/// info and draws it into mUnit, and a click shows a hint for that reward's ID.
/// </summary>
public class GameGuideRewardUnit : UnityEngine.EventSystems.UIBehaviour, IUnitSetup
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
		this.rewardinfo = default(RewardSys.sRewardInfo);
		// Removing before adding keeps exactly one OnClick listener, however often the row is
		// reused.
		this.mUnit.Button.onClick.RemoveListener(new UnityEngine.Events.UnityAction(this.OnClick));
		this.mUnit.Button.onClick.AddListener(new UnityEngine.Events.UnityAction(this.OnClick));
		Singleton<ReddotSys>.Inst.CurrentInfo.GetReward(count, out this.rewardinfo);
		ItemIconManager.ProcessReward(ref this.mUnit, this.rewardinfo, false, true);
	}

	public void OnClick()
	{
		GFunction.ItemHint(this.rewardinfo.ID);
	}

	private RewardSys.sRewardInfo rewardinfo;

	[UnityEngine.SerializeField]
	private sItemIcon mUnit = new sItemIcon();
}
