/*
 * Tests that answers and pushes reach the activity-side systems. Each test pushes a payload onto
 * TPacket field by field and calls Answer with the message's two codes. It then reads the
 * receiver's state, often a private field fetched by name through Field. Several tests seed a
 * queue or a callback on a singleton first, so the answer has something to complete.
 */
using System.Collections.Generic;
using Xunit;

namespace Game.Tests.Answers
{
    /// <summary>
    /// Activities, VIP, collections, the magic box, buying times, ranks and prizes: answers and
    /// pushes reach their receivers.
    /// </summary>
    public class ActivityAnswerTests : AnswerLink
    {
        [Fact]
        public void QueryAnswerWithNoRowsButAnIdFailsThatIdsUpdate()
        {
            ActiveSys active = Singleton<ActiveSys>.Inst;
            bool? success = null;
            // A pending query for update id 31 whose callback records the result; the answer below
            // has to find it by that id.
            Field<List<ActiveGet>>(active, "mActiveGetList").Add(new ActiveGet { UpdateId = 31, CallBack = (ok, pack) => success = ok });
            // Zero rows followed by the id 31; with no rows to read, the id alone must still fail
            // the waiting update.
            TPacket.PushByte(0);
            TPacket.PushWord(31);
            Answer(15, 1);

            // Assert.False also fails on null, so this proves the callback ran and passed false
            // rather than never running.
            Assert.False(success);
        }

        [Fact]
        public void QueryFailReachesTheUpdateQueuedBehindOneWithoutCallback()
        {
            ActiveSys active = Singleton<ActiveSys>.Inst;
            bool? success = null;
            List<ActiveGet> queue = Field<List<ActiveGet>>(active, "mActiveGetList");
            // The first entry for id 31 has no callback, so the fail must not stop at it; the
            // second entry's callback has to be reached.
            queue.Add(new ActiveGet { UpdateId = 31 });
            queue.Add(new ActiveGet { UpdateId = 31, CallBack = (ok, pack) => success = ok });
            TPacket.PushByte(0);
            TPacket.PushWord(31);
            Answer(15, 1);

            Assert.False(success);
            // Both entries for id 31 leave the queue, not just the one that was called back.
            Assert.DoesNotContain(queue, get => get.UpdateId == 31);
        }

        [Fact]
        public void GuildWarPushesFillThenUpdateTheRanking()
        {
            ActiveSys active = Singleton<ActiveSys>.Inst;
            // Sub 2 fills the ranking with one row: id 3, value 100, name "Wei".
            TPacket.PushByte(1);
            TPacket.PushWord(3);
            TPacket.PushDWord(100);
            TPacket.PushString("Wei");
            Answer(76, 2);
            // Sub 3 carries only id and value, 3 and 250, and changes the row that sub 2 added.
            TPacket.PushWord(3);
            TPacket.PushDWord(250);
            Answer(76, 3);

            // A single row holding 250 shows the update changed the existing entry instead of
            // adding a second one.
            GuildWarActiveInfo info = Assert.Single(Field<List<GuildWarActiveInfo>>(active, "mGuildWarInfoList"));
            Assert.Equal("Wei", info.Name);
            Assert.Equal(250u, info.Num);
        }

        [Fact]
        public void LimitedProductsSlotsRideOnThePlayAnswer()
        {
            LimitedProductSys limited = Singleton<LimitedProductSys>.Inst;
            TPacket.PushByte(1);
            // The answer must carry this system's own ActID before its slot list is read.
            TPacket.PushWord(limited.ActID);
            TPacket.PushByte(1);
            TPacket.PushByte(4);          // slot 4
            TPacket.PushType(new sAddItemAy { ID = 12, Num = 3 });
            Answer(15, 3);

            // The dictionary is keyed by the slot byte, so the item pushed for slot 4 is found
            // under key 4.
            Assert.Equal(12, Field<Dictionary<byte, sAddItemAy>>(limited, "mAddItemDic")[4].ID);
        }

