/*
 * Keeps a local working copy of the player's battle formations (mFormation, loaded from
 * GPlayerData by InitFormation) and a separate party layout (mPartyFormatoin), and turns drag, add
 * and replace actions from the formation UI into edits of those copies. Each team edit sets that
 * team's entry in mSendFormationFlag and records a FormationKind in mChangeFormationKind.
 * SendFormation later sends the working team if it changed and every flagged team through GSocket;
 * DelSendForMsgCount counts the replies down, and ChangeFormationSucess replays the recorded kind
 * on the render-texture models. FormationChangeShow recomputes per-slot stats into mManTemp,
 * compares the total battle point with mOldBattlePoint and announces newly active ties, so
 * InitManTemp must run before it. The class also builds and sorts the list of formation items in
 * the bag, tracks the level-up slots and their dot flags, and can fill a team automatically.
 */
using GameSDK;
using System.Collections;
using System.Collections.Generic;
using System;
using _UILogic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 排陣系統
/// </summary>
public partial class FormationSys : Singleton<FormationSys>
{
	/// <summary>
	/// 陣型UI
	/// </summary>
	UI013_Formation mFormationUI = null;
	/// <summary>
	/// 位置排列陷阱
	/// </summary>
	Vector3[] mPosAy = new Vector3[] {
		new Vector3( -91.4f,  -150.4f, -300 ),
		new Vector3( -200.2f, -100.9f, -200 ),
		new Vector3( -293,    -45,     -100 ),

		new Vector3( -14.2f, -97.2f, -200 ),
		new Vector3( -90,    -45,     -100 ),
		new Vector3( -193,   0,       0 ),

		new Vector3( 113.49f, -45, -100 ),
		new Vector3( 3.62f,   1.1f, 0     ),
		new Vector3( -95.3f,  51.86f, 0  ),
	};

	/// <summary>
	/// Local positions for the target floor marker, one per grid cell in the same order as mPosAy.
	/// UpdateTargetFloor indexes it directly, so both arrays must keep nine entries in matching
	/// order; every entry shares z 500.
	/// </summary>
	Vector3[] mTargetPosAy = new Vector3[] {
		new Vector3( -94.8f,  -146.54f, 500 ),
		new Vector3( -193.2f, -95.22f, 500 ),
		new Vector3( -295.5f, -46.7f,  500 ),

		new Vector3( 6.2f,    -91.5f, 500 ),
		new Vector3( -92.2f,  -43.44f, 500 ),
		new Vector3( -194.4f, 5.5f,   500 ),

		new Vector3( 104.86f, -42.9f, 500  ),
		new Vector3( 3.6f,      6.37f, 500 ),
		new Vector3( -95.34f,   54.63f, 500  ),
	};

	/// <summary>
	/// Two corners of a box: element 0 holds the minimum and element 1 the maximum for x, y and z,
	/// which CheckLimit clamps against. Each bound is the extreme of mPosAy widened by 50; for
	/// example, min x -343 is -293 - 50, and max y 101.86 is 51.86 + 50.
	/// </summary>
	Vector3[] mLimitArea = new Vector3[] {
		new Vector3( -343, -200.4f, -350 ),
		new Vector3( 163.49f, 101.86f, 50  ),
	};

	/// <summary>
	/// Marker X scales: element 1 for cells 1, 4 and 7, element 0 for every other cell, as chosen
	/// in UpdateTargetFloor.
	/// </summary>
	float[] mTargetFloorScaleX = new float[] { 1.5f, 1.58f };
	/// <summary>
	/// Marker Y scales: element 1 for cells 3, 4 and 5, element 0 for every other cell.
	/// </summary>
	float[] mTargetFloorScaleY = new float[] { 1.4f, 1.42f };

	/// <summary>
	/// 武將支援
	/// </summary>
	public sWarriorSupportBox[] mSupportBox = new sWarriorSupportBox[6];

	/// <summary>
	/// 目前隊型
	/// </summary>
	byte mTeam = byte.MaxValue;

	/// <summary>
	/// 修改隊型種類
	/// </summary>
	byte mChangeFormationKind = 0;

	/// <summary>
	/// 隊伍(不含伙伴戰)
	/// </summary>
	sPartyPosMan[] mPartyFormatoin = new sPartyPosMan[GConst.Num_BattleFormation];
	/// <summary>
	/// 移動的idx
	/// </summary>
	byte mNowDragPos = 0;
	/// <summary>
	/// 目地的idx
	/// </summary>
	byte mTargetPos = 0;

	/// <summary>
	/// 是否強制送出[0=主線,1=伙伴]
	/// </summary>
	bool[] mSendFormationFlag = new bool[GConst.Num_BattlePosAy];
	/// <summary>
	/// 所有隊型
	/// </summary>
	sBattlePosAy[] mFormation;
	/// <summary>
	/// 音樂道具暫存
	/// </summary>
	sSaveItem mShowInfoUseTemp;
	/// <summary>
	/// 玩家等級暫存
	/// </summary>
	ushort mShowInfoPlayerLv;

	bool mOpenWarriorUIFlag;
	public bool OpenWarriorUIFlag
	{
		get { return mOpenWarriorUIFlag; }
		set { mOpenWarriorUIFlag = value; }
	}

	/// <summary>
	/// Overrides the base Init to reset each party entry through Clean. mFormation stays null until
	/// InitFormation runs, and GetFormation returns a fresh sBattlePosAy in that case.
	/// </summary>
	protected override void Init()
	{
		PartyPosManClean();
	}

	/// <summary>
	/// Only sets the UI flag isMainOpen when the formation page resolves; the formation data is
	/// left as it is.
	/// </summary>
	public void Clear()
	{
		if( FormationUI != null )
		{
			FormationUI.isMainOpen = true;
		}
	}

	/// <summary>
	/// Fetched lazily from UGUIManager by page id and then cached. If the component is not a
	/// UI013_Formation the cast gives null, and the lookup is tried again on the next read.
	/// </summary>
	public UI013_Formation FormationUI
	{
		get
		{
			if( mFormationUI == null )
			{
				mFormationUI = MonoSingleton<UGUIManager>.Inst.GetUIComponent( ( int )Page.Formation ) as UI013_Formation;
			}
			return mFormationUI;
		}
	}

	/// <summary>
	/// 主畫面UI
	/// </summary>
	UI002_Main mMainUI = null;
	/// <summary>
	/// Same lazy lookup as FormationUI, for the main page.
	/// </summary>
	UI002_Main MainUI
	{
		get
		{
			if( mMainUI == null )
			{
				mMainUI = MonoSingleton<UGUIManager>.Inst.GetUIComponent( ( int )Page.Main ) as UI002_Main;
			}
			return mMainUI;
		}
	}

	/// <summary>
	/// A property rather than a stored field, so each read asks FormationUI again and follows the
	/// current formation page object.
	/// </summary>
	GameObject mTargetFloor
	{
		get
		{
			return FormationUI.GetTargetFloorObj();
		}
	}

	RawImage mTargetFlooatImage
	{
		get
		{
			return FormationUI.GetTargetFloorSpr();
		}
	}

	/// <summary>
	/// Moves the model of each occupied slot of the working team to its grid point. TeamPos serves
	/// both as the model key passed to RenderTextureManager and as the index into mPosAy, so it
	/// must be in 0..8. Slots whose WIdx is byte.MaxValue are empty and are skipped.
	/// </summary>
	public void SetModelPos()
	{
		sBattlePosAy tFormation = GetFormation( mTeam );
		for( int i = 0; i < tFormation.batMan.Length; i++ )
		{
			if( tFormation.batMan[i].WIdx != byte.MaxValue )
			{
				RenderTextureManager.SetPosition( tFormation.batMan[i].TeamPos, mPosAy[tFormation.batMan[i].TeamPos] );
			}
		}
	}

	/// <summary>
	/// Party counterpart of SetModelPos. In the party layout an empty entry is marked by WarID 0
	/// rather than by WIdx byte.MaxValue.
	/// </summary>
	public void SetPartyPos()
	{
		sPartyPosMan[] tPartyFormation = mPartyFormatoin;
		for( int i = 0; i < tPartyFormation.Length; i++ )
		{
			if( tPartyFormation[i].WarID != 0 )
			{
				RenderTextureManager.SetPosition( tPartyFormation[i].Pos, mPosAy[tPartyFormation[i].Pos] );
			}
		}
	}

	/// <summary>
	/// Bounds-checked lookup: an index outside mPosAy, such as 9 or -1, gives Vector3.zero instead
	/// of throwing.
	/// </summary>
	public Vector3 GetFormationPos( int idx )
	{
		if( GUtil.CheckIndex( mPosAy, idx ) )
		{
			return mPosAy[idx];
		}
		return Vector3.zero;
	}

	/// <summary>
	/// Clamps each axis on its own into mLimitArea; for example, (-400, 0, 80) becomes (-343, 0,
	/// 50). Data is a Vector3 struct passed by value, so the caller's vector is unchanged until it
	/// assigns the result.
	/// </summary>
	public Vector3 CheckLimit( Vector3 Data )
	{
		if( Data.x < mLimitArea[0].x )
		{
			Data.x = mLimitArea[0].x;
		}
		if( Data.x > mLimitArea[1].x )
		{
			Data.x = mLimitArea[1].x;
		}

		if( Data.y < mLimitArea[0].y )
		{
			Data.y = mLimitArea[0].y;
		}
		if( Data.y > mLimitArea[1].y )
		{
			Data.y = mLimitArea[1].y;
		}

		if( Data.z < mLimitArea[0].z )
		{
			Data.z = mLimitArea[0].z;
		}
		if( Data.z > mLimitArea[1].z )
		{
			Data.z = mLimitArea[1].z;
		}
		return Data;
	}

	/// <summary>
	/// Places the marker on cell index and picks its scale. Cells 1, 4 and 7 get X 1.58 and the
	/// rest 1.5; cells 3, 4 and 5 get Y 1.42 and the rest 1.4. Cell 4 therefore gets both larger
	/// values and cell 0 neither. index is not range-checked and must be 0..8.
	/// </summary>
	public void UpdateTargetFloor( int index )
	{
		mTargetFloor.transform.localPosition = mTargetPosAy[index];

		if( index == 1 || index == 4 || index == 7 )
		{
			mTargetFlooatImage.transform.SetLocalScaleX( mTargetFloorScaleX[1] );
		}
		else
		{
			mTargetFlooatImage.transform.SetLocalScaleX( mTargetFloorScaleX[0] );
		}

		if( index == 3 || index == 4 || index == 5 )
		{
			mTargetFlooatImage.transform.SetLocalScaleY( mTargetFloorScaleY[1] );
		}
		else
		{
			mTargetFlooatImage.transform.SetLocalScaleY( mTargetFloorScaleY[0] );
		}
	}

	/// <summary>
	/// Compares with activeInHierarchy before calling SetActive, so repeating the current state
	/// does nothing. If a parent is inactive the object reads as inactive, and SetActive(true) is
	/// still issued.
	/// </summary>
	public void SetTargetFloorActive( bool isShow )
	{
		if( mTargetFloor.activeInHierarchy != isShow )
		{
			mTargetFloor.SetActive( isShow );
		}
	}


