/*
 * Keeps the state of a leaderboard screen. It builds a list of board definitions from GData and
 * flattens it into mTitleList, a list of collapsible root and sub entries that the title scroll
 * reads by index. It also sends requests for the player's own entry and for pages of ranked
 * players. InitLeadboard calls SetLeaderTitle, which starts PreSelect; PreSelect expands the first
 * root and then clicks its first sub, and that click runs SubClick, SetCurrentLeader and the two
 * send methods. Replies arrive through SetSelfLeaderData, SetSpecialPlayer and
 * AddLeaderPlayerList, which store the records and broadcast them through NotifyManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;
using DG.Tweening;

public partial class LeaderboardSys : Singleton<LeaderboardSys>
{
    /// <summary>
    /// Cached on first read of LeaderboardUI; the getter looks it up again while it is null.
    /// </summary>
    UI106_Leaderboard mLeaderboardUI;

    /// <summary>
    /// Boards offered on the current screen; InitLeadboard replaces it with the filtered selection.
    /// </summary>
    List<sLeaderType> mLeaderList = new List<sLeaderType>();
    /// <summary>
    /// Flat list whose positions match the scroll units: each Root entry is directly followed by
    /// its Sub entries while it is expanded.
    /// </summary>
    List<sLeaderTitle> mTitleList = new List<sLeaderTitle>();
    List<sStepPrize> mPrizeList = new List<sStepPrize>();
    List<sLeaderPlayer> mPlayerList = new List<sLeaderPlayer>();

    sLeaderType mCurrentLeader = new sLeaderType();
    sLeaderPlayer mSelfPlayer = new sLeaderPlayer();

    sLeaderPlayer mSpecialPlayer = new sLeaderPlayer();
    public sLeaderPlayer SelfPlayer { get { return mSelfPlayer; } }
    public sLeaderPlayer SpecialPlayer { get { return mSpecialPlayer; } }
    public sLeaderType CurrentLeader { get { return mCurrentLeader; } }
    public UI106_Leaderboard LeaderboardUI
    {
        get
        {
            if (mLeaderboardUI == null)
                mLeaderboardUI = MonoSingleton<UGUIManager>.Inst.GetUIComponent((ushort)EUINum.Leaderboard) as UI106_Leaderboard;
            return mLeaderboardUI;
        }
    }
    /// <summary>
    /// Becomes true once the title list has been built; while it is true, InitLeadboard(ids) only
    /// asks again for the current board from rank 1. Clear resets it so the next open rebuilds
    /// everything.
    /// </summary>
    bool mIsBackData = false;
    
    /// <summary>
    /// Set false by SendGetSelfData and true again when SetSelfLeaderData stores the reply, so
    /// callers can tell whether the self entry is current.
    /// </summary>
    public bool IsReFreshSelf = false;

    
    /// <summary>
    /// Stored in ids[0] by OpenLeaderBoardUI and read back by InitLeadboard.
    /// </summary>
    public enum EBoardKind : byte
    {
        All = 0,
        Assign,
        Group,
    }

    public enum ELeaderPlayerKind : byte
    {
        Self = 0,
        Special,
        Add,
    }

    /// <summary>
    /// ids[0] selects an EBoardKind and the remaining entries are its values. For example, {1, 5,
    /// 7} shows boards 5 and 7, {2, 3} shows every board whose Type is 3, and {0} shows only boards
    /// flagged IsComon.
    /// </summary>
    public void InitLeadboard(int[] ids)
    {
        if (mIsBackData)
        {
            SendGetLeaderPlayer(mCurrentLeader.Kind, mCurrentLeader.SubKind, 1);
        }
        else
        {
            mIsBackData = true;
            List<sLeaderType> list = new List<sLeaderType>();

            // ids needs at least one element; OpenLeaderBoardUI always creates one.
            switch (ids[0])
            {
                case (int)EBoardKind.All:
                    mLeaderList = Singleton<GData>.Inst.GetLeaderList();
                    for (int i = 0; i < mLeaderList.Count; i++)
                    {
                        if (mLeaderList[i].IsComon)
                            list.Add(mLeaderList[i]);
                    }
                    break;
                case (int)EBoardKind.Assign:
                    for (int i = 1; i < ids.Length; i++)
                        list.Add(Singleton<GData>.Inst.GetLeaderData((ushort)ids[i]));
                    break;
                case (int)EBoardKind.Group:
                    mLeaderList = Singleton<GData>.Inst.GetLeaderList();
                    // The outer loop follows ids, so boards are grouped in the order their types
                    // were passed.
                    for (int i = 1; i < ids.Length; i++)
                        for (int i2 = 0; i2 < mLeaderList.Count; i2++)
                        {
                            if (ids[i] == mLeaderList[i2].Type)
                                list.Add(mLeaderList[i2]);
                        }
                    break;
                default:
                    // An unknown kind shows every board with no filtering.
                    list = Singleton<GData>.Inst.GetLeaderList();
                    break;
            }
            mLeaderList = list;
            SetLeaderTitle();
        }
    }

    // 戰力任務連結回去
    public void InitLeadboard()
    {
        // This overload ignores mIsBackData and any filter, and always rebuilds the titles from
        // every board.
        mLeaderList = Singleton<GData>.Inst.GetLeaderList();
        SetLeaderTitle();
    }

    /// <summary>
    /// isOpen is the root's current expanded state, so a click toggles it. Clicks are ignored while
    /// the scroll is locked, which keeps mTitleList and the scroll units from getting out of step.
    /// </summary>
    public void RootClick(GameObject go, ushort type, bool isOpen)
    {
        if (LeaderboardUI.TitleScroll.IsLock)
            return;

        int idx = mTitleList.FindIndex(x => x.TitleKind == ELeaderTitleKind.Root && x.Value1 == type);

        if (idx == -1)
            return;

        int cnt = 0;
        sLeaderTitle title = new sLeaderTitle();
        title = mTitleList[idx];
        // On a Root entry Value2 records whether it is expanded.
        title.Value2 = isOpen ? false : true;
        mTitleList[idx] = title;

        if (!isOpen)
        {
            // The loop walks backwards and always inserts at idx + 1, so the subs end up in
            // mLeaderList order. For boards A and B of this type, B is inserted first and then A
            // goes in front of it, giving A, B.
            for (int i = mLeaderList.Count - 1; i >= 0; i--)
            {
                if (mLeaderList[i].Type == type)
                {
                    title.TitleKind = ELeaderTitleKind.Sub;
                    title.Value1 = mLeaderList[i].ID;
                    // On a Sub entry Value2 records whether it is the selected board, and Value1
                    // holds the board ID.
                    title.Value2 = mCurrentLeader.ID == mLeaderList[i].ID ? true : false;
                    title.Name = GText.Get(mLeaderList[i].NameNo);
                    title.Click = SubClick;
                    mTitleList.Insert(idx + 1, title);
                    cnt += 1;
                }
            }
            // The scroll is told how many units to add after go, which must match the number of
            // entries inserted.
            LeaderboardUI.TitleScroll.InsertUnit(go, cnt);
        }
        else
        {
            // Removes the run of Sub entries that follows the root and stops at the next Root. The
            // i-- step keeps the index in place after RemoveAt shifts the list.
            for (int i = idx + 1; i < mTitleList.Count; i++)
            {
                if (mTitleList[i].TitleKind == ELeaderTitleKind.Sub)
                {
                    mTitleList.RemoveAt(i);
                    i--;
                    cnt += 1;
                }
                else
                    break;
            }
            LeaderboardUI.TitleScroll.RemoveUnit(go, cnt);
        }
    }

    /// <summary>
    /// Clicking the board that is already selected does nothing. Otherwise every Sub entry is
    /// re-marked so that only the one with this id is selected.
    /// </summary>
    public void SubClick(GameObject go, ushort id, bool isSelect)
    {
        if (isSelect)
            return;

        if (LeaderboardUI.TitleScroll.IsLock)
            return;


        sLeaderTitle title = new sLeaderTitle();
        for (int i = 0; i < mTitleList.Count; i++)
        {
            if (mTitleList[i].TitleKind == ELeaderTitleKind.Sub)
            {
                title = mTitleList[i];
                if (mTitleList[i].Value1 == id)
                    title.Value2 = true;
                else
                    title.Value2 = false;

                mTitleList[i] = title;
            }
        }

        // SetCurrentLeader has to run first, because the self-data request reads Kind and SubKind
        // from the new mCurrentLeader.
        SetCurrentLeader(id);
        SendGetSelfData(mCurrentLeader.Kind, mCurrentLeader.SubKind);
        LeaderboardUI.TitleScroll.RefreshData();
        LeaderboardUI.PrizeBtn.gameObject.SetActive(mCurrentLeader.HasPrize);
        // A PrompNo of 0 means the board has no prompt text.
        if (mCurrentLeader.PrompNo == 0)
        {
            LeaderboardUI.PromptObj.SetActive(false);
        }
        else
        {
            LeaderboardUI.PromptStr.text = GText.Get(mCurrentLeader.PrompNo);
            LeaderboardUI.PromptObj.SetActive(true);
        }
    }

    /// <summary>
    /// Adds one collapsed Root entry per distinct board Type, in order of first appearance. If no
    /// title string is found, the label falls back to "Root " followed by the type.
    /// </summary>
    public void SetLeaderTitle()
    {
        mTitleList.Clear();

        sLeaderTitle title = new sLeaderTitle();
        for (int i = 0; i < mLeaderList.Count; i++)
        {
            int id = mTitleList.FindIndex(x => x.TitleKind == ELeaderTitleKind.Root && x.Value1 == mLeaderList[i].Type);
            if (id == -1)
            {
                title.TitleKind = ELeaderTitleKind.Root;
                title.Value1 = mLeaderList[i].Type;
                title.Value2 = false;

                string str = Singleton<GData>.Inst.GetBstring(EBstringKind.LeaderTitleRoot, mLeaderList[i].Type);

                if (string.IsNullOrEmpty(str))
                    str = "Root " + mLeaderList[i].Type;

                title.Name = str;
                title.Click = RootClick;
                mTitleList.Add(title);
            }
        }
        LeaderboardUI.ShowLeaderTitle();

        // Selection is deferred to a coroutine because the scroll units are not yet present on
        // this frame.
        CoroutineMgr.StartCoroutineEx(PreSelect());
    }

    /// <summary>
    /// An out-of-range index returns a default sLeaderTitle instead of throwing.
    /// </summary>
    public sLeaderTitle GetLeaderTitle(int idx)
    {
        if (idx >= 0 && idx < mTitleList.Count)
            return mTitleList[idx];

        return new sLeaderTitle();
    }

    public void SetCurrentLeader(ushort id, ushort start = 1)
    {
        // The cached player list is dropped and the UI redrawn only when the board actually
        // changes. The request for the first page from rank 1 is sent in either case.
        if (mCurrentLeader.ID != id)
        {
            mCurrentLeader = Singleton<GData>.Inst.GetLeaderData(id);
            mPlayerList.Clear();
            ReflashLeaderboard();
        }
        SendGetLeaderPlayer(mCurrentLeader.Kind, mCurrentLeader.SubKind, 1);
    }

    /// <summary>
    /// Score1 takes the points from the server. Name, level and WarriorID come from the player's
    /// faction for guild boards, and from the player's own data otherwise.
    /// </summary>
    public void SetSelfLeaderData(ushort rank, uint points)
    {
        mSelfPlayer.Rank = rank;
        mSelfPlayer.Score1 = points;

        if (mCurrentLeader.IsGuild)
        {
            mSelfPlayer.Name = Singleton<FactionSys>.Inst.MyFaction.Name;
            mSelfPlayer.Lv = Singleton<FactionSys>.Inst.MyFaction.Level.ToUshort();
            mSelfPlayer.WarriorID = Singleton<FactionSys>.Inst.MyFaction.Camp;
        }
        else
        {
            mSelfPlayer.Score2 = Singleton<GPlayerData>.Inst.GetTotalBattlePoint();
            mSelfPlayer.Name = Singleton<GPlayerData>.Inst.Name;
            mSelfPlayer.Lv = Singleton<GPlayerData>.Inst.Lv;
            mSelfPlayer.ManID = Singleton<GPlayerData>.Inst.ManID;
            mSelfPlayer.WarriorID = Singleton<GData>.Inst.GetWarriorData(Singleton<GPlayerData>.Inst.GetWarrior(0).ID).ID;
            mSelfPlayer.EvoLv = 0;
        }

        IsReFreshSelf = true;

        NotifyMan(mSelfPlayer, ELeaderPlayerKind.Self);
    }

    public void SetSpecialPlayer(sLeaderPlayer player)
    {
        // Listeners are notified before mSpecialPlayer is replaced.
        NotifyMan(player, ELeaderPlayerKind.Special);
        mSpecialPlayer = player;
    }

    /// <summary>
    /// Records are keyed by Rank: a record with a rank already held replaces that entry, and any
    /// other record is appended in arrival order.
    /// </summary>
    public void AddLeaderPlayerList(sLeaderPlayer player)
    {
        NotifyMan(player, ELeaderPlayerKind.Add);

        for (int i = 0; i < mPlayerList.Count; i++)
        {
            if (mPlayerList[i].Rank == player.Rank)
            {
                mPlayerList[i] = player;
                return;
            }
        }
        mPlayerList.Add(player);
    }

    void NotifyMan(sLeaderPlayer player, ELeaderPlayerKind kind)
    {
        sLeaderMan ld = new sLeaderMan();
        ld.Player = player;
        ld.Kind = kind;
        Singleton<NotifyManager>.Inst.Notify(ld);
    }

    public sLeaderPlayer GetLeaderPlayer(int index)
    {
        if (index >= 0 && index < mPlayerList.Count)
            return mPlayerList[index];

        return new sLeaderPlayer();
    }


    /// <summary>
    /// Waits 0.1 s so the scroll can create its units, then clicks the unit at index 0 to expand
    /// the first root. It then waits until the scroll unlocks and clicks the unit of the first Sub
    /// entry, which selects that board and sends its requests.
    /// </summary>
    IEnumerator PreSelect()
    {
        if (mTitleList.Count == 0)
            yield break;

        yield return new WaitForSeconds(0.1f);

        LeaderTitleUnit[] titles = LeaderboardUI.TitleScroll.GetComponentsInChildren<LeaderTitleUnit>();
        if (titles == null || titles.Length == 0)
            yield break;

        for (int i = 0; i < titles.Length; i++)
        {
            if (titles[i].Unit.activeSelf && titles[i].Index == 0)
            {
                mTitleList[0].Click(titles[i].Unit, mTitleList[0].Value1, mTitleList[0].Value2);
                break;
            }
        }

        yield return CoroutineUtil.WaitBool(() => !LeaderboardUI.TitleScroll.IsLock);

        titles = LeaderboardUI.TitleScroll.GetComponentsInChildren<LeaderTitleUnit>();

        sLeaderTitle first = new sLeaderTitle();
        for (int i = 0; i < mTitleList.Count; i++)
        {
            if (mTitleList[i].TitleKind == ELeaderTitleKind.Sub)
            {
                first = mTitleList[i];
                break;
            }
        }

        if (first.TitleKind == ELeaderTitleKind.Sub)
        {
            for (int i = 0; i < titles.Length; i++)
            {
                // The unit to click is the one whose Index equals the list position of the first
                // Sub entry.
                if (titles[i].Unit.activeSelf && titles[i].Index == mTitleList.FindIndex(x => x.Value1 == first.Value1))
                {
                    first.Click(titles[i].Unit, first.Value1, first.Value2);
                    break;
                }
            }
        }

    }

    public int GetTitleNum()
    {
        return mTitleList.Count;
    }

    public int GetLeaderUnitNum()
    {
        return mPlayerList.Count;
    }

    /// <summary>
    /// A rank below 1 means unranked and is shown as text 21132 instead of a number.
    /// </summary>
    public string GetRankString(int rank)
    {
        if (rank < 1)
            return GText.Get(21132);

        return rank.ToString();
    }

    public void ReflashLeaderboard()
    {
        // Redraws only while the leaderboard page is visible; otherwise the stored data waits for
        // the next display.
        if (LeaderboardUI == null || !MonoSingleton<UGUIManager>.Inst.IsUIVisible((ushort)EUINum.Leaderboard))
            return;

        LeaderboardUI.ShowLeaderPlayer();
        LeaderboardUI.ShowSpecial();
    }

    /// <summary>
    /// Self and special player records are kept; everything else is reset so the next InitLeadboard
    /// rebuilds the titles.
    /// </summary>
    public void Clear()
    {
        mIsBackData = false;
        mCurrentLeader.Clear();
        mTitleList.Clear();
        mPrizeList.Clear();
        mPlayerList.Clear();
    }

    /// <summary>
    /// Builds the ids array that InitLeadboard reads. For example, (Group, 3) becomes {2, 3}, and a
    /// null valueAy gives {kind}.
    /// </summary>
    public void OpenLeaderBoardUI(EBoardKind kind, params int[] valueAy)
    {
        int[] ids;

        if (valueAy != null)
            ids = new int[valueAy.Length + 1];
        else
            ids = new int[1];

        ids[0] = (byte)kind;
        for (int i = 1; i < ids.Length; i++)
        {
            ids[i] = valueAy[i - 1];
        }
        MonoSingleton<UGUIManager>.Inst.NextPage((ushort)EUINum.Leaderboard, ids);
    }

    //RecvSelfData
    public void SendGetSelfData(byte kind, ushort subKind)
    {
        // Cleared before sending so that readers see stale self data until SetSelfLeaderData runs.
        IsReFreshSelf = false;

        TPacket.PushByte(kind);
        TPacket.PushWord(subKind);

        GSocket.SendMsg(15, 101, true);
    }

    // RecvLeaderboardUserList
    public void SendGetLeaderPlayer(byte kind, ushort subKind, ushort start)
    {
        // The push order (kind, subKind, start) sets the packet layout for message 15/102.
        TPacket.PushByte(kind);
        TPacket.PushWord(subKind);
        TPacket.PushWord(start);

        GSocket.SendMsg(15, 102, true);
    }
}
