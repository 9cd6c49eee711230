/*
 * GData is a singleton that holds the game's configuration tables as dictionaries keyed by id,
 * along with screen size values and a server clock offset. Its three loader coroutines fetch a
 * JSON array of T from one of three places: the resource server (decompressed depending on the
 * response headers), the web root (with a cache-busting query), or a local compressed TextAsset.
 * Each loader deserializes the array, bumps loadedCount and passes the array to the caller's
 * callback. loadProgress reports loadedCount against a fixed total. Server time is kept as an
 * offset from the local clock, so SetServerTime must run before ServerDateTime holds anything but
 * default(DateTime).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;
using Newtonsoft.Json;
using static RMS;
using UnityEngine;

using CItem = CItemDetails.eCelebrationType;

//全局数据文件，配置表信息存储管理
// !!IMPORTANT!! 开发者注意在这个类增删数据类型时，要对应到ConfigData_Editor.cs里


public partial class GData : Singleton<GData>
    {
        /// <summary>
        /// Server time minus local time, as set by SetServerTime; adding it to DateTime.Now
        /// estimates server time, e.g. a server six hours ahead of the device gives +6h.
        /// </summary>
        public TimeSpan mServerTimeSpan;

        /// <summary>
        /// Cached estimate that changes only when UpdateServerTime runs, so reading it later
        /// returns the time as of that call, not the current time.
        /// </summary>
        public DateTime mServerDateTime;
        private bool mWidthView = false;
        private float mGameWidth = 0f; //游戏宽
        private float mGameHeight = 0f; //游戏高
        /// <summary>
        /// Both offsets are half of the matching dimension and are kept in step only by the
        /// GameWidth and GameHeight setters; writing mGameWidth or mGameHeight directly would leave
        /// the offset stale.
        /// </summary>
        private float mGameWidthOffset = 0; //游戏宽偏移量
        private float mGameHeightOffset = 0; //游戏高偏移量
        private int mDataSize = 0;
        private Dictionary<int, sEvent> mGlobalEventAy; //事件表
        private Dictionary<int, sEvent> mLocalEventAy; //地图事件
        private Dictionary<ushort, sSceneType> mSceneTypeAy; //场景表
        private Dictionary<uint, sSceneLimit> mSceneLimitAy; //场景属性
        private Dictionary<ushort, sMapBlockType> mMapBlockAy; //地图块
        private Dictionary<ushort, sSceneObjType> mSceneObjAy; //场景对象
        private Dictionary<ushort, sClientGrow> mNpcGrowAy; //NPC资源
        private Dictionary<int, sRandomPageType> RDPageAy; // 随机剧本路径
        private Dictionary<ushort, sLoadingWarrior> mLoadingWarriorAy; //开场武将动作
        private Dictionary<ushort, sWarriorType> mWarriorTypeAy; //武将总类表
        private Dictionary<ushort, sItemType> mItemTypeAy; //物品总类表
        private Dictionary<ushort, sPrizeType> mPrizeTypeAy; //三选一战利品总类表
        private Dictionary<uint, string> mGlobalText; // 全局Unity文本
        private Dictionary<ushort, sClientGrow> mGlobalNpcGrowAy; //全局场景NPC成长表
        private Dictionary<ushort, sNpcBasic> mNpcBasicAy; //NPC基础配置表 11.10 新增Add
        private Dictionary<uint, sTalk> mTalk; // 对话内容
        private Dictionary<ushort, sSimpleAppearanceData> mSimpleAppearanceAy; // 云的配置
        private Dictionary<ushort, sBattleStageType> mBattleStageTypeAy; //战场舞台触发
        private Dictionary<int, Mission> mMissionAy; //任务
        private Dictionary<ushort, sPortal> mPortalAy; //传送点
        private Dictionary<ushort, Dictionary<ushort, ushort>> mTranferAy; //传送阵
        private Dictionary<ushort, sFloor> mFloorAy; //地板数据
        private Dictionary<ushort, sSkillType> mSkillAy; //技能表
        private Dictionary<ushort, sShareEffect> mSkillEffectAy; //技能效果表
        // 北伐战场章节相关
        private Dictionary<uint, sChapterBase> mChapterBaseAy;
        private Dictionary<uint, sChapterStage> mChapterStageAy;
        private Dictionary<uint, sCleanChapterPrize> mCleanChapterPrizeAy; //扫荡物品表
        private Dictionary<ushort, sNpcValue> mNpcValueAy;
        private Dictionary<ushort, sClassRate> mClassRateAy;
        private Dictionary<ushort, sAttrValue> mAttrValueAy;
        private Dictionary<ushort, sPrestigeExpType> mPrestigeExpTypeAy;
        private Dictionary<int, sAniDataInfo> mAniTimeInfoAy;
        /// <summary>
        /// Keyed by a pair of ushorts; KeyValuePair is a struct compared field by field, so a
        /// lookup matches only when both the Key and the Value parts are equal.
        /// </summary>
        private Dictionary<KeyValuePair<ushort, ushort>, sLandMine> mLandMineAy;
        private Dictionary<ushort, sSimpleBattle> mSimpleBattleAy;
        private Dictionary<ushort, sSeekWarrior> mSeekWarriorAy; // 访贤武将信息
        private Dictionary<EBstringKind, uint> mBstringAy; //战斗字符串表
        private Dictionary<byte, Diary> mDiaryAy;
        private Dictionary<uint, sBattleOrder> mBattleOrderAy;
        private Dictionary<ushort, sBattleNpcAI> mBattleNpcAIAy;
        private Dictionary<ushort, sShowEffect> mShowEffectAy; // 特殊效果表
        private Dictionary<ushort, sRandomValue> mRandomValue;
        private Dictionary<ushort, sStore> mStoreAy;
        private Dictionary<ushort, sFlagship> mFlagshipAy; //战船数据表
        private Dictionary<ushort, sAchievement> mAchievementAy; //奇闻录数据表
        private Dictionary<ushort, sRandomName> mRandomName;
        private Dictionary<ushort, sDirtyWord> mDirtyWord;

        private Dictionary<ushort, sTweenPlay> mTweenPlayAy;
        private Dictionary<byte, sGrowItem> mGrowItemAy;
        private Dictionary<uint, sDungeon> mDungeonAy;
        private Dictionary<ushort, sArmsTree> mArmsTreeData; // 武器进度秘籍/兵法

        private Dictionary<ushort, sClientDevice> mDeviceAy;
        private Dictionary<byte, sCelebrationType> mCelebrationAy; // 酒宴喜事
        private Dictionary<ushort, sRankType> mRankTypeAy;
        private Dictionary<ushort, sBuffType> mBuffTypeAy; // buff表
        private Dictionary<ushort, sCompoundItem> mCompoundAy; // 合成表
        private Dictionary<ushort, sTiesType> mTiesAy; // 羁绊表
        private Dictionary<ushort, sActData> mActDataAy; // 运营活动表
        private Dictionary<ushort, sActPrize> mActPrizeAy; // 运营活动领奖表
        private Dictionary<ushort, sDayMission> mDayMissionAy; // 日常奖励
        private Dictionary<ushort, sAppellation> mAppellationAy; // 成就、称号
        private Dictionary<ushort, sTrainingWarrior> mTrainingAy; // 武将培养说明
        private Dictionary<ushort, sOfficeTanlent> mTanlentAy;

        private Dictionary<byte, sActTime> mActTimeAy; // 运营活动表

        private Dictionary<ushort, sWorldMapTown> mFirstWorldMapAy;//世界地图城池信息

        private Dictionary<ushort, sTeachInfo> mTeachInfoAy;//引导
        private Dictionary<ushort, sTeachStepInfo> mTeachStepInfoAy;//引导各步骤修改

        private Dictionary<ushort, sLeaderType> mLeaderDic; // 主角总类表

        private Dictionary<byte, sBattleLimit> mBattleLimitAy; //战斗限制
        private Dictionary<byte, sFormationType> mFormationAy; // 阵法收集
        private Dictionary<ushort, sEquipmentSet> mEquipmentSetAy; //装备套装
        private Dictionary<ushort, sTipType> mTipAy; //游戏提示语句
        private Dictionary<ushort, sLvUpGuideType> mLvUpGuideInfoAy;
        /// <summary>
        /// Values here are lists, so a single key can map to several entries rather than one
        /// record.
        /// </summary>
        private Dictionary<ushort, List<sCollection>> mCollectionAy; // 收藏
        private Dictionary<byte, List<sMainBtnType>> mMainBtnAy; // 主界面按钮
        private Dictionary<byte, List<sClassSkill>> mClassSkillAy; // 兵种技能配置
        //  ---- 圣物解析牌组 -----
        private Dictionary<ushort, sCardType> mCardTypes;
        private Dictionary<byte, sCardCombin> mCardCombins;
        private Dictionary<int, sCardSocre> mCardSocres; // 卡牌结算计算表
        private Dictionary<byte, sWarriorStar> mWarriorStar; //武将主动被动技能表
        private Dictionary<uint, sTeachVoiceType> mTeachVoiceAy;
        private Dictionary<byte, sWarriorSupport> mWarriorSupport;
        private Dictionary<byte, sReddotInfo> mReddotInfoAy;
        private Dictionary<byte, sCashFlowData> mCashFlowDataAy;
        private Dictionary<ushort, sPickingType> mPickingInfoAy;
        private Dictionary<byte, sBingoItemType> mBingoItemTypeAy;

        private Dictionary<ushort, sNewHandString> mNewHandStringAy; // 新手充值

        // 内政数据
        private Dictionary<byte, sInternalAffairsMapData> mInternalAffairsMap;
        private Dictionary<byte, sInternalAffairsTownData> mInternalAffairsTown;
        private Dictionary<byte, sInternalAffairsBuildData> mInternalAffairsBuild;
        private Dictionary<byte, sInternalAffairsLandData> mInternalAffairsLand;
        private Dictionary<ushort, sInternalAffairsBuffData> mInternalAffairsLandBuff;

        // 据点战数据
        private Dictionary<ushort, sFortressRule> mFortressAy;

        // 世界boss奖励表
        private Dictionary<ushort, sBoss> mBossAy;
        private Dictionary<ushort, sAreaBoss> mAreaBossAy;
        
        private Dictionary<byte, sTrainUIData> mTrainUIDataAy;

        // 天赐宠物表
        private Dictionary<ushort, sPetData> mPetDataAy;
        // 天赐宠物强化表
        private Dictionary<byte, sPetReinforce> mPetReinforceDataAy;
        // 天赐宠物分解表
        private Dictionary<byte, sPetDestroy> mPetDestroyAy;
        // bool值标记数据是否准备完毕（目前只有战斗模块使用）
        private bool m_bIsDataReady = false;

        // 信息收集解析表
        private List<sAnalysisURL> mAnalysisURLList;
        private List<sServer> mServerList;
        private List<sActData> mActDataList; // 以list保存活动，方便排序使用
        private List<sLeaderType> mLeaderList; // 以list保存主角，方便排序使用

        private List<sNotice> mNoticeList;//游戏活动通知（登录）
        /// <summary>
        /// Raised by one after each successful deserialization in any loader, before the callback
        /// runs and even if the result is null; failed downloads or missing assets leave it
        /// unchanged.
        /// </summary>
        public float loadedCount = 0;
        /// <summary>
        /// Divisor for loadProgress; if more loads succeed than this count, progress goes above 1.
        /// </summary>
        public const float totalCount = 92;
        public Action<conditionBeforeSendData> AnalysisUrlLoaded;

        public void SetServerTime(Double time)
        {
            // FromOADate turns an OLE Automation date (whole days plus a fractional time of day)
            // into a DateTime, and subtracting the local now gives the offset, e.g. a server value
            // 0.25 day ahead of the device yields a six-hour span.
            mServerTimeSpan = DateTime.FromOADate(time) - DateTime.Now;
            // Refreshes the cached time right away so ServerDateTime reflects the new offset
            // without waiting for another update.
            UpdateServerTime();
        }

        public void UpdateServerTime()
        {
            mServerDateTime = DateTime.Now.Add(mServerTimeSpan);
            // Every refresh also calls SetLightMove on the SceneSys singleton, so calling this
            // method does more than update the clock.
            MonoSingleton<SceneSys>.Inst.SetLightMove();
        }

        public DateTime ServerDateTime
        {
            get
            {
                return mServerDateTime;
            }
        }

        // 游戏显示模式
        public bool WidthView
        {
            get
            {
                return mWidthView;
            }
            set
            {
                mWidthView = value;
            }
        }

        //游戏初始宽度
        public float GameWidth
        {
            get
            {
                return mGameWidth;
            }
            set
            {
                mGameWidth = value;
                // The offset is the centre of the width, e.g. setting 1280 gives 640.
                mGameWidthOffset = (float)mGameWidth / 2;
            }
        }

        // 游戏宽度偏移量
        public float GameWidthOffset
        {
            get
            {
                return mGameWidthOffset;
            }
        }

        // 游戏初始高度
        public float GameHeight
        {
            get
            {
                return mGameHeight;
            }
            set
            {
                mGameHeight = value;
                mGameHeightOffset = (float)mGameHeight / 2;
            }
        }

        // 游戏高度偏移量
        public float GameHeightOffset
        {
            get
            {
                return mGameHeightOffset;
            }
        }
        //游戏宽度缩放比例
        public float GameWidthScale { get; set; }
        //游戏部分数据总size 2014-7-15
        public int DataSize
        {
            get
            {
                return mDataSize;
            }
        }
        public float loadProgress{
            get{
                // Float division of the counter by the constant total, e.g. 46 completed loads
                // give 0.5.
                return  loadedCount/totalCount;
            }
        }

        public bool IsDataReady
        {
            get { return m_bIsDataReady; }
        }

        /// <summary>
        /// 从WWW加载数据
        /// </summary>
        /// <typeparam name="T">数据类型</typeparam>
        /// <param name="fileName">文件名称前部门，没有后缀</param>
        /// <param name="callback">委托</param>
        private IEnumerator LoadJsonFromWeb<T>(string fileName, EndLoadCallback<T> callback)
        {
            // The platform prefix is applied before the URL is built, so the error message below
            // shows the prefixed name.
            fileName = RMSGlobal.RESOURCES_PLATFORM_PATH + fileName;
            // The ".txt" suffix is appended here; callers pass only the name, without an
            // extension.
            WWW www = new WWW(RMSGlobal.GetBaseServerUrl(fileName + ".txt"));
            // Yielding the WWW suspends the coroutine until the download finishes or fails.
            yield return www;
            T[] data = null;
            if (string.IsNullOrEmpty(www.error))
            {
                byte[] bytes;
                // Content-Encoding takes precedence: a value of "bytes" means the body is used as
                // is, and any other value sends it through SharpZipLib decompression.
                if (www.responseHeaders.ContainsKey("CONTENT-ENCODING"))
                {
                    if (www.responseHeaders["CONTENT-ENCODING"].Equals("bytes"))
                    {
                        bytes = www.bytes;
                    }
                    else
                    {
                        bytes = Singleton<CompressManager>.Inst.Decompress(www.bytes, eCompress.SharpZipLib);
                    }
                }
                else if (www.responseHeaders.ContainsKey("ACCEPT-RANGES"))
                {
                    if (www.responseHeaders["ACCEPT-RANGES"].Equals("bytes"))
                    {
                        bytes = www.bytes;
                    }
                    else
                    {
                        bytes = Singleton<CompressManager>.Inst.Decompress(www.bytes, eCompress.SharpZipLib);
                    }
                }
                else
                {
                    bytes = www.bytes;
                }

                // The bytes are read as UTF-8 text and the whole text must be a JSON array of T;
                // no try block surrounds this, so malformed JSON throws out of the coroutine.
                using (MemoryStream mStream = new MemoryStream(bytes))
                {
                    using (StreamReader sReader = new StreamReader(mStream, Encoding.UTF8))
                    {
                        string content = sReader.ReadToEnd();
                        data = JsonConvert.DeserializeObject<T[]>(content);
                        loadedCount += 1;
                    }
                }
            }
            else
            {
                // On a download error the request is released and the coroutine ends, so the
                // callback never runs and the caller gets no signal beyond the log.
                www.Dispose();
                www = null;
                D.error("can't not find File [" + fileName + "]!!");
                yield break;
            }
            www.Dispose();
            www = null;
            // The callback is skipped both when none was given and when the JSON deserialized to
            // null, for example a body of "null".
            if (callback != null && data != null)
            {
                callback(data);
            }
        }

        /// <summary>
        /// 从根目录下直接加载数据
        /// </summary>
        /// <returns>The json from web root.</returns>
        /// <param name="fileName">File name.</param>
        /// <param name="callback">Callback.</param>
        /// <typeparam name="T">The 1st type parameter.</typeparam>
        private IEnumerator LoadJsonFromWebRoot<T>(string fileName, EndLoadCallback<T> callback)
        {
            // HTTP_PATH is used directly as the base, instead of going through GetBaseServerUrl as
            // LoadJsonFromWeb does.
            fileName = RMSGlobal.HTTP_PATH + fileName;
            // Appending the current OLE date as a query string makes each request URL different,
            // so an HTTP cache cannot serve an older copy of the file.
            WWW www = new WWW(fileName + ".txt?" + DateTime.Now.ToOADate().ToString());
            yield return www;
            D.log(string.Format("-----www's url is : {0}-----", www.url));
            T[] data = null;
            if (string.IsNullOrEmpty(www.error))
            {
                byte[] bytes;
                // Unlike LoadJsonFromWeb, the response headers are not checked and the body is
                // never decompressed.
                bytes = www.bytes;

                using (MemoryStream mStream = new MemoryStream(bytes))
                {
                    using (StreamReader sReader = new StreamReader(mStream, Encoding.UTF8))
                    {
                        string content = sReader.ReadToEnd();
                        data = JsonConvert.DeserializeObject<T[]>(content);
                        // As in the web loader, a deserialization exception here is not caught and
                        // leaves the coroutine.
                        loadedCount += 1;
                    }
                }
            }
            else
            {
                www.Dispose();
                www = null;
                D.error(string.Format("can't not find File [{0}]!!", fileName));
                yield break;
            }
            www.Dispose();
            www = null;
            if (callback != null && data != null)
            {
                callback(data);
            }
        }

        /// <summary>
        /// 从本地资源加载压缩的数据
        /// </summary>
        /// <param name="fileName"> 读取文件名</param>
        private IEnumerator LoadJsonFromAsset<T>(string fileName, EndLoadCallback<T> callback)
        {
            // RMS.LoadEx reports its result through this holder's data field, and yielding its
            // enumerator waits until the load completes.
            RMSUnityObject tempObject = new RMSUnityObject();
            yield return RMS.LoadEx<TextAsset>(fileName, tempObject);
            // A missing asset is only logged with D.log, not as an error, and the callback is not
            // called.
            if (tempObject.data == null)
            {
                D.log("can't not find File [" + fileName + "]!!");
                yield break;
            }
            // The try block covers decompression, deserialization and the callback, so any
            // exception, including one thrown inside the caller's callback, is logged and
            // swallowed here.
            try
            {
                byte[] bytes = ((TextAsset)(tempObject.data)).bytes;
                // The asset bytes always go through TPacket.DeCompress over their full length
                // before they are decoded as UTF-8 JSON.
                bytes = TPacket.DeCompress(bytes, 0, bytes.Length);
                T[] data;
                using (MemoryStream mStream = new MemoryStream(bytes))
                {
                    using (StreamReader sReader = new StreamReader(mStream, Encoding.UTF8))
                    {
                        string content = sReader.ReadToEnd();
                        data = JsonConvert.DeserializeObject<T[]>(content);
                        // Counted once the array is deserialized, before the callback runs, so an
                        // exception in the callback still leaves the load counted.
                        loadedCount += 1;
                    }
                }
                if (callback != null && data != null)
                {
                    callback(data);
                }
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError("Load File [" + fileName + "] Exception !!");
                UnityEngine.Debug.LogException(e);
            }

        }
    }
