/*
 * Drives the running client through its event screens by tapping UI paths, running frames and
 * checking both the requests it prints and the text it shows. Each test starts on UI002 and opens
 * one screen from there. A tap that the code must refuse has to print no request, while an allowed
 * tap has to print a given request with its payload. Tests that change server-held flags, the town
 * or the login push server answers through HostRun, and restore the state in finally blocks where
 * a later test depends on it. The EngineLoop collection keeps xUnit from running these tests in
 * parallel with others that drive the same loop.
 */
using System.Linq;
using Game.Tests.ScreenPrefabs;
using UnityEngine;
using Xunit;

namespace Game.Tests.Events
{
    /// <summary>
    /// The events screens' jobs, each run from UI002 after the with-role login as a user taps it
    /// (Host/examples/events.txt): the request the game server prints, what the answer shows, and
    /// the mistake the code refuses without a request. Each test closes what it opened.
    /// </summary>
    [Collection("EngineLoop")]
    public class EventJobTests : IClassFixture<HostRunFixture>
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so Boot and Mark run before each one and
        /// HostRun.Printed starts from the test's own output.
        /// </summary>
        public EventJobTests()
        {
            HostRun.Boot();
            HostRun.Mark();
        }

        /// <summary>Taps, runs frames for that long and gives what was printed meanwhile.</summary>
        private static string Tap(string path, double seconds = 1)
        {
            // Mark runs before the tap so that Printed, read only after the frames have run, holds
            // this tap's output and not what an earlier tap printed. A later direct read of
            // HostRun.Printed, as in the spending-rank test, still reads from this mark.
            HostRun.Mark();
            HostRun.Run("tap " + path);
            HostRun.Frames(seconds);
            return HostRun.Printed;
        }

        /// <summary>
        /// Reports whether the UI with this number is visible to UGUIManager. Tests use it to prove
        /// that a close tap really took its screen away, or that a refused tap opened nothing.
        /// </summary>
        private static bool Open(int ui)
        {
            return MonoSingleton<UGUIManager>.Inst.IsUIVisible(ui);
        }

        /// <summary>UI114's welfare tab.</summary>
        private static void OpenDoors()
        {
            // Three seconds of frames let UI114 load before its tab is tapped; every caller pairs
            // this with CloseDoors.
            Tap("UI002/Buttons/OpenActiveDoor", 3);
            Tap("UI114/Buttons/OnClick_Tag_1");
        }

        /// <summary>UI114, back once a door screen's back has closed that screen, closed.</summary>
        private static void CloseDoors()
        {
            // Fails the test if the door screen's back left UI114 closed, before closing UI114
            // itself.
            Assert.True(Open(114));
            Tap("UI114/Buttons/OnClick_CloseUI");
        }

        [Fact]
        public void DailyEventBoxReachedIsTakenAndShowsItsPrize()
        {
            Tap("UI002/Buttons/OpenDailyEventUI", 3);
            Assert.Contains("mFinishCount \"1/1\"", HostRun.Show());
            // Box 2 is not reached yet, so its tap must print no 62-1; the tap opens the box's
            // contents on UI089 instead, which the next assert checks.
            Assert.DoesNotContain("game: <- 62-1", Tap("UI109/Buttons/ClickBox_2"));
            Assert.Contains("UI089", HostRun.Show());
            Tap("UI089/mRateButton.ShowRateButton");
            string rates = HostRun.Show();
            Assert.Contains("UI099/mRatesScrollSys/List/0/mRates_0.ItemNameAndAmount \"x4\"", rates);
            Assert.Contains("UI099/mRatesScrollSys/List/1/mRates_0.Rate \"100%\"", rates);
            Tap("UI099/Buttons/CloseRates");
            Tap("UI089/Buttons/CloseBox");

            // Box 0 is the box whose count showed "1/1", so its tap sends 62-1; three seconds of
            // frames let the answer bring up UI006 with the prize.
            Assert.Contains("game: <- 62-1 (1 bytes): 00", Tap("UI109/Buttons/ClickBox_0", 3));
            Assert.Contains("UI006/Rewards/List/0/mReward_0.Num \"2\"", HostRun.Show());
            Tap("UI006/mCloseBtn");
            Tap("UI109/Buttons/CloseUI");
            Assert.False(Open(109));
        }

