using Game.Tests.ScreenPrefabs;
using Xunit;

namespace Game.Tests.Heroes
{
    /// <summary>
    /// The arch jobs (achievements, titles, the seek's fame, the formation training slots) after the
    /// with-role login, as Host/examples/heroes.txt's arch part taps them (HostRun): each test starts
    /// on UI002 and closes what it opened.
    /// </summary>
    [Collection("EngineLoop")]
    public class ArchJobTests : IClassFixture<HostRunFixture>
    {
        public ArchJobTests()
        {
            HostRun.Boot();
            HostRun.Mark();
        }

        [Fact]
        public void ATrainingsEndMeetsAnAchievementsConditionAndItsAnswerShows()
        {
            // The server opens the formation camp (3-35 kind 2); UI028 asks its slots, the second last.
            HostRun.Push("3-35 byte:2");
            HostRun.Until(() => HostRun.Printed.Contains("game: <- 3-43 (2 bytes): 01 06"), 20);
            // The server tells the asked slot's training (warrior 1, the book, its hour over).
            HostRun.Push("4-52 byte:1 word:0 byte:0 dword:0 byte:1");
            HostRun.Shows("UI028/mFormaSlotAy_1.DoBtn/Text \"Finish\"");
            HostRun.Run("tap UI028/mFormaSlotAy_1.DoBtn");
            // The end checks EArchType.FListCheck with the book's level 1: achievement 103 is met.
            HostRun.Sent("4-14 (2 bytes): 67 00");
            HostRun.Shows("UI005/MessageText \"Achievement reached: Formation drill\"");
            HostRun.Run("tap UI028/Buttons/CloseUI");
        }

        [Fact]
        public void AnOwnedTitleIsWornAndTakenOff()
        {
            HostRun.Run("tap UI002/Buttons/OpenArchUI");
            HostRun.Run("tap UI036/Buttons/B02");
            // Title 2 is owned (flag 1996 from the login), title 1 is not; none is worn.
            HostRun.Shows("UI036/mTitleCountText \"1/2\"");
            Assert.Contains("UI036/mTitleNameText \"No title\"", HostRun.Show());
            // The titles list's rows are the titles' (not the achievements').
            Assert.Contains("UI036/TitleSCRsys/List/1/archItem.Text_Chapter \"Veteran\"", HostRun.Show());
            HostRun.Run("tap UI036/HaveTog");
            HostRun.Run("tap UI036/Buttons/EquipTitleBtnHandler");
            HostRun.Shows("UI036/mTitleNameText \"Veteran\"");
            Assert.Contains("game: <- 4-118 (2 bytes): 02 00", HostRun.Printed);
            // The worn title chosen again is taken off.
            HostRun.Run("tap UI036/Buttons/EquipTitleBtnHandler");
            HostRun.Until(() => HostRun.Printed.Contains("game: <- 4-118 (2 bytes): 00 00"), 20);
            HostRun.Run("tap UI036/Buttons/CloseUI");
        }

        [Fact]
        public void TheFamePanelShowsNoFameItemAndItsHandInSendsNothing()
        {
            HostRun.Run("tap UI002/Buttons/OpenSeekWrriorUI");
            HostRun.Run("tap UI073/btnTownFamous");
            // The area's fame (3-41) and its fame item (6331) held: none; the hand-in sends nothing.
            HostRun.Shows("UI073/lblFamousRate \"0/100\"");
            Assert.Contains("UI073/lblFamousItemName \"Eastgate fame scroll\"", HostRun.Show());
            Assert.Contains("UI073/lblFamousItemNum \"0\"", HostRun.Show());
            Assert.Contains("game: <- 3-41", HostRun.Printed);
            HostRun.Run("tap UI073/btnFamousPay");
            HostRun.Frames(1);
            Assert.DoesNotContain("game: <- 3-3 (", HostRun.Printed);
            HostRun.Run("tap UI073/btnBack");
        }

        [Fact]
        public void UI013AsksTheTrainingSlotsAndTheirTimersAndShowsTheTrainingButton()
        {
            HostRun.Run("tap UI002/Buttons/OpenFormationUI");
            // Both slots answered (41-52: no warrior training), the timers 5 and 6 are asked.
            HostRun.Until(() => HostRun.Printed.Contains("game: <- 3-43 (3 bytes): 02 05 06"), 20);
            Assert.Contains("game: <- 41-52 (2 bytes): 02 02", HostRun.Printed);
            HostRun.Shows("UI013/mFormaUpBtnText \"Formation training\"");
            HostRun.Run("tap UI013/Buttons/CloseUI");
        }
    }
}
