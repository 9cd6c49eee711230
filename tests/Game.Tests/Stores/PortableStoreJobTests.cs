using Game.Tests.ScreenPrefabs;
using Xunit;

namespace Game.Tests.Stores
{
    /// <summary>
    /// The bag's portable store from the with-role login (HostRun), a boot of its own (its purchase
    /// spends the gold the other store tests count on): the bag's sell button offers a pass (none in
    /// the bag) or to pay; with no pass the store is opened for gold (3-30's price, 3-31), and the
    /// server opens it (3-35 kind 1, typed on its input) with the goods of the player's city.
    /// </summary>
    [Collection("EngineLoop")]
    public class PortableStoreJobTests : IClassFixture<HostRunFixture>
    {
        public PortableStoreJobTests()
        {
            HostRun.Boot();
            HostRun.Mark();
        }

        [Fact]
        public void BagsPortableStoreOpensForGoldSellsTheSwordAndRefusesTheDear()
        {
            StoreJobTests.Tap("UI002/Buttons/OpenBagUI");
            StoreJobTests.Tap("UI071/Buttons/SellBtn", "UI001/m_txtInquiryShopInfo", "Portable store tokens: <color=#ED9121FF>0</color>");
            StoreJobTests.Tap("UI001/InquiryShop/btnInquiryCancel", "UI001/m_txtInquiryShopNeedValue_0", "20");
            Assert.Equal("You have no token. Open the portable store for gold?", StoreJobTests.Text("UI001/m_txtInquiryShopInfo"));
            StoreJobTests.Tap("UI001/InquiryShop/btnInquiryConfirm");
            HostRun.Until(() => HostRun.Printed.Contains("game: -> 3-31"), 30);
            Assert.Contains("game: <- 3-31 (3 bytes): 8a 00 00", HostRun.Printed);

            HostRun.Push("3-35 byte:1");
            HostRun.Until(() => StoreJobTests.Text("UI080/mScrollSysG01/List/1/mDragUnitG01_1.Price") == "500", 30);
            Assert.Equal(StoreSys.eStoreUI.Portable, Singleton<StoreSys>.Inst.StoreUIKind);
            StoreJobTests.Tap("UI080/mScrollSysG01/List/1/mDragUnitG01_1.Self", "UI001/m_txtInquiryInfo", "You have too little gold. Add gold?");
            StoreJobTests.Tap("UI001/Inquiry/btnInquiryClose");
            Assert.DoesNotContain("<- 3-10 (", HostRun.Printed);

            StoreJobTests.Tap("UI080/mScrollSysG01/List/1/mDragUnitG01_0.Self");
            StoreJobTests.Tap("UI001/InquiryShop/btnInquiryConfirm");
            HostRun.Until(() => HostRun.Printed.Contains("game: -> 3-10 (") && Singleton<GPlayerData>.Inst.FakeMoney == 40, 30);
            Assert.Contains("game: <- 3-10 (4 bytes): 01 c6 01 01", HostRun.Printed);
            Assert.Equal(400, Singleton<ItemSys>.Inst.GetBagItemInfoData(2).ID);
            StoreJobTests.Tap("UI080/Buttons/CloseUI");
            HostRun.Until(() => !MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.Store), 30);
            if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.Bag))
            {
                StoreJobTests.Tap("UI071/Buttons/CloseUI");
            }
        }
    }
}
