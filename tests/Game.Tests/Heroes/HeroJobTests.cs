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

namespace Game.Tests.Heroes
{
    /// <summary>
    /// The heroes jobs from the with-role login over the game-server stand-in, tapped as a player
    /// taps them from UI002: an achievement's prize, a seek with no seek item, a card set put in a
    /// slot.
    /// </summary>
    [Collection("GSocket")]
    public class HeroJobTests : IDisposable
    {
        private readonly TextWriter mConsole = Console.Out;
        private readonly StringWriter mLog = new StringWriter();

        public HeroJobTests()
        {
            ScreenBoot.Run();
            Singleton<LoginManager>.Inst.DoLogout(false);
            string dir = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "stubs")))
            {
                dir = Path.GetDirectoryName(dir);
            }
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            Console.SetOut(mLog);
            GameServer.Start(port, Path.Combine(dir, "stubs", "Servers", "replies", "with-role.txt"));
            GSocket.Initialization();
            bool? linked = null;
            GSocket.Connect("127.0.0.1", port, false, ok => linked = ok);
            Frames(() => linked.HasValue);
            typeof(LoginManager).GetMethod("SendLogin", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Singleton<LoginManager>.Inst, new object[] { (byte)0, "player01", "token", false, "", "" });
            Frames(() => Singleton<LoginManager>.Inst.IsLogin && MonoSingleton<SceneSys>.Inst.IsLoadingComplete);
            MonoSingleton<UGUIManager>.Inst.NextPage(2);
            Frames(() => Main != null);
        }

        public void Dispose()
        {
            // The page stack is the game's own static one: back to the login screen as a logout
            // goes, so the next test class starts with none of these screens on it.
            MonoSingleton<UGUIManager>.Inst.ReturnToLogoin();
            // Loads the screens started (their resources, the next pages) finish before the reset.
            DateTime settled = DateTime.Now.AddSeconds(3);
            Frames(() => DateTime.Now > settled);
            GSocket.Finalization();
            Console.SetOut(mConsole);
            ScreenBoot.Reset();
        }

        private static UI002_Main Main
        {
            get { return MonoSingleton<UGUIManager>.Inst.GetUIComponent(2) as UI002_Main; }
        }

        /// <summary>The game's frames (link read, answers handled, engine frame) until done, 15 seconds at most.</summary>
        private void Frames(Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(15);
            while (!done() && DateTime.Now < end)
            {
                GSocket.OnSocketRead();
                try
                {
                    TPacket.Handle_Commands(ref GSocket.Cmds);
                }
                catch (Exception e)
                {
                    // As the engine does with an Update's exception (other groups' answers that
                    // their systems do not take yet): logged, and the frames go on.
                    mConsole.WriteLine(e.Message);
                }
                EngineLoop.RunFrame(0.05f);
                System.Threading.Thread.Sleep(5);
            }
        }

        /// <summary>An object by its path from an open screen's root, found even when inactive.</summary>
        private static Transform Find(string path)
        {
            int cut = path.IndexOf('/');
            return GameObject.Find(path.Substring(0, cut)).transform.Find(path.Substring(cut + 1));
        }

        private static void Tap(string path)
        {
            Find(path).GetComponent<Button>().OnPointerClick(new PointerEventData(null));
        }

        private static string Message()
        {
            Text text = GameObject.Find("UI005/MessageText")?.GetComponent<Text>();
            return text != null ? text.text : null;
        }

        [Fact]
        public void AchievementPrizeIsClaimedAndATitleNotOwnedIsNotWorn()
        {
            Main.OpenArchUI();
            Frames(() => GameObject.Find("UI036/ArchSCRsys/List/1") != null);
            // Achievement 101 is reached (flag 1996 from the login), 102 is not.
            Assert.False(Find("UI036/ArchSCRsys/List/0/archItem.LockObj").gameObject.activeSelf);
            Assert.True(Find("UI036/ArchSCRsys/List/1/archItem.LockObj").gameObject.activeSelf);
            Assert.Equal("1", Find("UI036/mCountText").GetComponent<Text>().text);

            Tap("UI036/ArchSCRsys/List/0/archItem.Button_Reward");
            Frames(() => mLog.ToString().Contains("-> 4-15"));
            Assert.Contains("<- 4-15 (2 bytes): 65 00", mLog.ToString());

            Tap("UI036/Buttons/B02");
            Tap("UI036/Buttons/EquipTitleBtnHandler");
            Assert.Equal("You do not own that title.", Message());
            Assert.DoesNotContain("<- 4-118", mLog.ToString());
        }

        [Fact]
        public void SeekWithoutASeekItemIsRefused()
        {
            Main.OpenSeekWrriorUI();
            Frames(() => GameObject.Find("UI073/btnSeek_One") != null);
            Assert.Equal("0", Find("UI073/lblItemNum").GetComponent<Text>().text);

            Tap("UI073/btnSeek_One");
            Assert.Equal("You have no seek token.", Message());
            Frames(() => false);
            Assert.DoesNotContain("<- 3-11", mLog.ToString());
        }

        [Fact]
        public void CardSetOfOwnedCardsGoesInASlot()
        {
            Main.OpenCardUI();
            Frames(() => GameObject.Find("UI127/Buttons/OpenCombineUI") != null);
            Tap("UI127/Buttons/OpenCombineUI");
            string row = "UI127/mCombineUI.mCombineScroll/List/{0}/mCardCombineUnit.";
            Frames(() => Find(string.Format(row, 1) + "Title")?.GetComponent<Text>().text == "Sworn Brothers1/2");
            // Cards 101 and 102 are owned (flag 1996), 103 is not: set 101 is whole, 102 one card short.
            Assert.Equal("Five Tigers2/2", Find(string.Format(row, 0) + "Title").GetComponent<Text>().text);
            Assert.Equal("Sworn Brothers1/2", Find(string.Format(row, 1) + "Title").GetComponent<Text>().text);
            Assert.False(Find(string.Format(row, 1) + "EBtn").GetComponent<Button>().interactable);

            Tap(string.Format(row, 0) + "EBtn");
            Frames(() => Singleton<CardSys>.Inst.CardEquips[0] == 101);
            Assert.Contains("<- 3-70 (3 bytes): 03 65 01", mLog.ToString());
            Assert.Equal("In use", Find(string.Format(row, 0) + "ETxt").GetComponent<Text>().text);
            Assert.False(Find(string.Format(row, 0) + "EBtn").GetComponent<Button>().interactable);
        }
    }
}
