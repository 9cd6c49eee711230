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

namespace Game.Tests.Stores
{
    /// <summary>
    /// The stores' jobs from the with-role login over the game-server stand-in, tapped from UI002
    /// as Host/examples/stores.txt taps them: the gold-ingot store, the Midas touch, the VIP gifts.
    /// </summary>
    [Collection("GSocket")]
    public class StoreJobTests : IDisposable
    {
        private readonly TextWriter mConsole = Console.Out;
        private readonly StringWriter mLog = new StringWriter();

        public StoreJobTests()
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
            GSocket.Finalization();
            Console.SetOut(mConsole);
            ScreenBoot.Reset();
        }

        private static UI002_Main Main
        {
            get { return MonoSingleton<UGUIManager>.Inst.GetUIComponent(2) as UI002_Main; }
        }

        /// <summary>The game's frames (link read, answers handled, engine frame) until done, 10 seconds at most.</summary>
        private void Frames(Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(10);
            while (!done() && DateTime.Now < end)
            {
                GSocket.OnSocketRead();
                try
                {
                    TPacket.Handle_Commands(ref GSocket.Cmds);
                }
                catch (Exception e)
                {
                    // Logged as the engine logs an Update's exception: other groups' answers.
                    mConsole.WriteLine(e.Message);
                }
                EngineLoop.RunFrame(0.05f);
                System.Threading.Thread.Sleep(5);
            }
        }

        private static string Text(string path)
        {
            GameObject obj = GameObject.Find(path);
            return obj != null ? obj.GetComponent<Text>().text : null;
        }

        /// <summary>A tap on the active button at that path, after waiting for it.</summary>
        private void Tap(string path)
        {
            Frames(() => GameObject.Find(path) != null);
            GameObject.Find(path).GetComponent<Button>().OnPointerClick(new PointerEventData(null));
            DateTime settle = DateTime.Now.AddSeconds(0.5);
            Frames(() => DateTime.Now > settle);
        }

        [Fact]
        public void GoldIngotStoreSellsTheSwordAndRefusesTheDearAndTheSoldOut()
        {
            Main.OpenGoldIngotStore();
            Frames(() => Text("UI080/mScrollSysG01/List/1/mDragUnitG01_0.Price") == "60");

            Tap("UI080/mScrollSysG01/List/2/mDragUnitG01_0.Self");
            Assert.Equal("You have too little gold. Add gold?", Text("UI001/m_txtInquiryInfo"));
            Tap("UI001/Inquiry/btnInquiryClose");
            Tap("UI080/mScrollSysG01/List/2/mDragUnitG01_1.Self");
            Assert.Equal("Sold out.", Text("UI005/MessageText"));
            Assert.DoesNotContain("<- 3-10 (", mLog.ToString());

            Tap("UI080/mScrollSysG01/List/1/mDragUnitG01_0.Self");
            Tap("UI001/InquiryShop/btnInquiryConfirm");
            Frames(() => mLog.ToString().Contains("-> 3-10") && Text("UI080/mTopType01.Info_2.Value") == "40");

            Assert.Contains("<- 3-10 (4 bytes): 01 90 01 01", mLog.ToString());
            Assert.Equal("40", Text("UI080/mTopType01.Info_2.Value"));
            Assert.Equal(400, Singleton<ItemSys>.Inst.GetBagItemInfoData(2).ID);
        }

        [Fact]
        public void ComplexStoreGivesTheFreeMeritItemRefusesTheUnaffordableAndTurnsToMilitant()
        {
            Main.OpenComplexStore();
            Frames(() => Text("UI080/mScrollSysG01/List/1/mDragUnitG01_1.Price") == "50");

            Tap("UI080/mScrollSysG01/List/1/mDragUnitG01_1.Self");
            Assert.Equal("You have too few activity coins.", Text("UI001/m_txtInquiryInfo"));
            Tap("UI001/Inquiry/btnInquiryClose");
            Assert.DoesNotContain("<- 3-10 (", mLog.ToString());

            Tap("UI080/mScrollSysG01/List/1/mDragUnitG01_0.Self");
            Tap("UI001/InquiryShop/btnInquiryConfirm");
            Frames(() => mLog.ToString().Contains("-> 3-10"));
            Assert.Contains("<- 3-10 (4 bytes): 01 9a 01 01", mLog.ToString());

            Tap("UI080/MainPage/B02");
            Assert.Equal("30", Text("UI080/mScrollSysG01/List/1/mDragUnitG01_1.Price"));
        }

        [Fact]
        public void MidasTouchSendsATouchAndRefusesMoreTouchesThanTheGoldPays()
        {
            Main.OpenAddMoney();
            Frames(() => Text("UI085/GoldMoney") == "10");
            Assert.Equal("Touches today: 1/10", Text("UI085/Count"));

            Tap("UI085/Buttons/OneTime");
            Frames(() => mLog.ToString().Contains("-> 3-31"));
            Assert.Contains("<- 3-31 (3 bytes): 05 00 00", mLog.ToString());

            Tap("UI085/Buttons/PluralTimes");
            Assert.Equal("Spend 500 gold on 9 touches?", Text("UI001/m_txtInquiryInfo"));
            Tap("UI001/Inquiry/btnInquiryConfirm");
            Assert.Equal("You have too little gold. Add gold?", Text("UI001/m_txtInquiryInfo"));
            Assert.Equal(2, mLog.ToString().Split("<- 3-31").Length);
        }

        [Fact]
        public void VipGiftOfTheNextLevelIsRefusedAndTheFirstIsBought()
        {
            Main.OpenPurchase();
            Frames(() => Text("UI078/mMemberLv") == "No VIP");
            Tap("UI078/Buttons/OpenVIPUI");
            Frames(() => Text("UI083/NextLvBarValue") == "0/100");
            Assert.Equal("VIP 1", Text("UI083/NextLvName"));

            Tap("UI083/mScrollSys/List/1/mItem.Button");
            Assert.Equal("You may not buy this yet.", Text("UI005/MessageText"));
            Assert.DoesNotContain("<- 3-10 (", mLog.ToString());

            Tap("UI083/mScrollSys/List/0/mItem.Button");
            Tap("UI001/InquiryShop/btnInquiryConfirm");
            Frames(() => mLog.ToString().Contains("-> 3-10"));
            Assert.Contains("<- 3-10 (4 bytes): 01 ae 01 01", mLog.ToString());
        }
    }
}
