/*
 * Runs the chat window, which has two forms: a one-line preview bar and a full panel. The full
 * panel holds channel toggles, the message list, the private-conversation list, system messages, a
 * post box for attaching warriors, items, emoticons and preset texts, a settings page for blocking
 * and auto-play, and press-and-hold voice recording. All data comes from the ChatRoomSys
 * singleton. Each UpdateUnit overload fills one row by its index: it first copies that message
 * into the shared ChatRoomSys.mChatRoomInfo, and ShowUnit and SetChatItemForm then read it, so
 * that write must come first. The current channel is not stored; curChannael reads it from the
 * toggles each time, with 100 standing for the first toggle.
 */
using System.Linq;
using DG.Tweening;

public class UI103_ChatRoom : BaseUGUI
{
	/// <summary>
	/// Static, so shared by every instance. OpenUI writes it from the page argument and ShowChatUI
	/// writes it back. OnShow(bool) replays it, so the window reopens in its last state.
	/// </summary>
	public static EChatroom_UIStatus Now_UIStatus = EChatroom_UIStatus.NoMsg;

	/// <summary>
	/// Bubble tint for the local player's own messages in SetChatItemForm; other senders get white.
	/// </summary>
	public static UnityEngine.Color GRAY_CHATMSG_COLOR = new UnityEngine.Color(1f, 245f / 255f, 209f / 255f, 1f);

	/// <summary>
	/// Tint of the voice-input sprite while SetRecordTxt shows the Recording state.
	/// </summary>
	public static UnityEngine.Color REC_COLOR = new UnityEngine.Color(1f, 200f / 255f, 54f / 255f, 1f);

	/// <summary>
	/// oriS1, oriS2 and oriT3 are the resting colors of the preview bar. ShowSimplePnl and
	/// ShowSimpleUI reset the bar to them, including from the tween's OnKill callback.
	/// </summary>
	public static UnityEngine.Color oriS1 = new UnityEngine.Color(0f, 0f, 0f, 150f / 255f);

	public static UnityEngine.Color oriS2 = new UnityEngine.Color(0f, 0f, 0f, 1f / 255f);

	/// <summary>
	/// Not constant. ShowSimplePnl overwrites it for each message with the sender's camp color, and
	/// the OnKill callback reapplies whatever value is current at that moment.
	/// </summary>
	public static UnityEngine.Color oriT2 = UnityEngine.Color.white;

	public static UnityEngine.Color oriT3 = new UnityEngine.Color(1f, 248f / 255f, 206f / 255f, 1f);

	public UnityEngine.UI.InputField	inputMSGField;

	public TextPic						lblInputMSGFieldTxt;

	public UnityEngine.UI.Text			lblShowMSGText;

	public UnityEngine.UI.Image			spriteInputMSGFieldBG;

	public UnityEngine.UI.InputField	inputNameField;

	public TextPic						lblInputNameFieldTxt;

	public UnityEngine.UI.Text			lblShowNameText;

	public UnityEngine.UI.Image			spriteInputNameFieldBG;

	public UnityEngine.UI.Button		btnInput;

	/// <summary>
	/// Seven channel toggles. curChannael reads them back, reporting index 0 as channel 100 and
	/// every other index as itself.
	/// </summary>
	public UnityEngine.UI.Toggle[]		toggleChannelAy = new UnityEngine.UI.Toggle[7];

	/// <summary>
	/// One red dot per toggle. SetChannealRedHint drives each dot from ChatRoomSys.isNewMSG at the
	/// same index.
	/// </summary>
	public UnityEngine.UI.Image[]		spriteChannelRedHintAy = new UnityEngine.UI.Image[7];

	public UnityEngine.RectTransform	ChatDragPanel;

	public UnityEngine.RectTransform	SystemMSGDragPanel;

	public UnityEngine.RectTransform	PrivateChatDragPanel;

	public InfiniteScrollSys			ChatSCRsys;

	public InfiniteScrollSys			PrivateChatSCRsys;

	public InfiniteScrollSys			SystemMSGSCRsys;

	public InfiniteScrollSys			PostBoxSCRsys;

	public InfiniteScrollSys			PicBoxSCRsys;

	public InfiniteScrollSys			BlockSCRsys;

	public UnityEngine.UI.GridLayoutGroup	gridChannel;

	public UnityEngine.UI.Button		btnSimpleUI;

	public TextPic						lblChatItem;

	public UnityEngine.UI.Text			lblChatName;

	public UnityEngine.UI.Text			lblChatChannel;

	public UnityEngine.UI.Text			lblCurChannelTxt;

	public UnityEngine.UI.Image			spriteSimpleUIBG;

	public UnityEngine.UI.Image			spriteSimpleUITitleBG;

	public UnityEngine.UI.Button		btnChatUI;

	public UnityEngine.GameObject		pnlSimpleUI;

	public UnityEngine.GameObject		pnlChatUI;

	public UnityEngine.GameObject		pnlPrivate;

	public UnityEngine.GameObject		pnlInput;

	public UnityEngine.GameObject		pnlPostBox;

	public UnityEngine.GameObject		pnlPostBoxDrag;

	public UnityEngine.GameObject		pnlTextBox;

	public UnityEngine.GameObject		pnlPicBox;

	public UnityEngine.UI.Text			lblPostBoxTitle;

	/// <summary>
	/// Indexed by the integer value of ChatRoomSys.EChatroom_PostBox in OnClickPostBoxPage.
	/// </summary>
	public UnityEngine.UI.Toggle[]		togglePostBoxAy = new UnityEngine.UI.Toggle[6];

	public UnityEngine.UI.InputField	inputTextBox;

	public UnityEngine.UI.Text			lblTextBox;

	/// <summary>
	/// Eight short previews of ChatRoomSys.TextBoxAy, filled by SetEditTextBox. selBGAy holds the
	/// matching highlight for the entry being edited.
	/// </summary>
	public UnityEngine.UI.Text[]		showTextBoxAy = new UnityEngine.UI.Text[8];

	public UnityEngine.UI.Image[]		selBGAy = new UnityEngine.UI.Image[8];

	public UnityEngine.UI.Button		btnEditTextBox;

	public UnityEngine.UI.Image			spriteEditTextBox;

	public UnityEngine.UI.Text			lblEditTextBox;

	/// <summary>
	/// In Normal mode a clicked preset is sent; in Edit mode it is loaded for rewriting.
	/// OnClickEditTextBox flips between the two.
	/// </summary>
	public EChatroom_TextBoxStatus		curTextBoxStatus;

	public UnityEngine.UI.Button		btnSoundMode;

	public UnityEngine.UI.Image			spriteSoundModeBG;

	public UnityEngine.UI.Image			spriteSoundMode;

	public UnityEngine.UI.Image			spriteTypeMode;

	public LongPressButton				btnSoundInput;

	public UnityEngine.UI.Text			lblSoundInput;

	public UnityEngine.UI.Image			spriteSoundInput;

	public UnityEngine.UI.Image			spriteSimpleUIRedHint;

	public UnityEngine.UI.Button		btnSetting;

	public UnityEngine.UI.Text			lblChennelTitle;

	public UnityEngine.UI.Image			spriteDragPanel;

	public UnityEngine.UI.Button		spriteClosePrivateInfoBG;

	public UnityEngine.UI.Image			spriteBlockPrivateInfoBG;

	public UnityEngine.UI.Text			lblNoInfo;

	/// <summary>
	/// Written by each UpdateUnit overload and read again inside ShowUnit to decide whether the
	/// bubble background shows.
	/// </summary>
	private bool						isShowUnit;

	/// <summary>
	/// Flipped by clicking the conversation that is already selected. ShowPrivateUnit passes it to
	/// ShowPnlPrivateInfo, and ClosePnlPrivateInfo clears it.
	/// </summary>
	public bool							showPnlInfo;

	/// <summary>
	/// Row count of the list currently being filled, set by the UpdateUnit overloads. A value of
	/// zero hides the row.
	/// </summary>
	private int							num;

	/// <summary>
	/// Sibling index recorded by SetSimpleUIPos. ShowChatUI puts this window one below it when
	/// collapsed and one above it when opened.
	/// </summary>
	private int							battleUIPos;

	/// <summary>
	/// The preset slot (0 to 7) that Edit mode writes back into.
	/// </summary>
	public int							curEditIdx;

	/// <summary>
	/// Stays true until OnShow(true) first runs. It gates the one-time setup there and whether
	/// SetSimpleUIPos records the position.
	/// </summary>
	private bool						isFirstShow = true;

	/// <summary>
	/// ShowSimplePnl holds the preview for the sum of these two values, which is two seconds with
	/// the defaults.
	/// </summary>
	public float						SHOW_UI_SIMPLE_TIME = 1f;

	public float						FADE_OUT_SIMPLE_TIME = 1f;

	public bool							isShowNoInfoText;

	public bool							hasBlockPerson;

	private float						btnY;

	private float						pnlSimpleY;

	/// <summary>
	/// Only one preview sequence exists at a time; ShowSimplePnl kills the old one before starting
	/// another.
	/// </summary>
	public DG.Tweening.Sequence			simpleUISequence;

	/// <summary>
	/// recUISequence drives the recording bar and playWaveUISequence drives the playback icons.
	/// SetWavePicEffect and SetWaveChatMSGPicEffect only insert tweens into them, and they null
	/// them when the tween completes.
	/// </summary>
	public DG.Tweening.Sequence			recUISequence;

	public DG.Tweening.Sequence			playWaveUISequence;

	public UnityEngine.UI.Text			lblRecordSec;

	public UnityEngine.GameObject		pnlSetting;

	public UnityEngine.GameObject		pnlBlockPlayer;

	public UnityEngine.GameObject		pnlBlockChannelAndPlayTalking;

	public UnityEngine.GameObject		pnlBlockChannel;

	public UnityEngine.GameObject		pnlPlayTalking;

	public UnityEngine.GameObject		pnlRecordSound;

	public UnityEngine.UI.Image			spriteRecBar;

	public UnityEngine.UI.Text			lblSettingNoInfo;

	public UnityEngine.UI.Text			lblSettingTitle;

	/// <summary>
	/// Three setting tabs, indexed by ChatRoomSys.EChatroom_SettingPage. CloseSetting copies the
	/// five block toggles and the six play toggles back into ChatRoomSys.
	/// </summary>
	public UnityEngine.UI.Toggle[]		toggleSettingPageAy = new UnityEngine.UI.Toggle[3];

	public UnityEngine.UI.Toggle[]		toggleBlockChamnnelAy = new UnityEngine.UI.Toggle[5];

	public UnityEngine.UI.Toggle[]		togglePlayChamnnelAy = new UnityEngine.UI.Toggle[6];

	public const ushort APPEARANCE_ID_BOY = 10001;

	public const ushort APPEARANCE_ID_GIRL = 10101;

	public const ushort APPEARANCE_ID_SYSTEM = 30008;

	private const float INBATTLE_BTN_Y = -20f;

	private const float INBATTLE_PNL_Y = -90f;

	private const float NORMAL_BTN_Y = 100f;

	private const float NORMAL_PNL_Y = 30f;

	private const float PNL_X = 100f;

	private const float BTN_X = 33.5f;

	private const string MSG_TIME = "HH:mm:ss";

	private const string LV_STR = "Lv.";

	private const string PICNAME_PIECE = "bk200";

	private const string PICNAME_CARD = "bk198";

	/// <summary>
	/// Audio source for the next playback. It is set from the clicked or auto-played row before
	/// PlaySound runs, and PlaySound hands it to ChatRoomSys.PlaySound.
	/// </summary>
	public UnityEngine.AudioSource		tmpSource;

	/// <summary>
	/// byte.MaxValue (255) means no conversation has been picked yet. The private-row UpdateUnit
	/// sets it to 0 when exactly one conversation exists.
	/// </summary>
	public byte	curPersonIndex = byte.MaxValue;

	public byte curPerson = 1;

	public byte curInfo = 1;

