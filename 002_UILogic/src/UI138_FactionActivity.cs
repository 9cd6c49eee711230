/*
 * Runs a faction activity window that shows one of six pages, picked by the first value handed to
 * OnShow: a member list with a send button, punch-in counts, salary, celebrity rankings, donations
 * or fight sign-up. OnShow looks up the activity's data and prize table, fills the fixed texts and
 * asks for fresh data. The answers arrive later through the public callbacks, which fill the
 * counts, button sprites and row data. Both scroll lists pull their rows from
 * SetActivityOnlineMembersData and SetActivityConditionData. Those two read mUIKind, actprize,
 * MembersCount and actprizeNum, so each of these must be set before a list is expanded or
 * refreshed.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class UI138_FactionActivity : BaseUGUI {
    /// <summary>
    /// Page kind taken from pageAy[0] in OnShow; Fight, FactionPunchIn, Salaries and Celebrity
    /// share the welfare group, and None leaves every group hidden.
    /// </summary>
    private enum UIKind {
        None,
        FactionBox,
        FactionPunchIn,
        Salaries,
        Celebrity,
        Donate,
        Fight,
    }

    //工会界面展示
    [SerializeField] private Text mTitle;

    /// <summary>
    /// Widgets of the member-list page: the scroll list plus two texts, one for the box tier
    /// reached by the faction's summed last-week contribution and one for the boxes the faction
    /// holds.
    /// </summary>
    [Serializable]
    private struct FactionBoxInfo {
        public GameObject GroupSelf;
        public InfiniteScrollSys mScrollSys;
        public Text AddRewardBox;
        public Text HasRewardBox;
    }

    [SerializeField] private FactionBoxInfo mFactionBoxInfo;

    [Serializable]
    private struct ColumnInfo {
        public GameObject ColumnSelf;
        public Text Name;
        public Text Num;
    }

    /// <summary>
    /// Each of the three buttons lines up by index with one entry of DAILYEVENT_CONSUME_ID and one
    /// of the first three prize tiers.
    /// </summary>
    [Serializable]
    private struct DonateInfo {
        public GameObject GroupSelf;
        [myatt(3)] public Button[] mBtn;
        [myatt(3)] public Text[] mShowInfo;
        [myatt(3)] public Text[] mBtnText;
        public Text Personal;
        public Text Corps;
        public Text Number;
    }

    [SerializeField]
    private DonateInfo mDonateInfo;


    [Serializable]
    private struct WelfareInfo {
        public GameObject GroupSelf;
        public Text mActExplain;
        /// <summary>
        /// Entries 0 and 1 are the two number columns, and every welfare page writes both of them.
        /// </summary>
        [myatt(2)] public ColumnInfo[] mColumnInfoAy;
        public Button mBtn;
        public Text mBtnText;
        public Text RewardTitle;
        public InfiniteScrollSys mScrollSys;
    }

    [SerializeField]
    private WelfareInfo mWelfareInfo;

    /// <summary>
    /// Idx records the row's position in Celebritylist, so SendCelebrityInfo can write the player
    /// name back into the same row.
    /// </summary>
    public struct CelebrityInfo {
        public byte Idx;
        public GuilCelebrity mGuilCelebrity;
        public String Title;
        public String PlayerName;
    }

    private UIKind mUIKind = UIKind.FactionBox;

    private ushort ActID;
    private sActData actdata;
    private sActPrize actprize;
    /// <summary>
    /// Member list row count, copied from FactionSys in ServerUpdateUI.
    /// </summary>
    public int MembersCount = 0;
    /// <summary>
    /// Welfare list row count; SendWelfareInfoBtn does nothing while it is zero.
    /// </summary>
    public int actprizeNum = 0;
    /// <summary>
    /// Player flag checked with CheckFlagAy; when it is set the reward counts as taken and the
    /// button gets the "but04" sprite instead of "but02".
    /// </summary>
    private ushort mNowPrizeFlag;
    private ushort AddRewardBoxNum;
    private uint GetSalaries;

    /// <summary>
    /// Last sign-up state reported to FightSignUp; while it is true the fight button sends nothing.
    /// </summary>
    private bool SignUpSuccess;
    /// <summary>
    /// Marks that the fight button, not the opening of the page, asked for the sign-up state, so
    /// FightSignUp knows to follow up with the sign-up request.
    /// </summary>
    private bool SendBtn;
    /// <summary>
    /// Donations left, set by GetRoleCount; it stays zero until that reply arrives, which keeps
    /// SendDonateBtn inactive.
    /// </summary>
    private int DonateConut = 0;
    private static EUISell[] DAILYEVENT_CONSUME_ID = new EUISell[3]{ EUISell.DonateMoney1, EUISell.DonateMoney2, EUISell.DonateMoney3 };

    private List<CelebrityInfo> Celebritylist = new List<CelebrityInfo>();
    /// <summary>
    /// Maps a prize tier's Value, cut to 16 bits, to its title format text; the first entry per key
    /// is kept, and the map is never cleared between openings.
    /// </summary>
    private Dictionary<uint, String> RankingInfoDic = new Dictionary<uint, string>();
    /// <summary>
    /// Fills the member row at index count from FactionSys; count is checked only against
    /// MembersCount, so it is expected to be in range.
    /// </summary>
    public void SetActivityOnlineMembersData(int count, ref ActivityOnlineMembersUnit.SOnlineMembersUnit unit) {
        if (count > MembersCount) {
            return;
        }

        FactionMemberData mFactionMemberData = Singleton<FactionSys>.Inst.GetMemberData(count);
        unit.mID = mFactionMemberData.ID;
        unit.txtMemberName.text = mFactionMemberData.Name;
        unit.txtLevel.text = string.Format(GText.Get(20008), mFactionMemberData.Level);
        unit.txtJob.text = GFunction.GetJobStr(mFactionMemberData.Job);
        unit.txtRank.text = GFunction.GetGuildRankStr(mFactionMemberData.Rank);
        unit.DonateNum.text = mFactionMemberData.ContributionLastWeek.ToString();
        // The send button shows only for members whose GetAward is 0.
        bool flag = mFactionMemberData.GetAward == 0 ? true : false;
        unit.btnSend.gameObject.SetActive(flag);
        // Removing old listeners first means a reused row holds exactly one handler, bound to this
        // member's ID.
        unit.btnSend.onClick.RemoveAllListeners();
        unit.btnSend.onClick.AddListener(delegate { OnClicEvent(mFactionMemberData.ID); });
    }

    /// <summary>
    /// Sends one of the faction's boxes to member ManID; when the faction holds no boxes, a message
    /// is shown and nothing is sent.
    /// </summary>
    private void OnClicEvent(uint ManID) {
        if (Singleton<FactionSys>.Inst.MyFaction.ActBoxdNum <= 0) {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Visual, GText.Get(210392));
            return;
        }
        // The ID is pushed first and the buffer then copied to TempBuf, which is handed along with
        // ActID as the request payload.
        TPacket.PushDWord(ManID);
        TPacket.SendBufToTemp();
        Singleton<ActiveSys>.Inst.Send_TackActivePrize(ActID, TPacket.TempBuf);
    }

    /// <summary>
    /// Fills a welfare row. Prize-table pages show the tier's text and its first reward; Celebrity
    /// shows the cached title and name. Other kinds leave the row unchanged.
    /// </summary>
    public void SetActivityConditionData(int count, ref ActivityConditionUnit.SActivityConditionUnit unit) {
        if (count > actprizeNum) {
            return;
        }
        switch (mUIKind) {
            case UIKind.FactionPunchIn:
            case UIKind.Salaries:
            case UIKind.Fight:
                unit.mTitle.text = GText.Get(actprize.InfoAy[count].Explan);
                var prizedata = Singleton<GData>.Inst.GetPrize(actprize.InfoAy[count].PrizeID);
                // A prize ID that resolves to record ID 0 clears the info text and ends the row.
                if (prizedata.ID == 0) {
                    unit.mConditionInfo.text = String.Empty;
                    return;
                }
                var rewardinfo = ItemIconManager.GetRewardDataNoSort(prizedata.Reward);
                // With no reward entries the info text keeps whatever the reused row held before.
                if (rewardinfo.Length > 0) {
                    unit.mConditionInfo.text = string.Format(GText.Get(21249),
                        GColor.FormatStringColor(GColor.GetColorLv(rewardinfo[0].ColorLv), rewardinfo[0].Name),
                        rewardinfo[0].Num);
                }
                break;
            case UIKind.Celebrity:

                // CheckIndex guards against rows asked for before Celebritylist is filled or after
                // it shrinks.
                if (GUtil.CheckIndex(Celebritylist, count)) {
                    unit.mTitle.text = Celebritylist[count].Title;
                    unit.mConditionInfo.text = Celebritylist[count].PlayerName;
                }
                break;
        }
    }

    public void CloseUI() {
        MonoSingleton<UGUIManager>.Inst.ReturnToMainUI();
    }
    /// <summary>
    /// Claim button of the welfare page. b starts as "already taken" from the player flag, and the
    /// page kind can override it or send its own request.
    /// </summary>
    public void SendWelfareInfoBtn() {
        if (actprizeNum == 0) {
            return;
        }

        bool b = Singleton<GPlayerData>.Inst.CheckFlagAy(mNowPrizeFlag);
        switch (mUIKind) {
            case UIKind.Salaries:
                // A salary of zero is treated as already taken, so nothing is sent.
                b = GetSalaries > 0 ? b : true;
                break;
            case UIKind.Fight:
                if (SignUpSuccess) {
                    return;
                }
                // The fight button only re-asks for the sign-up state; the actual sign-up is sent
                // from FightSignUp once SendBtn is seen set.
                SendBtn = true;
                GSocket.SendMsg(15, 27, true, null);
                return;
        }
        if (b) {
            return;
        }
        // Only reached when the reward is not yet taken; for FactionPunchIn and Celebrity that
        // depends on the flag alone.
        Singleton<ActiveSys>.Inst.Send_TackActivePrize(ActID);
    }

    /// <summary>
    /// Idx selects the donation tier (0 to 2); nothing is sent once DonateConut reaches zero.
    /// </summary>
    public void SendDonateBtn(int Idx) {
        if (DonateConut <= 0) {
            return;
        }
        Singleton<UIConsumeSys>.Inst.Send_UIConsume(DAILYEVENT_CONSUME_ID[Idx], Inquiry, 0);
    }
    /// <summary>
    /// On a successful donation the faction data is fetched again, so the counters shown are
    /// refreshed through ServerUpdateUI.
    /// </summary>
    private void Inquiry(bool success, EUISell id) {
        if (success) {
            Singleton<FactionSys>.Inst.ObtainFactionData(false);
        }
    }

    /// <summary>
    /// Refreshes the current page from newly arrived faction data; Fight has no case here.
    /// </summary>
    public void ServerUpdateUI() {
        switch (mUIKind) {
            case UIKind.FactionBox:
                // Sums every member's last-week contribution and keeps the PrizeFlag of the last
                // tier whose Value it reaches, skipping tiers with Value 0. For example, tiers of
                // 100, 300 and 600 with flags 1, 2 and 3 and a total of 350 give AddRewardBoxNum
                // 2.
                uint count = 0;
                for (int idx = 0; idx < Singleton<FactionSys>.Inst.MembersCount; idx++) {
                    FactionMemberData mFactionMemberData = Singleton<FactionSys>.Inst.GetMemberData(idx);
                    count += mFactionMemberData.ContributionLastWeek;
                }
                AddRewardBoxNum = 0;
                for (ushort idx = 0; idx < actprize.InfoAy.Length; idx++) {
                    if (actprize.InfoAy[idx].Value == 0) {
                        continue;
                    }
                    if (actprize.InfoAy[idx].Value <= count) {
                        AddRewardBoxNum = actprize.InfoAy[idx].PrizeFlag;
                    }
                }

                // MembersCount is updated before the list is expanded, because row filling checks
                // indices against it.
                MembersCount = Singleton<FactionSys>.Inst.MembersCount;
                mFactionBoxInfo.mScrollSys.CommonExpand(MembersCount);
                mFactionBoxInfo.mScrollSys.MoveToSomeOneForOneUnit(0);
                mFactionBoxInfo.mScrollSys.RefreshData();
                mFactionBoxInfo.AddRewardBox.text = string.Format(GText.Get(210347), AddRewardBoxNum);
                mFactionBoxInfo.HasRewardBox.text = string.Format(GText.Get(210348), Singleton<FactionSys>.Inst.MyFaction.ActBoxdNum);
                break;
            case UIKind.Donate:
                // The donation counters wait on the role count with key 38; GetRoleCount fills
                // them.
                Singleton<RoleCountSys>.Inst.Send_RoleCountInfo(38, GetRoleCount);
                break;

            case UIKind.FactionPunchIn:
            case UIKind.Salaries:
            case UIKind.Celebrity:
                SeverUpdateWelfareInfo();
                break;
        }
    }

    /// <summary>
    /// Sets the claim button from the prize flag, then fills the page-specific numbers.
    /// </summary>
    private void SeverUpdateWelfareInfo() {
        bool b = Singleton<GPlayerData>.Inst.CheckFlagAy(mNowPrizeFlag);
        mWelfareInfo.mBtn.image.sprite = b ? MonoSingleton<UGUIManager>.Inst.GetSprite("but04") : MonoSingleton<UGUIManager>.Inst.GetSprite("but02");

        switch (mUIKind) {
            case UIKind.FactionPunchIn:
                mWelfareInfo.mColumnInfoAy[0].Num.text = Singleton<FactionSys>.Inst.MyFaction.PunchCardYesterday.ToString();
                mWelfareInfo.mColumnInfoAy[1].Num.text = Singleton<FactionSys>.Inst.MyFaction.PunchCardToday.ToString();
                break;
            case UIKind.Salaries:
                // Counts every tier with a nonzero PrizeID as a row, and takes as salary the first
                // reward amount of the last such tier whose Value the player's last-week
                // contribution reaches. For example, tiers of 50 and 200 paying 10 and 40 with a
                // contribution of 120 give 2 rows and a salary of 10.
                uint ContributionLastWeek = Singleton<FactionSys>.Inst.GetMemberData(Singleton<GPlayerData>.Inst.ManID).ContributionLastWeek;
                actprizeNum = 0;
                GetSalaries = 0;
                for (ushort idx = 0; idx < actprize.InfoAy.Length; idx++) {
                    if (actprize.InfoAy[idx].PrizeID == 0) {
                        continue;
                    }
                    if (actprize.InfoAy[idx].Value <= ContributionLastWeek) {
                        sPrizeType prizeType = Singleton<GData>.Inst.GetPrize(actprize.InfoAy[idx].PrizeID);
                        GetSalaries = prizeType.Reward[0].Num;
                    }
                    ++actprizeNum;
                }
                // With no salary the button is redrawn as if the reward were taken.
                b = GetSalaries > 0 ? b : true;
                mWelfareInfo.mBtn.image.sprite = b ? MonoSingleton<UGUIManager>.Inst.GetSprite("but04") : MonoSingleton<UGUIManager>.Inst.GetSprite("but02");

                mWelfareInfo.mScrollSys.CommonExpand(actprizeNum);
                mWelfareInfo.mScrollSys.MoveToSomeOneForOneUnit(0);
                mWelfareInfo.mScrollSys.RefreshData();
                mWelfareInfo.mColumnInfoAy[0].Num.text = ContributionLastWeek.ToString();
                mWelfareInfo.mColumnInfoAy[1].Num.text = GetSalaries.ToString();
                break;
            case UIKind.Celebrity:
                // Uses the day's cached celebrity list when it is marked as already checked;
                // otherwise asks FactionActivitySys for it.
                if (Singleton<FactionActivitySys>.Inst.TodayCheckCelebrity) {
                    GetGuilCelebrityList(Singleton<FactionActivitySys>.Inst.GuilCelebrityList);
                }
                else {
                    Singleton<FactionActivitySys>.Inst.CheckCelebrity();
                }

                break;
        }
    }

    /// <summary>
    /// Builds the celebrity rows from templist; any other page ignores the call. With no entries
    /// the page is shown at once; otherwise the players' names are requested first.
    /// </summary>
    public void GetGuilCelebrityList(List<GuilCelebrity> templist) {
        if (mUIKind != UIKind.Celebrity) {
            return;
        }
        // Title formats are keyed by each tier's Value, so an entry's SubKind picks its title and
        // its Rank fills the format.
        for (ushort idx = 0; idx < actprize.InfoAy.Length; idx++) {
            if (actprize.InfoAy[idx].PrizeID == 0) {
                continue;
            }
            if (!RankingInfoDic.ContainsKey((uint)(ushort)actprize.InfoAy[idx].Value)) {
                RankingInfoDic.Add((uint)(ushort)actprize.InfoAy[idx].Value,
                    GText.Get(actprize.InfoAy[idx].Explan));
            }
        }
        Celebritylist.Clear();
        // Names start empty and are filled by SendCelebrityInfo in the same order as templist.
        for (byte i = 0; i < templist.Count; i++) {
            CelebrityInfo mCelebrityInfo;
            mCelebrityInfo = new CelebrityInfo();
            mCelebrityInfo.Idx = i;
            mCelebrityInfo.mGuilCelebrity = templist[i];
            if (RankingInfoDic.ContainsKey((uint)templist[i].SubKind)) {
                mCelebrityInfo.Title = string.Format(RankingInfoDic[(uint)templist[i].SubKind], templist[i].Rank);
            }
            else {
                mCelebrityInfo.Title = String.Empty;
            }
            mCelebrityInfo.PlayerName = String.Empty;
            Celebritylist.Add(mCelebrityInfo);
        }
        // An empty list makes actprizeNum 0, so the button is greyed, both columns read 0 and the
        // claim button does nothing.
        if (templist.Count <= 0) {
            actprizeNum = Celebritylist.Count;
            // The button is greyed when the reward is taken, there are no rows, or the faction's
            // ActRankdNum is 0.
            mWelfareInfo.mBtn.image.sprite = (
                Singleton<GPlayerData>.Inst.CheckFlagAy(mNowPrizeFlag) ||
                        actprizeNum <= 0 ||
                        Singleton<FactionSys>.Inst.MyFaction.ActRankdNum == 0)
                    ? MonoSingleton<UGUIManager>.Inst.GetSprite("but04")
                    : MonoSingleton<UGUIManager>.Inst.GetSprite("but02");

            mWelfareInfo.mScrollSys.CommonExpand(actprizeNum);
            mWelfareInfo.mScrollSys.MoveToSomeOneForOneUnit(0);
            mWelfareInfo.mScrollSys.RefreshData();
            mWelfareInfo.mColumnInfoAy[0].Num.text = actprizeNum.ToString();
            mWelfareInfo.mColumnInfoAy[1].Num.text =
                actprizeNum > 0
                    ? Singleton<FactionSys>.Inst.MyFaction.ActRankdNum.ToString()
                    : "0";
        }
        else {
            // Payload: byte 138, the entry count as one byte, then each player's ManID, in list
            // order.
            TPacket.PushByte((byte)138);
            TPacket.PushByte((byte)templist.Count);
            for (byte i = 0; i < templist.Count; i++) {
                TPacket.PushDWord(templist[i].ManID);
            }
            GSocket.SendMsg(1, 5, true, null);
        }
    }

    /// <summary>
    /// Writes the returned names into Celebritylist by position; infoAy must be no longer than
    /// Celebritylist, since each index reads Celebritylist[idx].
    /// </summary>
    public void SendCelebrityInfo(sSimpleInfo[] infoAy) {
        List<sSimpleInfo> infoList = new List<sSimpleInfo>(infoAy);
        for (int idx = 0; idx < infoList.Count; idx++) {
            // CelebrityInfo is a struct, so the edited copy has to be stored back into the list.
            CelebrityInfo mCelebrityInfo = Celebritylist[idx];
            int c = mCelebrityInfo.Idx;
            mCelebrityInfo.PlayerName = infoList[idx].Name;
            Celebritylist[c] = mCelebrityInfo;
        }
        actprizeNum = Celebritylist.Count;
        // Same button and column rules as the empty-list case in GetGuilCelebrityList, now with
        // the named rows.
        mWelfareInfo.mBtn.image.sprite = (
            Singleton<GPlayerData>.Inst.CheckFlagAy(mNowPrizeFlag) ||
                    actprizeNum <= 0 ||
                    Singleton<FactionSys>.Inst.MyFaction.ActRankdNum == 0)
                ? MonoSingleton<UGUIManager>.Inst.GetSprite("but04")
                : MonoSingleton<UGUIManager>.Inst.GetSprite("but02");

        mWelfareInfo.mScrollSys.CommonExpand(actprizeNum);
        mWelfareInfo.mScrollSys.MoveToSomeOneForOneUnit(0);
        mWelfareInfo.mScrollSys.RefreshData();
        mWelfareInfo.mColumnInfoAy[0].Num.text = actprizeNum.ToString();
        mWelfareInfo.mColumnInfoAy[1].Num.text =
            actprizeNum > 0
                ? Singleton<FactionSys>.Inst.MyFaction.ActRankdNum.ToString()
                : "0";
    }

    /// <summary>
    /// Both scroll systems are initialised here, before any page expands or refreshes them.
    /// </summary>
    protected override void OnLoadComplete() {
        mFactionBoxInfo.mScrollSys.Init();
        mWelfareInfo.mScrollSys.Init();
    }

    /// <summary>
    /// Returns the activity record matching ActID whose UIKind equals the player's Camp; the last
    /// match in value order wins, and with no match a default-constructed sActData comes back.
    /// </summary>
    private sActData GetActivitiesAndService(ushort ActID) {
        Dictionary<ushort, sActData> tactData = Singleton<GData>.Inst.GetActData();
        sActData[] actData = new sActData[tactData.Count];
        tactData.Values.CopyTo(actData, 0);
        byte Camp = Singleton<GPlayerData>.Inst.Camp;
        sActData mSActData = new sActData();
        for (int i = 0; i < actData.Length; i++) {
            if (Camp == actData[i].UIKind && actData[i].ActID == ActID) {
                mSActData = actData[i];
            }
        }
        return mSActData;
    }

    /// <summary>
    /// Sets up the page for pageAy[0]: shows its group, loads the activity and prize table, sets
    /// fixed texts and starts the requests whose answers fill in the rest.
    /// </summary>
    protected override void OnShow(int[] pageAy) {
        mUIKind = pageAy[0].ToEnum<UIKind>();
        mFactionBoxInfo.GroupSelf.SetActive(mUIKind == UIKind.FactionBox);
        mDonateInfo.GroupSelf.SetActive(mUIKind == UIKind.Donate);
        mWelfareInfo.GroupSelf.SetActive(mUIKind == UIKind.FactionPunchIn
                                         || mUIKind == UIKind.Salaries
                                         || mUIKind == UIKind.Celebrity
                                         || mUIKind == UIKind.Fight);

        // Both are reset so that values from the page shown before do not leak into this one.
        ActID = 0;
        actprizeNum = 0;
        switch (mUIKind) {
            case UIKind.FactionBox:
                ActID = 35;
                actdata = GetActivitiesAndService(ActID);
                actprize = Singleton<GData>.Inst.GetActPrize(actdata.PrizeID);
                mTitle.text = GText.Get(210174);
                // The faction's data is asked again for this page alone: asked with its screen, the
                // members' answer opens UI137, the page below, which goes back to it and closes this.
                Singleton<FactionSys>.Inst.ObtainFactionData(false);
                break;
            case UIKind.FactionPunchIn:
                ActID = 7;
                actdata = GetActivitiesAndService(ActID);
                actprize = Singleton<GData>.Inst.GetActPrize(actdata.PrizeID);
                // Rows are the tiers with a nonzero PrizeID; the numbers wait for ServerUpdateUI.
                for (ushort idx = 0; idx < actprize.InfoAy.Length; idx++) {
                    if (actprize.InfoAy[idx].PrizeID == 0) {
                        continue;
                    }
                    ++actprizeNum;
                }

                mNowPrizeFlag = 7002;
                mWelfareInfo.mBtn.image.sprite = Singleton<GPlayerData>.Inst.CheckFlagAy(mNowPrizeFlag) ? MonoSingleton<UGUIManager>.Inst.GetSprite("but04") : MonoSingleton<UGUIManager>.Inst.GetSprite("but02");
                mWelfareInfo.mScrollSys.CommonExpand(actprizeNum);
                mWelfareInfo.mScrollSys.MoveToSomeOneForOneUnit(0);
                mWelfareInfo.mScrollSys.RefreshData();
                mTitle.text = GText.Get(210291);
                mWelfareInfo.mActExplain.text = GText.Get(210358);
                mWelfareInfo.mColumnInfoAy[0].Name.text = GText.Get(210359);
                mWelfareInfo.mColumnInfoAy[1].Name.text = GText.Get(210360);

                mWelfareInfo.RewardTitle.text = GText.Get(210362);
                mWelfareInfo.mBtnText.text = GText.Get(210361);
                Singleton<FactionSys>.Inst.ObtainFactionData(false);
                break;
            // actprizeNum stays 0 here, so the list and the claim button stay empty until
            // SeverUpdateWelfareInfo counts the tiers.
            case UIKind.Salaries:
                ActID = 32;
                actdata = GetActivitiesAndService(ActID);
                actprize = Singleton<GData>.Inst.GetActPrize(actdata.PrizeID);
                mNowPrizeFlag = 8003;
                mTitle.text = GText.Get(210296);
                mWelfareInfo.mActExplain.text = GText.Get(210363);
                mWelfareInfo.mColumnInfoAy[0].Name.text = GText.Get(210364);
                mWelfareInfo.mColumnInfoAy[1].Name.text = GText.Get(210365);

                mWelfareInfo.RewardTitle.text = GText.Get(210362);
                mWelfareInfo.mBtnText.text = GText.Get(210361);
                Singleton<FactionSys>.Inst.ObtainFactionData(false);
                break;
            // Like Salaries, rows and numbers wait for the celebrity list.
            case UIKind.Celebrity:
                ActID = 34;
                actdata = GetActivitiesAndService(ActID);
                actprize = Singleton<GData>.Inst.GetActPrize(actdata.PrizeID);
                mNowPrizeFlag = 7017;
                mTitle.text = GText.Get(210293);
                mWelfareInfo.mActExplain.text = GText.Get(210366);
                mWelfareInfo.mColumnInfoAy[0].Name.text = GText.Get(210413);
                mWelfareInfo.mColumnInfoAy[1].Name.text = GText.Get(210414);

                mWelfareInfo.RewardTitle.text = GText.Get(210367);
                mWelfareInfo.mBtnText.text = GText.Get(210361);
                Singleton<FactionSys>.Inst.ObtainFactionData(false);
                break;
            // Donation uses the first matching record rather than the camp match, and needs at
            // least four prize tiers: three for the buttons and the fourth for the rank limits
            // read in GetRoleCount.
            case UIKind.Donate:
                ActID = 31;
                actdata = Singleton<GData>.Inst.GetFirstMatchedActData(ActID);
                actprize = Singleton<GData>.Inst.GetActPrize(actdata.PrizeID);
                sPrizeType prizeType = new sPrizeType(true);
                mTitle.text = GText.Get(210314);
                // Each tier's prize must have at least two reward entries, shown as the two values
                // of the donation text.
                for (byte idx = 0; idx < 3; idx++) {
                    prizeType=Singleton<GData>.Inst.GetPrize(actprize.InfoAy[idx].PrizeID);
                    mDonateInfo.mShowInfo[idx].text = string.Format(GText.Get(210353), prizeType.Reward[0].Num, prizeType.Reward[1].Num);
                }
                // Asks for the next price of all three donation tiers; UIQueryResult writes them
                // on the buttons.
                Singleton<UIConsumeSys>.Inst.Send_UIQuery(DAILYEVENT_CONSUME_ID, UIQueryResult);
                Singleton<FactionSys>.Inst.ObtainFactionData(false);
                break;
            case UIKind.Fight:
                ActID = 38;
                actdata = GetActivitiesAndService(ActID);
                // The prize table comes from the fixed ID 57, not from actdata.PrizeID.
                actprize = Singleton<GData>.Inst.GetActPrize(57);
                for (ushort idx = 0; idx < actprize.InfoAy.Length; idx++) {
                    if (actprize.InfoAy[idx].PrizeID == 0) {
                        continue;
                    }
                    ++actprizeNum;
                }
                mTitle.text = GText.Get(210449);
                mWelfareInfo.mActExplain.text = GText.Get(210471);

                mWelfareInfo.mColumnInfoAy[0].Name.text = GText.Get(210472);
                mWelfareInfo.mColumnInfoAy[1].Name.text = GText.Get(210474);
                mWelfareInfo.mColumnInfoAy[0].Num.text = GText.Get(210473);
                mWelfareInfo.mColumnInfoAy[1].Num.text = GText.Get(210475);

                mWelfareInfo.RewardTitle.text = GText.Get(210478);
                // Cleared so that the state reply for this opening only updates the button and
                // does not sign up.
                SendBtn = false;
                GSocket.SendMsg(15, 27, true, null);
                mWelfareInfo.mScrollSys.CommonExpand(actprizeNum);
                mWelfareInfo.mScrollSys.MoveToSomeOneForOneUnit(0);
                mWelfareInfo.mScrollSys.RefreshData();
                break;
        }
    }

    /// <summary>
    /// Shows the sign-up state on the button; if the button asked for it, the sign-up request with
    /// ActID follows, and SendBtn is cleared so it is sent once.
    /// </summary>
    public void FightSignUp(bool success) {
        mWelfareInfo.mBtn.image.sprite = success ? MonoSingleton<UGUIManager>.Inst.GetSprite("but04") : MonoSingleton<UGUIManager>.Inst.GetSprite("but02");
        mWelfareInfo.mBtnText.text = success ? GText.Get(210477) : GText.Get(210476);
        SignUpSuccess = success;
        if (SendBtn) {
            SendBtn = false;
            TPacket.PushWord(ActID);
            GSocket.SendMsg(15, 5, true, null);
        }
    }

    /// <summary>
    /// Writes each tier's next donation price on its button, in DAILYEVENT_CONSUME_ID order.
    /// </summary>
    public void UIQueryResult(bool success, EUISell[] id) {
        if (success) {
            mDonateInfo.mBtnText[0].text = Singleton<UIConsumeSys>.Inst.GetUIConsumerNextPrice(id[0]).ToString();
            mDonateInfo.mBtnText[1].text = Singleton<UIConsumeSys>.Inst.GetUIConsumerNextPrice(id[1]).ToString();
            mDonateInfo.mBtnText[2].text = Singleton<UIConsumeSys>.Inst.GetUIConsumerNextPrice(id[2]).ToString();
        }
    }

    /// <summary>
    /// Works out how many donations remain: the used count from key 38 is taken off a limit that
    /// depends on the player's rank.
    /// </summary>
    private void GetRoleCount(bool success, Dictionary<ushort, sRoleCountInfo> infoAy) {
        if (success) {
            byte num = Convert.ToByte(infoAy[38].Now);
            FactionMemberData mFactionMemberData = Singleton<FactionSys>.Inst.GetMemberData(Singleton<GPlayerData>.Inst.ManID);
            int lockcount = 0;
            // Each rank from 0 to 3 reads its limit from a different field of tier 3, used here as
            // a number; any other rank gets a limit of 0.
            switch (mFactionMemberData.Rank) {
                case 0:
                    lockcount = GUtil.ToInt(actprize.InfoAy[3].Value);
                    break;
                case 1:
                    lockcount = GUtil.ToInt(actprize.InfoAy[3].Explan);
                    break;
                case 2:
                    lockcount = GUtil.ToInt(actprize.InfoAy[3].PrizeID);
                    break;
                case 3:
                    lockcount = GUtil.ToInt(actprize.InfoAy[3].PrizeFlag);
                    break;
            }
            // Never below zero. For example, rank 1 with Explan 5 and 2 already used leaves 3; at
            // 0 every button gets the "but04" sprite.
            DonateConut = Mathf.Max(lockcount - num, 0);
            mDonateInfo.Number.text = string.Format(GText.Get(210356), DonateConut);
            for (byte idx = 0; idx < mDonateInfo.mBtn.Length; idx++) {
                mDonateInfo.mBtn[idx].image.sprite = DonateConut<=0? MonoSingleton<UGUIManager>.Inst.GetSprite("but04"): MonoSingleton<UGUIManager>.Inst.GetSprite("but01");
            }
            mDonateInfo.Personal.text = string.Format(GText.Get(210354), mFactionMemberData.ContributionWeek);
            uint count = 0;
            // The faction total is the sum of every member's ContributionWeek.
            for (byte idx = 0; idx < Singleton<FactionSys>.Inst.MembersCount; idx++) {
                FactionMemberData tmember = Singleton<FactionSys>.Inst.GetMemberData((int)idx);
                count += tmember.ContributionWeek;
            }
            mDonateInfo.Corps.text = string.Format(GText.Get(210355), count);
        }
    }

    /// <summary>
    /// Resource name is the Unity object's own name.
    /// </summary>
    public override string ResName => name;
}
