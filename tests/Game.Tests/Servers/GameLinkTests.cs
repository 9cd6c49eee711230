/*
 * Runs GameServer in-process on a free loopback port, connects GSocket to it, and pumps reads by
 * hand, so one test thread drives both sides. The reply file maps each request to its answers:
 * login 1-71 is answered with 1-71 and with 1-73. Console output is captured because the server
 * prints every packet it gets, and the tests match that text against the bytes they expect.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using Servers;
using Xunit;

namespace Game.Tests.Servers
{
    /// <summary>
    /// The client's game link (GSocket, TPacket) against the game server stand-in on a free port of
    /// 127.0.0.1: the login request LoginManager builds, the answers of a reply file and a push.
    /// </summary>
    [Collection("GSocket")]
    public class GameLinkTests : IDisposable
    {
        private readonly StringWriter mOut = new StringWriter();
        private readonly TextWriter mOld = Console.Out;
        private readonly string mReplies = Path.GetTempFileName();

        public GameLinkTests()
        {
            // Each reply line names the request and then one answer with its typed fields. The two
            // lines for 1-71 make one login bring two answers, and the # line is a comment.
            File.WriteAllText(mReplies, "# login\n1-71 => 1-71 byte:1 string:\"Hero One\"\n1-71 => 1-73 dword:0x01020304 word:5 hex:0a0b\n");
            // Binding to port 0 lets the system pick a free port. The listener is stopped so
            // GameServer can take that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // Redirected before the server starts, so the "connected" line Pump waits for is
            // captured.
            Console.SetOut(mOut);
            GameServer.Start(port, mReplies);
            GSocket.Initialization();
            bool? result = null;
            GSocket.Connect("127.0.0.1", port, false, ok => result = ok);
            // Waits for both the connect callback and the server's own "connected" line.
            Pump(() => result.HasValue && Printed().Contains("connected"));
            Assert.True(result.Value);
        }

        public void Dispose()
        {
            GSocket.Finalization();
            Console.SetOut(mOld);
            File.Delete(mReplies);
        }

        private string Printed()
        {
            lock (Console.Out)
            {
                return mOut.ToString();
            }
        }

        /// <summary>Reads the link and handles what came, as Main does each frame, until done or five seconds pass.</summary>
        private static void Pump(Func<bool> done)
        {
            // The wait lasts five seconds at most. After that the caller's assertions show what
            // did not arrive.
            DateTime end = DateTime.Now.AddSeconds(5);
            while (!done() && DateTime.Now < end)
            {
                GSocket.OnSocketRead();
                TPacket.Handle_Commands(ref GSocket.Cmds);
                Thread.Sleep(5);
            }
        }

        [Fact]
        public void LoginRequestIsPrintedWithItsFieldsAndAnsweredFromTheReplyFile()
        {
            byte flag = 0;
            string name = null;
            uint value = 0;
            ushort word = 0;
            byte[] raw = new byte[2];
            // Handlers are indexed by message and sub number. 1-71 reads a byte and a string, in
            // the order the reply file wrote them.
            GSocket.Cmds.NetMsgProcs[1, 71] = (ref TNetMsg msg) =>
            {
                flag = TPacket.GetBufToByte(ref msg.Value);
                name = TPacket.GetBufToStr(ref msg.Value);
            };
            GSocket.Cmds.NetMsgProcs[1, 73] = (ref TNetMsg msg) =>
            {
                value = TPacket.GetBufToDWord(ref msg.Value);
                word = TPacket.GetBufToWord(ref msg.Value);
                raw[0] = TPacket.GetBufToByte(ref msg.Value);
                raw[1] = TPacket.GetBufToByte(ref msg.Value);
            };
            // SendLogin is private, so it is invoked by reflection on the LoginManager singleton.
            typeof(LoginManager).GetMethod("SendLogin", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Singleton<LoginManager>.Inst, new object[] { (byte)0, "player1", "tok", false, "", "" });
            // raw[1] is set last, so it marks the moment the second answer has been fully read.
            Pump(() => raw[1] != 0);
            GSocket.ProtocalFlag = false;

            Assert.Equal(1, flag);
            Assert.Equal("Hero One", name);
            Assert.Equal(0x01020304u, value);
            Assert.Equal(5, word);
            Assert.Equal(new byte[] { 0x0a, 0x0b }, raw);
            // Rebuilds the body SendLogin must send: the bundle version code, the platform byte, a
            // zero byte, each string as a little-endian word length followed by its UTF-8 bytes,
            // and a final byte 1.
            MemoryStream body = new MemoryStream();
            body.Write(BitConverter.GetBytes(GConst.Bundle_Version_Code));
            body.WriteByte((byte)GConst.GAME_PLAYFORM);
            body.Write(new byte[] { 0, 7, 0 });
            body.Write(Encoding.UTF8.GetBytes("player1"));
            body.Write(new byte[] { 3, 0 });
            body.Write(Encoding.UTF8.GetBytes("tok"));
            body.WriteByte(1);
            // The server prints the body as lower-case hex separated by spaces, after "<- 1-71 (N
            // bytes): ".
            string hex = BitConverter.ToString(body.ToArray()).Replace('-', ' ').ToLowerInvariant();
            Assert.Contains("<- 1-71 (" + body.Length + " bytes): " + hex, Printed());
        }

        [Fact]
        public void PushedLineReachesTheClient()
        {
            uint value = 0;
            string text = null;
            GSocket.Cmds.NetMsgProcs[9, 9] = (ref TNetMsg msg) =>
            {
                value = TPacket.GetBufToDWord(ref msg.Value);
                text = TPacket.GetBufToStr(ref msg.Value);
            };
            // A pushed line uses the reply file's field syntax. The quoted string keeps its space,
            // and the trailing # comment is dropped.
            GameServer.Push("9-9 dword:7 string:\"two words\"  # a comment");
            Pump(() => text != null);

            Assert.Equal(7u, value);
            Assert.Equal("two words", text);
        }
    }
}
