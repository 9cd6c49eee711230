using Game.Tests.ScreenPrefabs;
using Xunit;

namespace Game.Tests.Heroes
{
    /// <summary>
    /// The bag and pet jobs after the with-role login, tapped from UI002 as Host/examples/bag.txt
    /// taps them (HostRun): each test starts on UI002 and closes what it opened.
    /// </summary>
    [Collection("EngineLoop")]
    public class BagJobTests : IClassFixture<HostRunFixture>
    {
        public BagJobTests()
        {
            HostRun.Boot();
            HostRun.Mark();
        }

        /// <summary>UI002's pet page (UI021) and its entry at that row.</summary>
        private static void OpenPetPage(int row)
        {
            HostRun.Run("tap UI002/Buttons/OpenPetInfo");
            HostRun.Until(() => HostRun.Show().Contains("UI021/mScrollSys/List/2/mTrainUnit.mName \"Rank up\""), 20);
            HostRun.Run("tap UI021/mScrollSys/List/" + row + "/mTrainUnit.mBtn");
        }

        [Fact]
        public void IncubatorRefusesAnEmptyCellWithoutEggsAndHatchesTheReadyEgg()
        {
            OpenPetPage(1);
            // The login's eggs: incubator 0 hatching till 2100, 1 ready, 2 empty (three open: 3-40).
            HostRun.Until(() => HostRun.Show().Contains("UI149/mMind.mCell_1.mTxtTag \"Ready\""), 20);
            Assert.Contains("UI149/mMind.mCell_0.mTxtTag \"Hatching\"", HostRun.Show());

            // The bag holds no egg for the empty incubator.
            HostRun.Run("tap UI149/mMind.mCell_2.mBtnOpenBag");
            HostRun.Frames(1);
            Assert.Contains("UI005/MessageText \"You have no pet egg.\"", HostRun.Show());
            Assert.DoesNotContain("game: <- 40-", HostRun.Printed);

            HostRun.Run("tap UI149/mMind.mCell_1.mBtnLeft");
            HostRun.Until(() => HostRun.Show().Contains("UI005/MessageText \"The Fire fox has hatched!\""), 20);
            Assert.Contains("game: <- 59-1 (2 bytes): 01 01", HostRun.Printed);
            Assert.Contains("UI149/mMind.mCell_1.mTxtTitle \"Empty\"", HostRun.Show());
            HostRun.Run("tap UI149/mTop.mBtnBack");
            HostRun.Run("tap UI021/Buttons/Last_UI");
        }

        [Fact]
        public void PetRankUpWaitsForItsMaterialAndSendsTheRankUp()
        {
            OpenPetPage(2);
            HostRun.Until(() => HostRun.Show().Contains("UI150/mScroll/List/1/mItem.mPetIcon.mBtnIcon"), 20);
            // The first fox (evolution 2) needs 20 of item 11, the bag holds 5: the button is grey.
            Assert.Contains("5</color>/20\"", HostRun.Show());
            HostRun.Run("tap UI150/mRightRankUp.mBtnRankUp");
            HostRun.Frames(1);
            Assert.DoesNotContain("game: <- 58-1", HostRun.Printed);

            HostRun.Run("tap UI150/mScroll/List/1/mItem.mPetIcon.mBtnIcon");
            Assert.Contains("5</color>/2\"", HostRun.Show());
            HostRun.Run("tap UI150/mRightRankUp.mBtnRankUp");
            HostRun.Until(() => HostRun.Show().Contains("UI150/mSussesShow.mSelf"), 20);
            // Rank up (0), the pet in slot 2, reinforce row 111.
            Assert.Contains("game: <- 58-1 (5 bytes): 00 02 00 6f 00", HostRun.Printed);
            HostRun.Run("tap UI150/mSussesShow.mBtnClose");
            HostRun.Run("tap UI150/mTop.mBtnGoBack");
            HostRun.Run("tap UI021/Buttons/Last_UI");
        }
    }
}
