/*
 * Drives a screen that lists either treasure dungeons or continuous-challenge groups in a
 * scrolling list, and shows the selected entry on the right: title, description, remaining
 * attempts, the player's current team with tick marks, enemy heads, a rendered model and
 * difficulty rows. UIKind, set in OnShow(int[]), decides whether the switches read TreasureSys
 * with the NowDate field or ContinuousSys with the ContiuousDate field. Clicking a list row
 * replaces that field, redraws the right side and refreshes the list so the selection marker
 * moves. The challenge and clean buttons run a chain of checks before pushing a difficulty ID into
 * TPacket and sending a socket message. Update redraws a countdown to NowDate.NextTime every frame
 * while SurplusTimeTemp is non-zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UI060_Treasure : BaseUGUI
{
	/// <summary>
	/// Most methods switch on this value. It stays at Treasure, the enum's 0 value, until
	/// OnShow(int[]) assigns it.
	/// </summary>
	private TreasureUIKind UIKind;
	public Treasure NowDate;
	public Continuous ContiuousDate;

	public GameObject DifficultPanel;
	public Text Text_UITitle;
	public Text Text_Return;
	public Text Text_EnemyTitle;
	public Text Text_MyTeamTitle;
	[SerializeField]
	public sHeadIcon[] EnemyWarrior;
	[SerializeField]
	public sHeadIcon[] MyWarrior;
	public Text Text_TitleName;
	public Text Text_Description;
	public Image Image_SurplusTimeBG;
	public Text Text_SurplusTime;
	public Text Text_ReciprocalTime;
	public GameObject Obj_EnemyWarrior;
	public Text Text_BeginButton;
	public Text Text_ContinuousReset;
	public Image Image_ContinuousResetBg;
	public Button Button_ContinuousReset;
	public Button Button_Reward;
	public Text Text_Reward;
	public Transform ModelPosition;
	public RawImage Rawimg_Light;
	public RawImage Rwaimage_BG;
	[SerializeField]
	public sUI_Difficult[] UI_DifficultAy;
	public Text Text_Placard;

	public InfiniteScrollSys SCRsys;
	/// <summary>
	/// Set by Update: true once server time has reached NowDate.NextTime. Button_Begin refuses to
	/// open the difficulty panel while it is false.
	/// </summary>
	private bool CDTime;
	/// <summary>
	/// Cached from NowDate.GetSurplusTime() in SetSurplusText. It is zero in Continuous mode or
	/// when the treasure is not open, which makes Update blank the countdown and makes Button_Begin
	/// refuse.
	/// </summary>
	private byte SurplusTimeTemp;

	public enum TreasureUIKind : int
	{
		Treasure,
		Continuous,
	}

	/// <summary>
	/// One row of the difficulty panel. Element i of UI_DifficultAy stands for difficulty i + 1 in
	/// SetDifficultPanel.
	/// </summary>
	[Serializable]
	public struct sUI_Difficult
	{
		public Text Text_Difficult;
		public Text Text_Limit;
		public Image Image_Icon;
		public Image Image_Clean;
		public Image Image_Challenge;
		public Text Text_ButtonClean;
		public Button Button_Clean;
		public Text Text_ButtonChallenge;
		public Button Button_Challenge;
	}

	public override string ResName
	{
		get
		{
			return "UI060";
		}
	}

	protected override void OnLoadComplete()
	{
		SCRsys.Init();
		// The list is first sized to the treasure count. OpenKind sizes it again for whichever
		// mode is shown.
		SCRsys.CommonExpand(Singleton<TreasureSys>.Inst.Data.Length);
		TextureManager.Load("T_002", Rawimg_Light);
		TextureManager.Load("T_004", Rwaimage_BG);
		SetUIText();

		// Reset and reward buttons start hidden. Only the Continuous branch of OpenKind turns them
		// on.
		Button_ContinuousReset.gameObject.SetActive(false);
		Button_Reward.gameObject.SetActive(false);
	}

	protected override void OnShow(bool bol)
	{
		if (bol)
		{
			// Falls back to the first treasure so the right-side methods never read a null
			// NowDate.
			if (NowDate == null)
			{
				NowDate = Singleton<TreasureSys>.Inst.Data[0];
			}
			Singleton<TreasureSys>.Inst.RefreshActTime();
			SetTreasureDateToRight();
			SCRsys.RefreshData();
		}
		// Runs on both show and hide, so the difficulty panel always starts closed and the
		// render-slot model is made visible again.
		OpenDifficultPanel(false);
	}

	protected override void OnShow(int[] page)
	{
		// An empty page array means Treasure. Otherwise the first element is cast to the enum, so
		// a page of {1} opens Continuous.
		if (page.Length == 0)
		{
			UIKind = TreasureUIKind.Treasure;
		}
		else
		{
			UIKind = ((TreasureUIKind)page[0]);
		}
		OpenKind();
	}

	private void SetUIText()
	{
		Text_Placard.text = GText.Get(20110u);
		Text_Placard.color = GColor.Game_Color_21;
		Text_Return.text = GText.Get(20003u);
		Text_MyTeamTitle.text = GText.Get(230285u);
		Text_EnemyTitle.text = GText.Get(230286u);
		Text_ContinuousReset.text = GText.Get(161572u);
		Text_Reward.text = GText.Get(161634u);
	}

	public void OpenKind()
	{
		switch (UIKind)
		{
			case TreasureUIKind.Treasure:
				if (NowDate == null)
				{
					NowDate = Singleton<TreasureSys>.Inst.Data[0];
				}
				Text_UITitle.text = GText.Get(230245u);
				Text_BeginButton.text = GText.Get(20554u);
				SetTreasureDateToRight();
				SCRsys.CommonExpand(Singleton<TreasureSys>.Inst.Data.Length);
				SCRsys.RefreshData();
				OpenDifficultPanel(false);
				Button_ContinuousReset.gameObject.SetActive(false);
				Button_Reward.gameObject.SetActive(false);
				break;
			case TreasureUIKind.Continuous:
				// The first open uses group key 1. Later opens re-read the current stage of the
				// group already selected, so progress made since then is shown.
				if (ContiuousDate == null)
				{
					ContiuousDate = Singleton<ContinuousSys>.Inst.ContinuousDic[1].GetNowContinuous();
				}
				else
				{
					ContiuousDate = Singleton<ContinuousSys>.Inst.ContinuousDic[ContiuousDate.Group].GetNowContinuous();
				}				
				Text_UITitle.text = GText.Get(161608u);
				SetContinuousDateToRight();
				// Row count equals the dictionary size. UpdateUnit maps row n to key n + 1, so
				// with 3 groups rows 0..2 read keys 1..3.
				SCRsys.CommonExpand(Singleton<ContinuousSys>.Inst.ContinuousDic.Count);
				SCRsys.RefreshData();
				OpenDifficultPanel(false);

				SetContinuousButtonResetColor();
				Button_ContinuousReset.gameObject.SetActive(true);
				Button_Reward.gameObject.SetActive(true);
				break;
			default:
				break;
		}
	}

	public void SetTreasureDateToRight()
	{
		Text_TitleName.text = NowDate.TreasureName;
		Text_Description.text = NowDate.Description;
		SetSurplusText();
		GetMyWarriorHead();
		CheckTreasureTick();
		SwichKindEnemyWarriorHead();
		// The model comes from the Normal difficulty entry and is loaded in a coroutine, so it can
		// appear after the text is set.
		CoroutineMgr.StartCoroutineEx(ShowModel(NowDate.Group[ETreasureDifficult.Normal].ModelID));
		SetDifficultPanel();
	}

	public void SetContinuousDateToRight()
	{
		Text_TitleName.text = ContiuousDate.TitleName;
		Text_Description.text = ContiuousDate.Content;
		SetSurplusText();
		GetMyWarriorHead();
		CheckContinuousTick();
		SwichKindEnemyWarriorHead();
		// The begin button switches to text 20553 when the group's finish flag is set. That is
		// also the case in which ContinuousChallenge sends a clean request instead of a challenge.
		Text_BeginButton.text = Singleton<ContinuousSys>.Inst.ContinuousDic[(ushort)ContiuousDate.Group].CheckFinishFlag() ? GText.Get(20553u) : GText.Get(20554u);
		CoroutineMgr.StartCoroutineEx(ShowModel(ContiuousDate.ModelID));
	}

	private void SwichKindEnemyWarriorHead()
	{
		switch (UIKind)
		{
			case TreasureUIKind.Treasure:
				// Enemy heads appear only for Reward and Card treasures. Other kinds hide the
				// block and return without touching the icons.
				if (NowDate.mKind == EDungeonKind.Reward || NowDate.mKind == EDungeonKind.Card)
				{
					Obj_EnemyWarrior.SetActive(true);
				}
				else
				{
					Obj_EnemyWarrior.SetActive(false);
					return;
				}
				SetEnemyWarriorHead(NowDate.GetEnemyHeadIcon());
				break;
			case TreasureUIKind.Continuous:
				Obj_EnemyWarrior.SetActive(true);
				SetEnemyWarriorHead(ContiuousDate.GetEnemyHeadIcon());
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Fills slots in order and hides the slots past the array's end, or all slots when the array
	/// is null. With 2 sprites and 5 slots, slots 0 and 1 are shown and 2 to 4 are hidden.
	/// </summary>
	private void SetEnemyWarriorHead(Sprite[] HeadIconAy)
	{
		for (int i = 0; i < EnemyWarrior.Length; i++)
		{
			if (HeadIconAy != null)
			{
				if (HeadIconAy.Length > i)
				{
					EnemyWarrior[i].Obj_Head.SetActive(true);
					EnemyWarrior[i].Image_WarriorHead.sprite = HeadIconAy[i];
				}
				else
				{
					EnemyWarrior[i].Obj_Head.SetActive(false);
				}
			}
			else
			{
				EnemyWarrior[i].Obj_Head.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Reads the formation of the player's current team, where WIdx 255 marks an empty slot. It
	/// hides every tick, so CheckTreasureTick or CheckContinuousTick must run after it to show them
	/// again.
	/// </summary>
	private void GetMyWarriorHead()
	{
		sBattlePosAy Team = Singleton<FormationSys>.Inst.GetFormation(Singleton<GPlayerData>.Inst.GetNowTeam());
		for (int i = 0; i < MyWarrior.Length; i++)
		{
			if (Team.batMan[i].WIdx != 255)
			{
				sSaveMan _Warrior = Singleton<GPlayerData>.Inst.GetWarrior(Team.batMan[i].WIdx);
				MyWarrior[i].Image_WarriorHead.sprite = GFunction.GetWarriorIcon(_Warrior.ID);
				MyWarrior[i].Obj_Head.SetActive(true);
				MyWarrior[i].Image_Tick.gameObject.SetActive(false);
			}
			else
			{
				MyWarrior[i].Obj_Head.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Ticks team members whose warrior ID is in the treasure's enemy ID list. For kinds other than
	/// Reward and Card, every tick is cleared.
	/// </summary>
	private void CheckTreasureTick()
	{
		if (NowDate.mKind != EDungeonKind.Reward && NowDate.mKind != EDungeonKind.Card)
		{
			for (int i = 0; i < MyWarrior.Length; i++)
			{
				MyWarrior[i].Image_Tick.gameObject.SetActive(false);
			}
			return;
		}

		sBattlePosAy Team = Singleton<FormationSys>.Inst.GetFormation(Singleton<GPlayerData>.Inst.GetNowTeam());
		for (int i = 0; i < MyWarrior.Length; i++)
		{
			if (Team.batMan[i].WIdx != 255)
			{
				sSaveMan _Warrior = Singleton<GPlayerData>.Inst.GetWarrior(Team.batMan[i].WIdx);
				MyWarrior[i].Image_Tick.gameObject.SetActive(CheckEnemyWarriorIDAy(_Warrior.ID));
			}
			else
			{
				MyWarrior[i].Image_Tick.gameObject.SetActive(false);
			}
		}
	}

	private void CheckContinuousTick()
	{
		sBattlePosAy Team = Singleton<FormationSys>.Inst.GetFormation(Singleton<GPlayerData>.Inst.GetNowTeam());
		for (int i = 0; i < MyWarrior.Length; i++)
		{
			// Slot 0 is always ticked, even when empty. Other occupied slots are ticked when
			// GFunction.CheckSpecialKind accepts the warrior under the stage's restriction kind
			// and value.
			if (i == 0)
			{
				MyWarrior[i].Image_Tick.gameObject.SetActive(true);
			}
			else if (Team.batMan[i].WIdx != 255)
			{
				sWarriorType _wType = Singleton<GData>.Inst.GetWarriorData(Singleton<GPlayerData>.Inst.GetWarrior(Team.batMan[i].WIdx).ID);
				bool flag = GFunction.CheckSpecialKind(_wType, ContiuousDate.SpecialStintKind, ContiuousDate.SpecialStintValue);
				MyWarrior[i].Image_Tick.gameObject.SetActive(flag);
			}
			else
			{
				MyWarrior[i].Image_Tick.gameObject.SetActive(false);
			}
		}
	}

	private bool CheckEnemyWarriorIDAy(ushort WIdx)
	{
		ushort[] _EnemyWarriorIDAy = NowDate.EnemyWarriorIDAy;
		for (int i = 0; i < _EnemyWarriorIDAy.Length; i++)
		{
			// A zero entry in the enemy list never counts as a match, so an ID of 0 is never
			// ticked.
			if (WIdx == _EnemyWarriorIDAy[i] && _EnemyWarriorIDAy[i] != 0)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Called by the scroll list for row count. It sets the selection marker, title and lock icon,
	/// and binds the row button to Button_ItemOnclick. In Treasure mode the bound value is the
	/// array index; in Continuous mode it is the dictionary key count + 1, which Button_ItemOnclick
	/// uses as a key.
	/// </summary>
	public void UpdateUnit(int count, ref TreasureUnit.TreasureItem unit)
	{
		switch (UIKind)
		{
			case TreasureUIKind.Treasure:
				if (count > Singleton<TreasureSys>.Inst.Data.Length)
				{
					return;
				}
				unit.Image_Select.gameObject.SetActive(Singleton<TreasureSys>.Inst.Data[count] == NowDate ? true : false);
				unit.Text_Title.text = Singleton<TreasureSys>.Inst.Data[count].TreasureName;
				unit.Image_Lock.gameObject.SetActive(Singleton<TreasureSys>.Inst.Data[count].OpenAct ? false : true);
				GFunction.SetButtonListen(ref unit.Button_Item, Button_ItemOnclick, count);
				break;
			case TreasureUIKind.Continuous:
				if (count > Singleton<ContinuousSys>.Inst.ContinuousDic.Count)
				{
					return;
				}
				// Row 0 becomes key 1. A row whose key is not in the dictionary is left unchanged.
				byte _Idx = (byte)(count + 1);
				if (!Singleton<ContinuousSys>.Inst.ContinuousDic.ContainsKey(_Idx))
				{
					return;
				}
				unit.Image_Select.gameObject.SetActive(Singleton<ContinuousSys>.Inst.ContinuousDic[_Idx].GroupID == ContiuousDate.Group ? true : false);
				unit.Text_Title.text = Singleton<ContinuousSys>.Inst.ContinuousDic[_Idx].GroupName;
				unit.Image_Lock.gameObject.SetActive(Singleton<ContinuousSys>.Inst.ContinuousDic[_Idx].AreaOpen ? false : true);
				GFunction.SetButtonListen(ref unit.Button_Item, Button_ItemOnclick, (int)_Idx);
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// The countdown text shows the Minutes and Seconds parts of the remaining span without
	/// padding, so 125 seconds left shows "2:5".
	/// </summary>
	public void Update()
	{
		if (SurplusTimeTemp == 0)
		{
			Text_ReciprocalTime.text = string.Empty;
			return;
		}

		if (Singleton<GData>.Inst.ServerDateTime < NowDate.NextTime)
		{
			CDTime = false;
			TimeSpan span = NowDate.NextTime - Singleton<GData>.Inst.ServerDateTime;
			string time = string.Format("{0}:{1}", span.Minutes, span.Seconds);
			Text_ReciprocalTime.text = string.Format(GText.Get(21405u), time);
		}
		else
		{
			CDTime = true;
			Text_ReciprocalTime.text = string.Empty;
		}
	}

	/// <summary>
	/// Row i uses text 21398 + i for its name and 230199 + i for its level-limit line, and it
	/// checks difficulty i + 1. The clean button shows when that difficulty is passed. The
	/// challenge button shows only when it is open and the level is enough; otherwise the limit
	/// text appears instead.
	/// </summary>
	private void SetDifficultPanel()
	{
		for (int i = 0; i < UI_DifficultAy.Length; i++)
		{
			UI_DifficultAy[i].Text_Difficult.text = GText.Get((uint)(21398 + i));
			UI_DifficultAy[i].Button_Clean.gameObject.SetActive(NowDate.CheckPassFlag(i + 1));
			bool open = NowDate.CheckOpenFlag(i + 1);
			bool lvEnough = CheckLv(i + 1);
			UI_DifficultAy[i].Button_Challenge.gameObject.SetActive(open && lvEnough);
			UI_DifficultAy[i].Text_Limit.gameObject.SetActive(!(open && lvEnough));
			string show = string.Format(GText.Get((uint)(230199 + i)), NowDate.GetTreasureLv(i + 1));
			UI_DifficultAy[i].Text_Limit.text = show;
			UI_DifficultAy[i].Text_ButtonClean.text = GText.Get(21404u);
			UI_DifficultAy[i].Text_ButtonChallenge.text = GText.Get(21403u);
		}
	}

	/// <summary>
	/// While the panel is open, the model in render slot 0 is hidden. Closing the panel shows it
	/// again and replays the Ready animation.
	/// </summary>
	public void OpenDifficultPanel(bool bol)
	{
		DifficultPanel.SetActive(bol);

		if (bol)
		{
			RenderTextureManager.HideModel(0);
		}
		else
		{
			RenderTextureManager.AppearModel(0);
			RenderTextureManager.PlayAni(0, EPlayAniType.Ready);
		}
	}

	/// <summary>
	/// The reset button gets active colours unless StageNum is 1, where it is greyed out. This
	/// matches Button_ContinuousResetOnClick, which ignores clicks at stage 1.
	/// </summary>
	private void SetContinuousButtonResetColor()
	{
		if (ContiuousDate.StageNum != 1)
		{
			Button_ContinuousReset.image.color = GColor.Game_Color_0;
			Image_ContinuousResetBg.color = GColor.Game_Color_0;
			Text_ContinuousReset.color = GColor.Game_Color_21;
		}
		else
		{
			Button_ContinuousReset.image.color = GColor.Game_Color_3;
			Image_ContinuousResetBg.color = GColor.Game_Color_93;
			Text_ContinuousReset.color = GColor.Game_Color_93;
		}
	}

	private void SetSurplusText()
	{
		switch (UIKind)
		{
			case TreasureUIKind.Treasure:
				if (NowDate.OpenAct)
				{
					Text_SurplusTime.text = string.Format(GText.Get(20627u), NowDate.GetSurplusTime());
					Text_SurplusTime.color = GColor.Game_Color_21;
					Image_SurplusTimeBG.gameObject.SetActive(true);
					SurplusTimeTemp = NowDate.GetSurplusTime();					
				}
				else
				{
					Text_SurplusTime.text = NowDate.TreasureOpenTimeSubtitle;
					Text_SurplusTime.color = GColor.Game_Color_52;
					Image_SurplusTimeBG.gameObject.SetActive(true);
					// The background object stays active, but its Image component is turned off,
					// so only the subtitle text shows for a closed treasure.
					Image_SurplusTimeBG.enabled = false;
					SurplusTimeTemp = 0;
				}
				break;
			case TreasureUIKind.Continuous:
				Image_SurplusTimeBG.gameObject.SetActive(false);
				SurplusTimeTemp = 0;
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// In Treasure mode only the remaining-count text is redrawn. In Continuous mode the current
	/// stage is re-read from its group before the right side, the reset colours and the list are
	/// redrawn.
	/// </summary>
	public void Refresh()
	{
		switch (UIKind)
		{
			case TreasureUIKind.Treasure:
				SetSurplusText();
				break;
			case TreasureUIKind.Continuous:
				ContiuousDate = Singleton<ContinuousSys>.Inst.ContinuousDic[ContiuousDate.Group].GetNowContinuous();

				Text_BeginButton.text = Singleton<ContinuousSys>.Inst.ContinuousDic[ContiuousDate.Group].CheckFinishFlag() ? GText.Get(20553u) : GText.Get(20554u);
				SetContinuousDateToRight();
				SetContinuousButtonResetColor();
				SCRsys.RefreshData();
				break;
			default:
				break;
		}
	}

	public void RefreshFormationTick()
	{
		switch (UIKind)
		{
			case TreasureUIKind.Treasure:
				// Heads are set before ticks because GetMyWarriorHead hides every tick.
				GetMyWarriorHead();
				CheckTreasureTick();
				break;
			case TreasureUIKind.Continuous:
				GetMyWarriorHead();
				CheckContinuousTick();
				break;
			default:
				break;
		}
	}

	private void SetDateToAutoFormation()
	{
		switch (UIKind)
		{
			case TreasureUIKind.Treasure:
				// Treasure mode hands over the enemy ID list. Continuous mode passes the stage's
				// restriction kind and value with no ID list.
				Singleton<FormationSys>.Inst.AutoFormation(99, 0, NowDate.EnemyWarriorIDAy);
				break;
			case TreasureUIKind.Continuous:
				Singleton<FormationSys>.Inst.AutoFormation((byte)ContiuousDate.SpecialStintKind, ContiuousDate.SpecialStintValue, null);
				break;
			default:
				break;
		}
	}

	#region UI BUTTON ....

	public void Button_Begin()
	{
		switch (UIKind)
		{
			case TreasureUIKind.Treasure:
				// The panel opens only after the countdown has ended and attempts remain.
				// Otherwise message 230195 is shown.
				if (!CDTime || SurplusTimeTemp == 0)
				{
					Singleton<GMessage>.Inst.ShowMessage(EMessageType.Locale, GText.Get(230195u));
					return;
				}
				OpenDifficultPanel(true);
				break;
			case TreasureUIKind.Continuous:
				ContinuousChallenge();
				break;
			default:
				break;
		}
	}

	public void Button_OpenFormationUI()
	{
		MonoSingleton<UGUIManager>.Inst.NextPage(13, 1,0);
	}

	public void Button_OneClickOnFormation()
	{
		SetDateToAutoFormation();
	}

	public void Button_Colse()
	{
		MonoSingleton<UGUIManager>.Inst.ReturnToMainUI();
	}

	public void Button_ItemOnclick(int index)
	{
		switch (UIKind)
		{
			case TreasureUIKind.Treasure:
				NowDate = Singleton<TreasureSys>.Inst.Data[index];
				SetTreasureDateToRight();
				SCRsys.RefreshData();
				break;
			case TreasureUIKind.Continuous:
				// Here index is the dictionary key bound in UpdateUnit. A group whose area is not
				// open only shows a message.
				if (!Singleton<ContinuousSys>.Inst.ContinuousDic[(ushort)index].AreaOpen)
				{
					Singleton<GMessage>.Inst.ShowMessage(EMessageType.Locale, GText.Get(21111u));
					return;
				}
				ContiuousDate = Singleton<ContinuousSys>.Inst.ContinuousDic[(ushort)index].GetNowContinuous();
				SetContinuousDateToRight();
				SetContinuousButtonResetColor();
				SCRsys.RefreshData();
				break;
			default:
				break;
		}
	}
	
	public void Button_Challenge(int diffcult)
	{
		// The checks run in order: the difficulty exists, the bag has room (Reward kind only),
		// attempts remain, the level is enough, and the last-dungeon flag passes. Any failure
		// returns before a packet is written.
		if (!NowDate.Group.ContainsKey((ETreasureDifficult)diffcult))
		{
			D.log("無此難度資料");
			return;
		}
		if(NowDate.mKind == EDungeonKind.Reward)
		{
			if (!CheckBag())
			{
				return;
			}
		}
		
        if (!CheckSurplusTime())
        {
            return;
        }

        if (!CheckLv(diffcult))
        {
			D.log("等級不足");
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Locale, GText.Get(230194u));
            return;
        }

		if (!NowDate.CheckLastDungeonFlag(diffcult))
		{
			return;
		}

		SendChallengeSocket((ETreasureDifficult)diffcult);
	}

    public void Button_Clean(int diffcult)
    {
        // Same chain as Button_Challenge but with no level check. The panel closes after the
        // request is sent.
        if (!NowDate.Group.ContainsKey((ETreasureDifficult)diffcult))
        {
			D.log("無此難度資料");
            return;
        }
        if (NowDate.mKind == EDungeonKind.Reward)
        {
            if (!CheckBag())
            {
                return;
            }
        }
        
        if (!CheckSurplusTime())
        {
            return;
        }
        if (!NowDate.CheckLastDungeonFlag(diffcult))
        {
            return;
        }

        SendCleanSocket((ETreasureDifficult)diffcult);

        OpenDifficultPanel(false);
    }

    public void Button_Return()
	{
		MonoSingleton<UGUIManager>.Inst.LastPage();
	}

	public void Button_RewardOnClick()
	{
		Singleton<RewardBoxSys>.Inst.SetRewards(ContiuousDate.PassPrize);
		Singleton<RewardBoxSys>.Inst.OpenRewardBox(GText.Get(161634u), GText.Get(161635u), string.Empty);
	}

	public void Button_ContinuousResetOnClick()
	{
		if (ContiuousDate.StageNum == 1)
		{
			return;
		}

		Singleton<ContinuousSys>.Inst.SendResetTimeSocket(ContiuousDate.UISellNum, ContiuousDate.Group);
	}

	public void ContinuousChallenge()
	{
		if (!ContiuousDate.CheckAreaFlag())					//區域開啟檢查
		{
			Singleton<GMessage>.Inst.ShowMessage(EMessageType.Locale, ContiuousDate.NoOpenFlagMsg);
			return;
		}

		// CheckContinuousLv returns true when the player's level is below LimitLv, so true here
		// blocks the challenge.
		if (CheckContinuousLv())								//等級檢查
		{
			Singleton<GMessage>.Inst.ShowMessage(EMessageType.Locale, string.Format(GText.Get(161653u), ContiuousDate.LimitLv));
			return;
		}

		if (!CheckBag())										//背包檢查
		{
			return;
		}

		if (ContiuousDate.CheckPassFlag())                      //檢查是否為此挑戰關卡是否為通關關卡不可重打
		{
			Singleton<GMessage>.Inst.ShowMessage(EMessageType.Locale, GText.Get(28127u));
			return;
		}

		if (CheckFinishFlag())									//是否已挑戰完切號
		{
			// A finished group sends a clean request keyed by DungeonID instead of a new
			// challenge.
			Singleton<ContinuousSys>.Inst.SendCleanContiuous(ContiuousDate.DungeonID);
		}
		else
		{
			if (!ContiuousDate.NoOnePassSpecialKind())			//是否符合出戰要求，如不符合跳提示
			{
				NoWarriorConformPrompt();
				return;
			}
			Singleton<ContinuousSys>.Inst.SendChallengeContiuous(ContiuousDate);
		}
	}
    /// <summary>
    /// The battle name is set first, then the difficulty's ID is pushed into the shared TPacket.
    /// The push must come before SendMsg, which sends what was pushed.
    /// </summary>
    public void SendChallengeSocket(ETreasureDifficult diff)
    {
        MonoSingleton<BattleSys>.Inst.SetBattleName(NowDate.TreasureName);
        TPacket.PushDWord(NowDate.Group[diff].ID);
        GSocket.SendMsg(5, 7, true);
    }

    public void SendCleanSocket(ETreasureDifficult diff)
    {
        TPacket.PushDWord(NowDate.Group[diff].ID);
        GSocket.SendMsg(5, 8, true);
    }

    /// <summary>
    /// The confirm button's callback still sends the challenge, so the player can go ahead with a
    /// team that does not meet the requirement.
    /// </summary>
    private void NoWarriorConformPrompt()
	{
		Singleton<GMessage>.Inst.ShowMessageBox(GText.Get(161632u), GText.Get(161633u), null, 0, null, 0, GText.Get(20002u), delegate(GameObject obj, int t)
		{
			Singleton<ContinuousSys>.Inst.SendChallengeContiuous(ContiuousDate);
		}, 0, GText.Get(20554u), TextAnchor.MiddleCenter);
	}

	#endregion

	/// <summary>
	/// Builds an Appearance from the NPC data for ModelID, waits for render slot 0 to finish
	/// loading the model, and then plays its Ready animation.
	/// </summary>
	public IEnumerator ShowModel(ushort ModelID)
	{
		Appearance apperance = new Appearance(0, Singleton<GData>.Inst.GetNpcBasicData(ModelID));
		yield return CoroutineMgr.StartCoroutineEx(RenderTextureManager.ShowModel_Complete(0, ModelPosition, apperance)).coroutine;
		RenderTextureManager.PlayAni(0, EPlayAniType.Ready);
	}

	#region CHECK ...

	public bool CheckSurplusTime()
	{
		// With no attempts left, a one-button message box opens and the caller stops.
		if (NowDate.GetSurplusTime() == 0)
		{
			Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.Get(28127u), GText.Get(28087u), null, 0, null, 0, string.Empty, TextAnchor.MiddleCenter);
			return false;
		}
		return true;
	}

	private bool CheckLv(int DifficultIdx)
	{
		// A level equal to the requirement passes: a player at level 30 facing a requirement of 30
		// gets true.
		return Singleton<GPlayerData>.Inst.Lv < NowDate.Group[(ETreasureDifficult)DifficultIdx].Level ? false : true;
	}

	private bool CheckContinuousLv()
	{
		return Singleton<GPlayerData>.Inst.Lv < ContiuousDate.LimitLv;
	}

	private bool CheckFinishFlag()
	{
		return Singleton<ContinuousSys>.Inst.ContinuousDic[ContiuousDate.Group].CheckFinishFlag();
	}

	private bool CheckBag()
	{
		// When the bag is full, a message box opens whose button calls OpenBag, and the caller
		// stops.
		if (GFunction.CheckBagIsFull())
		{
			Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.Get(28008u), GText.Get(28009u), null, 0, OpenBag, 0, GText.Get(20004u), TextAnchor.MiddleCenter);
			return false;
		}
		return true;
	}

	private void OpenBag(GameObject obj, int t)
	{
		Singleton<BagSys>.Inst.OpenBagUI(BagSys.eBagKind.Bag);
	}

	#endregion
}
