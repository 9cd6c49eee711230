using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Game.Tests.ScreenPrefabs;
using Xunit;

namespace Game.Tests.Heroes
{
    /// <summary>
    /// The heroes jobs after the with-role login, tapped from UI002 as Host/examples/heroes.txt
    /// taps them (HostRun): each test starts on UI002 and closes what it opened.
    /// </summary>
    [Collection("EngineLoop")]
    public class HeroJobTests : IClassFixture<HostRunFixture>
    {
        public HeroJobTests()
        {
            HostRun.Boot();
            HostRun.Mark();
        }

        /// <summary>The game's own message shows and the request has not gone out.</summary>
        private static void Refused(string message, string request)
        {
            HostRun.Frames(1);
            Assert.Contains("UI005/MessageText \"" + message + "\"", HostRun.Show());
            Assert.DoesNotContain("game: <- " + request, HostRun.Printed);
        }

        /// <summary>The open bag's (UI071) entry of that name chosen, wherever the bag's order puts it.</summary>
        private static void Pick(string name)
        {
            string chosen = "UI071/mMainInfo.Name \"" + name + "\"";
            HostRun.Until(() => HostRun.Show().Contains("UI071/mScrollSys/List/0/mItem_0.Button"), 20);
            for (int i = 0; i < 20 && !HostRun.Show().Contains(chosen); i++)
            {
                HostRun.Run(string.Format("tap UI071/mScrollSys/List/{0}/mItem_{1}.Button", i / 4, i % 4));
            }
            Assert.Contains(chosen, HostRun.Show());
        }

        [Fact]
        public void AchievementPrizeIsClaimedAndATitleNotOwnedIsNotWorn()
        {
            HostRun.Run("tap UI002/Buttons/OpenArchUI");
            HostRun.Shows("UI036/ArchSCRsys/List/1/archItem.LockObj");
            // Achievement 101 is reached (flag 1996 from the login), 102 is not.
            string shown = HostRun.Show();
            Assert.DoesNotContain("UI036/ArchSCRsys/List/0/archItem.LockObj", shown);
            Assert.Contains("UI036/mCountText \"1\"", shown);
            // Each row's name and explanation (BString_C's AcrhName and AcrhExplain bases).
            Assert.Contains("UI036/ArchSCRsys/List/0/archItem.Text_Chapter \"First victory\"", shown);
            Assert.Contains("UI036/ArchSCRsys/List/0/archItem.Text_Content \"Win your first battle.\"", shown);

            HostRun.Run("tap UI036/ArchSCRsys/List/0/archItem.Button_Reward");
            HostRun.Sent("4-15 (2 bytes): 65 00");

            HostRun.Run("tap UI036/Buttons/B02");
            HostRun.Run("tap UI036/Buttons/EquipTitleBtnHandler");
            Refused("You do not own that title.", "4-118");
            HostRun.Run("tap UI036/Buttons/CloseUI");
        }

        [Fact]
        public void TenSeeksWithOneTokenAreRefusedAndOneSeekBringsItsPrizeAndWarrior()
        {
            HostRun.Run("tap UI002/Buttons/OpenSeekWrriorUI");
            HostRun.Run("tap UI073/btnSeek_Ten");
            // The login's bag holds one seek token (item 6451): ten seeks need ten.
            Refused("You have no seek token.", "3-11");

            HostRun.Run("tap UI073/btnSeek_One");
            // The warrior gained (83-1, warrior 3) on UI086, named once his (blank) model is built.
            HostRun.Shows("UI086/WarriorName \"Spearman\"");
            Assert.Contains("game: <- 3-11 (2 bytes): 01 00", HostRun.Printed);
            // The answer's prizes on UI006 (item 15 x1; the fame, item 17, is told apart).
            Assert.Contains("UI006/Rewards/List/0/mReward_0.Num \"1\"", HostRun.Show());
            HostRun.Run("tap UI086/Buttons/OnClick_CloseUI");
            Assert.DoesNotContain("UI086", HostRun.Show());
            Assert.Contains("UI006/mCloseBtn", HostRun.Show());
            HostRun.Run("tap UI006/mCloseBtn");
            // The town-warrior list: area 1's warriors (SeekWarrior_C 2 and 3, Kind 1).
            HostRun.Run("tap UI073/btnTownWarrior");
            HostRun.Shows("UI073/pnlTownWarrior/SeekSCRsys/List/0/seekWarriorInfoItem_0.WarriorName \"姜維\"");
            Assert.Contains("UI073/pnlTownWarrior/SeekSCRsys/List/0/seekWarriorInfoItem_1.WarriorName \"馬岱\"", HostRun.Show());
            HostRun.Run("tap UI073/btnBack");
        }

