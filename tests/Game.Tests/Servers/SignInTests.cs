/*
 * Drives the account SDK's Client_API against AccountService, which Program.Listen serves on a
 * free loopback port. Init runs with the configured id and key, and then private fields are
 * overwritten by reflection so requests go to the local address. Requests are coroutines: Run
 * starts one, steps EngineLoop frames until its callback fires, and deserialises the JSON text
 * into the result type. Each test makes fresh account ids, so all tests can share the one service
 * without clashing.
 */
using System;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using GameSDK_QUARIZO;
using Newtonsoft.Json;
using Servers;
using UnityEngine;
using Xunit;

namespace Game.Tests.Servers
{
    /// <summary>
    /// The account SDK's jobs through Client_API against the account service stand-in, run on a
    /// free port of 127.0.0.1 (the SDK's address field, set by Init, is pointed at it); answers are
    /// read as Init reads them.
    /// </summary>
    public class SignInTests : IDisposable
    {
        /// <summary>
        /// The service is configured with the same id and key that Init gets, so signed requests
        /// pass its hash check unless a test changes GAMEKEY.
        /// </summary>
        private const string GameId = "10001";
        private const string GameKey = "local-game-key";
        private readonly HttpListener mHttp;
        private readonly Client_API mApi = Client_API.Instance;

        public SignInTests()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string url = "http://127.0.0.1:" + port + "/";
            // Listen returns the HttpListener that Dispose closes.
            mHttp = global::Servers.Program.Listen(port);
            AccountService.Configure(GameId, GameKey);
            Assert.True(mApi.Init(GameId, GameKey, 0, 0, false));
            // Set after Init, since Init sets these fields itself.
            SetField("PLAT_URL", url);
            SetField("ISEMAIL", false);
        }

        public void Dispose()
        {
            mHttp.Close();
        }