	/// <summary>
	/// Labels each of the seven channel toggles with GFunction.GetChannelName of its index and
	/// hides every red dot. OnShow runs this once, on the first show.
	/// </summary>
	public void CreateChannelToggle()
	{
		for (byte b = 0; b < 7; b = (byte)(b + 1))
		{
			string name = string.Format("ToggleChannel{0}", b.ToString());
			// Finds each label by its path under this window's resource name, so the toggle
			// objects must be named ToggleChannel0 to ToggleChannel6.
			UnityEngine.UI.Text lblChannel = ComponentUtil.GetComponent<UnityEngine.UI.Text>(this.ResName + "/PnlChatUI/PnlChannel/GridChannel/" + name + "/Text");
			lblChannel.text = GFunction.GetChannelName(b);
			this.spriteChannelRedHintAy[(int)b].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Fills one chat row. The source depends on the channel: 100 reads the merged list, 5 reads
	/// the selected private conversation, and any other channel reads its own list. The row is
	/// hidden when the list is empty, when the message text is empty, or when the channel is 6,
	/// whose rows the system list draws instead.
	/// </summary>
	public void UpdateUnit(int count, ref ChatUnit.SChatUnit unit)
	{
		if (count < 0)
		{
			return;
		}
		this.isShowUnit = true;
		if (this.curChannael == 100)
		{
			// The merged list is read by row index through GetAllChannelChatRoomInfo.
			this.num = Singleton<ChatRoomSys>.Inst.mAllChannelList.Count;
			Singleton<ChatRoomSys>.Inst.mChatRoomInfo = Singleton<ChatRoomSys>.Inst.GetAllChannelChatRoomInfo(count);
		}
		else if (this.curChannael == 5)
		{
			// If no person is selected yet, falls back to the current counterpart and then
			// resolves that person's slot in the private lists.
			if (Singleton<ChatRoomSys>.Inst.selPersonID == 0u)
			{
				Singleton<ChatRoomSys>.Inst.selPersonID = Singleton<ChatRoomSys>.Inst.otherManID;
			}
			Singleton<ChatRoomSys>.Inst.selPersonIndex = Singleton<ChatRoomSys>.Inst.GetSelPersonIdx(Singleton<ChatRoomSys>.Inst.selPersonID);
			// A row index past the end of the selected conversation leaves num and mChatRoomInfo
			// as the previous row set them.
			if (count < Singleton<ChatRoomSys>.Inst.mPrivateChatInfoListAy[(int)Singleton<ChatRoomSys>.Inst.selPersonIndex].Count)
			{
				this.num = Singleton<ChatRoomSys>.Inst.GetPrivateInfoCount(Singleton<ChatRoomSys>.Inst.selPersonIndex);
				Singleton<ChatRoomSys>.Inst.mChatRoomInfo = Singleton<ChatRoomSys>.Inst.GetPrivateChatInfo(Singleton<ChatRoomSys>.Inst.selPersonIndex, count);
			}
		}
		else
		{
			this.num = Singleton<ChatRoomSys>.Inst.GetChatRoomInfoCount((int)this.curChannael);
			Singleton<ChatRoomSys>.Inst.mChatRoomInfo = Singleton<ChatRoomSys>.Inst.GetChatRoomInfo((int)this.curChannael, count);
		}
		// This check reads mChatRoomInfo, so it must come after the lookup above.
		if (this.num == 0 || string.IsNullOrEmpty(Singleton<ChatRoomSys>.Inst.mChatRoomInfo.chatMSG) || this.curChannael == 6)
		{
			this.isShowUnit = false;
			this.ShowUnit(this.isShowUnit, unit, count);
		}
		else
		{
			this.isShowUnit = true;
			this.ShowUnit(this.isShowUnit, unit, count);
		}
	}

	/// <summary>
	/// System-list counterpart of the chat overload. It loads data and shows the row only for
	/// channel 6, so system messages never appear in the chat list and chat messages never appear
	/// here.
	/// </summary>
	public void UpdateUnit(int count, ref SystemMSGUnit.SSystemMSGUnit unit)
	{
		if (count < 0)
		{
			return;
		}
		this.isShowUnit = true;
		if (this.curChannael == 6)
		{
			this.num = Singleton<ChatRoomSys>.Inst.GetChatRoomInfoCount((int)this.curChannael);
			Singleton<ChatRoomSys>.Inst.mChatRoomInfo = Singleton<ChatRoomSys>.Inst.GetChatRoomInfo((int)this.curChannael, count);
		}
		if (this.num == 0 || string.IsNullOrEmpty(Singleton<ChatRoomSys>.Inst.mChatRoomInfo.chatMSG) || this.curChannael != 6)
		{
			this.isShowUnit = false;
			this.ShowUnit(this.isShowUnit, unit, count);
		}
		else
		{
			this.isShowUnit = true;
			this.ShowUnit(this.isShowUnit, unit, count);
		}
	}

	/// <summary>
	/// Fills one row of the post-box grid. Every cell starts hidden; the current
	/// ChatRoomSys.curPostBox page then decides whether warriors or bag items are drawn. The PicBox
	/// and TextBox pages use their own panels, so their cells here stay hidden.
	/// </summary>
	public void UpdateUnit(int count, ref PostBoxUnit.SPostBoxUnit[] unit)
	{
		if (count < 0)
		{
			return;
		}
		for (int i = 0; i < unit.Length; i++)
		{
			unit[i].ShowCell(false);
		}
		switch (ChatRoomSys.curPostBox)
		{
		case ChatRoomSys.EChatroom_PostBox.Warrior:
			this.ShowWarriorCell(count, ref unit);
			break;
		case ChatRoomSys.EChatroom_PostBox.Equip:
			this.ShowItemCell(count, ref unit, ChatRoomSys.curPostBox);
			break;
		case ChatRoomSys.EChatroom_PostBox.Piece:
			this.ShowItemCell(count, ref unit, ChatRoomSys.curPostBox);
			break;
		case ChatRoomSys.EChatroom_PostBox.Item:
			this.ShowItemCell(count, ref unit, ChatRoomSys.curPostBox);
			break;
		}
	}

	/// <summary>
	/// Fills one blocked-player row. With an empty block list the row is hidden, but ShowBlockCell
	/// still runs.
	/// </summary>
	public void UpdateUnit(int count, ref BlockChatUnit.SBlockChatUnit unit)
	{
		if (count < 0)
		{
			return;
		}
		this.isShowUnit = true;
		if (Singleton<ChatRoomSys>.Inst.chatSettingData.blockPersonList.Count == 0)
		{
			this.isShowUnit = false;
			this.ShowBlockCell(this.isShowUnit, ref unit, count);
		}
		else
		{
			this.ShowBlockCell(this.isShowUnit, ref unit, count);
		}
	}

	/// <summary>
	/// Sets visibility first, so a row past the end of blockPersonInfoAy is still shown or hidden
	/// before the early return. The delete button passes the person's ManID, cast to int, to
	/// ChatRoomSys.DelBlockPerson.
	/// </summary>
	public void ShowBlockCell(bool isShow, ref BlockChatUnit.SBlockChatUnit unit, int count)
	{
		unit.BlockChatObj.SetActive(isShow);
		if (count >= Singleton<ChatRoomSys>.Inst.blockPersonInfoAy.Length)
		{
			return;
		}
		unit.SpriteIcon.overrideSprite = GFunction.GetWarriorIcon(Singleton<ChatRoomSys>.Inst.blockPersonInfoAy[count].WarriorID);
		unit.LblBlockName.text = Singleton<ChatRoomSys>.Inst.blockPersonInfoAy[count].Name;
		unit.LblBlockLv.text = "Lv." + Singleton<ChatRoomSys>.Inst.blockPersonInfoAy[count].Lv.ToString();
		unit.LblStatus.text = this.GetIsOnlineStr(Singleton<ChatRoomSys>.Inst.blockPersonInfoAy[count].IsOnline);
		GFunction.SetButtonListen(ref unit.DelBtn, new System.Action<int>(Singleton<ChatRoomSys>.Inst.DelBlockPerson), (int)Singleton<ChatRoomSys>.Inst.blockPersonInfoAy[count].ManID);
	}

	/// <summary>
	/// Picks one of two text-table entries for the online or offline label.
	/// </summary>
	public string GetIsOnlineStr(bool isOnline)
	{
		if (isOnline)
		{
			return GText.Get(220077u);
		}
		return GText.Get(220078u);
	}

	/// <summary>
	/// Draws warrior cells, five per row. It collects the player's warriors in the order given by
	/// WarriorSys.GetAllWarriorList and keeps each one's position in that list. That position is
	/// what a click sends as warIdx, and ChatRoomSys.warriorSaveAy is filled at the same positions
	/// so the index resolves there. Example: row 2 with five cells covers entries 10 to 14; entries
	/// past the number owned hide their cell.
	/// </summary>
	public void ShowWarriorCell(int count, ref PostBoxUnit.SPostBoxUnit[] unit)
	{
		// With no warriors, nothing is drawn, and the cells stay hidden as UpdateUnit left them.
		if (Singleton<GPlayerData>.Inst.GetWarriorCount() < 1)
		{
			return;
		}
		System.Collections.Generic.List<sSaveMan> warriorList = new System.Collections.Generic.List<sSaveMan>();
		sWarriorType tempSWarriorType = new sWarriorType();
		// Both arrays are sized by the possession limit and indexed by position in allWarriorList,
		// so that list must not be longer than the limit.
		sSaveMan[] warriorAy = new sSaveMan[Singleton<GPlayerData>.Inst.WarriorPossessionLimit];
		Singleton<ChatRoomSys>.Inst.warriorSaveAy = new sSaveMan[Singleton<GPlayerData>.Inst.WarriorPossessionLimit];
		System.Collections.Generic.List<sWarriorType> typeList = new System.Collections.Generic.List<sWarriorType>();
		// Maps each saved warrior back to its list position for the click handler.
		System.Collections.Generic.Dictionary<sSaveMan, byte> warriorIdxDic = new System.Collections.Generic.Dictionary<sSaveMan, byte>();
		byte[] allWarriorList = Singleton<WarriorSys>.Inst.GetAllWarriorList(WarriorSys.ShowAptKind.All, WarriorSys.ShowKind.All, WarriorSys.OutListKind.NoPlayer);
		for (int i = 0; i < allWarriorList.Length; i++)
		{
			if (Singleton<GPlayerData>.Inst.CheckHasWarrior(allWarriorList[i]))
			{
				warriorAy[i] = Singleton<GPlayerData>.Inst.GetWarrior(allWarriorList[i]);
				Singleton<ChatRoomSys>.Inst.warriorSaveAy[i] = Singleton<GPlayerData>.Inst.GetWarrior(allWarriorList[i]);
				warriorList.Add(warriorAy[i]);
				warriorIdxDic.Add(warriorAy[i], (byte)i);
			}
		}
		// Stored before drawing; each click reads the field again anyway.
		Singleton<ChatRoomSys>.Inst.SenderName_Txt = this.inputNameField.text;
		int idx = 0;
		for (int j = 0; j < unit.Length; j++)
		{
			// Flat index into warriorList for this cell: row times cells per row, plus the column.
			idx = count * unit.Length + j;
			if (idx >= warriorList.Count)
			{
				unit[j].ShowCell(false);
			}
			else
			{
				ushort warriorID = warriorList[idx].ID;
				tempSWarriorType = Singleton<GData>.Inst.GetWarriorData(warriorID);
				unit[j].ColorLv.gameObject.SetActive(true);
				// The color frame uses rarity plus one, so rarity 0 shows frame 1.
				unit[j].ColorLv.overrideSprite = GFunction.GetColorLvIcon((byte)(tempSWarriorType.Rarity + 1));
				unit[j].Icon.gameObject.SetActive(true);
				unit[j].Icon.overrideSprite = GFunction.GetWarriorIcon(tempSWarriorType.ID);
				unit[j].StarLv.gameObject.SetActive(true);
				unit[j].StarLv.overrideSprite = GFunction.GetRankStarIcon(warriorList[idx].Rank);
				unit[j].WarriorLV.gameObject.SetActive(true);
				unit[j].WarriorLV.text = string.Format("Lv." + warriorList[idx].Level.Lv.ToString(), new object[0]);
				// Captured separately for each cell by the closure below, so each button sends its
				// own warrior.
				byte warIdx = 0;
				if (warriorIdxDic.ContainsKey(warriorList[idx]))
				{
					warIdx = warriorIdxDic[warriorList[idx]];
				}
				unit[j].BtnPostBox.gameObject.SetActive(true);
				unit[j].BtnPostBox.onClick.RemoveAllListeners();
				// The name field is read again at click time. In channel 5 the warrior goes to the
				// current counterpart; if no name is typed and none is cached, their first private
				// info is fetched first. In other channels otherManID is reset to 0 before
				// sending. Inputs are cleared afterwards.
				unit[j].BtnPostBox.onClick.AddListener(delegate
				{
					Singleton<ChatRoomSys>.Inst.SenderName_Txt = this.inputNameField.text;
					if (this.curChannael == 5)
					{
						if (string.IsNullOrEmpty(Singleton<ChatRoomSys>.Inst.SenderName_Txt) && 
						    !Singleton<ChatRoomSys>.Inst.mHasGetOtherManSimpleInfoDic.ContainsKey(Singleton<ChatRoomSys>.Inst.otherManID))
						{
							Singleton<ChatRoomSys>.Inst.GetFirstPrivateInfo(Singleton<ChatRoomSys>.Inst.otherManID);
						}
						Singleton<ChatRoomSys>.Inst.SendWarriorChatMSG(this.curChannael, Singleton<ChatRoomSys>.Inst.otherManID, warIdx, Singleton<ChatRoomSys>.Inst.SenderName_Txt, true);
					}
					else
					{
						Singleton<ChatRoomSys>.Inst.otherManID = 0u;
						Singleton<ChatRoomSys>.Inst.SendWarriorChatMSG(this.curChannael, Singleton<ChatRoomSys>.Inst.otherManID, warIdx, Singleton<ChatRoomSys>.Inst.SenderName_Txt, true);
					}
					this.ClearInputMSG();
				});
				unit[j].Name.gameObject.SetActive(true);
				unit[j].Name.text = GText.ColorText(GText.Get(tempSWarriorType.Name), GFunction.GetWarColorLv(tempSWarriorType.Rarity));
			}
		}
	}

	/// <summary>
	/// Draws item cells, five per row, from ChatRoomSys.itemAy, which RefreshPostBoxCell fills for
	/// the current page. Each button sends the bag item found by the entry's RealIdx, using the
	/// same channel 5 rule as the warrior cells. Equip pages add a grow-level label when GrowLv is
	/// above 0. Piece pages add a fixed overlay sprite, and Item pages add an overlay chosen by
	/// Kind.
	/// </summary>
	public void ShowItemCell(int count, ref PostBoxUnit.SPostBoxUnit[] unit, ChatRoomSys.EChatroom_PostBox curPost)
	{
		Singleton<ChatRoomSys>.Inst.SenderName_Txt = this.inputNameField.text;
		ushort realIdx = 0;
		int idx = 0;
		for (int i = 0; i < unit.Length; i++)
		{
			idx = count * unit.Length + i;
			if (idx >= Singleton<ChatRoomSys>.Inst.itemAy.Length)
			{
				unit[i].ShowCell(false);
			}
			else
			{
				unit[i].BtnPostBox.gameObject.SetActive(true);
				realIdx = Singleton<ChatRoomSys>.Inst.itemAy[idx].RealIdx;
				// Looked up once per draw and captured by the click closure below.
				sSaveItem item = Singleton<GPlayerData>.Inst.GetBagItem(realIdx);
				unit[i].BtnPostBox.onClick.RemoveAllListeners();
				unit[i].BtnPostBox.onClick.AddListener(delegate
				{
					Singleton<ChatRoomSys>.Inst.SenderName_Txt = this.inputNameField.text;
					if (this.curChannael == 5)
					{
						if (string.IsNullOrEmpty(Singleton<ChatRoomSys>.Inst.SenderName_Txt) && 
						    !Singleton<ChatRoomSys>.Inst.mHasGetOtherManSimpleInfoDic.ContainsKey(Singleton<ChatRoomSys>.Inst.otherManID))
						{
							Singleton<ChatRoomSys>.Inst.GetFirstPrivateInfo(Singleton<ChatRoomSys>.Inst.otherManID);
						}
						Singleton<ChatRoomSys>.Inst.SendItemChatMSG(this.curChannael, Singleton<ChatRoomSys>.Inst.otherManID, item, Singleton<ChatRoomSys>.Inst.SenderName_Txt, true);
					}
					else
					{
						Singleton<ChatRoomSys>.Inst.otherManID = 0u;
						Singleton<ChatRoomSys>.Inst.SendItemChatMSG(this.curChannael, Singleton<ChatRoomSys>.Inst.otherManID, item, Singleton<ChatRoomSys>.Inst.SenderName_Txt, true);
					}
					this.ClearInputMSG();
				});
				unit[i].Icon.gameObject.SetActive(true);
				unit[i].Icon.overrideSprite = GFunction.GetItemIcon(Singleton<ChatRoomSys>.Inst.itemAy[idx].ID);
				switch (curPost)
				{
				case ChatRoomSys.EChatroom_PostBox.Equip:
				{
					sItemType itemType = Singleton<GData>.Inst.GetItemType(Singleton<ChatRoomSys>.Inst.itemAy[idx].ID);
					unit[i].ColorLv.gameObject.SetActive(true);
					unit[i].ColorLv.overrideSprite = GFunction.GetColorLvIcon((byte)Singleton<ChatRoomSys>.Inst.itemAy[idx].ColorLv);
					unit[i].Name.gameObject.SetActive(true);
					unit[i].Name.text = GColor.FormatStringColor(GColor.GetColorLv((int)Singleton<ChatRoomSys>.Inst.itemAy[idx].ColorLv), GText.Get(itemType.Name));
					if (Singleton<ChatRoomSys>.Inst.itemAy[idx].GrowLv > 0)
					{
						unit[i].StrengthenLv.gameObject.SetActive(true);
						unit[i].StrengthenLv.text = Singleton<ItemSys>.Inst.SetGrowLvStr(Singleton<ChatRoomSys>.Inst.itemAy[idx].Kind, Singleton<ChatRoomSys>.Inst.itemAy[idx].GrowLv);
					}
					break;
				}
				case ChatRoomSys.EChatroom_PostBox.Piece:
					unit[i].MuitlImage.gameObject.SetActive(true);
					unit[i].MuitlImage.overrideSprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk200");
					unit[i].ColorLv.gameObject.SetActive(true);
					unit[i].ColorLv.overrideSprite = GFunction.GetColorLvIcon((byte)Singleton<ChatRoomSys>.Inst.itemAy[idx].ColorLv);
					unit[i].Name.gameObject.SetActive(true);
					unit[i].Name.text = GColor.FormatStringColor(GColor.GetColorLv((int)Singleton<ChatRoomSys>.Inst.itemAy[idx].ColorLv), Singleton<ChatRoomSys>.Inst.itemAy[idx].Name);
					break;
				case ChatRoomSys.EChatroom_PostBox.Item:
					this.SetItemMuitlImage(Singleton<ChatRoomSys>.Inst.itemAy[idx].Kind, ref unit[i]);
					unit[i].ColorLv.gameObject.SetActive(true);
					unit[i].ColorLv.overrideSprite = GFunction.GetColorLvIcon((byte)Singleton<ChatRoomSys>.Inst.itemAy[idx].ColorLv);
					unit[i].Name.gameObject.SetActive(true);
					unit[i].Name.text = GColor.FormatStringColor(GColor.GetColorLv((int)Singleton<ChatRoomSys>.Inst.itemAy[idx].ColorLv), Singleton<ChatRoomSys>.Inst.itemAy[idx].Name);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Shows an overlay sprite for two Kind values, each with its own size, and hides the overlay
	/// for any other kind.
	/// </summary>
	public void SetItemMuitlImage(byte MuitlKind, ref PostBoxUnit.SPostBoxUnit unit)
	{
		if (MuitlKind == 116)
		{
			unit.MuitlImage.gameObject.SetActive(true);
			unit.MuitlImage.overrideSprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk200");
			unit.MuitlImage.GetComponent<UnityEngine.RectTransform>().sizeDelta = new UnityEngine.Vector2(35f, 35f);
		}
		else if (MuitlKind == 154)
		{
			unit.MuitlImage.gameObject.SetActive(true);
			unit.MuitlImage.overrideSprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk198");
			unit.MuitlImage.GetComponent<UnityEngine.RectTransform>().sizeDelta = new UnityEngine.Vector2(32f, 32f);
		}
		else
		{
			unit.MuitlImage.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Emoticon grid row; the only guard is against a negative row index.
	/// </summary>
	public void UpdateUnit(int count, ref PicBoxUnit.SPicBoxUnit[] unit)
	{
		if (count < 0)
		{
			return;
		}
		this.ShowPICCell(count, ref unit);
	}

	/// <summary>
	/// Numbers emoticons starting from 1: row count with n cells covers count*n+1 to count*n+n.
	/// With the seven-per-row layout from RefreshPicBoxCell, row 0 shows 1 to 7 and row 2 shows 15
	/// to 21. The number picks the sprite through GConst.EMO_ICON_STR and is also what the button
	/// posts.
	/// </summary>
	public void ShowPICCell(int count, ref PicBoxUnit.SPicBoxUnit[] unit)
	{
		int index = 0;
		for (int i = 1; i <= unit.Length; i++)
		{
			index = count * unit.Length + i;
			unit[i - 1].Icon.overrideSprite = MonoSingleton<UGUIManager>.Inst.GetSprite(string.Format(GConst.EMO_ICON_STR, index));
			GFunction.SetButtonListen(ref unit[i - 1].BtnPicBox, new System.Action<int>(this.PostIconToInput), index);
		}
	}

	/// <summary>
	/// Appends '#' plus the number padded to two digits, so 7 becomes #07 and 15 becomes #15. It
	/// appends to both the real input field and its TextPic display label, keeping the two in step.
	/// </summary>
	public void PostIconToInput(int picID)
	{
		string text = string.Format("#{0:00}", picID);
		this.inputMSGField.text += text;
		this.lblInputMSGFieldTxt.text += text;
	}

	/// <summary>
	/// Draws a system row from mChatRoomInfo, which UpdateUnit has just loaded. Text is set only
	/// for channel 6 messages. When there is a sender name, the line reads the name in brackets
	/// followed by the message.
	/// </summary>
	public void ShowUnit(bool isShow, SystemMSGUnit.SSystemMSGUnit unit, int count)
	{
		unit.PnlSystem.SetActive(isShow);
		unit.LblSystem.gameObject.SetActive(isShow);
		if (isShow && Singleton<ChatRoomSys>.Inst.mChatRoomInfo.channel == 6)
		{
			unit.LblSystem.color = GColor.Game_Color_78;
			unit.PnlSystem.gameObject.SetActive(true);
			if (!string.IsNullOrEmpty(Singleton<ChatRoomSys>.Inst.mChatRoomInfo.senderSimpleInfo.Name))
			{
				unit.LblSystem.text = "[" + GText.GetRealString(Singleton<ChatRoomSys>.Inst.mChatRoomInfo.senderSimpleInfo.Name) + "] " + Singleton<ChatRoomSys>.Inst.mChatRoomInfo.chatMSG;
			}
			else
			{
				unit.LblSystem.text = Singleton<ChatRoomSys>.Inst.mChatRoomInfo.chatMSG;
			}
		}
	}

	/// <summary>
	/// Recording-bar animation: the fill starts at 1 and falls linearly to 0.4 over one second,
	/// restarting for the given number of loops. SetRecordTxt asks for 10 loops, matching the
	/// ten-second countdown. On completion the whole sequence is killed and nulled and the bar is
	/// emptied, so recUISequence must hold a sequence again before the next call.
	/// </summary>
	public void SetWavePicEffect(UnityEngine.UI.Image icon, int loop)
	{
		icon.fillAmount = 1f;
		this.recUISequence.Insert(0f, DG.Tweening.DOTween.To(() => icon.fillAmount, delegate(float value)
		{
			icon.fillAmount = value;
		}, 0.4f, 1f).SetEase(DG.Tweening.Ease.Linear).SetLoops(loop, DG.Tweening.LoopType.Restart).OnComplete(delegate
		{
			this.recUISequence.Kill(false);
			this.recUISequence = null;
			icon.fillAmount = 0f;
		}));
	}

	/// <summary>
	/// Blink of the playback icon for a new voice message. The getter reads the raw fill but the
	/// setter writes one minus the tween value. Starting from 0 and tweening toward 0.1, the icon
	/// therefore shows 1 falling to 0.9, with InOutBack overshoot. The tween is inserted at count
	/// seconds, so row 3 starts three seconds into the sequence. Completion kills and nulls
	/// playWaveUISequence and leaves the icon full.
	/// </summary>
	public void SetWaveChatMSGPicEffect(UnityEngine.UI.Image icon, int loop, int count)
	{
		icon.fillAmount = 0f;
		this.playWaveUISequence.Insert(count, DG.Tweening.DOTween.To(() => icon.fillAmount, delegate(float value)
		{
			icon.fillAmount = 1f - value;
		}, 0.1f, 0.8f).SetEase(DG.Tweening.Ease.InOutBack).SetLoops(loop, DG.Tweening.LoopType.Restart).OnComplete(delegate
		{
			this.playWaveUISequence.Kill(false);
			this.playWaveUISequence = null;
			icon.fillAmount = 1f;
		}));
	}

	/// <summary>
	/// Draws one chat bubble from mChatRoomInfo. The shared parts follow isShow. When shown, the
	/// optional parts are reset first, because each message kind turns on only what it needs. Voice
	/// adds a play button. Item and warrior links add a colored, outlined label and an info button.
	/// Auction, faction and invite add an info button bound to the matching Open method with the
	/// row index. The sender line, avatar, time and VIP label follow, and SetChatItemForm lays the
	/// bubble out.
	/// </summary>
	public void ShowUnit(bool isShow, ChatUnit.SChatUnit unit, int count)
	{
		unit.ChatObj.SetActive(isShow);
		unit.Btn.gameObject.SetActive(isShow);
		unit.LblContent.gameObject.SetActive(isShow);
		unit.LblName.gameObject.SetActive(isShow);
		unit.SpriteIcon.gameObject.SetActive(isShow);
		unit.SpriteChatBG.gameObject.SetActive(isShow);
		unit.BtnIcon.gameObject.SetActive(isShow);
		if (isShow)
		{
			unit.LblContent.gameObject.SetActive(true);
			unit.SpriteChatBG.gameObject.SetActive(true);
			unit.BtnPlaySound.gameObject.SetActive(false);
			unit.LblContent.text = string.Empty;
			unit.BtnItemInfo.gameObject.SetActive(false);
			unit.SpriteChoose.gameObject.SetActive(false);
			unit.LblContent.color = GColor.BubbleBrown;
			unit.LblContent.GetComponent<UnityEngine.UI.Outline>().enabled = false;
			// The kind byte is read as EMessageKind. Kinds not listed keep the empty text set
			// above.
			switch ((EMessageKind)Singleton<ChatRoomSys>.Inst.mChatRoomInfo.kind)
			{
			case EMessageKind.Text:
				// GetPicStr is applied to typed text and faction notices; the other kinds show
				// chatMSG unchanged.
				unit.LblContent.text = Singleton<ChatRoomSys>.Inst.GetPicStr(Singleton<ChatRoomSys>.Inst.mChatRoomInfo.chatMSG);
				break;
			case EMessageKind.Audio:
				unit.LblContent.text = Singleton<ChatRoomSys>.Inst.mChatRoomInfo.chatMSG;
				unit.BtnPlaySound.gameObject.SetActive(true);
				unit.BtnPlaySound.onClick.RemoveAllListeners();
				unit.SpriteSoundIcon.fillAmount = 1f;
			{
				// Local copy of the row, used by the click handler below.
				ChatUnit.SChatUnit tmpUnit = unit;
				// A click plays the clip: it marks the message read, hides the new marker and
				// starts PlaySound. PlaySound looks the row up again by its index in the current
				// channel's list.
				unit.BtnPlaySound.onClick.AddListener(delegate
				{
					this.tmpSource = tmpUnit.AudioSourcePlaySound;
					Singleton<ChatRoomSys>.Inst.SetReadWaveMsg(Singleton<ChatRoomSys>.Inst.mChatRoomInfo, count);
					tmpUnit.SpriteNewSound.gameObject.SetActive(false);
					CoroutineMgr.StartCoroutineEx(this.PlaySound(count));
				});
				// New unread voice messages blink for three loops and show the new marker.
				if (Singleton<ChatRoomSys>.Inst.mChatRoomInfo.isNewWaveMsg)
				{
					this.SetWaveChatMSGPicEffect(unit.SpriteSoundIcon, 3, count);
					unit.SpriteNewSound.gameObject.SetActive(true);
				}
				else
				{
					unit.SpriteNewSound.gameObject.SetActive(false);
				}
				// Auto-play: in the merged channel with the first play toggle on, a new voice
				// message is marked read and played as soon as it is drawn.
				if (this.curChannael == 100 && this.togglePlayChamnnelAy[0].isOn && 
				    Singleton<ChatRoomSys>.Inst.mChatRoomInfo.isNewWaveMsg)
				{
					this.tmpSource = unit.AudioSourcePlaySound;
					Singleton<ChatRoomSys>.Inst.SetReadWaveMsg(Singleton<ChatRoomSys>.Inst.mChatRoomInfo, count);
					unit.SpriteNewSound.gameObject.SetActive(false);
					CoroutineMgr.StartCoroutineEx(this.PlaySound(count));
				}
				// The source stays disabled here; playback goes through ChatRoomSys.PlaySound.
				unit.AudioSourcePlaySound.enabled = false;
				// The duration on the button comes from the clip length through
				// WaveManager.GetRecSec, stored in the static WaveManager.RecSec.
				WaveManager.RecSec = WaveManager.GetRecSec(Singleton<ChatRoomSys>.Inst.mChatRoomInfo.audioLen);
				unit.LblPlaySound.text = string.Format(GText.Get(21659u), WaveManager.RecSec);
				break;
			}
			case EMessageKind.ItemHint:
				unit.LblContent.color = GColor.GetColorLv((int)Singleton<GData>.Inst.GetItemType(Singleton<ChatRoomSys>.Inst.mChatRoomInfo.itemData.ID).ColorLv);
				unit.LblContent.text = Singleton<ChatRoomSys>.Inst.mChatRoomInfo.chatMSG;
				unit.LblContent.GetComponent<UnityEngine.UI.Outline>().enabled = true;
				unit.BtnItemInfo.gameObject.SetActive(true);
				GFunction.SetButtonListen(ref unit.BtnItemInfo, new System.Action<int>(this.OpenItemHint), count);
				break;
			case EMessageKind.Auction:
				unit.LblContent.text = Singleton<ChatRoomSys>.Inst.mChatRoomInfo.chatMSG;
				unit.BtnItemInfo.gameObject.SetActive(true);
				GFunction.SetButtonListen(ref unit.BtnItemInfo, new System.Action<int>(this.OpenAuction), count);
				break;
			case EMessageKind.WarriorInfo:
			{
				sWarriorType warriorData = Singleton<GData>.Inst.GetWarriorData(Singleton<ChatRoomSys>.Inst.mChatRoomInfo.warShowInfo.SaveMan.ID);
				unit.LblContent.color = GFunction.GetWarColorLv(warriorData.Rarity);
				unit.LblContent.text = Singleton<ChatRoomSys>.Inst.mChatRoomInfo.chatMSG;
				unit.LblContent.GetComponent<UnityEngine.UI.Outline>().enabled = true;
				unit.BtnItemInfo.gameObject.SetActive(true);
				GFunction.SetButtonListen(ref unit.BtnItemInfo, new System.Action<int>(this.OpenWarriorInfo), count);
				break;
			}
			case EMessageKind.Faction:
				unit.LblContent.text = Singleton<ChatRoomSys>.Inst.GetPicStr(Singleton<ChatRoomSys>.Inst.mChatRoomInfo.chatMSG);
				unit.BtnItemInfo.gameObject.SetActive(true);
				GFunction.SetButtonListen(ref unit.BtnItemInfo, new System.Action<int>(this.OpenFaction), count);
				break;
			case EMessageKind.InviteTeam:
				unit.LblContent.text = Singleton<ChatRoomSys>.Inst.GetPicStr(Singleton<ChatRoomSys>.Inst.mChatRoomInfo.chatMSG);
				unit.BtnItemInfo.gameObject.SetActive(true);
				GFunction.SetButtonListen(ref unit.BtnItemInfo, new System.Action<int>(this.OpenInviteTeam), count);
				break;
			}
			string realString = GText.GetRealString(Singleton<ChatRoomSys>.Inst.mChatRoomInfo.senderSimpleInfo.Name);
			// In the merged channel, the channel tag sits before the name for the player's own
			// messages and after it for others. Single channels show only the camp-colored name.
			if (this.curChannael == 100)
			{
				if (Singleton<ChatRoomSys>.Inst.mChatRoomInfo.senderSimpleInfo.ManID == Singleton<GPlayerData>.Inst.ManID)
				{
					unit.LblName.text = GFunction.GetColorChannelName(Singleton<ChatRoomSys>.Inst.mChatRoomInfo.channel) + GFunction.GetColorCampKindName(Singleton<ChatRoomSys>.Inst.mChatRoomInfo.senderSimpleInfo.CampKind, realString, true);
				}
				else
				{
					unit.LblName.text = GFunction.GetColorCampKindName(Singleton<ChatRoomSys>.Inst.mChatRoomInfo.senderSimpleInfo.CampKind, realString, true) + GFunction.GetColorChannelName(Singleton<ChatRoomSys>.Inst.mChatRoomInfo.channel);
				}
			}
			else
			{
				unit.LblName.text = GFunction.GetColorCampKindName(Singleton<ChatRoomSys>.Inst.mChatRoomInfo.senderSimpleInfo.CampKind, realString, true);
			}
			// Avatar rules: private-channel messages hide the avatar button. Otherwise a missing
			// WarriorID is replaced by Sex + 1 with evolution level 1, so Sex 0 gives icon 1 and
			// Sex 1 gives icon 2. The replacement is written back into mChatRoomInfo.
			if (this.curChannael != 100)
			{
				if (Singleton<ChatRoomSys>.Inst.mChatRoomInfo.channel == 5)
				{
					unit.BtnIcon.gameObject.SetActive(false);
				}
				else
				{
					unit.SpriteChatBG.gameObject.SetActive(this.isShowUnit);
					if (Singleton<ChatRoomSys>.Inst.mChatRoomInfo.senderSimpleInfo.WarriorID == 0)
					{
						Singleton<ChatRoomSys>.Inst.mChatRoomInfo.senderSimpleInfo.WarriorID = (ushort)(Singleton<ChatRoomSys>.Inst.mChatRoomInfo.senderSimpleInfo.Sex + 1);
						Singleton<ChatRoomSys>.Inst.mChatRoomInfo.senderSimpleInfo.EvoLevel = 1;
					}
					unit.SpriteIcon.overrideSprite = GFunction.GetWarriorIcon(Singleton<ChatRoomSys>.Inst.mChatRoomInfo.senderSimpleInfo.WarriorID, (int)Singleton<ChatRoomSys>.Inst.mChatRoomInfo.senderSimpleInfo.EvoLevel);
				}
			}
			else
			{
				unit.SpriteChatBG.gameObject.SetActive(this.isShowUnit);
				if (Singleton<ChatRoomSys>.Inst.mChatRoomInfo.senderSimpleInfo.WarriorID == 0)
				{
					Singleton<ChatRoomSys>.Inst.mChatRoomInfo.senderSimpleInfo.WarriorID = (ushort)(Singleton<ChatRoomSys>.Inst.mChatRoomInfo.senderSimpleInfo.Sex + 1);
					Singleton<ChatRoomSys>.Inst.mChatRoomInfo.senderSimpleInfo.EvoLevel = 1;
				}
				unit.SpriteIcon.overrideSprite = GFunction.GetWarriorIcon(Singleton<ChatRoomSys>.Inst.mChatRoomInfo.senderSimpleInfo.WarriorID, (int)Singleton<ChatRoomSys>.Inst.mChatRoomInfo.senderSimpleInfo.EvoLevel);
			}
			unit.LblTime.text = Singleton<ChatRoomSys>.Inst.mChatRoomInfo.GetMSGTime.ToString("HH:mm:ss");
			GFunction.SetVipNameColor(Singleton<ChatRoomSys>.Inst.mChatRoomInfo.senderSimpleInfo.VIPLV, unit.LblVIPLV);
			if (Singleton<ChatRoomSys>.Inst.mChatRoomInfo.senderSimpleInfo.VIPLV > 0)
			{
				unit.LblVIPLV.text = "VIP" + Singleton<ChatRoomSys>.Inst.mChatRoomInfo.senderSimpleInfo.VIPLV.ToString();
			}
			else
			{
				unit.LblVIPLV.text = string.Empty;
			}
			// Channel 6 rows in this list show no content, bubble, avatar, time or highlight.
			if (Singleton<ChatRoomSys>.Inst.mChatRoomInfo.channel == 6)
			{
				unit.LblContent.gameObject.SetActive(false);
				unit.SpriteChatBG.gameObject.SetActive(false);
				unit.BtnIcon.gameObject.SetActive(false);
				unit.LblTime.gameObject.SetActive(false);
				unit.SpriteChoose.gameObject.SetActive(false);
			}
			this.SetChatItemForm(ref unit, unit.LblContent.text.Length);
			// The avatar button passes the row index to ChatRoomSys.GetFriendInfo.
			GFunction.SetButtonListen(ref unit.BtnIcon, new System.Action<int>(Singleton<ChatRoomSys>.Inst.GetFriendInfo), count);
		}
	}

	/// <summary>
	/// Follows a team-invite link. It takes the row from the merged list in channel 100, or from
	/// the current channel's list otherwise. The player's own invites are ignored. The sender is
	/// stored as otherManID, and TeamMemberSys is asked to locate that leader by id and name.
	/// inviteMode 1 and any other value make the same call.
	/// </summary>
	public void OpenInviteTeam(int count)
	{
		if (this.curChannael == 100)
		{
			byte inviteMode = Singleton<ChatRoomSys>.Inst.mAllChannelList[count].inviteMode;
			if (Singleton<ChatRoomSys>.Inst.mAllChannelList[count].SenderID == Singleton<GPlayerData>.Inst.ManID)
			{
				return;
			}
			Singleton<ChatRoomSys>.Inst.otherManID = Singleton<ChatRoomSys>.Inst.mAllChannelList[count].SenderID;
			if (inviteMode == 1)
			{
				TeamMemberSys teamSys = Singleton<TeamMemberSys>.Inst;
				uint otherManID = Singleton<ChatRoomSys>.Inst.otherManID;
				sChatRoomInfo info = Singleton<ChatRoomSys>.Inst.mAllChannelList[count];
				teamSys.SearchTeamLeaderScene(otherManID, info.senderSimpleInfo.Name);
			}
			else
			{
				TeamMemberSys teamSys = Singleton<TeamMemberSys>.Inst;
				uint otherManID = Singleton<ChatRoomSys>.Inst.otherManID;
				sChatRoomInfo info = Singleton<ChatRoomSys>.Inst.mAllChannelList[count];
				teamSys.SearchTeamLeaderScene(otherManID, info.senderSimpleInfo.Name);
			}
		}
		else
		{
			// Channel guard used by each Open method and by PlaySound: a channel number above the
			// count of channel lists returns without acting.
			if (this.curChannael > Singleton<ChatRoomSys>.Inst.mChatRoomInfoListAy.Length)
			{
				return;
			}
			byte inviteMode = Singleton<ChatRoomSys>.Inst.mChatRoomInfoListAy[(int)this.curChannael][count].inviteMode;
			if (Singleton<ChatRoomSys>.Inst.mChatRoomInfoListAy[(int)this.curChannael][count].SenderID == Singleton<GPlayerData>.Inst.ManID)
			{
				return;
			}
			Singleton<ChatRoomSys>.Inst.otherManID = Singleton<ChatRoomSys>.Inst.mChatRoomInfoListAy[(int)this.curChannael][count].SenderID;
			if (inviteMode == 1)
			{
				TeamMemberSys teamSys = Singleton<TeamMemberSys>.Inst;
				uint otherManID = Singleton<ChatRoomSys>.Inst.otherManID;
				sChatRoomInfo info = Singleton<ChatRoomSys>.Inst.mChatRoomInfoListAy[(int)this.curChannael][count];
				teamSys.SearchTeamLeaderScene(otherManID, info.senderSimpleInfo.Name);
			}
			else
			{
				TeamMemberSys teamSys = Singleton<TeamMemberSys>.Inst;
				uint otherManID = Singleton<ChatRoomSys>.Inst.otherManID;
				sChatRoomInfo info = Singleton<ChatRoomSys>.Inst.mChatRoomInfoListAy[(int)this.curChannael][count];
				teamSys.SearchTeamLeaderScene(otherManID, info.senderSimpleInfo.Name);
			}
		}
	}

	/// <summary>
	/// Faction link. A factionID of 0 does nothing; otherwise the id is sent as text to
	/// FactionSys.SendInquiryFaction with mode 1.
	/// </summary>
	public void OpenFaction(int count)
	{
		if (this.curChannael == 100)
		{
			int factionID = Singleton<ChatRoomSys>.Inst.mAllChannelList[count].factionID;
			if (factionID == 0)
			{
				return;
			}
			Singleton<FactionSys>.Inst.SendInquiryFaction(1, factionID.ToString());
		}
		else
		{
			if (this.curChannael > Singleton<ChatRoomSys>.Inst.mChatRoomInfoListAy.Length)
			{
				return;
			}
			int factionID = Singleton<ChatRoomSys>.Inst.mChatRoomInfoListAy[(int)this.curChannael][count].factionID;
			if (factionID == 0)
			{
				return;
			}
			Singleton<FactionSys>.Inst.SendInquiryFaction(1, factionID.ToString());
		}
	}

	/// <summary>
	/// Item link: opens the item hint for the row's saved item, taken from the merged list in
	/// channel 100 or from the channel's own list.
	/// </summary>
	public void OpenItemHint(int count)
	{
		if (this.curChannael == 100)
		{
			sSaveItem itemData = Singleton<ChatRoomSys>.Inst.mAllChannelList[count].itemData;
			GFunction.ItemHint(itemData);
		}
		else
		{
			if (this.curChannael > Singleton<ChatRoomSys>.Inst.mChatRoomInfoListAy.Length)
			{
				return;
			}
			sSaveItem itemData = Singleton<ChatRoomSys>.Inst.mChatRoomInfoListAy[(int)this.curChannael][count].itemData;
			GFunction.ItemHint(itemData);
		}
	}

	/// <summary>
	/// Auction link. While in battle it is refused with a hint; otherwise it opens the auction UI
	/// on the Fair page with the row's data.
	/// </summary>
	public void OpenAuction(int count)
	{
		if (MonoSingleton<BattleSys>.Inst.IsInBattle)
		{
			Singleton<GMessage>.Inst.ShowMessage(EMessageType.Hint, GText.Get(38316u));
			return;
		}
		if (this.curChannael == 100)
		{
			sAuctionData auctionData = Singleton<ChatRoomSys>.Inst.mAllChannelList[count].AuctionData;
			Singleton<AuctionSys>.Inst.OpenUI(AuctionSys.eAuction.Fair, auctionData);
		}
		else
		{
			if (this.curChannael > Singleton<ChatRoomSys>.Inst.mChatRoomInfoListAy.Length)
			{
				return;
			}
			sAuctionData auctionData = Singleton<ChatRoomSys>.Inst.mChatRoomInfoListAy[(int)this.curChannael][count].AuctionData;
			Singleton<AuctionSys>.Inst.OpenUI(AuctionSys.eAuction.Fair, auctionData);
		}
	}

	/// <summary>
	/// Warrior link: opens the simple warrior view for the row's warShowInfo.
	/// </summary>
	public void OpenWarriorInfo(int count)
	{
		if (this.curChannael == 100)
		{
			sWarShowInfo warShowInfo = Singleton<ChatRoomSys>.Inst.mAllChannelList[count].warShowInfo;
			GFunction.OpenSimpleWarriorUI(warShowInfo);
		}
		else
		{
			if (this.curChannael > Singleton<ChatRoomSys>.Inst.mChatRoomInfoListAy.Length)
			{
				return;
			}
			sWarShowInfo warShowInfo = Singleton<ChatRoomSys>.Inst.mChatRoomInfoListAy[(int)this.curChannael][count].warShowInfo;
			GFunction.OpenSimpleWarriorUI(warShowInfo);
		}
	}

	/// <summary>
	/// Coroutine for voice playback. It reads the file name and sender of row count from the list
	/// the current channel uses and waits for ChatRoomSys.LoadSound to finish. It then plays
	/// ChatRoomSys.Mp3Info through tmpSource. tmpSource must be set before this starts, as both
	/// callers in ShowUnit do.
	/// </summary>
	public System.Collections.IEnumerator PlaySound(int count)
	{
		string audioName = string.Empty;
		if (this.curChannael == 100)
		{
			audioName = Singleton<ChatRoomSys>.Inst.mAllChannelList[count].audioFileNameStr;
			uint manId = Singleton<ChatRoomSys>.Inst.mAllChannelList[count].SenderID;
			yield return CoroutineMgr.StartCoroutineEx(Singleton<ChatRoomSys>.Inst.LoadSound(audioName, manId)).coroutine;
			Singleton<ChatRoomSys>.Inst.PlaySound(ChatRoomSys.Mp3Info, count, this.tmpSource);
		}
		else
		{
			if (this.curChannael > Singleton<ChatRoomSys>.Inst.mChatRoomInfoListAy.Length)
			{
				yield break;
			}
			audioName = Singleton<ChatRoomSys>.Inst.mChatRoomInfoListAy[(int)this.curChannael][count].audioFileNameStr;
			uint manId = Singleton<ChatRoomSys>.Inst.mChatRoomInfoListAy[(int)this.curChannael][count].SenderID;
			yield return CoroutineMgr.StartCoroutineEx(Singleton<ChatRoomSys>.Inst.LoadSound(audioName, manId)).coroutine;
			Singleton<ChatRoomSys>.Inst.PlaySound(ChatRoomSys.Mp3Info, count, this.tmpSource);
		}
		yield break;
	}

	/// <summary>
	/// Lays out a chat bubble for mChatRoomInfo. Rotations and alignment are rewritten on every
	/// call, so the result does not depend on what the cell showed before. Own messages get the
	/// GRAY_CHATMSG_COLOR tint and a hidden avatar button. Other senders get the 180 y-component
	/// rotation on their parts and a white tint. Width is the content label's preferred width
	/// clamped to 310..400; the content area is 40 narrower, and the divider line matches the
	/// width.
	/// </summary>
	public void SetChatItemForm(ref ChatUnit.SChatUnit unit, int len)
	{
		unit.SpriteChatBG.rectTransform.localRotation = new UnityEngine.Quaternion(0f, 0f, 0f, 0f);
		unit.LblContent.rectTransform.localRotation = new UnityEngine.Quaternion(0f, 0f, 0f, 0f);
		unit.LblTime.rectTransform.localRotation = new UnityEngine.Quaternion(0f, 0f, 0f, 0f);
		unit.LblName.rectTransform.localRotation = new UnityEngine.Quaternion(0f, 0f, 0f, 0f);
		unit.LblContent.alignment = UnityEngine.TextAnchor.MiddleLeft;
		if (Singleton<ChatRoomSys>.Inst.mChatRoomInfo.SenderID == Singleton<GPlayerData>.Inst.ManID)
		{
			unit.BtnIcon.gameObject.SetActive(false);
			unit.SpriteChatBG.rectTransform.localRotation = new UnityEngine.Quaternion(0f, 0f, 0f, 0f);
			unit.LblContent.rectTransform.localRotation = new UnityEngine.Quaternion(0f, 0f, 0f, 0f);
			unit.LblTime.rectTransform.localRotation = new UnityEngine.Quaternion(0f, 0f, 0f, 0f);
			unit.LblName.rectTransform.localRotation = new UnityEngine.Quaternion(0f, 0f, 0f, 0f);
			unit.BtnItemInfo.transform.localRotation = new UnityEngine.Quaternion(0f, 0f, 0f, 0f);
			unit.BtnPlaySound.transform.localRotation = new UnityEngine.Quaternion(0f, 0f, 0f, 0f);
			unit.SpritePlaySound.transform.localRotation = new UnityEngine.Quaternion(0f, 0f, 0f, 0f);
			unit.LblContent.alignment = UnityEngine.TextAnchor.MiddleLeft;
			unit.LblName.alignment = UnityEngine.TextAnchor.MiddleRight;
			unit.SpriteChatBG.color = UI103_ChatRoom.GRAY_CHATMSG_COLOR;
		}
		else
		{
			unit.SpriteChatBG.rectTransform.localRotation = new UnityEngine.Quaternion(0f, 180f, 0f, 0f);
			unit.LblContent.rectTransform.localRotation = new UnityEngine.Quaternion(0f, 180f, 0f, 0f);
			unit.LblTime.rectTransform.localRotation = new UnityEngine.Quaternion(0f, 180f, 0f, 0f);
			unit.LblName.rectTransform.localRotation = new UnityEngine.Quaternion(0f, 180f, 0f, 0f);
			unit.BtnItemInfo.transform.localRotation = new UnityEngine.Quaternion(0f, 180f, 0f, 0f);
			unit.BtnPlaySound.transform.localRotation = new UnityEngine.Quaternion(0f, 180f, 0f, 0f);
			unit.SpritePlaySound.transform.localRotation = new UnityEngine.Quaternion(0f, 180f, 0f, 0f);
			unit.LblContent.alignment = UnityEngine.TextAnchor.MiddleLeft;
			unit.LblName.alignment = UnityEngine.TextAnchor.MiddleLeft;
			unit.SpriteChatBG.color = UnityEngine.Color.white;
		}
		// Example: a preferred width of 350 stays 350, 250 becomes 310, and 520 becomes 400.
		float width = unit.LblContent.preferredWidth;
		if (width < 310f)
		{
			width = 310f;
		}
		if (width >= 400f)
		{
			width = 400f;
		}
		// The horizontal offset pushes own bubbles right and others left. Private channel at width
		// 350: own (-350+410)/2+100 = 130, others (350-410)/2-75 = -105. Other channels at width
		// 350: own (-350+590)/2 = 120, others (350-590)/2 = -120.
		if (this.curChannael == 5)
		{
			if (Singleton<ChatRoomSys>.Inst.mChatRoomInfo.SenderID == Singleton<GPlayerData>.Inst.ManID)
			{
				unit.PnlChat.transform.localPosition = new UnityEngine.Vector3((-width + 410f) / 2f + 100f, -10f, 0f);
			}
			else
			{
				unit.PnlChat.transform.localPosition = new UnityEngine.Vector3((width - 410f) / 2f - 75f, -10f, 0f);
			}
		}
		else if (Singleton<ChatRoomSys>.Inst.mChatRoomInfo.SenderID == Singleton<GPlayerData>.Inst.ManID)
		{
			unit.PnlChat.transform.localPosition = new UnityEngine.Vector3((-width + 590f) / 2f, -10f, 0f);
		}
		else
		{
			unit.PnlChat.transform.localPosition = new UnityEngine.Vector3((width - 590f) / 2f, -10f, 0f);
		}
		unit.SpriteChatBG.rectTransform.sizeDelta = new UnityEngine.Vector2(width, 80f);
		unit.SpriteLine.rectTransform.sizeDelta = new UnityEngine.Vector2(width, 3f);
		unit.LblContent.rectTransform.sizeDelta = new UnityEngine.Vector2(width - 40f, 40f);
	}

	/// <summary>
	/// Shows or hides the row's info panel together with the window-level close and block
	/// backgrounds. When shown, the close background is bound to ClosePnlPrivateInfo.
	/// </summary>
	public void ShowPnlPrivateInfo(bool isShow, ref PrivateChatUnit.SPrivateChatUnit unit)
	{
		unit.PnlPrivateInfo.gameObject.SetActive(isShow);
		this.spriteClosePrivateInfoBG.gameObject.SetActive(isShow);
		this.spriteBlockPrivateInfoBG.gameObject.SetActive(isShow);
		if (isShow)
		{
			GFunction.SetButtonListen(ref this.spriteClosePrivateInfoBG, new System.Action(this.ClosePnlPrivateInfo));
		}
	}

	/// <summary>
	/// Clears the info-panel flag and hides its backgrounds, then refreshes every list so the rows
	/// redraw without the panel.
	/// </summary>
	public void ClosePnlPrivateInfo()
	{
		this.showPnlInfo = false;
		this.spriteClosePrivateInfoBG.gameObject.SetActive(this.showPnlInfo);
		this.spriteBlockPrivateInfoBG.gameObject.SetActive(this.showPnlInfo);
		this.RefreshCell();
	}

	/// <summary>
	/// Fills one row of the private-conversation list, but only while that panel is visible. A
	/// person count of zero hides the row. With exactly one conversation and nothing picked yet,
	/// that conversation becomes selected at index 0.
	/// </summary>
	public void UpdateUnit(int count, ref PrivateChatUnit.SPrivateChatUnit unit)
	{
		if (count < 0)
		{
			return;
		}
		if (!this.pnlPrivate.activeInHierarchy)
		{
			return;
		}
		this.isShowUnit = true;
		this.num = Singleton<ChatRoomSys>.Inst.GetPrivatePersonCount();
		if (this.num <= 0)
		{
			this.isShowUnit = false;
			this.ShowPrivateUnit(this.isShowUnit, unit, count);
			return;
		}
		if (this.num == 1 && this.curPersonIndex == 255)
		{
			this.curPersonIndex = 0;
			Singleton<ChatRoomSys>.Inst.selPersonIndex = 0;
		}
		if (Singleton<ChatRoomSys>.Inst.otherManIDList.Count > 0)
		{
			this.ShowPrivateUnit(this.isShowUnit, unit, count);
		}
	}

	/// <summary>
	/// Returns the cached simple info for checkid when mHasGetOtherManSimpleInfoDic holds it;
	/// otherwise returns the passed info unchanged.
	/// </summary>
	public sSimpleInfo CheckPrivateInfo(uint checkid, sSimpleInfo info)
	{
		if (Singleton<ChatRoomSys>.Inst.mHasGetOtherManSimpleInfoDic.ContainsKey(checkid))
		{
			Singleton<ChatRoomSys>.Inst.mHasGetOtherManSimpleInfoDic.TryGetValue(checkid, out info);
		}
		return info;
	}

	/// <summary>
	/// Reconfigures the panel for the current channel and redraws it. The system channel turns off
	/// drag raycasts on spriteDragPanel and hides the input bar. The private channel shows the
	/// input with the name field, plus the conversation list. Then the channel label and its color,
	/// the red dots and the sound-mode buttons are updated, and all lists are refreshed.
	/// </summary>
	public void RefreshChannel()
	{
		if (!this.pnlChatUI.gameObject.activeInHierarchy)
		{
			return;
		}
		this.spriteDragPanel.raycastTarget = true;
		// curChannael is compared as an EMessageType here, so the channel numbers and those enum
		// values must line up.
		EMessageType channelType = (EMessageType)this.curChannael;
		if (channelType != EMessageType.System)
		{
			if (channelType != EMessageType.Private)
			{
				this.ShowInput(true);
				this.ShowPrivatePnl(false);
			}
			else
			{
				this.ShowInput(true);
				this.ShowPrivatePnl(true);
				this.lblChennelTitle.text = GFunction.GetChannelName(5);
			}
		}
		else
		{
			this.spriteDragPanel.raycastTarget = false;
			this.ShowInput(false);
			this.ShowPrivatePnl(false);
			this.lblChennelTitle.text = GFunction.GetChannelName(6);
		}
		byte channel = this.curChannael;
		if (this.curChannael == 0)
		{
			channel = 1;
		}
		this.lblCurChannelTxt.text = GFunction.GetChannelName(channel);
		this.lblCurChannelTxt.color = GColor.GetColorChannel((int)channel);
		this.SetChannealRedHint(this.curChannael);
		this.SetSoundMode(ChatRoomSys.curAudioStatus);
		this.RefreshCell();
	}

	/// <summary>
	/// Resets the chat list to its first page and sizes it for the current source. The source is
	/// the merged list, the selected private conversation (an index of 255 is treated as 0), or the
	/// channel's own list. Skipped while the list is hidden.
	/// </summary>
	public void RefreshChatCell()
	{
		if (!this.ChatSCRsys.gameObject.activeInHierarchy)
		{
			return;
		}
		this.ChatSCRsys.ResetPage();
		if (this.curChannael == 100)
		{
			this.ChatSCRsys.CommonExpand(Singleton<ChatRoomSys>.Inst.mAllChannelList.Count);
			this.ChatSCRsys.RefreshData();
		}
		else if (this.curChannael == 5)
		{
			if (Singleton<ChatRoomSys>.Inst.selPersonIndex == 255)
			{
				Singleton<ChatRoomSys>.Inst.selPersonIndex = 0;
			}
			this.ChatSCRsys.CommonExpand(Singleton<ChatRoomSys>.Inst.GetPrivateInfoCount(Singleton<ChatRoomSys>.Inst.selPersonIndex));
			this.ChatSCRsys.RefreshData();
		}
		else
		{
			this.ChatSCRsys.CommonExpand(Singleton<ChatRoomSys>.Inst.GetChatRoomInfoCount((int)this.curChannael));
			this.ChatSCRsys.RefreshData();
		}
	}

	/// <summary>
	/// Refreshes the conversation list. With at least one conversation, it reloads the selected one
	/// and fills an empty name field with the counterpart's name. It then re-resolves
	/// selPersonIndex from selPersonID before sizing the list. Sending in channel 5 reads this
	/// name, so the name cleared after a send is restored here.
	/// </summary>
	public void RefresPrivateCell()
	{
		if (!this.PrivateChatSCRsys.gameObject.activeInHierarchy)
		{
			return;
		}
		int privatePersonCount = Singleton<ChatRoomSys>.Inst.GetPrivatePersonCount();
		if (privatePersonCount > 0)
		{
			if (Singleton<ChatRoomSys>.Inst.GetPrivatePersonCount() >= (int)Singleton<ChatRoomSys>.Inst.selPersonIndex)
			{
				Singleton<ChatRoomSys>.Inst.GetPrivateInfo(Singleton<ChatRoomSys>.Inst.selPersonIndex);
			}
			if (string.IsNullOrEmpty(this.inputNameField.text))
			{
				if (Singleton<ChatRoomSys>.Inst.selPersonID == 0u)
				{
					Singleton<ChatRoomSys>.Inst.selPersonID = Singleton<ChatRoomSys>.Inst.otherManID;
				}
				// Uses the last message of the selected conversation; CheckInfo picks between its
				// sender info and its receiver info.
				sSimpleInfo simpleInfo = Singleton<ChatRoomSys>.Inst.CheckInfo(Singleton<ChatRoomSys>.Inst.mPrivateChatInfoListAy[(int)Singleton<ChatRoomSys>.Inst.selPersonIndex].Last<sChatRoomInfo>().senderSimpleInfo, Singleton<ChatRoomSys>.Inst.mPrivateChatInfoListAy[(int)Singleton<ChatRoomSys>.Inst.selPersonIndex].Last<sChatRoomInfo>().geterSimpleInfo);
				this.inputNameField.text = simpleInfo.Name;
				Singleton<ChatRoomSys>.Inst.SenderName_Txt = this.inputNameField.text;
			}
			Singleton<ChatRoomSys>.Inst.selPersonIndex = Singleton<ChatRoomSys>.Inst.GetSelPersonIdx(Singleton<ChatRoomSys>.Inst.selPersonID);
			this.PrivateChatSCRsys.CommonExpand(Singleton<ChatRoomSys>.Inst.GetPrivatePersonCount());
		}
		this.PrivateChatSCRsys.RefreshData();
	}

	/// <summary>
	/// Only channel 6 resets and resizes the system list; in other channels the list is just
	/// redrawn.
	/// </summary>
	public void RefresSystemMSGCell()
	{
		if (!this.SystemMSGSCRsys.gameObject.activeInHierarchy)
		{
			return;
		}
		if (this.curChannael == 6)
		{
			this.SystemMSGSCRsys.ResetPage();
			this.SystemMSGSCRsys.CommonExpand(Singleton<ChatRoomSys>.Inst.GetChatRoomInfoCount((int)this.curChannael));
		}
		this.SystemMSGSCRsys.RefreshData();
	}

	/// <summary>
	/// Loads post-box data for the current page, then sizes the grid at five per row. The warrior
	/// page counts one less than GetWarriorCount, the same rule ShowNoInfoText uses. Item pages use
	/// the length of itemAy.
	/// </summary>
	public void RefreshPostBoxCell()
	{
		if (!this.PostBoxSCRsys.gameObject.activeInHierarchy)
		{
			return;
		}
		Singleton<ChatRoomSys>.Inst.GetPostItemData(ChatRoomSys.curPostBox);
		if (ChatRoomSys.curPostBox == ChatRoomSys.EChatroom_PostBox.Warrior)
		{
			this.PostBoxSCRsys.OneRowMuitItemExpand(5, Singleton<GPlayerData>.Inst.GetWarriorCount() - 1);
		}
		else
		{
			this.PostBoxSCRsys.OneRowMuitItemExpand(5, Singleton<ChatRoomSys>.Inst.itemAy.Length);
		}
		this.PostBoxSCRsys.RefreshData();
	}

	/// <summary>
	/// 21 emoticons in rows of seven, numbered as in ShowPICCell.
	/// </summary>
	public void RefreshPicBoxCell()
	{
		if (!this.PicBoxSCRsys.gameObject.activeInHierarchy)
		{
			return;
		}
		this.PicBoxSCRsys.OneRowMuitItemExpand(7, 21);
		this.PicBoxSCRsys.RefreshData();
	}

	/// <summary>
	/// Turns the block list on when anyone is blocked, then sizes it and shows the no-info label
	/// when the list is empty. If the list was already hidden and nobody is blocked, nothing else
	/// runs.
	/// </summary>
	public void RefreshBlockCell()
	{
		if (Singleton<ChatRoomSys>.Inst.chatSettingData.blockPersonList.Count > 0)
		{
			this.BlockSCRsys.gameObject.SetActive(true);
		}
		if (!this.BlockSCRsys.gameObject.activeInHierarchy)
		{
			return;
		}
		this.BlockSCRsys.CommonExpand(Singleton<ChatRoomSys>.Inst.chatSettingData.blockPersonList.Count);
		this.hasBlockPerson = (Singleton<ChatRoomSys>.Inst.chatSettingData.blockPersonList.Count > 0);
		this.lblSettingNoInfo.gameObject.SetActive(!this.hasBlockPerson);
		this.BlockSCRsys.RefreshData();
	}

	/// <summary>
	/// Refreshes the chat, private, system and post-box lists, each of which skips itself while
	/// hidden. The block and emoticon lists have their own refresh calls.
	/// </summary>
	public void RefreshCell()
	{
		this.RefreshChatCell();
		this.RefresPrivateCell();
		this.RefresSystemMSGCell();
		this.RefreshPostBoxCell();
	}

	/// <summary>
	/// Fills the preview bar's name and colors. Camp 1 and camp 2 get their own name colors and
	/// anything else gets white, stored in the static oriT2. Any running preview sequence is killed
	/// first. A new one then holds for SHOW_UI_SIMPLE_TIME + FADE_OUT_SIMPLE_TIME. Its OnKill
	/// restores the same colors and message label, so killing it early still leaves the bar fully
	/// visible.
	/// </summary>
	public void ShowSimplePnl(sChatRoomInfo info, UnityEngine.Color msgColor)
	{
		string realString = GText.GetRealString(info.senderSimpleInfo.Name);
		// Does nothing when the preview button reference is missing.
		if (this.btnSimpleUI != null)
		{
			this.lblChatName.text = realString;
			if (info.senderSimpleInfo.CampKind == 1)
			{
				UI103_ChatRoom.oriT2 = GColor.Game_Color_71;
			}
			else if (info.senderSimpleInfo.CampKind == 2)
			{
				UI103_ChatRoom.oriT2 = GColor.Game_Color_51;
			}
			else
			{
				UI103_ChatRoom.oriT2 = UnityEngine.Color.white;
			}
			this.lblChatName.color = UI103_ChatRoom.oriT2;
			this.spriteSimpleUIBG.color = UI103_ChatRoom.oriS1;
			this.spriteSimpleUITitleBG.color = UI103_ChatRoom.oriS2;
			this.lblChatChannel.color = GColor.GetColorChannel((int)info.channel);
			this.lblChatName.color = UI103_ChatRoom.oriT2;
			this.lblChatItem.color = msgColor;
			this.lblChatItem.gameObject.SetActive(true);
			this.btnSimpleUI.gameObject.SetActive(true);
			if (this.simpleUISequence != null)
			{
				this.simpleUISequence.Kill(false);
				this.simpleUISequence = null;
			}
			this.simpleUISequence = DG.Tweening.DOTween.Sequence().OnKill(delegate
			{
				this.spriteSimpleUIBG.color = UI103_ChatRoom.oriS1;
				this.spriteSimpleUITitleBG.color = UI103_ChatRoom.oriS2;
				this.lblChatChannel.color = GColor.GetColorChannel((int)info.channel);
				this.lblChatName.color = UI103_ChatRoom.oriT2;
				this.lblChatItem.color = msgColor;
				this.lblChatItem.gameObject.SetActive(true);
			});
			this.simpleUISequence.AppendInterval(this.SHOW_UI_SIMPLE_TIME + this.FADE_OUT_SIMPLE_TIME);
		}
	}

	/// <summary>
	/// Draws one conversation row. The dot comes from privateNewMSGAy and the avatar from the
	/// counterpart in the last message, using Sex + 1 when WarriorID is 0. The VIP label is filled,
	/// and the delete and select buttons are bound to the row index. The selected row clears its
	/// unread flag and binds the info button, unless the counterpart in its first message has ManID
	/// 0. Other rows hide their highlight and info panel.
	/// </summary>
	public void ShowPrivateUnit(bool Show, PrivateChatUnit.SPrivateChatUnit unit, int count)
	{
		unit.PrivateChatObj.SetActive(Show);
		unit.Btn.gameObject.SetActive(Show);
		unit.SpriteChoose.gameObject.SetActive(Show);
		unit.SpriteIcon.gameObject.SetActive(Show);
		// The dot is set before the Show check, so a hidden row still gets it. privateNewMSGAy
		// must therefore cover every row index.
		unit.SetDot(Singleton<ChatRoomSys>.Inst.privateNewMSGAy[count]);
		if (Show)
		{
			this.ShowPnlPrivateInfo(this.showPnlInfo, ref unit);
			sSimpleInfo simpleInfo = Singleton<ChatRoomSys>.Inst.CheckInfo(Singleton<ChatRoomSys>.Inst.mPrivateChatInfoListAy[count].Last<sChatRoomInfo>().senderSimpleInfo, Singleton<ChatRoomSys>.Inst.mPrivateChatInfoListAy[count].Last<sChatRoomInfo>().geterSimpleInfo);
			if (simpleInfo.WarriorID == 0)
			{
				simpleInfo.WarriorID = (ushort)(simpleInfo.Sex + 1);
			}
			unit.SpriteIcon.overrideSprite = GFunction.GetWarriorIcon(simpleInfo.WarriorID);
			GFunction.SetVipNameColor(simpleInfo.VIPLV, unit.LblVIPLV);
			if (simpleInfo.VIPLV > 0)
			{
				unit.LblVIPLV.text = "VIP" + simpleInfo.VIPLV.ToString();
			}
			else
			{
				unit.LblVIPLV.text = string.Empty;
			}
			GFunction.SetButtonListen(ref unit.DelBtn, new System.Action<int>(this.DelPrivateInfo), count);
			GFunction.SetButtonListen(ref unit.Btn, new System.Action<int>(this.ChangePrivatePerson), count);
			// 255 means nothing is selected; it is treated as the first conversation.
			if (Singleton<ChatRoomSys>.Inst.selPersonIndex == 255)
			{
				Singleton<ChatRoomSys>.Inst.selPersonIndex = 0;
			}
			if (Singleton<ChatRoomSys>.Inst.selPersonIndex != count)
			{
				unit.SpriteChoose.gameObject.SetActive(false);
				unit.PnlPrivateInfo.gameObject.SetActive(false);
			}
			else
			{
				// The selected row's counterpart is taken from the first message of its
				// conversation, the same message ChangePrivatePerson uses.
				simpleInfo = Singleton<ChatRoomSys>.Inst.CheckInfo(Singleton<ChatRoomSys>.Inst.mPrivateChatInfoListAy[Singleton<ChatRoomSys>.Inst.selPersonIndex][0].senderSimpleInfo, Singleton<ChatRoomSys>.Inst.mPrivateChatInfoListAy[Singleton<ChatRoomSys>.Inst.selPersonIndex][0].geterSimpleInfo);
				if (simpleInfo.ManID <= 0u)
				{
					return;
				}
				Singleton<ChatRoomSys>.Inst.privateNewMSGAy[(int)Singleton<ChatRoomSys>.Inst.selPersonIndex] = false;
				unit.Dot.gameObject.SetActive(false);
				GFunction.SetButtonListen(ref unit.InfoBtn, new System.Action(this.ShowPrivateInfo));
			}
		}
	}

	/// <summary>
	/// Shows or hides the input bar. The private channel shows the name field and a narrower
	/// message box: field at x 140, label 280 wide, background 300. Other channels hide the name
	/// field and widen the box to x 56, label 430, background 450. An empty name field gets
	/// placeholder text.
	/// </summary>
	public void ShowInput(bool Show)
	{
		this.pnlInput.gameObject.SetActive(Show);
		if (Show)
		{
			if (this.curChannael == 5)
			{
				this.inputNameField.gameObject.SetActive(true);
				if (string.IsNullOrEmpty(this.inputNameField.text))
				{
					this.lblShowNameText.text = GText.Get(220067u);
				}
				this.spriteInputNameFieldBG.gameObject.SetActive(true);
				this.inputMSGField.transform.localPosition = new UnityEngine.Vector3(140f, -42f, 0f);
				this.lblInputMSGFieldTxt.transform.localPosition = new UnityEngine.Vector3(0f, 0f, 0f);
				this.lblShowMSGText.transform.localPosition = new UnityEngine.Vector3(0f, 0f, 0f);
				this.spriteInputMSGFieldBG.transform.localPosition = new UnityEngine.Vector3(130f, -42f, 0f);
				this.lblShowMSGText.rectTransform.sizeDelta = new UnityEngine.Vector2(280f, 38f);
				this.lblInputMSGFieldTxt.rectTransform.sizeDelta = new UnityEngine.Vector2(280f, 38f);
				this.spriteInputMSGFieldBG.rectTransform.sizeDelta = new UnityEngine.Vector2(300f, 38f);
			}
			else
			{
				this.inputNameField.gameObject.SetActive(false);
				this.lblShowNameText.text = string.Empty;
				this.spriteInputNameFieldBG.gameObject.SetActive(false);
				this.inputMSGField.transform.localPosition = new UnityEngine.Vector3(56f, -42f, 0f);
				this.lblInputMSGFieldTxt.transform.localPosition = new UnityEngine.Vector3(0f, 0f, 0f);
				this.lblShowMSGText.transform.localPosition = new UnityEngine.Vector3(0f, 0f, 0f);
				this.spriteInputMSGFieldBG.transform.localPosition = new UnityEngine.Vector3(57f, -42f, 0f);
				this.lblShowMSGText.rectTransform.sizeDelta = new UnityEngine.Vector2(430f, 38f);
				this.lblInputMSGFieldTxt.rectTransform.sizeDelta = new UnityEngine.Vector2(430f, 38f);
				this.spriteInputMSGFieldBG.rectTransform.sizeDelta = new UnityEngine.Vector2(450f, 38f);
			}
		}
	}

	public void ShowPrivatePnl(bool Show)
	{
		this.pnlPrivate.gameObject.SetActive(Show);
	}

	/// <summary>
	/// Switches among three states. NoMsg places this window below the recorded battle UI position
	/// and restores the main UI. It then redraws the preview, showing the panel only if the last
	/// message has a sender. HasMsg keeps the preview, redraws it only when some channel has a
	/// new-message flag, and stores NoMsg as the status. HasOpen moves the window above, hides the
	/// main UI and the preview, and shows the full panel. Every state ends by closing the private
	/// info panel, which refreshes all lists.
	/// </summary>
	public void ShowChatUI(EChatroom_UIStatus curStatus)
	{
		this.pnlRecordSound.SetActive(false);
		bool hasSender = false;
		// The last message for the preview is read once and shared by the branches.
		sChatRoomInfo simpleChatRoomInfo = Singleton<ChatRoomSys>.Inst.GetSimpleChatRoomInfo();
		switch (curStatus)
		{
		case EChatroom_UIStatus.NoMsg:
			this.transform.SetSiblingIndex(this.battleUIPos - 1);
			this.CloseChatDo();
			this.ShowSimpleUI(simpleChatRoomInfo);
			this.btnChatUI.gameObject.SetActive(true);
			this.spriteSimpleUIRedHint.gameObject.SetActive(false);
			if (simpleChatRoomInfo.SenderID != 0u)
			{
				hasSender = true;
			}
			// Example: with the button active, a SenderID of 0 hides the preview panel and a
			// nonzero SenderID shows it.
			this.pnlSimpleUI.gameObject.SetActive(this.btnChatUI.gameObject.activeSelf && hasSender);
			this.pnlChatUI.gameObject.SetActive(false);
			UI103_ChatRoom.Now_UIStatus = curStatus;
			Singleton<ChatRoomSys>.Inst.lastUI = 0;
			break;
		case EChatroom_UIStatus.HasMsg:
		{
			this.transform.SetSiblingIndex(this.battleUIPos - 1);
			this.btnChatUI.gameObject.SetActive(true);
			this.pnlSimpleUI.gameObject.SetActive(true);
			bool hasNewMSG = false;
			for (int i = 0; i < ChatRoomSys.isNewMSG.Length; i++)
			{
				if (ChatRoomSys.isNewMSG[i])
				{
					hasNewMSG = true;
				}
			}
			if (hasNewMSG)
			{
				this.ShowSimpleUI(simpleChatRoomInfo);
			}
			this.pnlChatUI.gameObject.SetActive(false);
			UI103_ChatRoom.Now_UIStatus = EChatroom_UIStatus.NoMsg;
			break;
		}
		case EChatroom_UIStatus.HasOpen:
			// Opened: one sibling above the battle UI position, so the full panel draws over it.
			this.transform.SetSiblingIndex(this.battleUIPos + 1);
			this.OpenChatDo();
			this.btnChatUI.gameObject.SetActive(false);
			this.spriteSimpleUIRedHint.gameObject.SetActive(false);
			this.pnlSimpleUI.gameObject.SetActive(false);
			this.pnlChatUI.gameObject.SetActive(true);
			// Fetches first-contact info when the counterpart is not cached yet, and otherwise
			// reloads the selected conversation. Either way this happens before the chat list is
			// sized.
			if (this.curChannael == 5)
			{
				if (!Singleton<ChatRoomSys>.Inst.mHasGetOtherManSimpleInfoDic.ContainsKey(Singleton<ChatRoomSys>.Inst.otherManID))
				{
					Singleton<ChatRoomSys>.Inst.GetFirstPrivateInfo(Singleton<ChatRoomSys>.Inst.otherManID);
				}
				else
				{
					Singleton<ChatRoomSys>.Inst.GetPrivateInfo(Singleton<ChatRoomSys>.Inst.selPersonIndex);
				}
				this.RefreshChatCell();
			}
			this.SetChannel(this.curChannael);
			this.SetChannealRedHint(this.curChannael);
			UI103_ChatRoom.Now_UIStatus = curStatus;
			break;
		}
		this.ClosePnlPrivateInfo();
	}

	/// <summary>
	/// Forces the collapsed state and hides the full panel.
	/// </summary>
	public void InBattleSimpleUI()
	{
		UI103_ChatRoom.Now_UIStatus = EChatroom_UIStatus.NoMsg;
		this.ShowChatUI(UI103_ChatRoom.Now_UIStatus);
		this.pnlChatUI.gameObject.SetActive(false);
	}

	/// <summary>
	/// Places the chat button and preview panel at the top of the canvas in battle and near the
	/// bottom otherwise, measured from the canvas center. For a canvas 720 high, battle gives y 340
	/// for the button and 270 for the panel; normal gives -260 and -330. x stays at 33.5 and 100.
	/// The sibling position is stored only once isFirstShow is false; OnShow clears it before its
	/// first call.
	/// </summary>
	public void SetSimpleUIPos(bool isBattle, int pos)
	{
		if (!this.isFirstShow)
		{
			this.battleUIPos = pos;
		}
		if (isBattle)
		{
			this.transform.SetSiblingIndex(pos - 1);
			this.btnY = MonoSingleton<UGUIManager>.Inst.CanvasSizeDelta.y / 2f + -20f;
			this.pnlSimpleY = MonoSingleton<UGUIManager>.Inst.CanvasSizeDelta.y / 2f + -90f;
		}
		else
		{
			if (!this.isFirstShow)
			{
				this.transform.SetSiblingIndex(pos + 1);
			}
			this.btnY = -(MonoSingleton<UGUIManager>.Inst.CanvasSizeDelta.y / 2f) + 100f;
			this.pnlSimpleY = -(MonoSingleton<UGUIManager>.Inst.CanvasSizeDelta.y / 2f) + 30f;
		}
		UnityEngine.RectTransform btnRect = this.btnChatUI.gameObject.GetComponent<UnityEngine.RectTransform>();
		UnityEngine.RectTransform pnlRect = this.pnlSimpleUI.gameObject.GetComponent<UnityEngine.RectTransform>();
		btnRect.anchoredPosition = new UnityEngine.Vector2(33.5f, this.btnY);
		pnlRect.anchoredPosition = new UnityEngine.Vector2(100f, this.pnlSimpleY);
	}

	/// <summary>
	/// Fills the preview bar from the last message and makes its sender the current counterpart.
	/// Channel 6 or a blocked channel shows only the channel tag with empty text. For other
	/// messages the kind sets the text, and item and warrior links also set the rarity color; voice
	/// messages show a fixed label. A private message lights the red dot and switches the toggles
	/// to channel 5. ShowSimplePnl then applies the colors and the timer.
	/// </summary>
	private void ShowSimpleUI(sChatRoomInfo lastSimChat)
	{
		Singleton<ChatRoomSys>.Inst.otherManID = lastSimChat.SenderID;
		this.lblChatChannel.text = string.Format("[" + GFunction.GetChannelName(lastSimChat.channel) + "]", new object[0]);
		this.lblChatItem.color = UI103_ChatRoom.oriT3;
		this.lblChatItem.text = string.Empty;
		if (lastSimChat.channel == 6 || Singleton<ChatRoomSys>.Inst.IsBlockChannel(lastSimChat.channel))
		{
			this.pnlSimpleUI.gameObject.SetActive(true);
			return;
		}
		string realString = GText.GetRealString(lastSimChat.senderSimpleInfo.Name);
		this.lblChatName.text = GFunction.GetColorCampKindName(lastSimChat.senderSimpleInfo.CampKind, realString, true);
		switch ((EMessageKind)lastSimChat.kind)
		{
		case EMessageKind.Text:
			this.lblChatItem.text = Singleton<ChatRoomSys>.Inst.GetPicStr(lastSimChat.chatMSG);
			break;
		case EMessageKind.Audio:
			this.lblChatItem.text = GText.Get(220174u);
			break;
		case EMessageKind.ItemHint:
			this.lblChatItem.text = lastSimChat.chatMSG;
			this.lblChatItem.color = GColor.GetColorLv((int)Singleton<GData>.Inst.GetItemType(lastSimChat.itemData.ID).ColorLv);
			break;
		case EMessageKind.Auction:
			this.lblChatItem.text = lastSimChat.chatMSG;
			break;
		case EMessageKind.WarriorInfo:
		{
			this.lblChatItem.text = lastSimChat.chatMSG;
			sWarriorType warriorData = Singleton<GData>.Inst.GetWarriorData(lastSimChat.warShowInfo.SaveMan.ID);
			this.lblChatItem.color = GFunction.GetWarColorLv(warriorData.Rarity);
			break;
		}
		case EMessageKind.Faction:
			this.lblChatItem.text = lastSimChat.chatMSG;
			break;
		default:
			this.lblChatItem.text = lastSimChat.chatMSG;
			break;
		}
		if (lastSimChat.channel == 5)
		{
			this.spriteSimpleUIRedHint.gameObject.SetActive(true);
			this.SetChannel(5);
			Singleton<InfoSys>.Inst.startOpenChat = false;
		}
		this.ShowSimplePnl(lastSimChat, this.lblChatItem.color);
	}

	/// <summary>
	/// Hides the main UI and its controls and closes UI 108. When InfoSys.startOpenChat is set, the
	/// window opens on channel 5 with the first conversation selected, and the flag is cleared.
	/// </summary>
	private void OpenChatDo()
	{
		UI002_Main mainUI = MonoSingleton<UGUIManager>.Inst.GetUIComponent(2) as UI002_Main;
		if (mainUI)
		{
			mainUI.gameObject.SetActive(false);
		}
		MonoSingleton<UGUIManager>.Inst.CloseMainControlUI(false);
		MonoSingleton<UGUIManager>.Inst.CloseUI(108, true);
		if (Singleton<InfoSys>.Inst.startOpenChat)
		{
			this.SetChannel(5);
			Singleton<InfoSys>.Inst.startOpenChat = false;
			if (Singleton<ChatRoomSys>.Inst.selPersonIndex == 255)
			{
				Singleton<ChatRoomSys>.Inst.selPersonIndex = 0;
			}
		}
	}

	/// <summary>
	/// Does nothing before login. In battle it opens UI 8 and leaves the main UI hidden; otherwise
	/// it shows the main UI and its controls again.
	/// </summary>
	private void CloseChatDo()
	{
		if (!Singleton<LoginManager>.Inst.IsLogin)
		{
			return;
		}
		if (MonoSingleton<BattleSys>.Inst.IsInBattle)
		{
			MonoSingleton<UGUIManager>.Inst.OpenUI(8, new int[0]);
			return;
		}
		UI002_Main mainUI = MonoSingleton<UGUIManager>.Inst.GetUIComponent(2) as UI002_Main;
		if (mainUI)
		{
			mainUI.gameObject.SetActive(true);
		}
		MonoSingleton<UGUIManager>.Inst.OpenMainControlUI(false);
	}

	/// <summary>
	/// A null page array leaves the window as it was. Otherwise the first entry sets the UI status,
	/// the post box and settings are closed, and block settings are cleared.
	/// </summary>
	protected override void OnShow(int[] pageAy)
	{
		if (pageAy == null)
		{
			return;
		}
		this.OpenUI(pageAy);
		this.ClosePostBox();
		this.CloseSetting();
		Singleton<ChatRoomSys>.Inst.ClearBlockSetting();
	}

	/// <summary>
	/// pageAy must hold at least one element; its first value is cast to EChatroom_UIStatus.
	/// </summary>
	public void OpenUI(int[] pageAy)
	{
		UI103_ChatRoom.Now_UIStatus = (EChatroom_UIStatus)((byte)pageAy[0]);
		this.ShowChatUI(UI103_ChatRoom.Now_UIStatus);
	}

	/// <summary>
	/// Shows or hides the post box and re-runs the current page, so its content and empty hint are
	/// up to date.
	/// </summary>
	public void SetPostBox(bool isShow)
	{
		this.pnlPostBox.gameObject.SetActive(isShow);
		this.OnClickPostBoxPage((int)ChatRoomSys.curPostBox);
		this.ShowNoInfoText();
	}

	/// <summary>
	/// Opening the post box first switches input back to typing mode.
	/// </summary>
	public void OpenPostBox()
	{
		ChatRoomSys.curAudioStatus = ChatRoomSys.EChatroom_Audio_Status.Type;
		this.SetSoundMode(ChatRoomSys.curAudioStatus);
		this.SetPostBox(true);
	}

	public void ClosePostBox()
	{
		this.SetPostBox(false);
	}

	public void HideSettingPageContent()
	{
		this.pnlBlockPlayer.gameObject.SetActive(false);
		this.pnlBlockChannelAndPlayTalking.gameObject.SetActive(false);
	}

	/// <summary>
	/// Clicking the tab that is already open does nothing. Otherwise the static page is updated and
	/// the settings are redrawn.
	/// </summary>
	public void OnClickSettingPage(int page)
	{
		if (page == (int)ChatRoomSys.curSettingPage)
		{
			return;
		}
		ChatRoomSys.curSettingPage = (ChatRoomSys.EChatroom_SettingPage)page;
		this.toggleSettingPageAy[page].Select();
		this.OpenSetting();
	}

	/// <summary>
	/// Shows or hides the settings and sets the title for the current page. It hides both content
	/// panels and the empty label, then shows the current page's own content.
	/// </summary>
	public void SettingPage(bool isShow)
	{
		this.pnlSetting.gameObject.SetActive(isShow);
		this.lblSettingTitle.text = Singleton<ChatRoomSys>.Inst.SettingPageTitle(ChatRoomSys.curSettingPage);
		this.HideSettingPageContent();
		this.lblSettingNoInfo.gameObject.SetActive(false);
		this.SetSettingPage(ChatRoomSys.curSettingPage, isShow);
	}

	/// <summary>
	/// The switch follows the static ChatRoomSys.curSettingPage. The block-player page requests its
	/// list from the server. The block-channel and play-talking pages share one container, and each
	/// shows its own sub-panel. Block toggles are selected for channels that are already blocked.
	/// </summary>
	public void SetSettingPage(ChatRoomSys.EChatroom_SettingPage page, bool isShow)
	{
		switch (ChatRoomSys.curSettingPage)
		{
		case ChatRoomSys.EChatroom_SettingPage.BlockPlayer:
			this.pnlBlockPlayer.SetActive(isShow);
			Singleton<ChatRoomSys>.Inst.GetBlockPersonInfoFromServer();
			break;
		case ChatRoomSys.EChatroom_SettingPage.BlockChannel:
			this.pnlBlockChannelAndPlayTalking.SetActive(isShow);
			this.pnlBlockChannel.SetActive(isShow);
			this.pnlPlayTalking.SetActive(!isShow);
			for (int i = 0; i < this.toggleBlockChamnnelAy.Length; i++)
			{
				if (Singleton<ChatRoomSys>.Inst.blockChannelAy[i])
				{
					this.toggleBlockChamnnelAy[i].Select();
				}
			}
			break;
		case ChatRoomSys.EChatroom_SettingPage.PlayTalking:
			this.pnlBlockChannelAndPlayTalking.SetActive(isShow);
			this.pnlPlayTalking.SetActive(isShow);
			this.pnlBlockChannel.SetActive(!isShow);
			break;
		}
	}

	public void HidePostBoxContent()
	{
		this.pnlPicBox.SetActive(false);
		this.pnlTextBox.SetActive(false);
		this.pnlPostBoxDrag.SetActive(false);
	}

	/// <summary>
	/// Sets the static post-box page, its title and its toggle, then hides all three content
	/// panels. It shows the panel for the page: emoticons, preset texts (reset to Normal mode), or
	/// the shared grid for warriors and items. Any other value falls back to the emoticon panel.
	/// </summary>
	public void OnClickPostBoxPage(int post)
	{
		ChatRoomSys.curPostBox = (ChatRoomSys.EChatroom_PostBox)post;
		this.lblPostBoxTitle.text = Singleton<ChatRoomSys>.Inst.PostBoxTitle(ChatRoomSys.curPostBox);
		this.HidePostBoxContent();
		this.togglePostBoxAy[post].Select();
		switch (ChatRoomSys.curPostBox)
		{
		case ChatRoomSys.EChatroom_PostBox.PicBox:
			this.pnlPicBox.SetActive(true);
			this.RefreshPicBoxCell();
			break;
		case ChatRoomSys.EChatroom_PostBox.TextBox:
			this.pnlTextBox.SetActive(true);
			this.curTextBoxStatus = EChatroom_TextBoxStatus.Normal;
			this.SetEditTextBox(this.curTextBoxStatus);
			break;
		case ChatRoomSys.EChatroom_PostBox.Warrior:
		case ChatRoomSys.EChatroom_PostBox.Equip:
		case ChatRoomSys.EChatroom_PostBox.Piece:
		case ChatRoomSys.EChatroom_PostBox.Item:
			this.pnlPostBoxDrag.SetActive(true);
			this.RefreshPostBoxCell();
			break;
		default:
			this.pnlPicBox.SetActive(true);
			break;
		}
		this.ShowNoInfoText();
	}

	/// <summary>
	/// Shows the empty hint when the warrior page counts at most one warrior (GetWarriorCount() - 1
	/// &lt;= 0) or an item page has no entries. Other pages never show it.
	/// </summary>
	public void ShowNoInfoText()
	{
		this.isShowNoInfoText = false;
		switch (ChatRoomSys.curPostBox)
		{
		case ChatRoomSys.EChatroom_PostBox.Warrior:
			if (Singleton<GPlayerData>.Inst.GetWarriorCount() - 1 <= 0)
			{
				this.isShowNoInfoText = true;
			}
			break;
		case ChatRoomSys.EChatroom_PostBox.Equip:
		case ChatRoomSys.EChatroom_PostBox.Piece:
		case ChatRoomSys.EChatroom_PostBox.Item:
			if (Singleton<ChatRoomSys>.Inst.itemAy.Length <= 0)
			{
				this.isShowNoInfoText = true;
			}
			break;
		default:
			this.isShowNoInfoText = false;
			break;
		}
		this.lblNoInfo.gameObject.SetActive(this.isShowNoInfoText);
		if (this.isShowNoInfoText)
		{
			this.lblNoInfo.text = GText.Get(220064u);
		}
	}

	/// <summary>
	/// Clears the highlights and loads preset Idx into the edit field. In Edit mode the preset is
	/// highlighted for rewriting. In Normal mode it is sent at once to the current channel and
	/// counterpart with the typed name, and the post box closes.
	/// </summary>
	public void OnClickTextBox(int Idx)
	{
		for (int i = 0; i < this.selBGAy.Length; i++)
		{
			this.selBGAy[i].gameObject.SetActive(false);
		}
		this.lblShowMSGText.text = string.Empty;
		this.inputTextBox.text = Singleton<ChatRoomSys>.Inst.TextBoxAy[Idx];
		this.lblTextBox.text = Singleton<ChatRoomSys>.Inst.TextBoxAy[Idx];
		this.curEditIdx = Idx;
		if (this.curTextBoxStatus == EChatroom_TextBoxStatus.Edit)
		{
			this.selBGAy[this.curEditIdx].gameObject.SetActive(true);
		}
		else
		{
			Singleton<ChatRoomSys>.Inst.SenderName_Txt = this.inputNameField.text;
			Singleton<ChatRoomSys>.Inst.SendChatTextMSG(this.curChannael, Singleton<ChatRoomSys>.Inst.otherManID, Singleton<ChatRoomSys>.Inst.TextBoxAy[Idx], GText.GetRealString(Singleton<ChatRoomSys>.Inst.SenderName_Txt));
			this.ClosePostBox();
		}
	}

	/// <summary>
	/// Flips between Normal and Edit and redraws. Leaving Edit saves the text through
	/// SetEditTextBox.
	/// </summary>
	public void OnClickEditTextBox()
	{
		EChatroom_TextBoxStatus status = this.curTextBoxStatus;
		if (status != EChatroom_TextBoxStatus.Normal)
		{
			if (status == EChatroom_TextBoxStatus.Edit)
			{
				this.curTextBoxStatus = EChatroom_TextBoxStatus.Normal;
			}
		}
		else
		{
			this.curTextBoxStatus = EChatroom_TextBoxStatus.Edit;
		}
		this.SetEditTextBox(this.curTextBoxStatus);
	}

	/// <summary>
	/// Moves the preset label to fit the channel's input layout, then applies the mode. Normal
	/// saves a non-empty edit into the current slot, rebuilds the eight previews and re-enables the
	/// message field. Edit highlights the current slot, preloads its text when the edit field is
	/// empty, and disables the message field. Previews of 10 or more characters are cut to the
	/// first 9 plus an ellipsis; a 9-character preset stays whole.
	/// </summary>
	public void SetEditTextBox(EChatroom_TextBoxStatus status)
	{
		for (int i = 0; i < this.selBGAy.Length; i++)
		{
			this.selBGAy[i].gameObject.SetActive(false);
		}
		if (this.curChannael == 5)
		{
			this.lblTextBox.transform.localPosition = new UnityEngine.Vector3(130f, -22f, 0f);
			this.lblTextBox.rectTransform.sizeDelta = new UnityEngine.Vector2(300f, 38f);
		}
		else
		{
			this.lblTextBox.transform.localPosition = new UnityEngine.Vector3(0f, -22f, 0f);
			this.lblTextBox.rectTransform.sizeDelta = new UnityEngine.Vector2(410f, 38f);
		}
		switch (status)
		{
		case EChatroom_TextBoxStatus.Normal:
			this.lblEditTextBox.text = GText.Get(220052u);
			this.spriteEditTextBox.overrideSprite = MonoSingleton<UGUIManager>.Inst.GetSprite("but02");
			if (!string.IsNullOrEmpty(this.inputTextBox.text))
			{
				Singleton<ChatRoomSys>.Inst.TextBoxAy[this.curEditIdx] = this.inputTextBox.text;
			}
			for (int j = 0; j < this.showTextBoxAy.Length; j++)
			{
				string text = Singleton<ChatRoomSys>.Inst.TextBoxAy[j];
				if (Singleton<ChatRoomSys>.Inst.TextBoxAy[j].Length >= 10)
				{
					text = text.Substring(0, 9) + "…";
				}
				this.showTextBoxAy[j].text = text;
			}
			this.inputTextBox.text = string.Empty;
			this.lblShowMSGText.text = GText.Get(220065u);
			this.inputMSGField.enabled = true;
			break;
		case EChatroom_TextBoxStatus.Edit:
			this.lblEditTextBox.text = GText.Get(220053u);
			this.spriteEditTextBox.overrideSprite = MonoSingleton<UGUIManager>.Inst.GetSprite("but03");
			this.selBGAy[this.curEditIdx].gameObject.SetActive(true);
			if (string.IsNullOrEmpty(this.inputTextBox.text))
			{
				this.inputTextBox.text = Singleton<ChatRoomSys>.Inst.TextBoxAy[this.curEditIdx];
			}
			this.lblShowMSGText.text = string.Empty;
			this.inputMSGField.text = string.Empty;
			this.inputMSGField.enabled = false;
			break;
		}
	}

	/// <summary>
	/// Shows a not-available hint.
	/// </summary>
	public void OpenNotYet()
	{
		Singleton<GMessage>.Inst.ShowMessage(EMessageType.Hint, GText.Get(20541u));
	}

	/// <summary>
	/// Clears the new-message flag of the channel being viewed and redraws the dots. Flag 0 belongs
	/// to the merged channel 100; it is also cleared whenever channel 5 or 6 has new messages.
	/// Example: with flags 5 and 0 set while viewing channel 2, flag 0 clears, flag 2 clears, and
	/// dot 5 stays.
	/// </summary>
	public void SetChannealRedHint(byte chan)
	{
		if (ChatRoomSys.isNewMSG[5])
		{
			ChatRoomSys.isNewMSG[0] = false;
		}
		if (ChatRoomSys.isNewMSG[6])
		{
			ChatRoomSys.isNewMSG[0] = false;
		}
		if (chan != 100)
		{
			if (ChatRoomSys.isNewMSG[(int)chan])
			{
				ChatRoomSys.isNewMSG[(int)chan] = false;
			}
		}
		else if (ChatRoomSys.isNewMSG[0])
		{
			ChatRoomSys.isNewMSG[0] = false;
		}
		// Dots and flags are paired by index, so isNewMSG must have at least seven entries.
		for (int i = 0; i < this.spriteChannelRedHintAy.Length; i++)
		{
			this.spriteChannelRedHintAy[i].gameObject.SetActive(ChatRoomSys.isNewMSG[i]);
		}
	}

	/// <summary>
	/// Handles the window's button clicks. Every click first resets sound through InitSound and
	/// reapplies the current channel toggle. Back collapses the window and remembers the selected
	/// conversation. Send_MSG sends the typed text, addressed to the counterpart only in channel 5
	/// (elsewhere otherManID is zeroed), then clears the inputs. The Open cases open the panel;
	/// Open_FromModel also switches to channel 5 and loads the selected conversation.
	/// </summary>
	public void OnClickEvent(int index)
	{
		Singleton<ChatRoomSys>.Inst.InitSound();
		this.SetChannel(this.curChannael);
		switch ((EChatroom_OnClick)index)
		{
		case EChatroom_OnClick.Back:
			this.ShowChatUI(EChatroom_UIStatus.NoMsg);
			this.curPersonIndex = Singleton<ChatRoomSys>.Inst.selPersonIndex;
			break;
		case EChatroom_OnClick.Send_MSG:
			Singleton<ChatRoomSys>.Inst.MSG_Txt = this.inputMSGField.text;
			Singleton<ChatRoomSys>.Inst.SenderName_Txt = this.inputNameField.text;
			if (this.curChannael == 5)
			{
				if (string.IsNullOrEmpty(Singleton<ChatRoomSys>.Inst.SenderName_Txt) && 
				    !Singleton<ChatRoomSys>.Inst.mHasGetOtherManSimpleInfoDic.ContainsKey(Singleton<ChatRoomSys>.Inst.otherManID))
				{
					Singleton<ChatRoomSys>.Inst.GetFirstPrivateInfo(Singleton<ChatRoomSys>.Inst.otherManID);
				}
				Singleton<ChatRoomSys>.Inst.SendChatTextMSG(this.curChannael, Singleton<ChatRoomSys>.Inst.otherManID, Singleton<ChatRoomSys>.Inst.MSG_Txt, GText.GetRealString(Singleton<ChatRoomSys>.Inst.SenderName_Txt));
			}
			else
			{
				Singleton<ChatRoomSys>.Inst.otherManID = 0u;
				Singleton<ChatRoomSys>.Inst.SendChatTextMSG(this.curChannael, Singleton<ChatRoomSys>.Inst.otherManID, Singleton<ChatRoomSys>.Inst.MSG_Txt, GText.GetRealString(Singleton<ChatRoomSys>.Inst.SenderName_Txt));
			}
			this.ClearInputMSG();
			break;
		case EChatroom_OnClick.Open_FromNormal:
			this.ShowChatUI(EChatroom_UIStatus.HasOpen);
			break;
		case EChatroom_OnClick.Open_FromSimple:
			this.ShowChatUI(EChatroom_UIStatus.HasOpen);
			break;
		case EChatroom_OnClick.Open_FromModel:
			this.ShowChatUI(EChatroom_UIStatus.HasOpen);
			this.SetChannel(5);
			Singleton<ChatRoomSys>.Inst.GetPrivateInfo(Singleton<ChatRoomSys>.Inst.selPersonIndex);
			break;
		}
	}

	/// <summary>
	/// Selects conversation idx; clicking the selected one again toggles its info panel. An empty
	/// conversation clears the name field and the counterpart and sets the index back to 255.
	/// Otherwise CheckID takes the counterpart from the first message's sender and receiver, and
	/// the panel is refreshed. The name field is then filled, so channel 5 sends go to that person.
	/// </summary>
	public void ChangePrivatePerson(int idx)
	{
		if (Singleton<ChatRoomSys>.Inst.selPersonIndex == (byte)idx)
		{
			this.showPnlInfo = !this.showPnlInfo;
		}
		Singleton<ChatRoomSys>.Inst.selPersonIndex = (byte)idx;
		this.curPersonIndex = Singleton<ChatRoomSys>.Inst.selPersonIndex;
		Singleton<ChatRoomSys>.Inst.privateNewMSGAy[idx] = false;
		if (Singleton<ChatRoomSys>.Inst.mPrivateChatInfoListAy[(int)this.curPersonIndex].Count == 0)
		{
			this.inputNameField.text = string.Empty;
			Singleton<ChatRoomSys>.Inst.otherManID = 0u;
			Singleton<ChatRoomSys>.Inst.selPersonID = Singleton<ChatRoomSys>.Inst.otherManID;
			Singleton<ChatRoomSys>.Inst.selPersonIndex = byte.MaxValue;
		}
		else
		{
			Singleton<ChatRoomSys>.Inst.otherManID = Singleton<ChatRoomSys>.Inst.CheckID(Singleton<ChatRoomSys>.Inst.mPrivateChatInfoListAy[(int)this.curPersonIndex][0].SenderID, Singleton<ChatRoomSys>.Inst.mPrivateChatInfoListAy[(int)this.curPersonIndex][0].GeterID);
			Singleton<ChatRoomSys>.Inst.selPersonID = Singleton<ChatRoomSys>.Inst.otherManID;
			this.RefreshChannel();
			this.inputNameField.text = Singleton<ChatRoomSys>.Inst.CheckInfo(Singleton<ChatRoomSys>.Inst.mPrivateChatInfoListAy[(int)this.curPersonIndex][0].senderSimpleInfo, Singleton<ChatRoomSys>.Inst.mPrivateChatInfoListAy[(int)this.curPersonIndex][0].geterSimpleInfo).Name;
			Singleton<ChatRoomSys>.Inst.SenderName_Txt = this.inputNameField.text;
		}
	}

	/// <summary>
	/// Clears the unread flag only when the first conversation is selected, then shows the
	/// counterpart's simple info.
	/// </summary>
	public void ShowPrivateInfo()
	{
		if (Singleton<ChatRoomSys>.Inst.selPersonIndex == 0)
		{
			Singleton<ChatRoomSys>.Inst.privateNewMSGAy[(int)Singleton<ChatRoomSys>.Inst.selPersonIndex] = false;
		}
		Singleton<ChatRoomSys>.Inst.ShowPrivateChatSimpleInfo(Singleton<ChatRoomSys>.Inst.otherManID);
	}

	/// <summary>
	/// Removes the conversation whose counterpart is the current otherManID. The array is rebuilt
	/// without it and an empty list is appended, so its length stays the same. Example: with ten
	/// slots and a match at 3, slots 4 to 9 move down one and slot 9 becomes empty. Conversation 0
	/// is then selected and all lists are refreshed.
	/// </summary>
	public void DelPrivateInfo(int idx)
	{
		for (int i = 0; i < Singleton<ChatRoomSys>.Inst.mPrivateChatInfoListAy.Length; i++)
		{
			if (Singleton<ChatRoomSys>.Inst.mPrivateChatInfoListAy[i].Count != 0)
			{
				uint manID = Singleton<ChatRoomSys>.Inst.CheckID(Singleton<ChatRoomSys>.Inst.mPrivateChatInfoListAy[i][0].SenderID, Singleton<ChatRoomSys>.Inst.mPrivateChatInfoListAy[i][0].GeterID);
				if (manID == Singleton<ChatRoomSys>.Inst.otherManID)
				{
					// Goes through a List so that the removal shifts the later slots down.
					System.Collections.Generic.List<System.Collections.Generic.List<sChatRoomInfo>> infoList = Singleton<ChatRoomSys>.Inst.mPrivateChatInfoListAy.ToList<System.Collections.Generic.List<sChatRoomInfo>>();
					infoList.RemoveAt(i);
					System.Collections.Generic.List<sChatRoomInfo> emptyList = new System.Collections.Generic.List<sChatRoomInfo>();
					infoList.Add(emptyList);
					Singleton<ChatRoomSys>.Inst.mPrivateChatInfoListAy = infoList.ToArray();
				}
			}
		}
		this.ChangePrivatePerson(0);
		this.RefreshCell();
	}

	/// <summary>
	/// Clears the name field as well as the message; RefresPrivateCell later refills the name from
	/// the last private message.
	/// </summary>
	private void ClearInputMSG()
	{
		this.inputNameField.text = string.Empty;
		this.inputMSGField.text = string.Empty;
		this.lblInputMSGFieldTxt.text = string.Empty;
	}

	/// <summary>
	/// Turns every tab off, then turns the current one on and shows its page.
	/// </summary>
	public void OpenSetting()
	{
		for (int i = 0; i < this.toggleSettingPageAy.Length; i++)
		{
			this.toggleSettingPageAy[i].isOn = false;
		}
		this.toggleSettingPageAy[(int)ChatRoomSys.curSettingPage].isOn = true;
		this.toggleSettingPageAy[(int)ChatRoomSys.curSettingPage].Select();
		this.SettingPage(true);
	}

	/// <summary>
	/// Hides the settings. When setting data exists, it writes every block toggle and every play
	/// toggle back into ChatRoomSys by matching index, calling SetBlockChannel and
	/// SetplayTalkChannel for each channel.
	/// </summary>
	public void CloseSetting()
	{
		this.SettingPage(false);
		if (Singleton<ChatRoomSys>.Inst.chatSettingData == null || Singleton<ChatRoomSys>.Inst.chatSettingData.blockPersonList == null)
		{
			return;
		}
		for (int i = 0; i < this.toggleBlockChamnnelAy.Length; i++)
		{
			Singleton<ChatRoomSys>.Inst.blockChannelAy[i] = this.toggleBlockChamnnelAy[i].isOn;
			if (Singleton<ChatRoomSys>.Inst.blockChannelAy[i])
			{
				this.toggleBlockChamnnelAy[i].Select();
				this.toggleBlockChamnnelAy[i].isOn = true;
			}
			Singleton<ChatRoomSys>.Inst.SetBlockChannel((byte)i, this.toggleBlockChamnnelAy[i].isOn);
		}
		for (int j = 0; j < this.togglePlayChamnnelAy.Length; j++)
		{
			Singleton<ChatRoomSys>.Inst.playTalkChannelAy[j] = this.togglePlayChamnnelAy[j].isOn;
			if (Singleton<ChatRoomSys>.Inst.playTalkChannelAy[j])
			{
				this.togglePlayChamnnelAy[j].Select();
				this.togglePlayChamnnelAy[j].isOn = true;
			}
			Singleton<ChatRoomSys>.Inst.SetplayTalkChannel((byte)j, this.togglePlayChamnnelAy[j].isOn);
		}
	}

	/// <summary>
	/// Toggles between typing and voice. Entering voice mode first asks ChatRoomSys to check
	/// recording.
	/// </summary>
	public void OnClicknSoundMode()
	{
		if (ChatRoomSys.curAudioStatus == ChatRoomSys.EChatroom_Audio_Status.Type)
		{
			ChatRoomSys.curAudioStatus = ChatRoomSys.EChatroom_Audio_Status.Record;
			Singleton<ChatRoomSys>.Inst.CheckRecordSound();
		}
		else
		{
			ChatRoomSys.curAudioStatus = ChatRoomSys.EChatroom_Audio_Status.Type;
		}
		this.SetSoundMode(ChatRoomSys.curAudioStatus);
	}

	/// <summary>
	/// Shows the mode button, then the icon and voice button for the static audio status. Voice
	/// mode also redraws the record label.
	/// </summary>
	public void SetSoundMode(ChatRoomSys.EChatroom_Audio_Status audioStatus)
	{
		this.btnSoundMode.gameObject.SetActive(true);
		if (ChatRoomSys.curAudioStatus == ChatRoomSys.EChatroom_Audio_Status.Type)
		{
			this.spriteSoundMode.gameObject.SetActive(true);
			this.spriteTypeMode.gameObject.SetActive(false);
			this.btnSoundInput.gameObject.SetActive(false);
		}
		else
		{
			this.SetRecordTxt();
			this.spriteSoundMode.gameObject.SetActive(false);
			this.spriteTypeMode.gameObject.SetActive(true);
			this.btnSoundInput.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Press handler for voice input; recording starts only if the channel's condition passes.
	/// Channel 3 is refused while FactionID is 0, and channel 4 while HaveTeam is false. Channel 5
	/// is refused when the counterpart is 0 or the player, and channels 100 and 1 when
	/// IsBlockPlayerLV reports true. Each refusal shows a hint.
	/// </summary>
	public void OnDownSoundInput()
	{
		D.log("準備開始錄音", new object[0]);
		if (this.curChannael == 3 && Singleton<GPlayerData>.Inst.FactionID == 0)
		{
			Singleton<GMessage>.Inst.ShowMessage(EMessageType.Hint, GText.Get(220005u));
			return;
		}
		if (this.curChannael == 4 && !Singleton<TeamMemberSys>.Inst.HaveTeam)
		{
			Singleton<GMessage>.Inst.ShowMessage(EMessageType.Hint, GText.Get(220003u));
			return;
		}
		if (this.curChannael == 5)
		{
			if (Singleton<ChatRoomSys>.Inst.otherManID == 0u || Singleton<ChatRoomSys>.Inst.otherManID == Singleton<GPlayerData>.Inst.ManID)
			{
				Singleton<GMessage>.Inst.ShowMessage(EMessageType.Hint, GText.Get(220224u));
				return;
			}
		}
		if (this.curChannael == 100 || this.curChannael == 1)
		{
			if (Singleton<ChatRoomSys>.Inst.IsBlockPlayerLV())
			{
				Singleton<GMessage>.Inst.ShowMessage(EMessageType.Hint, GText.Get(220217u));
				return;
			}
		}
		Singleton<ChatRoomSys>.Inst.curRecordStatus = ChatRoomSys.EChatroom_Record_Status.Recording;
		Singleton<ChatRoomSys>.Inst.StartRecordSound();
	}

	/// <summary>
	/// Release handler, also called from Update when time runs out; it only acts in the Recording
	/// state. It stops recording, stores the typed name, redraws the label, shows the seconds used
	/// and sends the audio. Example: with 4 seconds left before EndingRecordTime, the label shows
	/// 10 - 4 = 6.
	/// </summary>
	public void StopRecordDo()
	{
		if (Singleton<ChatRoomSys>.Inst.curRecordStatus != ChatRoomSys.EChatroom_Record_Status.Recording)
		{
			return;
		}
		D.log("停止錄音", new object[0]);
		Singleton<ChatRoomSys>.Inst.StopRecordSound();
		Singleton<ChatRoomSys>.Inst.SenderName_Txt = this.inputNameField.text;
		this.SetRecordTxt();
		int remainSec = 10 - (Singleton<ChatRoomSys>.Inst.EndingRecordTime - Singleton<GData>.Inst.ServerDateTime).Seconds;
		this.lblRecordSec.text = string.Format(GText.Get(21659u), remainSec);
		Singleton<ChatRoomSys>.Inst.SendAudioData();
	}

	/// <summary>
	/// Resets the record label and button, then applies the record status. The two ready states
	/// share one label. Recording tints the button, shows the record panel and starts a 10-loop bar
	/// animation. Block grays out and disables the button.
	/// </summary>
	public void SetRecordTxt()
	{
		this.pnlRecordSound.SetActive(false);
		this.btnSoundInput.enabled = true;
		this.spriteSoundInput.color = UnityEngine.Color.white;
		switch (Singleton<ChatRoomSys>.Inst.curRecordStatus)
		{
		case ChatRoomSys.EChatroom_Record_Status.CanReady:
			this.lblSoundInput.text = GText.Get(220113u);
			break;
		case ChatRoomSys.EChatroom_Record_Status.Ready:
			this.lblSoundInput.text = GText.Get(220113u);
			break;
		case ChatRoomSys.EChatroom_Record_Status.Recording:
			this.lblSoundInput.text = GText.Get(220114u);
			this.spriteSoundInput.color = UI103_ChatRoom.REC_COLOR;
			this.pnlRecordSound.SetActive(true);
			this.SetWavePicEffect(this.spriteRecBar, 10);
			break;
		case ChatRoomSys.EChatroom_Record_Status.Sending:
			this.lblSoundInput.text = GText.Get(220116u);
			break;
		case ChatRoomSys.EChatroom_Record_Status.Block:
			this.lblSoundInput.text = GText.Get(220225u);
			this.spriteSoundInput.color = UnityEngine.Color.gray;
			this.btnSoundInput.enabled = false;
			break;
		}
	}

	/// <summary>
	/// Scrolls the chat list, then redraws the channel view.
	/// </summary>
	public void ScrollReFreshData()
	{
		this.ChatSCRsys.MoveToSomeOneForMutil(1, 0);
		this.RefreshChannel();
	}

	public void ScrollMoveToSomeOne(int someOne)
	{
		this.ChatSCRsys.MoveToSomeOneForMutil(1, someOne);
		this.RefreshChannel();
	}

	/// <summary>
	/// Current channel, worked out from the toggles on every read.
	/// </summary>
	public byte curChannael
	{
		get
		{
			return this.GetChannael();
		}
	}

	/// <summary>
	/// The last toggle that is on wins. Index 0, or no toggle on, gives 100. Example: toggle 3 on
	/// gives 3; toggle 0 on gives 100.
	/// </summary>
	private byte GetChannael()
	{
		byte result = 0;
		for (int i = 0; i < this.toggleChannelAy.Length; i++)
		{
			if (this.toggleChannelAy[i].isOn)
			{
				result = (byte)i;
			}
		}
		if (result == 0)
		{
			return 100;
		}
		return result;
	}

	/// <summary>
	/// Turns all toggles off, then turns on and selects the one at curChan, with 100 mapped to
	/// index 0. A value past the last toggle leaves all of them off, which curChannael then reads
	/// as 100.
	/// </summary>
	public void SetChannel(byte curChan)
	{
		if (this.toggleChannelAy == null)
		{
			return;
		}
		if (curChan == 100)
		{
			curChan = 0;
		}
		for (int i = 0; i < this.toggleChannelAy.Length; i++)
		{
			this.toggleChannelAy[i].isOn = false;
		}
		for (int j = 0; j < this.toggleChannelAy.Length; j++)
		{
			if ((int)curChan == j)
			{
				this.toggleChannelAy[j].isOn = true;
				this.toggleChannelAy[j].Select();
			}
		}
	}

	/// <summary>
	/// One-time setup after load: initializes every list, sizes the private, chat and system lists,
	/// and leaves the block list empty. It closes the post box and settings, clears block settings
	/// and initializes private data. Preset texts are loaded before SetEditTextBox, which builds
	/// the previews from them.
	/// </summary>
	protected override void OnLoadComplete()
	{
		this.isFirstShow = true;
		this.PrivateChatSCRsys.Init();
		this.PrivateChatSCRsys.CommonExpand(Singleton<ChatRoomSys>.Inst.GetPrivatePersonCount());
		this.ShowPrivatePnl(false);
		this.ChatSCRsys.Init();
		this.ChatSCRsys.CommonExpand(Singleton<ChatRoomSys>.Inst.GetChatRoomInfoCount(0));
		this.SystemMSGSCRsys.Init();
		this.SystemMSGSCRsys.CommonExpand(Singleton<ChatRoomSys>.Inst.GetChatRoomInfoCount(0));
		this.PostBoxSCRsys.Init();
		this.PicBoxSCRsys.Init();
		this.BlockSCRsys.Init();
		this.BlockSCRsys.CommonExpand(0);
		this.ClosePostBox();
		this.CloseSetting();
		Singleton<ChatRoomSys>.Inst.SetTextBox();
		this.SetEditTextBox(EChatroom_TextBoxStatus.Normal);
		Singleton<ChatRoomSys>.Inst.ClearBlockSetting();
		Singleton<ChatRoomSys>.Inst.InitPrivateInfo();
	}

	/// <summary>
	/// On the first show, labels the channel toggles and binds press and release of the voice
	/// button to OnDownSoundInput and StopRecordDo. It also places the preview UI at this window's
	/// own sibling index. Every show then replays the stored status.
	/// </summary>
	protected override void OnShow(bool show)
	{
		if (show)
		{
			if (this.isFirstShow)
			{
				this.CreateChannelToggle();
				this.isFirstShow = false;
				GFunction.SetLongPressButtonListen(ref this.btnSoundInput, new System.Action(this.OnDownSoundInput));
				GFunction.SetLongUpButtonListen(ref this.btnSoundInput, new System.Action(this.StopRecordDo));
				this.SetSimpleUIPos(false, this.transform.GetSiblingIndex());
			}
			this.ShowChatUI(UI103_ChatRoom.Now_UIStatus);
		}
	}

	public override string ResName
	{
		get
		{
			return "UI103";
		}
	}

	/// <summary>
	/// While recording, stops once server time passes EndingRecordTime and updates the countdown
	/// label every frame. Separately, a Block record status ends when server time passes
	/// EndingBlockTime: the status returns to CanReady and the buttons are redrawn.
	/// </summary>
	private void Update()
	{
		if (Singleton<ChatRoomSys>.Inst.isRecording)
		{
			if (Singleton<GData>.Inst.ServerDateTime.CompareTo(Singleton<ChatRoomSys>.Inst.EndingRecordTime) > 0)
			{
				this.StopRecordDo();
			}
			if (Singleton<ChatRoomSys>.Inst.curRecordStatus == ChatRoomSys.EChatroom_Record_Status.Recording)
			{
				int remainSec = 10 - (Singleton<ChatRoomSys>.Inst.EndingRecordTime - Singleton<GData>.Inst.ServerDateTime).Seconds;
				this.lblRecordSec.text = string.Format(GText.Get(21659u), remainSec);
			}
		}
		if (Singleton<ChatRoomSys>.Inst.curRecordStatus == ChatRoomSys.EChatroom_Record_Status.Block && Singleton<GData>.Inst.ServerDateTime.CompareTo(Singleton<ChatRoomSys>.Inst.EndingBlockTime) > 0)
		{
			Singleton<ChatRoomSys>.Inst.curRecordStatus = ChatRoomSys.EChatroom_Record_Status.CanReady;
			Singleton<ChatRoomSys>.Inst.EndingBlockTime = Singleton<GData>.Inst.ServerDateTime;
			this.SetSoundMode(ChatRoomSys.curAudioStatus);
		}
	}

	/// <summary>
	/// Serializable group of a button, name, content and icon for one info row.
	/// </summary>
	[System.Serializable]
	public class ChatInfoItem
	{
		public UnityEngine.UI.Button Btn;

		public UnityEngine.UI.Text Name;

		public UnityEngine.UI.Text Content;

		public UnityEngine.UI.Image Icon;

		/// <summary>
		/// The button shows for any kind above 0.
		/// </summary>
		public void SetBtn(byte kind)
		{
			this.Btn.gameObject.SetActive(kind > 0);
		}

		public void SetName(string Text)
		{
			this.Name.text = Text;
		}

		public void SetContent(string Text)
		{
			this.Content.text = Text;
		}

		/// <summary>
		/// Any kind above 0 shows one fixed icon sprite; a kind of 0 hides the icon.
		/// </summary>
		public void SetIcon(byte kind)
		{
			if (kind > 0)
			{
				this.Icon.overrideSprite = MonoSingleton<UGUIManager>.Inst.GetSprite("Item_00016");
				this.Icon.gameObject.SetActive(true);
			}
			else
			{
				this.Icon.gameObject.SetActive(false);
			}
		}
	}
}
