/*
 * Runs the feeding mini-game activity: it asks the server for the activity's data, caches its
 * daily open periods and score-to-energy reward tiers, and opens the game UI. ActiveUpdateCallback
 * is where all cached state is filled, so MaxScore, isOpen and OpenTime give meaningful results
 * only after a successful update. The nested FeedGame runs one 30-second round: Ready shows the
 * game screen, Start launches the countdown and optional auto-feeding coroutines, Feed adds points
 * and rolls random states past half the top score, and End sends the score to the server.
 * GetReward receives the result and hands it to the UI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;
/// <summary>
/// 餵まもる 活動系統
/// </summary>
public class FeedBoBoSys : Singleton<FeedBoBoSys>
{
    /// <summary>活動資料</summary>
    private sActData Data = new sActData();
    /// <summary>領獎狀態</summary>
    private byte Reward;
    /// <summary>是否需要顯示UI</summary>
    private bool isShow = false;
    /// <summary>是否被初始化過</summary>
    private bool isInitial = false;
    //資料 : 游戲玩法//
    /// <summary>遊戲的資料類別</summary>
    public FeedGame Game = new FeedGame();
    /// <summary>遊戲入口 開合時間</summary>
    private List<sTimePeriod> ActPeroid = new List<sTimePeriod>();
    /// <summary>資料 : 獎勵內容</summary>
    private List<EnergyReward> Rewards = new List<EnergyReward>();
    /// <summary>主要介面</summary>
    public UI110_FeedBoBo GameUI
    {
        // Fetched from the UI manager on every access rather than cached.
        get { return MonoSingleton<UGUIManager>.Inst.GetUIComponent((int)UIType.FeedBoBoUI) as UI110_FeedBoBo; }
    }
    /// <summary>VIP等級獎勵時間上限增加</summary>
    public uint VIPPlus
    {
        // Reads slot 0 of the activity value array; slot 1 feeds GuildPlus and slots 3 to 5 feed
        // FlagID.
        get { return Data.ValueAy[0]; }
    }
    /// <summary>家族人數獎勵時間上限增加</summary>
    public uint GuildPlus
    {
        get { return Data.ValueAy[1]; }
    }
    /// <summary>能量計分上限</summary>
    public uint MaxScore
    {
        // The last reward tier's Limit is the score that ends a round; this needs at least one
        // tier loaded by ActiveUpdateCallback, since an empty list has no last element.
        get { return Rewards[Rewards.Count - 1].Limit; }
    }
    /// <summary>最高獎勵體力數值</summary>
    public ushort MaxReward
    {
        get { return Rewards[Rewards.Count - 1].Energy; }
    }
    /// <summary>遊戲回傳獎勵數值</summary>
    public byte GameReward
    {
        get { return Reward; }
    }
    /// <summary>遊戲旗標列表</summary>
    private uint[] FlagID
    {
        // Built anew on each read from value slots 3 to 5, so isOpen pairs at most three open
        // periods with one flag each.
        get { return new uint[] { Data.ValueAy[3], Data.ValueAy[4], Data.ValueAy[5] }; }
    }
    /// <summary>取得開放時間</summary>
    public List<string> OpenTime
    {
        get
        {
            List<string> TimeList = new List<string>();
            for (int i = 0; i < ActPeroid.Count; i++)
            {
                // For a period from 9:00 to 10:30 this yields "09:00~10:30".
                string StartHour = string.Format("{0:00}:{1:00}~{2:00}:{3:00}",
                    ActPeroid[i].StartHour,
                    ActPeroid[i].StartMinute,
                    ActPeroid[i].EndHour,
                    ActPeroid[i].EndMinute);
                TimeList.Add(StartHour);
            }
            return TimeList;
        }
    }
    /// <summary>如果可以開啟此活動</summary>
    public bool isOpen
    {
        get
        {
            DateTime CurTime = Singleton<GData>.Inst.ServerDateTime;
            for (int i = 0; i < ActPeroid.Count; i++)
            {
                // Period i is paired with FlagID[i], so periods past the third are never checked.
                if (i >= FlagID.Length) break;
                // A period whose paired player flag is set is skipped even while the clock is
                // inside it.
                if (Singleton<GPlayerData>.Inst.CheckFlagAy((ushort)FlagID[i])) continue;
                // Both bounds are built on the server's current date and are inclusive, so for
                // 12:00~13:00 the moment 13:00:00 still counts as open.
                DateTime Start = new DateTime(CurTime.Year, CurTime.Month, CurTime.Day, ActPeroid[i].StartHour, ActPeroid[i].StartMinute, 0);
                DateTime End = new DateTime(CurTime.Year, CurTime.Month, CurTime.Day, ActPeroid[i].EndHour, ActPeroid[i].EndMinute, 0);
                if (CurTime >= Start && CurTime <= End) return true;
            }
            return false;
        }
    }
    #region Send
    /// <summary>請求活動資訊</summary>
    /// <param name="show">是否需要開啟介面</param>
    public void InitActive(bool show = false)
    {
        // Remembered for the callback, which runs later and opens the UI only when this was true.
        isShow = show;
        Singleton<ActiveSys>.Inst.Send_UpdateActive((int)ActID.FeedBoBo, ActiveUpdateCallback);
    }
    /// <summary>重置 開啟介面</summary>
    public void ResetInfo()
    {
        // The first call fetches data and lets the callback open the UI; later calls reuse the
        // cached data and open it at once.
        if (!isInitial)
        {
            InitActive(true);
        }
        else
        {
            GameUI.ShowUI();
        }
    }
    /// <summary>活動更新時的回呼函式</summary>
    public void ActiveUpdateCallback(bool success, ActivePackage activePackage)
    {
        // On failure nothing changes: cached data, isInitial and the UI stay as they were.
        if (success)
        {
            Data = activePackage.GetActData();
            sActTime Time = Singleton<GData>.Inst.GetFirstActTimeByID(Data.Idx);
            ActPeroid.Clear();
            for (int i = 0; i < Time.OpenPeriod.Length; i++)
            {
                sTimePeriod TimePeriod = Time.OpenPeriod[i];
                // All-zero periods are dropped as unused slots, so ActPeroid keeps only real
                // periods in their original order.
                if (TimePeriod.StartHour == 0 &&
                    TimePeriod.StartMinute == 0 &&
                    TimePeriod.EndHour == 0 &&
                    TimePeriod.EndMinute == 0) continue;
                ActPeroid.Add(Time.OpenPeriod[i]);
            }
            sActPrize Prize = activePackage.GetPrize();
            Rewards.Clear();
            for (int i = 0; i < Prize.InfoAy.Length; i++)
            {
                // Tiers with PrizeID 0 are dropped; PrizeID is stored as the energy amount and
                // Value as the score limit.
                if (Prize.InfoAy[i].PrizeID > 0)
                {
                    EnergyReward energy = new EnergyReward();
                    energy.Limit = Prize.InfoAy[i].Value;
                    energy.Energy = Prize.InfoAy[i].PrizeID;
                    Rewards.Add(energy);
                }
            }
            // Set only after both lists are rebuilt, so ResetInfo never shows the UI on
            // half-filled data.
            isInitial = true;
            if (isShow) GameUI.ShowUI();
        }
    }
    /// <summary>取得獎勵</summary>
    public void GetReward(byte num)
    {
        // Stored so GameReward can report it after the result screen is shown.
        Reward = num;
        GameUI.ShowResult(num);
    }
    #endregion
    /// <summary>關閉自動投餵</summary>
    public void Clear()
    {
        // Only the flag is cleared; an AutoPlay coroutine already running keeps feeding until
        // isPlaying goes false.
        Game.isAuto = false;
    }
    /// <summary>結構資料 獎勵資訊</summary>
    struct EnergyReward
    {
        /// <summary>
        /// Score a round must reach for this tier; the last tier's value is MaxScore.
        /// </summary>
        public uint Limit;
        public ushort Energy;
    }
    /// <summary>幫助方便 隨機機率選值的類別</summary>
    /// <typeparam name="T"></typeparam>
    class RandomSystem<T>
    {
        /// <summary>結構 隨機結果用途</summary>
        struct RandomObject
        {
            public T Obj;
            public int Chance;
        }
        /// <summary>隨機物件的列表</summary>
        List<RandomObject> list = new List<RandomObject>();
        /// <summary>新增物件</summary>
        public void Add(T obj, int chance)
        {
            RandomObject data = new RandomObject();
            data.Obj = obj;
            data.Chance = chance;
            list.Add(data);
        }
        public void Clear() { list.Clear(); }
        /// <summary>隨機回傳物件</summary>
        public T GetRandom()
        {
            //亂數
            int random = Random.Range(1, 100);
            // Random.Range with ints excludes its upper bound, so the roll is 1 to 99; chances are
            // summed in order, so with weights 55, 15, 15, 15 a roll of 60 passes Normal's 55 but
            // falls within 70 and returns Buff.
            int chance = 0;
            for (int i = 0; i < list.Count; i++)
            {
                chance += list[i].Chance;
                if (random <= chance)
                {
                    return list[i].Obj;
                }
            }
            // Reached only when the weights sum below the roll; for GameStatus the default is
            // Normal.
            return default(T);
        }
    }
    /// <summary>餵餵樂遊戲玩法</summary>
    public class FeedGame
    {
        /// <summary>遊戲狀態列舉</summary>
        public enum GameStatus
        {
            /// <summary>
            /// Normal adds 1 per feed, Buff adds 2, and Choke and Tired add nothing while they
            /// last.
            /// </summary>
            Normal,
            Tired,
            Choke,
            Buff,
        }
        /// <summary>遊戲狀態</summary>
        GameStatus Status = GameStatus.Normal;
        /// <summary>目前遊戲分數</summary>
        private byte _Score = 0;
        /// <summary>是否遊玩中</summary>
        bool isPlaying = false;
        /// <summary>遊戲狀態切換隨機系統</summary>
        RandomSystem<GameStatus> RandomSys = new RandomSystem<GameStatus>();
        /// <summary>自動遊戲投餵分數</summary>
        public bool isAuto = false;
        /// <summary>遊戲植入隨機</summary>
        public FeedGame()
        {
            // The weights sum to 100 and GetRandom reads them cumulatively in this order.
            RandomSys.Add(GameStatus.Normal, 55);
            RandomSys.Add(GameStatus.Buff, 15);
            RandomSys.Add(GameStatus.Choke, 15);
            RandomSys.Add(GameStatus.Tired, 15);
        }
        #region 遊戲做法
        /// <summary>遊戲分數</summary>
        public byte Score
        {
            get { return _Score; }
        }
        /// <summary>遊戲介面初始化</summary>
        public void Ready()
        {
            // Ignored during a round so the game screen is not re-entered mid-game.
            if (isPlaying) return;
            Singleton<FeedBoBoSys>.Inst.GameUI.EnterGame();
        }
        /// <summary>開始遊戲</summary>
        public void Start()
        {
            if (isPlaying) return;
            // The score resets only here, so the last round's score stays readable through Score
            // after End.
            _Score = 0;
            isPlaying = true;
            // AutoPlay starts only if isAuto was set before Start.
            CoroutineMgr.StartCoroutineEx(CountDown());
            if (isAuto) CoroutineMgr.StartCoroutineEx(AutoPlay());
        }
        /// <summary>每次投餵時進行處理 遊戲狀態切換</summary>
        public void Feed()
        {
            if (!isPlaying) return;
            // Random states begin at half the top tier, using integer division: MaxScore 40 or 41
            // both start them at score 20.
            if (_Score >= (Singleton<FeedBoBoSys>.Inst.MaxScore / 2))
            {
                RandomState();
            }
            // Status is read after RandomState, so a Buff rolled on this feed already doubles it,
            // while Choke or Tired gives no point.
            if (Status == GameStatus.Normal)
            {
                _Score++;
                Singleton<FeedBoBoSys>.Inst.GameUI.UpdateScore(_Score);
                Singleton<FeedBoBoSys>.Inst.GameUI.BoBo.Eat();
            }
            else if (Status == GameStatus.Buff)
            {
                _Score += 2;
                Singleton<FeedBoBoSys>.Inst.GameUI.UpdateScore(_Score);
                Singleton<FeedBoBoSys>.Inst.GameUI.BoBo.BigBite();
            }
            // Reaching the top tier ends the round early; End clears isPlaying, so CountDown then
            // stops without calling End again.
            if (_Score >= Singleton<FeedBoBoSys>.Inst.MaxScore)
            {
                End();
            }
        }
        /// <summary>遊戲結束</summary>
        private void End()
        {
            // Clearing isPlaying stops CountDown, AutoPlay and further Feed calls.
            if (isPlaying) isPlaying = false;
            // The packet carries the activity ID as a word and a score as a byte; in auto mode the
            // top score is sent instead of the earned one.
            TPacket.PushWord((ushort)ActID.FeedBoBo);
            if (isAuto)
                TPacket.PushByte((byte)Singleton<FeedBoBoSys>.Inst.MaxScore);
            else
                TPacket.PushByte((byte)Score);
            GSocket.SendMsg(15, 4, true);
        }
        /// <summary>隨機狀態增加遊戲趣味性</summary>
        private void RandomState()
        {
            // Only a Normal state can roll; a state in effect lasts until ChangeState restores
            // Normal.
            if (Status != GameStatus.Normal) return;
            Status = RandomSys.GetRandom();
            if (Status == GameStatus.Normal) return;
            switch (Status)
            {
                case GameStatus.Choke:
                    // Choke takes 3 points off at the moment it is rolled.
                    _Score -= 3;
                    Singleton<FeedBoBoSys>.Inst.GameUI.UpdateScore(_Score);
                    Singleton<FeedBoBoSys>.Inst.GameUI.BoBo.Choke();
                    break;
                case GameStatus.Tired:
                    Singleton<FeedBoBoSys>.Inst.GameUI.BoBo.Rest();
                    break;
            }
            // Each non-Normal roll starts its own 3-second timer.
            CoroutineMgr.StartCoroutineEx(ChangeState());
        }
        /// <summary>狀態切換協程</summary>
        IEnumerator ChangeState()
        {
            // Shows the new state, waits 3 seconds, then restores Normal whether or not the round
            // has ended.
            Singleton<FeedBoBoSys>.Inst.GameUI.ShowStatus(Status);
            yield return new WaitForSeconds(3f);
            Status = GameStatus.Normal;
            Singleton<FeedBoBoSys>.Inst.GameUI.ShowStatus(Status);
        }
        /// <summary>倒數計時 判定結束</summary>
        IEnumerator CountDown()
        {
            // Counts from 30 down to 1, one second per step, with a warning sound on each of the
            // last 10.
            for (int i = 30; i > 0; i--)
            {
                if (!isPlaying) break;
                if (i <= 10)
                {
                    MonoSingleton<MultimediaSys>.Inst.PlayAudio((int)AudioPresetType.Count10Sec, MultimediaSys.PlayMode.PlayOneShot);
                }
                Singleton<FeedBoBoSys>.Inst.GameUI.UpdateTime(i);
                yield return new WaitForSeconds(1f);
            }
            // Time running out ends the round only if reaching MaxScore has not ended it already.
            if (isPlaying) End();
        }
        /// <summary>自動玩法</summary>
        IEnumerator AutoPlay()
        {
            // Feeds twice a second, so an auto round makes at most about 60 feeds before the
            // countdown ends it.
            while (isPlaying)
            {
                Feed();
                yield return new WaitForSeconds(0.5f);
            }
        }
        #endregion
    }
}
