/*
 * Sends hand-built server answers to the client over the loopback link and runs them the way the
 * game's frame does. Answer sends one packet, waits for it to be queued and dispatches it; Frames
 * then lets engine frames play out what the handlers started. Fresh, DropMainScreen, Tables and
 * LoadTable rebuild the shared boot state before each test, and ReplyFileTests uses them too. Role
 * writes a whole role record in the order the client reads it, so one field out of place shifts
 * every field after it.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Login
{
    /// <summary>
    /// The login path over a local socket: the server's login answers reach LoginManager through
    /// NetMsgTable's handlers, as Main's frame does it (OnSocketRead, Handle_Commands, frames).
    /// </summary>
    [Collection("GSocket")]
    public class LoginFlowTests : LocalServer, IDisposable
    {
        /// <summary>
        /// A fixed time, sent as an OLE Automation date (a double) and compared against the
        /// client's server clock.
        /// </summary>
        private static readonly DateTime ServerTime = new DateTime(2026, 5, 4, 3, 2, 1);

        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts from Fresh.
        /// </summary>
        public LoginFlowTests()
        {
            Fresh();
        }

        /// <summary>
        /// Hides LocalServer's Dispose. Because this class lists IDisposable itself, xUnit's
        /// Dispose call lands here, which closes the base link first and then unloads UI002.
        /// </summary>
        public new void Dispose()
        {
            base.Dispose();
            DropMainScreen();
        }

        /// <summary>
        /// The boot's state with the shipped tables and prefab files; UI002 starts unloaded (its
        /// first opening loads it). Coroutines earlier tests left running are stopped first (a
        /// boot's download would replace the resource list in the middle of the test).
        /// </summary>
        internal static void Fresh()
        {
            // Coroutines are stopped first, before the boot and the tables replace the state they
            // would write into.
            CoroutineMgr.StopAllCoroutineEx();
            DropMainScreen();
            Game.Tests.Prefabs.PrefabRoot.Use();
            Game.Tests.Prefabs.PrefabRoot.Boot();
            Tables();
        }

        /// <summary>
        /// Unloads UI002, so that the next test to open it loads it as the first opening does; loads
        /// whose coroutines a logout stopped (CoroutineMgr.StopAllCoroutineEx) are forgotten too.
        /// </summary>
        internal static void DropMainScreen()
        {
            ((System.Collections.Generic.List<int>)typeof(UGUIManager).GetField("mLoadingUI", BindingFlags.NonPublic | BindingFlags.Instance)
                .GetValue(MonoSingleton<UGUIManager>.Inst)).Clear();
            // mComAy holds the loaded screens by number. Removing key 2 and destroying its object
            // makes the next OpenUI(2) load it again; if UI002 was never loaded, nothing happens.
            System.Collections.Generic.Dictionary<int, BaseUGUI> loaded = (System.Collections.Generic.Dictionary<int, BaseUGUI>)typeof(UGUIManager)
                .GetField("mComAy", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(MonoSingleton<UGUIManager>.Inst);
            BaseUGUI main;
            if (loaded.TryGetValue(2, out main))
            {
                loaded.Remove(2);
                UnityEngine.Object.Destroy(main.gameObject);
            }
        }

        private static bool Visible(int ui)
        {
            return MonoSingleton<UGUIManager>.Inst.IsUIVisible(ui);
        }

        /// <summary>The design tables as the boot reads them from the shipped files; the item table as the world tests give it.</summary>
        internal static void Tables()
        {
            Game.Tests.ScreenPrefabs.ScreenBoot.LoadTables();
            Game.Tests.World.WorldSetup.Region();
            Game.Tests.World.WorldSetup.ItemTable();
            // Each table is read from its shipped file and passed to the GData loader named in the
            // third argument.
            LoadTable("Scene_C", StructReader.ReadsSceneTypeArray, "LoadSceneTypeAy");
            LoadTable("SceneLimit_C", StructReader.ReadsSceneLimitArray, "LoadSceneLimitAy");
            LoadTable("Stage_C", StructReader.ReadsChapterStageArray, "LoadChapterStageAy");
            LoadTable("Chapter_C", StructReader.ReadsChapterBaseArray, "LoadChapterBaseAy");
            LoadTable("IllegalWord_C", StructReader.ReadsDirtyWordArray, "LoadDirtyWordData");
            // The closing logout clears any session a previous test left in LoginManager.
            Singleton<LoginManager>.Inst.DoLogout(false);
        }

        /// <summary>A shipped table read the way GData reads it.</summary>
        internal static void LoadTable<T>(string name, Func<byte[], T[]> read, string loader)
        {
            // Walks up from the test output folder to the first folder that contains 002_UILogic.
            // If none does, GetDirectoryName returns null at the root and Path.Combine throws.
            string root = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(root, "002_UILogic")))
            {
                root = Path.GetDirectoryName(root);
            }
            byte[] bytes = File.ReadAllBytes(Path.Combine(root, "002_UILogic", "Resources", "Table", name + ".bytes"));
            // The loaders are private instance methods of GData, called by reflection with the
            // parsed array as their only argument.
            typeof(GData).GetMethod(loader, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Singleton<GData>.Inst, new object[] { read(bytes) });
        }

        /// <summary>
        /// A string in the form the client reads: a 16-bit little-endian byte count, then the UTF-8
        /// bytes.
        /// </summary>
        private static void Str(BinaryWriter w, string s)
        {
            byte[] b = Encoding.UTF8.GetBytes(s);
            w.Write((ushort)b.Length);
            w.Write(b);
        }

        /// <summary>The role block: the role, its level, the scene, the flags, no warriors or items.</summary>
        private static void Role(BinaryWriter w, string name, ushort lv)
        {
            // 77 is the role ID (ManID) that the 70-1 push and the logout packet repeat; lv is
            // written further down and comes back as Lv.
            w.Write(77u);
            Str(w, "tester1");
            Str(w, name);
            w.Write((byte)1);
            w.Write((byte)2);
            w.Write(ServerTime.ToOADate());
            w.Write((byte)3);
            w.Write(40u);
            // Thirteen 32-bit values, 100 to 112, fill a fixed run of the record.
            for (int i = 0; i < 13; i++)
            {
                w.Write((uint)(100 + i));
            }
            w.Write((ushort)5);
            w.Write((byte)1);
            w.Write(0u);
            w.Write(0u);
            w.Write((ushort)0);
            w.Write((byte)0);
            Str(w, string.Empty);
            w.Write(lv);
            w.Write(250u);
            w.Write((ushort)1);
            w.Write((byte)2);
            w.Write(45.5f);
            w.Write(90f);
            // A ushort 1 and then NewHandBattleEndFlag, which CheckFlagAy later reports as set;
            // the 12 written three lines below is likewise found by CheckServerDynamicFlag.
            w.Write((ushort)1);
            w.Write(GConst.NewHandBattleEndFlag);
            w.Write((byte)1);
            w.Write((ushort)12);
            w.Write(34u);
            w.Write((byte)0);
            w.Write((byte)1);
            w.Write(0);
            // Only formation slot 0 is filled (0 and 4, which gives TeamPos 4); every other slot
            // gets 255 in both bytes.
            for (int i = 0; i < GConst.Num_BattleFormation; i++)
            {
                w.Write((byte)(i == 0 ? 0 : 255));
                w.Write((byte)(i == 0 ? 4 : 255));
            }
            w.Write((ushort)10);
            w.Write((byte)0);
            w.Write((ushort)20);
            w.Write((byte)0);
            w.Write((ushort)4);
            w.Write((byte)0);
            w.Write((ushort)10);
            w.Write((byte)1);
            w.Write((ushort)3);
            w.Write(77u);
            w.Write((byte)1);
            w.Write(5u);
            // The 6 written here is what GetMailItem(3) later reports as its MsgID.
            w.Write(6u);
            w.Write(new byte[12]);
            w.Write(ServerTime.ToOADate());
            // Mail text goes in a fixed 100-byte field: "hello" followed by zeros.
            byte[] text = new byte[100];
            Encoding.UTF8.GetBytes("hello").CopyTo(text, 0);
            w.Write(text);
            w.Write((byte)0);
            // One zero byte per game function, Max_GameFunctionNumber of them, ends the record.
            w.Write(new byte[GConst.Max_GameFunctionNumber]);
        }

        private void Answer(byte msgNo, byte subNo, Action<BinaryWriter> body)
        {
            // The length is unknown until the body is written, so a zero goes in first and bytes 2
            // and 3 are patched with the total, header included. For example, a 1-71 answer
            // without a role is 6 + 8 + 1 = 15 bytes.
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            w.Write(TPacket.HEADER);
            w.Write((ushort)0);
            w.Write(msgNo);
            w.Write(subNo);
            body(w);
            byte[] packet = ms.ToArray();
            packet[2] = (byte)packet.Length;
            packet[3] = (byte)(packet.Length >> 8);
            mServer.Send(packet);
            // Waits until the packet is queued, then runs its handler at once, as one pass of the
            // game's frame would.
            Pump(() => GSocket.Cmds.CmdHead != GSocket.Cmds.CmdTail);
            TPacket.Handle_Commands(ref GSocket.Cmds);
        }

        /// <summary>
        /// Up to 100 frames of 0.05 s, so at most 5 s of game time, ending early once done holds.
        /// </summary>
        private static void Frames(Func<bool> done)
        {
            for (int i = 0; i < 100 && !done(); i++)
            {
                EngineLoop.RunFrame(0.05f);
            }
        }

        [Fact]
        public void LoginAnswerWithoutRoleTakesTheServerTimeAndStartsRoleCreation()
        {
            // These are set beforehand so the asserts below can show that the answer cleared them.
            Singleton<GPlayerData>.Inst.LoginRoleType = eRoleType.None;
            Singleton<LoginManager>.Inst.LoginFlag = true;
            GSocket.ProtocalFlag = true;

            Answer(1, 71, w =>
            {
                w.Write(ServerTime.ToOADate());
                // 1 here means the account has no role yet, so no role record follows.
                w.Write((byte)1);
            });

            Frames(() => Visible(102));

            Assert.True(Visible(102));
            Assert.False(Visible(101));
            Assert.Equal(eRoleType.Born, Singleton<GPlayerData>.Inst.LoginRoleType);
            // The client's clock keeps running after it takes the server time, so the check allows
            // two seconds either way.
            Assert.InRange((Singleton<GData>.Inst.ServerDateTime - ServerTime).TotalSeconds, -2, 2);
            Assert.False(Singleton<LoginManager>.Inst.LoginFlag);
            Assert.False(GSocket.ProtocalFlag);
            Assert.False(Singleton<LoginManager>.Inst.IsLogin);
        }

        /// <summary>
        /// The role is read and its scene entered; once the scene's player list (the 70-1 push)
        /// brings the player's own role, UI002 Main opens.
        /// </summary>
        [Fact]
        public void LoginAnswerWithRoleEntersTheSceneItNamesAndOpensTheMainScreen()
        {
            Answer(1, 71, w =>
            {
                w.Write(ServerTime.ToOADate());
                w.Write((byte)0);
                Role(w, "Hero", 12);
            });
            // The 70-1 push is only sent once scene 1 has finished loading.
            Frames(() => MonoSingleton<SceneSys>.Inst.IsLoadingComplete && MonoSingleton<SceneSys>.Inst.SceneID == 1);
            Answer(70, 1, w =>
            {
                w.Write((byte)1);
                // Role ID 77 is the role that logged in, so the list holds the player's own role.
                // The rest of the entry is zeros, apart from the 1 and the position 45.5, 90 that
                // the role record also carries.
                w.Write(77u);
                w.Write(new byte[16]);
                w.Write((byte)1);
                w.Write(45.5f);
                w.Write(90f);
                w.Write(new byte[2 + 12 + 16 + 1 + 2]);
            });
            Frames(() => Visible(2));

            GPlayerData data = Singleton<GPlayerData>.Inst;
            Assert.True(Singleton<LoginManager>.Inst.IsLogin);
            Assert.Equal(77u, data.ManID);
            Assert.Equal("Hero", data.Name);
            Assert.Equal(3, data.VipLv);
            Assert.Equal(12, data.Lv);
            Assert.True(data.CheckFlagAy(GConst.NewHandBattleEndFlag));
            Assert.True(data.CheckServerDynamicFlag(12));
            Assert.Equal(4, data.GetBattleFormation(0, 0).TeamPos);
            Assert.Equal(0, data.GetFormationUse(0));
            Assert.Equal(10, data.MailNowNum);
            Assert.Equal("hello", data.GetMailItem(3).MailText);
            Assert.Equal(6u, data.GetMailItem(3).Msg.MsgID);
            Assert.Equal(1, data.LocalSceneID);
            Assert.True(MonoSingleton<SceneSys>.Inst.IsLoadingComplete);
            Assert.Equal(1, MonoSingleton<SceneSys>.Inst.SceneID);
            Assert.Equal(2, MonoSingleton<SceneSys>.Inst.Branch);
            Assert.Equal(EScene.Town, MonoSingleton<SceneSys>.Inst.SceneKind);
            Assert.Equal(EGameState.Complete, Main.GameState);
            Assert.True(Visible(2));
            Assert.False(Visible(101));
        }

        /// <summary>
        /// UI102 from its file, with an empty name: Next and OK are refused by
        /// GText.CheckPlayCreatName, the character panel stays and nothing goes out.
        /// </summary>
        [Fact]
        public void EmptyRoleNameIsRefusedAndNotSent()
        {
            MonoSingleton<UGUIManager>.Inst.OpenUI(102);
            Frames(() => Visible(102));
            Transform ui = MonoSingleton<UGUIManager>.Inst.GetUIComponent(102).transform;
            ui.Find("PnlChara/PlayerName").GetComponent<InputField>().text = string.Empty;

            // Next with an empty name leaves the character panel showing and the pet panel hidden.
            ui.Find("PnlChara/Btn_Next").GetComponent<Button>().OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));
            Assert.True(ui.Find("PnlChara").gameObject.activeSelf);
            Assert.False(ui.Find("PnlPet").gameObject.activeSelf);
            // OK is clicked on the hidden pet panel anyway, to show the name is checked there as
            // well.
            ui.Find("PnlPet/Btn_OK").GetComponent<Button>().OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));

            // The pause gives any packet time to reach the peer before Available is checked.
            Thread.Sleep(100);
            Assert.Equal(0, mServer.Available);
            Assert.False(GSocket.ProtocalFlag);
            MonoSingleton<UGUIManager>.Inst.CloseUI(102);
        }

        /// <summary>Logging out leaves the scene, sends 1-9 with the role's ID and closes the link.</summary>
        [Fact]
        public void LogoutSendsTheRoleIdAndReturnsToTheLoginScreen()
        {
            Answer(1, 71, w =>
            {
                w.Write(ServerTime.ToOADate());
                w.Write((byte)0);
                Role(w, "Hero", 12);
            });
            Frames(() => MonoSingleton<SceneSys>.Inst.IsLoadingComplete && MonoSingleton<SceneSys>.Inst.SceneID == 1);

            Singleton<SettingSys>.Inst.Logout();
            // Logout closes the link, and FSocket becoming null marks that step as done.
            Frames(() => GSocket.FSocket == null);

            // The login's own requests (the online prize's 15-24) go before it.
            byte[] got = Receive(6);
            // Skips whole packets until a header names 1-9. Bytes 2 and 3 give the packet's
            // length, and that length minus 6 is what remains after the header.
            while (got[4] != 1 || got[5] != 9)
            {
                Receive(got[2] + got[3] * 256 - 6);
                got = Receive(6);
            }
            // Length 10 (a 6-byte header plus a 4-byte body), message 1, sub 9.
            Assert.Equal(new byte[] { 10, 0, 1, 9 }, got[2..]);
            // The body is role ID 77 as a little-endian dword.
            Assert.Equal(new byte[] { 77, 0, 0, 0 }, Receive(4));
            Assert.Null(GSocket.FSocket);
            Assert.False(Singleton<LoginManager>.Inst.IsLogin);
            Assert.Equal(0, MonoSingleton<SceneSys>.Inst.SceneID);
            Frames(() => Visible(101));
            Assert.True(Visible(101));
            Assert.False(Visible(2));
        }
    }
}
