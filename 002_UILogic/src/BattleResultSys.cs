/*
 * Collects the outcome of a finished battle and drives the battle result screen. SetBattlePrize
 * splits the prize array into prestige, experience and extra-experience totals plus a list of
 * other items, and fixes the star count. The result UI then reads these through the getters and
 * ShowPrizeResultUI. OpenBattleResult uses the battle's win or lose display setting to decide
 * whether to show the screen at all. If it does, it first builds the two lists of follow-up
 * training shortcuts and then puts the result page in place; otherwise it returns straight to the
 * lobby. CloseResult wipes the totals and leaves the screen and any dungeon.
 */
using System.Collections.Generic;

public partial class BattleResultSys : Singleton<BattleResultSys>
{
    public const ushort PRESTIGE_ITEM_ID = 6;  //聲望id
    public const ushort EXP_ITEM_ID = 7;   //經驗id
    public const ushort PRESTIGE_FORMULA = 12;  //聲望formula id
    public const ushort EXP_FORMULA = 13;  //經驗formula id
    public const ushort EX_EXP_ITEM_ID = 16;  //ex經驗 id
    public const ushort EX_EXP_FORMULA = 17;  //ex經驗 formula id
    /// <summary>
    /// Totals summed from the prize array by SetBattlePrize; mPrestige and mExp are read together
    /// through ExpValue.
    /// </summary>
    uint mPrestige;
    uint mExp;
    byte mStarNum;
    /// <summary>
    /// Prize entries that are not prestige, experience or extra experience and have a nonzero
    /// ItemID, kept in array order; GetPrizeReward indexes into this list.
    /// </summary>
    List<sPrizeReward> mPrizeRwardAy = new List<sPrizeReward>();
    /// <summary>
    /// Shortcut entries for the result screen, rebuilt by SetRoleTrainList and SetOtherTrainList
    /// each time the result screen is opened.
    /// </summary>
    List<sBattleTrain> mRoleTrainList = new List<sBattleTrain>();
    List<sBattleTrain> mOtherTrainList = new List<sBattleTrain>();

    private UI034_BattleResult mResultUI = null; 
    /// <summary>
    /// Set by OpenBattleResult while it decides; SetBattleResultProcess resets it, so it is false
    /// on both paths once OpenBattleResult returns.
    /// </summary>
    public bool CanOpenResult = false;
    
    public bool ShowPreStar = false;

    public uint ExpValue
    {
        get {
            // Prestige wins whenever it is nonzero, so a battle paying both shows only prestige;
            // e.g. prestige 0 and experience 120 gives 120, while prestige 40 and experience 120
            // gives 40.
            return mPrestige != 0 ? mPrestige : mExp;
        }
    }

    public uint ExExpValue;
    public byte StarNum
    {
        get {
            return mStarNum;
        }
    }

    public UI034_BattleResult ResultUI
    {
        get {
            // Fetched from the UI manager on first use and cached; a null lookup is retried on the
            // next access.
            if (mResultUI == null)
            {
                mResultUI = MonoSingleton<UGUIManager>.Inst.GetUIComponent((byte)EUINum.UI034_BattleResult) as UI034_BattleResult;
            }
            return mResultUI;
        }
    }

    public void SetBattlePrize(sPrizeReward[] prizeAy, byte starNum = 0)
    {
        // A star count of 0 means none was given, so it is taken from the stage record, or set to
        // 1 for story mode, via CheckStar.
        if (starNum == 0)
            CheckStar();
        else
            this.mStarNum = starNum;

        // Totals and the prize list are reset before summing, so each call replaces the previous
        // battle's result instead of adding to it.
        this.mPrestige = 0;
        this.mExp = 0;
        this.ExExpValue = 0;
        mPrizeRwardAy.Clear();
        sPrestigeExpType prestigeExp = Singleton<GData>.Inst.GetPrestigeExpData(Singleton<GPlayerData>.Inst.Lv);
        for (int i = 0; i < prizeAy.Length; i++)
        {
            switch (prizeAy[i].ItemID)
            {
                // The item ID and the formula ID of a reward kind feed the same total; e.g.
                // entries {6, 30} and {12, 20} give prestige 50.
                case PRESTIGE_FORMULA:
                case PRESTIGE_ITEM_ID:
                    this.mPrestige += prizeAy[i].Num;
                    break;
                case EXP_FORMULA:
                case EXP_ITEM_ID:
                    this.mExp += prizeAy[i].Num;
                    break;
                case EX_EXP_ITEM_ID:
                case EX_EXP_FORMULA:
                    this.ExExpValue += prizeAy[i].Num;
                    break;
                // Entries with ItemID 0 are dropped; every other unmatched ID is kept for the
                // prize grid.
                default:
                    //null item
                    if (prizeAy[i].ItemID != 0)
                        mPrizeRwardAy.Add(prizeAy[i]);
                    break;
            }

        }
    }

