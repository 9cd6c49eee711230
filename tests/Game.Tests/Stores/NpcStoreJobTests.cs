/*
 * Plays an NPC store visit through the running game from HostRun. A pushed 61-1 moves the player
 * to town 501; UI taps then open the world map, navigate to an NPC and buy from his store. The
 * printed packet log confirms what reached the server. The finally block pushes a move back to
 * scene 1, so later tests find the player where the login left him.
 */
using Game.Tests.ScreenPrefabs;
using Xunit;

namespace Game.Tests.Stores
{
    /// <summary>
    /// The NPC stores from the with-role login (HostRun), a boot of its own (its purchase spends the
    /// gold the other store tests count on): the server puts the player in town 501, the local map
    /// lists its blacksmith and grocer, and reaching an NPC opens his store (StoreSys.OpenNpcStore).
    /// The player is put back in the login's scene 1 at the end.
    /// </summary>
    [Collection("EngineLoop")]
    public class NpcStoreJobTests : IClassFixture<HostRunFixture>
    {
        public NpcStoreJobTests()
        {
            HostRun.Boot();
            HostRun.Mark();
        }

        private static bool InScene(ushort scene)
        {
            // A scene counts as entered only when loading is done, the scene id matches, the
            // player's model is attached and UI 2 is shown.
            return MonoSingleton<SceneSys>.Inst.IsLoadingComplete && MonoSingleton<SceneSys>.Inst.SceneID == scene
                && MonoSingleton<PlayerManager>.Inst.Self.isAttachToModel && MonoSingleton<UGUIManager>.Inst.IsUIVisible(2);
        }

        [Fact]
        public void BlacksmithsSmithySellsTheSwordRefusesTheDearAndTheGrocerKeepsTheGrocery()
        {
            try
            {
                // The 61-1 body is the scene word 501, a byte 1 and two four-byte hex fields, the
                // same layout as the move back in finally.
                HostRun.Push("61-1 word:501 byte:1 hex:00004842 hex:00007042");
                // NPC 9750 must exist before the map list is tapped. 30 is passed as Until's
                // limit.
                HostRun.Until(() => InScene(501) && MonoSingleton<NpcManager>.Inst.GetNpc(9750) != null, 30);
                StoreJobTests.Tap("UI002/Buttons/OpenWorldMap", "UI041/NpcList/List/1/NpcName", "Grocer");
                Assert.Equal("Blacksmith", StoreJobTests.Text("UI041/NpcList/List/0/NpcName"));

                StoreJobTests.Tap("UI041/NpcList/List/0/NavBtn", "UI080/mScrollSysG01/List/1/mDragUnitG01_1.Price", "500");
                Assert.Equal(StoreSys.eStoreUI.Smithy, Singleton<StoreSys>.Inst.StoreUIKind);
                Assert.Equal("30", StoreJobTests.Text("UI080/mScrollSysG01/List/1/mDragUnitG01_0.Price"));
                // Item 1 costs 500, more than the player's gold, so the store asks about adding
                // gold. Closing that dialog must send no 3-10 purchase.
                StoreJobTests.Tap("UI080/mScrollSysG01/List/1/mDragUnitG01_1.Self", "UI001/m_txtInquiryInfo", "You have too little gold. Add gold?");
                Assert.Equal("You have too little gold. Add gold?", StoreJobTests.Text("UI001/m_txtInquiryInfo"));
                StoreJobTests.Tap("UI001/Inquiry/btnInquiryClose");
                Assert.DoesNotContain("<- 3-10 (", HostRun.Printed);

                // Item 0 costs 30. Confirming it sends 3-10, and the answer leaves 40 gold and
                // item 400 in bag slot 2.
                StoreJobTests.Tap("UI080/mScrollSysG01/List/1/mDragUnitG01_0.Self");
                StoreJobTests.Tap("UI001/InquiryShop/btnInquiryConfirm");
                HostRun.Until(() => HostRun.Printed.Contains("game: -> 3-10 (") && Singleton<GPlayerData>.Inst.FakeMoney == 40, 30);
                // The four bytes the client sent for the purchase are matched exactly.
                Assert.Contains("game: <- 3-10 (4 bytes): 01 c2 01 01", HostRun.Printed);
                Assert.Equal(400, Singleton<ItemSys>.Inst.GetBagItemInfoData(2).ID);
                Assert.Equal(40u, Singleton<GPlayerData>.Inst.FakeMoney);
                StoreJobTests.Tap("UI080/Buttons/CloseUI");

                StoreJobTests.Tap("UI002/Buttons/OpenWorldMap");
                StoreJobTests.Tap("UI041/NpcList/List/1/NavBtn", "UI080/mScrollSysG01/List/1/mDragUnitG01_0.Price", "5");
                Assert.Equal(StoreSys.eStoreUI.Grocery, Singleton<StoreSys>.Inst.StoreUIKind);
                StoreJobTests.Tap("UI080/Buttons/CloseUI");
            }
            finally
            {
                // Runs even when an assertion fails, so the store closes and the player is back in
                // scene 1 for the next test.
                HostRun.Push("61-1 word:1 byte:1 hex:00003442 hex:0000b442");
                HostRun.Until(() => InScene(1) && !MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.Store), 30);
            }
        }
    }
}
