/*
 * Runs a limited-time purchase offer. OpenUI and OpenUIShowControl stop during the new-player
 * stage or while PurchaseSys reports IOSSubmittal; otherwise they store the offer kind, clear the
 * cached data and ask ActiveSys for the activity's state. The callback records the open flag and
 * the start and end times. When the activity is open, InitData filters the cash-flow products,
 * builds one product entry for each activity prize whose value matches a product price, and opens
 * the UI page if any entries were built. Item rewards for each slot come from mAddItemDic, which
 * SetAddItemData fills, and ProcessShowState drives the button on the main screen.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
public class LimitedProductSys : Singleton<LimitedProductSys>
{
	/// <summary>
	/// One product row shown in the offer UI.
	/// </summary>
	public struct sLimitedProductData
	{
		public string Title;
		public string Price;
		public string ExplanationPrice;
		public string Explanation;
		public ushort PurchaseIdx;
		public ushort ItemID;
		public uint ItemNum;
		public ushort BuyLimitCount;
		public ushort BuyCount;
		public eComplexSelect ComplexSelect;

		/// <summary>
		/// A limit of 0 shows text 38164. A limit above 1 shows the remaining count, for example
		/// limit 3 with 1 bought gives 2. A limit of exactly 1 gives an empty string.
		/// </summary>
		public string LimitedStr
		{
			get
			{
				string limitedStr = string.Empty;

				if (BuyLimitCount == 0)
				{
					//無限制
					limitedStr = GText.Get(38164);
				}
				else if (BuyLimitCount > 1)
				{
					//x次
					limitedStr = string.Format(GText.Get(38163), BuyLimitCount - BuyCount);
				}

				return limitedStr;
			}
		}

		/// <summary>
		/// A limit of 0 always allows buying; otherwise buying stops only when BuyCount equals
		/// BuyLimitCount, for example 3 of 3.
		/// </summary>
		public bool CanBuy
		{
			get
			{
				bool canBuy = true;

				if (BuyLimitCount != 0)
				{
					canBuy = !(BuyLimitCount - BuyCount == 0);
				}

				return canBuy;
			}
		}

		/// <summary>
		/// The Flag value is not read; the constructor sets empty strings and MaxValue sentinels
		/// for fields not yet filled.
		/// </summary>
		public sLimitedProductData(bool Flag)
		{
			Title = string.Empty;
			Price = string.Empty;
			ExplanationPrice = string.Empty;
			Explanation = string.Empty;
			PurchaseIdx = ushort.MaxValue;
			ItemID = ushort.MaxValue;
			ItemNum = uint.MaxValue;
			BuyLimitCount = ushort.MaxValue;
			BuyCount = ushort.MaxValue;
			ComplexSelect = eComplexSelect.None;
		}
	}

	public enum eLimitedKind
	{
		None = 0,

		/// <summary>
		/// Its numeric value is used as the activity data index through the (ushort)NowKind casts.
		/// </summary>
		LimitedProdcut = 50
	}

	/// <summary>
	/// Set by the two open methods; ActID, SHOW_FLAG and Refresh all read the activity data through
	/// it.
	/// </summary>
	eLimitedKind NowKind;
	public readonly byte	LIMITED_MAX	= 6;
	public readonly byte	UNIT_MAX = 4;
	public readonly byte	ADD_SIZE			= 40;
	bool mActOpen;
	public readonly byte	MAIN_BUTTON_IDX		= 32;
	public readonly string	BG					= "T_005";

	/// <summary>
	/// Player flag that must be set before the offer can open or be shown.
	/// </summary>
	readonly ushort NEWHAND_MISSION_END	= 1359;

	string mMainTitle = string.Empty;
	string mSubTitle = string.Empty;
	string mLastTimeStr = string.Empty;

	List<sLimitedProductData> mLimitedProductData = new List<sLimitedProductData>();

	List<sCashFlowData> mLimitedCashFlowList = new List<sCashFlowData>();

	/// <summary>
	/// Keyed by product slot, the same counter that indexes ValueAy for buy limits in
	/// ProcessingActDataInfo.
	/// </summary>
	Dictionary<byte, sAddItemAy> mAddItemDic = new Dictionary<byte, sAddItemAy>();

	System.DateTime mStartActTime = new System.DateTime();
	System.DateTime mEndActTime = new System.DateTime();
	System.TimeSpan mTimeSpan = new System.TimeSpan();

	public UI079_LimitedProduct UI
	{
		get
		{
			return MonoSingleton<UGUIManager>.Inst.GetUIComponent((ushort)EUINum.LimitedProudct) as UI079_LimitedProduct;
		}
	}

	public string MainTitle
	{
		get { return mMainTitle; }
	}

	public string SubTitel
	{
		get { return mSubTitle; }
	}

	public int DataCount
	{
		get
		{
			return mLimitedProductData.Count;
		}
	}

	public ushort ActID
	{
		get { return Singleton<GData>.Inst.GetActData((ushort)NowKind).ActID; }
	}

	public bool THVersion
	{
		get
		{
			// Always false, so the checks in OpenUI and OpenUIShowControl always continue past
			// this point.
			return false;
		}
	}

	public ushort SHOW_FLAG
	{
		get
		{
			uint valueFlag = 0;

			// Logs an error when the activity has no ShowFlag slot.
			if (!GUtil.CheckIndex(Singleton<GData>.Inst.GetActData((ushort)NowKind).ValueAy, (byte)eLimitedProduct.ShowFlag, ref valueFlag))
			{
				D.error("[LimitedProduct] SHOW_FLAG ERROR IDX : " + (ushort)NowKind);
			}

			// Convert.ToUInt16 throws OverflowException if the stored value exceeds 65535.
			ushort showFlag = System.Convert.ToUInt16(valueFlag);

			return showFlag;
		}
	}

	public void OpenUI(eLimitedKind Kind)
	{
		if (THVersion)
		{
			return;
		}

		if (NewHandBattle.isNewHand || !Singleton<TeachSys>.Inst.HaveTeachFlag || !Singleton<GPlayerData>.Inst.CheckFlagAy(NEWHAND_MISSION_END))//新手關卡 or 新手關卡末通關
		{
			D.warn("[LimitedProduct] Now Is New Hand");
			return;
		}

		if(Singleton<PurchaseSys>.Inst.IOSSubmittal)
		{
			return;
		}

		//確認此次優惠類型
		if (Kind == eLimitedKind.None)
		{
			return;
		}

		NowKind = Kind;
		// Cached data is cleared before the request, so stale entries from an earlier kind cannot
		// mix with the new ones.
		Clear();

		Singleton<ActiveSys>.Inst.Send_UpdateActive(ActID, GetLimitedActData);
	}

	public void OpenUIShowControl(eLimitedKind Kind)
	{
		if (THVersion)
		{
			return;
		}

		if (NewHandBattle.isNewHand || !Singleton<TeachSys>.Inst.HaveTeachFlag || !Singleton<GPlayerData>.Inst.CheckFlagAy(NEWHAND_MISSION_END))//新手關卡 or 新手關卡末通關
		{
			D.warn("[LimitedProduct] Now Is New Hand");
			return;
		}

		if (Singleton<PurchaseSys>.Inst.IOSSubmittal)
		{
			return;
		}

		//確認此次優惠類型
		if (Kind == eLimitedKind.None)
		{
			return;
		}

		NowKind = Kind;
		Clear();

		// Same gating as OpenUI, but its callback skips the UI when the player already has
		// SHOW_FLAG set.
		Singleton<ActiveSys>.Inst.Send_UpdateActive(ActID, GetLimitedActDataShowControl);
	}

	void GetLimitedActData(bool success, ActivePackage activePackage)
	{
		if (success)
		{
			mActOpen = activePackage.CanPlay();
			mStartActTime = activePackage.GetActStart();
			// Start and end times are kept even when the activity is closed, because
			// ProcessShowState and the subtitle read them later.
			mEndActTime = activePackage.GetActEnd();
			if (mActOpen)
			{
				InitData();
			}
		}
		else
		{
			mActOpen = false;
		}

		ShowDebug(mActOpen);
	}

	void GetLimitedActDataShowControl(bool success, ActivePackage activePackage)
	{
		if (success)
		{
			mActOpen = activePackage.CanPlay();
			mStartActTime = activePackage.GetActStart();
			mEndActTime = activePackage.GetActEnd();
			if (!Singleton<GPlayerData>.Inst.CheckFlagAy(SHOW_FLAG))
			{
				if (mActOpen)
				{
					InitData();
				}
			}
		}
		else
		{
			mActOpen = false;
		}

		ShowDebug(mActOpen);
	}

	protected override void Init()
	{
		base.Init();
		mLastTimeStr = GText.Get(38134);
	}

	/// <summary>
	/// 初始化限時訪問活動商品
	/// </summary>
	void InitLimitedCashFlowList()
	{
		// Keeps products for the current purchase version and the LimitedProduct kind, sorted by
		// price from highest to lowest.
		mLimitedCashFlowList = Singleton<GData>.Inst.CashFlowDataDic.Values.Where(X => X.Version == Singleton<PurchaseSys>.Inst.NowVersion).Where(X => X.Kind == (byte)eCashFlowKind.LimitedProduct).OrderByDescending(X => X.Price).ToList();
	}

	void InitData()
	{
		//商品資料
		InitLimitedCashFlowList();
		//活動
		ProcessingActDataInfo(((ushort)NowKind));

		// The page opens only when at least one product entry was built; otherwise an error is
		// logged.
		if (mLimitedProductData.Count != 0)
		{
			MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.LimitedProudct, (int)NowKind);
		}
		else
		{
			D.error("[LimitedProductSys] LimitedProduct Not Data");
		}
	}

	/// <summary>
	/// 處理活動表資料
	/// </summary>
	/// <param name="Idx"></param>
	void ProcessingActDataInfo(ushort Idx)
	{
		//顯示資料
		sActData ActData = Singleton<GData>.Inst.GetActData(Idx);
		// Each prize whose Value is non-zero is treated as a price and matched to a product. Count
		// numbers the accepted slots and indexes both ValueAy and mAddItemDic. For example, with
		// prize values 300 and 600 where only 600 matches a product, 300 is skipped and 600
		// becomes slot 0, using ValueAy[0] as its limit.
		sActPrize ActPrize = Singleton<GData>.Inst.GetActPrize(ActData.PrizeID);

		// A single Data value is reused and overwritten field by field for each accepted prize.
		sLimitedProductData Data = new sLimitedProductData(true);

		sDynamicFlag DFlag = new sDynamicFlag();

		sActPrizeInfo PrizeInfo = new sActPrizeInfo();

		byte Count = 0;
		for (int i = 0; i < ActPrize.InfoAy.Length; i++)
		{
			if (ActPrize.InfoAy[i].Value != 0)
			{
				PrizeInfo = ActPrize.InfoAy[i];

				//查是否有此商品
				if (GetCashFlowDataIdx(PrizeInfo.Value) == ushort.MaxValue)
				{
					continue;
				}
				
				Data.PurchaseIdx	= GetCashFlowDataIdx(PrizeInfo.Value);
				Data.Price			= CashFlowPrice(PrizeInfo.Value);

				//限制幾次
				Data.BuyLimitCount	= System.Convert.ToUInt16(ActData.ValueAy[Count]);

				DFlag				= Singleton<GPlayerData>.Inst.GetDynamicFlag(PrizeInfo.PrizeFlag);
				// The number already bought comes from the player's dynamic flag named by the
				// prize.
				Data.BuyCount		= DFlag.Status;

				Data.Explanation		= GText.Get(PrizeInfo.Explan);
				Data.ExplanationPrice	= string.Format(GText.Get(38173), PrizeInfo.Value);

				if (!mAddItemDic.ContainsKey(Count))
				{
					//商品數量有誤
					D.error("[LimitedProductSys] mAddItmeDic Error : " + Count);
					// Count is not advanced here, so the next matching prize is assigned to the
					// same slot.
					continue;
				}
				Data.ItemID				= mAddItemDic[Count].ID;
				Data.ItemNum			= mAddItemDic[Count].Num;

				Data.ComplexSelect		= eComplexSelect.None;

				mLimitedProductData.Add(Data);

				++Count;
			}
		}

		if (GUtil.CheckIndex(ActData.ValueAy, (byte)eLimitedProduct.MainTitle))
		{
			mMainTitle = GText.Get(ActData.ValueAy[(byte)eLimitedProduct.MainTitle]);
		}
		else
		{
			mMainTitle = string.Empty;
		}

		string SYear = GFunction.DateTimeToString(mStartActTime);
		string SMonth = GFunction.DateTimeToString(mEndActTime);

		// The start and end times joined with " ~ " fill the {0} slot of the subtitle format.
		string TimeStr = SYear + " ~ " + SMonth;

		if (GUtil.CheckIndex(ActData.ValueAy, (byte)eLimitedProduct.SubTitle))
		{
			mSubTitle = string.Format(GText.Get(ActData.ValueAy[(byte)eLimitedProduct.SubTitle]), TimeStr);
		}
		else
		{
			mSubTitle = string.Empty;
		}
	}

	/// <summary>
	/// 取得商品資料
	/// </summary>
	/// <param name="Idx"></param>
	/// <param name="Data"></param>
	/// <returns></returns>
	public bool GetData(int Idx, ref sLimitedProductData Data)
	{
		if (mLimitedProductData == null)
			return false;

		// Returns false when Idx is outside the built product list.
		return GUtil.CheckIndex(mLimitedProductData, Idx, ref Data);
	}

	/// <summary>
	/// 嘗試取得現金流Idx
	/// </summary>
	/// <param name="data"></param>
	/// <returns></returns>
	ushort GetCashFlowDataIdx(uint data)
	{
		// Returns the Idx of the first product whose price equals data, or ushort.MaxValue when
		// none matches.
		for (int i = 0; i < mLimitedCashFlowList.Count; i++)
		{
			if (mLimitedCashFlowList[i].Price == data)
			{
				return mLimitedCashFlowList[i].Idx;
			}
		}

		return ushort.MaxValue;
	}

	/// <summary>
	/// 嘗試取得價格
	/// </summary>
	/// <param name="data"></param>
	/// <returns></returns>
	string CashFlowPrice(uint data)
	{
		for (int i = 0; i < mLimitedCashFlowList.Count; i++)
		{
			if (mLimitedCashFlowList[i].Price == data)
			{
				sCashFlowInfo Info = new sCashFlowInfo(true);
				// Gives an empty string when CashFlowManager has no info for that price.
				if (!Singleton<CashFlowManager>.Inst.GetCashFlowInfo(mLimitedCashFlowList[i].Price, ref Info))
				{
					return string.Empty;
				}

				return Info.PriceStr;
			}
		}

		return string.Empty;
	}

	/// <summary>
	/// 設定商品
	/// </summary>
	/// <param name="Idx"></param>
	/// <param name="Data"></param>
	public void SetAddItemData(byte Idx, sAddItemAy Data)
	{
		// An existing slot is overwritten; a new slot is added and logged.
		if (mAddItemDic.ContainsKey(Idx))
		{
			mAddItemDic[Idx] = Data;
		}
		else
		{
			D.log("[LimitedProductSys] Idx :" + Idx);
			mAddItemDic.Add(Idx, Data);
		}
	}

	public void Clear()
	{
		mLimitedProductData.Clear();
		mLimitedCashFlowList.Clear();
		mAddItemDic.Clear();
	}

	public void Refresh()
	{
		// Rebuilds the entries from the current kind without reloading the cash-flow list, so it
		// depends on the list InitData built still being present.
		mLimitedProductData.Clear();
		ProcessingActDataInfo((ushort)NowKind);

		if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.LimitedProudct))
		{
			UI.Refresh();
		}
	}

	/// <summary>
	/// LimitedProductMainItem 處理資訊
	/// </summary>
	/// <param name="Self"></param>
	/// <param name="showText"></param>
	public void ProcessShowState(ref GameObject Self, ref Text showText)
	{
		// Hides the object when the player flag is missing, the activity is closed or IOSSubmittal
		// is set. Otherwise it computes the time left until the end against server time. A span of
		// exactly zero hides the object; any other span shows it, with either a formatted span or
		// mLastTimeStr filled with the end month/day, for example "3/15".
		if (!Singleton<GPlayerData>.Inst.CheckFlagAy(NEWHAND_MISSION_END) || !mActOpen || Singleton<PurchaseSys>.Inst.IOSSubmittal)
		{
			Self.SetActive(false);
			return;
		}

		mTimeSpan = mEndActTime.Subtract(Singleton<GData>.Inst.ServerDateTime);
		if (mTimeSpan.TotalSeconds != 0)
		{
			Self.SetActive(true);
			if (mTimeSpan.TotalDays == 0)
			{
				showText.text = GFunction.DateTimeToString(Singleton<GData>.Inst.ServerDateTime, mEndActTime);
			}
			else
			{
				showText.text = string.Format(mLastTimeStr, string.Format("{0}/{1}", mEndActTime.Month, mEndActTime.Day));
			}
		}
		else
		{
			Self.SetActive(false);
		}
	}

	/// <summary>
	/// 每次登入要再次發送是否要顯示
	/// </summary>
	public void SendShowControl()
	{
		// Sends ActID as a word in message 15/3.
		TPacket.PushWord(ActID);
		GSocket.SendMsg(15, 3, true);
	}

	public void DailyClear()
	{
		if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.LimitedProudct))
		{
			// Leaves the offer page when it is visible at the daily reset.
			MonoSingleton<UGUIManager>.Inst.LastPage();//直接退回主畫面
		}
	}

	void ShowDebug(bool Flag)
	{
		if (!Flag)
		{
			D.warn("[LimitedProductSys] 限時購買活動未開");
		}
	}
}
