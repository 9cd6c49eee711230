/*
 * Handles chapter stage logic for the stage screens. It builds numeric stage and chapter-sweep
 * IDs, checks whether stages exist, are open, passed or three-starred, and gates the challenge and
 * sweep buttons on stamina, remaining attempts and bag space before sending sweep or double-reward
 * requests. Each button handler runs its checks in a fixed order and stops at the first failure,
 * opening the matching remedy instead of sending anything. The singleton registers as an
 * sFixPlayerNotify watcher in Init and unregisters in OnDestroyInst, and each notification
 * refreshes the chapter level and chapter select UIs. mSelectStageID is shared state that callers
 * set and Clear resets to 0.
 */
using UnityEngine;


/// <summary>
/// 章節關卡系統
/// </summary>
public partial class ChapterLevelSys : Singleton<ChapterLevelSys>, IWatcher<sFixPlayerNotify>
{
    #region 參數

    /// <summary>
    /// 被選到的關卡ID
    /// </summary>
    private uint mSelectStageID;

    /// <summary>
    /// OpenUI 的功能編號:體力
    /// </summary>
    private const int OPEN_UI_POWER = 1;

    /// <summary>
    /// OpenUI 的功能編號:VIP
    /// </summary>
    private const int OPEN_UI_VIP = 2;

    /// <summary>
    /// Text IDs passed to GText.Get for the bag-full dialog, the three-star requirement, the VIP
    /// unlock dialog and the sweep-count limit notice.
    /// </summary>
    private const uint TEXT_BAG_FULL = 28097;
    private const uint TEXT_BAG_PROMPT_CONTENT = 38144;
    private const uint TEXT_BAG_PROMPT_MELTING = 38142;
    private const uint TEXT_BAG_PROMPT_BAG = 38143;
    private const uint TEXT_NOT_THREE_STAR = 21479;
    private const uint TEXT_UNLOCK_TITLE = 161509;
    private const uint TEXT_UNLOCK = 161510;
    private const uint TEXT_VIP_INTRODUCTION = 20513;
    private const uint TEXT_BUY_VIP = 21085;
    private const uint TEXT_CLEAN_TIME_LIMITED = 28116;

    #endregion

    #region 外部取用

    /// <summary>
    /// 被選到的關卡ID
    /// </summary>
    public uint SelectStageID
    {
        get { return mSelectStageID; }
        set { mSelectStageID = value; }
    }

    #endregion

    #region 內部函式
    /// <summary>
    /// 初始化
    /// </summary>
    protected override void Init()
    {
        Singleton<NotifyManager>.Inst.Register(this);
    }
    protected override void OnDestroyInst()
    {
        Singleton<NotifyManager>.Inst.UnRegister(this);
    }

    /// <summary>
    /// 清除
    /// </summary>
    public void Clear()
    {
        mSelectStageID = 0;
    }

    /// <summary>
    /// 判斷章節是否有Clear提示
    /// </summary>
    /// <returns></returns>
    public bool ChapterClearDot()
    {
        // Only scans entries whose Rank and Chapter are nonzero and Stage is 0, i.e. chapter-level
        // rows, and returns true on the first difficulty whose stars are all earned but whose
        // chapter prize flag is not yet set.
        bool bDot = false;
        sChapterStar stSChapterStar;
        foreach (sChapterBase stChapterBase in Singleton<GData>.Inst.ChapterBaseAy.Values)
        {
            if (stChapterBase.Rank != 0 && stChapterBase.Chapter != 0 && stChapterBase.Stage == 0)
            {
                // Difficulties are walked from 1 up to and including the entry's Difficult value.
                // For Rank 2, Chapter 2 at difficulty 1, the star lookup uses stage ID 202001 and
                // the prize flag uses chapter ID 202.
                for (byte bIndex = 1; bIndex <= (byte)stChapterBase.Difficult; ++bIndex)
                {
                    //星數是否有完成
                    stSChapterStar = Singleton<GPlayerData>.Inst.GetStageStar(GetStageID(stChapterBase.Rank, stChapterBase.Chapter, stChapterBase.Stage, (EChapterBaseDifficult)bIndex));
                    if (stSChapterStar.Star == stSChapterStar.StarSum && !Singleton<GPlayerData>.Inst.CheckFlagAy
                        (Singleton<GData>.Inst.GetCleanChapterPrizeFlagID((uint)GetCleanChapterID(stChapterBase.Rank, stChapterBase.Chapter), bIndex)))
                    {
                        bDot = true;
                    }

                    // Returns early, so the remaining difficulties and chapters are not examined
                    // once one dot is found.
                    if (bDot)
                    {
                        return bDot;
                    }
                }
            }
        }

        return bDot;
    }

