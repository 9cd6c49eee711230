using Xunit;

namespace Game.Tests.ScreenPrefabs
{
    [Collection("EngineLoop")]
    public class WorldTests : IClassFixture<HostRunFixture>
    {
        [Fact]
        public void WithRoleLoginShowsTheRolesValuesOnTheMainScreen()
        {
            HostRun.Boot();
            HostRun.Mark();
            HostRun.Frames(2);
            string shown = HostRun.Show();
            Assert.Contains("UI002", shown);
            Assert.DoesNotContain("Exception", HostRun.Printed);
        }
    }
}