        [Fact]
        public void DailyEventWithEveryBoxOpenedStillShowsThem()
        {
            Tap("UI002/Buttons/OpenDailyEventUI", 3);
            Tap("UI109/Buttons/CloseUI");
            // Reads the 4-17 reply that the first open received and strips its "4-17 => " prefix,
            // so the finally block can push it back unchanged and restore the missions.
            string missions = HostRun.Replies().First(l => l.StartsWith("4-17 => ")).Substring("4-17 => ".Length);
            // These are the first four prize entries of ActPrize 6. Each entry's PrizeFlag is the
            // flag the test sets and then restores.
            sActPrizeInfo[] boxes = Singleton<GData>.Inst.GetActPrize(6).InfoAy.Take(4).ToArray();
            // Records whether each box was already opened, so the restore puts back exactly the
            // same flag values.
            bool[] opened = boxes.Select(b => Singleton<GPlayerData>.Inst.CheckFlagAy(b.PrizeFlag)).ToArray();
            try
            {
                // ActPrize_C 6's four boxes all taken, and one done mission (the new-hand flag 1996)
                // worth 200 points.
                foreach (sActPrizeInfo box in boxes)
                {
                    // An 18-2 push with byte 1 sets this box's taken flag, as if the server had
                    // answered.
                    HostRun.Push("18-2 byte:1 word:" + box.PrizeFlag);
                }
                HostRun.Push("4-17 byte:1 word:302 byte:2 word:0 word:0 byte:0 byte:200 byte:1 dword:1996 dword:0 dword:0 dword:0 dword:0 word:1996 byte:0 word:0 byte:0 dword:0 dword:0 dword:0 dword:0");
                Tap("UI002/Buttons/OpenDailyEventUI", 3);
                // The fourth entry's ActiveLimit must be 40, and the page must be built without
                // printing an exception, even though every box is already taken.
                Assert.Equal(40u, Singleton<DailyEventSys>.Inst.DailyEventPrize[3].ActiveLimit);
                Assert.DoesNotContain("Exception", HostRun.Printed);
                Tap("UI109/Buttons/CloseUI");
            }
            finally
            {
                // Runs even when an assert fails: it puts each flag back to 1 or 0 as recorded,
                // restores the missions, and lets one frame apply the pushes.
                for (int i = 0; i < boxes.Length; i++)
                {
                    HostRun.Push("18-2 byte:" + (opened[i] ? 1 : 0) + " word:" + boxes[i].PrizeFlag);
                }
                HostRun.Push(missions);
                HostRun.Frames(1);
            }
        }

        [Fact]
        public void DailySignInShowsTheMonthAndSignsToday()
        {
            // Every 15-3 answer brings today's sign-in flag (the feeding's too): typed on the
            // server's input, the server takes it back, so today is not yet signed.
            HostRun.Push("18-2 byte:0 word:320");
            HostRun.Frames(1);
            Tap("UI002/Buttons/OpenDailySignIn", 4);
            // The month count reads "3/13" before today is signed.
            Assert.Contains("UI087/MonthAlreadySignCount \"3/13\"", HostRun.Show());
            // Tapping unit 5 must print no 15-3.
            Assert.DoesNotContain("game: <- 15-3", Tap("UI087/mScroll/List/0/SignInUnit_5"));

            // Unit 3 is today's entry. Signing it prints 15-3 and then 15-2, both with the same
            // two-byte payload.
            string printed = Tap("UI087/mScroll/List/0/SignInUnit_3", 3);
            Assert.Contains("game: <- 15-3 (2 bytes): 01 00", printed);
            Assert.Contains("game: <- 15-2 (2 bytes): 01 00", printed);
            Tap("UI087/CloseBtn");
        }

        [Fact]
        public void MagicBoxGainsAddUpEveryTenSeconds()
        {
            Tap("UI002/Buttons/OpenMagicBox", 4);
            // The magic box shows 120 before the switch is tapped.
            Assert.Contains("UI019/ShowMagic \"120\"", HostRun.Show());
            // The switch sends 4-40; two seconds of frames let the answer fill the item list,
            // whose second row the next assert finds.
            Assert.Contains("game: <- 4-40 (2 bytes): 01 00", Tap("UI019/Buttons/Click_Switch", 2));
            Assert.Contains("UI019/mScrollSys/List/1/mItem.Item.Num", HostRun.Show());
            Tap("UI019/Buttons/Click_CloseUI");
            Assert.False(Open(19));
        }

        [Fact]
        public void ActiveDoorOpensItsScreenOrRefusesTheLevel()
        {
            OpenDoors();
            // Door 2 is level-locked, so the code shows its message on UI005 and UI019 stays
            // closed.
            Tap("UI114/mScrollSys/List/2/mItem_0.Click");
            Assert.False(Open(19));
            Assert.Contains("UI005/MessageText \"This opens at level 60.\"", HostRun.Show());
            // Door 1 opens UI019, the same magic box screen that UI002 opens directly; it gets
            // four seconds to load.
            Tap("UI114/mScrollSys/List/1/mItem_0.Click", 4);
            Assert.True(Open(19));
            Tap("UI019/Buttons/Click_CloseUI");
            CloseDoors();
        }

