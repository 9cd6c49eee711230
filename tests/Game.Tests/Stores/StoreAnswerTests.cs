/*
 * Feeds store answers through AnswerLink and checks what StoreSys, GPlayerData and ItemSys hold
 * afterwards. It also checks that LoadingSys keeps one busy entry for each request still waiting
 * for an answer. Each body is built with TPacket pushes in exactly the order its handler reads
 * them.
 */
using System.Collections;
using System.Reflection;
using Game.Tests.Answers;
using Game.Tests.World;
using Xunit;

namespace Game.Tests.Stores
{
    /// <summary>
    /// The stores' answers reach StoreSys (3-10 a purchase, 3-34 the exchange goods), and an
    /// immediate request waits for as many answers as it was sent.
    /// </summary>
    public class StoreAnswerTests : AnswerLink
    {
        [Fact]
        public void PurchaseAnswerTakesTheGoldCountsTheEntryAndFillsTheSlot()
        {
            WorldSetup.Region();
            // GData's private LoadItemTypeAy is called by reflection to load one item row for ID
            // 400, so the bag slot can take that item.
            typeof(GData).GetMethod("LoadItemTypeAy", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Singleton<GData>.Inst, new object[] { new[] { new sItemType { ID = 400, Kind = 101, NumStack = 1 } } });
            Singleton<GPlayerData>.Inst.FakeMoney = 100;
            // Body: result byte 1, the money kind, the gold left (40, down from 100), item word
            // 400, a word 1 and a byte 1, then bag slot word 2 and the saved item.
            TPacket.PushByte(1);
            TPacket.PushByte((byte)ItemSys.eItemValueKind.GoldMoney_1);
            TPacket.PushDWord(40);
            TPacket.PushWord(400);
            TPacket.PushWord(1);
            TPacket.PushByte(1);
            TPacket.PushWord(2);
            sSaveItem item = new sSaveItem(true);
            item.ID = 400;
            item.NumStack = 1;
            TPacket.PushType(item);
            Answer(3, 10);

            Assert.Equal(40u, Singleton<GPlayerData>.Inst.FakeMoney);
            Assert.Equal(1, Singleton<GPlayerData>.Inst.GetDynamicFlag(400).Status);
            Assert.Equal(400, Singleton<ItemSys>.Inst.GetBagItemInfoData(2).ID);
        }

        [Fact]
        public void ExchangeAnswerListsTheGoodsAndLetsTheNextInquiryGo()
        {
            StoreSys store = Singleton<StoreSys>.Inst;
            // Set first: the answer must clear it so the next exchange inquiry can go.
            store.InquiryExchangeTimeFlag = true;
            // Body: result 1, a double, two bytes of 2 (the free count and the entry count), then
            // each item word with its can-buy byte, where 0 is false and 1 is true.
            TPacket.PushByte(1);
            TPacket.PushType(45000.5);
            TPacket.PushByte(2);
            TPacket.PushByte(2);
            TPacket.PushWord(420);
            TPacket.PushByte(0);
            TPacket.PushWord(421);
            TPacket.PushByte(1);
            Answer(3, 34);

            Assert.Equal(new ushort[] { 420, 421 }, store.ExchangeItemList);
            Assert.Equal(new[] { false, true }, store.ExchangeCanbuyList);
            Assert.Equal(2, store.FreeCount);
            Assert.False(store.InquiryExchangeTimeFlag);
        }

        [Fact]
        public void TwoAsksOfOneNumberWaitForTwoAnswers()
        {
            Singleton<LoadingSys>.Inst.Clear();
            // The true flag asks for a busy wait. Two sends of the same 3-40 give two waits, not
            // one.
            GSocket.SendMsg(3, 40, true);
            GSocket.SendMsg(3, 40, true);
            Assert.Equal(2, SocketWaits());

            // Each 3-40 answer removes one wait.
            TPacket.PushByte(0);
            Answer(3, 40);
            TPacket.PushByte(0);
            Answer(3, 40);

            Assert.Equal(0, SocketWaits());
        }

        /// <summary>LoadingSys's busy waits for an answer (a screen's load waits too).</summary>
        private static int SocketWaits()
        {
            int count = 0;
            // mBusyLoadList is private and its entry type is not exposed, so the entries are read
            // by reflection and only the SendSocket waits are counted.
            foreach (object wait in Field<IList>(Singleton<LoadingSys>.Inst, "mBusyLoadList"))
            {
                if ((EBusyLoadingKind)wait.GetType().GetField("UseKind").GetValue(wait) == EBusyLoadingKind.SendSocket)
                {
                    count++;
                }
            }
            return count;
        }
    }
}
