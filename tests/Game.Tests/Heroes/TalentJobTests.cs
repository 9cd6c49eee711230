using System.IO;
using System.Linq;
using Game.Tests.ScreenPrefabs;
using Xunit;

namespace Game.Tests.Heroes
{
    /// <summary>
    /// The talent part's jobs (UI033's talents, UI014's name change, UI073's fame hand-in) after the
    /// with-role login, as the end of Host/examples/heroes.txt taps them (HostRun): each test starts
    /// on UI002 and closes what it opened.
    /// </summary>
    [Collection("EngineLoop")]
    public class TalentJobTests : IClassFixture<HostRunFixture>
    {
        public TalentJobTests()
        {
            HostRun.Boot();
            HostRun.Mark();
        }

        /// <summary>
        /// with-role.txt's 1-71 answer as the server sends it after a class change to the spearman:
        /// the main warrior Warrior_C 3 (job 1).
        /// </summary>
        private static string ReLogin()
        {
            return HostRun.Role().Replace("hex:010000010c00", "hex:030000010c00");
        }

        [Fact]
        public void TalentsOpenForTheNewClassAndALevelIsLearntUntilThePointsRunOut()
        {
            HostRun.Run("tap UI002/Buttons/OpenPlayerInfoUI");
            HostRun.Run("tap UI014/Buttons/GoClassUI");
            HostRun.Run("tap UI132/Buttons/OnClick_Class_0");
            HostRun.Run("tap UI132/Buttons/OnClick_ChangeClass");
            HostRun.Run("tap UI001/Inquiry/btnInquiryConfirm");
            HostRun.Sent("4-135 (1 bytes): 01");
            HostRun.Run("tap UI132/Buttons/OnClick_CloseUI");
            // The server logs the player in again as the spearman (job 1).
            HostRun.Push(ReLogin());
            HostRun.Frames(3);

            HostRun.Run("tap UI002/Buttons/OpenTrainPage");
            HostRun.Shows("UI021/mScrollSys/List/6/mTrainUnit.mName \"Talents\"");
            HostRun.Run("tap UI021/mScrollSys/List/6/mTrainUnit.mBtn");
            // 4-60's answer: two points; the class's first page, its first talent chosen.
            HostRun.Shows("UI033/JobPoint \"2\"");
            string shown = HostRun.Show();
            Assert.Contains("UI033/SkillName \"Iron grip\"", shown);
            Assert.Contains("UI033/mScrollSys/List/0/mItem_1.Num \"0/10\"", shown);
            Assert.Contains("UI033/NeedCoin \"100\"", shown);

            HostRun.Run("tap UI033/UpdateGroup/Learn");
            HostRun.Shows("UI033/SkillLv \"1/10\"");
            Assert.Contains("game: <- 4-36 (2 bytes): 5c 26", HostRun.Printed);
            Assert.Contains("UI033/JobPoint \"0\"", HostRun.Show());
            // Level 2 costs three points: the game's box, and no request.
            HostRun.Mark();
            HostRun.Run("tap UI033/UpdateGroup/Learn");
            HostRun.Shows("UI001/m_txtInquiryTitle \"Too few talent points\"");
            Assert.DoesNotContain("game: <- 4-36", HostRun.Printed);
            HostRun.Run("tap UI001/Inquiry/btnInquiryCancel");
            HostRun.Run("tap UI033/Buttons/close_UI");
        }

        [Fact]
        public void TheNameChangeRefusesAnEmptyNameAndTheAnswerShowsTheInfoPageAgain()
        {
            HostRun.Run("tap UI002/Buttons/OpenPlayerInfoUI");
            HostRun.Run("tap UI014/Buttons/GoChangeName");
            // Id 81's price, held from an earlier 3-30 answer: 50 of the 100 fake gold held.
            HostRun.Shows("UI014/mShowText \"The change costs 50 gold. You hold 100.\"");
            // No name typed: GText.CheckPlayCreatName's message, and nothing sent.
            HostRun.Run("tap UI014/Buttons/KeyInPageYes");
            HostRun.Shows("UI005/MessageText \"A name holds letters and numbers only.\"");
            Assert.DoesNotContain("game: <- 3-31", HostRun.Printed);

            HostRun.Run("type UI014/mInput1 子龍");
            HostRun.Run("tap UI014/Buttons/KeyInPageYes");
            HostRun.Sent("3-31 (11 bytes): 51 00 00 06 00 e5 ad 90 e9 be 8d");
            // The answer (id 81) reaches UI014.ChangeNameResult: the key-in page closes.
            HostRun.Until(() => !HostRun.Show().Contains("UI014/mKeyInPage"), 20);
            Assert.Contains("UI014/mInfoPage", HostRun.Show());
            Assert.DoesNotContain("UI086", HostRun.Show());
            HostRun.Run("tap UI014/Buttons/CloseUI");
            Assert.DoesNotContain("UI014/", HostRun.Show());
        }

        [Fact]
        public void TheFameItemGainedIsHandedInAndItsPrizesShow()
        {
            // The server puts the area's fame item (6331) into bag slot 19 (3-4's bag slots).
            HostRun.Push("3-4 byte:1 dword:1000 byte:1 word:19 hex:bb18010000000000000000000000000000000000ff0072000000000000000000000000000000000000000000000000000000");
            HostRun.Frames(1);
            HostRun.Run("tap UI002/Buttons/OpenSeekWrriorUI");
            HostRun.Run("tap UI073/btnTownFamous");
            HostRun.Shows("UI073/lblFamousItemNum \"1\"");
            HostRun.Run("tap UI073/btnFamousPay");
            // One held: handed in at once (item 6331, one); the answer's prizes on UI006 (the
            // fame, item 17, is told apart).
            HostRun.Shows("UI006/Rewards/List/0/mReward_1.Name \"Card of Huang\"");
            Assert.Contains("UI006/Rewards/List/0/mReward_0.Name \"Plum wine\"", HostRun.Show());
            Assert.Contains("game: <- 3-3 (4 bytes): bb 18 01 00", HostRun.Printed);
            // UI006's close goes back to UI073, whose back button leaves UI002.
            HostRun.Run("tap UI006/mCloseBtn");
            HostRun.Shows("UI073/btnBack");
            HostRun.Run("tap UI073/btnBack");
            Assert.DoesNotContain("UI073/", HostRun.Show());
        }
    }
}
