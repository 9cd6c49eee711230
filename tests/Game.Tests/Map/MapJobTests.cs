using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Game.Tests.ScreenPrefabs;
using Servers;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests.Map
{
    /// <summary>
    /// The map jobs from the with-role login over the game-server stand-in: the joystick's move, the
    /// world map's refusal in a scene without a map, the server moving the player into a town, and
    /// the world map's travel to another town through its portal.
    /// </summary>
    [Collection("GSocket")]
    public class MapJobTests : IDisposable
    {
        private readonly TextWriter mOld = Console.Out;
        private readonly StringWriter mServer = new StringWriter();

        public MapJobTests()
        {
            ScreenBoot.Run();
            Singleton<LoginManager>.Inst.DoLogout(false);
            string root = Root();
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Console.SetOut(mServer);
            GameServer.Start(port, Path.Combine(root, "stubs", "Servers", "replies", "with-role.txt"));
            GSocket.Initialization();
            bool? connected = null;
            GSocket.Connect("127.0.0.1", port, false, ok => connected = ok);
            Run(() => connected.HasValue);
            typeof(LoginManager).GetMethod("SendLogin", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Singleton<LoginManager>.Inst, new object[] { (byte)0, "player01", "token", false, "", "" });
            Run(() => InScene(1) && MonoSingleton<PlayerManager>.Inst.Self.isAttachToModel);
        }

        public void Dispose()
        {
            GSocket.Finalization();
            Console.SetOut(mOld);
            ScreenBoot.Reset();
        }

        private static string Root()
        {
            string root = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(root, "stubs")))
            {
                root = Path.GetDirectoryName(root);
            }
            return root;
        }

        /// <summary>Main's frame (link read, handlers, the player's move broadcast, engine frame) until done or 15 seconds pass.</summary>
        private static void Run(Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(15);
            while (!done() && DateTime.Now < end)
            {
                GSocket.OnSocketRead();
                TPacket.Handle_Commands(ref GSocket.Cmds);
                Singleton<GPlayerData>.Inst.PlayerMove(true);
                EngineLoop.RunFrame(0.05f);
                System.Threading.Thread.Sleep(5);
            }
        }

        private static bool InScene(ushort scene)
        {
            return Singleton<LoginManager>.Inst.IsLogin && MonoSingleton<SceneSys>.Inst.IsLoadingComplete
                && MonoSingleton<SceneSys>.Inst.SceneID == scene;
        }

        private T Screen<T>(int id) where T : BaseUGUI
        {
            MonoSingleton<UGUIManager>.Inst.OpenUI(id);
            Run(() => MonoSingleton<UGUIManager>.Inst.GetUIComponent(id) != null);
            return MonoSingleton<UGUIManager>.Inst.GetUIComponent(id) as T;
        }

        private string Message()
        {
            UnityEngine.UI.Text text = GameObject.Find("UI005/MessageText")?.GetComponent<UnityEngine.UI.Text>();
            return text != null ? text.text : null;
        }

        [Fact]
        public void JoystickDragMovesThePlayerAndSendsTheMove()
        {
            UI049_Joystick joystick = Screen<UI049_Joystick>(49);
            Run(() => mServer.ToString().Contains("<- 3-5 (6 bytes): 01 00 c2 01 84 03"));
            Vector3 before = MonoSingleton<PlayerManager>.Inst.Self.Position;

            PointerEventData data = new PointerEventData(EventSystem.current);
            data.position = new Vector2(400f, 300f);
            joystick.OnBeginDrag(data);
            data.position = new Vector2(400f, 400f);
            joystick.OnDrag(data);
            joystick.OnEndDrag(data);
            string moved = "<- 3-5 (6 bytes): 01 00 c2 01 " + ((ushort)(MonoSingleton<PlayerManager>.Inst.Self.Position.z * 10f)).ToString("x4").Substring(2) + " 03";
            Run(() => mServer.ToString().Contains(moved));

            // Dragged up, the player walks forward (the camera's forward: +z) and the move goes out.
            Assert.True(MonoSingleton<PlayerManager>.Inst.Self.Position.z > before.z);
            Assert.Contains(moved, mServer.ToString());
        }

        [Fact]
        public void WorldMapTravelsToAnotherTownThroughItsPortal()
        {
            // The login scene shows no map: the code's message, no request.
            MonoSingleton<UGUIManager>.Inst.NextPage(2);
            Run(() => MonoSingleton<UGUIManager>.Inst.GetUIComponent(2) != null);
            UI002_Main main = MonoSingleton<UGUIManager>.Inst.GetUIComponent(2) as UI002_Main;
            main.OpenWorldMap();
            Run(() => Message() == "This place has no map.");
            Assert.Equal("This place has no map.", Message());
            Assert.DoesNotContain("<- 3-21", mServer.ToString());

            // The server moves the player into town 500: its name shows on UI061.
            GameServer.Push("61-1 word:500 byte:1 hex:0000f041 hex:00002042");
            Run(() => InScene(500) && MonoSingleton<UGUIManager>.Inst.IsUIVisible(61));
            Assert.Equal("Eastgate", GameObject.Find("UI061/PeaceScenetxt").GetComponent<UnityEngine.UI.Text>().text);

            main.OpenWorldMap();
            Run(() => MonoSingleton<UGUIManager>.Inst.IsUIVisible(41));
            Assert.Contains("<- 3-21 (1 bytes): 01", mServer.ToString());
            UI041_WordMap map = MonoSingleton<UGUIManager>.Inst.GetUIComponent(41) as UI041_WordMap;
            Assert.Equal("Hillside", map.transform.Find("WorldMapTextureRoot/TownImage_501/townName").GetComponent<UnityEngine.UI.Text>().text);

            // The closed town refuses with the code's message.
            map.transform.Find("WorldMapBtnRoot/TownBtn_502").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            Assert.Equal("That place is not open yet.", Message());

            map.transform.Find("WorldMapBtnRoot/TownBtn_501").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            map.TeleportScene();
            Run(() => InScene(501));

            Assert.Contains("<- 61-1 (2 bytes): f5 01", mServer.ToString());
            Assert.Equal(501, Singleton<GPlayerData>.Inst.LocalSceneID);
            Assert.Equal(50f, MonoSingleton<PlayerManager>.Inst.Self.Position.x);
            Assert.Equal(60f, MonoSingleton<PlayerManager>.Inst.Self.Position.z);
        }

        [Fact]
        public void NavigationWalksToTheMissionsNpcAndItsEventMovesTheMission()
        {
            GameServer.Push("61-1 word:500 byte:1 hex:0000f041 hex:00002042");
            Run(() => InScene(500) && MonoSingleton<NpcManager>.Inst.GetNpc(500) != null);
            MonoSingleton<UGUIManager>.Inst.NextPage(2);
            Run(() => MonoSingleton<UGUIManager>.Inst.GetUIComponent(2) != null);
            UI051_MissionNavigation nav = Screen<UI051_MissionNavigation>(51);

            // The country navigation before the bridge is crossed: the code's message, no request.
            nav.Button_CountryNavigationOnClick();
            Assert.Equal("Country missions open once the bridge is crossed.", Message());

            // The server ends the boot's mission 9001 and hands the player main mission 9500 (step 0:
            // the gatekeeper, NPC 500).
            GameServer.Push("18-1 byte:0 word:9001 word:0");
            GameServer.Push("18-1 byte:1 word:9500 word:0");
            Run(() => nav.MissionExplain.Text_Explain.text == "Talk to the gatekeeper at the east gate.");
            Assert.Equal("The gatekeeper", nav.MissionExplain.Text_Title.text);

            nav.Button_MainNavigationOnClick();
            Run(() => nav.MissionExplain.Text_Explain.text == "Report to the captain in Hillside.");

            // The player walked to the gatekeeper and his event 500 went out; its answer moved the mission on.
            Assert.Contains("<- 19-10 (10 bytes): f4 01 00 00 00 02 00 00 00 00", mServer.ToString());
            Assert.True(Vector3.Distance(MonoSingleton<PlayerManager>.Inst.Self.Position, new Vector3(35f, 0f, 45f)) <= 2.6f);
            Assert.False(Singleton<TSM_EventManager>.Inst.InEvent);
        }
    }
}
