/*
 * Shows a popup about another player, with name, level, battle count, portrait, four info labels
 * and up to eight action buttons, and sends button clicks on to friend, chat, block, team,
 * formation, PvP and faction actions. Opening runs OpenUI, then ShowInfoUI, then InitUI; the first
 * open clones the label and button rows from templates before RefreshInfoSet fills them, and later
 * opens only refresh. The static InfoSys.curBtnSet picks the button layout, and InfoSys's
 * nowInfoManID, simpGet and lastUI carry the target and the caller between methods. The nested
 * sFactionChangRank runs a rank-change sub-panel that is shown only while the set is SetFaction.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI108_Info : BaseUGUI
{
	/// <summary>
	/// Serialized so its button, image and group references can be assigned in the inspector.
	/// selectedRank holds the rank picked on the sub-panel until confirm.
	/// </summary>
	[System.Serializable]
	public struct sFactionChangRank
	{
		public Button btnCloseUI;

		public Button btnLeader;

		public Button btnDeputyLeader;

		public Button btnAdviser;

		public Button btnStandard;

		public Button btnConfirm;

		public Image imgSelect;

		public MultiGroupManager BtnGroupManager;

		private int selectedRank;

		/// <summary>
		/// Fills the rank sub-panel for the member ManID. It looks up both that member and the
		/// local player, and returns at once if the member's ID is 0.
		/// </summary>
		public void ChangRankInit(uint ManID)
		{
			FactionMemberData memberData = Singleton<FactionSys>.Inst.GetMemberData(ManID);
			FactionMemberData memberData2 = Singleton<FactionSys>.Inst.GetMemberData(Singleton<GPlayerData>.Inst.ManID);
			if (memberData.ID == 0)
			{
				return;
			}
			// Rank choice k is interactable only when the local player passes permission check 4
			// and has a rank number below k (rank 0 for choice 0). For example, a permitted player
			// of rank 2 gets only choice 3, and a player of rank 0 gets all four.
			bool operating = Singleton<FactionSys>.Inst.CheckOperatingPermissionRank(4, memberData2.Rank);
			BtnGroupManager.SetButtonInteractable(0, operating && memberData2.Rank == 0);
			BtnGroupManager.SetButtonInteractable(1, operating && memberData2.Rank < 1);
			BtnGroupManager.SetButtonInteractable(2, operating && memberData2.Rank < 2);
			BtnGroupManager.SetButtonInteractable(3, operating && memberData2.Rank < 3);
			// The highlight starts on the member's current rank, so confirming without a new pick
			// sends nothing.
			OnSelectClickEvent(memberData.Rank);
		}

		public void OnCloseUIClickEvent()
		{
		}

		/// <summary>
		/// Indices outside the button group's colour array are ignored, so the highlight and
		/// selectedRank keep their last values.
		/// </summary>
		public void OnSelectClickEvent(int Click)
		{
			if (Click > -1 && Click < BtnGroupManager.m_ButtonGroup.BtnColorManagerAy.Length)
			{
				// The highlight image takes the local position of the chosen button's panel, so
				// both must share a parent space for it to line up.
				imgSelect.transform.localPosition = BtnGroupManager.m_ButtonGroup.BtnColorManagerAy[Click].Panel.transform.localPosition;
				selectedRank = Click;
			}
		}

		/// <summary>
		/// Reads the target from InfoSys.nowInfoManID rather than from the ManID given to
		/// ChangRankInit, so both must refer to the same member.
		/// </summary>
		public void OnChangeRankConfirmClickEvent()
		{
			FactionMemberData memberData = Singleton<FactionSys>.Inst.GetMemberData(Singleton<InfoSys>.Inst.nowInfoManID);
			int nowTab = selectedRank;
			if (memberData.Rank != nowTab)
			{
				// The request goes out only when the picked rank differs from the stored one, and
				// the rank is narrowed to a byte.
				Singleton<FactionSys>.Inst.ChangeMemberRank(memberData.ID, (byte)nowTab);
			}
		}
	}

	/// <summary>
	/// Per-slot data. Only iconName is written, by RefreshBtn.
	/// </summary>
	private struct BtnInfo
	{
		public string btnName;

		public string iconName;
	}

	/// <summary>
	/// References to one cloned button row. CreateInfoBtn finds them by the child names "bg", "fg",
	/// "icon" and "infoName".
	/// </summary>
	[System.Serializable]
	private struct BtnInfoObj
	{
		public GameObject obj;

		public Button btn;

		public Image bg;

		public Image icon;

		public Image fg;

		public Text infoName;
	}

	/// <summary>
	/// Each value is also the int passed to OnClickInfoBtn through SetButtonListen. NoShow marks a
	/// layout slot that RefreshBtn hides.
	/// </summary>
	public enum EInfo_ButtonID : byte
	{
		NoShow,
		AddFriend,
		PrivateChat,
		CheckLineup,
		BanFriend,
		InviteGroup,
		InviteLegion,
		CheckFight,
		SendFlower,
		KickFaction,
		SetFaction
	}

	/// <summary>
	/// The order of InfoLabelSetIndex sets which title and content each of the four label rows
	/// shows.
	/// </summary>
	public enum EInfo_LabelID : byte
	{
		Job,
		Country,
		Camp,
		Legion
	}

	public enum EInfo_OnClick : byte
	{
		Back
	}

	private struct LblInfo
	{
		public string Title;

		public string Content;
	}

	/// <summary>
	/// References to one cloned label row, found by the child names "infoTitle" and "infoContent"
	/// in CreateInfoLbl.
	/// </summary>
	[System.Serializable]
	private struct LblInfoObj
	{
		public GameObject obj;

		public Text infoTitle;

		public Text infoContent;
	}

	public GameObject ObjBtnInfo;

	/// <summary>
	/// Stays null until the first open runs CreateInfoBtn. Every method that indexes it needs that
	/// creation done first.
	/// </summary>
	private BtnInfoObj[] mObj_BtnInfo;

	public GameObject ObjLblInfo;

	private LblInfoObj[] mObj_LblInfo;

	public sFactionChangRank m_FactionChangRank;

	public GameObject pnlPersonInfo;

	public GameObject pnlFactionUI;

	public Image spritePersonIcon;

	public Text lblPersonName;

	public Text lblPersonLV;

	public Text lblFightNum;

	public Text lblFlowerNum;

	public GameObject pnlFight;

	public GameObject pnlFlower;

	/// <summary>
	/// These constants equal the lengths of the label and button arrays that the loops walk.
	/// </summary>
	public const byte MAX_INFO_LABLE_NUM = 4;

	public const byte MAX_INFO_BTN_NUM = 8;

	/// <summary>
	/// The friend menu data from the most recent lookup by nowInfoManID. It is overwritten on each
	/// friend-related call.
	/// </summary>
	private Friend FrInfo;

	private BtnInfo[] sBtnInfo = new BtnInfo[8];

	/// <summary>
	/// Maps each of the eight button rows to an action. SetInfoMode replaces it on every refresh,
	/// so this initial value holds only until the first RefreshInfoSet.
	/// </summary>
	public EInfo_ButtonID[] InfoButtionSetIndex = new EInfo_ButtonID[8]
	{
		EInfo_ButtonID.AddFriend,
		EInfo_ButtonID.PrivateChat,
		EInfo_ButtonID.CheckLineup,
		EInfo_ButtonID.BanFriend,
		EInfo_ButtonID.InviteGroup,
		EInfo_ButtonID.InviteLegion,
		EInfo_ButtonID.CheckFight,
		EInfo_ButtonID.SendFlower
	};

	public EInfo_LabelID[] InfoLabelSetIndex = new EInfo_LabelID[4]
	{
		EInfo_LabelID.Job,
		EInfo_LabelID.Country,
		EInfo_LabelID.Camp,
		EInfo_LabelID.Legion
	};

	private LblInfo[] sLblInfo = new LblInfo[4];

	public Color BTN_WHITE = new Color(1f, 1f, 1f, 1f);

	public Color TXT_WHITE = new Color(1f, 0.9098039f, 0.75686276f, 1f);

	public Color BTN_GRAY = new Color(0.5294118f, 0.5294118f, 0.5294118f, 1f);

	public Color TXT_GRAY = new Color(0.64705884f, 0.4117647f, 0f, 1f);

	/// <summary>
	/// True until InitUI has built the cloned rows once. The rows are never rebuilt after that.
	/// </summary>
	private bool isFirstShow = true;

	public override string ResName => "UI108";

	/// <summary>
	/// A null page array leaves the popup unchanged.
	/// </summary>
	protected override void OnShow(int[] pageAy)
	{
		if (pageAy != null)
		{
			OpenUI(pageAy);
		}
	}

	/// <summary>
	/// Linear search that returns the first slot holding id, or -1 when the current layout lacks
	/// it.
	/// </summary>
	public int GetBtnSetIdx(EInfo_ButtonID id)
	{
		for (int i = 0; i < InfoButtionSetIndex.Length; i++)
		{
			if (InfoButtionSetIndex[i] == id)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Returns null when UI 103 is not registered or is not a UI103_ChatRoom, because of the as
	/// cast.
	/// </summary>
	public UI103_ChatRoom ChatRoomUI => MonoSingleton<UGUIManager>.Inst.GetUIComponent(103) as UI103_ChatRoom;

	/// <summary>
	/// Page array layout: index 0 is the source, index 1 the UI to return to, and index 2 the
	/// button set. For example, a one-element array keeps the previous lastUI and falls back to the
	/// Default set.
	/// </summary>
	public void OpenUI(int[] pageAy)
	{
		if (pageAy.Length > 1)
		{
			Singleton<InfoSys>.Inst.lastUI = pageAy[1];
		}
		// The chat room gets the same return target even when this call did not overwrite lastUI.
		Singleton<ChatRoomSys>.Inst.lastUI = Singleton<InfoSys>.Inst.lastUI;
		InfoSys.curBtnSet = InfoSys.EInfo_BtnSet.Default;
		if (pageAy.Length > 2)
		{
			InfoSys.curBtnSet = (InfoSys.EInfo_BtnSet)pageAy[2];
		}
		ShowInfoUI((InfoSys.EInfo_Source)pageAy[0]);
	}

	/// <summary>
	/// Opening hides UI 2 and marks the info popup open. Closing reopens UI 2 only outside battle,
	/// then closes this UI itself.
	/// </summary>
	public void InitUI(bool isOpen)
	{
		pnlPersonInfo.gameObject.SetActive(isOpen);
		if (isOpen)
		{
			MonoSingleton<UGUIManager>.Inst.CloseUI(2);
			Singleton<InfoSys>.Inst.infoIsOpen = true;
		}
		else
		{
			if (!MonoSingleton<BattleSys>.Inst.IsInBattle)
			{
				MonoSingleton<UGUIManager>.Inst.OpenUI(2);
			}
			Singleton<InfoSys>.Inst.infoIsOpen = false;
		}
		if (!isOpen)
		{
			MonoSingleton<UGUIManager>.Inst.CloseUI(108);
			// If the popup was opened from UI 103, closing it reopens UI 103 on page 2. lastUI is
			// then cleared so a later close does not return there again.
			int num = Singleton<InfoSys>.Inst.lastUI;
			if (num == 103)
			{
				MonoSingleton<UGUIManager>.Inst.OpenUI(103, new int[1] { 2 });
			}
			Singleton<InfoSys>.Inst.lastUI = 0;
		}
		else if (!isFirstShow)
		{
			RefreshInfoSet();
		}
		else
		{
			isFirstShow = false;
			// The rows must exist before RefreshInfoSet indexes them. Each template is hidden only
			// after it has been cloned.
			CreateInfoLbl();
			CreateInfoBtn();
			RefreshInfoSet();
			pnlFlower.SetActive(value: false);
		}
	}

	/// <summary>
	/// Only FromIcon and FromModel open the popup. NotOpen and any other value go down the close
	/// path of InitUI.
	/// </summary>
	public void ShowInfoUI(InfoSys.EInfo_Source curStatus)
	{
		bool isOpen = false;
		switch (curStatus)
		{
		case InfoSys.EInfo_Source.NotOpen:
			isOpen = false;
			break;
		case InfoSys.EInfo_Source.FromIcon:
			isOpen = true;
			break;
		case InfoSys.EInfo_Source.FromModel:
			isOpen = true;
			break;
		default:
			isOpen = false;
			break;
		}
		InitUI(isOpen);
	}

	/// <summary>
	/// Clears the open status first, so the final ShowInfoUI always closes the popup. A Back click
	/// while the friends UI is flagged also moves UIManager to page 105.
	/// </summary>
	public void OnCloseUI(int index)
	{
		InfoSys.curInfoStatus = InfoSys.EInfo_Source.NotOpen;
		if ((EInfo_OnClick)index == EInfo_OnClick.Back)
		{
			if (Singleton<FriendsSys>.Inst.isFriendsUI)
			{
				MonoSingleton<UGUIManager>.Inst.NextPage(105);
			}
		}
		ShowInfoUI(InfoSys.curInfoStatus);
	}

	public void CreateInfoLbl()
	{
		mObj_LblInfo = new LblInfoObj[4];
		for (int i = 0; i < sLblInfo.Length; i++)
		{
			mObj_LblInfo[i].obj = Object.Instantiate(ObjLblInfo);
			mObj_LblInfo[i].obj.SetActive(value: true);
			// Clones go under the template's parent without keeping their world position, so the
			// parent's layout places them.
			mObj_LblInfo[i].obj.transform.SetParent(ObjLblInfo.transform.parent, worldPositionStays: false);
			mObj_LblInfo[i].infoTitle = mObj_LblInfo[i].obj.transform.Find("infoTitle").GetComponent<Text>();
			mObj_LblInfo[i].infoContent = mObj_LblInfo[i].obj.transform.Find("infoContent").GetComponent<Text>();
		}
		ObjLblInfo.SetActive(value: false);
	}

	public void CreateInfoBtn()
	{
		mObj_BtnInfo = new BtnInfoObj[8];
		for (int i = 0; i < sBtnInfo.Length; i++)
		{
			mObj_BtnInfo[i].obj = Object.Instantiate(ObjBtnInfo);
			mObj_BtnInfo[i].obj.SetActive(value: true);
			mObj_BtnInfo[i].obj.transform.SetParent(ObjBtnInfo.transform.parent, worldPositionStays: false);
			mObj_BtnInfo[i].btn = mObj_BtnInfo[i].obj.transform.GetComponent<Button>();
			mObj_BtnInfo[i].bg = mObj_BtnInfo[i].obj.transform.Find("bg").GetComponent<Image>();
			mObj_BtnInfo[i].fg = mObj_BtnInfo[i].obj.transform.Find("fg").GetComponent<Image>();
			mObj_BtnInfo[i].icon = mObj_BtnInfo[i].obj.transform.Find("icon").GetComponent<Image>();
			mObj_BtnInfo[i].infoName = mObj_BtnInfo[i].obj.transform.Find("infoName").GetComponent<Text>();
		}
		ObjBtnInfo.SetActive(value: false);
	}

	/// <summary>
	/// Order matters. SetInfoMode rebuilds the layout that the later steps index. RefreshLbl sets
	/// nowInfoManID, which the friend and block lookups read. RefreshBtn runs after
	/// SetButtonActive, so it overrides the AddFriend row's colours and enabled state.
	/// </summary>
	public void RefreshInfoSet()
	{
		SetInfoMode(InfoSys.curBtnSet);
		RefreshLbl(Singleton<InfoSys>.Inst.simpGet);
		SetButtonActive(InfoSys.curBtnSet);
		RefreshBtn();
		SetPnlActive(InfoSys.curBtnSet);
	}

	/// <summary>
	/// Size and rotation are reset to 80x80 and no rotation first, so an icon reused from another
	/// slot does not keep old settings. PrivateChat alone is turned 90 degrees about z.
	/// </summary>
	public void RefreshInfoIcon(EInfo_ButtonID id, ref Image img)
	{
		img.rectTransform.sizeDelta = new Vector2(80f, 80f);
		img.rectTransform.rotation = Quaternion.Euler(Vector3.zero);
		switch (id)
		{
		case EInfo_ButtonID.AddFriend:
			img.rectTransform.sizeDelta = new Vector2(80f, 80f);
			break;
		case EInfo_ButtonID.PrivateChat:
			img.rectTransform.sizeDelta = new Vector2(49f, 61f);
			img.rectTransform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
			break;
		case EInfo_ButtonID.CheckLineup:
			img.rectTransform.sizeDelta = new Vector2(76f, 65f);
			break;
		case EInfo_ButtonID.BanFriend:
			img.rectTransform.sizeDelta = new Vector2(70f, 70f);
			break;
		case EInfo_ButtonID.InviteGroup:
			img.rectTransform.sizeDelta = new Vector2(87f, 87f);
			break;
		case EInfo_ButtonID.InviteLegion:
			img.rectTransform.sizeDelta = new Vector2(80f, 80f);
			break;
		case EInfo_ButtonID.CheckFight:
			img.rectTransform.sizeDelta = new Vector2(68f, 60f);
			break;
		case EInfo_ButtonID.SendFlower:
			img.rectTransform.sizeDelta = new Vector2(64f, 64f);
			break;
		case EInfo_ButtonID.KickFaction:
			img.rectTransform.sizeDelta = new Vector2(70f, 70f);
			break;
		case EInfo_ButtonID.SetFaction:
			img.rectTransform.sizeDelta = new Vector2(80f, 80f);
			break;
		}
	}

	/// <summary>
	/// Every row is reactivated first, because a layout change may have hidden it before. Slots
	/// holding NoShow are hidden again and get no listener.
	/// </summary>
	public void RefreshBtn()
	{
		for (int i = 0; i < sBtnInfo.Length; i++)
		{
			mObj_BtnInfo[i].btn.gameObject.SetActive(value: true);
			if (InfoButtionSetIndex[i] == EInfo_ButtonID.NoShow)
			{
				mObj_BtnInfo[i].btn.gameObject.SetActive(value: false);
				continue;
			}
			sBtnInfo[i].iconName = GetIconName(InfoButtionSetIndex[i]);
			mObj_BtnInfo[i].icon.overrideSprite = MonoSingleton<UGUIManager>.Inst.GetSprite(sBtnInfo[i].iconName);
			// The row's icon field is passed by ref, so the size and rotation change that row's
			// Image.
			RefreshInfoIcon(InfoButtionSetIndex[i], ref mObj_BtnInfo[i].icon);
			mObj_BtnInfo[i].infoName.text = GetLblText(InfoButtionSetIndex[i]);
			// Both calls work on fixed rows and run on every loop pass. They overwrite the
			// AddFriend and InviteGroup texts that GetLblText just wrote.
			SetFriendsUIStatus();
			SetPartyStatus(Singleton<InfoSys>.Inst.simpGet.PartyIdx);
			// The listener passes the button's enum value, not its slot, so OnClickInfoBtn works
			// whatever the layout.
			GFunction.SetButtonListen(ref mObj_BtnInfo[i].btn, OnClickInfoBtn, (int)InfoButtionSetIndex[i]);
		}
	}

	/// <summary>
	/// Stores the target's ManID for every later action, then fills the header texts, portrait,
	/// block label and the four label rows.
	/// </summary>
	public void RefreshLbl(sSimpleInfo info)
	{
		Singleton<InfoSys>.Inst.nowInfoManID = info.ManID;
		lblPersonName.text = info.Name;
		lblPersonLV.text = $"LV {info.Lv}";
		D.log("戰力值：" + info.BattleCount);
		lblFightNum.text = info.BattleCount.ToString();
		// A missing warrior falls back to Sex + 1, so Sex 0 gives warrior 1. The changed local is
		// also what GetLblContentText uses for the Job label.
		if (info.WarriorID == 0)
		{
			info.WarriorID = (ushort)(info.Sex + 1);
		}
		spritePersonIcon.overrideSprite = GFunction.GetWarriorIcon(info.WarriorID);
		SetBlockUI(Singleton<InfoSys>.Inst.nowInfoManID);
		for (int i = 0; i < sLblInfo.Length; i++)
		{
			mObj_LblInfo[i].infoTitle.text = GetLblTitleText(InfoLabelSetIndex[i]);
			mObj_LblInfo[i].infoContent.text = GetLblContentText(info, InfoLabelSetIndex[i]);
		}
	}

	/// <summary>
	/// Text for each button. AddFriend and BanFriend depend on the current friend and block status,
	/// InviteGroup always gets the no-party text here, and NoShow or unknown ids get an empty
	/// string.
	/// </summary>
	private string GetLblText(EInfo_ButtonID id)
	{
		string result = string.Empty;
		switch (id)
		{
		case EInfo_ButtonID.NoShow:
			result = string.Empty;
			break;
		case EInfo_ButtonID.AddFriend:
			result = GetFriendsUIBtnString();
			break;
		case EInfo_ButtonID.PrivateChat:
			result = GText.Get(20968u);
			break;
		case EInfo_ButtonID.CheckLineup:
			result = GText.Get(20969u);
			break;
		case EInfo_ButtonID.BanFriend:
			result = GetBlockUIString(Singleton<InfoSys>.Inst.nowInfoManID);
			break;
		case EInfo_ButtonID.InviteGroup:
			result = GText.Get(20681u);
			break;
		case EInfo_ButtonID.InviteLegion:
			result = GText.Get(20972u);
			break;
		case EInfo_ButtonID.CheckFight:
			result = GText.Get(21262u);
			break;
		case EInfo_ButtonID.SendFlower:
			result = GText.Get(20974u);
			break;
		case EInfo_ButtonID.KickFaction:
			result = GText.Get(210194u);
			break;
		case EInfo_ButtonID.SetFaction:
			result = GText.Get(210193u);
			break;
		default:
			result = string.Empty;
			break;
		}
		return result;
	}

	/// <summary>
	/// Title text for each label row. Unknown ids give an empty string.
	/// </summary>
	private string GetLblTitleText(EInfo_LabelID id)
	{
		string result = string.Empty;
		switch (id)
		{
		case EInfo_LabelID.Job:
			result = GText.Get(20184u);
			break;
		case EInfo_LabelID.Camp:
			result = GText.Get(20966u);
			break;
		case EInfo_LabelID.Country:
			result = GText.Get(20816u);
			break;
		case EInfo_LabelID.Legion:
			result = GText.Get(20976u);
			break;
		default:
			result = string.Empty;
			break;
		}
		return result;
	}

	/// <summary>
	/// Sprite names passed to UIManager.GetSprite. NoShow and unknown ids give an empty name.
	/// </summary>
	private string GetIconName(EInfo_ButtonID id)
	{
		string result = string.Empty;
		switch (id)
		{
		case EInfo_ButtonID.AddFriend:
			result = "bk182";
			break;
		case EInfo_ButtonID.PrivateChat:
			result = "bk092";
			break;
		case EInfo_ButtonID.CheckLineup:
			result = "bk090";
			break;
		case EInfo_ButtonID.BanFriend:
			result = "Emo_18";
			break;
		case EInfo_ButtonID.InviteGroup:
			result = "bk085";
			break;
		case EInfo_ButtonID.InviteLegion:
			result = "bk170";
			break;
		case EInfo_ButtonID.CheckFight:
			result = "bk088";
			break;
		case EInfo_ButtonID.SendFlower:
			result = "Item_01406";
			break;
		case EInfo_ButtonID.KickFaction:
			result = "Emo_04";
			break;
		case EInfo_ButtonID.SetFaction:
			result = "bk143";
			break;
		default:
			result = string.Empty;
			break;
		}
		return result;
	}

	/// <summary>
	/// Job is looked up from the warrior data for info.WarriorID. The other labels are formatted
	/// from fields of the info record.
	/// </summary>
	private string GetLblContentText(sSimpleInfo info, EInfo_LabelID id)
	{
		switch (id)
		{
		case EInfo_LabelID.Job:
			return GFunction.GetJobStr(Singleton<GData>.Inst.GetWarriorData(info.WarriorID).Job);
		case EInfo_LabelID.Country:
			return GFunction.GetRankStr(info.Officer);
		case EInfo_LabelID.Camp:
			return InfoSys.GetCampKindString(info.CampKind);
		case EInfo_LabelID.Legion:
			return InfoSys.GetGuildNameString(info.GuildName);
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Same first-match search as GetBtnSetIdx. Returns -1 when the current layout lacks id.
	/// </summary>
	private int GetInfoButtionIdx(EInfo_ButtonID id)
	{
		for (int i = 0; i < InfoButtionSetIndex.Length; i++)
		{
			if (InfoButtionSetIndex[i] == id)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Always resets both arrays to the default layout first, so a set without its own case, such
	/// as Default, gets that layout.
	/// </summary>
	public void SetInfoMode(InfoSys.EInfo_BtnSet set)
	{
		InfoButtionSetIndex = new EInfo_ButtonID[8]
		{
			EInfo_ButtonID.AddFriend,
			EInfo_ButtonID.PrivateChat,
			EInfo_ButtonID.CheckLineup,
			EInfo_ButtonID.BanFriend,
			EInfo_ButtonID.InviteGroup,
			EInfo_ButtonID.InviteLegion,
			EInfo_ButtonID.CheckFight,
			EInfo_ButtonID.SendFlower
		};
		InfoLabelSetIndex = new EInfo_LabelID[4]
		{
			EInfo_LabelID.Job,
			EInfo_LabelID.Country,
			EInfo_LabelID.Camp,
			EInfo_LabelID.Legion
		};
		switch (set)
		{
		case InfoSys.EInfo_BtnSet.FactionUI:
		case InfoSys.EInfo_BtnSet.SetFaction:
			// The faction layout swaps in SetFaction and KickFaction, drops BanFriend,
			// InviteLegion, CheckFight and SendFlower, and fills the last two slots with NoShow.
			InfoButtionSetIndex = new EInfo_ButtonID[8]
			{
				EInfo_ButtonID.AddFriend,
				EInfo_ButtonID.PrivateChat,
				EInfo_ButtonID.CheckLineup,
				EInfo_ButtonID.InviteGroup,
				EInfo_ButtonID.SetFaction,
				EInfo_ButtonID.KickFaction,
				EInfo_ButtonID.NoShow,
				EInfo_ButtonID.NoShow
			};
			InfoLabelSetIndex = new EInfo_LabelID[4]
			{
				EInfo_LabelID.Job,
				EInfo_LabelID.Country,
				EInfo_LabelID.Camp,
				EInfo_LabelID.Legion
			};
			break;
		}
	}

	/// <summary>
	/// Every button starts enabled and white, then the set greys some out. SetBtnColor ignores ids
	/// the current layout lacks, so SetFaction under Default has no effect.
	/// </summary>
	public void SetButtonActive(InfoSys.EInfo_BtnSet set)
	{
		bool isWhite = true;
		for (int i = 0; i < InfoButtionSetIndex.Length; i++)
		{
			SetBtnColor(isWhite, InfoButtionSetIndex[i]);
		}
		switch (set)
		{
		case InfoSys.EInfo_BtnSet.Default:
			isWhite = false;
			SetBtnColor(isWhite, EInfo_ButtonID.SendFlower);
			if (MonoSingleton<BattleSys>.Inst.IsInBattle)
			{
				SetBtnColor(isWhite, EInfo_ButtonID.CheckFight);
				SetBtnColor(isWhite, EInfo_ButtonID.InviteGroup);
				SetBtnColor(isWhite, EInfo_ButtonID.SetFaction);
			}
			// InviteLegion stays enabled only when the target's guild name resolves to empty and
			// the local player has a FactionID above 0.
			if (string.IsNullOrEmpty(GText.GetRealString(Singleton<InfoSys>.Inst.simpGet.GuildName)) && Singleton<GPlayerData>.Inst.FactionID > 0)
			{
				isWhite = true;
			}
			SetBtnColor(isWhite, EInfo_ButtonID.InviteLegion);
			break;
		case InfoSys.EInfo_BtnSet.FactionUI:
			isWhite = false;
			SetBtnColor(isWhite, EInfo_ButtonID.SendFlower);
			// In the faction layout, SetFaction follows permission check 4 and KickFaction follows
			// check 5.
			isWhite = Singleton<FactionSys>.Inst.CheckOperatingPermissionRank(4);
			SetBtnColor(isWhite, EInfo_ButtonID.SetFaction);
			isWhite = Singleton<FactionSys>.Inst.CheckOperatingPermissionRank(5);
			SetBtnColor(isWhite, EInfo_ButtonID.KickFaction);
			break;
		case InfoSys.EInfo_BtnSet.SetFaction:
			isWhite = false;
			SetBtnColor(isWhite, EInfo_ButtonID.SendFlower);
			break;
		}
		// Outside battle, whatever the set, CheckFight is enabled exactly when the scene's
		// isFakePVPscene flag is true.
		if (!MonoSingleton<BattleSys>.Inst.IsInBattle)
		{
			SetBtnColor(MonoSingleton<SceneSys>.Inst.isFakePVPscene, EInfo_ButtonID.CheckFight);
		}
	}

	/// <summary>
	/// Grey rows keep showing but have their Button component disabled, so they take no clicks.
	/// </summary>
	public void SetBtnColor(bool isWhite, EInfo_ButtonID id)
	{
		if (id == EInfo_ButtonID.NoShow)
		{
			return;
		}
		int infoButtionIdx = GetInfoButtionIdx(id);
		if (infoButtionIdx == -1)
		{
			return;
		}
		if (isWhite)
		{
			mObj_BtnInfo[infoButtionIdx].btn.enabled = true;
			mObj_BtnInfo[infoButtionIdx].infoName.color = TXT_WHITE;
			mObj_BtnInfo[infoButtionIdx].icon.color = BTN_WHITE;
		}
		else
		{
			mObj_BtnInfo[infoButtionIdx].btn.enabled = false;
			mObj_BtnInfo[infoButtionIdx].infoName.color = TXT_GRAY;
			mObj_BtnInfo[infoButtionIdx].icon.color = BTN_GRAY;
		}
	}

	/// <summary>
	/// Only SetFaction shows the faction panel. Default and FactionUI hide it, and any other value
	/// leaves it shown.
	/// </summary>
	public void SetPnlActive(InfoSys.EInfo_BtnSet set)
	{
		pnlFactionUI.SetActive(value: true);
		switch (set)
		{
		case InfoSys.EInfo_BtnSet.Default:
			pnlFactionUI.SetActive(value: false);
			break;
		case InfoSys.EInfo_BtnSet.FactionUI:
			pnlFactionUI.SetActive(value: false);
			break;
		case InfoSys.EInfo_BtnSet.SetFaction:
			pnlFactionUI.SetActive(value: true);
			break;
		}
	}

	/// <summary>
	/// Sets the AddFriend row from the target's friend status. Status 0 keeps it enabled, 1 and 2
	/// show white but disabled, 3 shows grey and disabled, and any other value is enabled.
	/// </summary>
	public void SetFriendsUIStatus()
	{
		int btnSetIdx = GetBtnSetIdx(EInfo_ButtonID.AddFriend);
		mObj_BtnInfo[btnSetIdx].infoName.text = GText.Get(20703u);
		mObj_BtnInfo[btnSetIdx].infoName.color = TXT_WHITE;
		mObj_BtnInfo[btnSetIdx].icon.color = BTN_WHITE;
		mObj_BtnInfo[btnSetIdx].btn.enabled = true;
		FrInfo = Singleton<FriendsSys>.Inst.GetMenuData(Singleton<InfoSys>.Inst.nowInfoManID);
		if (FrInfo.TFriendStatus == 0)
		{
			mObj_BtnInfo[btnSetIdx].infoName.text = GText.Get(20967u);
			return;
		}
		switch (FrInfo.TFriendStatus)
		{
		case 1:
			mObj_BtnInfo[btnSetIdx].infoName.text = GText.Get(21260u);
			mObj_BtnInfo[btnSetIdx].infoName.color = TXT_WHITE;
			mObj_BtnInfo[btnSetIdx].icon.color = BTN_WHITE;
			mObj_BtnInfo[btnSetIdx].btn.enabled = false;
			break;
		case 2:
			mObj_BtnInfo[btnSetIdx].infoName.text = GText.Get(21261u);
			mObj_BtnInfo[btnSetIdx].infoName.color = TXT_WHITE;
			mObj_BtnInfo[btnSetIdx].icon.color = BTN_WHITE;
			mObj_BtnInfo[btnSetIdx].btn.enabled = false;
			break;
		case 3:
			mObj_BtnInfo[btnSetIdx].infoName.text = GText.Get(20703u);
			mObj_BtnInfo[btnSetIdx].infoName.color = TXT_GRAY;
			mObj_BtnInfo[btnSetIdx].icon.color = BTN_GRAY;
			mObj_BtnInfo[btnSetIdx].btn.enabled = false;
			break;
		default:
			mObj_BtnInfo[btnSetIdx].infoName.text = GText.Get(20703u);
			mObj_BtnInfo[btnSetIdx].infoName.color = TXT_WHITE;
			mObj_BtnInfo[btnSetIdx].icon.color = BTN_WHITE;
			mObj_BtnInfo[btnSetIdx].btn.enabled = true;
			break;
		}
	}

	/// <summary>
	/// Same status-to-text mapping as SetFriendsUIStatus, used when GetLblText fills the AddFriend
	/// row.
	/// </summary>
	public string GetFriendsUIBtnString()
	{
		FrInfo = Singleton<FriendsSys>.Inst.GetMenuData(Singleton<InfoSys>.Inst.nowInfoManID);
		switch (FrInfo.TFriendStatus)
		{
		case 0:
			return GText.Get(20967u);
		case 1:
			return GText.Get(21260u);
		case 2:
			return GText.Get(21261u);
		case 3:
			return GText.Get(20703u);
		default:
			return GText.Get(20703u);
		}
	}

	/// <summary>
	/// Picks one of two texts for the BanFriend row by whether blockID is blocked. Does nothing
	/// when the layout lacks that row.
	/// </summary>
	public void SetBlockUI(uint blockID)
	{
		int infoButtionIdx = GetInfoButtionIdx(EInfo_ButtonID.BanFriend);
		if (infoButtionIdx != -1)
		{
			if (Singleton<ChatRoomSys>.Inst.IsBlockPerson(blockID))
			{
				mObj_BtnInfo[infoButtionIdx].infoName.text = GText.Get(20971u);
			}
			else
			{
				mObj_BtnInfo[infoButtionIdx].infoName.text = GText.Get(20970u);
			}
		}
	}

	/// <summary>
	/// Returns an empty string when the layout has no BanFriend row, otherwise the same blocked or
	/// unblocked text as SetBlockUI.
	/// </summary>
	public string GetBlockUIString(uint blockID)
	{
		int infoButtionIdx = GetInfoButtionIdx(EInfo_ButtonID.BanFriend);
		if (infoButtionIdx == -1)
		{
			return string.Empty;
		}
		if (Singleton<ChatRoomSys>.Inst.IsBlockPerson(blockID))
		{
			return GText.Get(20971u);
		}
		return GText.Get(20970u);
	}

	/// <summary>
	/// A partyIdx of 0 shows one invite text and any other value shows another. The ushort can't be
	/// negative, so &lt;= 0 means exactly 0.
	/// </summary>
	public void SetPartyStatus(ushort partyIdx)
	{
		int infoButtionIdx = GetInfoButtionIdx(EInfo_ButtonID.InviteGroup);
		if (infoButtionIdx != -1)
		{
			if (partyIdx <= 0)
			{
				mObj_BtnInfo[infoButtionIdx].infoName.text = GText.Get(20681u);
			}
			else
			{
				mObj_BtnInfo[infoButtionIdx].infoName.text = GText.Get(20680u);
			}
		}
	}

	/// <summary>
	/// Refuses with a message when the target is blocked, when 30 or more private chat partners
	/// already exist, or when the target is the local player. Otherwise it sets up the private chat
	/// state and opens UI 103 on page 2.
	/// </summary>
	public void OpenPrivateTalk()
	{
		if (Singleton<ChatRoomSys>.Inst.IsBlockPerson(Singleton<InfoSys>.Inst.nowInfoManID))
		{
			Singleton<GMessage>.Inst.ShowMessage(EMessageType.LDShow, GText.Get(220090u));
			return;
		}
		if (Singleton<ChatRoomSys>.Inst.GetPrivatePersonCount() >= 30)
		{
			Singleton<GMessage>.Inst.ShowMessage(EMessageType.LDShow, GText.Get(220006u));
			return;
		}
		if (Singleton<InfoSys>.Inst.nowInfoManID == Singleton<GPlayerData>.Inst.ManID)
		{
			Singleton<GMessage>.Inst.ShowMessage(EMessageType.LDShow, GText.Get(220224u));
			return;
		}
		Singleton<ChatRoomSys>.Inst.otherManID = Singleton<InfoSys>.Inst.nowInfoManID;
		sChatRoomInfo info = new sChatRoomInfo
		{
			SenderID = Singleton<GPlayerData>.Inst.ManID,
			GeterID = Singleton<InfoSys>.Inst.nowInfoManID,
			senderSimpleInfo = Singleton<InfoSys>.Inst.simpGet
		};
		Singleton<ChatRoomSys>.Inst.selPersonID = Singleton<ChatRoomSys>.Inst.otherManID;
		Singleton<ChatRoomSys>.Inst.SenderName_Txt = Singleton<InfoSys>.Inst.simpGet.Name;
		// A caller other than UI 103 is closed if it is still visible. When the caller was UI 103,
		// UIs 137 and 105 are closed instead so the chat opens alone.
		if (Singleton<InfoSys>.Inst.lastUI > 0 && Singleton<InfoSys>.Inst.lastUI != 103 && MonoSingleton<UGUIManager>.Inst.IsUIVisible(Singleton<InfoSys>.Inst.lastUI))
		{
			MonoSingleton<UGUIManager>.Inst.CloseUI(Singleton<InfoSys>.Inst.lastUI);
		}
		if (Singleton<InfoSys>.Inst.lastUI == 103)
		{
			if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(137))
			{
				MonoSingleton<UGUIManager>.Inst.CloseUI(137);
			}
			if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(105))
			{
				MonoSingleton<UGUIManager>.Inst.CloseUI(105);
			}
		}
		// The private chat list is reloaded before the new chat record is set.
		Singleton<ChatRoomSys>.Inst.mPrivateChatInfoListAy = Singleton<ChatRoomSys>.Inst.GetFindPrivateData();
		Singleton<ChatRoomSys>.Inst.SetPrivateData(info);
		Singleton<InfoSys>.Inst.startOpenChat = true;
		MonoSingleton<UGUIManager>.Inst.OpenUI(103, new int[1] { 2 });
	}

	/// <summary>
	/// Refuses when the target is the local player. Otherwise it closes this popup, shows UI 2 and
	/// sends the team invite.
	/// </summary>
	public void OpenInviteTeamMember()
	{
		if (Singleton<InfoSys>.Inst.nowInfoManID == Singleton<GPlayerData>.Inst.ManID)
		{
			Singleton<GMessage>.Inst.ShowMessage(EMessageType.LDShow, GText.Get(220230u));
			return;
		}
		Singleton<ChatRoomSys>.Inst.otherManID = Singleton<InfoSys>.Inst.nowInfoManID;
		Singleton<InfoSys>.Inst.infoIsOpen = false;
		MonoSingleton<UGUIManager>.Inst.CloseUI(108);
		MonoSingleton<UGUIManager>.Inst.OpenUI(2);
		Singleton<TeamMemberSys>.Inst.SendInviteTeamMember(Singleton<InfoSys>.Inst.nowInfoManID);
	}

	/// <summary>
	/// Closes the popup, showing UI 2 only outside battle, then pushes the target ManID and sends
	/// message 4/150.
	/// </summary>
	public void OpenFormation()
	{
		Singleton<InfoSys>.Inst.infoIsOpen = false;
		MonoSingleton<UGUIManager>.Inst.CloseUI(108);
		if (!MonoSingleton<BattleSys>.Inst.IsInBattle)
		{
			MonoSingleton<UGUIManager>.Inst.OpenUI(2);
		}
		TPacket.PushDWord(Singleton<InfoSys>.Inst.nowInfoManID);
		GSocket.SendMsg(4, 150, true, null);
	}

	/// <summary>
	/// Refuses when the target is the local player. The PvP request is sent before the popup
	/// closes, and UI 105 is closed if visible.
	/// </summary>
	public void OpenPVPBattle()
	{
		if (Singleton<InfoSys>.Inst.nowInfoManID == Singleton<GPlayerData>.Inst.ManID)
		{
			Singleton<GMessage>.Inst.ShowMessage(EMessageType.LDShow, GText.Get(220231u));
			return;
		}
		MonoSingleton<BattleSys>.Inst.SendPVPBattle(Singleton<InfoSys>.Inst.nowInfoManID);
		Singleton<InfoSys>.Inst.infoIsOpen = false;
		MonoSingleton<UGUIManager>.Inst.CloseUI(108);
		MonoSingleton<UGUIManager>.Inst.OpenUI(2);
		if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(105))
		{
			MonoSingleton<UGUIManager>.Inst.CloseUI(105);
		}
	}

	/// <summary>
	/// Acts on the friend status: status 0 sends request kind 1, status 2 sends kind 3, and
	/// statuses 1 and 3 only show a message.
	/// </summary>
	public void OpenAddFriends()
	{
		if (Singleton<InfoSys>.Inst.nowInfoManID == Singleton<GPlayerData>.Inst.ManID)
		{
			Singleton<GMessage>.Inst.ShowMessage(EMessageType.LDShow, GText.Get(220232u));
			return;
		}
		FrInfo = Singleton<FriendsSys>.Inst.GetMenuData(Singleton<InfoSys>.Inst.nowInfoManID);
		switch (FrInfo.TFriendStatus)
		{
		case 0:
			Singleton<FriendsSys>.Inst.SendFrHandler(1, Singleton<InfoSys>.Inst.nowInfoManID);
			break;
		case 1:
			Singleton<GMessage>.Inst.ShowMessage(EMessageType.LDShow, GText.Get(21260u));
			break;
		case 2:
			Singleton<FriendsSys>.Inst.SendFrHandler(3, Singleton<InfoSys>.Inst.nowInfoManID);
			break;
		case 3:
			Singleton<GMessage>.Inst.ShowMessage(EMessageType.LDShow, GText.Get(20703u));
			break;
		}
	}

	/// <summary>
	/// Refuses when the target is the local player or when the block list already holds 30 or more
	/// entries. Otherwise it toggles the block, deleting when the target is already blocked and
	/// adding when not.
	/// </summary>
	public void OpenBlockPerson()
	{
		if (Singleton<InfoSys>.Inst.nowInfoManID == Singleton<GPlayerData>.Inst.ManID)
		{
			Singleton<GMessage>.Inst.ShowMessage(EMessageType.LDShow, GText.Get(220233u));
			return;
		}
		if (Singleton<ChatRoomSys>.Inst.chatSettingData.blockPersonList.Count >= 30)
		{
			Singleton<GMessage>.Inst.ShowMessage(EMessageType.LDShow, GText.Get(220070u));
			return;
		}
		if (Singleton<ChatRoomSys>.Inst.IsBlockPerson(Singleton<InfoSys>.Inst.nowInfoManID))
		{
			Singleton<ChatRoomSys>.Inst.BlockID = Singleton<InfoSys>.Inst.nowInfoManID;
			ChatRoomSys.curBlockStatus = ChatRoomSys.EChatroom_Block_Status.Delete;
		}
		else
		{
			Singleton<ChatRoomSys>.Inst.BlockID = Singleton<InfoSys>.Inst.nowInfoManID;
			ChatRoomSys.curBlockStatus = ChatRoomSys.EChatroom_Block_Status.Add;
		}
		// The change is sent as a one-element list, and only when sendBlockPersonList exists.
		if (Singleton<ChatRoomSys>.Inst.sendBlockPersonList != null)
		{
			Singleton<ChatRoomSys>.Inst.sendBlockPersonList.Clear();
			Singleton<ChatRoomSys>.Inst.sendBlockPersonList.Add(Singleton<ChatRoomSys>.Inst.BlockID);
			Singleton<ChatRoomSys>.Inst.SyncBlockPersonAyFromServer(ChatRoomSys.curBlockStatus, Singleton<ChatRoomSys>.Inst.sendBlockPersonList);
		}
	}

	public void OpenInviteLegion()
	{
		Singleton<FactionSys>.Inst.InviteAddFaction(Singleton<InfoSys>.Inst.nowInfoManID);
	}

	public void OpenSendFlower()
	{
	}

	public void OpenKickFaction()
	{
		Singleton<FactionSys>.Inst.KickFactionMember(Singleton<InfoSys>.Inst.nowInfoManID);
	}

	/// <summary>
	/// Switching curBtnSet to SetFaction before the refresh makes SetPnlActive show the rank panel,
	/// which ChangRankInit has just filled.
	/// </summary>
	public void OpenSetFaction()
	{
		InfoSys.curBtnSet = InfoSys.EInfo_BtnSet.SetFaction;
		m_FactionChangRank.ChangRankInit(Singleton<InfoSys>.Inst.nowInfoManID);
		RefreshInfoSet();
	}

	/// <summary>
	/// Shows one fixed text message and changes nothing else.
	/// </summary>
	public void OpenNotYet()
	{
		Singleton<GMessage>.Inst.ShowMessage(EMessageType.LDShow, GText.Get(20541u));
	}

	/// <summary>
	/// Receives the enum value bound in RefreshBtn. NoShow and unknown values do nothing.
	/// </summary>
	public void OnClickInfoBtn(int id)
	{
		switch ((EInfo_ButtonID)id)
		{
		case EInfo_ButtonID.AddFriend:
			OpenAddFriends();
			break;
		case EInfo_ButtonID.PrivateChat:
			OpenPrivateTalk();
			break;
		case EInfo_ButtonID.CheckLineup:
			OpenFormation();
			break;
		case EInfo_ButtonID.BanFriend:
			OpenBlockPerson();
			break;
		case EInfo_ButtonID.InviteGroup:
			OpenInviteTeamMember();
			break;
		case EInfo_ButtonID.InviteLegion:
			OpenInviteLegion();
			break;
		case EInfo_ButtonID.CheckFight:
			OpenPVPBattle();
			break;
		case EInfo_ButtonID.SendFlower:
			OpenSendFlower();
			break;
		case EInfo_ButtonID.KickFaction:
			OpenKickFaction();
			break;
		case EInfo_ButtonID.SetFaction:
			OpenSetFaction();
			break;
		}
	}

	/// <summary>
	/// Returns to the FactionUI layout, which hides the rank panel, without sending any rank
	/// change.
	/// </summary>
	public void OnChangeRankUICloseClickEvent()
	{
		InfoSys.curBtnSet = InfoSys.EInfo_BtnSet.FactionUI;
		RefreshInfoSet();
	}

	public void OnChangeRankUISelectClickEvent(int Click)
	{
		m_FactionChangRank.OnSelectClickEvent(Click);
	}

	/// <summary>
	/// Sends the rank change if one was picked, then returns to the FactionUI layout and refreshes.
	/// </summary>
	public void OnChangeRankUIConfirmClick()
	{
		m_FactionChangRank.OnChangeRankConfirmClickEvent();
		InfoSys.curBtnSet = InfoSys.EInfo_BtnSet.FactionUI;
		RefreshInfoSet();
	}
}