        [Fact]
        public void PracticeRefusesNoSquadAndPractisesWithTheFirst()
        {
            HostRun.Run("tap UI002/Buttons/OpenTrainPage");
            HostRun.Shows("UI021/mScrollSys/List/1/mTrainUnit.mName \"Practice\"");
            Assert.Contains("UI021/mScrollSys/List/0/mTrainUnit.mName \"Level up\"", HostRun.Show());

            HostRun.Run("tap UI021/mScrollSys/List/1/mTrainUnit.mBtn");
            HostRun.Until(() => HostRun.Printed.Contains("game: <- 4-31"), 20);
            // The squads (4-31) and the day's practices (3-40: 0 of 10) and price (3-30: 100 money).
            HostRun.Until(() => HostRun.Show().Contains("UI025/RightCost \"100\"") && HostRun.Show().Contains("UI025/mTrainBtn/L01 \"Practise (10/10)\""), 20);
            HostRun.Run("tap UI025/mTrainBtn");
            Refused("Choose a squad to practise with first.", "3-31");
            // A free refresh (3-43's timer 3 at 0: two left) sends 4-30; the answer's squads show.
            HostRun.Run("tap UI025/Buttons/RefeshWarrior");
            HostRun.Shows("UI025/MidName_0 \"Strategist\"");
            Assert.Contains("game: <- 4-30 (0 bytes)", HostRun.Printed);

            HostRun.Run("tap UI025/Train/B01");
            HostRun.Run("tap UI025/mTrainBtn");
            HostRun.Until(() => HostRun.Printed.Contains("game: <- 3-31"), 20);
            // Warrior 3 (slot 1) practises with the first squad.
            Assert.Contains("game: <- 3-31 (5 bytes): 1c 00 00 01 01", HostRun.Printed);
            HostRun.Shows("UI005/MessageText \"Practice done. \"");
            HostRun.Run("tap UI025/Buttons/Last_UI");
            HostRun.Run("tap UI021/Buttons/Last_UI");
        }

        [Fact]
        public void WarriorLevelUpAsksItsPriceSendsTheLevelsAndShowsTheNewLevel()
        {
            HostRun.Run("tap UI002/Buttons/OpenTrainPage");
            HostRun.Run("tap UI021/mScrollSys/List/0/mTrainUnit.mBtn");
            // Warrior 3 (level 5) can level: 500 exp of the login's pool of 2000.
            HostRun.Shows("UI022/mWarriorUpgradeUI.mNeedExp \"500\"");
            Assert.Contains("UI022/mWarriorUpgradeUI.mPlayerCoin \"2000\"", HostRun.Show());

            HostRun.Run("tap UI022/mWarriorUpgradeUI.UpdateBtn_1");
            // The price comes from the 3-30 answer (Page22_Lv_Update_Midas_1, 205: 50 money).
            HostRun.Shows("UI001/m_txtInquiryInfo");
            Assert.Contains("UI001/m_txtInquiryInfo \"Level the warrior up to Lv.12 for 500 exp and 50 money?\"", HostRun.Show());

            HostRun.Run("tap UI001/Inquiry/btnInquiryConfirm");
            HostRun.Sent("3-31 (6 bytes): cd 01 00 01 01 07");
            // The answer (id 205) reaches the level-up's callback, and the warrior's new level
            // (85-1) follows it.
            HostRun.Shows("UI022/mLevelText \"12\"");
            Assert.Contains("UI022/mWarriorUpgradeUI.mNeedExp \"1200\"", HostRun.Show());
            HostRun.Run("tap UI022/Buttons/close_UI");
        }

