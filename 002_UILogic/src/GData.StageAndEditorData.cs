/*
 * Loads configuration tables into the GData singleton's dictionaries and lists. LoadEditorData
 * loads the base tables and LoadStageData loads one scene's tables, both as coroutines that run
 * their steps one after another while a named RMS lock is held; most steps read an asset, parse it
 * with a StructReader method and pass the array to a Load* callback here. LoadAllByteData and
 * LoadAllStageByteData do the same synchronously through LoadByteData and LoadByteDataByPath. Most
 * callbacks skip ID 0 and keep the first row for a repeated ID; scene tables are cleared on every
 * load, while most other tables are rebuilt only when input is non-empty.
 */
using System;
using System.IO;
using UnityEngine;
using System.Security.Cryptography;
using System.Collections.Generic;

public partial class GData : Singleton<GData>
{
    /// <summary>
    /// Each yield waits for the wrapped coroutine to finish, so the scene tables fill in the order
    /// written and the A* path load starts only after all of them.
    /// </summary>
    public System.Collections.IEnumerator LoadStageData(ushort sceneID)
    {
        // Setting this to null makes LoadSceneObjTypeAy allocate a new dictionary instead of
        // clearing the old one. Until that callback runs, readers see null rather than the
        // previous scene's objects.
        mSceneObjAy = null;
 
        // The lock name is per scene, e.g. sceneID 12 gives "scenedata12", and it is added here
        // and removed at the end of the method.
        string lockname = string.Format("scenedata{0}", sceneID);
        RMS.AddRMSLock(lockname);

        // Only the map file is named from GetSceneData(sceneID).ID. Every other file below uses
        // sceneID directly, e.g. "SceneObj_12_C".
        yield return CoroutineMgr.StartCoroutineEx(
        LoadDataFromAsset<sMapBlockType>(string.Format("Map_{0}_C", GetSceneData(sceneID).ID),
        false, StructReader.ReadsMapBlockTypeArray, LoadMapBlockTypeAy)
        ).coroutine;

        yield return CoroutineMgr.StartCoroutineEx(
        LoadDataFromAsset<sSceneObjType>(string.Format("SceneObj_{0}_C", sceneID),
        false, StructReader.ReadsSceneObjTypeArray, LoadSceneObjTypeAy)
        ).coroutine;

        // Events go to LoadLocalEventDataAy, which clears the table first, so only this scene's
        // events stay loaded.
        yield return CoroutineMgr.StartCoroutineEx(
        LoadDataFromAsset<sEventStorage>(string.Format("Event_{0}_C", sceneID),
        true, StructReader.ReadsEventStorageArray, LoadLocalEventDataAy)
        ).coroutine;

        yield return CoroutineMgr.StartCoroutineEx(
        LoadDataFromAsset<sFloor>(string.Format("Floor_{0}_C", sceneID), false, StructReader.ReadsFloorArray, LoadFloor)
        ).coroutine;

        yield return CoroutineMgr.StartCoroutineEx(
        LoadDataFromAsset<sClientGrow>(string.Format("GrowDat_{0}_C", sceneID), false, StructReader.ReadsClientGrowArray, LoadNpcGrowData)
        ).coroutine;

        yield return CoroutineMgr.StartCoroutineEx(
        LoadDataFromAsset<sTweendPlayStorage>(string.Format("TweenPlay_{0}_C", sceneID), 
        false, StructReader.ReadsTweendPlayStorageArray, LoadTweenPlay)
        ).coroutine;

        yield return CoroutineMgr.StartCoroutineEx(
        LoadDataFromAsset<sClientDevice>(string.Format("Device_{0}_C", sceneID), false, StructReader.ReadsClientDeviceArray, LoadDeviceData)
        ).coroutine;
        // LoadAStarPath takes the scene id itself rather than a parsed array, and it runs as the
        // last step.
        yield return CoroutineMgr.StartCoroutineEx(
            LoadAStarPath(sceneID)
            ).coroutine;

        // The lock is released only after every step above has completed.
        RMS.DelRMSLock(lockname);
    }

