/*
 * Shows two entries per row from SelectItemByTwoRowSys. Each slot maps to an entry index and is
 * hidden when that index is past the entry count. Otherwise the slot gets its name, message and
 * type display, plus a click that reports an index from GetIdx back to the system.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SelectItemByTwoRowUnit : UIBehaviour, IUnitSetup
{
	private const byte				MAX_SERVERLIST_UNIT_NUM = 2;
	private int						mIdx;
	private int						mCheckValue;

	[SerializeField]
	private SSelectItemByTwhoRowUnit[]			mItem	= new SSelectItemByTwhoRowUnit[MAX_SERVERLIST_UNIT_NUM];

	public GameObject Unit	{	get { return gameObject; }	}
	public void UpdateUnit(int count)
	{
		for (int i = 0; i < mItem.Length; i++)
		{
			// mIdx is shared state that SetItemInfo reads, so it must be set before each call; row
			// 4 fills entries 8 and 9.
			mIdx = (ushort)(count * 2 + i);
			SetItemInfo(i);
		}
	}

	private void SetItemInfo(int idx)
	{
		if (mIdx < Singleton<SelectItemByTwoRowSys>.Inst.GetCount())
		{
			mItem[idx].Self.SetActive(true);
			mItem[idx].Name.text = Singleton<SelectItemByTwoRowSys>.Inst.GetItemName(mIdx);
			Singleton<SelectItemByTwoRowSys>.Inst.SetMsgType(mIdx, mItem[idx].MsgObj, mItem[idx].MsgText);
			Singleton<SelectItemByTwoRowSys>.Inst.SetImageType(mIdx, mItem[idx].TypeImage.gameObject, mItem[idx].TypeText);
			// The click reports the value from GetIdx for this entry, not the slot position.
			OnClick(ref mItem[idx].Unit, Singleton<SelectItemByTwoRowSys>.Inst.GetIdx(mIdx));

		}
		else
		{
			mItem[idx].Self.SetActive(false);
		}
	}

	private void OnClick(ref Button btn, int idx)
	{
		btn.onClick.RemoveAllListeners();
		btn.onClick.AddListener(() =>
		{
			Singleton<SelectItemByTwoRowSys>.Inst.ClickItem(idx);
		});
	}

	[System.Serializable]
	public struct SSelectItemByTwhoRowUnit
	{
		public Text		Name;
		public Text		TypeText;
		public Text		MsgText;
		public Image	TypeImage;
		public GameObject MsgObj;
		public Button	Unit;
		public GameObject	Self;
	}
}
