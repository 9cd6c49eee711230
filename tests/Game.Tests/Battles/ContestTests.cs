using Game.Tests.ScreenPrefabs;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Battles
{
    /// <summary>
    /// The contest from the with-role login (HostRun): the sports tab of UI002's active doors (UI114)
    /// holds the contest's door (ActData_C 246), UI125 asks its rivals (43-2) and shows the answer's
    /// three; the challenge of the first sends its index and points (43-3) and the server's battle
    /// runs to its end.
    /// </summary>
    [Collection("EngineLoop")]
    public class ContestTests : IClassFixture<HostRunFixture>
    {
        public ContestTests()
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
        public void RivalsShowAndTheChallengeFightsTheChosenOne()
        {
            HostRun.Run("tap UI002/Buttons/OpenActiveDoor");
            HostRun.Run("tap UI114/Buttons/OnClick_Tag_3");
            Assert.Equal("Contest", Text("UI114/mScrollSys/List/1/mItem_0.Title"));
            HostRun.Run("tap UI114/mScrollSys/List/1/mItem_0.Click");
            // The rivals' answer, then the attacks left (the role counters' answer): until then the
            // attack would offer to buy one.
            HostRun.Until(() => Text("UI125/RivaUIAy_2.Name") == "黃忠" && !string.IsNullOrEmpty(Text("UI125/AtkCount")), 30);
            Assert.Equal("Attacks left 10/10", Text("UI125/AtkCount"));
            Assert.Contains("<- 43-2 (0 bytes)", HostRun.Printed);
            Assert.Equal("張飛", Text("UI125/RivaUIAy_0.Name"));
            Assert.Equal("Power 1520", Text("UI125/RivaUIAy_0.Fight"));
            Assert.Equal("關羽", Text("UI125/RivaUIAy_1.Name"));

            // The screen takes taps once the rivals' models are loaded (absent here: each load ends at once).
            HostRun.Until(() => Singleton<ContestSys>.Inst.LoadModelEnd, 30);
            HostRun.Run("tap UI125/RivaUIAy_0.Btn");
            HostRun.Run("tap UI125/Buttons/Attack");
            HostRun.Until(() => Visible(11), 30);
            Assert.Contains("<- 43-3 (3 bytes): 00 12 00", HostRun.Printed);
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
