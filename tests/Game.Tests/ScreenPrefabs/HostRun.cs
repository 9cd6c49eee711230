// The shared harness: the game run as a user runs it from the README's two commands, in this
// process. The stand-in servers start on free ports (the download server and account service
// behind the HTTP proxy front, the game server with stubs/Servers/replies/with-role.txt), Host's
// scene starts (Main and the SDK's Init prefab) on a fresh persistent folder, and the with-role
// login is tapped through as Host/examples/with-role.txt does, up to UI002.
// A test drives a job exactly as Host does:
//   HostRun.Boot();                                  // once; later calls reuse a live boot
//   HostRun.Mark();                                  // forget what was printed so far
//   HostRun.Run("tap UI002/Buttons/OpenMail");       // Host's own line runner; a tap or type first
//                                                    // waits (frames) for its object
//   HostRun.Frames(2);                               // two seconds of frames
//   string shown = HostRun.Show();                   // what `show` prints
//   Assert.Contains("game: <- 8-10", HostRun.Printed); // the game server's printout of requests
//   HostRun.Push("12-2 ...");                        // a packet typed on the server's input
// Everything the program and the servers print goes to HostRun.Printed (exceptions too: a
// handler's exception logged by Host or the engine loop shows as "Exception: ...").
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using Game.Tests.Prefabs;
using Servers;
using UnityEngine;
using Xunit;

namespace Game.Tests.ScreenPrefabs
{
    /// <summary>One boot for a test class's tests (IClassFixture): left behind when the class is done.</summary>
    public sealed class HostRunFixture : IDisposable
    {
        public void Dispose()
        {
            HostRun.Leave();
        }
    }

    internal static class HostRun
    {
        private static readonly StringBuilder sPrinted = new StringBuilder();
        private static TextWriter sOut;
        private static HttpListener sHttp;
        private static int sBoots;
        private static int sHttpPort;
        private static Uri sOldProxy;

        /// <summary>What the program and the servers printed since the last Mark.</summary>
        internal static string Printed
        {
            get
            {
                lock (sPrinted)
                {
                    return sPrinted.ToString();
                }
            }
        }

        internal static void Mark()
        {
            lock (sPrinted)
            {
                sPrinted.Clear();
            }
        }