    public int GetPrizeNum()
    {
        if (mPrizeRwardAy == null)
            return 0;

        return mPrizeRwardAy.Count;
    }

    public sPrizeReward GetPrizeReward(int index)
    {
        // An index past the end gives a fresh default reward instead of throwing, so the UI can
        // ask for more slots than there are prizes.
        if (index >= mPrizeRwardAy.Count)
        {
            sPrizeReward item2 = new sPrizeReward();
            return item2;
        }
        return mPrizeRwardAy[index];
    }

    public void ShowPrizeResultUI()
    {
        if (mPrizeRwardAy == null) return;
        // Returns without touching the UI when the result page is not on screen; otherwise the
        // prize count, totals and stars are pushed in that order.
        if (!MonoSingleton<UGUIManager>.Inst.IsUIVisible((byte)EUINum.UI034_BattleResult)) return;

        ResultUI.SetPrize(mPrizeRwardAy.Count);
        ResultUI.SetGetValue();
        ResultUI.ShowStar();
    }

    public void SetGetValue(byte kind, uint value)
    {
        // Kind 0 overwrites prestige; any other kind overwrites the extra experience total, never
        // mExp.
        if (kind == 0)
            mPrestige = value;
        else
            ExExpValue = value;
    }

    public void CheckStar()
    {
        // Stage ID 0 marks a battle without a stage record; otherwise the star count saved for
        // that stage is used.
        if (MonoSingleton<BattleSys>.Inst.StageID != 0)
            SetStarNum(Singleton<GPlayerData>.Inst.GetStageStar(MonoSingleton<BattleSys>.Inst.StageID).Star);
        else
            //劇情模式直接給一顆星
            SetStarNum(1);
    }

