using Game.Tests.ScreenPrefabs;
using UnityEngine;
using Xunit;

namespace Game.Tests.People
{
    /// <summary>
    /// The people part's jobs from the with-role login (HostRun's shared boot): taps as Host runs
    /// them, pushes typed on the game server's input, the requests the server prints, what the
    /// screens show. Each test starts on UI002 and closes what it opened.
    /// </summary>
    [Collection("EngineLoop")]
    public class PeopleJobTests : IClassFixture<HostRunFixture>
    {
        private const string ZHANG_FEI = "dword:2001 hex:e5bcb5e9a39b00000000000000000000 byte:0 word:30 word:0 word:0 byte:0 byte:0 hex:00000000000000000000000000000000 dword:0 byte:0 byte:0 byte:1 word:0";
        private const string NOBODY = "dword:0 hex:00000000000000000000000000000000 byte:0 word:0 word:0 word:0 byte:0 byte:0 hex:00000000000000000000000000000000 dword:0 byte:0 byte:0 byte:0 word:0";
        /// <summary>
        /// The letters' date, 2100-01-01 09:36 (OLE date): MailSys drops a letter eight days after
        /// its date by the device's clock, so a date ahead of today keeps it (UI104 shows 7 days).
        /// </summary>
        private const string FACTION = "10-11 word:7 dword:1001 string:桃園 byte:3 dword:2 dword:2 dword:500 dword:120 string:明日午時城外集合。 byte:0 byte:0 byte:0 byte:0 dword:1000 byte:0 byte:1 byte:0 byte:1 byte:1 byte:20 byte:0 byte:0 byte:3 word:10 word:20 word:30 byte:3 byte:6 hex:010101010101010100000000000000000000 byte:3 byte:6 hex:020202020202020200000000000000000000";
        private const string DATE = "hex:66666666b6d5f140";

        public PeopleJobTests()
        {
            HostRun.Boot();
            HostRun.Mark();
        }

        /// <summary>A Host line, then frames until the printout holds what is awaited.</summary>
        private static void Run(string line, string awaited)
        {
            HostRun.Run(line);
            HostRun.Until(() => HostRun.Printed.Contains(awaited), 30);
            Assert.Contains(awaited, HostRun.Printed);
        }

        private static void Push(string line, string awaited)
        {
            HostRun.Push(line);
            HostRun.Until(() => HostRun.Printed.Contains(awaited), 30);
            Assert.Contains(awaited, HostRun.Printed);
        }

        private static string Text(string path)
        {
            GameObject go = global::Host.Program.Find(path);
            return go != null ? go.GetComponent<UnityEngine.UI.Text>().text : null;
        }

        /// <summary>Frames until the text at that path is the one awaited; then it must be.</summary>
        private static void Shows(string path, string awaited)
        {
            HostRun.Until(() => Text(path) == awaited, 30);
            Assert.Equal(awaited, Text(path));
        }

        /// <summary>A screen's close tap, then frames until it is gone.</summary>
        private static void Close(string line, int screen)
        {
            HostRun.Run(line);
            HostRun.Until(() => !MonoSingleton<UGUIManager>.Inst.IsUIVisible(screen), 30);
            Assert.False(MonoSingleton<UGUIManager>.Inst.IsUIVisible(screen));
        }


