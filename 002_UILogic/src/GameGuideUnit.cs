/// <summary>
/// Guide menu entry driven by ReddotSys. UpdateUnit takes the ReddotInfo at its index and sets the
/// icon, localized name and red dot from it. It then records the index on that info and greys the
/// entry unless the index matches ReddotSys's current page index. Clicking reports that index back
/// to ReddotSys.
/// </summary>
public class GameGuideUnit : UnityEngine.EventSystems.UIBehaviour, IUnitSetup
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
		this.redot = Singleton<ReddotSys>.Inst.GetReddotInfo(count);
		this.mItem.IconSprite.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite(this.redot.Info.materialKind, this.redot.Info.materialID);
		this.mItem.IconName.text = GText.Get(this.redot.Info.infoID, System.Array.Empty<string>());
		this.mItem.Reddot.gameObject.SetActive(this.redot.isReddot);
		this.mItem.Self.onClick.RemoveListener(new UnityEngine.Events.UnityAction(this.OnClick));
		this.mItem.Self.onClick.AddListener(new UnityEngine.Events.UnityAction(this.OnClick));
		// The index is stored on redot because OnClick reads it from there, so a click reports the
		// page this entry last showed.
		this.redot.CurrentIndex = count;
		this.OnEnableState(Singleton<ReddotSys>.Inst.CurrentInfo.CurrentIndex == this.redot.CurrentIndex);
	}

	/// <summary>
	/// An active entry uses Game_Color_0 for the icon and dot and Game_Color_62 for the name; an
	/// inactive one uses Game_Color_91 for all three.
	/// </summary>
	private void OnEnableState(bool isEnable)
	{
		UnityEngine.Color32 c = GColor.Game_Color_0;
		UnityEngine.Color32 c2 = GColor.Game_Color_62;
		bool flag = !isEnable;
		if (flag)
		{
			c = GColor.Game_Color_91;
			c2 = GColor.Game_Color_91;
		}
		this.mItem.IconName.color = c2;
		this.mItem.IconSprite.color = c;
		this.mItem.Reddot.color = c;
	}

	private void OnClick()
	{
		Singleton<ReddotSys>.Inst.OnSubPageClick(this.redot.CurrentIndex);
	}

	[UnityEngine.SerializeField]
	private GameGuideUnit.GameGuideItem mItem = default(GameGuideUnit.GameGuideItem);

	public DG.Tweening.Ease ess;

	public float sec = 0.5f;

	public ReddotInfo redot;

	[System.Serializable]
	public struct GameGuideItem
	{
		public UnityEngine.UI.Button Self;

		public UnityEngine.UI.Image IconSprite;

		public UnityEngine.UI.Text IconName;

		public UnityEngine.UI.Image Reddot;
    }
}
