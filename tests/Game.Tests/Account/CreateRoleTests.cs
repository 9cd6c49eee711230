/*
 * Checks the bytes a local listener receives after two back-to-back create-role calls: a 16-byte
 * name/sex/arms/pet packet, a 7-byte battle-info packet, and nothing from the second call.
 * GSocket.ProtocalFlag is cleared on construction and on disposal, so each test in the shared
 * "GSocket" collection starts and ends with it off.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace Game.Tests.Account
{
    /// <summary>
    /// The create-role request UI102_CreateRole's OK sends through LoginManager, read by a TCP
    /// listener on this machine.
    /// </summary>
    [Collection("GSocket")]
    public class CreateRoleTests : LocalServer, IDisposable
    {
        public CreateRoleTests()
        {
            GSocket.ProtocalFlag = false;
        }

        /// <summary>
        /// Hides the base Dispose; the flag is reset before the base tears down the listener.
        /// </summary>
        public new void Dispose()
        {
            GSocket.ProtocalFlag = false;
            base.Dispose();
        }

        [Fact]
        public void CreateRoleSendsNameSexArmsPetThenBattleInfoAndBlocksASecondSend()
        {
            Singleton<LoginManager>.Inst.SendCreateRole("Hero1", 1, 2, 3);
            Singleton<LoginManager>.Inst.SendCreateRole("Hero2", 0, 0, 0);

            byte[] expected =
            {
                0, 0, 16, 0, 1, 72, 5, 0, (byte)'H', (byte)'e', (byte)'r', (byte)'o', (byte)'1', 1, 2, 3,
                0, 0, 7, 0, 1, 86, 1,
            };
            // The header word is written little-endian at offset 0 of each packet: 0 for the
            // first, 16 for the second, right after the 16 bytes the first one's length word
            // declares.
            expected[0] = expected[16] = unchecked((byte)TPacket.HEADER);
            expected[1] = expected[17] = (byte)(TPacket.HEADER >> 8);
            byte[] got = Receive(expected.Length);
            Assert.Equal(expected, got);
            // The short wait gives a second packet time to arrive, so Available being 0 shows the
            // second SendCreateRole sent nothing.
            Thread.Sleep(100);
            Assert.Equal(0, mServer.Available);
            Assert.True(GSocket.ProtocalFlag);
        }
    }
}
