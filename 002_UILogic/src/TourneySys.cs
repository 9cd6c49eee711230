using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tourney (screen 130): three rivals with the points a win over each gives, the chosen one,
/// attacks left and the wait after a fight, and the reports of past fights with their replays.
/// Like the contest, it counts through RoleCountSys and pays through UIConsumeSys.
/// </summary>
public class TourneySys : Singleton<TourneySys>, IWatcher<sLeaderMan>
{
    public struct sReportCamp
    {
        public uint ManID;
        public string Name;
        public int Score;
    }

    public struct sReportResult
    {
        public byte WinCamp;
        public sReportCamp[] CampAy;
    }

    public struct sReport
    {
        public uint ReplayID;
        public sReportResult Result;
    }

    /// <summary>
    /// Tourney packets: main number and sub numbers.
    /// </summary>
    public const byte MSG_TOURNEY = 26;
    public const byte SUB_START = 10;
    public const byte SUB_REPORT = 11;
    public const byte SUB_REPLAY = 12;
    /// <summary>
    /// The time counter of the wait after a fight.
    /// </summary>
    public const byte CD_TIME_COUNT = 12;
    private const byte RIVAL_NUM = 3;
    private const byte BASE_POINTS = 15;

    private sPKRival[] mRivalAy = new sPKRival[RIVAL_NUM];
    private List<sReport> mReportList = new List<sReport>();
    private byte mAtkNow;
    private byte mAtkMax;
    private byte mModelCount = RIVAL_NUM;

    public ushort[] PointsAy = new ushort[RIVAL_NUM];
    public byte NowChoose = byte.MaxValue;
    public double CDTime;
    public bool IsCD;

    public bool LoadModelEnd { get { return mModelCount == RIVAL_NUM; } }

    private UI130_Tourney UI
    {
        get { return MonoSingleton<UGUIManager>.Inst.GetUIComponent(130) as UI130_Tourney; }
    }

    public void RegisterNotify()
    {
        Singleton<NotifyManager>.Inst.Register(this);
    }

    public void UnRegisterNotify()
    {
        if (Singleton<NotifyManager>.IsExist)
        {
            Singleton<NotifyManager>.Inst.UnRegister(this);
        }
    }

    /// <summary>
    /// The player's own line in the leaderboard: his fight and rank.
    /// </summary>
    public void OnStateChange(sLeaderMan man)
    {
        if (UI == null || man.Kind != LeaderboardSys.ELeaderPlayerKind.Self)
        {
            return;
        }
        UI.SelfFight.text = Singleton<GPlayerData>.Inst.GetTotalBattlePoint().ToString();
        UI.SelfRank.text = Singleton<LeaderboardSys>.Inst.GetRankString(man.Player.Rank);
    }

    /// <summary>
    /// The end of the wait after a fight, as the server keeps it.
    /// </summary>
    public void SetCDTime()
    {
        CDTime = Singleton<RoleCountSys>.Inst.GetRoleTimeCount(CD_TIME_COUNT);
    }

    public void SetCount()
    {
        Singleton<RoleCountSys>.Inst.Send_RoleCountInfo((ushort)eRoleCountConstant.eTourneyAtk, (success, infoAy) =>
        {
            sRoleCountInfo info;
            if (!success || !infoAy.TryGetValue((ushort)eRoleCountConstant.eTourneyAtk, out info))
            {
                return;
            }
            mAtkNow = info.Now;
            mAtkMax = info.Max;
            if (UI != null)
            {
                UI.ShowAtkCount(string.Format(GText.Get(21107), string.Format(GText.Get(20146), mAtkMax - mAtkNow, mAtkMax)));
            }
        });
        Singleton<RoleCountSys>.Inst.Send_RoleTimeCountInfo(CD_TIME_COUNT, (success, infoAy) => { SetCDTime(); });
    }

    /// <summary>
    /// A rival from the server; his points grow with his fight against the player's.
    /// </summary>
    public void SetRivalPlayer(sPKRival rival)
    {
        if (rival.Idx >= RIVAL_NUM)
        {
            return;
        }
        mRivalAy[rival.Idx] = rival;
        uint total = Singleton<GPlayerData>.Inst.GetTotalBattlePoint();
        float points = BASE_POINTS;
        if (total > 0 && rival.Fight >= total)
        {
            points *= 1.2f;
        }
        else if (total > 0 && rival.Fight < total * 0.8f)
        {
            points *= 0.9f;
        }
        PointsAy[rival.Idx] = (ushort)Mathf.FloorToInt(points);
        mModelCount--;
        CoroutineMgr.StartCoroutineEx(ShowRival(rival.Idx));
    }

    private System.Collections.IEnumerator ShowRival(byte idx)
    {
        if (UI != null)
        {
            yield return CoroutineMgr.StartCoroutineEx(UI.ShowRival(idx, mRivalAy[idx])).coroutine;
        }
        mModelCount++;
    }

    /// <summary>
    /// Fights the chosen rival: not while waiting, nor with no attack left (that is bought).
    /// </summary>
    public void TourneyPlay()
    {
        if (NowChoose >= RIVAL_NUM || IsCD)
        {
            return;
        }
        MonoSingleton<BattleSys>.Inst.SetBattleName(mRivalAy[NowChoose].Name);
        TPacket.PushByte(NowChoose);
        TPacket.PushWord(PointsAy[NowChoose]);
        if (mAtkNow >= mAtkMax)
        {
            TPacket.SendBufToTemp();
            UIConsumeSys.Inst.Send_UIConsume(EUISell.TourneyBuy, TPacket.TempBuf, null);
            return;
        }
        GSocket.SendMsg(MSG_TOURNEY, SUB_START, true, null);
    }

    public void SendReFreshRival()
    {
        UIConsumeSys.Inst.Send_UIConsume(EUISell.TourneyClearCD, (success, sell) =>
        {
            if (success)
            {
                NowChoose = byte.MaxValue;
            }
        });
    }

    public void SendReportData()
    {
        GSocket.SendMsg(MSG_TOURNEY, SUB_REPORT, true, null);
    }

    public void SendReportReplay(uint replayID)
    {
        TPacket.PushDWord(replayID);
        GSocket.SendMsg(MSG_TOURNEY, SUB_REPLAY, true, null);
    }

    public int GetReportNum()
    {
        return mReportList.Count;
    }

    public sReport GetReportData(int idx)
    {
        return mReportList[idx];
    }

    /// <summary>
    /// The reports: a count, then for each the replay, the winning camp (1 or 2) and both camps'
    /// man, name and score.
    /// </summary>
    public void RecMsg_Report(ref TNetMsg Msg)
    {
        mReportList.Clear();
        byte count = TPacket.GetBufToByte(ref Msg.Value);
        for (int i = 0; i < count; i++)
        {
            sReport report = new sReport();
            report.ReplayID = TPacket.GetBufToDWord(ref Msg.Value);
            report.Result.WinCamp = TPacket.GetBufToByte(ref Msg.Value);
            report.Result.CampAy = new sReportCamp[2];
            for (int c = 0; c < 2; c++)
            {
                report.Result.CampAy[c].ManID = TPacket.GetBufToDWord(ref Msg.Value);
                report.Result.CampAy[c].Name = TPacket.GetBufToStr(ref Msg.Value);
                report.Result.CampAy[c].Score = (short)TPacket.GetBufToWord(ref Msg.Value);
            }
            mReportList.Add(report);
        }
    }
}