        /// <summary>
        /// Boots through Main and logs in with with-role.txt, unless a boot is still live (logged
        /// in, UI002 up, the link open).
        /// </summary>
        internal static void Boot()
        {
            if (Console.Out != sOut)
            {
                sOut = TextWriter.Synchronized(new Capture());
                Console.SetOut(sOut);
                Console.SetError(sOut);
            }
            if (sHttp != null && Singleton<LoginManager>.Inst.IsLogin && GSocket.FSocket != null
                && MonoSingleton<UGUIManager>.Inst.IsUIVisible(2))
            {
                return;
            }
            ScreenBoot.Reset();
            Fresh();
            string data = PrefabRoot.Folder;
            if (sHttp == null)
            {
                sHttpPort = FreePort();
                sHttp = global::Servers.Program.Listen(sHttpPort);
            }
            // Other tests start their own game server, build the download server and point the
            // proxy elsewhere in between: each boot starts these afresh.
            int game = FreePort();
            GameServer.Start(game, Path.Combine(data, "..", "..", "stubs", "Servers", "replies", "with-role.txt"));
            DownloadServer.Build(data, game);
            // The game's HTTP keeps the proxy object it first saw: point it at the front (Leave
            // points it back).
            if (sOldProxy == null)
            {
                sOldProxy = ((WebProxy)HttpClient.DefaultProxy).Address;
            }
            ((WebProxy)HttpClient.DefaultProxy).Address = new Uri("http://127.0.0.1:" + sHttpPort);
            Environment.SetEnvironmentVariable("UNITY_RESOURCES_PATH", PrefabRoot.Folder);
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "hostrun-" + Guid.NewGuid().ToString("N")));
            // A new process reads its saved login from its own persistent folder; SDK_Data takes the
            // folder once, so an earlier test's login (another account service's token) would stay.
            SDK_Data.SDK_FOLDER = Application.persistentDataPath + "//QUARIZO";
            SDK_Data.Init();
            sBoots++;
            global::Host.Program.Start();
            string id = "world" + sBoots + DateTime.Now.ToString("HHmmss");
            foreach (string line in new[]
            {
                "tap UI058/mBtnNoticeOK",
                "tap UI101/ContractGroup/Btn_UserContract",
                "tap UI058/AgreeGroup/Button_Agree",
                "tap UI101/ContractGroup/Btn_Privacy",
                "tap UI058/AgreeGroup/Button_Agree",
                "tap UI101/LogoutGroup/Btn_KeyInAccount",
            })
            {
                Run(line);
                Frames(0.3);
            }
            // A login this process saved before (the engine's PlayerPrefs) opens the last-login panel.
            Frames(1);
            if (global::Host.Program.Find("Init/UI_Root/UI_HasLogin/Btn_Enter") != null)
            {
                Run("tap Init/UI_Root/UI_HasLogin/Btn_Enter");
            }
            else foreach (string line in new[]
            {
                "tap Init/UI_Root/UI_Start/Btn_Register",
                "type Init/UI_Root/UI_Register/Input_Id " + id,
                "type Init/UI_Root/UI_Register/Input_Pass secret9",
                "type Init/UI_Root/UI_Register/Input_Pass2 secret9",
                "type Init/UI_Root/UI_Register/Input_Email " + id + "@example.com",
                "tap Init/UI_Root/UI_Register/Btn_Register",
            })
            {
                Run(line);
                Frames(0.3);
            }
            Until(() => Singleton<LoginManager>.Inst.IsLogin && MonoSingleton<UGUIManager>.Inst.IsUIVisible(2), 30);
            Frames(1);
            if (!MonoSingleton<UGUIManager>.Inst.IsUIVisible(2))
            {
                // A fixture that throws is never disposed: the tests after it get the proxy back here.
                RestoreProxy();
                throw new InvalidOperationException("the with-role login did not reach UI002:\n" + Printed);
            }
        }

        /// <summary>
        /// Host's line runner on one line; a tap or type first runs frames (up to 20 seconds)
        /// until its object is there. Then the line's wait, in frames.
        /// </summary>
        internal static void Run(string line)
        {
            string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length > 1 && (words[0] == "tap" || words[0] == "type"))
            {
                Until(() => global::Host.Program.Find(words[1]) != null, 20);
            }
            Frames(global::Host.Program.Run(line));
        }

        /// <summary>What `show` prints: each active object under the open screens.</summary>
        internal static string Show()
        {
            int start;
            lock (sPrinted)
            {
                start = sPrinted.Length;
            }
            global::Host.Program.Run("show");
            lock (sPrinted)
            {
                return sPrinted.ToString(start, sPrinted.Length - start);
            }
        }

        /// <summary>Frames (up to 20 seconds) until the open screens show the text; then they must.</summary>
        internal static void Shows(string text)
        {
            Until(() => Show().Contains(text), 20);
            Assert.Contains(text, Show());
        }

        /// <summary>Frames (up to 20 seconds) until the game server prints that request; then it must have.</summary>
        internal static void Sent(string request)
        {
            Until(() => Printed.Contains("game: <- " + request), 20);
            Assert.Contains("game: <- " + request, Printed);
        }

        /// <summary>The game server's reply file, stubs/Servers/replies/with-role.txt, line by line.</summary>
        internal static string[] Replies()
        {
            return File.ReadAllLines(Path.Combine(PrefabRoot.Folder, "..", "..", "stubs", "Servers", "replies", "with-role.txt"));
        }

        /// <summary>with-role.txt's login answer: the right side of its 1-71 line.</summary>
        internal static string Role()
        {
            return Replies().First(l => l.StartsWith("1-71 => 1-71 ")).Substring("1-71 => ".Length);
        }

        /// <summary>
        /// The `quoted` tokens of with-role.txt's comment section that starts so: a re-login's
        /// changes, each token the login holds followed by what it is made.
        /// </summary>
        internal static string[] Made(string section)
        {
            return Replies().SkipWhile(l => !l.StartsWith(section)).TakeWhile(l => l.StartsWith("#"))
                .SelectMany(l => l.Split('`').Where((part, i) => i % 2 == 1)).ToArray();
        }

        /// <summary>A packet line typed on the game server's standard input.</summary>
        internal static void Push(string line)
        {
            GameServer.Push(line);
        }

        /// <summary>Frames for that many seconds, each as long as the real time it took (Host's loop).</summary>
        internal static void Frames(double seconds)
        {
            Until(() => false, seconds);
        }

        /// <summary>Frames until done or the seconds pass.</summary>
        internal static void Until(Func<bool> done, double seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            DateTime last = DateTime.Now;
            while (!done() && DateTime.Now < end)
            {
                Thread.Sleep(5);
                DateTime now = DateTime.Now;
                EngineLoop.RunFrame((float)(now - last).TotalSeconds);
                last = now;
            }
        }

        /// <summary>Leaves no boot behind: the singletons and the scene go, the link closes.</summary>
        internal static void Leave()
        {
            ScreenBoot.Reset();
            Fresh();
            RestoreProxy();
        }

        /// <summary>The game's HTTP back on the proxy it had before the boot (a test's own proxy).</summary>
        internal static void RestoreProxy()
        {
            if (sOldProxy != null)
            {
                ((WebProxy)HttpClient.DefaultProxy).Address = sOldProxy;
                sOldProxy = null;
            }
        }

        /// <summary>A fresh program, as a new process has it (the resource manager and its lists, the scene's objects).</summary>
        private static void Fresh()
        {
            RMSGlobal.ResetRMS();
            RMS.RD.ClearLoad();
            RMS.RD.assetInfoList = new AssetInfoList();
            RMSWebLoad.ClearAll();
            foreach (string f in new[] { "mLoadStarted", "mLoadFinished" })
            {
                typeof(RMSData).GetField(f, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(RMS.RD, false);
            }
            typeof(Main).GetField("isFirstStart", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            // Loads whose coroutines were stopped leave their slots taken: a new process has none.
            typeof(RMS).GetField("asyncLoadCount", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
            ((System.Collections.IList)typeof(RMS).GetField("asyncWaitingLoad", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
            typeof(SpriteManager).GetField("loadedCount", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0f);
            // No saved login: the engine keeps one persistent folder a process, other tests save there.
            typeof(PlayerPrefs).GetField("s_Values", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new System.Collections.Generic.Dictionary<string, string>());
            foreach (string name in new[] { "Main", "Init" })
            {
                GameObject old;
                while ((old = GameObject.Find("/" + name)) != null)
                {
                    old.name = "(destroyed)";
                    UnityEngine.Object.Destroy(old);
                }
            }
            EngineLoop.RunFrame(0.02f);
        }

        private static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>The console's printout, kept for Printed.</summary>
        private sealed class Capture : TextWriter
        {
            public override Encoding Encoding
            {
                get { return Encoding.UTF8; }
            }

            public override void Write(char value)
            {
                lock (sPrinted)
                {
                    sPrinted.Append(value);
                }
            }

            public override void Write(string value)
            {
                lock (sPrinted)
                {
                    sPrinted.Append(value);
                }
            }
        }
    }
}
