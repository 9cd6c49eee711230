/*
 * Turns arrays of table rows into lookup dictionaries on the GData singleton, and exposes read
 * accessors for scene, map, event, notice, loading and other tables. Most loaders either reuse and
 * clear the existing dictionary or allocate a new one, then key each row by an ID field. When two
 * rows share a key, the first one is kept, and several loaders skip rows whose key is zero. A few
 * loaders then push the finished table into another system (ActiveDoorSys, NewHandBookSys,
 * ReddotSys, CardSys), so that call always comes after the fill. Several accessors index their
 * dictionaries directly, which assumes the matching loader has already run.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 유니티 그라운드에 사용되는 모든 데이터 관리 클라스
/// </summary>
public partial class GData : Singleton<GData>
{
	/// <summary>
	/// Indexes device rows by SceneIndex. The existing dictionary is reused and cleared, so a
	/// reload replaces every entry. data must be non-null, because data.Length is read before any
	/// check.
	/// </summary>
	public void LoadDeviceData( sClientDevice[] data )
	{
		if ( mDeviceAy == null )
			mDeviceAy = new Dictionary<ushort, sClientDevice>( data.Length );
		else
			mDeviceAy.Clear( );

		// The clear above has already run, so an empty array leaves an empty dictionary, not the
		// previous contents.
		if ( data.Length <= 0 )
			return;

		for ( int i = 0; i < data.Length; ++i )
		{
			if ( !mDeviceAy.ContainsKey( data[i].SceneIndex ) )
				mDeviceAy.Add( data[i].SceneIndex, data[i] );
		}
	}

	/// <summary>
	/// Uses the same reuse-and-clear pattern as the device loader, keyed by the byte ID, with the
	/// first row winning on a repeated ID.
	/// </summary>
	public void LoadCelebrationData( sCelebrationType[] data )
	{	
		if ( mCelebrationAy == null )
			mCelebrationAy = new Dictionary<byte, sCelebrationType>( data.Length );
		else
			mCelebrationAy.Clear( );

		if ( data.Length <= 0 )
			return;

		for ( int i = 0; i < data.Length; ++i )
		{
			if ( !mCelebrationAy.ContainsKey( data[i].ID ) )
				mCelebrationAy.Add( data[i].ID, data[i] );
		}
	}

	/// <summary>
	/// Here the length check comes before allocation. An empty array returns early and leaves the
	/// previous dictionary, or null, in place, while a non-empty array swaps in a fresh dictionary.
	/// Several loaders below follow this same pattern.
	/// </summary>
	public void LoadRankTypeData( sRankType[] data )
	{
		if ( data.Length <= 0 )
			return;

		mRankTypeAy = new Dictionary<ushort, sRankType>( data.Length );

		for ( int i = 0; i < data.Length; ++i )
		{
			if ( !mRankTypeAy.ContainsKey( data[i].ID ) )
				mRankTypeAy.Add( data[i].ID, data[i] );
		}
	}

	public void LoadBuffData( sBuffType[] data )
	{
		if ( data.Length <= 0 )
			return;

		mBuffTypeAy = new Dictionary<ushort, sBuffType>( data.Length );

		for ( int i = 0; i < data.Length; ++i )
		{
			if ( !mBuffTypeAy.ContainsKey( data[i].ID ) )
				mBuffTypeAy.Add( data[i].ID, data[i] );
		}
	}

	public void LoadCompoundItemData( sCompoundItem[] data )
	{
		if ( data.Length <= 0 )
			return;

		mCompoundAy = new Dictionary<ushort, sCompoundItem>( data.Length );

		for ( int i = 0; i < data.Length; ++i )
		{
			if ( !mCompoundAy.ContainsKey( data[i].ID ) )
				mCompoundAy.Add( data[i].ID, data[i] );
		}
	}

	public void LoadTiesData( sTiesType[] data )
	{
		if ( mTiesAy == null )
			mTiesAy = new Dictionary<ushort, sTiesType>( data.Length );
		else
			mTiesAy.Clear( );

		if ( data.Length <= 0 )
			return;

		for ( int i = 0; i < data.Length; ++i )
		{
			if ( !mTiesAy.ContainsKey( data[i].ID ) )
				mTiesAy.Add( data[i].ID, data[i] );
		}
	}

	/// <summary>
	/// Fills the table keyed by Idx and only then calls ActiveDoorSys, so anything that system
	/// reads from this table is already complete.
	/// </summary>
	public void LoadActData( sActData[] data )
	{
		if ( mActDataAy == null )
			mActDataAy = new Dictionary<ushort, sActData>( data.Length );
		else
			mActDataAy.Clear( );

		if ( data.Length <= 0 )
			return;

		for ( int i = 0; i < data.Length; ++i )
		{
			if ( !mActDataAy.ContainsKey( data[i].Idx ) )
			{
				mActDataAy.Add( data[i].Idx, data[i] );
			}
		}

		// Not reached for an empty array, because the early return above skips it.
		ActiveDoorSys.Inst.SetData();
	}

	/// <summary>
	/// This is a private clear-first loader keyed by ID, so it is only called from inside GData.
	/// </summary>
	private void LoadActPrize( sActPrize[] data )
	{
		if ( mActPrizeAy == null )
			mActPrizeAy = new Dictionary<ushort, sActPrize>( data.Length );
		else
			mActPrizeAy.Clear( );

		if ( data.Length <= 0 )
			return;

		for ( int i = 0; i < data.Length; ++i )
		{
			if ( !mActPrizeAy.ContainsKey( data[i].ID ) )
				mActPrizeAy.Add( data[i].ID, data[i] );
		}
	}

	public void LoadDayMissionData( sDayMission[] data )
	{
		if ( data.Length <= 0 )
			return;

		mDayMissionAy = new Dictionary<ushort, sDayMission>( data.Length );

		for ( int i = 0; i < data.Length; ++i )
		{
			if ( !mDayMissionAy.ContainsKey( data[i].ID ) )
				mDayMissionAy.Add( data[i].ID, data[i] );
		}
	}

	public void LoadAppellationAy( sAppellation[] data )
	{
		if ( data.Length <= 0 )
			return;

		mAppellationAy = new Dictionary<ushort, sAppellation>( data.Length );

		for ( int i = 0; i < data.Length; ++i )
		{
			// Rows with ID 0 are skipped, so 0 never becomes a key in this table.
			if ( data[i].ID == 0 )
				continue;

			if ( !mAppellationAy.ContainsKey( data[i].ID ) )
				mAppellationAy.Add( data[i].ID, data[i] );
		}
	}

	public void LoadTrainingAy( sTrainingWarrior[] data)
	{
		if (data.Length <= 0)
			return;

		mTrainingAy = new Dictionary<ushort, sTrainingWarrior>(data.Length);

		for (int i = 0; i < data.Length; ++i)
		{
			if (data[i].ID == 0)
				continue;

			// The cast truncates the ID to 16 bits in the default unchecked context. For example,
			// 65537 becomes key 1 and would then lose to an earlier row whose ID is 1.
			if (!mTrainingAy.ContainsKey((ushort)data[i].ID))
				mTrainingAy.Add((ushort)data[i].ID, data[i]);
		}
	}

	public void LoadActTimeData( sActTime[] data )
	{
		if ( data.Length <= 0 )
			return;

		mActTimeAy = new Dictionary<byte, sActTime>( data.Length );

		for ( int i = 0; i < data.Length; ++i )
		{
			if ( !mActTimeAy.ContainsKey( data[i].Idx ) )
				mActTimeAy.Add( data[i].Idx, data[i] );
		}
	}

	public void LoadFirstWorldMapAy( sWorldMapTown[] data )
	{
		if ( data.Length <= 0 )
			return;

		mFirstWorldMapAy = new Dictionary<ushort, sWorldMapTown>( data.Length );

		for ( int i = 0; i < data.Length; ++i )
		{
			// Keys come from array position rather than a row field, so key 0 is the first row.
			// With fewer than 65536 rows every position is new, so every row is kept.
			if ( !mFirstWorldMapAy.ContainsKey( (ushort)i ) )
				mFirstWorldMapAy.Add( (ushort)i, data[i] );
		}
	}

	public void LoadTanlentAy( sOfficeTanlent[] data )
	{
		if ( data.Length <= 0 )
			return;

		mTanlentAy = new Dictionary<ushort, sOfficeTanlent>( data.Length );

		for ( int i = 0; i < data.Length; ++i )
		{
			if ( data[i].ID == 0 )
				continue;

			if ( !mTanlentAy.ContainsKey( data[i].ID ) )
				mTanlentAy.Add( data[i].ID, data[i] );
		}
	}

	public void LoadFormationAy( sFormationType[] data )
	{
		if ( data.Length <= 0 )
			return;

		// Keyed by the byte ID, skipping ID 0. An empty array keeps whatever table was loaded
		// before.
		mFormationAy = new Dictionary<byte, sFormationType>( data.Length );

		for ( int i = 0; i < data.Length; ++i )
		{
			if ( data[i].ID == 0 )
				continue;

			if ( !mFormationAy.ContainsKey( data[i].ID ) )
				mFormationAy.Add( data[i].ID, data[i] );
		}
	}

	public void LoadEquipmentAy(sEquipmentSet[] data)
	{
		if (mEquipmentSetAy == null)
			mEquipmentSetAy = new Dictionary<ushort, sEquipmentSet>(data.Length);
		else
			mEquipmentSetAy.Clear();

		if (data.Length <= 0)
			return;
		for (int i = 0; i < data.Length; i++)
		{
			// A zero ID and a repeated ID both fall into the else branch and are logged with the
			// same message. The first row with a given ID stays in the table.
			if (data[i].ID != 0 && !mEquipmentSetAy.ContainsKey(data[i].ID))
				mEquipmentSetAy.Add(data[i].ID, data[i]);
			else
				D.error("EquipmentSet_C ID Repeat : " + data[i].ID);
		}
	}

	public void LoadTipsAy(sTipType[] data)
	{
		if ( mTipAy == null )
			mTipAy = new Dictionary<ushort, sTipType>(data.Length);
		else
			mTipAy.Clear( );

		if ( data.Length <= 0 )
			return;

		for (int i = 0; i < data.Length; i++)
		{
			// Rows with ID 0 are logged as repeats and left out, exactly like real duplicates.
			if (data[i].ID != 0 && !mTipAy.ContainsKey(data[i].ID))
				mTipAy.Add (data[i].ID, data[i]);
			else
				D.error ("Tips_C ID Repeat : " + data[i].ID);
		}

        // Passes the dictionary object itself, not a copy. A later reload clears and refills this
        // same object, and this call is skipped when data is empty.
        NewHandBookSys.Inst.SetTipsData(mTipAy);
	}

	public void LoadTeachInfoAy(sTeachInfo[] data)
	{
		if ( mTeachInfoAy == null )
			mTeachInfoAy = new Dictionary<ushort, sTeachInfo>( data.Length );
		else
			mTeachInfoAy.Clear( );

		if ( data.Length <= 0 )
			return;

		for ( int i = 0; i < data.Length; ++i )
		{
			if ( !mTeachInfoAy.ContainsKey( data[i].ID ) )
				mTeachInfoAy.Add( data[i].ID, data[i] );
		}

	}

	public void LoadTeachStepInfoAy(sTeachStepInfo[] data)
	{
		if ( mTeachStepInfoAy == null )
			mTeachStepInfoAy = new Dictionary<ushort, sTeachStepInfo>( data.Length );
		else
			mTeachStepInfoAy.Clear( );

		if ( data.Length <= 0 )
			return;

		for ( int i = 0; i < data.Length; ++i )
		{
			if ( !mTeachStepInfoAy.ContainsKey( data[i].ID) )
				mTeachStepInfoAy.Add( data[i].ID, data[i] );
		}
	}

	/// <summary>
	/// Keeps the dictionary and the list in step: each new non-zero ID goes into both. The list
	/// therefore holds unique leaders in input order for ordered iteration, while the dictionary
	/// serves lookups.
	/// </summary>
	public void LoadLeaderTypeAy( sLeaderType[] data )
	{
		if ( data.Length <= 0 )
			return;

		mLeaderDic = new Dictionary<ushort,sLeaderType>( data.Length );
		mLeaderList = new List<sLeaderType>( data.Length );

		for ( int i = 0; i < data.Length; ++i )
		{
			if ( data[i].ID == 0 )
				continue;

			if ( !mLeaderDic.ContainsKey( data[i].ID ) )
			{
				mLeaderDic.Add( data[i].ID, data[i] );
				mLeaderList.Add( data[i] );
			}
		}
	}

	public void LoadLvUpGuideInfoAy(sLvUpGuideType[] data)
	{
		if ( mLvUpGuideInfoAy == null )
			mLvUpGuideInfoAy = new Dictionary<ushort, sLvUpGuideType>( data.Length );
		else
			mLvUpGuideInfoAy.Clear( );

		if ( data.Length <= 0 )
			return;

		for ( int i = 0; i < data.Length; ++i )
		{
			// Keyed by the row's Lv value rather than an ID, so two rows for the same level keep
			// only the first.
			if (!mLvUpGuideInfoAy.ContainsKey( data[i].Lv) )
				mLvUpGuideInfoAy.Add(data[i].Lv, data[i] );
		}
	}

	/// <summary>
	/// Groups rows per SceneNo into lists without removing duplicates, and each list keeps input
	/// order. For example, rows with SceneNo 3, 5, 3 give key 3 two entries and key 5 one.
	/// </summary>
	public void LoadCollectionInfoAy(sCollection[] data)
	{
		if (mCollectionAy == null)
			mCollectionAy = new Dictionary<ushort, List<sCollection>>();
		else
			mCollectionAy.Clear();

		if (data.Length <= 0)
			return;

		for (int i = 0; i < data.Length; i++)
		{
			if (!mCollectionAy.ContainsKey(data[i].SceneNo))
				mCollectionAy.Add(data[i].SceneNo, new List<sCollection>());

			mCollectionAy[data[i].SceneNo].Add(data[i]);
		}
	}

	/// <summary>
	/// Groups rows by PlaceKind first, then sorts each group by PlaceOrder ascending once every row
	/// has been added.
	/// </summary>
	public void LoadMainBtnInfoAy( sMainBtnType[] data )
	{
		if ( mMainBtnAy == null )
			mMainBtnAy = new Dictionary<byte, List<sMainBtnType>>( );
		else
			mMainBtnAy.Clear( );

		if ( data.Length <= 0 )
			return;

		for ( int i = 0; i < data.Length; ++i )
		{
			if ( !mMainBtnAy.ContainsKey( data[i].PlaceKind ) )
				mMainBtnAy.Add( data[i].PlaceKind, new List<sMainBtnType>( ) );
			
            mMainBtnAy[data[i].PlaceKind].Add( data[i] );
		}

		foreach( var it in mMainBtnAy )
		{
			// List.Sort is not stable, so rows with equal PlaceOrder may not keep their input
			// order.
			it.Value.Sort( (x, y) => {
				return x.PlaceOrder.CompareTo( y.PlaceOrder );
			});
		}
	}

	/// <summary>
	/// Skips rows with SkillNo 0 and groups the rest per ClassKind in input order, with no
	/// duplicate check.
	/// </summary>
	public void LoadClassSkillInfoAy( sClassSkill[] data )
	{
		if ( mClassSkillAy == null )
			mClassSkillAy = new Dictionary<byte, List<sClassSkill>>( );
		else
			mClassSkillAy.Clear( );

		if (data.Length <= 0)
			return;

		for ( int i = 0; i < data.Length; ++i )
		{
			if ( data[i].SkillNo == 0 )
				continue;

			if ( !mClassSkillAy.ContainsKey( data[i].ClassKind ) )
				mClassSkillAy.Add( data[i].ClassKind, new List<sClassSkill>( ) );

			mClassSkillAy[data[i].ClassKind].Add( data[i] );
		}
	}

	/// <summary>
	/// Keyed by Index, skipping Index 0, and the reuse-and-clear pattern applies.
	/// </summary>
	public void LoadCardTypeAy( sCardType[] data )
	{
		if ( mCardTypes == null )
			mCardTypes = new Dictionary<ushort, sCardType>( );
		else
			mCardTypes.Clear( );

		if ( data.Length <= 0 )
			return;

		for ( int i = 0; i < data.Length; ++i )
		{
			if ( data[i].Index == 0 )
				continue;

			if ( !mCardTypes.ContainsKey( data[i].Index ) )
				mCardTypes.Add( data[i].Index, data[i] );

			// Runs for every row with a non-zero Index, including repeated Indexes that were not
			// added. It adds to the current MaxRolePic, which nothing here resets, so each call
			// raises the count further.
			CardSys.Inst.MaxRolePic++;
		}
	}
	public void LoadCardCombinAy(sCardCombin[] data)
	{
		if (mCardCombins == null)
			mCardCombins = new Dictionary<byte, sCardCombin>();
		else
			mCardCombins.Clear();

		if (data.Length <= 0)
			return;

		for (int i = 0; i < data.Length; i++)
		{
			// Index 0 rows are skipped; otherwise the first row per Index is kept.
			if (data[i].Index == 0)
				continue;

			if (!mCardCombins.ContainsKey(data[i].Index))
				mCardCombins.Add(data[i].Index, data[i]);
		}
	}
	public void LoadCardSocreAy(sCardSocre[] data)
	{
		if (mCardSocres == null)
			mCardSocres = new Dictionary<int, sCardSocre>();
		else
			mCardSocres.Clear();

		if (data.Length <= 0)
			return;

		for (int i = 0; i < data.Length; i++)
		{
			// Keyed by array position, as in the first world map loader, so key i is the row at
			// position i.
			if (!mCardSocres.ContainsKey(i))
				mCardSocres.Add(i, data[i]);
		}
	}

	public void LoadWarriorStar(sWarriorStar[] data)
	{
		if (data.Length <= 0)
			return;

		mWarriorStar = new Dictionary<byte, sWarriorStar>(data.Length);

		for (int i = 0; i < data.Length; i++)
		{
			// Keyed by the byte ID. An empty array keeps any previous table.
			if (!mWarriorStar.ContainsKey(data[i].ID))
				mWarriorStar.Add(data[i].ID, data[i]);
		}
	}

	public void LoadTeachVoice( sTeachVoiceType[] data )
	{
		if ( data.Length <= 0 )
			return;

		mTeachVoiceAy = new Dictionary<uint, sTeachVoiceType>(data.Length);

		for ( int i = 0; i < data.Length; ++i )
		{
			// Keyed by StringNo rather than an ID, so rows sharing a StringNo keep only the first.
			if ( !mTeachVoiceAy.ContainsKey( data[i].StringNo ) )
                mTeachVoiceAy.Add(data[i].StringNo, data[i]);
		}
	}

	public void LoadWarriorSupport(sWarriorSupport[] data)
	{
		if ( data.Length <= 0 )
			return;

		mWarriorSupport = new Dictionary<byte, sWarriorSupport>( data.Length );

		for ( int i = 0; i < data.Length; ++i )
		{
			// Keyed by the byte ID, with the first row winning on repeats.
			if ( !mWarriorSupport.ContainsKey( data[i].ID ) )
				mWarriorSupport.Add( data[i].ID, data[i] );
		}
	}

	public void LoadPickingData( sPickingType[] data )
	{
		if ( mPickingInfoAy == null )
			mPickingInfoAy = new Dictionary<ushort, sPickingType>( data.Length );
		else
			mPickingInfoAy.Clear( );

		if ( data.Length <= 0 )
			return;

		for ( int i = 0; i < data.Length; ++i )
		{
			// Keyed by Index. This is a clear-first loader, so an empty array empties the table.
			if ( !mPickingInfoAy.ContainsKey( data[i].Index ) )
				mPickingInfoAy.Add( data[i].Index, data[i] );
		}
	}

	public void LoadBingoItemTypeAy( sBingoItemType[] data )
	{
		if ( mBingoItemTypeAy == null )
			mBingoItemTypeAy = new Dictionary<byte, sBingoItemType>( data.Length );
		else
			mBingoItemTypeAy.Clear( );

		if ( data.Length <= 0 )
			return;

		for ( int i = 0; i < data.Length; ++i )
		{
			// Keyed by Idx, with the first row per Idx kept.
			if ( !mBingoItemTypeAy.ContainsKey( data[i].Idx ) )
				mBingoItemTypeAy.Add( data[i].Idx, data[i] );
		}
	}

	/// <summary>
	/// Because the first length check returns before the clear, an empty array keeps the earlier
	/// table. Rows with EventID 0 are skipped.
	/// </summary>
	private void LoadNewHandStringAy(sNewHandString[] data)
	{
		if ( data.Length <= 0)
			return;

		if (mNewHandStringAy == null)
			mNewHandStringAy = new Dictionary<ushort, sNewHandString>(data.Length);
		else
			mNewHandStringAy.Clear();

		if (data.Length <= 0)
			return;

		for (int i = 0; i < data.Length; ++i)
		{
			if (data[i].EventID == 0)
				continue;

			if (!mNewHandStringAy.ContainsKey(data[i].EventID))
				mNewHandStringAy.Add(data[i].EventID, data[i]);
		}
	}

	/// <summary>
	/// The internal affairs loaders below share one shape. Each returns on an empty array before
	/// clearing, so the earlier table survives. Each also skips rows whose key field is zero and
	/// keeps the first row per key; this one is keyed by mArea.
	/// </summary>
	private void LoadInternalAffairsMapData(sInternalAffairsMapData[] data)
	{
		if ( data.Length <= 0)
			return;

		if (mInternalAffairsMap == null)
			mInternalAffairsMap = new Dictionary<byte, sInternalAffairsMapData>(data.Length);
		else
			mInternalAffairsMap.Clear();

		if (data.Length <= 0)
			return;

		for (int i = 0; i < data.Length; ++i)
		{
			if (data[i].mArea == 0)
				continue;

			if (!mInternalAffairsMap.ContainsKey(data[i].mArea))
				mInternalAffairsMap.Add(data[i].mArea, data[i]);
		}
	}

	private void LoadInternalAffairsTownData(sInternalAffairsTownData[] data)
	{
		if (data.Length <= 0)
			return;

		if (mInternalAffairsTown == null)
			mInternalAffairsTown = new Dictionary<byte, sInternalAffairsTownData>(data.Length);
		else
			mInternalAffairsTown.Clear();

		if (data.Length <= 0)
			return;

		for (int i = 0; i < data.Length; ++i)
		{
			if (data[i].mID == 0)
				continue;

			// Keyed by mID, with zero skipped.
			if (!mInternalAffairsTown.ContainsKey(data[i].mID))
				mInternalAffairsTown.Add(data[i].mID, data[i]);
		}
	}

	private void LoadInternalAffairsBuildData(sInternalAffairsBuildData[] data)
	{
		if (data.Length <= 0)
			return;

		if (mInternalAffairsBuild == null)
			mInternalAffairsBuild = new Dictionary<byte, sInternalAffairsBuildData>(data.Length);
		else
			mInternalAffairsBuild.Clear();

		if (data.Length <= 0)
			return;

		for (int i = 0; i < data.Length; ++i)
		{
			if (data[i].mBuildID == 0)
				continue;

			// Keyed by mBuildID, with zero skipped.
			if (!mInternalAffairsBuild.ContainsKey(data[i].mBuildID))
				mInternalAffairsBuild.Add(data[i].mBuildID, data[i]);
		}
	}

	private void LoadInternalAffairsLandData(sInternalAffairsLandData[] data)
	{
		if (data.Length <= 0)
			return;

		if (mInternalAffairsLand == null)
			mInternalAffairsLand = new Dictionary<byte, sInternalAffairsLandData>(data.Length);
		else
			mInternalAffairsLand.Clear();

		if (data.Length <= 0)
			return;

		for (int i = 0; i < data.Length; ++i)
		{
			if (data[i].mID == 0)
				continue;

			if (!mInternalAffairsLand.ContainsKey(data[i].mID))
				mInternalAffairsLand.Add(data[i].mID, data[i]);
		}
	}

	private void LoadInternalAffairsLandBuffData(sInternalAffairsBuffData[] data)
	{
		if (data.Length <= 0)
			return;

		if (mInternalAffairsLandBuff == null)
			mInternalAffairsLandBuff = new Dictionary<ushort, sInternalAffairsBuffData>(data.Length);
		else
			mInternalAffairsLandBuff.Clear();

		if (data.Length <= 0)
			return;
		for (int i = 0; i < data.Length; ++i)
		{
			if (data[i].mID == (ushort)0)
				continue;

			// Keyed by the ushort mID. A zero mID is skipped, and repeats keep the first row.
			if (!mInternalAffairsLandBuff.ContainsKey(data[i].mID))
				mInternalAffairsLandBuff.Add(data[i].mID, data[i]);
		}
	}

	/// <summary>
	/// Returns on an empty array before clearing, so a previous fortress table survives. IDs of 0
	/// are skipped.
	/// </summary>
	private void LoadsFortress(sFortressRule[] data)
	{
		if (data.Length <= 0)
			return;
		if (mFortressAy == null)
			mFortressAy = new Dictionary<ushort, sFortressRule>(data.Length);
		else
			mFortressAy.Clear();

		if (data.Length <= 0)
			return;
		for (int i = 0; i < data.Length; i++)
		{
			if (data[i].ID == 0)
				continue;

			if (!mFortressAy.ContainsKey(data[i].ID))
				mFortressAy.Add(data[i].ID, data[i]);

		}
	}

	private void LoadBoss(sBoss[] data)
	{
		// An empty array returns before the clear, so the previous boss table stays loaded.
		if (data.Length <= 0)
			return;
		if (mBossAy == null)
			mBossAy = new Dictionary<ushort, sBoss>(data.Length);
		else
			mBossAy.Clear();

		for (int i = 0; i < data.Length; i++)
		{
			if (data[i].ID == 0)
				continue;

			if (!mBossAy.ContainsKey(data[i].ID))
				mBossAy.Add(data[i].ID, data[i]);
		}
	}

	private void LoadFlagshipData(sFlagship[] data)
	{
		if (mFlagshipAy == null)
			mFlagshipAy = new Dictionary<ushort, sFlagship>(data.Length);
		else
			mFlagshipAy.Clear();

		if (data.Length <= 0)
			return;

		for (int i = 0; i < data.Length; ++i)
		{
			// Both a zero ID and a repeated ID are logged; the first row per ID is kept.
			if (data[i].ID != 0 && !mFlagshipAy.ContainsKey(data[i].ID))
				mFlagshipAy.Add(data[i].ID, data[i]);
			else
				D.error(string.Format("HotStore_C's ID is repeated : {0}", data[i].ID));
		}
	}


	private void LoadAreaBoss(sAreaBoss[] data)
	{
		// Same early return as the boss loader: empty input leaves the old area boss table
		// untouched.
		if (data.Length <= 0)
			return;

		if (mAreaBossAy == null)
			mAreaBossAy = new Dictionary<ushort, sAreaBoss>(data.Length);
		else
			mAreaBossAy.Clear();

		for (int i = 0; i < data.Length; i++)
		{
			if (data[i].ID == 0)
				continue;

			if (!mAreaBossAy.ContainsKey(data[i].ID))
				mAreaBossAy.Add(data[i].ID, data[i]);
		}
	}

	/// <summary>
	/// There is no length check, so an empty array clears the table, or allocates an empty one. The
	/// pet loaders below behave the same way.
	/// </summary>
	private void LoadTrainUIDataArray(sTrainUIData[] data)
	{
		if (mTrainUIDataAy == null)
			mTrainUIDataAy = new Dictionary<byte, sTrainUIData>(data.Length);
		else
			mTrainUIDataAy.Clear();

		for (int i = 0; i < data.Length; i++)
		{
			if (data[i].mID == 0)
				continue;

			if (!mTrainUIDataAy.ContainsKey(data[i].mID))
				mTrainUIDataAy.Add(data[i].mID, data[i]);
		}
	}

	private void LoadPetDataArray(sPetData[] data)
	{
		if (mPetDataAy == null)
			mPetDataAy = new Dictionary<ushort, sPetData>(data.Length);
		else
			mPetDataAy.Clear();

		for (int i = 0; i < data.Length; i++)
		{
			if (data[i].mID == 0)
				continue;

			// Zero mID rows are skipped; the first row per mID wins.
			if (!mPetDataAy.ContainsKey(data[i].mID))
				mPetDataAy.Add(data[i].mID, data[i]);
		}
	}

	private void LoadPetReinforceArray(sPetReinforce[] data)
	{
		if (mPetReinforceDataAy == null)
			mPetReinforceDataAy = new Dictionary<byte, sPetReinforce>(data.Length);
		else
			mPetReinforceDataAy.Clear();

		for (int i = 0; i < data.Length; i++)
		{
			if (data[i].mId == 0)
				continue;

			// Keyed by the byte mId, skipping zero.
			if (!mPetReinforceDataAy.ContainsKey(data[i].mId))
				mPetReinforceDataAy.Add(data[i].mId, data[i]);
		}
	}

	private void LoadPetDestroyArray(sPetDestroy[] data)
	{
		if (mPetDestroyAy == null)
			mPetDestroyAy = new Dictionary<byte, sPetDestroy>(data.Length);
		else
			mPetDestroyAy.Clear();

		for (int i = 0; i < data.Length; i++)
		{
			if (data[i].mId == 0)
				continue;

			if (!mPetDestroyAy.ContainsKey(data[i].mId))
				mPetDestroyAy.Add(data[i].mId, data[i]);
		}
	}

    public void LoadReddotAy(sReddotInfo[] data)
    {
        // This clear-first loader is keyed by the index field, and the first row per index is
        // kept.
        if (mReddotInfoAy == null)
            mReddotInfoAy = new Dictionary<byte, sReddotInfo>();
        else
            mReddotInfoAy.Clear();

        if (data.Length <= 0)
            return;

        for (int i = 0; i < data.Length; i++)
        {
            if (!mReddotInfoAy.ContainsKey(data[i].index))
                mReddotInfoAy.Add(data[i].index, data[i]);
        }

        // Runs only for non-empty input and hands ReddotSys a newly built list of the values at
        // this moment.
        ReddotSys.Inst.SetReddotInfo(GetReddotInfoList());
    }

    /// <summary>
    /// Returns null if the table was never loaded; otherwise it returns a new list each call.
    /// Dictionary does not promise any value order.
    /// </summary>
    public List<sReddotInfo> GetReddotInfoList()
    {
        if (mReddotInfoAy == null) return null;
        return mReddotInfoAy.Values.ToList<sReddotInfo>();
    }
    #region 현금운영정책 데이터

    public Dictionary<byte, sCashFlowData> CashFlowDataDic { get { return mCashFlowDataAy; } }

    /// <summary>
    /// The 0–255 range is checked first because Convert.ToByte throws OverflowException outside it.
    /// For example, Idx 300 logs the overflow and returns false. On every false return reslutData
    /// is left unchanged. This method expects LoadCashFlowData to have run already.
    /// </summary>
    public bool GetCashFlowData(int Idx, ref sCashFlowData reslutData)
    {
        if (Idx > 255 || Idx < 0)
        {
            D.error("[GetCashFlowData] Idx Overflow");
            return false;
        }

        if (!mCashFlowDataAy.ContainsKey(Convert.ToByte(Idx)))
        {
            D.error("[GetCashFlowData] Can't Found This Data : " + Idx);
            return false;
        }

        reslutData = mCashFlowDataAy[Convert.ToByte(Idx)];
        return true;
    }

    /// <summary>
    /// A clear-first loader keyed by Idx. A zero Idx and a repeated Idx are both logged under one
    /// message, with the first row kept.
    /// </summary>
    private void LoadCashFlowData(sCashFlowData[] data)
    {
        if (mCashFlowDataAy == null)
            mCashFlowDataAy = new Dictionary<byte, sCashFlowData>(data.Length);
        else
            mCashFlowDataAy.Clear();

        if (data.Length <= 0)
            return;

        for (int i = 0; i < data.Length; ++i)
        {
            if (data[i].Idx != 0 && !mCashFlowDataAy.ContainsKey(data[i].Idx))
                mCashFlowDataAy.Add(data[i].Idx, data[i]);
            else
                D.error("CashFlowData_C Idx Repeat : " + data[i].Idx);
        }
    }

    #endregion


    // 긴급패치 기능 데이터
    public List<sAnalysisURL> AnalysisListAy { get { return mAnalysisURLList; } }

    public List<sServer> ServerListAy { get { return mServerList; } }

    public List<sNotice> NoticeList { get { return mNoticeList; } }

    public string GetNotice(ENoticeKind kind)
    {
        // A linear scan that returns the MSG of the first notice whose Kind byte equals the enum
        // value, or an empty string when none match.
        for (int i = 0; i < NoticeList.Count; i++)
        {
            if (NoticeList[i].Kind == (byte)kind)
            {
                return NoticeList[i].MSG;
            }
        }

        return string.Empty;
    }

	/// <summary>
	/// The local event table takes precedence over the global one, and a null table is skipped. For
	/// example, an ID present in both returns the local event, an ID present only globally returns
	/// the global one, and an ID found in neither returns a default sEvent.
	/// </summary>
	public sEvent GetEvent( int ID )
	{
		if ( mLocalEventAy != null )
		{
			if ( mLocalEventAy.ContainsKey( ID ) )
				return mLocalEventAy[ID];
			else if ( mGlobalEventAy != null )
			{
				if ( mGlobalEventAy.ContainsKey( ID ) )
					return mGlobalEventAy[ID];
			}
		}
		else if ( mGlobalEventAy != null )
		{
			if ( mGlobalEventAy.ContainsKey( ID ) )
				return mGlobalEventAy[ID];
		}

		return new sEvent();
	}
	
	/// <summary>
	/// 전체 맵 리스트를 리턴 합니다.
	/// </summary>
	public Dictionary<ushort, sSceneType> GetSceneTypeList()
	{
		return mSceneTypeAy;
	}

	/// <summary>
	/// 맵에 대한 정보를 가져옵니다.
	/// </summary>
	public sSceneType GetSceneData( ushort id )
	{
	    // A missing id yields a default sSceneType instead of throwing. The table must already be
	    // loaded.
	    return mSceneTypeAy.ContainsKey(id) ? mSceneTypeAy[id] : new sSceneType();
	}

	/// <summary>
	/// 전체 룰 리스트를 리턴 합니다.
	/// </summary>
	public Dictionary<uint, sSceneLimit> GetSceneLimitList()
	{
		return mSceneLimitAy;
	}

	/// <summary>
	/// 룰에 대한 정보를 가져옵니다.
	/// </summary>
	public sSceneLimit GetSceneLimit( uint id )
	{
	    // An exact match on id is returned first.
	    if (mSceneLimitAy.ContainsKey(id))
	        return mSceneLimitAy[id];

	    // An unknown id falls back to the entry stored under key 99, if one exists. For example,
	    // id 12 missing with 99 present returns the row for 99; otherwise a default sSceneLimit
	    // comes back.
	    return mSceneLimitAy.ContainsKey(99) ? mSceneLimitAy[99] : new sSceneLimit();
	}

	/// <summary>
	/// 맵블럭에 대한 정보를 가져옵니다.
	/// </summary>
	public Dictionary<ushort, sMapBlockType> GetMapBlockList()
	{
		// Never returns null. When the table is unloaded, a new empty dictionary is returned on
		// each call, so anything added to it is not kept.
		return mMapBlockAy != null ? mMapBlockAy : new Dictionary<ushort, sMapBlockType>( 0 );
	}

	/// <summary>
	/// 맵블럭에 대한 정보를 가져옵니다.
	/// </summary>
	public sMapBlockType GetMapBlockData( ushort blockNo )
	{
        // Unlike GetMapBlockList, this method reads mMapBlockAy directly and therefore expects it
        // to be loaded.
        return mMapBlockAy.ContainsKey(blockNo) ? mMapBlockAy[blockNo] : new sMapBlockType();
	}

	// 옵젝 리스트
	public Dictionary<ushort, sSceneObjType> GetSceneObjList()
	{
		// Same null-to-empty behavior as GetMapBlockList.
		return mSceneObjAy != null ? mSceneObjAy : new Dictionary<ushort, sSceneObjType>( 0 );
	}

	//return with query
	public sSceneObjType GetSceneObjData( ushort id )
	{
	    return mSceneObjAy.ContainsKey(id) ? mSceneObjAy[id] : new sSceneObjType();
	}

	/// <summary>
	/// 캐릭 / 맵 배경 스킵 리더기에서 타입 회수
	/// </summary>
	public int GetRDPageCount()
	{
        // Returns 0 when RDPageAy is null, so callers can loop on the count without their own null
        // check.
        return RDPageAy == null ? 0 : RDPageAy.Count;
	}

	/// <summary>
	/// 캐릭 / 맵 배경 스킵 리더기에서 타입
	/// </summary>
	public sRandomPageType GetRDPageCount(byte key)
	{
        // This overload shares the count method's name but returns a row. Both a null table and a
        // missing key yield sRandomPageType(true).
        return RDPageAy == null ? new sRandomPageType(true) : (RDPageAy.ContainsKey(key) ? RDPageAy[key] : new sRandomPageType(true));
	}
	

	public Dictionary<uint, string> GetGTextDic()
	{
        // Returns the live dictionary, so changes made by the caller affect mGlobalText itself.
        return (mGlobalText);
	}

	public ushort[] GetLoadingWarriorDataKeys()
	{
		// Copies the keys into a new array, so the caller can keep the array even if the
		// dictionary changes later.
		ushort[] keys = mLoadingWarriorAy.Keys.ToArray<ushort>();
		return keys;
	}

	public sLoadingWarrior GetLoadingWarriorData(ushort warID)
	{
        // A missing warID returns a default sLoadingWarrior. The table must be loaded before this
        // is called.
        return mLoadingWarriorAy.ContainsKey(warID) ? mLoadingWarriorAy[warID] : new sLoadingWarrior();
	}
}
