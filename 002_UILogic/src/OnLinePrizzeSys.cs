/*
 * Runs two online-login reward schemes. One is a board of five timed cards unlocked by accumulated
 * daily online seconds. The other is a special activity 21 reward, claimable after enough login
 * days or activity seconds. A player notification calls OnLoginInLoadData, which builds the
 * draw-result table, asks ActiveSys for activity 21 (answered in SpacialDataCallBack) and sends
 * two 15-24 requests whose replies land in ReceiveOnlineDayTimeData and
 * ReceiveOnlineSpecialTimeData. CheckOnlineTime accumulates Time.deltaTime, so it is driven from a
 * per-frame update. It ticks card countdowns, mirrors state onto the main UI hint and re-requests
 * 15-24 when a timer runs out.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public partial class OnLinePrizzeSys : Singleton<OnLinePrizzeSys>, IWatcher<sFixPlayerNotify>
{
    /// <summary>
    /// Cached panel, filled by BindingUI; it stays null until the OnLinePrizze UI component exists,
    /// so every use first checks or rebinds.
    /// </summary>
    private UI112_OnLinePrizze OnLinePrizzeUI;
    public bool IsDebugMode;
    /// <summary>
    /// Bounds the card loop over RewardBoardData and onlinePrize.InfoAy, so it must not exceed
    /// RewardBoardData's length of five.
    /// </summary>
    public int RewardBoardCount = 5;
    /// <summary>
    /// Used as an index into ModelAniTypeAy; 6 selects its last entry, Idle, as the default
    /// animation before all cards are drawn.
    /// </summary>
    public int DrawCardCount = 6;

    // 一般登入送的資料
    private sActData actDataNormal;

    // 106-515 - Login Gift App Ver 1.00(Type3)指定期間登入送 - 外掛 : ActivityPlugsScript_51
    private sActData actDataSpecial;

    // 活動裡的時間範圍
    private sActTime actTimeSpecial;

    // 領取獎勵 ( 活動期間登入時間較久送的獎勵 )
    private sPrizeType specialPrize;

    // 依次登入送的一般活動 F5 用
    private sActPrize onlinePrize;

    // 一般抽牌登入送活動五次獎勵
    private sActPrize drawCardPrize;

    /// <summary>
    /// 活動登入送的時間獎勵所需必須資料
    /// </summary>
    public enum SpecialState
    {
        /// <summary>
        /// Login-day and activity-second goals are not yet met.
        /// </summary>
        NotReceive,
        /// <summary>
        /// A goal is met and the player flag does not yet show the reward as claimed.
        /// </summary>
        CanReceive,
        /// <summary>
        /// The player flag checked in SpacialDataCallBack shows the reward was already claimed.
        /// </summary>
        IsReceived
    }

    /// <summary>
    /// Starts at NotReceive. SpacialDataCallBack can only raise it to IsReceived;
    /// ReceiveOnlineSpecialTimeData decides between all three.
    /// </summary>
    public SpecialState SpecialReceiveState;

    // 使用者點選完的結果
    public OnLineRewardData TurnCardResultData;

    // 可領的五張獎勵一般依次送
    public OnLineRewardData[] RewardBoardData = new OnLineRewardData[5];

    // 翻牌結果
    public OnLineRewardData[] RewardDrawResultData = new OnLineRewardData[6];

    /// <summary>
    /// Created in OnLoginInLoadData. CheckOnlineTime and ReceiveOnlineSpecialTimeData dereference
    /// it, so that load must run before them.
    /// </summary>
    public OnLineRewardData SpecialActionData;

    // 兩個活動的共用時間檢查用
    public DateTime actOpenTime;

    /// <summary>
    /// Read directly by the type 4 window check; GetSpecialTime displays it three days earlier.
    /// </summary>
    public DateTime actEndTime;

    /// <summary>
    /// Indexed by the number of cards won (0 to 5) once all five are drawn, or by DrawCardCount (6)
    /// before that.
    /// </summary>
    public EPlayAniType[] ModelAniTypeAy;
    public EPlayAniType ModelAniType;

    // SD用的
    public string TalkInfo;

    // 是否五張牌已經抽完
    public bool IsFiveCardDrawFinish = false;

    // 已抽到的一般活動卡數量
    public int DrawGetCount = 0;
    /// <summary>
    /// True only when some undrawn card had exactly zero seconds left in the latest 15-24 daily
    /// reply.
    /// </summary>
    public bool HasCanDrawCard = false;

    /// <summary>
    /// Looks up and caches the panel and reports whether it was found. Refresh paths call it
    /// together with a visibility check before redrawing.
    /// </summary>
    public bool BindingUI()
    {
        OnLinePrizzeUI = MonoSingleton<UGUIManager>.Inst.GetUIComponent(EUINum.OnLinePrizze) as UI112_OnLinePrizze;
        return OnLinePrizzeUI != null;
    }

    /// <summary>
    /// Registering with NotifyManager is what makes OnStateChange fire, which triggers the whole
    /// data load.
    /// </summary>
    protected override void Init()
    {
        base.Init();

        IsDebugMode = false;
        // IsDebugMode was forced false just above, so this and every other debug log stays silent
        // unless the flag is set later.
        if (IsDebugMode) D.error(" #269--------------- OnLinePrizzeSys Init ");

        Singleton<NotifyManager>.Inst.Register(this);
    }

    /// <summary>
    /// 初始化 Data
    /// </summary>
    public void OnLoginInLoadData()
    {
        TurnCardResultData = new OnLineRewardData();
        // Defaults until a card outcome is known; ReceiveOnlineDayTimeData replaces the whole
        // object when all five cards are drawn.
        TurnCardResultData.ItemID = 1;

        SpecialActionData = new OnLineRewardData();
        // Overwritten with the special prize's item when SpacialDataCallBack succeeds.
        SpecialActionData.ItemID = 5;

        //載入一般登入送的資料
        actDataNormal = Singleton<GData>.Inst.GetActData(21);
        // SpacialDataCallBack receives the result of this request and fills SpecialActionData and
        // the activity dates.
        Singleton<ActiveSys>.Inst.Send_UpdateActive(21, SpacialDataCallBack);
        onlinePrize = Singleton<GData>.Inst.GetActPrize(actDataNormal.PrizeID);
        //載入發送五次獎勵的獎勵
        drawCardPrize = Singleton<GData>.Inst.GetActPrize((ushort)actDataNormal.ValueAy[0]);

        // Seven entries: index 0 to 5 is the win count after finishing, e.g. 0 wins gives Die and
        // 4 wins gives Skill; index 6 is the pre-finish Idle.
        ModelAniTypeAy = new EPlayAniType[]{EPlayAniType.Die, EPlayAniType.Victory, EPlayAniType.Victory,
            EPlayAniType.Victory, EPlayAniType.Skill, EPlayAniType.Skill, EPlayAniType.Idle};

        // Entry i comes from drawCardPrize.InfoAy[i] and is later picked when exactly i cards were
        // won. Only the first reward of each prize is shown.
        int RewardDrawResultDataLength = RewardDrawResultData.Length;
        for (int i = 0; i < RewardDrawResultDataLength; i++)
        {
            OnLineRewardData tempData = new OnLineRewardData();

            // 載入一般活動登入送的道具
            sActPrizeInfo sActPrizeInfo = drawCardPrize.InfoAy[i];

            tempData.DrawResultTalk = GText.Get(sActPrizeInfo.Explan);
            tempData.FiveDrawFlag = sActPrizeInfo.PrizeFlag;
            tempData.Prize = Singleton<GData>.Inst.GetPrize(sActPrizeInfo.PrizeID);
            sItemType itemData = Singleton<GData>.Inst.GetItemType(tempData.Prize.Reward[0].ItemID);
            tempData.RewardInfo = new RewardSys.sRewardInfo(itemData, tempData.Prize.Reward[0].Num);

            RewardDrawResultData[i] = tempData;
        }

        // Sent after onlinePrize is loaded because the 15-24 daily reply handler reads
        // onlinePrize.InfoAy.
        LoadOnlineTimeData();
    }

    /// <summary>
    /// Fills str with six values: the open year, month and day, then the year, month and day three
    /// days before the end. For example, an end on the 10th shows the 7th.
    /// </summary>
    public string GetSpecialTime(string str)
    {
        DateTime Endtime = actEndTime.AddDays(-3);
        return string.Format(str,
                             actOpenTime.Year,
                             actOpenTime.Month,
                             actOpenTime.Day,
                             Endtime.Year,
                             Endtime.Month,
                             Endtime.Day);
    }

    /// <summary>
    /// 取得時間獎勵的資料 Callback
    /// </summary>
    /// <param name="isSuccess"></param>
    /// <param name="activePackage"></param>
    public void SpacialDataCallBack(bool isSuccess, ActivePackage activePackage)
    {
        // On failure nothing is touched, so the previous special data and dates stay in effect.
        if (isSuccess)
        {
            // 複製活動資料
            actDataSpecial = activePackage.GetActData();

            SpecialActionData.ActData = actDataSpecial;

            // 時間秒數轉換
            SpecialActionData.maxTime = actDataSpecial.ValueAy[4] * 60;

            // 最大登入天數
            SpecialActionData.maxCumulativeDay = (ushort)actDataSpecial.ValueAy[3];

            // 判斷是否已經用過
            SpecialActionData.IsAlreadyDraw = Singleton<GPlayerData>.Inst.CheckFlagAy((ushort)actDataSpecial.ValueAy[6]);

            actTimeSpecial = Singleton<GData>.Inst.GetFirstActTimeByID(actDataSpecial.Idx);

            // 設定活動開啟時間
            actOpenTime = activePackage.GetActStart();

            // 設定活動結束時間
            actEndTime = activePackage.GetActEnd();

            // Only loop kinds 3 and 4 set the open and claim flags. Any other kind leaves them as
            // they were, which is false on a freshly created SpecialActionData.
            switch (activePackage.GetLoopKind())
            {
                case 3: // 106-515 - Login Gift App Ver 1.00(Type3)指定期間登入送 - 外掛 : ActivityPlugsScript_51
                    int actOpenDay = actTimeSpecial.OpenDay[0];
                    int actEndDay = actTimeSpecial.OpenDay[1];
                    double actOpenDuringDay = actDataSpecial.ValueAy[7];
                    // The window runs from OpenDay[0] to OpenDay[1] at 06:00, taking the server's
                    // year and the activity's open and end months. Example: days 1 and 10 in March
                    // with ValueAy[7] = 5 give a window of Mar 1 06:00 to Mar 10 06:00 and a claim
                    // timer until Mar 6 06:00.
                    DateTime GetPrizeTimeOpen = new DateTime(Singleton<GData>.Inst.ServerDateTime.Year, actOpenTime.Month, actOpenDay, 6, 0, 0);
                    DateTime GetPrizeTimeEnd = new DateTime(Singleton<GData>.Inst.ServerDateTime.Year, actEndTime.Month, actEndDay, 6, 0, 0);
                    DateTime GetPrizeTimeDrawLastDay = GetPrizeTimeOpen.AddDays(actOpenDuringDay);

                    if (Singleton<GData>.Inst.ServerDateTime >= GetPrizeTimeOpen &&
                        GetPrizeTimeEnd >= Singleton<GData>.Inst.ServerDateTime)
                    {
                        // 活動進行時間內
                        if (GetPrizeTimeDrawLastDay >= Singleton<GData>.Inst.ServerDateTime)
                        {
                            //在領取時間制約內
                            SpecialActionData.IsSpecialTime = true;
                        }
                        SpecialActionData.IsSpecialOpen = true;
                    }
                    else
                    {
                        SpecialActionData.IsSpecialTime = false;
                        SpecialActionData.IsSpecialOpen = false;
                    }
                    break;
                case 4: // 106-501 - Login Gift App Ver 1.00(Type4)指定期間登入送 - 外掛 : ActivityPlugsScript_52
                    // Type 4 uses the activity's own start and end. The claim timer runs until
                    // start plus ValueAy[7] days, e.g. start Mar 1 plus 5 gives Mar 6.
                    DateTime time = actOpenTime.AddDays(actDataSpecial.ValueAy[7]);
                    if (Singleton<GData>.Inst.ServerDateTime >= actOpenTime &&
                        actEndTime >= Singleton<GData>.Inst.ServerDateTime)
                    {
                        // 活動進行時間內
                        if (time >= Singleton<GData>.Inst.ServerDateTime)
                        {
                            //在領取時間制約內
                            SpecialActionData.IsSpecialTime = true;
                        }
                        else
                        {
                            SpecialActionData.IsSpecialTime = false;
                        }

                        SpecialActionData.IsSpecialOpen = true;
                    }
                    else
                    {
                        SpecialActionData.IsSpecialOpen = false;
                        SpecialActionData.IsSpecialTime = false;
                    }
                    break;
            }

            // The prize id comes from ValueAy[0]; only its first reward supplies the item, amount,
            // name and display info.
            specialPrize = Singleton<GData>.Inst.GetPrize((ushort)actDataSpecial.ValueAy[0]);

            SpecialActionData.ItemID = specialPrize.Reward[0].ItemID;
            SpecialActionData.Amount = specialPrize.Reward[0].Num.ToString();

            SpecialActionData.Name = GText.Get(Singleton<GData>.Inst.GetItemType(specialPrize.Reward[0].ItemID).Name);

            // 取得用來顯示 UI 模板的資料
            sItemType itemData = Singleton<GData>.Inst.GetItemType(SpecialActionData.ItemID);
            SpecialActionData.RewardInfo = new RewardSys.sRewardInfo(itemData, specialPrize.Reward[0].Num);

            // Only promotes to IsReceived here; CanReceive versus NotReceive needs the login-day
            // and seconds counts from the 15-24 reply.
            if (SpecialActionData.IsAlreadyDraw)
            {
                SpecialReceiveState = OnLinePrizzeSys.SpecialState.IsReceived;
            }

            if (BindingUI() && MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.OnLinePrizze))
            {
                OnLinePrizzeUI.RefreshUIView();
            }
        }
    }

    /// <summary>
    /// Feeds the main UI red dot: a card ready to flip or an unclaimed special reward is enough.
    /// </summary>
    public bool IsCanReceive()
    {
        return HasCanDrawCard || this.SpecialReceiveState == SpecialState.CanReceive;
    }

    /// <summary>
    /// 抽牌 為全部抽選同一前封包 15-4
    /// </summary>
    public void SendDrawCard(byte cardIndex)
    {
        // 活動編號20=在線送物品, 要傳牌組的index
        if (IsDebugMode) D.log(string.Format(" C: 15-4. 領取活動獎勵 + 活動編號20: 獎勵索引 = {0} ", cardIndex));

        // Push order is the payload layout: activity number 20 as a word, then the card index
        // byte, consumed by the SendMsg that follows.
        TPacket.PushWord(20);
        TPacket.PushByte(cardIndex);

        GSocket.SendMsg(15, 4, true, null);
    }

    /// <summary>
    /// (記錄累積在線時間或抽牌/抽牌結果)
    /// </summary>
    public void LoadOnlineTimeData()
    {
        if (IsDebugMode) D.log(string.Format(" C: 15-24. 要求累積登入時間 "));
        //要求每日 在線送物品數據(第二種依次登入送)
        TPacket.PushByte(1);
        GSocket.SendMsg(15, 24, true, null);
        //要求連續登入送數據
        TPacket.PushByte(2);
        GSocket.SendMsg(15, 24, true, null);
    }

    /// <summary>
    /// 發送 要求領取在線特別獎勵 15-4
    /// </summary>
    public void SendSpecialReceive()
    {
        // 封包定義 要求領取在線特別獎勵
        D.log("C: 15-4. 領取活動獎勵");
        // Claims activity 21; the state refresh comes through a later ReceiveSpecialData or 15-24
        // reply.
        Singleton<ActiveSys>.Inst.Send_TackActivePrize(21);
    }

    /// <summary>
    /// 更新是否能領活動
    /// </summary>
    public void ReceiveSpecialData()
    {
        // Re-requests activity 21, and SpacialDataCallBack then recomputes the special flags and
        // reward display.
        Singleton<ActiveSys>.Inst.Send_UpdateActive(21, SpacialDataCallBack);
    }

    /// <summary>
    /// S: 15-4. 翻牌結果
    /// </summary>
    /// <param name="cardIndex"></param>
    /// <param name="isGet"></param>
    public void DrawCardResult(byte cardIndex, bool isGet)
    {
        // 活動編號20=在線送物
        if (IsDebugMode) D.log(string.Format("S:15-4 領取在線獎勵結果 卡片索引 = {0} 是否獲得 = {1}", cardIndex, isGet));
    }

    /// <summary>
    /// S:15-24. 更新 在線送物品數據
    /// </summary>
    /// <param name="daySecTime"></param>
    /// <param name="drawState"></param>
    public void ReceiveOnlineDayTimeData(uint daySecTime, byte drawState)
    {
        // Rebuilds all five cards from the server's daily seconds. drawState records, per drawn
        // card, whether it was won.
        if (IsDebugMode) D.log(string.Format("S:15-24 每日在線時間較正, 牌面較正 每日累積 {0} 秒 翻牌資料 = {1}", daySecTime, drawState));

        int cumulativeTime = (int)daySecTime;
        // Default animation (Idle) and talk text, replaced below only when all five cards are
        // drawn.
        ModelAniType = ModelAniTypeAy[DrawCardCount];
        TalkInfo = GText.Get(220009);

        DrawGetCount = 0;
        HasCanDrawCard = false;

        // 是否已有顯示倒數的牌
        bool hasShowCountDown = false;

        // 已領過的牌數量
        int alreadyDrawCount = 0;

        for (int i = 0; i < RewardBoardCount; i++)
        {
            OnLineRewardData tempData = RewardBoardData[i];
            // Existing entries are reused, so objects the UI already holds are updated in place.
            if (tempData == null) tempData = new OnLineRewardData();

            // 載入一般活動登入送的道具
            sActPrizeInfo sActPrizeInfo = onlinePrize.InfoAy[i];

            tempData.SelfDrawFlag = sActPrizeInfo.PrizeFlag;
            // Value is in minutes. Example: Value 10 gives TargetTime 600; with 450 s accumulated,
            // LastTime is 150 and GetRewardTime is server time plus 150 s.
            tempData.TargetTime = (int)sActPrizeInfo.Value * 60;
            tempData.LastTime = tempData.TargetTime - cumulativeTime;
            tempData.GetRewardTime = Singleton<GData>.Inst.ServerDateTime.AddSeconds(tempData.LastTime);
            tempData.IsAlreadyDraw = Singleton<GPlayerData>.Inst.CheckFlagAy(tempData.SelfDrawFlag);

            tempData.Prize = Singleton<GData>.Inst.GetPrize(sActPrizeInfo.PrizeID);
            tempData.CardIndex = (byte)i;

            sItemType itemData = Singleton<GData>.Inst.GetItemType(tempData.Prize.Reward[0].ItemID);
            tempData.RewardInfo = new RewardSys.sRewardInfo(itemData, tempData.Prize.Reward[0].Num);

            // 取消檢查剩餘時間
            tempData.IsCheckTime = true;

            if (tempData.IsAlreadyDraw)
            {
                ++alreadyDrawCount;

                // Card i is looked up at position i + 1 of drawState; a set flag means the flip
                // won a reward and counts toward DrawGetCount.
                bool hasDraw = GUtil.GetFlag(drawState, i + 1);

                tempData.BoardState = hasDraw ? OnLineRewardData.RewardBoardState.GetReward : OnLineRewardData.RewardBoardState.GetNon;

                if (hasDraw)
                {
                    DrawGetCount++;
                }
            }
            else
            {
                // 判斷剩餘時間是否為零
                if (tempData.LastTime == 0)
                {
                    tempData.BoardState = OnLineRewardData.RewardBoardState.CanGet;
                    HasCanDrawCard = true;
                }
                else
                {
                    tempData.BoardState = OnLineRewardData.RewardBoardState.WaitCountDown;

                    // Only the first waiting card drives the main UI countdown and the reload
                    // check, so later cards just tick silently.
                    if (hasShowCountDown)
                    {
                        tempData.IsNeedShowCountDown = false;
                    }
                    else
                    {
                        // 第一張未到時間的牌顯示倒數
                        hasShowCountDown = true;
                        tempData.IsNeedShowCountDown = true;
                        tempData.IsCheckTime = false;
                    }
                }
            }

            if (IsDebugMode) D.error(string.Format(" #638--- 第{0}張牌 目標秒數 = {1} 累積秒數 = {2} 是否抽過 = {3} 餘時間 = {4} BoardState = {5}",
                i + 1, tempData.TargetTime, cumulativeTime, tempData.IsAlreadyDraw, tempData.LastTime, tempData.BoardState));
            RewardBoardData[i] = tempData;
        }

        // All five drawn: DrawGetCount (0 to 5) picks the result talk, result data and animation.
        // E.g. 3 wins select RewardDrawResultData[3] and Victory.
        IsFiveCardDrawFinish = alreadyDrawCount == RewardBoardCount;

        if (IsFiveCardDrawFinish)
        {
            TalkInfo = RewardDrawResultData[DrawGetCount].DrawResultTalk;
            TurnCardResultData = RewardDrawResultData[DrawGetCount];
            ModelAniType = ModelAniTypeAy[DrawGetCount];
        }

        if (BindingUI() && MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.OnLinePrizze))
        {
            OnLinePrizzeUI.RefreshUIView();
        }
    }

    /// <summary>
    /// S:15-24. 更新 在線送物品數據
    /// </summary>
    /// <param name="activeSecTime"></param>
    /// <param name="loginDayCount"></param>
    public void ReceiveOnlineSpecialTimeData(uint activeSecTime, ushort loginDayCount)
    {
        // The whole update is skipped unless the special activity is open, so closed activities
        // keep their old state.
        if (IsDebugMode) D.error(string.Format("S:15-24 在線獎勵 活動累積 {0} 秒 + 連續登入天數 = {1}  ", activeSecTime, loginDayCount));

        if (SpecialActionData.IsSpecialOpen)
        {
            SpecialActionData.CumulativeTime = activeSecTime;

            // Clamps the shown day count, e.g. max 7 and 9 logins show 7.
            if (loginDayCount >= SpecialActionData.maxCumulativeDay)
            {
                SpecialActionData.CumulativeDay = SpecialActionData.maxCumulativeDay;
            }
            else
            {
                SpecialActionData.CumulativeDay = loginDayCount;
            }

            if (SpecialActionData.IsAlreadyDraw)
            {
                SpecialReceiveState = OnLinePrizzeSys.SpecialState.IsReceived;
            }
            else
            {
                // Either goal is enough. E.g. with max 7 days and 1800 s, 3 days and 1800 s give
                // CanReceive.
                if (loginDayCount >= SpecialActionData.maxCumulativeDay ||
                    activeSecTime >= SpecialActionData.maxTime)
                {
                    SpecialReceiveState = OnLinePrizzeSys.SpecialState.CanReceive;
                }
                else
                {
                    SpecialReceiveState = OnLinePrizzeSys.SpecialState.NotReceive;
                }
            }

            if (BindingUI() && MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.OnLinePrizze))
            {
                OnLinePrizzeUI.RefreshUIView();
            }
        }
    }

    /// <summary>
    /// 累積時間的更新間隔計時
    /// </summary>
    private float gapTime;

    /// <summary>
    /// Main UI widgets, found and cached on the first SyncMainUIOnlineHint call.
    /// </summary>
    private GameObject onlineCanGetDot, onLineText;
    private Text onlineCountDownText;
    /// <summary>
    /// Seconds left on the countdown card, shared between CountDownDrawCard and the mm:ss display.
    /// </summary>
    private int mainUICountDownTime;

    void IWatcher<sFixPlayerNotify>.OnStateChange(sFixPlayerNotify state)
    {
        // Every notification reloads all data and resends the requests.
        OnLoginInLoadData();
    }

    public void CheckOnlineTime()
    {
        // Countdown runs first so mainUICountDownTime is current before the hint sync reads it.
        CountDownDrawCard();
        SyncMainUIOnlineHint();
        CountDownCumulativeTime();
    }

    private void CountDownCumulativeTime()
    {
        // Resetting to zero rather than subtracting one second drops the excess, so each tick
        // follows slightly more than one second of frames.
        gapTime += Time.deltaTime;

        // 減輕更新次數
        if (gapTime > 1.0f)
        {
            gapTime = 0.0f;

            // Counts only during the claim period, while unclaimed and below the target. Reaching
            // the target triggers a 15-24 reload so the server's reply sets CanReceive.
            if (SpecialActionData.IsSpecialTime && !SpecialActionData.IsAlreadyDraw && SpecialActionData.CumulativeTime < SpecialActionData.maxTime)
            {
                // 每秒跳
                SpecialActionData.CumulativeTime++;

                // A tick with no panel only binds it and skips the display for that second.
                if (OnLinePrizzeUI == null)
                {
                    BindingUI();
                }
                else
                {
                    OnLinePrizzeUI.ShowCulumutiveTime();
                }

                if (SpecialActionData.CumulativeTime == SpecialActionData.maxTime)
                {
                    LoadOnlineTimeData();
                }
            }
        }
    }

    private void CountDownDrawCard()
    {
        for (int i = 0; i < RewardBoardData.Length; ++i)
        {
            if (RewardBoardData[i] == null || RewardBoardData[i].BoardState != OnLineRewardData.RewardBoardState.WaitCountDown)
            {
                continue;
            }

            // 每秒更新
            RewardBoardData[i].LastTime = (int)(RewardBoardData[i].GetRewardTime - Singleton<GData>.Inst.ServerDateTime).TotalSeconds;

            if (RewardBoardData[i].IsNeedShowCountDown)
            {
                mainUICountDownTime = (int)(RewardBoardData[i].GetRewardTime - Singleton<GData>.Inst.ServerDateTime).TotalSeconds;
            }

            if (OnLinePrizzeUI == null)
            {
                BindingUI();
            }
            else
            {
                OnLinePrizzeUI.UpdateGetRewardCountDown(RewardBoardData[i].CardIndex);
            }

            // When the shared countdown reaches zero, the card with IsCheckTime cleared reloads
            // once. Setting the flag stops that reload from repeating every frame until the reply
            // rebuilds the cards.
            if (mainUICountDownTime <= 0 && !RewardBoardData[i].IsCheckTime)
            {
                RewardBoardData[i].IsCheckTime = true;
                LoadOnlineTimeData();
            }
        }
    }

    private void SyncMainUIOnlineHint()
    {
        // The call that caches the widgets returns without drawing, so display starts on the next
        // call.
        if (onlineCanGetDot == null || onlineCountDownText == null || onLineText == null)
        {
            var ui = MonoSingleton<UGUIManager>.Inst.GetUIComponent(EUINum.Main) as UI002_Main;
            onlineCanGetDot = ui.transform.Find("G_top/pnl_G_Top/B03/Dot").gameObject;
            onlineCountDownText = ui.transform.Find("G_top/pnl_G_Top/B03/L02").GetComponent<Text>();
            onLineText = ui.transform.Find("G_top/pnl_G_Top/B03/L01").gameObject;
            return;
        }

        // 時間上線內
        if (SpecialActionData.IsSpecialOpen)
        {
            // 紅點要顯示
            if (IsFiveCardDrawFinish)
            {
                onlineCanGetDot.SetActive(SpecialReceiveState == SpecialState.CanReceive);
                onlineCountDownText.gameObject.SetActive(false);
                onLineText.SetActive(true);
            }
            else
            {
                onlineCanGetDot.SetActive(IsCanReceive());
                onlineCountDownText.gameObject.SetActive(!HasCanDrawCard);
                onLineText.SetActive(HasCanDrawCard);
                if (!HasCanDrawCard)
                {
                    // 倒數計時
                    onlineCountDownText.text = string.Format("{0:00}:{1:00}", mainUICountDownTime / 60, mainUICountDownTime % 60);
                }
            }
        }
        else
        {
            // Special closed: only card state drives the dot, label and countdown.
            if (IsFiveCardDrawFinish)
            {
                onlineCanGetDot.SetActive(false);
                onlineCountDownText.gameObject.SetActive(false);
                onLineText.SetActive(true);
            }
            else
            {
                //紅點
                onlineCanGetDot.SetActive(HasCanDrawCard);
                // 倒數
                onlineCountDownText.gameObject.SetActive(!HasCanDrawCard);
                onLineText.SetActive(HasCanDrawCard);

                if (!HasCanDrawCard)
                {
                    // 倒數計時
                    onlineCountDownText.text = string.Format("{0:00}:{1:00}", mainUICountDownTime / 60, mainUICountDownTime % 60);
                }
            }
        }
    }
}