        [Fact]
        public void VipAnswerSetsTheLevelsAndTheFlag()
        {
            VipSys vip = Singleton<VipSys>.Inst;
            // One row a VIP level, as the screens that read the table index it up to Max_PlayVip - 1.
            TPacket.PushByte(vip.Max_PlayVip);
            for (int i = 0; i < vip.Max_PlayVip; i++)
            {
                // Row i carries level i + 1 and exp 100 * (i + 1); row 1 therefore holds 200,
                // which is checked below.
                TPacket.PushByte((byte)(i + 1));
                TPacket.PushDWord((uint)(100 * (i + 1)));
            }
            // The flag word follows the rows, and the assertion on it expects 5.
            TPacket.PushWord(0x0005);
            Answer(3, 101);

            Assert.Equal(200u, Field<sLv1nExp4[]>(vip, "mVipRange")[1].Exp);
            Assert.Equal(5, Field<ushort>(vip, "mVipFlag"));
            // The other tests open the VIP screens before the range has come, as after a login.
            typeof(VipSys).GetField("mVipRange", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(vip, null);
        }

        [Fact]
        public void CollectionCountPushSetsOneCount()
        {
            TPacket.PushByte(3);          // index 3 is byte 2
            TPacket.PushByte(0x21);
            Answer(80, 1);

            // The count lands in the array's third element, per the index rule noted on the push.
            Assert.Equal(0x21, Field<byte[]>(Singleton<GPlayerData>.Inst, "CollectionCount")[2]);
        }

        [Fact]
        public void MagicBoxSwitchAnswerOpensTheBox()
        {
            TPacket.PushByte(1);
            TPacket.PushByte(1);
            Answer(4, 40);

            Assert.True(Singleton<MagicBoxSys>.Inst.IsOpen);
        }

        [Fact]
        public void BuyTimeCheckAnswerSetsTheCost()
        {
            TPacket.PushByte(2);
            TPacket.PushDWord(60);
            TPacket.PushByte(1);
            TPacket.PushByte(5);
            // The payload ends with the maximum, 5; the 60 before it is read as the money cost.
            Answer((int)Proto.Protocol.DUNGEON, (int)Proto.DUNGEON.REQ_BUYDUNGEONMAX_CHECK);

            BuyTimeSys.sBuyTimeInfo info = Field<BuyTimeSys.sBuyTimeInfo>(Singleton<BuyTimeSys>.Inst, "Info");
            Assert.Equal(60u, info.mMoney);
            Assert.Equal(5, info.mMAX_BuyTime);
        }

        [Fact]
        public void StageBoxAnswerCallsTheWaitingCallback()
        {
            bool called = false;
            // The callback is set before the answer, so an answer with an empty prize list must
            // still run it.
            Singleton<ConsumerRankSys>.Inst.d_CallBack_Reward = () => called = true;
            TPacket.PushByte(0);          // no prizes
            Answer((int)eMSG.MSG_REQ_ACT_FLAG_AY, (int)eActKind.ACT_CONSUMER_RANK);

            Assert.True(called);
        }

        [Fact]
        public void PubOpenAnswerRunsTheWaitingCallback()
        {
            bool called = false;
            // Same pattern as above: with no pub heroes listed, the answer must still run the
            // callback it finds waiting.
            Singleton<PubSys>.Inst.rcv_0321callBack = () => called = true;
            TPacket.PushByte(0);          // no pub heroes
            Answer(3, 21);

            Assert.True(called);
        }

        [Fact]
        public void LeaderPlayersAnswerFillsTheBoard()
        {
            LeaderboardSys board = Singleton<LeaderboardSys>.Inst;
            sLeaderPlayer player = new sLeaderPlayer();
            player.Rank = 9;
            player.Name = "Sun";
            TPacket.PushByte(0);          // no special player
            TPacket.PushByte(1);
            TPacket.PushType(player);
            Answer(15, 102);

            // The board entry is matched on both rank and name, so a row that was merely added
            // without the pushed fields would not pass.
            Assert.Contains(Field<List<sLeaderPlayer>>(board, "mPlayerList"), p => p.Rank == 9 && p.Name == "Sun");
        }
    }
}
