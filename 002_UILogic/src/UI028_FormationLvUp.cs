/*
 * Runs a formation training screen made of slots, each pairing a warrior with a formation item for
 * a timed training. Opening the screen resets the slots and starts a refresh chain. UpdateData
 * sends request 4/52 for slot UpdateNum. SetInformation writes a slot's warrior, formation and
 * bonus inputs and calls GetReciprocal, whose timer callback redraws the slot with UpdateUI and
 * ReBtnState and, while UpdateIng is set, advances UpdateNum and calls UpdateData again. A
 * repeating StartTime counts the remaining times down and requeries a slot at zero. Training,
 * quick finish and collection go out as paid consumes or socket messages whose callbacks redraw or
 * restart the chain.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class UI028_FormationLvUp : BaseUGUI
{
	public override string ResName
	{
		get
		{
			return "UI028";
		}
	}

	/// <summary>
	/// Hidden by UpdateData from VIP level 5 up and shown below it.
	/// </summary>
	public GameObject mVip5Block;

	/// <summary>
	/// Base experience per training option, indexed by a slot's TimeKind minus one, so TimeKind 1
	/// gives 150 and 3 gives 2550. Rcv_4_51 multiplies it by the bonus and the server-sent factor.
	/// </summary>
	private ushort[] BASE_EXP = new ushort[]
	{
		150,
		1050,
		2550
	};

	/// <summary>
	/// Widgets of the training sub page filled by ShowSubUI; it reuses the slot struct, but only
	/// the name, icon, exp bar, UpRate and WarName fields are written.
	/// </summary>
	public UI028_FormationLvUp.FormationLvUpSlot PracticePage;

	public Image WarriorIcon;

	public Image WarriorBlock;

	public Text WarriorLv;

	public Image WarriorStar;

	/// <summary>
	/// Truncated bonus from the most recent UpdateUI call for a slot whose warrior resolved.
	/// ShowSubUI reads it as is, so it reflects whichever slot was refreshed last.
	/// </summary>
	public int BounsValue;

	/// <summary>
	/// Slot whose training page was opened by BtnStartTrain; StartTrain reads its warrior and bag
	/// index from this slot.
	/// </summary>
	private byte nowSolt;

	/// <summary>
	/// One text per training option, filled by SetCostValue in the 1Hr, 4Hr, 8Hr order that
	/// ShowSubUI queries.
	/// </summary>
	public Text[] CostInfo;

	private uint GoldCost;

	/// <summary>
	/// Scratch values of the last GetReciprocal reply: the timer record, its end time as a
	/// DateTime, and that end minus server time.
	/// </summary>
	private sRoleTimeCountInfo RoleTimer;

	private bool UpdateIng;

	private byte UpdateNum;

	private DateTime timeT;

	private TimeSpan leftTime;

	/// <summary>
	/// Role timer id per slot index, sent to RoleCountSys and used as the key into its reply.
	/// </summary>
	private byte[] TIMER_ID = new byte[]
	{
		5,
		6
	};

	/// <summary>
	/// Remaining training time per slot, held as default(DateTime) plus the seconds left so its
	/// time of day reads as the countdown; 3725 seconds left shows 01:02:05. Reallocated whenever
	/// the screen resets.
	/// </summary>
	private DateTime[] mRemiadTime;

	public GameObject mSubUI;

	/// <summary>
	/// Looping effects started on the slot Effect transforms in OnShow and handed back to EffectSys
	/// in CloseUI.
	/// </summary>
	public EffectData[] mIconEffect = new EffectData[(int)GConst.Num_FormationLvUpslot];

	/// <summary>
	/// True until the first OnShow, which does the one-time mask and texture setup.
	/// </summary>
	private bool isInit = true;

	/// <summary>
	/// Active state of each slot's BlackWarrior mask as UpdateUI left it. The TextureManager.Load
	/// callbacks in BtnFinish and OnShow(int[]) restore it once the mask texture has loaded.
	/// Allocated in OnShow(int[]) on first use.
	/// </summary>
	private bool[] BlackMaskTemp;

	/// <summary>
	/// Display values per training option for SetCostValue's text. ExpShow equals BASE_EXP, and
	/// CostKindShow holds text ids that are formatted with the option's price.
	/// </summary>
	private int[] TimeShow = new int[]
	{
		1,
		5,
		12
	};

	private int[] ExpShow = new int[]
	{
		150,
		1050,
		2550
	};

	private uint[] CostKindShow = new uint[]
	{
		980058U,
		980059U,
		980059U
	};

	/// <summary>
	/// Price per training option from UIConsumeSys, indexed by StartTrain's pos minus one; each
	/// entry is 0 until SetCostValue writes it.
	/// </summary>
	private uint[] CoinCost = new uint[3];

	/// <summary>
	/// Whether a slot's countdown is running. GetReciprocal sets it when time remains, and
	/// StartTime clears it at zero.
	/// </summary>
	private bool[] isTime = new bool[2];

	/// <summary>
	/// Shows or hides the training sub page for slot index; hiding returns at once. Showing fills
	/// formation and warrior details from FormationSys and player data, then queries the three
	/// training prices, which arrive later in SetCostValue.
	/// </summary>
	public void ShowSubUI(bool isShow, byte index = 0)
	{
		this.mSubUI.SetActive(isShow);
		if (!isShow)
		{
			return;
		}
		FormationSys.FormationLvUPUnit formaLvUnit = Singleton<FormationSys>.Inst.GetFormaLvUnit(index);
		sItemType itemType = Singleton<GData>.Inst.GetItemType(formaLvUnit.Use.ID);
		sFormationType formationData = Singleton<GData>.Inst.GetFormationData((byte)itemType.SetOfEquip);
		this.PracticePage.FormaName.text = GText.Get(formationData.NameStr, new string[0]);
		// GrowLv is zero-based, so GrowLv 0 shows Lv.1. The same GrowLv + 1 picks the experience
		// column.
		this.PracticePage.FormaIcon.Lv.text = "Lv." + (formaLvUnit.Use.GrowLv + 1).ToString();
		this.PracticePage.FormaIcon.Icon.sprite = GFunction.GetFormationIcon(formationData.IconNo);
		this.PracticePage.FormaIcon.IconBlock.sprite = GFunction.GetColorLvIcon(itemType.ColorLv);
		this.PracticePage.FormaExpBarText.text = string.Concat(new object[]
		{
			formaLvUnit.Use.AttrAy[1],
			"/",
			this.GetFormationExpBase(formaLvUnit.Use.GrowLv + 1, (int)itemType.ColorLv)
		});
		// Fill is current experience AttrAy[1] over the amount needed for this level; 75 of 150
		// gives 0.5.
		float fillAmount = (float)formaLvUnit.Use.AttrAy[1];
		float num = (float)this.GetFormationExpBase(formaLvUnit.Use.GrowLv + 1, (int)itemType.ColorLv);
		this.PracticePage.FormaExpBarSlider.fillAmount = fillAmount / num;
		// BounsValue is a whole multiplier, so (BounsValue - 1) * 100 shows 2 as 100% and 1 as 0%.
		this.PracticePage.UpRate.text = GText.Get(68733U, new string[0]) + (this.BounsValue - 1) * 100 + "%";
		sSaveMan warrior = Singleton<GPlayerData>.Inst.GetWarrior(formaLvUnit.WIdx);
		sWarriorType warriorData = Singleton<GData>.Inst.GetWarriorData(warrior.ID);
		this.WarriorIcon.sprite = GFunction.GetWarriorIcon(warrior.ID);
		// Rarity plus one serves as the color level for both the frame and the name color.
		this.WarriorBlock.sprite = GFunction.GetColorLvIcon((byte)(warriorData.Rarity + 1));
		this.PracticePage.WarName.text = GText.Get(warriorData.Name, new string[0]);
		this.PracticePage.WarName.color = GColor.GetColorLv((byte)(warriorData.Rarity + 1));
		this.WarriorLv.text = "Lv." + warrior.Level.Lv.ToString();
		this.WarriorStar.sprite = GFunction.GetRankStarIcon(warrior.Rank);
		EUISell[] idAy = new EUISell[]
		{
			EUISell.FormationTrain1Hr,
			EUISell.FormationTrain4Hr,
			EUISell.FormationTrain8Hr
		};
		// The ids are ordered so that SetCostValue's loop index lines up with CostInfo, CoinCost
		// and the Show arrays.
		Singleton<UIConsumeSys>.Inst.Send_UIQuery(idAy, new UIConsumeSys.UIQueryCallback(this.SetCostValue), false, new ushort[0]);
	}

	/// <summary>
	/// Redraws one slot from FormationSys.GetFormaLvUnit(index). It resets the bonus texts, fills
	/// the warrior half (WIdx 255 means none) and the formation half (Use.ID 65535 means none), and
	/// enables DoBtn only when both are present. It also recomputes BounsValue and records the mask
	/// state.
	/// </summary>
	public void UpdateUI(byte index)
	{
		FormationSys.FormationLvUPUnit formaLvUnit = Singleton<FormationSys>.Inst.GetFormaLvUnit(index);
		this.mFormaSlotAy[(int)index].BlackWarrior.SetActive(false);
		this.mFormaSlotAy[(int)index].UpRate.text = "0%";
		this.mFormaSlotAy[(int)index].LeadAddText.text = string.Format(GText.Get(69913U, new string[0]), GText.Get(69916U, new string[0]));
		this.mFormaSlotAy[(int)index].SkillAddText.text = string.Format(GText.Get(69914U, new string[0]), GText.Get(69916U, new string[0]));
		this.mFormaSlotAy[(int)index].SkillAddText.color = GColor.Game_Color_1;
		this.mFormaSlotAy[(int)index].LeadAddText.color = GColor.Game_Color_1;
		// No warrior: placeholder name, dark mask shown, and both bonus lines cleared.
		if (formaLvUnit.WIdx == 255)
		{
			this.mFormaSlotAy[(int)index].WarName.text = GText.Get(20272U, new string[0]);
			this.mFormaSlotAy[(int)index].WarName.color = GColor.Game_Color_1;
			this.mFormaSlotAy[(int)index].BlackWarrior.SetActive(true);
			this.mFormaSlotAy[(int)index].LeadAddText.text = string.Empty;
			this.mFormaSlotAy[(int)index].SkillAddText.text = string.Empty;
		}
		else
		{
			sSaveMan warrior = Singleton<GPlayerData>.Inst.GetWarrior(formaLvUnit.WIdx);
			// A warrior index that resolves to ID 0 keeps the reset texts but still hides the mask
			// below.
			if (warrior.ID != 0)
			{
				sWarriorType warriorData = Singleton<GData>.Inst.GetWarriorData(warrior.ID);
				// A warrior with Character 1 (0.06), LeadVaule 8000 and SkillVaule 0 gives 1 + 0.2
				// + 0.06 = 1.26. The int cast makes that 1, so the rate reads 0%.
				this.BounsValue = (int)this.Bonus_formula(warriorData, this.mFormaSlotAy[(int)index].SkillVaule, (float)this.mFormaSlotAy[(int)index].LeadVaule);
				this.mFormaSlotAy[(int)index].UpRate.text = (this.BounsValue - 1) * 100 + "%";
				// Any nonzero skill value switches the skill line to its highlighted text and
				// color.
				if (this.mFormaSlotAy[(int)index].SkillVaule != 0)
				{
					this.mFormaSlotAy[(int)index].SkillAddText.text = string.Format(GText.Get(69914U, new string[0]), GText.Get(69915U, new string[0]));
					this.mFormaSlotAy[(int)index].SkillAddText.color = GColor.Game_Color_51;
				}
				// The lead line is highlighted only when LeadVaule / 40000 exceeds 0.01, that is,
				// LeadVaule above 400.
				if ((double)this.mFormaSlotAy[(int)index].LeadVaule / 40000.0 > 0.01)
				{
					this.mFormaSlotAy[(int)index].LeadAddText.text = string.Format(GText.Get(69913U, new string[0]), GText.Get(69915U, new string[0]));
					this.mFormaSlotAy[(int)index].LeadAddText.color = GColor.Game_Color_51;
				}
				this.mFormaSlotAy[(int)index].WarName.text = GText.Get(warriorData.Name, new string[0]);
				this.mFormaSlotAy[(int)index].WarName.color = GColor.GetColorLv((byte)(warriorData.Rarity + 1));
				// Rcv_Train sets warrior State to 2 when training starts, and Rcv_4_51 sets it
				// back to 0.
				if (warrior.State != 0)
				{
					this.ShowModel(index, this.mFormaSlotAy[(int)index].Model.transform, true);
				}
				else
				{
					this.ShowModel(index, this.mFormaSlotAy[(int)index].Model.transform, false);
				}
			}
			this.mFormaSlotAy[(int)index].BlackWarrior.SetActive(false);
		}
		this.mFormaSlotAy[(int)index].FormaIcon.IconBtn.interactable = true;
		// Color for the name and icon parts when no valid formation is set; a resolved item
		// replaces it with its color level.
		Color color = GColor.Game_Color_91;
		if (formaLvUnit.Use.ID != 65535)
		{
			sItemType itemType = Singleton<GData>.Inst.GetItemType(formaLvUnit.Use.ID);
			// An item id that resolves to ID 0 keeps the default color and skips the formation
			// details, but HideGroup is still shown.
			if (itemType.ID != 0)
			{
				sFormationType formationData = Singleton<GData>.Inst.GetFormationData((byte)itemType.SetOfEquip);
				color = GColor.GetColorLv(itemType.ColorLv);
				this.mFormaSlotAy[(int)index].FormaName.text = GText.Get(formationData.NameStr, new string[0]);
				this.mFormaSlotAy[(int)index].FormaExpBarText.text = string.Concat(new object[]
				{
					formaLvUnit.Use.AttrAy[1],
					"/",
					this.GetFormationExpBase(formaLvUnit.Use.GrowLv + 1, (int)itemType.ColorLv)
				});
				this.mFormaSlotAy[(int)index].FormaExpBarSlider.fillAmount = (float)formaLvUnit.Use.AttrAy[1] / (float)this.GetFormationExpBase(formaLvUnit.Use.GrowLv + 1, (int)itemType.ColorLv);
				this.mFormaSlotAy[(int)index].FormaIcon.Kind.text = GFunction.GetFormationAptStr(itemType.ColorLv);
				this.mFormaSlotAy[(int)index].FormaIcon.Icon.sprite = GFunction.GetFormationIcon(formationData.IconNo);
				this.mFormaSlotAy[(int)index].FormaIcon.Lv.text = (formaLvUnit.Use.GrowLv + 1).ToString();
				this.mFormaSlotAy[(int)index].FormaIcon.Icon.rectTransform.sizeDelta = new Vector2(65f, 65f);
				this.mFormaSlotAy[(int)index].FormaIcon.IconBlock.sprite = GFunction.GetColorLvIcon(itemType.ColorLv);
				this.mFormaSlotAy[(int)index].Effect.SetActive(false);
			}
			this.mFormaSlotAy[(int)index].FormaIcon.HideGroup.SetActive(true);
		}
		else
		{
			// Empty formation slot: placeholder sprite at a smaller size, empty bar, and the
			// pick-formation effect visible.
			this.mFormaSlotAy[(int)index].FormaIcon.Icon.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk036");
			this.mFormaSlotAy[(int)index].FormaIcon.Kind.text = string.Empty;
			this.mFormaSlotAy[(int)index].FormaExpBarSlider.fillAmount = 0f;
			this.mFormaSlotAy[(int)index].FormaExpBarText.text = "0/0";
			this.mFormaSlotAy[(int)index].FormaName.text = GText.Get(20271U, new string[0]);
			this.mFormaSlotAy[(int)index].FormaIcon.Icon.rectTransform.sizeDelta = new Vector2(40f, 42f);
			this.mFormaSlotAy[(int)index].FormaIcon.HideGroup.SetActive(false);
			this.mFormaSlotAy[(int)index].FormaIcon.IconBlock.sprite = GFunction.GetColorLvIcon(99);
			this.mFormaSlotAy[(int)index].Effect.SetActive(true);
			// Slot 1 keeps the effect hidden below VIP level 5, the same threshold UpdateData uses
			// for mVip5Block.
			if (index == 1 && Singleton<GPlayerData>.Inst.VipLv < 5)
			{
				this.mFormaSlotAy[(int)index].Effect.SetActive(false);
			}
		}
		this.mFormaSlotAy[(int)index].FormaName.color = color;
		for (int i = 0; i < this.mFormaSlotAy[(int)index].FormaIcon.ColorObjAy.Length; i++)
		{
			this.mFormaSlotAy[(int)index].FormaIcon.ColorObjAy[i].color = color;
		}
		this.mFormaSlotAy[(int)index].FormaIcon.NoPlusBlock.SetActive(false);
		// Training needs both a formation and a warrior; otherwise DoBtn is disabled and greyed.
		if (formaLvUnit.Use.ID != 65535 && formaLvUnit.WIdx != 255)
		{
			this.mFormaSlotAy[(int)index].DoBtn.interactable = true;
			this.mFormaSlotAy[(int)index].DoBtn.gameObject.GetComponent<Image>().color = Color.white;
		}
		else
		{
			this.mFormaSlotAy[(int)index].DoBtn.interactable = false;
			this.mFormaSlotAy[(int)index].DoBtn.gameObject.GetComponent<Image>().color = Color.gray;
		}
		// Recorded after every toggle above, so the mask texture reload callbacks restore this
		// exact state.
		this.BlackMaskTemp[(int)index] = this.mFormaSlotAy[(int)index].BlackWarrior.activeInHierarchy;
	}

	/// <summary>
	/// Applies one slot's data to the slot that FormationSys.mNowChooseLvUnit points at, then
	/// requeries that slot's timer. All-zero arguments leave the stored slot data untouched and
	/// only trigger the requery.
	/// </summary>
	public void SetInformation(byte WarIdx, ushort FormIdx, byte SkillValue, int LeadValue, byte timeKind)
	{
		this.mSubUI.SetActive(false);
		RenderTextureManager.HideModel(Singleton<FormationSys>.Inst.mNowChooseLvUnit);
		if (WarIdx != 0 || FormIdx != 0 || SkillValue != 0 || LeadValue != 0 || timeKind != 0)
		{
			// The warrior and formation go into FormationSys. Lead, skill and time kind stay on
			// the slot struct, where UpdateUI and Rcv_4_51 read them.
			Singleton<FormationSys>.Inst.SetFormaLvUnit(Singleton<FormationSys>.Inst.mNowChooseLvUnit, WarIdx);
			Singleton<FormationSys>.Inst.DoSetLvUp(FormIdx);
			this.mFormaSlotAy[(int)Singleton<FormationSys>.Inst.mNowChooseLvUnit].LeadVaule = LeadValue;
			this.mFormaSlotAy[(int)Singleton<FormationSys>.Inst.mNowChooseLvUnit].SkillVaule = SkillValue;
			this.mFormaSlotAy[(int)Singleton<FormationSys>.Inst.mNowChooseLvUnit].TimeKind = timeKind;
			// isFinish records whether a warrior is assigned. GetReciprocal uses it to pick Finish
			// rather than ready once the timer has run out.
			if (WarIdx == 255)
			{
				this.mFormaSlotAy[(int)Singleton<FormationSys>.Inst.mNowChooseLvUnit].isFinish = false;
			}
			else
			{
				this.mFormaSlotAy[(int)Singleton<FormationSys>.Inst.mNowChooseLvUnit].isFinish = true;
			}
		}
		// Its callback redraws the slot and, during a refresh chain, moves on to the next slot.
		this.GetReciprocal(Singleton<FormationSys>.Inst.mNowChooseLvUnit);
	}

	/// <summary>
	/// One step of the refresh chain. While UpdateNum is below the slot count, it requests that
	/// slot through SendSokect_4_52; GetReciprocal's callback then increments UpdateNum and calls
	/// back here. The chain ends by clearing UpdateIng.
	/// </summary>
	private void UpdateData()
	{
		if (Singleton<GPlayerData>.Inst.VipLv >= 5)
		{
			this.mVip5Block.SetActive(false);
		}
		else
		{
			this.mVip5Block.SetActive(true);
		}
		if ((int)this.UpdateNum < (int)GConst.Num_FormationLvUpslot)
		{
			this.SendSokect_4_52(this.UpdateNum);
		}
		else
		{
			this.UpdateIng = false;
		}
	}

	/// <summary>
	/// Rewires a slot's buttons for its eBtnState. Every listener is removed first so repeated
	/// refreshes do not stack handlers. In ready, DoBtn opens the training page and the icon and
	/// warrior buttons pick a formation or warrior. In onWork, DoBtn offers a paid quick finish,
	/// and in Finish it collects. Outside ready, the icon and warrior buttons get no listener.
	/// </summary>
	private void ReBtnState(byte pos)
	{
		Text componentInChildren = this.mFormaSlotAy[(int)pos].DoBtn.GetComponentInChildren<Text>();
		this.mFormaSlotAy[(int)pos].DoBtn.onClick.RemoveAllListeners();
		this.mFormaSlotAy[(int)pos].FormaIcon.IconBtn.onClick.RemoveAllListeners();
		this.mFormaSlotAy[(int)pos].SelectWarrior.onClick.RemoveAllListeners();
		switch (this.mFormaSlotAy[(int)pos].eBtnState)
		{
		case UI028_FormationLvUp.PracticeState.ready:
			// Each lambda captures the byte parameter pos, so the handler keeps this slot's index.
			this.mFormaSlotAy[(int)pos].DoBtn.onClick.AddListener(delegate()
			{
				this.BtnStartTrain(pos);
			});
			this.mFormaSlotAy[(int)pos].FormaIcon.IconBtn.onClick.AddListener(delegate()
			{
				this.SelectFormation(pos);
			});
			this.mFormaSlotAy[(int)pos].SelectWarrior.onClick.AddListener(delegate()
			{
				this.SelectWarrior(pos);
			});
			componentInChildren.text = GText.Get(20283U, new string[0]);
			break;
		case UI028_FormationLvUp.PracticeState.onWork:
			componentInChildren.text = GText.Get(20286U, new string[0]);
			this.mFormaSlotAy[(int)pos].DoBtn.onClick.AddListener(delegate()
			{
				this.BtnStartQuick(pos);
			});
			break;
		case UI028_FormationLvUp.PracticeState.Finish:
			this.mFormaSlotAy[(int)pos].DoBtn.onClick.AddListener(delegate()
			{
				this.BtnFinish(pos);
			});
			componentInChildren.text = GText.Get(20285U, new string[0]);
			break;
		}
	}

	/// <summary>
	/// Routes sub page buttons by GameObject name: B02 to B04 start training options 1 to 3, and
	/// any other name does nothing.
	/// </summary>
	public void BtnHandle(Button btn)
	{
		string name = btn.name;
		switch (name)
		{
		case "ClosePractice":
			this.ShowSubUI(false, 0);
			break;
		case "B02":
			this.StartTrain(1);
			break;
		case "B03":
			this.StartTrain(2);
			break;
		case "B04":
			this.StartTrain(3);
			break;
		}
	}

	public void NewHandUI()
	{
	}

	/// <summary>
	/// Starts training option pos (1 to 3) for slot nowSolt. If CoinCost for the option exceeds the
	/// player's money, a hint is shown and nothing is sent. The pushed bytes are copied into
	/// TPacket.TempBuf and sent with the consume; a pos outside 1 to 3 falls back to the 1Hr id.
	/// </summary>
	private void StartTrain(byte pos)
	{
		if (this.CoinCost[(int)pos - 1] > Singleton<GPlayerData>.Inst.Money)
		{
			GFunction.NotEnoughHint(ItemSys.eItemValueKind.Money_3, null, null);
			return;
		}
		// Slot numbers on the wire are one-based, so slot 0 is sent as 1.
		TPacket.PushByte(Singleton<FormationSys>.Inst.mFormaLvUpAy[(int)this.nowSolt].WIdx);
		TPacket.PushByte((byte)(this.nowSolt + 1));
		TPacket.PushWord(Singleton<FormationSys>.Inst.mFormaLvUpAy[(int)this.nowSolt].BagIdx);
		TPacket.SendBufToTemp();
		EUISell id;
		switch (pos)
		{
		case 1:
			id = EUISell.FormationTrain1Hr;
			break;
		case 2:
			id = EUISell.FormationTrain4Hr;
			break;
		case 3:
			id = EUISell.FormationTrain8Hr;
			break;
		default:
			id = EUISell.FormationTrain1Hr;
			break;
		}
		Singleton<UIConsumeSys>.Inst.Send_UIConsume(id, TPacket.TempBuf, new UIConsumeSys.UIConsumerCallback(this.Rcv_Train), 0);
	}

	/// <summary>
	/// Callback of ShowSubUI's price query. For each returned id, it stores the next price in
	/// CoinCost and builds that option's text from hours, experience and price, indexing the
	/// three-entry arrays in parallel with id.
	/// </summary>
	private void SetCostValue(bool isSucess, EUISell[] id)
	{
		for (int i = 0; i < id.Length; i++)
		{
			this.CoinCost[i] = Singleton<UIConsumeSys>.Inst.GetUIConsumerNextPrice(id[i]);
			this.CostInfo[i].text = string.Format(GText.Get(980060U, new string[0]), this.TimeShow[i]) + "\n" + string.Format(GText.Get(980061U, new string[0]), this.ExpShow[i]) + "\n" + string.Format(GText.Get(this.CostKindShow[i], new string[0]), this.CoinCost[i]) + "\n";
		}
	}

	/// <summary>
	/// Ready-state DoBtn handler. It marks the slot as current both in FormationSys, which
	/// Rcv_Train reads, and in nowSolt, which StartTrain reads, then opens the sub page.
	/// </summary>
	private void BtnStartTrain(byte idx)
	{
		Singleton<FormationSys>.Inst.mNowChooseLvUnit = idx;
		this.ShowSubUI(true, idx);
		this.nowSolt = idx;
	}

	/// <summary>
	/// onWork DoBtn handler: slot 0 uses the left quick id and any other slot uses the right one.
	/// It queries the current price, then shows a one-button box with that price and the player's
	/// FakeMoney; confirming calls QuickBack with idx as the tag.
	/// </summary>
	private void BtnStartQuick(byte idx)
	{
		EUISell sellNum;
		if (idx == 0)
		{
			sellNum = EUISell.FormationQuickL;
		}
		else
		{
			sellNum = EUISell.FormationQuickR;
		}
		Singleton<UIConsumeSys>.Inst.Send_UIQuery(sellNum, delegate(bool success, EUISell[] id)
		{
			if (success)
			{
				uint uiconsumerNextPrice = Singleton<UIConsumeSys>.Inst.GetUIConsumerNextPrice(sellNum);
				this.GoldCost = uiconsumerNextPrice;
				string text = string.Empty;
				text += string.Format(GText.Get(21459U, new string[0]), uiconsumerNextPrice);
				text = text + "\n" + string.Format(GText.Get(21460U, new string[0]), Singleton<GPlayerData>.Inst.FakeMoney);
				Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.Get(20286U, new string[0]), text, null, 0, new OnClickEvent3(this.QuickBack), idx, GText.Get(20287U, new string[0]), TextAnchor.MiddleCenter);
			}
		}, true, (ushort)0);
	}

	/// <summary>
	/// Sends the quick-finish consume for the tagged slot with its one-based number as payload. It
	/// makes that slot current so that Rcv_Train redraws it on failure.
	/// </summary>
	private void QuickBack(GameObject Obj, int tagIndex)
	{
		EUISell idAndInvoker;
		if (tagIndex == 0)
		{
			idAndInvoker = EUISell.FormationQuickL;
		}
		else
		{
			idAndInvoker = EUISell.FormationQuickR;
		}
		Singleton<FormationSys>.Inst.mNowChooseLvUnit = (byte)tagIndex;
		TPacket.PushByte((byte)(tagIndex + 1));
		TPacket.SendBufToTemp();
		Singleton<UIConsumeSys>.Inst.Send_UIConsume(idAndInvoker, TPacket.TempBuf, new UIConsumeSys.UIConsumerCallback(this.Rcv_Train), 0);
		D.log("突飛猛進" + this.mFormaSlotAy, new object[0]);
	}

	/// <summary>
	/// Finish-state DoBtn handler: sends message 4/51 with the one-based slot number. It sets
	/// mNowChooseLvUnit first, and Rcv_4_51 reads that. It also reloads both mask textures,
	/// restoring each mask's BlackMaskTemp state once loaded, and hides this slot's model.
	/// </summary>
	private void BtnFinish(byte idx)
	{
		Singleton<FormationSys>.Inst.mNowChooseLvUnit = idx;
		TPacket.PushByte((byte)(idx + 1));
		GSocket.SendMsg(4, 51, true, null);
		TextureManager.Load("T_Ch_006", this.mFormaSlotAy[0].BlackWarrior.GetComponent<RawImage>(), true, delegate
		{
			this.mFormaSlotAy[0].BlackWarrior.SetActive(this.BlackMaskTemp[0]);
		});
		TextureManager.Load("T_Ch_006", this.mFormaSlotAy[1].BlackWarrior.GetComponent<RawImage>(), true, delegate
		{
			this.mFormaSlotAy[1].BlackWarrior.SetActive(this.BlackMaskTemp[1]);
		});
		RenderTextureManager.HideModel(Singleton<FormationSys>.Inst.mNowChooseLvUnit);
		D.log("完成", new object[0]);
	}

	/// <summary>
	/// Opens page 16 with arguments 5 and the slot to pick a warrior, and stops the countdown;
	/// UI029Back and OnShow restart it.
	/// </summary>
	public void SelectWarrior(byte idx)
	{
		Singleton<FormationSys>.Inst.mNowChooseLvUnit = idx;
		MonoSingleton<UGUIManager>.Inst.NextPage(16, new int[]
		{
			5,
			(int)idx
		});
		base.CancelInvoke("StartTime");
	}

	/// <summary>
	/// Builds the list of formations that may go into slot idx and opens UI 29 on it, or shows a
	/// message when none remain. Formations already placed in slots that are not ready, and those
	/// with GrowLv 4 or higher, are removed first.
	/// </summary>
	public void SelectFormation(byte idx)
	{
		Singleton<FormationSys>.Inst.UpdateFormationList();
		Singleton<FormationSys>.Inst.mNowChooseLvUnit = idx;
		if (Singleton<FormationSys>.Inst.GetFormationListCount() != 0)
		{
			for (byte b = 0; (int)b < this.mFormaSlotAy.Length; b += 1)
			{
				if (this.mFormaSlotAy[(int)b].eBtnState != UI028_FormationLvUp.PracticeState.ready)
				{
					Singleton<FormationSys>.Inst.RemovedListByBagIdx(Singleton<FormationSys>.Inst.mFormaLvUpAy[(int)b].BagIdx);
				}
			}
			List<FormationSys.FormationListUnit> formationListAry = Singleton<FormationSys>.Inst.GetFormationListAry();
			for (int i = 0; i < formationListAry.Count; i++)
			{
				FormationSys.FormationListUnit formationListUnit = formationListAry[i];
				// After RemovedList(i), the loop steps i back so the entry now at index i is
				// checked too; removing index 2 makes the old index 3 the new index 2.
				if (formationListUnit.Item.GrowLv >= 4)
				{
					Singleton<FormationSys>.Inst.RemovedList(i);
					i--;
				}
			}
			if (Singleton<FormationSys>.Inst.GetFormationListCount() == 0)
			{
				Singleton<GMessage>.Inst.ShowMessage((EMessageType)7, GText.Get(68729U, new string[0]));
			}
			else
			{
				// The countdown stays stopped while UI 29 is open; UI029Back restarts it.
				base.CancelInvoke("StartTime");
				MonoSingleton<UGUIManager>.Inst.OpenUI(29, new int[]
				{
					0,
					1
				});
			}
			this.mFormaSlotAy[(int)idx].Effect.SetActive(false);
		}
		else
		{
			Singleton<GMessage>.Inst.ShowMessage((EMessageType)7, GText.Get(68729U, new string[0]));
		}
	}

	/// <summary>
	/// Callback for the training and quick-finish consumes. On failure it redraws the current slot
	/// and shows an error. A successful timed training marks the warrior busy with State 2,
	/// refreshes the formation list, clears rendered models, and restarts the refresh chain from
	/// slot 0. A successful quick finish only closes the sub page here.
	/// </summary>
	private void Rcv_Train(bool success, EUISell id)
	{
		this.mSubUI.SetActive(false);
		if (!success)
		{
			this.UpdateUI(Singleton<FormationSys>.Inst.mNowChooseLvUnit);
			Singleton<GMessage>.Inst.ShowMessage((EMessageType)7, GText.Get(68730U, new string[0]));
			return;
		}
		if (id == EUISell.FormationTrain1Hr || id == EUISell.FormationTrain4Hr || id == EUISell.FormationTrain8Hr)
		{
			sSaveMan warrior = Singleton<GPlayerData>.Inst.GetWarrior(Singleton<FormationSys>.Inst.mFormaLvUpAy[(int)Singleton<FormationSys>.Inst.mNowChooseLvUnit].WIdx);
			warrior.State = 2;
			Singleton<GPlayerData>.Inst.SetWarrior(Singleton<FormationSys>.Inst.mFormaLvUpAy[(int)Singleton<FormationSys>.Inst.mNowChooseLvUnit].WIdx, warrior, true);
			Singleton<FormationSys>.Inst.UpdateFormationList();
			RenderTextureManager.ClearAll();
			this.UpdateNum = 0;
			this.UpdateIng = true;
			this.UpdateData();
		}
	}

	/// <summary>
	/// Makes pos the current slot before sending, because SetInformation applies its data to
	/// mNowChooseLvUnit. Sends 4/52 with the one-based slot and a 1.
	/// </summary>
	private void SendSokect_4_52(byte pos)
	{
		Singleton<FormationSys>.Inst.mNowChooseLvUnit = pos;
		TPacket.PushByte((byte)(pos + 1));
		TPacket.PushByte(1);
		GSocket.SendMsg(4, 52, true, null);
	}

	/// <summary>
	/// Collects the current slot: frees the warrior (State 0) and maps value to a final factor (0
	/// gives 1, 1 gives 1.2, 2 gives 1.5, 3 gives 2, anything else gives 1). It then reports the
	/// gained experience. With TimeKind 2 (1050), bonus 1.26 and value 2, the result is 1050 × 1.26
	/// × 1.5, truncated to 1984.
	/// </summary>
	public void Rcv_4_51(byte value)
	{
		byte mNowChooseLvUnit = Singleton<FormationSys>.Inst.mNowChooseLvUnit;
		sSaveMan warrior = Singleton<GPlayerData>.Inst.GetWarrior(Singleton<FormationSys>.Inst.mFormaLvUpAy[(int)mNowChooseLvUnit].WIdx);
		warrior.State = 0;
		Singleton<GPlayerData>.Inst.SetWarrior(Singleton<FormationSys>.Inst.mFormaLvUpAy[(int)mNowChooseLvUnit].WIdx, warrior, true);
		sWarriorType warriorData = Singleton<GData>.Inst.GetWarriorData(warrior.ID);
		float num = 1f;
		switch (value)
		{
		case 0:
			num = 1f;
			break;
		case 1:
			num = 1.2f;
			break;
		case 2:
			num = 1.5f;
			break;
		case 3:
			num = 2f;
			break;
		}
		// TimeKind 0 returns before the achievement check and the message, so BASE_EXP is only
		// indexed with TimeKind 1 or more.
		if (this.mFormaSlotAy[(int)mNowChooseLvUnit].TimeKind == 0)
		{
			return;
		}
		D.log("基礎經驗:" + this.BASE_EXP[(int)(this.mFormaSlotAy[(int)mNowChooseLvUnit].TimeKind - 1)], new object[0]);
		D.log("中間加成:" + this.Bonus_formula(warriorData, (float)this.mFormaSlotAy[(int)mNowChooseLvUnit].SkillVaule, (float)this.mFormaSlotAy[(int)mNowChooseLvUnit].LeadVaule), new object[0]);
		D.log("最後加成:" + num, new object[0]);
		sItemType itemType = Singleton<GData>.Inst.GetItemType(Singleton<FormationSys>.Inst.mFormaLvUpAy[(int)mNowChooseLvUnit].Use.ID);
		sFormationType formationData = Singleton<GData>.Inst.GetFormationData((byte)itemType.SetOfEquip);
		// The achievement check receives the displayed formation level, GrowLv + 1.
		Singleton<ArchSys>.Inst.ConditionCheck(ArchSys.EArchType.FListCheck, Singleton<FormationSys>.Inst.mFormaLvUpAy[(int)mNowChooseLvUnit].Use.GrowLv + 1U);
		// Unlike UpdateUI, this uses the bonus as an unrounded float.
		int num2 = (int)((float)this.BASE_EXP[(int)(this.mFormaSlotAy[(int)mNowChooseLvUnit].TimeKind - 1)] * this.Bonus_formula(warriorData, (float)this.mFormaSlotAy[(int)mNowChooseLvUnit].SkillVaule, (float)this.mFormaSlotAy[(int)mNowChooseLvUnit].LeadVaule) * num);
		D.log("獲得經驗:" + num2, new object[0]);
		Singleton<GMessage>.Inst.ShowMessage((EMessageType)7, string.Format(GText.Get(68732U, new string[0]), GText.Get(formationData.NameStr, new string[0]), num2));
	}

	/// <summary>
	/// Reads the experience needed from the table by color level (row) and one-based level
	/// (column); both arguments must be at least 1. Callers pass GrowLv + 1, so GrowLv 0 with
	/// ColorLv 2 reads FORMATION_NEED_EXP[1, 0].
	/// </summary>
	private ushort GetFormationExpBase(int lv, int rank)
	{
		return GConst.FORMATION_NEED_EXP[rank - 1, lv - 1];
	}

	/// <summary>
	/// Training multiplier: 1, plus lead / 40000, plus a per-Character bonus, plus skill added as
	/// is. Characters 0 and 2 add 0.02, 1 and 4 add 0.06, 5 and 10 add 0.04, 6 and 7 add 0.08, 8
	/// and 9 add 0.1, and 3 or any other value adds 0. Character 8 with lead 20000 and skill 0
	/// gives 1.6.
	/// </summary>
	private float Bonus_formula(sWarriorType war, float skill, float lead)
	{
		float num;
		switch (war.Character)
		{
		case 0:
		case 2:
			num = 0.02f;
			break;
		case 1:
		case 4:
			num = 0.06f;
			break;
		case 3:
		default:
			num = 0f;
			break;
		case 5:
		case 10:
			num = 0.04f;
			break;
		case 6:
		case 7:
			num = 0.08f;
			break;
		case 8:
		case 9:
			num = 0.1f;
			break;
		}
		return 1f + lead / 40000f + num + skill;
	}

	/// <summary>
	/// Queries slot idx's role timer. The callback sets the slot's state and countdown, redraws the
	/// slot, rewires its buttons, and advances the refresh chain if one is running. A reply without
	/// the key still redraws and advances but leaves state and countdown unchanged.
	/// </summary>
	private void GetReciprocal(byte idx)
	{
		Singleton<RoleCountSys>.Inst.Send_RoleTimeCountInfo(this.TIMER_ID[(int)idx], delegate(bool success, Dictionary<byte, sRoleTimeCountInfo> infoAy)
		{
			if (infoAy.ContainsKey(this.TIMER_ID[(int)idx]))
			{
				// Reset to default(DateTime) so the countdown holds only the new remaining
				// seconds, starting from 00:00:00.
				this.mRemiadTime[(int)idx] = default(DateTime);
				this.RoleTimer = infoAy[this.TIMER_ID[(int)idx]];
				DateTime serverDateTime = Singleton<GData>.Inst.ServerDateTime;
				// The timer's Now field is a Delphi-format end time; time left is that end minus
				// the server clock.
				this.timeT = GFunction.DelphiTimeToDateTime(this.RoleTimer.Now);
				this.leftTime = this.timeT.Subtract(serverDateTime);
				D.log("現在時間: " + serverDateTime.Hour + ":" + serverDateTime.Minute + ":" + serverDateTime.Second, new object[0]);
				D.log("結束時間: " + this.timeT.Hour + ":" + this.timeT.Minute + ":" + this.timeT.Second, new object[0]);
				D.log("相減時間: " + this.leftTime.Hours + ":" + this.leftTime.Minutes + ":" + this.leftTime.Seconds, new object[0]);
				// A zero timer or under two seconds left counts as done: Finish when a warrior was
				// assigned, ready otherwise.
				if (this.RoleTimer.Now == 0.0 || this.leftTime.TotalSeconds < 2.0)
				{
					this.mFormaSlotAy[(int)idx].Time.text = string.Format(GText.Get(68731U, new string[0]), "00:00:00");
					this.isTime[(int)idx] = false;
					if (this.mFormaSlotAy[(int)idx].isFinish)
					{
						this.mFormaSlotAy[(int)idx].eBtnState = UI028_FormationLvUp.PracticeState.Finish;
					}
					else
					{
						this.mFormaSlotAy[(int)idx].eBtnState = UI028_FormationLvUp.PracticeState.ready;
					}
				}
				else
				{
					this.mFormaSlotAy[(int)idx].eBtnState = UI028_FormationLvUp.PracticeState.onWork;
					this.mRemiadTime[(int)idx] = this.mRemiadTime[(int)idx].AddSeconds(this.leftTime.TotalSeconds);
					this.isTime[(int)idx] = true;
				}
			}
			this.UpdateUI(idx);
			this.ReBtnState(idx);
			if (this.UpdateIng)
			{
				this.UpdateNum += 1;
				this.UpdateData();
			}
		});
	}

	/// <summary>
	/// Runs every second through InvokeRepeating. It decrements each running countdown and shows it
	/// as HH:mm:ss. When one reaches 00:00:00, it hides that model, requeries the timer, stops that
	/// countdown and returns, so any later slot skips its decrement for that tick.
	/// </summary>
	private void StartTime()
	{
		for (byte b = 0; b < 2; b += 1)
		{
			if (this.isTime[(int)b])
			{
				this.mRemiadTime[(int)b] = this.mRemiadTime[(int)b].AddSeconds(-1.0);
				this.mFormaSlotAy[(int)b].Time.text = string.Format(GText.Get(68731U, new string[0]), this.mRemiadTime[(int)b].ToString("HH:mm:ss"));
				if (this.mRemiadTime[(int)b].Hour == 0 && this.mRemiadTime[(int)b].Minute == 0 && this.mRemiadTime[(int)b].Second == 0)
				{
					RenderTextureManager.HideModel(b);
					this.GetReciprocal(b);
					this.isTime[(int)b] = false;
					return;
				}
			}
		}
	}

	/// <summary>
	/// On show, hides the masks on first use, loads the mask and page textures, and starts the slot
	/// effects. If FormationSys.mOpenUIflag is already set, it only redraws the current slot and
	/// restarts the countdown. Otherwise it clears the slots, resets the countdown state, starts
	/// the refresh chain and both repeating timers, and sets the flag, which CloseUI clears.
	/// </summary>
	protected override void OnShow(bool isShow)
	{
		if (!isShow)
		{
			return;
		}
		if (this.isInit)
		{
			this.isInit = false;
			this.mFormaSlotAy[0].BlackWarrior.SetActive(false);
			this.mFormaSlotAy[1].BlackWarrior.SetActive(false);
		}
		TextureManager.Load("T_Ch_006", this.mFormaSlotAy[0].BlackWarrior.GetComponent<RawImage>(), true, null);
		TextureManager.Load("T_Ch_006", this.mFormaSlotAy[1].BlackWarrior.GetComponent<RawImage>(), true, null);
		TextureManager.Load("T_010", this.P01_T[0], true, null);
		TextureManager.Load("T_011", this.P01_T[1], true, null);
		TextureManager.Load("T_012", this.P01_T[2], true, null);
		this.mIconEffect[0] = MonoSingleton<EffectSys>.Inst.Play((EShowParticle)0, 10, true, this.mFormaSlotAy[0].Effect.transform);
		this.mIconEffect[1] = MonoSingleton<EffectSys>.Inst.Play((EShowParticle)0, 10, true, this.mFormaSlotAy[1].Effect.transform);
		this.mSubUI.SetActive(false);
		if (Singleton<FormationSys>.Inst.mOpenUIflag)
		{
			this.UpdateUI(Singleton<FormationSys>.Inst.mNowChooseLvUnit);
			base.InvokeRepeating("StartTime", 0f, 1f);
		}
		else
		{
			Singleton<FormationSys>.Inst.ClearFormaLvUpAy();
			this.mRemiadTime = new DateTime[2];
			this.isTime = new bool[2];
			this.UpdateNum = 0;
			this.UpdateIng = true;
			this.UpdateData();
			base.InvokeRepeating("StartTime", 0f, 1f);
			base.InvokeRepeating("PlayAttackAin", 0f, 2f);
			Singleton<FormationSys>.Inst.mOpenUIflag = true;
		}
	}

	/// <summary>
	/// Same resume-or-reset choice as OnShow(bool), but it refreshes the formation list first. On
	/// first use it allocates BlackMaskTemp and restores each mask's state once its texture loads.
	/// </summary>
	protected override void OnShow(int[] pageAy)
	{
		Singleton<FormationSys>.Inst.UpdateFormationList();
		this.mSubUI.SetActive(false);
		if (Singleton<FormationSys>.Inst.mOpenUIflag)
		{
			this.UpdateUI(Singleton<FormationSys>.Inst.mNowChooseLvUnit);
			base.InvokeRepeating("StartTime", 0f, 1f);
		}
		else
		{
			if (this.isInit)
			{
				this.BlackMaskTemp = new bool[this.mFormaSlotAy.Length];
				this.BlackMaskTemp[0] = this.mFormaSlotAy[0].BlackWarrior.activeInHierarchy;
				this.BlackMaskTemp[1] = this.mFormaSlotAy[1].BlackWarrior.activeInHierarchy;
				this.isInit = false;
				TextureManager.Load("T_Ch_006", this.mFormaSlotAy[0].BlackWarrior.GetComponent<RawImage>(), true, delegate
				{
					this.mFormaSlotAy[0].BlackWarrior.SetActive(this.BlackMaskTemp[0]);
				});
				TextureManager.Load("T_Ch_006", this.mFormaSlotAy[1].BlackWarrior.GetComponent<RawImage>(), true, delegate
				{
					this.mFormaSlotAy[1].BlackWarrior.SetActive(this.BlackMaskTemp[1]);
				});
				TextureManager.Load("T_010", this.P01_T[0], true, null);
				TextureManager.Load("T_011", this.P01_T[1], true, null);
				TextureManager.Load("T_012", this.P01_T[2], true, null);
			}
			this.mIconEffect[0] = MonoSingleton<EffectSys>.Inst.Play((EShowParticle)0, 55, true, this.mFormaSlotAy[0].Effect.transform);
			this.mIconEffect[1] = MonoSingleton<EffectSys>.Inst.Play((EShowParticle)0, 55, true, this.mFormaSlotAy[1].Effect.transform);
			Singleton<FormationSys>.Inst.ClearFormaLvUpAy();
			this.mRemiadTime = new DateTime[2];
			this.isTime = new bool[2];
			this.UpdateNum = 0;
			this.UpdateIng = true;
			this.UpdateData();
			base.InvokeRepeating("StartTime", 0f, 1f);
			base.InvokeRepeating("PlayAttackAin", 0f, 2f);
			Singleton<FormationSys>.Inst.mOpenUIflag = true;
		}
	}

	/// <summary>
	/// Redraws the current slot and restarts the countdown that SelectFormation cancels before
	/// opening UI 29.
	/// </summary>
	public void UI029Back()
	{
		this.UpdateUI(Singleton<FormationSys>.Inst.mNowChooseLvUnit);
		base.InvokeRepeating("StartTime", 0f, 1f);
	}

	/// <summary>
	/// Tears the screen down. Clearing mOpenUIflag makes the next OnShow do a full reset. Both
	/// repeating timers stop, models and slot data are cleared, and both effects go back to
	/// EffectSys.
	/// </summary>
	public void CloseUI()
	{
		Singleton<FormationSys>.Inst.mOpenUIflag = false;
		base.CancelInvoke("StartTime");
		base.CancelInvoke("PlayAttackAin");
		RenderTextureManager.ClearAll();
		Singleton<FormationSys>.Inst.ClearFormaLvUpAy();
		MonoSingleton<UGUIManager>.Inst.ReturnToMainUI();
		MonoSingleton<EffectSys>.Inst.Return(this.mIconEffect[0]);
		MonoSingleton<EffectSys>.Inst.Return(this.mIconEffect[1]);
	}

	/// <summary>
	/// Renders the slot's warrior. If EvoModule has a nonzero model id at EvoLevel.Lv - 1, the
	/// appearance is built from it; otherwise a default appearance comes from the warrior's sex.
	/// The model loads in a coroutine, and PlayIdle runs once it is complete.
	/// </summary>
	private void ShowModel(byte pos, Transform trans, bool onWork)
	{
		sSaveMan warrior = Singleton<GPlayerData>.Inst.GetWarrior(Singleton<FormationSys>.Inst.mFormaLvUpAy[(int)pos].WIdx);
		sWarriorType warriorData = Singleton<GData>.Inst.GetWarriorData(warrior.ID);
		ushort num = warriorData.EvoModule[(int)(warrior.EvoLevel.Lv - 1)];
		Appearance aper;
		if (num != 0)
		{
			aper = new Appearance((uint)num, warriorData, (int)(warrior.EvoLevel.Lv - 1));
		}
		else
		{
			aper = new Appearance(0U, (EGender)warriorData.Sex, (ECareer)1);
		}
		CoroutineMgr.StartCoroutineEx(RenderTextureManager.ShowModel_Complete(pos, trans, aper, new Action<int, GameObject>(this.PlayIdle), true));
	}

	/// <summary>
	/// Runs every 2 seconds: each slot that has a warrior and is in onWork plays one of three
	/// attack animations at random; Next(0, 3) yields 0, 1 or 2.
	/// </summary>
	private void PlayAttackAin()
	{
		System.Random random = new System.Random();
		EPlayAniType[] array = new EPlayAniType[]
		{
			EPlayAniType.Attack1,
			EPlayAniType.Attack2,
			EPlayAniType.Attack3
		};
		for (int i = 0; i < this.mFormaSlotAy.Length; i++)
		{
			if (Singleton<FormationSys>.Inst.mFormaLvUpAy[i].WIdx != 255)
			{
				if (this.mFormaSlotAy[i].eBtnState == UI028_FormationLvUp.PracticeState.onWork)
				{
					int num = random.Next(0, 3);
					RenderTextureManager.PlayAni(i, array[num]);
				}
			}
		}
	}

	/// <summary>
	/// Completion callback of ShowModel_Complete; starts the idle animation at the slot position.
	/// </summary>
	private void PlayIdle(int pos, GameObject obj = null)
	{
		RenderTextureManager.PlayAni(pos, EPlayAniType.Idle);
	}

	/// <summary>
	/// Per-slot widgets and state. The elements are structs, so changes must go through
	/// mFormaSlotAy[i].Field as done throughout; changing a local copy would leave the array
	/// unchanged.
	/// </summary>
	public UI028_FormationLvUp.FormationLvUpSlot[] mFormaSlotAy = new UI028_FormationLvUp.FormationLvUpSlot[(int)GConst.Num_FormationLvUpslot];

	/// <summary>
	/// Filled with textures T_010 to T_012 in OnShow.
	/// </summary>
	public RawImage[] P01_T = new RawImage[3];

	/// <summary>
	/// Slot state set by GetReciprocal: onWork while the timer runs, then Finish if a warrior was
	/// assigned, otherwise ready. ReBtnState uses it to choose DoBtn's handler, and SelectFormation
	/// and PlayAttackAin read it too.
	/// </summary>
	public enum PracticeState
	{
		ready,
		onWork,
		Finish
	}

	/// <summary>
	/// Widgets of one formation icon; UpdateUI tints every ColorObjAy part with the formation's
	/// color.
	/// </summary>
	[Serializable]
	public struct FormationIcon
	{
		public Image Icon;

		public Image IconBlock;

		public Text Kind;

		public Text Lv;

		public Image[] ColorObjAy;

		public Button IconBtn;

		public GameObject NoPlusBlock;

		public GameObject HideGroup;
	}

	/// <summary>
	/// One slot's widgets plus its state. SetInformation writes LeadVaule, SkillVaule, TimeKind and
	/// isFinish, and GetReciprocal writes eBtnState; UpdateUI, ReBtnState and Rcv_4_51 read them.
	/// </summary>
	[Serializable]
	public struct FormationLvUpSlot
	{
		public Text WarName;

		public UI028_FormationLvUp.FormationIcon FormaIcon;

		public Text FormaName;

		public Text FormaExpBarText;

		public Image FormaExpBarSlider;

		public Button DoBtn;

		public Text Time;

		public Text UpRate;

		public Text SkillAddText;

		public Text LeadAddText;

		public GameObject Model;

		public UI028_FormationLvUp.PracticeState eBtnState;

		public int LeadVaule;

		public int SkillVaule;

		/// <summary>
		/// One-based training option, 0 for none; minus one it indexes BASE_EXP.
		/// </summary>
		public byte TimeKind;

		public bool isFinish;

		public Button SelectWarrior;

		public GameObject BlackWarrior;

		public GameObject Effect;
	}
}
