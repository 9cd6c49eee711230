using Game.Tests.ScreenPrefabs;
using Xunit;

namespace Game.Tests.Stores
{
    /// <summary>
    /// The stores the other screens open, from the with-role login (HostRun): the merit store from
    /// the daily events (UI109), the militant store from the tourney (UI130), the exchange store
    /// from the melting screen's exchange page (UI018 B03: its inquiry's answer, 3-34 kind 0, opens
    /// it). The exchange good is bought (3-10) and then refused as exchanged; the free refresh sends
    /// 3-34 kind 2; with no free refresh left (a pushed 3-34) the paid one costs more than the
    /// player has and shows the not-enough box with no request.
    /// </summary>
    [Collection("EngineLoop")]
    public class OtherStoreJobTests : IClassFixture<HostRunFixture>
    {
        public OtherStoreJobTests()
        {
            HostRun.Boot();
            HostRun.Mark();
        }

        private static void Close()
        {
            StoreJobTests.Tap("UI080/Buttons/CloseUI");
            HostRun.Until(() => !MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.Store) && MonoSingleton<UGUIManager>.Inst.IsUIVisible(2), 30);
        }

        [Fact]
        public void MeritMilitantAndExchangeStoresOpenAndTheExchangeBuysRefreshesAndRefuses()
        {
            StoreJobTests.Tap("UI002/Buttons/OpenDailyEventUI");
            StoreJobTests.Tap("UI109/Buttons/OpenComplexStore", "UI080/mScrollSysG01/List/0/mDragUnitG01_1.Price", "50");
            Assert.Equal(StoreSys.eStoreUI.Merit, Singleton<StoreSys>.Inst.StoreUIKind);
            Close();

            HostRun.Run("tap UI002/Buttons/OpenActiveDoor");
            HostRun.Run("tap UI114/Buttons/OnClick_Tag_3");
            HostRun.Run("tap UI114/mScrollSys/List/0/mItem_0.Click");
            HostRun.Until(() => MonoSingleton<UGUIManager>.Inst.IsUIVisible(130), 30);
            StoreJobTests.Tap("UI130/Buttons/OpenStore", "UI080/mScrollSysG01/List/0/mDragUnitG01_1.Price", "30");
            Assert.Equal(StoreSys.eStoreUI.Militant, Singleton<StoreSys>.Inst.StoreUIKind);
            Close();

            StoreJobTests.Tap("UI002/Buttons/OpenMelting");
            StoreJobTests.Tap("UI018/MainPage/B03", "UI080/mMidTop04.BtnName", "Free refresh 2/3");
            Assert.Contains("game: <- 3-34 (1 bytes): 00", HostRun.Printed);
            Assert.Equal("400", StoreJobTests.Text("UI080/mScrollSysG01/List/2/mDragUnitG01_0.Price"));
            StoreJobTests.Tap("UI080/mScrollSysG01/List/1/mDragUnitG01_0.Self");
            StoreJobTests.Tap("UI001/InquiryShop/btnInquiryConfirm");
            HostRun.Until(() => HostRun.Printed.Contains("game: -> 3-10 (") && Singleton<StoreSys>.Inst.ExchangeCanbuyList[0], 30);
            Assert.Contains("game: <- 3-10 (4 bytes): 01 a4 01 01", HostRun.Printed);
            StoreJobTests.Tap("UI080/mScrollSysG01/List/1/mDragUnitG01_0.Self", "UI005/MessageText", "You have exchanged this already.");
            Assert.Equal(1, HostRun.Printed.Split("<- 3-10 (").Length - 1);

            StoreJobTests.Tap("UI080/mMidTop04.Btn");
            HostRun.Until(() => HostRun.Printed.Contains("game: <- 3-34 (1 bytes): 02"), 30);
            HostRun.Mark();
            HostRun.Push("3-34 byte:1 hex:0000000030a4e640 byte:0 byte:3 word:420 byte:0 word:421 byte:0 word:422 byte:0");
            HostRun.Until(() => StoreJobTests.Text("UI080/mMidTop04.BtnName") == "Refresh for 500", 30);
            StoreJobTests.Tap("UI080/mMidTop04.Btn", "UI001/m_txtInquiryInfo", "You have too little gold. Add gold?");
            Assert.DoesNotContain("<- 3-31", HostRun.Printed);
            Assert.DoesNotContain("<- 3-34", HostRun.Printed);
            StoreJobTests.Tap("UI001/Inquiry/btnInquiryClose");
            Close();
        }
    }
}
