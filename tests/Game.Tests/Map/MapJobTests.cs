using System;
using Game.Tests.ScreenPrefabs;
using UnityEngine;
using Xunit;

namespace Game.Tests.Map
{
    /// <summary>
    /// The map jobs from the with-role login (HostRun), tapped as Host/examples/map.txt taps them: the
    /// joystick's move, the world map's refusal in a scene without a map and its travel to another
    /// town, the mission navigation, the diary's give-up, the local map's walk to an NPC and the pub's gift. A test
    /// that moves the player or hands him missions gives them back (the login's scene 1 at (45, 90),
    /// main mission 9001), so UI002 stays as the boot left it.
    /// </summary>
    [Collection("EngineLoop")]
    public class MapJobTests : IClassFixture<HostRunFixture>
    {
        /// <summary>The server's move back to the login's place: scene 1, branch 1, (45, 90).</summary>
        private const string BackToLoginScene = "61-1 word:1 byte:1 hex:00003442 hex:0000b442";

        /// <summary>The server's move into town 500 at (30, 40).</summary>
        private const string IntoTown500 = "61-1 word:500 byte:1 hex:0000f041 hex:00002042";

        public MapJobTests()
        {
            HostRun.Boot();
            HostRun.Mark();
        }

        private static bool InScene(ushort scene)
        {
            return MonoSingleton<SceneSys>.Inst.IsLoadingComplete && MonoSingleton<SceneSys>.Inst.SceneID == scene
                && MonoSingleton<PlayerManager>.Inst.Self.isAttachToModel;
        }

        private static bool Visible(int id)
        {
            return MonoSingleton<UGUIManager>.Inst.IsUIVisible(id);
        }

        private static T Screen<T>(int id) where T : BaseUGUI
        {
            return MonoSingleton<UGUIManager>.Inst.GetUIComponent(id) as T;
        }

        private static string Message()
        {
            UnityEngine.UI.Text text = GameObject.Find("UI005/MessageText")?.GetComponent<UnityEngine.UI.Text>();
            return text != null ? text.text : null;
        }

        /// <summary>The server moves the player into town 500 (typed on its input).</summary>
        private static void EnterTown500()
        {
            HostRun.Push(IntoTown500);
            HostRun.Until(() => InScene(500) && MonoSingleton<NpcManager>.Inst.GetNpc(501) != null && Visible(2), 30);
            Assert.True(InScene(500));
        }

        /// <summary>The talk closed, the map closed, the player back in the login's scene.</summary>
        private static void BackHome()
        {
            for (int i = 0; i < 3 && Visible(46); i++)
            {
                HostRun.Run("tap UI046/NextBtn");
                HostRun.Frames(0.2);
            }
            HostRun.Push(BackToLoginScene);
            HostRun.Until(() => InScene(1) && Visible(2) && !Visible(4), 30);
            HostRun.Frames(0.5);
        }

        /// <summary>The 3-5 move that the game server prints for the player's place now.</summary>
        private static string MoveNow()
        {
            Vector3 at = MonoSingleton<PlayerManager>.Inst.Self.Position;
            byte[] body = new byte[6];
            BitConverter.GetBytes(Singleton<GPlayerData>.Inst.LocalSceneID).CopyTo(body, 0);
            BitConverter.GetBytes((ushort)(at.x * 10f)).CopyTo(body, 2);
            BitConverter.GetBytes((ushort)(at.z * 10f)).CopyTo(body, 4);
            return "game: <- 3-5 (6 bytes): " + BitConverter.ToString(body).Replace('-', ' ').ToLowerInvariant();
        }

        /// <summary>The door of that title on UI114's adventure tab (UI002's active doors), tapped.</summary>
        private static void OpenAdventureDoor(string title)
        {
            HostRun.Run("tap UI002/Buttons/OpenActiveDoor");
            HostRun.Until(() => Visible(114), 10);
            HostRun.Run("tap UI114/Buttons/OnClick_Tag_2");
            string line = Array.Find(HostRun.Show().Split('\n'), l => l.EndsWith(".Title \"" + title + "\""));
            HostRun.Run("tap " + line.Substring(0, line.IndexOf(".Title")) + ".Click");
        }

        /// <summary>UI012 closed by its close button, then UI114 by its own.</summary>
        private static void CloseDoors()
        {
            if (Visible(12))
            {
                HostRun.Run("tap UI012/CloseBtn");
            }
            HostRun.Until(() => !Visible(12), 10);
            if (Visible(114))
            {
                HostRun.Run("tap UI114/Buttons/OnClick_CloseUI");
            }
            HostRun.Until(() => Visible(2) && !Visible(114), 10);
        }

