using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Game.Tests.ScreenPrefabs;
using Servers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Battles
{
    /// <summary>
    /// A chapter stage's battle from the with-role login over the game-server stand-in: UI002's
    /// chapter button, UI042's stages (one not open yet), UI045's challenge, the battle on UI011,
    /// its end and UI034, then the stage's reports on UI050.
    /// </summary>
    [Collection("GSocket")]
    public class StageBattleTests : IDisposable
    {
        private readonly TextWriter mOld = Console.Out;
        private readonly StringWriter mServer = new StringWriter();

        public StageBattleTests()
        {
            ScreenBoot.Run();
            // Main's boot readies the battle's effect table; the screens' boot does not run Main.
            BattleCalculate.Initialization();
            Singleton<LoginManager>.Inst.DoLogout(false);
            string root = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(root, "stubs")))
            {
                root = Path.GetDirectoryName(root);
            }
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
            Run(() => Singleton<LoginManager>.Inst.IsLogin && Singleton<GPlayerData>.Inst.CheckStageAchieve(1));
        }

        public void Dispose()
        {
            GSocket.Finalization();
            Console.SetOut(mOld);
            ScreenBoot.Reset();
        }

        /// <summary>Main's frame (link read, handlers, engine frame) until done or the seconds pass.</summary>
        private static void Run(Func<bool> done, int seconds = 15)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!done() && DateTime.Now < end)
            {
                GSocket.OnSocketRead();
                TPacket.Handle_Commands(ref GSocket.Cmds);
                EngineLoop.RunFrame(0.05f);
                System.Threading.Thread.Sleep(5);
            }
        }

        private static Transform Screen(int id)
        {
            Run(() => MonoSingleton<UGUIManager>.Inst.IsUIVisible(id));
            return MonoSingleton<UGUIManager>.Inst.GetUIComponent(id).transform;
        }

        private static void Tap(Transform root, string path)
        {
            root.Find(path).GetComponent<Button>().OnPointerClick(new PointerEventData(null));
        }

        /// <summary>
        /// UI002's chapter button: UI042 opens on rank 1's chapter, which lays out its three stages
        /// over the next frames.
        /// </summary>
        private static Transform OpenChapter()
        {
            MonoSingleton<UGUIManager>.Inst.NextPage(2);
            Run(() => MonoSingleton<UGUIManager>.Inst.GetUIComponent(2) != null);
            (MonoSingleton<UGUIManager>.Inst.GetUIComponent(2) as UI002_Main).OpenChapterSelect();
            Transform chapter = Screen(42);
            int frames = 0;
            Run(() => chapter.Find("GridRoot/ChapterItem1/LevelBtn2") != null && ++frames > 20);
            return chapter;
        }

        [Fact]
        public void StageBattleRunsToItsResultAndReport()
        {
            Transform chapter = OpenChapter();

            // The third stage is not open yet: the code's message, no stage screen.
            Tap(chapter, "GridRoot/ChapterItem1/LevelBtn2/mItem.Button_Level");
            Assert.Equal("This stage is not open yet.", GameObject.Find("UI005/MessageText")?.GetComponent<Text>()?.text);
            Assert.False(MonoSingleton<UGUIManager>.Inst.IsUIVisible(45));

            Tap(chapter, "GridRoot/ChapterItem1/LevelBtn0/mItem.Button_Level");
            Tap(Screen(45), "mChallengeBtn");
            Run(() => mServer.ToString().Contains("<- 4-160 (4 bytes): 93 8a 01 00"));
            // Auto on (the setting is kept from an earlier battle, when there was one).
            Transform battle = Screen(11);
            if (!MonoSingleton<BattleActShow>.Inst.IsAuto)
            {
                Tap(battle, "Buttons/ChangeAutoBattle");
            }
            // The fight plays round by round: on a busy machine it may take longer than a screen.
            Run(() => MonoSingleton<UGUIManager>.Inst.IsUIVisible(34), 60);
            Transform result = Screen(34);

            // The fight's hits felled both soldiers: the end went out with the stage and a win (1);
            // UI034 shows the answer's two prizes and extra experience.
            Assert.Contains("<- 4-161 (11 bytes): 93 8a 01 00 01", mServer.ToString());
            Assert.Equal("30", result.Find("mExtraExp").GetComponent<Text>().text);
            Assert.Equal("2", result.Find("Prizes/List/0/mUnit.Num").GetComponent<Text>().text);
            // The stage's flags come in the pushes after the end's answer.
            Run(() => Singleton<GPlayerData>.Inst.CheckStageAchieve(4));
            Assert.True(Singleton<GPlayerData>.Inst.CheckStageAchieve(4));

            Tap(result, "mExitBtnRect");
            Tap(Screen(42), "GridRoot/ChapterItem1/LevelBtn0/mItem.Button_Level");
            Tap(Screen(45), "mReportBtn");
            Transform report = Screen(50);
            Assert.Equal("關羽", report.Find("Panel_one_0.NormalData.Text_Name").GetComponent<Text>().text);
            Assert.Equal("張飛", report.Find("Panel_one_1.NormalData.Text_Name").GetComponent<Text>().text);
        }
        [Fact]
        public void PassedStageIsSweptAndItsRewardDoubled()
        {
            Transform chapter = OpenChapter();

            // The second stage has no three stars: the code's message, no sweep request.
            Tap(chapter, "GridRoot/ChapterItem1/LevelBtn1/mItem.Button_Level");
            Transform stage = Screen(45);
            stage.Find("mCleanBtn").GetComponent<Button>().onClick.Invoke();
            Assert.Equal("Win the stage with three stars first.", GameObject.Find("UI005/MessageText")?.GetComponent<Text>()?.text);
            Assert.DoesNotContain("<- 52-2", mServer.ToString());
            MonoSingleton<UGUIManager>.Inst.LastPage();
            Screen(42);

            // The first stage has its three stars: the sweep and the double reward go out, their prizes show.
            Tap(chapter, "GridRoot/ChapterItem1/LevelBtn0/mItem.Button_Level");
            Tap(Screen(45), "mCleanBtn");
            Run(() => MonoSingleton<UGUIManager>.Inst.IsUIVisible(6));
            Assert.Contains("<- 52-2 (5 bytes): 93 8a 01 00 01", mServer.ToString());
            MonoSingleton<UGUIManager>.Inst.CloseUI(6);
            Tap(Screen(45), "mDoubleBtn");
            Run(() => mServer.ToString().Contains("-> 52-1"));
            Run(() => MonoSingleton<UGUIManager>.Inst.IsUIVisible(6));
            Assert.Contains("<- 52-1 (5 bytes): 93 8a 01 00 01", mServer.ToString());
            Assert.True(MonoSingleton<UGUIManager>.Inst.IsUIVisible(6));
        }
    }
}
