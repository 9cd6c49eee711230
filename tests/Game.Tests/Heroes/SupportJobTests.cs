using Game.Tests.ScreenPrefabs;
using Xunit;

namespace Game.Tests.Heroes
{
    /// <summary>
    /// UI013's support page (the formation screen's `B06`) after the with-role login, as the end of
    /// Host/examples/pets.txt taps it (HostRun): it starts on UI002 and closes what it opened.
    /// </summary>
    [Collection("EngineLoop")]
    public class SupportJobTests : IClassFixture<HostRunFixture>
    {
        public SupportJobTests()
        {
            HostRun.Boot();
            HostRun.Mark();
        }

        /// <summary>
        /// The login's role has not unlocked function 38 (FormationSupport): the page's button is
        /// refused with the notice and asks the server nothing.
        /// </summary>
        [Fact]
        public void TheSupportPageIsRefusedWhileItsFunctionIsLocked()
        {
            HostRun.Run("tap UI002/Buttons/OpenFormationUI");
            HostRun.Until(() => MonoSingleton<UGUIManager>.Inst.IsUIVisible(13), 20);
            HostRun.Run("tap UI013/B06");
            HostRun.Shows("UI005/MessageText \"This is not open to you yet.\"");
            Assert.DoesNotContain("game: <- 3-30 (7 bytes): 02 d6 00 00 d5 00 00", HostRun.Printed);

            HostRun.Run("tap UI013/Buttons/CloseUI");
            HostRun.Until(() => MonoSingleton<UGUIManager>.Inst.IsUIVisible(2) && !MonoSingleton<UGUIManager>.Inst.IsUIVisible(13), 20);
            Assert.False(MonoSingleton<UGUIManager>.Inst.IsUIVisible(13));
        }
    }
}