        [Fact]
        public void JoystickDragMovesThePlayerAndSendsTheMove()
        {
            HostRun.Until(() => Visible(49), 10);
            Vector3 before = MonoSingleton<PlayerManager>.Inst.Self.Position;

            HostRun.Run("drag UI049 0 100");
            HostRun.Until(() => HostRun.Printed.Contains(MoveNow()), 10);

            // Dragged up, the player walks forward (the camera's forward: +z) and the move goes out.
            Assert.True(MonoSingleton<PlayerManager>.Inst.Self.Position.z > before.z);
            Assert.Contains(MoveNow(), HostRun.Printed);
        }

        [Fact]
        public void WorldMapTravelsToAnotherTownThroughItsPortal()
        {
            try
            {
                // The login scene shows no map: the code's message, no request.
                HostRun.Run("tap UI002/Buttons/OpenWorldMap");
                HostRun.Until(() => Message() == "This place has no map.", 5);
                Assert.Equal("This place has no map.", Message());
                Assert.DoesNotContain("game: <- 3-21", HostRun.Printed);

                // The server moves the player into town 500: its name shows on UI061.
                EnterTown500();
                HostRun.Until(() => Visible(61), 10);
                Assert.Contains("UI061/PeaceScenetxt \"Eastgate\"", HostRun.Show());

                // The map asks the server for its pub state (3-21) the first time it opens after the login.
                bool asks = Singleton<PubSys>.Inst.isNeedRefresh;
                string first = Singleton<PubSys>.Inst.firstOpen ? "01" : "00";
                HostRun.Run("tap UI002/Buttons/OpenWorldMap");
                HostRun.Until(() => Visible(41), 10);
                if (asks)
                {
                    Assert.Contains("game: <- 3-21 (1 bytes): " + first, HostRun.Printed);
                }
                else
                {
                    Assert.DoesNotContain("game: <- 3-21", HostRun.Printed);
                }
                Assert.Contains("UI041/WorldMapTextureRoot/TownImage_501/townName \"Hillside\"", HostRun.Show());

                // The closed town refuses with the code's message.
                HostRun.Run("tap UI041/WorldMapBtnRoot/TownBtn_502");
                Assert.Equal("That place is not open yet.", Message());

                HostRun.Run("tap UI041/WorldMapBtnRoot/TownBtn_501");
                HostRun.Run("tap UI041/Buttons/TeleportScene");
                HostRun.Until(() => InScene(501), 30);

                Assert.Contains("game: <- 61-1 (2 bytes): f5 01", HostRun.Printed);
                Assert.Equal(501, Singleton<GPlayerData>.Inst.LocalSceneID);
                Assert.Equal(50f, MonoSingleton<PlayerManager>.Inst.Self.Position.x);
                Assert.Equal(60f, MonoSingleton<PlayerManager>.Inst.Self.Position.z);
            }
            finally
            {
                BackHome();
            }
        }

        [Fact]
        public void NavigationWalksToTheMissionsNpcAndItsEventMovesTheMission()
        {
            try
            {
                EnterTown500();
                HostRun.Until(() => Visible(51), 10);
                UI051_MissionNavigation nav = Screen<UI051_MissionNavigation>(51);

                // The country navigation before the bridge is crossed: the code's message, no request.
                HostRun.Run("tap UI051/Buttons/Button_CountryNavigationOnClick");
                Assert.Equal("Country missions open once the bridge is crossed.", Message());

                // The server ends the boot's mission 9001 and hands the player main mission 9500 (step 0:
                // the gatekeeper, NPC 500).
                HostRun.Push("18-1 byte:0 word:9001 word:0");
                HostRun.Push("18-1 byte:1 word:9500 word:0");
                HostRun.Until(() => nav.MissionExplain.Text_Explain.text == "Talk to the gatekeeper at the east gate.", 10);
                Assert.Equal("The gatekeeper", nav.MissionExplain.Text_Title.text);

                HostRun.Run("tap UI051/Buttons/Button_MainNavigationOnClick");
                HostRun.Until(() => nav.MissionExplain.Text_Explain.text == "Report to the captain in Hillside.", 30);

                // The player walked to the gatekeeper and his event 500 went out; its answer moved the mission on.
                Assert.Equal("Report to the captain in Hillside.", nav.MissionExplain.Text_Explain.text);
                Assert.Contains("game: <- 19-10 (10 bytes): f4 01 00 00 00 02 00 00 00 00", HostRun.Printed);
                Assert.True(Vector3.Distance(MonoSingleton<PlayerManager>.Inst.Self.Position, new Vector3(35f, 0f, 45f)) <= 2.6f);
                Assert.False(Singleton<TSM_EventManager>.Inst.InEvent);

                // His talk shows; tapped through, it closes.
                HostRun.Until(() => Visible(46), 10);
                Assert.Equal("Halt! The gate is closed after dark.", Screen<UI046_Talk>(46).TalkText.text);
                HostRun.Run("tap UI046/NextBtn");
                HostRun.Run("tap UI046/NextBtn");
                HostRun.Until(() => !Visible(46), 10);
            }
            finally
            {
                // The server gives the login's mission back.
                HostRun.Push("18-1 byte:0 word:9500 word:0");
                HostRun.Push("18-1 byte:1 word:9001 word:0");
                BackHome();
            }
        }

