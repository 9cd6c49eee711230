using Game.Tests.ScreenPrefabs;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Battles
{
    /// <summary>
    /// The tourney from the with-role login (HostRun): UI002's active doors (UI114), the sports tab's
    /// door (ActData_C 245) opens UI130, which asks its reports (26-11); the report page lists the
    /// answer's two, and a replay (26-12 with the report's id) plays the battle the server starts.
    /// </summary>
    [Collection("EngineLoop")]
    public class TourneyTests : IClassFixture<HostRunFixture>
    {
        public TourneyTests()
        {
            HostRun.Boot();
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

        [Fact]
        public void ReportsAreListedAndOneIsReplayed()
        {
            HostRun.Run("tap UI002/Buttons/OpenActiveDoor");
            HostRun.Run("tap UI114/Buttons/OnClick_Tag_3");
            HostRun.Run("tap UI114/mScrollSys/List/0/mItem_0.Click");
            HostRun.Until(() => Visible(130) && HostRun.Printed.Contains("<- 26-11"), 30);
            HostRun.Frames(1);

            HostRun.Run("tap UI130/Buttons/OpenReport");
            Assert.Equal("趙雲", Text("UI130/ReportObj/ReportScroll/List/0/mUnit.Name1"));
            Assert.Equal("張飛", Text("UI130/ReportObj/ReportScroll/List/0/mUnit.Name2"));
            Assert.Equal("Score +12", Text("UI130/ReportObj/ReportScroll/List/0/mUnit.Score"));
            Assert.Equal("劉備", Text("UI130/ReportObj/ReportScroll/List/1/mUnit.Name1"));

            // The first report's replay: its id 7001 goes out, the recorded battle comes up and runs to its end.
            HostRun.Run("tap UI130/ReportObj/ReportScroll/List/0/mUnit.ReplayBtn");
            HostRun.Until(() => Visible(11), 30);
            Assert.Contains("<- 26-12 (4 bytes): 59 1b 00 00", HostRun.Printed);
            if (!MonoSingleton<BattleActShow>.Inst.IsAuto)
            {
                HostRun.Run("tap UI011/Buttons/ChangeAutoBattle");
            }
            HostRun.Until(() => Visible(34), 60);
            Assert.Contains("<- 4-161", HostRun.Printed);

            HostRun.Run("tap UI034/mExitBtnRect");
            HostRun.Run("tap UI114/Buttons/OnClick_CloseUI");
            HostRun.Until(() => Visible(2) && !Visible(114), 30);
            Assert.True(Visible(2));
        }
    }
}
