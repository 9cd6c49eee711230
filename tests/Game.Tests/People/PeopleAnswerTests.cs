/*
 * Pushes an answer body with TPacket and hands it to AnswerLink's Answer under a message and sub
 * number, then checks the state MailSys is left in. It also checks how FriendsSys maps a bond
 * value to a level, and that the friend list has room.
 */
using Xunit;

namespace Game.Tests.People
{
    /// <summary>
    /// The people part's answers that had no receiver, and the friend rules its screens rest on.
    /// </summary>
    public class PeopleAnswerTests : Game.Tests.Answers.AnswerLink
    {
        [Fact]
        public void SentLetterAnswerReachesTheMailCheck()
        {
            MailSys mail = Singleton<MailSys>.Inst;
            // Reset first, so the assertion can only pass if the 8-10 answer, whose body is the
            // single byte 1, sets the type.
            mail.mMailType = MailSys.EMailType.None;
            TPacket.PushByte(1);
            Answer(8, 10);
            Assert.Equal(MailSys.EMailType.SendCheck, mail.mMailType);
        }

        [Fact]
        public void FriendRowsHaveBondLevelsAndRoomForMoreFriends()
        {
            FriendsSys friends = Singleton<FriendsSys>.Inst;
            // Bond value 0 maps to level 1, 120 to level 2, and the largest ushort to OpenDearLv.
            Assert.Equal(1, friends.SetFriendFates(0));
            Assert.Equal(2, friends.SetFriendFates(120));
            Assert.Equal(friends.OpenDearLv, friends.SetFriendFates(ushort.MaxValue));
            Assert.True(friends.FriendsCount < Singleton<GPlayerData>.Inst.FriendsMaxNum);
        }
    }
}
