/*
 * Drives the ladder contest screen. It keeps three rivals with their point values, attack, power,
 * win-streak and refresh counters from RoleCountSys, and prices from UIConsumeSys, pushing each
 * result to the UI125_Contest view. SetCount starts these queries, and the callbacks GetCount,
 * GetUshortCount and UIQueryResult update fields and UI. ContestPlay starts a match while attacks
 * remain; otherwise it offers to use a contest item or buy an attack, and both paths write the
 * chosen rival and its points into TPacket first. Rival models load in coroutines that count up
 * mModelCount, which LoadModelEnd waits on.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public partial class ContestSys : Singleton<ContestSys>, IWatcher<sLeaderMan>
{
    #region Struct
    /// <summary>
    /// Now and Max are copied straight from a role count's Now and Max.
    /// </summary>
    public struct ContestCount { public byte Now, Max; }
    #endregion

    #region Member Field
    const byte BASE_POINTS = 15;
    const byte REFRESH_FREE_NUM = 5;

    UI125_Contest mContestUI;
    ContestCount mAtk, mAtkEx, mPower, mWin, mReFresh;
    int mShowPoint;
    uint mRefreshPay, mBytAtkPay;
    ushort mScore;
    byte mModelCount;

    public byte WinCount;       //從role count 來的
    public byte NowChoose;      //選到的玩家
    /// <summary>
    /// Indexed by rival Idx 0 to 2. PointsAy holds the matching points from GetPoints.
    /// </summary>
    sPKRival[] mRivalAy = new sPKRival[3];
    public ushort[] PointsAy = new ushort[3];
    #endregion

    #region Member Property
    public byte WinStreak { get { return mWin.Now; } }
    public ushort Score { get { return mScore; } }
    /// <summary>
    /// True once three ReflashRival coroutines have finished; SendGetRivals also sets it directly.
    /// </summary>
    public bool LoadModelEnd { get { return mModelCount == 3; } }
    public UI125_Contest ContestUI
    {
        get
        {
            // Unity's overloaded null test also catches a destroyed component, which is then
            // fetched again.
            if (!mContestUI)
                mContestUI = UGUIManager.Inst.GetUIComponent(UGUIManager.eUIname.UI125_Contest) as UI125_Contest;
            return mContestUI;
        }
    }
    #endregion

    /// <summary>
    /// 設定目標玩家
    /// </summary>
    public void SetRivalPlayer(sPKRival rival)
    {
        //之後再根據新規格設定
        if (rival.Idx >= 3) return;

        // All-zero rival data is filled with the player's own level, battle power, leader warrior
        // and evolution level, under text 21171.
        if (rival.Level == 0 && rival.WarriorID == 0 && rival.Fight == 0)
        {
            rival.Level = GPlayerData.Inst.Lv;
            rival.Fight = GPlayerData.Inst.GetTotalBattlePoint();
            rival.Name = GText.Get(21171); //之後再改
            rival.WarriorID = GPlayerData.Inst.GetWarrior(0).ID;

            sSaveMan leader = GPlayerData.Inst.GetWarrior(0);
            rival.EvoLv = (byte)leader.EvoLevel.Lv;
        }
        
        // An evolution level outside 1 to 4 falls back to 1.
        if (rival.EvoLv < 1 || rival.EvoLv > 4) rival.EvoLv = 1;


        mRivalAy[rival.Idx] = rival;
        PointsAy[rival.Idx] = GetPoints(rival.Level, rival.Fight);
    }

    /// <summary>
    /// Set rival data during contest.
    /// </summary>
    public void RivalUpdate(byte index, ushort lv, uint fight)
    {
        if (index >= 3) return;

        //更新目標玩家
        mRivalAy[index].Level = lv;
        mRivalAy[index].Fight = fight;
        PointsAy[index] = GetPoints(lv, fight);

        ContestUI.ShowRivalData(index, mRivalAy[index].Name, mRivalAy[index].Fight, PointsAy[index]);
    }

    public ushort GetPoints(ushort lv, uint fight)
    {
        // Points start at 15 plus the level excess over LvLimit as a fraction, floored, then
        // scaled by fight relative to the player's own total. LvLimit 20, lv 50 and fight 12000
        // against 10000 give 16.5 → 16, then × 1.2 = 19.2 → 19. Lv 10 with fight 5000 gives 15,
        // then × 0.9 = 13.5 → 13.
        float Points = BASE_POINTS;
        float LvLimit = GData.Inst.GetFirstMatchedActData((byte)ActiveConditionKind.CondiValueThreshold).LvLimit;
        // A zero LvLimit would divide by zero, so 20 is used instead.
        if (LvLimit == 0) LvLimit = 20;
        float dalte = ((float)lv - LvLimit) / LvLimit;

        if (dalte < 0) dalte = 0;
        Points = (float)System.Math.Floor(Points + dalte);

        uint total = GPlayerData.Inst.GetTotalBattlePoint();
        // With a total of 0, float division gives infinity (scaled by 1.2), or NaN for zero fight,
        // which matches neither branch.
        float f = (float)fight / total;

        if (f >= 1) Points *= 1.2f;
        else if (f < 0.8f) Points *= 0.9f;

        // The result is truncated through byte.
        return (byte)System.Math.Floor(Points);
    }

    public void SetCount()
    {
        // Results for these role count indices arrive in GetCount and are routed by ERoleCount.
        // The score arrives in GetUshortCount and the prices in UIQueryResult.
        ushort[] countAy = new ushort[5] { 16, 28, 27, 31, 30 };
        RoleCountSys.Inst.Send_RoleCountInfo(countAy, new RoleCountSys.RoleCountCallback(GetCount));
        RoleCountSys.Inst.Send_RoleWordCountInfo(ERoleWordCount.ContestScore.ToUshort(), new RoleCountSys.RoleWordCountCallback(GetUshortCount));

        EUISell[] eat = new EUISell[2] { EUISell.ContestAtk, EUISell.ContestReFresh };
        UIConsumeSys.Inst.Send_UIQuery(eat, new UIConsumeSys.UIQueryCallback(UIQueryResult));
    }

    void GetCount(bool success, System.Collections.Generic.Dictionary<ushort, sRoleCountInfo> infoAy)
    {
        if (!success) return;

        // Each returned counter updates its field and, except ContestAtkEx, its UI element.
        // WinCount mirrors the streak.
        foreach (var info in infoAy.Values)
            switch ((ERoleCount)info.Idx)
            {
                case ERoleCount.ContestAtk:
                    mAtk.Now = info.Now; mAtk.Max = info.Max;
                    ContestUI.ShowAtkCount(GetAtkCountString());
                    break;
                case ERoleCount.ContestPower:
                    mPower.Now = info.Now; mPower.Max = info.Max;
                    ContestUI.ShowAtckPower((float)mPower.Now / mPower.Max);
                    break;
                case ERoleCount.ContestWin:
                    mWin.Now = info.Now; mWin.Max = info.Max;
                    WinCount = info.Now;
                    ContestUI.ShowWinStreak(mWin.Now);
                    break;
                case ERoleCount.ContestAtkEx:
                    mAtkEx.Now = info.Now; mAtkEx.Max = info.Max;
                    break;
                case ERoleCount.ContestReFresh:
                    mReFresh.Now = info.Now; mReFresh.Max = info.Max;
                    ShowRefreshBtnText();
                    break;
            }
    }

    void GetUshortCount(bool success, System.Collections.Generic.Dictionary<ushort, sRoleWordCountInfo> infoAy)
    {
        if (!success) return;

        foreach (var info in infoAy.Values)
            switch ((ERoleWordCount)info.Idx)
            {
                case ERoleWordCount.ContestScore:
                    mScore = info.Now;
                    ContestUI.SelfPoint.text = mScore.ToString();
                    break;
            }
    }

    public string GetAtkCountString()
    {
        // Remaining attacks are shown as Max - Now out of Max, so Now 2 with Max 5 gives 3 of 5.
        return string.Format(GText.Get(21107), string.Format(GText.Get(20146), mAtk.Max - mAtk.Now, mAtk.Max));
    }

    #region Reflash

    /// <summary>
    /// Reflash all rival data and image.
    /// </summary>
    public IEnumerator ReflashAllRival()
    {
        // The counter must be reset before the three loads start, since each finished load
        // increments it and LoadModelEnd waits for exactly 3.
        ReSetModelNum();

        //刷新三個對手
        for (byte i = 0; i < 3; ++i)
            CoroutineMgr.StartCoroutineEx(ReflashRival(i));

        //等待所有讀取完畢
        yield return CoroutineUtil.WaitBool(() => LoadModelEnd);

        // The selection is applied only after all three models are loaded.
        ContestUI.ChooseRival(NowChoose);
    }

    /// <summary>
    /// Reflash 讀取新的Model.
    /// </summary>
    public IEnumerator ReflashRival(byte index)
    {
        if (index > 3) yield break;

        //讀取並刷新Model
        yield return CoroutineMgr.StartCoroutineEx(ContestUI.ShowRival(index, mRivalAy[index])).coroutine;
        // Incremented after the display coroutine completes, not when it starts.
        mModelCount++;
    }

    #region show message
    void ShowUseAtkItem()
    {
        Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(
                GText.Get(20496)
              , string.Format(GText.Get(20734), GetContestItem())
              , null
              , 0
              , UseAtkItemPrtocol
              , 0
              , GText.Get(20001)
              , TextAnchor.MiddleCenter);
    }

    void ShowBuyAttackMsg()
    {
        Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(
                GText.Get(20496)
              , string.Format(GText.Get(20735), mBytAtkPay, GPlayerData.Inst.FakeMoney)
              , null
              , 0
              , BuyAtkPrtocol
              , 0
              , GText.Get(20001)
              , TextAnchor.MiddleCenter);
    }

    void ShowRefreshBtnText()
    {
        // The first REFRESH_FREE_NUM refreshes are free, so Now 2 shows 3 of 5 left. From Now 5
        // on, the cached mRefreshPay price is shown.
        if (mReFresh.Now < REFRESH_FREE_NUM)
            ContestUI.ShowRefreshStr(true, string.Format(GText.Get(20730), string.Format(GText.Get(20990), (REFRESH_FREE_NUM - mReFresh.Now), REFRESH_FREE_NUM)));
        else
            ContestUI.ShowRefreshStr(false, string.Format(GText.Get(20736), mRefreshPay));
    }
    #endregion

    #region Buy UI
    public void BuyAtkResult(bool success, EUISell sell)
    {
        if (!success) return;
        // After a successful attack purchase the price is queried again, and UpdateBuyAtk then
        // caches the new next price.
        if (sell == EUISell.ContestAtk)
            UIConsumeSys.Inst.Send_UIQuery(EUISell.ContestAtk, new UIConsumeSys.UIQueryCallback(UIQueryResult));
    }

    public void ReFreshQuery()
    {
        UIConsumeSys.Inst.Send_UIQuery(EUISell.ContestReFresh, new UIConsumeSys.UIQueryCallback(UIQueryResult));
    }

    public void ReFreshResult(bool success, EUISell sell)
    {
        if (!success) return;
        // The refresh chain runs ReFreshQuery, then UIQueryResult, then UpdateReFresh.
        // UpdateReFresh caches the price and re-requests the free-refresh counter, so
        // ShowRefreshBtnText runs from GetCount.
        if (sell == EUISell.ContestReFresh)
            ReFreshQuery();
    }

    public void UpdateReFresh()
    {
        mRefreshPay = UIConsumeSys.Inst.GetUIConsumerNextPrice(EUISell.ContestReFresh);
        RoleCountSys.Inst.Send_RoleCountInfo((ushort)30, new RoleCountSys.RoleCountCallback(GetCount)); // update reflash free count
    }

    public void UIQueryResult(bool success, EUISell[] id)
    {
        if (!success) return;

        for (int i = 0; i < id.Length; ++i)
            switch (id[i])
            {
                case EUISell.ContestAtk:
                    UpdateBuyAtk();
                    break;
                case EUISell.ContestReFresh:
                    UpdateReFresh();
                    break;
            }
    }

    public void UpdateBuyAtk()
    {
        mBytAtkPay = UIConsumeSys.Inst.GetUIConsumerNextPrice(EUISell.ContestAtk);
    }
    #endregion

    #endregion

    #region Contest protocol
    public void ContestPlay()
    {
        // With attacks used up, an owned contest item takes precedence over buying one.
        if (mAtk.Now >= mAtk.Max)
        {
            if (GetContestItem() > 0) ShowUseAtkItem();
            else ShowBuyAttackMsg();
        }
        else SendContestStart();
    }

    public void ReSetModelNum()
    {
        mModelCount = 0;
    }

    int GetContestItem()
    {
        int Num = 0;
        // Sums stack counts of contest items whose first base value kind is ContestAtkIncrease. A
        // null bag result counts as 0.
        ItemInfo[] item = GFunction.GetBagItemKindkAy((byte)EItemType.Contest);
        if (item == null) return Num;

        for (int i = 0; i < item.Length; ++i)
            if (GData.Inst.GetItemType(item[i].ID).BaseValueAy[0].Kind == (byte)EItemAtkType.ContestAtkIncrease)
                Num += item[i].NumStack;

        return Num;
    }

    public void SendGetRivals()
    {
        // Marks models as loaded, so LoadModelEnd is true while the rival query is pending, until
        // ReflashAllRival resets it.
        mModelCount = 3;
        GSocket.SendMsg((short)PROTOCOL.CSMG.MODULE, (byte)CSPG.LADDER_CONTEST_QUERY_RIVAL, true);
        GSocket.ProtocalFlag = true;
    }

    public void SendContestData()
    {
        MonoSingleton<BattleSys>.Inst.SetBattleName(GText.Get(21005));

        // Only pushes into TPacket; callers send. A chosen rival writes its index and its points
        // plus win streak, truncated through byte, so 250 + 10 gives 4. The 255 from Init writes
        // 255 followed by a 0 byte.
        if (NowChoose < 4)
        {
            TPacket.PushByte(NowChoose);
            TPacket.PushWord((short)(byte)(PointsAy[NowChoose] + WinStreak));
        }
        else
        {
            TPacket.PushByte(255);
            TPacket.PushByte(0);
        }
    }

    void SendContestStart()
    {
        // The data must be pushed before SendMsg so it travels in the start packet.
        SendContestData();
        GSocket.SendMsg((short)PROTOCOL.CSMG.MODULE, (byte)CSPG.LADDER_CONTEST_STRAT, true);
        GSocket.ProtocalFlag = true;
    }

    public void SendGetContestPrize()
    {
        GSocket.SendMsg((short)PROTOCOL.CSMG.MODULE, (byte)CSPG.LADDER_CONTEST_REWARD, true);
        GSocket.ProtocalFlag = true;
    }

    public void SendReFreshRival()
    {
        UIConsumeSys.Inst.Send_UIConsume(EUISell.ContestReFresh, new UIConsumeSys.UIConsumerCallback(ReFreshResult));
    }
    #endregion

    #region Network Callback
    void BuyAtkPrtocol(GameObject Obj, int Num)
    {
        SendContestData();

        // The pushed contest data is moved to TempBuf and passed with the purchase, so buying an
        // attack also carries the match data.
        TPacket.SendBufToTemp();
        UIConsumeSys.Inst.Send_UIConsume(EUISell.ContestAtk, TPacket.TempBuf, new UIConsumeSys.UIConsumerCallback(BuyAtkResult));
    }


    void UseAtkItemPrtocol(GameObject Obj, int Num)
    {
        SendContestStart();
    }
    #endregion

    #region 註冊消息
    public void ResgisterNotify()
    {
        NotifyManager.Inst.Register(this);
    }

    public void UnResgisterNotify()
    {
        if(NotifyManager.IsExist)
            NotifyManager.Inst.UnRegister(this);
    }

    public void OnStateChange(sLeaderMan man)
    {
        // Nothing happens without a live contest view, or for any entry other than the player's
        // own.
        if (!ContestUI || man.Kind != LeaderboardSys.ELeaderPlayerKind.Self) return;

        ContestUI.SelfFight.text = GPlayerData.Inst.GetTotalBattlePoint().ToString();
        ContestUI.SelfRank.text = LeaderboardSys.Inst.GetRankString(man.Player.Rank);
    }
    #endregion

    #region 初始化
    protected override void Init()
    {


        // 255 marks no rival chosen; SendContestData writes its no-rival form for it.
        NowChoose = 255;

        mContestUI = UGUIManager.Inst.GetUIComponent(UGUIManager.eUIname.UI125_Contest) as UI125_Contest;
    }


    #endregion
}