        private static void SetField(string name, object value)
        {
            // Targets non-public instance fields of the singleton. A wrong name makes GetField
            // return null, and the SetValue call on it then fails.
            typeof(Client_API).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Client_API.Instance, value);
        }

        /// <summary>Runs a request on engine frames; the callback's code must be 1 (the page answered).</summary>
        private static T Run<T>(Func<Client_API.CallBack_Result, IEnumerator> request)
        {
            // int.MinValue means no callback yet. The loop ends at the callback or after 500
            // frames, each followed by a 10 ms sleep.
            int code = int.MinValue;
            string text = null;
            CoroutineMgr.StartCoroutineEx(request((c, m) =>
            {
                code = c;
                text = m;
            }));
            for (int i = 0; i < 500 && code == int.MinValue; i++)
            {
                EngineLoop.RunFrame(0.02f);
                Thread.Sleep(10);
            }
            // This code is not the service's code: a refusal still arrives here with 1, and
            // carries its own code inside the JSON.
            Assert.Equal(1, code);
            return JsonConvert.DeserializeObject<T>(text);
        }

        private static SDK_Data.Result_Json Run(Func<Client_API.CallBack_Result, IEnumerator> request)
        {
            return Run<SDK_Data.Result_Json>(request);
        }

        private static string NewId()
        {
            // "u" plus 10 hex digits of a new GUID, so every call gives an id no other test uses.
            return "u" + Guid.NewGuid().ToString("N").Substring(0, 10);
        }

        [Fact]
        public void AppliedAccountLogsInAndItsTokenVerifies()
        {
            string id = NewId();
            // Apply and Login each return a token in message. The two tokens differ, and both
            // verify.
            SDK_Data.Result_Json applied = Run(cb => mApi.Apply(id, "secret1", "a@b.cd", cb));
            Assert.Equal(1, applied.code);
            SDK_Data.Result_Json login = Run(cb => mApi.Login(id, "secret1", cb));
            Assert.Equal(1, login.code);
            Assert.NotEqual(applied.message, login.message);
            Assert.Equal(1, Run(cb => mApi.Verify(login.message, cb)).code);
            Assert.Equal(1, Run(cb => mApi.Verify(applied.message, cb)).code);
        }

        /// <summary>Refusals come back with a code other than 1 and a message Init shows.</summary>
        [Fact]
        public void WrongPasswordUnknownAccountTakenIdAndUnknownTokenAreRefused()
        {
            string id = NewId();
            // The account is made first so the wrong-password case reaches a real account. Its
            // result is not checked.
            Run(cb => mApi.Apply(id, "secret1", "", cb));
            SDK_Data.Result_Json wrong = Run(cb => mApi.Login(id, "secret2", cb));
            Assert.Equal(-7, wrong.code);
            Assert.Equal("Id Or Pass error", wrong.message);
            SDK_Data.Result_Json unknown = Run(cb => mApi.Login(NewId(), "secret1", cb));
            Assert.Equal(-8, unknown.code);
            Assert.Equal("Id Or Email is no exist", unknown.message);
            SDK_Data.Result_Json taken = Run(cb => mApi.Apply(id, "secret3", "", cb));
            Assert.Equal(-4, taken.code);
            Assert.Equal("id is exist", taken.message);
            SDK_Data.Result_Json token = Run(cb => mApi.Verify("not-a-token", cb));
            Assert.Equal(-3, token.code);
            Assert.Equal("token is not value", token.message);
        }

        [Fact]
        public void ARequestSignedWithAnotherKeyIsRefused()
        {
            // Only the client's key changes while the service still holds GameKey, so the request
            // hash no longer matches and no token comes back.
            SetField("GAMEKEY", "another-key");
            SDK_Data.Result_Quick result = Run<SDK_Data.Result_Quick>(cb => mApi.Quick_Login(cb));
            Assert.Equal(-1, result.code);
            Assert.Equal("hash error", result.message);
            Assert.Null(result.token);
        }

        [Fact]
        public void QuickLoginIsBoundToAnIdThatThenLogsIn()
        {
            // Quick_Login takes no id: the service makes a guest id and a token.
            SDK_Data.Result_Quick guest = Run<SDK_Data.Result_Quick>(cb => mApi.Quick_Login(cb));
            Assert.Equal(1, guest.code);
            Assert.False(string.IsNullOrEmpty(guest.q_loginid));
            Assert.Equal(1, Run(cb => mApi.Verify(guest.token, cb)).code);

            string id = NewId();
            // Binding attaches the new id and password to the guest id. After that the id logs in
            // like any other account.
            SDK_Data.Result_Bind bound = Run<SDK_Data.Result_Bind>(cb => mApi.Quick_Bind(id, "secret1", "", guest.q_loginid, guest.token, cb));
            Assert.Equal(1, bound.code);
            Assert.Equal(id, bound.loginid);
            Assert.Equal(1, Run(cb => mApi.Login(id, "secret1", cb)).code);
            // The guest id is bound once: a second bind with it is refused.
            SDK_Data.Result_Bind again = Run<SDK_Data.Result_Bind>(cb => mApi.Quick_Bind(NewId(), "secret1", "", guest.q_loginid, guest.token, cb));
            Assert.NotEqual(1, again.code);
        }

        [Fact]
        public void ChangePassGivesANewPasswordForTheAccountsEmail()
        {
            string id = NewId();
            Run(cb => mApi.Apply(id, "secret1", "a@b.cd", cb));
            // A wrong email is refused with -8, the same code Login gives for an unknown id.
            Assert.Equal(-8, Run(cb => mApi.Change_Pass(id, "x@b.cd", cb)).code);
            SDK_Data.Result_Json changed = Run(cb => mApi.Change_Pass(id, "a@b.cd", cb));
            Assert.Equal(1, changed.code);
            // The new password is the last space-separated word of the message.
            string pass = changed.message.Substring(changed.message.LastIndexOf(' ') + 1);
            Assert.Equal(-7, Run(cb => mApi.Login(id, "secret1", cb)).code);
            Assert.Equal(1, Run(cb => mApi.Login(id, pass, cb)).code);
        }

        [Fact]
        public void GroupLoginSignsTheSameGroupAccountInAsOneId()
        {
            string group = NewId();
            // The same group id and kind map to one login id whatever the group token is. Each
            // login still gets a new token, and kind 3 makes a separate id.
            SDK_Data.Result_Quick first = Run<SDK_Data.Result_Quick>(cb => mApi.Group_Login(group, "2", "gtok1", cb));
            SDK_Data.Result_Quick second = Run<SDK_Data.Result_Quick>(cb => mApi.Group_Login(group, "2", "gtok2", cb));
            SDK_Data.Result_Quick otherKind = Run<SDK_Data.Result_Quick>(cb => mApi.Group_Login(group, "3", "gtok1", cb));
            Assert.Equal(1, first.code);
            Assert.Equal(first.q_loginid, second.q_loginid);
            Assert.NotEqual(first.token, second.token);
            Assert.NotEqual(first.q_loginid, otherKind.q_loginid);
            Assert.Equal(1, Run(cb => mApi.Verify(second.token, cb)).code);
        }

        [Fact]
        public void SaveCardIsRefusedUnpaid()
        {
            string id = NewId();
            Run(cb => mApi.Apply(id, "secret1", "", cb));
            // For an existing id the call is refused with -98. An unknown id gives -8 instead.
            SDK_Data.Result_Json card = Run(cb => mApi.Save_9Card(id, "1", "10", "card9", "pw9", "http://127.0.0.1/cb", "x", cb));
            Assert.Equal(-98, card.code);
            Assert.Equal("Func is not Ready", card.message);
            Assert.Equal(-8, Run(cb => mApi.Save_9Card(NewId(), "1", "10", "card9", "pw9", "", "", cb)).code);
        }
    }
}
