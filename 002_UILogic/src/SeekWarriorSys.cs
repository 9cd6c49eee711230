/*
 * Runs the warrior-seeking screen: it builds the area list from seek data, sends seek and
 * famous-item requests, and stores per-area counters and reward results that the UI reads. Area
 * numbers are 1-based, and every per-area array is indexed with area - 1. Counter requests are
 * asynchronous, so the cached counts in areaSeekCountAy, areaFamousCountAy and the daily counters
 * are only current after their callbacks have run. The UI component is looked up on demand and
 * kept in SeekWarriorUI. The isSeeking flag blocks a second seek until a reward display, a consume
 * callback or a close handler clears it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class SeekWarriorSys : Singleton<SeekWarriorSys>
{
	public const int ITEM_SEEKWARRIOR = 1;

	public const int ITEM_SEEKWARRIOR_TEN = 10;

	/// <summary>
	/// Same item ID that GetSeekWarriorItemNum counts in the bag.
	/// </summary>
	public const ushort ITEM_ID_SEEKWARRIOR = 6451;

	public const ushort ITEM_ID_MONEY = 1;

	public const ushort ITEM_BATTLESCORE = 17;

	public const int ITEM_ID_WARRIOR = 15;

	public const byte MAX_SEEKCOUNT_LV = 25;

	public const byte MAX_FAMOUS_ITEM = 3;

	/// <summary>
	/// Famous level cap; CheckCanFamouspay and GetTotalAdd also use the literal 10.
	/// </summary>
	public const byte MAX_FAMOUS_LV = 10;

	public const byte MAX_FAMOUS_COUNT = 20;

	/// <summary>
	/// Base for the per-area famous item ID: area + 6330, so area 2 uses item 6332.
	/// </summary>
	public const ushort FAMOUS_ID_FROM_ITEM = 6330;

	public const ushort PRIZE_ID_FROM_ITEM = 37;

	public const ushort PRIZE_ID_FROM_MONEY = 38;

	public UI073_SeekWarrior SeekWarriorUI;

	/// <summary>
	/// Set by SendSeekWarrior and cleared by ShowRewardRes, SetCloseSeeking or the consume
	/// callback, so only one seek request is in flight at a time.
	/// </summary>
	public bool isSeeking;

	public const byte AREA_DEFAULT = 0;

	public const byte DALLY_SEEK_COUNT_ID = 2;

	public const byte DALLY_MONEY_SEEK_COUNT_ID = 117;

	/// <summary>
	/// Area seek-count IDs 110–114 map to areas 1–5 through SetAreaSeekCountID.
	/// </summary>
	public const byte AREA_1_SEEK_COUNT_ID = 110;

	public const byte AREA_2_SEEK_COUNT_ID = 111;

	public const byte AREA_3_SEEK_COUNT_ID = 112;

	public const byte AREA_4_SEEK_COUNT_ID = 113;

	public const byte AREA_5_SEEK_COUNT_ID = 114;

	/// <summary>
	/// Famous IDs 31–35 map to areas 1–5 through SetAreaFamousID.
	/// </summary>
	public const byte AREA_1_FAMOUS_LV_ID = 31;

	public const byte AREA_2_FAMOUS_LV_ID = 32;

	public const byte AREA_3_FAMOUS_LV_ID = 33;

	public const byte AREA_4_FAMOUS_LV_ID = 34;

	public const byte AREA_5_FAMOUS_LV_ID = 35;

	public const ushort FLAG_FIRST_MONEY_WARRIOR = 55;

	public const ushort FLAG_FIRST_SALE = 74;

	public const ushort FLAG_SECOND_SALE = 75;

	public const ushort FLAG_FIRST_TEN_MONEY_WARRIOR = 191;

	public const ushort DALLY_FLAG_SEEK_HINT = 1008;

	public const ushort SEEK_GOLDWARRIOR_ACTID = 93;

	public SeekWarriorSys.ESeekWarrior_BuyKind nowBuyKind;

	public bool firstOpen;

	/// <summary>
	/// Built by UpdateSeekWarriorArea, one entry per distinct area Kind in ascending order; it is
	/// null until that method runs.
	/// </summary>
	public SeekWarriorSys.sAreaInfo[] mAreaInfo;

	private int mMaxAreaCount;

	public List<sSeekWarrior> mAreaInfoListTemp;

	private byte _curArea;

	public List<sPrizeReward> mPrizeRwardList = new List<sPrizeReward>();

	/// <summary>
	/// Three rarity buckets filled by GetSeekWarriorInfoToListAy; the entries stay null until that
	/// method first runs.
	/// </summary>
	public List<sSeekWarrior>[] mSeekWarriorListAy = new List<sSeekWarrior>[3];

	public List<sSeekWarrior> selAreaDataList = new List<sSeekWarrior>();

	public sSeekWarrior[] sSeekWarriorAy = new sSeekWarrior[20];

	public sSaveItem famousInfo = default(sSaveItem);

	public sRoleCountInfo dallySeekCountAy = default(sRoleCountInfo);

	public sRoleCountInfo dallyMoneySeekCountAy = default(sRoleCountInfo);

	/// <summary>
	/// Indexed by area - 1, so it covers areas 1–5.
	/// </summary>
	public sRoleCountInfo[] areaSeekCountAy = new sRoleCountInfo[5];

	public sRoleWordCountInfo[] areaFamousCountAy = new sRoleWordCountInfo[5];

	public byte selArea = 1;

	public int MaxAreaCount
	{
		get
		{
			return this.mMaxAreaCount;
		}
		set
		{
			this.mMaxAreaCount = value;
		}
	}

	/// <summary>
	/// Looks up the UI lazily, then shows the seek item count and the fake-money balance and hides
	/// the buy-money button.
	/// </summary>
	public void RefreshNumText()
	{
		if (this.SeekWarriorUI == null)
		{
			this.SeekWarriorUI = (MonoSingleton<UGUIManager>.Inst.GetUIComponent(EUINum.SeekWarrior) as UI073_SeekWarrior);
		}
		this.SeekWarriorUI.lblItemNum.text = this.GetSeekWarriorItemNum().ToString();
		this.SeekWarriorUI.spriteBuyMoney.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk298");
		this.SeekWarriorUI.lblGoldMoneyNum.text = Singleton<GPlayerData>.Inst.FakeMoney.ToString();
		this.SeekWarriorUI.btnBuyMoney.gameObject.SetActive(false);
	}

	public void ShowFamousPay()
	{
		// Famous item for the current area; with curArea 3 this is item 6333.
		ushort itemID = (ushort)(this.curArea + 6330);
		ushort oldFamous = Singleton<SeekWarriorSys>.Inst.GetFamousExpInfo(this.curArea)[0].Now;
		ushort itemCount = GFunction.GetBagItemTotalNum(itemID);
		// With no item nothing happens, with exactly one the item is spent at once, and with more
		// a quantity box ranging from 1 to the bag count lets the player choose, and DoFamousPay
		// receives the chosen number.
		if (itemCount <= 0)
		{
			return;
		}
		if (itemCount == 1)
		{
			this.DoFamousPay(null, (int)itemCount);
		}
		else
		{
			Singleton<GMessage>.Inst.ShowMessageBoxByCheckValue(GText.Get(20172u, new string[0]), GText.Get(20174u, new string[0]), 1, (int)itemCount, (int)GFunction.GetBagItemTotalNum(itemID), null, new OnClickEvent3(this.DoFamousPay), string.Empty);
		}
	}

	/// <summary>
	/// Writes the item ID and then the count as words into the packet buffer before sending, so the
	/// push order is the payload order.
	/// </summary>
	public void DoFamousPay(GameObject Obj, int Num)
	{
		ushort itemID = (ushort)(this.curArea + 6330);
		TPacket.PushWord(itemID);
		TPacket.PushWord((ushort)Num);
		GSocket.SendMsg(3, 3, true, null);
	}

	public void ShowSeekAreaMessage()
	{
		if (!this.CheckCurAreaFlag())
		{
			Singleton<GMessage>.Inst.ShowMessage(EMessageType.NoticeLow, GText.Get(this.GetAreaInfo((int)(this.selArea - 1)).LockMsg, new string[0]));
		}
	}

	/// <summary>
	/// Returns false when the area's famous item is missing from the bag or the town level is
	/// already at the cap of 10.
	/// </summary>
	public bool CheckCanFamouspay(ushort curTownLV)
	{
		ushort itemID = (ushort)(this.curArea + 6330);
		sGrowItem a_data = Singleton<GData>.Inst.GetGrowItem((byte)curTownLV);
		bool result = true;
		if (GFunction.GetBagItemTotalNum(itemID) <= 0)
		{
			result = false;
		}
		if (curTownLV >= 10)
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Requests the daily seek counter (ID 2), or the daily money-seek counter (ID 117) for the
	/// money buy kinds.
	/// </summary>
	public void Send_SeekCountInfo(SeekWarriorSys.ESeekWarrior_BuyKind buyKind)
	{
		byte seekCountID = 2;
		if (buyKind == SeekWarriorSys.ESeekWarrior_BuyKind.MONEY_ONE || buyKind == SeekWarriorSys.ESeekWarrior_BuyKind.MONEY_TEN)
		{
			seekCountID = 117;
		}
		Singleton<RoleCountSys>.Inst.Send_RoleCountInfo(seekCountID, delegate(bool success, Dictionary<ushort, sRoleCountInfo> infoAy)
		{
			// The reply may hold either counter, so each one is stored only when its key is
			// present.
			if (infoAy.ContainsKey(2))
			{
				this.dallySeekCountAy = infoAy[2];
			}
			if (infoAy.ContainsKey(117))
			{
				this.dallyMoneySeekCountAy = infoAy[117];
			}
			if (this.SeekWarriorUI == null)
			{
				this.SeekWarriorUI = (MonoSingleton<UGUIManager>.Inst.GetUIComponent(EUINum.SeekWarrior) as UI073_SeekWarrior);
			}
			// Until flag 55 is set, the count label stays blank and fixed text 37002 is shown;
			// after that the count comes from the money-seek counter.
			if (!Singleton<GPlayerData>.Inst.CheckFlagAy(55))
			{
				this.SeekWarriorUI.lblMoney_One_SaleCount.text = string.Empty;
				this.SeekWarriorUI.lblMoney_One_SaleInfo.text = GText.Get(37002u, new string[0]);
			}
			else
			{
				this.SeekWarriorUI.lblMoney_One_SaleCount.text = this.SeekWarriorUI.SetMoneySeekCount(this.dallyMoneySeekCountAy.Now).ToString();
				this.SeekWarriorUI.lblMoney_One_SaleInfo.text = string.Format(GText.Get(37001u, new string[0]), string.Empty);
			}
		});
	}

	/// <summary>
	/// Locked areas are skipped without a request; the callback expects the reply to contain the
	/// requested ID and stores it at area - 1.
	/// </summary>
	public void Send_AreaLVInfo(byte area)
	{
		if (!this.CheckAreaFlag(area))
		{
			return;
		}
		byte countID = this.SetAreaSeekCountID(area);
		Singleton<RoleCountSys>.Inst.Send_RoleCountInfo(countID, delegate(bool success, Dictionary<ushort, sRoleCountInfo> infoAy)
		{
			this.SetAreaLVInfo(area, infoAy[(ushort)countID]);
		});
	}

	/// <summary>
	/// Requests the area's famous counter, caches it, and then asks the UI to redraw the town
	/// famous panel, so the panel shows fresh data.
	/// </summary>
	public void Send_AreaFamousExpInfo(byte area, bool showFamousinfo)
	{
		byte countID = this.SetAreaFamousID(area);
		Singleton<RoleCountSys>.Inst.Send_RoleWordCountInfo(countID, delegate(bool success, Dictionary<ushort, sRoleWordCountInfo> infoAy)
		{
			this.SetFamousExpInfo(area, infoAy[(ushort)countID]);
			if (this.SeekWarriorUI == null)
			{
				this.SeekWarriorUI = (MonoSingleton<UGUIManager>.Inst.GetUIComponent(EUINum.SeekWarrior) as UI073_SeekWarrior);
			}
			this.SeekWarriorUI.ShowTownFamousInfo(area, showFamousinfo);
		});
	}

	/// <summary>
	/// Maps a seek total to a bonus in steps of ten: below 10 gives 0, 10–19 gives 1, 35 gives 3,
	/// 90–99 gives 15, and 100 or more gives 25.
	/// </summary>
	public byte SetTotalSeekAdd(byte totalSeekCount)
	{
		byte[] ary_seekAdd = new byte[]
		{
			0,
			1,
			2,
			3,
			4,
			5,
			8,
			10,
			12,
			15,
			25
		};
		if ((int)totalSeekCount < 10)
		{
			return ary_seekAdd[0];
		}
		if ((int)totalSeekCount >= 100)
		{
			return ary_seekAdd[10];
		}
		// With totalSeekCount in 10–99 the loop always returns: the first i with count < i*10 is
		// found by i = 10 at the latest, and it returns entry i - 1.
		for (int i = 0; i < ary_seekAdd.Length; i++)
		{
			if ((int)totalSeekCount < i * 10)
			{
				return ary_seekAdd[i - 1];
			}
		}
		return ary_seekAdd[0];
	}

	/// <summary>
	/// Picks a bonus by tens of the seek total: 0 gives 1, 35 gives index 3 (value 4), and anything
	/// from 90 up is capped at index 9 (value 25).
	/// </summary>
	public ushort SetPreferSeekCountAdd(byte totalSeekCount)
	{
		ushort[] ary_preferAdd = new ushort[]
		{
			1,
			2,
			3,
			4,
			5,
			8,
			10,
			12,
			25,
			25
		};
		if (totalSeekCount <= 0)
		{
			return ary_preferAdd[0];
		}
		ushort i = (ushort)(totalSeekCount / 10);
		if (i >= 9)
		{
			i = 9;
		}
		return ary_preferAdd[(int)i];
	}

	/// <summary>
	/// The result is the current area's famous experience counter capped at 10, plus seekLV, which
	/// is 0; an experience of 14 returns 10.
	/// </summary>
	public ushort GetTotalAdd()
	{
		ushort oldTownLV = Singleton<SeekWarriorSys>.Inst.GetFamousLVInfo(this.curArea)[0].Now;
		byte townLV = (byte)(oldTownLV + 1);
		ushort famousLV = oldTownLV;
		float townAdd = 0f;
		if (famousLV >= 10)
		{
			famousLV = 10;
		}
		if (famousLV < 10)
		{
			townAdd = (float)(famousLV + 1);
		}
		else
		{
			townAdd = 10f;
		}
		ushort seekLV = 0;
		famousLV = Singleton<SeekWarriorSys>.Inst.GetFamousExpInfo(this.curArea)[0].Now;
		if (famousLV >= 10)
		{
			famousLV = 10;
		}
		ushort totalAdd = (ushort)(seekLV + famousLV);
		return totalAdd;
	}

	/// <summary>
	/// Counts the seeks left to the next multiple of ten: 0 gives 10, 37 gives 3, 40 and 100 give
	/// 10, and more than 100 gives 0.
	/// </summary>
	public ushort GetPreferSeekCount(byte totalSeekCount)
	{
		if (totalSeekCount <= 0)
		{
			return 10;
		}
		if ((int)totalSeekCount > 100)
		{
			return 0;
		}
		return (ushort)(10 - (ushort)totalSeekCount % 10);
	}

	/// <summary>
	/// Areas outside 1–5 map to ID 0.
	/// </summary>
	private byte SetAreaSeekCountID(byte area)
	{
		switch (area)
		{
		case 1:
			return 110;
		case 2:
			return 111;
		case 3:
			return 112;
		case 4:
			return 113;
		case 5:
			return 114;
		default:
			return 0;
		}
	}

	private byte SetAreaFamousID(byte area)
	{
		switch (area)
		{
		case 1:
			return 31;
		case 2:
			return 32;
		case 3:
			return 33;
		case 4:
			return 34;
		case 5:
			return 35;
		default:
			return 0;
		}
	}

	/// <summary>
	/// Expects area 1–5; any other value falls outside the five-slot array.
	/// </summary>
	private void SetAreaLVInfo(byte area, sRoleCountInfo info)
	{
		this.areaSeekCountAy[(int)(area - 1)] = info;
	}

	private void SetFamousExpInfo(byte area, sRoleWordCountInfo info)
	{
		this.areaFamousCountAy[(int)(area - 1)] = info;
	}

	public void ShowRewardRes(sPrizeReward[] prizeAy)
	{
		UI073_SeekWarrior seekWarriorUI = MonoSingleton<UGUIManager>.Inst.GetUIComponent(EUINum.SeekWarrior) as UI073_SeekWarrior;
		seekWarriorUI.SetPrizeRwardData(prizeAy);
		seekWarriorUI.prizeHint = seekWarriorUI.GetPrizeHint(prizeAy);
		// Expects at least one prize. A result of one or two prizes whose first item is not 15 has
		// a 20% chance of opening the sudden event instead of the reward view, because
		// Random.Range(1, 101) yields 1–100.
		if (prizeAy.Length <= 2 && (int)prizeAy[0].ItemID != 15)
		{
			int prizeRandum = UnityEngine.Random.Range(1, 101);
			if (prizeRandum <= 20)
			{
				seekWarriorUI.OpenSuddenEventUI();
			}
			else
			{
				seekWarriorUI.OpenRwardUI(seekWarriorUI.prizeHint, 20109u);
			}
		}
		else
		{
			seekWarriorUI.OpenRwardUI(seekWarriorUI.prizeHint, 20109u);
		}
		// Clears the seek lock on every path, after the result UI has opened.
		Singleton<SeekWarriorSys>.Inst.isSeeking = false;
	}

	/// <summary>
	/// Keeps seek rows with a nonzero ID, Kind in 1–100 and a nonzero VipLv, one per Kind. The
	/// dictionary's enumeration order decides which row a Kind keeps. The rows are then sorted by
	/// Kind and turned into display info.
	/// </summary>
	public void UpdateSeekWarriorArea()
	{
		Dictionary<ushort, sSeekWarrior> seekWarriorAy = Singleton<GData>.Inst.GetAllSeekWarriorData();
		this.mAreaInfoListTemp = new List<sSeekWarrior>();
		foreach (KeyValuePair<ushort, sSeekWarrior> current in seekWarriorAy)
		{
			if (current.Value.ID != 0)
			{
				if (current.Value.Kind <= 100 && current.Value.Kind != 0)
				{
					if (current.Value.VipLv != 0)
					{
						bool doid = false;
						for (int i = 0; i < this.mAreaInfoListTemp.Count; i++)
						{
							if (this.mAreaInfoListTemp[i].Kind == current.Value.Kind)
							{
								doid = true;
								break;
							}
						}
						if (!doid)
						{
							this.mAreaInfoListTemp.Add(current.Value);
						}
					}
				}
			}
		}
		AreaCompare areaCompare = new AreaCompare();
		this.mAreaInfoListTemp.Sort(areaCompare);
		this.mAreaInfo = new SeekWarriorSys.sAreaInfo[this.mAreaInfoListTemp.Count];
		this.mMaxAreaCount = this.mAreaInfoListTemp.Count;
		SeekWarriorSys.sAreaInfo info = default(SeekWarriorSys.sAreaInfo);
		for (int j = 0; j < this.mAreaInfoListTemp.Count; j++)
		{
			info.AreaName = GText.Get(this.mAreaInfoListTemp[j].giftHint, new string[0]);
			// VipLv is padded to two digits, so VipLv 5 gives "T_006_05".
			info.IconName = string.Format("T_006_{0:00}", this.mAreaInfoListTemp[j].VipLv);
			// The lock flag comes from the sorted position (j + 1), not from the row's Kind.
			info.LockFlag = Singleton<GData>.Inst.GetSeekWarriorFlag((byte)(j + 1));
			info.LockMsg = this.mAreaInfoListTemp[j].giftGet;
			this.mAreaInfo[j] = info;
		}
	}

	public SeekWarriorSys.sAreaInfo[] GetAreaInfo()
	{
		return this.mAreaInfo;
	}

	/// <summary>
	/// An out-of-range index returns an empty struct, whose LockMsg is 0.
	/// </summary>
	public SeekWarriorSys.sAreaInfo GetAreaInfo(int idx)
	{
		if (idx < 0 || idx >= this.mAreaInfo.Length)
		{
			return default(SeekWarriorSys.sAreaInfo);
		}
		return this.mAreaInfo[idx];
	}

	public ushort GetSeekWarriorItemNum()
	{
		return GFunction.GetBagItemTotalNum(6451);
	}

	public bool GetSeekDot()
	{
		return this.GetSeekWarriorItemNum() >= 1;
	}

	public sSeekWarrior[] GetAllSeekWarriorData()
	{
		// Sized count + 1 and filled from index 0 through count inclusive.
		sSeekWarrior[] data = new sSeekWarrior[Singleton<GData>.Inst.GetSeekWarriorDataCount() + 1];
		for (ushort i = 0; i < data.Length; i += 1)
		{
			data[(int)i] = Singleton<GData>.Inst.GetSeekWarriorData(i);
		}
		return data;
	}

	/// <summary>
	/// Rebuilds selAreaDataList and then reads bit 1 of the selected area's Parm; selArea must be
	/// within the rebuilt list.
	/// </summary>
	public bool HasOpenedArea()
	{
		this.GetSelAreaData();
		bool hasOpen = GUtil.GetFlag(this.selAreaDataList[(int)(this.selArea - 1)].Parm, 1);
		return hasOpen;
	}

	public void GetSelAreaData()
	{
		this.selAreaDataList.Clear();
		sSeekWarrior[] ary_areaData = this.GetAllSeekWarriorData();
		for (int i = 0; i < ary_areaData.Length; i++)
		{
			// Rows with a nonzero ID and no warrior attached are treated as area rows.
			if (ary_areaData[i].ID > 0 && ary_areaData[i].WarriorID == 0)
			{
				this.selAreaDataList.Add(ary_areaData[i]);
			}
		}
	}

	/// <summary>
	/// Returns a copy of one rarity bucket; GetSeekWarriorInfoToListAy must run first, or the
	/// bucket is null.
	/// </summary>
	public sSeekWarrior[] GetSeekWarriorInfoAy(int ColorLV)
	{
		sSeekWarrior[] warriorAreaAy = Singleton<SeekWarriorSys>.Inst.mSeekWarriorListAy[ColorLV].ToArray();
		return warriorAreaAy;
	}

	/// <summary>
	/// Clears and refills the shared buckets, so arrays returned by earlier calls change too.
	/// Rarity 1 goes to bucket 0 and rarity 2 to bucket 1; rarity 3 and higher all go to the last
	/// bucket. Rarity 0 is skipped.
	/// </summary>
	public List<sSeekWarrior>[] GetSeekWarriorInfoToListAy(byte area)
	{
		for (int i = 0; i < this.mSeekWarriorListAy.Length; i++)
		{
			if (this.mSeekWarriorListAy[i] != null)
			{
				this.mSeekWarriorListAy[i].Clear();
			}
			else
			{
				this.mSeekWarriorListAy[i] = new List<sSeekWarrior>();
			}
		}
		List<sSeekWarrior> warriorAreaTempList = new List<sSeekWarrior>();
		warriorAreaTempList.Clear();
		sSeekWarrior[] allseekData = this.GetAllSeekWarriorData();
		for (int j = 0; j < allseekData.Length; j++)
		{
			if ((int)allseekData[j].Kind == (int)area)
			{
				warriorAreaTempList.Add(allseekData[j]);
			}
		}
		for (int k = 0; k < warriorAreaTempList.Count; k++)
		{
			byte colorLV = Singleton<GData>.Inst.GetWarriorData(warriorAreaTempList[k].WarriorID).Rarity;
			if (colorLV != 0)
			{
				for (int l = 0; l < this.mSeekWarriorListAy.Length; l++)
				{
					if ((int)(colorLV - 1) == l)
					{
						this.mSeekWarriorListAy[l].Add(warriorAreaTempList[k]);
					}
					else if (l == this.mSeekWarriorListAy.Length - 1 && (int)(colorLV - 1) >= l)
					{
						this.mSeekWarriorListAy[l].Add(warriorAreaTempList[k]);
					}
				}
			}
		}
		return this.mSeekWarriorListAy;
	}

	/// <summary>
	/// Wraps the cached seek counter in a one-element array. Area 0 makes area - 1 equal -1 in int
	/// arithmetic, so slot 0 is used.
	/// </summary>
	public sRoleCountInfo[] GetFamousLVInfo(byte area)
	{
		sRoleCountInfo[] famousAy = new sRoleCountInfo[1];
		if ((int)(area - 1) < 0)
		{
			famousAy[0] = this.areaSeekCountAy[0];
		}
		else
		{
			famousAy[0] = this.areaSeekCountAy[(int)(area - 1)];
		}
		return famousAy;
	}

	public sRoleWordCountInfo[] GetFamousExpInfo(byte area)
	{
		sRoleWordCountInfo[] famousAy = new sRoleWordCountInfo[1];
		if ((int)(area - 1) < 0)
		{
			famousAy[0] = this.areaFamousCountAy[0];
		}
		else
		{
			famousAy[0] = this.areaFamousCountAy[(int)(area - 1)];
		}
		return famousAy;
	}

	/// <summary>
	/// Area 1 is always open; other areas need their unlock flag.
	/// </summary>
	public bool CheckCurAreaFlag()
	{
		ushort areaFlag = Singleton<GData>.Inst.GetSeekWarriorFlag(this.selArea);
		if (this.selArea == 1)
		{
			return true;
		}
		bool result = Singleton<GPlayerData>.Inst.CheckFlagAy(areaFlag);
		return result;
	}

	public bool CheckAreaFlag(byte area)
	{
		ushort areaFlag = Singleton<GData>.Inst.GetSeekWarriorFlag(area);
		return area == 1 || Singleton<GPlayerData>.Inst.CheckFlagAy(areaFlag);
	}

	/// <summary>
	/// Scans areas 2–5 and returns the number of the area before the first locked one, so a locked
	/// area 3 gives 2; if none is locked the result is 1.
	/// </summary>
	public int GetDefaultArea()
	{
		for (byte i = 2; i <= 5; i += 1)
		{
			ushort seekWarriorID = Singleton<GData>.Inst.GetSeekWarriorFlag(i);
			if (!Singleton<GPlayerData>.Inst.CheckFlagAy(seekWarriorID))
			{
				return (int)(i - 1);
			}
		}
		return 1;
	}

	public string GetMoneySeekCountText()
	{
		if (Singleton<GPlayerData>.Inst.CheckFlagAy(74))
		{
			if (Singleton<GPlayerData>.Inst.CheckFlagAy(75))
			{
				return GText.Get(38155u, new string[0]);
			}
			return GText.Get(20092u, new string[0]);
		}
		else
		{
			return GText.Get(20091u, new string[0]);
		}
	}

	public byte curArea
	{
		get
		{
			// An unset area (0) falls back to GetDefaultArea, so the default is recomputed on each
			// read until an area is assigned.
			if (this._curArea <= 0)
			{
				return (byte)this.GetDefaultArea();
			}
			return this._curArea;
		}
		set
		{
			this._curArea = value;
		}
	}

	/// <summary>
	/// Buy kind 2 (MONEY_ONE) uses the single-seek sell entry; every other value uses the ten-seek
	/// entry.
	/// </summary>
	public EUISell GetConsume(byte buyKind)
	{
		EUISell sellId;
		if (buyKind == 2)
		{
			sellId = EUISell.SeekWarriorOne;
		}
		else
		{
			sellId = EUISell.SeekWarriorTen;
		}
		return sellId;
	}

	/// <summary>
	/// The buy kind is recorded before the busy check, so a rejected call still overwrites
	/// nowBuyKind.
	/// </summary>
	public void SendSeekWarrior(byte kind, byte buyKind)
	{
		this.nowBuyKind = (SeekWarriorSys.ESeekWarrior_BuyKind)buyKind;
		if (this.isSeeking)
		{
			if (!Singleton<GMessage>.IsExist)
			{
				Singleton<GMessage>.Inst.ShowMessage(EMessageType.NoticeLow, GText.Get(28007u, new string[0]));
			}
			return;
		}
		this.isSeeking = true;
		// Money kinds go through the consume flow with the packed kind bytes saved to a temp
		// buffer; its callback and its close handler both release the lock.
		if (buyKind > 1)
		{
			TPacket.PushByte(kind);
			TPacket.PushByte(buyKind);
			TPacket.SendBufToTemp();
			Singleton<UIConsumeSys>.Inst.Send_UIConsume(this.GetConsume(buyKind), TPacket.TempBuf, delegate(bool success, EUISell id)
			{
				this.isSeeking = false;
			}, new OnClickEvent3(this.SetCloseSeeking), 0);
		}
		else
		{
			// Item seeks are sent directly; this path leaves isSeeking set until ShowRewardRes
			// clears it.
			TPacket.PushByte(kind);
			TPacket.PushByte(buyKind);
			GSocket.SendMsg(3, 11, true, null);
		}
	}

	private void SetCloseSeeking(GameObject Obj, int tagIndex)
	{
		this.isSeeking = false;
	}

	public enum ESeekWarrior_BuyKind : byte
	{
		SEEK_ONE,
		SEEK_TEN,
		MONEY_ONE,
		MONEY_TEN
	}

	public enum ESeekWarrior_Town : byte
	{
		Info,
		Warrior,
		Famous
	}

	public struct sAreaInfo
	{
		public string AreaName;

		public string IconName;

		public ushort LockFlag;

		public uint LockMsg;
	}

	/// <summary>
	/// Orders areas by ascending Kind; equal Kinds compare as 0.
	/// </summary>
	public class AreaCompare : IComparer<sSeekWarrior>
	{
		public int Compare(sSeekWarrior a, sSeekWarrior b)
		{
			if (a.Kind < b.Kind)
			{
				return -1;
			}
			if (a.Kind == b.Kind)
			{
				return 0;
			}
			return 1;
		}
	}
}