        [Fact]
        public void DiaryGivesUpTheCountryMission()
        {
            try
            {
                HostRun.Push("18-2 byte:1 word:251");
                HostRun.Until(() => Singleton<GPlayerData>.Inst.CheckFlagAy(251), 10);
                HostRun.Run("tap UI002/Buttons/OpenDiary");
                HostRun.Until(() => Visible(44), 10);
                UI044_MissionDiary diary = Screen<UI044_MissionDiary>(44);
                // The login's chapter and its main mission 9001, by name.
                string list = HostRun.Show();
                Assert.Contains("UI044/DiarySCRsys/List/0/Item.Name \"The road east\"", list);
                Assert.Contains("UI044/DiarySCRsys/List/1/Item.Name \"Into the east\"", list);

                // No country mission yet (the default one): its tab refuses, and a give-up sends nothing.
                HostRun.Run("tap UI044/Buttons/Button_ChangeStage_2");
                Assert.Equal("You have no country mission yet.", Message());
                HostRun.Run("tap UI044/Buttons/Button_GiveUpOnClick");
                HostRun.Run("tap UI001/Inquiry/btnInquiryConfirm");
                HostRun.Push("18-1 byte:1 word:12500 word:0");
                HostRun.Until(() => Singleton<MissionNavInfoSys>.Inst.CountryMission.GetFlagID() == 12500, 10);
                Assert.DoesNotContain("game: <- 18-34", HostRun.Printed);

                // With a country mission taken, the tab of missions not taken refuses: the code's message.
                HostRun.Run("tap UI044/Buttons/Button_ChangeStage_1");
                Assert.Equal("Finish or give up your country mission first.", Message());

                HostRun.Run("tap UI044/Buttons/Button_ChangeStage_2");
                Assert.Equal("Walk the east gate with the gatekeeper.", diary.Text_Content.text);
                HostRun.Run("tap UI044/Buttons/Button_GiveUpOnClick");
                HostRun.Run("tap UI001/Inquiry/btnInquiryConfirm");
                HostRun.Until(() => Singleton<MissionNavInfoSys>.Inst.CountryMission.isDefault, 10);

                // The mission went back to the server, which cleared its flag: the diary's default country mission.
                Assert.Contains("game: <- 18-34 (2 bytes): d4 30", HostRun.Printed);
                Assert.False(Singleton<GPlayerData>.Inst.CheckDynamicFlag(12500));
            }
            finally
            {
                if (Visible(44))
                {
                    HostRun.Run("tap UI044/Buttons/Button_Close");
                }
                // The server takes the bridge flag back.
                HostRun.Push("18-2 byte:0 word:251");
                HostRun.Until(() => !Singleton<GPlayerData>.Inst.CheckFlagAy(251) && Visible(2), 10);
            }
        }