        [Fact]
        public void APartnerIsNotAppointedAboveThePlayerAndThePlayerIsAppointed()
        {
            HostRun.Run("tap UI002/Buttons/OpenTrainPage");
            HostRun.Shows("UI021/mScrollSys/List/3/mTrainUnit.mName \"Rank up\"");
            HostRun.Run("tap UI021/mScrollSys/List/3/mTrainUnit.mBtn");
            // The main warrior (level 12) first: the role-change flag (9710) is not set. Warrior 3
            // (level 5) on his right; each is asked to the first office through UI001's box.
            HostRun.Shows("UI022/mLevelText \"12\"");
            Action appoint = () =>
            {
                Assert.Contains("UI022/mWarriorOffice.OfficeName_Right \"Captain\"", HostRun.Show());
                HostRun.Run("tap UI022/mWarriorOffice.mUpdateBtn");
                HostRun.Run("tap UI001/Inquiry/btnInquiryConfirm");
            };
            HostRun.Run("tap UI022/Buttons/onChangeRight");
            HostRun.Shows("UI022/mLevelText \"5\"");
            appoint();
            Refused("The player must hold Rank 1 first.", "4-26");

            HostRun.Run("tap UI022/Buttons/onChangeLeft");
            HostRun.Shows("UI022/mLevelText \"12\"");
            appoint();
            HostRun.Shows("UI022/PnlGetText \"Appointed Captain!\"");
            Assert.Contains("game: <- 4-26 (5 bytes): 00 ff ff ff ff", HostRun.Printed);
            Assert.Contains("UI022/mWarriorOffice.OfficeName_Right \"Colonel\"", HostRun.Show());
            HostRun.Run("tap UI022/Buttons/CloseSuccess");
            HostRun.Run("tap UI022/Buttons/close_UI");
        }

        [Fact]
        public void AFormationTrainsForItsPriceAndTheDearTrainingIsRefused()
        {
            // The server opens the portable formation camp (3-35 kind 2, BagSys.ProcessPortable);
            // UI028 asks both slots (4-52) and timers (3-43).
            HostRun.Push("3-35 byte:2");
            HostRun.Shows("UI028/mFormaSlotAy_1.DoBtn/Text \"Train\"");
            HostRun.Run("tap UI028/mFormaSlotAy_0.SelectWarrior");
            HostRun.Run("tap UI016/mScrollSys/List/0/mItem_0.WarriorObj");
            HostRun.Shows("UI028/mFormaSlotAy_0.DoBtn/Text \"Train\"");
            HostRun.Run("tap UI028/mFormaSlotAy_0.FormaIcon.IconBtn");
            // UI029 lists the bag's formation book (Item_C 10: formation 10, level 1).
            HostRun.Shows("UI029/mExpText \"0/150\"");
            HostRun.Run("tap UI029/Buttons/DoClickEnter");
            HostRun.Shows("UI028/mFormaSlotAy_0.FormaName \"Crane wing\"");
            HostRun.Run("tap UI028/mFormaSlotAy_0.DoBtn");
            // The three trainings' prices come from 3-30: 2000 gold is more than the money held.
            HostRun.Shows("UI028/mSubUI/CostInfo_2 \"12 hours\\n+2550 exp\\n2000 gold\\n\"");
            HostRun.Run("tap UI028/mSubUI/B04");
            HostRun.Shows("UI001/m_txtInquiryInfo \"You have too little money. Turn gold into money?\"");
            Assert.DoesNotContain("game: <- 3-31", HostRun.Printed);
            HostRun.Run("tap UI001/Inquiry/btnInquiryClose");

            HostRun.Run("tap UI028/mSubUI/B02");
            // The hour's training: warrior 3 (index 1), slot 1, the book in bag slot 0; the answer
            // closes the training page.
            HostRun.Sent("3-31 (7 bytes): 62 00 00 01 01 00 00");
            HostRun.Mark();
            HostRun.Until(() => !HostRun.Show().Contains("UI028/mSubUI/B02"), 20);
            // The answer (id 98) reaches UI028.Rcv_Train's success branch: the slots are asked again.
            HostRun.Sent("4-52 (2 bytes): 02 01");
            Assert.DoesNotContain("UI086", HostRun.Show());

            // The server tells the training (4-52, typed: the reply file answers every 4-52
            // alike); UI028 puts it in the slot it asked last, the second. Its timer over (3-43's
            // timer 6 at 0), Finish sends 4-51 and the answer's rate (x1.2) shows the gain.
            HostRun.Push("4-52 byte:1 word:0 byte:0 dword:0 byte:1");
            HostRun.Shows("UI028/mFormaSlotAy_1.DoBtn/Text \"Finish\"");
            HostRun.Run("tap UI028/mFormaSlotAy_1.DoBtn");
            HostRun.Shows("UI005/MessageText \"Crane wing gained 183 exp.\"");
            Assert.Contains("game: <- 4-51 (1 bytes): 02", HostRun.Printed);
            HostRun.Run("tap UI028/Buttons/CloseUI");
        }

