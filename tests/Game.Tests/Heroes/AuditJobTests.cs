using Game.Tests.ScreenPrefabs;
using Xunit;

namespace Game.Tests.Heroes
{
    /// <summary>
    /// Send sites that no example ran before, as the end of Host/examples/pets.txt runs
    /// them after the with-role login: the lost title's taking off, the team's questions and
    /// buttons. Each test starts on UI002 and closes what it opened.
    /// </summary>
    [Collection("EngineLoop")]
    public class AuditJobTests : IClassFixture<HostRunFixture>
    {
        public AuditJobTests()
        {
            HostRun.Boot();
            HostRun.Mark();
        }

        /// <summary>
        /// UI002's team button opens UI035: with no team known yet its tap asks the server (7-6 kind
        /// 0) and the next opens the screen.
        /// </summary>
        private static void OpenTeam()
        {
            HostRun.Run("tap UI002/btnTeamInformation");
            HostRun.Until(() => Singleton<TeamMemberSys>.Inst.HaveTeam, 20);
            if (!MonoSingleton<UGUIManager>.Inst.IsUIVisible(35))
            {
                HostRun.Run("tap UI002/btnTeamInformation");
            }
        }

        /// <summary>
        /// The server's team, now training (team kind 1): UI035's faction button opens UI013's party
        /// page (4-152).
        /// </summary>
        private static void OpenPartyPage()
        {
            OpenTeam();
            HostRun.Push("7-6 byte:1 byte:1 word:3 byte:2 byte:0 dword:1001 byte:1 word:0 word:12 byte:0 string:趙雲 word:1 byte:1 dword:2005 byte:1 word:0 word:22 byte:0 string:黃忠 word:1");
            HostRun.Until(() => Singleton<TeamMemberSys>.Inst.isBeTrain, 20);
            HostRun.Run("tap UI035/Buttons/Button_OpenFaction");
        }

        [Fact]
        public void AWornTitleLostIsTakenOff()
        {
            HostRun.Run("tap UI002/Buttons/OpenArchUI");
            HostRun.Run("tap UI036/Buttons/B02");
            HostRun.Run("tap UI036/HaveTog");
            HostRun.Run("tap UI036/Buttons/EquipTitleBtnHandler");
            HostRun.Shows("UI036/mTitleNameText \"Veteran\"");
            HostRun.Mark();
            // The server takes title 2's flag (1996) away: the worn title comes off.
            HostRun.Push("4-118 byte:2 word:1996");
            HostRun.Sent("4-118 (2 bytes): 00 00");
            HostRun.Run("tap UI036/Buttons/CloseUI");
        }

        [Fact]
        public void ARequestToJoinTheTeamIsAgreed()
        {
            HostRun.Push("72-1 dword:9860 dword:9861 dword:2002 string:關羽 byte:1 word:0 byte:1 dword:28");
            HostRun.Shows("UI001/m_txtInquiryInfo \"關羽 (Lv 28) asks to join your team.\"");
            HostRun.Run("tap UI001/Inquiry/btnInquiryConfirm");
            HostRun.Sent("7-6 (6 bytes): 05 d2 07 00 00 02");
            HostRun.Sent("4-141 (6 bytes): 01 d2 07 00 00 01");
        }

        [Fact]
        public void AnInvitationsEndIsAnswered()
        {
            HostRun.Push("4-141 byte:1 byte:12 string:馬超 dword:0 dword:2003");
            HostRun.Push("4-141 byte:1 byte:2 string:馬超 dword:9862");
            HostRun.Sent("7-6 (6 bytes): 03 d3 07 00 00 00");
            HostRun.Shows("UI005/MessageText \"馬超's team invitation is closed.\"");
        }

        [Fact]
        public void AChatSendersInformationInvitesHimToTheTeam()
        {
            const string ZHANG_FEI = "dword:2001 hex:e5bcb5e9a39b00000000000000000000 byte:0 word:30 word:0 word:0 byte:0 byte:0 hex:00000000000000000000000000000000 dword:0 byte:0 byte:0 byte:1 word:0";
            HostRun.Push("12-2 byte:1 byte:1 dword:2001 dword:0 " + ZHANG_FEI + " dword:0 hex:00000000000000000000000000000000 byte:0 word:0 word:0 word:0 byte:0 byte:0 hex:00000000000000000000000000000000 dword:0 byte:0 byte:0 byte:0 word:0 string:今晚城外見。");
            HostRun.Until(() => HostRun.Printed.Contains("push 12-2"), 20);
            HostRun.Run("tap UI103/btnChatUI");
            HostRun.Run("tap UI103/PnlChatUI/Chat/List/0/chatItem.BtnIcon");
            HostRun.Sent("1-5");
            HostRun.Push("1-5 byte:108 byte:1 " + ZHANG_FEI);
            HostRun.Shows("UI108/lblPersonName \"張飛\"");
            HostRun.Run("tap UI108/Buttons/OnClickInfoBtn_5");
            HostRun.Sent("7-6 (5 bytes): 02 d1 07 00 00");
            HostRun.Run("tap UI103/PnlChatUI/btnBack");
        }