	/// <summary>
	/// 檢查隊型個人(是否有重複者)
	/// </summary>
	/// <param name="manIdx"></param>
	/// <param name="checkSelf">是否檢查自己</param>
	/// <param name="team"></param>
	/// <returns>為true則重複</returns>
	public bool CheckGroup( byte manIdx, byte team, bool checkSelf )
	{
		bool IsFind = false;
		// An invalid manIdx returns false, which reads as "no duplicate" rather than as an error.
		if( GCheck.CheckManIdx( manIdx ) == false )
		{
			return IsFind;
		}
		sSaveMan warrior = Singleton<GPlayerData>.Inst.GetWarrior( manIdx );
		sWarriorType type = Singleton<GData>.Inst.GetWarriorData( warrior.ID );
		sBattlePosAy posAy = GetFormation( team );
		// Compares the Group of manIdx's warrior type with each occupied slot of the local team
		// copy; the first shared Group returns true.
		for( int i = 0; i < posAy.batMan.Length; i++ )
		{
			// With checkSelf false, the slot holding manIdx itself is skipped so a warrior already
			// in the team does not clash with itself. ProcessFormation passes false because the
			// dragged warrior is already placed; SetNewFormation passes true because the new
			// warrior is not.
			if( checkSelf == false && posAy.batMan[i].WIdx == manIdx )
			{
				continue;
			}
			if( GCheck.CheckManIdx( posAy.batMan[i].WIdx ) == false )
			{
				continue;
			}
			sSaveMan tempWarrior = Singleton<GPlayerData>.Inst.GetWarrior( posAy.batMan[i].WIdx );
			sWarriorType tempType = Singleton<GData>.Inst.GetWarriorData( tempWarrior.ID );
			if( type.Group == tempType.Group )
			{
				return true;
			}
		}
		return IsFind;
	}

	/// <summary>
	/// Linear search of the local copy of team for manIdx, returning true on the first match.
	/// Passing byte.MaxValue matches any empty slot.
	/// </summary>
	public bool CheckWIdx( byte manIdx, byte team )
	{
		bool IsFind = false;
		sBattlePosAy posAy = GetFormation( team );
		for( int i = 0; i < posAy.batMan.Length; i++ )
		{
			if( posAy.batMan[i].WIdx == manIdx )
			{
				return true;
			}
		}
		return IsFind;
	}

	/// <summary>
	/// 使用輸入的posAy去比對WarType是否存在team中
	/// </summary>
	/// <param name="ID"></param>
	/// <param name="team"></param>
	/// <param name="posAy"></param>
	/// <returns></returns>
	public bool CheckGroupInTeam( ushort ID, byte team, sBattlePosAy posAy )
	{
		bool IsFind = false;
		// A posAy whose batMan is null (a default struct) means the stored formation of team from
		// GPlayerData is used instead of the caller's copy.
		if( posAy.batMan == null )
		{
			posAy = Singleton<GPlayerData>.Inst.GetFormation( team );
		}
		sWarriorType type = Singleton<GData>.Inst.GetWarriorData( ID );
		sWarriorType tempType;
		// An ID that resolves to no warrior type (type ID 0) is reported as not present.
		if( type.ID == 0 )
		{
			return false;
		}
		// Checks the slots of posAy, then each filled support box (WarIdx not byte.MaxValue); a
		// Group shared with either returns true. AutoFormation uses this to keep one warrior per
		// Group.
		for( int i = 0; i < posAy.batMan.Length; i++ )
		{
			tempType = Singleton<GData>.Inst.GetWarriorData( Singleton<GPlayerData>.Inst.GetWarrior( posAy.batMan[i].WIdx ).ID );
			if( type.Group == tempType.Group )
			{
				return true;
			}
		}
		for( int i = 0; i < mSupportBox.Length; i++ )
		{
			if( mSupportBox[i].WarIdx == byte.MaxValue )
			{
				continue;
			}
			tempType = Singleton<GData>.Inst.GetWarriorData( Singleton<GPlayerData>.Inst.GetWarrior( mSupportBox[i].WarIdx ).ID );
			if( type.Group == tempType.Group )
			{
				return true;
			}
		}
		return IsFind;
	}

	/// <summary>
	/// Same search as CheckGroupInTeam, but it matches the exact warrior type ID instead of its
	/// Group, so two different warriors of one Group do not match here.
	/// </summary>
	public bool CheckWarIDInTeam( ushort ID, byte team, sBattlePosAy posAy )
	{
		bool IsFind = false;
		if( posAy.batMan == null )
		{
			posAy = Singleton<GPlayerData>.Inst.GetFormation( team );
		}
		sWarriorType type = Singleton<GData>.Inst.GetWarriorData( ID );
		sWarriorType tempType;
		if( type.ID == 0 )
		{
			return false;
		}
		for( int i = 0; i < posAy.batMan.Length; i++ )
		{
			tempType = Singleton<GData>.Inst.GetWarriorData( Singleton<GPlayerData>.Inst.GetWarrior( posAy.batMan[i].WIdx ).ID );
			if( type.ID == tempType.ID )
			{
				return true;
			}
		}
		for( int i = 0; i < mSupportBox.Length; i++ )
		{
			if( mSupportBox[i].WarIdx == byte.MaxValue )
			{
				continue;
			}
			tempType = Singleton<GData>.Inst.GetWarriorData( Singleton<GPlayerData>.Inst.GetWarrior( mSupportBox[i].WarIdx ).ID );
			if( type.ID == tempType.ID )
			{
				return true;
			}
		}
		return IsFind;
	}

	/// <summary>
	/// 是否重複出陣
	/// </summary>
	public bool CheckWarIDInTeam( ushort warID, byte team )
	{
		bool IsFind = false;
		sSaveMan man;
		// Reads the stored formation from GPlayerData rather than mFormation, so local edits that
		// have not been written back are not seen. CheckWarIDInTeamTemp is the variant for the
		// local copy.
		sBattlePosAy tFormation = Singleton<GPlayerData>.Inst.GetFormation( team );
		for( int i = 0; i < tFormation.batMan.Length; i++ )
		{
			if( tFormation.batMan[i].WIdx == byte.MaxValue )
			{
				continue;
			}
			man = Singleton<GPlayerData>.Inst.GetWarrior( tFormation.batMan[i].WIdx );
			if( man.ID == warID )
			{
				return true;
			}
		}
		return IsFind;
	}

	/// <summary>
	/// 是否重複出陣
	/// </summary>
	public bool CheckWarIDInTeamTemp( ushort warID, byte team )
	{
		bool IsFind = false;
		sSaveMan man;
		// Indexes mFormation directly, so InitFormation must have run and team must be below
		// GConst.Num_BattlePosAy.
		sBattlePosAy tFormation = mFormation[team];
		for( int i = 0; i < tFormation.batMan.Length; i++ )
		{
			if( tFormation.batMan[i].WIdx == byte.MaxValue )
			{
				continue;
			}
			man = Singleton<GPlayerData>.Inst.GetWarrior( tFormation.batMan[i].WIdx );
			if( man.ID == warID )
			{
				return true;
			}
		}
		return IsFind;
	}

	/// <summary>
	/// Like CheckWarIDInTeam on the stored formation, but it hands back the matching sSaveMan. When
	/// nothing matches, man is a default sSaveMan, so the out parameter is assigned on both paths.
	/// </summary>
	public bool TryGetWarIDInTeam( ushort warID, byte team, out sSaveMan man )
	{
		sBattlePosAy tFormation = Singleton<GPlayerData>.Inst.GetFormation( team );
		for( int i = 0; i < tFormation.batMan.Length; i++ )
		{
			if( tFormation.batMan[i].WIdx == byte.MaxValue )
			{
				continue;
			}
			man = Singleton<GPlayerData>.Inst.GetWarrior( tFormation.batMan[i].WIdx );
			if( man.ID == warID )
			{
				return true;
			}
		}
		man = new sSaveMan();
		return false;
	}

	/// <summary>
	/// 是否單品出陣(武將同名詞IDList)
	/// </summary>
	public bool CheckOnlyGroupInTeam( ushort groupID, byte team )
	{
		// Tests a Group ID directly against the stored formation of team; support boxes are not
		// checked.
		bool IsFind = false;
		sBattlePosAy posAy = Singleton<GPlayerData>.Inst.GetFormation( team );
		sWarriorType tempType;
		for( int i = 0; i < posAy.batMan.Length; i++ )
		{
			tempType = Singleton<GData>.Inst.GetWarriorData( Singleton<GPlayerData>.Inst.GetWarrior( posAy.batMan[i].WIdx ).ID );
			if( groupID == tempType.Group )
			{
				return true;
			}
		}
		return IsFind;
	}