        [Fact]
        public void BagRefusesAChestAboveThePlayersLevelAndUsesTheOtherOne()
        {
            HostRun.Run("tap UI002/Buttons/OpenBagUI");
            // The login's bag holds the chests 2101 (level 1) and 2102 (level 60) among the other
            // parts' items (their count moves with the other tests).
            HostRun.Shows("UI071/mBagNum \"");
            int held = int.Parse(Regex.Match(HostRun.Show(), "UI071/mBagNum \"(\\d+)/20\"").Groups[1].Value);
            Pick("Marshal's chest");
            HostRun.Run("tap UI071/mMainInfo.LeftBtn");
            Refused("Your level is too low to use this.", "40-1");

            Pick("Small chest");
            HostRun.Run("tap UI071/mMainInfo.LeftBtn");
            HostRun.Sent("40-1 (4 bytes): 35 08 01 00");
            // The answer empties the chest's slot: the bag opened again holds one item less.
            HostRun.Frames(1);
            HostRun.Run("tap UI071/Buttons/CloseUI");
            HostRun.Run("tap UI002/Buttons/OpenBagUI");
            HostRun.Shows("UI071/mBagNum \"" + (held - 1) + "/20\"");
            HostRun.Run("tap UI071/Buttons/CloseUI");
        }

        [Fact]
        public void PetGrowthLevelUpIsAsked()
        {
            HostRun.Run("tap UI002/Buttons/OpenPetInfo");
            HostRun.Shows("UI021/mScrollSys/List/1/mTrainUnit.mName \"Incubator\"");
            HostRun.Run("tap UI021/mScrollSys/List/0/mTrainUnit.mBtn");
            HostRun.Run("tap UI148/mMind.mBtnGrowLv");
            HostRun.Frames(1);
            string shown = HostRun.Show();
            Assert.Contains("UI148/mNextLevel.mTxtMoney \"500\"", shown);
            Assert.Contains("UI148/mNextLevel.mNextNextGrowLv \"+2\"", shown);

            HostRun.Run("tap UI148/mNextLevel.mBtnLvUp");
            HostRun.Sent("26-7 (5 bytes): 01 00 00 02 00");
            HostRun.Run("tap UI148/mTop.mBtnBack");
            HostRun.Run("tap UI021/Buttons/Last_UI");
        }

        [Fact]
        public void FormationRefusesAWarriorInTheTeamAndSendsTheNewLayout()
        {
            HostRun.Run("tap UI002/Buttons/OpenFormationUI");
            HostRun.Run("tap UI013/WarriorIcon/G03");
            HostRun.Run("tap UI016/mScrollSys/List/0/mItem_1.WarriorObj");
            Refused("That warrior is already in the team.", "41-1 ");
            HostRun.Run("tap UI016/Buttons/CloseUI");

            HostRun.Run("tap UI013/WarriorIcon/G02");
            HostRun.Run("tap UI013/Buttons/DoClickChangeNowMan");
            HostRun.Run("tap UI016/mScrollSys/List/0/mItem_0.WarriorObj");
            HostRun.Frames(1);
            HostRun.Run("tap UI013/Buttons/CloseUI");
            HostRun.Sent("41-1 (17 bytes): 00 00 00 00 00 00 01 01 00 ff");

            // The second team's tab switches the team in use (41-2); it has no formation: the
            // formation button lists the bag's book (UI029), whose enter sends it for team 1 (41-3,
            // bag slot 0) and the answer shows it in use. The first team's tab switches back.
            HostRun.Run("tap UI002/Buttons/OpenFormationUI");
            HostRun.Run("tap UI013/Team/B02");
            HostRun.Shows("UI013/mUseLv \"Lv.-\"");
            HostRun.Until(() => HostRun.Printed.Contains("game: -> 41-2"), 20);
            Assert.Contains("game: <- 41-2 (1 bytes): 01", HostRun.Printed);
            HostRun.Run("tap UI013/Buttons/OpenFormationList");
            HostRun.Shows("UI029/mNameText \"Crane wing\"");
            HostRun.Run("tap UI029/Buttons/DoClickEnter");
            HostRun.Shows("UI013/mUseName \"Crane wing\"");
            Assert.Contains("game: <- 41-3 (3 bytes): 01 00 00", HostRun.Printed);
            HostRun.Run("tap UI013/Team/B01");
            HostRun.Until(() => HostRun.Printed.Contains("game: <- 41-2 (1 bytes): 00"), 20);
            HostRun.Run("tap UI013/Buttons/CloseUI");
        }

