using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

namespace Game.Tests.Start
{
    /// <summary>
    /// Boot: Main's Awake sets the base settings, adds the NetworkManager and starts the plugins;
    /// Start runs the Initialization coroutine (first UI, then the version check over HTTP, then
    /// RMS.StartLoad and GData.LoadData). HTTP goes through a proxy listening on 127.0.0.1, so
    /// nothing leaves this machine.
    /// </summary>
    [Collection("EngineLoop")]
    public class BootTests
    {
        private static TcpListener sProxy;
        private static System.Func<string, string> sAnswer;

        /// <summary>
        /// Answers every request with the given body, as a proxy on 127.0.0.1 would. The stand-in's
        /// HTTP client keeps the proxy it first saw, so one listener serves the whole run.
        /// </summary>
        internal static void Serve(string body)
        {
            Serve(request => body);
        }

        /// <summary>As Serve(string), the body chosen from the request line.</summary>
        internal static void Serve(System.Func<string, string> answer)
        {
            sAnswer = answer;
            if (sProxy != null)
            {
                return;
            }
            sProxy = new TcpListener(IPAddress.Loopback, 0);
            sProxy.Start();
            Task.Run(async () =>
            {
                while (true)
                {
                    using (TcpClient c = await sProxy.AcceptTcpClientAsync())
                    {
                        NetworkStream s = c.GetStream();
                        byte[] buf = new byte[8192];
                        int n = await s.ReadAsync(buf, 0, buf.Length);
                        string line = Encoding.ASCII.GetString(buf, 0, n).Split('\n')[0];
                        byte[] b = Encoding.UTF8.GetBytes(sAnswer(line));
                        byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + b.Length + "\r\nConnection: close\r\n\r\n");
                        await s.WriteAsync(head, 0, head.Length);
                        await s.WriteAsync(b, 0, b.Length);
                    }
                }
            });
            HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)sProxy.LocalEndpoint).Port) { BypassProxyOnLocal = true };
        }

        [Fact]
        public void AVersionFileWithoutThisBuildStopsWithGameVersionError()
        {
            Serve("[{\"ExeVer\":" + (GConst.Bundle_Version_Code + 1) + ",\"DataVer\":\"7\"}]");
            {
                CoroutineMgr.StartCoroutineEx(RMSGlobal.LoadResourcePath(), null);
                // Frames until the answer is read, up to 10 seconds (a busy machine answers late).
                System.DateTime end = System.DateTime.Now.AddSeconds(10);
                while (RMS.VersionState == EVersionState.Normal && System.DateTime.Now < end)
                {
                    EngineLoop.RunFrame(0.1f);
                    System.Threading.Thread.Sleep(5);
                }
                Assert.Equal(EVersionState.GameVersionError, RMS.VersionState);
                Assert.Equal(string.Empty, RMSGlobal.RESOURCES_VERSION_PATH);
            }
            RMSGlobal.ResetRMS();
        }

        [Fact]
        public void BootPassesTheVersionCheckAndStartsLoadingAssets()
        {
            Serve("[{\"ExeVer\":" + GConst.Bundle_Version_Code + ",\"DataVer\":\"7\"}]");
            {
                GameObject go = new GameObject("Main");
                go.AddComponent<Main>();
                Assert.NotNull(go.GetComponent<NetworkManager>());
                Assert.Equal(Screen.width, Singleton<GData>.GetInstance().GameWidth);
                System.DateTime end = System.DateTime.Now.AddSeconds(10);
                for (int i = 0; i < 60 || (Main.GameState != EGameState.LoadData && System.DateTime.Now < end); i++)
                {
                    EngineLoop.RunFrame(0.1f);
                    System.Threading.Thread.Sleep(5);
                }
                // The version file's data version for this build is taken; the boot then loads on
                // to the design tables and stops there for want of them (no tables on this machine).
                Assert.Equal(EVersionState.Normal, RMS.VersionState);
                Assert.Equal("7", RMSGlobal.RESOURCES_VERSION);
                Assert.Equal(EGameState.LoadData, Main.GameState);
                Object.Destroy(go);
                EngineLoop.RunFrame(0.1f);
            }
        }
    }
}
