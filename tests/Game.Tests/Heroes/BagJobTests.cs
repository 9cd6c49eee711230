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

        /// <summary>The tap shows that text (the game's message) and sends no such request.</summary>
        private static void Refused(string path, string shown, string request)
        {
            HostRun.Run("tap " + path);
            HostRun.Frames(1);
            Assert.Contains(shown, HostRun.Show());
            Assert.DoesNotContain("game: <- " + request, HostRun.Printed);
        }

        [Fact]
        public void SellButtonAsksTheWalkToThePortableStoreAndRefusesItWithTooLittleMoney()
        {
            HostRun.Run("tap UI002/Buttons/OpenBagUI");
            HostRun.Run("tap UI071/Buttons/SellBtn");
            HostRun.Until(() => HostRun.Show().Contains("UI001/m_txtInquiryShopNeedValue_0 \"2000\""), 20);
            // The price of the portable store's portal 10005 (3-30, id 136): 2000 money of the player's 1000.
            Assert.Contains("game: <- 3-30 (4 bytes): 01 88 15 27", HostRun.Printed);
            Assert.Contains("UI001/m_txtInquiryShopTitle \"Portable store\"", HostRun.Show());

            Refused("UI001/InquiryShop/btnInquiryConfirm", "UI001/m_txtInquiryInfo \"You have too little money. Turn gold into money?\"", "3-31");
            HostRun.Run("tap UI001/Inquiry/btnInquiryClose");
            HostRun.Run("tap UI071/Buttons/CloseUI");
        }

        [Fact]
        public void IncubatorRefusesAnEmptyCellWithoutEggsAndHatchesTheReadyEgg()
        {
            OpenPetPage(1);
            // The login's eggs: incubator 0 hatching till 2100, 1 ready, 2 empty (three open: 3-40).
            HostRun.Until(() => HostRun.Show().Contains("UI149/Cell1/Tag/Text \"Ready\""), 20);
            Assert.Contains("UI149/Cell0/Tag/Text \"Hatching\"", HostRun.Show());

            // The bag holds no egg for the empty incubator.
            Refused("UI149/mMind.mCell_2.mBtnOpenBag", "UI005/MessageText \"You have no pet egg.\"", "40-");

            HostRun.Run("tap UI149/mMind.mCell_1.mBtnLeft");
            HostRun.Until(() => HostRun.Show().Contains("UI005/MessageText \"The Fire fox has hatched!\""), 20);
            Assert.Contains("game: <- 59-1 (2 bytes): 01 01", HostRun.Printed);
            Assert.Contains("UI149/mMind.mCell_1.mTxtTitle \"Empty\"", HostRun.Show());
            Assert.DoesNotContain("UI149/Cell1/Tag", HostRun.Show());
            HostRun.Run("tap UI149/mTop.mBtnBack");
            HostRun.Run("tap UI021/Buttons/Last_UI");
        }

        [Fact]
        public void PetRankUpWaitsForItsMaterialAndSendsTheRankUp()
        {
            OpenPetPage(2);
            HostRun.Until(() => HostRun.Show().Contains("UI150/mScroll/List/1/mItem.mPetIcon.mBtnIcon"), 20);
            // The first fox (evolution 2) needs 20 of item 11, the bag holds 5: the button is grey.
            Refused("UI150/mRightRankUp.mBtnRankUp", "5</color>/20\"", "58-1");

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