    /// <summary>
    /// Loads the base tables under the fixed lock name "basedata". Resource paths load first, then
    /// the server list from the web as JSON, then the binary tables and one JSON table.
    /// </summary>
    public System.Collections.IEnumerator LoadEditorData()
    {
        string lockname = "basedata";
        RMS.AddRMSLock(lockname);

        // This step runs before any table is read.
        yield return CoroutineMgr.StartCoroutineEx(RMSGlobal.LoadResourcePath()).coroutine;

        // The parsed server array goes to LoadServerList, which filters and sorts it.
        yield return CoroutineMgr.StartCoroutineEx(LoadJsonFromWeb<sServer>("ServerList", LoadServerList)).coroutine;

        yield return CoroutineMgr.StartCoroutineEx(
        LoadDataFromAsset<sLoadText>("TextData", true, StructReader.ReadsLoadTextArray, LoadTextAy)
        ).coroutine;

        yield return CoroutineMgr.StartCoroutineEx(
        LoadDataFromAsset<sSceneType>("Scene_C", false, StructReader.ReadsSceneTypeArray, LoadSceneTypeAy)
        ).coroutine;

        yield return CoroutineMgr.StartCoroutineEx(
        LoadDataFromAsset<sNpcBasic>("NPC_C", false, StructReader.ReadsNpcBasicArray, LoadNpcBasicData)
        ).coroutine;

        yield return CoroutineMgr.StartCoroutineEx(
            LoadDataFromAsset<sNpcValue>("NpcValue_C", false, StructReader.ReadsNpcValueArray, LoadNpcValueAy)
            ).coroutine;

        yield return CoroutineMgr.StartCoroutineEx(
        LoadDataFromAsset<sSimpleAppearanceData>("Appearance_C", false, StructReader.ReadsSimpleAppearanceDataArray, LoadSimpleAppearanceAy)
        ).coroutine;

        yield return CoroutineMgr.StartCoroutineEx(
        LoadDataFromAsset<sPrestigeExpType>("PrestigeExpType_C", false, StructReader.ReadsPrestigeExpTypeArray, LoadPrestigeExpTypeAy)
        ).coroutine;

        yield return CoroutineMgr.StartCoroutineEx(
        LoadDataFromAsset<sAttrValue>("AttrValue_C", false, StructReader.ReadsAttrValueArray, LoadAttrValueAy)
        ).coroutine;

        // Animation timing is the only table here read as JSON from an asset, so it uses
        // LoadJsonFromAsset with no StructReader parser.
        yield return CoroutineMgr.StartCoroutineEx(
        LoadJsonFromAsset<sAniDataInfo>("AniTimeJson", LoadAniTimeAy)
        ).coroutine;

        yield return CoroutineMgr.StartCoroutineEx(
        LoadDataFromAsset<sSkillType>("Skill_C", false, StructReader.ReadsSkillTypeArray, LoadSkillAy)
        ).coroutine;
        yield return CoroutineMgr.StartCoroutineEx(
        LoadDataFromAsset<sShowEffect>("Effect_C", false, StructReader.ReadsShowEffectArray, LoadShowEffectAy)
    ).coroutine;
        // Removed after the last table callback has run.
        RMS.DelRMSLock(lockname);
    } 

    /// <summary>
    /// An empty array returns early and keeps the previous list. Otherwise the list is replaced,
    /// and entries whose ProxyURL is empty are dropped, so it can end up shorter than its capacity.
    /// </summary>
    void LoadAnalysisURL(sAnalysisURL[] data)
    {
        if (data.Length <= 0)
            return;
        mAnalysisURLList = new List<sAnalysisURL>(data.Length);
        for (int i = 0; i < data.Length; ++i)
        {
            sAnalysisURL temp = data[i];
            if (temp.ProxyURL != string.Empty)
                mAnalysisURLList.Add(temp);
        }

    }

    /// <summary>
    /// An empty array keeps the previous list. Otherwise servers with an empty Name are dropped and
    /// the rest are kept.
    /// </summary>
    void LoadServerList(sServer[] data)
    {
        if (data.Length <= 0)
            return;
        mServerList = new List<sServer>(data.Length);
        for (int i = 0; i < data.Length; ++i)
        {
            sServer temp = data[i];
            if (temp.Name != string.Empty)
                mServerList.Add(temp);
        }

        //排序
        mServerList.Sort((x, y) => { return -x.ID.CompareTo(y.ID); });
    }

