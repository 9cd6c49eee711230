/// <summary>
/// Friends list row that holds several friend entries. UpdateUnit fetches UI screen 105 and asks it
/// to fill each entry, given the row index and the entry's column.
/// </summary>
public class FriendsUnit : UnityEngine.EventSystems.UIBehaviour, IUnitSetup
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
		// This direct cast throws if component 105 is not a UI105_Friends, whereas the as-casts
		// used by other rows give null.
		UI105_Friends ui105_Friends = (UI105_Friends)MonoSingleton<UGUIManager>.Inst.GetUIComponent(105);
		for (int i = 0; i < this.mItem.Length; i++)
		{
			ui105_Friends.UpdateUnit(count, i, ref this.mItem[i]);
		}
	}

	[UnityEngine.SerializeField]
	private FriendsUnit.FriendsItem[] mItem = new FriendsUnit.FriendsItem[2];

	[System.Serializable]
	public struct FriendsItem
	{
		public UnityEngine.UI.Text roleName;

		public UnityEngine.UI.Text roleWrName;

		public UnityEngine.UI.Text roleLv;

		public UnityEngine.UI.Text DearValue;

		public UnityEngine.UI.Text TimeValue;

		public UnityEngine.UI.Image rolePic;

		public UnityEngine.GameObject Button_Chapter;

		public UnityEngine.UI.Button Status1B01;

		public UnityEngine.UI.Button Status1B02;

		public UnityEngine.UI.Button Status2B03;

		public UnityEngine.UI.Button FriendInfoImgBtn;

		public UnityEngine.GameObject StatusBtnObj;
    }
}
