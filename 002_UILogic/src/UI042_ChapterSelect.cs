/*
 * Builds a horizontally scrolling chapter-select screen from two pools: one row of chapter and
 * rank cards, and ten level cards that are moved under whichever chapter is opened. On load,
 * ChapterDataInit groups the chapter table by rank and difficulty. On first show, Setting counts
 * the columns, rootInit creates both pools, and UpDataDifficicult rebuilds the lists for the
 * current difficulty and fills the cards. Opening a chapter widens the grid and pushes later cards
 * right by one column per shown level, and ResetGridPanel undoes that shift. NowOpenIndex,
 * needTemp and BtnMoveShow are shared state, so each opening must be paired with exactly one
 * reset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

//章節選關遊戲窗口
public class UI042_ChapterSelect : BaseUGUI
{
    /// <summary>
    /// One pooled chapter card: its fixed slot index, the chapter base ID it currently shows, the
    /// stage IDs collected for the current difficulty, the card object, and the item data taken
    /// from its ChapterSelectItem.
    /// </summary>
    public struct sChapterItem
    {
        public int index;
        public uint ChapterBaseID;
        public List<uint> StageID;
        public GameObject item_obj;
        public ChapterSelectItem.SelectItem Data;

        /// <summary>
        /// Sets every field to zero, null or default.
        /// </summary>
        public sChapterItem(bool bol)
        {
            this.index = 0;
            this.ChapterBaseID = 0u;
            this.StageID = null;
            this.item_obj = null;
            this.Data = default(ChapterSelectItem.SelectItem);
        }
    }
    /// <summary>
    /// Background and selection mark of one difficulty tab; SelectMarkAndColorChange treats array
    /// slot i as difficulty i + 1.
    /// </summary>
    [Serializable]
    public struct TopButton
    {
        public Image ButtonBg;
        public GameObject SelectMark;
    }
    /// <summary>
    /// The numeric values 1 to 3 become the last digit of stage IDs and of ChapterArrangeDic keys.
    /// </summary>
    public enum UIDifficult : byte
    {
        Easy = 1,
        Hard,
        Hell
    }

    public ScrollRect Grid_ScrollRect;
    public GameObject GridRoot;
    public GameObject OriginalChpterItem;
    public GameObject LevelBtn;
    public GameObject LevelBtnPool;
    /// <summary>
    /// Shown whenever BtnMoveShow is true, through its setter.
    /// </summary>
    public GameObject LockDragPanel;
    [SerializeField]
    public TopButton[] TopButtonAy;
    public Text Text_UITitle;
    public Text Text_ButtonEasy;
    public Text Text_ButtonHard;
    public Text Text_ButtonReturn;
    public Text Text_ButtonTalent;
    public Button Button_Talent;

    private const int BufferIndex = 2;
    /// <summary>
    /// Size of the level-card pool; also used as the multiplier for the rank in ChapterArrangeDic
    /// keys and chapter prize IDs.
    /// </summary>
    private const int StageItme = 10;

    /// <summary>
    /// Number of chapter table entries whose Stage is 0, which covers rank headers and chapters, as
    /// counted by Setting. It sizes the chapter-card pool and All_ItemPos.
    /// </summary>
    public int colCount;
    /// <summary>
    /// Floored size of the chapter template; one Item_Width is the unit for every column shift and
    /// scroll.
    /// </summary>
    private int Item_Width;
    private int Item_Hight;

    //章節與關卡物件的位置資料
    private Vector2[] All_ItemPos;
    //關卡物件緩存池
    private LevelSelectItem.LevelItem[] StageItemAy;
    /// <summary>
    /// Arrange entries for the current difficulty, in rank order, rebuilt by AddChapterItemList.
    /// </summary>
    public List<sChapterArrange> ChapterList = new List<sChapterArrange>();
    /// <summary>
    /// Keyed by rank * 10 + difficulty; for example, rank 2 on Hard is key 22.
    /// </summary>
    public Dictionary<uint, sChapterArrange> ChapterArrangeDic = new Dictionary<uint, sChapterArrange>();

    //Grid_ScrollRect 控制物件
    private RectTransform GridRoot_RectTransform;
    //章節控制物件
    private RectTransform RootBtn_Recttransform;
    //章節物件
    public sChapterItem[] Btn_ChapterAy;
    /// <summary>
    /// Flattened display order, with each rank header followed by its chapters; entry i is shown on
    /// Btn_ChapterAy slot i.
    /// </summary>
    private List<sChapterBase> baseId = new List<sChapterBase>();

    //當前開啟的章節
    private int NowOpenIndex = -1;
    /// <summary>
    /// Number of level cards attached to the open chapter, and therefore the number of columns
    /// inserted after it; ResetGridPanel removes the same amount.
    /// </summary>
    private int needTemp = 0;
    //當前章節難度
    private UIDifficult NowDifficult = UIDifficult.Easy;
    //是否啟動移動
    private bool mBtnMoveShow = false;
    /// <summary>
    /// Set by rootInit so that OnShow creates the pools only once.
    /// </summary>
    private bool firstcreat = false;
    /// <summary>
    /// The setter also toggles LockDragPanel, so the lock panel is visible exactly while a move is
    /// flagged as running.
    /// </summary>
    private bool BtnMoveShow
    {
        get
        {
            return mBtnMoveShow;
        }
        set
        {
            mBtnMoveShow = value;
            LockDragPanel.SetActive(mBtnMoveShow);
        }
    }

    //移動到當前關卡
    private bool ShowCurrentLevel = true;

    /// <summary>
    /// Requires colCount to be set first, as Setting does. Creates colCount chapter cards at x = i
    /// * Item_Width and ten level cards parked under LevelBtnPool, then hides both templates.
    /// </summary>
    public void rootInit()
    {
        GridRoot_RectTransform = GridRoot.transform.GetComponent<RectTransform>();
        RootBtn_Recttransform = OriginalChpterItem.transform.GetComponent<RectTransform>();
        // The grid starts one template width per column; for example, 200 px × 12 columns gives
        // 2400 px.
        GridRoot_RectTransform.sizeDelta = new Vector2(RootBtn_Recttransform.sizeDelta.x * colCount, RootBtn_Recttransform.sizeDelta.y);
        Item_Width = (int)Mathf.Floor(RootBtn_Recttransform.sizeDelta.x);
        Item_Hight = (int)Mathf.Floor(RootBtn_Recttransform.sizeDelta.y);

        Btn_ChapterAy = new sChapterItem[colCount];
        for (int i = 0; i < Btn_ChapterAy.Length; i++)
        {
            Btn_ChapterAy[i].index = i;
            Btn_ChapterAy[i].item_obj = Creatobj(OriginalChpterItem, GridRoot, i);
            ChapterSelectItem comp = Btn_ChapterAy[i].item_obj.GetComponent<ChapterSelectItem>();
            Btn_ChapterAy[i].Data = comp.Item;
        }

        // Holds ten more slots than colCount so that positions shifted past the last chapter still
        // exist; for example, colCount 12 gives 22 x positions of 0, w, 2w and so on.
        All_ItemPos = new Vector2[colCount + StageItme];
        for (int i = 0; i < All_ItemPos.Length; i++)
        {
            All_ItemPos[i] = new Vector2(i * Item_Width, 0);
        }


        StageItemAy = new LevelSelectItem.LevelItem[StageItme];
        for (int i = 0; i < StageItemAy.Length; i++)
        {
            LevelSelectItem comp = CreatLevelObj(LevelBtn, LevelBtnPool, i).GetComponent<LevelSelectItem>();
            StageItemAy[i] = comp.mItem;
        }

        OriginalChpterItem.SetActive(false);
        LevelBtn.gameObject.SetActive(false);
        NowOpenIndex = -1;
        NowDifficult = UIDifficult.Easy;
        firstcreat = true;
    }

    /// <summary>
    /// Counts cards hidden as locked during the last fill; UpDataDifficicult subtracts it from the
    /// grid width.
    /// </summary>
    private ushort ColseChapterItem = 0;
    /// <summary>
    /// An entry with Chapter and Stage both 0 is a rank header, unlocked once stage 1-1 of that
    /// rank is passed at the current difficulty. Any other entry is a chapter, unlocked once its
    /// stage 1 is passed. A locked card hides both halves, bumps ColseChapterItem and returns
    /// before any listener is added.
    /// </summary>
    private void SetChapterItemData(ref ChapterSelectItem.SelectItem ChapterItem, sChapterBase Data)
    {
        // Cleared first because the card is reused, so a handler from the previous fill must not
        // survive.
        ChapterItem.Chapter.Button_Pirze.onClick.RemoveAllListeners();
        //是否為階級
        if ((Data.Rank != 0) && (Data.Chapter == (byte)0) && (Data.Stage == (byte)0))
        {
            //檢查是不該階級開啟
            bool rankIsOpen = Singleton<GData>.Inst.CheckStagePass(GetStageID(Data.Rank, 1, 1));

            if (!rankIsOpen)
            {
                ChapterItem.Rank.Obj.SetActive(false);
                ChapterItem.Chapter.Obj.SetActive(false);
                ColseChapterItem++;
                return;
            }

            ChapterItem.Rank.Text_Rankname.text = GText.Get(Data.Name);
            ChapterItem.Rank.Obj.SetActive(true);
            ChapterItem.Chapter.Obj.SetActive(false);
        }
        else//是否為星系名
        {
            //檢查是不該章節開啟
            bool ChapterIsOpen = Singleton<GData>.Inst.CheckStagePass(GetStageID(Data.Rank, Data.Chapter, 1));

            if (!ChapterIsOpen)
            {
                ChapterItem.Rank.Obj.SetActive(false);
                ChapterItem.Chapter.Obj.SetActive(false);
                ColseChapterItem++;
                return;
            }

            ChapterItem.Rank.Obj.SetActive(false);
            ChapterItem.Chapter.Obj.SetActive(true);
            // Chapter entries have Stage 0, so the star key is, for example, 102001 for rank 1,
            // chapter 2 on Easy; Button_CleanChapter builds the same key.
            sChapterStar StageStar = Singleton<GPlayerData>.Inst.GetStageStar(GetStageID(Data.Rank, Data.Chapter, Data.Stage));
            ChapterItem.Chapter.Text_Star.text = string.Format(GText.Get(20146), StageStar.Star, StageStar.StarSum);
            ChapterItem.Chapter.Text_ChapterName.text = GText.Get(Data.Name);

            // The handler captures Data; the clean-chapter ID is rank * 100 + chapter, so rank 1,
            // chapter 2 gives 102.
            ChapterItem.Chapter.Button_Pirze.onClick.AddListener(() => { Button_CleanChapter(GetCleanChapterID(Data.Rank, Data.Chapter)); });

            // Any effect kept from a previous fill is handed back before a new one may be played
            // below.
            MonoSingleton<EffectSys>.Inst.Return(ChapterItem.Chapter.PirzeEffect);
            // With full stars, the prize flag decides between the claimed look and the unclaimed
            // look, which has a dot, shake and effect. Without full stars, the unclaimed sprite
            // shows with no dot, shake or effect.
            if (StageStar.Star == StageStar.StarSum)
            {
                if (Singleton<GPlayerData>.Inst.CheckFlagAy(Singleton<GData>.Inst.GetCleanChapterPrizeFlagID((uint)GetCleanChapterID(Data.Rank, Data.Chapter), (byte)NowDifficult)))
                {
                    ChapterItem.Chapter.PirzeDot.SetActive(false);
                    ChapterItem.Chapter.Image_Pirze.overrideSprite = MonoSingleton<UGUIManager>.Inst.GetSprite("Item_01440");
                    ChapterItem.Chapter.PirzeShack.enabled = false;
                }
                else
                {
                    ChapterItem.Chapter.PirzeDot.SetActive(true);
                    ChapterItem.Chapter.Image_Pirze.overrideSprite = MonoSingleton<UGUIManager>.Inst.GetSprite("Item_01439");
                    ChapterItem.Chapter.PirzeShack.enabled = true;
                    ChapterItem.Chapter.PirzeEffect = MonoSingleton<EffectSys>.Inst.Play(default(EShowParticle), 31, true, ChapterItem.Chapter.Image_Pirze.gameObject.transform);
                }
            }
            else
            {
                ChapterItem.Chapter.Image_Pirze.overrideSprite = MonoSingleton<UGUIManager>.Inst.GetSprite("Item_01439");
                ChapterItem.Chapter.PirzeShack.enabled = false;
                ChapterItem.Chapter.PirzeDot.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Fills one pooled level card from a stage record; each helper sets its own widgets, so their
    /// order does not matter.
    /// </summary>
    private void SetLevelData(ref LevelSelectItem.LevelItem LevelItem, sChapterStage Data)
    {
        LevelItem.Text_LevelName.text = GText.Get(Data.StageName);
        SetPrompt(ref LevelItem, Data);
        SetLevelWarriorIcon(ref LevelItem, Data);
        SetLevelStar(ref LevelItem, Data);
        SetLevelChallengeTime(ref LevelItem, Data);
        SetLevelPrizeItem(ref LevelItem, Data.PrizedID);
    }

    /// <summary>
    /// Elite and Beelzebub stages get a badge sprite and a shared frame; all other kinds hide the
    /// badge and use the plain frame.
    /// </summary>
    private void SetPrompt(ref LevelSelectItem.LevelItem LevelItem, sChapterStage Data)
    {
        LevelItem.Image_Prompt.gameObject.SetActive(true);
        LevelItem.Text_Prompt.gameObject.SetActive(true);
        switch (Data.Kind)
        {
            case EChapterBaseKind.Elite:

                LevelItem.Image_Prompt.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk186");
                LevelItem.Text_Prompt.text = string.Empty;
                LevelItem.Image_Frame.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk041");
                break;
            case EChapterBaseKind.Beelzebub:
                LevelItem.Image_Prompt.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk190");
                LevelItem.Text_Prompt.text = string.Empty;
                LevelItem.Image_Frame.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk041");
                break;
            default:
                LevelItem.Image_Prompt.gameObject.SetActive(false);
                LevelItem.Text_Prompt.gameObject.SetActive(false);
                LevelItem.Image_Frame.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk044");
                break;
        }
    }

    private void SetLevelWarriorIcon(ref LevelSelectItem.LevelItem LevelItem, sChapterStage Data)
    {
        if ((Data.Kind == EChapterBaseKind.Elite) || (Data.Kind == EChapterBaseKind.Beelzebub))
        {
            // Resolves StageIcon as an NPC, then its appearance, then its head icon number, padded
            // to four digits; for example, 37 becomes "H_0037".
            string spriteName = string.Format("H_{0:0000}", Singleton<GData>.Inst.GetSimpleAppearanceData(Singleton<GData>.Inst.GetNpcBasicData(Data.StageIcon).ModelAppear).HeadIcon);
            LevelItem.Image_Warrior.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite(spriteName);
        }
        else
        {
            LevelItem.Image_Warrior.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk117");
        }
    }

    /// <summary>
    /// Normal stages colour each star by its own flag (pass, two-star, three-star). Award stages
    /// light all three stars or none, by the pass flag alone.
    /// </summary>
    private void SetLevelStar(ref LevelSelectItem.LevelItem LevelItem, sChapterStage Data)
    {
        if (Data.Kind != EChapterBaseKind.Award)
        {
            LevelItem.Star[0].color = (Singleton<GPlayerData>.Inst.CheckStageAchieve(Data.PassFlag)) ? (GColor.Game_Color_1) : (GColor.DarkOrange);
            LevelItem.Star[1].color = (Singleton<GPlayerData>.Inst.CheckStageAchieve(Data.TwoStarFlag)) ? (GColor.Game_Color_1) : (GColor.DarkOrange);
            LevelItem.Star[2].color = (Singleton<GPlayerData>.Inst.CheckStageAchieve(Data.ThreeStarFlag)) ? (GColor.Game_Color_1) : (GColor.DarkOrange);
        }
        else
        {
            if (Singleton<GPlayerData>.Inst.CheckStageAchieve(Data.PassFlag))
            {
                for (int i = 0; i < LevelItem.Star.Length; i++)
                {
                    LevelItem.Star[i].color = GColor.Game_Color_1;
                }
            }
            else
            {
                for (int i = 0; i < LevelItem.Star.Length; i++)
                {
                    LevelItem.Star[i].color = GColor.DarkOrange;
                }
            }
        }
    }

    /// <summary>
    /// The clean button shows only when ChallengeTime is non-zero and the attack count is not 255;
    /// otherwise it is hidden and text 20702 is shown instead.
    /// </summary>
    private void SetLevelChallengeTime(ref LevelSelectItem.LevelItem LevelItem, sChapterStage Data)
    {
        if (Data.ChallengeTime != 0)
        {
            byte Times = Singleton<GPlayerData>.Inst.GetStageAttack(Data.Challenge, 1);
            if (Times != 255)
            {
                LevelItem.Button_Clean.gameObject.SetActive(true);
                LevelItem.Text_AtkTime.text = string.Empty;
                bool CanClean = Singleton<ChapterLevelSys>.Inst.CheckManyClean(Data);
                // Computed as an int, so it goes negative if the attack count exceeds
                // ChallengeTime; for example, 5 - 2 leaves 3.
                int surpluscleantime = Data.ChallengeTime - Singleton<GPlayerData>.Inst.GetStageAttack(Data.Challenge, 1);
                LevelItem.Image_Clean.color = CanClean ? GColor.Game_Color_0 : GColor.Game_Color_91;
                LevelItem.Text_Clean.color = CanClean ? GColor.Game_Color_21 : GColor.Game_Color_91;
                LevelItem.Text_Clean.text = (Data.ChallengeTime != 0) ? string.Format(GText.Get(20552), surpluscleantime.ToString()) : string.Format(GText.Get(20552), StageItme.ToString());

                LevelItem.Button_Clean.onClick.RemoveAllListeners();
                // The handler captures Data and the remaining count as they were at fill time, so
                // they only change when the card is filled again.
                LevelItem.Button_Clean.onClick.AddListener(() => { Singleton<ChapterLevelSys>.Inst.Button_ManyCleanOnClick(Data, surpluscleantime); });
                return;
            }
        }

        LevelItem.Button_Clean.gameObject.SetActive(false);
        LevelItem.Text_AtkTime.text = GText.Get(20702);
    }

    /// <summary>
    /// Looks up the prize, turns at most its first three rewards into reward infos, and fills every
    /// item slot on the card. Slots past the available rewards get the lock icon and a disabled
    /// button.
    /// </summary>
    private void SetLevelPrizeItem(ref LevelSelectItem.LevelItem LevelItem, ushort prizeid)
    {
        //塞入戰利品
        sPrizeType mPrize = Singleton<GData>.Inst.GetPrize(prizeid);
        sItemType[] mPrizeItemType = new sItemType[mPrize.Reward.Length];
        for (int i = 0; i < mPrize.Reward.Length; i++)
        {
            mPrizeItemType[i] = Singleton<GData>.Inst.GetItemType(mPrize.Reward[i].ItemID);
        }

        // Only the first three rewards are copied, or all of them when the prize has fewer than
        // three.
        sPrizeReward[] ItemAyTemp = new sPrizeReward[Math.Min(3, mPrize.Reward.Length)];
        Array.Copy(mPrize.Reward, ItemAyTemp, ItemAyTemp.Length);

        RewardSys.sRewardInfo[] rewardInfo = ItemIconManager.GetRewardData(ItemAyTemp);
        RewardSys.sRewardInfo mRewardInfo = new RewardSys.sRewardInfo();
        for (int i = 0; i < LevelItem.ItemAy.Length; i++)
        {
            // Slots accepted by CheckIndex for index i show reward i and get a hint listener bound
            // to its ID.
            if (GUtil.CheckIndex(rewardInfo, i, ref mRewardInfo))
            {
                LevelItem.ItemAy[i].Self.SetActive(true);
                LevelItem.ItemAy[i].Button.interactable = true;
                ItemIconManager.ProcessReward(ref LevelItem.ItemAy[i], rewardInfo[i]);
                LevelItem.ItemAy[i].Button.onClick.RemoveAllListeners();
                GFunction.SetButtonListen(ref LevelItem.ItemAy[i].Button, Button_RewardItemHint, rewardInfo[i].ID);
            }
            else
            {
                ItemIconManager.ProcessNoItemData(ref LevelItem.ItemAy[i], GConst.ITEM_LOCK_ICON);
                LevelItem.ItemAy[i].Button.interactable = false;
                LevelItem.ItemAy[i].Button.onClick.RemoveAllListeners();
            }
        }
    }

    public void Button_RewardItemHint(ushort RewardIdx)
    {
        GFunction.ItemHint(RewardIdx);
    }

    /// <summary>
    /// Packs the ID as rank*100000 + chapter*1000 + stage*10 + difficulty; for example, rank 2,
    /// chapter 3, stage 4 on Hard gives 203042. Chapter and stage stay in their own digits only
    /// while each is below 100.
    /// </summary>
    private uint GetStageID(byte Rank, byte Chapter, byte Stage)
    {
        uint result = 0U;
        result = (uint)(Rank * 100000 + Chapter * 1000 + Stage * 10 + (byte)NowDifficult);
        return result;
    }

    /// <summary>
    /// For example, rank 2, chapter 3 gives 203; Button_CleanChapter turns this into 203000 +
    /// difficulty.
    /// </summary>
    private int GetCleanChapterID(byte Rank, byte Chapter)
    {
        int result = 0;
        result = Rank * 100 + Chapter;
        return result;
    }

    /// <summary>
    /// The order matters. The lists are rebuilt before the cards are filled, and filling counts the
    /// locked cards. ResetGridPanel then closes any open chapter using the old needTemp.
    /// ResetGridSize runs last because it overwrites the width with the visible count; for example,
    /// 12 entries with 4 locked gives 8 columns.
    /// </summary>
    public void UpDataDifficicult()
    {
        ChapterList.Clear();
        AddChapterItemList();
        baseId.Clear();
        AddBaseIDToList();
        ColseChapterItem = 0;
        AddLevelToChapterList();
        ResetGridPanel();
        ResetGridSize(baseId.Count - ColseChapterItem);
    }

    private void AddChapterItemList()
    {
        // Rank i is reached only while i ≤ the dictionary's entry count. With 3 ranks × 3
        // difficulties, i runs 0 to 9 and checks keys up to 91.
        for (int i = 0; i <= ChapterArrangeDic.Count; i++)
        {
            // Keys in ChapterArrangeDic are rank * 10 + difficulty, as built in ChapterDataInit;
            // ranks count from 1.
            uint tempdifficult = (uint)(i * StageItme + (byte)NowDifficult);
            if (ChapterArrangeDic.ContainsKey(tempdifficult))
            {
                ChapterList.Add(ChapterArrangeDic[tempdifficult]);
            }
        }
    }

    private void AddBaseIDToList()
    {
        // Produces rank header, its chapters, next rank header and so on, so slot indexes follow
        // ChapterList order.
        for (int i = 0; i < ChapterList.Count; i++)
        {
            //accent table add rank item in list
            baseId.Add(Singleton<GData>.Inst.GetChapterBase(ChapterList[i].Rank.ChapterBaseID));

            //accent table add chapter item in list
            for (int j = 0; j < ChapterList[i].Chapter.Count; j++)
            {
                baseId.Add(Singleton<GData>.Inst.GetChapterBase(ChapterList[i].Chapter[j].ChapterBaseID));
            }
        }
    }

    /// <summary>
    /// Used slots get their stage list recreated or cleared, their card filled and their stage IDs
    /// collected; slots beyond baseId are hidden. Stage numbers are probed from 1 upward, so, for
    /// example, stages 1 to 5 present with 6 absent collects five IDs.
    /// </summary>
    private void AddLevelToChapterList()
    {
        for (int i = 0; i < Btn_ChapterAy.Length; i++)
        {
            if (i < baseId.Count)
            {
                if (Btn_ChapterAy[i].StageID == null)
                {
                    Btn_ChapterAy[i].StageID = new List<uint>();
                }
                else
                {
                    Btn_ChapterAy[i].StageID.Clear();
                }

                Btn_ChapterAy[i].item_obj.SetActive(true);
                Btn_ChapterAy[i].ChapterBaseID = baseId[i].ID;
                SetChapterItemData(ref Btn_ChapterAy[i].Data, baseId[i]);


                byte index = 1;
                uint Stageid = GetStageID(Singleton<GData>.Inst.GetChapterBase(Btn_ChapterAy[i].ChapterBaseID).Rank, Singleton<GData>.Inst.GetChapterBase(Btn_ChapterAy[i].ChapterBaseID).Chapter, index);
                // Collection stops at the first missing stage number, so stages after a gap are
                // never listed.
                while (Singleton<GData>.Inst.ChapterStageAy.ContainsKey(Stageid))
                {
                    if (Singleton<GData>.Inst.ChapterStageAy.ContainsKey(Stageid))
                    {
                        Btn_ChapterAy[i].StageID.Add(Stageid);
                    }
                    index++;
                    Stageid = GetStageID(Singleton<GData>.Inst.GetChapterBase(Btn_ChapterAy[i].ChapterBaseID).Rank, Singleton<GData>.Inst.GetChapterBase(Btn_ChapterAy[i].ChapterBaseID).Chapter, index);
                }
            }
            else
            {
                Btn_ChapterAy[i].item_obj.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Re-fills the cards from the existing baseId without rebuilding the lists, and rebinds each
    /// click to its slot; the grid width is not recomputed here.
    /// </summary>
    public void RefreshChapterShowData()
    {
        ColseChapterItem = 0;
        if (Btn_ChapterAy != null)
        {
            for (int i = 0; i < Btn_ChapterAy.Length; i++)
            {
                // Only pool slots that have a baseId entry are refreshed; the rest stay hidden.
                if (i >= baseId.Count)
                {
                    break;
                }
                SetChapterItemData(ref Btn_ChapterAy[i].Data,baseId[i]);
                ChapterSelectItem comp = Btn_ChapterAy[i].item_obj.GetComponent<ChapterSelectItem>();
                SetListenter(comp.Item.Chapter.Button_ChapterItme, Buttion_ChapterOnClick, i);
            }
        }
    }
    /// <summary>
    /// Re-fills the level cards already attached to the open chapter in place, without moving or
    /// animating them.
    /// </summary>
    public void RefreshLevelShowDate()
    {
        if (NowOpenIndex != -1)
        {
            for (int i = 0; i < Btn_ChapterAy[NowOpenIndex].StageID.Count; i++)
            {
                // Only the first needTemp stages, at most the pool size, have pooled level items
                // attached to the open chapter.
                if (i >= needTemp || i >= StageItemAy.Length)
                {
                    return;
                }
                SetLevelData(ref StageItemAy[i], Singleton<GData>.Inst.GetsChapterStage(Btn_ChapterAy[NowOpenIndex].StageID[i]));
                SetLevelBtnListenter(StageItemAy[i].Button_Level, Button_LevelOnClick, Btn_ChapterAy[NowOpenIndex].StageID[i]);
            }
        }
    }

    /// <summary>
    /// Decodes CurrentStage the same way GetStageID packs it. For example, 203042 / 10 = 20304, /
    /// 100 = 203, so chapter = 3 and rank = 2.
    /// </summary>
    private void MoveToCurrentChapter()
    {
        uint Level = Singleton<GPlayerData>.Inst.CurrentStage / 10;
        uint chapter = Level / 100;
        uint Pirze = chapter % 100;
        Level = chapter / 100;
        uint Rank = Level;

        // Rank 1, chapter 1 opens slot 1 directly instead of scrolling.
        if (Pirze == 1 && Rank == 1)
        {
            Buttion_ChapterOnClick(1);
            return;
        }

        // The lock is raised before the range test and cleared on both paths below.
        BtnMoveShow = true;
        uint result = Rank + Pirze - 1;
        // A column estimate of 5 or less needs no scroll. Rank 3, chapter 4 gives 6 and tweens the
        // grid to -6 widths over one second.
        if (result <= 5)
        {
            BtnMoveShow = false;
            return;
        }
        GridRoot_RectTransform.DOAnchorPos(new Vector2(Item_Width * result * -1, GridRoot_RectTransform.anchoredPosition.y), 1f).OnComplete(delegate
        {
            BtnMoveShow = false;
        });

    }

    public override string ResName
    {
        get
        {
            return "UI042";
        }
    }

    /// <summary>
    /// ChapterDataInit uses Dictionary.Add, so it must run once per instance; a second run would
    /// throw on duplicate keys.
    /// </summary>
    protected override void OnLoadComplete()
    {
        ChapterDataInit();
        SetUIText();
    }

    /// <summary>
    /// The first show builds in dependency order: Setting fixes colCount before rootInit uses it,
    /// and UpDataDifficicult needs the pools. Later shows refresh in place. While ShowCurrentLevel
    /// is true, everything is rebuilt again and scrolled to the player's current chapter.
    /// </summary>
    protected override void OnShow(bool isShow)
    {
        if (isShow)
        {
            if (!firstcreat)
            {
                NowDifficult = UIDifficult.Easy;
                SelectMarkAndColorChange();
                Setting();
                rootInit();
                UpDataDifficicult();
            }
            else
            {
                RefreshChapterShowData();
                RefreshLevelShowDate();
            }

            if (ShowCurrentLevel)
            {
                UpDataDifficicult();
                MoveToCurrentChapter();
            }

            CheckTalentOpen();
        }
    }

    /// <summary>
    /// Runs the same steps as the boolean overload; pageAy is not read.
    /// </summary>
    protected override void OnShow(int[] pageAy)
    {
        if (!firstcreat)
        {
            NowDifficult = UIDifficult.Easy;
            SelectMarkAndColorChange();
            Setting();
            rootInit();
            UpDataDifficicult();
        }
        else
        {
            RefreshChapterShowData();
            RefreshLevelShowDate();
        }

        if (ShowCurrentLevel)
        {
            UpDataDifficicult();
            MoveToCurrentChapter();
        }

        CheckTalentOpen();
    }

    private void SetUIText()
    {
        Text_UITitle.text = GText.Get(160726);
        Text_ButtonEasy.text = GText.Get(160851);
        Text_ButtonHard.text = GText.Get(160852);
        Text_ButtonReturn.text = GText.Get(20003);
        Text_ButtonTalent.text = GText.Get(161488);
    }
    /// <summary>
    /// The talent button appears only from level 17 up, and not for Job 9.
    /// </summary>
    private void CheckTalentOpen()
    {
        bool mOpenTabent = false;
        if (Singleton<GPlayerData>.Inst.Lv >= 17)
        {
            if (Singleton<GPlayerData>.Inst.Job != 9)
            {   
                mOpenTabent = true;
            }
        }

        Button_Talent.gameObject.SetActive(mOpenTabent);
    }
    /// <summary>
    /// Resets to Easy and rebuilds; both exit buttons call this so the next entry starts from Easy.
    /// </summary>
    public void UI_Refresh()
    {
        NowDifficult = UIDifficult.Easy;
        SelectMarkAndColorChange();
        UpDataDifficicult();
    }

    public void SetShowCurrentLevel(bool bol)
    {
        ShowCurrentLevel = bol;
    }
    /// <summary>
    /// Values above 255 are ignored. Any other int is cast through byte, so -1 becomes 255, and
    /// values outside 1 to 3 are accepted as they are.
    /// </summary>
    public void Button_ChangeDifficult(int Difficult)
    {
        if (Difficult > 255)
        {
            return;
        }
        NowDifficult = (UIDifficult)((byte)Difficult);
        D.log("NowDifficult" + NowDifficult);
        SelectMarkAndColorChange();
        UpDataDifficicult();
    }

    /// <summary>
    /// Out-of-range slots and rank headers are ignored, and a click during an animation shows
    /// message 21353. Clicking the open chapter just closes it. Otherwise the previous chapter is
    /// closed, visible levels are counted, that many columns are inserted after this card, level
    /// cards are attached, and the coroutine scrolls and animates them.
    /// </summary>
    public void Buttion_ChapterOnClick(int index)
    {
        if (index >= Btn_ChapterAy.Length)
        {
            return;
        }
        if (Singleton<GData>.Inst.CheckChapterBaseIsRank((Btn_ChapterAy[index].ChapterBaseID))){
            return;
        }
        if (BtnMoveShow)
        { 
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.RedPrompt, GText.Get(21353));
            return;
        }
        BtnMoveShow = true;
        if (NowOpenIndex == index) //如果當前章節等於選取等於預選取
        {
            ResetGridPanel();
            BtnMoveShow = false;
            return;
        }
        //不等於任何已開視野就重製視野
        ResetGridPanel();

        NowOpenIndex = index;
        needTemp = 0;
        // Easy counts by CheckStagePass and Hard or Hell by CheckStageOpen, each tested on
        // StageID[0].
        for (int i = 0; i < Btn_ChapterAy[index].StageID.Count; i++)
        {
            switch (NowDifficult)
            {
                case UIDifficult.Easy:
                    if (Singleton<ChapterLevelSys>.Inst.CheckStagePass(Btn_ChapterAy[index].StageID[0]))
                    {
                        needTemp++;
                    }
                    break;
                case UIDifficult.Hard:
                    if (Singleton<ChapterLevelSys>.Inst.CheckStageOpen(Btn_ChapterAy[index].StageID[0]))
                    {
                        needTemp++;
                    }
                    break;
                case UIDifficult.Hell:
                    if (Singleton<ChapterLevelSys>.Inst.CheckStageOpen(Btn_ChapterAy[index].StageID[0]))
                    {
                        needTemp++;
                    }
                    break;
            }
        }

        if (needTemp != 0)
        {
            BtnMoveShow = true;
            addGridPanelSize(needTemp);
            setAllPos(index, needTemp);
            SetParetnFromPoolToChapter(needTemp, Btn_ChapterAy[index].item_obj);
        }
        // Show(index, index) first jumps the grid so that this card sits at the left edge, then
        // animates the levels out.
        CoroutineMgr.StartCoroutineEx(Show(index, index));
    }

    /// <summary>
    /// A locked stage only shows message 21111. An open one goes to page 45 with the stage ID
    /// first, and turns off ShowCurrentLevel so that coming back keeps the current scroll.
    /// </summary>
    public void Button_LevelOnClick(uint Level_Index)
    {
        if(!Singleton<ChapterLevelSys>.Inst.CheckStageOpen(Level_Index))
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.RedPrompt, GText.Get(21111));
            return;
        }
        int[] pageAy = { (int)Level_Index, int.MaxValue,0,0,0,0,0,1 };
        MonoSingleton<UGUIManager>.Inst.NextPage(45, pageAy);
        SetShowCurrentLevel(false);
        D.log(Level_Index);
    }
    //返回章節選選擇
    public void Button_CloseOnClick()
    {
        UI_Refresh();
        SetShowCurrentLevel(true);
        MonoSingleton<UGUIManager>.Inst.ReturnToMainUI();
    }
    public void Button__Return()
    {
        UI_Refresh();
        SetShowCurrentLevel(true);
        MonoSingleton<UGUIManager>.Inst.LastPage();
    }

    public void Button_TalentOnClick()
    {
        int[] pageAy = new int[1];
        MonoSingleton<UGUIManager>.Inst.NextPage(33, pageAy);
        SetShowCurrentLevel(false);
    }

    public void Button_NewHand()
    {
        Singleton<GMessage>.Inst.ShowMessage(EMessageType.RedPrompt, GText.Get(20541));
    }

    /// <summary>
    /// ID 0 is ignored. The star key is ID * 1000 + difficulty; for example, 102 on Easy gives
    /// 102001, the key SetChapterItemData reads. Without full stars, a message and a preview box of
    /// the chapter prize are shown. Otherwise a claim request is sent with difficulty 1 to 3.
    /// </summary>
    public void Button_CleanChapter(int Button_CleanChapterPrizeID)
    {
        if (Button_CleanChapterPrizeID == 0)
        {
            return;
        }

        uint tempstageid = (uint)(Button_CleanChapterPrizeID * 1000 + (byte)NowDifficult);
        sChapterStar ChapterStar = Singleton<GPlayerData>.Inst.GetStageStar(tempstageid);
        if (ChapterStar.Star != ChapterStar.StarSum)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.RedPrompt, GText.Get(20547));
            Singleton<RewardBoxSys>.Inst.SetRewards(Singleton<GData>.Inst.GetCleanChapterPrizeID((uint)Button_CleanChapterPrizeID, (byte)NowDifficult));
            Singleton<RewardBoxSys>.Inst.OpenRewardBox(GText.Get(28042), GText.Get(160378), string.Empty, null, null);
            return;
        }

        switch (NowDifficult)
        {
            case UIDifficult.Easy:
                SendSocket((uint)Button_CleanChapterPrizeID, 1);
                break;
            case UIDifficult.Hard:
                SendSocket((uint)Button_CleanChapterPrizeID, 2);
                break;
            case UIDifficult.Hell:
                SendSocket((uint)Button_CleanChapterPrizeID, 3);
                break;
        }
    }

    /// <summary>
    /// Replaces every listener with a single chapter-click for the given index.
    /// </summary>
    private void Button_Addlistenter(Button ButtonObj, int index)
    {
        ButtonObj.onClick.RemoveAllListeners();
        ButtonObj.onClick.AddListener(() => { Buttion_ChapterOnClick(index); });
    }

    /// <summary>
    /// Clearing first means a pooled button never fires an earlier binding as well.
    /// </summary>
    private void SetListenter(Button btn, Action<int> CallBtnFun, int index)
    {
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(() => { CallBtnFun(index); });
    }


    private void SetLevelBtnListenter(Button btn, Action<uint> CallBtnFun, uint index)
    {
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(() => { CallBtnFun(index); });
    }
    /// <summary>
    /// Undoes an opening: returns the level cards to the pool, shrinks the grid by needTemp columns
    /// and shifts later cards back left by the same amount. This only balances if needTemp is
    /// unchanged since the opening.
    /// </summary>
    private void ResetGridPanel()
    {
        if (NowOpenIndex != -1)
        {
            ResetPool();
            int temp = needTemp * -1;
            addGridPanelSize(temp);
            setAllPos(NowOpenIndex, temp);
            needTemp = 0;
            NowOpenIndex = -1;
        }
    }
    private void SelectMarkAndColorChange()
    {
        for (int i = 0; i < TopButtonAy.Length; i++)
        {
            if ((byte)NowDifficult == i + 1)
            {
                TopButtonAy[i].ButtonBg.color = GColor.Game_Color_1;
                TopButtonAy[i].SelectMark.SetActive(true);
            }
            else
            {
                TopButtonAy[i].ButtonBg.color = GColor.Game_Color_91;
                TopButtonAy[i].SelectMark.SetActive(false);
            }

        }
    }

    /// <summary>
    /// Tweens relative to the current position over 0.8 s. SetAutoKill(false) keeps the tween after
    /// it completes, and completion clears BtnMoveShow, so the first level card to finish releases
    /// the lock.
    /// </summary>
    private void BtnMove(Vector2 MovePos, GameObject MoveObj)
    {
        RectTransform MoveRT = MoveObj.GetComponent<RectTransform>();
        Vector2 Pos = MoveRT.anchoredPosition;
        MoveRT.DOAnchorPos(Pos + MovePos, 0.8f).SetAutoKill(false).OnComplete(delegate
        {
            BtnMoveShow = false;
        });
    }

    /// <summary>
    /// Each card moves right by index + 1 widths from the chapter's position; for example, index 0
    /// moves one width, so the cards fill the columns just after the chapter.
    /// </summary>
    private void LevelItemShow(GameObject Levelitem, int index)
    {
        RectTransform LevelitemRect = Levelitem.GetComponent<RectTransform>();
        Vector2 temp = new Vector2(LevelitemRect.sizeDelta.x, 0);
        temp *= index + 1;
        BtnMove(temp, Levelitem);
        Levelitem.gameObject.SetActive(true);
    }

    /// <summary>
    /// When more cards are needed than the pool holds, none are attached. Otherwise each card
    /// starts at the chapter's world position, so the tween slides it out from the card.
    /// </summary>
    private void SetParetnFromPoolToChapter(int Need, GameObject chapter)
    {
        if (Need > StageItemAy.Length)
        {
            return;
        }

        for (int i = 0; i < Need; i++)
        {
            StageItemAy[i].obj.SetActive(true);
            StageItemAy[i].obj.transform.SetParent(chapter.transform);
            StageItemAy[i].obj.transform.position = chapter.transform.position;
        }
    }
    /// <summary>
    /// Parks all ten cards back under the pool object, hidden, whether or not they were attached.
    /// </summary>
    private void ResetPool()
    {
        for (int i = 0; i < StageItemAy.Length; i++)
        {
            StageItemAy[i].obj.transform.SetParent(LevelBtnPool.transform);
            StageItemAy[i].obj.transform.transform.position = LevelBtnPool.transform.position;
            StageItemAy[i].obj.SetActive(false);
        }
    }

    /// <summary>
    /// Runs the scroll and then the level animation in sequence through CoroutineMgr.
    /// </summary>
    public IEnumerator Show(int index, int moveLevel)
    {
        yield return CoroutineMgr.StartCoroutineEx(ShowMoveCurrentLevel(moveLevel)).coroutine;
        yield return CoroutineMgr.StartCoroutineEx(ShowLevelItem(index)).coroutine;
    }

    public IEnumerator ShowLevelItem(int index)
    {
        for (int i = 0; i < Btn_ChapterAy[index].StageID.Count; i++)
        {
            // The loop stops at needTemp or at the end of the pool, so only attached slots are
            // shown.
            if (i >= needTemp || i >= StageItemAy.Length)
            {
                yield break;
            }
            SetLevelData(ref StageItemAy[i], Singleton<GData>.Inst.GetsChapterStage(Btn_ChapterAy[index].StageID[i]));
            LevelItemShow(StageItemAy[i].obj, i);
            SetLevelBtnListenter(StageItemAy[i].Button_Level, Button_LevelOnClick, Btn_ChapterAy[index].StageID[i]);
        }
    }

    /// <summary>
    /// Jumps without a tween; slot 4 with a width of 200 places the grid at x = -800 and finishes
    /// in the same frame.
    /// </summary>
    public IEnumerator ShowMoveCurrentLevel(int moveLevel)
    {
     
     GridRoot_RectTransform.anchoredPosition = new Vector2(Item_Width * moveLevel * -1, GridRoot_RectTransform.anchoredPosition.y);
        yield break;
    }

    /// <summary>
    /// Clones the template, names it with its index and binds its click to that index. It is placed
    /// by row R and column K; since index &lt; colCount, R is 0 and all cards form one row at x =
    /// index × width.
    /// </summary>
    private GameObject Creatobj(GameObject original, GameObject RootParent, int index)
    {
        GameObject copy = Instantiate(original) as GameObject;

        copy.transform.SetParent(RootParent.transform);
        copy.name = original.name + index.ToString();

        ChapterSelectItem comp = copy.GetComponent<ChapterSelectItem>();

        SetListenter(comp.Item.Chapter.Button_ChapterItme,Buttion_ChapterOnClick, index);

        int R = index / colCount;
        int K = index % colCount;

        RectTransform copyrecttransform = copy.GetComponent<RectTransform>();
        copyrecttransform.anchoredPosition3D = Vector3.zero;
        copyrecttransform.anchoredPosition = new Vector2(K * Item_Width, -1 * R * Item_Hight);
        copyrecttransform.localScale = Vector3.one;
        return copy;
    }

    /// <summary>
    /// Clones a level card at the pool's local origin with unit scale; its click is bound later, in
    /// ShowLevelItem.
    /// </summary>
    private GameObject CreatLevelObj(GameObject original, GameObject RootParent, int index)
    {
        GameObject copy = Instantiate(original) as GameObject;
        copy.transform.SetParent(RootParent.transform);
        copy.transform.position = Vector3.zero;
        copy.name = original.name + index;
        copy.transform.localPosition = Vector3.zero;
        RectTransform copyrecttransform = copy.GetComponent<RectTransform>();
        copyrecttransform.localScale = Vector3.one;
        return copy;
    }
    
    /// <summary>
    /// Adds the given number of columns to every stored position after the index, then reapplies
    /// all card positions. Opening slot 3 with 4 levels moves slots 4 and up right by 4 widths, and
    /// closing passes -4. Positions accumulate, so every shift must be undone with the same value.
    /// </summary>
    private void setAllPos(int index, int add)
    {
        if (index > All_ItemPos.Length)
        {
            return;
        }
        for (int i = index + 1; i < All_ItemPos.Length; i++)
        {
            All_ItemPos[i] = All_ItemPos[i] + new Vector2(add * Item_Width, 0);
        }

        for (int i = 0; i < Btn_ChapterAy.Length; i++)
        {
            RectTransform mRectTransform = Btn_ChapterAy[i].item_obj.GetComponent<RectTransform>();
            mRectTransform.anchoredPosition = All_ItemPos[Btn_ChapterAy[i].index];
        }
    }

    /// <summary>
    /// Widens the grid by the given number of columns; a negative value shrinks it.
    /// </summary>
    private void addGridPanelSize(int AddNode)
    {
        GridRoot_RectTransform.sizeDelta = GridRoot_RectTransform.sizeDelta + new Vector2(AddNode * Item_Width, 0);
    }

    /// <summary>
    /// Sets an absolute width and height, discarding any earlier widening.
    /// </summary>
    private void ResetGridSize(int amount)
    {
        GridRoot_RectTransform.sizeDelta = new Vector2(amount * Item_Width, Item_Hight);
    }
    /// <summary>
    /// Works in one pass over ChapterBaseAy. Rank headers create one entry per difficulty
    /// 1..Difficult at rank*10+d. Chapter entries append to existing rank entries and are logged
    /// when the rank is missing. Stage entries go under the matching chapter. Ranks must be
    /// enumerated before their chapters, and chapters before their stages; a stage whose rank key
    /// is absent makes the dictionary indexer throw.
    /// </summary>
    private void ChapterDataInit()
    {
        foreach (KeyValuePair<uint, sChapterBase> sChapterBase in Singleton<GData>.Inst.ChapterBaseAy)
        {
            //階級告死表
            if ((sChapterBase.Value.Rank != 0) && (sChapterBase.Value.Chapter == (byte)0) && (sChapterBase.Value.Stage == (byte)0))
            {
                for (byte i = 1; i <= (byte)sChapterBase.Value.Difficult; i++)
                {
                    uint temp = ((uint)sChapterBase.Value.Rank * (uint)10) + (uint)i;
                    sChapterArrange tempChapterArrange = new sChapterArrange();
                    tempChapterArrange.Rank.Rank = sChapterBase.Value.Rank;
                    tempChapterArrange.Rank.RankName = sChapterBase.Value.Name;
                    tempChapterArrange.Rank.ChapterBaseID = sChapterBase.Key;
                    tempChapterArrange.Chapter = new List<sChapter>();
                    this.ChapterArrangeDic.Add(temp, tempChapterArrange);
                }
                continue;
            }
            //星系告死表
            if ((sChapterBase.Value.Rank != 0) && (sChapterBase.Value.Chapter != (byte)0) && (sChapterBase.Value.Stage == (byte)0))
            {
                for (byte i = 1; i <= (byte)sChapterBase.Value.Difficult; i++)
                {
                    uint temp = ((uint)sChapterBase.Value.Rank * (uint)10) + (uint)i;
                    if (this.ChapterArrangeDic.ContainsKey(temp))
                    {
                        sChapter tempChapter = new sChapter();
                        tempChapter.Chapter = sChapterBase.Value.Chapter;
                        tempChapter.ChapterName = sChapterBase.Value.Name;
                        // For example, rank 2, chapter 3 gives prize ID 23.
                        uint prizeid = (uint)((sChapterBase.Value.Rank * StageItme) + sChapterBase.Value.Chapter);
                        tempChapter.RewardNo = Singleton<GData>.Inst.GetCleanChapterPrizeID(prizeid, i);
                        tempChapter.RewardFlag = Singleton<GData>.Inst.GetCleanChapterPrizeFlagID(prizeid, i);
                        tempChapter.ChapterBaseID = sChapterBase.Key;
                        tempChapter.Stage = new List<sStage>();                

                        this.ChapterArrangeDic[temp].Chapter.Add(tempChapter);
                    }
                    else
                    {
                        D.log("無該階段:" + temp);
                    }
                }
                continue;
            }
            //關卡告死表
            if ((sChapterBase.Value.Rank != 0) && (sChapterBase.Value.Chapter != (byte)0) && (sChapterBase.Value.Stage != (byte)0))
            {
                for (byte i = 1; i <= (byte)sChapterBase.Value.Difficult; i++)
                {
                    uint temp = ((uint)sChapterBase.Value.Rank * (uint)10) + (uint)i;
                    sStage tempStage = new sStage();
                    tempStage.StageName = sChapterBase.Value.Name;
                    // Uses the same layout as GetStageID; rank 1, chapter 2, stage 3, difficulty 1
                    // gives 102031.
                    tempStage.StageNo = ((uint)sChapterBase.Value.Rank * 100000) + ((uint)sChapterBase.Value.Chapter * (uint)1000) + ((uint)sChapterBase.Value.Stage * (uint)10) + (uint)i;
                    int FindChaperIndex = this.ChapterArrangeDic[temp].Chapter.FindIndex(da => da.Chapter == sChapterBase.Value.Chapter);
                    if (FindChaperIndex >= 0)
                    {
                        this.ChapterArrangeDic[temp].Chapter[FindChaperIndex].Stage.Add(tempStage);
                    }
                    else
                    {
                        D.log("關卡資料錯誤" + "Rank" + sChapterBase.Value.Rank + "章節" + sChapterBase.Value.Chapter + "關卡" + sChapterBase.Value.Stage);
                    }
                }
                continue;
            }
        }
    }

    /// <summary>
    /// Looks up keys 1..Count, so it needs ChapterBaseAy keys to run continuously from 1; a missing
    /// key makes the indexer throw.
    /// </summary>
    public void Setting()
    {
        colCount = 0;
        for (uint i = 1; i <= Singleton<GData>.Inst.ChapterBaseAy.Count; i++)
        {
            if (Singleton<GData>.Inst.ChapterBaseAy[i].Stage == 0)
            {
                colCount++;
            }
        }
    }

    /// <summary>
    /// The chapter ID is pushed as a DWORD and then the difficulty as a byte before sending message
    /// 6/4; the push order defines the packet layout.
    /// </summary>
    private void SendSocket(uint CheapID, byte DifficultKind)
    {
        TPacket.PushDWord(CheapID);
        TPacket.PushByte(DifficultKind);
        GSocket.SendMsg(6, 4, true, null);
    }
}
