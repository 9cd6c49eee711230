/*
 * Holds the state of the current dungeon run as a singleton. This covers dungeon IDs split by kind
 * on Init, the current and pending dungeon IDs, team slots and warrior stations, battle data,
 * achievement and reward-box flags, and start and end times. Update watches server time; once the
 * end passes it closes the battle result screen or shows a timed leave message, which in a team
 * dungeon only the leader triggers. Entering and leaving are sent as C2M_STAGE sub-codes 1 and 2,
 * and CleanDungeonDate resets the run state afterwards. As a registered watcher it refreshes the
 * dungeon and treasure screens when they are visible.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public partial class DungeonSys : MonoSingleton<DungeonSys>, IWatcher<sFixPlayerNotify>
{
    /// <summary>
    /// Dungeon IDs by kind, filled by DateClassify; the treasure list holds the six money, exp,
    /// reward and card kinds.
    /// </summary>
    List<uint> mDungeonDate = new List<uint>();
    List<uint> mWarriorDate = new List<uint>();
    List<uint> mSelfDate = new List<uint>();
    List<uint> mAllTreasureDate = new List<uint>();
    List<uint> mContinuous = new List<uint>();
    /// <summary>
    /// Two team slots, where 0 marks an empty one.
    /// </summary>
    uint[] TeamMember = new uint[2];
    /// <summary>
    /// One station per party slot. Entries start at 0 until CleanWarriorStations sets each one to
    /// 255.
    /// </summary>
    byte[] WarriorStations = new byte[FormationSys.Inst.GetPartyFormation().Length];

    bool Dead = false;
    uint mDungeonID;
    public Vector3 PlayerPos;
    public sBattleManInfo[] BattleManAy;
    /// <summary>
    /// Classifies the dungeons once, then registers so OnStateChange receives player notifications;
    /// OnDestroyInst unregisters.
    /// </summary>
    protected override void Init()
    {
        DateClassify();
        NotifyManager.Inst.Register(this);
    }

    protected override void OnDestroyInst()
    {
        NotifyManager.Inst.UnRegister(this);
    }

    public List<uint> DungeonDate
    {
        get { return mDungeonDate; }
    }

    public List<uint> WarriorDate
    {
        get { return mWarriorDate; }
    }

    public List<uint> SelfDate
    {
        get { return mSelfDate; }
    }

    public List<uint> AllTreasureDate
    {
        get { return mAllTreasureDate; }
    }

    public List<uint> Continuous
    {
        get { return mContinuous; }
    }

    /// <summary>
    /// Checks IDs 1 through the table's Count, skipping absent IDs and those CheckOsVerion rejects;
    /// kinds not listed are not stored. It never clears the lists, so calling it again appends the
    /// same IDs a second time.
    /// </summary>
    public void DateClassify()
    {
        for (uint i = 1; i < Singleton<GData>.Inst.DungeonAy.Count + 1; i++)
        {
            if (!Singleton<GData>.Inst.DungeonAy.ContainsKey(i))
                continue;

            if (!CheckOsVerion(Singleton<GData>.Inst.DungeonAy[i].OsVerion))
                continue;

            switch (Singleton<GData>.Inst.DungeonAy[i].Kind)
            {
                case EDungeonKind.Normal:
                    mDungeonDate.Add(i);
                    break;
                case EDungeonKind.Warrior:
                    mWarriorDate.Add(i);
                    break;
                case EDungeonKind.Self:
                    mSelfDate.Add(i);
                    break;
                case EDungeonKind.Money:
                case EDungeonKind.Exp:
                case EDungeonKind.Reward:
                case EDungeonKind.Card:
                case EDungeonKind.MoneyEx:
                case EDungeonKind.ExpEx:
                    mAllTreasureDate.Add(i);
                    break;
                case EDungeonKind.Continuous:
                    mContinuous.Add(i);
                    break;
            }
        }
    }

    /// <summary>
    /// Clears the list and refills it from WarriorDate, keeping all entries or only those whose
    /// WarriorKind is 1, 2 or 3. Any other sort kind leaves the list as it was.
    /// </summary>
    public void ChangeKind(EWarriorSortKind kind, ref List<uint> List)
    {
        switch (kind)
        {
            case EWarriorSortKind.All:
                List.Clear();
                for (int i = 0; i < WarriorDate.Count; i++)
                {
                    List.Add(WarriorDate[i]);
                }
                break;
            case EWarriorSortKind.kind1:
                List.Clear();
                for (int i = 0; i < WarriorDate.Count; i++)
                {
                    if (Singleton<GData>.Inst.GetDungeon(WarriorDate[i]).WarriorKind == 1)
                    {
                        List.Add(WarriorDate[i]);
                    }
                }
                break;
            case EWarriorSortKind.kind2:
                List.Clear();
                for (int i = 0; i < WarriorDate.Count; i++)
                {
                    if (Singleton<GData>.Inst.GetDungeon(WarriorDate[i]).WarriorKind == 2)
                    {
                        List.Add(WarriorDate[i]);
                    }
                }
                break;
            case EWarriorSortKind.Kind3:
                List.Clear();
                for (int i = 0; i < WarriorDate.Count; i++)
                {
                    if (Singleton<GData>.Inst.GetDungeon(WarriorDate[i]).WarriorKind == 3)
                    {
                        List.Add(WarriorDate[i]);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// 0 allows every platform and 4 excludes the dungeon everywhere; any other value must equal
    /// GConst.GAME_PLAYFORM.
    /// </summary>
    bool CheckOsVerion(byte Verion)
    {
        if (Verion == 0)
        {
            return true;
        }
        else if (Verion == 4)
        {
            return false;
        }

        return Verion == GConst.GAME_PLAYFORM ;
    }

    /// <summary>
    /// When time is already up, Update handles the leave prompt, so the death message is not shown.
    /// </summary>
    public void PlayerDead()
    {
        Dead = true;
        if (!DungeonTimeUP)
            DeadToLevae();
    }

    public bool isDead
    {
        get { return Dead; }
        set { Dead = value; }
    }

    public uint DungeonID
    {
        get { return mDungeonID; }
        set { mDungeonID = value; }
    }

    /// <summary>
    /// 是否在副本階段中
    /// </summary>
    public bool InDungeon
    {
        get { return mDungeonID != 0; }
    }

    /// <summary>
    /// Only Normal dungeons count as team dungeons; outside a dungeon this is false without reading
    /// the data.
    /// </summary>
    public bool IsTeamDungeon
    {
        get
        {
            if (mDungeonID != 0)
                return Singleton<GData>.Inst.GetDungeon(mDungeonID).Kind == EDungeonKind.Normal;

            return false;
        }
    }

    /// <summary>
    /// 選擇副本開始前提前儲存 並於點選開始時發送封包
    /// </summary>
    uint DungeonTemp = 0;
    public void SetDungeonID(uint ID)
    {
        DungeonTemp = ID;
    }

    #region 組隊副本
    sDupInformationMan[] mTeammate = new sDupInformationMan[2];

    public sDupInformationMan[] Teammate
    {
        get { return mTeammate; }
        set { mTeammate = value; }
    }

    void CleanDupInformationMan()
    {
        for (int i = 0; i < mTeammate.Length; i++)
        {
            mTeammate[i].Clean();
        }
    }

    /// <summary>
    /// Fills the first empty slot; when both slots are filled, the ID is dropped.
    /// </summary>
    public void SetTeamMemberID(uint MemberRoleID)
    {
        for (int i = 0; i < TeamMember.Length; i++)
        {
            if (TeamMember[i] != 0)
                continue;

            TeamMember[i] = MemberRoleID;
            break;
        }
    }

    public void CleanALLTeamMemberID()
    {
        Array.Clear(TeamMember, 0, TeamMember.Length);
    }

    public void CleanDungeonTemp()
    {
        DungeonTemp = 0;
    }

    /// <summary>
    /// Clears the team IDs, stations and pending ID, but not the current dungeon ID.
    /// </summary>
    public void CancelTeam()
    {
        CleanALLTeamMemberID();
        CleanWarriorStations();
        CleanDungeonTemp();
    }

    public void CleanWarriorStations()
    {
        for (int i = 0; i < WarriorStations.Length; i++)
        {
            WarriorStations[i] = 255;
        }
    }
    #endregion

    #region 副本戰鬥資料
    public sPVPMan[] DungeonBattleData = new sPVPMan[6];

    /// <summary>
    /// Slots with ID 0 are skipped, so the result can be shorter than six and later entries move
    /// up, while each keeps the station at its own slot index. At slots 2 and 4, when filled, the
    /// name comes from the Teammate entries in order. The result is also kept in BattleManAy.
    /// </summary>
    public sBattleManInfo[] PvPManChangeBattleManInfo()
    {
        List<sBattleManInfo> manList = new List<sBattleManInfo>();
        int teammateIdx = 0;

        for (int i = 0; i < DungeonBattleData.Length; i++)
        {
            if (DungeonBattleData[i].ID == 0)
                continue;

            sBattleManInfo man = BattleCalculate.SetPlayerMan(0, WarriorStations[i], DungeonBattleData[i]);

            if (i != 0 && i % 2 == 0)
            {
                if (teammateIdx < mTeammate.Length && teammateIdx > -1)
                {
                    man.Name = mTeammate[teammateIdx].Name;
                    teammateIdx++;
                }
                else if (i == 0)
                {
                    man.Name = Singleton<GPlayerData>.Inst.Name;
                }
                else
                {
                    man.Name = string.Empty;
                }
            }

            manList.Add(man);
        }

        BattleManAy = manList.ToArray();
        return BattleManAy;
    }

    /// <summary>
    /// Maps the six battle slots onto a party formation and cleans the empty ones, then hands it to
    /// FormationSys and opens that view.
    /// </summary>
    public void DupInfoChangePartyFormation()
    {
        sPartyPosMan[] formation = new sPartyPosMan[6];

        for (int i = 0; i < formation.Length; i++)
        {
            if (DungeonBattleData[i].ID != 0)
            {
                formation[i].WarID = DungeonBattleData[i].ID;
                formation[i].EvoLv = DungeonBattleData[i].EvoLv;
                formation[i].Pos = WarriorStations[i];
            }
            else
            {
                formation[i].Clean();
            }
        }

        FormationSys.Inst.SetPartyFormation(formation);
        FormationSys.Inst.OpenPartyFormation();
    }
    #endregion

    #region 副本成就 
    /// <summary>
    /// 紀錄副本成就 [過程中的設定]
    /// 0.玩家死亡
    /// 1.Boss死亡
    /// 2.團隊副本跳出
    /// value: 0.無觸發 1.有觸發
    /// </summary>
    byte[] mDungeonAchieveTemp = new byte[3];

    public byte[] DungeonAchieveTemp
    {
        get { return mDungeonAchieveTemp; }
    }

    public void SetDungeonAchieveTemp(int index, byte value)
    {
        if (index < 0 || index >= mDungeonAchieveTemp.Length)
            return;

        mDungeonAchieveTemp[index] = value;
    }

    void CleanDungeonAchieveTemp()
    {
        for (int i = 0; i < mDungeonAchieveTemp.Length; i++)
        {
            mDungeonAchieveTemp[i] = 0;
        }
    }
    #endregion

    #region 副本獎勵寶箱
    //可收集行為[只以最後結果紀錄] 0 否 1 是
    byte[] mRewardBox = new byte[3];


    public byte[] RewardBox
    {
        get { return mRewardBox; }
    }

    public void SetRewardBox(int index, byte value)
    {
        if (index < 0 || index >= mRewardBox.Length)
            return;

        mRewardBox[index] = value;
    }

    /// <summary>
    /// With 0/1 values this counts the boxes earned; for example, [1, 0, 1] gives 2.
    /// </summary>
    public int GetRewardBoxSum()
    {
        int sum = 0;
        for (int i = 0; i < mRewardBox.Length; i++)
        {
            sum += mRewardBox[i];
        }

        return sum;
    }

    void CleanRewardBox()
    {
        for (int i = 0; i < mRewardBox.Length; i++)
        {
            mRewardBox[i] = 0;
        }
    }
    #endregion

    #region 副本時間排程

    DateTime mDungeonBeginTime;

    DateTime mDungeonEndTime;

    public DateTime DungeonBeginTime
    {
        get { return mDungeonBeginTime; }
        set { mDungeonBeginTime = value; }
    }

    public DateTime DungeonEndTime
    {
        get { return mDungeonEndTime; }
        set { mDungeonEndTime = value; }
    }

    bool showTimeUP = false;

    /// <summary>
    /// False outside a dungeon; true only once server time is strictly past the end time.
    /// </summary>
    public bool DungeonTimeUP
    {
        get
        {
            if (!InDungeon) return false;

            return Singleton<GData>.Inst.ServerDateTime > DungeonEndTime;
        }
    }

    /// <summary>
    /// Turns negative once the end time has passed.
    /// </summary>
    public TimeSpan ExcessTime
    {
        get { return mDungeonEndTime - Singleton<GData>.Inst.ServerDateTime; }
    }

    public TimeSpan ElapsedTime
    {
        get { return Singleton<GData>.Inst.ServerDateTime - mDungeonBeginTime; }
    }

    #endregion

    /// <summary>
    /// Also resets Dead and showTimeUP, so the next run can raise its own time-up handling.
    /// </summary>
    public void CleanDungeonDate()
    {
        CancelTeam();
        mDungeonID = 0;
        CleanDupInformationMan();
        CleanDungeonAchieveTemp();
        CleanRewardBox();
        CleanWarriorStations();
        FormationSys.Inst.PartyPosManClean();

        Dead = false;
        showTimeUP = false;
    }

    /// <summary>
    /// showTimeUP makes this fire once per run. If the result screen is up it is closed instead,
    /// and the flag is set only when that screen is found, so a failed lookup retries next frame.
    /// In a team dungeon, a member who is not the leader sets the flag and does nothing else.
    /// </summary>
    private void Update()
    {
        if (DungeonTimeUP && !showTimeUP)
        {
            if (MonoSingleton<UGUIManager>.Inst.IsUIVisible((int)EUINum.UI034_BattleResult))
            {
                UI034_BattleResult _UI034;
                if (MonoSingleton<UGUIManager>.Inst.TryGetUI<UI034_BattleResult>((int)EUINum.UI034_BattleResult, out _UI034))
                {
                    showTimeUP = true;
                    _UI034.Exit();
                }
            }
            else
            {
                showTimeUP = true;

                if (IsTeamDungeon)
                {
                    if (Singleton<TeamMemberSys>.Inst.isLeader)
                        TimeToLeave();
                }
                else
                {
                    TimeToLeave();
                }
            }
        }
    }

    /// <summary>
    /// A running battle is first ended as a give-up loss. ExitDungeon is given to the message box
    /// for both of its callbacks.
    /// </summary>
    public void TimeToLeave()
    {
        if (MonoSingleton<BattleSys>.Inst.IsInBattle)
            MonoSingleton<BattleSys>.Inst.SetBattleResult(EBattleResult.Lose, EBattleEndKind.GiveUp);

        GMessage.Inst.ShowMessageTimeWaitByOneBtn(
                        GText.Get(20637),
                        GText.Get(20621),
                        0, 15, ExitDungeon,
                        0, ExitDungeon,
                        0, GText.Get(20699));
    }

    /// <summary>
    /// Same prompt as TimeToLeave with a different message, and without ending a running battle.
    /// </summary>
    public void DeadToLevae()
    {
        GMessage.Inst.ShowMessageTimeWaitByOneBtn(
                        GText.Get(20637),
                        GText.Get(20618),
                        0, 15, ExitDungeon,
                        0, ExitDungeon,
                        0, GText.Get(20699));
    }

    /// <summary>
    /// Asks for confirmation first, with ExitDungeon as the click handler.
    /// </summary>
    public void QueryExitDungeon()
    {
        GMessage.Inst.ShowMessageBox(GText.Get(20699), GText.Get(21169), null, 0, null, 0, string.Empty, new OnClickEvent3(ExitDungeon), 0, GText.Get(20699));
    }

    /// <summary>
    /// False when LimitTimes minus the first attack count is 0 or less; for example, LimitTimes 3
    /// with 3 attacks gives false.
    /// </summary>
    public bool CheckTime()
    {
        sDungeon mDungeonData = Singleton<GData>.Inst.GetDungeon(mDungeonID);
        if ((mDungeonData.LimitTimes - Singleton<GPlayerData>.Inst.GetStageAttack(mDungeonData.LimitTimesIndex, 1)) <= 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 取得值 11項 [前4項是一般副本的通關次數]
    /// </summary>
    public byte GetDungeonTodayTime(uint DungionID)
    {
        // An ID of 0 on the looked-up dungeon marks an unknown ID, which returns 0; otherwise the
        // two attack counts for its index are added.
        sDungeon mDate = Singleton<GData>.Inst.GetDungeon(DungionID);
        if (mDate.ID == 0)
        {
            D.log("查無此副本");
            return 0;
        }
        return (byte)(Singleton<GPlayerData>.Inst.GetStageAttack(mDate.LimitTimesIndex, 1) + Singleton<GPlayerData>.Inst.GetStageAttack(mDate.LimitTimesIndex, 2));
    }

    public bool CheckDungeonCanHit(EDungeonKind kind)
    {
        switch (kind)
        {
            case EDungeonKind.Normal:
                return CheckList(mDungeonDate);
            case EDungeonKind.Warrior:
                return CheckList(mWarriorDate);
            case EDungeonKind.Self:
                return CheckList(mSelfDate);
            case EDungeonKind.Money:
            case EDungeonKind.Exp:
            case EDungeonKind.Reward:
            case EDungeonKind.Card:
            case EDungeonKind.MoneyEx:
            case EDungeonKind.ExpEx:
                // Treasure activity times are refreshed first. Then any of the six treasure kinds
                // passing CheckTreasure is enough, whichever kind was asked about.
                TreasureSys.Inst.RefreshActTime();
                if (CheckTreasure(EDungeonKind.Money) || CheckTreasure(EDungeonKind.Exp) ||
                    CheckTreasure(EDungeonKind.Reward) || CheckTreasure(EDungeonKind.Card) ||
                    CheckTreasure(EDungeonKind.MoneyEx) || CheckTreasure(EDungeonKind.ExpEx))
                {
                    return true;
                }
                return false;
            default:
                D.log("無此種副本種類");
                return false;
        }
    }

    /// <summary>
    /// True as soon as one dungeon at or below the player's level still has attempts left; an empty
    /// list gives false.
    /// </summary>
    bool CheckList(List<uint> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            sDungeon mDate = Singleton<GData>.Inst.GetDungeon(list[i]);
            if (mDate.Level > Singleton<GPlayerData>.Inst.Lv)
            {
                continue;
            }
            if ((mDate.LimitTimes - Singleton<GPlayerData>.Inst.GetStageAttack(mDate.LimitTimesIndex, 1)) > 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Requires the treasure to exist, be open, meet its minimum level and have time left.
    /// </summary>
    bool CheckTreasure(EDungeonKind kind)
    {
		Treasure treasure = TreasureSys.Inst.GetTreasure(kind);

		if (treasure == null)
			return false;

        if (treasure.OpenAct)
        {
            if (treasure.CheckMinLimitLv())
            {
				return treasure.GetSurplusTime() > 0;
			}
			return false;
		}
        return false;
    }
    #region 封包

    /// <summary>
    /// 戰士副本再來一次
    /// </summary>
    public void SendWarriorAgainSocket()
    {
        // Sends the current dungeon ID with sub-code 1, the same request SendDungeonSocket makes
        // for the pending ID.
        TPacket.PushDWord(mDungeonID);
        GSocket.SendMsg(ENetCmd.C2M_STAGE, 1, true);
    }

    /// <summary>
    /// 一般副本封包
    /// </summary>
    public void SendDungeonSocket()
    {
        // Nothing is sent while no dungeon has been chosen.
        if (DungeonTemp == 0)
            return;

        TPacket.PushDWord(DungeonTemp);
        GSocket.SendMsg(ENetCmd.C2M_STAGE, 1, true);
    }

    /// <summary>
    /// Click-callback form: clears the prepared battle, then asks the server to leave.
    /// </summary>
    public void ExitDungeon(GameObject obj, int t)
    {
        MonoSingleton<BattleSys>.Inst.ClearInitBattle();
        ExitDungeon();
    }

    public void ExitDungeon()
    {
        D.log("ExitDungeon");
        GSocket.SendMsg(ENetCmd.C2M_STAGE, 2, true);
    }

    #endregion

    #region 觀察員
    public void OnStateChange(sFixPlayerNotify state)
    {
        // Each screen is refreshed only if it exists and is visible.
        UI048_Dungeon _UI048;
        if (MonoSingleton<UGUIManager>.Inst.TryGetUI<UI048_Dungeon>((int)EUINum.UI048_Dungeon, out _UI048))
        {
            if (MonoSingleton<UGUIManager>.Inst.IsUIVisible((int)EUINum.UI048_Dungeon))
            { _UI048.Refresh(); }
        }

        UI060_Treasure _UI060;
        if (MonoSingleton<UGUIManager>.Inst.TryGetUI<UI060_Treasure>((int)EUINum.UI060_Treasure, out _UI060))
        {
            if (MonoSingleton<UGUIManager>.Inst.IsUIVisible((int)EUINum.UI060_Treasure))
            { _UI060.Refresh(); }
        }
    }
    #endregion
}
