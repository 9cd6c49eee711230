/*
 * Serves the client's loaded data tables to the rest of the game through the partial GData
 * singleton, mostly as lookups by ID, plus a few writers that replace or add entries. Nearly every
 * single-entry getter checks the key and then returns the stored entry or a newly constructed
 * empty one, so a miss usually gives a default value rather than an exception; GetMissionData is
 * the main exception and returns null. Getters that return a Dictionary hand out the live table,
 * so caller edits reach every later lookup, while the List getters copy the values into a new list
 * on each call. A few scan methods treat special rows as settings, such as seek rows with
 * WarriorID 0 and chapter rows with Stage 0. The tables must be filled before these methods run:
 * most getters index their dictionary without a null check.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.Xml.Serialization;
using xLuaTable = System.Collections.Generic.Dictionary<object, object>;


//////////////////////////////////////////////
//代管客戶端所有數值表

public partial class GData : Singleton<GData>
{
	/// <summary>
	/// <para>武將數值: </para>
	/// <para>ID : 武將編號</para>
	/// <para>WarriorData : 武將類型數據</para>
	/// </summary>
	public sWarriorType GetWarriorData(ushort warID)
	{
		// ContainsKey followed by the indexer means two hash lookups. A missing warID returns a
		// new sWarriorType, never null, so callers must check a field of the result to detect a
		// miss.
		if (mWarriorTypeAy.ContainsKey(warID))
		{
			return mWarriorTypeAy[warID];
		}

		return new sWarriorType();
	}

	/// <summary>
	/// <para>武將數值表取全部</para>
	/// </summary>
	public Dictionary<ushort, sWarriorType> GetAllWarriorData()
	{
		// Returns the table itself, not a copy. GetWarriorDataAy returns this same dictionary.
		return mWarriorTypeAy;
	}

	/// <summary>
	/// <para>職業加成</para>
	/// <para>classID : 職業編號</para>
	/// </summary>
	public sClassRate GetClassRateData(ushort classID)
	{
		if (mClassRateAy.ContainsKey(classID))
		{
			return mClassRateAy[classID];
		}

		return new sClassRate();
	}

	/// <summary>
	/// <para>陣型</para>
	/// </summary>
	public sFormationType GetFormationData(byte id)
	{
		if (mFormationAy.ContainsKey(id))
		{
			return mFormationAy[id];
		}


		return new sFormationType();
	}

	/// <summary>
	/// <para>取全部武將表</para>
	/// </summary>
	public Dictionary<ushort, sWarriorType> GetWarriorDataAy()
	{
		return mWarriorTypeAy;
	}

	/// <summary>
	/// <para>武將將領支援</para>
	/// </summary>
	public sWarriorSupport GetWarriorSupportData(byte ID)
	{
		if (mWarriorSupport.ContainsKey(ID))
		{
			return mWarriorSupport[ID];
		}

		return new sWarriorSupport();
	}

	/// <summary>
	/// <para>求賢表長度</para>
	/// </summary>
	public int GetSeekWarriorDataCount()
	{
		// Only this method treats a null seek table as empty. The other seek methods enumerate or
		// index mSeekWarriorAy directly.
		if (mSeekWarriorAy == null)
			return 0;

		return mSeekWarriorAy.Count;
	}

	/// <summary>
	/// <para>求賢相關訊息</para>
	/// </summary>
	public Dictionary<ushort, sSeekWarrior> GetAllSeekWarriorData()
	{
		return mSeekWarriorAy;
	}

	/// <summary>
	/// <para>求賢相關訊息</para>
	/// </summary>
	public sSeekWarrior GetSeekWarriorData(ushort ID)
	{
		if (mSeekWarriorAy.ContainsKey(ID))
		{
			return mSeekWarriorAy[ID];
		}

		return new sSeekWarrior();
	}

	/// <summary>
	/// <para>求賢武將編號</para>
	/// </summary>
	public ushort GetSeekWarriorID(byte Kind, ushort WarriorID)
	{
		// Linear scan over every seek row. The first row whose Kind and WarriorID both match
		// returns its key, and enumeration order decides which row wins if several match. The
		// result 0 also means "not found", so a real key of 0 cannot be told apart from a miss.
		foreach (KeyValuePair<ushort, sSeekWarrior> SeekWarrior in mSeekWarriorAy)
		{
			if (SeekWarrior.Value.Kind == Kind)
			{
				if (SeekWarrior.Value.WarriorID == WarriorID)
				{
					return SeekWarrior.Key;
				}
			}
		}

		return 0;
	}

	/// <summary>
	/// <para>取求賢必出基數</para>
	/// </summary>
	public ushort GetSeekWarriorFlag(byte Kind)
	{
		// Rows with WarriorID 0 act as the per-Kind settings row. This returns that row's
		// LimitValue; for example, a Kind 2 row with WarriorID 0 and LimitValue 50 gives 50. It
		// returns 0 when no such row exists.
		foreach (sSeekWarrior SeekWarrior in mSeekWarriorAy.Values)
		{
			if (SeekWarrior.Kind == Kind)
			{
				if (SeekWarrior.WarriorID == 0)
				{
					return SeekWarrior.LimitValue;
				}
			}
		}

		return 0;
	}

	/// <summary>
	/// <para>求得ID對應的親密度</para>
	/// </summary>
	public ushort GetSeekWarriorFelling(byte Kind, ushort WarID)
	{
		// Same scan as GetSeekWarriorID, but it returns LimitValue. Passing WarID 0 gives the same
		// result as GetSeekWarriorFlag.
		foreach (sSeekWarrior SeekWarrior in mSeekWarriorAy.Values)
		{
			if (SeekWarrior.Kind == Kind)
			{
				if (SeekWarrior.WarriorID == WarID)
				{
					return SeekWarrior.LimitValue;
				}
			}
		}

		return 0;
	}

	/// <summary>
	/// <para>求得萬用類型</para>
	/// </summary>
	public sSeekWarrior GetSeekWarriorSetData(byte Kind)
	{
		// Returns the whole settings row, the one with WarriorID 0, for the Kind, or an empty
		// entry if none matches.
		foreach (sSeekWarrior SeekWarrior in mSeekWarriorAy.Values)
		{
			if (SeekWarrior.Kind == Kind && SeekWarrior.WarriorID == 0)
			{
				return SeekWarrior;
			}
		}

		return new sSeekWarrior();
	}

	/// <summary>
	/// <para>求賢相關訊息</para>
	/// </summary>
	public List<sSeekWarrior> GetSeekWarriorByKind(byte Kind)
	{
		// Counterpart to the settings row: this collects every row of the Kind with a nonzero
		// WarriorID, in dictionary enumeration order. The list is empty when nothing matches.
		List<sSeekWarrior> DataAy = new List<sSeekWarrior>();
		foreach (sSeekWarrior SeekWarrior in mSeekWarriorAy.Values)
		{
			if (SeekWarrior.Kind == Kind && SeekWarrior.WarriorID != 0)
			{
				DataAy.Add(SeekWarrior);
			}
		}

		return DataAy;
	}

	/// <summary>
	/// <para>NPC成長數值</para>
	/// </summary>
	public sClientGrow GetNpcGrowData(ushort SceneIndex)
	{
		// The scene table is tried before the global one, so a SceneIndex present in both resolves
		// to mNpcGrowAy. Either table may be null, and the method skips it if so.
		if (mNpcGrowAy != null)
		{
			if (mNpcGrowAy.ContainsKey(SceneIndex))
			{
				return mNpcGrowAy[SceneIndex];
			}
		}

		if (mGlobalNpcGrowAy != null)
		{
			if (mGlobalNpcGrowAy.ContainsKey(SceneIndex))
			{
				return mGlobalNpcGrowAy[SceneIndex];
			}
		}

		return new sClientGrow();
	}

	/// <summary>
	/// <para>NPCBasic數值</para>
	/// </summary>
	public Dictionary<ushort, sNpcBasic> GetNpcBasicDic()
	{
		return mNpcBasicAy;
	}

	/// <summary>
	/// <para>NPCBasic數值</para>
	/// </summary>
	public sNpcBasic GetNpcBasicData(ushort id)
	{
		// Unlike GetNpcGrowData, there is no null check, so a null mNpcBasicAy throws here.
		if(mNpcBasicAy.ContainsKey(id))
		{
			return mNpcBasicAy[id];
		}

		return new sNpcBasic();
	}

	public sTalk GetTalkData(uint talkID)
	{
		// Talk IDs are uint, unlike most keys here, which are ushort or byte.
		if (mTalk.ContainsKey(talkID))
			return mTalk[talkID];
		return new sTalk();
	}

	/// <summary>
	/// <para>簡易形象設定檔</para>
	/// <para>id : 編號</para>
	/// </summary>
	public sSimpleAppearanceData GetSimpleAppearanceData(ushort id)
	{
		if (mSimpleAppearanceAy.ContainsKey(id))
		{
			return mSimpleAppearanceAy[id];
		}
		return new sSimpleAppearanceData();

	}

	/// <summary>
	/// <para>取簡易形象全表</para>
	/// </summary>
	public Dictionary<ushort, sSimpleAppearanceData> GetSimpleAppearanceData()
	{
		// Returns the live table. The null branch gives the same result as returning the field
		// directly.
		if (mSimpleAppearanceAy != null)
			return mSimpleAppearanceAy;

		return null;

	}

	/// <summary>
	/// <para>取得任務清單</para>
	/// <para>MissionID : 任務編號</para>
	/// </summary>
	public Mission GetMissionData(ushort MissionID)
	{
		// Unlike most getters here, a miss returns null, so callers must null-check the Mission.
		if (mMissionAy == null)
			return null;

		if (mMissionAy.ContainsKey(MissionID))
		{
			return mMissionAy[MissionID];
		}

		return null;
	}

	/// <summary>
	/// <para>取得missionName資料</para>
	/// </summary>
	public string GetMissionName(ushort MissionID)
	{
		// No null check on mMissionAy here, unlike GetMissionData. The title text comes from GText
		// using conditionData.TitleID cast to uint, and a missing mission gives an empty string.
		if (mMissionAy.ContainsKey(MissionID))
		{
			return GText.Get((uint)mMissionAy[MissionID].conditionData.TitleID);
		}

		return string.Empty;
	}

	/// <summary>
	/// <para>取得任務條件判斷資料</para>
	/// <para>MissionID : 任務編號</para>
	/// </summary>
	public byte GetMissionKind(ushort MissionID)
	{
		if (mMissionAy.ContainsKey(MissionID))
		{
			// Kind is narrowed to byte. A missing mission also returns 0, so a Kind of 0 looks the
			// same as a miss.
			return (byte)mMissionAy[MissionID].conditionData.Kind;
		}

		return 0;
	}

	/// <summary>
	/// <para>為了場景中的傳送門找資料</para>
	/// <para>PortalID : 進入的編號</para>
	/// </summary>
	public sPortal GetPortal(ushort PortalID)
	{
		if (mPortalAy.ContainsKey(PortalID))
		{
			return mPortalAy[PortalID];
		}

		return new sPortal();
	}


	/// <summary>
	/// <para>設定傳送門位置訊息</para>
	/// </summary>
	public void SetPortal(ushort PortalID, sPortal data)
	{
		// Only replaces an existing portal. An unknown PortalID is ignored, so this method cannot
		// add portals.
		if (mPortalAy.ContainsKey(PortalID))
		{
			mPortalAy[PortalID] = data;
		}
	}


	/// <summary>
	/// <para>為了場景中的傳送門找對應目標id</para>
	/// <para>CurSceneID : 當前的場景ID</para>
	/// <para>NextSceneID : 下一個場景ID</para>
	/// </summary>
	public ushort GetPortalID(ushort CurSceneID, ushort NextSceneID)
	{
		// mTranferAy is two levels deep: current scene, then next scene, then portal ID. A miss at
		// either level returns 0.
		if (!mTranferAy.ContainsKey(CurSceneID))
		{
			return 0;
		}

		if (!mTranferAy[CurSceneID].ContainsKey(NextSceneID))
		{
			return 0;
		}

		return mTranferAy[CurSceneID][NextSceneID];
	}

	/// <summary>
	/// <para>取得基礎場景資料</para>
	/// <para>FloorID : 場景編號</para>
	/// </summary>
	public sFloor GetFloor(ushort FloorID)
	{
		if (mFloorAy.ContainsKey(FloorID))
		{
			return mFloorAy[FloorID];
		}

		return new sFloor();
	}

	public Dictionary<ushort, sFloor> GetFloorDic()
	{
		return mFloorAy;
	}

	#region "Local Data"

	/// <summary>
	/// <para>武功的資料</para>
	/// <para>skillID : 武功編號 ，為了造成效果</para>
	/// </summary>
	public sSkillType GetSkillData(ushort skillID)
	{
		if (mSkillAy.ContainsKey(skillID))
		{
			return mSkillAy[skillID];
		}

		return new sSkillType();
	}

	public Dictionary<ushort, sSkillType> GetAllSkillData()
	{
		return mSkillAy;
	}

	/// <summary>
	/// <para>效果的資料</para>
	/// <para>effectID : 效果的編號 ，代表動作的編號</para>
	/// </summary>
	public sShareEffect GetSkillEffectData(ushort effectID)
	{
		if (mSkillEffectAy.ContainsKey(effectID))
		{
			return mSkillEffectAy[effectID];
		}

		return new sShareEffect();
	}

	/// <summary>
	/// 取出特效編號對應的特效資料
	/// </summary>
	/// <param name="id">特效編號</param>
	/// <returns>特效資料</returns>
	public sShowEffect GetShowEffectData(ushort id)
	{
        // On a miss, TryGetValue leaves showEffect at default(sShowEffect). That is not a freshly
        // constructed entry as in the getters above, and it is null if sShowEffect is a reference
        // type.
        sShowEffect showEffect;
        mShowEffectAy.TryGetValue(id, out showEffect);
        return showEffect;
	}

    #endregion


    #region Chapter

    /// <summary>
    /// 主線章節
    /// </summary>
    public Dictionary<uint, sChapterStage> ChapterStageAy
	{
		// Exposes the live chapter stage table. ChapterBaseAy below does the same for chapter
		// bases.
		get { return mChapterStageAy; }
	}

	public Dictionary<uint, sChapterBase> ChapterBaseAy
	{
		get { return mChapterBaseAy; }
	}

	/// <summary>
	/// 找到主線章節的資料
	/// </summary>
	public sChapterBase GetChapterBase(uint key)
	{
		// Same lookup-or-empty pattern, written as one conditional expression.
		return mChapterBaseAy.ContainsKey(key) ? mChapterBaseAy[key]:new sChapterBase();
	}

	/// <summary>
	/// 檢查章節是否為戰役型態
	/// </summary>
	public bool	CheckChapterBaseIsRank(uint key)
	{
		// True only when the entry exists, Rank is nonzero and Chapter is zero. For example, Rank
		// 3 with Chapter 0 gives true, and Rank 3 with Chapter 1 gives false.
		if (mChapterBaseAy.ContainsKey(key))		
			if(mChapterBaseAy[key].Rank != 0)
				if(mChapterBaseAy[key].Chapter == 0)
					return true;

		return false;

	}

	/// <summary>
	/// 主線尋找Flag
	/// </summary>
	public bool CheckStagePass(uint ChapterStageID)
	{
		///check Stage 
		if (mChapterStageAy.ContainsKey(ChapterStageID))
		{
			// The answer comes from the player's CheckStageAchieve, called with the stage's
			// StageOpenFlag. An unknown stage ID returns false without asking.
			return Singleton<GPlayerData>.Inst.CheckStageAchieve(mChapterStageAy[ChapterStageID].StageOpenFlag);
		}
		return false;
	}

	/// <summary>
	/// 取得單一章節的關卡數量
	/// </summary>
	public int GetLevelQuantity_SingleChapter(byte Rank, byte Chapter)
	{
		int count = 0;
		// Rank and Chapter are bytes, so "<= 0" only matches 0. Either being 0 gives a count of 0.
		if (Rank <= 0 || Chapter <= 0) return 0;
		
		foreach (sChapterBase chapterBase in mChapterBaseAy.Values)
		{
			// Rows with Stage 0 are the ones GetChapterName reads the name from, and they are not
			// counted as levels.
			if (chapterBase.Rank == Rank && chapterBase.Chapter == Chapter && chapterBase.Stage != 0)
			{
				// Builds the stage key from the row's Rank, Chapter and Stage. For example, Rank
				// 1, Chapter 2, Stage 5 gives 100000 + 2000 + 50 + 1 = 102051. The parts stay in
				// separate digits only while Chapter and Stage are below 100.
				uint id = chapterBase.Rank * 100000u + chapterBase.Chapter * 1000u + chapterBase.Stage * 10u + 1u;
				// Award stages are excluded from the count. A key missing from mChapterStageAy
				// yields GetsChapterStage's empty entry, which is counted unless its default Kind
				// is Award.
				if (GetsChapterStage(id).Kind != EChapterBaseKind.Award)
				{
					count++;
				}
			}
		}
		return count;
	} 

	/// <summary>
	/// 取得章節名稱
	/// </summary>
	public string GetChapterName(byte Rank, byte Chapter)
	{
		string chapterName = string.Empty;

		uint NameId = 0;
		// Takes the Name of the first Stage 0 row for this Rank and Chapter, stopping at the first
		// match in enumeration order.
		foreach (sChapterBase chapterBase in mChapterBaseAy.Values)
		{
			if (chapterBase.Rank == Rank && chapterBase.Chapter == Chapter && chapterBase.Stage == 0)
			{
				NameId = chapterBase.Name;
				break;
			}
		}
		// A Name of 0 means no row was found, so GText is not called and the empty string is
		// returned.
		if (NameId != 0)
		{
			chapterName = GText.Get(NameId);
		}

		return chapterName;
	}

	/// <summary>
	/// 確認主線代碼
	/// </summary>
	public sChapterStage GetsChapterStage(uint ChapterStageID)
	{
		if (mChapterStageAy.ContainsKey(ChapterStageID))
		{
			return mChapterStageAy[ChapterStageID];
		}
		
		return new sChapterStage();
	}



	/// <summary>
	/// 取得戰勝獎勵FlagID
	/// </summary>
	public ushort GetCleanChapterPrizeFlagID(uint CleanChapterID, byte Difficult)
	{
		// Difficulty 1, 2 and 3 select the normal, hard and hell flag. Any other difficulty, or an
		// unknown chapter, returns 0xFFFF rather than 0.
		if (mCleanChapterPrizeAy.ContainsKey(CleanChapterID))
		{
			switch (Difficult)
			{ 
			case 1:
				return mCleanChapterPrizeAy[CleanChapterID].NormalPrizeFlagID;
			case 2:
				return mCleanChapterPrizeAy[CleanChapterID].HardPrizedFlagID;
			case 3:
				return mCleanChapterPrizeAy[CleanChapterID].HellPrizeFlagID;

			default:
				return 0xFFFF;
		}
		}
		return 0xFFFF;
	}

	/// <summary>
	/// 取得戰勝獎勵PrizeID
	/// </summary>
	public ushort GetCleanChapterPrizeID(uint CleanChapterID, byte Difficult)
	{
		// Same difficulty selection as GetCleanChapterPrizeFlagID, but the fallback here is 0.
		if (mCleanChapterPrizeAy.ContainsKey(CleanChapterID))
		{
			switch (Difficult)
			{
				case 1:
					return mCleanChapterPrizeAy[CleanChapterID].NormalPrize;
				case 2:
					return mCleanChapterPrizeAy[CleanChapterID].HardPrize;
				case 3:
					return mCleanChapterPrizeAy[CleanChapterID].HellPrize;

				default:
					return 0;
			}
		}
		return 0;
	}
	#endregion

	/// <summary>
	/// <para>道具的數值</para>
	/// <para>ItemID : 道具編號</para>
	/// </summary>
	public sItemType GetItemType(ushort ItemID)
	{
		if (mItemTypeAy.ContainsKey(ItemID))
		{
			return mItemTypeAy[ItemID];
		}

		
		return new sItemType();
	}

	/// <summary>
	/// <para>取全部道具表</para>
	/// </summary>
	public Dictionary<ushort, sItemType> GetAllItemType()
	{
		return mItemTypeAy;
	}

	/// <summary>
	/// <para>吃禮物道具的數值(CITY_GIFT)</para>
	/// </summary>
	public List<ushort> GetGiftItemType(byte need)
	{
		List<ushort> data = new List<ushort>();
		// Scans every item. For FavorabilityGift_162 items, it compares the Kind of the first
		// BaseValueAy entry with need, casting both to EItemCityGiftKind. Such items must have at
		// least one BaseValueAy entry, or the [0] index throws.
		foreach (KeyValuePair<ushort, sItemType> item in mItemTypeAy) {
			if (item.Value.Kind == (byte)ItemSys.eItemKind.FavorabilityGift_162) {
				if ((EItemCityGiftKind)item.Value.BaseValueAy[0].Kind == (EItemCityGiftKind)need)
				{
					data.Add(item.Key);
				}
			}
		}
		return data;
	}

	/// <summary>
	/// <para>道具表的全改為List</para>
	/// </summary>
	public List<sItemType> GetItemTypeList()
	{
		// ToList builds a new list on every call. Adding to or removing from it leaves the table
		// unchanged.
		return mItemTypeAy.Values.ToList();
	}

	/// <summary>
	/// <para>透過ID找道具表</para>
	/// </summary>
	/// <param name="ItemID"></param>
	/// <param name="itemType"></param>
	/// <returns></returns>
	public bool TryGetItemType(ushort ItemID,out sItemType itemType)
	{   
		bool findItemType = false;

        // On a miss, itemType stays at its default value and the error is logged through D.error
        // before false is returned.
        findItemType = mItemTypeAy.TryGetValue(ItemID, out itemType);

        if (!findItemType)
        {
			D.error("TryGetItemType Error ItemID : " + ItemID);
        }

        return findItemType;
	}

    /// <summary>
    /// 透過ID檢查道具表
    /// </summary>
    public bool CheckItemType(ushort itemID)
    {
        bool findItemType = false;

        // Only checks presence. A missing ID is logged as an error in the same way as
        // TryGetItemType.
        findItemType = mItemTypeAy.ContainsKey(itemID);

        if (!findItemType)
        {
            D.error("CheckItemType Error ItemID : " + itemID);
        }

        return findItemType;
    }
    #region Prize
    /// <summary>
    /// <para>獎勵的資</para>
    /// <para>PrizeID : 獎勵編號</para>
    /// </summary>
    public sPrizeType GetPrize(ushort PrizeID)
    {
        // Only GetPrize guards against a null prize table. LoadServerPrize and GetPrizeList do
        // not.
        if (mPrizeTypeAy == null)
            return new sPrizeType();

        if (mPrizeTypeAy.ContainsKey(PrizeID))
        {
            return mPrizeTypeAy[PrizeID];
        }

        return new sPrizeType();
    }

		/// <summary>
		/// 將獎勵表Patch完的結果載入
		/// </summary>
    public void LoadServerPrize(sPrizeType mData)
    {
        // Upsert keyed by mData.ID: an existing prize is replaced, and a new one is added. A
        // repeated ID overwrites the entry instead of making Add throw.
        if (mPrizeTypeAy.ContainsKey(mData.ID))
        {
            mPrizeTypeAy[mData.ID] = mData;
        }
        else
        {
            mPrizeTypeAy.Add(mData.ID, mData);
        }

    }

	/// <summary>
	/// 尋找對應的Prize表
	/// </summary>
    public List<sPrizeType> GetPrizeList
    {
        // Each read of this property enumerates the whole table into a new list.
        get { return mPrizeTypeAy.Values.ToList(); }
    }
    #endregion

    #region Boss
    public sBoss GetBoss(ushort bossID)
	{
		// A null boss table yields an empty entry, but GetBossList below has no such check.
		if (mBossAy == null)
			return new sBoss();

		if (mBossAy.ContainsKey(bossID))
		{
			return mBossAy[bossID];
		}

		return new sBoss();
	}

	public List<sBoss> GetBossList
	{
		get { return mBossAy.Values.ToList(); }
	}


	public sAreaBoss GetAreaBoss(ushort number)
	{
		// A null table or a missing number yields an empty entry.
		return mAreaBossAy != null && mAreaBossAy.ContainsKey(number) ? mAreaBossAy[number] : new sAreaBoss();
	}

	public List<sAreaBoss> AreaBossList
	{
		// No null check here, unlike GetAreaBoss, so a null mAreaBossAy throws on read.
		get { return mAreaBossAy.Values.ToList(); }
	}
	#endregion

	/// <summary>
	/// <para>人物數值表</para>
	/// </summary>
	public sNpcValue GetNpcValueData(ushort id)
	{
		if (mNpcValueAy.ContainsKey(id))
		{
			return mNpcValueAy[id];
		}
		return new sNpcValue();
	}

	public sAttrValue GetAttrValueData(ushort id)
	{
		if (mAttrValueAy.ContainsKey(id))
		{
			return mAttrValueAy[id];
		}
		return new sAttrValue();
	}


	/// <summary>
	/// <para>玩家聲望表</para>
	/// <para>id : 套用相關的編號</para>
	/// </summary>
	public sPrestigeExpType GetPrestigeExpData(ushort id)
	{
		if (mPrestigeExpTypeAy.ContainsKey(id))
		{
			return mPrestigeExpTypeAy[id];
		}

		return new sPrestigeExpType();
	}

	public int GetPlayerNowMaxLv()
	{

		// The player's max level is the row count of the prestige table; for example, 60 rows
		// gives 60.
		return mPrestigeExpTypeAy.Count;
	}


	/// <summary>
	/// <para>取得模型的動畫時間資訊</para>
	/// </summary>
	public sAniDataInfo GetAniTimeInfo(int id)
	{
		if (mAniTimeInfoAy.ContainsKey(id))
		{
			return mAniTimeInfoAy[id];
		}
		return new sAniDataInfo();
	}

	/// <summary>
	/// <para>取得場景的地雷資料</para>
	/// </summary>
	public sLandMine GetLandMine(ushort sceneid, ushort sceneindex)
	{
		// KeyValuePair does not override Equals, so the dictionary compares keys field by field.
		// That is why a newly built (sceneid, sceneindex) pair finds the stored entry.
		KeyValuePair<ushort, ushort> data = new KeyValuePair<ushort, ushort>(sceneid, sceneindex);

		if (mLandMineAy.ContainsKey(data))
		{
			return mLandMineAy[data];
		}
		return new sLandMine();
	}

	/// <summary>
	/// <para>取得敵對區人數資料</para>
	/// </summary>
	public sSimpleBattle GetSimpleBattle(ushort index)
	{
		if (mSimpleBattleAy.ContainsKey(index))
		{
			return mSimpleBattleAy[index];
		}
		return new sSimpleBattle();
	}

	/// <summary>
	/// <para>圖示型態對應的編號的偏移值</para>
	/// </summary>
	public string GetBstring(EBstringKind kind, uint index)
	{
		if (!mBstringAy.ContainsKey(kind))
		{
			return string.Empty;
		}
		// The text ID is the offset stored for this kind plus index. For example, an offset of
		// 5000 and an index of 3 read GText.Get(5003). An unknown kind returns an empty string
		// without touching GText.
		uint offsetIndex = mBstringAy[kind];
		uint getIndex = offsetIndex + index;
		return GText.Get(getIndex);
	}

    #region Diary

	/// <summary>
	/// 取得指定章節的日誌資料
	/// </summary>
	public Diary GetDiary(byte Chapter)
	{
		// A miss returns default(Diary), not a new Diary, unlike most getters here.
		if (mDiaryAy.ContainsKey(Chapter))
		{
			return mDiaryAy[Chapter];
		}
		return default(Diary);
	}

    /// <summary>
    /// 返回 mDiaryAy
    /// </summary>
	public Dictionary<byte, Diary> DiaryAy
	{
		get { return mDiaryAy; }
	}


    /// <summary>
    /// 取得相對應的FlagID屬於哪個章節
    /// </summary>
    public byte GetDiaryChapter(EMission kind, ushort flagID)
    {
        // 0 means "not found". The match is checked at the top of the next iteration, so the loop
        // stops one step after finding the chapter. A diary whose Chapter is 0 cannot be returned
        // as a match.
        byte id = 0;

        foreach(Diary diary in mDiaryAy.Values)
        {
            // 找到章節就跳出
            if (id != 0)
                break;

			if (kind == EMission.Main)
			{
				if (CheckFlagIdList(diary.MainList, flagID))
				{
					id = diary.Chapter;
				}
			}
			else if (kind == EMission.Country)
			{ 
				if(CheckFlagIdList(diary.CountryList, flagID))
				{
					id = diary.Chapter;
				}
			}
			else
			{
				// For a kind other than Main or Country, this logs once for every diary entry, and
				// the method returns 0.
				D.log("種類錯誤" + kind);
			}
        }

        return id;
    }

	/// <summary>
	/// 取得該章節屬於第幾個任務，不存在返回 -1
	/// </summary>
	public int GetDiaryMission(EMission kind, ushort flagID)
	{
		// Returns the position of flagID inside the first diary list that contains it, not the
		// chapter. For example, a MainList of [10, 12, 15] and a flagID of 15 give 2.
		int index = -1;

		foreach (Diary diary in mDiaryAy.Values)
		{
			// 找到章節就跳出
			if (index != -1)
				break;

			if (kind == EMission.Main)
			{
				index = GetDiaryMissionIndex(diary.MainList, flagID);
			}
			else if (kind == EMission.Country)
			{
				index = GetDiaryMissionIndex(diary.CountryList, flagID);
			}
			else
			{
				D.log("種類錯誤" + kind);
			}
		}

		return index;
	} 

	/// <summary>
	/// 檢查 ID 是否存在該List中
	/// </summary>
	private bool CheckFlagIdList(List<ushort> list, ushort flagID)
    {
        // Linear search, with the same result as list.Contains for these ushort values.
        for(int idx = 0;idx<list.Count;idx++)
        {
            if(list[idx] == flagID)
            {
                return true;
            }
        }

        return false;
    }

	/// <summary>
	/// 取得 ID 在list中的位置，無此ID返回 -1
	/// </summary>
	private int GetDiaryMissionIndex(List<ushort> list, ushort flagID)
	{
		for (int idx = 0; idx < list.Count; idx++)
		{
			if (list[idx] == flagID)
			{
				return idx;
			}
		}

		return -1;
	}
	#endregion

	/// <summary>
	/// 返回成就表
	/// </summary>
	public Dictionary<ushort, sAchievement> AchievementAy
    {
        get { return mAchievementAy; }
    }
	/// <summary>
	/// GetArchAI and GetArchID do the same lookup on the same table.
	/// </summary>
	public sAchievement GetArchAI(ushort index)
    {
        if (mAchievementAy.ContainsKey(index))
        {
            return mAchievementAy[index];
        }

        return new sAchievement();
    }

    /// <summary>
    /// <para>取得Achievement的資料</para>
    /// <para>ID : 對應Prize的編號</para>
    /// </summary>
    public sAchievement GetArchID(ushort ID)
    {
        if (mAchievementAy.ContainsKey(ID))
        {
            return mAchievementAy[ID];
        }

        return new sAchievement();
    }


	/// <summary>
	/// 返回稱號表
	/// </summary>
	public Dictionary<ushort, sAppellation> AppellationAy
    {
        get { return mAppellationAy; }
    }
    public sAppellation GetAppAI(ushort index)
    {
        if (mAppellationAy.ContainsKey(index))
        {
            return mAppellationAy[index];
        }

        return new sAppellation();
    }

	/// <summary>
	/// 返回收藏表 <published id,list data>
	/// </summary>
	public Dictionary<ushort, List<sCollection>> CollectionAy
	{
		get { return mCollectionAy; }
	}


  


	#region BattleStage
	/// <summary>
	/// 取得該隊長的陣型
	/// </summary>
	public sBattleStageType GetBattleStageType(ushort NpcID)     
	{
		if (mBattleStageTypeAy.ContainsKey(NpcID))
		{
			return mBattleStageTypeAy[NpcID];
		}
		return new sBattleStageType();
	}

	public Dictionary<ushort, sBattleStageType> GetAllBattleStage()
	{
		return mBattleStageTypeAy;
	}
	#endregion


	#region Battle
	/// <summary>
	/// 取得該編號的攻擊順序
	/// </summary>
	public sBattleOrder GetBattleOrder(uint id)
	{
		// An unknown ID falls back to the entry with ID 1. Only when that is missing too does it
		// build new sBattleOrder(true).
		if (mBattleOrderAy.ContainsKey(id))
		{
			return mBattleOrderAy[id];
		}
		if (mBattleOrderAy.ContainsKey(1))
		{
			return mBattleOrderAy[1];
		}

		return new sBattleOrder(true);
	}

	/// <summary>
	/// 取得指定NpcAI
	/// </summary>
	public sBattleNpcAI GetNpcAI(ushort index)
	{
		if (mBattleNpcAIAy.ContainsKey(index))
		{
			return mBattleNpcAIAy[index];
		}
		return new sBattleNpcAI();
	}

	/// <summary>
	/// 取得指定npcAI
	/// </summary>
	public List<sBattleNpcAI> GetNpcAiList(ushort group)
	{
		// Collects only the first consecutive run of matching entries in enumeration order. Once a
		// match has been seen, the first non-matching entry ends the scan, so matches that come
		// after a gap are left out.
		bool isFirst = false;
		List<sBattleNpcAI> datas = new List<sBattleNpcAI>();
		foreach (KeyValuePair<ushort, sBattleNpcAI> kv in mBattleNpcAIAy)
		{
			if (kv.Value.AIGroup == group) //這個AI屬於此Group
			{
				isFirst = true; //之後如果遇到非此ID就不用往前檢查了
				datas.Add(kv.Value);
			}
			else if (isFirst)
			{
				break;
			}
		}
		return datas;
	}

	/// <summary>
	/// 轉換索引字串的Limit表，用來換血
	/// </summary>
    public void SetBattleLimitAy(sBattleLimit[] limits)
    {
		// Each call replaces the whole limit table with a new one sized to the array. For a
		// duplicated ID, the first occurrence is kept, and a null array throws on Length.
		mBattleLimitAy = new Dictionary<byte, sBattleLimit>(limits.Length);
		for (int idx = 0; idx < limits.Length; idx++)
        {
			if (!mBattleLimitAy.ContainsKey(limits[idx].ID))
			{
				mBattleLimitAy.Add(limits[idx].ID, limits[idx]);
			}
        }
    }

	/// <summary>
	/// 取得該條件的設定
	/// </summary>
	public sBattleLimit GetBattleLimit(byte id)
	{
		// Before SetBattleLimitAy has run the table is null, and every ID gets new
		// sBattleLimit(true).
		if (mBattleLimitAy != null)
		{
			if (mBattleLimitAy.ContainsKey(id))
			{
				return mBattleLimitAy[id];
			}
		}
		return new sBattleLimit(true);
	}

	#endregion

	#region 隨機性的資料

	/// <summary>
	///  取當前機率
	/// </summary>
	public sRandomValue GetRandomValue(ushort ID)
	{
		if (mRandomValue.ContainsKey(ID))
			return mRandomValue[ID];
		return new sRandomValue();
	}
	#endregion

	#region Store 商店系列
	/// <summary>
	/// 返回所有店家表
	/// </summary>
	public Dictionary<ushort, sStore> GetAllStore()
	{
		return mStoreAy;
	}
	/// <summary>
	/// 返回指定的標的
	/// </summary>
	public sStore GetStore(ushort ID)
	{
		// A missing store is logged as an error and an empty sStore is returned.
		if (!mStoreAy.ContainsKey(ID))
		{
			D.error("Store Data Error : " + ID);
			return new sStore();
		}

		return mStoreAy[ID];
	}

	/// <summary>
	/// 返回所有店家表
	/// </summary>
	public List<sStore> GetStoreList()
	{
		return mStoreAy.Values.ToList();
	}
	#endregion

	#region Flagship 旗艦店系列

	/// <summary>
	/// 返回所有旗艦店表
	/// </summary>
	public Dictionary<ushort, sFlagship> GetAllFlagship()
	{
		return mFlagshipAy;
	}

	/// <summary>返回指定的旗艦店表</summary>
	public sFlagship GetFlagship(ushort ID)
	{
		// A missing flagship is handled the same way as GetStore: it is logged and an empty entry
		// is returned.
		if (!mFlagshipAy.ContainsKey(ID))
		{
			D.error("Flagship Data Error : " + ID);
			return new sFlagship();
		}
		return mFlagshipAy[ID];
	}

	/// <summary>返回所有旗艦店表</summary>
	public List<sFlagship> GetFlagshipList()
	{
		return mFlagshipAy.Values.ToList();
	}


	#endregion

	#region RandomName
	public sRandomName GetRandomName(ushort ID)
	{
		if (mRandomName.ContainsKey(ID))
			return mRandomName[ID];
		return new sRandomName();
	}

	public int GetRandomNameCount()
	{
		// Count of the random-name table. Any null table throws here.
		return mRandomName.Count;
	}

	#endregion

	#region Dirty
	public List<sDirtyWord> GetDirtyWordList()
	{
		// The dirty-word table is copied into a new list on each call.
		return mDirtyWord.Values.ToList();
	}
	public sDirtyWord GetDirtyWord(ushort ID)
	{
		if (mDirtyWord.ContainsKey(ID))
			return mDirtyWord[ID];
		return new sDirtyWord();
	}

	public int GetDirtyWordCount()
	{
		return mDirtyWord.Count;
	}
	#endregion

	#region TweenPlay

	public sTweenPlay GetTweenPlay(ushort ID)
	{
		if (mTweenPlayAy != null && mTweenPlayAy.ContainsKey(ID))
		{
			return mTweenPlayAy[ID];
		}
		return new sTweenPlay();
	}

	#endregion

	#region GrowItem 成長表

	public sGrowItem GetGrowItem(byte Lv)
	{
		// Lv is a byte, so the "< 0" test never holds. The bound check assumes keys run from 0 to
		// Count - 1; for example, with 10 entries, Lv 9 is looked up and Lv 10 logs an error and
		// returns an empty entry.
		if (Lv < 0 || Lv >= mGrowItemAy.Count)
		{
			D.error("GrowItem Idx Error");
			return new sGrowItem();
		}
		return mGrowItemAy[Lv];
	}

	public List<sGrowItem> GetGrowItemAy()
	{
		// A null table logs an error and returns null instead of an empty list.
		if (mGrowItemAy == null)
		{
			D.error("GrowItem Idx Error");
			return null;
		}
		return mGrowItemAy.Values.ToList();
	}
	#endregion

	#region Dungeon 副本表

	public Dictionary<uint, sDungeon> DungeonAy
	{
		get { return mDungeonAy; }
	}

	public sDungeon GetDungeon(uint ID)
	{
		if (mDungeonAy.ContainsKey(ID))
		{
			return mDungeonAy[ID];
		}
		return new sDungeon();
	}

	/// <summary>
	/// 代表直接開放或是檢查Flag值
	/// </summary>
	public bool CheckDungeonOpenFlag(uint ID)
	{
		// Indexes without ContainsKey, so an unknown ID throws KeyNotFoundException. An OpenFlag
		// of 0 means the dungeon is open with no flag check.
		if(mDungeonAy[ID].OpenFlag == 0)
		{
			return true;
		}

		return Singleton<GPlayerData>.Inst.CheckStageAchieve(mDungeonAy[ID].OpenFlag);

	}
	#endregion

	#region 軍備

	public Dictionary<ushort, sArmsTree> ArmsAy
	{
		get { return mArmsTreeData; }
	}

	public sArmsTree GetArms(ushort ID)
	{
		if (mArmsTreeData.ContainsKey(ID))
		{
			return mArmsTreeData[ID];
		}
		return new sArmsTree();
	}
	#endregion

	#region 官階

	public Dictionary<ushort, sRankType> RankData
	{
		get { return mRankTypeAy; }
	}

	public sRankType GetRankData(ushort ID)
	{
		if (mRankTypeAy.ContainsKey(ID))
			return mRankTypeAy[ID];
		else
			return new sRankType();
	}

	#endregion

	#region 登入配裝備

	public sClientDevice GetDevice(ushort index)
	{
		// A null device table yields an empty entry, like a missing index.
		if (mDeviceAy != null)
		{
			if (mDeviceAy.ContainsKey(index))
			{
				return mDeviceAy[index];
			}
		}
		return new sClientDevice();
	}
	#endregion

	public Dictionary<byte, sCelebrationType> GetCelebrationDataDy
	{
		get { return mCelebrationAy; }
	}

	/// <summary>
	/// 借牌子做一個兌換表單
	/// </summary>
	public sCelebrationType GetCelebrationData(byte id)
	{
		if (mCelebrationAy.ContainsKey(id))
		{
			return mCelebrationAy[id];
		}
		return new sCelebrationType();
	}

	/// <summary>
	/// 通報兌換表的長度
	/// </summary>
	public int GetCelebrationCount()
	{
		// Count of the celebration table, read without a null check.
		return mCelebrationAy.Count;
	}

	/// <summary>
	/// 用ID拿Buff表 -> 識別 Global Buff
	/// </summary>
	public sBuffType GetBuffData(ushort id)
	{
        sBuffType buffType;
        // A miss leaves buffType at default(sBuffType).
        mBuffTypeAy.TryGetValue(id, out buffType);
        return buffType;
	}

	#region CompoundItem 合成表
	/// <summary>
	/// 返回所有合成清單
	/// </summary>
	public List<sCompoundItem> GetCompoundItemList()
	{
		return mCompoundAy.Values.ToList();
	}

	/// <summary>
	/// 用ID拿合成表單資料
	/// </summary>
	public sCompoundItem GetCompoundItemData(ushort id)
	{
        sCompoundItem compoundItem;
        // A miss returns default(sCompoundItem).
        mCompoundAy.TryGetValue(id, out compoundItem);
        return compoundItem;
	}

	/// <summary>
	/// 建造區&城建等級  (UI用)
	/// </summary>
	public ushort GetCompoundItemID(byte area,byte townLv)
	{
		// Returns the key of the first recipe whose UI_Sort equals area and whose VipLV equals
		// townLv. It returns 0 when none matches.
		foreach (KeyValuePair<ushort, sCompoundItem>  item in mCompoundAy)
		{
			if (item.Value.UI_Sort == area)
			{
				if (item.Value.VipLV == townLv)
				{
					return item.Key;
				}
			}
		}
		return 0;
	}

	/// <summary>
	/// 取得合成表長度
	/// </summary>
	public int GetCompoundAyCount()
	{
		return mCompoundAy.Count;
	}


	#endregion

	#region FANS 表

	public sTiesType GetTiesData(ushort id)
	{
		if (mTiesAy.ContainsKey(id))
		{
			return mTiesAy[id];
		}
		return new sTiesType();
	}

	/// <summary>
	/// 返回所有 Fans 表
	/// </summary>
	public Dictionary<ushort, sTiesType> GetTiesDataAy()
	{
		return mTiesAy;
	}
	#endregion
	#region 活動表
	/// <summary>
	/// This overload returns the live table, while the ushort overload below returns one entry.
	/// </summary>
	public Dictionary<ushort, sActData> GetActData()
	{
		return mActDataAy;
	}
	/// <summary>
	/// 根據表得順位抓資料
	/// </summary>
	public sActData GetActData(ushort idx)
	{
        sActData actData;
        mActDataAy.TryGetValue(idx, out actData);
        return actData;
	}

	/// <summary>
	/// 根據活動代碼抓第一筆資料
	/// </summary>
	public sActData GetFirstMatchedActData(ushort id)
	{
		// Matches on ActID, not the table key Idx. It returns the first match in enumeration
		// order, or an empty entry.
		foreach (sActData data in mActDataAy.Values)
        {
			if (data.ActID == id)
				return data;
        }
		return new sActData();
	}

	/// <summary>
	/// 將活動表Patch完的結果載入
	/// </summary>
	public void LoadServerActData(sActData mData)
	{
		// Upsert keyed by Idx: an existing activity row is replaced, and a new one is added.
		if (mActDataAy.ContainsKey(mData.Idx))
		{
			mActDataAy[mData.Idx] = mData;
		}
		else
		{
			mActDataAy.Add(mData.Idx, mData);
		}

	}

	/// <summary>
	/// 根據獎勵活動代碼找資料
	/// </summary>
	public sActPrize GetActPrize(ushort id)
	{
        sActPrize actPrize;
        mActPrizeAy.TryGetValue(id, out actPrize);
        return actPrize;
	}

	/// <summary>
	/// 取得所有活動表
	/// </summary>
	public Dictionary<ushort, sActPrize> GetAllActPrize()
	{
		return mActPrizeAy;
	}

	/// <summary>
	/// 將獎勵表Patch完的結果載入
	/// </summary>
	public void LoadServerActPrize(sActPrize mData)
	{
		// Upsert keyed by ID, following the same pattern as LoadServerActData.
		if (mActPrizeAy.ContainsKey(mData.ID))
		{
			mActPrizeAy[mData.ID] = mData;
		}
		else
		{
			mActPrizeAy.Add(mData.ID, mData);
		}
	}


	#region 活動時間
	/// <summary>
	/// 根據活動時間的表得id向抓資料
	/// </summary>
	public sActTime GetFirstActTimeByID(ushort id)
	{
		// Returns the first time row whose ActID matches, or an empty entry.
		foreach (sActTime data in mActTimeAy.Values)
        {
			if (data.ActID == id)
				return data;
        }
		return new sActTime();
	}
	#endregion
	#endregion


	#region 任務系統


	public List<sDayMission> GetDayMissionList()
	{
		// Every call copies all mission rows and filters them by Type. The weekly, monthly and
		// suggestion lists below work the same way with other Type values.
		return mDayMissionAy.Values.ToList().FindAll(x => x.Type == (byte)EMissionType.DAY);
	}

	/// <summary>
	/// 返回所有週任務
	/// </summary>
	public List<sDayMission> GetWeekMissionList()
	{
		return mDayMissionAy.Values.ToList().FindAll(x => x.Type == (byte)EMissionType.WEEK);
	}

	/// <summary>
	/// 返回所有月任務
	/// </summary>
	public List<sDayMission> GetMonthMissionList()
	{
		return mDayMissionAy.Values.ToList().FindAll(x => x.Type == (byte)EMissionType.MONTHLY);
	}

	/// <summary>
	/// 透過ID判斷任務
	/// </summary>
	public bool GetDayMission(ushort id, out sDayMission data)
	{
		// Returns whether the ID exists; data is the default value on a miss.
		return mDayMissionAy.TryGetValue(id, out data);
	}
	#endregion

	#region 建言系統
	public List<sDayMission> GetSuggestMissionList()
	{
		return mDayMissionAy.Values.ToList().FindAll(x => x.Type == (byte)EMissionType.SUGGEST);
	}
	#endregion
	#region 訓練營

	public sTrainingWarrior GetTrainingData(ushort id)
	{
		if (mTrainingAy.ContainsKey(id))
		{
			return mTrainingAy[id];
		}
		return new sTrainingWarrior();
	}
	#endregion
	#region 世界地圖

	/// <summary>
	/// 第一張世界地圖資料
	/// </summary>
	public sWorldMapTown GetFirstWorldMapTown(ushort sceneID)
	{
		// An unknown scene ID yields an empty sWorldMapTown.
		if (mFirstWorldMapAy.ContainsKey(sceneID))
			return mFirstWorldMapAy[sceneID];
		return new sWorldMapTown();
	}

	/// <summary>
	/// 第一張世界地圖整張表
	/// </summary>
	public Dictionary<ushort, sWorldMapTown> GetFirstWorldMapTownDic()
	{
		return mFirstWorldMapAy;
	}

	#endregion


	#region 官署
	public Dictionary<ushort, sOfficeTanlent> OfficeTanlent
	{
		get { return mTanlentAy; }
	}

	public sOfficeTanlent GetTanlentData(ushort id)
	{
		if (mTanlentAy.ContainsKey(id))
		{
			return mTanlentAy[id];
		}
		return new sOfficeTanlent();
	}
	#endregion

	#region 新手教學

	public sTeachInfo GetTeachInfo(ushort idx)
	{
        // A miss returns default(sTeachInfo). GetTeachStepInfo below does the same for steps.
        sTeachInfo teachInfo;
        mTeachInfoAy.TryGetValue(idx, out teachInfo);
        return teachInfo;
	}

	public Dictionary<ushort, sTeachInfo> TeachInfoAy
	{
		get { return mTeachInfoAy; }
	}

	public sTeachStepInfo GetTeachStepInfo(ushort idx)
	{
        sTeachStepInfo teachStepInfo;
        mTeachStepInfoAy.TryGetValue(idx, out teachStepInfo);
        return teachStepInfo;
	}
	#endregion
	#region 百首詩規則

	/// <summary>
	/// 取得百首詩規則表
	/// </summary>
	public Dictionary<ushort, sTipType> GetTipTypeAy()
	{
		return mTipAy;
	}
	/// <summary>
	/// 取得百首詩規則表內容
	/// </summary>
	public sTipType GetTipInfo(int idx)
	{
		sTipType tipInfo;
		// The int index is cast to ushort without a range check. Values outside 0 to 65535 wrap,
		// so 65537 looks up key 1.
		mTipAy.TryGetValue((ushort)idx, out tipInfo);
		return tipInfo;
	}
	#endregion
}