        [Fact]
        public void CardSetOfOwnedCardsGoesInASlot()
        {
            string row = "UI127/mCombineUI.mCombineScroll/List/{0}/mCardCombineUnit.";
            HostRun.Run("tap UI002/Buttons/OpenCardUI");
            HostRun.Run("tap UI127/Buttons/OpenCombineUI");
            HostRun.Shows(string.Format(row, 1) + "Title \"Sworn Brothers1/2\"");
            // Cards 101 and 102 are owned (flag 1996), 103 is not: set 101 is whole, 102 one card short.
            Assert.Contains(string.Format(row, 0) + "Title \"Five Tigers2/2\"", HostRun.Show());

            HostRun.Run("tap " + string.Format(row, 0) + "EBtn");
            HostRun.Shows(string.Format(row, 0) + "ETxt \"In use\"");
            Assert.Contains("game: <- 3-70 (3 bytes): 03 65 01", HostRun.Printed);
            HostRun.Run("tap UI127/Buttons/CloseUI");
        }

        [Fact]
        public void ASkillLevelsWhileItsButtonIsHeldAndACostlyOneIsRefused()
        {
            HostRun.Run("tap UI002/Buttons/OpenPlayerInfoUI");
            HostRun.Run("tap UI014/Buttons/GoRoleInfoUI");
            HostRun.Run("tap UI015/Pages/B02");
            HostRun.Shows("UI015/mSkillIconInfo_1.NameText \"War cry\"");
            // The login's five skill points; War cry's next level costs fifty.
            HostRun.Run("tap UI015/SkillPage/S02");
            HostRun.Shows("UI001/m_txtInquiryInfo");
            Assert.Contains("UI001/m_txtInquiryInfo \"You have too few skill points for this.\"", HostRun.Show());
            HostRun.Run("tap UI001/Inquiry/btnInquiryClose");
            Assert.DoesNotContain("game: <- 4-22", HostRun.Printed);

            // Thrust's button held (a point a level): one level at the press, more while it is
            // held, all sent at the release.
            HostRun.Run("drag UI015/SkillPage/S01 0 0");
            HostRun.Until(() => HostRun.Printed.Contains("game: <- 4-22"), 20);
            Match sent = Regex.Match(HostRun.Printed, "game: <- 4-22 \\(4 bytes\\): 00 00 ([0-9a-f]{2}) 00");
            Assert.True(sent.Success);
            int levels = Convert.ToInt32(sent.Groups[1].Value, 16);
            HostRun.Frames(1);
            string shown = HostRun.Show();
            Assert.Contains("UI015/mSkillIconInfo_0.LvText \"" + (1 + levels) + "\"", shown);
            Assert.Contains("UI015/mPlayerMoney \"" + (5 - levels) + "\"", shown);
            HostRun.Run("tap UI015/Buttons/CloseUI");
        }

        [Fact]
        public void ACardLevelsUpOnlyWithACardEaten()
        {
            HostRun.Run("tap UI002/Buttons/OpenCardUI");
            // Card 104 (warrior 5) levels with experience; the bag holds three of its card item.
            HostRun.Run("tap UI127/mWarriorUI.mRoleScroll/List/0/mCardRoleUnitAy_2.Btn");
            HostRun.Shows("UI127/mLvUpUI.mEatScroll/List/0/mCardExpUnit.Num \"0/3\"");
            // Nothing eaten: the level up sends nothing.
            HostRun.Run("tap UI127/Buttons/CardLvUp");
            HostRun.Frames(1);
            Assert.DoesNotContain("game: <- 3-70", HostRun.Printed);

            HostRun.Run("tap UI127/mLvUpUI.mEatScroll/List/0/mCardExpUnit.BtnAdd");
            Assert.Contains("UI127/mLvUpUI.mEatScroll/List/0/mCardExpUnit.Num \"1/3\"", HostRun.Show());
            HostRun.Run("tap UI127/Buttons/CardLvUp");
            HostRun.Until(() => HostRun.Printed.Contains("game: <- 3-70"), 20);
            // Kind 2, one card item eaten for card 104: bag slot 10, item 9714, one of it.
            Assert.Contains("game: <- 3-70 (9 bytes): 02 01 68 00 0a 00 f2 25 01", HostRun.Printed);
            // The answer's 10 experience: level 1, the next level needs 20.
            HostRun.Shows("UI127/mLvUpUI.mBarText \"0/20\"");
            Assert.Contains("UI127/mLvUpUI.mBarLv \"Lv1\"", HostRun.Show());
            HostRun.Run("tap UI127/Buttons/CloseUI");
        }