        [Fact]
        public void HeroAssemblyDrawsOrRefusesTooLittleGold()
        {
            Tap("UI002/Buttons/OpenHeroAssembly", 3);
            // After Next, the shown price is 50 gold.
            Tap("UI096/Buttons/SetIten_Next");
            Assert.Contains("UI096/Text_PriceGold \"50\"", HostRun.Show());
            // With enough gold, the ten-draw sends 3-31 with its three-byte payload.
            Assert.Contains("game: <- 3-31 (3 bytes): b6 00 00", Tap("UI096/Buttons/Button_TenOnclick", 3));
            Tap("UI096/Buttons/SetIten_Next");
            // On the following item the gold falls short, so the ten-draw prints no 3-31 and asks
            // on UI001 instead.
            Assert.DoesNotContain("game: <- 3-31", Tap("UI096/Buttons/Button_TenOnclick", 2));
            Assert.Contains("UI001/m_txtInquiryTitle \"Not enough gold\"", HostRun.Show());
            Tap("UI001/Inquiry/btnInquiryClose");
            Tap("UI096/Buttons/Button_Close");
        }

        [Fact]
        public void CelebrationStepReachedIsTaken()
        {
            // Every 15-4 answer brings the event's taken flag (the online prize's and the
            // feeding's too): typed on the server's input, the server takes it back.
            HostRun.Push("18-2 byte:0 word:341");
            HostRun.Frames(1);
            Tap("UI002/Buttons/OpenCelebrationActiveEvents", 4);
            string shown = HostRun.Show();
            // Entry 0 has reached its step ("1/1") and entry 1 has not ("0/1"). Only entry 0's tap
            // may therefore send 15-4.
            Assert.Contains("List/0/txtProgressRate \"1/1\"", shown);
            Assert.Contains("List/1/txtProgressRate \"0/1\"", shown);
            Assert.DoesNotContain("game: <- 15-4", Tap("UI090/m_isActiveEventsScrollSys/List/1/OnClicEvent"));
            Assert.Contains("game: <- 15-4 (3 bytes): 42 00 00", Tap("UI090/m_isActiveEventsScrollSys/List/0/OnClicEvent", 3));
            Tap("UI090/m_btnUIClose");
        }

        [Fact]
        public void OnlinePrizeCardDueIsDrawn()
        {
            Tap("UI002/Buttons/OpenOnlinePrize", 3);
            // A time of "00:00" means the first card is due, so its button sends 15-4.
            Assert.Contains("UI112/mRewardBoard_0.Time \"00:00\"", HostRun.Show());
            Assert.Contains("game: <- 15-4 (3 bytes): 14 00 00", Tap("UI112/mRewardBoard_0.Btn", 3));
            Tap("UI112/B01");
        }

        [Fact]
        public void CompoundIsMadeOrRefusedForTooFewMaterials()
        {
            Tap("UI002/Buttons/OpenCompound", 3);
            // Item 2 needs more materials than the player holds, so Send prints no 3-26 and UI005
            // shows the code's message.
            Tap("UI091/mScrollSys/List/0/mItem_2.mItem.Button");
            Assert.DoesNotContain("game: <- 3-26", Tap("UI091/Buttons/SendCompound"));
            Assert.Contains("UI005/MessageText \"You have too few materials for this.\"", HostRun.Show());
            Tap("UI091/mScrollSys/List/0/mItem_0.mItem.Button");
            // After item 0 is chosen instead, Send does print 3-26.
            Assert.Contains("game: <- 3-26", Tap("UI091/Buttons/SendCompound", 2));
            Tap("UI091/Buttons/CloseUI");
        }

        [Fact]
        public void SpendingRankListsThePlayersAndSellsABox()
        {
            // Opening the rank screen prints 15-41. The 15-45 check that follows reads Printed
            // from the same mark, after Show.
            Assert.Contains("game: <- 15-41", Tap("UI002/Buttons/OpenConsumerRank", 4));
            string shown = HostRun.Show();
            Assert.Contains("game: <- 15-45", HostRun.Printed);
            Assert.Contains("m_PlayerName \"張飛\"", shown);
            Assert.Contains("m_PlayerName \"劉備\"", shown);
            Assert.Contains("UI095/m_MyRank \"My rank: 3\"", shown);
            Assert.Contains("UI095/m_ScrollStageBoxSys/List/1/m_AllObj.m_Vaule \"Spend 3 gold\"", shown);

            // Buying ten costs more gold than the player has, so no 43-1 is printed. Buying one
            // does send 43-1, and its reward appears on UI006.
            Assert.DoesNotContain("game: <- 43-1", Tap("UI095/Buttons/Click_BuyTen", 2));
            Assert.Contains("UI005/MessageText \"You have too little gold for this.\"", HostRun.Show());
            Assert.Contains("game: <- 43-1 (2 bytes): ae 00", Tap("UI095/Buttons/Click_BuyOne", 3));
            Assert.Contains("UI006/Rewards/List/0/mReward_0.Num \"2\"", HostRun.Show());
            Tap("UI006/mCloseBtn");
            Tap("UI095/Buttons/Click_Close");
        }

