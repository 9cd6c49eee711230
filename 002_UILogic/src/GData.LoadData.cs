/*
 * Loads the game's static tables at startup as one Unity coroutine. It holds a lock named
 * "basedata" for the whole run. It first fetches the server list and the notice from the web and
 * the animation-timing table from an asset, waiting for each in turn. It then starts 89 table
 * loaders without waiting for them, in batches separated by one-frame yields; each loader pairs an
 * asset name and a StructReader array reader with a GData handler. Finally it polls every frame
 * until loadedCount equals totalCount, then raises m_bIsDataReady and releases the lock.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public partial class GData : Singleton<GData>
{
    #region 加载静态游戏数据

    /// <summary>
    /// 加载静态游戏数据
    /// </summary>
    public IEnumerator LoadData()
    {
        // The counter must be zero before any loader starts, because the wait loop at the end
        // compares it against totalCount. Without this reset, a second call of LoadData would
        // begin from the previous run's count, and the exact-equality test at the end could be
        // passed over.
        loadedCount = 0;
        // The same string goes to AddRMSLock here and to DelRMSLock at the end, so both calls must
        // keep using one name for the removal to pair with the addition.
        string lockname = "basedata";
        // The lock is taken before the first load and released on the last line. There is no
        // finally block, so DelRMSLock runs only if this coroutine runs to completion; if it is
        // stopped midway, the lock stays in place.
        RMS.AddRMSLock(lockname);
        //加载服务区列表(Json)
        yield return CoroutineMgr.StartCoroutineEx(LoadJsonFromWeb<sServer>("ServerList", LoadServerList)).coroutine;
        //加载公告(Json)
        yield return CoroutineMgr.StartCoroutineEx(LoadJsonFromWeb<sNotice>("Notice", LoadNotice)).coroutine;
        //加载战斗动作配置(Json)
        yield return CoroutineMgr.StartCoroutineEx(LoadJsonFromAsset<sAniDataInfo>("AniTimeJson", LoadAniTimeAy)).coroutine;
        // From here on, loaders are started but not yielded on, so LoadData goes on at once and
        // they all run alongside it. TextData joins the first batch of ten, which starts in the
        // same frame that the animation-timing load finishes. Because these loaders run
        // concurrently, their finishing order is not fixed, and no handler can count on another
        // table already being loaded.
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sLoadText>("TextData", true, StructReader.ReadsLoadTextArray, LoadTextAy));

        // Every call has the same shape. The type argument is the record type, the string names
        // the asset, and the flag is passed through unchanged. The StructReader method reads an
        // array of that type, and the last argument is the GData method that receives it. Adding a
        // table means adding one such line with all four parts matching the same type.
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sSceneType>("Scene_C", false, StructReader.ReadsSceneTypeArray, LoadSceneTypeAy));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sSceneLimit>("SceneLimit_C", false, StructReader.ReadsSceneLimitArray, LoadSceneLimitAy));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sLoadingWarrior>("Loading_C", false, StructReader.ReadsLoadingWarriorArray, LoadLoadingWarriorAy));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sWarriorType>("Warrior_C", false, StructReader.ReadsWarriorTypeArray, LoadWarriorTypeAy));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sRandomPageType>("RDPage", false, StructReader.ReadsRandomPageTypeArray, LoadRDPageList));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sItemType>("Item_C", false, StructReader.ReadsItemTypeArray, LoadItemTypeAy));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sPrizeType>("Prize_C", false, StructReader.ReadsPrizeTypeArray, LoadPrizeTypeAy));
        // The flag is true only for TextData, TalkData, Story_C and Event_0_C; every other table
        // in this method passes false.
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sTalk>("TalkData", true, StructReader.ReadsTalkArray, LoadTalkAy));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sNpcBasic>("NPC_C", false, StructReader.ReadsNpcBasicArray, LoadNpcBasicData));
        // Yielding null gives control back for one frame, which spreads out the starts. The first
        // eight batches each start ten loaders and the ninth starts nine, 89 in all, with each
        // batch starting one frame after the one before.
        yield return null;
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sSimpleAppearanceData>("Appearance_C", false, StructReader.ReadsSimpleAppearanceDataArray, LoadSimpleAppearanceAy));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sBattleStageType>("BattleStage_C", false, StructReader.ReadsBattleStageTypeArray, LoadBattleStageTypeAy));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sPortalStorage>("Coordinate_C", false, StructReader.ReadsPortalStorageArray, LoadPortal));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sTranferTableStorage>("TP_C", false, StructReader.ReadsTranferTableStorageArray, LoadTranferTable));
        // Story_C is the third table started with the flag set to true, and the only one in this
        // batch.
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sMissionStorage>("Story_C", true, StructReader.ReadsMissionStorageArray, LoadStoryData));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sSkillType>("Skill_C", false, StructReader.ReadsSkillTypeArray, LoadSkillAy));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sShareEffect>("SkillEffect_C", false, StructReader.ReadsShareEffectArray, LoadSkillEffectAy));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sChapterBase>("Chapter_C", false, StructReader.ReadsChapterBaseArray, LoadChapterBaseAy));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sChapterStage>("Stage_C", false, StructReader.ReadsChapterStageArray, LoadChapterStageAy));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sCleanChapterPrize>("Reward_C", false, StructReader.ReadsCleanChapterPrizeArray, LoadmCleanChapterPrizeAy));
        yield return null;
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sNpcValue>("NpcValue_C", false, StructReader.ReadsNpcValueArray, LoadNpcValueAy));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sClassRate>("ClassValue_C", false, StructReader.ReadsClassRateArray, LoadClassValueAy));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sAttrValue>("AttrValue_C", false, StructReader.ReadsAttrValueArray, LoadAttrValueAy));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sPrestigeExpType>("PrestigeExpType_C", false, StructReader.ReadsPrestigeExpTypeArray, LoadPrestigeExpTypeAy));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sSeekWarrior>("SeekWarrior_C", false, StructReader.ReadsSeekWarriorArray, LoadSeekWarriorAy));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sLandMine>("MineBattle_C", false, StructReader.ReadsLandMineArray, LoadLandMineAy));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sBstring>("BString_C", false, StructReader.ReadsBstringArray, LoadBstringAy));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<DiaryStorage>("Diary_C", false, StructReader.ReadDiaryStorageArray, LoadDiaryAy));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sBattleOrder>("BattleOrder_C", false, StructReader.ReadsBattleOrderArray, LoadBattleOrderAy));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sBattleNpcAI>("NPC_AI_C", false, StructReader.ReadsBattleNpcAIArray, LoadBattleNpcAIAy));
        yield return null;
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sSimpleBattle>("SimpleBattle_C", false, StructReader.ReadsSimpleBattleArray, LoadSimpleBattleAy));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sShowEffect>("Effect_C", false, StructReader.ReadsShowEffectArray, LoadShowEffectAy));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sRandomValue>("RandomValue_C", false, StructReader.ReadsRandomValueArray, LoadRandomValueData));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sStore>("Store_C", false, StructReader.ReadsStoreArray, LoadStoreData));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sRandomName>("RandomName_C", false, StructReader.ReadsRandomNameArray, LoadRandomNameData));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sAchievement>("Achievement_C", false, StructReader.ReadsAchievementArray, LoadAchievementAy));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sDirtyWord>("IllegalWord_C", false, StructReader.ReadsDirtyWordArray, LoadDirtyWordData));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sGrowItem>("GrowItem_C", false, StructReader.ReadsGrowItemArray, LoadGrowData));
        // GrowDat_0_C and Event_0_C are the only asset names here with a _0 part, and both feed
        // handlers whose names begin with LoadGlobal.
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sClientGrow>("GrowDat_0_C", false, StructReader.ReadsClientGrowArray, LoadGlobalNpcGrowData));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sDungeon>("Dungeon_C", false, StructReader.ReadsDungeonArray, LoadDungeonData));
        yield return null;
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sArmsTree>("Arms_C", false, StructReader.ReadsArmsTreeArray, LoadArmsTreeData));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sCelebrationType>("Celebration_C", false, StructReader.ReadsCelebrationTypeArray, LoadCelebrationData));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sRankType>("Rank_C", false, StructReader.ReadsRankTypeArray, LoadRankTypeData));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sBuffType>("State_C", false, StructReader.ReadsBuffTypeArray, LoadBuffData));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sCompoundItem>("CompoundItem_C", false, StructReader.ReadsCompoundItemArray, LoadCompoundItemData));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sTiesType>("Fate_C", false, StructReader.ReadsTiesTypeArray, LoadTiesData));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sActData>("ActData_C", false, StructReader.ReadsActDataArray, LoadActData));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sActPrize>("ActPrize_C", false, StructReader.ReadsActPrizeArray, LoadActPrize));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sDayMission>("DayMission_C", false, StructReader.ReadsDayMissionArray, LoadDayMissionData));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sAppellation>("Appellation_C", false, StructReader.ReadsAppellationArray, LoadAppellationAy));
        yield return null;
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sTrainingWarrior>("Training_C", false, StructReader.ReadsTrainingWarriorArray, LoadTrainingAy));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sActTime>("ActTime_C", false, StructReader.ReadsActTimeArray, LoadActTimeData));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sWorldMapTown>("BigMap_C", false, StructReader.ReadsWorldMapTownArray, LoadFirstWorldMapAy));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sTeachInfo>("TeachInfo_C", false, StructReader.ReadsTeachInfoArray, LoadTeachInfoAy));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sTeachStepInfo>("TeachStepInfo_C", false, StructReader.ReadsTeachStepInfoArray, LoadTeachStepInfoAy));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sLeaderType>("Leaderboard_C", false, StructReader.ReadsLeaderTypeArray, LoadLeaderTypeAy));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sOfficeTanlent>("ClassTalent_C", false, StructReader.ReadsOfficeTanlentArray, LoadTanlentAy));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sFormationType>("Fornation_C", false, StructReader.ReadsFormationTypeArray, LoadFormationAy));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sEquipmentSet>("EquipmentSet_C", false, StructReader.ReadsEquipmentSetArray, LoadEquipmentAy));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sTipType>("Tips_C", false, StructReader.ReadsTipTypeArray, LoadTipsAy));
        yield return null;
        // Event_0_C is the last of the four tables started with the flag set to true.
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sEventStorage>("Event_0_C", true, StructReader.ReadsEventStorageArray, LoadGlobalEventDataAy));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sLvUpGuideType>("LvUpGuide_C", false, StructReader.ReadsLvUpGuideTypeArray, LoadLvUpGuideInfoAy));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sCollection>("Collection_C", false, StructReader.ReadsCollectionArray, LoadCollectionInfoAy));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sMainBtnType>("UIOpen_C", false, StructReader.ReadsMainBtnTypeArray, LoadMainBtnInfoAy));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sClassSkill>("ClassSkill_C", false, StructReader.ReadsClassSkillArray, LoadClassSkillInfoAy));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sCardType>("Atlas_C", false, StructReader.ReadsCardTypeArray, LoadCardTypeAy));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sCardCombin>("Combination_C", false, StructReader.ReadsCardCombinArray, LoadCardCombinAy));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sCardSocre>("Integration_C", false, StructReader.ReadsCardSocreArray, LoadCardSocreAy));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sWarriorStar>("Star_C", false, StructReader.ReadsWarriorStarArray, LoadWarriorStar));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sTeachVoiceType>("TVoice_C", false, StructReader.ReadsTeachVoiceTypeArray, LoadTeachVoice));
        yield return null;
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sWarriorSupport>("Reinforcements_C", false, StructReader.ReadsWarriorSupportArray, LoadWarriorSupport));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sReddotInfo>("FunctionGuide_C", false, StructReader.ReadsReddotInfoArray, LoadReddotAy));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sCashFlowData>("CashFlowData_C", false, StructReader.ReadsCashFlowDataArray, LoadCashFlowData));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sPickingType>("PickingThing_C", false, StructReader.ReadsPickingTypeArray, LoadPickingData));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sBingoItemType>("BingoData_C", false, StructReader.ReadsBingoItemTypeArray, LoadBingoItemTypeAy));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sNewHandString>("NewHandString_C", false, StructReader.ReadsNewHandStringArray, LoadNewHandStringAy));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sInternalAffairsMapData>("FortressMap_C", false, StructReader.ReadsInternalAffairsMapDataArray, LoadInternalAffairsMapData));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sInternalAffairsTownData>("Fortress_C", false, StructReader.ReadsInternalAffairsTownDataArray, LoadInternalAffairsTownData));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sInternalAffairsBuildData>("FortressBuilding_C", false, StructReader.ReadsInternalAffairsBuildDataArray, LoadInternalAffairsBuildData));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sInternalAffairsLandData>("FortressLand_C", false, StructReader.ReadsInternalAffairsLandDataArray, LoadInternalAffairsLandData));
        // This is the last one-frame yield before the wait. The nine loaders below all start in
        // one frame, and the wait loop begins in that same frame right after them.
        yield return null;
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sInternalAffairsBuffData>("InternalAffairsBuff_C", false, StructReader.ReadsInternalAffairsBuffDataArray, LoadInternalAffairsLandBuffData));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sFortressRule>("Fortressrule_C", false, StructReader.ReadsFortressRuleArray, LoadsFortress));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sBoss>("Boss_C", false, StructReader.ReadsBossArray, LoadBoss));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sFlagship>("HotStore_C", false, StructReader.ReadsFlagshipArray, LoadFlagshipData));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sAreaBoss>("AreaBoss_C", false, StructReader.ReadsAreaBossArray, LoadAreaBoss));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sTrainUIData>("TrainUI_C", false, StructReader.ReadsTrainUIDataArray, LoadTrainUIDataArray));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sPetData>("Pet_C", false, StructReader.ReadsPetDataArray, LoadPetDataArray));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sPetReinforce>("PetReinforce_C", false, StructReader.ReadsPetReinforceArray, LoadPetReinforceArray));
        CoroutineMgr.StartCoroutineEx(LoadDataFromAsset<sPetDestroy>("PetDestroy_C", false, StructReader.ReadsPetDestroyArray, LoadPetDestroyArray));
        // LoadData itself never advances loadedCount, so how long this loop runs depends only on
        // how that count changes while the loaders run. The exit needs exact equality: a count
        // still below totalCount, or one that has gone past it, both keep the loop running.
        while (loadedCount != totalCount)
        {
            // Waiting one frame per check lets the started loaders make progress between checks. A
            // loop without this yield would hold the main thread, and the coroutines it is waiting
            // for could never advance.
            yield return null;
        }
        // The ready flag is set only after the count has matched, and just before DelRMSLock. As a
        // result, by the time the lock is gone, m_bIsDataReady already reads true.
        m_bIsDataReady = true;
        // This releases the lock taken at the start under the same name. It is reached only once
        // the wait loop has exited.
        RMS.DelRMSLock(lockname);
    }
    #endregion
}
