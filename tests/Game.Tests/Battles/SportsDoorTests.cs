using Game.Tests.ScreenPrefabs;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Battles
{
    /// <summary>
    /// The active doors' battles from the with-role login (HostRun): UI002's active doors (UI114), on
    /// the sports tab, hold the tourney's door (ActData_C 245, to UI130) and the contest's (246, to
    /// UI125) and the city attack's (58, to UI118); on the adventure tab the dungeons' (247, to UI048). Each sports screen's fight is a
    /// battle the server starts, run to its end on UI011 and UI034.
    /// </summary>
    [Collection("EngineLoop")]
    public class SportsDoorTests : IClassFixture<HostRunFixture>
    {
        public SportsDoorTests()
        {
            HostRun.Boot();
            HostRun.Mark();
        }

        /// <summary>The player's faction taken back (10-11 with none, as people's 10-8 answer gives it).</summary>
        private const string NoFaction = "10-11 word:0 dword:0 string: byte:0 dword:0 dword:0 dword:0 dword:0 string: byte:0 byte:0 byte:0 byte:0 dword:0 byte:0 byte:0 byte:0 byte:0 byte:0 byte:0 byte:0 byte:0 byte:0 byte:0 byte:0 byte:0 byte:0";

        private static bool Visible(int id)
        {
            return MonoSingleton<UGUIManager>.Inst.IsUIVisible(id);
        }

        private static string Text(string path)
        {
            return global::Host.Program.Find(path)?.GetComponent<Text>()?.text;
        }

        /// <summary>UI002's active doors on the sports tab (or another), then the door at that place of the list.</summary>
        private static void OpenDoor(string item, string tab = "3")
        {
            HostRun.Run("tap UI002/Buttons/OpenActiveDoor");
            HostRun.Run("tap UI114/Buttons/OnClick_Tag_" + tab);
            HostRun.Run("tap UI114/mScrollSys/List/" + item + ".Click");
        }

        /// <summary>
        /// The server's battle up on UI011, run (automatic) to UI034; its exit leads back to the door's
        /// screen (the page under the battle's), whose close, once loaded() tells its rivals' models
        /// are in, returns to UI002.
        /// </summary>
        private static void FightAndLeave(string request, int screen, System.Func<bool> loaded)
        {
            // This battle's request, and UI011 up for it.
            HostRun.Until(() => Visible(11) && HostRun.Printed.Contains(request), 30);
            Assert.Contains(request, HostRun.Printed);
            if (!MonoSingleton<BattleActShow>.Inst.IsAuto)
            {
                HostRun.Run("tap UI011/Buttons/ChangeAutoBattle");
            }
            HostRun.Until(() => Visible(34) && HostRun.Printed.Contains("<- 4-161"), 60);
            Assert.Contains("<- 4-161", HostRun.Printed);

            HostRun.Run("tap UI034/mExitBtnRect");
            HostRun.Until(() => Visible(screen) && loaded(), 30);
            Assert.True(Visible(screen));
            HostRun.Run("tap UI" + screen + "/Buttons/CloseUI");
            HostRun.Until(() => Visible(2) && !Visible(screen), 30);
            Assert.False(Visible(screen));
        }

        /// <summary>UI130 asks its reports (26-11); the report page lists two; a replay sends 26-12 with the report's id.</summary>
        [Fact]
        public void TourneyReportsAreListedAndOneIsReplayed()
        {
            OpenDoor("0/mItem_0");
            HostRun.Until(() => Visible(130) && Singleton<TourneySys>.Inst.GetReportNum() == 2, 30);
            Assert.Contains("<- 26-11 (0 bytes)", HostRun.Printed);

            HostRun.Run("tap UI130/Buttons/OpenReport");
            Assert.Equal("趙雲", Text("UI130/ReportObj/ReportScroll/List/0/mUnit.Name1"));
            Assert.Equal("張飛", Text("UI130/ReportObj/ReportScroll/List/0/mUnit.Name2"));
            Assert.Equal("Score +12", Text("UI130/ReportObj/ReportScroll/List/0/mUnit.Score"));
            Assert.Equal("劉備", Text("UI130/ReportObj/ReportScroll/List/1/mUnit.Name1"));

            HostRun.Run("tap UI130/ReportObj/ReportScroll/List/0/mUnit.ReplayBtn");
            FightAndLeave("<- 26-12 (4 bytes): 59 1b 00 00", 130, () => Singleton<TourneySys>.Inst.LoadModelEnd);
        }

        /// <summary>
        /// After UI130's close (ReturnToMainUI: UI002 is no page, so the whole page stack unwinds), a
        /// replay started from UI130 again goes back to UI130 at UI034's exit.
        /// </summary>
        [Fact]
        public void TourneyBattleGoesBackToTheTourneyAfterItsClose()
        {
            OpenDoor("0/mItem_0");
            HostRun.Until(() => Visible(130) && Singleton<TourneySys>.Inst.LoadModelEnd, 30);
            HostRun.Run("tap UI130/Buttons/CloseUI");
            HostRun.Until(() => Visible(2) && !Visible(130), 30);

            OpenDoor("0/mItem_0");
            HostRun.Until(() => Visible(130) && Singleton<TourneySys>.Inst.GetReportNum() == 2, 30);
            HostRun.Run("tap UI130/Buttons/OpenReport");
            HostRun.Run("tap UI130/ReportObj/ReportScroll/List/0/mUnit.ReplayBtn");
            FightAndLeave("<- 26-12 (4 bytes): 59 1b 00 00", 130, () => Singleton<TourneySys>.Inst.LoadModelEnd);
        }

        /// <summary>UI125 asks its rivals (43-2) and shows three; the first one's challenge sends his index and points (43-3).</summary>
        [Fact]
        public void ContestRivalsShowAndTheChallengeFightsTheChosenOne()
        {
            OpenDoor("1/mItem_0");
            // The rivals' answer, then the attacks left (the role counters' answer): until then the
            // attack would offer to buy one.
            HostRun.Until(() => Text("UI125/RivaUIAy_2.Name") == "黃忠" && !string.IsNullOrEmpty(Text("UI125/AtkCount")), 30);
            Assert.Equal("Attacks left 10/10", Text("UI125/AtkCount"));
            Assert.Contains("<- 43-2 (0 bytes)", HostRun.Printed);
            Assert.Equal("張飛", Text("UI125/RivaUIAy_0.Name"));
            Assert.Equal("Power 1520", Text("UI125/RivaUIAy_0.Fight"));
            Assert.Equal("關羽", Text("UI125/RivaUIAy_1.Name"));

            // The screen takes taps once the rivals' models are loaded (absent here: each load ends at once).
            HostRun.Until(() => Singleton<ContestSys>.Inst.LoadModelEnd, 30);
            HostRun.Run("tap UI125/RivaUIAy_0.Btn");
            HostRun.Run("tap UI125/Buttons/Attack");
            FightAndLeave("<- 43-3 (3 bytes): 00 12 00", 125, () => Singleton<ContestSys>.Inst.LoadModelEnd);
        }
    

        /// <summary>
        /// UI048 lists the two dungeons: Hulao Pass (level 60) is refused with the code's message and
        /// nothing is sent; the camp's start sends 51-1 and its answer puts the player in it (UI002's
        /// goals and leave button); the leave button asks, and its Leave sends 51-2, whose answer hides both.
        /// </summary>
        [Fact]
        public void DungeonIsEnteredAndLeftByTheLeaveButton()
        {
            OpenDoor("0/mItem_0", "2");
            HostRun.Until(() => Text("UI048/mDungeonScrollSys/List/1/Item.Text_Name") == "Hulao Pass", 30);
            Assert.Equal("Yellow Turban camp", Text("UI048/mDungeonScrollSys/List/0/Item.Text_Name"));
            Assert.Equal("1/1", Text("UI048/mTimes"));

            HostRun.Run("tap UI048/mDungeonScrollSys/List/1/Item.Button_Dungeon");
            HostRun.Run("tap UI048/mStartBtn");
            Assert.Equal("Your level is too low for this.", Text("UI005/MessageText"));
            Assert.DoesNotContain("<- 51-1", HostRun.Printed);

            HostRun.Run("tap UI048/mDungeonScrollSys/List/0/Item.Button_Dungeon");
            HostRun.Run("tap UI048/mStartBtn");
            HostRun.Until(() => MonoSingleton<DungeonSys>.Inst.InDungeon, 30);
            Assert.Contains("<- 51-1 (4 bytes): 03 00 00 00", HostRun.Printed);
            Assert.Equal("Win within ten minutes", Text("UI002/Panel_Dungeon/Panel_DungeonMsg/Panel_Achieve/Text_Achieve1"));

            HostRun.Run("tap UI002/btnExitDungeon");
            Assert.Equal("Leave the dungeon?", Text("UI001/m_txtInquiryInfo"));
            HostRun.Run("tap UI001/Inquiry/btnInquiryConfirm");
            HostRun.Until(() => !MonoSingleton<DungeonSys>.Inst.InDungeon, 30);
            Assert.Contains("<- 51-2 (0 bytes)", HostRun.Printed);
            Assert.Null(global::Host.Program.Find("UI002/btnExitDungeon"));
            Assert.Null(global::Host.Program.Find("UI002/Panel_Dungeon"));
        }
    

        /// <summary>
        /// UI118 asks the city attacked (44-2: Eastgate, with the player's faction); its attack button
        /// shows the code's message and sends nothing; Hillside's asks the change (UI001), whose
        /// confirm sends 44-1 with the city, and its answer's two camps are listed.
        /// </summary>
        [Fact]
        public void CityAttackTurnsToAnotherCityAndListsItsCamps()
        {
            OpenDoor("2/mItem_0");
            HostRun.Until(() => Text("UI118/Title") == "Eastgate" && Singleton<GPlayerData>.Inst.FactionID == 7, 30);
            Assert.Contains("<- 44-2 (0 bytes)", HostRun.Printed);
            Assert.Equal("Hillside", Text("UI118/mScrollSys/List/1/mItem.Name"));
            HostRun.Run("tap UI118/Buttons/OnClick_RightBtn");
            Assert.Equal("Your faction is attacking this city already.", Text("UI005/MessageText"));
            Assert.DoesNotContain("<- 44-1", HostRun.Printed);

            HostRun.Run("tap UI118/mScrollSys/List/1/mItem.Button");
            Assert.Equal("Attack", Text("UI118/RightBtnText"));
            HostRun.Run("tap UI118/Buttons/OnClick_RightBtn");
            Assert.Equal("Attack Hillside and give up the attack on Eastgate?", Text("UI001/m_txtInquiryInfo"));
            HostRun.Run("tap UI001/Inquiry/btnInquiryConfirm");
            HostRun.Until(() => Text("UI118/CampList/CampShowCount") == "2 camps", 30);
            Assert.Contains("<- 44-1 (2 bytes): f9 00", HostRun.Printed);
            Assert.Equal("桃園", Text("UI118/CampList/mCampScrollSys/List/0/mItem.Name"));
            Assert.Equal("7", Text("UI118/CampList/mCampScrollSys/List/1/mItem.Number"));

            HostRun.Push(NoFaction);
            HostRun.Until(() => Singleton<GPlayerData>.Inst.FactionID == 0, 30);
            HostRun.Run("tap UI118/Buttons/OnClick_CloseUI");
            HostRun.Until(() => !Visible(118), 30);
            // The door list (UI114), the page under UI118, comes back.
            Assert.True(Visible(114));
            HostRun.Run("tap UI114/Buttons/OnClick_CloseUI");
            HostRun.Until(() => Visible(2) && !Visible(114), 30);
            Assert.False(Visible(114));
        }
    }
}