        [Fact]
        public void ASkillOfTheClassIsChosenAndChangedForOneOfItsKind()
        {
            HostRun.Run("tap UI002/Buttons/OpenTrainPage");
            HostRun.Run("tap UI021/mScrollSys/List/2/mTrainUnit.mBtn");
            // The class's three skills (ClassSkill_C of job 0) with the warrior's levels: Sweep,
            // the third, not learnt.
            HostRun.Shows("UI131/mBaseScrollSys/List/2/mLv \"Lv.0/10\"");
            Assert.Contains("UI131/mBaseScrollSys/List/1/mName \"War cry\"", HostRun.Show());
            HostRun.Run("tap UI131/mBaseScrollSys/List/2/Click_Select");
            HostRun.Shows("UI131/Select_Name \"Sweep\"");

            // Its change page lists Thrust, of its kind; chosen, it is shown.
            HostRun.Run("tap UI131/Buttons/OnClick_ChangeSkill");
            HostRun.Shows("UI131/ChangePage/mChangeScrollSys/List/0/mName \"Thrust\"");
            HostRun.Run("tap UI131/ChangePage/mChangeScrollSys/List/0/Click_Select");
            HostRun.Shows("UI131/Select_Name \"Thrust\"");
            Assert.DoesNotContain("UI131/ChangePage/mChangeScrollSys", HostRun.Show());
            HostRun.Run("tap UI131/Buttons/OnClick_Return");
            HostRun.Run("tap UI021/Buttons/Last_UI");
        }

        [Fact]
        public void ASkillIsInheritedFromAPartnerChosenFirst()
        {
            HostRun.Run("tap UI002/Buttons/OpenTrainPage");
            HostRun.Run("tap UI021/mScrollSys/List/4/mTrainUnit.mBtn");
            // Warrior 3 (the first partner) gives up Cleave; the two other partners offer theirs.
            HostRun.Shows("UI027/mLeftSkillInfo_0.Name \"Cleave\"");
            Assert.Contains("UI027/mScrollSys/List/1/mItem.WarriorBut", HostRun.Show());
            HostRun.Run("tap UI027/Buttons/UseStoreItem_1");
            Refused("Choose the warrior who gives the skill first.", "4-21");

            HostRun.Run("tap UI027/mScrollSys/List/0/mItem.WarriorBut");
            HostRun.Shows("UI027/mRate \"60%\"");
            Assert.Contains("UI027/mRightName \"關平\"", HostRun.Show());
            HostRun.Run("tap UI027/Buttons/UpdateConfirm");
            HostRun.Shows("UI001/m_txtInquiryInfo \"Inherit Pierce?");
            HostRun.Run("tap UI001/Inquiry/btnInquiryConfirm");
            // Slots 1 and 2, skill slot 2, neither pill nor scroll; the answer's result 1.
            HostRun.Shows("UI005/MessageText \"The skill is inherited!\"");
            Assert.Contains("game: <- 4-21 (7 bytes): 01 02 02 00 00 00 00", HostRun.Printed);
            HostRun.Run("tap UI027/Buttons/GoLastUI");
            HostRun.Run("tap UI021/Buttons/Last_UI");
        }

        [Fact]
        public void TalentsAreRefusedForTheMainWarriorsJob()
        {
            HostRun.Run("tap UI002/Buttons/OpenTrainPage");
            HostRun.Shows("UI021/mScrollSys/List/6/mTrainUnit.mName \"Talents\"");
            // The main warrior (Warrior_C 1) is of job 0, eChapterOffice.God: UI033 stays shut.
            HostRun.Run("tap UI021/mScrollSys/List/6/mTrainUnit.mBtn");
            Refused("Your class has no talents to learn.", "4-36");
            Assert.DoesNotContain("UI033", HostRun.Show());
            HostRun.Run("tap UI021/Buttons/Last_UI");
        }