    /// <summary>
    /// 依結構欄位取得關卡ID的編碼
    /// ex: Rank-2 Chapter-2 Stage-3 Diff-1 => 202031
    /// </summary>
    /// <param name="Rank"></param>
    /// <param name="Chapter"></param>
    /// <param name="Stage"></param>
    /// <param name="diff"></param>
    /// <returns></returns>
    public uint GetStageID(byte Rank, byte Chapter, byte Stage, EChapterBaseDifficult diff)
    {
        uint sVal = 0;

        // Each field has its own decimal digits: Rank 2, Chapter 2, Stage 3, diff 1 gives 200000 +
        // 2000 + 30 + 1 = 202031. IDs stay distinct only while Chapter and Stage are below 100 and
        // diff is below 10.
        sVal += (uint)(Rank * 100000 + Chapter * 1000 + Stage * 10 + (byte)diff);

        return sVal;
    }

    /// <summary>
    /// 取得章節掃蕩ID
    /// </summary>
    /// <param name="Rank"></param>
    /// <param name="Chapter"></param>
    /// <returns></returns>
    public int GetCleanChapterID(byte Rank, byte Chapter)
    {
        int sVal = 0;
        // Rank times 100 plus Chapter, so Rank 2 and Chapter 2 give 202. This stays distinct only
        // while Chapter is below 100.
        sVal = (Rank * 100 + Chapter);
        return sVal;
    }


    /// <summary>
    /// 檢查一鍵掃蕩時間
    /// </summary>
    /// <param name="stage"></param>
    /// <returns></returns>
    public int CheckCleanTime(sChapterStage stage, int surpluscleantime)
    {
        // fs is how many runs the current stamina pays for, rounded down. For example, NowPower 57
        // and Power 6 give 9.
        var fs = Mathf.FloorToInt(Singleton<PowerSys>.Inst.NowPower / stage.Power);//條件用無條件捨去
        // A remaining-attempt value of 255 is treated as unlimited, so only stamina and the cap of
        // 10 limit the count.
        if (surpluscleantime != 255)
        {
            // The result is the smaller of stamina runs and remaining attempts, capped at 10.
            // Surplus 12 with fs 9 returns 9, surplus 5 with fs 9 returns 5, and fs 0 returns 0.
            if (surpluscleantime >= fs && fs > 0)
            {
                return fs > 10 ? 10 : fs;
            }
            else if (surpluscleantime < fs && fs > 0)
            {
                return surpluscleantime > 10 ? 10 : surpluscleantime;
            }
            else
            {
                return 0;
            }
        }
        else
        {
            if (fs > 10)
            {
                return 10;
            }
            else
            {
                return fs;
            }
        }
    }
    /// <summary>
    /// 檢查能不能打
    /// </summary>
    /// <param name="stage"></param>
    /// <returns></returns>
    public bool CheckPower(sChapterStage stage)
    {
        // Stamina equal to the cost still passes; only a cost strictly above current stamina
        // fails.
        if (stage.Power > Singleton<PowerSys>.Inst.NowPower)
        {
            return false;
        }

        return true;
    }