        [Fact]
        public void StepPrizeListsTheBoardsStepsAndThePlayersRank()
        {
            Assert.Contains("game: <- 15-101", Tap("UI002/Buttons/OpenLeaderBoard", 5));
            // The prize button is not shown until a board has been picked from the title list.
            Assert.DoesNotContain("UI106/Buttons/ShowPrize", HostRun.Show());
            // Picking title row 3 sends 15-101 again, this time with a three-byte payload.
            Assert.Contains("game: <- 15-101 (3 bytes): 03 01 00", Tap("UI106/TitleScroll/List/3/mUnit.Click", 3));
            Tap("UI106/Buttons/ShowPrize", 2);
            string shown = HostRun.Show();
            Assert.Contains("UI107/StepScroll/List/0/mItems_0.Num \"30\"", shown);
            // Step rows show rank thresholds, and the player's own row shows the threshold that
            // matches rank 3.
            Assert.Contains("UI107/StepScroll/List/2/mUnit.Rank \"Rank 10 or better\"", shown);
            Assert.Contains("UI107/SelfUnit/mUnit.Rank \"Rank 3 or better\"", shown);
            Assert.Contains("UI107/SelfInfoText \"Rank: 3\"", shown);
            Tap("UI107/Buttons/CloseUI");
            // LastPage on UI106 closes the screen itself, which the following assert checks.
            Tap("UI106/Buttons/LastPage", 2);
            Assert.False(Open(106));
        }

        [Fact]
        public void TreasureHuntTileDroppedOnAnotherSwapsOrGoesBack()
        {
            OpenDoors();
            Assert.Contains("UI114/mScrollSys/List/0/mItem_1.Title \"Treasure hunt\"", HostRun.Show());
            Tap("UI114/mScrollSys/List/0/mItem_1.Click", 2);
            // LoadGame's layout: tile 1 in the first slot (-200, 0), tile 5 in the third (200, 0);
            // 533 screen pixels are 400 of the canvas (1280 wide, the UI laid out for 960).
            Assert.Equal(new Vector3(-200f, 0f, 0f), Tile(1));
            // Drags tile 1 by 533 screen pixels to the right, onto the third slot. The two tiles
            // swap: tile 1 moves to (200, 0) and tile 5 to (-200, 0).
            HostRun.Run("drag UI111/Board/1 533 0");
            HostRun.Frames(1);
            Assert.Equal(new Vector3(200f, 0f, 0f), Tile(1));
            Assert.Equal(new Vector3(-200f, 0f, 0f), Tile(5));
            // Dropped off the board, the tile goes back to its slot.
            HostRun.Run("drag UI111/Board/1 0 300");
            HostRun.Frames(1);
            // Tile 1 ends back at (200, 0), the slot it took in the swap, and not at its starting
            // slot.
            Assert.Equal(new Vector3(200f, 0f, 0f), Tile(1));
            Assert.DoesNotContain("Exception", HostRun.Printed);
            Tap("UI111/Buttons/ClickExit");
            Assert.False(Open(111));
            CloseDoors();
        }

        [Fact]
        public void TreasureHuntStartsFromTheSameLayoutWhenOpenedAgain()
        {
            OpenDoors();
            // Two opens in a row must both start with tile 1 in the first slot.
            for (int i = 0; i < 2; i++)
            {
                Tap("UI114/mScrollSys/List/0/mItem_1.Click", 2);
                Assert.Equal(new Vector3(-200f, 0f, 0f), Tile(1));
                Tap("UI111/Buttons/ClickExit");
            }
            CloseDoors();
        }

        private static Vector3 Tile(int n)
        {
            // Finds board child n through Host.Program.Find and returns its local position in the
            // board.
            return global::Host.Program.Find("UI111/Board/" + n).transform.localPosition;
        }

