/*
 * Client-side faction (guild) logic for one player: it keeps the faction browse menu, the player's
 * own faction record, its members, join applications, news and the activity and service lists, all
 * in nested structs owned by this singleton. Outgoing requests push their fields into TPacket and
 * then call GSocket.SendMsg with main code 10 (15 for the event dot) and a sub-code. The matching
 * *Results methods take the replies, update the stored state and refresh UI137_Faction when it
 * exists. Edits to the faction record follow one pattern: copy MyFaction, change the copy, store
 * it back through ObtainFactionDataResults.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class FactionSys : Singleton<FactionSys>
{
	/// <summary>
	/// Holds the faction browse list, the last single-faction inquiry result and the IDs of
	/// factions this player has pending join requests with. It is a struct kept in a field and
	/// called through that field, so a local copy would not see later changes to m_RequestFactionID
	/// or InquiryData.
	/// </summary>
	private struct FactionMenuInfo
	{
		/// <summary>
		/// Menu entries keyed by faction ID; entries with ID 0 are never stored.
		/// </summary>
		private Dictionary<ushort, FactionMenuData> MenuInfoDicAy;

		/// <summary>
		/// Result of the latest SendInquiryFaction. JoinFactionClickEvent falls back to it when the
		/// clicked ID is not in the menu.
		/// </summary>
		public FactionMenuData InquiryData;

		/// <summary>
		/// Faction ID of the join or cancel request in flight, so the reply handler knows which
		/// menu entry to change; 0 means none.
		/// </summary>
		private ushort m_RequestFactionID;

		/// <summary>
		/// IDs of menu entries whose State is 1, kept in step by UpdateRequestFaction;
		/// CanRequestFaction caps it below 5.
		/// </summary>
		private List<ushort> m_RequestFactionList;

		/// <summary>
		/// Creates the collections only when missing, so calling Init again keeps stored entries
		/// but resets the inquiry and the pending request ID.
		/// </summary>
		public void Init()
		{
			if (MenuInfoDicAy == null)
			{
				MenuInfoDicAy = new Dictionary<ushort, FactionMenuData>();
			}
			if (m_RequestFactionList == null)
			{
				m_RequestFactionList = new List<ushort>();
			}
			InquiryData = default(FactionMenuData);
			m_RequestFactionID = 0;
		}

		/// <summary>
		/// Empties the menu and the pending list together; ExistingMenuDataResults rebuilds both
		/// through UpdateMenuData.
		/// </summary>
		public void ClearMenuData()
		{
			MenuInfoDicAy.Clear();
			m_RequestFactionList.Clear();
			InquiryData = default(FactionMenuData);
		}

		/// <summary>
		/// Inserts or replaces by ID, then syncs the pending list; an entry with ID 0 changes
		/// neither.
		/// </summary>
		public void UpdateMenuData(FactionMenuData MenuData)
		{
			if (MenuData.ID >= 1)
			{
				ushort iD = MenuData.ID;
				if (MenuInfoDicAy.ContainsKey(iD))
				{
					MenuInfoDicAy[iD] = MenuData;
				}
				else
				{
					MenuInfoDicAy.Add(iD, MenuData);
				}
				UpdateRequestFaction(MenuData);
			}
		}

		/// <summary>
		/// Keeps m_RequestFactionList equal to the set of IDs whose State is 1. Example: ID 12
		/// already listed arriving with State 0 is removed; ID 12 unlisted arriving with State 1 is
		/// appended; a listed ID with State 1 returns with no duplicate added.
		/// </summary>
		public void UpdateRequestFaction(FactionMenuData MenuData)
		{
			ushort iD = MenuData.ID;
			int i = 0;
			for (int count = m_RequestFactionList.Count; i < count; i++)
			{
				if (m_RequestFactionList[i] == iD)
				{
					if (MenuData.State != 1)
					{
						m_RequestFactionList.RemoveAt(i);
					}
					return;
				}
			}
			if (MenuData.State == 1)
			{
				m_RequestFactionList.Add(iD);
			}
		}

		/// <summary>
		/// Builds a fresh list in dictionary value order on every read, so callers get a snapshot
		/// and the order is not tied to ID.
		/// </summary>
		public List<FactionMenuData> MenuDataList
		{
			get
			{
				List<FactionMenuData> list = new List<FactionMenuData>(MenuInfoDicAy.Values);
				return list;
			}
		}

		/// <summary>
		/// Lookup by faction ID. A ushort argument binds here, whereas an int argument binds to the
		/// index overload below.
		/// </summary>
		public FactionMenuData GetMenuData(ushort ID)
		{
			if (MenuInfoDicAy.ContainsKey(ID))
			{
				return MenuInfoDicAy[ID];
			}
			return default(FactionMenuData);
		}

		/// <summary>
		/// Index into a new MenuDataList snapshot, so each call copies every entry. Out-of-range
		/// indexes return the default entry, whose ID is 0.
		/// </summary>
		public FactionMenuData GetMenuData(int Idx)
		{
			if (Idx > -1 && Idx < MenuInfoDicAy.Count)
			{
				return MenuDataList[Idx];
			}
			return default(FactionMenuData);
		}

		public ushort RequestFactionID
		{
			get
			{
				return m_RequestFactionID;
			}
			set
			{
				m_RequestFactionID = value;
			}
		}

		/// <summary>
		/// True while fewer than 5 factions hold a pending request, for example 4 pending gives
		/// true and 5 gives false.
		/// </summary>
		public bool CanRequestFaction
		{
			get
			{
				return m_RequestFactionList.Count < 5;
			}
		}
	}

	/// <summary>
	/// Wraps the player's own faction record; Clear resets it to default, so MyFaction.ID reads 0
	/// after a clear.
	/// </summary>
	private struct FactionDataInfo
	{
		private FactionData m_FactionData;

		public FactionData FactionData
		{
			get
			{
				return m_FactionData;
			}
			set
			{
				m_FactionData = value;
			}
		}

		public void Init()
		{
		}

		public void Clear()
		{
			m_FactionData = default(FactionData);
		}
	}

	/// <summary>
	/// Member table, pending join applications, faction news, and the member ID of an approve or
	/// reject request in flight. Init must run before any other method, because the Clear and
	/// lookup calls assume the collections exist.
	/// </summary>
	private struct MembersDataInfo
	{
		private Dictionary<uint, FactionMemberData> MemberDataDicAy;

		private Dictionary<uint, FactionApplyAddedData> ApplyAddedDicAy;

		/// <summary>
		/// Set by SendAgreeApplyFaction and read by AgreeApplyFactionResults to know which
		/// application to remove; only one request is tracked at a time.
		/// </summary>
		private uint m_RequestManID;

		private List<FactionNewsInfoData> InformationList;

		public void Init()
		{
			if (MemberDataDicAy == null)
			{
				MemberDataDicAy = new Dictionary<uint, FactionMemberData>();
			}
			if (ApplyAddedDicAy == null)
			{
				ApplyAddedDicAy = new Dictionary<uint, FactionApplyAddedData>();
			}
			if (InformationList == null)
			{
				InformationList = new List<FactionNewsInfoData>();
			}
		}

		public void Clear()
		{
			ClearMemberData();
			ClearApplyAddedData();
			ClearNewsInfoData();
		}

		public void ClearMemberData()
		{
			MemberDataDicAy.Clear();
		}

		public int MembersCount
		{
			get
			{
				return MemberDataDicAy.Count;
			}
		}

		/// <summary>
		/// Inserts or replaces by member ID; ID 0 is ignored.
		/// </summary>
		public void UpdateMemberData(FactionMemberData MemberData)
		{
			if (MemberData.ID >= 1)
			{
				uint iD = MemberData.ID;
				if (MemberDataDicAy.ContainsKey(iD))
				{
					MemberDataDicAy[iD] = MemberData;
				}
				else
				{
					MemberDataDicAy.Add(iD, MemberData);
				}
			}
		}

		public void DeleteMemberData(uint ID)
		{
			if (MemberDataDicAy.ContainsKey(ID))
			{
				MemberDataDicAy.Remove(ID);
			}
		}

		public List<FactionMemberData> MemberDataList
		{
			get
			{
				List<FactionMemberData> list = new List<FactionMemberData>(MemberDataDicAy.Values);
				return list;
			}
		}

		public FactionMemberData GetMemberData(uint ID)
		{
			if (MemberDataDicAy.ContainsKey(ID))
			{
				return MemberDataDicAy[ID];
			}
			return default(FactionMemberData);
		}

		/// <summary>
		/// Same snapshot-indexing scheme as the menu: a new list on each call, with the default
		/// record for a bad index.
		/// </summary>
		public FactionMemberData GetMemberData(int Idx)
		{
			if (Idx > -1 && Idx < MemberDataDicAy.Count)
			{
				return MemberDataList[Idx];
			}
			return default(FactionMemberData);
		}

		public int ApplyAddedListCount
		{
			get
			{
				return ApplyAddedDicAy.Count;
			}
		}

		public void ClearApplyAddedData()
		{
			ApplyAddedDicAy.Clear();
		}

		public void DeleteApplyAddedData(uint DeleteID)
		{
			if (ApplyAddedDicAy.ContainsKey(DeleteID))
			{
				ApplyAddedDicAy.Remove(DeleteID);
			}
		}

		public void UpdateApplyAddedData(FactionApplyAddedData ApplyAddedData)
		{
			if (ApplyAddedData.ID >= 1)
			{
				uint iD = ApplyAddedData.ID;
				if (ApplyAddedDicAy.ContainsKey(iD))
				{
					ApplyAddedDicAy[iD] = ApplyAddedData;
				}
				else
				{
					ApplyAddedDicAy.Add(iD, ApplyAddedData);
				}
			}
		}

		public List<FactionApplyAddedData> ApplyAddedDataList
		{
			get
			{
				List<FactionApplyAddedData> list = new List<FactionApplyAddedData>(ApplyAddedDicAy.Values);
				return list;
			}
		}

		public FactionApplyAddedData GetApplyAddedData(uint ID)
		{
			if (ApplyAddedDicAy.ContainsKey(ID))
			{
				return ApplyAddedDicAy[ID];
			}
			return default(FactionApplyAddedData);
		}

		public FactionApplyAddedData GetApplyAddedData(int Idx)
		{
			if (Idx > -1 && Idx < ApplyAddedDicAy.Count)
			{
				return ApplyAddedDataList[Idx];
			}
			return default(FactionApplyAddedData);
		}

		public uint RequestManID
		{
			get
			{
				return m_RequestManID;
			}
			set
			{
				m_RequestManID = value;
			}
		}

		public int NewsCount
		{
			get
			{
				return InformationList.Count;
			}
		}

		public void ClearNewsInfoData()
		{
			InformationList.Clear();
		}

		/// <summary>
		/// Empty strings are dropped, so FactionNewsResults kinds that build no text add nothing.
		/// </summary>
		public void AddNews(string NewInfo, System.DateTime InfoTime)
		{
			if (NewInfo.Length > 0)
			{
				FactionNewsInfoData item = new FactionNewsInfoData
				{
					Information = NewInfo,
					InfoTime = InfoTime
				};
				InformationList.Add(item);
			}
		}

		/// <summary>
		/// Returns the default record for an index outside 0..NewsCount-1.
		/// </summary>
		public FactionNewsInfoData GetNewsByIdx(int Idx)
		{
			if (Idx > -1 && Idx < InformationList.Count)
			{
				return InformationList[Idx];
			}
			return default(FactionNewsInfoData);
		}
	}

	/// <summary>
	/// Activity and service entries from the game's activity table, filtered for one camp.
	/// </summary>
	private struct ActivitiesAndService
	{
		private List<sActData> mActivitiesList;

		private List<sActData> mServiceList;

		public List<sActData> ActivitiesList
		{
			get
			{
				return mActivitiesList;
			}
		}

		public List<sActData> ServiceList
		{
			get
			{
				return mServiceList;
			}
		}

		/// <summary>
		/// Reuses or creates both lists, then splits the activity table by UIID: 3 goes to
		/// activities and 4 to services. It keeps an entry when its UIKind equals Camp or is 0,
		/// which lets it show for every camp. Example: for Camp 2, an entry with UIID 4 and UIKind
		/// 0 goes to services, and one with UIID 3 and UIKind 1 is skipped.
		/// </summary>
		public void Init(byte Camp)
		{
			if (mActivitiesList == null)
			{
				mActivitiesList = new List<sActData>();
			}
			else
			{
				mActivitiesList.Clear();
			}
			if (mServiceList == null)
			{
				mServiceList = new List<sActData>();
			}
			else
			{
				mServiceList.Clear();
			}
			Dictionary<ushort, sActData> actData = Singleton<GData>.Inst.GetActData();
			sActData[] array = new sActData[actData.Count];
			actData.Values.CopyTo(array, 0);
			for (int i = 0; i < array.Length; i++)
			{
				if (array[i].UIID == 3 && (Camp == array[i].UIKind || array[i].UIKind == 0))
				{
					mActivitiesList.Add(array[i]);
				}
				if (array[i].UIID == 4 && (Camp == array[i].UIKind || array[i].UIKind == 0))
				{
					mServiceList.Add(array[i]);
				}
			}
		}

		/// <summary>
		/// Null checks are needed because the lists are created lazily by Init and may not exist
		/// yet.
		/// </summary>
		public void Clear()
		{
			if (mActivitiesList != null)
			{
				mActivitiesList.Clear();
			}
			if (mServiceList != null)
			{
				mServiceList.Clear();
			}
		}
	}

	/// <summary>
	/// The nested structs are plain fields, not readonly, so method calls on them change the stored
	/// value in place.
	/// </summary>
	private FactionMenuInfo m_FactionMenuInfo;

	private FactionDataInfo m_FactionDataInfo;

	private bool m_ShowUI;

	private MembersDataInfo m_MembersDataInfo;

	/// <summary>
	/// Cached profile info of faction members by member ID, filled by UpdateMemberSimpleInfo and
	/// emptied when the member list is reloaded.
	/// </summary>
	private Dictionary<uint, sSimpleInfo> SimpleInfoDicAy = new Dictionary<uint, sSimpleInfo>();

	/// <summary>
	/// Not set up in Init; ActivitiesListCount and ServiceListCount build it on first read using
	/// MyFaction.Camp.
	/// </summary>
	private ActivitiesAndService m_ActivitiesAndBonus;

	private bool m_bCanReceiveSalaries;

	/// <summary>
	/// Each of these properties asks UGUIManager for the component on every access; the `as` cast
	/// yields null when it is missing or of another type, so callers check before use.
	/// </summary>
	private UI002_Main m_UIMain
	{
		get
		{
			return MonoSingleton<UGUIManager>.Inst.GetUIComponent(UGUIManager.EUI.UI002_Main) as UI002_Main;
		}
	}

	private UI137_Faction m_UIFactionInfo
	{
		get
		{
			return MonoSingleton<UGUIManager>.Inst.GetUIComponent(UGUIManager.EUI.UI137_GuildInfo) as UI137_Faction;
		}
	}

	private UI108_Info UIInfo
	{
		get
		{
			return MonoSingleton<UGUIManager>.Inst.GetUIComponent(UGUIManager.EUI.UI108_Info) as UI108_Info;
		}
	}

	public FactionData MyFaction
	{
		get
		{
			return m_FactionDataInfo.FactionData;
		}
	}

	public int MembersCount
	{
		get
		{
			return m_MembersDataInfo.MembersCount;
		}
	}

	/// <summary>
	/// Prepares the faction UI first, then the data holders; the activity lists stay lazy.
	/// </summary>
	protected override void Init()
	{
		CheckInit();
		m_FactionMenuInfo.Init();
		m_FactionDataInfo.Init();
		m_MembersDataInfo.Init();
		SimpleInfoDicAy.Clear();
	}

	public void CheckInit()
	{
		if (m_UIFactionInfo != null)
		{
			m_UIFactionInfo.Init();
		}
	}

	/// <summary>
	/// Resets every cache and the salary flag. Used when the player leaves; Init must have run
	/// first.
	/// </summary>
	public void Clear()
	{
		m_FactionMenuInfo.ClearMenuData();
		m_FactionDataInfo.Clear();
		m_MembersDataInfo.Clear();
		SimpleInfoDicAy.Clear();
		m_ActivitiesAndBonus.Clear();
		m_bCanReceiveSalaries = false;
	}

	/// <summary>
	/// Value carries a faction ID. Casting it to ushort makes the ID-lookup overload of GetMenuData
	/// bind rather than the index one. State 0 or 2 sends a join request and State 1 sends a
	/// cancel; any other state does nothing.
	/// </summary>
	public void JoinFactionClickEvent(GameObject Obj, int Value)
	{
		ushort num = (ushort)Value;
		FactionMenuData menuData = m_FactionMenuInfo.GetMenuData(num);
		// A faction found by inquiry may not be in the menu; the lookup then gives ID 0, and the
		// inquiry record is used when its ID matches.
		if (menuData.ID == 0 && num == m_FactionMenuInfo.InquiryData.ID)
		{
			menuData = m_FactionMenuInfo.InquiryData;
		}
		if (menuData.State == 0 || menuData.State == 2)
		{
			SendRequestJoinFaction(num);
		}
		else if (menuData.State == 1)
		{
			SendRequestCancelFaction(num);
		}
	}

	public FactionMenuData GetFactionMenuData(int Idx)
	{
		return m_FactionMenuInfo.GetMenuData(Idx);
	}

	public void UpdateFactionBulletin(string BulletinInfo)
	{
		bool flag = CheckOperatingPermissionRank(0);
		if (flag)
		{
			SendUpdateFactionBulletin(BulletinInfo);
		}
	}

	/// <summary>
	/// With a faction, it records whether the member reply should open the faction page, then fires
	/// every data request. Without one, it navigates the player elsewhere.
	/// </summary>
	public void ObtainFactionData(bool ShowUI = true)
	{
		if (Singleton<GPlayerData>.Inst.FactionID > 0)
		{
			m_ShowUI = ShowUI;
			SendObtainFactionData();
			SendObtainFactionMembers();
			SendFactionLimitGet();
			SendFactionApplyAddedData();
			SendFactionNews();
			SendFactionEventDot();
			Singleton<FactionActivitySys>.Inst.CheckCelebrity();
		}
		else
		{
			GFunction.ClickUINavigate(InstructionType.Move, 10009, byte.MaxValue);
		}
	}

	/// <summary>
	/// Steps the join mode through 0, 2 and 3, skipping 1. Click 0 goes back and any other
	/// non-negative value goes forward; a negative value only returns the label. Back from 0 wraps
	/// through the byte underflow to 255 and becomes 3, and from 2 it lands on 1 and becomes 0.
	/// Forward from 3 gives 4, which wraps to 0, and from 0 gives 1, which becomes 2. The change is
	/// stored locally; SendFactionAddMemberlLimit sends it.
	/// </summary>
	public string SetApplyForTypeNext(int Click)
	{
		string empty = string.Empty;
		FactionData myFaction = MyFaction;
		if (Click > -1)
		{
			if (Click == 0)
			{
				myFaction.State -= 1;
				if (myFaction.State == byte.MaxValue)
				{
					myFaction.State = 3;
				}
				else if (myFaction.State == 1)
				{
					myFaction.State = 0;
				}
			}
			else
			{
				myFaction.State += 1;
				if (myFaction.State > 3)
				{
					myFaction.State = 0;
				}
				else if (myFaction.State == 1)
				{
					myFaction.State = 2;
				}
			}
			ObtainFactionDataResults(myFaction);
		}
		if (myFaction.State == 0)
		{
			empty = GText.Get(210184u);
		}
		else if (myFaction.State == 2)
		{
			empty = GText.Get(210185u);
		}
		else if (myFaction.State == 3)
		{
			empty = GText.Get(210186u);
		}
		return empty;
	}

	/// <summary>
	/// Cycles the level-limit index over AddMemberLevelLimitAy. With 4 entries, going back from 0
	/// underflows to 255 and becomes 3, and going forward from 3 reaches 4 and wraps to 0. Index 0
	/// shows its own text; any other index formats the level value at that index.
	/// </summary>
	public string SetLevelLimitNext(int Click)
	{
		string empty = string.Empty;
		FactionData myFaction = MyFaction;
		if (Click > -1)
		{
			if (Click == 0)
			{
				myFaction.AddMemberLevelLimitIdx--;
				if (myFaction.AddMemberLevelLimitIdx == byte.MaxValue)
				{
					myFaction.AddMemberLevelLimitIdx = (byte)(myFaction.AddMemberLevelLimitAy.Length - 1);
				}
			}
			else
			{
				myFaction.AddMemberLevelLimitIdx += 1;
				if (myFaction.AddMemberLevelLimitIdx == myFaction.AddMemberLevelLimitAy.Length)
				{
					myFaction.AddMemberLevelLimitIdx = 0;
				}
			}
			ObtainFactionDataResults(myFaction);
		}
		int addMemberLevelLimitIdx = myFaction.AddMemberLevelLimitIdx;
		if (addMemberLevelLimitIdx == 0)
		{
			empty = GText.Get(21100u);
		}
		else
		{
			empty = string.Format(GText.Get(21101u), myFaction.AddMemberLevelLimitAy[addMemberLevelLimitIdx]);
		}
		return empty;
	}

	/// <summary>
	/// Rank 1 and 2 give deputy and adviser counts, 3 the general member count; any other rank
	/// returns 1.
	/// </summary>
	public int GetRankManNumNow(int Rank)
	{
		FactionData myFaction = MyFaction;
		int result = 1;
		switch (Rank)
		{
		case 1:
			result = myFaction.DeputyLeaderNumNow;
			break;
		case 2:
			result = myFaction.ArmyAdviserNumNow;
			break;
		case 3:
			result = myFaction.ManCountNow;
			break;
		}
		return result;
	}

	/// <summary>
	/// For rank 3 the max is ManCountMax minus one, e.g. a max of 50 yields 49; unlisted ranks
	/// return 1.
	/// </summary>
	public int GetRankManNumMax(int Rank)
	{
		FactionData myFaction = MyFaction;
		int result = 1;
		switch (Rank)
		{
		case 1:
			result = myFaction.DeputyLeaderNumMax;
			break;
		case 2:
			result = myFaction.ArmyAdviserNumMax;
			break;
		case 3:
			result = myFaction.ManCountMax - 1;
			break;
		}
		return result;
	}

	/// <summary>
	/// Rank 255 means the calling player's own rank from the member table. Rank 0 always passes.
	/// Any other rank reads row rank-1, column Idx of PurviewLimitedNowAy, where a value of 1
	/// allows the action: for example, rank 2 with Idx 5 reads cell [1,5]. With no faction (ID 0),
	/// or with Idx outside the columns, the result is false. Callers in this class use Idx 0 for
	/// the bulletin, 1 invite, 3 refuse all, 4 change rank and 5 kick.
	/// </summary>
	public bool CheckOperatingPermissionRank(int Idx, byte Rank = byte.MaxValue)
	{
		bool result = false;
		byte b = Rank;
		if (MyFaction.ID > 0)
		{
			if (b == byte.MaxValue)
			{
				b = GetMemberData(Singleton<GPlayerData>.Inst.ManID).Rank;
			}
			if (b == 0)
			{
				result = true;
			}
			else
			{
				b--;
				if (Idx > -1 && Idx < MyFaction.PurviewLimitedNowAy.GetLength(1))
				{
					result = MyFaction.PurviewLimitedNowAy[b, Idx] == 1;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Reports whether a permission cell may be toggled in the editor: rank 0 gives false, and
	/// otherwise row rank-1 of PurviewLimitOperableAy must hold 2. Unlike the check above, it does
	/// not require a faction.
	/// </summary>
	public bool CheckOperatingPermissionEdit(int Idx, byte Rank = byte.MaxValue)
	{
		bool result = false;
		byte b = Rank;
		FactionData myFaction = MyFaction;
		if (b == byte.MaxValue)
		{
			b = GetMemberData(Singleton<GPlayerData>.Inst.ManID).Rank;
		}
		if (b == 0)
		{
			result = false;
		}
		else
		{
			b--;
			if (Idx > -1 && Idx < myFaction.PurviewLimitOperableAy.GetLength(1))
			{
				result = myFaction.PurviewLimitOperableAy[b, Idx] == 2;
			}
		}
		return result;
	}

	/// <summary>
	/// Rank is used directly as a row index here, with no minus one, and both indexes are
	/// bounds-checked against the array. The change is stored locally; SendFactionPurviewLimited
	/// sends it.
	/// </summary>
	public void SetOperatingPermission(int Idx, int Rank, bool IsOn)
	{
		FactionData myFaction = MyFaction;
		if (Rank > -1 && Rank < myFaction.PurviewLimitedNowAy.GetLength(0) && Idx > -1 && Idx < myFaction.PurviewLimitedNowAy.GetLength(1))
		{
			if (IsOn)
			{
				myFaction.PurviewLimitedNowAy[Rank, Idx] = 1;
			}
			else
			{
				myFaction.PurviewLimitedNowAy[Rank, Idx] = 0;
			}
			ObtainFactionDataResults(myFaction);
		}
	}

	public FactionMemberData GetMemberData(uint ID)
	{
		return m_MembersDataInfo.GetMemberData(ID);
	}

	public FactionMemberData GetMemberData(int Idx)
	{
		return m_MembersDataInfo.GetMemberData(Idx);
	}

	/// <summary>
	/// Clicking yourself does nothing; cached info opens at once, otherwise a request goes out and
	/// UpdateMemberSimpleInfo opens the panel on reply.
	/// </summary>
	public void ShowMemberInfoClickEvent(uint Value)
	{
		if (Singleton<GPlayerData>.Inst.ManID != Value)
		{
			if (SimpleInfoDicAy.ContainsKey(Value))
			{
				ShowSimpInfo(SimpleInfoDicAy[Value]);
			}
			else
			{
				SendFMemberSimpleInfo(Value);
			}
		}
	}

	private void ShowSimpInfo(sSimpleInfo SimpleInfo, int Mode = 1)
	{
		Singleton<InfoSys>.Inst.SetSimpInfo(SimpleInfo);
		MonoSingleton<UGUIManager>.Inst.OpenUI(UGUIManager.EUI.UI108_Info, 2, 137, Mode);
	}

	/// <summary>
	/// Only acts for a known member and when the caller holds permission 4; the local data changes
	/// only when ChangeMemberRankResults arrives.
	/// </summary>
	public void ChangeMemberRank(uint ID, byte NewRank)
	{
		FactionMemberData memberData = m_MembersDataInfo.GetMemberData(ID);
		if (memberData.ID <= 0)
		{
			return;
		}
		bool flag = CheckOperatingPermissionRank(4);
		if (flag)
		{
			SendChangeMemberRank(ID, NewRank);
		}
	}

	/// <summary>
	/// A confirmation box is shown, with the member ID as the value of one button and 0 for the
	/// other callbacks; KickFactionMemberBackEvent sends the kick only for a positive value.
	/// </summary>
	public void KickFactionMember(uint ID)
	{
		FactionMemberData memberData = m_MembersDataInfo.GetMemberData(ID);
		if (memberData.ID <= 0)
		{
			return;
		}
		bool flag = CheckOperatingPermissionRank(5);
		if (flag)
		{
			string text = string.Format(GText.Get(210317u), memberData.Name);
			Singleton<GMessage>.Inst.ShowMessageTimeWaitBox(GText.Get(210194u), text, 1, KickFactionMemberBackEvent, 0, KickFactionMemberBackEvent, 0, GText.Get(210388u), KickFactionMemberBackEvent, (int)memberData.ID, GText.Get(210387u), GText.Get(210386u), 0, TextAnchor.MiddleCenter);
		}
	}

	private void KickFactionMemberBackEvent(object obj, int value)
	{
		if (value > 0)
		{
			SendKickFactionMember((uint)value);
		}
	}

	public void ClearApplyAddedList()
	{
		m_MembersDataInfo.ClearApplyAddedData();
	}

	public int ApplyAddedListCount
	{
		get
		{
			return m_MembersDataInfo.ApplyAddedListCount;
		}
	}

	public FactionApplyAddedData GetApplyAddedData(uint ID)
	{
		return m_MembersDataInfo.GetApplyAddedData(ID);
	}

	public FactionApplyAddedData GetApplyAddedData(int Idx)
	{
		return m_MembersDataInfo.GetApplyAddedData(Idx);
	}

	public void InviteAddFaction(uint ID)
	{
		if (ID > 0)
		{
			bool flag = CheckOperatingPermissionRank(1);
			if (flag)
			{
				SendInviteAddFaction(ID);
			}
			else
			{
				Singleton<GMessage>.Inst.ShowMessage(EMessageType.NoticeText, GText.Get(210041u));
			}
		}
	}

	public int NewsCount
	{
		get
		{
			return m_MembersDataInfo.NewsCount;
		}
	}

	public void NewsClear()
	{
		m_MembersDataInfo.ClearNewsInfoData();
	}

	public FactionNewsInfoData GetNewsData(int Idx)
	{
		return m_MembersDataInfo.GetNewsByIdx(Idx);
	}

	/// <summary>
	/// Reading either count builds the activity lists on first use, so the index getters below may
	/// trigger that build too.
	/// </summary>
	public int ActivitiesListCount
	{
		get
		{
			if (m_ActivitiesAndBonus.ActivitiesList == null)
			{
				m_ActivitiesAndBonus.Init(MyFaction.Camp);
			}
			return m_ActivitiesAndBonus.ActivitiesList.Count;
		}
	}

	public sActData GetActivitiesListData(int Idx)
	{
		if (Idx > -1 && Idx < ActivitiesListCount)
		{
			return m_ActivitiesAndBonus.ActivitiesList[Idx];
		}
		return default(sActData);
	}

	public void GoToMissionMission(uint MissionID)
	{
		GFunction.ClickUINavigateForActive(MissionID, delegate(byte moveMent)
		{
			if (moveMent == 2)
			{
				MonoSingleton<UGUIManager>.Inst.ReturnToMainUI();
			}
		});
	}

	public int ServiceListCount
	{
		get
		{
			if (m_ActivitiesAndBonus.ServiceList == null)
			{
				m_ActivitiesAndBonus.Init(MyFaction.Camp);
			}
			return m_ActivitiesAndBonus.ServiceList.Count;
		}
	}

	public sActData GetServiceListData(int Idx)
	{
		if (Idx > -1 && Idx < ServiceListCount)
		{
			return m_ActivitiesAndBonus.ServiceList[Idx];
		}
		return default(sActData);
	}

	public bool CanReceiveSalaries
	{
		get
		{
			return m_bCanReceiveSalaries;
		}
	}

	public void SendCheckFactionName(string Name)
	{
	}

	/// <summary>
	/// Pushes the name then the camp byte, in the order the request expects.
	/// </summary>
	public void SendCreateFaction(string Name, int Camp)
	{
		TPacket.PushString(Name);
		TPacket.PushByte((byte)Camp);
		GSocket.SendMsg(10, 2);
	}

	/// <summary>
	/// Kind 1 resets the faction page to tab 0 when visible, reloads faction data and shows a
	/// notice; other listed kinds only show a notice, and unlisted kinds do nothing.
	/// </summary>
	public void CreateFactionResults(byte kind)
	{
		switch (kind)
		{
		case 1:
			if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(UGUIManager.EUI.UI137_GuildInfo) && (bool)m_UIFactionInfo)
			{
				m_UIFactionInfo.OnSelectFactionClickEvent(0);
			}
			ObtainFactionData();
			Singleton<GMessage>.Inst.ShowMessage(EMessageType.NoticeText, GText.Get(210032u));
			break;
		case 2:
			Singleton<GMessage>.Inst.ShowMessage(EMessageType.NoticeText, GText.Get(210030u));
			break;
		case 3:
			Singleton<GMessage>.Inst.ShowMessage(EMessageType.NoticeText, GText.Get(210031u));
			break;
		case 7:
			Singleton<GMessage>.Inst.ShowMessage(EMessageType.NoticeText, GText.Get(210024u));
			break;
		case 8:
			Singleton<GMessage>.Inst.ShowMessage(EMessageType.NoticeText, GText.Get(210029u));
			break;
		case 9:
			Singleton<GMessage>.Inst.ShowMessage(EMessageType.NoticeText, GText.Get(210027u));
			break;
		case 10:
			Singleton<GMessage>.Inst.ShowMessage(EMessageType.NoticeText, GText.Get(210023u));
			break;
		case 11:
			Singleton<GMessage>.Inst.ShowMessage(EMessageType.NoticeText, GText.Get(210526u));
			break;
		}
	}

	public void SetCampAndFactionID(ushort FactionID, byte Camp, string Name)
	{
		Singleton<GPlayerData>.Inst.FactionID = FactionID;
		Singleton<GPlayerData>.Inst.Camp = Camp;
		if (MonoSingleton<PlayerManager>.Inst.Self.RoleController != null)
		{
			MonoSingleton<PlayerManager>.Inst.Self.RoleController.SetGuildInfo(Camp, Name);
		}
	}

	public void ReSendExistingFactionMenu()
	{
		SendExistingFactionMenu(m_UIFactionInfo.SelectAddingCamp);
	}

	public void SendExistingFactionMenu(int Camp)
	{
		TPacket.PushByte((byte)Camp);
		GSocket.SendMsg(10, 1);
	}

	/// <summary>
	/// Rebuilds the menu from scratch, so factions missing from the reply disappear; the
	/// pending-request list is rebuilt along the way because UpdateMenuData syncs it.
	/// </summary>
	public void ExistingMenuDataResults(FactionMenuData[] MenuData)
	{
		m_FactionMenuInfo.ClearMenuData();
		if (MenuData.Length > 0)
		{
			int i = 0;
			for (int num = MenuData.Length; i < num; i++)
			{
				m_FactionMenuInfo.UpdateMenuData(MenuData[i]);
			}
		}
		List<FactionMenuData> menuList = m_FactionMenuInfo.MenuDataList;
		m_UIFactionInfo.SetExistingMenuData(menuList);
	}

	/// <summary>
	/// The ID is remembered before sending because the reply carries only a result code.
	/// </summary>
	private void SendRequestJoinFaction(ushort FactionID)
	{
		m_FactionMenuInfo.RequestFactionID = FactionID;
		TPacket.PushWord(m_FactionMenuInfo.RequestFactionID);
		GSocket.SendMsg(10, 3);
	}

	/// <summary>
	/// On 1 the pending faction is marked State 1, which also adds it to the pending list, and its
	/// row is refreshed. On 7 the visible faction page goes back to tab 0. Any stored inquiry is
	/// cleared in every case, so a follow-up click uses the menu only.
	/// </summary>
	public void RequestFactionResults(int Results)
	{
		if (Results == 1)
		{
			ushort requestFactionID = m_FactionMenuInfo.RequestFactionID;
			if (requestFactionID == 0)
			{
				return;
			}
			FactionMenuData menuData = m_FactionMenuInfo.GetMenuData(requestFactionID);
			if (menuData.ID > 0)
			{
				menuData.State = 1;
				m_FactionMenuInfo.UpdateMenuData(menuData);
				m_UIFactionInfo.SetExistingMenuData(menuData);
			}
			m_FactionMenuInfo.RequestFactionID = 0;
		}
		else if (Results == 7 && MonoSingleton<UGUIManager>.Inst.IsUIVisible(UGUIManager.EUI.UI137_GuildInfo))
		{
			m_UIFactionInfo.OnSelectFactionClickEvent(0);
		}
		if (m_FactionMenuInfo.InquiryData.ID > 0)
		{
			m_FactionMenuInfo.InquiryData = default(FactionMenuData);
		}
	}

	public void SendRequestCancelFaction(ushort FactionID)
	{
		m_FactionMenuInfo.RequestFactionID = FactionID;
		TPacket.PushWord(m_FactionMenuInfo.RequestFactionID);
		GSocket.SendMsg(10, 5);
	}

	/// <summary>
	/// RequestFactionID is reset only when the entry is found; otherwise it stays set until the
	/// next request overwrites it.
	/// </summary>
	public void RequestCancelFactionResults(int Results)
	{
		if (Results != 1)
		{
			return;
		}
		ushort requestFactionID = m_FactionMenuInfo.RequestFactionID;
		if (requestFactionID != 0)
		{
			FactionMenuData menuData = m_FactionMenuInfo.GetMenuData(requestFactionID);
			if (menuData.ID > 0)
			{
				menuData.State = 0;
				m_FactionMenuInfo.UpdateMenuData(menuData);
				m_UIFactionInfo.SetExistingMenuData(menuData);
				m_FactionMenuInfo.RequestFactionID = 0;
			}
		}
	}

	/// <summary>
	/// Type 1 treats the text as a numeric faction ID sent as a word; any other type sends the raw
	/// string.
	/// </summary>
	public void SendInquiryFaction(byte Type, string InquiryInfo)
	{
		TPacket.PushByte(Type);
		if (Type == 1)
		{
			ushort iD = (ushort)StringUtil.ToInt(InquiryInfo);
			TPacket.PushWord(iD);
		}
		else
		{
			TPacket.PushString(InquiryInfo);
		}
		GSocket.SendMsg(10, 19);
	}

	/// <summary>
	/// Stores the inquiry so a button click can use it, then formats the details; a limit above 0
	/// is formatted into the level text. Members of a faction get a box without an action; others
	/// get a join or cancel button, chosen by State 1, that calls JoinFactionClickEvent with the
	/// faction ID.
	/// </summary>
	public void InquiryResults(byte Camp, FactionMenuData InquiryData)
	{
		string text = GText.Get(210282u);
		string campStr = GFunction.GetCampStr(Camp);
		if (m_UIFactionInfo != null)
		{
			m_UIFactionInfo.m_ifFactionInquiry.text = string.Empty;
		}
		m_FactionMenuInfo.InquiryData = InquiryData;
		string arg;
		if (InquiryData.Limit > 0)
		{
			arg = GText.Get(21101u);
			arg = string.Format(arg, InquiryData.Limit);
		}
		else
		{
			arg = GText.Get(21100u);
		}
		string information = string.Format(text, InquiryData.Name, InquiryData.ID, InquiryData.Level, InquiryData.LeaderName, campStr, InquiryData.Num, InquiryData.NumMax, arg);
		if (MyFaction.ID > 0)
		{
			Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.Get(210281u), information, null, 0, null, 0, string.Empty, TextAnchor.MiddleLeft);
			return;
		}
		string empty = string.Empty;
		if (InquiryData.State == 1)
		{
			empty = GText.Get(210221u);
		}
		else
		{
			empty = GText.Get(210184u);
		}
		Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.Get(210281u), information, null, 0, JoinFactionClickEvent, InquiryData.ID, empty, TextAnchor.MiddleLeft);
	}

	public void FactionLeaderPrivateConversation(string FactionID)
	{
	}

	public void SendLeaveFaction()
	{
		GSocket.SendMsg(10, 8);
	}

	/// <summary>
	/// Besides clearing caches, warriors in state 4 are reset via ClearTransportState.
	/// </summary>
	public void LeaveFactionResults(bool Leave)
	{
		if (Leave)
		{
			Clear();
			m_UIFactionInfo.OnTopTabPageClickEvent(0);
			ClearTransportState();
		}
	}

	private void SendObtainFactionData()
	{
		GSocket.SendMsg(10, 11);
	}

	/// <summary>
	/// The single place where the stored faction record is replaced; UI refresh happens only when
	/// asked and the faction page is visible.
	/// </summary>
	public void ObtainFactionDataResults(FactionData FData, bool UpdataUI = false)
	{
		m_FactionDataInfo.FactionData = FData;
		if (UpdataUI && MonoSingleton<UGUIManager>.Inst.IsUIVisible(UGUIManager.EUI.UI137_GuildInfo))
		{
			UpdateFactionMainUI();
		}
	}

	/// <summary>
	/// UpdateNo 0 refreshes both panels, 1 only faction data and 2 only the member list. Reading
	/// the counts afterwards builds the lists lazily, and they are rebuilt for the current camp
	/// when either is empty.
	/// </summary>
	public void UpdateFactionMainUI(int UpdateNo = 0)
	{
		if ((bool)m_UIFactionInfo)
		{
			if (UpdateNo == 0 || UpdateNo == 1)
			{
				m_UIFactionInfo.SetFactionData(m_FactionDataInfo.FactionData);
			}
			if (UpdateNo == 0 || UpdateNo == 2)
			{
				m_UIFactionInfo.SetMembersData(m_MembersDataInfo.MemberDataList);
			}
		}
		if (ActivitiesListCount == 0 || ServiceListCount == 0)
		{
			m_ActivitiesAndBonus.Init(MyFaction.Camp);
		}
	}

	private void SendUpdateFactionBulletin(string BulletinInfo)
	{
		TPacket.PushString(BulletinInfo);
		GSocket.SendMsg(10, 15);
	}

	public void UpdateFactionBulletinResults(string BulletinInfo)
	{
		FactionData myFaction = MyFaction;
		myFaction.Bulletin = BulletinInfo;
		ObtainFactionDataResults(myFaction);
		if (m_UIFactionInfo != null)
		{
			m_UIFactionInfo.UpdateFactionBulletin();
		}
	}

	private void SendFactionLimitGet()
	{
		GSocket.SendMsg(10, 14);
	}

	/// <summary>
	/// Replaces the join mode, level-limit settings and both permission tables in one store.
	/// </summary>
	public void FactionLimitGetResults(byte State, byte AddlLimitIdx, ushort[] AddLimitAy, byte[,] PurviewLimitNowAy, byte[,] LimitOperableAy)
	{
		FactionData myFaction = MyFaction;
		myFaction.State = State;
		myFaction.AddMemberLevelLimitIdx = AddlLimitIdx;
		myFaction.AddMemberLevelLimitAy = AddLimitAy;
		myFaction.PurviewLimitedNowAy = PurviewLimitNowAy;
		myFaction.PurviewLimitOperableAy = LimitOperableAy;
		ObtainFactionDataResults(myFaction);
	}

	/// <summary>
	/// Sends every cell of the permission table row by row, each row's columns in order.
	/// </summary>
	public void SendFactionPurviewLimited()
	{
		FactionData myFaction = MyFaction;
		for (int i = 0; i < myFaction.PurviewLimitedNowAy.GetLength(0); i++)
		{
			for (int j = 0; j < myFaction.PurviewLimitedNowAy.GetLength(1); j++)
			{
				TPacket.PushByte(myFaction.PurviewLimitedNowAy[i, j]);
			}
		}
		GSocket.SendMsg(10, 16);
	}

	public void SendFactionAddMemberlLimit()
	{
		FactionData myFaction = MyFaction;
		TPacket.PushByte(myFaction.State);
		TPacket.PushByte(myFaction.AddMemberLevelLimitIdx);
		GSocket.SendMsg(10, 17);
	}

	private void SendObtainFactionMembers()
	{
		GSocket.SendMsg(10, 12);
	}

	/// <summary>
	/// An empty reply returns early and keeps the old table. Otherwise the table and the profile
	/// cache are rebuilt. Each member is tallied by rank: 0 sets LeaderID, 1 deputy, 2 adviser, any
	/// other the general count. The faction page opens afterwards only if ObtainFactionData asked
	/// for it.
	/// </summary>
	public void ObtainFactionMembersResults(FactionMemberData[] MemberData)
	{
		if (MemberData.Length == 0)
		{
			return;
		}
		FactionData myFaction = MyFaction;
		m_MembersDataInfo.ClearMemberData();
		SimpleInfoDicAy.Clear();
		int i = 0;
		for (int num = MemberData.Length; i < num; i++)
		{
			m_MembersDataInfo.UpdateMemberData(MemberData[i]);
			switch (MemberData[i].Rank)
			{
			case 0:
				myFaction.LeaderID = MemberData[i].ID;
				break;
			case 1:
				myFaction.DeputyLeaderNumNow++;
				break;
			case 2:
				myFaction.ArmyAdviserNumNow++;
				break;
			default:
				myFaction.ManCountNow++;
				break;
			}
		}
		ObtainFactionDataResults(myFaction);
		if (m_ShowUI)
		{
			MonoSingleton<UGUIManager>.Inst.NextPage(UGUIManager.EUI.UI137_GuildInfo);
		}
	}

	/// <summary>
	/// Adds to the general member count whatever the new member's rank, then refreshes only the
	/// member list.
	/// </summary>
	public void AddFactionMembersData(FactionMemberData MemberData)
	{
		FactionData myFaction = MyFaction;
		myFaction.ManCountNow++;
		m_MembersDataInfo.UpdateMemberData(MemberData);
		ObtainFactionDataResults(myFaction);
		UpdateFactionMainUI(2);
	}

	private void SendFMemberSimpleInfo(uint Value)
	{
		TPacket.PushByte(137);
		TPacket.PushByte(1);
		TPacket.PushDWord(Value);
		GSocket.SendMsg(1, 5);
	}

	/// <summary>
	/// Caches the profile only for faction members and opens the info panel in mode 1 for them,
	/// mode 0 otherwise.
	/// </summary>
	public void UpdateMemberSimpleInfo(sSimpleInfo SimpleInfo)
	{
		uint manID = SimpleInfo.ManID;
		FactionMemberData memberData = GetMemberData(manID);
		int mode = 0;
		if (memberData.ID > 0)
		{
			mode = 1;
			if (SimpleInfoDicAy.ContainsKey(manID))
			{
				SimpleInfoDicAy[manID] = SimpleInfo;
			}
			else
			{
				SimpleInfoDicAy.Add(manID, SimpleInfo);
			}
		}
		ShowSimpInfo(SimpleInfo, mode);
	}

	private void SendChangeMemberRank(uint ID, byte NewRank)
	{
		TPacket.PushDWord(ID);
		TPacket.PushByte(NewRank);
		GSocket.SendMsg(10, 18);
		UIInfo.OnCloseUI(UGUIManager.EUI.UI137_GuildInfo);
	}

	/// <summary>
	/// Moves the member between counters: the old rank is decremented and the new one incremented,
	/// rank 0 belonging to neither. Example: rank 3 to rank 1 lowers ManCountNow by one and raises
	/// DeputyLeaderNumNow by one. The news is then reloaded, and the member tab (51) is reopened if
	/// page 1 or 2 is showing.
	/// </summary>
	public void ChangeMemberRankResults(uint ID, byte NewRank)
	{
		FactionMemberData memberData = m_MembersDataInfo.GetMemberData(ID);
		if (memberData.ID <= 0)
		{
			return;
		}
		FactionData myFaction = MyFaction;
		if (NewRank == 0)
		{
			myFaction.LeaderID = memberData.ID;
		}
		if (memberData.Rank == 1)
		{
			myFaction.DeputyLeaderNumNow--;
		}
		else if (memberData.Rank == 2)
		{
			myFaction.ArmyAdviserNumNow--;
		}
		else if (memberData.Rank > 2)
		{
			myFaction.ManCountNow--;
		}
		if (NewRank == 1)
		{
			myFaction.DeputyLeaderNumNow++;
		}
		else if (NewRank == 2)
		{
			myFaction.ArmyAdviserNumNow++;
		}
		else if (NewRank > 2)
		{
			myFaction.ManCountNow++;
		}
		memberData.Rank = NewRank;
		m_MembersDataInfo.UpdateMemberData(memberData);
		ObtainFactionDataResults(myFaction);
		SendFactionNews();
		if (m_UIFactionInfo != null && (m_UIFactionInfo.m_ShowPage == 1 || m_UIFactionInfo.m_ShowPage == 2))
		{
			m_UIFactionInfo.OnTopTabPageClickEvent(51);
		}
	}

	private void SendKickFactionMember(uint ID)
	{
		TPacket.PushDWord(ID);
		GSocket.SendMsg(10, 7);
		UIInfo.OnCloseUI(UGUIManager.EUI.UI137_GuildInfo);
	}

	/// <summary>
	/// Type 0 also drives the UI: a player who removed themselves with the page visible goes to tab
	/// 0, and otherwise pages 1 or 2 reopen the member tab (51).
	/// </summary>
	public void KickFactionMemberResults(byte Type, uint ID)
	{
		FactionData myFaction = MyFaction;
		FactionMemberData memberData = GetMemberData(ID);
		if (memberData.Rank == 1)
		{
			myFaction.DeputyLeaderNumNow--;
		}
		else if (memberData.Rank == 2)
		{
			myFaction.ArmyAdviserNumNow--;
		}
		else
		{
			myFaction.ManCountNow--;
		}
		m_MembersDataInfo.DeleteMemberData(ID);
		ObtainFactionDataResults(myFaction);
		SendFactionNews();
		UpdateFactionMainUI(2);
		if (Type == 0 && m_UIFactionInfo != null)
		{
			if (Singleton<GPlayerData>.Inst.ManID == ID && MonoSingleton<UGUIManager>.Inst.IsUIVisible(UGUIManager.EUI.UI137_GuildInfo))
			{
				m_UIFactionInfo.OnTopTabPageClickEvent(0);
			}
			else if (m_UIFactionInfo.m_ShowPage == 1 || m_UIFactionInfo.m_ShowPage == 2)
			{
				m_UIFactionInfo.OnTopTabPageClickEvent(51);
			}
		}
		if (Singleton<GPlayerData>.Inst.ManID == ID)
		{
			ClearTransportState();
		}
	}

	public void SendFactionApplyAddedData()
	{
		GSocket.SendMsg(10, 13);
	}

	/// <summary>
	/// Rebuilds the application list from the reply and reopens tab 52 if page 2 is showing.
	/// </summary>
	public void FactionApplyAddedDataResults(FactionApplyAddedData[] ApplyAddedData)
	{
		ClearApplyAddedList();
		int i = 0;
		for (int num = ApplyAddedData.Length; i < num; i++)
		{
			m_MembersDataInfo.UpdateApplyAddedData(ApplyAddedData[i]);
		}
		if (m_UIFactionInfo != null && m_UIFactionInfo.m_ShowPage == 2)
		{
			m_UIFactionInfo.OnTopTabPageClickEvent(52);
		}
	}

	public void SendRefuseAllApply()
	{
		bool flag = CheckOperatingPermissionRank(3);
		if (flag)
		{
			GSocket.SendMsg(10, 27);
		}
	}

	public void RefuseAllApplyResults(int Results)
	{
		if (Results != 1)
		{
			return;
		}
		ClearApplyAddedList();
		m_UIFactionInfo.UpdateApplyAddedScrollSystemView(0);
	}

	/// <summary>
	/// Kind 1 uses sub-code 6, others 4; a second call before the reply overwrites RequestManID.
	/// </summary>
	public void SendAgreeApplyFaction(uint ManID, int kind)
	{
		m_MembersDataInfo.RequestManID = ManID;
		TPacket.PushDWord(m_MembersDataInfo.RequestManID);
		if (kind == 1)
		{
			GSocket.SendMsg(10, 6);
		}
		else
		{
			GSocket.SendMsg(10, 4);
		}
	}

	/// <summary>
	/// Removes the handled application, resizes and refreshes the list on page 2, clears the
	/// pending ID and reloads the news.
	/// </summary>
	public void AgreeApplyFactionResults(int Results)
	{
		if (Results == 1)
		{
			uint requestManID = m_MembersDataInfo.RequestManID;
			if (requestManID == 0)
			{
				return;
			}
			m_MembersDataInfo.DeleteApplyAddedData(m_MembersDataInfo.RequestManID);
			if (m_UIFactionInfo.m_ShowPage == 2)
			{
				m_UIFactionInfo.m_FactionMemberUI.m_ApplyAddedMenuTab.isAddedFactionChecklistScrollSys.CommonExpand(ApplyAddedListCount);
				m_UIFactionInfo.m_FactionMemberUI.m_ApplyAddedMenuTab.isAddedFactionChecklistScrollSys.RefreshData();
			}
			m_MembersDataInfo.RequestManID = 0u;
			SendFactionNews();
		}
	}

	private void SendInviteAddFaction(uint ID)
	{
		TPacket.PushDWord(ID);
		GSocket.SendMsg(10, 9);
	}

	public void InviteAddFactionResults(int Results)
	{
	}

	private void SendFactionNews()
	{
		TPacket.PushByte(0);
		TPacket.PushByte(29);
		GSocket.SendMsg(10, 23);
	}

	/// <summary>
	/// Kind chooses the format arguments: 1 the number, 2 one string, 3 two strings, 4 two strings
	/// plus the rank name from Value, 5 a string plus the colored name of warrior Value, which is
	/// empty if the warrior is unknown. Other kinds build no text, so nothing is stored.
	/// </summary>
	public void FactionNewsResults(byte Kind, uint InfoID, string str_1, string str_2, uint Value, System.DateTime InfoTime)
	{
		string text = string.Empty;
		string text2 = GText.Get(InfoID);
		switch (Kind)
		{
		case 1:
			text = string.Format(text2, Value);
			break;
		case 2:
			text = string.Format(text2, str_1);
			break;
		case 3:
			text = string.Format(text2, str_1, str_2);
			break;
		case 4:
		{
			string guildRankStr = GFunction.GetGuildRankStr((int)Value);
			text = string.Format(text2, str_1, str_2, guildRankStr);
			break;
		}
		case 5:
		{
			string b = string.Empty;
			sWarriorType warriorData = Singleton<GData>.Inst.GetWarriorData((ushort)Value);
			if (warriorData.ID > 0)
			{
				b = GText.Get(warriorData.Name);
			}
			text = string.Format(text2, str_1, GColor.FormatStringColor(GFunction.GetWarColorLv(warriorData.Rarity), b));
			break;
		}
		}
		if (text.Length > 0)
		{
			m_MembersDataInfo.AddNews(text, InfoTime);
		}
	}

	public void SendFactionMission(uint MissionID)
	{
		TPacket.PushByte(7);
		GSocket.SendMsg(10, 22);
	}

	public void FactionMissionResults(int Key)
	{
		m_UIFactionInfo.SetFactionMissionStatus(Key);
	}

	/// <summary>
	/// Resets every owned warrior slot whose state is 4 back to state 0; empty slots (ID 0) are
	/// skipped.
	/// </summary>
	private void ClearTransportState()
	{
		for (byte b = 0; b < Singleton<GPlayerData>.Inst.WarriorPossessionLimit; b = (byte)(b + 1))
		{
			sSaveMan warrior = Singleton<GPlayerData>.Inst.GetWarrior(b);
			if (warrior.ID != 0 && warrior.State == 4)
			{
				Singleton<GPlayerData>.Inst.SetManState(b, 0);
			}
		}
	}

	/// <summary>
	/// When flag 8003 is set, the dot is hidden locally without asking the server; otherwise the
	/// reply arrives in FactionEventDotResults.
	/// </summary>
	public void SendFactionEventDot()
	{
		bool flag = Singleton<GPlayerData>.Inst.CheckFlagAy(8003);
		if (flag)
		{
			FactionEventDotResults(Show: false);
		}
		else
		{
			GSocket.SendMsg(15, 28);
		}
	}

	/// <summary>
	/// One value drives the salary flag, the dot on tab 4 and the global hint dot.
	/// </summary>
	public void FactionEventDotResults(bool Show)
	{
		m_bCanReceiveSalaries = Show;
		if (m_UIFactionInfo != null)
		{
			m_UIFactionInfo.SetPageTabDotShow(4, Show);
		}
		Singleton<HintSys>.Inst.ShowFactionDot = Show;
	}
}
