/*
 * Shows a hint popup for one item in one of three layouts. UI084_ItemHint reads the layout kind
 * from pageAy[0] and stores it in ItemHintSys. It picks the matching IItemHint strategy, cached in
 * a field passed by reference to GFunction.GetUnit, and calls its InitUI. InitUI sizes the three
 * background panels through the page's Set methods, then fills the shared MainInfo block from
 * ItemHintSys's current item. Normal and Fragment wire a detail button that opens a reward
 * preview, a warrior page or equipment details depending on item kind; BtnFunction turns the main
 * buttons off. Each strategy reads ItemHintSys.Inst.UI.MainInfo when constructed, so
 * ItemHintSys.UI must already refer to the page.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fragment layout. The reward preview leaves the hint open, and equipment details open as a next
/// page without closing the hint.
/// </summary>
public class ItemHintFragment : IItemHint
{
	private ItemInfo mInfo;

	/// <summary>
	/// Panel height here is 270, between BtnFunction's 225 and Normal's 315; the main block sits 38
	/// units down.
	/// </summary>
	private readonly Vector3 MainInfoBG_POS = new Vector3(0f, -38f, 0f);

	private readonly Vector3 BG_POS = Vector3.zero;

	private readonly Vector3 DragPanel_POS = Vector3.zero;

	private readonly Vector2 MainInfoBG_SIZE = new Vector2(350f, 270f);

	private readonly Vector2 BG_SIZE = new Vector2(350f, 270f);

	private readonly Vector2 DragPanel_SIZE = new Vector2(320f, 235f);

	private UI071_Bag.sMainInfo mMainInfo = Singleton<ItemHintSys>.Inst.UI.MainInfo;

	private void SetMainInfo()
	{
		// The item is read fresh on each InitUI, so a cached strategy always shows the current
		// hint item.
		mInfo = Singleton<ItemHintSys>.Inst.GetHintIemInfoData();
		mMainInfo.SetItemImage(mInfo.ID, mInfo.ColorLv);
		mMainInfo.SetKind(mInfo.KindName);
		mMainInfo.SetName(mInfo.Name, mInfo.ColorLv);
		mMainInfo.SetNum(mInfo.StackStr);
		mMainInfo.SetWeaponKind(mInfo.WeaponKind);
		mMainInfo.SetLimitLv(mInfo.LimitLv);
		mMainInfo.SetAuction(mInfo.IsAuction);
		mMainInfo.SetMainInfo(mInfo);
		mMainInfo.SetMainBtn(false, false, SetDetailed(mInfo));
		mMainInfo.SetMixNum(mInfo);
		// DetailedBtn is shared by every layout and every show, so old handlers are removed first;
		// otherwise each show would stack another click action.
		mMainInfo.DetailedBtn.onClick.RemoveAllListeners();
		// The handler reads the field mInfo when clicked, so it acts on the item from the latest
		// SetMainInfo.
		mMainInfo.DetailedBtn.onClick.AddListener(delegate
		{
			UseDetailBtn(mInfo);
		});
		// Closing through the hint's own callback also shuts any reward box opened from it.
		mMainInfo.SetHintCallBack(CloseBox);
	}

	private bool SetDetailed(ItemInfo infoData)
	{
		return GFunction.GetItemBtnActiveFlag(infoData.ID, BagSys.eBtnFlag.Detail);
	}

	private void UseDetailBtn(ItemInfo infoData)
	{
		// Kind 194 previews a prize: the UpBound of the item's first base value is used as the
		// prize ID, and its rewards are loaded into the reward box.
		if (infoData.Kind == 194)
		{
			sBaseValue value = default(sBaseValue);
			// Proceeds only when CheckIndex succeeds for index 0 of BaseValueAy, filling value
			// from it.
			if (GUtil.CheckIndex(Singleton<GData>.Inst.GetItemType(infoData.ID).BaseValueAy, 0, ref value))
			{
				List<sPrizeReward> rewardList = new List<sPrizeReward>(Singleton<GData>.Inst.GetPrize(value.UpBound).Reward);
				Singleton<RewardBoxSys>.Inst.SetRewards(rewardList);
				Singleton<RewardBoxSys>.Inst.OpenRewardBox(GText.Get(28042u), infoData.SimpleExlpainStr, string.Empty, null, null);
			}
		}
		else if (infoData.Kind == 116)
		{
			sBaseValue value2 = default(sBaseValue);
			if (GUtil.CheckIndex(Singleton<GData>.Inst.GetItemType(infoData.ID).BaseValueAy, 0, ref value2) && value2.Kind == 1)
			{
				CloseUI();
				if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.RewardBox))
				{
					MonoSingleton<UGUIManager>.Inst.CloseUI(EUINum.RewardBox);
				}
				Singleton<WarriorSys>.Inst.OpenSimpleRoleUI(value2.UpBound, WarriorSys.eOpenKind.NextPage, null);
			}
		}
		else if (Singleton<ItemSys>.Inst.CheckKindRange(infoData.Kind, ItemSys.eItemKindRange.WeaponRangeStart_101, ItemSys.eItemKindRange.EquipRangeEnd_115))
		{
			Singleton<DetailInfoSys>.Inst.OpenUI(DetailInfoSys.eOpenKind.NextPage, infoData);
		}
	}

	/// <summary>
	/// Closes both the hint and the reward box, while CloseUI closes only the hint.
	/// </summary>
	private void CloseBox()
	{
		if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.ItemHint))
		{
			MonoSingleton<UGUIManager>.Inst.CloseUI(EUINum.ItemHint);
		}
		if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.RewardBox))
		{
			MonoSingleton<UGUIManager>.Inst.CloseUI(EUINum.RewardBox);
		}
	}

	public void CloseUI()
	{
		if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.ItemHint))
		{
			MonoSingleton<UGUIManager>.Inst.CloseUI(EUINum.ItemHint);
		}
	}

	public void InitUI()
	{
		Singleton<ItemHintSys>.Inst.UI.SetMainInfoBG(MainInfoBG_POS, MainInfoBG_SIZE);
		Singleton<ItemHintSys>.Inst.UI.SetBG(BG_POS, BG_SIZE);
		Singleton<ItemHintSys>.Inst.UI.SetDragPanel(DragPanel_POS, DragPanel_SIZE);
		SetMainInfo();
	}
}
/// <summary>
/// Normal layout. Unlike Fragment, it closes the hint after opening a reward preview or equipment
/// details, and it opens details with the OpenUI kind.
/// </summary>
public class ItemHintNoraml : IItemHint
{
	private ItemInfo mInfo;

	/// <summary>
	/// The tallest layout: 315 high, with the main block moved 65 units down and a drag panel of
	/// 320×285.
	/// </summary>
	private readonly Vector3 MainInfoBG_POS = new Vector3(0f, -65f, 0f);

	private readonly Vector3 BG_POS = Vector3.zero;

	private readonly Vector3 DragPanel_POS = Vector3.zero;

	private readonly Vector2 MainInfoBG_SIZE = new Vector2(350f, 315f);

	private readonly Vector2 BG_SIZE = new Vector2(350f, 315f);

	private readonly Vector2 DragPanel_SIZE = new Vector2(320f, 285f);

	private UI071_Bag.sMainInfo mMainInfo = Singleton<ItemHintSys>.Inst.UI.MainInfo;

	private void SetMainInfo()
	{
		mInfo = Singleton<ItemHintSys>.Inst.GetHintIemInfoData();
		mMainInfo.SetItemImage(mInfo.ID, mInfo.ColorLv);
		mMainInfo.SetKind(mInfo.KindName);
		mMainInfo.SetName(mInfo.Name, mInfo.ColorLv);
		mMainInfo.SetNum(mInfo.StackStr);
		mMainInfo.SetWeaponKind(mInfo.WeaponKind);
		mMainInfo.SetLimitLv(mInfo.LimitLv);
		mMainInfo.SetAuction(mInfo.IsAuction);
		mMainInfo.SetMainInfo(mInfo);
		mMainInfo.SetMainBtn(false, false, SetDetailed(mInfo));
		mMainInfo.SetMixNum(mInfo);
		mMainInfo.DetailedBtn.onClick.RemoveAllListeners();
		mMainInfo.DetailedBtn.onClick.AddListener(delegate
		{
			UseDetailBtn(mInfo);
		});
		mMainInfo.SetHintCallBack(CloseBox);
	}

	private bool SetDetailed(ItemInfo infoData)
	{
		return GFunction.GetItemBtnActiveFlag(infoData.ID, BagSys.eBtnFlag.Detail);
	}

	private void UseDetailBtn(ItemInfo infoData)
	{
		if (infoData.Kind == 194)
		{
			sBaseValue value = default(sBaseValue);
			if (GUtil.CheckIndex(Singleton<GData>.Inst.GetItemType(infoData.ID).BaseValueAy, 0, ref value))
			{
				List<sPrizeReward> rewardList = new List<sPrizeReward>(Singleton<GData>.Inst.GetPrize(value.UpBound).Reward);
				Singleton<RewardBoxSys>.Inst.SetRewards(rewardList);
				Singleton<RewardBoxSys>.Inst.OpenRewardBox(GText.Get(28042u), infoData.SimpleExlpainStr, string.Empty, null, null);
				// The hint closes after the reward box opens, leaving only the reward box on
				// screen.
				CloseUI();
			}
		}
		else if (infoData.Kind == 116)
		{
			sBaseValue value2 = default(sBaseValue);
			if (GUtil.CheckIndex(Singleton<GData>.Inst.GetItemType(infoData.ID).BaseValueAy, 0, ref value2) && value2.Kind == 1)
			{
				CloseUI();
				if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.RewardBox))
				{
					MonoSingleton<UGUIManager>.Inst.CloseUI(EUINum.RewardBox);
				}
				Singleton<WarriorSys>.Inst.OpenSimpleRoleUI(value2.UpBound, WarriorSys.eOpenKind.NextPage, null);
			}
		}
		else if (Singleton<ItemSys>.Inst.CheckKindRange(infoData.Kind, ItemSys.eItemKindRange.WeaponRangeStart_101, ItemSys.eItemKindRange.EquipRangeEnd_115))
		{
			// Details open first and then the hint is closed.
			Singleton<DetailInfoSys>.Inst.OpenUI(DetailInfoSys.eOpenKind.OpenUI, infoData);
			CloseUI();
		}
	}

	private void CloseBox()
	{
		if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.ItemHint))
		{
			MonoSingleton<UGUIManager>.Inst.CloseUI(EUINum.ItemHint);
		}
		if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.RewardBox))
		{
			MonoSingleton<UGUIManager>.Inst.CloseUI(EUINum.RewardBox);
		}
	}

	public void CloseUI()
	{
		if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.ItemHint))
		{
			MonoSingleton<UGUIManager>.Inst.CloseUI(EUINum.ItemHint);
		}
	}

	public void InitUI()
	{
		Singleton<ItemHintSys>.Inst.UI.SetMainInfoBG(MainInfoBG_POS, MainInfoBG_SIZE);
		Singleton<ItemHintSys>.Inst.UI.SetBG(BG_POS, BG_SIZE);
		Singleton<ItemHintSys>.Inst.UI.SetDragPanel(DragPanel_POS, DragPanel_SIZE);
		SetMainInfo();
	}
}
/// <summary>
/// Button-less layout. SetMainBtn gets false for all three flags and no detail handler is added
/// here.
/// </summary>
public class ItemHintBtnFunction : IItemHint
{
	private ItemInfo mInfo;

	/// <summary>
	/// The shortest layout: 225 high, main block 20 units down, drag panel 320×185.
	/// </summary>
	private readonly Vector3 MainInfoBG_POS = new Vector3(0f, -20f, 0f);

	private readonly Vector3 BG_POS = Vector3.zero;

	private readonly Vector3 DragPanel_POS = Vector3.zero;

	private readonly Vector2 MainInfoBG_SIZE = new Vector2(350f, 225f);

	private readonly Vector2 BG_SIZE = new Vector2(350f, 225f);

	private readonly Vector2 DragPanel_SIZE = new Vector2(320f, 185f);

	private UI071_Bag.sMainInfo mMainInfo = Singleton<ItemHintSys>.Inst.UI.MainInfo;

	private void SetMainInfo()
	{
		mInfo = Singleton<ItemHintSys>.Inst.GetHintIemInfoData();
		mMainInfo.SetItemImage(mInfo.ID, mInfo.ColorLv);
		mMainInfo.SetKind(mInfo.KindName);
		mMainInfo.SetName(mInfo.Name, mInfo.ColorLv);
		mMainInfo.SetNum(mInfo.StackStr);
		mMainInfo.SetWeaponKind(mInfo.WeaponKind);
		mMainInfo.SetLimitLv(mInfo.LimitLv);
		mMainInfo.SetAuction(mInfo.IsAuction);
		mMainInfo.SetMainInfo(mInfo);
		mMainInfo.SetMainBtn(false, false, false);
		mMainInfo.SetMixNum(mInfo);
		mMainInfo.SetHintCallBack(CloseBox);
	}

	private void CloseBox()
	{
		if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.ItemHint))
		{
			MonoSingleton<UGUIManager>.Inst.CloseUI(EUINum.ItemHint);
		}
		if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.RewardBox))
		{
			MonoSingleton<UGUIManager>.Inst.CloseUI(EUINum.RewardBox);
		}
	}

	public void CloseUI()
	{
		if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.ItemHint))
		{
			MonoSingleton<UGUIManager>.Inst.CloseUI(EUINum.ItemHint);
		}
	}

	public void InitUI()
	{
		Singleton<ItemHintSys>.Inst.UI.SetMainInfoBG(MainInfoBG_POS, MainInfoBG_SIZE);
		Singleton<ItemHintSys>.Inst.UI.SetBG(BG_POS, BG_SIZE);
		Singleton<ItemHintSys>.Inst.UI.SetDragPanel(DragPanel_POS, DragPanel_SIZE);
		SetMainInfo();
	}
}
/// <summary>
/// Popup page hosting the item hint. It exposes MainInfo and panel setters that the three
/// strategies drive, and forwards Close to the strategy picked on the last show.
/// </summary>
public class UI084_ItemHint : BaseUGUI
{
	[SerializeField]
	public UI071_Bag.sMainInfo MainInfo;

	[SerializeField]
	private RectTransform mMainInfoBG;

	[SerializeField]
	private RectTransform mBG;

	[SerializeField]
	private RectTransform mDragPanel;

	/// <summary>
	/// The strategy chosen by the most recent OnShow. Close depends on a show having set it.
	/// </summary>
	private IItemHint UISwitch;

	/// <summary>
	/// One cached instance per layout, each handed to GFunction.GetUnit by reference when its kind
	/// is chosen.
	/// </summary>
	private ItemHintNoraml mItemHint;

	private ItemHintBtnFunction mItemHintBtnFunction;

	private ItemHintFragment mItemHintFragment;

	public void SetMainInfoBG(Vector3 pos, Vector2 size)
	{
		mMainInfoBG.anchoredPosition3D = pos;
		mMainInfoBG.sizeDelta = size;
	}

	public void SetBG(Vector3 pos, Vector2 size)
	{
		mBG.anchoredPosition3D = pos;
		mBG.sizeDelta = size;
	}

	public void SetDragPanel(Vector3 pos, Vector2 size)
	{
		mDragPanel.anchoredPosition3D = pos;
		mDragPanel.sizeDelta = size;
	}

	public void Close()
	{
		UISwitch.CloseUI();
	}

	private void SetUIKind(int[] pageAy)
	{
		// The kind is stored in ItemHintSys before the switch, so later code can read which layout
		// is showing.
		Singleton<ItemHintSys>.Inst.ItemHintKInd = EnumUtil.ToEnum<ItemHintSys.eItemHintKind>(pageAy[0]);
		// A kind outside these three cases leaves UISwitch as it was before InitUI is called.
		switch (Singleton<ItemHintSys>.Inst.ItemHintKInd)
		{
		case ItemHintSys.eItemHintKind.Normal:
			UISwitch = GFunction.GetUnit(ref mItemHint);
			break;
		case ItemHintSys.eItemHintKind.BtnFunction:
			UISwitch = GFunction.GetUnit(ref mItemHintBtnFunction);
			break;
		case ItemHintSys.eItemHintKind.Fragment:
			UISwitch = GFunction.GetUnit(ref mItemHintFragment);
			break;
		}
		// Resizes the panels, then fills the item block, for whichever strategy is now current.
		UISwitch.InitUI();
	}

	protected override void OnShow(int[] pageAy)
	{
		SetUIKind(pageAy);
	}

	/// <summary>
	/// The resource name is taken from this object's own name.
	/// </summary>
	public override string ResName => base.name;
}