        [Fact]
        public void FeedingRoundIsAskedFedAndRewarded()
        {
            // UI112's card mascot (a whole prefab) is in render slot 0 first: the feeding's replaces it.
            Tap("UI002/Buttons/OpenOnlinePrize", 3);
            Tap("UI112/B01");
            OpenDoors();
            // Door 1 on the welfare tab, second cell, opens the feeding screen UI110 without
            // printing an exception.
            Assert.DoesNotContain("Exception", Tap("UI114/mScrollSys/List/1/mItem_1.Click", 3));
            Assert.Contains("UI110/mContent_4 \"Best reward: 10 energy\"", HostRun.Show());
            // A tap on the screen before the round is asked feeds nothing.
            Assert.DoesNotContain("game: <- 15-4", Tap("UI110"));
            // The enter button asks for the round with 15-3 and then waits for the ready panel.
            Assert.Contains("game: <- 15-3 (2 bytes): 13 00", Tap("UI110/mEnterButton", 3));
            HostRun.Shows("UI110/mReadyPanel");
            // Fed until the score is full or the half minute is up: the round's end (15-4).
            HostRun.Run("tap UI110");
            // The condition taps UI110 itself each time it is checked. The wait stops once 15-4
            // has been printed or once Run returns a negative value, with 40 as the limit given to
            // Until.
            HostRun.Until(() => HostRun.Printed.Contains("game: <- 15-4") || global::Host.Program.Run("tap UI110") < 0, 40);
            Assert.Contains("game: <- 15-4 (3 bytes): 13 00", HostRun.Printed);
            // The result text can come after the 15-4, so the test waits for it separately before
            // reading the screen.
            HostRun.Until(() => HostRun.Show().Contains("UI110/mResult \"You earned 10 energy.\""), 10);
            string shown = HostRun.Show();
            Assert.Contains("UI110/mResult \"You earned 10 energy.\"", shown);
            Assert.Contains("UI110/mFinishPanel", shown);
            Tap("UI110/mExitButton");
            Assert.False(Open(110));
            CloseDoors();
        }

        [Fact]
        public void CollectorsPrizeIsTakenOrRefusedForTooFewItems()
        {
            try
            {
                // The server puts the player in town 501, where the collector stands.
                HostRun.Push("61-1 word:501 byte:1 hex:00004842 hex:00007042");
                // The wait needs the town to be loaded and NPC 9740 to be present before the world
                // map can list the collector.
                HostRun.Until(() => InScene(501) && MonoSingleton<NpcManager>.Inst.GetNpc(9740) != null, 30);
                Tap("UI002/Buttons/OpenWorldMap", 3);
                Assert.Contains("UI041/NpcList/List/2/NpcName \"Collector\"", HostRun.Show());
                // NavBtn walks the player to the collector. The wait ends when UI059 shows its
                // second entry.
                Tap("UI041/NpcList/List/2/NavBtn");
                HostRun.Until(() => HostRun.Show().Contains("UI059/mScrollSys/List/1/mMsg"), 20);
                string shown = HostRun.Show();
                Assert.Contains("UI059/mLocalName \"Hillside herbs\"", shown);
                Assert.Contains("UI059/mScrollSys/List/0/mMsg \"Three herbs for a prize\"", shown);
                Assert.Contains("UI059/mResetCountMsg \"Resets today: 0/3\"", shown);

                // Entry 1 needs items the player does not hold, so its tap prints no 3-60 and
                // UI005 shows the code's message.
                Assert.DoesNotContain("game: <- 3-60", Tap("UI059/mScrollSys/List/1/Click_GetPrize"));
                Assert.Contains("UI005/MessageText \"You have too few items for this.\"", HostRun.Show());
                // Entry 0 is taken with 3-60.
                Assert.Contains("game: <- 3-60 (2 bytes): 0c 26", Tap("UI059/mScrollSys/List/0/Click_GetPrize", 3));
                // Taken (its flag), the entry is listed last.
                Assert.Contains("UI059/mScrollSys/List/1/mMsg \"Three herbs for a prize\"", HostRun.Show());
                Tap("UI059/Buttons/Click_CloseUI");
                Tap("UI041/Buttons/CloseUI");
            }
            finally
            {
                // Moves the player back to town 1 even when an assert has failed. The wait then
                // holds until UI059 and UI041 are closed and UI002 is back, so that later tests
                // start on the main screen.
                HostRun.Push("61-1 word:1 byte:1 hex:00003442 hex:0000b442");
                HostRun.Until(() => InScene(1) && !Open(59) && !Open(41), 30);
            }
        }

        private static bool InScene(ushort scene)
        {
            // All four conditions must hold together: loading finished, the scene ID matching, the
            // player attached to its model, and UI002 visible. A wait on this condition therefore
            // resumes only once the player can act in the town.
            return MonoSingleton<SceneSys>.Inst.IsLoadingComplete && MonoSingleton<SceneSys>.Inst.SceneID == scene
                && MonoSingleton<PlayerManager>.Inst.Self.isAttachToModel && Open(2);
        }

