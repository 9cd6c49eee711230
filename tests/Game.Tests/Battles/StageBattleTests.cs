using Game.Tests.ScreenPrefabs;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Battles
{
    /// <summary>
    /// A chapter stage's battle from the with-role login (HostRun): UI002's chapter button, UI042's
    /// stages (one not open yet), UI045's challenge, the battle on UI011, its end and UI034, then the
    /// stage's reports on UI050; the sweep and the double reward of a passed stage; a battle given up
    /// (UI034's loss) and the new-hand battle's skip (UI062).
    /// </summary>
    [Collection("EngineLoop")]
    public class StageBattleTests : IClassFixture<HostRunFixture>
    {
        /// <summary>The login's stage flags (with-role.txt's 91-1 after 1-71): stage 101011 with three stars, no other.</summary>
        private const string LoginStageFlags = "91-1 hex:07";

        public StageBattleTests()
        {
            HostRun.Boot();
            // An earlier battle of this boot set more flags (4-161's pushes): the server sends the
            // login's flags again, so each test starts from them.
            HostRun.Push(LoginStageFlags + new string('0', 2 * (GConst.Max_StageAchieve - 1)));
            HostRun.Until(() => !Singleton<GPlayerData>.Inst.CheckStageAchieve(4), 30);
            HostRun.Mark();
        }

        private static bool Visible(int id)
        {
            return MonoSingleton<UGUIManager>.Inst.IsUIVisible(id);
        }

        private static string Text(string path)
        {
            return global::Host.Program.Find(path)?.GetComponent<Text>()?.text;
        }

        /// <summary>UI002's chapter button: UI042 opens on rank 1's chapter, which lays out its three stages over the next frames.</summary>
        private static void OpenChapter()
        {
            HostRun.Run("tap UI002/Button_ChapterSelect");
            HostRun.Until(() => global::Host.Program.Find("UI042/GridRoot/ChapterItem1/LevelBtn2") != null, 30);
            HostRun.Frames(1);
        }

        /// <summary>UI045's close button: back on the page beneath (UI042), whose close leaves UI002.</summary>
        private static void BackToMain()
        {
            HostRun.Run("tap UI045/mCloseBtn");
            HostRun.Until(() => Visible(42) && !Visible(45), 30);
            Assert.True(Visible(42));
            HostRun.Run("tap UI042/Buttons/Button_CloseOnClick");
            HostRun.Until(() => Visible(2) && !Visible(42), 30);
            Assert.True(Visible(2));
        }

        [Fact]
        public void StageBattleRunsToItsResultAndReport()
        {
            OpenChapter();

            // The third stage is not open yet: the code's message, no stage screen.
            HostRun.Run("tap UI042/GridRoot/ChapterItem1/LevelBtn2/mItem.Button_Level");
            Assert.Equal("This stage is not open yet.", Text("UI005/MessageText"));
            Assert.False(Visible(45));

            HostRun.Run("tap UI042/GridRoot/ChapterItem1/LevelBtn0/mItem.Button_Level");
            HostRun.Run("tap UI045/mChallengeBtn");
            HostRun.Until(() => HostRun.Printed.Contains("<- 4-160 (4 bytes): 93 8a 01 00") && Visible(11), 30);
            // Auto on (the setting is kept from an earlier battle, when there was one).
            if (!MonoSingleton<BattleActShow>.Inst.IsAuto)
            {
                HostRun.Run("tap UI011/Buttons/ChangeAutoBattle");
            }
            // The fight plays round by round: on a busy machine it may take longer than a screen.
            HostRun.Until(() => Visible(34) && Text("UI034/mExtraExp") == "30", 60);

            // The fight's hits felled both soldiers: the end went out with the stage and a win (1);
            // UI034 shows the answer's two prizes and extra experience.
            Assert.Contains("<- 4-161 (11 bytes): 93 8a 01 00 01", HostRun.Printed);
            Assert.Equal("30", Text("UI034/mExtraExp"));
            Assert.Equal("2", Text("UI034/Prizes/List/0/mUnit.Num"));
            // The fighters' models (the blank placeholders under Resources/Model) moved and played
            // with no exception.
            Assert.DoesNotContain("NullReferenceException", HostRun.Printed);
            // The stage's flags come in the pushes after the end's answer.
            HostRun.Until(() => Singleton<GPlayerData>.Inst.CheckStageAchieve(4), 30);
            Assert.True(Singleton<GPlayerData>.Inst.CheckStageAchieve(4));

            // The exit closes the battle's page with the result: no UI011, UI002's chat (UI103) back,
            // and the page under the battle's, the stage (UI045).
            HostRun.Run("tap UI034/mExitBtnRect");
            Assert.False(Visible(11));
            Assert.True(Visible(2) && Visible(103) && Visible(45));
            HostRun.Run("tap UI045/mReportBtn");
            HostRun.Until(() => Text("UI050/Panel_one_1.NormalData.Text_Name") != null, 30);
            Assert.Equal("關羽", Text("UI050/Panel_one_0.NormalData.Text_Name"));
            Assert.Equal("張飛", Text("UI050/Panel_one_1.NormalData.Text_Name"));

            HostRun.Run("tap UI050/Buttons/Button_Close");
            BackToMain();
        }

        [Fact]
        public void PassedStageIsSweptAndItsRewardDoubled()
        {
            OpenChapter();

            // The second stage has no three stars: the code's message, no sweep request.
            HostRun.Run("tap UI042/GridRoot/ChapterItem1/LevelBtn1/mItem.Button_Level");
            HostRun.Until(() => Visible(45), 30);
            global::Host.Program.Find("UI045/mCleanBtn").GetComponent<Button>().onClick.Invoke();
            Assert.Equal("Win the stage with three stars first.", Text("UI005/MessageText"));
            Assert.DoesNotContain("<- 52-2", HostRun.Printed);
            BackToMain();
            OpenChapter();

            // The first stage has its three stars: the sweep and the double reward go out, their prizes show.
            HostRun.Run("tap UI042/GridRoot/ChapterItem1/LevelBtn0/mItem.Button_Level");
            HostRun.Run("tap UI045/mCleanBtn");
            HostRun.Until(() => Visible(6), 30);
            Assert.Contains("<- 52-2 (5 bytes): 93 8a 01 00 01", HostRun.Printed);
            HostRun.Run("tap UI006/mCloseBtn");
            HostRun.Until(() => !Visible(6), 30);
            HostRun.Run("tap UI045/mDoubleBtn");
            HostRun.Until(() => HostRun.Printed.Contains("-> 52-1") && Visible(6), 30);
            Assert.Contains("<- 52-1 (5 bytes): 93 8a 01 00 01", HostRun.Printed);
            Assert.True(Visible(6));

            HostRun.Run("tap UI006/mCloseBtn");
            HostRun.Until(() => !Visible(6), 30);
            BackToMain();
        }
    

        /// <summary>A stage's battle given up: the code's message, the end goes out as a loss (2) and UI034 shows it.</summary>
        [Fact]
        public void GivenUpBattleEndsInALoss()
        {
            OpenChapter();
            HostRun.Run("tap UI042/GridRoot/ChapterItem1/LevelBtn0/mItem.Button_Level");
            HostRun.Run("tap UI045/mChallengeBtn");
            // The fight under way (an earlier battle of the boot leaves its end state until this one starts).
            HostRun.Until(() => HostRun.Printed.Contains("<- 4-160 (4 bytes): 93 8a 01 00") && Visible(11)
                && MonoSingleton<BattleActShow>.Inst.BattleStatus != EBattleStatus.End, 30);

            HostRun.Run("tap UI011/Buttons/BattleGiveUP");
            Assert.Equal("You gave up the battle.", Text("UI005/MessageText"));
            HostRun.Until(() => Visible(34) && HostRun.Printed.Contains("<- 4-161"), 60);
            Assert.Contains("<- 4-161 (11 bytes): 93 8a 01 00 02", HostRun.Printed);
            Assert.NotNull(global::Host.Program.Find("UI034/mLoseObj"));
            Assert.Equal("Level up your warriors", Text("UI034/mLoseObj/RoleTrain/List/0/mUnit.Name"));

            HostRun.Run("tap UI034/mExitBtnRect");
            BackToMain();
        }

        /// <summary>
        /// A battle the server starts for a new hand (flag 1996 taken) brings UI062 with UI011: its
        /// skip asks on UI001, Stay keeps it, Skip closes it (nothing is sent); the battle is then given up.
        /// </summary>
        [Fact]
        public void NewHandBattleOffersItsSkip()
        {
            try
            {
                HostRun.Push("18-2 byte:0 word:1996");
                HostRun.Until(() => !Singleton<GPlayerData>.Inst.CheckFlagAy(1996), 10);
                HostRun.Push("4-160 byte:0 byte:0 word:600 byte:1 word:602");
                HostRun.Until(() => Visible(11) && Visible(62) && MonoSingleton<BattleActShow>.Inst.BattleStatus != EBattleStatus.End, 30);

                HostRun.Run("tap UI062/Buttons/OnClick_Next");
                Assert.Equal("Skip the beginners' battle and go on?", Text("UI001/m_txtInquiryInfo"));
                HostRun.Run("tap UI001/Inquiry/btnInquiryCancel");
                Assert.True(Visible(62));
                HostRun.Run("tap UI062/Buttons/OnClick_Next");
                HostRun.Run("tap UI001/Inquiry/btnInquiryConfirm");
                HostRun.Until(() => !Visible(62), 10);
                Assert.False(Visible(62));
                Assert.DoesNotContain("<- 4-161", HostRun.Printed);

                HostRun.Run("tap UI011/Buttons/BattleGiveUP");
                HostRun.Until(() => Visible(34), 60);
                HostRun.Run("tap UI034/mExitBtnRect");
                HostRun.Until(() => Visible(2) && !Visible(34), 30);
            }
            finally
            {
                HostRun.Push("18-2 byte:1 word:1996");
                HostRun.Until(() => Singleton<GPlayerData>.Inst.CheckFlagAy(1996), 10);
            }
        }
    }
}
