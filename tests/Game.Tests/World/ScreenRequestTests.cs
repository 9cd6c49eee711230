/*
 * Calls game systems that send requests, then reads the raw bytes from LocalServer's end of the
 * connection. ReadPacket takes the six-byte header and uses the length in bytes 2 and 3 to read
 * the body. Each AssertPacket therefore consumes exactly one packet and leaves the next one
 * aligned. Tests that expect no packet check that Available is 0 afterwards.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace Game.Tests.World
{
    /// <summary>
    /// The screens' systems push their requests through TPacket and GSocket to a listener on this
    /// machine; each test reads back the exact packet the server would get.
    /// </summary>
    [Collection("GSocket")]
    public class ScreenRequestTests : LocalServer
    {
        public ScreenRequestTests()
        {
            WorldSetup.Region();
        }

        /// <summary>Reads one packet: header (mark, length, MsgNo, SubNo) then the body.</summary>
        private byte[] ReadPacket(out byte msgNo, out byte subNo)
        {
            byte[] head = Receive(6);
            msgNo = head[4];
            subNo = head[5];
            // Bytes 2-3 hold a little-endian length that includes the header, so the body is that
            // length minus 6: a length of 12 means a 6-byte body.
            return Receive(head[2] + (head[3] << 8) - 6);
        }

        private void AssertPacket(byte msgNo, byte subNo, byte[] body)
        {
            byte m, s;
            byte[] got = ReadPacket(out m, out s);
            Assert.Equal(new[] { msgNo, subNo }, new[] { m, s });
            Assert.Equal(body, got);
        }

        [Fact]
        public void InfoSysAsksForAnotherPlayersProfileButNotForNobody()
        {
            // Id 0 sends nothing. 0x01020304 goes out little-endian, after a leading byte 108.
            Singleton<InfoSys>.Inst.GetInfo(0);
            Singleton<InfoSys>.Inst.GetInfo(0x01020304);
            AssertPacket(1, 5, new byte[] { 108, 1, 4, 3, 2, 1 });
            Assert.Equal(0, mServer.Available);
        }

        [Fact]
        public void FriendsSysSendsTheCountThenEachIdOfAList()
        {
            // The ids are boxed uint values. Each is sent as four little-endian bytes, after the
            // kind and a count byte.
            ArrayList ids = new ArrayList { 5u, 0x100u };
            Singleton<FriendsSys>.Inst.SendFriendsHandler((byte)ECallFriend.SendList, ids);
            AssertPacket(8, 12, new byte[] { (byte)ECallFriend.SendList, 2, 5, 0, 0, 0, 0, 1, 0, 0 });

            Singleton<FriendsSys>.Inst.DelFriendsHandler(2, 7);
            // Kind byte 2, then id 7 as a dword.
            AssertPacket(8, 13, new byte[] { 2, 7, 0, 0, 0 });
        }

        [Fact]
        public void MailSysDayClearEmptiesTheRewardListsAndTellsTheServer()
        {
            MailSys sys = Singleton<MailSys>.Inst;
            sys.mSystemItemList.Add(new GetItemMailData());
            sys.mGmItemList.Add(new GetGMMailData());
            sys.DayClear();
            // Sub 11 carries the single byte 5.
            AssertPacket(8, 11, new byte[] { 5 });
            Assert.Empty(sys.mSystemItemList);
            Assert.Empty(sys.mGmItemList);
        }

        [Fact]
        public void AuctionSysInquirySendsKindsPageIdsAndTheSerialOnlyWhenGiven()
        {
            byte msgNo = (byte)EServiceProtocols.C2GS_AUCTION;
            byte subNo = (byte)EAuctionProtocol.C2GS_AUCTION_40;
            Singleton<AuctionSys>.Inst.SendInquireItem(1, 9, 2, 2, new ushort[] { 0x0102, 3 });
            // The first four arguments go as bytes, and the fourth is the id count. Each id
            // follows as a little-endian word, so 0x0102 gives 2, 1. With no serial nothing more
            // follows, and serial 6 follows as a dword.
            AssertPacket(msgNo, subNo, new byte[] { 1, 9, 2, 2, 2, 1, 3, 0 });
            Singleton<AuctionSys>.Inst.SendInquireItem(1, 9, 0, 0, new ushort[0], 6);
            AssertPacket(msgNo, subNo, new byte[] { 1, 9, 0, 0, 6, 0, 0, 0 });
            // Over 255 ids can't be counted in one byte: nothing goes out.
            Singleton<AuctionSys>.Inst.SendInquireItem(1, 9, 0, 256, new ushort[256]);
            Assert.Equal(0, mServer.Available);
        }

        [Fact]
        public void StoreSysSellsTheBagSelectionOnceUntilCleared()
        {
            WorldSetup.ItemTable();
            StoreSys store = Singleton<StoreSys>.Inst;
            store.Clear();
            BagSys bag = Singleton<BagSys>.Inst;
            bag.ClearMultiSelect();
            // The packet holds a count byte, then for each item its slot and id as little-endian
            // words and its sold count: slot 3, id 0x0201 as 1, 2, and count 5.
            bag.GetMultiSelectData().Add(new ItemInfo { RealIdx = 3, ID = 0x0201, SoldNum = 5 });
            bag.GetMultiSelectData().Add(new ItemInfo { RealIdx = 4, ID = 7, SoldNum = 1 });

            store.SoldOut();
            // The second SoldOut sends nothing: only one packet is read, and once the selection is
            // cleared and 50 ms pass, nothing else is waiting.
            store.SoldOut();
            AssertPacket(3, 4, new byte[] { 2, 3, 0, 1, 2, 5, 4, 0, 7, 0, 1 });
            bag.ClearMultiSelect();
            Thread.Sleep(50);
            Assert.Equal(0, mServer.Available);
        }

        [Fact]
        public void FactionSysSearchesByIdAsAWordAndByNameAsText()
        {
            FactionSys sys = Singleton<FactionSys>.Inst;
            // Kind 1 parses the text as a number and sends it as a word, so 258 becomes 2, 1. Kind
            // 2 sends the text after a word length.
            sys.SendInquiryFaction(1, "258");
            AssertPacket(10, 19, new byte[] { 1, 2, 1 });
            sys.SendInquiryFaction(2, "ab");
            AssertPacket(10, 19, new byte[] { 2, 2, 0, (byte)'a', (byte)'b' });
        }
    }
}
