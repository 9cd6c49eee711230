/*
 * Tracks which area bosses are currently reported in the world and builds the list the boss UI
 * shows. Boss reports arrive through AssignBossToList and are kept one per NPC ID, and the
 * ThereAreBosses… checks read them. Each RefreshShownBossesList overload filters the configured
 * boss list into mShownBosses and sets mOpenedFromMainUI, which decides whether a row's tag shows
 * the scene name or the boss label. UpdateAreaBossListUnit then fills one row per index, so a
 * refresh must come before rows are filled. Cave scenes are matched by their BigMapID instead of
 * the exact scene ID.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 在畫面上展示可以讀取到的世界王列表
/// </summary>
public partial class AreaBossListSys : Singleton<AreaBossListSys>
{
    private const ushort CAVE_SCENE_START_FROM = 1501;
    private const ushort CAVE_SCENE_END_AT = 1599;

    private bool mOpenedFromMainUI;
    private List<sExistingAreaBoss> mExistingBosses = new List<sExistingAreaBoss>();
    private List<sAreaBoss> mShownBosses = new List<sAreaBoss>();

    /// <summary>
    /// Index 0 colours tags for non-cave scenes and index 1 for cave scenes; only used when the
    /// list was opened from the main UI.
    /// </summary>
    private readonly Color[] mSceneColor = new Color[] { GColor.Game_Color_62, new Color32(246, 127, 74, 255) };
    /// <summary>
    /// Indexed through SwitchCountingMethod, so labels 1 to 6 map to entries 0 to 5; this array and
    /// mAreaBossColor must stay the same length and in the same order.
    /// </summary>
    private readonly uint[] mAreaBossText = new uint[] { 396038, 396039, 396040, 396041, 396042, 396042 };
    private readonly Color[] mAreaBossColor = new Color[] { new Color32(39, 94, 82, 255), GColor.ParserBlue, GColor.ParserPurple, GColor.LemonYellow, GColor.FontRed, GColor.FontRed };

    public int TotalOfShownBosses
    {
        get
        {
            return mShownBosses.Count;
        }
    }

    public bool OpenFromMap
    {
        get; set;
    }

    /// <summary>
    /// 現在時間點世界上是否有世界王存在
    /// </summary>
    /// <returns></returns>
    public bool ThereAreBossesInWorld()
    {
        // A boss counts only if it is marked as appeared and its scene passes CheckSceneIsOpened;
        // the first match returns true, and an empty list gives false.
        for(int i = 0; i < mExistingBosses.Count; i++)
        {
            if(mExistingBosses[i].mIsAppear)
            {
                if(CheckSceneIsOpened(mExistingBosses[i].mSceneID))
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// 現在時間點，在走到的場景上是否有世界王存在
    /// </summary>
    /// <returns></returns>
    public bool ThereAreBossesInField(ushort specificSceneID)
    {
        // A cave matches any appeared boss whose scene shares the cave's BigMapID, not just the
        // cave itself. For example, a cave in 1501–1599 and a boss in another scene on the same
        // big map give true.
        if(IsCave(specificSceneID))
        {
            ushort cavebigmapid = Singleton<GData>.Inst.GetSceneData(specificSceneID).BigMapID;
            for (int i = 0; i < mExistingBosses.Count; i++)
            {
                if (mExistingBosses[i].mIsAppear)
                {
                    ushort currentscenebigmapid = Singleton<GData>.Inst.GetSceneData(mExistingBosses[i].mSceneID).BigMapID;
                    if(currentscenebigmapid == cavebigmapid)
                    {
                        return true;
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < mExistingBosses.Count; i++)
            {
                // Outside caves, only an appeared boss in exactly this scene counts.
                if (mExistingBosses[i].mIsAppear)
                {
                    if (mExistingBosses[i].mSceneID == specificSceneID)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 清空世界王列表的資料
    /// </summary>
    public void ClearExistentBossesList()
    {
        mExistingBosses.Clear();
    }

    /// <summary>
    /// 把世界王的資料存進存在世界王的資料集裡面
    /// </summary>
    /// <param name="boss"></param>
    public void AssignBossToList(sExistingAreaBoss boss)
    {
        // A report for an NPC already in the list replaces the old entry, so each NPC is held at
        // most once and the latest report wins, even one with mIsAppear false.
        for (int i = 0; i < mExistingBosses.Count; i++)
        {
            if(mExistingBosses[i].mNpcID == boss.mNpcID)
            {
                mExistingBosses[i] = boss;
                return;
            }
        }
        mExistingBosses.Add(boss);
    }

    /// <summary>
    /// 打開世界王列表UI時，要刷新要展示列出來的世界王
    /// </summary>
    public void RefreshShownBossesList()
    {
        // Main-UI path: every configured boss whose scene is open to the player is shown, and tags
        // later show the scene name.
        mOpenedFromMainUI = true;
        mShownBosses = Singleton<GData>.Inst.AreaBossList.Where((sAreaBoss boss) => { return CheckSceneIsOpened(boss.SceneNumber); }).ToList();
    }
    
    public void RefreshShownBossesList(ushort sceneNumber)
    {
        // Field path: tags later show the boss label instead of the scene name.
        mOpenedFromMainUI = false;
        if(IsCave(sceneNumber))
        {
            // Inside a cave, the list includes bosses from every scene that shares the cave's big
            // map.
            ushort cavebigmapid = Singleton<GData>.Inst.GetSceneData(sceneNumber).BigMapID;
            mShownBosses = Singleton<GData>.Inst.AreaBossList.Where((sAreaBoss boss) => {
                if(Singleton<GData>.Inst.GetSceneData(boss.SceneNumber).BigMapID == cavebigmapid)
                {
                    return true;
                }
                return false;
            }).ToList();
        }
        else
        {
            mShownBosses = Singleton<GData>.Inst.AreaBossList.Where((sAreaBoss boss) => {
                bool check = boss.SceneNumber == sceneNumber;
                return check;
            }).ToList();
        }
    }

    /// <summary>
    /// 傳入場景檢查這個場景有沒有開啟
    /// </summary>
    /// <param name="sceneID"></param>
    /// <returns></returns>
    private bool CheckSceneIsOpened(ushort sceneID)
    {
        // The scene's CheckNo selects its limit record. With no flag set, the open state comes
        // from the record's Open limit check; otherwise it comes from the player's flag.
        sSceneType scenedata = Singleton<GData>.Inst.GetSceneData(sceneID);
        sSceneLimit sceneLimit = Singleton<GData>.Inst.GetSceneLimit(scenedata.CheckNo);
        ushort sceneLimitFlag = sceneLimit.LimitFlag;
        bool isOpened = false;

        if (sceneLimitFlag == 0)
        {
            isOpened = GFunction.CheckSceneLimitByLimit(sceneLimit, ESceneLimit.Open);
        }
        else
        {
            isOpened = Singleton<GPlayerData>.Inst.CheckFlagAy(sceneLimitFlag);
        }

        return isOpened;
    }

    /// <summary>
    /// 刷新世界王列表UI要顯示的內容
    /// </summary>
    /// <param name="index"></param>
    /// <param name="unit"></param>
    public void UpdateAreaBossListUnit(int index, ref AreaBossLootUnit.sBossUnit unit)
    {
        // The index must be below TotalOfShownBosses, taken from the most recent refresh.
        sAreaBoss bossdata = mShownBosses[index];

        FillInBossInformation(unit, bossdata);
        FillInLootInformation(unit, bossdata);
    }

    /// <summary>
    /// 把世界王標籤等世界王資訊放進顯示UI
    /// </summary>
    /// <param name="currentUnit"></param>
    /// <param name="areabossdata"></param>
    private void FillInBossInformation(AreaBossLootUnit.sBossUnit currentUnit, sAreaBoss areabossdata)
    {
        if (mOpenedFromMainUI)
        {
            // Cave scenes get the second scene colour so they stand out from field scenes.
            currentUnit.mBossTag.text = GText.Get(Singleton<GData>.Inst.GetSceneData(areabossdata.SceneNumber).NameNo);
            if (IsCave(areabossdata.SceneNumber))
            {
                currentUnit.mBossTag.color = mSceneColor[1];
            }
            else
            {
                currentUnit.mBossTag.color = mSceneColor[0];
            }
        }
        else
        {
            // For example, label 3 becomes index 2 and selects mAreaBossText[2] and
            // mAreaBossColor[2].
            currentUnit.mBossTag.text = GText.Get(mAreaBossText[SwitchCountingMethod(areabossdata.Label)]);
            currentUnit.mBossTag.color = mAreaBossColor[SwitchCountingMethod(areabossdata.Label)];
        }

        sNpcBasic npcdata = Singleton<GData>.Inst.GetNpcBasicData(areabossdata.NPCNumber);

        sSimpleAppearanceData simpleappearancedata = Singleton<GData>.Inst.GetSimpleAppearanceData(npcdata.ModelAppear);

        // The head icon number is padded to four digits; HeadIcon 42 gives "H_0042".
        string spritename = string.Format("H_{0:0000}", simpleappearancedata.HeadIcon);

        currentUnit.mBossIcon.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite(spritename);
        currentUnit.mBossName.text = GText.Get(npcdata.NpcNameNo);

    }

    /// <summary>
    /// 把世界王掉落的物品資訊放進顯示UI
    /// </summary>
    /// <param name="currentUnit"></param>
    /// <param name="bossdata"></param>
    private void FillInLootInformation(AreaBossLootUnit.sBossUnit currentUnit, sAreaBoss bossdata)
    {
        // Rewards keep their configured order. Each icon slot is either filled or closed, so a
        // reused row shows nothing from an earlier boss. Slots past the reward count, or with
        // reward ID 0, are closed.
        RewardSys.sRewardInfo[] reward = ItemIconManager.GetRewardDataNoSort(bossdata.GetLootData());

        for (int i = 0; i < currentUnit.mLootIcon.Length; i++)
        {
            if (i < reward.Length && reward[i].ID > 0)
            {
                ItemIconManager.ProcessReward(ref currentUnit.mLootIcon[i], reward[i], false, false);
                AddOpeningIndividualLootDetailEvent(currentUnit.mLootIcon[i].Button, reward[i].ID);
            }
            else
            {
                ItemIconManager.ProcessClose(ref currentUnit.mLootIcon[i]);
            }
        }
    }

    /// <summary>
    /// 賦予掉落用物品 按下時會呼叫物品hint來顯示物品具體內容
    /// </summary>
    /// <param name="button"></param>
    /// <param name="itemID"></param>
    private void AddOpeningIndividualLootDetailEvent(Button button, ushort itemID)
    {
        // Clearing first leaves exactly one hint handler on a reused button, the one for the
        // current item.
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() =>
        {
            GFunction.ItemHint(itemID);
        });
    }

    /// <summary>
    /// 接收到的世界王Label為第1~6個，但是RuleData als_tag是吃order by來計算，所以大概要從零開始才會找到-1+1=0的獎勵欄位(0~5)
    /// </summary>
    /// <param name="startFromOne"></param>
    /// <returns></returns>
    private byte SwitchCountingMethod(byte startFromOne)
    {
        uint start = startFromOne.ToUint() - 1;
        return start.ToByte();
    }

    /// <summary>
    /// 自己是洞穴場景嗎
    /// </summary>
    /// <param name="sceneID"></param>
    /// <returns></returns>
    private bool IsCave(ushort sceneID)
    {
        // 場景位於1501~1599的為洞穴場景，職責屬於世界王的菜單以及場景可以忽略洞穴場景細節，所以被包裝成開關
        if (sceneID <= CAVE_SCENE_END_AT && sceneID >= CAVE_SCENE_START_FROM)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// One server-reported boss state, keyed by mNpcID in mExistingBosses.
    /// </summary>
    public struct sExistingAreaBoss
    {
        public ushort mNpcID;
        public ushort mSceneID;
        public bool mIsAppear;

        public sExistingAreaBoss(ushort npc, ushort scene, bool isAppear)
        {
            mNpcID = npc;
            mSceneID = scene;
            mIsAppear = isAppear;
        }
    }

}
