using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Game.Tests.ScreenPrefabs;
using Servers;
using UnityEngine;
using Xunit;

namespace Game.Tests.People
{
    /// <summary>
    /// The people part's jobs from the with-role login: taps as Host runs them, pushes typed on
    /// the game server's input, the requests the server prints, what the screens show.
    /// </summary>
    [Collection("GSocket")]
    public class PeopleJobTests : IDisposable
    {
        private const string ZHANG_FEI = "dword:2001 hex:e5bcb5e9a39b00000000000000000000 byte:0 word:30 word:0 word:0 byte:0 byte:0 hex:00000000000000000000000000000000 dword:0 byte:0 byte:0 byte:1 word:0";
        private const string NOBODY = "dword:0 hex:00000000000000000000000000000000 byte:0 word:0 word:0 word:0 byte:0 byte:0 hex:00000000000000000000000000000000 dword:0 byte:0 byte:0 byte:0 word:0";
        private const string DATE = "hex:cdcccccc2ca4e640";
        private readonly TextWriter mOld = Console.Out;
        private readonly StringWriter mPrinted = new StringWriter();
        private readonly TextWriter mOut;

        public PeopleJobTests()
        {
            ScreenBoot.Run();
            Singleton<LoginManager>.Inst.DoLogout(false);
            string root = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(root, "stubs")))
            {
                root = Path.GetDirectoryName(root);
            }
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            mOut = TextWriter.Synchronized(mPrinted);
            Console.SetOut(mOut);
            GameServer.Start(port, Path.Combine(root, "stubs", "Servers", "replies", "with-role.txt"));
            GSocket.Initialization();
            bool? connected = null;
            GSocket.Connect("127.0.0.1", port, false, ok => connected = ok);
            Until(() => connected.HasValue);
            typeof(LoginManager).GetMethod("SendLogin", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Singleton<LoginManager>.Inst, new object[] { (byte)0, "player01", "token", false, "", "" });
            Until(() => MonoSingleton<SceneSys>.Inst.IsLoadingComplete && MonoSingleton<UGUIManager>.Inst.IsUIVisible(2));
        }

        public void Dispose()
        {
            // The chat screen keeps its open state in a static field: the next boot starts closed.
            UI103_ChatRoom.Now_UIStatus = EChatroom_UIStatus.NoMsg;
            GSocket.Finalization();
            Console.SetOut(mOld);
            ScreenBoot.Reset();
        }

        /// <summary>What the program and the game server printed (the server writes from its own thread).</summary>
        private string Printed
        {
            get
            {
                lock (mOut)
                {
                    return mPrinted.ToString();
                }
            }
        }

        private static void Until(Func<bool> done, double seconds = 15)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!done() && DateTime.Now < end)
            {
                GSocket.OnSocketRead();
                TPacket.Handle_Commands(ref GSocket.Cmds);
                EngineLoop.RunFrame(0.05f);
                System.Threading.Thread.Sleep(5);
            }
        }

        /// <summary>
        /// A Host line (tap, type) once its object is up, then the frames until the printout holds
        /// what is awaited.
        /// </summary>
        private void Run(string line, string awaited = null)
        {
            string path = line.Split(' ')[1];
            Until(() => GameObject.Find(path) != null, 10);
            global::Host.Program.Run(line);
            Until(() => awaited == null ? false : Printed.Contains(awaited), awaited == null ? 0.5 : 10);
        }

        private void Push(string line, string awaited)
        {
            GameServer.Push(line);
            Until(() => Printed.Contains(awaited));
        }

        private static string Text(string path)
        {
            GameObject go = GameObject.Find(path);
            return go != null ? go.GetComponent<UnityEngine.UI.Text>().text : null;
        }

        [Fact]
        public void MailTakesAnAttachmentReadsALetterRefusesNoRecipientAndSends()
        {
            Push("73-1 dword:1001 byte:1 dword:0 dword:0 dword:2001 dword:0 dword:0 " + DATE + " hex:" + new string('0', 200), "<- 1-5 (6 bytes): 68 01 d1 07");
            Push("73-2 byte:0 dword:1001 dword:5001 " + DATE + " byte:0 dword:0 dword:0 dword:0 dword:0 dword:0 word:1 dword:5 word:0 dword:0 word:0 dword:0 word:0 dword:0", "push 73-2");
            Run("tap UI002/Buttons/OpenMail");
            Run("tap UI104/Buttons/Send008_011Handler", "<- 8-11 (6 bytes): 02 01 89 13 00 00");
            Run("tap UI104/Buttons/Button_ChangeMissionOnClick_2");
            Assert.Equal("張飛", Text("UI104/MailTitleText"));

            Run("tap UI104/Buttons/ShowSendHandler_1");
            Run("tap UI104/Buttons/Send008_010Handler");
            Assert.Equal("Write the name of whom the letter goes to.", Text("UI005/MessageText"));
            Assert.DoesNotContain("<- 8-10", Printed);
            Run("type UI104/SendName 張飛");
            Run("type UI104/SendText 明日見");
            Run("tap UI104/Buttons/Send008_010Handler", "<- 8-10");
            Until(() => Text("UI005/MessageText") == "The letter is sent.");
            Assert.Equal("The letter is sent.", Text("UI005/MessageText"));
        }

        [Fact]
        public void FriendsListRefuseOwnNameAcceptAnInvitationAndRemoveAFriend()
        {
            Push("77-1 byte:2 byte:3 dword:2001 word:120 word:0 byte:0 byte:3 dword:2002 word:80 word:0 byte:0", "push 77-1");
            Run("tap UI002/Buttons/OpenFriends", "-> 8-12 (658 bytes)");
            Until(() => Text("UI105/FriendsListSCRsys/List/0/mItem_1.roleName") == "劉備");
            Assert.Equal("張飛", Text("UI105/FriendsListSCRsys/List/0/mItem_0.roleName"));

            Run("type UI105/SearchKindInputField 趙雲");
            Run("tap UI105/Buttons/SearchAddFriend");
            Assert.Equal("You cannot be your own friend.", Text("UI005/MessageText"));
            Assert.DoesNotContain("<- 8-12 (9 bytes)", Printed);

            Push("77-2 dword:2003 byte:2", "<- 8-12 (14 bytes)");
            Until(() => Text("UI105/FriendsListSCRsys/List/0/mItem_0.roleName") == "馬超");
            Run("tap UI105/FriendsListSCRsys/List/0/mItem_0.Status1B01", "<- 8-12 (5 bytes): 03 d3 07 00 00");
            Run("tap UI105/FriendsListSCRsys/List/0/mItem_1.Status1B02", "<- 8-13 (5 bytes): 01 d2 07 00 00");
        }

        [Fact]
        public void LeaderboardShowsItsPlayers()
        {
            Run("tap UI002/Buttons/OpenLeaderBoard", "-> 15-102");
            Until(() => Text("UI106/PlayerScroll/List/1/mUnit.Name") == "劉備");
            Assert.Equal("張飛", Text("UI106/PlayerScroll/List/0/mUnit.Name"));
            Assert.Contains("<- 15-101", Printed);
        }

        [Fact]
        public void SettingsKeepTheSoundAndTheSerialNumberIsAsked()
        {
            Run("tap UI002/Buttons/OpenSysSetting");
            bool sound = Singleton<SettingSys>.Inst.soundEnable;
            Run("tap UI053/RightGroup/Switch_2");
            Assert.Equal(!sound, Singleton<SettingSys>.Inst.soundEnable);
            Singleton<SettingSys>.Inst.Load();
            Assert.Equal(!sound, Singleton<SettingSys>.Inst.soundEnable);

            Run("tap UI053/BtnObj/Btn_ChangePrize");
            Run("tap UI093/mBtn");
            Assert.Equal("Write the serial number.", Text("UI005/MessageText"));
            Assert.DoesNotContain("<- 1-111", Printed);
            Run("tap UI053/BtnObj/Btn_ChangePrize");
            Run("type UI093/mSerialNumber ABCD-1234");
            Run("tap UI093/mBtn", "<- 1-111 (17 bytes)");
        }

        [Fact]
        public void ChatSenderShowsHisInformationAndBlockingStopsThePrivateLine()
        {
            Push("12-2 byte:1 byte:1 dword:2001 dword:0 " + ZHANG_FEI + " " + NOBODY + " string:今晚城外見。", "push 12-2");
            Run("tap UI103/btnChatUI");
            Run("tap UI103/PnlChatUI/Chat/List/0/chatItem.BtnIcon", "<- 1-5 (6 bytes): 6c 01 d1 07 00 00");
            Push("1-5 byte:108 byte:1 " + ZHANG_FEI, "push 1-5");
            Until(() => Text("UI108/lblPersonName") == "張飛");
            Assert.Equal("LV 30", Text("UI108/lblPersonLV"));

            Run("tap UI108/Buttons/OnClickInfoBtn_4", "<- 12-4 (6 bytes): 00 01 d1 07 00 00");
            Run("tap UI108/Buttons/OnClickInfoBtn_2");
            Assert.Equal("You have blocked this player.", Text("UI005/MessageText"));
            Run("tap UI108/Buttons/OnClickInfoBtn_4", "<- 12-4 (6 bytes): 01 01 d1 07 00 00");
            Run("tap UI108/Buttons/OnClickInfoBtn_2");
            Run("type UI103/inputMSGField 今晚我去。");
            Run("tap UI103/PnlChatUI/btnInput", "<- 12-1 (31 bytes): 05 d1 07 00 00");
        }

        [Fact]
        public void TeamIsAskedThenItsScreenOpens()
        {
            Run("tap UI002/btnTeamInformation", "-> 7-6 (53 bytes)");
            Until(() => Singleton<TeamMemberSys>.Inst.HaveTeam);
            Assert.True(Singleton<TeamMemberSys>.Inst.HaveTeam);
            Run("tap UI002/btnTeamInformation");
            Until(() => MonoSingleton<UGUIManager>.Inst.IsUIVisible(35));
            Assert.True(MonoSingleton<UGUIManager>.Inst.IsUIVisible(35));
        }

        [Fact]
        public void SwornSwitchesItsPanelsAndTheFactionTapLeadsToItsPortal()
        {
            Run("tap UI002/Buttons/OpenSworn");
            Run("tap UI113/Buttons/ShowSwornUI_1");
            UI113_Sworn sworn = MonoSingleton<UGUIManager>.Inst.GetUIComponent(113) as UI113_Sworn;
            Assert.True(sworn.ESwornMainObj.activeSelf);
            Assert.False(sworn.SSwornMainObj.activeSelf);
            Run("tap UI113/Buttons/Button_CloseOnClick");

            Run("tap UI002/Buttons/OnFactionClickEvent", "<- 61-1 (2 bytes): 19 27");
        }
    }
}
