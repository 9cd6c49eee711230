/*
 * Runs the login against GameServer answering from a shipped reply file. Start rebuilds the boot
 * state, launches the server on a free loopback port with the named replies, connects GSocket and
 * sends the login by calling LoginManager's private SendLogin. Run then repeats the game's frame
 * until a condition holds. Dispose closes the link, restores the console and unloads UI002.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Servers;
using UnityEngine;
using Xunit;

namespace Game.Tests.Login
{
    /// <summary>
    /// The shipped reply files of the game server stand-in answer the login path the client takes.
    /// </summary>
    [Collection("GSocket")]
    public class ReplyFileTests : IDisposable
    {
        /// <summary>
        /// The console writer in use before the test; Dispose puts it back after Start has swapped
        /// in a StringWriter that collects the server's output.
        /// </summary>
        private readonly TextWriter mOld = Console.Out;

        private void Start(string replies)
        {
            LoginFlowTests.Fresh();
            Singleton<LoginManager>.Inst.DoLogout(false);
            string root = AppContext.BaseDirectory;
            // Walks up from the test output folder to the folder that holds stubs, where the reply
            // files live.
            while (!Directory.Exists(Path.Combine(root, "stubs")))
            {
                root = Path.GetDirectoryName(root);
            }
            // Port 0 gets a free port from the system, which is released before GameServer binds
            // it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Console.SetOut(new StringWriter());
            GameServer.Start(port, Path.Combine(root, "stubs", "Servers", "replies", replies));
            GSocket.Initialization();
            bool? result = null;
            // The connect callback reports success or failure; Run waits for it, and the login is
            // only sent once the link is up.
            GSocket.Connect("127.0.0.1", port, false, ok => result = ok);
            Run(() => result.HasValue);
            Assert.True(result.Value);
            // SendLogin is private, so it is called by reflection with 0, the account "player01",
            // "token", false and two empty strings.
            typeof(LoginManager).GetMethod("SendLogin", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Singleton<LoginManager>.Inst, new object[] { (byte)0, "player01", "token", false, "", "" });
        }

        public void Dispose()
        {
            GSocket.Finalization();
            Console.SetOut(mOld);
            LoginFlowTests.DropMainScreen();
        }

        /// <summary>Main's frame (link read, handlers, engine frame) until done or 15 seconds pass.</summary>
        private static void Run(Func<bool> done)
        {
            // The limit is wall-clock time; on timeout Run just returns, and the asserts that
            // follow fail.
            DateTime end = DateTime.Now.AddSeconds(15);
            while (!done() && DateTime.Now < end)
            {
                GSocket.OnSocketRead();
                TPacket.Handle_Commands(ref GSocket.Cmds);
                EngineLoop.RunFrame(0.05f);
                System.Threading.Thread.Sleep(5);
            }
        }

        private static bool InScene()
        {
            return Singleton<LoginManager>.Inst.IsLogin && MonoSingleton<SceneSys>.Inst.IsLoadingComplete
                && MonoSingleton<SceneSys>.Inst.SceneID == 1;
        }

        [Fact]
        public void NewPlayerGoesThroughRoleCreationIntoTheScene()
        {
            // Cleared first, so that Born can only come from the server's answer.
            Singleton<GPlayerData>.Inst.LoginRoleType = eRoleType.None;
            Start("new-player.txt");
            Run(() => Singleton<GPlayerData>.Inst.LoginRoleType == eRoleType.Born);
            Assert.False(Singleton<LoginManager>.Inst.IsLogin);

            // The role is created by calling LoginManager directly, without going through UI102.
            Singleton<LoginManager>.Inst.SendCreateRole("趙雲", 0, 0, 0);
            Run(() => InScene() && !GSocket.ProtocalFlag && MonoSingleton<UGUIManager>.Inst.IsUIVisible(2));

            Assert.True(Singleton<LoginManager>.Inst.IsLogin);
            Assert.Equal("趙雲", Singleton<GPlayerData>.Inst.Name);
            Assert.Equal(1, Singleton<GPlayerData>.Inst.Lv);
            Assert.True(InScene());
            Assert.False(GSocket.ProtocalFlag);
            Assert.True(MonoSingleton<UGUIManager>.Inst.IsUIVisible(2));
        }

        /// <summary>With-role.txt from the boot through Main (the shared harness: the login's state needs the game's screens loaded).</summary>
        [Fact]
        public void PlayerWithRoleEntersTheSceneAtOnce()
        {
            Game.Tests.ScreenPrefabs.HostRun.Boot();

            Assert.True(Singleton<LoginManager>.Inst.IsLogin);
            Assert.Equal(12, Singleton<GPlayerData>.Inst.Lv);
            Assert.True(InScene());
            Assert.True(MonoSingleton<UGUIManager>.Inst.IsUIVisible(2));
            // Leave ends what Boot started before the next test runs.
            Game.Tests.ScreenPrefabs.HostRun.Leave();
        }
    }
}
