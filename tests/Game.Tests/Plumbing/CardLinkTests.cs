using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace Game.Tests.Plumbing
{
    /// <summary>
    /// CardSys over the server link as the game joins it: its request goes out through
    /// TPacket/GSocket, and a 3-70 answer is dispatched by NetMsgTable's handler to CardSys.
    /// </summary>
    [Collection("GSocket")]
    public class CardLinkTests : LocalServer
    {
        [Fact]
        public void EquipRequestReachesTheServerAsCardPacket()
        {
            Singleton<CardSys>.Inst.SendMsg003(4, 2);

            byte[] got = Receive(9);
            // header: 6 + body length, MsgNo 3, SubNo 70; body: kind Equip, set, slot
            Assert.Equal(new byte[] { 9, 0, 3, 70, (byte)ENUM_GCCard_Cli.GCCardmsg_Equip, 4, 2 }, got[2..]);
        }

        [Fact]
        public void EquipAnswerReplacesTheEquippedSets()
        {
            CardSys sys = Singleton<CardSys>.Inst;
            byte[] slots = { 5, 0, 7, 0, 0, 0, 0, 0, 0, 9 };
            byte[] body = new byte[12];
            body[0] = 3; // kind: equip answer
            body[1] = 0; // set index 0 shows no notice
            slots.CopyTo(body, 2);
            byte[] packet = new byte[6 + body.Length];
            packet[0] = unchecked((byte)TPacket.HEADER);
            packet[1] = (byte)(TPacket.HEADER >> 8);
            packet[2] = (byte)packet.Length;
            packet[4] = 3;
            packet[5] = 70;
            body.CopyTo(packet, 6);

            mServer.Send(packet);
            Pump(() => GSocket.Cmds.CmdHead != GSocket.Cmds.CmdTail);
            TPacket.Handle_Commands(ref GSocket.Cmds);

            Assert.Equal(slots, sys.CardEquips);
            Assert.Equal(GSocket.Cmds.CmdHead, GSocket.Cmds.CmdTail);
            Assert.Equal(2, sys.Get_CardEquipsByIdx(7));
        }

        /// <summary>
        /// The server closing the link: what arrived before the close is still queued, then the
        /// session ends and the wait flag is cleared.
        /// </summary>
        [Fact]
        public void ServerCloseKeepsTheLastAnswerAndEndsTheSession()
        {
            GSocket.ProtocalFlag = true;
            byte[] packet = { unchecked((byte)TPacket.HEADER), (byte)(TPacket.HEADER >> 8), 8, 0, 3, 70, 4, 1 };
            mServer.Send(packet);
            mServer.Shutdown(SocketShutdown.Both);
            mServer.Close();
            Pump(() => GSocket.FSocket == null);

            Assert.Null(GSocket.FSocket);
            Assert.False(GSocket.ProtocalFlag);
            Assert.Equal(1, (GSocket.Cmds.CmdTail - GSocket.Cmds.CmdHead + GSocket.Cmds.Cmds.Length) % GSocket.Cmds.Cmds.Length);
        }
    }
}
