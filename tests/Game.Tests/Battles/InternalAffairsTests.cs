using Game.Tests.ScreenPrefabs;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Battles
{
    /// <summary>
    /// Internal affairs from the with-role login (HostRun): UI002's button opens the fortress map
    /// (UI140) with the plots of FortressMap_C, a plot of the locked fortress shows the code's
    /// message and sends nothing, so does the raven button (the code's "not open"), the help
    /// button asks the server (25-4) and UI141 lists the two friends of its answer, whose assist
    /// (25-32) lists the answer's friends; a plot of the first fortress (25-12 pushed at login)
    /// opens UI143, whose plot tab lists the buildings: the mansion, beyond the player's coins, is
    /// refused with no request, the barracks' build sends 25-21 and the plot's tab, then the map,
    /// names it; its upgrade (25-23) makes it the great barracks. The plunder page (UI142) opens on
    /// a list the server sends (25-41 typed on its input); its refresh asks for it (25-41).
    /// </summary>
    [Collection("EngineLoop")]
    public class InternalAffairsTests : IClassFixture<HostRunFixture>
    {
        public InternalAffairsTests()
        {
            HostRun.Boot();
            HostRun.Mark();
        }

        private static string Text(string path)
        {
            return global::Host.Program.Find(path)?.GetComponent<Text>()?.text;
        }

        [Fact]
        public void MapShowsTheFortressesAndHelpListsTheFriends()
        {
            HostRun.Run("tap UI002/Buttons/OpenInternalAffairs");
            HostRun.Until(() => global::Host.Program.Find("UI140/Map/Btn_2_3") != null, 30);
            Assert.NotNull(global::Host.Program.Find("UI140/Map/Btn_1_1"));
            Assert.Equal("Open the pass of Hillside to rule this fortress.", Text("UI140/Map/Text_Limit_2"));
            Assert.Equal("", Text("UI140/Map/Text_Limit_1"));

            // The second fortress waits for its flag: the code's message, no request.
            HostRun.Run("tap UI140/Map/Btn_2_1/Image_Edifice");
            Assert.Equal("This land is not open yet.", Text("UI005/MessageText"));
            // The raven (the plunder page UI142) is closed by the code: its message, no request.
            HostRun.Run("tap UI140/Buttons/Click_Raven");
            Assert.Equal("Not open yet.", Text("UI005/MessageText"));
            Assert.DoesNotContain("<- 25-", HostRun.Printed);

            HostRun.Run("tap UI140/Buttons/Click_Help");
            HostRun.Until(() => Text("UI141/m_ScrollSys/List/1/m_ObjData.m_PlayerName") != null, 30);
            Assert.Contains("game: <- 25-4 (0 bytes)", HostRun.Printed);
            Assert.Equal("張飛", Text("UI141/m_ScrollSys/List/0/m_ObjData.m_PlayerName"));
            Assert.Equal("Barracks Lv.1", Text("UI141/m_ScrollSys/List/0/m_ObjData.m_PlayerCity"));
            Assert.Equal("劉備", Text("UI141/m_ScrollSys/List/1/m_ObjData.m_PlayerName"));

            HostRun.Run("tap UI141/Buttons/Click_Close");
            HostRun.Run("tap UI140/Buttons/Click_CloseUI");
            HostRun.Until(() => MonoSingleton<UGUIManager>.Inst.IsUIVisible(2) && !MonoSingleton<UGUIManager>.Inst.IsUIVisible(140), 30);
            Assert.True(MonoSingleton<UGUIManager>.Inst.IsUIVisible(2));
        }

        [Fact]
        public void AssistingAFriendShowsTheListTheAnswerBrings()
        {
            HostRun.Run("tap UI002/Buttons/OpenInternalAffairs");
            HostRun.Until(() => global::Host.Program.Find("UI140/Buttons/Click_Help") != null, 30);
            HostRun.Run("tap UI140/Buttons/Click_Help");
            HostRun.Until(() => Text("UI141/m_ScrollSys/List/0/m_ObjData.m_PlayerName") == "張飛", 30);

            HostRun.Run("tap UI141/m_ScrollSys/List/0/Click_Help");
            HostRun.Until(() => Text("UI141/m_ScrollSys/List/1/m_ObjData.m_PlayerName") == "關羽", 30);
            Assert.Contains("game: <- 25-32 (4 bytes): d1 07 00 00", HostRun.Printed);
            Assert.Equal("劉備", Text("UI141/m_ScrollSys/List/0/m_ObjData.m_PlayerName"));

            HostRun.Run("tap UI141/Buttons/Click_Close");
            HostRun.Run("tap UI140/Buttons/Click_CloseUI");
            HostRun.Until(() => MonoSingleton<UGUIManager>.Inst.IsUIVisible(2) && !MonoSingleton<UGUIManager>.Inst.IsUIVisible(140), 30);
        }

        [Fact]
        public void ThePlunderPageOpensOnTheServersListAndItsRefreshShowsTheAnswers()
        {
            HostRun.Push("25-41 byte:2 dword:3001 word:1 string:張遼 byte:1 byte:1 byte:2 dword:1800 dword:3002 word:3 string:許褚 byte:1 byte:2 byte:1 dword:1500 byte:0");
            HostRun.Until(() => Text("UI142/Model1/Text/PlayerName") == "許褚", 30);
            Assert.Equal("張遼", Text("UI142/Model0/Text/PlayerName"));
            Assert.Equal("1800", Text("UI142/Model0/Text/txtPower"));

            HostRun.Run("tap UI142/Buttons/Click_ReFresh");
            HostRun.Until(() => Text("UI142/Model1/Text/PlayerName") == "徐晃", 30);
            Assert.Contains("game: <- 25-41 (1 bytes): 01", HostRun.Printed);
            Assert.Equal("2100", Text("UI142/Model1/Text/txtPower"));

            HostRun.Run("tap UI142/Buttons/Click_Close");
            HostRun.Until(() => MonoSingleton<UGUIManager>.Inst.IsUIVisible(2) && !MonoSingleton<UGUIManager>.Inst.IsUIVisible(142), 30);
        }

        [Fact]
        public void APlotOfTheFirstFortressBuildsAndUpgradesTheBarracksNotTheMansionItsCoinsDoNotReach()
        {
            HostRun.Run("tap UI002/Buttons/OpenInternalAffairs");
            HostRun.Until(() => global::Host.Program.Find("UI140/Map/Btn_1_1") != null, 30);
            HostRun.Run("tap UI140/Map/Btn_1_1/Image_Edifice");
            HostRun.Until(() => Text("UI143/m_TextMaxSpace") == "3", 30);
            Assert.Equal("200", Text("UI143/m_TextCityUpNeed"));

            HostRun.Run("tap UI143/Buttons/Click_Page_1");
            HostRun.Until(() => Text("UI143/m_ScrollBuildSys/List/0/BTN2/TextName") == "Mansion", 30);
            HostRun.Run("tap UI143/m_ScrollBuildSys/List/0/BTN2");
            Assert.Equal("Cost 5000000 coins", Text("UI143/m_BuildSpent"));
            HostRun.Run("tap UI143/Buttons/Click_Build");
            HostRun.Until(() => global::Host.Program.Find("UI001/Inquiry/btnInquiryConfirm")?.activeInHierarchy == true, 30);
            HostRun.Run("tap UI001/Inquiry/btnInquiryConfirm");
            HostRun.Until(() => Text("UI005/MessageText") == "Not enough money", 30);
            Assert.DoesNotContain("<- 25-21", HostRun.Printed);

            HostRun.Run("tap UI143/m_ScrollBuildSys/List/0/BTN0");
            HostRun.Run("tap UI143/Buttons/Click_Build");
            HostRun.Until(() => global::Host.Program.Find("UI001/Inquiry/btnInquiryConfirm")?.activeInHierarchy == true, 30);
            HostRun.Run("tap UI001/Inquiry/btnInquiryConfirm");
            HostRun.Until(() => Text("UI143/Buttons/Click_Page_1/Name") == "Barracks", 30);
            Assert.Contains("game: <- 25-21 (3 bytes): 01 01 01", HostRun.Printed);

            HostRun.Run("tap UI143/Buttons/Click_StageUp");
            HostRun.Until(() => global::Host.Program.Find("UI001/Inquiry/btnInquiryConfirm")?.activeInHierarchy == true, 30);
            HostRun.Run("tap UI001/Inquiry/btnInquiryConfirm");
            HostRun.Until(() => Text("UI143/Buttons/Click_Page_1/Name") == "Great barracks", 30);
            Assert.Contains("game: <- 25-23 (2 bytes): 01 01", HostRun.Printed);

            HostRun.Run("tap UI143/Buttons/Click_Close");
            HostRun.Until(() => Text("UI140/Map/Btn_1_1/Text_Name") == "Barracks", 30);
            HostRun.Run("tap UI140/Buttons/Click_CloseUI");
            HostRun.Until(() => MonoSingleton<UGUIManager>.Inst.IsUIVisible(2) && !MonoSingleton<UGUIManager>.Inst.IsUIVisible(140), 30);
        }
    }
}