        [Fact]
        public void AClassChangeWaitsForTheWeaponToComeOffAndSendsTheClass()
        {
            // The bronze sword worn by the main warrior (UI015's weapon slot, the bag's wear mode).
            HostRun.Run("tap UI002/Buttons/OpenPlayerInfoUI");
            HostRun.Run("tap UI014/Buttons/GoRoleInfoUI");
            HostRun.Run("tap UI015/EquipPage/S01");
            Pick("Bronze sword");
            HostRun.Run("tap UI071/mMainInfo.LeftBtn");
            HostRun.Run("tap UI015/Buttons/CloseUI");
            HostRun.Until(() => HostRun.Printed.Contains("game: <- 40-3 (5 bytes): 01 00 00 03 00"), 20);

            // UI014's class button opens UI132 with the four classes; with a weapon worn the
            // change is refused and the box's button takes the weapon off (40-3, slot empty).
            HostRun.Run("tap UI002/Buttons/OpenPlayerInfoUI");
            HostRun.Run("tap UI014/Buttons/GoClassUI");
            HostRun.Shows("UI132/ClassInfoAy_3.Name \"Strategist\"");
            HostRun.Run("tap UI132/Buttons/OnClick_Class_1");
            HostRun.Run("tap UI132/Buttons/OnClick_ChangeClass");
            HostRun.Shows("UI001/m_txtInquiryInfo \"Take off your weapon before you change class.\"");
            Assert.DoesNotContain("game: <- 4-135", HostRun.Printed);
            HostRun.Run("tap UI001/Inquiry/btnInquiryConfirm");
            HostRun.Until(() => HostRun.Printed.Contains("game: <- 40-3 (5 bytes): 01 00 00 ff ff"), 20);

            // The second class (Swordsman) sent 1-based; the answer sets the role's class-change
            // flag (9710), taken back after.
            HostRun.Run("tap UI132/Buttons/OnClick_ChangeClass");
            HostRun.Shows("UI001/m_txtInquiryInfo \"Change your class to Swordsman?\"");
            HostRun.Run("tap UI001/Inquiry/btnInquiryConfirm");
            HostRun.Until(() => Singleton<GPlayerData>.Inst.CheckDynamicFlag((ushort)ERoleDyn.RoleChange), 20);
            Assert.Contains("game: <- 4-135 (1 bytes): 02", HostRun.Printed);
            HostRun.Push("18-1 byte:0 word:9710 word:0");
            HostRun.Until(() => !Singleton<GPlayerData>.Inst.CheckDynamicFlag((ushort)ERoleDyn.RoleChange), 20);
            HostRun.Run("tap UI132/Buttons/OnClick_CloseUI");
        }
    }

    /// <summary>
    /// UI015's quick level-up after the with-role login, as the end of Host/examples/heroes.txt taps
    /// it (HostRun): each test starts on UI002 and closes what it opened. A class of its own: the
    /// re-logins would change the state the other hero jobs start from.
    /// </summary>
    [Collection("EngineLoop")]
    public class QuickLevelUpJobTests : IClassFixture<HostRunFixture>
    {
        public QuickLevelUpJobTests()
        {
            HostRun.Boot();
            HostRun.Mark();
        }

        /// <summary>
        /// The server logs the player in again as typed; UI016 (UI002's warriors) opens UI015 on
        /// warrior 3, whose quick level-up is tapped.
        /// </summary>
        private static void QuickLevelUp(string login, ushort level)
        {
            HostRun.Push(login);
            HostRun.Until(() => Singleton<GPlayerData>.Inst.GetWarrior(1).SkillAy[0].Id == 9715 && Singleton<GPlayerData>.Inst.GetWarrior(1).Level.Lv == level, 30);
            HostRun.Run("tap UI002/Buttons/OpenWarriorUI");
            HostRun.Run("tap UI016/mScrollSys/List/0/mItem_1.WarriorObj");
            HostRun.Run("tap UI015/Pages/B02");
            HostRun.Shows("UI015/mSkillIconInfo_1.NameText \"War cry\"");
            HostRun.Run("tap UI015/Buttons/ClickQuickLvUpBtn");
        }