    /// <summary>
    /// An empty array returns before anything changes, including the quick-login setting.
    /// </summary>
    void LoadNotice(sNotice[] data)
    {
        if (data.Length <= 0)
            return;

		// The quick-login flag comes from the first entry even when that entry's MSG is empty and
		// it is left out of the list.
		Singleton<SettingSys>.Inst.ShowQuickLogin = data [0].QuickLogin;
        mNoticeList = new List<sNotice>(data.Length);
        for (int i = 0; i < data.Length; ++i)
        {
            sNotice temp = data[i];
            if (temp.MSG != string.Empty)
                mNoticeList.Add(temp);

        }
    }

    /// <summary>
    /// Builds the scene table keyed by ID. Rows with ID 0 are skipped, and for a repeated ID the
    /// first row wins, so IDs 5, 0, 5 give one entry. An empty array keeps the previous dictionary.
    /// </summary>
    void LoadSceneTypeAy(sSceneType[] data)//场景配置表静态数据
    {
        if (data.Length <= 0)
            return;

        mSceneTypeAy = new Dictionary<ushort, sSceneType>(data.Length);
        for (ushort i = 0; i < data.Length; i++)
        {
            if ((data[i].ID != 0) && (!mSceneTypeAy.ContainsKey(data[i].ID)))
                mSceneTypeAy.Add(data[i].ID, data[i]);
        }
    }

    /// <summary>
    /// Same filtering as the scene table, with uint keys.
    /// </summary>
    void LoadSceneLimitAy(sSceneLimit[] data)//场景限制表
    {
        if (data.Length <= 0)
            return;

        mSceneLimitAy = new Dictionary<uint, sSceneLimit>(data.Length);
        for (uint i = 0; i < data.Length; i++)
        {
            if ((data[i].ID != 0) && (!mSceneLimitAy.ContainsKey(data[i].ID)))
                mSceneLimitAy.Add(data[i].ID, data[i]);
        }
    }

    void LoadLoadingWarriorAy(sLoadingWarrior[] data)//进入游戏武将表
    {
        if (data.Length <= 0)
            return;

        mLoadingWarriorAy = new Dictionary<ushort, sLoadingWarrior>(data.Length);
        for (ushort i = 0; i < data.Length; i++)
        {
            // Both the lookup and the add use the ID cast to ushort, so the duplicate check and
            // the stored key always match.
            if ((data[i].ID != 0) && (!mLoadingWarriorAy.ContainsKey((ushort)data[i].ID)))
                mLoadingWarriorAy.Add((ushort)data[i].ID, data[i]);
        }
    }

    void LoadWarriorTypeAy(sWarriorType[] data)//武将表
    {
        if (data.Length <= 0)
            return;

        mWarriorTypeAy = new Dictionary<ushort, sWarriorType>(data.Length);
        for (ushort i = 0; i < data.Length; i++)
        {
            if ((data[i].ID != 0) && (!mWarriorTypeAy.ContainsKey(data[i].ID)))
                mWarriorTypeAy.Add(data[i].ID, data[i]);
        }
    }

    void LoadBattleStageTypeAy(sBattleStageType[] data)//战场配置表
    {
        if (data.Length <= 0)
            return;

        mBattleStageTypeAy = new Dictionary<ushort, sBattleStageType>(data.Length);
        for (ushort i = 0; i < data.Length; i++)
        {
            if ((data[i].ID != 0) && (!mBattleStageTypeAy.ContainsKey(data[i].ID)))
                mBattleStageTypeAy.Add(data[i].ID, data[i]);
        }
    }

    /// <summary>
    /// Same build as the other tables, but rejected rows are logged.
    /// </summary>
    void LoadItemTypeAy(sItemType[] data)//道具表
    {
        if (data.Length <= 0)
            return;

        mItemTypeAy = new Dictionary<ushort, sItemType>(data.Length);
        for (ushort i = 0; i < data.Length; i++)
        {
            if ((data[i].ID != 0) && (!mItemTypeAy.ContainsKey(data[i].ID)))
                mItemTypeAy.Add(data[i].ID, data[i]);
			else
			{
                // This branch runs for a repeated ID and also for ID 0, so an ID 0 row is logged
                // as a repeat too.
                D.error("Item_C ID Repeat : " + data[i].ID);
			}

        }
    }

