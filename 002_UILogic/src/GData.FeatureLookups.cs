/*
 * Read-only lookups over game data tables that GData keeps in dictionaries keyed by small integer
 * ids. Most getters return a default or newly constructed value when the key is missing, so
 * callers cannot tell a missing entry from an empty one unless they use a Try or Check method. The
 * internal-affairs helpers walk keys 1 through Count, so they rely on those tables having
 * consecutive keys starting at 1. Two derived results, the town rows grouped by city and the list
 * of open buildings, are built on first use and stored on the InternalAffairsSys singleton, and
 * are never rebuilt after that.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


public partial class GData : Singleton<GData>
{
	/// <summary>
	/// When idx is missing, this falls back to the entry at key 0, so the table must contain key 0
	/// or the indexer throws KeyNotFoundException.
	/// </summary>
	public sLvUpGuideType GetLvUpGuideInfo(ushort idx)
	{
		sLvUpGuideType data;
		// 성공여부 상관없이 요구 해주면된다
		// 이유: 인스펙터에서 초기화용 것을 만든다
		if(mLvUpGuideInfoAy.TryGetValue(idx, out data)) { return data; }
		return mLvUpGuideInfoAy[0];
	}

	// index에 해당한는 teachVoice
	public sTeachVoiceType GetTeachVoice(uint idx)
	{
		sTeachVoiceType data;
		// On a miss, TryGetValue sets data to its default, which is what gets returned. Unlike
		// CheckTeachVoice, this does not check whether the table is null.
		mTeachVoiceAy.TryGetValue(idx, out data);
		return data;

	}
	// 해당idx가 teacVoice 에있는지 확인 스크립트에 맞춰 넣지 않으면 해당 teachvoice는 나오지 않는다.
	public bool CheckTeachVoice(uint idx)
	{
		// Returns false before the teach-voice table has been assigned, instead of throwing.
		if(mTeachVoiceAy == null) { return false; }
		return mTeachVoiceAy.ContainsKey(idx);
	}

	public sLeaderType GetLeaderData(ushort id)
	{
		sLeaderType data;
		mLeaderDic.TryGetValue(id, out data);
		return data;
	}

	public List<sLeaderType> GetLeaderList(){ return mLeaderList; }

	public List<sMainBtnType> GetMainBtnList(byte placekind)
	{
		List<sMainBtnType> ret = null;
		mMainBtnAy.TryGetValue(placekind, out ret);
		return ret;
	}

	public sMainBtnType GetMainBtn(byte idx)
	{
		// Linear scan over every place kind's list. The first button whose Idx matches wins, in
		// dictionary enumeration order.
		foreach(List<sMainBtnType> list in mMainBtnAy.Values)
		{
			for(int i = 0; i < list.Count; ++i)
			{
				if(list[i].Idx == idx){
					return list[i];
				}
			}
		}
		// Returned when no list contains idx.
		return new sMainBtnType();
	}

	public List<sClassSkill> GetClassSkill(byte classkind)
	{
		List<sClassSkill> ret = null;
		mClassSkillAy.TryGetValue(classkind, out ret);
		return ret;
	}

	/// <summary>
	/// idx is a position in the class's skill list, not a skill field, and ret[idx] is read only
	/// after GUtil.CheckIndex accepts it.
	/// </summary>
	public sClassSkill GetClassSkill(byte classkind, byte idx)
	{
		List<sClassSkill> ret = GetClassSkill(classkind);
		if(ret != null && GUtil.CheckIndex<sClassSkill>(ret, idx))
		{
			return ret[idx];
		}
		return new sClassSkill();
	}

	public bool GetEquipmentSet(ushort Idx, ref sEquipmentSet data)
	{
		// TryGetValue writes its out argument even on a miss, so the caller's data is overwritten
		// with the default whenever this returns false.
		return mEquipmentSetAy.TryGetValue(Idx, out data);
	}

	public sCardType GetCardData(ushort Index)
	{
		if(mCardTypes.ContainsKey(Index))
			return mCardTypes[Index];
		return new sCardType();
	}
	/// <summary>
	/// Hands out the live dictionary, so any change a caller makes alters the shared table.
	/// </summary>
	public Dictionary<ushort, sCardType> GetCardData()
	{ return mCardTypes; }

	public sCardCombin GetCardCombin(byte Index)
	{
		if(mCardCombins.ContainsKey(Index))
			return mCardCombins[Index];
		return new sCardCombin();
	}
	public Dictionary<byte, sCardCombin> GetCardCombin()
	{ return mCardCombins; }

	/// <summary>
	/// Unlike the other card tables, this one is keyed by int.
	/// </summary>
	public sCardSocre GetCardSocre(int Index)
	{
		if(mCardSocres.ContainsKey(Index))
			return mCardSocres[Index];
		return new sCardSocre();
	}
	public Dictionary<int, sCardSocre> GetCardSocre()
	{ return mCardSocres; }
	/// <summary>
	/// 장수의 별 관련 테이블을 받아옴.
	/// </summary>
	/// <returns>The star data.</returns>
	/// <param name="man">Man.</param>
	public sWarriorStar GetStarData(sSaveMan man)
	{
		// Players are looked up at Rank + 100, for example Rank 3 gives key 103 for a player and
		// key 3 for anyone else. The sum is cast to byte, so it wraps once it passes 255.
		byte Index = 0;
		if(GFunction.CheckIsPlayer(man.ID))
			// 주인공일 경우 +100을 해준다.
			Index = (byte)(man.Rank + 100);
		else
			Index = man.Rank;

		if(mWarriorStar.ContainsKey(Index))
			return mWarriorStar[Index];

		return new sWarriorStar();

	}
	/// <summary>
	/// 다음 장수의 별 관련 테이블을 받아옴. 현재 별을 다 채워 다음별을 채우려고할때
	/// </summary>
	/// <returns>The next star data.</returns>
	/// <param name="man">Man.</param>
	public sWarriorStar GetNextStarData(sSaveMan man)
	{
		// Same key scheme shifted by one rank, for example a player at Rank 3 reads key 104 and a
		// non-player reads key 4. When the next rank is not in the table, a new sWarriorStar is
		// returned.
		byte Index = 0;
		if(GFunction.CheckIsPlayer(man.ID))
			// 주인공일 경우 +100을 해준다.
			Index = (byte)(man.Rank + 100 + 1);
		else
			Index = (byte)(man.Rank + 1);
		if(mWarriorStar.ContainsKey(Index))
			return mWarriorStar[Index];

		return new sWarriorStar();
	}

	public sPickingType GetPicking(ushort idx)
	{
		// The initial value is replaced anyway, because TryGetValue assigns its out argument.
		sPickingType data = new sPickingType();
		mPickingInfoAy.TryGetValue(idx, out data);
		return data;
	}

	public sBingoItemType[] mBingoItemDic()
	{
		// Returns a snapshot array in dictionary enumeration order. Later table changes do not
		// show up in it.
		return mBingoItemTypeAy.Values.ToArray();
	}

	public sBingoItemType GetBingoData(byte idx)
	{
		sBingoItemType data = new sBingoItemType();
		mBingoItemTypeAy.TryGetValue(idx, out data);
		return data;
	}

	public int GetBingoDataCount() 
	{ 
		if(mBingoItemTypeAy == null){ return 0; }
		return mBingoItemTypeAy.Count; 
	}

	public sNewHandString GetNewHandString(ushort id)
	{
		sNewHandString data = new sNewHandString();
		mNewHandStringAy.TryGetValue(id, out data);
		return data;
	}
	
	public int GetNewHandStringCount() 
	{ 
		if(mNewHandStringAy == null){ return 0; }
		return mNewHandStringAy.Count; 
	}

	public uint GetNewHandStringID(ushort id)
	{
		sNewHandString data = new sNewHandString();
		mNewHandStringAy.TryGetValue(id, out data);
		// For an unknown id, this returns the TextID of a default sNewHandString.
		return data.TextID;
	}

	public sInternalAffairsMapData GetInternalAffairsMap(byte id)
	{
		sInternalAffairsMapData data = new sInternalAffairsMapData();
		mInternalAffairsMap.TryGetValue(id, out data);
		return data;
	}
	public int GetInternalAffairsMapCount() 
	{ 
		if(mInternalAffairsMap == null){ return 0; }
		return mInternalAffairsMap.Count; 
	}

	public sInternalAffairsTownData GetInternalAffairsTown(byte id)
	{
		sInternalAffairsTownData data = new sInternalAffairsTownData();
		mInternalAffairsTown.TryGetValue(id, out data);
		return data;
	}

	public sInternalAffairsTownData GetInternalAffairsTownID(byte iTownID, byte iTownLv = 1)
	{
		sInternalAffairsTownData retdata = new sInternalAffairsTownData();
		sInternalAffairsTownData tempdata = new sInternalAffairsTownData();
		
		// Walks keys 1..Count and returns the first town whose ID and level both match. The level
		// defaults to 1. A missing key inside that range yields a default row that will not match.
		for( byte i = 1; i <= GetInternalAffairsTownCount(); i++) {
			tempdata = GetInternalAffairsTown(i);
			if( tempdata.mTownID == iTownID) {
				if(GetInternalAffairsTown(i).mTownLv == iTownLv) {
					retdata = GetInternalAffairsTown(i);
					break;
				}
			}
		}
		return retdata;
	}

	public int GetInternalAffairsTownCount() { 
		if(mInternalAffairsTown == null){ return 0; }
		return mInternalAffairsTown.Count; 
	}
	
		
	public sInternalAffairsTownData[] GetInternalAffairsTownKindAy(byte iCityID)
	{
		if(Singleton<InternalAffairsSys>.Inst.m_CityKindData == null)
		{
			List<List<sInternalAffairsTownData>> list = new List<List<sInternalAffairsTownData>>();

			// Groups towns by mTownID into row mTownID-1. When the list is too short, an empty row
			// is added and i is decremented so the same key is retried. For example, the first
			// town with mTownID 1 grows the list to two rows and then lands in row 0, so the list
			// ends up one row longer than the largest mTownID. An mTownID of 0 would index row -1.
			for(byte i = 1; i <= GetInternalAffairsTownCount(); i++) {
				sInternalAffairsTownData data = GetInternalAffairsTown(i);
				if(list.Count > data.mTownID) {
					list[data.mTownID-1].Add(data);
				}else{
					list.Add(new List<sInternalAffairsTownData>());
					i--;
					continue;
				}
			}

			// Filled only once. Later calls return this cached jagged array even if the town table
			// changes.
			Singleton<InternalAffairsSys>.Inst.m_CityKindData = new sInternalAffairsTownData[list.Count][]; 
			for(byte j = 0; j < list.Count; j++)
			{
				Singleton<InternalAffairsSys>.Inst.m_CityKindData[j] = list[j].ToArray();
			}
		}

		// iCityID is 1-based: city 1 reads row 0.
		return Singleton<InternalAffairsSys>.Inst.m_CityKindData[iCityID-1];
	}

	public sInternalAffairsBuildData GetInternalAffairsBuild(byte id)
	{
		sInternalAffairsBuildData data = new sInternalAffairsBuildData();
		mInternalAffairsBuild.TryGetValue(id, out data);
		return data;
	}

	public bool GetInternalAffairsBuildKey(byte id)
	{
		return mInternalAffairsBuild.ContainsKey(id);
	}

	public int GetInternalAffairsBuildCount() 
	{ 
		if(mInternalAffairsBuild == null){ return 0; }
		return mInternalAffairsBuild.Count; 
	}

	public List<sInternalAffairsBuildData> GetGetInternalAffairsBuildOpen()
	{
		// The list of open buildings, those whose GetBuildIsOpen is true, is built once and cached
		// on InternalAffairsSys. Later calls return the same list object.
		if(Singleton<InternalAffairsSys>.Inst.m_OpenBuildList == null)
		{
			List<sInternalAffairsBuildData> temp = new List<sInternalAffairsBuildData>();
			foreach(var value in mInternalAffairsBuild.Values)
			{
				if(value.GetBuildIsOpen)
				{
					temp.Add(value);
				}
			}
			Singleton<InternalAffairsSys>.Inst.m_OpenBuildList = temp;
		}
		return Singleton<InternalAffairsSys>.Inst.m_OpenBuildList;
	}
	
	public int GetGetInternalAffairsBuildOpenCount()
	{
		return GetGetInternalAffairsBuildOpen().Count;
	}

	public int GetInternalAffairsBuildShowDataPageCount()
	{
		if(mInternalAffairsBuild == null){ return 0; }

		// Nine buildings per page, rounded up. For example, 10 open buildings give 1 + 1 = 2
		// pages, 9 give 1, and 0 give 0.
		int DataPage = GetGetInternalAffairsBuildOpenCount() / 9;
		
		if(GetGetInternalAffairsBuildOpenCount() % 9 > 0) DataPage += 1;
		return DataPage; 
	}

	public sInternalAffairsLandData GetInternalAffairsLand(byte id)
	{
		sInternalAffairsLandData data = new sInternalAffairsLandData();
		mInternalAffairsLand.TryGetValue(id, out data);
		return data;
	}
	public int GetInternalAffairsLandCount() 
	{ 
		if(mInternalAffairsLand == null){ return 0; }
		return mInternalAffairsLand.Count; 
	}

	public sInternalAffairsLandData GetInternalAffairsLandData(byte iBuildID, byte iLv = 1)  
	{
		// Returns the first land entry with the given build number and level, where the level
		// defaults to 1. Keys must run from 1 to Count.
		for(byte i = 1; i <= GetInternalAffairsLandCount() ; i++ ) {
			sInternalAffairsLandData temp = GetInternalAffairsLand(i); 
			if(temp.mBuildNum == iBuildID &&
			   temp.mBuildLv == iLv) {
				return GetInternalAffairsLand(i);
			}
		}

		return new sInternalAffairsLandData();
	}

	public List<sInternalAffairsLandData> GetInternalAffairsLandSameBuildList(byte iBuildID)
	{
		List<sInternalAffairsLandData> iInternalAffairsLandDataList = new List<sInternalAffairsLandData>();
		for(byte i = 1; i <= GetInternalAffairsLandCount() ; i++ ) {
			sInternalAffairsLandData temp = GetInternalAffairsLand(i); 
			// Only open land entries for the build are collected, in key order.
			if(temp.mBuildNum == iBuildID && temp.mIsOpen) {
				iInternalAffairsLandDataList.Add( temp );
			}
		}
		return iInternalAffairsLandDataList;
	}
		

	public sFortressRule GetFortressData(ushort id)
	{
		if(mFortressAy.ContainsKey(id))
			return mFortressAy[id];
		return new sFortressRule();
	}
	
	public int GetFortressDataCount() 
	{ 
		if(mFortressAy != null)
			return mFortressAy.Count; 
		return 0;
	}
	public sInternalAffairsBuffData GetInternalAffairsBuff(ushort id)
	{
		sInternalAffairsBuffData data = new sInternalAffairsBuffData();
		mInternalAffairsLandBuff.TryGetValue(id, out data);
		return data;
	}
	public int GetInternalAffairsBuffCount() 
	{ 
		if(mInternalAffairsLandBuff == null){ return 0; }
		return mInternalAffairsLandBuff.Count; 
	}

	public bool TryGetTrainUIDataByID( byte id, out sTrainUIData data )
	{
		data = new sTrainUIData();

		// A null table reports false and leaves data as a new sTrainUIData.
		if ( null == mTrainUIDataAy )
			return false;

		return mTrainUIDataAy.TryGetValue(id, out data);
	}

	public bool TryGetTrainUIDataByIdx( int idx, out sTrainUIData data )
	{
		data = new sTrainUIData();

		// idx is a position in enumeration order, not a key. ElementAt walks the values from the
		// start each time.
		if ( idx >= mTrainUIDataAy.Count || idx < 0 )
			return false;

		data = mTrainUIDataAy.Values.ElementAt(idx);

		return true;
	}

	public Dictionary<byte,sTrainUIData> GetTrainUIDatas() { return mTrainUIDataAy; }

	public int GetTrainUIDataCount()
	{
		if ( null == mTrainUIDataAy )
			return 0;

		return mTrainUIDataAy.Count;
	}

	public bool TryGetPetDataByID(ushort id, out sPetData data)
	{
		data = new sPetData();
		// Short-circuits to false when the table is null, leaving data as a new sPetData.
		return mPetDataAy != null && mPetDataAy.TryGetValue(id, out data);
	}

	public bool TryGetPetReinforceById(byte id, out sPetReinforce data)
	{
		data = new sPetReinforce();
		return mPetReinforceDataAy != null && mPetReinforceDataAy.TryGetValue(id, out data);
	}

	public byte GetPetDestroyId(PetInfo pet)
	{
 		if(mPetDestroyAy == null){ return 0; }
		// Takes the first entry whose color and evolution match and whose rank and level bounds
		// contain the pet. Both bounds are inclusive, so mRankLower 1 and mRankUpper 3 accept
		// StarRank 1, 2 and 3.
		var ret = mPetDestroyAy.FirstOrDefault(data => 
            pet.ColorLv == data.Value.mColor && 
            pet.Evolution  == data.Value.mEvo && 
            pet.StarRank >= data.Value.mRankLower &&
            pet.StarRank <= data.Value.mRankUpper && 
            pet.GrowLv >= data.Value.mLevelLower &&
            pet.GrowLv <= data.Value.mLevelUpper);         
        
		return ret.Value.mId;
	}

    	// 이번턴에 행동할 장수들
	public static List<uint> dataIDList = new List<uint>();
	/// <summary>
	/// Sorts sActData in ascending order of Idx, for example when passed to List.Sort.
	/// </summary>
	public class ActDataIdx:IComparer<sActData>
	{
		public int Compare(sActData x,sActData y)
		{
			return x.Idx.CompareTo(y.Idx);
		}
	}

	// 로드후 로딩중에 함수로 설정하는 거라, 리턴형을 받았음.
	delegate T[] EndByteLoadCallback<T>(byte[] data);
	/// <summary>
	/// Receives the finished array once a load completes. Unlike the byte variant above, it returns
	/// nothing.
	/// </summary>
	delegate void EndLoadCallback<T>(T[] data);
	
//====================================================
}
