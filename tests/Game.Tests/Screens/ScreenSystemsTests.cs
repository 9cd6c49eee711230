using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace Game.Tests.Screens
{
    /// <summary>
    /// Requests the screens' systems push, read back by a TCP listener on this machine.
    /// </summary>
    [Collection("GSocket")]
    public class ScreenRequestTests : LocalServer
    {
        private static byte[] Packet(byte msgNo, byte subNo, params byte[] body)
        {
            int len = 6 + body.Length;
            byte[] p = new byte[len];
            ushort mark = TPacket.HEADER;
            p[0] = (byte)mark;
            p[1] = (byte)(mark >> 8);
            p[2] = (byte)len;
            p[3] = (byte)(len >> 8);
            p[4] = msgNo;
            p[5] = subNo;
            body.CopyTo(p, 6);
            return p;
        }

        /// <summary>UI007 Buf: cancelling an effect sends its slot byte, then its ID word.</summary>
        [Fact]
        public void BufCancelSendsSlotThenEffectId()
        {
            Singleton<BufSys>.Inst.CancelPlayerBufInfo(4, 0x0203);
            byte[] expected = Packet((byte)Proto.Protocol.ACTOR, (byte)Proto.ACTOR.REQ_CANCEL_ACTORBUF, 4, 0x03, 0x02);
            Assert.Equal(expected, Receive(expected.Length));
        }

        /// <summary>UI050 WarReport: a level's report is asked as 6/6, a dungeon's as 19/7, each with its ID.</summary>
        [Fact]
        public void WarReportAsksForLevelAndDungeonReports()
        {
            Singleton<WarReportSys>.Inst.LevelSendSocket(0x01020304);
            Singleton<WarReportSys>.Inst.DungeonSendSocket(9);
            byte[] level = Packet(6, 6, 4, 3, 2, 1);
            byte[] dungeon = Packet(19, 7, 9, 0, 0, 0);
            Assert.Equal(level, Receive(level.Length));
            Assert.Equal(dungeon, Receive(dungeon.Length));
            Assert.Equal(0, mServer.Available);
        }
    }

    public class BufSysTests
    {
        /// <summary>UI007 Buf lists only the slots holding an effect (ID above zero); Clear empties them.</summary>
        [Fact]
        public void ListMirrorsOnlyFilledSlots()
        {
            BufSys sys = Singleton<BufSys>.Inst;
            sys.Clear();
            sys.buffInfoAy[2].Buff.ID = 11;
            sys.buffInfoAy[7].Buff.ID = 12;
            sys.SetPlayerBufInfo();
            Assert.Equal(new ushort[] { 11, 12 }, sys.buffInfoList.ConvertAll(b => (ushort)b.Buff.ID).ToArray());
            sys.Clear();
            sys.SetPlayerBufInfo();
            Assert.Empty(sys.buffInfoList);
        }
    }

    public class CollectionSysTests
    {
        /// <summary>
        /// UI059 Collection: the count answer's index is 1-based (0 is ignored); each stored byte
        /// holds two 4-bit counts read back by number.
        /// </summary>
        [Fact]
        public void CountAnswerIsStoredByOneBasedIndex()
        {
            byte[] body = { 3, 0x52, 0, 0x77 };
            ByteArray buf = new ByteArray(body, body.Length);
            Singleton<CollectionSys>.Inst.Protocol_Count(ref buf);
            Singleton<CollectionSys>.Inst.Protocol_Count(ref buf);

            GPlayerData player = Singleton<GPlayerData>.Inst;
            Assert.Equal(2, player.GetCollectionCount(5));
            Assert.Equal(5, player.GetCollectionCount(6));
            Assert.Equal(GConst.INVALID_INDEX, player.GetCollectionCount(0));
        }
    }

    /// <summary>
    /// UI042 ChapterSelect: the sweep count is what stamina allows (stamina from PowerSys's count
    /// answer), limited by the sweeps left and capped at 10; 255 sweeps left means no limit.
    /// </summary>
    [Collection("GSocket")]
    public class ChapterLevelSysTests
    {
        [Fact]
        public void SweepCountFollowsStaminaSweepsLeftAndTheCap()
        {
            Singleton<RoleCountSys>.Inst.Clear();
            Singleton<PowerSys>.Inst.ReSetPowerInfo();
            byte[] body = { 2, 1, 0, 0, 5, 118, 0, 57, 100 };
            TNetMsg msg = new TNetMsg();
            msg.MsgNo = RoleCountSys.MSG_ROLE_COUNT;
            msg.SubNo = RoleCountSys.SUB_COUNT;
            msg.Value = new ByteArray(body, body.Length);
            Singleton<RoleCountSys>.Inst.RecMsg_RoleCount(ref msg);
            Singleton<RoleCountSys>.Inst.Clear();
            Assert.Equal(57, Singleton<PowerSys>.Inst.NowPower);

            ChapterLevelSys sys = Singleton<ChapterLevelSys>.Inst;
            sChapterStage costly = new sChapterStage { Power = 6 };
            sChapterStage cheap = new sChapterStage { Power = 2 };
            Assert.Equal(9, sys.CheckCleanTime(costly, 255));
            Assert.Equal(9, sys.CheckCleanTime(costly, 14));
            Assert.Equal(4, sys.CheckCleanTime(costly, 4));
            Assert.Equal(10, sys.CheckCleanTime(cheap, 255));
            Assert.Equal(10, sys.CheckCleanTime(cheap, 14));
            Assert.Equal(0, sys.CheckCleanTime(new sChapterStage { Power = 60 }, 5));
        }
    }

    public class SettingSysTests
    {
        /// <summary>
        /// UI053 SysSetting / login: a saved account moves to the end, keeps its last two servers
        /// (newest first), and only the three latest accounts are kept.
        /// </summary>
        [Fact]
        public void SavedAccountsKeepTheLatestThreeAndTwoServers()
        {
            SettingSys sys = Singleton<SettingSys>.Inst;
            sys.Load();
            GPlayerData player = Singleton<GPlayerData>.Inst;
            foreach (ushort server in new ushort[] { 5, 7, 9 })
            {
                player.LastServerID = server;
                sys.SaveAccount("a@ud", "p");
            }
            AccountData last = sys.LastAccount();
            Assert.Equal(EAccount.Guest, last.kind);
            Assert.Equal(new ushort[] { 9, 7 }, last.serverList.ToArray());

            sys.SaveAccount("b", "p");
            sys.SaveAccount("c@fb", "p");
            sys.SaveAccount("d", "p");
            Assert.Equal(new[] { "b", "c@fb", "d" }, sys.AccountsList().ConvertAll(a => a.account).ToArray());
            Assert.Equal(EAccount.Facebook, sys.AccountsList()[1].kind);
        }
    }
}