    void LoadPrizeTypeAy(sPrizeType[] data)//奖励表
    {
        if (data.Length <= 0)
            return;

        mPrizeTypeAy = new Dictionary<ushort, sPrizeType>(data.Length);
        for (ushort i = 0; i < data.Length; i++)
        {
            if ((data[i].ID != 0) && (!mPrizeTypeAy.ContainsKey(data[i].ID)))
                mPrizeTypeAy.Add(data[i].ID, data[i]);
        }

    }

    /// <summary>
    /// The dictionary is cleared before the empty check, so an empty map file leaves no blocks
    /// rather than keeping the previous scene's. Rows are keyed by BlockNo, and BlockNo 0 is
    /// skipped.
    /// </summary>
    void LoadMapBlockTypeAy(sMapBlockType[] data)//Map 表（2X2个Block）
    {
        if (mMapBlockAy == null)
            mMapBlockAy = new Dictionary<ushort, sMapBlockType>(data.Length);
        else
            mMapBlockAy.Clear();
        if (data.Length <= 0)
            return;

        for (ushort i = 0; i < data.Length; i++)
        {
            if ((data[i].BlockNo != 0) && (!mMapBlockAy.ContainsKey(data[i].BlockNo)))
                mMapBlockAy.Add(data[i].BlockNo, data[i]);
        }
    }

    /// <summary>
    /// Cleared before the empty check, like the map blocks, so each scene starts from an empty
    /// object table.
    /// </summary>
    void LoadSceneObjTypeAy(sSceneObjType[] data)//场景对象表
    {
        if (mSceneObjAy == null)
            mSceneObjAy = new Dictionary<ushort, sSceneObjType>(data.Length);
        else
            mSceneObjAy.Clear();
        if (data.Length <= 0)
            return;

        for (ushort i = 0; i < data.Length; i++)
        {
            if ((data[i].ID != 0) && (!mSceneObjAy.ContainsKey(data[i].ID)))
                mSceneObjAy.Add(data[i].ID, data[i]);
        }
    }

    /// <summary>
    /// The global table is created once and never cleared. Repeated calls, as in
    /// LoadAllStageByteData, add to it, and an EventID already present from an earlier file is not
    /// replaced.
    /// </summary>
    public void LoadGlobalEventDataAy(sEventStorage[] data)//事件_全局表
    {
        if (mGlobalEventAy == null)
            mGlobalEventAy = new Dictionary<int, sEvent>();
        if (data.Length <= 0)
        {
            return;
        }
        else
        {
            for (int i = 0; i < data.Length; ++i)
            {
                if ((data[i].EventID != 0) && (!mGlobalEventAy.ContainsKey(data[i].EventID)))
                {
                    // Each sEvent is sized from the three counts. Only the first OperationNum,
                    // CondNum and ProcessNum entries of the stored arrays are copied, so any extra
                    // slots in a stored row are dropped.
                    sEvent temp = new sEvent(data[i].OperationNum, data[i].CondNum, data[i].ProcessNum);
                    temp.EventID = data[i].EventID;
                    temp.TriggerType = data[i].TriggerType;
                    if (data[i].OperationNum > 0)
                    {
                        // Array.Copy throws if the source array holds fewer than OperationNum
                        // elements. The same applies to the two copies below.
                        Array.Copy(data[i].OperationAy, temp.OperationAy, data[i].OperationNum);
                    }
                    if (data[i].CondNum > 0)
                    {
                        Array.Copy(data[i].ConditionAy, temp.ConditionAy, data[i].CondNum);
                    }
                    if (data[i].ProcessNum > 0)
                    {
                        Array.Copy(data[i].MixProcessAy, temp.MixProcessAy, data[i].ProcessNum);
                    }
                    mGlobalEventAy.Add(temp.EventID, temp);
                }
            }
        }
    }

