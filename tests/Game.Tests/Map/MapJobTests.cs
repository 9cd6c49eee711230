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

        [Fact]
        public void DiaryGivesUpTheCountryMission()
        {
            MonoSingleton<UGUIManager>.Inst.NextPage(2);
            Run(() => MonoSingleton<UGUIManager>.Inst.GetUIComponent(2) != null);
            GameServer.Push("18-2 byte:1 word:251");
            Run(() => Singleton<GPlayerData>.Inst.CheckFlagAy(251));
            ((UI002_Main)MonoSingleton<UGUIManager>.Inst.GetUIComponent(2)).OpenDiary();
            Run(() => MonoSingleton<UGUIManager>.Inst.IsUIVisible(44));
            UI044_MissionDiary diary = MonoSingleton<UGUIManager>.Inst.GetUIComponent(44) as UI044_MissionDiary;

            // No country mission yet (the default one): its tab refuses, and a give-up sends nothing.
            diary.Button_ChangeStage(2);
            Assert.Equal("You have no country mission yet.", Message());
            diary.GiveupMsg(null, 0);
            GameServer.Push("18-1 byte:1 word:12500 word:0");
            Run(() => Singleton<MissionNavInfoSys>.Inst.CountryMission.GetFlagID() == 12500);
            Assert.DoesNotContain("<- 18-34", mServer.ToString());

            // With a country mission taken, the tab of missions not taken refuses: the code's message.
            diary.Button_ChangeStage(1);
            Assert.Equal("Finish or give up your country mission first.", Message());

            diary.Button_ChangeStage(2);
            Assert.Equal("Walk the east gate with the gatekeeper.", diary.Text_Content.text);
            diary.Button_GiveUpOnClick();
            UI001_PublicInquiry box = UnityEngine.Object.FindObjectOfType<UI001_PublicInquiry>();
            box.m_btnInquiryConfirm.onClick.Invoke();
            Run(() => Singleton<MissionNavInfoSys>.Inst.CountryMission.isDefault);

            // The mission went back to the server, which cleared its flag: the diary's default country mission.
            Assert.Contains("<- 18-34 (2 bytes): d4 30", mServer.ToString());
            Assert.False(Singleton<GPlayerData>.Inst.CheckDynamicFlag(12500));
        }

        [Fact]
        public void LocalMapWalksToAnNpcWhoseEventTalks()
        {
            GameServer.Push("61-1 word:500 byte:1 hex:0000f041 hex:00002042");
            Run(() => InScene(500) && MonoSingleton<NpcManager>.Inst.GetNpc(501) != null);
            MonoSingleton<UGUIManager>.Inst.NextPage(2);
            Run(() => MonoSingleton<UGUIManager>.Inst.GetUIComponent(2) != null);
            ((UI002_Main)MonoSingleton<UGUIManager>.Inst.GetUIComponent(2)).OpenWorldMap();
            Run(() => MonoSingleton<UGUIManager>.Inst.IsUIVisible(41));
            UI041_WordMap map = MonoSingleton<UGUIManager>.Inst.GetUIComponent(41) as UI041_WordMap;
            Assert.Equal("Gatekeeper", map.transform.Find("NpcList/List/0").GetComponent<LocalMapNpcUnit>().NpcName.text);
            Assert.Equal("Captain", map.transform.Find("NpcList/List/1").GetComponent<LocalMapNpcUnit>().NpcName.text);

            // The gatekeeper tapped on the list: the player walks to him, his event starts and talks.
            map.transform.Find("NpcList/List/0/NavBtn").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            Run(() => MonoSingleton<UGUIManager>.Inst.IsUIVisible(46));
            Assert.Contains("<- 19-10 (10 bytes): f4 01 00 00 00 02 00 00 00 00", mServer.ToString());
            UI046_Talk talk = MonoSingleton<UGUIManager>.Inst.GetUIComponent(46) as UI046_Talk;
            Assert.Equal("Halt! The gate is closed after dark.", talk.TalkText.text);
            talk.NextBtn.onClick.Invoke();
            Assert.Equal("The captain sent me to help you.", talk.TalkText.text);
            talk.NextBtn.onClick.Invoke();
            Run(() => !MonoSingleton<UGUIManager>.Inst.IsUIVisible(46));
            Assert.False(MonoSingleton<UGUIManager>.Inst.IsUIVisible(46));

            // Tapped again while the player stands by him, his event starts at once.
            map.transform.Find("NpcList/List/0/NavBtn").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            Run(() => MonoSingleton<UGUIManager>.Inst.IsUIVisible(46));
            Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(mServer.ToString(), "<- 19-10 ").Count);
        }
    }
}