        [Fact]
        public void LocalMapWalksToAnNpcWhoseEventTalks()
        {
            try
            {
                EnterTown500();
                HostRun.Run("tap UI002/Buttons/OpenWorldMap");
                HostRun.Until(() => Visible(41), 10);
                string shown = HostRun.Show();
                Assert.Contains("UI041/NpcList/List/0/NpcName \"Gatekeeper\"", shown);
                Assert.Contains("UI041/NpcList/List/1/NpcName \"Captain\"", shown);
                Assert.DoesNotContain("UI041/NpcList/List/2/", shown);

                // The gatekeeper tapped on the list: the player walks to him, his event starts and talks.
                HostRun.Run("tap UI041/NpcList/List/0/NavBtn");
                HostRun.Until(() => Visible(46), 30);
                Assert.Contains("game: <- 19-10 (10 bytes): f4 01 00 00 00 02 00 00 00 00", HostRun.Printed);
                UI046_Talk talk = Screen<UI046_Talk>(46);
                Assert.Equal("Halt! The gate is closed after dark.", talk.TalkText.text);
                HostRun.Run("tap UI046/NextBtn");
                Assert.Equal("The captain sent me to help you.", talk.TalkText.text);
                HostRun.Run("tap UI046/NextBtn");
                HostRun.Until(() => !Visible(46), 10);
                Assert.False(Visible(46));

                // Once the event has ended, tapped again while the player stands by him, his event starts at once.
                HostRun.Until(() => !Singleton<TSM_EventManager>.Inst.InEvent, 10);
                HostRun.Run("tap UI041/NpcList/List/0/NavBtn");
                HostRun.Until(() => Visible(46), 10);
                Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(HostRun.Printed, "game: <- 19-10 ").Count);
            }
            finally
            {
                // The event's answer moved mission 9500 on: the server takes it back.
                HostRun.Push("18-1 byte:0 word:9500 word:0");
                BackHome();
            }
        }
        [Fact]
        public void NewHandTeachingStepOpensTheMapAndAsksForItsFlag()
        {
            try
            {
                // The server takes the new-hand end flag and moves the player into town 500: the
                // new-hand teaching 500 opens on its intro.
                HostRun.Push("18-2 byte:0 word:800");
                HostRun.Push("18-2 byte:0 word:1996");
                HostRun.Until(() => !Singleton<GPlayerData>.Inst.CheckFlagAy(1996), 10);
                HostRun.Push(IntoTown500);
                HostRun.Until(() => Visible(56), 30);
                string shown = HostRun.Show();
                Assert.Contains("UI056/TeachUI_Title \"Finding your way\"", shown);
                Assert.Contains("UI056/Model_Talk \"Welcome, traveller! Let me show you around.\"", shown);

                // Its first step waits for the world map, which the player opens.
                HostRun.Run("tap UI056/TeachUIGroup/OnClick_Next");
                HostRun.Frames(0.5);
                Assert.Contains("UI056/Model_Talk \"Open the map to see where you are.\"", HostRun.Show());
                HostRun.Run("tap UI002/Buttons/OpenWorldMap");
                HostRun.Until(() => HostRun.Printed.Contains("game: <- 4-55"), 10);

                // The map open, the step asks the server for the teaching's flag 800; the answer gives
                // it and the last step shows, which a tap ends.
                Assert.Contains("game: <- 4-55 (2 bytes): 20 03", HostRun.Printed);
                HostRun.Until(() => Singleton<GPlayerData>.Inst.CheckFlagAy(800), 10);
                HostRun.Frames(0.5);
                Assert.Contains("UI056/Model_Talk \"Well done. Tap anywhere to go on.\"", HostRun.Show());
                HostRun.Run("tap UI056/ArrowGroup/Arrow_NextButton");
                HostRun.Until(() => !Visible(56), 10);
                Assert.False(Visible(56));
            }
            finally
            {
                // The server gives the end flag back and takes the teaching's flag (so it can run again).
                HostRun.Push("18-2 byte:1 word:1996");
                HostRun.Push("18-2 byte:0 word:800");
                HostRun.Until(() => Singleton<GPlayerData>.Inst.CheckFlagAy(1996), 10);
                BackHome();
            }
        }

