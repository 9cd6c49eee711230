/*
 * Tests that guild, friend, mail and simple-information answers land in their receivers. Each test
 * pushes a payload in field order, calls Answer with the two codes, and then checks the singleton
 * that should hold the result. The rank and friend tests send two answers in order: the first
 * seeds a member or a friend, and the second changes or removes it.
 */
using System.Collections.Generic;
using Xunit;

namespace Game.Tests.Answers
{
    /// <summary>
    /// Guild, friends, mail and the 1-5 simple information: answers reach their receivers.
    /// </summary>
    public class GuildAndFriendsAnswerTests : AnswerLink
    {
        [Fact]
        public void FactionLimitAnswerSetsTheGuildsGrids()
        {
            TPacket.PushByte(1);          // state
            TPacket.PushByte(2);          // limit index
            TPacket.PushByte(2);          // level limits
            TPacket.PushWord(10);
            TPacket.PushWord(20);
            TPacket.PushByte(2);          // grid now: 2 rows, 3 columns, row by row
            TPacket.PushByte(3);
            for (int i = 1; i <= 6; i++)
            {
                // The grid values are 1 to 6 in row order, so cell [r, c] holds r * 3 + c + 1.
                TPacket.PushByte(i);
            }
            TPacket.PushByte(1);          // grid operable: 1 x 1
            TPacket.PushByte(1);
            TPacket.PushByte(9);
            Answer(10, 14);

            FactionData faction = Singleton<FactionSys>.Inst.MyFaction;
            Assert.Equal(new ushort[] { 10, 20 }, faction.AddMemberLevelLimitAy);
            // Cell [1, 2] is 1 * 3 + 2 + 1 = 6, and cell [0, 1] is 0 + 1 + 1 = 2, so both the
            // row-major order and the dimensions are checked.
            Assert.Equal(6, faction.PurviewLimitedNowAy[1, 2]);
            Assert.Equal(2, faction.PurviewLimitedNowAy[0, 1]);
            Assert.Equal(9, faction.PurviewLimitOperableAy[0, 0]);
        }

        [Fact]
        public void RankAnswerMakingAMemberLeaderMovesTheLeadershipToThem()
        {
            // Answer 75/1 adds member 5001 first, so the rank answer has someone to promote.
            TPacket.PushType(new FactionMemberData { ID = 5001, Name = "Han", Rank = 3, InScene = string.Empty });
            Answer(75, 1);
            TPacket.PushDWord(5001);
            TPacket.PushByte(0);          // rank 0: the leader
            Answer(10, 18);

            Assert.Equal(5001u, Singleton<FactionSys>.Inst.MyFaction.LeaderID);
        }

        [Fact]
        public void FriendListAnswerReachesFriendsAndMailThenADeleteRemovesTheFriend()
        {
            FriendsSys friends = Singleton<FriendsSys>.Inst;
            friends.isSearch = false;
            // Friend 7 is placed in the status list so the delete answer below has an entry to
            // remove.
            friends.FriendsInfoDicAy = new List<Friend> { new Friend { ManID = 7, TFriendStatus = 3 } };
            FriendInfo info = new FriendInfo();
            info.ManID = 7;
            info.manName = "Zhao";
            TPacket.PushByte((byte)ECallFriend.SendList);
            TPacket.PushByte(1);
            TPacket.PushType(info);
            Answer(8, 12);
            Assert.Equal("Zhao", Assert.Single(friends.FriendInfoAy).manName);
            // The same list answer also feeds MailSys, giving one entry with ManID 7.
            Assert.Equal(7u, Assert.Single(Singleton<MailSys>.Inst.FriendInfoAy).ManID);

            // The delete carries only the ManID, 7, and must remove the matching status entry.
            TPacket.PushDWord(7);
            Answer(8, 13);
            Assert.Empty(friends.FriendsInfoDicAy);
        }

        [Fact]
        public void ItemLetterDeleteAnswerRemovesTheLetter()
        {
            MailSys mail = Singleton<MailSys>.Inst;
            // The list is emptied first, so Assert.Empty below proves that the letter with serial
            // 4321 was removed.
            mail.mSystemItemList.Clear();
            sItemMail letter = new sItemMail(true);
            letter.SN = 4321;
            mail.mSystemItemList.Add(new GetItemMailData { ID = 1, ItemData = letter });

            TPacket.PushByte(2);          // item letters
            TPacket.PushByte(1);
            TPacket.PushDWord(4321);
            TPacket.PushByte(0);          // deleted
            Answer(8, 11);
            Assert.Empty(mail.mSystemItemList);
        }

        [Fact]
        public void SimpleInfoGoesToTheAskerNamedInItsFirstByte()
        {
            sSimpleInfo info = new sSimpleInfo(true);
            info.ManID = 55;
            info.Name = "Lu";
            // The first byte names the asker; ASK_FRIENDS sends the info to FriendsSys, which
            // stores it keyed by ManID 55.
            TPacket.PushByte(InfoSys.ASK_FRIENDS);
            TPacket.PushByte(1);
            TPacket.PushType(info);
            Answer(1, 5);

            Assert.Equal("Lu", Singleton<FriendsSys>.Inst.mHasGetOtherManSimpleInfoDic[55].Name);
        }
    }
}
