using Game.Tests.ScreenPrefabs;
using Xunit;

namespace Game.Tests.Pets
{
    /// <summary>
    /// The pet jobs after the with-role login, tapped from UI002 as Host/examples/pets.txt taps them
    /// (HostRun): each test starts on UI002's pet page (UI021) and goes back to UI002.
    /// </summary>
    [Collection("EngineLoop")]
    public class PetJobTests : IClassFixture<HostRunFixture>
    {
        public PetJobTests()
        {
            HostRun.Boot();
            HostRun.Mark();
        }

        /// <summary>UI002's pet page (UI021) and its entry at that row (0 pets, 1 incubator, 3 evolution).</summary>
        private static void OpenPetPage(int row, string shown)
        {
            HostRun.Run("tap UI002/Buttons/OpenPetInfo");
            HostRun.Shows("UI021/mScrollSys/List/3/mTrainUnit.mName \"Evolution\"");
            HostRun.Run("tap UI021/mScrollSys/List/" + row + "/mTrainUnit.mBtn");
            HostRun.Shows(shown);
        }

        /// <summary>UI148's pet at that place of its list chosen.</summary>
        private static void Choose(int place, string shown)
        {
            HostRun.Run("tap UI148/mScroll/List/" + place + "/mItem.mPetIcon.mBtnIcon");
            HostRun.Shows(shown);
        }

        /// <summary>The tap shows that text and no such request goes out.</summary>
        private static void Refused(string path, string shown, string request)
        {
            HostRun.Run("tap " + path);
            HostRun.Shows(shown);
            HostRun.Frames(1);
            Assert.DoesNotContain("game: <- " + request, HostRun.Printed);
        }

        /// <summary>The tap sends that request (as the server prints it) and its answer shows that text.</summary>
        private static void Answered(string path, string shown, string request)
        {
            HostRun.Run("tap " + path);
            HostRun.Sent(request);
            HostRun.Shows(shown);
        }

        /// <summary>The screen's close button: back to UI002 (ReturnToMainUI), whatever pages led there.</summary>
        private static void Back(string screen)
        {
            HostRun.Run("tap " + screen);
            string ui = "\n" + screen.Substring(0, 5) + "\n";
            HostRun.Until(() => !HostRun.Show().Contains(ui), 20);
            Assert.DoesNotContain(ui, HostRun.Show());
        }

        [Fact]
        public void PetIsPutOnAWarriorAndTakenOff()
        {
            // From the pet page no warrior is chosen: the pet goes to warrior 0 (1). (UI015's pet slot,
            // OnSelectWarrior, sends the same for the warrior shown: Host/examples/pets.txt.)
            OpenPetPage(0, "UI148/mMind.mTxtEquip \"Equip\"");
            Answered("UI148/mMind.mBtnEquip", "UI148/mMind.mTxtEquip \"Change\"", "26-5 (4 bytes): 00 00 00 01");
            Assert.Contains("UI148/mScroll/List/0/mItem.mPetIcon.mEquip", HostRun.Show());

            // Worn: the button changes it (2); its taking off is typed.
            HostRun.Run("tap UI148/mMind.mBtnEquip");
            HostRun.Sent("26-5 (4 bytes): 00 00 00 02");
            HostRun.Push(TakenOff);
            HostRun.Shows("UI148/mMind.mTxtEquip \"Equip\"");
            Assert.DoesNotContain("UI148/mScroll/List/0/mItem.mPetIcon.mEquip", HostRun.Show());
            Back("UI148/mTop.mBtnClose");
        }

        /// <summary>26-5's answer with pet 10 (slot 0) taken off, as with-role.txt's pets section gives it.</summary>
        private const string TakenOff = "26-5 byte:1 byte:1 word:0 hex:0a00c9000000ff000000000000000000000000640000000000000001010000000000000000000000000000000000000000000000000000000000000000000000";

        [Fact]
        public void SkillChangeRefusesAnEmptySecondSkillAndUsesTheLearnedOne()
        {
            OpenPetPage(0, "UI148/mMind.mTxtPetName");
            // The third pet has learned no second skill: the toggle goes back, no 26-8.
            Choose(2, "UI148/mRight.mTxtStamina \"100.00%\"");
            Refused("UI148/SkillUse/Acquired", "UI005/MessageText \"This pet has learned no second skill yet.\"", "26-8");
            Assert.Contains("UI148/SkillUse/Innate toggle on", HostRun.Show());

            // The second uses War cry (pet slot 1, skill 1): the answer shows it in use.
            Choose(1, "UI148/mRight.mAcquiredSkill.mTxtSkillName \"War cry\"");
            Answered("UI148/SkillUse/Acquired", "UI148/SkillUse/Innate toggle off", "26-8 (3 bytes): 01 00 01");
            Assert.Contains("UI148/SkillUse/Acquired toggle on", HostRun.Show());
            Back("UI148/mTop.mBtnClose");
        }

