/*
 * Builds the data behind the daily activity panel. It wraps configured day, week and month mission
 * records and server-sent random missions as DailyEvent objects, sums the activity points of
 * completed day missions, and pages the activity chests four at a time. "Times" missions take
 * their progress from three families of role counters. GetEventSign collects the counter indices
 * the current day missions need, and CheckEventComplete asks for each family separately, filling
 * ByteDictionary, WordDictionary and DwordDictionary. When every requested family has answered,
 * InitialFinish reports newly completed missions, refreshes the red dot and runs the callback
 * stored by Initial.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class DailyEventSys : Singleton<DailyEventSys>, IWatcher<sLv2nExp4>
{
    /// <summary>
    /// Rebuilt by CheckEventComplete. An entry starts true when its family has no indices to ask
    /// for, so a family with nothing to fetch never holds back InitialFinish.
    /// </summary>
    private bool[] SignReceiveStauts;       //依次为 byte, word, dword 计数是否已获取
    /// <summary>
    /// Replaced as a whole by SetRandomEvent. The same objects are merged into DayMissionList on
    /// every read.
    /// </summary>
    private List<DailyEvent> RandomMissionList = new List<DailyEvent>();     //服务器传入的筛选后的活动
    /// <summary>
    /// Rebuilt from the prize table on each read of DailyEventPrize, in table order, so position i
    /// holds the chest whose ID is i.
    /// </summary>
    private List<RewardBox> PrizeList = new List<RewardBox>();      //活跃度宝箱
    /// <summary>
    /// Latest counter value per counter index, read by DailyEvent.NowTime. Replies overwrite
    /// existing keys and never remove any; only Clear empties these.
    /// </summary>
    public Dictionary<ushort, byte> ByteDictionary = new Dictionary<ushort, byte>();
    public Dictionary<ushort, ushort> WordDictionary = new Dictionary<ushort, ushort>();
    public Dictionary<ushort, uint> DwordDictionary = new Dictionary<ushort, uint>();
    /// <summary>
    /// Counter indices to request per family, produced by GetEventSign. While they are empty,
    /// CheckEventComplete marks that family as received at once.
    /// </summary>
    private ushort[] ByteSignAy = new ushort[0];
    private ushort[] WordSignAy = new ushort[0];
    private ushort[] DwordSignAy = new ushort[0];
    public RewardBox TargetPrize;
    /// <summary>
    /// One price per entry of GConst.DAILYEVENT_CONSUME_ID, in the same order, and RewardBox.Price
    /// indexes it by chest ID. It is filled asynchronously by GetConsumePrice, so it holds older
    /// values until a query succeeds.
    /// </summary>
    public uint[] ConsumePrice = new uint[GConst.DAILYEVENT_CONSUME_ID.Length];
    /// <summary>
    /// Callback stored by Initial. InitialFinish calls it only while the daily event main view is
    /// visible.
    /// </summary>
    private Action Recall;
    /// <summary>
    /// Server day of month at the last request sent by Initial. 0 means no request yet, and Clear
    /// sets it back to 0.
    /// </summary>
    private int Day;
    /// <summary>
    /// Current chest page of four chests. It is set as a side effect of reading DailyEventPrize and
    /// read by BeforeValue.
    /// </summary>
    private int Interval;
    public bool HidePopup;

    private List<sDayMission> m_DayMissionList = new List<sDayMission>();       //日常任务表（包括所有日常任务和所有开启的活动）
    private List<sDayMission> m_WeekMissionList = new List<sDayMission>();      //周常任务表（包括所有周常任务和所有开启的周活动）
    private List<sDayMission> m_MonthMissionList = new List<sDayMission>();      //月任务表（包括所有月常任务和所有开启的月活动）


    /// <summary>
    /// Registers for sLv2nExp4 notifications so OnStateChange can trigger a refetch. The three
    /// mission lists are fetched from GData only here.
    /// </summary>
    protected override void Init()
    {
        Singleton<NotifyManager>.Inst.Register(this);
        m_DayMissionList = Singleton<GData>.Inst.GetDayMissionList();
        m_WeekMissionList = Singleton<GData>.Inst.GetWeekMissionList();
        m_MonthMissionList = Singleton<GData>.Inst.GetMonthMissionList();
    }
    protected override void OnDestroyInst()
    {
        // IsExist is checked first, so unregistering is skipped when the notify manager no longer
        // exists.
        if (Singleton<NotifyManager>.IsExist)
        {
            Singleton<NotifyManager>.Inst.UnRegister(this);
        }
    }

    public void OnStateChange(sLv2nExp4 state)
    {
        // Rebuilds the counter index lists from the current DayMissionList and asks for all
        // counters again.
        ResetDailyEvent(true);
    }

    public List<DailyEvent> DayMissionList
    {
        get
        {
            // Builds a new list on every read. It wraps each configured day mission, appends the
            // shared random mission objects, keeps those whose VIP and level limits the player
            // meets, and sorts them with SortEvent. Callers that read it several times pay for a
            // rebuild each time.
            List<DailyEvent> temp = new List<DailyEvent>();
            for (int i = 0; i < m_DayMissionList.Count; i++)
            {
                DailyEvent data = new DailyEvent(m_DayMissionList[i]);
                temp.Add(data);
            }
            temp.AddRange(RandomMissionList);
            temp = temp.FindAll(x => Singleton<GPlayerData>.Inst.VipLv >= x.VIPLimit && Singleton<GPlayerData>.Inst.Lv >= x.LevelLimit);
            temp.Sort(SortEvent);
            return temp;
        }
    }

    public List<DailyEvent> WeekMissionList
    {
        get
        {
            // Week and month missions are wrapped in configured order, with no VIP or level filter
            // and no sorting.
            List<DailyEvent> temp = new List<DailyEvent>();
            for (int i = 0; i < m_WeekMissionList.Count; i++)
            {
                DailyEvent data = new DailyEvent(m_WeekMissionList[i]);
                temp.Add(data);
            }
            return temp;
        }
    }

    public List<DailyEvent> MonthMissionList
    {
        get
        {
            List<DailyEvent> temp = new List<DailyEvent>();
            for (int i = 0; i < m_MonthMissionList.Count; i++)
            {
                DailyEvent data = new DailyEvent(m_MonthMissionList[i]);
                temp.Add(data);
            }
            return temp;
        }
    }

    public RewardBox[] DailyEventPrize
    {
        get
        {
            // Rebuilding PrizeList first is required, because the paging below indexes it. The
            // price query only starts here and finishes later.
            GetPrizes();
            GetConsumePrice();
            // Four slots per page. Slots past the end of PrizeList stay null, and CheckRedDot
            // skips them.
            RewardBox[] ListBoxes = new RewardBox[4];
            ushort Spirit = ActiveAmount;
            // Each page covers 100 points. Example: 250 points gives Interval 2, so the page
            // starts at chest 8.
            Interval = Spirit / 100;
            // An exact multiple of 100 steps back one page. Example: 200 points gives page 1, and
            // 150 points also gives page 1. All other totals keep the raw quotient.
            if (Spirit % 100 == 0 &&
                Spirit > 0)
            {
                Interval--;
            }
            // next is the index of the first chest on the chosen page.
            int next = Interval * 4;
            // Keeps the page inside the configured chests. With no more chests than Interval * 4,
            // the page drops until it starts on a chest, so short prize tables never index past PrizeList.
            while (next >= PrizeList.Count && Interval > 0)
            {
                Interval--;
                next = Interval * 4;
            }
            // Scans every chest before the chosen page, and the first unopened one pulls the page
            // back to its own. Example: Interval 2, chests 0 to 4 opened and chest 5 unopened
            // gives Interval 5 / 4 = 1.
            for (int i = 0; i < next; i++)
            {
                if (!PrizeList[i].isOpen)
                {
                    Interval = i / 4;
                    break;
                }
            }
            int index = 0;
            // Copies at most four chests, starting at the first chest of the final page.
            for (int i = Interval * 4; i < PrizeList.Count; i++)
            {
                if (index >= 4)
                {
                    break;
                }
                ListBoxes[index] = PrizeList[i];
                index++;
            }
            return ListBoxes;
        }
    }

    public ushort ActiveAmount
    {
        get
        {
            // Sums ActiveReward over completed missions in the filtered DayMissionList. Missions
            // hidden by the VIP or level limit therefore add nothing.
            ushort amount = 0;
            List<DailyEvent> temp = DayMissionList;
            for (int i = 0; i < temp.Count; i++)
            {
                if (temp[i].isComplete)
                {
                    amount += temp[i].ActiveReward;
                }
            }
            return amount;
        }
    }

    public int BeforeValue
    {
        // Points at which the current page starts, e.g. Interval 2 gives 200. It is only current
        // after DailyEventPrize has set Interval.
        get { return Interval * 100; }
    }

    public void Initial(Action callback = null)
    {
        // Stores the callback before anything else, so InitialFinish can run it when the counters
        // arrive.
        Recall = callback;
        DateTime now = Singleton<GData>.Inst.ServerDateTime;

        // A new request goes out on the first call, or once the server day has changed and the
        // server hour has reached 6. Example: Day 14, now the 15th at 05:30, only re-asks the
        // counters; at 06:00 it sends the request and sets Day to 15.
        if (Day == 0 || Day != now.Day && now.Hour >= 6)
        {
            GSocket.SendMsg(4, 17, true, null);

            // Day is recorded right after sending, so later calls on the same day take the else
            // branch even before any reply.
            Day = now.Day;
        }
        else
        {
            // Re-asks the counters with the index lists from the last reget, without rebuilding
            // them.
            ResetDailyEvent();
        }
    }

    public void ResetDailyEvent(bool reget = false)
    {
        // With reget the index lists are rebuilt from the current DayMissionList, which changes
        // when random missions or the player's level or VIP level change.
        if (reget)
        {
            GetEventSign();
        }
        CheckEventComplete();
    }
    public enum DayMissionType : byte
    {
        Daily = 1,
        Suggest = 2,
        Week = 10,
        Month = 20,
    }
    public enum MissionType
    {
        Day = 0,
        Week = 1,
        Month = 2,
        /// <summary>
        /// Placed last, so its value equals the number of mission types before it, which is 3.
        /// </summary>
        Count,
    }

    public void SetRandomEvent(List<sDayMission> list)
    {
        // Old random missions are dropped before the new ones are wrapped. The full refresh that
        // follows picks up any counter indices the new missions add.
        RandomMissionList.Clear();
        for (int i = 0; i < list.Count; i++)
        {
            DailyEvent ev = new DailyEvent(list[i]);
            RandomMissionList.Add(ev);
        }
        ResetDailyEvent(true);
    }

    public void Clear()
    {
        // Day 0 makes the next Initial send a new request. Recall, the index arrays and
        // ConsumePrice keep their values.
        Day = 0;
        Interval = 0;
        HidePopup = false;
        RandomMissionList.Clear();
        PrizeList.Clear();
        ByteDictionary.Clear();
        WordDictionary.Clear();
        DwordDictionary.Clear();
    }

    public void CheckRedDot()
    {
        // Reading DailyEventPrize here also rebuilds PrizeList, moves Interval and starts a price
        // query.
        RewardBox[] ListBoxes = DailyEventPrize;
        ushort Spirit = ActiveAmount;
        for (int i = 0; i < ListBoxes.Length; i++)
        {
            // The dot turns on for any shown chest that the points have reached and that is not
            // yet opened. Null slots in the chest array are skipped.
            if (ListBoxes[i] != null && Spirit >= ListBoxes[i].ActiveLimit && !ListBoxes[i].isOpen)
            {
                // Both paths write the flag, refresh the right-side dot and set the main UI dot
                // object, so the dot always matches the latest check.
                Singleton<HintSys>.Inst.showDailyEventDot = true;
                Singleton<HintSys>.Inst.Refresh_G_RightDot();
                Singleton<HintSys>.Inst.MainUI.mDailyEventDot.SetActive(Singleton<HintSys>.Inst.showDailyEventDot);
                return;
            }
        }
        Singleton<HintSys>.Inst.showDailyEventDot = false;
        Singleton<HintSys>.Inst.Refresh_G_RightDot();
        Singleton<HintSys>.Inst.MainUI.mDailyEventDot.SetActive(Singleton<HintSys>.Inst.showDailyEventDot);
    }

    private void SendMissionComplete()
    {
        // Each completed day mission whose Sign flag is not yet set on the player gets its own
        // message, with its ID pushed right before the send. Repeated calls send it again until
        // that flag is set.
        List<DailyEvent> temp = DayMissionList;
        for (int i = 0; i < temp.Count; i++)
        {
            if (temp[i].isComplete && !Singleton<GPlayerData>.Inst.CheckFlagAy(temp[i].Sign))
            {
                TPacket.PushWord(temp[i].ID);
                GSocket.SendMsg(4, 18, true, null);
            }
        }
        // The red dot is refreshed after the reports, using the chest state as it is now.
        CheckRedDot();
    }

    private void InitialFinish()
    {
        // Returns until all three families are marked received. If every family was empty, no
        // request goes out and nothing calls this method from that refresh.
        for (int i = 0; i < SignReceiveStauts.Length; i++)
        {
            if (!SignReceiveStauts[i])
                return;
        }
        SendMissionComplete();
        if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(UI.GUI.ViewID.VIEW_DAILYEVENT_MAIN) && Recall != null)
        {
            Recall();
        }
    }

    private void GetPrizes()
    {
        PrizeList.Clear();
        // Reads table entries in order until the first one with Value 0, which ends the chest list
        // together with every entry after it.
        sActPrize ActPrize = Singleton<GData>.Inst.GetActPrize(6);

        for (int i = 0; i < ActPrize.InfoAy.Length; i++)
        {
            if (ActPrize.InfoAy[i].Value == 0)
                break;
            // The entry's position becomes the chest ID, which later indexes ConsumePrice, the
            // consume ID table and the title text.
            RewardBox box = new RewardBox((byte)i, ActPrize.InfoAy[i]);
            PrizeList.Add(box);
        }
    }

    private void GetConsumePrice()
    {
        Singleton<UIConsumeSys>.Inst.Send_UIQuery(GConst.DAILYEVENT_CONSUME_ID, delegate (bool success, EUISell[] id)
        {
            // If the query fails, ConsumePrice keeps its old values. On success, index i stays
            // aligned with DAILYEVENT_CONSUME_ID[i].
            if (success)
            {
                for (int i = 0; i < GConst.DAILYEVENT_CONSUME_ID.Length; i++)
                {
                    ConsumePrice[i] = Singleton<UIConsumeSys>.Inst.GetUIConsumerNextPrice(GConst.DAILYEVENT_CONSUME_ID[i]);
                }
            }
        });
    }

    private int TypeSort(byte type)
    {
        // Maps a mission Type to its sort rank, lower first: 3, 2, 5, 6, 4, 1, then any other
        // value.
        switch (type)
        {
            case 3:
                return 1;
            case 2:
                return 2;
            case 5:
                return 3;
            case 6:
                return 4;
            case 4:
                return 5;
            case 1:
                return 6;
            default:
                return 7;
        }
    }

    private int SortEvent(DailyEvent x, DailyEvent y)
    {
        // Sort order: missions not over before over ones, incomplete before complete, timed before
        // all-day. Timed missions then sort by open time, then all sort by TypeSort rank, then
        // higher ID first.
        if (!x.isOver && y.isOver)
            return -1;
        if (x.isOver && !y.isOver)
            return 1;
        if (!x.isComplete && y.isComplete)
            return -1;
        if (x.isComplete && !y.isComplete)
            return 1;
        if (!x.isAllDay && y.isAllDay)
            return -1;
        if (x.isAllDay && !y.isAllDay)
            return 1;
        if (!x.isAllDay && !y.isAllDay)
        {
            // Among timed missions, one open right now comes before one that is not.
            if (x.OnTime && !y.OnTime)
                return -1;
            if (!x.OnTime && y.OnTime)
                return 1;
            DateTime now = Singleton<GData>.Inst.ServerDateTime;
            // For missions that are over, OpenTime returns their first configured period, so they
            // are ordered by that period's start, hour then minute.
            if (x.isOver && y.isOver)
            {
                if (x.OpenTime.StartHour < y.OpenTime.StartHour)
                    return -1;
                if (x.OpenTime.StartHour > y.OpenTime.StartHour)
                    return 1;
                if (x.OpenTime.StartMinute < y.OpenTime.StartMinute)
                    return -1;
                if (x.OpenTime.StartMinute > y.OpenTime.StartMinute)
                    return 1;
            }
            else
            {
                // Only hours are compared. Example: at 14:50 a period starting at hour 14 counts
                // as upcoming and sorts before one that started at hour 13.
                if (x.OpenTime.StartHour >= now.Hour && y.OpenTime.StartHour < now.Hour)
                    return -1;
                if (x.OpenTime.StartHour < now.Hour && y.OpenTime.StartHour >= now.Hour)
                    return 1;
            }
        }
        if (TypeSort(x.DataType) < TypeSort(y.DataType))
            return -1;
        if (TypeSort(x.DataType) > TypeSort(y.DataType))
            return 1;
        // Reversed on purpose: with equal rank, ID 9 sorts before ID 5.
        if (x.ID < y.ID)
            return 1;
        if (x.ID > y.ID)
            return -1;
        return 0;
    }

    private void GetEventSign()
    {
        // Collects the distinct counter indices per family, and only from times missions in the
        // filtered DayMissionList.
        List<ushort> byteList = new List<ushort>();
        List<ushort> wordList = new List<ushort>();
        List<ushort> dwordList = new List<ushort>();
        List<DailyEvent> templist = DayMissionList;
        for (int i = 0; i < templist.Count; i++)
        {
            if (!templist[i].isTimes)
                continue;
            // FormType chooses the family. Missions with any other value add no index.
            switch (templist[i].FormType)
            {
                case (uint)Form.Byte:
                    if (!byteList.Exists(x => x == (ushort)templist[i].FormID))
                    {
                        byteList.Add((ushort)templist[i].FormID);
                    }
                    break;
                case (uint)Form.Word:
                    if (!wordList.Exists(x => x == (byte)templist[i].FormID))
                    {
                        wordList.Add((byte)templist[i].FormID);
                    }
                    break;
                case (uint)Form.Dword:
                    if (!dwordList.Exists(x => x == (byte)templist[i].FormID))
                    {
                        dwordList.Add((byte)templist[i].FormID);
                    }
                    break;
            }
        }
        // Replaces the previous lists, which later CheckEventComplete calls reuse until the next
        // reget.
        ByteSignAy = byteList.ToArray();
        WordSignAy = wordList.ToArray();
        DwordSignAy = dwordList.ToArray();
    }

    public void CheckEventComplete()
    {
        // Resets the status first, so replies from earlier rounds cannot count toward this one. Up
        // to three queries follow, their replies may arrive in any order, and whichever completes
        // the set calls InitialFinish. A failed reply leaves its flag false until the next call.
        SignReceiveStauts = new bool[] { ByteSignAy.Length == 0, WordSignAy.Length == 0, DwordSignAy.Length == 0 };
        AskByteSign(ByteSignAy);
        AskWordSign(WordSignAy);
        AskDwordSign(DwordSignAy);
    }

    private void AskByteSign(ushort[] array)
    {
        // An empty family sends nothing, because its status entry already started as true.
        if (array.Length == 0)
            return;
        Singleton<RoleCountSys>.Inst.Send_RoleCountInfo(array, delegate (bool success, Dictionary<ushort, sRoleCountInfo> infoAy)
        {
            if (success)
            {
                // Merges the reply: keys present are overwritten and keys missing from the reply
                // keep their old value.
                foreach (sRoleCountInfo info in infoAy.Values)
                {
                    if (!ByteDictionary.ContainsKey(info.Idx))
                        ByteDictionary.Add(info.Idx, info.Now);
                    else
                        ByteDictionary[info.Idx] = info.Now;
                }
                SignReceiveStauts[0] = true;
                if (GetAllSign)
                    InitialFinish();
            }
        });
    }

    private void AskWordSign(ushort[] array)
    {
        if (array.Length == 0)
            return;
        Singleton<RoleCountSys>.Inst.Send_RoleWordCountInfo(array, delegate (bool success, Dictionary<ushort, sRoleWordCountInfo> infoAy)
        {
            // Same merge as the byte family, written into WordDictionary, and it marks status
            // entry 1.
            if (success)
            {
                foreach (sRoleWordCountInfo info in infoAy.Values)
                {
                    if (!WordDictionary.ContainsKey(info.Idx))
                        WordDictionary.Add(info.Idx, info.Now);
                    else
                        WordDictionary[info.Idx] = info.Now;
                }
                SignReceiveStauts[1] = true;
                if (GetAllSign)
                    InitialFinish();
            }
        });
    }

    private void AskDwordSign(ushort[] array)
    {
        if (array.Length == 0)
            return;
        Singleton<RoleCountSys>.Inst.Send_RoleDWordCountInfo(array, delegate (bool success, Dictionary<ushort, sRoleDWordCountInfo> infoAy)
        {
            // Same merge again, into DwordDictionary, and it marks status entry 2.
            if (success)
            {
                foreach (sRoleDWordCountInfo info in infoAy.Values)
                {
                    if (!DwordDictionary.ContainsKey(info.Idx))
                        DwordDictionary.Add(info.Idx, info.Now);
                    else
                        DwordDictionary[info.Idx] = info.Now;
                }
                SignReceiveStauts[2] = true;
                if (GetAllSign)
                    InitialFinish();
            }
        });
    }

    private bool GetAllSign
    {
        get
        {
            // True only when all three entries are set. An entry for a family with no indices
            // starts true.
            for (int i = 0; i < SignReceiveStauts.Length; i++)
            {
                if (!SignReceiveStauts[i])
                    return false;
            }
            return true;
        }
    }

    /// <summary>
    /// One activity chest. ID is its position in the prize table and indexes the consume IDs,
    /// ConsumePrice and the title text.
    /// </summary>
    public class RewardBox
    {
        public byte ID;
        private sActPrizeInfo ActPrize;
        public List<sPrizeReward> Rewards = new List<sPrizeReward>();

        public RewardBox(byte id, sActPrizeInfo act)
        {
            ID = id;
            ActPrize = act;
            sPrizeType ReceivePrize = Singleton<GData>.Inst.GetPrize(ActPrize.PrizeID);

            // Keeps only reward slots with an ItemID above 0.
            for (int i = 0; i < ReceivePrize.Reward.Length; i++)
            {
                if (ReceivePrize.Reward[i].ItemID > 0)
                {
                    Rewards.Add(ReceivePrize.Reward[i]);
                }
            }
        }

        public EUISell ConsumeID
        {
            // Valid only while ID is below the length of GConst.DAILYEVENT_CONSUME_ID.
            get { return GConst.DAILYEVENT_CONSUME_ID[ID]; }
        }

        public uint ActiveLimit
        {
            // Points needed for this chest, compared with ActiveAmount in CheckRedDot.
            get { return ActPrize.Value; }
        }

        public byte VIPLevel
        {
            get { return 7; }
        }

        public uint Price
        {
            // Reads the shared price array, so its value follows the last successful price query.
            get { return Singleton<DailyEventSys>.Inst.ConsumePrice[ID]; }
        }

        public bool isOpen
        {
            // Read from the player's flags on every access and never cached.
            get
            {
                return Singleton<GPlayerData>.Inst.CheckFlagAy(ActPrize.PrizeFlag);
            }
        }

        public string Title
        {
            // The text ID is offset by the chest ID, e.g. ID 2 gives 110029.
            get { return GText.Get((uint)(110027 + ID)); }
        }

    }

    /// <summary>
    /// Read-only view over one sDayMission that derives timing, progress and completion from server
    /// time and the shared counter dictionaries.
    /// </summary>
    public class DailyEvent
    {
        public DailyEvent(sDayMission data)
        {
            this.Data = data;
            // Only random missions with an EventID load open periods and days. The rest keep
            // ActPeroid null and count as all-day.
            if (Data.Type == (byte)DailyEventType.RandomMission && data.EventID > 0)
            {
                sActTime temp = Singleton<GData>.Inst.GetFirstActTimeByID(Data.EventID);
                //策划这个配置表有问题,第一条必是有效的
                if (temp.Idx == 0)
                {
                    // Returning here leaves ActPeroid null, so the mission counts as all-day.
                    return;
                }
                ActPeroid = new List<sTimePeriod>();
                for (int i = 0; i < temp.OpenPeriod.Length; i++)
                {
                    sTimePeriod peroid = temp.OpenPeriod[i];
                    // Periods that are all zero are skipped. If none remain, ActPeroid is empty
                    // and the mission counts as all-day.
                    if (peroid.StartHour == 0 && peroid.StartMinute == 0 &&
                        peroid.EndHour == 0 && peroid.EndMinute == 0)
                    {
                        continue;
                    }
                    ActPeroid.Add(peroid);
                }
                // Normal repeat copies the first three OpenDay entries and Limit repeat gets a
                // fixed array. Any other repeat type keeps the three zeros from the initializer.
                if (temp.RepeatType == (byte)RepeatType.Normal)
                {
                    WeekDay = new byte[] { temp.OpenDay[0], temp.OpenDay[1], temp.OpenDay[2] };
                }
                else if (temp.RepeatType == (byte)RepeatType.Limit)
                {
                    WeekDay = new byte[] { 8, 0, 0 };
                }
            }
        }

        public ushort ID
        {
            get { return Data.ID; }
        }

        public byte DataType
        {
            get { return Data.Type; }
        }

        public ushort Sign//只有累计次数的活动有Sign
        {
            get { return Data.Sign; }
        }

        public string Name
        {
            get { return GText.Get(Data.Name); }
        }

        public string Content
        {
            get { return GText.Get(Data.Instruction); }
        }

        public byte ActiveReward
        {
            get { return Data.ActiveReward; }
        }

        public Sprite Picture
        {
            get
            {
                string prefix = GText.Get(Data.PicturePrefix);
                string path = string.Format(prefix, Data.PictureID);
                return MonoSingleton<UGUIManager>.Inst.GetSprite(path);
            }
        }

        public byte VIPLimit
        {
            get { return Data.VipLimit; }
        }

        public ushort LevelLimit
        {
            get { return Data.LevelLimit; }
        }

        public bool isTimes
        {
            // Only times missions take part in the counter requests built by GetEventSign.
            get { return (byte)Data.ConditionType == (byte)ConditionType.Times; }
        }

        private sDayMission Data;
        private List<sTimePeriod> ActPeroid;
        private byte[] WeekDay = new byte[3];

        #region ServerData
        public DailyEventType Type
        {
            get
            {
                switch (Data.Type)
                {
                    case (byte)DailyEventType.DailyMission:
                        return DailyEventType.DailyMission;
                    case (byte)DailyEventType.RandomMission:
                        return DailyEventType.RandomMission;
                    case (byte)DailyEventType.RandomDungeon:
                        return DailyEventType.RandomDungeon;
                    default:
                        return DailyEventType.DailyMission;
                }
            }
        }

        public bool isAllDay
        {
            get
            {
                // Daily missions count as all-day whatever their periods. Other missions count as
                // all-day when they have no usable period.
                if (Type == DailyEventType.DailyMission)
                    return true;
                if (ActPeroid == null)
                    return true;
                return ActPeroid.Count == 0;
            }
        }

        public bool OnTime
        {
            get
            {
                // The check includes both ends, and both times are built on today's date. Example:
                // for 10:00 to 11:00, 11:00:00 is on time but 11:00:30 is not.
                if (isAllDay)
                    return true;
                DateTime now = Singleton<GData>.Inst.ServerDateTime;
                sTimePeriod period = OpenTime;
                DateTime Start = new DateTime(now.Year, now.Month, now.Day, period.StartHour, period.StartMinute, 0);
                DateTime End = new DateTime(now.Year, now.Month, now.Day, period.EndHour, period.EndMinute, 0);
                if (DateTime.Compare(now, Start) >= 0 && DateTime.Compare(now, End) <= 0)
                {
                    return true;
                }
                return false;
            }
        }

        public sTimePeriod OpenTime
        {
            get
            {
                // All-day missions return a default period with zero hours and minutes.
                if (isAllDay)
                {
                    return new sTimePeriod();
                }

                // Once every period has ended, the first one is returned.
                if (isOver)
                {
                    return ActPeroid[0];
                }

                DateTime now = Singleton<GData>.Inst.ServerDateTime;
                //把已经开过的时间点删掉，剩下的选一个最先开的时间点,没开过的就返回第一条，全开过的返回第一条
                int index = -1;
                // Returns the period open right now. Otherwise it returns the not-yet-ended period
                // with the nearest start.
                for (int i = 0; i < ActPeroid.Count; i++)
                {
                    sTimePeriod period = ActPeroid[i];
                    DateTime Start = new DateTime(now.Year, now.Month, now.Day, period.StartHour, period.StartMinute, 0);
                    DateTime End = new DateTime(now.Year, now.Month, now.Day, period.EndHour, period.EndMinute, 0);
                    if (DateTime.Compare(now, Start) >= 0 && DateTime.Compare(now, End) <= 0)
                    {
                        return period;
                    }
                    // Periods that have already ended are never chosen.
                    if (DateTime.Compare(now, End) > 0)
                    {
                        continue;
                    }

                    if (index == -1)
                    {
                        index = i;
                    }
                    else//找最早的开始时间
                    {
                        DateTime Temp = new DateTime(now.Year, now.Month, now.Day, ActPeroid[index].StartHour, ActPeroid[index].StartMinute, 0);
                        // The nearest start wins, and a tie keeps the earlier list entry. Example:
                        // at 09:00, with periods at 12:00 and 10:30, 10:30 is chosen.
                        if (Start.Subtract(now).TotalMinutes < Temp.Subtract(now).TotalMinutes)
                        {
                            index = i;
                        }
                    }
                }

                if (index == -1)
                    return ActPeroid[0];
                return ActPeroid[index];
            }
        }

        public byte[] OpenDay
        {
            get { return WeekDay; }
        }

        public uint FormType
        {
            // For times missions, Conditions[0] is the counter family from Form and Conditions[1]
            // is the counter index, as GetEventSign reads them.
            get { return Data.Conditions[0]; }
        }

        public uint FormID
        {
            get { return Data.Conditions[1]; }
        }

        private enum RepeatType : byte
        {
            None = 0,
            Normal = 1,
            Limit = 2,
        }

        private enum ConditionType : byte
        {
            StaticSign = 1,
            DynamicSign,
            Friend,
            NPC,
            Item,
            Level,
            Brotherhood,
            Guild,
            GuildLevel,
            ArenaLevel,
            Coin,
            FormationLevel,
            SpecialGift,
            Stage,
            Achievement,
            Times,

            DungeonCount = 27,
        }

        public uint MaxTime
        {
            get
            {
                // Target count for progress. Unlisted condition types give 0, so with NowTime also
                // 0 they count as complete.
                switch ((ConditionType)Data.ConditionType)
                {
                    case ConditionType.StaticSign:
                        return 1;
                    case ConditionType.DynamicSign:
                        return Data.Conditions[1];
                    case ConditionType.Times:
                        // Word and dword counters report 0 or 1 against the threshold in
                        // Conditions[2], so their target is 1. Byte counters use Conditions[2] as
                        // the target.
                        if (Data.Conditions[0] > 1)
                            return 1;
                        return Data.Conditions[2];
                    case ConditionType.DungeonCount:
                        return Data.Conditions[2];
                    default:
                        return 0;
                }
            }
        }

        public uint NowTime
        {
            get
            {
                switch ((ConditionType)Data.ConditionType)
                {
                    case ConditionType.StaticSign:
                        // A flag condition gives 1 when the flag is set and 0 otherwise, against a
                        // target of 1.
                        return Convert.ToUInt32(Singleton<GPlayerData>.Inst.CheckFlagAy((ushort)Data.Conditions[0]));
                    case ConditionType.DynamicSign:
                        return Singleton<GPlayerData>.Inst.GetDynamicFlag((ushort)Data.Conditions[0]).Status;
                    case ConditionType.Times:
                        byte ID = (byte)(Data.Conditions[1]);
                        uint Value = Data.Conditions[2];
                        if (Data.Conditions[0] == (byte)DailyEventSys.Form.Byte)
                        {
                            // Byte progress is clamped to MaxTime, e.g. a counter of 12 with
                            // target 10 reports 10. A counter not yet fetched reports 0.
                            if (Singleton<DailyEventSys>.Inst.ByteDictionary.ContainsKey(ID))
                            {
                                uint temp = Singleton<DailyEventSys>.Inst.ByteDictionary[ID];
                                if (temp > MaxTime)
                                {
                                    return MaxTime;
                                }
                                return temp;
                            }
                            else
                            {
                                return 0;
                            }
                        }
                        else if (Data.Conditions[0] == (byte)DailyEventSys.Form.Word)
                        {
                            if (Singleton<DailyEventSys>.Inst.WordDictionary.ContainsKey(ID))
                            {
                                uint temp = Singleton<DailyEventSys>.Inst.WordDictionary[ID];
                                // Word and dword progress is 1 once the counter reaches
                                // Conditions[2]. Example: counter 7 with threshold 5 gives 1,
                                // which meets MaxTime 1.
                                if (temp >= Value)
                                {
                                    return 1;
                                }
                                return 0;
                            }
                            else
                            {
                                return 0;
                            }
                        }
                        else if (Data.Conditions[0] == (byte)DailyEventSys.Form.Dword)
                        {
                            if (Singleton<DailyEventSys>.Inst.DwordDictionary.ContainsKey(ID))
                            {
                                uint temp = Singleton<DailyEventSys>.Inst.DwordDictionary[ID];
                                if (temp >= Value)
                                {
                                    return 1;
                                }
                                return 0;
                            }
                            else
                            {
                                return 0;
                            }
                        }
                        return 0;
                    case ConditionType.DungeonCount:
                        // Today's run count for the dungeon given by Conditions[0].
                        return MonoSingleton<DungeonSys>.Inst.GetDungeonTodayTime(Data.Conditions[0]);
                    default:
                        return 0;
                }
            }
        }

        public bool isComplete
        {
            get
            {
                // A set Sign flag marks the mission complete whatever its progress.
                if (Singleton<GPlayerData>.Inst.CheckFlagAy(Data.Sign))
                    return true;
                return NowTime >= MaxTime;
            }
        }

        public bool isOver
        {
            get
            {
                // All-day missions are never over. Otherwise the mission is over only when the
                // current time is past the end of every period today.
                if (isAllDay)
                    return false;
                DateTime now = Singleton<GData>.Inst.ServerDateTime;
                for (int i = 0; i < ActPeroid.Count; i++)
                {
                    sTimePeriod temp = ActPeroid[i];
                    DateTime Temp = new DateTime(now.Year, now.Month, now.Day, temp.EndHour, temp.EndMinute, 0);
                    if (DateTime.Compare(now, Temp) <= 0)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public byte Movement
        {
            get { return Data.Movement; }
        }

        public ushort MovementID
        {
            get { return Data.MovementID; }
        }

        public byte Parameter
        {
            get { return Data.Parameter; }
        }
        public enum DailyEventType : byte
        {
            DailyMission = 1,
            RandomMission,
            RandomDungeon,
        }
        #endregion
    }
    /// <summary>
    /// Counter family stored in Conditions[0] of times missions, choosing which dictionary is read
    /// and which query is sent.
    /// </summary>
    public enum Form : uint
    {
        Byte = 1,
        Word = 2,
        Dword = 3,
    }
}
