/*
 * Drives the backpack screen: it fills the grid of item slots, shows the selected item's details
 * and action buttons, and routes each button press to the screen or action that matches the item's
 * kind. InitUI loads the item list for the current page kind into BagSys and restores or picks a
 * first selection. PageSwitch swaps that list when a page tab is pressed. UpdateUnit paints one
 * row of four icons at a time and wires each slot's click back into the detail display, which in
 * turn wires the detail buttons to UseLeftBtn, UseRightBtn and UseDetailBtn. Selection is tracked
 * both in mNowSelect here and in BagSys.Inst.NowSelect, and CloseUI resets both along with the
 * page kind.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Bag : IBagUI, IBagPage, IItemUnit, IBagItemInfoDisPlay, IUIStandBy
{
	/// <summary>
	/// Set true once an item's details are shown and false when an out-of-range index is requested;
	/// exposed read-only through SetLeftPageFlag.
	/// </summary>
	private bool mLeftPageFlag;

	/// <summary>
	/// Evolution-dot result for the selected item, forced false at max rank before being pushed to
	/// the UI.
	/// </summary>
	private bool mDotReslut;

	/// <summary>
	/// True between InitUI and CloseUI.
	/// </summary>
	private bool mStandBy;

	/// <summary>
	/// Index of the item whose details are currently shown, or -1 for none; ItemInfoDisplay uses it
	/// to skip redrawing the same item.
	/// </summary>
	private int mNowSelect = -1;

	/// <summary>
	/// Passed as-is to BagUI.SetPageName.
	/// </summary>
	private readonly uint[] mBagPageName = new uint[]
	{
		20126u,
		20127u,
		20128u,
		20129u,
		0u,
		0u,
		0u
	};

	/// <summary>
	/// The reference is read from BagSys.Inst.BagUI once, when this object is constructed.
	/// </summary>
	private UI071_Bag.sMainInfo mMainInfo = BagSys.Inst.BagUI.mMainInfo;

	private ushort mBagIdx;

	private ItemInfo mItemInfo;

	private BagSys.eBagPageKind mNowPageKind;

	/// <summary>
	/// Flag set handed to BagUI.SetUIGroup in InitUI.
	/// </summary>
	private BagSys.eBagGroup mBagGroup = BagSys.eBagGroup.Mask | BagSys.eBagGroup.Page | BagSys.eBagGroup.Title | BagSys.eBagGroup.LeftPanel | BagSys.eBagGroup.NumObj | BagSys.eBagGroup.RightPanel | BagSys.eBagGroup.SellBtn | BagSys.eBagGroup.EquipEvoDot;

	public bool SetLeftPageFlag
	{
		get
		{
			return this.mLeftPageFlag;
		}
	}

	public int NowSelect
	{
		set
		{
			this.mNowSelect = value;
		}
	}

	/// <summary>
	/// Number of slots the grid should hold, always a count that UpdateUnit divides into rows of
	/// four; any slots past the items are drawn as empty, locked or expand cells.
	/// </summary>
	public int BagRowNum
	{
		get
		{
			if (this.mNowPageKind == BagSys.eBagPageKind.All)
			{
				// All page: items beyond the owned capacity BagNowNum are rounded up to a whole
				// row of four and added on top of capacity plus one extra row. Example: 30 items,
				// capacity 24 gives 6, rounded to 8, so 24 + 4 + 8 = 36.
				if (GFunction.GetBagDataCount() > GPlayerData.Inst.BagNowNum)
				{
					int num = GFunction.GetBagDataCount() - GPlayerData.Inst.BagNowNum;
					if (num % 4 != 0)
					{
						num += 4 - num % 4;
					}
					return GPlayerData.Inst.BagNowNum + 4 + num;
				}
				return GPlayerData.Inst.BagNowNum + 4;
			}
			else
			{
				// Other pages size from the filtered list instead; 16 or fewer items always give a
				// fixed 20 slots.
				int num2 = BagSys.Inst.ItemDataCount;
				if (num2 > 16)
				{
					if (num2 > GPlayerData.Inst.BagNowNum)
					{
						num2 -= GPlayerData.Inst.BagNowNum;
						if (num2 % 4 != 0)
						{
							num2 += 4 - num2 % 4;
						}
						return GPlayerData.Inst.BagNowNum + 4 + num2;
					}
					// Filtered list within capacity: round up to a multiple of four and add one
					// row, e.g. 18 becomes 20 + 4 = 24.
					if (num2 % 4 != 0)
					{
						num2 += 4 - num2 % 4;
					}
					return num2 + 4;
				}
				return 20;
			}
		}
	}

	public bool StandBy
	{
		get
		{
			return this.mStandBy;
		}
	}

	/// <summary>
	/// Fills the detail panel for the item at btnIdx in BagSys's current list and rebinds the
	/// panel's three buttons to that item.
	/// </summary>
	public void ItemInfoDisplay(int btnIdx)
	{
		// Out-of-range or negative index clears the selection and leaves the panel as it was.
		if (btnIdx + 1 > BagSys.Inst.ItemDataCount || btnIdx < 0)
		{
			this.mLeftPageFlag = false;
			this.mNowSelect = -1;
			return;
		}
		// Re-selecting the shown item does nothing; callers that need a forced redraw set
		// mNowSelect to -1 first.
		if (this.mNowSelect == btnIdx)
		{
			return;
		}
		ItemInfo info = null;
		if (!BagSys.Inst.TryGetItemData(btnIdx, ref info))
		{
			return;
		}
		this.mNowSelect = btnIdx;
		this.mLeftPageFlag = true;
		this.mMainInfo.SetItemImage(info.ID, info.ColorLv);
		this.mMainInfo.SetKind(info.KindName);
		this.mMainInfo.SetName(info.Name, info.ColorLv);
		this.mMainInfo.SetNum(info.StackStr);
		this.mMainInfo.SetWeaponKind(info.WeaponKind);
		this.mMainInfo.SetLimitLv(info.LimitLv);
		this.mMainInfo.SetAuction(info.IsAuction);
		this.mMainInfo.SetMainInfo(info);
		this.mMainInfo.SetMainBtn(this.SetLeft(info), this.SetRight(info), this.SetDetailed(info));
		this.mMainInfo.SetRightBtnText(this.SetRightBtnStr(info));
		this.mMainInfo.SetLeftBtnText(this.SetLeftBtnStr(info));
		this.mMainInfo.SetMixNum(info);
		// Listeners are cleared before adding so repeated selections do not stack handlers; each
		// closure captures this call's info.
		this.mMainInfo.RightBtn.onClick.RemoveAllListeners();
		this.mMainInfo.RightBtn.onClick.AddListener(delegate
		{
			this.UseRightBtn(info);
		});
		this.mMainInfo.LeftBtn.onClick.RemoveAllListeners();
		this.mMainInfo.LeftBtn.onClick.AddListener(delegate
		{
			this.UseLeftBtn(info);
		});
		this.mMainInfo.DetailedBtn.onClick.RemoveAllListeners();
		this.mMainInfo.DetailedBtn.onClick.AddListener(delegate
		{
			this.UseDetailBtn(info);
		});
		// Viewing a new item clears its new flag in ItemSys and BagSys, then refreshes the
		// selection box so the marker disappears.
		if (info.NewTip)
		{
			info.SetNewTip(false);
			ItemSys.Inst.ChangeNewTip(info);
			BagSys.Inst.SetNewTip(info, btnIdx);
			BagSys.Inst.BagUI.SelectBoxUpDate();
		}
		this.mDotReslut = ItemSys.Inst.GetEquipEvolutionDot(info.ID, info.Kind);
		// Items already at GConst.MAX_RANK_LV never show the evolution dot, whatever ItemSys
		// reports.
		this.mDotReslut = ((info.Rank >= GConst.MAX_RANK_LV) ? false : this.mDotReslut);
		BagSys.Inst.BagUI.SetMaininfoLeftBtnEvoDot(this.mDotReslut);
		BagSys.Inst.BagUI.SetEvoDotBtn(this.mDotReslut);
	}

	/// <summary>
	/// Left button is active if the item allows use, composite or equip.
	/// </summary>
	private bool SetLeft(ItemInfo infoData)
	{
		return GFunction.GetItemBtnActiveFlag(infoData.ID, BagSys.eBtnFlag.Use) || GFunction.GetItemBtnActiveFlag(infoData.ID, BagSys.eBtnFlag.Composite) || GFunction.GetItemBtnActiveFlag(infoData.ID, BagSys.eBtnFlag.Equip);
	}

	private bool SetRight(ItemInfo infoData)
	{
		return GFunction.GetItemBtnActiveFlag(infoData.ID, BagSys.eBtnFlag.Training) || GFunction.GetItemBtnActiveFlag(infoData.ID, BagSys.eBtnFlag.GrowItem);
	}

	private bool SetDetailed(ItemInfo infoData)
	{
		return GFunction.GetItemBtnActiveFlag(infoData.ID, BagSys.eBtnFlag.Detail);
	}

	private bool SetBroadcast(ItemInfo infoData)
	{
		return GFunction.GetItemBtnActiveFlag(infoData.ID, BagSys.eBtnFlag.NewItemMarquee);
	}

	/// <summary>
	/// Picks the left button's text id by priority: warrior cards that are exp cards or already
	/// used come first, then plain use, then composite, then a fallback.
	/// </summary>
	private uint SetLeftBtnStr(ItemInfo infoData)
	{
		if (GFunction.GetItemBtnActiveFlag(infoData.ID, BagSys.eBtnFlag.Use) && BagSys.Inst.IsExpCard(infoData) && infoData.Kind == GUtil.ToByte<ItemSys.eItemKind>(ItemSys.eItemKind.WarriorCard_154))
		{
			return 21565u;
		}
		if (GFunction.GetItemBtnActiveFlag(infoData.ID, BagSys.eBtnFlag.Use) && BagSys.Inst.CheckCardUsed(infoData) && infoData.Kind == GUtil.ToByte<ItemSys.eItemKind>(ItemSys.eItemKind.WarriorCard_154))
		{
			return 21565u;
		}
		if (GFunction.GetItemBtnActiveFlag(infoData.ID, BagSys.eBtnFlag.Use))
		{
			return 20133u;
		}
		if (GFunction.GetItemBtnActiveFlag(infoData.ID, BagSys.eBtnFlag.Composite))
		{
			return 20336u;
		}
		return 20127u;
	}

	/// <summary>
	/// Training-capable items get one text id, all others the default.
	/// </summary>
	private uint SetRightBtnStr(ItemInfo infoData)
	{
		if (GFunction.GetItemBtnActiveFlag(infoData.ID, BagSys.eBtnFlag.Training))
		{
			return 20337u;
		}
		return 20134u;
	}

	/// <summary>
	/// Right-button handler. The blocked-use flag and the level gate (only for kinds at or above
	/// FormationBook_151) are checked first; weapon and equipment kinds open the equip-grow UI,
	/// grow items open the ticket page, and any other kind does nothing.
	/// </summary>
	private void UseRightBtn(ItemInfo infoData)
	{
		if (GFunction.GetItemBtnActiveFlag(infoData.ID, BagSys.eBtnFlag.IsOpenUse))
		{
			GMessage.Inst.ShowMessage(EMessageType.Normal, GText.Get(20541u, new string[0]));
			return;
		}
		if (infoData.LimitLv > GPlayerData.Inst.Lv && infoData.Kind >= GUtil.ToInt<ItemSys.eItemKind>(ItemSys.eItemKind.FormationBook_151))
		{
			GMessage.Inst.ShowMessage(EMessageType.Normal, GText.Get(31845u, new string[0]));
			return;
		}
		if (ItemSys.Inst.CheckKindRange(infoData.Kind, ItemSys.eItemKindRange.WeaponRangeStart_101, ItemSys.eItemKindRange.EquipRangeEnd_115))
		{
			BagSys.Inst.BagUI.EquipGrowOpenUI(infoData);
			return;
		}
		if (infoData.Kind == GUtil.ToByte<ItemSys.eItemKind>(ItemSys.eItemKind.GrowItem_168))
		{
			// The first entry of TICKET_ITEM_ID selects the Student ticket; any other grow item id
			// is treated as Knight.
			GrowItemSys.eTicketKind eTicketKind = (infoData.ID == GrowItemSys.Inst.TICKET_ITEM_ID[0]) ? GrowItemSys.eTicketKind.Student : GrowItemSys.eTicketKind.Knight;
			OptionsSys.Inst.OpenNextPage(OptionsSys.eOptionsUI.GrowItemTicket, eTicketKind);
		}
	}

	/// <summary>
	/// Left-button handler with the same two gates as UseRightBtn. Equipment opens the role info
	/// screen on its equip view; other kinds go to UseItemClassification, and only kinds it does
	/// not handle fall through to BagSys's generic use and clear the selection.
	/// </summary>
	private void UseLeftBtn(ItemInfo infoData)
	{
		if (GFunction.GetItemBtnActiveFlag(infoData.ID, BagSys.eBtnFlag.IsOpenUse))
		{
			GMessage.Inst.ShowMessage(EMessageType.Normal, GText.Get(20541u, new string[0]));
			return;
		}
		if (infoData.LimitLv > GPlayerData.Inst.Lv && infoData.Kind >= GUtil.ToInt<ItemSys.eItemKind>(ItemSys.eItemKind.FormationBook_151))
		{
			GMessage.Inst.ShowMessage(EMessageType.Normal, GText.Get(31845u, new string[0]));
			return;
		}
		if (ItemSys.Inst.CheckKindRange(infoData.Kind, ItemSys.eItemKindRange.WeaponRangeStart_101, ItemSys.eItemKindRange.EquipRangeEnd_115))
		{
			WarriorSys.Inst.OpenRoleInfoUI((byte)WarriorSys.eRoleInfoOpenKind.Equip);
			return;
		}
		if (this.UseItemClassification(infoData))
		{
			return;
		}
		BagSys.Inst.UseItemPretreatment(infoData);
		this.mNowSelect = -1;
	}

	/// <summary>
	/// Opens the screen or shows the message tied to the item's kind and returns true when it
	/// handled the item; the default case returns false so UseLeftBtn performs a generic use
	/// instead.
	/// </summary>
	private bool UseItemClassification(ItemInfo infoData)
	{
		bool result = true;
		ItemSys.eItemKind eItemKind = EnumUtil.ToEnum<ItemSys.eItemKind>(infoData.Kind);
		switch (eItemKind)
		{
		case ItemSys.eItemKind.MartialSort_117:
			GMessage.Inst.ShowMessage(EMessageType.Normal, GText.Get(20541u, new string[0]));
			break;
		case ItemSys.eItemKind.FormationBook_151:
			MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.FormationMenu, new int[]
			{
				1,
				0
			});
			break;
		case ItemSys.eItemKind.WarriorCard_154:
			// A warrior card counts as handled only if it is already used or is an exp card, in
			// which case the warrior card screen opens; otherwise it goes to the generic use path.
			result = BagSys.Inst.CheckCardUsed(infoData);
			if (!result)
			{
				result = BagSys.Inst.IsExpCard(infoData);
			}
			if (result)
			{
				MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.WarriorCard, new int[0]);
			}
			break;
		case ItemSys.eItemKind.OfficialRank_156:
		{
			// MosaicNum from the item type picks the target: 1 warrior level-up, 2 warrior skill,
			// 3 pet rank-up, 4 pet evolution, any other value the warrior info page for the first
			// warrior in a freshly rebuilt full list.
			int mosaicNum = GData.Inst.GetItemType(infoData.ID).MosaicNum;
			if (mosaicNum != 1)
			{
				if (mosaicNum != 2)
				{
					if (mosaicNum != 3)
					{
						if (mosaicNum != 4)
						{
							// The list is rebuilt and the current role set to its first entry
							// before opening, so the info page has a valid index to show.
							Singleton<WarriorSys>.Inst.UpdateWarriorList(WarriorSys.ShowAptKind.All, WarriorSys.ShowKind.All, WarriorSys.OutListKind.Normal, false);
							Singleton<WarriorSys>.Inst.SetNowRoleIdx(Singleton<WarriorSys>.Inst.GetWarriorDataIdx(0));
							MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.WarriorInfo, new int[]
							{
								1,
								Singleton<WarriorSys>.Inst.GetRoleInfoNowIdx(),
								0
							});
						}
						else
						{
							MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.PetReinforce, new int[]
							{
								GUtil.ToInt<UI150_PetReinforce.eUIShowKind>(UI150_PetReinforce.eUIShowKind.Evolution)
							});
						}
					}
					else
					{
						MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.PetReinforce, new int[]
						{
							GUtil.ToInt<UI150_PetReinforce.eUIShowKind>(UI150_PetReinforce.eUIShowKind.RankUp)
						});
					}
				}
				else
				{
					MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.WarriorSkill, new int[]
					{
						1
					});
				}
			}
			else
			{
				MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.WarriorLvUp, new int[]
				{
					2,
					0
				});
			}
			break;
		}
		case ItemSys.eItemKind.ProductionBook_157:
		case ItemSys.eItemKind.ProductionMaterials_158:
			CompoundItemSys.Inst.OpenUI(CompoundItemSys.eUIKind.Compound);
			break;
		case ItemSys.eItemKind.Orb_159:
			GMessage.Inst.ShowMessage(EMessageType.Normal, GText.Get(20541u, new string[0]));
			break;
		case ItemSys.eItemKind.RuneStone_160:
			GMessage.Inst.ShowMessage(EMessageType.Normal, GText.Get(20541u, new string[0]));
			break;
		case ItemSys.eItemKind.Specialty_161:
		case ItemSys.eItemKind.HeroCard_163:
			MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.ProduceMenu, new int[0]);
			break;
		case ItemSys.eItemKind.FavorabilityGift_162:
			// These kinds close the bag first, then move the player toward a target in the current
			// scene's city; the kinds differ only in the target number passed.
			this.CloseUI();
			GPlayerData.Inst.MoveToTarget(GData.Inst.GetSceneData(GPlayerData.Inst.LocalSceneID).CityNo, 0f, 0f, 1, 903, 2.5f, null, true, 0u);
			break;
		case ItemSys.eItemKind.Solicitation_164:
			this.CloseUI();
			GPlayerData.Inst.MoveToTarget(GData.Inst.GetSceneData(GPlayerData.Inst.LocalSceneID).CityNo, 0f, 0f, 1, 603, 2.5f, null, true, 0u);
			break;
		case ItemSys.eItemKind.Ruins_165:
			MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.RuinsUI, new int[0]);
			break;
		case ItemSys.eItemKind.MountConversion_167:
			MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.MountAwaken, new int[0]);
			break;
		case ItemSys.eItemKind.GrowItem_168:
		{
			GrowItemSys.eTicketKind eTicketKind = (infoData.ID == GrowItemSys.Inst.TICKET_ITEM_ID[0]) ? GrowItemSys.eTicketKind.Student : GrowItemSys.eTicketKind.Knight;
			OptionsSys.Inst.OpenNextPage(OptionsSys.eOptionsUI.GrowItemTicket, eTicketKind);
			break;
		}
		case ItemSys.eItemKind.Mosaic_169:
			GMessage.Inst.ShowMessage(EMessageType.Normal, GText.Get(20541u, new string[0]));
			break;
		// Returns true without any action, so nothing else happens for this kind.
		case ItemSys.eItemKind.ExcavatorsTool_170:
			break;
		case ItemSys.eItemKind.Recasting_172:
		case ItemSys.eItemKind.LoyaltyBodycare_179:
		case ItemSys.eItemKind.CollectedByItem_183:
		case ItemSys.eItemKind.DisciplineValue_186:
		case ItemSys.eItemKind.Realm_187:
		case ItemSys.eItemKind.GinsengFruit_188:
		case ItemSys.eItemKind.PermanentImmortality_189:
		case ItemSys.eItemKind.LegionMaterial_190:
		case ItemSys.eItemKind.Bouquet_191:
		case ItemSys.eItemKind.Key_193:
			GMessage.Inst.ShowMessage(EMessageType.Normal, GText.Get(20541u, new string[0]));
			break;
		case ItemSys.eItemKind.AddPKCount_173:
			MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.ModifyCounter, new int[0]);
			break;
		case ItemSys.eItemKind.SkillUpgrade_174:
		case ItemSys.eItemKind.SkillUpgradingNotExplosion_181:
			MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.WarriorSkill, new int[0]);
			break;
		case ItemSys.eItemKind.PracticeRefresh_175:
		case ItemSys.eItemKind.PracticeDouble_176:
			MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.ImagineSpace, new int[0]);
			break;
		case ItemSys.eItemKind.Wanted_177:
		case ItemSys.eItemKind.CanceWanted_178:
			GMessage.Inst.ShowMessage(EMessageType.Normal, GText.Get(20541u, new string[0]));
			break;
		case ItemSys.eItemKind.Summon_180:
			this.CloseUI();
			GPlayerData.Inst.MoveToTarget(GData.Inst.GetSceneData(GPlayerData.Inst.LocalSceneID).CityNo, 0f, 0f, 1, 50, 2.5f, null, true, 0u);
			break;
		case ItemSys.eItemKind.Friendly_182:
			MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.Friend, new int[0]);
			break;
		case ItemSys.eItemKind.Bun_185:
			MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.ManyPeopleBattle, new int[0]);
			break;
		case ItemSys.eItemKind.ReinforcementsOrder_192:
			// Opens the formation page only when CheckFunctionLock returns false for the support
			// function.
			if (!GFunction.CheckFunctionLock(EFunctionNum.FormationSupport, true))
			{
				MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.FormationMenu, new int[]
				{
					4,
					3
				});
			}
			break;
		case ItemSys.eItemKind.ChangeLegionName_196:
			// Renaming needs a faction (ID 0 means none) and the player must be its leader; both
			// failures show the same message.
			if (Singleton<FactionSys>.Inst.MyFaction.ID == 0)
			{
				GMessage.Inst.ShowMessage(EMessageType.Normal, GText.Get(210632u, new string[0]));
			}
			else if (Singleton<FactionSys>.Inst.MyFaction.LeaderID != Singleton<GPlayerData>.Inst.ManID)
			{
				GMessage.Inst.ShowMessage(EMessageType.Normal, GText.Get(210632u, new string[0]));
			}
			else
			{
				MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.Faction, new int[]
				{
					2
				});
			}
			break;
		case ItemSys.eItemKind.PetStamina_198:
		case ItemSys.eItemKind.PetSkill_199:
			MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.PetInfo, new int[0]);
			break;
		default:
			result = false;
			break;
		}
		return result;
	}

	private void ShareToChat(ItemInfo infoData)
	{
		if (GFunction.GetItemBtnActiveFlag(infoData.ID, BagSys.eBtnFlag.IsOpenUse))
		{
			GMessage.Inst.ShowMessage(EMessageType.Normal, GText.Get(20541u, new string[0]));
			return;
		}
		ChatRoomSys.Inst.SendItemChatMSG(GUtil.ToByte<EMessageType>(EMessageType.World), ChatRoomSys.Inst.otherManID, GPlayerData.Inst.GetBagItem(infoData.RealIdx), GText.GetRealString(GPlayerData.Inst.Name), false);
	}

	/// <summary>
	/// Detail-button handler. Treasure boxes show their reward list, fragments whose first base
	/// value has Kind 1 open a simple role view, and weapon or equipment opens the detail screen;
	/// other kinds, or missing base values, do nothing.
	/// </summary>
	private void UseDetailBtn(ItemInfo infoData)
	{
		if (infoData.Kind == GUtil.ToByte<ItemSys.eItemKind>(ItemSys.eItemKind.TreasureBox_194))
		{
			sBaseValue sBaseValue;
			sBaseValue = default(sBaseValue);
			if (GUtil.CheckIndex<sBaseValue>(GData.Inst.GetItemType(infoData.ID).BaseValueAy, 0, ref sBaseValue))
			{
				// UpBound of the first base value is used as the prize id; its rewards are copied
				// into a new list before being handed to RewardBoxSys.
				List<sPrizeReward> rewardDatas = new List<sPrizeReward>(GData.Inst.GetPrize(sBaseValue.UpBound).Reward);
				RewardBoxSys.Inst.SetRewards(rewardDatas);
				RewardBoxSys.Inst.OpenRewardBox(GText.Get(28042u, new string[0]), infoData.SimpleExlpainStr, string.Empty, null, null);
				return;
			}
		}
		else if (infoData.Kind == GUtil.ToByte<ItemSys.eItemKind>(ItemSys.eItemKind.Fragment_116))
		{
			sBaseValue sBaseValue2;
			sBaseValue2 = default(sBaseValue);
			if (GUtil.CheckIndex<sBaseValue>(GData.Inst.GetItemType(infoData.ID).BaseValueAy, 0, ref sBaseValue2) && sBaseValue2.Kind == 1)
			{
				WarriorSys.Inst.OpenSimpleRoleUI(sBaseValue2.UpBound, WarriorSys.eOpenKind.NextPage, null);
				return;
			}
		}
		else if (ItemSys.Inst.CheckKindRange(infoData.Kind, ItemSys.eItemKindRange.WeaponRangeStart_101, ItemSys.eItemKindRange.EquipRangeEnd_115))
		{
			DetailInfoSys.Inst.OpenUI(DetailInfoSys.eOpenKind.OpenUI, infoData);
			D.log("詳細介面");
		}
	}

	/// <summary>
	/// Switches the bag to the page kind encoded in the pressed tab's name.
	/// </summary>
	public void PageSwitch(ref GameObject Obj)
	{
		BagSys.eBagPageKind btnConverKind = GFunction.GetBtnConverKind<BagSys.eBagPageKind>(Obj.name);
		List<ItemInfo> list = new List<ItemInfo>();
		if (this.mNowPageKind != btnConverKind)
		{
			// The filtered list is fetched only when the tab differs from the current page.
			list = ItemSys.Inst.GetBagItemResult(btnConverKind);
		}
		// An empty result leaves the current page and data list in place; only mNowSelect is
		// cleared and a message shown.
		if (list.Count == 0)
		{
			this.mNowSelect = -1;
			GMessage.Inst.ShowMessage(EMessageType.Normal, GText.Get(21244u, new string[0]));
			return;
		}
		if (this.mNowPageKind == btnConverKind)
		{
			return;
		}
		this.mNowPageKind = btnConverKind;
		// The new list must be stored before the UI calls below, which read ItemDataCount and
		// redraw from it.
		BagSys.Inst.ItemDataList = list;
		BagSys.Inst.BagUI.SetFilterObj(this.mNowPageKind == BagSys.eBagPageKind.Equip);
		// Selling is offered only on the All page and outside dungeons.
		BagSys.Inst.BagUI.SetSellBtn(this.mNowPageKind == BagSys.eBagPageKind.All && !DungeonSys.Inst.InDungeon);
		if (BagSys.Inst.BagUI.ExpandMoveFlag)
		{
			BagSys.Inst.BagUI.ExpandMove();
		}
		BagSys.Inst.BagUI.SetPageBtnColor(this.mNowPageKind);
		BagSys.Inst.BagUI.ReSetLeftPageAndSelection();
		if (BagSys.Inst.ItemDataCount > 0)
		{
			// Auto-selects the first item; clearing mNowSelect first keeps ItemInfoDisplay's
			// same-index guard from treating index 0 as already shown.
			BagSys.Inst.NowSelect = 0;
			this.mNowSelect = -1;
			BagSys.Inst.BagUI.ItemInfoDisplay(0);
		}
		BagSys.Inst.BagUI.SetScrollExtend();
		BagSys.Inst.BagUI.ScrollMoveToSomeOne(0);
		BagSys.Inst.BagUI.UpDateBagNum();
	}

	public void SetPageName()
	{
		BagSys.Inst.BagUI.SetPageName(this.mBagPageName);
	}

	/// <summary>
	/// Reloads the current page's list, e.g. after items change, without touching the selection.
	/// </summary>
	public void ItemUpDate()
	{
		BagSys.Inst.ItemDataList = ItemSys.Inst.GetBagItemResult(this.mNowPageKind);
		BagSys.Inst.BagUI.SetPageBtnColor(this.mNowPageKind);
	}

	/// <summary>
	/// Leaves the screen and resets shared state so the next InitUI starts on the All page with no
	/// selection and no new-item markers.
	/// </summary>
	public void CloseUI()
	{
		MonoSingleton<UGUIManager>.Inst.LastPage();
		BagSys.Inst.NowSelect = -1;
		ItemSys.Inst.ResetAllNewTip();
		this.mNowPageKind = BagSys.eBagPageKind.All;
		this.mNowSelect = -1;
		this.mStandBy = false;
	}

	/// <summary>
	/// Prepares the screen on open: queries the bag-buy cost, sets visible groups and the fragment
	/// dot, loads the list for the current page kind, sizes the scroll, then selects an item and
	/// marks the screen ready.
	/// </summary>
	public void InitUI()
	{
		UIConsumeSys.Inst.Send_UIQuery(EUISell.BuyBag, null, false, 0);
		BagSys.Inst.BagUI.SetUIGroup(this.mBagGroup);
		BagSys.Inst.BagUI.SetDot(ItemSys.Inst.CheckFragmentCanUsed());
		BagSys.Inst.ItemDataList = ItemSys.Inst.GetBagItemResult(this.mNowPageKind);
		BagSys.Inst.BagUI.SetPageBtnColor(this.mNowPageKind);
		BagSys.Inst.BagUI.SetScrollExtend();
		BagSys.Inst.BagUI.UpDateBagNum();
		BagSys.Inst.BagUI.SetSellBtn(this.mNowPageKind == BagSys.eBagPageKind.All && !DungeonSys.Inst.InDungeon);
		this.SetFirstItemSelect();
		// The main info panel's hint callback closes this screen.
		this.mMainInfo.SetHintCallBack(new Action(this.CloseUI));
		this.mStandBy = true;
	}

	/// <summary>
	/// Restores a selection remembered in BagSys if there is one, else selects item 0 when the list
	/// is not empty, else clears the panel; the scroll follows the chosen index in every case.
	/// </summary>
	private void SetFirstItemSelect()
	{
		if (BagSys.Inst.NowSelect != -1)
		{
			this.mNowSelect = -1;
			BagSys.Inst.BagUI.ItemInfoDisplay(BagSys.Inst.NowSelect);
			BagSys.Inst.BagUI.ScrollMoveToSomeOne(BagSys.Inst.NowSelect);
		}
		else if (BagSys.Inst.ItemDataCount > 0)
		{
			this.mNowSelect = -1;
			BagSys.Inst.NowSelect = 0;
			BagSys.Inst.BagUI.ItemInfoDisplay(0);
			BagSys.Inst.BagUI.ScrollMoveToSomeOne(0);
		}
		else
		{
			this.mNowSelect = -1;
			BagSys.Inst.BagUI.ReSetLeftPageAndSelection();
			BagSys.Inst.BagUI.ScrollMoveToSomeOne(0);
		}
	}

	/// <summary>
	/// Paints row count of the grid: slot index is count * 4 + i, so row 2, column 1 is item 9.
	/// </summary>
	public void UpdateUnit(int count, ref sItemIcon[] itemUnit)
	{
		for (int i = 0; i < itemUnit.Length; i++)
		{
			this.mBagIdx = (ushort)(count * 4 + i);
			// mBagIdx and mItemInfo are scratch fields reused across the loop; the slot is
			// highlighted when its index equals BagSys's selection.
			if (BagSys.Inst.TryGetItemData(this.mBagIdx, ref this.mItemInfo))
			{
				ItemIconManager.ProcessBag(ref itemUnit[i], this.mItemInfo, BagSys.Inst.NowSelect == this.mBagIdx);
			}
			else if (count + 1 < this.BagRowNum / 4)
			{
				if (GFunction.GetBagDataCount() > GPlayerData.Inst.BagNowNum)
				{
					ItemIconManager.ProcessNoItemData(ref itemUnit[i], GConst.ITEM_LOCK_ICON);
				}
				else
				{
					ItemIconManager.ProcessNoItemData(ref itemUnit[i]);
				}
			}
			else
			{
				// Slots in the last row become expand cells whose click buys bag space; continue
				// skips the item-display binding below.
				ItemIconManager.ProcessBagExpand(ref itemUnit[i]);
				this.SetBuyBag(ref itemUnit[i].Button);
				continue;
			}
			this.SetItemInfoDisplay(ref itemUnit[i].Button, this.mBagIdx);
		}
	}

	/// <summary>
	/// bagIdx is a parameter, so each closure keeps its own slot index; capturing the mBagIdx field
	/// instead would give every button the last index written by the loop.
	/// </summary>
	private void SetItemInfoDisplay(ref UnityEngine.UI.Button Btn, ushort bagIdx)
	{
		Btn.onClick.RemoveAllListeners();
		Btn.onClick.AddListener(delegate
		{
			// Shows the details before storing the selection, then redraws the selection box.
			BagSys.Inst.BagUI.ItemInfoDisplay(bagIdx);
			BagSys.Inst.NowSelect = bagIdx;
			BagSys.Inst.BagUI.SelectBoxUpDate();
		});
	}

	private void SetBuyBag(ref UnityEngine.UI.Button Btn)
	{
		Btn.onClick.RemoveAllListeners();
		Btn.onClick.AddListener(delegate
		{
			BagSys.Inst.BuyBag();
		});
	}
}
