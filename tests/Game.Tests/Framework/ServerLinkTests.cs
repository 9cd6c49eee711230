/*
 * Drives the client's packet layer against a loopback TCP peer from LocalServer. Fields pushed
 * with TPacket and sent with GSocket.SendMsg are checked byte for byte as the peer's socket
 * (mServer) receives them. Packets the peer sends are read with OnSocketRead, queued in
 * GSocket.Cmds and run by Handle_Commands through the NetMsgProcs table. Every multi-byte number
 * on the wire is little-endian, and each packet starts with a 6-byte header whose length counts
 * the header itself. The GSocket collection keeps these tests from using the static link while
 * other tests in that collection run.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

namespace Game.Tests.Framework
{
    /// <summary>
    /// GSocket/TPacket against a TCP listener on this machine.
    /// </summary>
    [Collection("GSocket")]
    public class ServerLinkTests : LocalServer
    {
        /// <summary>
        /// Builds that header: the 16-bit mark, the 16-bit total length, then message and sub
        /// number. Header(17, 3, 70) gives the mark's two bytes, then 17, 0, 3, 70; only the low 16
        /// bits of len are kept.
        /// </summary>
        private static byte[] Header(int len, byte msgNo, byte subNo, ushort mark = TPacket.HEADER)
        {
            return new byte[] { (byte)mark, (byte)(mark >> 8), (byte)len, (byte)(len >> 8), msgNo, subNo };
        }

        /// <summary>
        /// Joins the parts into one array in the order given.
        /// </summary>
        private static byte[] Concat(params byte[][] parts)
        {
            MemoryStream ms = new MemoryStream();
            foreach (byte[] p in parts)
            {
                ms.Write(p, 0, p.Length);
            }
            return ms.ToArray();
        }

        [Fact]
        public void PushedFieldsReachTheServerAsHeaderAndBody()
        {
            TPacket.PushByte(2);
            TPacket.PushWord(0x1234);
            TPacket.PushDWord(0x0A0B0C0D);
            TPacket.PushString("ab");
            GSocket.SendMsg(3, 70);

            // Expected body: byte 2; 0x1234 as 34 12; 0x0A0B0C0D as 0D 0C 0B 0A; "ab" as a 16-bit
            // length 2, 0 and its bytes. That is 11 bytes, so the header length is 17.
            byte[] body = { 2, 0x34, 0x12, 0x0D, 0x0C, 0x0B, 0x0A, 2, 0, (byte)'a', (byte)'b' };
            byte[] expected = Concat(Header(6 + body.Length, 3, 70), body);
            byte[] got = Receive(expected.Length);
            Assert.Equal(expected, got);
            // Nothing is left after the packet, so one SendMsg wrote exactly one packet.
            Assert.Equal(0, mServer.Available);
        }

        [Fact]
        public void BufMovedToTempIsSentAfterTheFieldsPushedLater()
        {
            TPacket.PushWord(7);
            // The word 7 moves out of the send buffer into TempBuf, so the byte pushed next starts
            // the body and the saved bytes follow it: 1, 7, 0, and 6 + 3 = 9 in the header.
            TPacket.SendBufToTemp();
            TPacket.PushByte(1);
            TPacket.PushBuf(TPacket.TempBuf);
            GSocket.SendMsg(3, 31);

            byte[] expected = Concat(Header(9, 3, 31), new byte[] { 1, 7, 0 });
            byte[] got = Receive(expected.Length);
            Assert.Equal(expected, got);
        }

        [Fact]
        public void ReceivedPacketIsDecodedAndDispatchedToItsHandler()
        {
            string name = null;
            uint value = 0;
            bool flag = false;
            GSocket.Cmds.NetMsgProcs[20, 5] = (ref TNetMsg msg) =>
            {
                name = TPacket.GetBufToStr(ref msg.Value);
                value = TPacket.GetBufToDWord(ref msg.Value);
                flag = TPacket.GetBufToBool(ref msg.Value);
            };
            // "名字" is 6 UTF-8 bytes, so the body is 2 + 6 + 4 + 1 = 13 bytes and the packet is 19.
            // The handler reads string, dword and bool in the order they were written.
            byte[] str = Encoding.UTF8.GetBytes("名字");
            byte[] body = Concat(new byte[] { (byte)str.Length, 0 }, str, BitConverter.GetBytes(99u), new byte[] { 1 });
            byte[] packet = Concat(Header(6 + body.Length, 20, 5), body);

            // The first part alone is not a whole packet: nothing may be handled yet.
            mServer.Send(packet, 0, 4, SocketFlags.None);
            // The pause lets the first 4 bytes arrive before one read; they don't even hold the
            // whole header.
            Thread.Sleep(50);
            GSocket.OnSocketRead();
            TPacket.Handle_Commands(ref GSocket.Cmds);
            Assert.Null(name);

            mServer.Send(packet, 4, packet.Length - 4, SocketFlags.None);
            // Pump waits until the rest completes the packet and a command is queued, which shows
            // as CmdHead differing from CmdTail.
            Pump(() => GSocket.Cmds.CmdHead != GSocket.Cmds.CmdTail);
            TPacket.Handle_Commands(ref GSocket.Cmds);

            Assert.Equal("名字", name);
            Assert.Equal(99u, value);
            Assert.True(flag);
            // Head back at tail means the one queued command was consumed.
            Assert.Equal(GSocket.Cmds.CmdHead, GSocket.Cmds.CmdTail);
        }

        [Fact]
        public void PackedBodyIsUnpackedBeforeItsHandlerReadsIt()
        {
            ushort got = 0;
            GSocket.Cmds.NetMsgProcs[20, 6] = (ref TNetMsg msg) => got = TPacket.GetBufToWord(ref msg.Value);
            MemoryStream packed = new MemoryStream();
            using (ZLibStream zip = new ZLibStream(packed, CompressionLevel.Optimal, true))
            {
                zip.Write(new byte[] { 0x21, 0x43 }, 0, 2);
            }
            byte[] body = packed.ToArray();
            // The HEADER_ZIP mark tells the reader the body is zlib data; the length field counts
            // the compressed bytes, not the two unpacked ones.
            byte[] two = Concat(Header(6 + body.Length, 20, 6, TPacket.HEADER_ZIP), body);

            mServer.Send(two);
            Pump(() => GSocket.Cmds.CmdHead != GSocket.Cmds.CmdTail);
            TPacket.Handle_Commands(ref GSocket.Cmds);

            // The unpacked bytes 21 43, read as a little-endian word, give 0x4321.
            Assert.Equal(0x4321, got);
        }

        /// <summary>
        /// The shape of the game's sActInfo: bytes, dates and a loop array sized by the caller.
        /// </summary>
        private struct ActInfo
        {
            public byte Idx;
            public byte State;
            public byte ActDay;
            public DateTime StartTime;
            public DateTime EndTime;
            public DateTime ActStart;
            public DateTime ActEnd;
            public byte LoopKind;
            /// <summary>
            /// Its length is set before the read, and the reader fills exactly as many bytes as the
            /// array holds: three here.
            /// </summary>
            public byte[] sLoopDateAy;
        }

        [Fact]
        public void StructIsReadFieldByFieldAndAShortBufferReadsNothing()
        {
            DateTime start = new DateTime(2020, 1, 2, 3, 4, 0);
            // 39 bytes in field order: Idx 7, State 1, ActDay 30; StartTime as an 8-byte OLE date;
            // 24 zero bytes for the other three dates; LoopKind 2; then the three loop bytes 5, 6,
            // 7.
            byte[] body = Concat(new byte[] { 7, 1, 30 }, BitConverter.GetBytes(start.ToOADate()), new byte[24], new byte[] { 2, 5, 6, 7 });
            ByteArray buf = new ByteArray(body, body.Length);
            ActInfo info = new ActInfo { sLoopDateAy = new byte[3] };

            Assert.True(TPacket.GetBufToType(ref buf, ref info));
            Assert.Equal(7, info.Idx);
            Assert.Equal(30, info.ActDay);
            Assert.Equal(start, info.StartTime);
            Assert.Equal(new byte[] { 5, 6, 7 }, info.sLoopDateAy);
            // A full read advances Index past all 39 bytes.
            Assert.Equal(body.Length, buf.Index);

            // One byte short (38 bytes): the read fails as a whole and leaves Index at 0 rather
            // than taking the fields that fit.
            ByteArray shortBuf = new ByteArray(body, body.Length - 1);
            Assert.False(TPacket.GetBufToType(ref shortBuf, ref info));
            Assert.Equal(0, shortBuf.Index);
        }
    }
}
