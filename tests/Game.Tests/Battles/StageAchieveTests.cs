using Game.Tests.Answers;
using Xunit;

namespace Game.Tests.Battles
{
    /// <summary>
    /// The player's stage achievements, on which UI002's chapter button, UI042's open stages and
    /// UI045's sweep rest: the login's 512 flag bytes (91-1), then one flag a won stage sets (91-2).
    /// </summary>
    public class StageAchieveTests : AnswerLink
    {
        public StageAchieveTests()
        {
            // No design tables reach the tests: the stage table starts empty.
            System.Reflection.FieldInfo stages = typeof(GData).GetField("mChapterStageAy", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            if (stages.GetValue(Singleton<GData>.Inst) == null)
            {
                stages.SetValue(Singleton<GData>.Inst, System.Activator.CreateInstance(stages.FieldType));
            }
        }

        [Fact]
        public void LoginFlagsThenAWinSetTheStageFlags()
        {
            TPacket.PushByte(0x07);
            for (int i = 1; i < GConst.Max_StageAchieve; i++)
            {
                TPacket.PushByte(0);
            }
            Answer(ChapterLevelSys.MSG_STAGE_ACHIEVE, ChapterLevelSys.SUB_ALL_ACHIEVE);
            GPlayerData player = Singleton<GPlayerData>.Inst;
            Assert.True(player.CheckStageAchieve(1) && player.CheckStageAchieve(3));
            Assert.False(player.CheckStageAchieve(4));

            TPacket.PushByte(1);
            TPacket.PushWord(4);
            Answer(ChapterLevelSys.MSG_STAGE_ACHIEVE, ChapterLevelSys.SUB_ONE_ACHIEVE);
            Assert.True(player.CheckStageAchieve(4));

            TPacket.PushByte(2);
            TPacket.PushWord(4);
            Answer(ChapterLevelSys.MSG_STAGE_ACHIEVE, ChapterLevelSys.SUB_ONE_ACHIEVE);
            Assert.False(player.CheckStageAchieve(4));
        }
    }
}