    /// <summary>
    /// 檢查次數夠不夠
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    private bool CheckChallengeTime(int time)
    {
        // Zero or negative remaining attempts fail, while the unlimited value 255 passes.
        if (time <= 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 檢查背包提醒
    /// </summary>
    private void BagPromptWindow()
    {
        // Shows a two-button dialog whose callbacks are OpenMelting and OpenBag, each registered
        // with argument 0 and its own label text.
        Singleton<GMessage>.Inst.ShowMessageBox(GText.Get(TEXT_BAG_FULL),
            GText.Get(TEXT_BAG_PROMPT_CONTENT)
            , null, 0, OpenMelting, 0, GText.Get(TEXT_BAG_PROMPT_MELTING), OpenBag, 0, GText.Get(TEXT_BAG_PROMPT_BAG));
    }


    /// <summary>
    /// 打開熔煉
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="t"></param>
    public void OpenMelting(GameObject obj, int t)
    {
        // Has the (GameObject, int) shape the message box expects for a button callback, and opens
        // the forge on its Warrior kind.
        Singleton<MeltingSys>.Inst.OpenUI(MeltingSys.eKindOfForge.Warrior);
    }
    /// <summary>
    /// 打開背包
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="t"></param>
    public void OpenBag(GameObject obj, int t)
    {
        Singleton<BagSys>.Inst.OpenBagUI(BagSys.eBagKind.Bag);
    }


    /*  ==================================   DO  ==================================   */

    /// <summary>
    /// 檢查關卡
    /// </summary>
    /// <param name="StageID"></param>
    /// <returns></returns>
    public bool CheckStagePass(uint StageID)
    {
        // Confirms the ID exists before the indexer lookup below, so an unknown ID returns false
        // instead of being looked up.
        if (!CheckStageExist(StageID)) return false;
        return Singleton<GPlayerData>.Inst.CheckStageAchieve(Singleton<GData>.Inst.ChapterStageAy[StageID].PassFlag);
    }

    public bool CheckStageOpen(uint StageID)
    {
        if (!CheckStageExist(StageID)) return false;

        // A StageOpenFlag of 0 means the stage has no unlock requirement and is open by default.
        if (Singleton<GData>.Inst.ChapterStageAy[StageID].StageOpenFlag == 0)
        {
            return true;
        }
        return Singleton<GPlayerData>.Inst.CheckStageAchieve(Singleton<GData>.Inst.ChapterStageAy[StageID].StageOpenFlag);
    }
    /// <summary>
    /// 檢查三星
    /// </summary>
    /// <param name="stage"></param>
    /// <returns></returns>
    public bool CheckThreeStar(sChapterStage stage)
    {
        // All three flags (pass, two-star and three-star) must be achieved, and evaluation stops
        // at the first one missing.
        return Singleton<GPlayerData>.Inst.CheckStageAchieve(stage.PassFlag) && Singleton<GPlayerData>.Inst.CheckStageAchieve(stage.TwoStarFlag) && Singleton<GPlayerData>.Inst.CheckStageAchieve(stage.ThreeStarFlag);
    }

    /// <summary>
    /// 檢查是否可多次掃蕩
    /// </summary>
    /// <param name="stage"></param>
    /// <returns></returns>
    public bool CheckManyClean(sChapterStage stage)
    {
        if (Singleton<ChapterLevelSys>.Inst.CheckThreeStar(stage))
        {
          // After three stars, multi-sweep also requires the player's VIP level to grant
          // StageMoreClean.
          return Singleton<VipSys>.Inst.CheckVipFlag(EVipLimit.StageMoreClean);
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 檢查關卡是否存在
    /// </summary>
    /// <param name="StageID"></param>
    /// <returns></returns>
    public bool CheckStageExist(uint StageID)
    {
        if (!Singleton<GData>.Inst.ChapterStageAy.ContainsKey(StageID))
        {
            // Logs and returns false, so callers treat an unknown ID as neither open nor passed.
            D.log("無此關卡");
            return false;
        }
        return true;
    }

    /*  ==================================   BUTTON  ==================================   */

    private void OpenUI(GameObject obj, int num)
    {
        // num is the argument registered with the dialog button that invoked this callback; values
        // other than the two constants do nothing.
        switch (num)
        {
            case OPEN_UI_POWER:
                MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.ItemJumpWord, 0);
                break;
            case OPEN_UI_VIP:
                MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.VipUI);
                break;
        }
    }

    /// <summary>關卡的多次掃蕩</summary>
    public void Button_ManyCleanOnClick(sChapterStage stage, int surpluscleantime)
    {
        // Checks run in this order: three stars, VIP permission, stamina, remaining attempts, bag
        // space. Each failure shows its own remedy and returns without sending a request.
        if (!Singleton<ChapterLevelSys>.Inst.CheckThreeStar(stage))
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.MsgBox2, GText.Get(TEXT_NOT_THREE_STAR));
            return;
        }
        if (!Singleton<ChapterLevelSys>.Inst.CheckManyClean(stage))
        {
            // The dialog's two buttons both route into OpenUI, one with OPEN_UI_POWER and one with
            // OPEN_UI_VIP.
            Singleton<GMessage>.Inst.ShowMessageBox(GText.Get(TEXT_UNLOCK_TITLE), GText.Get(TEXT_UNLOCK), null, 0, OpenUI, OPEN_UI_POWER, GText.Get(TEXT_VIP_INTRODUCTION), OpenUI, OPEN_UI_VIP, GText.Get(TEXT_BUY_VIP));
            return;
        }
        if (!CheckPower(stage))
        {
            Singleton<PowerSys>.Inst.AddPowerFunction();
            return;
        }
        if (!CheckChallengeTime(surpluscleantime))
        {
            // Stores the stage ID in BuyTimeSys before sending the attempt-purchase cost inquiry,
            // so the inquiry refers to this stage.
            Singleton<BuyTimeSys>.Inst.SetLevelID(0, stage.ID);
            Singleton<BuyTimeSys>.Inst.LevelInquireCostSocket();
            return;
        }
        if (Singleton<ItemSys>.Inst.CheckBagIsFull())
        {
            BagPromptWindow();
            return;
        }

        // CheckCleanTime returns at most 10, so the value fits in a byte.
        byte cleantime = (byte)CheckCleanTime(stage, surpluscleantime);
        CleanLevelSocket(stage, cleantime);
        // If the sweep count is below the remaining attempts, a notice explains the limit. For
        // example, 12 attempts left with stamina for 9 runs sends 9 and shows the notice.
        if (cleantime < surpluscleantime)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.MsgBox2, GText.Get(TEXT_CLEAN_TIME_LIMITED));
        }


    }

    /// <summary>關卡的一般掃蕩(單次)</summary>
    public void Button_CleanOnClick(sChapterStage stage, int surpluscleantime)
    {
        // Single sweep uses the same gates as multi-sweep minus the VIP permission, and always
        // sends a count of 1.
        if (!Singleton<ChapterLevelSys>.Inst.CheckThreeStar(stage))
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.MsgBox2, GText.Get(TEXT_NOT_THREE_STAR));
            return;
        }
        if (!CheckPower(stage))
        {
            Singleton<PowerSys>.Inst.AddPowerFunction();
            return;
        }
        if (!CheckChallengeTime(surpluscleantime))
        {
            Singleton<BuyTimeSys>.Inst.SetLevelID(0, stage.ID);
            Singleton<BuyTimeSys>.Inst.LevelInquireCostSocket();
            return;
        }
        if (Singleton<ItemSys>.Inst.CheckBagIsFull())
        {
            BagPromptWindow();
            return;
        }
        CleanLevelSocket(stage, 1);

    }

    public bool Button_ChallengeOnClickCheck(sChapterStage stage, int surpluscleantime)
    {
        // Applies the stamina, attempt and bag gates without any star requirement. It sends
        // nothing itself; true tells the caller it may start the challenge.
        if (!CheckPower(stage))
        {
            Singleton<PowerSys>.Inst.AddPowerFunction();
            return false;
        }
        if (!CheckChallengeTime(surpluscleantime))
        {
            Singleton<BuyTimeSys>.Inst.SetLevelID(0, stage.ID);
            Singleton<BuyTimeSys>.Inst.LevelInquireCostSocket();
            return false;
        }
        if (Singleton<ItemSys>.Inst.CheckBagIsFull())
        {
            BagPromptWindow();
            return false;
        }
        return true;
    }
    /*  ==================================   Socket   ==================================   */

    /// <summary>
    /// 雙倍獎勵
    /// </summary>
    /// <param name="stage"></param>
    /// <param name="kind"></param>
    public void DoubleRewardSocket(sChapterStage stage, byte kind)
    {
        // The stage ID goes in as a DWord and then kind as a byte, in the order the request
        // expects, before SendMsg sends them under the double-reward subcommand.
        TPacket.PushDWord(stage.ID);
        TPacket.PushByte(kind);
        GSocket.SendMsg(GNetCmd.C2M_REQ_CG_CHALLENGE, (byte)eCg_Challenge.CG_CHALLENGE_DOUBLE, true);
    }
    /// <summary>
    /// 掃蕩
    /// </summary>
    /// <param name="stage"></param>
    /// <param name="time"></param>
    public void CleanLevelSocket(sChapterStage stage, byte time)
    {
        // Same layout as the double-reward request but with the sweep subcommand; time carries the
        // number of sweeps.
        TPacket.PushDWord(stage.ID);
        TPacket.PushByte(time);
        GSocket.SendMsg(GNetCmd.C2M_REQ_CG_CHALLENGE, (byte)eCg_Challenge.CG_CHALLENGE_CLEAR, true);
    }
    #endregion

    void IWatcher<sFixPlayerNotify>.OnStateChange(sFixPlayerNotify state)
    {
        UI045_ChapterLevel sUI;
        // The UI must be both loaded and visible to be refreshed, so a hidden chapter level screen
        // is skipped.
        if (MonoSingleton<UGUIManager>.Inst.TryGetUI<UI045_ChapterLevel>((int)EUINum.ChapterLevel, out sUI) && MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.ChapterLevel))
        {
            sUI.Refresh();
        }
        //關卡選擇
        UI042_ChapterSelect _ChapterSelectUI;
        if (MonoSingleton<UGUIManager>.Inst.TryGetUI<UI042_ChapterSelect>((int)EUINum.ChapterSelect, out _ChapterSelectUI) && MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.ChapterSelect))
        {
            _ChapterSelectUI.RefreshLevelShowDate();
        }
    }
}