        /// <summary>
        /// In a faction (the server's 10-11, typed on its input): the tap asks the faction's data,
        /// UI137 lists its members online and on the members page; leaving (UI001's Leave button) sends
        /// 10-8, and the answer leaves the player with none.
        /// </summary>
        [Fact]
        public void FactionListsItsMembersAndTheLeaveIsSent()
        {
            Push(FACTION, "push 10-11");
            HostRun.Until(() => Singleton<GPlayerData>.Inst.FactionID == 7, 30);
            Run("tap UI002/Buttons/OnFactionClickEvent", "-> 10-12");
            Shows("UI137/m_txtFactionNameAndID", "桃園 (ID: 7)");
            Assert.Equal("明日午時城外集合。", Text("UI137/m_txtFactionBulletin"));
            Shows("UI137/m_isOnlineMembersScrollSys/List/1/m_Item.txtMemberName", "張飛");
            Assert.Equal("趙雲", Text("UI137/m_isOnlineMembersScrollSys/List/0/m_Item.txtMemberName"));
            HostRun.Run("tap UI137/Buttons/OnTopTabPageClickEvent_2");
            Shows("UI137/m_FactionMemberUI.m_MemberInfoMenuTab.isMemberInfoMenuScrollSys/List/1/m_Item.txtContributionWeek", "40");

            HostRun.Run("tap UI137/Buttons/OnFactionMainClickEvent_999");
            HostRun.Until(() => HostRun.Show().Contains("\"Leave your faction?\""), 30);
            Assert.Equal("Leave", Text("UI001/m_txtInquiryCancel"));
            Assert.DoesNotContain("<- 10-8", HostRun.Printed);
            Run("tap UI001/Inquiry/btnInquiryCancel", "<- 10-8");
            HostRun.Until(() => Singleton<GPlayerData>.Inst.FactionID == 0 && !MonoSingleton<UGUIManager>.Inst.IsUIVisible(137), 30);
            Assert.Equal(0, Singleton<GPlayerData>.Inst.FactionID);
            Assert.False(MonoSingleton<UGUIManager>.Inst.IsUIVisible(137));
        }

        /// <summary>
        /// The game guide (UI134, FunctionGuide_C's rows): the first page lists its two entries open
        /// at the player's level (not the level-60 one), an entry shows its text, the second page
        /// its own entry; the first entry's button starts its event (19-10 with 9221) and the talk
        /// that answers shows on UI046.
        /// </summary>
        [Fact]
        public void GuideListsItsEntriesAndItsButtonStartsTheEvent()
        {
            HostRun.Run("tap UI002/Buttons/OpenGuideUI");
            Shows("UI134/mSubPageNameAy_1", "Training");
            Assert.Equal("The gatekeeper", Text("UI134/mSubPageNameAy_0"));
            Assert.Equal("Talk to the gatekeeper at the east gate.", Text("UI134/mInfoText"));
            Assert.Null(global::Host.Program.Find("UI134/mSubPageBtnAy_2"));
            HostRun.Run("tap UI134/mSubPageBtnAy_1");
            Shows("UI134/mInfoText", "Train your warriors in the training hall.");
            HostRun.Run("tap UI134/mMainPageBtnAy_1");
            Shows("UI134/mSubPageNameAy_0", "Daily missions");
            Assert.Null(global::Host.Program.Find("UI134/mSubPageBtnAy_1"));

            HostRun.Run("tap UI134/mMainPageBtnAy_0");
            Run("tap UI134/mActionBtn", "<- 19-10 (10 bytes): 05 24 00 00");
            Shows("UI046/TalkText", "Halt! The gate is closed after dark.");
            Assert.False(MonoSingleton<UGUIManager>.Inst.IsUIVisible(134));
            for (int i = 0; i < 4 && MonoSingleton<UGUIManager>.Inst.IsUIVisible(46); i++)
            {
                HostRun.Run("tap UI046/NextBtn");
                HostRun.Frames(0.5);
            }
            Assert.False(MonoSingleton<UGUIManager>.Inst.IsUIVisible(46));
            Assert.True(MonoSingleton<UGUIManager>.Inst.IsUIVisible(2));
            // The event's answer moved main mission 9500 on: the server takes it back.
            Push("18-1 byte:0 word:9500 word:0", "push 18-1");
        }

