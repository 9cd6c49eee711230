/*
 * Tests that world-side answers and pushes reach their receivers: the scene, bosses, parties,
 * events, counters, battles, dungeons, reports, cities, internal affairs and missions. Each test
 * pushes a payload in field order, calls Answer with the codes, and checks the singleton state
 * that should follow. Some tests prepare state first: a private flag set through reflection, a
 * pending count request, or a loaded warrior table.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests.Answers
{
    /// <summary>
    /// The scene, battles, dungeons, reports, counters, cities and internal affairs: answers and
    /// pushes reach their receivers.
    /// </summary>
    public class WorldAnswerTests : AnswerLink
    {
        [Fact]
        public void EmptyPlayersPushEndsThePlayerLoad()
        {
            PlayerManager players = MonoSingleton<PlayerManager>.Inst;
            // A count of zero with no players is enough to mark the load as received.
            TPacket.PushByte(0);
            Answer(70, 1);

            Assert.True(Field<bool>(players, "mIsReceiveLoadPlayer"));
        }

        [Fact]
        public void AreaBossPushReplacesTheList()
        {
            TPacket.PushByte(1);
            TPacket.PushType(new AreaBossListSys.sExistingAreaBoss { mNpcID = 6, mSceneID = 2, mIsAppear = true });
            Answer(71, 3);

            Assert.Equal(2, Assert.Single(Field<List<AreaBossListSys.sExistingAreaBoss>>(Singleton<AreaBossListSys>.Inst, "mExistingBosses")).mSceneID);
        }

        [Fact]
        public void PartiesPushSetsTheScenesParties()
        {
            TPacket.PushByte(1);
            TPacket.PushByte((byte)ETeamKind.Normal);
            // Party kind Normal, then 2 ids; the single party is expected to hold 11 and 12.
            TPacket.PushByte(2);
            TPacket.PushDWord(11);
            TPacket.PushDWord(12);
            Answer(74, 1);

            Assert.Equal(new uint[] { 11, 12 }, Assert.Single(Field<List<sSimplePartyType>>(Singleton<ScenesSimplePartySys>.Inst, "mPartyList")).PartyAy);
        }

        [Fact]
        public void EventStartAnswerEndsTheEvent()
        {
            TSM_EventManager events = Singleton<TSM_EventManager>.Inst;
            // The private flag is forced on so that a false value afterwards can only come from
            // the answer.
            typeof(TSM_EventManager).GetField("mInEvent", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(events, true);
            Answer(TSM_EventManager.MSG_EVENT, TSM_EventManager.SUB_EVENT_START);

            Assert.False(events.InEvent);
        }

        [Fact]
        public void CountAnswerFiresTheRequestsCallback()
        {
            Dictionary<ushort, sRoleCountInfo> got = null;
            // Registers the callback for count id 9; the answer below must deliver it a dictionary
            // keyed by that id.
            Singleton<RoleCountSys>.Inst.Send_RoleCountInfo(9, (success, infoAy) => got = infoAy);
            TPacket.PushByte(1);
            TPacket.PushWord(9);
            TPacket.PushByte(2);
            // The last byte, 5, is read as the count's Max.
            TPacket.PushByte(5);
            Answer(RoleCountSys.MSG_ROLE_COUNT, RoleCountSys.SUB_COUNT);

            Assert.Equal(5, got[9].Max);
        }

        [Fact]
        public void BattleEndAnswerSetsTheValuesGiven()
        {
            // The result screen reads the player's warriors' types.
            Login.LoginFlowTests.LoadTable("Warrior_C", StructReader.ReadsWarriorTypeArray, "LoadWarriorTypeAy");
            TPacket.PushByte(3);          // stars
            TPacket.PushByte(0);          // no prizes
            TPacket.PushByte(1);
            // One value entry, of type 0, carrying 77; mPrestige must end at 77.
            TPacket.PushByte(0);          // prestige
            TPacket.PushDWord(77);
            Answer(BattleSys.MSG_BATTLE, BattleSys.SUB_BATTLE_END);

            Assert.Equal(77u, Field<uint>(Singleton<BattleResultSys>.Inst, "mPrestige"));
        }

        [Fact]
        public void StageAnswerSetsTheRewardBoxes()
        {
            TPacket.PushByte(0);          // no team members
            TPacket.PushByte(0);          // no achievements
            // Two box bytes, 1 and 0; the first one lands in RewardBox[0].
            TPacket.PushByte(2);
            TPacket.PushByte(1);
            TPacket.PushByte(0);
            Answer(ENetCmd.C2M_STAGE, 1);

            Assert.Equal(1, MonoSingleton<DungeonSys>.Inst.RewardBox[0]);
        }

        [Fact]
        public void LevelReportAnswerSetsTheReports()
        {
            sLevelWarReport report = new sLevelWarReport(true);
            report.PlayerName = "Ma";
            report.TotalPower = 500;
            TPacket.PushByte(1);
            TPacket.PushType(report);
            Answer(6, 6);

            Assert.Equal("Ma", Singleton<WarReportSys>.Inst.LevelData[0].PlayerName);
            Assert.Equal(500u, Singleton<WarReportSys>.Inst.LevelData[0].TotalPower);
        }

        [Fact]
        public void AttackNoAnswerSetsTheCityAttacked()
        {
            TPacket.PushByte((byte)EResultCode.sRC_OK);
            // With the result code OK, the following word 12 becomes AttackCityNo.
            TPacket.PushWord(12);
            Answer((int)ClientMain.EMsgSC_Big.AttackCity, (int)ClientMain.EMsgSC_AttackCity.GetNowAttackCity);

            Assert.Equal(12, Singleton<AttackCitySys>.Inst.AttackCityNo);
        }

        [Fact]
        public void AskForAssistAnswerListsTheFriends()
        {
            TPacket.PushByte(1);
            TPacket.PushDWord(5);
            TPacket.PushWord(2);
            TPacket.PushString("Han");
            // One assisting friend: a dword 5, a word 2, the name "Han" and a byte 3, of which the
            // name is checked.
            TPacket.PushByte(3);
            Answer((int)ServerID.CMD_INTERNAL_AFFAIRS, (int)InternalAffairsServerID.CMD_ASK_FRIEND_ASSIST);

            Assert.Equal("Han", Assert.Single(Singleton<InternalAffairsSys>.Inst.m_SaveAssistList).m_PlayerName);
        }

        [Fact]
        public void GiveUpAnswerKeepsTheMissionsFlag()
        {
            TPacket.PushWord(321);
            Answer(18, 34);

            // The word 321 is kept unchanged as the mission flag.
            Assert.Equal(321, Field<ushort>(Singleton<MissionNavInfoSys>.Inst, "mGiveFlag"));
        }
    }
}