        [Fact]
        public void BuffsShowOnUI007AndOneIsCancelled()
        {
            try
            {
                // The server gives two buffs: UI002's buff button shows; it opens UI007's list.
                HostRun.Push("46-1 byte:2 word:500 hex:0000000070f1f040 dword:10 dword:0 word:501 hex:0000000070f1f040 dword:0 dword:5");
                HostRun.Until(() => Singleton<BufSys>.Inst.buffInfoAy[1].Buff.ID == 501, 10);
                HostRun.Run("tap UI002/btnBuf");
                HostRun.Until(() => Visible(7), 10);
                HostRun.Frames(0.5);
                string shown = HostRun.Show();
                Assert.Contains("UI007/BufSCRsys/List/0/bufItem.LblName \"Swift step\"", shown);
                Assert.Contains("UI007/BufSCRsys/List/1/bufItem.LblName \"Well fed\"", shown);
                // Only the first can be cancelled.
                Assert.Contains("UI007/BufSCRsys/List/0/bufItem.BtnCancel button", shown);
                Assert.DoesNotContain("UI007/BufSCRsys/List/1/bufItem.BtnCancel button", shown);

                // Its cancel goes to the server (slot 0, buff 500); the answer leaves the other one.
                HostRun.Run("tap UI007/BufSCRsys/List/0/bufItem.BtnCancel");
                HostRun.Until(() => Singleton<BufSys>.Inst.buffInfoAy[0].Buff.ID == 501, 10);
                Assert.Contains("game: <- 46-2 (3 bytes): 00 f4 01", HostRun.Printed);
                HostRun.Frames(0.5);
                shown = HostRun.Show();
                Assert.Contains("UI007/BufSCRsys/List/0/bufItem.LblName \"Well fed\"", shown);
                Assert.DoesNotContain("UI007/BufSCRsys/List/1/bufItem.LblName", shown);
                Assert.DoesNotContain("Exception", HostRun.Printed);
            }
            finally
            {
                // The server ends the buffs: the list, empty, closes itself.
                HostRun.Push("46-1 byte:0");
                HostRun.Until(() => Singleton<BufSys>.Inst.buffInfoAy[0].Buff.ID == 0 && !Visible(7), 10);
            }
        }

        [Fact]
        public void WorldMapShowsTheTownPubsHeroes()
        {
            try
            {
                // The pubs' heroes came with 3-21's answer (the map's first opening after the login):
                // town 500's pub 101 holds warriors 1 and 3, shown when the town is picked.
                EnterTown500();
                HostRun.Run("tap UI002/Buttons/OpenWorldMap");
                HostRun.Until(() => Visible(41), 10);
                HostRun.Run("tap UI041/WorldMapBtnRoot/TownBtn_500");
                HostRun.Frames(0.5);
                string shown = HostRun.Show();
                Assert.Contains("UI041/mTownWarriorBtnImgAy_0\n", shown);
                Assert.Contains("UI041/mTownWarriorBtnImgAy_1\n", shown);
                Assert.DoesNotContain("UI041/mTownWarriorBtnImgAy_2", shown);
                Assert.Equal(new ushort[] { 1, 3 }, Singleton<WorldMapSys>.Inst.GetPubNoWarriorList(101).ToArray());

                Assert.Contains("UI041/TownWarriorBtnContainer\n", shown);

                // A town without a pub shows its no-heroes text instead.
                HostRun.Run("tap UI041/WorldMapBtnRoot/TownBtn_501");
                HostRun.Frames(0.5);
                shown = HostRun.Show();
                Assert.Contains("UI041/NoTownWarriorText", shown);
                Assert.DoesNotContain("UI041/TownWarriorBtnContainer\n", shown);
            }
            finally
            {
                HostRun.Run("tap UI041/Buttons/CloseUI");
                BackHome();
            }
        }
        [Fact]
        public void PubListsItsHeroesAndAShutPubShowsItsTip()
        {
            try
            {
                // The adventure door opens UI012's pub of kind 101: the pubs' heroes come with 3-21
                // (asked once a login; the world map may have asked it already).
                bool asks = Singleton<PubSys>.Inst.isNeedRefresh;
                OpenAdventureDoor("The pub");
                HostRun.Until(() => HostRun.Show().Contains("UI012/G_top_Lbl_Title \"Pub\""), 10);
                Assert.Equal(asks, HostRun.Printed.Contains("game: <- 3-21"));
                string shown = HostRun.Show();
                Assert.Contains("UI012/G_top_Lbl_Title \"Pub\"", shown);
                Assert.Contains("UI012/G_left_G02/PubSCRsys/List/1/pubItem.PubObj", shown);
                Assert.DoesNotContain("UI012/G_left_G02/PubSCRsys/List/2/pubItem.PubObj", shown);

                // Warrior 1 chosen: his feeling of the pub's 100.
                HostRun.Run("tap UI012/G_left_G02/PubSCRsys/List/0/pubItem.Btn");
                Assert.Contains("UI012/FeelingText \"10/100\"", HostRun.Show());

                // Pub 102, not open yet (its flag): its tip, no request. The login's bag holds no gift
                // the hero wants: the gift sends nothing.
                HostRun.Mark();
                HostRun.Run("tap UI012/G_left_G02/Buttons/Pub_102");
                Assert.Equal("The Hillside pub opens once you have been to Hillside.", Message());
                HostRun.Run("tap UI012/G_left_G02/Buttons/OnGift");
                HostRun.Frames(0.5);
                Assert.DoesNotContain("game: <- 3-21", HostRun.Printed);
                Assert.DoesNotContain("game: <- 3-22", HostRun.Printed);
            }
            finally
            {
                CloseDoors();
            }
        }

