/*
 * Holds one timed reward entry: a countdown, accumulated time capped by a maximum, a target time,
 * board state and a prize. The setters keep the values in range and rebuild display values.
 * LastTime never goes below zero, CumulativeTime is capped at maxTime, TargetTime rebuilds
 * TargetTimeStr, and Prize copies its first reward into ItemID and Amount.
 */
using System;

public class OnLineRewardData : SignInData
{
    private int _lastTime;

    public int LastTime
    {
        get { return _lastTime; }
        // Negative input is stored as 0, so LastTimeString never shows a negative part.
        set { _lastTime = value > 0 ? value : 0; }
    }

    public string LastTimeString
    {
        // Splits seconds into minutes and seconds, two digits each: 125 gives "02:05". Minutes are
        // not capped at 59, so 6000 gives "100:00".
        get { return string.Format("{0:00}:{1:00}", LastTime / 60, LastTime % 60); }
    }

    public enum RewardBoardState
    {
        WaitCountDown = 0, //等待倒數
        CanGet = 1, //可以領取
        GetReward = 2, //已領取
        GetNon = 3, //沒領取
    }

    public DateTime GetRewardTime;
    public uint maxTime;
    public ushort maxCumulativeDay;

    public ushort CumulativeDay;

    private uint _cumulativeTime;

    public uint CumulativeTime
    {
        get { return _cumulativeTime; }
        // The cap uses maxTime as it is at assignment time, so set maxTime first. While maxTime is
        // still 0, every value is stored as 0.
        set { _cumulativeTime = value > maxTime ? maxTime : value; }
    }

    public string TargetTimeStr;
    private int _targetTime;

    public int TargetTime
    {
        get { return _targetTime; }
        set
        {
            _targetTime = value;
            // The text gets whole minutes only: a target of 150 seconds formats as 2.
            TargetTimeStr = string.Format(GText.Get(980067), _targetTime / 60);
        }
    }

    public RewardBoardState BoardState;
    public RewardBoardState PreBoardState;

    private sPrizeType _prize;

    public sPrizeType Prize
    {
        get { return _prize; }
        set
        {
            _prize = value;
            // Reads only index 0, so Reward must hold at least one entry, and later entries are
            // not reflected in ItemID or Amount.
            ItemID = _prize.Reward[0].ItemID;
            Amount = _prize.Reward[0].Num.ToString();
        }
    }

    public bool IsAlreadyDraw; //true兌換結果颯舞已閱
    public string DrawResultTalk;
    public ushort SelfDrawFlag;
    public ushort FiveDrawFlag;
    
    private sActData _actData;

    public sActData ActData
    {
        get
        {
            return _actData;
        }
        set
        {
            _actData = value;
        }
    }
    public bool IsSpecialOpen;
    public bool IsSpecialTime;
    public RewardSys.sRewardInfo RewardInfo;//拿獎勵用的
    public bool IsCheckTime;//檢查時間
    public byte CardIndex;//卡片編號
    public bool IsNeedShowCountDown;
    public string Name;
}
