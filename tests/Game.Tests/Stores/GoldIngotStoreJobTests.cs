using Game.Tests.ScreenPrefabs;
using Xunit;

namespace Game.Tests.Stores
{
    /// <summary>
    /// The gold-ingot store from the with-role login (HostRun), a boot of its own: every purchase's
    /// answer (3-10) leaves the player 40 gold, too little for the sword, so the sword is bought on a
    /// boot where no other store test has bought. It starts on UI002 and closes the store.
    /// </summary>
    [Collection("EngineLoop")]
    public class GoldIngotStoreJobTests : IClassFixture<HostRunFixture>
    {
        public GoldIngotStoreJobTests()
        {
            HostRun.Boot();
            HostRun.Mark();
        }

        [Fact]
        public void GoldIngotStoreSellsTheSwordAndRefusesTheDearAndTheSoldOut()
        {
            StoreJobTests.Tap("UI002/Buttons/OpenGoldIngotStore", "UI080/mScrollSysG01/List/1/mDragUnitG01_0.Price", "60");

            StoreJobTests.Tap("UI080/mScrollSysG01/List/2/mDragUnitG01_0.Self", "UI001/m_txtInquiryInfo", "You have too little gold. Add gold?");
            Assert.Equal("You have too little gold. Add gold?", StoreJobTests.Text("UI001/m_txtInquiryInfo"));
            StoreJobTests.Tap("UI001/Inquiry/btnInquiryClose");
            StoreJobTests.Tap("UI080/mScrollSysG01/List/2/mDragUnitG01_1.Self", "UI005/MessageText", "Sold out.");
            Assert.Equal("Sold out.", StoreJobTests.Text("UI005/MessageText"));
            Assert.DoesNotContain("<- 3-10 (", HostRun.Printed);

            StoreJobTests.Tap("UI080/mScrollSysG01/List/1/mDragUnitG01_0.Self", "UI001/m_txtInquiryShopInfo", "Buy Iron sword?");
            Assert.Equal("Buy Iron sword?", StoreJobTests.Text("UI001/m_txtInquiryShopInfo"));
            StoreJobTests.Tap("UI001/InquiryShop/btnInquiryConfirm");
            HostRun.Until(() => HostRun.Printed.Contains("game: -> 3-10 (") && StoreJobTests.Text("UI080/mTopType01.Info_2.Value") == "40", 30);

            Assert.Contains("game: <- 3-10 (4 bytes): 01 90 01 01", HostRun.Printed);
            Assert.Equal("40", StoreJobTests.Text("UI080/mTopType01.Info_2.Value"));
            Assert.Equal(400, Singleton<ItemSys>.Inst.GetBagItemInfoData(2).ID);
            StoreJobTests.Tap("UI080/Buttons/CloseUI");
            HostRun.Until(() => !MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.Store), 30);
        }
    }
}