	/// <summary>
	/// 取得武將國家數量
	/// </summary>
	public int GetNationCount( byte team, byte nation, sBattlePosAy posAy )
	{
		// Counts slots whose warrior's Nation equals nation. Slots with WIdx byte.MaxValue or WIdx
		// 0 are both skipped.
		if( posAy.batMan == null )
		{
			posAy = Singleton<GPlayerData>.Inst.GetFormation( team );
		}
		int count = 0;
		for( int i = 0; i < posAy.batMan.Length; i++ )
		{
			if( posAy.batMan[i].WIdx == byte.MaxValue || posAy.batMan[i].WIdx == 0 )
			{
				continue;
			}
			sSaveMan man = Singleton<GPlayerData>.Inst.GetWarrior( posAy.batMan[i].WIdx );
			if( Singleton<GData>.Inst.GetWarriorData( man.ID ).Nation == nation )
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// 取得武將兵種數量
	/// </summary>
	public int GetArmCount( byte team, byte arm, sBattlePosAy posAy )
	{
		if( posAy.batMan == null )
		{
			posAy = Singleton<GPlayerData>.Inst.GetFormation( team );
		}
		int count = 0;
		for( int i = 0; i < posAy.batMan.Length; i++ )
		{
			if( posAy.batMan[i].WIdx == byte.MaxValue || posAy.batMan[i].WIdx == 0 )
			{
				continue;
			}
			// Slot 0 can add two to the count: one when the player's own Arms equals arm, and one
			// more when that slot's warrior type matches. For example, if slot 0 and two other
			// slots are all of arm 3 and the player is also arm 3, the result is 4.
			if( i == 0 && Singleton<GPlayerData>.Inst.Arms == arm )
			{
				count++;
			}
			sSaveMan man = Singleton<GPlayerData>.Inst.GetWarrior( posAy.batMan[i].WIdx );
			if( Singleton<GData>.Inst.GetWarriorData( man.ID ).Arms == arm )
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Searches only the posAy passed in. Unlike the other checks it never falls back to stored
	/// data, so batMan must not be null.
	/// </summary>
	public bool CheckIsInNowTeam( byte wIdx, sBattlePosAy posAy )
	{
		bool IsFind = false;
		for( int i = 0; i < posAy.batMan.Length; i++ )
		{
			if( posAy.batMan[i].WIdx == wIdx )
			{
				IsFind = true;
				break;
			}
		}
		return IsFind;
	}

	/// <summary>
	/// 初始化陣型資料
	/// </summary>
	public void InitFormation()
	{
		// Rebuilds the local working copy for every team from GPlayerData, slot by slot. It also
		// clears each team's send flag, which discards edits that were not sent.
		mFormation = new sBattlePosAy[GConst.Num_BattlePosAy];
		for( byte i = 0; i < GConst.Num_BattlePosAy; i++ )
		{
			mFormation[i].batMan = new sBattlePosMan[GConst.Num_BattleFormation];
			for( byte j = 0; j < mFormation[i].batMan.Length; j++ )
			{
				mFormation[i].batMan[j] = new sBattlePosMan();
				mFormation[i].batMan[j] = Singleton<GPlayerData>.Inst.GetBattleFormation( i, j );
			}
			mSendFormationFlag[i] = false;
		}
		// The order matters: Use values are copied once batMan exists, colliders are refreshed
		// from the new copy, and mTeam is taken last from the stored current team.
		ResetFormationTempUse();
		ReNewWarriorCollider();
		InitTeam();
	}

	/// <summary>
	/// Copies only each team's Use (the bag slot of the applied item) from GPlayerData and leaves
	/// batMan edits in place.
	/// </summary>
	public void ResetFormationTempUse()
	{
		for( byte i = 0; i < GConst.Num_BattlePosAy; i++ )
		{
			mFormation[i].Use = Singleton<GPlayerData>.Inst.GetFormationUse( i );
		}
	}

	public void ResetFormationTempUse( byte team )
	{
		mFormation[team].Use = Singleton<GPlayerData>.Inst.GetFormationUse( team );
	}

	/// <summary>
	/// Sets the working team to the stored current team. CheckChangeTeam and SendFormation compare
	/// the two to decide whether a team switch must be sent.
	/// </summary>
	public void InitTeam()
	{
		mTeam = Singleton<GPlayerData>.Inst.GetNowTeam();
	}

	/// <summary>
	/// Handles a drag inside the team grid. num1 is the slot whose TeamPos is nowDragIdx and num2
	/// any occupied slot at targetPosIdx; with no warrior under the drag the result is false. An
	/// empty target becomes a move (k = 1, only num1's TeamPos changes) and an occupied one a swap
	/// of the two TeamPos values (k = 3). For example, dragging from cell 2 to an empty cell 6
	/// moves that slot to cell 6.
	/// </summary>
	public bool ProcessFormation( int nowDragIdx, int targetPosIdx, int team )
	{
		if( nowDragIdx == targetPosIdx )
		{
			return false;
		}
		sBattlePosAy tFormation = GetFormation( ( byte )team );
		int num1 = -1;  //目前拉的
		int num2 = -1;  //目地
		//格子數
		for( int i = 0; i < tFormation.batMan.Length; i++ )
		{
			if( tFormation.batMan[i].TeamPos == nowDragIdx && tFormation.batMan[i].WIdx != byte.MaxValue )
			{
				num1 = i;
			}

			if( tFormation.batMan[i].TeamPos == targetPosIdx && tFormation.batMan[i].WIdx != byte.MaxValue )
			{
				num2 = i;
			}
		}
		if( num1 == -1 )
		{
			return false;
		}
		//1.只有移動 2.沒有陷阱移動 3.兩格交換
		byte k = 0;
		if( num2 == -1 )
		{
			k = 1;
		}
		else
		{
			k = 3;
		}

		// Group check of the dragged warrior against the rest of the team, skipping itself. A
		// clash stops the drag before anything changes.
		if( true == CheckGroup( tFormation.batMan[num1].WIdx, ( byte )team, false ) )
		{
			return false;
		}

		switch( k )
		{
		case 1:
			SendSetFormationMsg( ( byte )team, ( byte )num1, ( byte )targetPosIdx, tFormation.batMan[num1].WIdx );
			break;
		case 3:
			SendChangePosManMsg( ( byte )team, ( byte )num1, ( byte )num2, 2 );
			break;
		default:
			return false;
		}
		// The two cells are kept for ChangeFormationSucessResetModel, which moves or swaps the
		// models between them when the change is confirmed.
		mNowDragPos = ( byte )nowDragIdx;
		mTargetPos = ( byte )targetPosIdx;

		return true;
	}

	/// <summary>
	/// Party-layout version of ProcessFormation. It edits mPartyFormatoin in place, treats WarID 0
	/// as an empty entry and sends nothing; mChangeFormationKind is set here directly rather than
	/// in a send helper.
	/// </summary>
	public bool ProcessPartyFormation( int nowDragIdx, int targetPosIdx, int team )
	{
		if( nowDragIdx == targetPosIdx )
		{
			return false;
		}
		int num1 = -1;  //目前拉的
		int num2 = -1;  //目地
		//格子數
		for( int i = 0; i < mPartyFormatoin.Length; i++ )
		{
			if( mPartyFormatoin[i].Pos == nowDragIdx && mPartyFormatoin[i].WarID != 0 )
			{
				num1 = i;
			}
			if( mPartyFormatoin[i].Pos == targetPosIdx && mPartyFormatoin[i].WarID != 0 )
			{
				num2 = i;
			}
		}
		if( num1 == -1 )
		{
			return false;
		}

		// Reads mFormationUI directly, so the FormationUI property must have been read before. A
		// drop onto a cell whose member SearchWarriorOnlineByPos reports as Online is refused.
		if( mFormationUI.mTeamPartyUI.SearchWarriorOnlineByPos( ( byte )targetPosIdx ) == ( byte )GameSDK.Response.PartyGainHistoryInfo.MemberState.Online )
		{
			return false;
		}

		byte k = 0;
		if( num2 == -1 )
		{
			k = 1;
		}
		else
		{
			k = 3;
		}

		switch( k )
		{
		case 1:
			mPartyFormatoin[num1].Pos = ( byte )targetPosIdx;
			mChangeFormationKind = ( byte )FormationKind.Move;
			ReNewWarriorCollider();
			break;
		case 3:
			// Swapping Pos values keeps each member in its own entry and only exchanges their
			// cells.
			byte Temp = mPartyFormatoin[num1].Pos;
			mPartyFormatoin[num1].Pos = mPartyFormatoin[num2].Pos;
			mPartyFormatoin[num2].Pos = Temp;
			mChangeFormationKind = ( byte )FormationKind.Change;
			ReNewWarriorCollider();
			break;
		default:
			return false;
		}
		mNowDragPos = ( byte )nowDragIdx;
		mTargetPos = ( byte )targetPosIdx;

		return true;
	}

	/// <summary>
	/// Adds a warrior to the first empty slot of the working team at the first free cell. The
	/// checks run in order, and each failure shows its own text and stops: unknown warrior, already
	/// in the team, Group clash, State above 1. An invalid index returns silently.
	/// </summary>
	public void SetNewFormation( byte manIdx )
	{
		sSaveMan man = Singleton<GPlayerData>.Inst.GetWarrior( manIdx );
		if( man.ID == 0 )
		{
			Singleton<GMessage>.Inst.ShowMessage( EMessageType.Word, GText.Get( 21604 ) );
			return;
		}
		if( true == CheckWIdx( manIdx, mTeam ) )
		{
			Singleton<GMessage>.Inst.ShowMessage( EMessageType.Word, GText.Get( 21605 ) );
			return;
		}
		if( true == CheckGroup( manIdx, mTeam, true ) )
		{
			Singleton<GMessage>.Inst.ShowMessage( EMessageType.Word, GText.Get( 21606 ) );
			return;
		}
		if( man.State > 1 )
		{
			Singleton<GMessage>.Inst.ShowMessage( EMessageType.Word, GText.Get( 21317 ) );
			return;
		}
		if( GCheck.CheckManIdx( manIdx ) == false )
		{
			return;
		}
		if( manIdx == byte.MaxValue )
		{
			return;
		}

		// num1 is the first slot with WIdx byte.MaxValue, and num2 the lowest of cells 0..8 that
		// no slot's TeamPos uses. If either is -1, the team or the grid is full and nothing
		// changes.
		int num1 = GetFormationNullSlot();
		int num2 = GetFormationNullPos();
		if( num2 == -1 )
		{
			return;
		}
		if( num1 == -1 )
		{
			return;
		}
		SendSetNewFormation( mTeam, manIdx, num1, num2 );
		// Returns to the previous UI page, then FormationChangeShow recomputes stats for the
		// edited team.
		MonoSingleton<UGUIManager>.Inst.LastPage();

		FormationChangeShow();
	}

	/// <summary>
	/// Replaces the warrior in the slot at the UI's current drag cell (FormationUI.NowDragIndex)
	/// with manIdx. If manIdx is already in the team, the two slots swap warriors. Otherwise the
	/// new warrior is placed in that slot, but only if no other occupied slot shares its Group.
	/// </summary>
	public void SetChangeFormation( byte manIdx )
	{
		sSaveMan man = Singleton<GPlayerData>.Inst.GetWarrior( manIdx );
		byte changeSlotIdx = byte.MaxValue;
		bool isInTeam = false;
		byte theSameInTeamSlot = byte.MaxValue;
		for( byte i = 0; i < mFormation[mTeam].batMan.Length; i++ )
		{
			if( mFormation[mTeam].batMan[i].WIdx == byte.MaxValue )
			{
				continue;
			}
			if( mFormation[mTeam].batMan[i].WIdx == manIdx )
			{
				isInTeam = true;
				theSameInTeamSlot = i;
			}
			// The slot at the drag cell is left out of the Group check, since its warrior is the
			// one being replaced.
			if( mFormation[mTeam].batMan[i].TeamPos == FormationUI.NowDragIndex )
			{
				changeSlotIdx = i;
			}
			else
			{
				sWarriorType tempType = Singleton<GData>.Inst.GetWarriorData( Singleton<GPlayerData>.Inst.GetWarrior( mFormation[mTeam].batMan[i].WIdx ).ID );
				sWarriorType requestType = Singleton<GData>.Inst.GetWarriorData( Singleton<GPlayerData>.Inst.GetWarrior( manIdx ).ID );
				// Once manIdx has been found in the team, later slots are not Group-checked,
				// because the outcome is a swap within the team.
				if( false == isInTeam )
				{
					if( tempType.Group == requestType.Group )
					{
						Singleton<GMessage>.Inst.ShowMessage( EMessageType.Word, GText.Get( 980084 ) );
						return;
					}
				}
			}
		}
		// With no occupied slot at the drag cell there is nothing to replace, so nothing changes.
		if( changeSlotIdx == byte.MaxValue )
		{
			return;
		}
		if( true == isInTeam )
		{
			if( theSameInTeamSlot != byte.MaxValue )
			{
				// kind 1 swaps the WIdx values of the two slots and leaves each slot's cell in
				// place.
				SendChangePosManMsg( mTeam, changeSlotIdx, theSameInTeamSlot, 1 );
			}
		}
		else
		{
			SendChangeFormation( mTeam, manIdx, changeSlotIdx );
		}
		MonoSingleton<UGUIManager>.Inst.LastPage();

		FormationChangeShow();
	}

	public void UpdateModel()
	{
		FormationUI.UpdateModel();
	}

	/// <summary>
	/// Replays the pending change on the render-texture models using the cells stored by
	/// ProcessFormation or ProcessPartyFormation. Move shifts the model from mNowDragPos to
	/// mTargetPos, Change swaps the two, PartyCannotMove rebuilds all models, and Add does nothing.
	/// The kind is then reset to 0.
	/// </summary>
	void ChangeFormationSucessResetModel()
	{
		switch( ( FormationKind )mChangeFormationKind )
		{
		case FormationKind.Move:	//只有移動
			RenderTextureManager.SetInfoPos( mNowDragPos, mTargetPos );
			break;
		case FormationKind.Add:
			break;
		case FormationKind.Change:	//換位置
			RenderTextureManager.ChangeInfoPos( mNowDragPos, mTargetPos );
			break;
		case FormationKind.PartyCannotMove:	//更换不可修改位置
			UpdateModel();
			break;
		}
		mChangeFormationKind = 0;
		// Stats are recomputed only while the page shows the Formation or Support state;
		// mFormationUI must already be set.
		if( mFormationUI.mUIState == UI013_Formation.UIState.Formation || mFormationUI.mUIState == UI013_Formation.UIState.Support )
		{
			FormationChangeShow();
		}
	}

	/// <summary>
	/// Writes the local copy of team into GPlayerData. Until this is called, the stored data and
	/// mFormation can differ, which is the difference between CheckWarIDInTeam and
	/// CheckWarIDInTeamTemp.
	/// </summary>
	public void SetFormationSucess( byte team )
	{
		Singleton<GPlayerData>.Inst.SetFormation( team, mFormation[team] );
	}


	/// <summary>
	/// True when slot index holds different warriors in the two formations; both must have at least
	/// index + 1 slots.
	/// </summary>
	bool CheckChangeMan( sBattlePosAy pos1, sBattlePosAy pos2, int index )
	{
		return pos1.batMan[index].WIdx != pos2.batMan[index].WIdx;
	}

	/// <summary>
	/// Takes the slot's model from the warrior type's EvoModule, indexed by evolution level minus
	/// one, so Lv 1 uses entry 0. An out-of-range or empty slot gives 0.
	/// </summary>
	ushort GetModelID( sBattlePosAy posAy, int posAyIndex )
	{
		sSaveMan man;
		sWarriorType type;
		ushort modelID = 0;
		if( posAy.batMan.Length > posAyIndex )
		{
			if( posAy.batMan[posAyIndex].WIdx == byte.MaxValue )
			{
				return modelID;
			}
			man = Singleton<GPlayerData>.Inst.GetWarrior( posAy.batMan[posAyIndex].WIdx );
			type = Singleton<GData>.Inst.GetWarriorData( man.ID );
			modelID = type.EvoModule[man.EvoLevel.Lv - 1];
		}
		return modelID;
	}

	/// <summary>
	/// True while the working team differs from the stored current team, that is, while a team
	/// switch is pending.
	/// </summary>
	public bool CheckChangeTeam()
	{
		return Singleton<GPlayerData>.Inst.GetNowTeam() != mTeam;
	}

	public void UpdatePlayerTeamData()
	{
		Singleton<GPlayerData>.Inst.SetNowTeam( mTeam );
	}

	/// <summary>
	/// First slot index of the working team whose WIdx is byte.MaxValue, or -1 when every slot is
	/// filled.
	/// </summary>
	int GetFormationNullSlot()
	{
		int num = -1;
		for( byte i = 0; i < GConst.Num_BattleFormation; i++ )
		{
			if( GetBattleFormation( mTeam, i ).WIdx == byte.MaxValue )
			{
				num = i;
				break;
			}
		}
		return num;
	}

	/// <summary>
	/// Lowest grid cell 0..8 that no slot's TeamPos uses; for example, TeamPos values {0, 1, 3,
	/// 255} give 2, and -1 means all nine cells are taken. Slots are checked whatever their WIdx,
	/// so an empty slot that still has a TeamPos blocks that cell.
	/// </summary>
	int GetFormationNullPos()
	{
		int num = -1;
		sBattlePosAy posAy = GetFormation( mTeam );
		for( int i = 0; i < 9; i++ )
		{
			bool isFind = false;
			for( int j = 0; j < posAy.batMan.Length; j++ )
			{
				if( posAy.batMan[j].TeamPos == i )
				{
					isFind = true;
				}
			}
			if( false == isFind )
			{
				num = i;
				break;
			}
		}
		return num;
	}

	public byte GetNowTeampTeam()
	{
		return mTeam;
	}

	public void ChangeFormationSucess()
	{
		ChangeFormationSucessResetModel();
	}

	/// <summary>
	/// Only edits the local copy and marks the team for the next SendFormation. kind 1 swaps the
	/// warriors of the two slots when both WIdx are non-zero; any other kind, or a zero WIdx, swaps
	/// their cells instead. For example, slots (WIdx 4, cell 2) and (WIdx 7, cell 5) become (7, 2)
	/// and (4, 5) with kind 1, but (4, 5) and (7, 2) with kind 2.
	/// </summary>
	void SendChangePosManMsg( byte team, byte idx1, byte idx2, byte kind )
	{
		//kind
		//1.idx1 與 idx2人物交換
		//2.idx1 與 idx2 位置交換
		byte TempPosNum = 0;
		if( mFormation[team].batMan[idx1].WIdx != 0 && mFormation[team].batMan[idx2].WIdx != 0 && kind == 1 )
		{
			TempPosNum = mFormation[team].batMan[idx1].WIdx;
			mFormation[team].batMan[idx1].WIdx = mFormation[team].batMan[idx2].WIdx;
			mFormation[team].batMan[idx2].WIdx = TempPosNum;

		}
		else
		{
			TempPosNum = mFormation[team].batMan[idx1].TeamPos;
			mFormation[team].batMan[idx1].TeamPos = mFormation[team].batMan[idx2].TeamPos;
			mFormation[team].batMan[idx2].TeamPos = TempPosNum;

		}

		// Both branches record Change for ChangeFormationSucessResetModel.
		mChangeFormationKind = ( byte )FormationKind.Change;
		SetTeamFlag( team );
		ReNewWarriorCollider();
	}

	/// <summary>
	/// Moves slot num to targetPos only if it still holds manIdx. Otherwise nothing changes and no
	/// flag is set, though ProcessFormation still returns true.
	/// </summary>
	void SendSetFormationMsg( byte team, byte num, byte targetPos, byte manIdx )
	{
		if( mFormation[team].batMan[num].WIdx == manIdx )
		{
			mFormation[team].batMan[num].TeamPos = targetPos;
			mChangeFormationKind = ( byte )FormationKind.Move;
			SetTeamFlag( team );
			ReNewWarriorCollider();
		}
	}

	/// <summary>
	/// Fills slot num with manIdx at cell pos; mChangeFormationKind is left as it was.
	/// </summary>
	void SendSetNewFormation( byte team, byte manIdx, int num, int pos )
	{
		mFormation[team].batMan[num].WIdx = manIdx;
		mFormation[team].batMan[num].TeamPos = ( byte )pos;
		SetTeamFlag( team );
		ReNewWarriorCollider();
	}

	/// <summary>
	/// Replaces only the warrior; the slot keeps its cell and stays occupied, so the colliders do
	/// not need refreshing.
	/// </summary>
	void SendChangeFormation( byte team, byte manIdx, int num )
	{
		mFormation[team].batMan[num].WIdx = manIdx;
		SetTeamFlag( team );
	}

	/// <summary>
	/// Rebuilds which of the nine cell colliders accept input: all are disabled, then each filled
	/// slot enables the collider at its cell. Nothing happens until mFormationUI has been cached.
	/// mWarriorCollider must hold at least nine entries, and every TeamPos or Pos used must be in
	/// 0..8.
	/// </summary>
	public void ReNewWarriorCollider()
	{
		if( mFormationUI != null )
		{
			for( int i = 0; i < 9; i++ )
			{
				mFormationUI.mWarriorCollider[i].enabled = false;
			}
			for( int i = 0; i < GConst.Num_BattleFormation; i++ )
			{
				// The Formation state reads the local team copy. Every other state reads the party
				// layout, where WarID 0 marks an empty slot.
				if( FormationUI.mUIState == UI013_Formation.UIState.Formation )
				{
					if( mFormation[mTeam].batMan[i].WIdx != byte.MaxValue )
					{
						mFormationUI.mWarriorCollider[mFormation[mTeam].batMan[i].TeamPos].enabled = true;
					}
				}
				else
				{
					if( mPartyFormatoin[i].WarID != 0 )
					{
						mFormationUI.mWarriorCollider[mPartyFormatoin[i].Pos].enabled = true;
					}
				}
			}
		}
	}

	void SetTeamFlag( byte team )
	{
		mSendFormationFlag[team] = true;
	}

	//檢查是否雙發封包
	bool mIsDoubleSendFlag = false;
	/// <summary>
	/// True after a SendFormation that sent a team switch while at least one formation was flagged.
	/// It stays set until ResetDoubleSendFlag is called.
	/// </summary>
	public bool CheckDoubleSend()
	{
		return mIsDoubleSendFlag;
	}

	/// <summary>
	/// 流程描述:有其他改變時先記錄設定的陣型(剛好是0)先送 讓封包原子性
	/// 其他有改變
	/// </summary>
	public void ResetDoubleSendFlag()
	{
		mIsDoubleSendFlag = false;
	}

	/// <summary>
	/// While the page is cached in any state other than Formation, nothing is sent. A changed
	/// working team goes out first through SendTeam, then each flagged team's formation, clearing
	/// its flag. Returns whether anything was sent. For example, a switched team plus edits to
	/// teams 0 and 1 give one team message and two formation messages, mSendMsgCount 2 and the
	/// double-send flag set.
	/// </summary>
	public bool SendFormation()
	{
		bool IsSend = false;
		if( mFormationUI != null && mFormationUI.mUIState != UI013_Formation.UIState.Formation )
		{
			return false;
		}
		// The double-send flag is raised only when a team switch and a formation edit go out
		// together, and it is never cleared here.
		if( mTeam != Singleton<GPlayerData>.Inst.GetNowTeam() )
		{
			for( int i = 0; i < GConst.Num_BattlePosAy; i++ )
			{
				if( mSendFormationFlag[i] == true )
				{
					mIsDoubleSendFlag = true;
					break;
				}
			}
		}
		if( mTeam != Singleton<GPlayerData>.Inst.GetNowTeam() )
		{
			SendTeam();
			IsSend = true;
		}
		byte count = 0;
		for( int i = 0; i < GConst.Num_BattlePosAy; i++ )
		{
			if( mSendFormationFlag[i] == true )
			{
				SendFormation( ( byte )i );
				mSendFormationFlag[i] = false;
				count++;
				IsSend = true;
			}
		}
		// The count is overwritten rather than added to, so a second call before all replies
		// arrive restarts it.
		mSendMsgCount = count;
		return IsSend;
	}

	public int mSendMsgCount = 0;

	/// <summary>
	/// 是否送完所有陣型
	/// </summary>
	/// <returns>true為送完陣型</returns>
	public bool DelSendForMsgCount()
	{
		// Counts one reply down and returns true once the count reaches zero. It clamps at 0, so
		// extra calls keep returning true.
		mSendMsgCount--;
		if( mSendMsgCount <= 0 )
		{
			mSendMsgCount = 0;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Pushes the team byte and then the whole sBattlePosAy into TPacket before SendMsg; the
	/// receiving side must read them in the same order.
	/// </summary>
	void SendFormation( byte team )
	{
		TPacket.PushByte( team );
		TPacket.PushType<sBattlePosAy>( mFormation[team] );
		GSocket.SendMsg( ( int )OpCode.Player, ( int )PlayerOp.Formation );
	}

	/// <summary>
	/// Changes only the working team; nothing is sent until SendFormation sees that it differs from
	/// the stored current team.
	/// </summary>
	public void SetTeam( byte team )
	{
		mTeam = team;
	}

	void SendTeam()
	{
		TPacket.PushByte( mTeam );
		GSocket.SendMsg( ( int )OpCode.Player, ( int )PlayerOp.ChangeTeam );
	}

	/// <summary>
	/// 手動排陣UI
	/// </summary>
	UI029_FormationList mForListUI;
	public UI029_FormationList ForListUI
	{
		get
		{
			if( mForListUI == null )
			{
				mForListUI = MonoSingleton<UGUIManager>.Inst.GetUIComponent( ( int )Page.Formation_List ) as UI029_FormationList;
			}
			return mForListUI;
		}
	}

	/// <summary>
	/// 目前陣型使用道具的背包位子
	/// </summary>
	public int NowUseIdx
	{
		// Bag slot of the item applied to the working team, read from the local copy; elsewhere in
		// the class -1 means no item.
		get { return mFormation[mTeam].Use; }
	}

	/// <summary>
	/// 目前要使用的音樂道具的背包位子
	/// </summary>
	ushort mUseBagIdxTemp = 0;

	/// <summary>
	/// 音樂陣型List
	/// </summary>
	private List<FormationListUnit> mFormationItemList = null;

	/// <summary>
	/// 更新音樂陣型List
	/// </summary>
	public void UpdateFormationList()
	{
		// Rebuilds the list from scratch with one entry per bag slot whose item type Kind is
		// Formation, in bag order. Empty slots and unknown item types are skipped. Each entry gets
		// an empty SortElement for SetSort to fill.
		mFormationItemList = new List<FormationListUnit>();
		for( ushort i = 0; i < Singleton<GPlayerData>.Inst.GetBagItemAy.Length; i++ )
		{
			sSaveItem item = Singleton<GPlayerData>.Inst.GetBagItem( i );
			if( item.ID == 0 )
			{
				continue;
			}

			sItemType type = Singleton<GData>.Inst.GetItemType( item.ID );
			if( type.ID == 0 )
			{
				continue;
			}

			if( type.Kind == ( byte )ItemKind.Formation )
			{
				FormationListUnit unit = new FormationListUnit();

				unit.BagIdx = i;
				unit.Item = item;
				unit.SortElement = new List<SortUnit>();
				mFormationItemList.Add( unit );
			}
		}
	}

	/// <summary>
	/// 經驗道具使用時不應該出現沒圖的陣型道具
	/// </summary>
	public void UpdateSameFormation( ushort ItemID )
	{
		// Same rebuild, but it keeps only bag slots whose item ID equals ItemID and does not check
		// the item type.
		mFormationItemList = new List<FormationListUnit>();
		for( ushort i = 0; i < Singleton<GPlayerData>.Inst.GetBagItemAy.Length; i++ )
		{
			sSaveItem item = Singleton<GPlayerData>.Inst.GetBagItem( i );
			if( item.ID == 0 )
			{
				continue;
			}

			if( item.ID == ItemID )
			{
				FormationListUnit unit = new FormationListUnit();

				unit.BagIdx = i;
				unit.Item = item;
				unit.SortElement = new List<SortUnit>();
				mFormationItemList.Add( unit );
			}
		}
	}

	/// <summary>
	/// 移除音樂陣型List某道具的某數量或輸入idx來轉數量
	/// </summary>
	public void RemovedListOne( int ID, bool isIdx = false )
	{
		// With isIdx false, ID is an item ID and every entry of that item is removed. i is stepped
		// back after each removal so the entry that shifts into position i is still checked.
		if( !isIdx )
		{
			for( int i = 0; i < mFormationItemList.Count; i++ )
			{
				FormationListUnit unit = mFormationItemList[i];
				if( unit.Item.ID == ID )
				{
					mFormationItemList.Remove( mFormationItemList[i] );
					i--;
				}
			}
		}
		else
		{
			// With isIdx true, ID is compared with each entry's BagIdx instead.
			for( int i = 0; i < mFormationItemList.Count; i++ )
			{
				if( mFormationItemList[i].BagIdx == ID )
				{
					mFormationItemList.Remove( mFormationItemList[i] );
				}
			}
		}
	}

	/// <summary>
	/// 移除音樂陣型List的某道具
	/// </summary>
	public void RemovedList( int idx )
	{
		// Removes by position in this list, so idx must be a list index, for example one returned
		// by GetFormationListPos.
		mFormationItemList.RemoveAt( idx );
	}

	/// <summary>
	/// 移除音樂陣型List的某道具
	/// </summary>
	public void RemovedListByBagIdx( ushort idx )
	{
		for( int i = 0; i < mFormationItemList.Count; i++ )
		{
			if( mFormationItemList[i].BagIdx == idx )
			{
				mFormationItemList.RemoveAt( i );
			}
		}
	}

	/// <summary>
	/// 取得音樂陣型List的中某道具的Pos
	/// </summary>
	/// <param name="idx">idx</param>
	public int GetFormationListPos( int idx )
	{
		// Returns 0 both for a match at the first entry and for no match, so the two cases look
		// the same to a caller.
		for( int i = 0; i < mFormationItemList.Count; i++ )
		{
			if( mFormationItemList[i].BagIdx == idx )
			{
				return i;
			}
		}

		return 0;
	}

	/// <summary>
	/// 執行送出設定陣型
	/// </summary>
	/// <param name="idx">音樂陣型List的Index</param>
	public void DoSendSetFormationUse( int idx )
	{
		// Remembers the bag slot in mUseBagIdxTemp for SetFormationUseSucess, then sends the
		// working team and that slot. An idx outside the list gives a default unit, so bag slot 0
		// is sent.
		FormationListUnit unit = GetFormationList( idx );
		mUseBagIdxTemp = unit.BagIdx;
		TPacket.PushByte( mTeam );
		TPacket.PushWord( unit.BagIdx );
		GSocket.SendMsg( ( int )OpCode.Player, ( int )PlayerOp.SetFormationUse );
	}

	/// <summary>
	/// 設定陣型成功
	/// </summary>
	public void SetFormationUseSucess()
	{
		// Applies a use change to stored data. The item previously applied (Use not -1) gets
		// UseIdx byte.MaxValue, the stored formation takes mUseBagIdxTemp as Use, and that item
		// gets UseIdx set to the team. The local Use values are then reloaded, and the UI and
		// stats refreshed.
		sBattlePosAy posAy = Singleton<GPlayerData>.Inst.GetFormation( mTeam );
		sSaveItem item;
		if( posAy.Use != -1 )
		{
			item = Singleton<GPlayerData>.Inst.GetBagItem( ( ushort )posAy.Use );
			item.UseIdx = byte.MaxValue;
			Singleton<GPlayerData>.Inst.SetBagItem( ( ushort )posAy.Use, item );
			Singleton<ItemSys>.Inst.UpdateItemData( item, ( ushort )posAy.Use );
		}
		posAy.Use = mUseBagIdxTemp;
		Singleton<GPlayerData>.Inst.SetFormation( mTeam, posAy );
		item = Singleton<GPlayerData>.Inst.GetBagItem( mUseBagIdxTemp );
		item.UseIdx = mTeam;
		Singleton<GPlayerData>.Inst.SetBagItem( mUseBagIdxTemp, item );
		Singleton<ItemSys>.Inst.UpdateItemData( item, mUseBagIdxTemp );
		ResetFormationTempUse();
		FormationUI.UpdateUI();
		FormationChangeShow();
	}

	/// <summary>
	/// 設置點擊icon的功能
	/// </summary>
	public void DoClickForIcon( int dataNum )
	{
		ForListUI.DoClickForIcon( dataNum );
	}

	/// <summary>
	/// 取得音樂陣型List
	/// </summary>
	public List<FormationListUnit> GetFormationListAry()
	{
		return mFormationItemList;
	}

	/// <summary>
	/// 取得音樂陣型List的某個體
	/// </summary>
	/// <param name="index">音樂陣型List的Idx</param>
	public FormationListUnit GetFormationList( int index )
	{
		// An out-of-range index returns a default unit with BagIdx 0, a default Item and a null
		// SortElement.
		if( index >= 0 && index < mFormationItemList.Count )
		{
			return mFormationItemList[index];
		}
		return new FormationListUnit();
	}

	/// <summary>
	/// 以背包idx取得音樂陣型List的某個體
	/// </summary>
	/// <param name="bagIdx">背包idx</param>
	public FormationListUnit GetFormationListByBagIdx( int bagIdx )
	{
		// The first entry with a matching BagIdx wins. With no match the result is a default unit
		// with BagIdx 0 and a null SortElement.
		FormationListUnit unit = new FormationListUnit();
		for( int i = 0; i < mFormationItemList.Count; i++ )
		{
			if( mFormationItemList[i].BagIdx == bagIdx )
			{
				unit = mFormationItemList[i];
				break;
			}
		}

		return unit;
	}

	/// <summary>
	/// 手動排陣道具暫存
	/// </summary>
	public sSaveItem GetUseFormationTemp()
	{
		return mShowInfoUseTemp;
	}

	/// <summary>
	/// 取得個體數量
	/// </summary>
	/// <returns></returns>
	public int GetFormationListCount()
	{
		return mFormationItemList.Count;
	}

	/// <summary>
	/// 排序目標
	/// </summary>
	public void SetSort()
	{
		// Fills each entry's keys in priority order: ColorLv, AttrAy[0], GrowLv, then item type
		// ID. The first three are descending and the ID ascending, as FormationCompare reads them.
		// Must run after the list is built and before DoSort.
		for( int i = 0; i < mFormationItemList.Count; i++ )
		{
			mFormationItemList[i].SortElement.Clear();
			sItemType itemType = Singleton<GData>.Inst.GetItemType( mFormationItemList[i].Item.ID );
			mFormationItemList[i].SortElement.Add( GetSortUnit( itemType.ColorLv, false ) );
			mFormationItemList[i].SortElement.Add( GetSortUnit( mFormationItemList[i].Item.AttrAy[0], false ) );
			mFormationItemList[i].SortElement.Add( GetSortUnit( mFormationItemList[i].Item.GrowLv, false ) );
			mFormationItemList[i].SortElement.Add( GetSortUnit( itemType.ID, true ) );
		}
	}

	/// <summary>
	/// 開始排序
	/// </summary>
	public void DoSort()
	{
		// List.Sort is not stable, so entries whose keys are all equal may change order from one
		// sort to the next.
		FormationCompare af = new FormationCompare();
		mFormationItemList.Sort( af );
	}

	private SortUnit GetSortUnit( int value, bool isUpSort )
	{
		SortUnit unit = new SortUnit();
		unit.Value = value;
		unit.IsUpSort = isUpSort;
		return unit;
	}
	/// <summary>
	/// One sort key: Value is compared between entries, and IsUpSort true means ascending order.
	/// </summary>
	public struct SortUnit
	{
		public int Value;
		public bool IsUpSort;
	}
	/// <summary>
	/// 比較出item屬性
	/// </summary>
	public class FormationCompare : IComparer<FormationListUnit>
	{
		/// <summary>
		/// 比較物件
		/// </summary>
		public int Compare( FormationListUnit a, FormationListUnit b )
		{
			// Compares keys in order and stops at the first that differs; IsUpSort true sorts
			// ascending and false descending. For example, ColorLv 5 against 3 with IsUpSort false
			// returns -1, so the higher ColorLv comes first. A null SortElement on either side, or
			// all shared keys equal, gives 0.
			int retValue = 0;
			int MinValue = 0;

			if( a.SortElement == null || b.SortElement == null )
			{
				return retValue;
			}

			if( a.SortElement.Count < b.SortElement.Count )
			{
				MinValue = a.SortElement.Count;
			}
			else
			{
				MinValue = b.SortElement.Count;
			}

			for( int i = 0; i < MinValue; i++ )
			{
				bool IsUpSort = true;
				// When the two sides disagree on direction, the key is treated as ascending.
				if( a.SortElement[i].IsUpSort == b.SortElement[i].IsUpSort )
				{
					IsUpSort = a.SortElement[i].IsUpSort;
				}
				if( a.SortElement[i].Value > b.SortElement[i].Value )//如果a大於b
				{
					return IsUpSort ? 1 : -1;
				}
				else if( a.SortElement[i].Value < b.SortElement[i].Value )//如果a小於b
				{
					return IsUpSort ? -1 : 1;
				}
			}
			return retValue;
		}
	}
	/// <summary>
	/// One formation item in the bag: its slot, the item as read when the list was built, and the
	/// keys SetSort fills.
	/// </summary>
	public struct FormationListUnit
	{
		public ushort BagIdx;
		public sSaveItem Item;
		public List<SortUnit> SortElement;
	}

	/// <summary>
	/// Slot index in the local copy of team that holds manIdx, or byte.MaxValue when it is absent.
	/// </summary>
	public byte GetTheSameIdxInTeam( byte team, byte manIdx )
	{
		byte theSameInTeamSlot = byte.MaxValue;
		for( byte i = 0; i < GConst.Num_BattleFormation; i++ )
		{
			if( GetBattleFormation( team, i ).WIdx == manIdx )
			{
				theSameInTeamSlot = i;
				break;
			}
		}
		return theSameInTeamSlot;
	}

	/// <summary>
	/// Before InitFormation, mFormation is null and a new sBattlePosAy(true) is returned, so
	/// changes to that result are not kept. team is not range-checked.
	/// </summary>
	public sBattlePosAy GetFormation( byte team )
	{
		if( mFormation == null )
		{
			return new sBattlePosAy( true );
		}
		return mFormation[team];
	}

	/// <summary>
	/// Returns the array itself, so a caller that changes its entries changes the party layout.
	/// </summary>
	public sPartyPosMan[] GetPartyFormation()
	{
		return mPartyFormatoin;
	}

	/// <summary>
	/// 手動排陣玩家等級暫存
	/// </summary>
	public ushort GetPlayerLvTemp()
	{
		return mShowInfoPlayerLv;
	}

	public void PartyPosManClean()
	{
		for( int i = 0; i < mPartyFormatoin.Length; i++ )
		{
			mPartyFormatoin[i].Clean();
		}
	}

	/// <summary>
	/// A num outside 0..Num_BattleFormation-1 returns a new sBattlePosMan instead of throwing; team
	/// is not checked.
	/// </summary>
	public sBattlePosMan GetBattleFormation( byte team, byte num )
	{
		sBattlePosMan posMan = new sBattlePosMan();

		if( num >= 0 && num < GConst.Num_BattleFormation )
		{
			posMan = mFormation[team].batMan[num];
		}

		return posMan;
	}

	/// <summary>
	/// Total battle point at the last FormationChangeShow or InitManTemp, used as the baseline for
	/// the power change shown.
	/// </summary>
	public uint mOldBattlePoint;
	/// <summary>
	/// Team seen at the last FormationChangeShow. New ties are only announced while the working
	/// team is still that team, so a team switch does not report its ties as new.
	/// </summary>
	public byte mChangeTeaamFlag;
	/// <summary>
	/// Per-slot computed stats of the working team, sized to the slot count by InitManTemp.
	/// </summary>
	public sManTemp[] mManTemp;
	/// <summary>
	/// Warrior type ID of each slot at the last check. A different ID resets that slot's old tie
	/// mask, so all of its active ties count as new.
	/// </summary>
	public ushort[] mManIDTemp;

	/// <summary>
	/// Recomputes every slot of the working team into mManTemp, then shows the power change and any
	/// newly active ties. InitManTemp must run first, and mManTemp must not have more entries than
	/// the formation has slots.
	/// </summary>
	public void FormationChangeShow()
	{
		sBattlePosAy formation = GetFormation( GetNowTeampTeam() );
		List<WarTies> WarTiesAy = new List<WarTies>();
		for( int i = 0; i < mManTemp.Length; i++ )
		{
			// Empty slots are reset to base stats and a battle point of 0, so they add nothing to
			// the total.
			mManTemp[i].BaseValue = new sProperty();
			mManTemp[i].BattlePoint = 0;
			if( formation.batMan[i].WIdx == byte.MaxValue )
			{
				continue;
			}
			mManTemp[i].ItemAy = Singleton<GPlayerData>.Inst.GetManTemp( formation.batMan[i].WIdx ).ItemAy;
			sSaveMan man = new sSaveMan( true );
			Singleton<GPlayerData>.Inst.GetNewSaveMan( formation.batMan[i].WIdx, ref man );
			sCountInfo info = Singleton<GPlayerData>.Inst.GetNowCountInfo( formation.batMan[i].WIdx, formation );
			// man is rebuilt from stored data with State forced to 1 for the calculation. info
			// carries the slot's cell and, when Use is 0 or more, the applied item.
			man.State = 1;
			info.BattlePos = formation.batMan[i].TeamPos;
			if( formation.Use >= 0 )
			{
				info.FormationUse = Singleton<GPlayerData>.Inst.GetBagItem(( ushort )formation.Use);
			}
			sWarriorType warType = Singleton<GData>.Inst.GetWarriorData( man.ID );
			byte oldTies = mManTemp[i].Ties;
			// oldTies is saved before CheckTies rewrites the slot's tie bit mask, so the two masks
			// can be compared below.
			Singleton<TiesSys>.Inst.CheckTies( ref mManTemp[i].Ties, formation.batMan[i].WIdx, 0, mManTemp[i], formation );
			//檢查是否是換隊列，防止換隊列情報紅點
			if( mChangeTeaamFlag == GetNowTeampTeam() )
			{
				//如果武將idx被換人地話重置
				if( mManIDTemp[i] != man.ID )
				{
					oldTies = 0;
				}
				//紀錄最新武將idx
				mManIDTemp[i] = man.ID;
				//檢查是否有新羈絆
				for( int j = 0; j < warType.Ties.Length; j++ )
				{
					if( warType.Ties[j] == 0 )
					{
						continue;
					}
					sTiesType tiesType = Singleton<GData>.Inst.GetTiesData( warType.Ties[j] );
					//35859:本功能僅開放攻防輔羈絆資訊。
					if( tiesType.Kind != 1 && tiesType.Kind != 3 && tiesType.Kind != 4 && tiesType.Kind != 6 )
					{
						continue;
					}
					// Tie j of the warrior type maps to bit j + 1 of the mask, and a tie is new
					// when its bit is set now but was not before. For example, bit 2 clear in
					// oldTies and set in Ties reports warType.Ties[1].
					if( GUtil.GetFlag( mManTemp[i].Ties, j + 1 ) && !GUtil.GetFlag( oldTies, j + 1 ) )
					{
						WarTies tempWarTies = new WarTies();
						tempWarTies.WarID = warType.ID;
						tempWarTies.TiesIDList = new List<ushort>();
						if( WarTiesAy.Count == 0 )
						{
							tempWarTies.TiesIDList.Add( warType.Ties[j] );
							WarTiesAy.Add( tempWarTies );
						}
						else
						{
							bool IsUpData = false;
							int UpDataAyCount = 0;
							// New ties are grouped by warrior type ID so each warrior gets one
							// message listing all of its new ties.
							for( int k = 0; k < WarTiesAy.Count; k++ )
							{
								if( warType.ID == WarTiesAy[k].WarID )
								{
									IsUpData = true;
									UpDataAyCount = k;
									break;
								}
								else
								{
									IsUpData = false;
								}
							}
							if( IsUpData )
							{
								WarTiesAy[UpDataAyCount].TiesIDList.Add( warType.Ties[j] );
							}
							else
							{
								tempWarTies.TiesIDList.Add( warType.Ties[j] );
								WarTiesAy.Add( tempWarTies );
							}
						}
					}
				}
			}
			mManTemp[i] = GCalculate.CountManTemp( man, mManTemp[i], info );
		}
		uint total = Singleton<GPlayerData>.Inst.GetTotalBattlePoint( mManTemp );
		// A drop also gives a nonzero num: the wrapped uint difference cast to int becomes
		// negative, so 1000 down to 900 gives -100.
		int num = ( int )( total - mOldBattlePoint );
		if( num != 0 )
		{
			Singleton<ShowSys>.Inst.AddPowerStep( mOldBattlePoint, total );
			Singleton<ShowSys>.Inst.Show();
		}
		// The baseline and team are updated after the check, so the next call compares against
		// this result.
		mOldBattlePoint = total;
		mChangeTeaamFlag = GetNowTeampTeam();

		string tiesName = string.Empty;
		// Tie names for one warrior are joined with "、". The player's own entry, as
		// GFunction.CheckIsPlayer judges it, uses the player's name instead of the type name.
		for( int i = 0; i < WarTiesAy.Count; i++ )
		{
			sWarriorType warType = Singleton<GData>.Inst.GetWarriorData( WarTiesAy[i].WarID );
			tiesName = string.Empty;
			for( int j = 0; j < WarTiesAy[i].TiesIDList.Count; j++ )
			{
				if( j != 0 )
				{
					tiesName += "、";
				}
				sTiesType tiesType = Singleton<GData>.Inst.GetTiesData( WarTiesAy[i].TiesIDList[j] );
				tiesName += GText.Get( tiesType.Name );
			}
			if( GFunction.CheckIsPlayer( warType.ID ) )
			{
				Singleton<GMessage>.Inst.ShowMessage( EMessageType.Word, string.Format( GText.Get( 65999 ), Singleton<GPlayerData>.Inst.Name, tiesName ) );
			}
			else
			{
				Singleton<GMessage>.Inst.ShowMessage( EMessageType.Word, string.Format( GText.Get( 65999 ), GText.Get( warType.Name ), tiesName ) );
			}
		}
	}

	/// <summary>
	/// Sizes mManTemp and mManIDTemp from the stored formation of the working team and seeds each
	/// slot from GPlayerData, then takes the stored total battle point as the baseline. Call it
	/// after mTeam is set and before FormationChangeShow.
	/// </summary>
	public void InitManTemp()
	{
		sBattlePosAy posAy = Singleton<GPlayerData>.Inst.GetFormation( GetNowTeampTeam() );
		mManTemp = new sManTemp[posAy.batMan.Length];
		mManIDTemp = new ushort[posAy.batMan.Length];
		for( int i = 0; i < mManTemp.Length; i++ )
		{
			mManTemp[i] = new sManTemp();
			mManTemp[i] = Singleton<GPlayerData>.Inst.GetManTemp( posAy.batMan[i].WIdx );
			mManIDTemp[i] = Singleton<GPlayerData>.Inst.GetWarrior( posAy.batMan[i].WIdx ).ID;
		}
		mOldBattlePoint = Singleton<GPlayerData>.Inst.GetTotalBattlePoint();
	}

	/// <summary>
	/// Keeps the caller's array itself, so later edits by ProcessPartyFormation change that array
	/// too.
	/// </summary>
	public void SetPartyFormation( sPartyPosMan[] data )
	{
		mPartyFormatoin = data;
	}

	/// <summary>
	/// Besides the layout, stores the applied item and the player level that GetUseFormationTemp
	/// and GetPlayerLvTemp read back.
	/// </summary>
	public void SetShowInfoFormation( sPartyPosMan[] data, sSaveItem use, ushort playerLv )
	{
		mPartyFormatoin = data;
		mShowInfoUseTemp = use;
		mShowInfoPlayerLv = playerLv;
	}

	/// <summary>
	/// 開啟陣型
	/// </summary>
	public void OpenPartyFormation()
	{
		// Opens the formation page with two ints: the page state and the UI state Party.
		// OpenShowInfoFormation differs only in passing ShowInfo.
		MonoSingleton<UGUIManager>.Inst.NextPage( ( int )( Page.Formation ), new int[] { ( int )UI013_Formation.StatePage.Nomal, ( int )UI013_Formation.UIState.Party } );
	}

	/// <summary>
	/// 開啟手動陣型
	/// </summary>
	public void OpenShowInfoFormation()
	{
		MonoSingleton<UGUIManager>.Inst.NextPage( ( int )( Page.Formation ), new int[] { ( int )UI013_Formation.StatePage.Nomal, ( int )UI013_Formation.UIState.ShowInfo } );
	}

	/// <summary>
	/// 強化系統
	/// </summary>
	public FormationLvUPUnit[] mFormaLvUpAy = new FormationLvUPUnit[GConst.Num_FormationLvUpslot];
	/// <summary>
	/// One level-up slot: a warrior index, the item placed in it and the bag slot it came from.
	/// ClearFormaLvUpAy marks an empty slot with Use.ID ushort.MaxValue and WIdx byte.MaxValue.
	/// </summary>
	public struct FormationLvUPUnit
	{
		public byte WIdx;
		public sSaveItem Use;
		public ushort BagIdx;
	}
	/// <summary>
	/// An out-of-range index returns a default unit rather than throwing.
	/// </summary>
	public FormationLvUPUnit GetFormaLvUnit( byte index )
	{
		if( index < GConst.Num_FormationLvUpslot )
		{
			return mFormaLvUpAy[index];
		}
		return new FormationLvUPUnit();
	}

	public void SetFormaLvUnit( byte index, FormationLvUPUnit unit )
	{
		if( index < GConst.Num_FormationLvUpslot )
		{
			mFormaLvUpAy[index] = unit;
		}
	}

	public void SetFormaLvUnit( byte index, byte WarriorIdx )
	{
		if( index < GConst.Num_FormationLvUpslot )
		{
			mFormaLvUpAy[index].WIdx = WarriorIdx;
		}
	}

	/// <summary>
	/// Index into mFormaLvUpAy that DoSetLvUp writes to; it is not range-checked there.
	/// </summary>
	public byte mNowChooseLvUnit = 0;
	/// <summary>
	/// Puts the bag item at index into slot mNowChooseLvUnit, while ushort.MaxValue clears that
	/// slot's item instead. Any slot already holding the same bag index is cleared first and its UI
	/// row refreshed, so a bag item sits in one slot at a time.
	/// </summary>
	public void DoSetLvUp( int index )
	{
		if( index == ushort.MaxValue )
		{
			mFormaLvUpAy[mNowChooseLvUnit].Use.ID = ushort.MaxValue;
			return;
		}
		for( int i = 0; i < mFormaLvUpAy.Length; i++ )
		{
			if( index == mFormaLvUpAy[i].BagIdx )
			{
				mFormaLvUpAy[i].Use.ID = ushort.MaxValue;
				UI028_FormationLvUp ui = ( MonoSingleton<UGUIManager>.Inst.GetUIComponent( ( int )Page.Formation_LvUp ) as UI028_FormationLvUp );
				ui.UpdateUI( ( byte )i );
			}
		}
		// If the list has no entry for index, the slot gets a default item and BagIdx 0.
		FormationListUnit unit = GetFormationListByBagIdx( index );
		mFormaLvUpAy[mNowChooseLvUnit].Use = unit.Item;
		mFormaLvUpAy[mNowChooseLvUnit].BagIdx = unit.BagIdx;
	}


	/// <summary>
	/// Clears the item and warrior of every slot; BagIdx is left unchanged.
	/// </summary>
	public void ClearFormaLvUpAy()
	{
		for( int i = 0; i < mFormaLvUpAy.Length; i++ )
		{
			mFormaLvUpAy[i].Use.ID = ushort.MaxValue;
			mFormaLvUpAy[i].WIdx = byte.MaxValue;
		}
	}

	public bool mOpenUIflag = false;

	public bool mFormationDotFlag = false;
	public bool mFormationUpDotFlag = false;
	/// <summary>
	/// Warrior index stored per level-up slot by SetGoFormaUpFlag; byte.MaxValue means none.
	/// </summary>
	public byte[] mFormaUpTemp = new byte[GConst.Num_FormationLvUpslot];
	/// <summary>
	/// True while a slot is still waiting to be filled by SetGoFormaUpFlag.
	/// </summary>
	public bool[] mFormaUpFlag = new bool[GConst.Num_FormationLvUpslot];
	/// <summary>
	/// Stores warIdx and unit in the first slot still waiting and clears its flag. Once no slot is
	/// waiting, it requests role time counts for the keys in ay with SetLab as the callback.
	/// ClearFormaUpFlag sets every flag, so the request goes out after one call per slot.
	/// </summary>
	public void SetGoFormaUpFlag( byte warIdx, FormationLvUPUnit unit )
	{
		for( int i = 0; i < mFormaUpFlag.Length; i++ )
		{
			if( mFormaUpFlag[i] )
			{
				mFormaUpTemp[i] = warIdx;
				mFormaUpFlag[i] = false;
				mFormaLvUpAy[i] = unit;
				break;
			}
		}
		for( int i = 0; i < mFormaUpFlag.Length; i++ )
		{
			if( mFormaUpFlag[i] )
			{
				return;
			}
		}
		Singleton<RoleCountSys>.Inst.Send_RoleTimeCountInfo( ay, SetLab );
	}


	/// <summary>
	/// Sets the formation dot, then merges in the level-up dot.
	/// </summary>
	public void SetFormatiomDot( bool isTrue )
	{
		mFormationDotFlag = isTrue;
		ReSetFormatiomDot();
	}

	/// <summary>
	/// mFormationDotFlag ends as the OR of both flags; mFormationUpDotFlag itself is not changed.
	/// </summary>
	public void ReSetFormatiomDot()
	{
		if( mFormationDotFlag || mFormationUpDotFlag )
		{
			mFormationDotFlag = true;
		}
		else
		{
			mFormationDotFlag = false;
		}
	}
	/// <summary>
	/// Result of the last successful CheckCanSetFormaUpData call made through SetLab.
	/// </summary>
	public byte mLastFormaDotResult = 0;
	/// <summary>
	/// Values of mLastFormaDotResult (CheckCanSetFormaUpData): 0 shows no dot.
	/// </summary>
	public enum FormaDotResult : byte
	{
		Dot_Nil = 0
	}
	DateTime timeT;
	TimeSpan leftTime;
	/// <summary>
	/// Callback for Send_RoleTimeCountInfo; nothing changes on failure. On success it passes the
	/// result to the formation page if visible. On the main page it raises the level-up dot and
	/// refreshes hints only when the result is 2, the formation dot is off and the player level is
	/// above 12.
	/// </summary>
	public void SetLab( bool success, Dictionary<byte, sRoleTimeCountInfo> infoAy )
	{
		if( success )
		{
			byte result = CheckCanSetFormaUpData( infoAy );
			// The level-up dot is cleared before being worked out again, so any other result, or a
			// hidden main page, leaves it off.
			mFormationUpDotFlag = false;
			if( MonoSingleton<UGUIManager>.Inst.IsUIVisible( ( int )Page.Formation ) )
			{
				FormationUI.SetFormaUpBtnLab( result );
			}
			if( MonoSingleton<UGUIManager>.Inst.IsUIVisible( ( int )Page.Main ) )
			{
				if( result == 2 && !Singleton<FormationSys>.Inst.mFormationDotFlag && Singleton<GPlayerData>.Inst.Lv > 12 )
				{
					mFormationUpDotFlag = true;
					ReSetFormatiomDot();
					Singleton<HintSys>.Inst.Refresh_G_DownDot();
				}
			}
			mLastFormaDotResult = result;
		}
	}

	/// <summary>
	/// Marks every level-up slot as waiting, then sends two Player messages, pushing each one's two
	/// bytes before its SendMsg.
	/// </summary>
	public void StartFormaUpFlag()
	{
		ClearFormaUpFlag();
		TPacket.PushByte( 1 );
		TPacket.PushByte( 2 );
		GSocket.SendMsg( ( int )OpCode.Player, 52 );
		TPacket.PushByte( 2 );
		TPacket.PushByte( 2 );
		GSocket.SendMsg( ( int )OpCode.Player, 52 );
	}

	/// <summary>
	/// Sets every slot back to waiting with no warrior (byte.MaxValue), which
	/// CheckCanSetFormaUpData reads as nothing pending.
	/// </summary>
	public void ClearFormaUpFlag()
	{
		for( int i = 0; i < mFormaUpFlag.Length; i++ )
		{
			mFormaUpFlag[i] = true;
		}
		for( int i = 0; i < mFormaUpTemp.Length; i++ )
		{
			mFormaUpTemp[i] = byte.MaxValue;
		}
	}

	/// <summary>
	/// Keys into the role time dictionary, used both in SetGoFormaUpFlag's request and in
	/// CheckCanSetFormaUpData.
	/// </summary>
	private byte[] ay = new byte[2] { 5, 6 };
	/// <summary>
	/// 0顯示強化 1顯示強化說明 2強化說明(可免費)
	/// </summary>
	/// <param name="infoAy"></param>
	public byte CheckCanSetFormaUpData( Dictionary<byte, sRoleTimeCountInfo> infoAy )
	{
		// Returns 2 as soon as any timer with a nonzero Now is less than 2 seconds from server
		// time, including one already passed. Otherwise it returns 1 if any slot still holds a
		// warrior in mFormaUpTemp, else 0. For example, Now one second ahead gives 2, and Now 0 is
		// skipped. The loop runs infoAy.Count times but reads keys from ay, so infoAy must contain
		// every key of ay and have no more entries than ay.
		byte result = 0;
		DateTime now = Singleton<GData>.Inst.ServerDateTime;
		//紅點只看可否領取
		for( int i = 0; i < infoAy.Count; i++ )
		{
			if( infoAy[ay[i]].Now == 0 )
			{
				continue;
			}
			else
			{
				timeT = GFunction.DelphiTimeToDateTime( infoAy[ay[i]].Now );
				leftTime = timeT.Subtract( now );
				if( leftTime.TotalSeconds < 2 )
				{
					return 2;
				}
			}
		}
		for( int i = 0; i < mFormaUpTemp.Length; i++ )
		{
			if( mFormaUpTemp[i] != byte.MaxValue )
			{
				return 1;
			}
		}
		return result;
	}

	/// <summary>
	/// Multiplier for support box pos. It is 1.0 unless the supporter matches the support data, by
	/// Nation for Country camps or by Group for Group camps; a match uses Rate through
	/// GetWarSupColorRate. An empty box (warrior ID 0) gives 1.0, and pos is not range-checked.
	/// </summary>
	public float GetWarSupRate( byte pos )
	{
		float result = 1.0f;
		sWarriorSupport supData = Singleton<GData>.Inst.GetWarriorSupportData( mSupportBox[pos].ID );
		sSaveMan man = Singleton<GPlayerData>.Inst.GetWarrior( mSupportBox[pos].WarIdx );
		sWarriorType chatType = Singleton<GData>.Inst.GetWarriorData( man.ID );
		if( man.ID == 0 )
		{
			return result;
		}
		switch( supData.Camp )
		{
		case ( byte )ProfessionKind.Country:
			if( supData.WarriorGroup == chatType.Nation )
			{
				result = GetWarSupColorRate( supData.Rate );
			}
			break;
		case ( byte )ProfessionKind.Group:
			if( supData.WarriorGroup == chatType.Group )
			{

				result = GetWarSupColorRate( supData.Rate );
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Rank 2 gives 1.2, rank 3 gives 1.5, and any other rank gives 1.0.
	/// </summary>
	public float GetWarSupColorRate( byte rank )
	{
		switch( rank )
		{
		case 2:
			return 1.2f;
		case 3:
			return 1.5f;
		default:
			return 1.0f;
		}
	}

	/// <summary>
	/// Fills the working team from a candidate list that UpdateAutoFormationWarriorAy builds in
	/// WarriorSys. It empties every filled slot except those holding WIdx 0, places candidates
	/// whose Group is not yet in the team or a support box into slots from index 1 on, and refills
	/// slots still empty from the previous warriors. The result is flagged and sent at once.
	/// </summary>
	public void AutoFormation(byte kind, byte value,ushort[] warIDAy)
	{
		InitManTemp();
		if (!UpdateAutoFormationWarriorAy(kind, value, warIDAy))
		{
			D.log("WarriorAy Set Error");
			return;
		}
		List<ushort> tempAy = new List<ushort>();
		sSaveMan man = new sSaveMan();
		for (int i = 0; i < Singleton<WarriorSys>.Inst.GetWarriorDataCount(); i++)
		{
			man = Singleton<GPlayerData>.Inst.GetWarrior( Singleton<WarriorSys>.Inst.GetWarriorDataIdx( ( ushort )i ) );
			if( man.ID == 0 )
			{
				continue;
			}
			if( !tempAy.Contains( man.ID ) )
			{
				tempAy.Add( man.ID );
			}
		}
		// Distinct warrior type IDs among the candidates. With none, a message is shown and the
		// team is left untouched.
		int formationCount = tempAy.Count;
		if( formationCount >= mFormation[mTeam].batMan.Length )
		{
			formationCount = mFormation[mTeam].batMan.Length - 1;
		}
		if( formationCount == 0 )
		{
			Singleton<GMessage>.Inst.ShowMessage( EMessageType.Word, GText.Get( 230929 ) );
			return;
		}
		// tempData keeps each slot's previous warrior so the second pass can fill slots left
		// empty.
		sBattlePosAy tempData = new sBattlePosAy( true );
		for( int i = 0; i < tempData.batMan.Length; i++ )
		{
			tempData.batMan[i].WIdx = mFormation[mTeam].batMan[i].WIdx;
		}
		for( int i = 0; i < mFormation[mTeam].batMan.Length; i++ )
		{
			// Slots holding WIdx 0 are kept as they are.
			if( mFormation[mTeam].batMan[i].WIdx == 0 )
			{
				continue;
			}
			// Filled slots are emptied but keep their cell. Slots that were already empty get the
			// lowest free cell, so every slot has a cell to receive a warrior.
			if( mFormation[mTeam].batMan[i].WIdx != byte.MaxValue )
			{
				mFormation[mTeam].batMan[i].WIdx = byte.MaxValue;
			}
			else
			{
				int tempSlot = GetFormationNullPos();
				if( tempSlot != -1 )
				{
					mFormation[mTeam].batMan[i].TeamPos = ( byte )tempSlot;
				}
				else
				{
					D.log( "FormationData Error" );
				}
			}
		}
		bool IsOk = false;
		sSaveMan checkMan = new sSaveMan();
		for( int i = 0; i < Singleton<WarriorSys>.Inst.GetWarriorDataCount(); i++ )
		{
			byte warIdx = Singleton<WarriorSys>.Inst.GetWarriorDataIdx( ( ushort )i );
			checkMan = Singleton<GPlayerData>.Inst.GetWarrior( warIdx );
			// Candidates whose Group already appears in the team or a support box are skipped,
			// which also keeps a placed candidate from being placed twice.
			if( CheckGroupInTeam( checkMan.ID, mTeam, mFormation[mTeam] ) )
			{
				continue;
			}
			for( int j = 0; j < mFormation[mTeam].batMan.Length; j++ )
			{
				// Slot 0 is never filled in this pass.
				if( j == 0 )
				{
					continue;
				}
				if( mFormation[mTeam].batMan[j].WIdx == byte.MaxValue && mFormation[mTeam].batMan[j].TeamPos != byte.MaxValue )
				{
					mFormation[mTeam].batMan[j].WIdx = warIdx;
					// Filling the last slot ends the candidate search early.
					if( j == mFormation[mTeam].batMan.Length - 1 )
					{
						IsOk = true;
					}
					break;
				}
			}
			if( IsOk )
			{
				break;
			}
		}
		// Second pass: a slot still empty but holding a cell takes the first previous warrior
		// whose type ID is not already in the local team.
		for( int i = 0; i < mFormation[mTeam].batMan.Length; i++ )
		{
			if( mFormation[mTeam].batMan[i].WIdx == byte.MaxValue && mFormation[mTeam].batMan[i].TeamPos != byte.MaxValue )
			{
				for( int j = 0; j < tempData.batMan.Length; j++ )
				{
					if( tempData.batMan[j].WIdx == byte.MaxValue )
					{
						continue;
					}
					checkMan = Singleton<GPlayerData>.Inst.GetWarrior( tempData.batMan[j].WIdx );
					if( !CheckWarIDInTeamTemp( checkMan.ID, mTeam ) )
					{
						mFormation[mTeam].batMan[i].WIdx = tempData.batMan[j].WIdx;
						break;
					}
				}
			}
		}
		// Any slot still without a warrior gives up its cell (TeamPos byte.MaxValue), so after an
		// auto fill no empty slot holds a cell.
		for( int i = 0; i < mFormation[mTeam].batMan.Length; i++ )
		{
			if( mFormation[mTeam].batMan[i].WIdx == byte.MaxValue )
			{
				mFormation[mTeam].batMan[i].TeamPos = byte.MaxValue;
			}
		}
		// Flags the team directly and sends. SendFormation still returns early if the cached page
		// is in a state other than Formation.
		mSendFormationFlag[mTeam] = true;
		SendFormation();
	}

	/// <summary>
	/// Chooses how WarriorSys builds the candidate list: 1 by arms, 2 to 5 by the Attack, Support,
	/// Defense or Combo relation with value, 99 from warIDAy, and anything else the full list.
	/// Returns false only for kind 99 without an array.
	/// </summary>
	public bool UpdateAutoFormationWarriorAy( byte kind, byte value, ushort[] warIDAy )
	{
		if( kind == 99 && warIDAy == null )
		{
			return false;
		}
		switch( kind )
		{
		case 1:
			Singleton<WarriorSys>.Inst.UpdateWarriorArmsList( WarriorSys.ShowAptKind.All, value, false );
			break;
		case 2:
			Singleton<WarriorSys>.Inst.UpdateWarriorSpList( ( byte )RelationAttrType.Attack, value, false );
			break;
		case 3:
			Singleton<WarriorSys>.Inst.UpdateWarriorSpList( ( byte )RelationAttrType.Support, value, false );
			break;
		case 4:
			Singleton<WarriorSys>.Inst.UpdateWarriorSpList( ( byte )RelationAttrType.Defense, value, false );
			break;
		case 5:
			Singleton<WarriorSys>.Inst.UpdateWarriorSpList( ( byte )RelationAttrType.Combo, value, false );
			break;
		case 99:
			Singleton<WarriorSys>.Inst.UpdateWarriorForWarAyList( warIDAy );
			break;
		default:
			Singleton<WarriorSys>.Inst.UpdateWarriorList( WarriorSys.ShowAptKind.All, WarriorSys.ShowKind.All, WarriorSys.OutListKind.Normal, false );
			break;
		}
		return true;
	}
	public struct MemberVaule
	{
		public byte Pos;
		public ushort Lv;
		public ushort ID;
		public ushort EvoLevel;
		public uint BattlePoint;
	}
    /// <summary>
    /// Collects the new tie IDs found for one warrior type in FormationChangeShow, so they can be
    /// announced in one message.
    /// </summary>
    public struct WarTies
	{
		public ushort WarID;
		public List<ushort> TiesIDList;
	}
}
