/*
 * Prepares reward lists for two reward screens. RewardBoxSys collects prize entries through
 * SetRewards, then OpenRewardBox or OpenBingoRewardBox converts them into RewardInfoAy, stores the
 * open and close callbacks and opens the reward box UI, so SetRewards must be called first.
 * RewardSys turns raw prize arrays into display rows: it drops empty and marker IDs, resolves
 * warrior rewards from their data table, optionally sorts, and keeps the result in mRewardList for
 * reads by index. Its mIsDynamicShow flag is rewritten on every conversion call and records
 * whether any warrior was resolved.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
/// <summary>
/// Keeps reward box state between the set, open and close calls.
/// </summary>
public class RewardBoxSys : Singleton<RewardBoxSys>
{
	public delegate void OpenBoxEvent();
	public delegate void CloseBoxEvent();

	public RewardSys.sRewardInfo[] RewardInfoAy;
	public const byte REWARDBOX_ROW_COUNT = 4;
	private OpenBoxEvent mOpenBoxEvent = null;
	private CloseBoxEvent mCloseBoxEvent = null;
	public List<sPrizeReward> Rewards = new List<sPrizeReward> ();
	/// <summary>
	/// One price slot for each ID in GConst.DAILYEVENT_CONSUME_ID.
	/// </summary>
	public uint[] ConsumePrice = new uint[GConst.DAILYEVENT_CONSUME_ID.Length];

	public string Title = string.Empty;
	public string Text_Content_01 = string.Empty;
	public string Text_Content_02 = string.Empty;
	public string Rate_Text_Content = string.Empty;
	public bool ButtonShow = true;

	/// <summary>
	/// Replaces the current entries with the entries of the list whose ItemID is not 0; the passed
	/// list itself is not changed.
	/// </summary>
	public void SetRewards(List<sPrizeReward> list){
		Rewards.Clear ();
		for (int i = 0; i < list.Count; i++) {
			if (list[i].ItemID != 0) {
				Rewards.Add (list [i]);
			}
		}
	}

	/// <summary>
	/// Loads the prize table row for RewardID and keeps its non-zero entries, replacing any
	/// previous ones.
	/// </summary>
	public void SetRewards(ushort RewardID){
		Rewards.Clear ();
		sPrizeType rewardData = Singleton<GData>.Inst.GetPrize(RewardID);
		for (int i = 0; i < rewardData.Reward.Length; i++) {
			if (rewardData.Reward [i].ItemID != 0) {
				Rewards.Add (rewardData.Reward [i]);
			}
		}
	}

	/// <summary>
	/// Stores texts and callbacks, converts Rewards into RewardInfoAy without sorting, then opens
	/// the box; Rate_Text_Content is always set to text 39542.
	/// </summary>
	public void OpenRewardBox(string title,string Content_01 = "",string Content_02 = "",OpenBoxEvent mOpen = null,CloseBoxEvent mClose = null){
		Title = title;
		Text_Content_01 = Content_01;
		Text_Content_02 = Content_02;
		Rate_Text_Content = GText.Get (39542);
		// The button is shown only when an open callback is supplied.
		ButtonShow = (mOpen == null) ? false : true;
		mOpenBoxEvent = mOpen;
		mCloseBoxEvent = mClose;
		RewardInfoAy = ItemIconManager.GetRewardDataNoSort (Rewards.ToArray());
		MonoSingleton<UGUIManager>.Inst.OpenUI (EUINum.RewardBox);
	}

	/// <summary>
	/// Same steps as OpenRewardBox; the only difference is the extra argument 98 passed to OpenUI.
	/// </summary>
	public void OpenBingoRewardBox(string title,string Content_01 = "",string Content_02 = "",OpenBoxEvent mOpen = null,CloseBoxEvent mClose = null){
		Title = title;
		Text_Content_01 = Content_01;
		Text_Content_02 = Content_02;
		Rate_Text_Content = GText.Get (39542);
		ButtonShow = (mOpen == null) ? false : true;
		mOpenBoxEvent = mOpen;
		mCloseBoxEvent = mClose;
		RewardInfoAy = ItemIconManager.GetRewardDataNoSort (Rewards.ToArray());
		MonoSingleton<UGUIManager>.Inst.OpenUI (EUINum.RewardBox, 98);
	}

	/// <summary>
	/// Invokes the open callback stored by the last OpenRewardBox or OpenBingoRewardBox call.
	/// </summary>
	public void OpenBox(){
		mOpenBoxEvent ();
	}

	/// <summary>
	/// Runs the close callback at most once, clears it so a later close without a new open does not
	/// repeat it, then closes the box UI.
	/// </summary>
	public void CloseBox(){
		if (mCloseBoxEvent != null) {
			mCloseBoxEvent ();
		}
		mCloseBoxEvent = null;
		MonoSingleton<UGUIManager>.Inst.CloseUI (EUINum.RewardBox);
	}

}

/// <summary>
/// Builds and holds the row list shown by the reward UI and opens that UI.
/// </summary>
public class RewardSys : Singleton<RewardSys> {
	public enum eCloseHintKind
	{
		Default,
		Custom
	}

	public enum eOpenKind 
	{
		NextPage,
		OpenUI
	}

	public enum eSortKind
	{
		Sort,
		NoSort
	}

	public const byte MAX_ONE_PAGE_NUM = 10;
	public eOpenKind OpenKind = eOpenKind.NextPage;
	public eCloseHintKind CloseHintKind = eCloseHintKind.Default;
	public string ContentHint = string.Empty;
	private List<GameObject> mDynamicShowList = new List<GameObject>();
    public List<GameObject> DynamicShowList { get { return mDynamicShowList; } }

	private List<sRewardInfo> mRewardList = new List<sRewardInfo>();
	private bool mIsDynamicShow = false;

    public bool IsDynamicShow
    {
        get { return mIsDynamicShow; }
        set { mIsDynamicShow = value; }
    }

    /// <summary>
    /// Looked up on every access; the as cast yields null if the registered component is not a
    /// UI006_Reward.
    /// </summary>
    public UI006_Reward UI { get { return (MonoSingleton<UGUIManager>.Inst.GetUIComponent(EUINum.Reward)) as UI006_Reward; } }

	/// <summary>
	/// Item IDs filtered during conversion: Flag, DynamicFlag and EmptyItem are skipped outright,
	/// while InsideBox reaches a branch that adds nothing.
	/// </summary>
	private enum eExclude
	{
		InsideBox = 14, // box in box
		Flag = 29,
		DynamicFlag = 30,
		EmptyItem = 65535
	}

	public struct sRewardInfo
	{
		public ushort ID;
		public byte Kind;
		public uint Num;
		public byte ColorLv;
		public string Name;
		public bool IsWarrior;
		public ushort Probability;
		/// <summary>
		/// Copies ID, kind and color level from the item type and resolves its name text; the
		/// conversion methods overwrite these fields for warrior rows.
		/// </summary>
		public sRewardInfo (sItemType itemType,uint Stack, ushort probability = 0) {
			ID = itemType.ID;
			Kind = itemType.Kind;
			Num = Stack;
			ColorLv = itemType.ColorLv;
			Name = GText.Get (itemType.Name);
			IsWarrior = false;
			Probability = probability;
		}
	}

	/// <summary>
	/// Resets the hint to the default kind with empty text, so a custom hint from an earlier call
	/// does not carry over; Kind picks NextPage or OpenUI on UGUIManager.
	/// </summary>
	public void OpenRewardUI(string titleName, eOpenKind Kind = eOpenKind.NextPage, ushort EffectID = 0)
	{
        UI.SetTitle(titleName);
        UI.SetEffect(EffectID);
		OpenKind = Kind;
		CloseHintKind = eCloseHintKind.Default;
		ContentHint = string.Empty;

		if (Kind == eOpenKind.NextPage) {
			MonoSingleton<UGUIManager>.Inst.NextPage (EUINum.Reward);
		} else {
			MonoSingleton<UGUIManager>.Inst.OpenUI (EUINum.Reward);
		}
	}

	/// <summary>
	/// Sets a custom hint; unlike the other overload it does not call SetEffect.
	/// </summary>
	public void OpenRewardUI(string contentHint, string titleName, eOpenKind Kind = eOpenKind.NextPage)
	{
		UI.SetTitle(titleName); 
		OpenKind = Kind;
		CloseHintKind = eCloseHintKind.Custom;
		ContentHint = contentHint;
		
		if (Kind == eOpenKind.NextPage) {
			MonoSingleton<UGUIManager>.Inst.NextPage (EUINum.Reward);
		} else {
			MonoSingleton<UGUIManager>.Inst.OpenUI (EUINum.Reward);
		}
	}

	/// <summary>
	/// Replaces the stored rows. The conversion resets mIsDynamicShow from the data, and
	/// DynamicShow can only force it to true, never to false.
	/// </summary>
	public void SetRewardData(sPrizeReward[] dataAy, eSortKind sortKind = eSortKind.Sort, bool DynamicShow = false)
	{
		mRewardList.Clear();
		if (sortKind == eSortKind.Sort) {
			mRewardList = GetRewardData (dataAy).ToList ();
		} else {
			mRewardList = GetRewardDataNoSort (dataAy).ToList ();
		}
		if (DynamicShow) {
			mIsDynamicShow = true;
		}
	}

	/// <summary>
	/// Splits entries into warriors, weapon-to-equip kinds and everything else, and returns the
	/// groups sorted and joined as warriors, then stack items, then equipment.
	/// </summary>
	public sRewardInfo[] GetRewardData(sPrizeReward[] dataAy)
	{
		mIsDynamicShow = false;
		List<sRewardInfo> itemInfo = new List<sRewardInfo>();
		List<sRewardInfo> stackInfo = new List<sRewardInfo>();
		List<sRewardInfo> warrior = new List<sRewardInfo>();
		for (int i =0; i < dataAy.Length; i++) {
			// Entries with no ID, a zero count or a marker ID produce no row.
			if (dataAy [i].ItemID == 0) continue;
			if (dataAy [i].Num == 0) continue;
			if (dataAy [i].ItemID == GUtil.ToUshort (eExclude.Flag)) continue;
			if (dataAy [i].ItemID == GUtil.ToUshort (eExclude.DynamicFlag)) continue;
			if (dataAy [i].ItemID == GUtil.ToUshort (eExclude.EmptyItem)) continue;
			sRewardInfo Info = new sRewardInfo (Singleton<GData>.Inst.GetItemType (dataAy [i].ItemID), dataAy [i].Num, dataAy [i].Probability);

			// Weapon through equip kinds go to the equipment group; this test runs before the
			// warrior check.
			if (Singleton<ItemSys>.Inst.CheckKindRange (Info.Kind, ItemSys.eItemKindRange.WeaponRangeStart_101, ItemSys.eItemKindRange.EquipRangeEnd_115)) {
				itemInfo.Add (Info);
                
			} else if (dataAy [i].ItemID == GUtil.ToInt (ItemSys.eItemKind.Warrior_15)) {
				// For warrior rewards Num carries the warrior ID: Num 203 yields a row with ID
				// 203, Num 1 and ColorLv of Rarity plus 1.
				ushort id = (ushort)dataAy [i].Num;
				sWarriorType warriorData = Singleton<GData>.Inst.GetWarriorData (id);
				if (warriorData.ID > 0) {
					Info.ID = id;
					Info.Name = GText.Get (warriorData.Name);
					Info.ColorLv = (byte)(warriorData.Rarity + 1);
					Info.Num = 1;
					Info.IsWarrior = true;
					warrior.Add (Info);
					mIsDynamicShow = true;
				} else {
					// An unknown warrior ID only gets a fallback name; the row is added to no
					// list, so it is not returned.
					Info.Name = GText.Get (21355);
				}
			} else if (dataAy [i].ItemID == GUtil.ToUshort (eExclude.InsideBox) || dataAy [i].ItemID == GUtil.ToUshort (ItemSys.eItemKind.Warrior_15)) {

			} else {
				stackInfo.Add (Info);
			}
		}
		return SortOriginalData (warrior, itemInfo, stackInfo).ToArray ();
	}

	/// <summary>
	/// Same filtering and warrior handling as GetRewardData, but every kept row goes into one list
	/// in input order.
	/// </summary>
	public sRewardInfo[] GetRewardDataNoSort(sPrizeReward[] dataAy)
	{
		mIsDynamicShow = false;
		List<sRewardInfo> itemInfo = new List<sRewardInfo>();
		for (int i =0; i < dataAy.Length; i++) {
			if (dataAy [i].ItemID == 0) continue;
			if (dataAy [i].Num == 0) continue;
			if (dataAy [i].ItemID == GUtil.ToUshort (eExclude.Flag)) continue;
			if (dataAy [i].ItemID == GUtil.ToUshort (eExclude.DynamicFlag)) continue;
			if (dataAy [i].ItemID == GUtil.ToUshort (eExclude.EmptyItem)) continue;
			sRewardInfo Info = new sRewardInfo (Singleton<GData>.Inst.GetItemType (dataAy [i].ItemID), dataAy [i].Num, dataAy [i].Probability);

			if (Singleton<ItemSys>.Inst.CheckKindRange (Info.Kind, ItemSys.eItemKindRange.WeaponRangeStart_101, ItemSys.eItemKindRange.EquipRangeEnd_115)) {
				itemInfo.Add (Info);
			} else if (dataAy [i].ItemID == GUtil.ToInt (ItemSys.eItemKind.Warrior_15)) {
				ushort id = (ushort)dataAy [i].Num;
				sWarriorType warriorData = Singleton<GData>.Inst.GetWarriorData (id);
				if (warriorData.ID > 0) {
					Info.ID = id;
					Info.Name = GText.Get (warriorData.Name);
					Info.ColorLv = (byte)(warriorData.Rarity + 1);
					Info.Num = 1;
					Info.IsWarrior = true;
					itemInfo.Add (Info);
					mIsDynamicShow = true;
				} else {
					Info.Name = GText.Get (21355);
				}
			} else if (dataAy [i].ItemID == GUtil.ToUshort (eExclude.InsideBox) || dataAy [i].ItemID == GUtil.ToUshort (ItemSys.eItemKind.Warrior_15)) {

			} else {
				itemInfo.Add (Info);
			}
		}
		return itemInfo.ToArray ();
	}

	private List<sRewardInfo> SortOriginalData(List<sRewardInfo> warrior, List<sRewardInfo> itemInfo, List<sRewardInfo> stackInfo)
	{
		List<sRewardInfo> rewardList = new List<sRewardInfo> ();
		rewardList.AddRange (SortItemInfo (warrior));
		rewardList.AddRange (SortItemInfo (stackInfo));
		rewardList.AddRange (SortItemInfo (itemInfo));
		return rewardList;
	}

	/// <summary>
	/// The second orderby starts a new stable sort, so rows end up by Kind ascending with ColorLv
	/// descending inside each kind: (Kind 3, Color 2), (1, 1), (1, 4) becomes (1, 4), (1, 1), (3,
	/// 2).
	/// </summary>
	private List<sRewardInfo> SortItemInfo(List<sRewardInfo> itemInfo)
	{
		return (from X in itemInfo orderby X.ColorLv descending
					orderby X.Kind
					select X).ToList();
	}

	/// <summary>
	/// Out-of-range indexes log an error and return a default row with ID 0 and a null Name instead
	/// of throwing.
	/// </summary>
	public sRewardInfo GetRewardData(int listIdx)
	{
		if (listIdx < 0 || listIdx >= mRewardList.Count)
		{
			D.error("ItemInfo ListIdx Error");
			return new sRewardInfo();
		}
        return mRewardList[listIdx];			
	}

	/// <summary>
	/// Valid indexes for GetRewardData(int) run from 0 to this count minus 1.
	/// </summary>
	public int GetRewardCount()
	{
		return mRewardList.Count;
	}

}
