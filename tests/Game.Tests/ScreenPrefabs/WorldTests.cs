using System;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests.ScreenPrefabs
{
    /// <summary>
    /// UI002's own jobs after the with-role login, driven as Host drives them (HostRun): the
    /// values from the login answer, the branch change, the faction tap, the chat line (UI103)
    /// and the Android back key.
    /// </summary>
    [Collection("EngineLoop")]
    public class WorldTests : IClassFixture<HostRunFixture>
    {
        private const string GUAN_YU = "dword:2002 hex:e9979ce7bebd00000000000000000000 byte:0 word:28 word:0 word:0 byte:0 byte:0 hex:00000000000000000000000000000000 dword:0 byte:0 byte:0 byte:1 word:0";
        private const string NOBODY = "dword:0 hex:00000000000000000000000000000000 byte:0 word:0 word:0 word:0 byte:0 byte:0 hex:00000000000000000000000000000000 dword:0 byte:0 byte:0 byte:0 word:0";

        public WorldTests()
        {
            HostRun.Boot();
            HostRun.Mark();
        }

        [Fact]
        public void MainScreenShowsTheRoleFromTheLoginAnswerAndRunsWithoutAnException()
        {
            HostRun.Frames(3);
            string shown = HostRun.Show();
            Assert.Contains("UI002/mNameText \"趙雲\"", shown);
            Assert.Contains("UI002/mLvText \"12\"", shown);
            Assert.Contains("UI002/mMoneyText \"1000\"", shown);
            Assert.Contains("UI002/mGoldMoneyText \"50\"", shown);
            Assert.Contains("UI002/lblVIP \"0\"", shown);
            // No dungeon or buff yet: its panel, its Leave button and the buff icons stay hidden.
            Assert.DoesNotMatch("UI002/(Panel_Dungeon|btnExitDungeon|imageBufAy_)", shown);
            Assert.DoesNotContain("Exception", HostRun.Printed);
        }

        [Fact]
        public void BranchChangeListsTheBranchesAndShowsTheNewOne()
        {
            HostRun.Run("tap UI002/Buttons/ChangeBranch");
            HostRun.Frames(1);
            Assert.Contains("game: <- 3-7 (2 bytes): ", HostRun.Printed);
            Assert.Matches("UI116/Items/List/0/mItem_1.Name \"[^\"]*\\(2\\)\"", HostRun.Show());

            HostRun.Run("tap UI116/Items/List/0/mItem_1.Unit");
            HostRun.Frames(2);
            Assert.Matches("game: <- 3-6 \\(3 bytes\\): .. .. 02", HostRun.Printed);
            Assert.Matches("UI002/mChangeBranchText \"[^\"]*\\(2\\)\"", HostRun.Show());
        }

        /// <summary>The faction tap, which once threw in GData.GetPortal and ended Host: the game goes on.</summary>
        [Fact]
        public void FactionTapLeavesTheGameRunning()
        {
            HostRun.Run("tap UI002/Buttons/OnFactionClickEvent");
            HostRun.Frames(1);
            Assert.Contains("UI002/mNameText", HostRun.Show());
        }

        /// <summary>A chat line typed on UI103's world channel and sent goes out (12-1, channel 1).</summary>
        [Fact]
        public void ChatLineTypedAndSentGoesOut()
        {
            HostRun.Run("tap UI103/btnChatUI");
            HostRun.Run("tap UI103/PnlChatUI/PnlChannel/GridChannel/ToggleChannel1");
            HostRun.Run("type UI103/inputMSGField 各位好。");
            HostRun.Run("tap UI103/PnlChatUI/btnInput");
            HostRun.Until(() => HostRun.Printed.Contains("<- 12-1"), 5);
            Assert.Contains("game: <- 12-1 (22 bytes): 01 00 00 00 00 01 00 00 0c 00 e5 90 84 e4 bd 8d e5 a5 bd e3 80 82", HostRun.Printed);
            HostRun.Run("tap UI103/PnlChatUI/btnBack");
        }

        /// <summary>A chat line the server pushes (12-2, the world channel) shows in UI103's list.</summary>
        [Fact]
        public void PushedChatLineShowsOnTheChatScreen()
        {
            HostRun.Push("12-2 byte:1 byte:1 dword:2002 dword:0 " + GUAN_YU + " " + NOBODY + " string:明日出兵。");
            HostRun.Until(() => HostRun.Printed.Contains("push 12-2"), 5);
            HostRun.Run("tap UI103/btnChatUI");
            HostRun.Frames(1);
            string shown = HostRun.Show();
            Assert.Contains("/LblContent \"明日出兵。\"", shown);
            Assert.Contains("/chatItem.LblName \"關羽", shown);
            HostRun.Run("tap UI103/PnlChatUI/btnBack");
        }

        /// <summary>An empty chat line is refused by ChatRoomSys's own check: no request goes out.</summary>
        [Fact]
        public void EmptyChatLineSendsNothing()
        {
            HostRun.Run("tap UI103/btnChatUI");
            HostRun.Run("type UI103/inputMSGField");
            HostRun.Run("tap UI103/PnlChatUI/btnInput");
            HostRun.Frames(1);
            Assert.DoesNotContain("<- 12-1", HostRun.Printed);
            HostRun.Run("tap UI103/PnlChatUI/btnBack");
        }

        /// <summary>
        /// The Android back key (Main.Update) brings up the game's confirm box (UI001), and its
        /// leave button runs RMS.CloseGame: the engine's Application.Quit, which ends Host's loop.
        /// </summary>
        [Fact]
        public void BackKeyBoxClosesTheGame()
        {
            PropertyInfo quitting = typeof(Application).GetProperty("isQuitting");
            Environment.SetEnvironmentVariable("UNITY_PLATFORM", "Android");
            try
            {
                HostRun.Run("key Escape");
                HostRun.Frames(1);
                string shown = HostRun.Show();
                Assert.Contains("UI001/Inquiry/btnInquiryConfirm button", shown);
                Assert.Contains("UI001/m_txtInquiryTitle \"Leave the game?\"", shown);
                Assert.Contains("UI001/m_txtInquiryConfirm \"Leave\"", shown);
                Assert.False(Application.isQuitting);
                HostRun.Run("tap UI001/Inquiry/btnInquiryConfirm");
                Assert.True(Application.isQuitting);
            }
            finally
            {
                Environment.SetEnvironmentVariable("UNITY_PLATFORM", null);
                quitting.SetValue(null, false);
            }
            HostRun.Frames(1);
            Assert.DoesNotContain("UI001/Inquiry", HostRun.Show());
        }
    }
}
