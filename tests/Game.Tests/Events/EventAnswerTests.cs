using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Game.Tests.Answers;
using Xunit;

namespace Game.Tests.Events
{
    /// <summary>
    /// The link rules the events screens rest on: equal requests sent together, and the daily box's
    /// answer.
    /// </summary>
    public class EventAnswerTests : AnswerLink
    {
        public EventAnswerTests()
        {
            // DailyEventSys reads the day missions as it starts; no table is shipped to the tests.
            FieldInfo missions = typeof(GData).GetField("mDayMissionAy", BindingFlags.Instance | BindingFlags.NonPublic);
            if (missions.GetValue(Singleton<GData>.Inst) == null)
            {
                missions.SetValue(Singleton<GData>.Inst, new Dictionary<ushort, sDayMission>());
            }
        }

        private static int Waits(IList waits, int main, int sub)
        {
            int n = 0;
            foreach (object w in waits)
            {
                if (Field<EBusyLoadingKind>(w, "UseKind") == EBusyLoadingKind.SendSocket && Field<int>(w, "UseV1") == main && Field<int>(w, "UseV2") == sub)
                {
                    n++;
                }
            }
            return n;
        }

        /// <summary>
        /// UI096 asks one counter for each hero assembly at once (three 3-40s): each request opens a
        /// busy wait, and each answer closes one, so none is left to time out into a logout.
        /// </summary>
        [Fact]
        public void EqualRequestsSentTogetherAreEachClosedByTheirAnswer()
        {
            IList waits = Field<IList>(Singleton<LoadingSys>.Inst, "mBusyLoadList");
            for (int i = 0; i < 3; i++)
            {
                Singleton<RoleCountSys>.Inst.Send_RoleCountInfo((ushort)i);
            }
            Assert.Equal(3, Waits(waits, 3, 40));
            for (int i = 0; i < 3; i++)
            {
                TPacket.PushByte(1);
                TPacket.PushWord((ushort)i);
                TPacket.PushByte(0);
                TPacket.PushByte(10);
                Answer(3, 40);
            }

            Assert.Equal(0, Waits(waits, 3, 40));
        }

        /// <summary>
        /// 62-1, a daily box taken: the flag the server set for the box is the player's now, so
        /// UI109 shows that box open.
        /// </summary>
        [Fact]
        public void DailyGiftAnswerSetsTheBoxFlag()
        {
            Assert.False(Singleton<GPlayerData>.Inst.CheckFlagAy(300));
            TPacket.PushByte(0);
            TPacket.PushWord(300);
            Answer(62, 1);

            Assert.True(Singleton<GPlayerData>.Inst.CheckFlagAy(300));
            Singleton<GPlayerData>.Inst.DelFlag(300);
        }
    }
}