    /// <summary>
    /// Uses the same conversion as the global table but clears it first, so each call holds only
    /// the events of one file.
    /// </summary>
    public void LoadLocalEventDataAy(sEventStorage[] data)//事件_地图专属表
    {
        if (mLocalEventAy == null)
            mLocalEventAy = new Dictionary<int, sEvent>();
        else
            mLocalEventAy.Clear();
        if (data.Length <= 0)
        {
            return;
        }
        else
        {
            for (int i = 0; i < data.Length; ++i)
            {
                if ((data[i].EventID != 0) && (!mLocalEventAy.ContainsKey(data[i].EventID)))
                {
                    sEvent temp = new sEvent(data[i].OperationNum, data[i].CondNum, data[i].ProcessNum);
                    temp.EventID = data[i].EventID;
                    temp.TriggerType = data[i].TriggerType;
                    if (data[i].OperationNum > 0)
                    {
                        Array.Copy(data[i].OperationAy, temp.OperationAy, data[i].OperationNum);
                    }
                    if (data[i].CondNum > 0)
                    {
                        Array.Copy(data[i].ConditionAy, temp.ConditionAy, data[i].CondNum);
                    }
                    if (data[i].ProcessNum > 0)
                    {
                        Array.Copy(data[i].MixProcessAy, temp.MixProcessAy, data[i].ProcessNum);
                    }
                    mLocalEventAy.Add(temp.EventID, temp);
                }
            }
        }
    }

    /// <summary>
    /// Uses ID &gt; 0 rather than != 0 as its filter and stores the ID cast to int as the key. An
    /// empty array keeps the previous dictionary.
    /// </summary>
    void LoadRDPageList(sRandomPageType[] data)
    {
        if (data.Length <= 0)
            return;

        RDPageAy = new Dictionary<int, sRandomPageType>(data.Length);
        for (int i = 0; i < data.Length; i++)
        {
            sRandomPageType temp = data[i];
            if (temp.ID > 0 && !RDPageAy.ContainsKey((int)temp.ID))
                RDPageAy.Add((int)temp.ID, data[i]);
        }
    }

    /// <summary>
    /// Adds the text IDs of every item to dataIDList without resetting it, so calling it twice adds
    /// the IDs twice. A null list does nothing. GetAllTextID is called twice per item, and the
    /// second result is the one added.
    /// </summary>
    public void GetID<T>(List<T> getList) where T : GetAllTextID
    {
        if (null == getList)
            return;
        for (int i = 0; i < getList.Count; ++i)
        {
            GetAllTextID temp = getList[i];
            if (null != temp.GetAllTextID())
                dataIDList.AddRange(temp.GetAllTextID());
        }
    }

