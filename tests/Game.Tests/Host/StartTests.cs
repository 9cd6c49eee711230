/*
 * Boots the game in-process on the shipped resource data, which a local HTTP listener serves
 * through the default proxy, and checks the login screen, the version state and the bundles saved
 * to a per-test folder. The constructor points the resource and persistent-data environment
 * variables at this data, rebuilds the download server's file table, starts the listener on a free
 * port, routes the proxy to it and resets engine state with Fresh. Dispose undoes each of these
 * steps. Tests change the served table through Served before they start a load. They then start
 * Main or run the version check and load through Load, and drive frames with Frames until a
 * condition holds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using Servers;
using UnityEngine;
using Xunit;

namespace Game.Tests.Host
{
    /// <summary>
    /// The start: the boot on the shipped data (002_UILogic/Resources), fetched through the download
    /// server stand-in, started here on a free port and named by the HTTP proxy; saved files go to a
    /// folder of this test's own.
    /// </summary>
    [Collection("EngineLoop")]
    public class StartTests : IDisposable
    {
        /// <summary>
        /// A new GUID per instance keeps each test's saved files apart; Dispose deletes the folder
        /// recursively.
        /// </summary>
        private readonly string mPersistent = Path.Combine(Path.GetTempPath(), "start-test-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Kept for Dispose; if the variable was unset this is null, and setting null back removes
        /// the variable again.
        /// </summary>
        private readonly string mOldPersistent = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
        private readonly string mOldResources = Environment.GetEnvironmentVariable("UNITY_RESOURCES_PATH");
        private readonly Uri mOldProxy;
        private readonly HttpListener mListener;
        /// <summary>
        /// A missing field would make this null and fail every test at the GetValue below.
        /// </summary>
        private static readonly FieldInfo sFirstStart = typeof(Main).GetField("isFirstStart", BindingFlags.NonPublic | BindingFlags.Static);
        /// <summary>
        /// Read before the constructor overwrites it, so Dispose can put the value back.
        /// </summary>
        private readonly object mOldFirstStart = sFirstStart.GetValue(null);
        private readonly EGameState mOldState = Main.GameState;

        public StartTests()
        {
            // Walks up from the test binary's folder to the first ancestor holding
            // 002_UILogic/Resources; if there is none, data stays null and the variable set below
            // is cleared.
            string data = null;
            for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null && data == null; d = d.Parent)
            {
                string p = Path.Combine(d.FullName, "002_UILogic", "Resources");
                data = Directory.Exists(p) ? p : null;
            }
            Environment.SetEnvironmentVariable("UNITY_RESOURCES_PATH", data);
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", mPersistent);
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            // Port 0 makes the OS pick a free port; the probe is stopped so Listen can bind that
            // same port.
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            // Rebuilds the static file table from data; Served and the bundle-missing test change
            // this table.
            DownloadServer.Build(data, 7001);
            mListener = global::Servers.Program.Listen(port);
            // The game's HTTP keeps the proxy object it first saw (the tests' own): point it here.
            WebProxy proxy = (WebProxy)HttpClient.DefaultProxy;
            // Kept so Dispose can restore the proxy for tests outside this class.
            mOldProxy = proxy.Address;
            proxy.Address = new Uri("http://127.0.0.1:" + port);
            Fresh();
            // Set after Fresh, so the reset does not change it; Dispose restores the captured
            // value.
            sFirstStart.SetValue(null, false);
        }

        /// <summary>
        /// A fresh start, as a new process has it: loads left over from other tests stop, the
        /// resource manager and the downloader start afresh (a list as a new one has, no bundle in
        /// use), the design data and the screen manager are built again (the constructor also makes
        /// Main's next start a first one; Dispose puts that and the game state back).
        /// </summary>
        internal static void Fresh()
        {
            // Coroutines stop first, so no running load touches the state that is reset below.
            CoroutineMgr.StopAllCoroutineEx();
            RMSGlobal.ResetRMS();
            RMS.RD.ClearLoad();
            RMS.RD.assetInfoList = new AssetInfoList();
            // These are private dictionaries, reached by reflection; a renamed field gives null
            // and a null-reference failure here.
            foreach (string f in new[] { "mUsingAssetsList", "mWaitingAssetsList" })
            {
                ((System.Collections.IDictionary)typeof(RMSData).GetField(f, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(RMS.RD)).Clear();
            }
            Singleton<GData>.DestroyInst();
            // The downloader's loads are cleared before its instance is dropped.
            RMSWebLoad.ClearAll();
            Singleton<RMSWebLoad>.DestroyInst();
            // Loads whose coroutines were stopped leave their slots and the sprite count taken.
            typeof(RMS).GetField("asyncLoadCount", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
            ((System.Collections.IList)typeof(RMS).GetField("asyncWaitingLoad", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
            // The field is a float, so the value must be 0f; an int would make SetValue throw.
            typeof(SpriteManager).GetField("loadedCount", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0f);
            UGUIManager ui = UnityEngine.Object.FindObjectOfType<UGUIManager>();
            if (ui != null)
            {
                UnityEngine.Object.Destroy(ui.gameObject);
                // Object.Destroy takes effect at the end of a frame, so one frame runs before the
                // next screen manager is looked up.
                EngineLoop.RunFrame(0.02f);
            }
        }

        public void Dispose()
        {
            // Runs while the environment still points at this test's folders, so any load it stops
            // belongs to this test.
            Fresh();
            sFirstStart.SetValue(null, mOldFirstStart);
            Main.GameState = mOldState;
            ((WebProxy)HttpClient.DefaultProxy).Address = mOldProxy;
            mListener.Stop();
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", mOldPersistent);
            Environment.SetEnvironmentVariable("UNITY_RESOURCES_PATH", mOldResources);
            // Deleted last, after the listener has stopped and the variables are restored.
            Directory.Delete(mPersistent, true);
        }

        private static void Frames(Func<bool> done, int seconds)
        {
            // The deadline is wall-clock time: with 60 seconds, up to 60 real seconds of 1/30 s
            // frames run. On a timeout the method returns quietly, and the caller's asserts report
            // it.
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!done() && DateTime.Now < end)
            {
                EngineLoop.RunFrame(1f / 30f);
                // The short sleep gives the listener's and the HTTP client's threads time between
                // frames.
                System.Threading.Thread.Sleep(2);
            }
        }

        [Fact]
        public void MainBootsToTheLoginScreen()
        {
            GameObject main = new GameObject("Main");
            // Adding the component starts the boot; the frames below run until screen 101 shows.
            main.AddComponent<Main>();
            Frames(() => MonoSingleton<UGUIManager>.Inst.IsUIVisible(101), 60);
            Assert.Equal(EVersionState.Normal, RMS.VersionState);
            Assert.Equal(EGameState.Complete, Main.GameState);
            Assert.True(MonoSingleton<UGUIManager>.Inst.IsUIVisible(101));
            UnityEngine.Object.Destroy(main);
            // One frame lets the destroy take effect before Dispose resets.
            EngineLoop.RunFrame(0.02f);
        }

        [Fact]
        public void MainBootsToTheLoginScreenWithAPanelMissingFromTheBundles()
        {
            string data = Environment.GetEnvironmentVariable("UNITY_RESOURCES_PATH");
            string copy = Path.Combine(mPersistent, "data");
            // Copies the whole tree into this test's folder, so the shared data is never changed.
            foreach (string f in Directory.GetFiles(data, "*", SearchOption.AllDirectories))
            {
                string to = Path.Combine(copy, Path.GetRelativePath(data, f));
                Directory.CreateDirectory(Path.GetDirectoryName(to));
                File.Copy(f, to);
            }
            // The battle result panel, one of the 13 LoadGameUI waits for, is not in the download.
            File.Delete(Path.Combine(copy, "UI", "UI034.prefab"));
            // Serves the copy instead; finally serves the original again, since the table is
            // static.
            DownloadServer.Build(copy, 7001);
            try
            {
                GameObject main = new GameObject("Main");
                main.AddComponent<Main>();
                Frames(() => MonoSingleton<UGUIManager>.Inst.IsUIVisible(101), 60);
                Assert.Equal(EGameState.Complete, Main.GameState);
                UnityEngine.Object.Destroy(main);
                EngineLoop.RunFrame(0.02f);
            }
            finally
            {
                DownloadServer.Build(data, 7001);
            }
        }

        [Fact]
        public void ASecondStartReusesTheSavedBundles()
        {
            Dictionary<string, DateTime> first = Load();
            Assert.NotEmpty(first);
            // Resets the resource manager but keeps the saved files, so the second Load must find
            // and reuse them.
            RMSGlobal.ResetRMS();
            RMS.RD.ClearLoad();
            // Equal names and last-write times show that no bundle was downloaded or written
            // again.
            Assert.Equal(first, Load());
        }

        [Theory]
        [InlineData("PatchData")]
        [InlineData("BasePackage")]
        [InlineData("Resources")]
        public void AListTheServerDoesNotHaveEndsTheLoadWithLoadCheckError(string list)
        {
            // Any argument other than the first two names selects the Resources list.
            string path = list == "PatchData" ? RMSGlobal.PATCHDATA_PATH + RMSGlobal.PATCHDATA_LIST_FILENAME
                : list == "BasePackage" ? RMSGlobal.BASEPACKAGE_PATH + RMSGlobal.BASEPACKAGE_LIST_FILENAME
                : RMSGlobal.RESOURCES_PLATFORM_PATH + RMSGlobal.RESOURCES_LIST_FILENAME;
            // Removed before Main starts, so the version check never sees this list.
            Served().Remove(path + RMSGlobal.TXT_FORMAT);
            GameObject main = new GameObject("Main");
            main.AddComponent<Main>();
            Frames(() => RMS.RD.loadFinished, 60);
            Assert.True(RMS.RD.loadFinished);
            Assert.Equal(EVersionState.LoadCheckError, RMS.VersionState);
            // Screen 1 is expected to show once the load ends in LoadCheckError.
            Assert.True(MonoSingleton<UGUIManager>.Inst.IsUIVisible(1));
            UnityEngine.Object.Destroy(main);
            EngineLoop.RunFrame(0.02f);
        }

        [Fact]
        public void ABundleWithAnEmptyBodyEndsTheLoad()
        {
            // Load asserts that the load still finishes in the Normal state with this empty body.
            Served()[RMSGlobal.RESOURCES_PLATFORM_PATH + "json" + RMSGlobal.RESOURCES_EXTENSION] = new byte[0];
            Load();
        }

        [Fact]
        public void LoadAsyncFromTheResourcesFolderHandsBackTheAsset()
        {
            Load();
            UnityEngine.Object loaded = null;
            // Run as a coroutine; the callback stores the asset, and the test waits up to 10
            // seconds for it.
            CoroutineMgr.StartCoroutineEx(RMS.LoadAsyncResource((name, obj) => loaded = obj, "AniTimeJson"));
            Frames(() => loaded != null, 10);
            Assert.NotNull(loaded);
        }

        /// <summary>Two loads of one asset whose bundle fails to download, through LoadAsync and through LoadResource (LoadEx).</summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void TwoLoadsOfABundleThatFailsToDownloadBothEnd(bool async)
        {
            Load();
            // With both the saved copy and the served file gone, the next load of this bundle has
            // to download it and fails.
            File.Delete(Path.Combine(mPersistent, "json" + RMSGlobal.RESOURCES_EXTENSION));
            Served().Remove(RMSGlobal.RESOURCES_PLATFORM_PATH + "json" + RMSGlobal.RESOURCES_EXTENSION);
            // Cleared in finally so later tests run without it.
            Environment.SetEnvironmentVariable("UNITY_PLATFORM", "WindowsPlayer");
            try
            {
                int ended = 0;
                // Two loads of the same asset run before any frame, so the second one starts while
                // the first is still pending; each must call back once.
                for (int i = 0; i < 2; i++)
                {
                    if (async)
                        CoroutineMgr.StartCoroutineEx(RMS.LoadAsyncResource((name, obj) => ended++, "AniTimeJson"));
                    else
                        RMS.LoadEx<UnityEngine.Object>("AniTimeJson", obj => ended++);
                }
                Frames(() => ended == 2, 10);
                Assert.Equal(2, ended);
            }
            finally
            {
                Environment.SetEnvironmentVariable("UNITY_PLATFORM", null);
            }
        }

        /// <summary>The download server's files by path, to take one away or change it.</summary>
        private static Dictionary<string, byte[]> Served()
        {
            // The private static table maps each path to its bytes; callers change it in place.
            return (Dictionary<string, byte[]>)typeof(DownloadServer).GetField("mFiles", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        }

        /// <summary>The version check and the resource manager's load, as the boot runs them; the bundles saved, with their times.</summary>
        private Dictionary<string, DateTime> Load()
        {
            // The version check's enumerator is handed to the nested Load, which chains it before
            // the resource load.
            CoroutineMgr.StartCoroutineEx(Load(RMSGlobal.LoadResourcePath()));
            Frames(() => RMS.RD.loadFinished, 30);
            Assert.True(RMS.RD.loadFinished);
            Assert.Equal(EVersionState.Normal, RMS.VersionState);
            Dictionary<string, DateTime> bundles = new Dictionary<string, DateTime>();
            // Reads only top-level files with the bundle extension and maps each file name to its
            // UTC write time.
            foreach (string f in Directory.GetFiles(mPersistent, "*" + RMSGlobal.RESOURCES_EXTENSION))
            {
                bundles.Add(Path.GetFileName(f), File.GetLastWriteTimeUtc(f));
            }
            return bundles;
        }

        private static System.Collections.IEnumerator Load(System.Collections.IEnumerator versionCheck)
        {
            // Yielding the started coroutine waits for the version check to end before StartLoad
            // begins.
            yield return CoroutineMgr.StartCoroutineEx(versionCheck).coroutine;
            yield return CoroutineMgr.StartCoroutineEx(RMS.StartLoad()).coroutine;
        }
    }
}
