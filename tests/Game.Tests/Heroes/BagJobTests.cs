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

        /// <summary>The tap sends that request (as the server prints it) and its answer shows that text.</summary>
        private static void Answered(string path, string shown, string request)
        {
            HostRun.Run("tap " + path);
            HostRun.Until(() => HostRun.Show().Contains(shown), 20);
            Assert.Contains("game: <- " + request, HostRun.Printed);
        }

        /// <summary>
        /// The bag's chosen sword's equip button: UI015's weapon slot opens the bag's wear mode, the
        /// entry tapped there (or the first) shows that text, its button and UI015's close send 40-3
        /// for warrior 0's slot 0 with that bag slot, and the answer (the count-th) comes.
        /// </summary>
        private static void WearFromWeaponSlot(string entry, string shown, string slot, int count)
        {
            HostRun.Run("tap UI071/mMainInfo.LeftBtn");
            HostRun.Run("tap UI015/EquipPage/S01");
            if (entry != null)
            {
                HostRun.Run("tap " + entry);
            }
            Assert.Contains(shown, HostRun.Show());
            HostRun.Run("tap UI071/mMainInfo.LeftBtn");
            HostRun.Run("tap UI015/Buttons/CloseUI");
            HostRun.Until(() => HostRun.Printed.Split("game: -> 40-3").Length > count, 20);
            Assert.Contains("game: <- 40-3 (5 bytes): 01 00 00 " + slot, HostRun.Printed);
        }

        [Fact]
        public void PortableStoreSellsFromTheBagAndRefusesTheWalkWithTooLittleMoney()
        {
            // No token: the store opens for gold (3-31), and the server opens it (3-35, typed).
            HostRun.Run("tap UI002/Buttons/OpenBagUI");
            HostRun.Run("tap UI071/Buttons/SellBtn");
            HostRun.Run("tap UI001/InquiryShop/btnInquiryCancel");
            HostRun.Until(() => HostRun.Show().Contains("UI001/m_txtInquiryShopInfo \"You have no token."), 20);
            HostRun.Run("tap UI001/InquiryShop/btnInquiryConfirm");
            HostRun.Until(() => HostRun.Printed.Contains("game: <- 3-31"), 20);
            HostRun.Push("3-35 byte:1");
            // Its sell page lists the bag's goods with a price: item 11, five of them.
            HostRun.Run("tap UI080/SecondaryPage/B02");
            HostRun.Until(() => HostRun.Show().Contains("UI071/mScrollSys/List/0/mItem_0.Num \"5\""), 20);
            HostRun.Run("tap UI071/mScrollSys/List/0/mItem_0.Button");
            HostRun.Run("tap UI001/CheckValue/btnCheckValueAdd");
            HostRun.Run("tap UI001/CheckValue/btnCheckValueAdd");
            HostRun.Run("tap UI001/CheckValue/btnCheckValueConfirm");
            Assert.Contains("UI080/mMid04.CoinGroup_0.ValueText \"20 money\"", HostRun.Show());

            // Two of item 11 (slot 1): the answer leaves three and 1020 money.
            Answered("UI080/mMid04.BtnGroup_4.Btn", "UI005/MessageText \"Sold for 20 money\"", "3-4 (6 bytes): 01 01 00 0b 00 02");
            Assert.Contains("UI071/mScrollSys/List/0/mItem_0.Num \"3\"", HostRun.Show());
            Assert.Contains("UI080/mTopType01.Info_1.Value \"1020\"", HostRun.Show());
            HostRun.Run("tap UI080/Buttons/CloseUI");

            // The walk to the store (portal 10005, 3-30's id 136) costs 2000 money.
            HostRun.Run("tap UI002/Buttons/OpenBagUI");
            HostRun.Run("tap UI071/Buttons/SellBtn");
            HostRun.Until(() => HostRun.Printed.Contains("game: -> 3-30"), 20);
            Assert.Contains("game: <- 3-30 (4 bytes): 01 88 15 27", HostRun.Printed);
            Refused("UI001/InquiryShop/btnInquiryConfirm", "UI001/m_txtInquiryInfo \"You have too little money. Turn gold into money?\"", "3-31 (3 bytes): 88");
            // Closing the box leaves UI002 (the bag closed with the store's way back).
            HostRun.Run("tap UI001/Inquiry/btnInquiryClose");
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

            Answered("UI149/mMind.mCell_1.mBtnLeft", "UI005/MessageText \"The Fire fox has hatched!\"", "59-1 (2 bytes): 01 01");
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
            // The first fox (evolution 2) needs 20 of item 11, the bag holds 5 (3 after a sale): the
            // button is grey.
            Refused("UI150/mRightRankUp.mBtnRankUp", "</color>/20\"", "58-1");

            HostRun.Run("tap UI150/mScroll/List/1/mItem.mPetIcon.mBtnIcon");
            Assert.Contains("</color>/2\"", HostRun.Show());
            // Rank up (0), the pet in slot 2, reinforce row 111.
            Answered("UI150/mRightRankUp.mBtnRankUp", "UI150/mSussesShow.mSelf", "58-1 (5 bytes): 00 02 00 6f 00");
            HostRun.Run("tap UI150/mSussesShow.mBtnClose");
            HostRun.Run("tap UI150/mTop.mBtnGoBack");
            HostRun.Run("tap UI021/Buttons/Last_UI");
        }

        [Fact]
        public void GrowScreenRefusesTheTopLevelSwordAndGrowsTheOther()
        {
            // The bag's bronze sword (slot 3, +0): its grow button opens UI032 with both swords.
            HostRun.Run("tap UI002/Buttons/OpenBagUI");
            HostRun.Until(() => HostRun.Show().Contains("UI071/mScrollSys/List/1/mItem_0.StrengthenLv \"+10\""), 20);
            HostRun.Run("tap UI071/mScrollSys/List/1/mItem_1.Button");
            HostRun.Run("tap UI071/mMainInfo.RightBtn");
            HostRun.Run("tap UI071/mEquipGrowGroup.mBtn");
            HostRun.Until(() => HostRun.Show().Contains("UI032/mItemScrollSys/List/1/mGrowItemUnit.GrowLv \"+10\""), 20);
            Assert.Contains("UI032/mSelectName \"Bronze sword\"", HostRun.Show());

            // The iron sword (+10) is at the grow table's top: the code's message, no 6-20.
            HostRun.Run("tap UI032/mItemScrollSys/List/1/mGrowItemUnit.Btn");
            Refused("UI032/mRightBtn", "UI005/MessageText \"This item has reached its top grow level.\"", "6-20");

            // The bronze sword grows (6-20: slot 3, no ticket): the answer shows it at +1.
            HostRun.Run("tap UI032/mItemScrollSys/List/0/mGrowItemUnit.Btn");
            Answered("UI032/mRightBtn", "UI032/mSelectGrowLv \"+1\"", "6-20 (5 bytes): 03 00 00 00 00");
            HostRun.Run("tap UI032/mCloseBtn");
        }

        [Fact]
        public void DetailRefusesASwordOfNoSetShowsTheOtherAndItsWeaponSlotWearsIt()
        {
            HostRun.Run("tap UI002/Buttons/OpenBagUI");
            HostRun.Until(() => HostRun.Show().Contains("UI071/mScrollSys/List/1/mItem_0.StrengthenLv \"+10\""), 20);
            // The iron sword belongs to no equipment set: DetailInfoSys's message, no UI072.
            HostRun.Run("tap UI071/mScrollSys/List/1/mItem_0.Button");
            Refused("UI071/mMainInfo.DetailedBtn", "UI005/MessageText \"This item has no details.\"", "40-");
            Assert.DoesNotContain("UI072/", HostRun.Show());

            // The bronze sword's detail (UI072) names its set.
            HostRun.Run("tap UI071/mScrollSys/List/1/mItem_1.Button");
            HostRun.Run("tap UI071/mMainInfo.DetailedBtn");
            HostRun.Until(() => HostRun.Show().Contains("UI072/mSetName \"Bronze set\""), 20);
            Assert.Contains("UI072/mName \"Bronze sword\"", HostRun.Show());
            HostRun.Run("tap UI072/mCloseBtn");

            // Its equip button: UI015, whose weapon slot opens the bag's wear mode; the sword worn, the
            // close sends it (40-3: warrior 0, slot 0, bag slot 3) and the bag marks it worn.
            WearFromWeaponSlot("UI071/mScrollSys/List/0/mItem_1.Button", "UI071/mMainInfo.Name \"Bronze sword\"", "03 00", 1);
            HostRun.Run("tap UI002/Buttons/OpenBagUI");
            HostRun.Run("tap UI071/mScrollSys/List/1/mItem_2.Button");
            Assert.Contains("UI071/mMainInfo.Name \"Bronze sword\"", HostRun.Show());
            Assert.Contains("UI071/mScrollSys/List/1/mItem_2.Wearing", HostRun.Show());

            // Taken off again (the slot empty: ffff), as the other tests find the bag.
            WearFromWeaponSlot(null, "UI071/mMainInfo.LeftBtnText \"Take off\"", "ff ff", 2);
        }
    }
}
