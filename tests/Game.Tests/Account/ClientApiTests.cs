/*
 * Tests the account client's request coroutines end to end against an HttpListener running in the
 * same process on a free loopback port. The constructor starts a background thread that records
 * each request's path and decoded form fields in mRequests and always answers with a fixed JSON
 * body. It then initializes the shared Client_API instance and overwrites its private PLAT_URL and
 * ISEMAIL fields by reflection. Run starts a coroutine and pumps engine frames until Callback has
 * stored a code. Sent then requires exactly one recorded request and returns its fields. xUnit
 * builds a new instance for each test, so every test gets its own server and freshly reset fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using GameSDK_QUARIZO;
using UnityEngine;
using Xunit;

namespace Game.Tests.Account
{
    /// <summary>
    /// The account SDK's requests, run as coroutines on engine frames against a local HTTP server
    /// on 127.0.0.1; the SDK's server address field (set by Init) is pointed at it.
    /// </summary>
    public class ClientApiTests : IDisposable
    {
        private const string Id = "GAME01";
        private const string Key = "k3y";
        private readonly HttpListener mServer = new HttpListener();
        private readonly List<KeyValuePair<string, Dictionary<string, string>>> mRequests = new List<KeyValuePair<string, Dictionary<string, string>>>();
        /// <summary>
        /// int.MinValue means that no answer has arrived yet. Run keeps pumping frames while mCode
        /// still holds it, so a callback that never fires leaves it in place and the code assertion
        /// fails.
        /// </summary>
        private int mCode = int.MinValue;
        private string mMsg;

        public ClientApiTests()
        {
            // Binding to port 0 makes the OS choose a free port. The probe is stopped again so
            // that HttpListener can take that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string url = "http://127.0.0.1:" + port + "/";
            mServer.Prefixes.Add(url);
            mServer.Start();
            // A background thread does not keep the test process alive. Serve ends when Dispose
            // closes the listener, which makes GetContext throw into Serve's empty catch.
            new Thread(Serve) { IsBackground = true }.Start();
            // Init comes first because it sets PLAT_URL itself. Overwriting the field before Init
            // would leave the SDK pointed at its own server.
            Assert.True(Client_API.Instance.Init(Id, Key, 0, 1, false));
            SetField("PLAT_URL", url);
            // With ISEMAIL false, email format is not checked, so every test except
            // BadEmailIsRefusedWhenTheSdkChecksEmail may pass any email string.
            SetField("ISEMAIL", false);
        }

        public void Dispose()
        {
            mServer.Close();
        }

        private static void SetField(string name, object value)
        {
            // GetField returns null for a name that does not exist, so a wrong field name fails
            // here with a NullReferenceException.
            typeof(Client_API).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Client_API.Instance, value);
        }

        private void Serve()
        {
            try
            {
                while (true)
                {
                    HttpListenerContext ctx = mServer.GetContext();
                    string body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
                    Dictionary<string, string> form = new Dictionary<string, string>();
                    foreach (string pair in body.Split('&'))
                    {
                        string[] kv = pair.Split('=');
                        // Every '&'-separated pair must contain '='. A pair without one, including
                        // the single empty pair that an empty body gives, makes kv[1] throw, and
                        // the catch then ends the serving loop. Uri.UnescapeDataString leaves '+'
                        // as it is, so only %-escaped spaces decode to spaces.
                        form[Uri.UnescapeDataString(kv[0])] = Uri.UnescapeDataString(kv[1]);
                    }
                    // Serve runs on its own thread while Sent reads the list on the test thread,
                    // so both sides take this lock.
                    lock (mRequests)
                    {
                        mRequests.Add(new KeyValuePair<string, Dictionary<string, string>>(ctx.Request.Url.AbsolutePath, form));
                    }
                    // Group_Login.aspx alone gets status 500, which ServerErrorComesBackAsCodeZero
                    // relies on. Every other page gets 200.
                    ctx.Response.StatusCode = ctx.Request.Url.AbsolutePath.EndsWith("Group_Login.aspx") ? 500 : 200;
                    // The same body goes out even with the 500, which lets tests compare the
                    // callback message with this exact text.
                    byte[] answer = System.Text.Encoding.UTF8.GetBytes("{\"code\":1}");
                    ctx.Response.OutputStream.Write(answer, 0, answer.Length);
                    ctx.Response.Close();
                }
            }
            catch (Exception)
            {
            }
        }

        private void Callback(int code, string msg)
        {
            mCode = code;
            mMsg = msg;
        }

        private void Run(IEnumerator request)
        {
            CoroutineMgr.StartCoroutineEx(request);
            // The loop gives up after 500 frames, with at least 10 ms between them, so a test
            // waits at least 5 seconds before the missing code makes it fail. Each frame advances
            // engine time by 0.02 s.
            for (int i = 0; i < 500 && mCode == int.MinValue; i++)
            {
                EngineLoop.RunFrame(0.02f);
                Thread.Sleep(10);
            }
        }

        private Dictionary<string, string> Sent(string path)
        {
            lock (mRequests)
            {
                // Exactly one request must have been made, so a call that retried or sent twice
                // fails here.
                Assert.Single(mRequests);
                Assert.Equal("/" + path, mRequests[0].Key);
                return mRequests[0].Value;
            }
        }

        private static string Md5(string text)
        {
            // Convert.ToHexString returns upper-case hex, so it is lowered to compare with the
            // form's hash. Example: MD5 of the UTF-8 bytes of "k3yGAME01" followed by the signed
            // fields and the timestamp.
            return Convert.ToHexString(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
        }

        [Fact]
        public void ApplyPostsTheFormWithItsHashAndHandsTheAnswerBack()
        {
            Run(Client_API.Instance.Apply("player1", "secret1", "a@b.cd", Callback));
            Assert.Equal(1, mCode);
            Assert.Equal("{\"code\":1}", mMsg);
            Dictionary<string, string> f = Sent("Apply.aspx");
            Assert.Equal(Id, f["gameId"]);
            Assert.Equal("player1", f["loginId"]);
            Assert.Equal("secret1", f["loginPass"]);
            Assert.Equal("a@b.cd", f["email"]);
            Assert.Equal(Md5(Key + Id + "player1" + "secret1" + "a@b.cd" + f["timeStamp"]), f["hash"]);
            long stamp = long.Parse(f["timeStamp"]);
            // The stamp is in Unix seconds and must lie between 60 seconds before now and 1 second
            // after it, which allows for a slow run.
            Assert.InRange(stamp, DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 60, DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 1);
        }

        /// <summary>Each request sends its own fields, and its hash covers them in the SDK's order.</summary>
        [Theory]
        [InlineData("Login")]
        [InlineData("Verify")]
        [InlineData("Quick_Login")]
        [InlineData("Quick_Bind")]
        [InlineData("Change_Pass")]
        [InlineData("Save_9Card")]
        public void EachRequestSignsItsFields(string name)
        {
            Client_API api = Client_API.Instance;
            string page;
            string[] signed;
            // signed lists the form fields in the order the hash joins them. Quick_Login signs
            // none, so its hash is MD5 of "k3yGAME01" followed by the timeStamp alone.
            switch (name)
            {
                case "Login":
                    Run(api.Login("player1", "secret1", Callback));
                    page = "Login.aspx";
                    signed = new[] { "loginId", "loginPass" };
                    break;
                case "Verify":
                    Run(api.Verify("tok", Callback));
                    page = "Verify_Token.aspx";
                    signed = new[] { "token" };
                    break;
                case "Quick_Login":
                    Run(api.Quick_Login(Callback));
                    page = "Quick_Login.aspx";
                    signed = new string[0];
                    break;
                case "Quick_Bind":
                    Run(api.Quick_Bind("player1", "secret1", "a@b.cd", "q123", "tok", Callback));
                    page = "Quick_Bind.aspx";
                    signed = new[] { "q_loginid", "token", "loginId", "loginPass", "email" };
                    break;
                case "Change_Pass":
                    Run(api.Change_Pass("player1", "a@b.cd", Callback));
                    page = "Change_Pass.aspx";
                    signed = new[] { "loginId", "email" };
                    break;
                default:
                    // The arguments map in order to loginId, serverNo, flow, cardNo, cardPass,
                    // callbackurl and extraInfo, the same order as signed below.
                    Run(api.Save_9Card("player1", "3", "10", "card9", "pw9", "http://127.0.0.1/cb", "x", Callback));
                    page = "Save_9Card.aspx";
                    signed = new[] { "loginId", "serverNo", "flow", "cardNo", "cardPass", "callbackurl", "extraInfo" };
                    break;
            }
            Assert.Equal(1, mCode);
            Dictionary<string, string> f = Sent(page);
            // Example for Login: "k3yGAME01" + "player1" + "secret1", and then the timeStamp is
            // appended before hashing.
            string text = Key + Id;
            foreach (string field in signed)
            {
                text += f[field];
            }
            Assert.Equal(Md5(text + f["timeStamp"]), f["hash"]);
        }

        [Fact]
        public void ServerErrorComesBackAsCodeZero()
        {
            // The server answers this page with 500. The SDK must report code 0 and a message that
            // begins with the status number.
            Run(Client_API.Instance.Group_Login("g1", "2", "gtok", Callback));
            Assert.Equal(0, mCode);
            Assert.StartsWith("500", mMsg);
            Dictionary<string, string> f = Sent("Group_Login.aspx");
            Assert.Equal(Md5(Key + Id + "g1" + "2" + "gtok" + f["timeStamp"]), f["hash"]);
        }

        /// <summary>Bad input is refused before anything is sent.</summary>
        [Fact]
        public void BadInputIsRefusedWithoutARequest()
        {
            Client_API api = Client_API.Instance;
            List<int> codes = new List<int>();
            // Each refusal appends its code, so the list keeps the order of the calls in bad.
            Client_API.CallBack_Result keep = (code, msg) => codes.Add(code);
            IEnumerator[] bad =
            {
                api.Login("", "secret1", keep),
                api.Login("abc", "secret1", keep),
                api.Apply("player1", "secret1234567", "", keep),
                api.Change_Pass("player1234567890", "", keep),
                api.Verify("", keep),
                api.Group_Login("g1", "2", "", keep),
                api.Save_9Card("player1", "", "10", "c", "p", "", "", keep),
                api.Save_9Card("player1", "3", "10", "", "p", "", "", keep),
            };
            // Each enumerator is run to its end with MoveNext and no engine frames. A refused call
            // must answer through the callback, and any request it did send would show up in
            // mRequests.
            foreach (IEnumerator r in bad)
            {
                while (r.MoveNext())
                {
                }
            }
            // The codes match the calls position by position. The first four calls expect -6, the
            // empty tokens of Verify and Group_Login expect -11, the empty serverNo expects -15
            // and the empty cardNo expects -2.
            Assert.Equal(new[] { -6, -6, -6, -6, -11, -11, -15, -2 }, codes);
            Assert.Empty(mRequests);
        }

        [Fact]
        public void BadEmailIsRefusedWhenTheSdkChecksEmail()
        {
            // This test alone turns email checking on. The next test's constructor sets it back to
            // false.
            SetField("ISEMAIL", true);
            List<int> codes = new List<int>();
            Client_API.CallBack_Result keep = (code, msg) => codes.Add(code);
            IEnumerator[] bad =
            {
                Client_API.Instance.Apply("player1", "secret1", "not-an-address", keep),
                Client_API.Instance.Quick_Bind("player1", "secret1", "a@b", "q", "t", keep),
                Client_API.Instance.Change_Pass("player1", new string('a', 46) + "@b.cd", keep),
            };
            foreach (IEnumerator r in bad)
            {
                while (r.MoveNext())
                {
                }
            }
            // All three calls are refused with -10, and none of them reaches the server.
            Assert.Equal(new[] { -10, -10, -10 }, codes);
            Assert.Empty(mRequests);
        }
    }
}