    /// <summary>
    /// Loads every base table synchronously, each parsed and passed straight to its callback. The
    /// callbacks that return early on an empty array keep their previous contents when a file
    /// parses to nothing.
    /// </summary>
    public static void LoadAllByteData()//编辑器模式读取所有byte数据
    {
        Singleton<GData>.Inst.LoadTextAy(StructReader.ReadsLoadTextArray(LoadByteData("TextData", true)));
        Singleton<GData>.Inst.LoadSceneTypeAy(StructReader.ReadsSceneTypeArray(LoadByteData("Scene_C", false)));
        Singleton<GData>.Inst.LoadWarriorTypeAy(StructReader.ReadsWarriorTypeArray(LoadByteData("Warrior_C", false)));
        Singleton<GData>.Inst.LoadItemTypeAy(StructReader.ReadsItemTypeArray(LoadByteData("Item_C", false)));
        Singleton<GData>.Inst.LoadTalkAy(StructReader.ReadsTalkArray(LoadByteData("TalkData", true)));
        Singleton<GData>.Inst.LoadNpcBasicData(StructReader.ReadsNpcBasicArray(LoadByteData("NPC_C", false)));
        Singleton<GData>.Inst.LoadBattleStageTypeAy(StructReader.ReadsBattleStageTypeArray(LoadByteData("BattleStage_C", false)));
        Singleton<GData>.Inst.LoadStoryData(StructReader.ReadsMissionStorageArray(LoadByteData("Story_C", true)));
        Singleton<GData>.Inst.LoadChapterBaseAy(StructReader.ReadsChapterBaseArray(LoadByteData("Chapter_C", false)));
        Singleton<GData>.Inst.LoadChapterStageAy(StructReader.ReadsChapterStageArray(LoadByteData("Stage_C", false)));
        Singleton<GData>.Inst.LoadNpcValueAy(StructReader.ReadsNpcValueArray(LoadByteData("NpcValue_C", false)));
        Singleton<GData>.Inst.LoadClassValueAy(StructReader.ReadsClassRateArray(LoadByteData("ClassValue_C", false)));
        Singleton<GData>.Inst.LoadSeekWarriorAy(StructReader.ReadsSeekWarriorArray(LoadByteData("SeekWarrior_C", false)));
        Singleton<GData>.Inst.LoadBattleOrderAy(StructReader.ReadsBattleOrderArray(LoadByteData("BattleOrder_C", false)));
        Singleton<GData>.Inst.LoadStoreData(StructReader.ReadsStoreArray(LoadByteData("Store_C", false)));
        Singleton<GData>.Inst.LoadDungeonData(StructReader.ReadsDungeonArray(LoadByteData("Dungeon_C", false)));
        Singleton<GData>.Inst.LoadCelebrationData(StructReader.ReadsCelebrationTypeArray(LoadByteData("Celebration_C", false)));
        Singleton<GData>.Inst.LoadRankTypeData(StructReader.ReadsRankTypeArray(LoadByteData("Rank_C", false)));
        Singleton<GData>.Inst.LoadBuffData(StructReader.ReadsBuffTypeArray(LoadByteData("State_C", false)));
        Singleton<GData>.Inst.LoadTiesData(StructReader.ReadsTiesTypeArray(LoadByteData("Fate_C", false)));
        Singleton<GData>.Inst.LoadActData(StructReader.ReadsActDataArray(LoadByteData("ActData_C", false)));
        Singleton<GData>.Inst.LoadActPrize(StructReader.ReadsActPrizeArray(LoadByteData("ActPrize_C", false)));
        Singleton<GData>.Inst.LoadDayMissionData(StructReader.ReadsDayMissionArray(LoadByteData("DayMission_C", false)));
        Singleton<GData>.Inst.LoadFirstWorldMapAy(StructReader.ReadsWorldMapTownArray(LoadByteData("BigMap_C", false)));
        Singleton<GData>.Inst.LoadTeachInfoAy(StructReader.ReadsTeachInfoArray(LoadByteData("TeachInfo_C", false)));
        Singleton<GData>.Inst.LoadTeachStepInfoAy(StructReader.ReadsTeachStepInfoArray(LoadByteData("TeachStepInfo_C", false)));
        Singleton<GData>.Inst.LoadLeaderTypeAy(StructReader.ReadsLeaderTypeArray(LoadByteData("Leaderboard_C", false)));
        Singleton<GData>.Inst.LoadTanlentAy(StructReader.ReadsOfficeTanlentArray(LoadByteData("ClassTalent_C", false)));
        Singleton<GData>.Inst.LoadFormationAy(StructReader.ReadsFormationTypeArray(LoadByteData("Fornation_C", false)));
        Singleton<GData>.Inst.LoadEquipmentAy(StructReader.ReadsEquipmentSetArray(LoadByteData("EquipmentSet_C", false)));
        Singleton<GData>.Inst.LoadTipsAy(StructReader.ReadsTipTypeArray(LoadByteData("Tips_C", false)));
        Singleton<GData>.Inst.LoadLvUpGuideInfoAy(StructReader.ReadsLvUpGuideTypeArray(LoadByteData("LvUpGuide_C", false)));
        Singleton<GData>.Inst.LoadCollectionInfoAy(StructReader.ReadsCollectionArray(LoadByteData("Collection_C", false)));
        Singleton<GData>.Inst.LoadMainBtnInfoAy(StructReader.ReadsMainBtnTypeArray(LoadByteData("UIOpen_C", false)));
        Singleton<GData>.Inst.LoadCardCombinAy(StructReader.ReadsCardCombinArray(LoadByteData("Combination_C", false)));
        Singleton<GData>.Inst.LoadTeachVoice(StructReader.ReadsTeachVoiceTypeArray(LoadByteData("TVoice_C", false)));
        Singleton<GData>.Inst.LoadWarriorSupport(StructReader.ReadsWarriorSupportArray(LoadByteData("Reinforcements_C", false)));
        Singleton<GData>.Inst.LoadCashFlowData(StructReader.ReadsCashFlowDataArray(LoadByteData("CashFlowData_C", false)));
        Singleton<GData>.Inst.LoadPickingData(StructReader.ReadsPickingTypeArray(LoadByteData("PickingThing_C", false)));
        Singleton<GData>.Inst.LoadSkillAy(StructReader.ReadsSkillTypeArray(LoadByteData("Skill_C", false)));
        Singleton<GData>.Inst.LoadReddotAy(StructReader.ReadsReddotInfoArray(LoadByteData("FunctionGuide_C", false)));
        Singleton<GData>.Inst.LoadBstringAy(StructReader.ReadsBstringArray(LoadByteData("BString_C", false)));
        // Both BString_C and Fortress_C go to LoadBstringAy, in that order.
        Singleton<GData>.Inst.LoadBstringAy(StructReader.ReadsBstringArray(LoadByteData("Fortress_C", false)));
        Singleton<GData>.Inst.LoadFlagshipData(StructReader.ReadsFlagshipArray(LoadByteData("HotStore_C", false)));
        
    }