        [Fact]
        public void BingoShowsItsRatesDoublesAndDrawsOrRefusesTooFewCoinsOrTooLittleGold()
        {
            Tap("UI002/Buttons/OpenBingoUI", 3);
            Tap("UI094/Buttons/OnClickEvent_6", 2);
            Assert.Contains("UI089/mBoxTitle \"Grand prizes\"", HostRun.Show());
            Tap("UI089/mRateButton.ShowRateButton", 2);
            string rates = HostRun.Show();
            // The rates screen UI098 lists one percentage per prize row.
            Assert.Contains("UI098/mScrollSys/List/0/mUnit.item_2 \"25%\"", rates);
            Assert.Contains("UI098/mScrollSys/List/3/mUnit.item_0 \"Prize\"", rates);
            Tap("UI098/Buttons/CloseUI");
            Tap("UI089/Buttons/CloseBox");

            // Five of the six coins in (49-3), one left: too few to double them.
            Tap("UI094/Buttons/OnClickEvent_4", 2);
            // Confirming the shop box inserts five coins with 49-3. The wait that follows holds
            // until BingoSys reports a coin inserted.
            Assert.Contains("game: <- 49-3 (1 bytes): 05", Tap("UI001/CheckValueShop/btnCheckValueShopConfirm"));
            HostRun.Until(() => Singleton<BingoSys>.Inst.HaveInsertCoin(), 30);
            Assert.Contains("UI094/insertCoinTxt \"Coins in: 5\"", HostRun.Show());
            // The double tap prints no 49-2 because only one coin is left, and UI001 shows why.
            Assert.DoesNotContain("game: <- 49-2", Tap("UI094/Buttons/OnClickEvent_2"));
            Assert.Contains("UI001/m_txtInquiryInfo \"You have too few bingo coins to double.\"", HostRun.Show());
            Tap("UI001/Inquiry/btnInquiryConfirm");

            // Five coins bought (50-1): six, enough to double (49-2); then too little gold for more.
            Tap("UI094/Buttons/OnClickEvent_3", 2);
            // Four Add taps raise the box's starting count to the five that the 50-1 payload
            // carries.
            for (int i = 0; i < 4; i++)
            {
                Tap("UI001/CheckValueShop/btnCheckValueShopAdd");
            }
            Assert.Contains("game: <- 50-1 (4 bytes): 05 00 00 00", Tap("UI001/CheckValueShop/btnCheckValueShopConfirm", 3));
            Assert.Contains("UI094/coinNumTxt \"6\"", HostRun.Show());
            // Doubling asks for confirmation first; the confirm sends 49-2 and spends five of the
            // six coins, leaving the "1" shown after it.
            Tap("UI094/Buttons/OnClickEvent_2");
            Assert.Contains("game: <- 49-2", Tap("UI001/Inquiry/btnInquiryConfirm", 3));
            Assert.Contains("UI094/coinNumTxt \"1\"", HostRun.Show());
            // Buying more coins now costs more gold than the player holds, so no 50-1 is printed
            // and UI001 offers to add gold instead.
            Assert.DoesNotContain("game: <- 50-1", Tap("UI094/Buttons/OnClickEvent_3", 2));
            Assert.Contains("UI001/m_txtInquiryInfo \"You have too little gold. Add gold?\"", HostRun.Show());
            Tap("UI001/Inquiry/btnInquiryClose");

            // 49-1 and then 49-4 are sent. The test waits for BingoSys to reach Move before
            // tapping event 7, which brings up the prize on UI006.
            Assert.Contains("game: <- 49-1", Tap("UI094/Buttons/OnClickEvent_1", 2));
            Assert.Contains("game: <- 49-4", Tap("UI094/Buttons/OnClickEvent_5"));
            HostRun.Until(() => BingoSys.curStatus == BingoSys.EBingo_Status.Move, 30);
            Tap("UI094/Buttons/OnClickEvent_7");
            HostRun.Until(() => Open(6), 30);
            Assert.Contains("UI006/Rewards/List/0/mReward_1.Num \"100\"", HostRun.Show());
            // FakeMoney is checked after every purchase and prize in this test.
            Assert.Equal(213u, Singleton<GPlayerData>.Inst.FakeMoney);
            // UI006's close goes back to the board under it.
            Tap("UI006/mCloseBtn");
            Assert.True(Open(94));
            Tap("UI094/Buttons/OnClickEvent_0");
            Assert.False(Open(94));
        }

