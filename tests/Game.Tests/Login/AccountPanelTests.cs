/*
 * Drives the account SDK's panels in engine frames against the account service's HTTP listener on
 * loopback. The constructor resets login state, starts the listener on a free port and
 * instantiates the Init prefab. OpenPanels reaches the panels through UI101 and points Client_API
 * at the listener, Applied registers a fresh account, and Login types into the id panel and taps
 * its button. Each test then waits in Frames for the outcome: either the account handed to
 * LoginManager, or the service's message shown on the panel.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using GameSDK_QUARIZO;
using Servers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Login
{
    /// <summary>
    /// UI101's account button opens the account SDK's panels (the Init prefab, a scene root), and
    /// their id login, answered by the account service stand-in on 127.0.0.1, leads into the game's
    /// login or shows the service's refusal.
    /// </summary>
    [Collection("GSocket")]
    public class AccountPanelTests : IDisposable
    {
        private readonly HttpListener mHttp;
        private readonly string mUrl;
        private readonly GameObject mSdk;

        public AccountPanelTests()
        {
            Game.Tests.Prefabs.PrefabRoot.Use();
            Game.Tests.Prefabs.PrefabRoot.Boot();
            // Binding port 0 makes the system pick a free port, which is read back and released so
            // the listener can take it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            mUrl = "http://127.0.0.1:" + port + "/";
            mHttp = global::Servers.Program.Listen(port);
            AccountService.Configure("10001", "local-game-key");
            // Removing the remembered login and clearing the flag keeps the panels from starting
            // with an earlier account; the delete is only tried when the SDK folder exists.
            if (System.IO.Directory.Exists(SDK_Data.SDK_FOLDER))
            {
                SDK_Data.DeleteFile("lastlogin.txt");
            }
            SDK_Data.HaveLastLoginData = false;
            Singleton<LoginManager>.Inst.DoLogout(false);
            mSdk = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("SDK/Init"));
            // One frame lets the new panels run their start-up before a test touches them.
            Game.Tests.Prefabs.PrefabRoot.Frames(1);
        }

        public void Dispose()
        {
            UnityEngine.Object.Destroy(mSdk);
            Game.Tests.Prefabs.PrefabRoot.Frames(1);
            mHttp.Close();
            GSocket.Finalization();
        }

        /// <summary>
        /// Runs up to 300 frames of 0.02 s and stops as soon as done holds. The 10 ms sleeps give
        /// the HTTP exchange time to complete, up to about 3 s of waiting in all.
        /// </summary>
        private static void Frames(Func<bool> done)
        {
            for (int i = 0; i < 300 && !done(); i++)
            {
                EngineLoop.RunFrame(0.02f);
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Clicks the button at path under root by calling its OnPointerClick directly, with no
        /// event system. A wrong path makes Find return null and the call throw.
        /// </summary>
        private static void Tap(Transform root, string path)
        {
            root.Find(path).GetComponent<Button>().OnPointerClick(new PointerEventData(null));
        }

        /// <summary>Opens UI101, agrees to both texts and taps its account button.</summary>
        private Init OpenPanels()
        {
            UGUIManager ui = MonoSingleton<UGUIManager>.Inst;
            ui.OpenUI(101);
            Frames(() => ui.IsUIVisible(101));
            UI101_Login login = (UI101_Login)ui.GetUIComponent(101);
            login.UserContractCallback(true);
            login.PrivacyCallBack(true);
            login.OnClick_KeyInAccount();
            // No server picked: the game login keeps the account and connects nowhere.
            Singleton<GPlayerData>.Inst.LastServerID = 0;
            // PLAT_URL is a private instance field; setting it by reflection sends the SDK's
            // requests to this test's listener.
            typeof(Client_API).GetField("PLAT_URL", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Client_API.Instance, mUrl);
            return SDK_Data.mInit;
        }

        /// <summary>An account the service knows, registered straight through Client_API.</summary>
        private static string Applied()
        {
            // "u" plus 9 hex digits gives a new 10-character id on each call, so tests never share
            // an account.
            string id = "u" + Guid.NewGuid().ToString("N").Substring(0, 9);
            bool done = false;
            // The callback ignores the code and message, so done only shows that the service
            // answered.
            CoroutineMgr.StartCoroutineEx(Client_API.Instance.Apply(id, "secret1", "a@b.cd", (c, m) => done = true));
            Frames(() => done);
            return id;
        }

        private static void Login(Init sdk, string id, string pass)
        {
            Transform root = sdk.transform;
            // The start panel's id-login button opens UI_IdLogin, whose fields are filled next.
            Tap(root, "UI_Root/UI_Start/Btn_IdLogin");
            root.Find("UI_Root/UI_IdLogin/Input_Id").GetComponent<InputField>().text = id;
            root.Find("UI_Root/UI_IdLogin/Input_Pass").GetComponent<InputField>().text = pass;
            Tap(root, "UI_Root/UI_IdLogin/Btn_Login");
        }

        [Fact]
        public void IdLoginOnTheSdkPanelHandsTheAccountToTheGameLogin()
        {
            Init sdk = OpenPanels();
            Assert.True(sdk.UI_Root.activeSelf);
            Assert.True(sdk.UI_Start.activeSelf);
            string id = Applied();

            Login(sdk, id, "secret1");
            Frames(() => Singleton<LoginManager>.Inst.mNomalAcc == id);

            Assert.Equal(id, Singleton<LoginManager>.Inst.mNomalAcc);
            // The game login receives the SDK's access token as its password, not the typed
            // password.
            Assert.Equal(SDK_Data.AccessToken, Singleton<LoginManager>.Inst.mNomalPwd);
            Assert.False(string.IsNullOrEmpty(SDK_Data.AccessToken));
            Assert.False(sdk.UI_Root.activeSelf);
        }

        [Fact]
        public void WrongPasswordShowsTheServiceMessageAndStaysOnThePanel()
        {
            Init sdk = OpenPanels();
            Login(sdk, Applied(), "wrong12");
            Frames(() => sdk.UI_Msg.activeSelf);

            Assert.True(sdk.UI_Msg.activeSelf);
            Assert.False(string.IsNullOrEmpty(SDK_Data.mMsg.Txt_Msg.text));
            Assert.True(sdk.UI_Root.activeSelf);
            Assert.True(sdk.UI_IdLogin.activeSelf);
            // The account never reached the game login, so the account field stays empty.
            Assert.Equal(string.Empty, Singleton<LoginManager>.Inst.mNomalAcc);
        }
    }
}