    public void SetStarNum(byte num)
    {
        mStarNum = num;
    }
    //---------------Battle Result Processor------------------
    private void SetRoleTrainList()
    {
        mRoleTrainList.Clear();
        sBattleTrain tData = new sBattleTrain();

        bool bHave = false;
        // Scans slots from 1 up to the warrior count and stops at the first slot holding a warrior
        // (ID not 0); bHave then gates the shortcuts that act on other warriors.
        for (byte i = 1; i < Singleton<GPlayerData>.Inst.GetWarriorCount(); i++)        //第一個都是主角所以從1開始
        {
            if (Singleton<GPlayerData>.Inst.GetWarrior(i).ID == 0) continue;

            bHave = true;
            break;
        }

        // Six candidate shortcuts in fixed order. A continue inside the switch jumps to the next i
        // without reaching Add, so the list holds only the unlocked ones. E.g. at level 12, with
        // no other warriors and a slot-0 warrior whose job is not 9, entries 1, 2 and 3 are added.
        for (int i = 0; i < 6; i++)
        {
            switch (i)
            {
                case 0:
                    if (!bHave) continue;

                    tData.NameNo = 20239;
                    tData.IconName = "bk128";
                    tData.Click = delegate
                    {
                        Singleton<WarriorSys>.Inst.UpdateWarriorList(WarriorSys.ShowAptKind.All, WarriorSys.ShowKind.All, WarriorSys.OutListKind.NoPlayer, false);

                        // If the filtered list is empty, the click returns before ResultUI.Exit,
                        // leaving the result screen open.
                        if (Singleton<WarriorSys>.Inst.GetWarriorDataCount() == 0) return;

                        ResultUI.Exit();
                        Singleton<TrainOverviewSys>.Inst.GoToTarget(TrainOverviewSys.eTarget.WarriorLvUp, true);
                    };
                    break;
                case 1:
                    tData.NameNo = 56012;
                    tData.IconName = "bk122";
                    tData.Click = delegate
                    {
                        ResultUI.Exit();
                        Singleton<WarriorSys>.Inst.UpdateWarriorList(WarriorSys.ShowAptKind.All, WarriorSys.ShowKind.All, WarriorSys.OutListKind.Normal, false);
                        Singleton<WarriorSys>.Inst.OpenWarriorUI(0);
                    };
                    break;
                case 2:
                    if (Singleton<GPlayerData>.Inst.Level.Lv < 10) continue;
                    tData.NameNo = 20984;
                    tData.IconName = "Item_01412";
                    tData.Click = delegate
                    {
                        ResultUI.Exit();
                        Singleton<TrainOverviewSys>.Inst.GoToTarget(TrainOverviewSys.eTarget.WarriorRank, true);
                        MonoSingleton<UGUIManager>.Inst.NextPage((int)EUINum.UI022_Warp_Point, new int[2] { 1, 1 });
                    };
                    break;
                case 3:
                    //主角職業和普通三職不同
                    sWarriorType data = Singleton<GData>.Inst.GetWarriorData(Singleton<GPlayerData>.Inst.GetWarrior(0).ID);  //主角id是固定的
                    // Job 9 on the slot-0 warrior skips this shortcut.
                    if (data.Job == 9) continue;

                    tData.NameNo = 56014;
                    tData.IconName = "bk167";
                    tData.Click = delegate
                    {
                        ResultUI.Exit();
                        Singleton<TrainOverviewSys>.Inst.GoToTarget(TrainOverviewSys.eTarget.OfficeTalent, true);
                    };
                    break;
                case 4:
                    if (Singleton<GPlayerData>.Inst.Level.Lv < 19) continue;
                    if (!bHave) continue;

                    tData.NameNo = 56015;
                    tData.IconName = "bk216";
                    tData.Click = delegate
                    {
                        Singleton<WarriorSys>.Inst.UpdateWarriorList(WarriorSys.ShowAptKind.All, WarriorSys.ShowKind.All, WarriorSys.OutListKind.NoPlayer, false);

                        if (Singleton<WarriorSys>.Inst.GetWarriorDataCount() == 0) return;

                        // The first listed warrior becomes the current role before navigating.
                        Singleton<WarriorSys>.Inst.SetNowRoleIdx(Singleton<WarriorSys>.Inst.GetWarriorDataIdx(0));
                        ResultUI.Exit();
                        Singleton<TrainOverviewSys>.Inst.GoToTarget(TrainOverviewSys.eTarget.WarriorPartice, true);
                    };
                    break;
                case 5:
                    if (Singleton<GPlayerData>.Inst.Level.Lv < 25) continue;

                    tData.NameNo = 230492;
                    tData.IconName = "bk055";
                    tData.Click = delegate
                    {
                        ResultUI.Exit();
                        Singleton<TrainOverviewSys>.Inst.GoToTarget(TrainOverviewSys.eTarget.WarriorStar, true);
                    };
                    break;
            }
            mRoleTrainList.Add(tData);
        }
    }
    public void SetOtherTrainList()
    {
        mOtherTrainList.Clear();
        sBattleTrain tData = new sBattleTrain();

        // Two candidates; the second needs player level 5 or more and uses the same
        // continue-to-skip pattern as the role list.
        for (int i = 0; i < 2; i++)
        {
            switch (i)
            {
                case 0:
                    tData.NameNo = 20986;
                    tData.IconName = "bk123";
                    tData.Click = delegate
                    {
                        ResultUI.Exit();
                        Singleton<OptionsSys>.Inst.OpenNextPage(OptionsSys.eOptionsUI.GrowItem);
                    };
                    break;
                case 1:
                    if (Singleton<GPlayerData>.Inst.Level.Lv < 5) continue;

                    tData.NameNo = 20987;
                    tData.IconName = "bk090";
                    tData.Click = delegate
                    {
                        ResultUI.Exit();
                        MonoSingleton<UGUIManager>.Inst.NextPage((int)EUINum.UI013_DrawStore, new int[2] { 1, 0 });
                    };
                    break;
            }
            mOtherTrainList.Add(tData);
        }
    }

