/// <summary>
/// Row of associated-warrior portraits whose content is decided entirely elsewhere. UpdateUnit
/// passes its row index and the serialized component array by reference to StoreSys's FlagshipUI.
/// </summary>
public class AssociatedWarriorUnit : UnityEngine.EventSystems.UIBehaviour, IUnitSetup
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
		Singleton<StoreSys>.Inst.FlagshipUI.UpdateAssociatedWarriorUnit(count, ref this.mAssociatedWarriors);
	}

	/// <summary>
	/// Holds one slot by default; the Inspector sets how many warriors one row shows.
	/// </summary>
	[UnityEngine.SerializeField]
	private AssociatedWarriorUnit.sAssociatedWarriorComponent[] mAssociatedWarriors = new AssociatedWarriorUnit.sAssociatedWarriorComponent[1];

	[System.Serializable]
	public struct sAssociatedWarriorComponent
	{
		public UnityEngine.UI.Image WarriorColor;

		public UnityEngine.UI.Image WarriorPortrait;

		public UnityEngine.UI.Button ShowWarriorButton;
    }
}
