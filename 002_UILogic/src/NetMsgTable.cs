/*
 * Fills the handler table that GSocket hands over, and tracks which answers are still awaited.
 * When GSocket raises RegisterProcs, Register, RegisterAnswers and RegisterPushes write a
 * TNetMessageProc into each [MsgNo, SubNo] slot; most are lambdas that forward the message by ref
 * to a system singleton. GSocket.MsgSent and TPacket.MsgReceived share mWaiting. A send flagged
 * immediate adds a key and opens the busy loading, and a received message with the same key
 * removes it and closes the busy loading. ConnectEnded closes the login mask unless the connect
 * was a test.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

/// <summary>
/// Joins the game to the server link: the packet handlers to NetMsgProcs[MsgNo, SubNo], a
/// waiting request to the busy lock its answer lifts, and the end of a login connect to the
/// login mask. It hooks itself to GSocket/TPacket when the game loads, so the link builds alone.
/// </summary>
public static class NetMsgTable
{
    /// <summary>
    /// MsgNo * 256 + SubNo of each request whose answer is awaited, once per request sent (two
    /// 3-40 asks wait for two answers).
    /// </summary>
    private static List<int> mWaiting = new List<int>();

    /// <summary>
    /// The runtime calls this once, when the module is first used, so the four handlers are
    /// attached before GSocket can raise any of these events. They are never detached.
    /// </summary>
    [ModuleInitializer]
    internal static void Hook()
    {
        // GSocket raises RegisterProcs with its own table, and Register writes into it.
        GSocket.RegisterProcs += Register;
        GSocket.MsgSent += OnMsgSent;
        GSocket.ConnectEnded += OnConnectEnded;
        TPacket.MsgReceived += OnMsgReceived;
    }

    /// <summary>
    /// Order matters: this method writes its own slots first, then RegisterAnswers, then
    /// RegisterPushes, and a later write to the same slot replaces the earlier one. Every index
    /// must lie inside the bounds of procs; an index outside them throws IndexOutOfRangeException
    /// and leaves all later entries unwritten.
    /// </summary>
    public static void Register(TNetMessageProc[,] procs)
    {
        // These two slots pass UIConsumeSys only ref m.Value, the message's buffer, rather than
        // the whole message.
        procs[3, 30] = (ref TNetMsg m) => Singleton<UIConsumeSys>.Inst.Protocol_RecUIQuery(ref m.Value);
        procs[3, 31] = (ref TNetMsg m) => Singleton<UIConsumeSys>.Inst.Protocol_RecUIConsumer(ref m.Value);
        // 3-70 goes through RecMsg_Card, which reads a kind byte and then picks the CardSys
        // handler.
        procs[3, 70] = RecMsg_Card;
        // The same RecMsg_Pets also serves 26-8.
        procs[3, 71] = (ref TNetMsg m) => Singleton<PetSys>.Inst.RecMsg_Pets(ref m);
        procs[15, 1] = (ref TNetMsg m) => Singleton<ActiveSys>.Inst.RecMsg_Query(ref m);
        procs[15, 3] = (ref TNetMsg m) => Singleton<ActiveSys>.Inst.RecMsg_PlayActive(ref m);
        procs[15, 4] = (ref TNetMsg m) => Singleton<ActiveSys>.Inst.RecMsg_TakePrize(ref m);
        procs[15, 19] = (ref TNetMsg m) => Singleton<ActiveSys>.Inst.Protocol_RecSetActInfo(ref m.Value);
        procs[15, 51] = (ref TNetMsg m) => Singleton<ActiveSys>.Inst.Protocol_RecPRZ(ref m.Value);
        RegisterAnswers(procs);
        RegisterPushes(procs);
    }

    /// <summary>
    /// The answers: each comes back with its request's number (NetNumbers.md lists them).
    /// </summary>
    private static void RegisterAnswers(TNetMessageProc[,] procs)
    {
        // 1: simple information, orders
        procs[1, 5] = (ref TNetMsg m) => Singleton<InfoSys>.Inst.RecMsg_SimpleInfo(ref m);
        // 1-101 and the CashFlowBase receipt slot both go to RecMsg_Verify.
        procs[1, 101] = (ref TNetMsg m) => Singleton<CashFlowManager>.Inst.RecMsg_Verify(ref m);
        // 1: login (LoginManager's Receive region gives the layouts)
        procs[1, 50] = (ref TNetMsg m) => Singleton<LoginManager>.Inst.RecMsg_ServerActLv(ref m);
        procs[1, 71] = (ref TNetMsg m) => Singleton<LoginManager>.Inst.RecMsg_Login(ref m);
        procs[1, 72] = (ref TNetMsg m) => Singleton<LoginManager>.Inst.RecMsg_CreateRole(ref m);
        procs[1, 80] = (ref TNetMsg m) => Singleton<LoginManager>.Inst.RecMsg_QuickLogin(ref m);
        procs[1, 86] = (ref TNetMsg m) => Singleton<LoginManager>.Inst.RecMsg_BattleInfo(ref m);
        // 3
        procs[3, 3] = (ref TNetMsg m) => Singleton<SeekWarriorSys>.Inst.RecMsg_Seek(ref m);
        procs[3, 4] = (ref TNetMsg m) => Singleton<StoreSys>.Inst.RecMsg_Sold(ref m);
        procs[3, 10] = (ref TNetMsg m) => Singleton<StoreSys>.Inst.RecMsg_Buy(ref m);
        procs[3, 11] = (ref TNetMsg m) => Singleton<SeekWarriorSys>.Inst.RecMsg_Seek(ref m);
        // MeltingSys.RecMsg_Melt also answers 4-2.
        procs[3, 16] = (ref TNetMsg m) => Singleton<MeltingSys>.Inst.RecMsg_Melt(ref m);
        procs[3, 21] = (ref TNetMsg m) => Singleton<PubSys>.Inst.RecMsg_Open(ref m);
        procs[3, 22] = (ref TNetMsg m) => Singleton<PubSys>.Inst.RecMsg_Gift(ref m);
        procs[3, 26] = (ref TNetMsg m) => Singleton<CompoundItemSys>.Inst.RecMsg_Compound(ref m);
        procs[3, 34] = (ref TNetMsg m) => Singleton<MeltingSys>.Inst.RecMsg_Exchange(ref m);
        // Reads one byte from the buffer and casts it to BagSys.ePorableItemKind; a byte with no
        // named member is passed on unchanged as that enum.
        procs[3, 35] = (ref TNetMsg m) => Singleton<BagSys>.Inst.ProcessPortable((BagSys.ePorableItemKind)TPacket.GetBufToByte(ref m.Value));
        // These slots use RoleCountSys's own constants, so their numbers change if those constants
        // change.
        procs[RoleCountSys.MSG_ROLE_COUNT, RoleCountSys.SUB_COUNT] = (ref TNetMsg m) => Singleton<RoleCountSys>.Inst.RecMsg_RoleCount(ref m);
        procs[RoleCountSys.MSG_ROLE_COUNT, RoleCountSys.SUB_WORD_COUNT] = (ref TNetMsg m) => Singleton<RoleCountSys>.Inst.RecMsg_RoleWordCount(ref m);
        procs[RoleCountSys.MSG_ROLE_COUNT, RoleCountSys.SUB_DWORD_COUNT] = (ref TNetMsg m) => Singleton<RoleCountSys>.Inst.RecMsg_RoleDWordCount(ref m);
        procs[RoleCountSys.MSG_ROLE_COUNT, RoleCountSys.SUB_TIME_COUNT] = (ref TNetMsg m) => Singleton<RoleCountSys>.Inst.RecMsg_RoleTimeCount(ref m);
        procs[3, 50] = (ref TNetMsg m) => Singleton<JailSys>.Inst.RecMsg_Open(ref m);
        // 3-52 and 3-53 share RecMsg_Decide.
        procs[3, 52] = (ref TNetMsg m) => Singleton<JailSys>.Inst.RecMsg_Decide(ref m);
        procs[3, 53] = (ref TNetMsg m) => Singleton<JailSys>.Inst.RecMsg_Decide(ref m);
        procs[3, 60] = (ref TNetMsg m) => Singleton<CollectionSys>.Inst.RecMsg_Prize(ref m);
        procs[3, 101] = (ref TNetMsg m) => Singleton<VipSys>.Inst.RecMsg_VipInfo(ref m);
        // 4
        procs[4, 2] = (ref TNetMsg m) => Singleton<MeltingSys>.Inst.RecMsg_Melt(ref m);
        procs[4, 14] = (ref TNetMsg m) => Singleton<ArchSys>.Inst.RecMsg_ArchDone(ref m);
        procs[4, 15] = (ref TNetMsg m) => Singleton<ArchSys>.Inst.RecMsg_ArchPrize(ref m);
        procs[4, 17] = (ref TNetMsg m) => Singleton<DailyEventSys>.Inst.RecMsg_RandomEvent(ref m);
        // This is slot [PacketType.MAIN, 21] from EMUISubMsgCmd.SMSG_004_21; the SMSG_004_69 slot
        // further down goes to another UI027_RoleSkill handler.
        procs[(int)PacketType.MAIN, (int)EMUISubMsgCmd.SMSG_004_21] = UI027_RoleSkill.RecMsg_Inherit;
        procs[4, 22] = (ref TNetMsg m) => Singleton<WarriorSys>.Inst.RecMsg_SkillLvUp(ref m);
        // Method groups such as UI022_WarriorUpgrade.RecMsg_Office already fit TNetMessageProc, so
        // they are stored directly with no lambda or singleton.
        procs[4, 26] = UI022_WarriorUpgrade.RecMsg_Office;
        procs[4, 27] = UI022_WarriorUpgrade.RecMsg_OfficeKind;
        procs[4, 30] = UI025_WarriorPractice.RecMsg_Practice;
        procs[4, 31] = UI025_WarriorPractice.RecMsg_Training;
        procs[4, 36] = UI033_OfficeTalent.RecMsg_Talent;
        procs[4, 40] = (ref TNetMsg m) => Singleton<MagicBoxSys>.Inst.RecMsg_MagicBox(ref m);
        procs[4, 51] = UI028_FormationLvUp.RecMsg_Finish;
        procs[4, 52] = UI028_FormationLvUp.RecMsg_Information;
        procs[4, 53] = UI031_FormationExpress.RecMsg_Express;
        procs[4, 55] = (ref TNetMsg m) => Singleton<TeachSys>.Inst.RecMsg_TeachFlag(ref m);
        procs[4, 60] = (ref TNetMsg m) => Singleton<WarriorSys>.Inst.RecMsg_GetSP(ref m);
        procs[4, 65] = _UILogic.UI013_Formation.RecMsg_SelectWarrior;
        procs[4, 67] = _UILogic.UI013_Formation.RecMsg_ChangeSup;
        procs[4, 68] = _UILogic.UI013_Formation.RecMsg_NeedExp;
        procs[(int)PacketType.MAIN, (int)EMUISubMsgCmd.SMSG_004_69] = UI027_RoleSkill.RecMsg_RemoveWeapon;
        procs[4, 118] = (ref TNetMsg m) => Singleton<ArchSys>.Inst.RecMsg_Title(ref m);
        procs[4, 135] = UI132_ChangeClass.RecMsg_ChangeClass;
        procs[4, 141] = (ref TNetMsg m) => Singleton<GameAskSys>.Inst.RecMsg_AskAnswer(ref m);
        // FormationSys.RecMsg_ShowInfoFormation is also bound to 15-103.
        procs[4, 150] = (ref TNetMsg m) => Singleton<FormationSys>.Inst.RecMsg_ShowInfoFormation(ref m);
        procs[4, 152] = _UILogic.UI013_Formation.RecMsg_Party;
        procs[4, 153] = _UILogic.UI013_Formation.RecMsg_PartyPos;
        procs[5, 8] = (ref TNetMsg m) => Singleton<TreasureSys>.Inst.RecMsg_Clean(ref m);
        // EPeer.BattleChild is 53 and ReqCleanContinuousCount is 2, so this is slot [53, 2];
        // ReqContinuousBattle (1) has no handler in this table.
        procs[EPeer.BattleChild, (int)EBattleChild.ReqCleanContinuousCount] = (ref TNetMsg m) => Singleton<ContinuousSys>.Inst.RecMsg_Clean(ref m);
        // BattleSys is reached through MonoSingleton, while the end result goes to a plain
        // Singleton.
        procs[BattleSys.MSG_BATTLE, BattleSys.SUB_BATTLE_START] = (ref TNetMsg m) => MonoSingleton<BattleSys>.Inst.RecMsg_BattleStart(ref m);
        procs[BattleSys.MSG_BATTLE, BattleSys.SUB_BATTLE_END] = (ref TNetMsg m) => Singleton<BattleResultSys>.Inst.RecMsg_BattleEnd(ref m);
        // Both challenge sub numbers under GNetCmd.C2M_REQ_CG_CHALLENGE (52) go to the same
        // RecMsg_Challenge.
        procs[GNetCmd.C2M_REQ_CG_CHALLENGE, (int)eCg_Challenge.CG_CHALLENGE_DOUBLE] = (ref TNetMsg m) => Singleton<ChapterLevelSys>.Inst.RecMsg_Challenge(ref m);
        procs[GNetCmd.C2M_REQ_CG_CHALLENGE, (int)eCg_Challenge.CG_CHALLENGE_CLEAR] = (ref TNetMsg m) => Singleton<ChapterLevelSys>.Inst.RecMsg_Challenge(ref m);
        // 6, 7, 8, 10, 12, 15, 18, 19
        procs[6, 6] = (ref TNetMsg m) => Singleton<WarReportSys>.Inst.RecMsg_LevelReport(ref m);
        procs[GrowItemSys.MSG_GROW_ITEM, GrowItemSys.SUB_GROW_ITEM] = (ref TNetMsg m) => Singleton<GrowItemSys>.Inst.RecMsg_GrowItem(ref m);
        procs[TeamMemberSys.TEAM_MSG, TeamMemberSys.TEAM_SUB] = (ref TNetMsg m) => Singleton<TeamMemberSys>.Inst.RecMsg_Team(ref m);
        procs[8, 10] = (ref TNetMsg m) => Singleton<MailSys>.Inst.RecMsg_SendMail(ref m);
        procs[8, 11] = (ref TNetMsg m) => Singleton<MailSys>.Inst.RecMsg_MailItem(ref m);
        procs[8, 12] = (ref TNetMsg m) => Singleton<FriendsSys>.Inst.RecMsg_Friends(ref m);
        procs[8, 13] = (ref TNetMsg m) => Singleton<FriendsSys>.Inst.RecMsg_DelFriend(ref m);
        procs[10, 1] = (ref TNetMsg m) => Singleton<FactionSys>.Inst.RecMsg_ExistingMenu(ref m);
        procs[10, 2] = (ref TNetMsg m) => Singleton<FactionSys>.Inst.RecMsg_CreateFaction(ref m);
        procs[10, 3] = (ref TNetMsg m) => Singleton<FactionSys>.Inst.RecMsg_RequestFaction(ref m);
        // 10-4 and 10-6 share RecMsg_AgreeApply.
        procs[10, 4] = (ref TNetMsg m) => Singleton<FactionSys>.Inst.RecMsg_AgreeApply(ref m);
        procs[10, 5] = (ref TNetMsg m) => Singleton<FactionSys>.Inst.RecMsg_RequestCancelFaction(ref m);
        procs[10, 6] = (ref TNetMsg m) => Singleton<FactionSys>.Inst.RecMsg_AgreeApply(ref m);
        procs[10, 7] = (ref TNetMsg m) => Singleton<FactionSys>.Inst.RecMsg_KickMember(ref m);
        procs[10, 8] = (ref TNetMsg m) => Singleton<FactionSys>.Inst.RecMsg_LeaveFaction(ref m);
        procs[10, 9] = (ref TNetMsg m) => Singleton<FactionSys>.Inst.RecMsg_InviteAdd(ref m);
        procs[10, 11] = (ref TNetMsg m) => Singleton<FactionSys>.Inst.RecMsg_FactionData(ref m);
        procs[10, 12] = (ref TNetMsg m) => Singleton<FactionSys>.Inst.RecMsg_FactionMembers(ref m);
        procs[10, 13] = (ref TNetMsg m) => Singleton<FactionSys>.Inst.RecMsg_ApplyAdded(ref m);
        procs[10, 14] = (ref TNetMsg m) => Singleton<FactionSys>.Inst.RecMsg_FactionLimit(ref m);
        procs[10, 15] = (ref TNetMsg m) => Singleton<FactionSys>.Inst.RecMsg_Bulletin(ref m);
        procs[10, 18] = (ref TNetMsg m) => Singleton<FactionSys>.Inst.RecMsg_ChangeMemberRank(ref m);
        procs[10, 19] = (ref TNetMsg m) => Singleton<FactionSys>.Inst.RecMsg_Inquiry(ref m);
        procs[10, 22] = (ref TNetMsg m) => Singleton<FactionSys>.Inst.RecMsg_FactionMission(ref m);
        procs[10, 23] = (ref TNetMsg m) => Singleton<FactionSys>.Inst.RecMsg_FactionNews(ref m);
        procs[10, 27] = (ref TNetMsg m) => Singleton<FactionSys>.Inst.RecMsg_RefuseAllApply(ref m);
        procs[CashFlowBase.MSG_CASHFLOW, CashFlowBase.SUB_RECEIPT] = (ref TNetMsg m) => Singleton<CashFlowManager>.Inst.RecMsg_Verify(ref m);
        procs[SceneSys.MSG_SCENE, SceneSys.SUB_BRANCH_INFO] = (ref TNetMsg m) => MonoSingleton<SceneSys>.Inst.RecMsg_BranchInfo(ref m);
        procs[SceneSys.MSG_SCENE, SceneSys.SUB_CHANGE_BRANCH] = (ref TNetMsg m) => MonoSingleton<SceneSys>.Inst.RecMsg_ChangeBranch(ref m);
        procs[ChatRoomSys.MSG_CHAT, ChatRoomSys.SUB_SIMPLE_INFO] = (ref TNetMsg m) => Singleton<ChatRoomSys>.Inst.RecMsg_SimpleInfo(ref m);
        // 15-5 and 15-27 share UI138_FactionActivity.RecMsg_SignUp.
        procs[15, 5] = UI138_FactionActivity.RecMsg_SignUp;
        procs[15, 24] = (ref TNetMsg m) => Singleton<OnLinePrizzeSys>.Inst.RecMsg_OnlineTime(ref m);
        procs[15, 27] = UI138_FactionActivity.RecMsg_SignUp;
        procs[15, 101] = (ref TNetMsg m) => Singleton<LeaderboardSys>.Inst.RecMsg_SelfData(ref m);
        procs[15, 102] = (ref TNetMsg m) => Singleton<LeaderboardSys>.Inst.RecMsg_LeaderPlayers(ref m);
        procs[15, 103] = (ref TNetMsg m) => Singleton<FormationSys>.Inst.RecMsg_ShowInfoFormation(ref m);
        procs[GPlayerData.MSG_MISSION, GPlayerData.SUB_DYNAMIC_FLAG] = (ref TNetMsg m) => Singleton<GPlayerData>.Inst.RecMsg_DynamicFlag(ref m);
        procs[GPlayerData.MSG_MISSION, GPlayerData.SUB_FLAG] = (ref TNetMsg m) => Singleton<GPlayerData>.Inst.RecMsg_Flag(ref m);
        procs[18, 34] = (ref TNetMsg m) => Singleton<MissionNavInfoSys>.Inst.RecMsg_GiveUp(ref m);
        procs[19, 7] = (ref TNetMsg m) => Singleton<WarReportSys>.Inst.RecMsg_DungeonReport(ref m);
        procs[TSM_EventManager.MSG_EVENT, TSM_EventManager.SUB_EVENT_TALK] = (ref TNetMsg m) => Singleton<TSM_EventManager>.Inst.RecMsg_Talk(ref m);
        procs[TSM_EventManager.MSG_EVENT, TSM_EventManager.SUB_EVENT_START] = (ref TNetMsg m) => Singleton<TSM_EventManager>.Inst.RecMsg_EventEnd(ref m);
        // 25, 26
        procs[(int)ServerID.CMD_INTERNAL_AFFAIRS, (int)InternalAffairsServerID.CMD_AID] = (ref TNetMsg m) => Singleton<InternalAffairsSys>.Inst.RecMsg_LandData(ref m);
        procs[(int)ServerID.CMD_INTERNAL_AFFAIRS, (int)InternalAffairsServerID.CMD_ACQUIREREWARD] = (ref TNetMsg m) => Singleton<InternalAffairsSys>.Inst.RecMsg_LandData(ref m);
        procs[(int)ServerID.CMD_INTERNAL_AFFAIRS, (int)InternalAffairsServerID.CMD_GET_BUILD_DATA] = (ref TNetMsg m) => Singleton<InternalAffairsSys>.Inst.RecMsg_LandData(ref m);
        procs[(int)ServerID.CMD_INTERNAL_AFFAIRS, (int)InternalAffairsServerID.CMD_ASK_FRIEND_ASSIST] = (ref TNetMsg m) => Singleton<InternalAffairsSys>.Inst.RecMsg_Assist(ref m);
        procs[25, 11] = (ref TNetMsg m) => Singleton<InternalAffairsSys>.Inst.RecMsg_CityInfo(ref m);
        procs[25, 12] = (ref TNetMsg m) => Singleton<InternalAffairsSys>.Inst.RecMsg_CityInfoFill(ref m);
        // 25-21, 25-23 and 25-24 all go to RecMsg_Build.
        procs[25, 21] = (ref TNetMsg m) => Singleton<InternalAffairsSys>.Inst.RecMsg_Build(ref m);
        procs[25, 23] = (ref TNetMsg m) => Singleton<InternalAffairsSys>.Inst.RecMsg_Build(ref m);
        procs[25, 24] = (ref TNetMsg m) => Singleton<InternalAffairsSys>.Inst.RecMsg_Build(ref m);
        procs[25, 26] = (ref TNetMsg m) => Singleton<InternalAffairsSys>.Inst.RecMsg_SetWarrior(ref m);
        procs[25, 29] = (ref TNetMsg m) => Singleton<InternalAffairsSys>.Inst.RecMsg_ClearLand(ref m);
        procs[25, 31] = (ref TNetMsg m) => Singleton<InternalAffairsSys>.Inst.RecMsg_Assist(ref m);
        procs[25, 32] = (ref TNetMsg m) => Singleton<InternalAffairsSys>.Inst.RecMsg_AssistFriend(ref m);
        procs[(int)ServerID.CMD_INTERNAL_AFFAIRS, (int)InternalAffairsServerID.CMD_ONEKEY_ASSIST_FRIEND] = (ref TNetMsg m) => Singleton<InternalAffairsSys>.Inst.RecMsg_AssistFriend(ref m);
        procs[25, 41] = (ref TNetMsg m) => Singleton<InternalAffairsSys>.Inst.RecMsg_Robbable(ref m);
        procs[FactionActivitySys.MSG_FACTION_ACTIVITY, FactionActivitySys.SUB_CELEBRITY] = (ref TNetMsg m) => Singleton<FactionActivitySys>.Inst.RecMsg_Celebrity(ref m);
        procs[26, 5] = (ref TNetMsg m) => Singleton<PetSys>.Inst.RecMsg_Equip(ref m);
        procs[26, 6] = (ref TNetMsg m) => Singleton<PetSys>.Inst.RecMsg_Refine(ref m);
        procs[26, 7] = (ref TNetMsg m) => Singleton<PetSys>.Inst.RecMsg_Reinforce(ref m);
        procs[26, 8] = (ref TNetMsg m) => Singleton<PetSys>.Inst.RecMsg_Pets(ref m);
        procs[TourneySys.MSG_TOURNEY, TourneySys.SUB_REPORT] = (ref TNetMsg m) => Singleton<TourneySys>.Inst.RecMsg_Report(ref m);
        // the symbolic requests (40 and up)
        for (int sub = (int)BagProto.TOS_BagUse; sub <= (int)BagProto.TOS_PetUseSkillBook; sub++)
        {
            procs[E_Proto.BagProto, sub] = (ref TNetMsg m) => Singleton<ItemSys>.Inst.RecMsg_Bag(ref m);
        }
        procs[(int)OpCode.Player, (int)PlayerOp.Formation] = (ref TNetMsg m) => Singleton<FormationSys>.Inst.RecMsg_Formation(ref m);
        procs[(int)OpCode.Player, (int)PlayerOp.ChangeTeam] = (ref TNetMsg m) => Singleton<FormationSys>.Inst.RecMsg_Team(ref m);
        procs[(int)OpCode.Player, (int)PlayerOp.SetFormationUse] = (ref TNetMsg m) => Singleton<FormationSys>.Inst.RecMsg_FormationUse(ref m);
        // The 52 here is a literal sub number, not a PlayerOp member.
        procs[(int)OpCode.Player, 52] = (ref TNetMsg m) => Singleton<FormationSys>.Inst.RecMsg_FormaUp(ref m);
        // C2GS_AUCTION is 42; the _40 member goes to RecMsg_Inquire, and the _10, _20 and _30
        // members go to RecMsg_Trade.
        procs[(int)EServiceProtocols.C2GS_AUCTION, (int)EAuctionProtocol.C2GS_AUCTION_40] = (ref TNetMsg m) => Singleton<AuctionSys>.Inst.RecMsg_Inquire(ref m);
        procs[(int)EServiceProtocols.C2GS_AUCTION, (int)EAuctionProtocol.C2GS_AUCTION_10] = (ref TNetMsg m) => Singleton<AuctionSys>.Inst.RecMsg_Trade(ref m);
        procs[(int)EServiceProtocols.C2GS_AUCTION, (int)EAuctionProtocol.C2GS_AUCTION_20] = (ref TNetMsg m) => Singleton<AuctionSys>.Inst.RecMsg_Trade(ref m);
        procs[(int)EServiceProtocols.C2GS_AUCTION, (int)EAuctionProtocol.C2GS_AUCTION_30] = (ref TNetMsg m) => Singleton<AuctionSys>.Inst.RecMsg_Trade(ref m);
        procs[(int)PROTOCOL.CSMG.MODULE, (int)CSPG.CONSUMER_RAND_INFO] = (ref TNetMsg m) => Singleton<ConsumerRankSys>.Inst.RecMsg_BuyBox(ref m);
        procs[(int)PROTOCOL.CSMG.MODULE, (int)CSPG.LADDER_CONTEST_QUERY_RIVAL] = (ref TNetMsg m) => Singleton<ContestSys>.Inst.RecMsg_Rivals(ref m);
        procs[(int)ClientMain.EMsgSC_Big.AttackCity, (int)ClientMain.EMsgSC_AttackCity.AttackCity] = (ref TNetMsg m) => Singleton<AttackCitySys>.Inst.RecMsg_AttackCity(ref m);
        procs[(int)ClientMain.EMsgSC_Big.AttackCity, (int)ClientMain.EMsgSC_AttackCity.GetNowAttackCity] = (ref TNetMsg m) => Singleton<AttackCitySys>.Inst.RecMsg_AttackNo(ref m);
        // This slot uses the p.C_PackID and p.C_AttackCity enums rather than ClientMain's, though
        // it also reaches AttackCitySys.
        procs[(int)p.C_PackID.E_ATTACK_CITY_NO, (int)p.C_AttackCity.E_NUMBERINFO_REQUEST] = (ref TNetMsg m) => Singleton<AttackCitySys>.Inst.RecMsg_PowerWarrior(ref m);
        // The campaign and dungeon buy-time checks share RecMsg_BuyInfo.
        procs[(int)Proto.Protocol.CAMPAIGN, (int)Proto.CAMPAIGN.REQ_CAMPAIGN_BUYTIME_CHECK] = (ref TNetMsg m) => Singleton<BuyTimeSys>.Inst.RecMsg_BuyInfo(ref m);
        procs[(int)Proto.Protocol.DUNGEON, (int)Proto.DUNGEON.REQ_BUYDUNGEONMAX_CHECK] = (ref TNetMsg m) => Singleton<BuyTimeSys>.Inst.RecMsg_BuyInfo(ref m);
        // The MsgNo comes from EBINGO.MAIN_ID, and the four sub numbers are EBingo's values 1 to
        // 4.
        procs[EBINGO.MAIN_ID, (int)EBingo.PROP_SECRET_MAP] = (ref TNetMsg m) => Singleton<BingoSys>.Inst.RecMsg_ChangeMap(ref m);
        procs[EBINGO.MAIN_ID, (int)EBingo.FLAGS_DOUBLE] = (ref TNetMsg m) => Singleton<BingoSys>.Inst.RecMsg_Double(ref m);
        procs[EBINGO.MAIN_ID, (int)EBingo.COIN_USE] = (ref TNetMsg m) => Singleton<BingoSys>.Inst.RecMsg_UseCoin(ref m);
        procs[EBINGO.MAIN_ID, (int)EBingo.PLAY] = (ref TNetMsg m) => Singleton<BingoSys>.Inst.RecMsg_Play(ref m);
        procs[(int)Proto_Code.Client_Map, (int)EClientReq.Opt_DailyGift] = (ref TNetMsg m) => Singleton<DailyEventSys>.Inst.RecMsg_DailyGift(ref m);
        // EUIConsume gives slot [50, 1].
        procs[EUIConsume.MAIN_ID, EUIConsume.EtcCharge] = (ref TNetMsg m) => Singleton<UIConsumeSys>.Inst.RecMsg_UpdateMoney(ref m);
        // ENetCmd.C2M_STAGE is 51, so DungeonSys receives [51, 1] and [51, 2].
        procs[ENetCmd.C2M_STAGE, 1] = (ref TNetMsg m) => MonoSingleton<DungeonSys>.Inst.RecMsg_Stage(ref m);
        procs[ENetCmd.C2M_STAGE, 2] = (ref TNetMsg m) => MonoSingleton<DungeonSys>.Inst.RecMsg_Exit(ref m);
        procs[eCRC.CM_FORMATION, (int)eCmd_Formation.LockFormation] = UI031_FormationExpress.RecMsg_Lock;
        // MsgKind.UI (58) and MsgType.PetRankUp (1) give slot [58, 1], handled by the same
        // RecMsg_Reinforce as 26-7.
        procs[(int)MsgKind.UI, (int)MsgType.PetRankUp] = (ref TNetMsg m) => Singleton<PetSys>.Inst.RecMsg_Reinforce(ref m);
        // EGameSvr.PetService and EMsgPetService.PetIncubatorCommand give slot [59, 1].
        procs[(int)EGameSvr.PetService, (int)EMsgPetService.PetIncubatorCommand] = (ref TNetMsg m) => Singleton<PetSys>.Inst.RecMsg_Incubator(ref m);
        // ConsumerRankSys takes this enum-built slot together with the literal slots 15-41 and
        // 15-45.
        procs[(int)eMSG.MSG_REQ_ACT_FLAG_AY, (int)eActKind.ACT_CONSUMER_RANK] = (ref TNetMsg m) => Singleton<ConsumerRankSys>.Inst.RecMsg_StageReward(ref m);
        procs[15, 41] = (ref TNetMsg m) => Singleton<ConsumerRankSys>.Inst.RecMsg_Open(ref m);
        procs[15, 45] = (ref TNetMsg m) => Singleton<ConsumerRankSys>.Inst.RecMsg_RankList(ref m);
    }

    /// <summary>
    /// What the server sends unasked: numbers of their own (NetNumbers.md), and the chat push.
    /// </summary>
    private static void RegisterPushes(TNetMessageProc[,] procs)
    {
        // The chat receive slot uses the same ChatRoomSys constants as the simple-info answer
        // registered earlier.
        procs[ChatRoomSys.MSG_CHAT, ChatRoomSys.SUB_RECEIVE] = (ref TNetMsg m) => Singleton<ChatRoomSys>.Inst.RecMsg_Chat(ref m);
        // The 70-x pushes go to PlayerManager, reached through MonoSingleton, with one sub number
        // per kind of player update.
        procs[70, 1] = (ref TNetMsg m) => MonoSingleton<PlayerManager>.Inst.RecMsg_AddPlayers(ref m);
        procs[70, 2] = (ref TNetMsg m) => MonoSingleton<PlayerManager>.Inst.RecMsg_DelPlayer(ref m);
        procs[70, 3] = (ref TNetMsg m) => MonoSingleton<PlayerManager>.Inst.RecMsg_Move(ref m);
        procs[70, 4] = (ref TNetMsg m) => MonoSingleton<PlayerManager>.Inst.RecMsg_Teleport(ref m);
        procs[70, 5] = (ref TNetMsg m) => MonoSingleton<PlayerManager>.Inst.RecMsg_Status(ref m);
        procs[70, 6] = (ref TNetMsg m) => MonoSingleton<PlayerManager>.Inst.RecMsg_FaceTo(ref m);
        procs[70, 7] = (ref TNetMsg m) => MonoSingleton<PlayerManager>.Inst.RecMsg_Title(ref m);
        procs[70, 8] = (ref TNetMsg m) => MonoSingleton<PlayerManager>.Inst.RecMsg_Appearance(ref m);
        // A scene change by teleport goes to SceneSys.RecMsg_ChangeScene, apart from the 70-4
        // PlayerManager teleport.
        procs[(int)eNetCmdCType.CTYPE_SCENE, (int)eNetCmdSceneType.MOVE_TELEPORT] = (ref TNetMsg m) => MonoSingleton<SceneSys>.Inst.RecMsg_ChangeScene(ref m);
        // The buff timeout and buff cancel numbers share RecMsg_Buff.
        procs[(int)Proto.Protocol.ACTOR, (int)Proto.ACTOR.REQ_RES_ACTORBUF_TIMEOUT] = (ref TNetMsg m) => Singleton<BufSys>.Inst.RecMsg_Buff(ref m);
        procs[(int)Proto.Protocol.ACTOR, (int)Proto.ACTOR.REQ_CANCEL_ACTORBUF] = (ref TNetMsg m) => Singleton<BufSys>.Inst.RecMsg_Buff(ref m);
        // 71-1 and 71-2 go to WorldBossListSys, and 71-3 goes to AreaBossListSys.
        procs[71, 1] = (ref TNetMsg m) => Singleton<WorldBossListSys>.Inst.RecMsg_BossList(ref m);
        procs[71, 2] = (ref TNetMsg m) => Singleton<WorldBossListSys>.Inst.RecMsg_BossGone(ref m);
        procs[71, 3] = (ref TNetMsg m) => Singleton<AreaBossListSys>.Inst.RecMsg_BossList(ref m);
        procs[72, 1] = (ref TNetMsg m) => Singleton<GameAskSys>.Inst.RecMsg_Ask(ref m);
        procs[73, 1] = (ref TNetMsg m) => Singleton<MailSys>.Inst.RecMsg_NewMail(ref m);
        procs[73, 2] = (ref TNetMsg m) => Singleton<MailSys>.Inst.RecMsg_ItemMail(ref m);
        procs[73, 3] = (ref TNetMsg m) => Singleton<MailSys>.Inst.RecMsg_GmMail(ref m);
        procs[74, 1] = (ref TNetMsg m) => Singleton<ScenesSimplePartySys>.Inst.RecMsg_ScenesParty(ref m);
        procs[75, 1] = (ref TNetMsg m) => Singleton<FactionSys>.Inst.RecMsg_AddMember(ref m);
        procs[76, 1] = (ref TNetMsg m) => Singleton<ActiveSys>.Inst.RecMsg_ActiveEnd(ref m);
        procs[76, 2] = (ref TNetMsg m) => Singleton<ActiveSys>.Inst.RecMsg_GuildWarList(ref m);
        procs[76, 3] = (ref TNetMsg m) => Singleton<ActiveSys>.Inst.RecMsg_GuildWarPoints(ref m);
        procs[77, 1] = (ref TNetMsg m) => Singleton<FriendsSys>.Inst.RecMsg_FriendList(ref m);
        procs[77, 2] = (ref TNetMsg m) => Singleton<FriendsSys>.Inst.RecMsg_AddFriend(ref m);
        procs[77, 3] = (ref TNetMsg m) => Singleton<FriendsSys>.Inst.RecMsg_FriendValue(ref m);
        procs[79, 1] = (ref TNetMsg m) => Singleton<AttackCitySys>.Inst.RecMsg_CityGuilds(ref m);
        procs[80, 1] = (ref TNetMsg m) => Singleton<CollectionSys>.Inst.RecMsg_Count(ref m);
        procs[80, 2] = (ref TNetMsg m) => Singleton<CollectionSys>.Inst.RecMsg_AllCount(ref m);
        procs[81, 1] = (ref TNetMsg m) => Singleton<ContestSys>.Inst.RecMsg_RivalUpdate(ref m);
        // Stored as a method group, like the UI handlers in RegisterAnswers.
        procs[82, 1] = UI090_CelebrationEvent.RecMsg_EventData;
        procs[83, 1] = (ref TNetMsg m) => Singleton<GetWarriorSys>.Inst.RecMsg_Warriors(ref m);
        // UI013_Formation also takes the answers 4-65, 4-67, 4-68, 4-152 and 4-153.
        procs[84, 1] = _UILogic.UI013_Formation.RecMsg_SubWar;
        procs[86, 1] = (ref TNetMsg m) => Singleton<FormationSys>.Inst.RecMsg_SupportBox(ref m);
        procs[GPlayerData.MSG_WARRIOR, GPlayerData.SUB_WARRIOR_EXP] = (ref TNetMsg m) => Singleton<GPlayerData>.Inst.RecMsg_WarriorExp(ref m);
        procs[ChapterLevelSys.MSG_STAGE_ACHIEVE, ChapterLevelSys.SUB_ALL_ACHIEVE] = (ref TNetMsg m) => Singleton<ChapterLevelSys>.Inst.RecMsg_StageAchieve(ref m);
        procs[ChapterLevelSys.MSG_STAGE_ACHIEVE, ChapterLevelSys.SUB_ONE_ACHIEVE] = (ref TNetMsg m) => Singleton<ChapterLevelSys>.Inst.RecMsg_StageAchieveFlag(ref m);
    }

    private static void OnMsgSent(int MsgNo, int SubNo, bool isImmediate, Action<byte> overTimeEvent)
    {
        // Only sends flagged immediate wait for an answer; other sends leave mWaiting and the busy
        // screen alone.
        if (isImmediate)
        {
            // For example, MsgNo 4 with SubNo 22 gives 4 * 256 + 22 = 1046. Keys stay distinct
            // only while SubNo is between 0 and 255, which a received SubNo, being a byte, always
            // is.
            mWaiting.Add(MsgNo * 256 + SubNo);
            // overTimeEvent is passed to LoadingSys unchanged; this class never calls it.
            Singleton<LoadingSys>.Inst.OpenBusyLoading(EBusyLoadingKind.SendSocket, MsgNo, SubNo, true, overTimeEvent);
        }
    }

    private static void OnMsgReceived(byte MsgNo, byte SubNo)
    {
        // Remove takes out one matching key and returns false when there is none, so pushes and
        // answers to sends that were not waiting close nothing. This is the only place a key
        // leaves the list.
        if (mWaiting.Remove(MsgNo * 256 + SubNo))
        {
            Singleton<LoadingSys>.Inst.CloseBusyLoading(EBusyLoadingKind.SendSocket, MsgNo, SubNo);
        }
    }

    /// <summary>
    /// LoginManager.DoConnect opens the mask before a login connect; a test connect opens none.
    /// </summary>
    private static void OnConnectEnded(bool testconnect)
    {
        // A test connect returns without touching the mask.
        if (!testconnect)
        {
            Singleton<AutoMaskChange>.Inst.Close();
        }
    }

    /// <summary>
    /// 3-70 card answers: a kind byte first, then the fields of RecMsg_(kind).
    /// </summary>
    private static void RecMsg_Card(ref TNetMsg Msg)
    {
        // The kind is read through ref Msg.Value before Msg is handed on, so each CardSys handler
        // starts after that byte.
        byte kind = TPacket.GetBufToByte(ref Msg.Value);
        switch (kind)
        {
            // Kinds 1 to 4 each go to the handler with the same number.
            case 1: Singleton<CardSys>.Inst.RecMsg_001(ref Msg); break;
            case 2: Singleton<CardSys>.Inst.RecMsg_002(ref Msg); break;
            case 3: Singleton<CardSys>.Inst.RecMsg_003(ref Msg); break;
            case 4: Singleton<CardSys>.Inst.RecMsg_004(ref Msg); break;
            // Kind 255 goes to RcsMsg_255.
            case 255: Singleton<CardSys>.Inst.RcsMsg_255(ref Msg); break;
            // Any other kind, 0 or 5 to 254, only logs a warning, and the rest of the message is
            // left unread.
            default: D.warn(string.Format("Card packet kind {0} unknown", kind)); break;
        }
    }
}