    public sBattleTrain GetRoleTrain(int idx)
    {

        // An out-of-range index returns a new default entry, as GetPrizeReward does.
        if (mRoleTrainList == null || idx >= mRoleTrainList.Count)
        {
            sBattleTrain item2 = new sBattleTrain();
            return item2;
        }
        return mRoleTrainList[idx];
    }

    public int GetRoleTrainNum()
    {
        if (mRoleTrainList == null)
            return 0;

        return mRoleTrainList.Count;
    }

    public sBattleTrain GetOtherTrain(int idx)
    {

        if (mOtherTrainList == null || idx >= mOtherTrainList.Count)
        {
            sBattleTrain item2 = new sBattleTrain();
            return item2;
        }
        return mOtherTrainList[idx];
    }

    public int GetOtherTrainNum()
    {
        if (mOtherTrainList == null)
            return 0;

        return mOtherTrainList.Count;
    }

    /// <summary>
    /// Resets the reward totals, prize list, Value1, Value2 and StarRequireStr; the star count and
    /// training lists are left as they are.
    /// </summary>
    public void Clear()
    {
        mPrizeRwardAy.Clear();
        mExp = 0;
        mPrestige = 0;
        ExExpValue = 0;
        Value1 = 0;
        Value2 = 0;
        StarRequireStr = string.Empty;
    }

    public uint Value1;
    public uint Value2;

    public string StarRequireStr;

    private void SetBattleResultProcess()
    {
        // The lists are built before the page change so they are ready when the result page
        // appears; the result page is then put in place through InsteadOfLast.
        SetRoleTrainList();
        SetOtherTrainList();
        MonoSingleton<UGUIManager>.Inst.InsteadOfLast((int)EUINum.UI034_BattleResult);
        CanOpenResult = false;
    }

    public void OpenBattleResult()
    {

        CanOpenResult = false;
        // A win reads ShowWin and a loss reads ShowLose. Values 1 to 3 on a win, or 1 on a loss,
        // open the result screen. A loss with 2 or 3 reports the player dead and then takes the
        // lobby path like every other value.
        if (MonoSingleton<BattleSys>.Inst.IsWin)
        {
            switch (MonoSingleton<BattleSys>.Inst.BattleLimit.ShowWin)
            {
                case 1:
                case 2:
                case 3:
                    CanOpenResult = true;
                    break;
                default:
                    break;
            }
        }
        else
        {
            switch (MonoSingleton<BattleSys>.Inst.BattleLimit.ShowLose)
            {
                case 1:
                    CanOpenResult = true;
                    break;
                case 2:
                case 3:
                    MonoSingleton<DungeonSys>.Inst.PlayerDead();
                    break;
                default:
                    break;
            }
        }

        if (!CanOpenResult)
        {
            // No result screen: the scene type is reset, the HUD page is popped if it is showing,
            // and the lobby is notified.
            MonoSingleton<SceneSys>.Inst.SetBeforeSceneType();
            if (MonoSingleton<UGUIManager>.Inst.IsUIVisible((int)EUINum.UI011_HUD))
                MonoSingleton<UGUIManager>.Inst.LastPage();

            Singleton<NotifyManager>.Inst.Notify(ESceneStatus.Lobby);
        }
        else
        {
            SetBattleResultProcess();
        }
    }

    /// 離開戰鬥結果畫面
    public void CloseResult()
    {
        // Totals are cleared even when the result page is not visible; the teardown below runs
        // only when it is.
        Clear();

        if (MonoSingleton<UGUIManager>.Inst.IsUIVisible((int)EUINum.UI034_BattleResult))
        {
            // Hides render textures, pops the page, exits any dungeon and then notifies the lobby,
            // in that order.
            RenderTextureManager.HideAll();
            MonoSingleton<UGUIManager>.Inst.LastPage();
            //離開副本
            if (MonoSingleton<DungeonSys>.Inst.InDungeon)
            {
                MonoSingleton<DungeonSys>.Inst.ExitDungeon();
            }

            Singleton<NotifyManager>.Inst.Notify(ESceneStatus.Lobby);
        }
    }
}
