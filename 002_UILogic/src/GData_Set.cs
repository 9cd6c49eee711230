/*
 * Turns design-table row arrays into lookup dictionaries on the GData singleton, reads raw table
 * bytes from Resources with optional decompression, and collects string IDs from many loaded
 * tables into the shared static dataIDList. Most Load methods follow one pattern: size a
 * dictionary by the row count, key it by one field of each row, skip zero keys where checked, and
 * keep the first row for a repeated key. Methods that create a fresh dictionary return early on an
 * empty array, so the previous table stays in place. The ones that reuse and Clear an existing
 * dictionary do so before the empty check, so an empty array leaves that table empty. A few also
 * push the new data into other singletons (MissionManager, SeekWarriorSys). ReadAllDataStrIDToList
 * reads many of these dictionaries, so it belongs after loading.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class GData : Singleton<GData> {
    /// <summary>
    /// Starts by clearing the static dataIDList and then hands every table's values to GetID, so
    /// only IDs from this call remain. The returned reference is that same static list, not a copy,
    /// so a later call clears a list an earlier caller may still hold. Apart from mBingoItemTypeAy,
    /// each dictionary is read through .Values without a null check, and any one still null throws
    /// a NullReferenceException.
    /// </summary>
    public static List<uint> ReadAllDataStrIDToList() {
        dataIDList.Clear();

        Inst.GetID<sTalk>(Inst.mTalk.Values.ToList());
        Inst.GetID<sChapterBase>(Inst.mChapterBaseAy.Values.ToList());
        Inst.GetID<sSceneType>(Inst.mSceneTypeAy.Values.ToList());
        Inst.GetID<sWarriorType>(Inst.mWarriorTypeAy.Values.ToList());
        Inst.GetID<sItemType>(Inst.mItemTypeAy.Values.ToList());
        Inst.GetID<sNpcBasic>(Inst.mNpcBasicAy.Values.ToList());
        Inst.GetID<sBattleStageType>(Inst.mBattleStageTypeAy.Values.ToList());
        Inst.GetID<Mission>(Inst.mMissionAy.Values.ToList());
        Inst.GetID<sChapterStage>(Inst.mChapterStageAy.Values.ToList());
        Inst.GetID<sNpcValue>(Inst.mNpcValueAy.Values.ToList());
        Inst.GetID<sClassRate>(Inst.mClassRateAy.Values.ToList());
        Inst.GetID<sSeekWarrior>(Inst.mSeekWarriorAy.Values.ToList());
        Inst.GetID<sBattleOrder>(Inst.mBattleOrderAy.Values.ToList());
        Inst.GetID<sStore>(Inst.mStoreAy.Values.ToList());
        Inst.GetID<sDungeon>(Inst.mDungeonAy.Values.ToList());
        Inst.GetID<sCelebrationType>(Inst.mCelebrationAy.Values.ToList());
        Inst.GetID<sRankType>(Inst.mRankTypeAy.Values.ToList());
        Inst.GetID<sBuffType>(Inst.mBuffTypeAy.Values.ToList());
        Inst.GetID<sTiesType>(Inst.mTiesAy.Values.ToList());
        Inst.GetID<sActPrize>(Inst.mActPrizeAy.Values.ToList());
        Inst.GetID<sDayMission>(Inst.mDayMissionAy.Values.ToList());
        Inst.GetID<sWorldMapTown>(Inst.mFirstWorldMapAy.Values.ToList());
        Inst.GetID<sTeachInfo>(Inst.mTeachInfoAy.Values.ToList());
        Inst.GetID<sTeachStepInfo>(Inst.mTeachStepInfoAy.Values.ToList());
        Inst.GetID<sLeaderType>(Inst.mLeaderDic.Values.ToList());
        Inst.GetID<sOfficeTanlent>(Inst.mTanlentAy.Values.ToList());
        Inst.GetID<sFormationType>(Inst.mFormationAy.Values.ToList());
        Inst.GetID<sEquipmentSet>(Inst.mEquipmentSetAy.Values.ToList());
        Inst.GetID<sTipType>(Inst.mTipAy.Values.ToList());
        Inst.GetID<sLvUpGuideType>(Inst.mLvUpGuideInfoAy.Values.ToList());
        Inst.GetID<sCardCombin>(Inst.mCardCombins.Values.ToList());
        Inst.GetID<sTeachVoiceType>(Inst.mTeachVoiceAy.Values.ToList());
        Inst.GetID<sWarriorSupport>(Inst.mWarriorSupport.Values.ToList());
        Inst.GetID<sCashFlowData>(Inst.mCashFlowDataAy.Values.ToList());
        Inst.GetID<sPickingType>(Inst.mPickingInfoAy.Values.ToList());
        Inst.GetID<sSkillType>(Inst.mSkillAy.Values.ToList());
        Inst.GetID<sReddotInfo>(Inst.mReddotInfoAy.Values.ToList());
        Inst.GetID<sClientGrow>(Inst.mNpcGrowAy.Values.ToList());
        Inst.GetID<sFloor>(Inst.mFloorAy.Values.ToList());
        Inst.GetID<sActData>(Inst.mActDataAy.Values.ToList());
        Inst.GetID<sEvent>(Inst.mGlobalEventAy.Values.ToList());

        // Each value in mCollectionAy is itself a collection of sCollection, so GetID runs once
        // per group rather than once for the whole table.
        var collectionData = Inst.mCollectionAy.Values.ToArray();
        for(int i = 0; i < collectionData.Length; ++i) {
            Inst.GetID<sCollection>(collectionData[i].ToList());
        }

        // mMainBtnAy has the same nested shape as mCollectionAy: one GetID call per inner group of
        // sMainBtnType.
        var mainbtnData = Inst.mMainBtnAy.Values.ToArray();
        for(int i = 0; i < mainbtnData.Length; i++) {
            Inst.GetID<sMainBtnType>(mainbtnData[i].ToList());
        }

        // This is the only table here that may be unloaded; when it is null, it adds no IDs and
        // raises no error.
        if(null != Inst.mBingoItemTypeAy) {
            Inst.GetID<sBingoItemType>(Inst.mBingoItemTypeAy.Values.ToList());
        }

        Inst.GetID<sNewHandString>(Inst.mNewHandStringAy.Values.ToList());

        return dataIDList;
    }

    /// <summary>
    /// Loads the asset at "Table/" + filename through Resources.Load, takes its bytes, and by
    /// default runs TPacket.DeCompress over the whole array from offset 0.
    /// </summary>
    public static byte[] LoadByteData(string filename,bool isCompress =true) {
        RMSUnityObject RmsObj = new RMSUnityObject();
        // The named file is a design table under Resources/Table. The loaded object must be a
        // TextAsset; otherwise the cast yields null and reading bytes throws.
        RmsObj.data = Resources.Load("Table/" + filename, typeof(TextAsset));
        byte[] data = (RmsObj.data as TextAsset).bytes;
        // isCompress defaults to true, so a caller reading a table stored uncompressed must pass
        // false, or the raw bytes go through DeCompress.
        if(isCompress) {
            return TPacket.DeCompress(data,0,data.Length);
        }
        return data;
    }

    public static byte[] LoadByteDataByPath(string path,bool isCompress = true) {
        RMSUnityObject RmsObj = new RMSUnityObject();
        byte[] data = (RmsObj.data as TextAsset).bytes;
        if(isCompress) {
            return TPacket.DeCompress(data,0,data.Length);
        }
        return data;
    }

    /// <summary>
    /// Builds mGlobalText from string ID to text. Rows with stringID 0 are skipped, and for a
    /// repeated ID the first row's text is kept. An empty array returns before replacing the
    /// dictionary, so earlier text stays available.
    /// </summary>
    void LoadTextAy(sLoadText[] data) {
        if(data.Length <= 0) {
            return;
        }

        // Giving the row count as capacity avoids rehashing while filling; skipped rows only leave
        // spare capacity.
        mGlobalText = new Dictionary<uint, string>(data.Length);
        for(int i = 0; i < data.Length; i++) {
            if(data[i].stringID != 0 && !mGlobalText.ContainsKey(data[i].stringID)) {
                mGlobalText.Add(data[i].stringID,data[i].Text);
            }
        }

    }

    /// <summary>
    /// Fills mTalk keyed by ID with the same rules as the text table: zero IDs and repeats are
    /// dropped, and an empty array keeps the old dictionary.
    /// </summary>
    void LoadTalkAy(sTalk[] data) {
        if(data.Length <= 0) {
            return;
        }

        mTalk = new Dictionary<uint, sTalk>(data.Length);
        for(int i = 0; i < data.Length; i++) {
            if(data[i].ID != 0 && !mTalk.ContainsKey(data[i].ID)) {
                mTalk.Add(data[i].ID,data[i]);
            }
        }
    }

    /// <summary>
    /// Reuses mGlobalNpcGrowAy and clears it before the empty check, so an empty array empties the
    /// table. The zero test is on NpcID but the key is SceneIndex. For example, rows (NpcID 5,
    /// Scene 3), (NpcID 0, Scene 4), (NpcID 7, Scene 3) leave one entry: scene 3 maps to the NpcID
    /// 5 row.
    /// </summary>
    void LoadGlobalNpcGrowData(sClientGrow[] data) {
        if(null == mGlobalNpcGrowAy) {
            mGlobalNpcGrowAy = new Dictionary<ushort, sClientGrow>(data.Length);
        } else {
            mGlobalNpcGrowAy.Clear();
        }

        if(data.Length <= 0) {
            return;
        }

        for(ushort i = 0; i < data.Length; i++) {
            if(data[i].NpcID != 0 && !mGlobalNpcGrowAy.ContainsKey(data[i].SceneIndex)) {
                mGlobalNpcGrowAy.Add(data[i].SceneIndex,data[i]);
            }
        }
    }

    /// <summary>
    /// Same filter and keying as LoadGlobalNpcGrowData, but it writes mNpcGrowAy, the dictionary
    /// that ReadAllDataStrIDToList reads for sClientGrow IDs.
    /// </summary>
    void LoadNpcGrowData(sClientGrow[] data) {
        if(null == mNpcGrowAy) {
            mNpcGrowAy = new Dictionary<ushort, sClientGrow>(data.Length);
        } else {
            mNpcGrowAy.Clear();
        }
        
        if(data.Length <= 0) {
            return;
        }

        for(ushort i = 0; i < data.Length; i++) {
            if(data[i].NpcID != 0 && !mNpcGrowAy.ContainsKey(data[i].SceneIndex)) {
                mNpcGrowAy.Add(data[i].SceneIndex,data[i]);
            }
        }
    }

    /// <summary>
    /// Clear-then-fill keyed by ID. The else branch catches zero IDs as well as repeats, so a row
    /// with ID 0 also logs "RandomValue_C ID Repeat : 0" before being skipped.
    /// </summary>
    void LoadRandomValueData(sRandomValue[] data) {
        if(null == mRandomValue) {
            mRandomValue = new Dictionary<ushort, sRandomValue>(data.Length);
        } else {
            mRandomValue.Clear();
        }
        
        if(data.Length <= 0) {
            return;
        }

        for(ushort i = 0; i < data.Length; i++) {
            if(data[i].ID != 0 && !mRandomValue.ContainsKey(data[i].ID)) {
                mRandomValue.Add(data[i].ID,data[i]);
            } else {
                D.error("RandomValue_C ID Repeat : " + data[i].ID);
            }
        }
    }

    /// <summary>
    /// Clear-then-fill keyed by ID. Zero and repeated IDs are dropped without a log, unlike the
    /// random value table.
    /// </summary>
    void LoadRandomNameData(sRandomName[] data) {
        if(null == mRandomName) {
            mRandomName = new Dictionary<ushort, sRandomName>(data.Length);
        } else {
            mRandomName.Clear();
        }

        if(data.Length <= 0) {
            return;
        }

        for(ushort i = 0; i < data.Length; i++) {
            if(data[i].ID != 0 && !mRandomName.ContainsKey(data[i].ID)) {
                mRandomName.Add(data[i].ID,data[i]);
            }
        }
    }

    /// <summary>
    /// Same clear-then-fill as the random name table. A repeated or zero ID is silently dropped,
    /// and the first row wins.
    /// </summary>
    void LoadDirtyWordData(sDirtyWord[] data) {
        if(null == mDirtyWord) {
            mDirtyWord = new Dictionary<ushort, sDirtyWord>(data.Length);
        } else {
            mDirtyWord.Clear();
        }

        if(data.Length <= 0) {
            return;
        }

        for(ushort i = 0; i < data.Length; i++) {
            if(data[i].ID != 0 && !mDirtyWord.ContainsKey(data[i].ID)) {
                mDirtyWord.Add(data[i].ID,data[i]);
            }
        }
    }

    /// <summary>
    /// Reuses and clears mStoreAy, so an empty array leaves no stores. A zero or repeated ID is
    /// logged through D.error as a repeat and skipped.
    /// </summary>
    void LoadStoreData(sStore[] data) {
        if(null == mStoreAy) {
            mStoreAy = new Dictionary<ushort, sStore>(data.Length);
        } else {
            mStoreAy.Clear();
        }

        if(data.Length <= 0) {
            return;
        }

        for(int i = 0; i < data.Length; i++) {
            if(data[i].ID != 0 && !mStoreAy.ContainsKey(data[i].ID)) {
                mStoreAy.Add(data[i].ID,data[i]);
            } else {
                D.error("Store_C ID Repeat : " + data[i].ID);
            }
        }
    }

    /// <summary>
    /// Keyed by NpcID rather than a generic ID, and only replaced when rows exist. Rows with NpcID
    /// 0 are never stored.
    /// </summary>
    void LoadNpcBasicData(sNpcBasic[] data) {
        if(data.Length <= 0) {
            return;
        }

        mNpcBasicAy = new Dictionary<ushort, sNpcBasic>(data.Length);
        for(ushort i = 0; i < data.Length; i++) {
            if(data[i].NpcID != 0 && !mNpcBasicAy.ContainsKey(data[i].NpcID)) {
                mNpcBasicAy.Add(data[i].NpcID,data[i]);
            }
        }
    }

    /// <summary>
    /// Same fresh-dictionary pattern keyed by ID. Zero IDs and repeats are skipped.
    /// </summary>
    public void LoadSimpleAppearanceAy(sSimpleAppearanceData[] data) {
        if(data.Length <= 0) {
            return;
        }

        mSimpleAppearanceAy = new Dictionary<ushort, sSimpleAppearanceData>(data.Length);
        for(ushort i = 0; i < data.Length; i++) {
            if(data[i].ID != 0 && !mSimpleAppearanceAy.ContainsKey(data[i].ID)) {
                mSimpleAppearanceAy.Add(data[i].ID,data[i]);
            }
        }
    }

    /// <summary>
    /// Each row with a nonzero, unseen FlagID becomes a Mission built from that row by ref. The
    /// Mission is stored under the FlagID cast to int and also registered with MissionManager. A
    /// repeated FlagID is neither stored nor registered a second time.
    /// </summary>
    void LoadStoryData(sMissionStorage[] data) {
        if(data.Length <= 0) {
            return;
        }

        mMissionAy = new Dictionary<int, Mission>(data.Length);
        for(int i = 0; i < data.Length; i++) {
            // The key test reads the storage row's FlagID, while the Add uses the new Mission's
            // FlagID. The two must match for the duplicate check to hold.
            if(data[i].conditionData.FlagID != 0 && !mMissionAy.ContainsKey((int)data[i].conditionData.FlagID)) {
                Mission Mission = new Mission(ref data[i]);
                mMissionAy.Add((int)Mission.conditionData.FlagID,Mission);
                Singleton<MissionManager>.Inst.AddMission(Mission);
            }
        }
    }

    /// <summary>
    /// Converts each storage row into an sPortal keyed by the row's ID. Zero and repeated IDs are
    /// skipped, and an empty array keeps the previous portal table.
    /// </summary>
    public void LoadPortal(sPortalStorage[] data) {
        if(data.Length <= 0) return;

        mPortalAy = new Dictionary<ushort, sPortal>(data.Length);
        sPortal info = new sPortal();
        for(int i = 0; i < data.Length; i++) {
            if(data[i].ID != 0 && !mPortalAy.ContainsKey(data[i].ID)) {
                info = new sPortal(ref data[i]);
                mPortalAy.Add(data[i].ID,info);
            }
        }
    }

    /// <summary>
    /// Reads a square transfer table in which row order also defines the column IDs. The first loop
    /// makes one inner dictionary per distinct row ID. Row IDs must be distinct, because a repeated
    /// ID sends a second pass of the same column keys into one inner dictionary, and Add then
    /// throws.
    /// </summary>
    public void LoadTranferTable(sTranferTableStorage[] data) {
        if(data.Length <= 0) return;

        mTranferAy = new Dictionary<ushort, Dictionary<ushort, ushort>>(data.Length);
        for(ushort i = 0; i < data.Length; i++) {
            if(!mTranferAy.ContainsKey(data[i].ID)) {
                mTranferAy.Add(data[i].ID,new Dictionary<ushort, ushort>());
            }
        }

        // Column col of a row is labelled with the ID of row col. For rows with IDs [10, 20], a
        // row 10 with mRow [0, 5] gives mTranferAy[10] = {10: 0, 20: 5}. An mRow longer than the
        // row count makes data[col] throw IndexOutOfRangeException.
        for(ushort row = 0; row < data.Length; row++) {
            if(!mTranferAy.ContainsKey(data[row].ID)) continue;

            for(ushort col = 0; col < data[row].mRow.Length; col++) {
                if(!mTranferAy.ContainsKey(data[col].ID)) continue;
                mTranferAy[data[row].ID].Add(data[col].ID,data[row].mRow[col]);
            }
        }
    }

    /// <summary>
    /// Reuses and clears mFloorAy, keyed by SceneIndex. There is no zero test, so a row with
    /// SceneIndex 0 is stored like any other, and a repeated scene keeps its first row.
    /// </summary>
    public void LoadFloor(sFloor[] data) {
        if(null == mFloorAy) {
            mFloorAy = new Dictionary<ushort, sFloor>(data.Length);
        } else {
            mFloorAy.Clear();
        }

        if(data.Length <= 0) {
            return;
        }

        for(int i = 0; i < data.Length; i++) {
            if(!mFloorAy.ContainsKey(data[i].SceneIndex)) {
                mFloorAy.Add(data[i].SceneIndex,data[i]);
            }
        }
    }

    /// <summary>
    /// There is no zero-ID filter here, so a skill with ID 0 is stored. A repeated ID keeps its
    /// first row.
    /// </summary>
    void LoadSkillAy(sSkillType[] data) {
        if(data.Length <= 0) {
            return;
        }

        mSkillAy = new Dictionary<ushort, sSkillType>(data.Length);
        for(int i = 0; i < data.Length; i++) {
            if(!mSkillAy.ContainsKey(data[i].ID)) {
                mSkillAy.Add(data[i].ID,data[i]);
            }
        }
    }

    /// <summary>
    /// Fills the effect table, then always adds a default entry at key 0 built from
    /// sShareEffect(true). The table itself must not contain ID 0, or the final Add throws
    /// ArgumentException because the key is already present.
    /// </summary>
    void LoadSkillEffectAy(sShareEffect[] data) {
        if(data.Length <= 0) {
            return;
        }

        mSkillEffectAy = new Dictionary<ushort, sShareEffect>(data.Length);
        for(int i = 0; i < data.Length; i++) {
            if(!mSkillEffectAy.ContainsKey(data[i].ID)) {
                mSkillEffectAy.Add(data[i].ID,data[i]);
            }
        }

        mSkillEffectAy.Add(0,new sShareEffect(true));
    }

    /// <summary>
    /// uint-keyed table. Zero IDs are not filtered, and the first row wins on repeats.
    /// </summary>
    void LoadChapterBaseAy(sChapterBase[] data) {
        if(data.Length <= 0) {
            return;
        }
        mChapterBaseAy = new Dictionary<uint, sChapterBase>(data.Length);
        for(int i = 0; i < data.Length; i++) {
            if(!mChapterBaseAy.ContainsKey(data[i].ID)) {
                mChapterBaseAy.Add(data[i].ID,data[i]);
            }
        }
    }

    /// <summary>
    /// Same uint-keyed fill as the chapter base table, replaced only when rows exist.
    /// </summary>
    void LoadChapterStageAy(sChapterStage[] data) {
        if(data.Length <= 0) {
            return;
        }
        mChapterStageAy = new Dictionary<uint, sChapterStage>(data.Length);
        for(int i = 0; i < data.Length; i++) {
            if(!mChapterStageAy.ContainsKey(data[i].ID)) {
                mChapterStageAy.Add(data[i].ID,data[i]);
            }
        }
    }

    /// <summary>
    /// Same pattern for chapter clear prizes, keyed by uint ID with first-row-wins on repeats.
    /// </summary>
    void LoadmCleanChapterPrizeAy(sCleanChapterPrize[] data) {
        if(data.Length <= 0) {
            return;
        }
        mCleanChapterPrizeAy = new Dictionary<uint, sCleanChapterPrize>(data.Length);
        for(int i = 0; i < data.Length; i++) {
            if(!mCleanChapterPrizeAy.ContainsKey(data[i].ID)) {
                mCleanChapterPrizeAy.Add(data[i].ID,data[i]);
            }
        }
    }

    /// <summary>
    /// ushort-keyed by ID with no zero filter. An empty array keeps the previous NPC value table.
    /// </summary>
    void LoadNpcValueAy(sNpcValue[] data) {
        if(data.Length <= 0) {
            return;
        }

        mNpcValueAy = new Dictionary<ushort, sNpcValue>(data.Length);
        for(int i = 0; i < data.Length; i++) {
            if(!mNpcValueAy.ContainsKey(data[i].ID)) {
                mNpcValueAy.Add(data[i].ID,data[i]);
            }
        }
    }

    /// <summary>
    /// Builds mClassRateAy from sClassRate rows, keyed by ID, with first-row-wins on repeats.
    /// </summary>
    public void LoadClassValueAy(sClassRate[] data) {
        if(data.Length <= 0) {
            return;
        }

        mClassRateAy = new Dictionary<ushort, sClassRate>(data.Length);
        for(int i = 0; i < data.Length; i++) {
            if(!mClassRateAy.ContainsKey(data[i].ID)) {
                mClassRateAy.Add(data[i].ID,data[i]);
            }
        }
    }

    /// <summary>
    /// Same fill for attribute values keyed by ID.
    /// </summary>
    public void LoadAttrValueAy(sAttrValue[] data) {
        if(data.Length <= 0) {
            return;
        }

        mAttrValueAy = new Dictionary<ushort, sAttrValue>(data.Length);
        for(int i = 0; i < data.Length; i++) {
            if(!mAttrValueAy.ContainsKey(data[i].ID)) {
                mAttrValueAy.Add(data[i].ID,data[i]);
            }
        }
    }

    /// <summary>
    /// Keyed by Level instead of an ID, so one row per level is kept. A repeated level keeps its
    /// first row.
    /// </summary>
    public void LoadPrestigeExpTypeAy(sPrestigeExpType[] data) {
        if(data.Length <= 0) {
            return;
        }

        mPrestigeExpTypeAy = new Dictionary<ushort, sPrestigeExpType>(data.Length);
        for(int i = 0; i < data.Length; i++) {
            if(!mPrestigeExpTypeAy.ContainsKey(data[i].Level)) {
                mPrestigeExpTypeAy.Add(data[i].Level,data[i]);
            }
        }
    }

    /// <summary>
    /// Keyed by an int ID. Zero is not filtered, and the first row wins.
    /// </summary>
    public void LoadAniTimeAy(sAniDataInfo[] data) {
        if(data.Length <= 0) {
            return;
        }

        mAniTimeInfoAy = new Dictionary<int, sAniDataInfo>(data.Length);
        for(int i = 0; i < data.Length; i++) {
            if(!mAniTimeInfoAy.ContainsKey(data[i].ID)) {
                mAniTimeInfoAy.Add(data[i].ID,data[i]);
            }
        }
    }

    /// <summary>
    /// The key pairs SceneID with BlockNo, and KeyValuePair's default struct equality compares both
    /// fields. The dictionary is created once and never cleared, so later calls merge rows into it.
    /// If (3, 7) appears in two calls, the row from the first call stays.
    /// </summary>
    public void LoadLandMineAy(sLandMine[] data) {
        if(data.Length <= 0) {
            return;
        }

        if(null == mLandMineAy) {
            mLandMineAy = new Dictionary<KeyValuePair<ushort, ushort>, sLandMine>();
        }

        for(int i = 0; i < data.Length; i++) {
            KeyValuePair<ushort, ushort> key = new KeyValuePair<ushort, ushort>(data[i].SceneID,data[i].BlockNo);
            if(!mLandMineAy.ContainsKey(key)) {
                mLandMineAy.Add(key,data[i]);
            }
        }
    }

    /// <summary>
    /// Like the land mine table, this dictionary accumulates across calls, keyed by BattleID. A
    /// battle already present keeps its first row.
    /// </summary>
    public void LoadSimpleBattleAy(sSimpleBattle[] data) {
        if(data.Length <= 0) {
            return;
        }

        if(null == mSimpleBattleAy) {
            mSimpleBattleAy = new Dictionary<ushort, sSimpleBattle>();
        }

        for(int i = 0; i < data.Length; i++) {
            if(!mSimpleBattleAy.ContainsKey(data[i].BattleID)) {
                mSimpleBattleAy.Add(data[i].BattleID,data[i]);
            }
        }
    }

    /// <summary>
    /// After replacing mSeekWarriorAy, it calls SeekWarriorSys.UpdateSeekWarriorArea so that system
    /// recomputes from the new table. An empty array returns first, so no refresh happens and the
    /// old table remains.
    /// </summary>
    void LoadSeekWarriorAy(sSeekWarrior[] data) {
        if(data.Length <= 0) {
            return;
        }

        mSeekWarriorAy = new Dictionary<ushort, sSeekWarrior>(data.Length);
        for(int i = 0; i < data.Length; i++) {
            if(!mSeekWarriorAy.ContainsKey(data[i].ID)) {
                mSeekWarriorAy.Add(data[i].ID,data[i]);
            }
        }
        Singleton<SeekWarriorSys>.Inst.UpdateSeekWarriorArea();
    }

    /// <summary>
    /// Stores only each row's StringBaseId per EBstringKind, not the whole row. The first row of a
    /// kind wins.
    /// </summary>
    public void LoadBstringAy(sBstring[] data) {
        if(data.Length <= 0) {
            return;
        }

        mBstringAy = new Dictionary<EBstringKind, uint>(data.Length);
        for(int i = 0; i < data.Length; i++) {
            if(!mBstringAy.ContainsKey(data[i].Kind)) {
                mBstringAy.Add(data[i].Kind,data[i].StringBaseId);
            }
        }
    }

    /// <summary>
    /// Groups FlagIDs by Chapter into Diary records. GetMissionKind 1 puts the FlagID in MainList
    /// and 2 puts it in CountryList, while any other kind is dropped. A chapter's Diary is still
    /// created on its first row even when that row's kind is dropped. For example, rows (ch 1, kind
    /// 3) and (ch 1, kind 1) give chapter 1 a Diary with one MainList entry.
    /// </summary>
    public void LoadDiaryAy(DiaryStorage[] data) {
        if(data.Length <= 0) {
            return;
        }
        mDiaryAy = new Dictionary<byte, Diary>();
        for(int i = 0; i < data.Length; i++) {
            if(mDiaryAy.ContainsKey(data[i].Chapter)) {
                switch(GetMissionKind(data[i].FlagID)) {
                    case 1:
                        mDiaryAy[data[i].Chapter].MainList.Add(data[i].FlagID);
                        break;

                    case 2:
                        mDiaryAy[data[i].Chapter].CountryList.Add(data[i].FlagID);
                        break;
                }
            } else {
                Diary Diary = new Diary(true);
                Diary.Chapter = data[i].Chapter;
                switch(GetMissionKind(data[i].FlagID)) {
                    case 1:
                        Diary.MainList.Add(data[i].FlagID);
                        break;

                    case 2:
                        Diary.CountryList.Add(data[i].FlagID);
                        break;
                }
                mDiaryAy.Add(data[i].Chapter,Diary);
            }
        }
    }

    /// <summary>
    /// uint-keyed battle orders. Repeats keep their first row, and an empty array keeps the old
    /// table.
    /// </summary>
    public void LoadBattleOrderAy(sBattleOrder[] data) {
        if(data.Length <= 0) {
            return;
        }

        mBattleOrderAy = new Dictionary<uint, sBattleOrder>(data.Length);
        for(int i = 0; i < data.Length; i++) {
            if(!mBattleOrderAy.ContainsKey(data[i].ID)) {
                mBattleOrderAy.Add(data[i].ID,data[i]);
            }
        }
    }

    /// <summary>
    /// Keyed by the row's Index field rather than an ID. The first row per index is kept.
    /// </summary>
    public void LoadBattleNpcAIAy(sBattleNpcAI[] data) {
        if(data.Length <= 0) {
            return;
        }
        mBattleNpcAIAy = new Dictionary<ushort, sBattleNpcAI>(data.Length);
        for(int i = 0; i < data.Length; i++) {
            if(!mBattleNpcAIAy.ContainsKey(data[i].Index)) {
                mBattleNpcAIAy.Add(data[i].Index,data[i]);
            }
        }
    }

    /// <summary>
    /// ushort-keyed show effects with first-row-wins and no zero filter.
    /// </summary>
    void LoadShowEffectAy(sShowEffect[] data) {
        if(data.Length <= 0) {
            return;
        }

        mShowEffectAy = new Dictionary<ushort, sShowEffect>(data.Length);
        for(int i = 0; i < data.Length; i++) {
            if(!mShowEffectAy.ContainsKey(data[i].ID)) {
                mShowEffectAy.Add(data[i].ID,data[i]);
            }
        }
    }

    /// <summary>
    /// Unlike most neighbouring tables, achievements with ID 0 are skipped as well as repeats.
    /// </summary>
    public void LoadAchievementAy(sAchievement[] data) {
        if(data.Length <= 0) {
            return;
        }

        mAchievementAy = new Dictionary<ushort, sAchievement>(data.Length);
        for(int i = 0; i < data.Length; i++) {
            if(data[i].ID != 0 && !mAchievementAy.ContainsKey(data[i].ID)) {
                mAchievementAy.Add(data[i].ID,data[i]);
            }
        }
    }

    /// <summary>
    /// Each storage row with a nonzero, unseen PlayID is converted to an sTweenPlay by ref and
    /// stored under the converted object's PlayID.
    /// </summary>
    public void LoadTweenPlay(sTweendPlayStorage[] data) {
        if(data.Length <= 0) {
            return;
        }

        mTweenPlayAy = new Dictionary<ushort, sTweenPlay>(data.Length);
        for(int i = 0; i < data.Length; i++) {
            if(data[i].PlayID != 0 && !mTweenPlayAy.ContainsKey(data[i].PlayID)) {
                sTweenPlay TweenPlay = new sTweenPlay(ref data[i]);
                mTweenPlayAy.Add(TweenPlay.PlayID,TweenPlay);
            }
        }
    }

    /// <summary>
    /// Keyed by the byte Lv field. A repeated level is logged through D.error and skipped, so the
    /// first row per level is kept.
    /// </summary>
    public void LoadGrowData(sGrowItem[] data) {
        if(data.Length <= 0) {
            return;
        }

        mGrowItemAy = new Dictionary<byte, sGrowItem>(data.Length);
        for(int i = 0; i < data.Length; i++) {
            if(!mGrowItemAy.ContainsKey(data[i].Lv)) {
                mGrowItemAy.Add(data[i].Lv,data[i]);
            } else {
                D.error("GrowItem_C ID Repeat : " + data[i].Lv);
            }
        }
    }

    /// <summary>
    /// uint-keyed dungeons, replaced only when rows exist. Repeats keep the first row.
    /// </summary>
    public void LoadDungeonData(sDungeon[] data) {
        if(data.Length <= 0) {
            return;
        }

        mDungeonAy = new Dictionary<uint, sDungeon>(data.Length);
        for(int i = 0; i < data.Length; i++) {
            if(!mDungeonAy.ContainsKey(data[i].ID)) {
                mDungeonAy.Add(data[i].ID,data[i]);
            }
        }
    }
    /// <summary>
    /// ushort-keyed arms tree rows by ID. Zero is not filtered, and the first row wins on repeats.
    /// </summary>
    public void LoadArmsTreeData(sArmsTree[] data) {
        if(data.Length <= 0) {
            return;
        }
        mArmsTreeData = new Dictionary<ushort, sArmsTree>(data.Length);
        for(int i = 0; i < data.Length; i++) {
            if(!mArmsTreeData.ContainsKey(data[i].ID)) {
                mArmsTreeData.Add(data[i].ID,data[i]);
            }
        }
    }
}