        /// <summary>
        /// The notice from within the game (UI053's notice button): UI058 shows the download
        /// server's game notice (Notice.txt, kind 0); its OK closes it.
        /// </summary>
        [Fact]
        public void SettingsNoticeShowsTheGameNotice()
        {
            // The login leaves its notice page on the page stack, so an earlier screen's close may
            // have brought the notice back over UI002: its OK first.
            if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(58))
            {
                Close("tap UI058/mBtnNoticeOK", 58);
            }
            HostRun.Run("tap UI002/Buttons/OpenSysSetting");
            HostRun.Run("tap UI053/BtnObj/Btn_Announce");
            Shows("UI058/Notice/List/0/noticeItem.Content", "Welcome. This game runs against the local stand-in servers on this machine.");
            Close("tap UI058/mBtnNoticeOK", 58);
            // The settings come back under it unless the login's notice page was the one below.
            if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(53))
            {
                Close("tap UI053/BtnObj/Btn_Close", 53);
            }
            Assert.True(MonoSingleton<UGUIManager>.Inst.IsUIVisible(2));
        }

        /// <summary>
        /// The branch list from the settings (UI053's branch button, 3-7): UI116 lists three
        /// branches, the second busy; the branch the player is in closes it with no request, the
        /// exit button too. (The change itself, 3-6, is the world part's test from UI002.)
        /// </summary>
        [Fact]
        public void SettingsBranchListSkipsTheCurrentBranch()
        {
            HostRun.Run("tap UI002/Buttons/OpenSysSetting");
            Run("tap UI053/BtnObj/Btn_ChangeBranch", "<- 3-7");
            HostRun.Until(() => MonoSingleton<UGUIManager>.Inst.IsUIVisible(116), 30);
            HostRun.Frames(0.5);
            string shown = HostRun.Show();
            Assert.Matches("UI116/Items/List/0/mItem_0.Name \"[^\"]*\\(1\\)\"", shown);
            Assert.Matches("UI116/Items/List/1/mItem_0.Name \"[^\"]*\\(3\\)\"", shown);
            Assert.Contains("UI116/Items/List/0/mItem_1.TypeImage", shown);
            Assert.DoesNotContain("UI116/Items/List/0/mItem_0.TypeImage", shown);

            Assert.Equal(1, MonoSingleton<SceneSys>.Inst.Branch);
            Close("tap UI116/Items/List/0/mItem_0.Unit", 116);
            HostRun.Frames(1);
            Assert.DoesNotContain("<- 3-6", HostRun.Printed);
            HostRun.Run("tap UI053/BtnObj/Btn_ChangeBranch");
            HostRun.Until(() => MonoSingleton<UGUIManager>.Inst.IsUIVisible(116), 30);
            Close("tap UI116/Btn_Exit", 116);
            Assert.DoesNotContain("<- 3-6", HostRun.Printed);

            Close("tap UI053/BtnObj/Btn_Close", 53);
        }

        /// <summary>
        /// UI005's central message: a letter over 100 characters shows "The letter is too long."
        /// (and the text is cleared), the next send's "Write the letter first." replaces it, and
        /// the message goes after its three seconds; no letter goes out.
        /// </summary>
        [Fact]
        public void MessageIsReplacedByTheNextAndGoesAfterItsTime()
        {
            HostRun.Run("tap UI002/Buttons/OpenMail");
            HostRun.Run("tap UI104/Buttons/ShowSendHandler_1");
            HostRun.Run("type UI104/SendName 張飛");
            HostRun.Run("type UI104/SendText " + new string('長', 101));
            HostRun.Run("tap UI104/Buttons/Send008_010Handler");
            Shows("UI005/MessageText", "The letter is too long.");
            HostRun.Run("tap UI104/Buttons/Send008_010Handler");
            Shows("UI005/MessageText", "Write the letter first.");
            HostRun.Until(() => global::Host.Program.Find("UI005/MessageObj") == null, 10);
            Assert.Null(global::Host.Program.Find("UI005/MessageObj"));
            Assert.DoesNotContain("<- 8-10", HostRun.Printed);

            HostRun.Run("tap UI104/Buttons/CloseSendHandler_1");
            Close("tap UI104/Buttons/Button_CloseOnClick", 104);
        }

        [Fact]
        public void MailTakesAnAttachmentReadsALetterRefusesNoRecipientAndSends()
        {
            Push("73-1 dword:1001 byte:1 dword:0 dword:0 dword:2001 dword:0 dword:0 " + DATE + " hex:" + new string('0', 200), "<- 1-5 (6 bytes): 68 01 d1 07");
            Push("73-2 byte:0 dword:1001 dword:5001 " + DATE + " byte:0 dword:0 dword:0 dword:0 dword:0 dword:0 word:1 dword:5 word:0 dword:0 word:0 dword:0 word:0 dword:0", "push 73-2");
            HostRun.Run("tap UI002/Buttons/OpenMail");
            Run("tap UI104/Buttons/Send008_011Handler", "<- 8-11 (6 bytes): 02 01 89 13 00 00");
            HostRun.Run("tap UI104/Buttons/Button_ChangeMissionOnClick_2");
            Shows("UI104/MailTitleText", "張飛");

            HostRun.Run("tap UI104/Buttons/ShowSendHandler_1");
            HostRun.Run("tap UI104/Buttons/Send008_010Handler");
            Shows("UI005/MessageText", "Write the name of whom the letter goes to.");
            Assert.DoesNotContain("<- 8-10", HostRun.Printed);
            HostRun.Run("type UI104/SendName 張飛");
            HostRun.Run("type UI104/SendText 明日見");
            Run("tap UI104/Buttons/Send008_010Handler", "<- 8-10");
            Shows("UI005/MessageText", "The letter is sent.");

            HostRun.Run("tap UI104/Buttons/CloseSendHandler_1");
            Close("tap UI104/Buttons/Button_CloseOnClick", 104);
        }

        /// <summary>
        /// The System tab's delete: with two item letters, the second chosen, the delete removes
        /// that one (and not the first).
        /// </summary>
        [Fact]
        public void MailDeletesTheChosenItemLetter()
        {
            Push("73-2 byte:0 dword:1001 dword:5011 " + DATE + " byte:0 dword:0 dword:0 dword:0 dword:0 dword:0 word:1 dword:5 word:0 dword:0 word:0 dword:0 word:0 dword:0", "push 73-2");
            HostRun.Mark();
            Push("73-2 byte:0 dword:1001 dword:5012 " + DATE + " byte:0 dword:0 dword:0 dword:0 dword:0 dword:0 word:1 dword:5 word:0 dword:0 word:0 dword:0 word:0 dword:0", "push 73-2");
            HostRun.Until(() => Singleton<MailSys>.Inst.mSystemItemList.Exists(m => m.ItemData.SN == 5012), 30);
            HostRun.Run("tap UI002/Buttons/OpenMail");
            HostRun.Run("tap UI104/SystemSCRsys/List/1/mailItem.Button_Chapter");
            HostRun.Run("tap UI104/Buttons/DelMailHandler");
            HostRun.Frames(1);
            Assert.DoesNotContain(Singleton<MailSys>.Inst.mSystemItemList, m => m.ItemData.SN == 5012);
            Assert.Contains(Singleton<MailSys>.Inst.mSystemItemList, m => m.ItemData.SN == 5011);

            HostRun.Run("tap UI104/SystemSCRsys/List/0/mailItem.Button_Chapter");
            HostRun.Run("tap UI104/Buttons/DelMailHandler");
            HostRun.Frames(1);
            Assert.DoesNotContain(Singleton<MailSys>.Inst.mSystemItemList, m => m.ItemData.SN == 5011);
            Close("tap UI104/Buttons/Button_CloseOnClick", 104);
        }

        [Fact]
        public void FriendsListRefuseOwnNameAcceptAnInvitationAndRemoveAFriend()
        {
            Push("77-1 byte:2 byte:3 dword:2001 word:120 word:0 byte:0 byte:3 dword:2002 word:80 word:0 byte:0", "push 77-1");
            Run("tap UI002/Buttons/OpenFriends", "-> 8-12 (658 bytes)");
            Shows("UI105/FriendsListSCRsys/List/0/mItem_1.roleName", "劉備");
            Assert.Equal("張飛", Text("UI105/FriendsListSCRsys/List/0/mItem_0.roleName"));

            HostRun.Run("type UI105/SearchKindInputField 趙雲");
            HostRun.Run("tap UI105/Buttons/SearchAddFriend");
            Shows("UI005/MessageText", "You cannot be your own friend.");
            Assert.DoesNotContain("<- 8-12 (9 bytes)", HostRun.Printed);

            Push("77-2 dword:2003 byte:2", "<- 8-12 (14 bytes)");
            Shows("UI105/FriendsListSCRsys/List/0/mItem_0.roleName", "馬超");
            Run("tap UI105/FriendsListSCRsys/List/0/mItem_0.Status1B01", "<- 8-12 (5 bytes): 03 d3 07 00 00");
            Run("tap UI105/FriendsListSCRsys/List/0/mItem_1.Status1B02", "<- 8-13 (5 bytes): 01 d2 07 00 00");

            Close("tap UI105/Buttons/Button_CloseOnClick", 105);
        }

        [Fact]
        public void LeaderboardShowsItsPlayers()
        {
            Run("tap UI002/Buttons/OpenLeaderBoard", "-> 15-102");
            Shows("UI106/PlayerScroll/List/1/mUnit.Name", "劉備");
            Assert.Equal("張飛", Text("UI106/PlayerScroll/List/0/mUnit.Name"));
            Assert.Contains("<- 15-101", HostRun.Printed);

            Close("tap UI106/Buttons/LastPage", 106);
        }

        [Fact]
        public void SettingsKeepTheSoundAndTheSerialNumberIsAsked()
        {
            HostRun.Run("tap UI002/Buttons/OpenSysSetting");
            bool sound = Singleton<SettingSys>.Inst.soundEnable;
            HostRun.Run("tap UI053/RightGroup/Switch_2");
            Assert.Equal(!sound, Singleton<SettingSys>.Inst.soundEnable);
            Singleton<SettingSys>.Inst.Load();
            Assert.Equal(!sound, Singleton<SettingSys>.Inst.soundEnable);

            HostRun.Run("tap UI053/BtnObj/Btn_ChangePrize");
            HostRun.Run("tap UI093/mBtn");
            Shows("UI005/MessageText", "Write the serial number.");
            Assert.DoesNotContain("<- 1-111", HostRun.Printed);
            HostRun.Run("tap UI053/BtnObj/Btn_ChangePrize");
            HostRun.Run("type UI093/mSerialNumber ABCD-1234");
            Run("tap UI093/mBtn", "<- 1-111 (17 bytes)");

            // The sound back as it was, for the tests after this one.
            HostRun.Run("tap UI053/RightGroup/Switch_2");
            Close("tap UI053/BtnObj/Btn_Close", 53);
        }

        [Fact]
        public void ChatSenderShowsHisInformationAndBlockingStopsThePrivateLine()
        {
            Push("12-2 byte:1 byte:1 dword:2001 dword:0 " + ZHANG_FEI + " " + NOBODY + " string:今晚城外見。", "push 12-2");
            HostRun.Run("tap UI103/btnChatUI");
            Run("tap UI103/PnlChatUI/Chat/List/0/chatItem.BtnIcon", "<- 1-5 (6 bytes): 6c 01 d1 07 00 00");
            Push("1-5 byte:108 byte:1 " + ZHANG_FEI, "push 1-5");
            Shows("UI108/lblPersonName", "張飛");
            Assert.Equal("LV 30", Text("UI108/lblPersonLV"));

            Run("tap UI108/Buttons/OnClickInfoBtn_4", "<- 12-4 (6 bytes): 00 01 d1 07 00 00");
            HostRun.Run("tap UI108/Buttons/OnClickInfoBtn_2");
            Shows("UI005/MessageText", "You have blocked this player.");
            Run("tap UI108/Buttons/OnClickInfoBtn_4", "<- 12-4 (6 bytes): 01 01 d1 07 00 00");
            HostRun.Run("tap UI108/Buttons/OnClickInfoBtn_2");
            HostRun.Run("type UI103/inputMSGField 今晚我去。");
            Run("tap UI103/PnlChatUI/btnInput", "<- 12-1 (31 bytes): 05 d1 07 00 00");

            HostRun.Run("tap UI103/PnlChatUI/btnBack");
            HostRun.Until(() => global::Host.Program.Find("UI103/PnlChatUI") == null, 30);
            Assert.Null(global::Host.Program.Find("UI103/PnlChatUI"));
        }

        [Fact]
        public void TeamIsAskedAndATeamAroundIsAskedToJoin()
        {
            Run("tap UI002/btnTeamInformation", "-> 7-6 (53 bytes)");
            HostRun.Until(() => Singleton<TeamMemberSys>.Inst.HaveTeam, 30);
            Assert.True(Singleton<TeamMemberSys>.Inst.HaveTeam);
            HostRun.Run("tap UI002/btnTeamInformation");
            HostRun.Until(() => MonoSingleton<UGUIManager>.Inst.IsUIVisible(35), 30);
            Assert.True(MonoSingleton<UGUIManager>.Inst.IsUIVisible(35));
            Run("tap UI035/Buttons/OnSimpleTeamTabClickEvent_0", "<- 7-6 (2 bytes): 0a 00");
            Shows("UI035/m_isSTMenuScrollSys/List/1/m_Item.txtHeroName", "魏延");
            Run("tap UI035/m_isSTMenuScrollSys/List/0/m_Item.btnWant", "<- 7-6 (9 bytes): 04 06 00 e9 bb 83 e5 bf a0");

            Close("tap UI035/Buttons/OnSimpleTeamClickEvent_0", 35);
        }

        [Fact]
        public void SwornSwitchesItsPanels()
        {
            HostRun.Run("tap UI002/Buttons/OpenSworn");
            HostRun.Run("tap UI113/Buttons/ShowSwornUI_1");
            UI113_Sworn sworn = MonoSingleton<UGUIManager>.Inst.GetUIComponent(113) as UI113_Sworn;
            Assert.True(sworn.ESwornMainObj.activeSelf);
            Assert.False(sworn.SSwornMainObj.activeSelf);
            Assert.Equal("Sworn brothers", Text("UI113/mPageButton_1.TopObj/L01"));
            HostRun.Run("tap UI113/Buttons/ShowSwornUI_0");
            Assert.True(sworn.SSwornMainObj.activeSelf);
            Assert.Equal("Special sworn brothers", Text("UI113/mPageButton_1.TopObj/L01"));
            HostRun.Run("tap UI113/Buttons/onBackPage");
            Close("tap UI113/Buttons/Button_CloseOnClick", 113);
        }

        /// <summary>
        /// UI126 Options from a lost battle: the server's battle (4-160, typed) given up on UI011
        /// sends its end (4-161); UI034's first shortcut opens UI126 with the forge and the
        /// equipment rooms; a room opens UI032, whose return brings UI126 back, and its close UI002.
        /// A return to UI002 (UI156's close, ReturnToMainUI) comes first, as in a session.
        /// </summary>
        [Fact]
        public void OptionsFromALostBattleListTheRoomsAndOpenOne()
        {
            HostRun.Run("tap UI002/Buttons/OpenAreaBossList");
            HostRun.Until(() => MonoSingleton<UGUIManager>.Inst.IsUIVisible(156), 30);
            Close("tap UI156/mButtonForClosing", 156);
            Push("4-160 byte:0 byte:0 word:600 byte:1 word:601", "push 4-160");
            HostRun.Until(() => MonoSingleton<BattleSys>.Inst.IsInBattle && MonoSingleton<UGUIManager>.Inst.IsUIVisible(11), 30);
            Run("tap UI011/Buttons/BattleGiveUP", "<- 4-161");
            Shows("UI034/OtherTrain/List/0/mUnit.Name", "Grow your equipment");
            HostRun.Run("tap UI034/OtherTrain/List/0/mUnit.Hint");
            Shows("UI126/mScrollSys/List/1/mOptions.Name", "Grow: Weapon");
            Assert.Equal("Forge", Text("UI126/mScrollSys/List/0/mOptions.Name"));
            Assert.Equal("Equipment", Text("UI126/mTitle"));

            HostRun.Run("tap UI126/mScrollSys/List/1/mOptions.Button");
            HostRun.Until(() => MonoSingleton<UGUIManager>.Inst.IsUIVisible(32), 30);
            Assert.False(MonoSingleton<UGUIManager>.Inst.IsUIVisible(126));
            HostRun.Run("tap UI032/mReturnBtn");
            HostRun.Until(() => MonoSingleton<UGUIManager>.Inst.IsUIVisible(126), 30);
            Assert.True(MonoSingleton<UGUIManager>.Inst.IsUIVisible(126));
            Assert.False(MonoSingleton<UGUIManager>.Inst.IsUIVisible(32));
            Close("tap UI126/Buttons/CloseUI", 126);
            Assert.True(MonoSingleton<UGUIManager>.Inst.IsUIVisible(2));
            Assert.True(MonoSingleton<UGUIManager>.Inst.IsUIVisible(8));
            Assert.True(MonoSingleton<UGUIManager>.Inst.IsUIVisible(103));
        }

        /// <summary>
        /// The faction's activities (UI137's activity page, ActData_C 34 and 35) open UI138: the
        /// celebrities the faction's 25-50 answer names, titled, with their names asked (1-5, asker
        /// 138) and pushed; the reward boxes' page lists the members, and a box sent with none left
        /// shows the game's message and sends nothing.
        /// </summary>
        [Fact]
        public void FactionActivitiesShowTheCelebritiesAndRefuseABoxNotThere()
        {
            const string ACTS = "UI137/m_sFactionActivityUI.isActivityMenuScrollSys/List/";
            Push(FACTION, "push 10-11");
            HostRun.Until(() => Singleton<GPlayerData>.Inst.FactionID == 7, 30);
            Run("tap UI002/Buttons/OnFactionClickEvent", "<- 25-50 (4 bytes): 07 00 00 00");
            HostRun.Until(() => MonoSingleton<UGUIManager>.Inst.IsUIVisible(137), 30);
            HostRun.Run("tap UI137/Buttons/OnTopTabPageClickEvent_3");
            Shows(ACTS + "1/m_Item.txtActivityKind", "Reward boxes");
            Assert.Equal("Famous members", Text(ACTS + "0/m_Item.txtActivityKind"));

            Run("tap " + ACTS + "0/m_Item.btnActivityImplement", "<- 1-5 (10 bytes): 8a 02 d1 07 00 00 e9 03 00 00");
            Push("1-5 byte:138 byte:2 " + ZHANG_FEI + " " + ZHANG_FEI.Replace("dword:2001 hex:e5bcb5e9a39b", "dword:1001 hex:e8b699e99bb2"), "push 1-5");
            Shows("UI138/mWelfareInfo.mScrollSys/List/1/mItem.mConditionInfo", "趙雲");
            Assert.Equal("Best giver No.1", Text("UI138/mWelfareInfo.mScrollSys/List/1/mItem.mTitle"));
            Assert.Equal("Best fighter No.1", Text("UI138/mWelfareInfo.mScrollSys/List/0/mItem.mTitle"));
            Assert.Equal("張飛", Text("UI138/mWelfareInfo.mScrollSys/List/0/mItem.mConditionInfo"));
            Close("tap UI138/Buttons/CloseUI", 138);

            HostRun.Run("tap UI002/Buttons/OnFactionClickEvent");
            HostRun.Until(() => MonoSingleton<UGUIManager>.Inst.IsUIVisible(137), 30);
            HostRun.Run("tap UI137/Buttons/OnTopTabPageClickEvent_3");
            HostRun.Run("tap " + ACTS + "1/m_Item.btnActivityImplement");
            Shows("UI138/mFactionBoxInfo.mScrollSys/List/1/mItem.txtMemberName", "張飛");
            Assert.Equal("Boxes left: 0", Text("UI138/mFactionBoxInfo.HasRewardBox"));
            HostRun.Run("tap UI138/mFactionBoxInfo.mScrollSys/List/1/mItem.btnSend");
            Shows("UI005/MessageText", "The faction has no boxes left.");
            Assert.DoesNotContain("<- 15-4", HostRun.Printed);

            Close("tap UI138/Buttons/CloseUI", 138);
            // The server takes the faction back (10-11 with none), for the tests after this one.
            Push("10-11 word:0 dword:0 string: byte:0 dword:0 dword:0 dword:0 dword:0 string: byte:0 byte:0 byte:0 byte:0 dword:0 byte:0 byte:0 byte:0 byte:0 byte:0 byte:0 byte:0 byte:0 byte:0 byte:0 byte:0 byte:0 byte:0", "push 10-11");
            HostRun.Until(() => Singleton<GPlayerData>.Inst.FactionID == 0, 30);
            Assert.True(MonoSingleton<UGUIManager>.Inst.IsUIVisible(2));
        }

        /// <summary>
        /// UI117 Placard at the login of a player past the teaching: the server logs the player in
        /// again (with-role.txt's 1-71, typed, with the teaching's end flag 806); the placards come
        /// from the download server, page by page; "don't show again" ticked sends the page's flag
        /// (4-55), and after the last page found the screen closes.
        /// </summary>
        [Fact]
        public void PlacardPagesShowAtALoginPastTheTeaching()
        {
            Push(HostRun.Role().Replace(" word:1 word:1996 ", " word:2 word:1996 word:806 "), "T_LoginPic_001.png 200");
            HostRun.Until(() => MonoSingleton<UGUIManager>.Inst.IsUIVisible(117) && Picture() != null, 30);
            Assert.NotNull(Picture());

            HostRun.Run("tap UI117/ClickToggle");
            Run("tap UI117/Buttons/Btn_CloseUI", "<- 4-55 (2 bytes): a7 1b");
            HostRun.Until(() => HostRun.Printed.Contains("T_LoginPic_002.png 200") && Picture() != null, 30);
            Assert.True(MonoSingleton<UGUIManager>.Inst.IsUIVisible(117));
            Assert.False(global::Host.Program.Find("UI117/ClickToggle").GetComponent<UnityEngine.UI.Toggle>().isOn);
            Run("tap UI117/Buttons/Btn_CloseUI", "T_LoginPic_003.png 404");
            HostRun.Until(() => !MonoSingleton<UGUIManager>.Inst.IsUIVisible(117), 30);
            Assert.False(MonoSingleton<UGUIManager>.Inst.IsUIVisible(117));

            // The server takes back the teaching's end flag and the flag 4-55's answer gave.
            Push("18-2 byte:0 word:806", "push 18-2");
            Push("18-2 byte:0 word:800", "push 18-2");
            HostRun.Until(() => !Singleton<GPlayerData>.Inst.CheckFlagAy(806) && !Singleton<GPlayerData>.Inst.CheckFlagAy(800) && MonoSingleton<UGUIManager>.Inst.IsUIVisible(2), 30);
            Assert.False(Singleton<TeachSys>.Inst.HaveTeachFlag);
        }

        private static Texture Picture()
        {
            GameObject go = global::Host.Program.Find("UI117/ShowImage");
            return go != null ? go.GetComponent<UnityEngine.UI.RawImage>().texture : null;
        }

        /// <summary>With no faction the tap leads to the faction's portal (TP_C 10009); its answer moves the player, and UI002 comes back.</summary>
        [Fact]
        public void FactionTapWithNoFactionLeadsToItsPortal()
        {
            Run("tap UI002/Buttons/OnFactionClickEvent", "<- 61-1 (2 bytes): 19 27");
            HostRun.Until(() => MonoSingleton<SceneSys>.Inst.IsLoadingComplete && MonoSingleton<UGUIManager>.Inst.IsUIVisible(2), 30);
            Assert.True(MonoSingleton<UGUIManager>.Inst.IsUIVisible(2));
        }
    }
}
