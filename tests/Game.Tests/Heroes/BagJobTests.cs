using System.Collections.Generic;
using System.Linq;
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
        /// The bag (UI071, open) entry of that name chosen, whichever place the bag's order gives it
        /// (a chest used or a sword worn by an earlier test moves the rest): its path.
        /// </summary>
        private static string Choose(string name)
        {
            HostRun.Until(() => HostRun.Show().Contains("UI071/mScrollSys/List/0/mItem_0.Button"), 20);
            for (int i = 0; i < 16; i++)
            {
                string entry = "UI071/mScrollSys/List/" + (i / 4) + "/mItem_" + (i % 4);
                HostRun.Run("tap " + entry + ".Button");
                if (HostRun.Show().Contains("UI071/mMainInfo.Name \"" + name + "\""))
                {
                    return entry;
                }
            }
            throw new Xunit.Sdk.XunitException(name + " is not in the bag");
        }

        /// <summary>The bag's (UI071, open) entries of that name (each tapped in turn).</summary>
        private static List<string> Named(string name)
        {
            Choose(name);
            var named = new List<string>();
            for (int i = 0; i < 16; i++)
            {
                string entry = "UI071/mScrollSys/List/" + (i / 4) + "/mItem_" + i % 4;
                HostRun.Run("tap " + entry + ".Button");
                if (HostRun.Show().Contains("UI071/mMainInfo.Name \"" + name + "\""))
                {
                    named.Add(entry);
                }
            }
            return named;
        }

        /// <summary>
        /// The bag's chosen sword's equip button: UI015's weapon slot opens the bag's wear mode, the
        /// entry of that name chosen there (or the first) shows that text, its button and UI015's
        /// close send 40-3 for warrior 0's slot 0 with that bag slot, and the answer (the count-th) comes.
        /// </summary>
        private static void WearFromWeaponSlot(string name, string shown, string slot, int count)
        {
            HostRun.Run("tap UI071/mMainInfo.LeftBtn");
            HostRun.Run("tap UI015/EquipPage/S01");
            if (name != null)
            {
                Choose(name);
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
            // The bag's bronze sword (slot 3, +0): its grow button opens UI032 with the swords (the
            // three bronze ones first, the iron one after them).
            HostRun.Run("tap UI002/Buttons/OpenBagUI");
            Choose("Bronze sword");
            HostRun.Run("tap UI071/mMainInfo.RightBtn");
            HostRun.Run("tap UI071/mEquipGrowGroup.mBtn");
            HostRun.Until(() => HostRun.Show().Contains("UI032/mItemScrollSys/List/3/mGrowItemUnit.GrowLv \"+10\""), 20);
            Assert.Contains("UI032/mSelectName \"Bronze sword\"", HostRun.Show());

            // The iron sword (+10) is at the grow table's top: the code's message, no 6-20.
            HostRun.Run("tap UI032/mItemScrollSys/List/3/mGrowItemUnit.Btn");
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
            // The iron sword belongs to no equipment set: DetailInfoSys's message, no UI072.
            string iron = Choose("Iron sword");
            // Not worn: its cell shows no "In use".
            Assert.DoesNotContain(HostRun.Show().Split('\n'), line => line.StartsWith(iron + ".") && line.EndsWith("\"In use\""));
            Refused("UI071/mMainInfo.DetailedBtn", "UI005/MessageText \"This item has no details.\"", "40-");
            Assert.DoesNotContain("UI072/", HostRun.Show());

            // The bronze sword's detail (UI072) names its set.
            Choose("Bronze sword");
            HostRun.Run("tap UI071/mMainInfo.DetailedBtn");
            HostRun.Until(() => HostRun.Show().Contains("UI072/mSetName \"Bronze set\""), 20);
            Assert.Contains("UI072/mName \"Bronze sword\"", HostRun.Show());
            HostRun.Run("tap UI072/mCloseBtn");

            // Its equip button: UI015, whose weapon slot opens the bag's wear mode; the sword worn, the
            // close sends it (40-3: warrior 0, slot 0, bag slot 3) and the bag marks it worn.
            WearFromWeaponSlot("Bronze sword", "UI071/mMainInfo.LeftBtnText \"Equip\"", "03 00", 1);
            HostRun.Run("tap UI002/Buttons/OpenBagUI");
            List<string> bronze = Named("Bronze sword");
            string shown = HostRun.Show();
            Assert.Contains(bronze, entry => shown.Contains(entry + ".Wearing"));

            // Taken off again (the slot empty: ffff), as the other tests find the bag.
            WearFromWeaponSlot(null, "UI071/mMainInfo.LeftBtnText \"Take off\"", "ff ff", 2);
        }

        [Fact]
        public void ANeverWornSwordIsSentAsUsedWithItsFirstWearing()
        {
            // The login's iron sword was never worn (UseIdx 254): UI015's weapon slot, the bag's wear
            // mode, the sword worn; the close sends 40-3 (bag slot 4) and 40-4 (one, bag slot 4), whose
            // answer comes, and the bag marks it worn.
            HostRun.Run("tap UI002/Buttons/OpenPlayerInfoUI");
            HostRun.Run("tap UI014/Buttons/GoRoleInfoUI");
            HostRun.Run("tap UI015/EquipPage/S01");
            Choose("Iron sword");
            HostRun.Run("tap UI071/mMainInfo.LeftBtn");
            HostRun.Run("tap UI015/Buttons/CloseUI");
            HostRun.Until(() => HostRun.Printed.Contains("game: -> 40-4"), 20);
            Assert.Contains("game: <- 40-3 (5 bytes): 01 00 00 04 00", HostRun.Printed);
            Assert.Contains("game: <- 40-4 (3 bytes): 01 04 00", HostRun.Printed);
            HostRun.Run("tap UI002/Buttons/OpenBagUI");
            Assert.Contains(Choose("Iron sword") + ".Wearing", HostRun.Show());
            HostRun.Run("tap UI071/Buttons/CloseUI");

            // Taken off: 40-3 with the slot emptied, the used sword not sent again.
            HostRun.Run("tap UI002/Buttons/OpenPlayerInfoUI");
            HostRun.Run("tap UI014/Buttons/GoRoleInfoUI");
            HostRun.Run("tap UI015/EquipPage/S01");
            HostRun.Until(() => HostRun.Show().Contains("UI071/mMainInfo.LeftBtnText \"Take off\""), 20);
            Assert.Contains("UI071/mMainInfo.Name \"Iron sword\"", HostRun.Show());
            HostRun.Run("tap UI071/mMainInfo.LeftBtn");
            HostRun.Run("tap UI015/Buttons/CloseUI");
            HostRun.Until(() => HostRun.Printed.Split("game: -> 40-3").Length > 2, 20);
            Assert.Contains("game: <- 40-3 (5 bytes): 01 00 00 ff ff", HostRun.Printed);
            Assert.Single(HostRun.Printed.Split('\n'), line => line.Contains("game: <- 40-4"));

            // The server gives it back as the login does (a bag slot change as 3-4's, typed).
            HostRun.Push("3-4 byte:1 dword:" + Singleton<GPlayerData>.Inst.Money + " byte:1 word:4 hex:fa25010000000000000000000000000000000000fe0a6c000000000000000000000000000000000000000000000000000000");
            HostRun.Until(() => Singleton<GPlayerData>.Inst.GetBagItem(4).UseIdx == 254, 20);
        }

        [Fact]
        public void EvolutionWaitsForLevel35AndTakesAnotherBronzeSwordAsItsMaterial()
        {
            // The bronze sword's grow group, its evolution (function 46, open with the login): at
            // level 12 the code's level message and no UI145.
            HostRun.Run("tap UI002/Buttons/OpenBagUI");
            Choose("Bronze sword");
            HostRun.Run("tap UI071/mMainInfo.RightBtn");
            Refused("UI071/mEquipEvolutionGroup.mBtn", "UI005/MessageText \"This opens at level 35.\"", "3-31");
            Assert.DoesNotContain("UI145", HostRun.Show());

            // The server gives the player level 35 (85-1, typed): UI145 opens on the sword's evolution
            // page; its material button opens the bag's evolution mode with the other two bronze
            // swords, one is taken (OK) and UI145 names it (the code sends nothing: no evolution request).
            HostRun.Push("85-1 word:0 word:35 dword:0");
            HostRun.Until(() => Singleton<GPlayerData>.Inst.Lv == 35, 20);
            HostRun.Run("tap UI071/mEquipEvolutionGroup.mBtn");
            HostRun.Until(() => HostRun.Show().Contains("UI145/mName \"Bronze sword\""), 20);
            Assert.Contains("UI145/mMaterialName \"\"", HostRun.Show());
            HostRun.Run("tap UI145/mMaterialBtn");
            HostRun.Until(() => HostRun.Show().Contains("UI071/mScrollSys/List/0/mItem_1.Button"), 20);
            HostRun.Run("tap UI071/mScrollSys/List/0/mItem_1.Button");
            Assert.Contains("UI071/mMainInfo.Name \"Bronze sword\"", HostRun.Show());
            HostRun.Run("tap UI071/mMainInfo.LeftBtn");
            HostRun.Until(() => HostRun.Show().Contains("UI145/mMaterialName \"Bronze sword\""), 20);
            HostRun.Push("85-1 word:0 word:12 dword:0");
            HostRun.Until(() => Singleton<GPlayerData>.Inst.Lv == 12, 20);
            HostRun.Run("tap UI145/mCloseBtn");
            HostRun.Run("tap UI071/Buttons/CloseUI");
        }

        [Fact]
        public void MeltingRefusesAnEmptyChoiceAndMeltsAWarriorAndTheCap()
        {
            // UI002's melting screen (UI018): its warrior page's Melt with no warrior chosen shows the
            // code's message, no 4-2; the partner chosen, the box's OK sends 4-2 (no starlight, one,
            // warrior slot 1) and the answer reloads the page (its preview back to 0).
            HostRun.Run("tap UI002/Buttons/OpenMelting");
            HostRun.Run("tap UI018/MainPage/B01");
            Refused("UI018/mRightBtn", "UI005/MessageText \"Choose the warriors to melt first.\"", "4-2 ");
            HostRun.Run("tap UI018/mLeftDrag/List/0/mItem.ToggleBtn");
            Assert.Contains("UI018/mValueText_0 \"350\"", HostRun.Show());
            HostRun.Run("tap UI018/mRightBtn");
            Assert.Contains("UI001/m_txtInquiryInfo \"Crystal x350", HostRun.Show());
            Answered("UI001/Inquiry/btnInquiryConfirm", "UI018/mValueText_0 \"0\"", "4-2 (3 bytes): 00 01 01");

            // Its equipment page: the swords and the cap.
            HostRun.Run("tap UI018/MainPage/B02");
            HostRun.Until(() => HostRun.Show().Contains("mItem.Name \"Leather cap\""), 20);
            string cap = "UI018/mLeftDrag/List/" + Enumerable.Range(0, 6).First(i => HostRun.Show().Contains("UI018/mLeftDrag/List/" + i + "/mItem.Name \"Leather cap\"")) + "/mItem.ToggleBtn";
            Refused("UI018/mRightBtn", "UI005/MessageText \"Choose what to melt first.\"", "3-16");

            // The cap chosen (60 soul stones), its melt sends 3-16 (one: bag slot 12, item 9723); the
            // answer's returns show and the page's list no longer holds it.
            HostRun.Run("tap " + cap);
            Assert.Contains("UI018/mValueText_1 \"60\"", HostRun.Show());
            Answered("UI018/mRightBtn", "UI005/MessageText \"Melted: 0 grow value and 60 soul stones.\"", "3-16 (5 bytes): 01 0c 00 fb 25");
            Assert.DoesNotContain("Leather cap", HostRun.Show());
            HostRun.Run("tap UI018/mCloseBtn");

            // The server puts the cap back (a bag slot change as 3-4's, typed; the money kept), as
            // the other tests count the bag.
            HostRun.Push("3-4 byte:1 dword:" + Singleton<GPlayerData>.Inst.Money + " byte:1 word:12 hex:fb25010000000000000000000000000000000000ff006e000000000000000000000000000000000000000000000000000000");
            HostRun.Until(() => Singleton<GPlayerData>.Inst.GetBagItem(12).ID == 9723, 20);
        }

        [Fact]
        public void CompoundRefusesFourSwordsAndSendsTheThreeChosenInTheBag()
        {
            // UI091's iron sword recipes (after the events part's three): from four bronze swords
            // (the bag holds three) the code's message and no 3-26.
            HostRun.Run("tap UI002/Buttons/OpenCompound");
            HostRun.Until(() => HostRun.Show().Contains("UI091/mScrollSys/List/1/mItem_1.mItem.Name \"Iron sword\""), 20);
            HostRun.Run("tap UI091/mScrollSys/List/1/mItem_1.mItem.Button");
            Refused("UI091/Buttons/SendCompound", "UI005/MessageText \"You have too few materials for this.\"", "3-26");

            // From three, one a place: each place's bronze sword chosen in the bag's compound mode
            // (BagCompound: a sword of its own where the bag lists one), the box's OK sends 3-26
            // (UI 91, recipe 9721, one, three places of item 9721 with their bag slots).
            HostRun.Run("tap UI091/mScrollSys/List/1/mItem_0.mItem.Button");
            HostRun.Run("tap UI091/Buttons/CompoundProcess");
            for (int place = 1; place <= 3; place++)
            {
                HostRun.Run("tap UI091/mCopoundInfo.mItemIcon_" + place + ".Button");
                HostRun.Until(() => HostRun.Show().Contains("UI071/mMainInfo.LeftBtnText \"OK\""), 20);
                string entry = "UI071/mScrollSys/List/0/mItem_" + (place - 1);
                HostRun.Run("tap " + (HostRun.Show().Contains(entry + ".Icon") ? entry : "UI071/mScrollSys/List/0/mItem_0") + ".Button");
                Assert.Contains("UI071/mMainInfo.Name \"Bronze sword\"", HostRun.Show());
                HostRun.Run("tap UI071/mMainInfo.LeftBtn");
            }
            HostRun.Run("tap UI091/Buttons/SendCompound");
            Assert.Contains("UI001/m_txtInquiryInfo \"The equipment chosen is used up. Compound it?\"", HostRun.Show());
            HostRun.Run("tap UI001/Inquiry/btnInquiryConfirm");
            HostRun.Until(() => HostRun.Printed.Contains("game: -> 3-26"), 20);
            Assert.Contains("game: <- 3-26 (20 bytes): 5b f9 25 01 03 00 f9 25", HostRun.Printed);
            HostRun.Run("tap UI091/Buttons/CloseUI");
        }
    }
}