    /// <summary>
    /// Scans ResourcesBuild/Data and its subfolders for per-scene files and turns each absolute
    /// path into a project-relative one. For example, with dataPath "C:/P/Assets", the file
    /// "C:/P/Assets/ResourcesBuild/Data\Floor_3_C.bytes" becomes
    /// "Assets/ResourcesBuild/Data/Floor_3_C.bytes".
    /// </summary>
    public static void LoadAllStageByteData()//编辑器模式读取所有场景相关数据
    {      
        string path = Application.dataPath + "/ResourcesBuild/Data/";
        string[] files = Directory.GetFiles(path, "Floor_*_C.bytes", SearchOption.AllDirectories);
        string sfile = string.Empty;
        for (int i = 0; i < files.Length; ++i)
        {
            // Removing dataPath leaves the part after Assets, and the "Assets" prefix makes the
            // path relative to the project.
            sfile = "Assets" + files[i].Replace(Application.dataPath, string.Empty);
            // Backslashes that the file system returns on Windows are turned into forward slashes.
            sfile = sfile.Replace("\\", "/");
            Singleton<GData>.Inst.LoadFloor(StructReader.ReadsFloorArray(LoadByteDataByPath(sfile, false)));
        }
        files = Directory.GetFiles(path, "GrowDat_*_C.bytes", SearchOption.AllDirectories);
        for (int i = 0; i < files.Length; ++i)
        {
            sfile = "Assets" + files[i].Replace(Application.dataPath, string.Empty);
            sfile = sfile.Replace("\\", "/");
            Singleton<GData>.Inst.LoadNpcGrowData(StructReader.ReadsClientGrowArray(LoadByteDataByPath(sfile, false)));
        }

        // Events from all scenes go into the global table, which is never cleared, so the first
        // file with a given EventID wins.
        files = Directory.GetFiles(path, "Event_*_C.bytes", SearchOption.AllDirectories);
        for (int i = 0; i < files.Length; ++i)
        {
            sfile = "Assets" + files[i].Replace(Application.dataPath, string.Empty);
            sfile = sfile.Replace("\\", "/");
            Singleton<GData>.Inst.LoadGlobalEventDataAy(StructReader.ReadsEventStorageArray(LoadByteDataByPath(sfile, true)));
        }
    }

    /// <summary>
    /// For each kind, probes GetBstring at indices 0, 1, 2 and so on, and adds the base ID plus the
    /// index for each non-empty string. An empty string at index 0 or 1 is skipped; the first empty
    /// string at index 2 or higher ends the kind. Example: with base 1000, strings at 0 and 1, and
    /// empty at 2, it adds 1000 and 1001 and stops, so a string at index 3 is never reached.
    /// </summary>
    public static List<uint> GetAllBstringTOList()
    {
        List<uint> uintList = new List<uint>();
        foreach (EBstringKind key in Singleton<GData>.Inst.mBstringAy.Keys)
        {
            uint i = 0;
            while (true)
            {
                string bstring = Singleton<GData>.Inst.GetBstring(key, i);
                if (bstring == string.Empty)
                {
                    if (i > 1)
                        break;
                }
                else
                    uintList.Add(Singleton<GData>.Inst.mBstringAy[key] + i);
                // The index grows for empty strings too, so indices 0 and 1 are always probed
                // before the loop can stop.
                ++i;
            }
        }
        return uintList;
    }
}
