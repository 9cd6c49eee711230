using System.IO;
using System.Linq;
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

        /// <summary>with-role.txt's lines: the first one that starts so (its `# ` dropped), less the start's request.</summary>
        private static string Line(string start, string drop)
        {
            return HostRun.Replies().First(l => l.StartsWith(start)).Substring(drop.Length);
        }

        private static bool Shown(string text) => HostRun.Show().Contains(text);

        /// <summary>
        /// The server logs the player in again at level 38 with function 38 and pushes the support
        /// boxes (86-1): the page shows box 0's support, the warrior chosen fills box 0 (4-65), the
        /// reroll order makes Tiger banner Dragon banner (4-67) and the level up asks
        /// its exp (4-68), more than the pool: refused with no consume sent.
        /// </summary>
        [Fact]
        public void TheSupportPageShowsTheBoxesAndSendsTheChoiceTheRerollAndTheLevelUp()
        {
            HostRun.Push(HostRun.Role().Replace("word:12 dword:0 word:1 byte:1", "word:38 dword:0 word:1 byte:1").Replace("hex:0000010000600000", "hex:0000010020600000"));
            HostRun.Frames(3);
            HostRun.Push(Line("#   86-1 byte:6", "#   "));
            HostRun.Frames(1);
            HostRun.Run("tap UI002/Buttons/OpenFormationUI");
            HostRun.Run("tap UI013/B06");
            HostRun.Until(() => Shown("UI013/mWarriotSupportUI.SupportName \"Tiger banner\""), 20);
            Assert.Contains("UI013/mWarriotSupportUI.mWarriorBox_1.Name \"This opens at level 51.\"", HostRun.Show());

            HostRun.Run("tap UI013/mWarriotSupportUI.mWarriorBox_0.Btn");
            HostRun.Run("tap UI016/mScrollSys/List/0/mItem_1.WarriorObj");
            HostRun.Until(() => HostRun.Printed.Contains("game: <- 4-65 (2 bytes): 00 02"), 20);
            HostRun.Frames(1);
            // UI016's close goes back to UI013, whose close leaves UI002: the formation is opened again.
            HostRun.Run("tap UI016/Buttons/CloseUI");
            HostRun.Run("tap UI013/Buttons/CloseUI");
            // The reroll order comes into the bag before the page opens (the page reads the bag
            // when it draws).
            HostRun.Push(System.Text.RegularExpressions.Regex.Match(Line("#   typed as 3-4", "#   "), "3-4 byte:.*").Value);
            HostRun.Frames(1);
            HostRun.Run("tap UI002/Buttons/OpenFormationUI");
            HostRun.Run("tap UI013/B06");
            // Box 0 holds the warrior now: its tap selects the box, the role list stays shut.
            HostRun.Run("tap UI013/mWarriotSupportUI.mWarriorBox_0.Btn");
            HostRun.Frames(1);
            Assert.True(MonoSingleton<UGUIManager>.Inst.IsUIVisible(13) && !MonoSingleton<UGUIManager>.Inst.IsUIVisible(16));
            Assert.Contains("UI013/mWarriotSupportUI.ChangeBtnText \"Reroll (order)\"", HostRun.Show());

            HostRun.Run("tap UI013/mWarriotSupportUI.ChangSupportBtn");
            HostRun.Until(() => Shown("UI013/mWarriotSupportUI.SupportName \"Dragon banner\""), 20);
            Assert.Contains("game: <- 4-67 (1 bytes): 00", HostRun.Printed);

            HostRun.Run("tap UI013/mWarriotSupportUI.RankUpBtn");
            HostRun.Until(() => Shown("/5000\\nMoney: 1000/500"), 20);
            Assert.Contains("game: <- 4-68 (1 bytes): 00", HostRun.Printed);
            HostRun.Run("tap UI001/Inquiry/btnInquiryConfirm");
            HostRun.Until(() => Shown("UI005/MessageText \"You have too little exp in the pool.\""), 20);
            Assert.DoesNotContain("game: <- 3-31", HostRun.Printed);

            HostRun.Run("tap UI013/Buttons/CloseUI");
            HostRun.Until(() => !MonoSingleton<UGUIManager>.Inst.IsUIVisible(13), 20);
            HostRun.Push(HostRun.Role());
            HostRun.Frames(3);
        }

        /// <summary>
        /// A re-login at level 51 with exp enough (with-role.txt's `# UI013 support unlock` changes)
        /// and the boxes as the reroll left them: box 1's unlock sends 3-31 (214, box 1) and its
        /// answer shows the game's message and the box's support; box 0's level up sends 3-31 (157)
        /// and its answer shows the message and the level.
        /// </summary>
        [Fact]
        public void TheBoxUnlockAndTheLevelUpShowTheirAnswers()
        {
            string[] made = HostRun.Made("# UI013 support unlock");
            string role = HostRun.Role();
            for (int i = 0; i + 1 < made.Length; i += 2)
            {
                role = role.Replace(made[i], made[i + 1]);
            }
            HostRun.Push(role);
            HostRun.Frames(3);
            // The scene the login enters loads (UI003) before the page opens.
            HostRun.Until(() => !MonoSingleton<UGUIManager>.Inst.IsUIVisible(3), 20);
            HostRun.Push(Line("4-67 => 86-1", "4-67 => "));
            HostRun.Frames(1);
            HostRun.Run("tap UI002/Buttons/OpenFormationUI");
            HostRun.Run("tap UI013/B06");
            HostRun.Shows("UI013/mWarriotSupportUI.mWarriorBox_1.Name \"Unlock\"");

            HostRun.Run("tap UI013/mWarriotSupportUI.mWarriorBox_1.Btn");
            HostRun.Shows("UI001/m_txtInquiryInfo \"Costs 100 gold.\\n\\nGold held: 100\"");
            HostRun.Run("tap UI001/Inquiry/btnInquiryConfirm");
            HostRun.Sent("3-31 (4 bytes): d6 00 00 01");
            HostRun.Shows("UI005/MessageText \"The support box is unlocked.\"");
            HostRun.Shows("UI013/mWarriotSupportUI.mWarriorBox_1.Name \"<color=#40E040FF>Tiger banner</color>\"");

            HostRun.Run("tap UI013/mWarriotSupportUI.mWarriorBox_0.Btn");
            HostRun.Run("tap UI013/mWarriotSupportUI.RankUpBtn");
            HostRun.Shows("Exp pool: 6000/5000");
            HostRun.Run("tap UI001/Inquiry/btnInquiryConfirm");
            HostRun.Sent("3-31 (4 bytes): 9d 00 00");
            HostRun.Shows("UI005/MessageText \"The support is levelled up.\"");
            HostRun.Shows("Green+1");

            HostRun.Run("tap UI013/Buttons/CloseUI");
            HostRun.Until(() => !MonoSingleton<UGUIManager>.Inst.IsUIVisible(13), 20);
            HostRun.Push(HostRun.Role());
            HostRun.Frames(3);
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
