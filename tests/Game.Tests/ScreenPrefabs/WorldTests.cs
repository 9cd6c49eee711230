using Xunit;

namespace Game.Tests.ScreenPrefabs
{
    /// <summary>
    /// UI002's own jobs after the with-role login, driven as Host drives them (HostRun): the
    /// values from the login answer, the branch change, the faction tap.
    /// </summary>
    [Collection("EngineLoop")]
    public class WorldTests : IClassFixture<HostRunFixture>
    {
        public WorldTests()
        {
            HostRun.Boot();
            HostRun.Mark();
        }

        [Fact]
        public void MainScreenShowsTheRoleFromTheLoginAnswerAndRunsWithoutAnException()
        {
            HostRun.Frames(3);
            string shown = HostRun.Show();
            Assert.Contains("UI002/mNameText \"趙雲\"", shown);
            Assert.Contains("UI002/mLvText \"12\"", shown);
            Assert.Contains("UI002/mMoneyText \"1000\"", shown);
            Assert.Contains("UI002/mGoldMoneyText \"50\"", shown);
            Assert.Contains("UI002/lblVIP \"0\"", shown);
            Assert.DoesNotContain("Exception", HostRun.Printed);
        }

        [Fact]
        public void BranchChangeListsTheBranchesAndShowsTheNewOne()
        {
            HostRun.Run("tap UI002/Buttons/ChangeBranch");
            HostRun.Frames(1);
            Assert.Contains("game: <- 3-7 (2 bytes): ", HostRun.Printed);
            Assert.Matches("UI116/Items/List/0/mItem_1.Name \"[^\"]*\\(2\\)\"", HostRun.Show());

            HostRun.Run("tap UI116/Items/List/0/mItem_1.Unit");
            HostRun.Frames(2);
            Assert.Matches("game: <- 3-6 \\(3 bytes\\): .. .. 02", HostRun.Printed);
            Assert.Matches("UI002/mChangeBranchText \"[^\"]*\\(2\\)\"", HostRun.Show());
        }

        /// <summary>The faction tap, which once threw in GData.GetPortal and ended Host: the game goes on.</summary>
        [Fact]
        public void FactionTapLeavesTheGameRunning()
        {
            HostRun.Run("tap UI002/Buttons/OnFactionClickEvent");
            HostRun.Frames(1);
            Assert.Contains("UI002/mNameText", HostRun.Show());
        }
    }
}