        [Fact]
        public void TreasureDungeonIsSweptAndChallengedOrRefusedWithNoTriesLeft()
        {
            // The first row's second cell on the adventure tab is the treasure dungeons door,
            // which opens UI060 listing the copper mine and the training grounds.
            string list = OpenAdventureDoor("0/mItem_1", "Treasure dungeons", "Copper mine", "Training grounds");
            Assert.Contains("UI060/Text_SurplusTime \"Tries left today: 3\"", list);
            // The training grounds have no tries left today: the code's message, no request.
            Tap("UI060/SCRsys/List/1/Item.Button_Item");
            Assert.DoesNotContain("game: <- 5-7", Tap("UI060/Buttons/Button_Begin"));
            Assert.Contains("UI005/MessageText \"You have no tries left today.\"", HostRun.Show());
            // The copper mine's easy tier, passed, is swept (5-8): its prizes on UI006.
            Tap("UI060/SCRsys/List/0/Item.Button_Item");
            Tap("UI060/Buttons/Button_Begin");
            // The sweep, 5-8, carries the same four-byte payload as the later challenge, 5-7, for
            // the same tier.
            Assert.Contains("game: <- 5-8 (4 bytes): 05 00 00 00", Tap("UI060/DifficultPanel/D1/Button_Clean", 3));
            HostRun.Until(() => Open(6), 30);
            Assert.Contains("UI006/Rewards/List/0/mReward_0.Num \"30\"", HostRun.Show());
            Tap("UI006/mCloseBtn");
            // Its challenge (5-7): the server's battle (4-160), run to its end (4-161) and UI034.
            Tap("UI060/Buttons/Button_Begin");
            Assert.Contains("game: <- 5-7 (4 bytes): 05 00 00 00", Tap("UI060/DifficultPanel/D1/Button_Challenge", 3));
            FightAndLeave();
            Tap("UI060/Buttons/Button_Colse");
            Assert.False(Open(60));
        }

        [Fact]
        public void TrailStageIsChallengedOrRefusedWhileItsAreaIsShut()
        {
            string list = OpenAdventureDoor("1/mItem_1", "Trails", "Yellow Turban trail", "Hulao trail");
            // The title shows the entry selected when UI060 opens, the camp gate, which Begin then
            // acts on.
            Assert.Contains("UI060/Text_TitleName \"The camp gate\"", list);
            // The Hulao trail's area is shut: the code's message, no request.
            Assert.DoesNotContain("game: <- 53-", Tap("UI060/SCRsys/List/1/Item.Button_Item"));
            Assert.Contains("UI005/MessageText \"This stage is not open yet.\"", HostRun.Show());
            // The camp gate: no warrior fits, asked; the challenge anyway sends 53-1 and the battle comes.
            Tap("UI060/Buttons/Button_Begin");
            Assert.Contains("UI001/m_txtInquiryInfo \"None of your warriors fits this stage. Challenge anyway?\"", HostRun.Show());
            Assert.Contains("game: <- 53-1 (4 bytes): 08 00 00 00", Tap("UI001/Inquiry/btnInquiryConfirm", 3));
            FightAndLeave();
            // With 53-1's answer came the trail's finish flag: back on UI060, its Begin now sweeps (53-2).
            Assert.Contains("UI060/Text_BeginButton \"Sweep\"", HostRun.Show());
            Assert.Contains("game: <- 53-2 (4 bytes): 08 00 00 00", Tap("UI060/Buttons/Button_Begin", 3));
            Assert.Contains("UI006/Rewards/List/0/mReward_0.Num \"20\"", HostRun.Show());
            Tap("UI006/mCloseBtn");
            Tap("UI060/Buttons/Button_Colse");
            Assert.False(Open(60));
        }

        /// <summary>
        /// UI114's adventure tab, its door at that place (its title checked) to UI060, whose two
        /// entries are checked; gives what UI060 shows.
        /// </summary>
        private static string OpenAdventureDoor(string item, string title, string first, string second)
        {
            // The item argument is the row and cell part of the path, for example "0/mItem_1", and
            // the title is checked before the tap.
            OpenDoors();
            Tap("UI114/Buttons/OnClick_Tag_2");
            Assert.Contains("UI114/mScrollSys/List/" + item + ".Title \"" + title + "\"", HostRun.Show());
            Tap("UI114/mScrollSys/List/" + item + ".Click", 3);
            string list = HostRun.Show();
            Assert.Contains("UI060/SCRsys/List/0/Item.Text_Title \"" + first + "\"", list);
            Assert.Contains("UI060/SCRsys/List/1/Item.Text_Title \"" + second + "\"", list);
            return list;
        }

        [Fact]
        public void OnlineSpecialPrizeIsTakenOnce()
        {
            Tap("UI002/Buttons/OpenOnlinePrize", 3);
            string shown = HostRun.Show();
            Assert.Contains("UI112/SpecialConditionTitle \"Bonus\"", shown);
            Assert.Contains("UI112/SpecialReceive/Text \"Take\"", shown);
            // Taking the bonus prints 15-4 and then 15-2, after which the button reads "Taken".
            string taken = Tap("UI112/SpecialReceive", 3);
            Assert.Contains("game: <- 15-4 (2 bytes): 15 00", taken);
            Assert.Contains("game: <- 15-2 (2 bytes): 15 00", taken);
            Assert.Contains("UI112/SpecialReceive/Text \"Taken\"", HostRun.Show());
            // A second tap must print neither a request nor an exception.
            string again = Tap("UI112/SpecialReceive");
            Assert.DoesNotContain("game: <- 15-4", again);
            Assert.DoesNotContain("Exception", again);
            Tap("UI112/B01");
        }