        [Fact]
        public void StaminaIsRefusedForAFullPetAndRestoredWithAPotion()
        {
            OpenPetPage(0, "UI148/mMind.mTxtPetName");
            Choose(2, "UI148/mRight.mTxtStamina \"100.00%\"");
            Refused("UI148/mRight.mBtnAddStamina", "UI005/MessageText \"This pet's stamina is full.\"", "3-30 (4 bytes): 01 c7");

            // The second fox (0.00%): the price is asked (3-30, PetBuyStamina), the box shows the
            // login's potion (item 11902, bag slot 16) and its confirm uses it on the pet (3-71: bag
            // slot 16, item 11902, pet slot 1, one); the answer's stamina shows.
            Choose(1, "UI148/mRight.mTxtStamina \"0.00%\"");
            Answered("UI148/mRight.mBtnAddStamina", "UI001/m_PromptInquiryShop.txtInquiryInfo \"Stamina potions held: 1\"", "3-30 (4 bytes): 01 c7 00 00");
            Answered("UI001/PromptInquiry/btnInquiryConfirm", "UI148/mRight.mTxtStamina \"50.00%\"", "3-71 (7 bytes): 10 00 7e 2e 01 00 01");
            Back("UI148/mTop.mBtnClose");
        }

        [Fact]
        public void RefineAsksFirstAndShowsItsPrize()
        {
            OpenPetPage(0, "UI148/mMind.mTxtPetName \"Jade hare +1\"");
            HostRun.Run("tap UI148/mMind.mBtnRefine");
            Refused("UI001/Inquiry/btnInquiryCancel", "UI001/m_txtInquiryInfo \"Refine this pet into materials? It leaves you for good.\"", "26-6");
            // Pet slot 0, PetDestroy_C row 178: the prize shows (after "The pet is refined.").
            HostRun.Run("tap UI148/mMind.mBtnRefine");
            Answered("UI001/Inquiry/btnInquiryConfirm", "UI005/MessageText \"Rewards <color=#40E040FF>Plum wine</color> x1\"", "26-6 (3 bytes): 00 00 b2");
            Back("UI148/mTop.mBtnClose");
        }

        [Fact]
        public void IncubatorThrowsAnEggAwayAfterAsking()
        {
            OpenPetPage(1, "UI149/Cell0/Tag/Text \"Hatching\"");
            HostRun.Run("tap UI149/mMind.mCell_0.mBtnRight");
            Refused("UI001/Inquiry/btnInquiryCancel", "UI001/m_txtInquiryInfo \"Throw this egg away?\"", "59-1");
            HostRun.Run("tap UI149/mMind.mCell_0.mBtnRight");
            HostRun.Run("tap UI001/Inquiry/btnInquiryConfirm");
            HostRun.Sent("59-1 (2 bytes): 00 02");
            HostRun.Shows("UI005/MessageText \"Rewards <color=#40E040FF>Plum wine</color> x2\"");
            Assert.Contains("UI149/mMind.mCell_0.mTxtTitle \"Empty\"", HostRun.Show());
            // The egg back as the login gives it, for the other tests.
            HostRun.Push("59-1 byte:1 byte:0 word:9720 hex:00000000b0d5f140 byte:0");
            HostRun.Shows("UI149/Cell0/Tag/Text \"Hatching\"");
            Back("UI149/mTop.mBtnClose");
        }

        [Fact]
        public void EvolutionWaitsForItsMaterialAndEvolvesThePet()
        {
            OpenPetPage(3, "UI150/mScroll/List/1/mItem.mPetIcon.mBtnIcon");
            // The fire fox (evolution 1) needs 20 of item 11: the button is grey.
            HostRun.Run("tap UI150/mScroll/List/1/mItem.mPetIcon.mBtnIcon");
            Refused("UI150/mRightEvolution.mBtnEvolute", "</color>/20\"", "58-1");

            // Pet 10 (evolution 0): 2 of item 11, one egg (item 11), 300 money; evolution (1), pet
            // slot 0, reinforce row 201.
            HostRun.Run("tap UI150/mScroll/List/0/mItem.mPetIcon.mBtnIcon");
            Assert.Contains("UI150/mRightEvolution.mTxtCostMoney \"300\"", HostRun.Show());
            Answered("UI150/mRightEvolution.mBtnEvolute", "UI150/mSussesShow.mSelf", "58-1 (5 bytes): 01 00 00 c9 00");
            HostRun.Run("tap UI150/mSussesShow.mBtnClose");
            Back("UI150/mTop.mBtnClose");
        }
    }
}