        [Fact]
        public void PubGiftGoesToTheHeroWhoWantsItAndRaisesHisFeeling()
        {
            try
            {
                // Warrior 3 wants the login's plum wine (bag slot 11): the gift sends 3-22 (his row 501,
                // item 9760, one), whose answer thanks him (UI005, UI006).
                OpenAdventureDoor("The pub");
                HostRun.Until(() => HostRun.Show().Contains("UI012/G_top_Lbl_Title \"Pub\""), 10);
                HostRun.Run("tap UI012/G_left_G02/PubSCRsys/List/1/pubItem.Btn");
                Assert.Contains("UI012/FeelingText \"0/100\"", HostRun.Show());
                HostRun.Run("tap UI012/G_left_G02/Buttons/OnGift");
                HostRun.Until(() => Message() == "趙雲 liked your Plum wine x1." && Visible(6), 10);
                Assert.Contains("game: <- 3-22 (6 bytes): f5 01 20 26 01 00", HostRun.Printed);
                Assert.Contains("UI006/mTitle \"Gift\"", HostRun.Show());
            }
            finally
            {
                if (Visible(6))
                {
                    HostRun.Run("tap UI006/mCloseBtn");
                }
                CloseDoors();
            }
        }

        [Fact]
        public void JailAsksItsRoomsAndHiresAndReleasesItsPrisoners()
        {
            try
            {
                // The adventure door opens UI012's jail: its rooms come with 3-50, two prisoners, a
                // room to buy and seven locked.
                OpenAdventureDoor("The jail");
                HostRun.Until(() => HostRun.Show().Contains("UI012/G_top_Lbl_Title \"Jail\""), 10);
                Assert.Contains("game: <- 3-50 (0 bytes)", HostRun.Printed);
                string rooms = HostRun.Show().Replace("UI012/G_left_G01/JailSCRsys/List/", "");
                Assert.Contains("0/jailItem.WarriorStar", rooms);
                Assert.DoesNotContain("1/jailItem.LockIcon", rooms);
                Assert.Contains("2/jailItem.AddIcon", rooms);
                Assert.Contains("3/jailItem.LockIcon", rooms);

                // No prisoner chosen: the hire asks nothing.
                HostRun.Run("tap UI012/G_left_G01/Buttons/OnHire");
                Assert.False(Visible(1));

                // The first hired: the box, then 3-52 with his room, whose prize (the warrior) shows on UI006.
                HostRun.Run("tap UI012/G_left_G01/JailSCRsys/List/0/jailItem.Btn");
                HostRun.Run("tap UI012/G_left_G01/Buttons/OnHire");
                HostRun.Until(() => Visible(1), 10);
                string box = HostRun.Show();
                Assert.Contains("UI001/m_txtInquiryTitle \"Hire\"", box);
                Assert.Contains(" over with Hire token?\\nHire token(0/1)", box);
                HostRun.Run("tap UI001/Inquiry/btnInquiryConfirm");
                HostRun.Until(() => Visible(6), 10);
                Assert.Contains("game: <- 3-52 (1 bytes): 00", HostRun.Printed);
                HostRun.Run("tap UI006/mCloseBtn");

                // The second set free: 3-53 with his room; what he leaves shows in the message.
                HostRun.Run("tap UI012/G_left_G01/JailSCRsys/List/1/jailItem.Btn");
                HostRun.Run("tap UI012/G_left_G01/Buttons/OnRelease");
                HostRun.Until(() => Visible(1), 10);
                HostRun.Run("tap UI001/Inquiry/btnInquiryConfirm");
                HostRun.Until(() => Message() != null && Message().EndsWith(" left you Plum wine."), 10);
                Assert.Contains("game: <- 3-53 (1 bytes): 01", HostRun.Printed);
                Assert.Single(System.Text.RegularExpressions.Regex.Matches(HostRun.Printed, "game: <- 3-50 "));
            }
            finally
            {
                if (Visible(6))
                {
                    HostRun.Run("tap UI006/mCloseBtn");
                }
                CloseDoors();
            }
        }
    }
}