        [Fact]
        public void TheLeaderChangesTheTeamsKindAndLeaderThenHisButtonsSendNothing()
        {
            OpenTeam();
            HostRun.Run("tap UI035/Buttons/Button_ChangeTeamKindClick");
            HostRun.Sent("7-6 (2 bytes): 09 0");
            HostRun.Run("tap UI035/Buttons/Button_ChangeLeader_1");
            HostRun.Sent("7-6 (5 bytes): 07 d5 07 00 00");
            // The server's team after the change: 黃忠 leads.
            HostRun.Push("7-6 byte:1 byte:0 word:3 byte:2 byte:0 dword:2005 byte:1 word:0 word:22 byte:0 string:黃忠 word:1 byte:1 dword:1001 byte:1 word:0 word:12 byte:0 string:趙雲 word:1");
            HostRun.Until(() => !Singleton<TeamMemberSys>.Inst.isLeader, 20);
            HostRun.Mark();
            HostRun.Run("tap UI035/Buttons/Button_ChangeLeader_1");
            HostRun.Run("tap UI035/Buttons/Button_ChangeTeamKindClick");
            HostRun.Frames(1);
            Assert.DoesNotContain("game: <- 7-6", HostRun.Printed);
            HostRun.Run("tap UI035/Buttons/OnSimpleTeamClickEvent_0");
            HostRun.Until(() => !MonoSingleton<UGUIManager>.Inst.IsUIVisible(35), 20);
        }

        [Fact]
        public void APetSkillBookIsUsedOnAPetWithNoSecondSkill()
        {
            HostRun.Run("tap UI002/Buttons/OpenPetInfo");
            HostRun.Run("tap UI021/mScrollSys/List/0/mTrainUnit.mBtn");
            HostRun.Run("tap UI148/mScroll/List/2/mItem.mPetIcon.mBtnIcon");
            // No book in the bag: BagPetSkill's message, nothing sent.
            HostRun.Run("tap UI148/mRight.mAcquiredSkill.mBtnSkill");
            HostRun.Shows("UI005/MessageText \"You have no skill book for this pet.\"");
            // The server hands a book (bag slot 17): the bag's pet skill mode lists it, its button uses it.
            HostRun.Push("3-10 byte:1 byte:2 dword:50 word:0 word:0 byte:1 word:17 hex:8426010000000000000000000000000000000000ff0090000000000000000000000000000000000000000000000000000000");
            HostRun.Until(() => HostRun.Printed.Contains("push 3-10"), 20);
            HostRun.Frames(1);
            HostRun.Run("tap UI148/mRight.mAcquiredSkill.mBtnSkill");
            HostRun.Shows("UI071/mMainInfo.Name \"Book of Bite\"");
            HostRun.Run("tap UI071/mMainInfo.LeftBtn");
            HostRun.Sent("40-6 (7 bytes): 11 00 84 26 02 00 01");
            HostRun.Run("tap UI148/mTop.mBtnClose");
        }

        [Fact]
        public void ATrainingTeamsFactionButtonOpensThePartyPageAndAsksItsMembers()
        {
            OpenPartyPage();
            HostRun.Sent("4-152 (0 bytes)");
            // The answer lays the members out: 趙雲's first warrior (500) stands on place 1.
            HostRun.Until(() => Singleton<FormationSys>.Inst.GetPartyFormation()[0].WarID != 0, 20);
            HostRun.Run("drag UI013/mMgrObj/0/PosObj 0 0");
            HostRun.Shows("UI013/mTeamPartyUI.MemberPower \"<color=#FF5943FF>500</color>\"");
            HostRun.Run("tap UI013/Buttons/CloseUI");
            HostRun.Run("tap UI035/Buttons/OnSimpleTeamClickEvent_0");
            HostRun.Until(() => !MonoSingleton<UGUIManager>.Inst.IsUIVisible(35), 20);
        }

        /// <summary>
        /// The party page's leader (趙雲) drags his second warrior (place 2): dropped outside the
        /// places it goes back and nothing is sent; dropped on 黃忠's second warrior (place 4) the
        /// two swap, 4-153 sends the places and its answer lays the page out anew.
        /// </summary>
        [Fact]
        public void ThePartyLeadersDragSendsTheNewPlacesAndADropOutsideSendsNothing()
        {
            OpenPartyPage();
            HostRun.Until(() => Singleton<FormationSys>.Inst.GetPartyFormation()[1].WarID != 0, 20);
            HostRun.Run("drag UI013/mMgrObj/1/PosObj 0 300");
            HostRun.Frames(1);
            Assert.DoesNotContain("game: <- 4-153", HostRun.Printed);
            HostRun.Run("drag UI013/mMgrObj/1/PosObj 248 5");
            HostRun.Sent("4-153 (6 bytes): 01 04 03 02 ff ff");
            HostRun.Until(() => HostRun.Printed.Contains("game: -> 4-153"), 20);
            HostRun.Frames(1);
            HostRun.Run("drag UI013/mMgrObj/3/PosObj 0 0");
            HostRun.Shows("UI013/mTeamPartyUI.MemberPower \"<color=#FF5943FF>200</color>\"");
            HostRun.Run("tap UI013/Buttons/CloseUI");
            HostRun.Until(() => !MonoSingleton<UGUIManager>.Inst.IsUIVisible(13), 20);
        }
    }
}