        /// <summary>
        /// UI015's quick level-up for warrior 3 after the re-login of with-role.txt's UI015 quick
        /// level-up section (his skills in his open slots): a level of each for 700 of the 1000
        /// money, one 4-22 a skill; the next is refused for the money.
        /// </summary>
        [Fact]
        public void AQuickLevelUpRaisesAPartnersSkillsAndIsRefusedForTheMoney()
        {
            string[] made = HostRun.Made("# UI015 quick level-up").Where(part => part.Contains("hex:")).ToArray();
            QuickLevelUp(HostRun.Role().Replace(made[0], made[1]), 5);
            HostRun.Shows("UI001/m_txtInquiryInfo \"Raise the skills to Lv.2 for 700 money?\"");
            HostRun.Run("tap UI001/Inquiry/btnInquiryConfirm");
            HostRun.Until(() => HostRun.Printed.Contains("game: <- 4-22 (4 bytes): 01 01 01 00"), 20);
            Assert.Contains("game: <- 4-22 (4 bytes): 01 00 01 00", HostRun.Printed);
            HostRun.Shows("UI015/mPlayerMoney \"300\"");
            Assert.Contains("UI015/mSkillIconInfo_0.LvText \"2\"", HostRun.Show());

            HostRun.Mark();
            HostRun.Run("tap UI015/Buttons/ClickQuickLvUpBtn");
            HostRun.Shows("UI005/MessageText \"You have too little money.\"");
            Assert.DoesNotContain("game: <- 4-22", HostRun.Printed);
            HostRun.Run("tap UI015/Buttons/CloseUI");
        }

        /// <summary>
        /// With warrior 3 at the main warrior's level (12; his skills at 11, 10000 money) the plan
        /// raises the skills alone (3850 each) and ends on the last box: its confirm sends them and
        /// leaves the 2300 the plan leaves, not the money of an earlier plan.
        /// </summary>
        [Fact]
        public void AQuickLevelUpWithNoWarriorLevelLeavesTheMoneyItPlanned()
        {
            QuickLevelUp(HostRun.Role().Replace(" dword:1000 dword:50 ", " dword:10000 dword:50 ").Replace(
                " byte:1 hex:030000010500000000000100000000000000000000000000f3250100f0250100",
                " byte:1 hex:030000010c0000000000010000000000f3250b00f0250b000000000000000000"), 12);
            HostRun.Shows("UI001/m_txtInquiryInfo \"Raise the warrior and skills to Lv.12 for 0 exp and 7700 money?\"");
            HostRun.Run("tap UI001/Inquiry/btnInquiryConfirm");
            HostRun.Until(() => HostRun.Printed.Contains("game: <- 4-22 (4 bytes): 01 01 01 00"), 20);
            HostRun.Shows("UI015/mPlayerMoney \"2300\"");
            HostRun.Run("tap UI015/Buttons/CloseUI");
        }

        /// <summary>
        /// With warrior 3 at level 12 and his skills at 9 (30000 money), each skill is raised three
        /// levels, each level once at its own price: (9 + 10 + 11) × 350 a skill, 21000 in all.
        /// </summary>
        [Fact]
        public void AQuickLevelUpOfSkillsSeveralLevelsBelowTheWarriorPaysEachLevelOnce()
        {
            QuickLevelUp(HostRun.Role().Replace(" dword:1000 dword:50 ", " dword:30000 dword:50 ").Replace(
                " byte:1 hex:030000010500000000000100000000000000000000000000f3250100f0250100",
                " byte:1 hex:030000010c0000000000010000000000f3250900f02509000000000000000000"), 12);
            HostRun.Shows("UI001/m_txtInquiryInfo \"Raise the warrior and skills to Lv.12 for 0 exp and 21000 money?\"");
            HostRun.Run("tap UI001/Inquiry/btnInquiryConfirm");
            HostRun.Until(() => HostRun.Printed.Contains("game: <- 4-22 (4 bytes): 01 01 03 00"), 20);
            Assert.Contains("game: <- 4-22 (4 bytes): 01 00 03 00", HostRun.Printed);
            HostRun.Shows("UI015/mPlayerMoney \"9000\"");
            HostRun.Run("tap UI015/Buttons/CloseUI");
        }
    }
}