namespace Game.Tests.Screens
{
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// UI003 (the spinner) is loaded by UGUIManager.LoadFirstUI from a prefab under FirstUI and
    /// driven by LoadingSys's busy waits.
    /// </summary>
    [Collection("EngineLoop")]
    public class SpinnerScreenTests
    {
        [Fact]
        public void BusyWaitShowsSpinnerUntilClosed()
        {
            GameObject prefab = new GameObject("UI003");
            UI003_QuickLoading screen = prefab.AddComponent<UI003_QuickLoading>();
            GameObject bg = new GameObject("imgReading_BG");
            bg.transform.SetParent(prefab.transform);
            screen.m_imgLoading_BG = bg.AddComponent<Image>();
            screen.m_Dynamic_OBJ = new GameObject("Dynamic");
            screen.m_Dynamic_OBJ.transform.SetParent(prefab.transform);
            screen.m_Dynamic_OBJ.SetActive(false);
            Resources.Add("FirstUI/UI003", prefab);

            UGUIManager ui = MonoSingleton<UGUIManager>.Inst;
            if (ui.GetUIComponent(EUINum.Spinner) == null)
            {
                CoroutineMgr.StartCoroutineEx(ui.LoadFirstUI());
                for (int i = 0; i < 5; i++)
                {
                    EngineLoop.RunFrame(0.02f);
                }
            }
            UI003_QuickLoading shown = ui.GetUIComponent(EUINum.Spinner) as UI003_QuickLoading;
            Assert.NotNull(shown);
            // Another test's screen load may still hold a busy wait; Clear drops it and hides the spinner.
            LoadingSys loading = Singleton<LoadingSys>.Inst;
            loading.Clear();
            Assert.False(shown.gameObject.activeSelf);

            loading.OpenBusyLoading(EBusyLoadingKind.LoadUI, 9);
            Assert.True(loading.MaskLock);
            Assert.True(shown.gameObject.activeSelf);
            Assert.True(shown.m_Dynamic_OBJ.activeSelf);
            // A mask request is ignored while the wait holds the lock.
            ui.OpenUI(EUINum.Spinner, (int)UI003_QuickLoading.eQuickLoginKind.Mask);
            Assert.True(shown.m_Dynamic_OBJ.activeSelf);
            Assert.Equal(42, ((Color32)shown.m_imgLoading_BG.color).a);

            loading.CloseBusyLoading(EBusyLoadingKind.LoadUI, 9);
            Assert.False(loading.MaskLock);
            Assert.False(shown.gameObject.activeSelf);
        }
    }
}