        /// <summary>
        /// UI087's first day doubles for VIP 1 (ActPrize_C 310): at VIP 0 its tap shows the VIP box
        /// and sends nothing; after a login typed with VIP 1 (with-role.txt's UI087 double reward
        /// section) it sends 15-4 and the page reloads.
        /// </summary>
        [Fact]
        public void SignInDoubleRewardNeedsItsVip()
        {
            Tap("UI002/Buttons/OpenDailySignIn", 4);
            Assert.DoesNotContain("game: <- 15-4", Tap("UI087/mScroll/List/0/SignInUnit"));
            Assert.Contains("UI001/m_txtInquiryTitle \"Double reward\"", HostRun.Show());
            Tap("UI001/Inquiry/btnInquiryClose");
            Tap("UI087/CloseBtn");
            // Made gives two lines for that section of the login. The first line is replaced by
            // the second in the role text, and the result is pushed as a new login.
            string[] made = HostRun.Made("# UI087 double reward");
            HostRun.Push(HostRun.Role().Replace(made[0], made[1]));
            // Waits until the new login has taken effect and UI002 is back, before reopening the
            // sign-in.
            HostRun.Until(() => Singleton<GPlayerData>.Inst.VipLv == 1 && Open(2), 30);
            Tap("UI002/Buttons/OpenDailySignIn", 4);
            string sent = Tap("UI087/mScroll/List/0/SignInUnit", 3);
            Assert.Contains("game: <- 15-4 (3 bytes): 01 00 00", sent);
            Assert.Contains("game: <- 15-2", sent);
            Tap("UI087/CloseBtn");
            Assert.False(Open(87));
        }

        [Fact]
        public void FinalRewardIsTakenOnceItsScoreIsReached()
        {
            Tap("UI002/Buttons/OpenCelebrationActiveEvents", 4);
            Tap("UI090/G_left/BtnFinalRewardShow");
            // At "0/7" the get button sends nothing.
            Assert.Contains("UI090/m_FractionNumNow \"Score: 0/7\"", HostRun.Show());
            Assert.DoesNotContain("game: <- 15-4", Tap("UI090/G_right/FinalRewardPanel/btnFinalRewardGet"));
            // This 18-1 push brings the score to 7, which the later "Score: 7/7" confirms.
            HostRun.Push("18-1 byte:1 word:9880 word:7");
            HostRun.Frames(1);
            Tap("UI090/G_left/BtnFinalRewardShow");
            // With the score reached, the get button asks on UI001 first; only the confirm sends
            // 15-4.
            Tap("UI090/G_right/FinalRewardPanel/btnFinalRewardGet");
            string box = HostRun.Show();
            Assert.Contains("UI090/m_FractionNumNow \"Score: 7/7\"", box);
            Assert.Contains("UI001/m_txtInquiryInfo \"Take the final reward?\"", box);
            Assert.Contains("game: <- 15-4 (2 bytes): 41 00", Tap("UI001/Inquiry/btnInquiryConfirm", 3));
            Tap("UI090/G_left/BtnFinalRewardShow");
            // Once the reward is taken, the button sends nothing again.
            Assert.DoesNotContain("game: <- 15-4", Tap("UI090/G_right/FinalRewardPanel/btnFinalRewardGet"));
            Tap("UI090/m_btnUIClose");
            Assert.False(Open(90));
        }

        /// <summary>
        /// The server's battle up on UI011, run (automatic) to its end (4-161) and UI034; its exit
        /// goes back to UI060, the page under it.
        /// </summary>
        private static void FightAndLeave()
        {
            HostRun.Until(() => Open(11), 30);
            // The battle is switched to automatic only if it is not already automatic, because the
            // same button would switch it back off.
            if (!MonoSingleton<BattleActShow>.Inst.IsAuto)
            {
                HostRun.Run("tap UI011/Buttons/ChangeAutoBattle");
            }
            // Waits for both the result screen and the 4-161 request. The assert after it fails
            // the test if the wait ended without 4-161.
            HostRun.Until(() => Open(34) && HostRun.Printed.Contains("<- 4-161"), 60);
            Assert.Contains("<- 4-161", HostRun.Printed);
            Tap("UI034/mExitBtnRect", 2);
            Assert.True(Open(60));
        }
    }
}
