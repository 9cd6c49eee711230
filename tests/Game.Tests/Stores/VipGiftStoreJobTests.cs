using Game.Tests.ScreenPrefabs;
using Xunit;

namespace Game.Tests.Stores
{
    /// <summary>
    /// The VIP gifts from the with-role login (HostRun), a boot of its own: the first gift costs 40
    /// gold, more than the Midas touch's answer leaves the player, so it is bought on a boot where no
    /// other store test has spent gold. It starts on UI002 and closes what it opened.
    /// </summary>
    [Collection("EngineLoop")]
    public class VipGiftStoreJobTests : IClassFixture<HostRunFixture>
    {
        public VipGiftStoreJobTests()
        {
            HostRun.Boot();
            HostRun.Mark();
        }

        [Fact]
        public void VipGiftOfTheNextLevelIsRefusedAndTheFirstIsBought()
        {
            StoreJobTests.Tap("UI002/Buttons/OpenPurchase", "UI078/mMemberLv", "No VIP");
            StoreJobTests.Tap("UI078/Buttons/OpenVIPUI", "UI083/NextLvBarValue", "0/100");
            Assert.Equal("VIP 1", StoreJobTests.Text("UI083/NextLvName"));

            StoreJobTests.Tap("UI083/mScrollSys/List/1/mItem.Button", "UI005/MessageText", "You may not buy this yet.");
            Assert.Equal("You may not buy this yet.", StoreJobTests.Text("UI005/MessageText"));
            Assert.DoesNotContain("<- 3-10 (", HostRun.Printed);

            StoreJobTests.Tap("UI083/mScrollSys/List/0/mItem.Button");
            StoreJobTests.Tap("UI001/InquiryShop/btnInquiryConfirm");
            HostRun.Until(() => HostRun.Printed.Contains("game: -> 3-10 ("), 30);
            Assert.Contains("game: <- 3-10 (4 bytes): 01 ae 01 01", HostRun.Printed);
            StoreJobTests.Tap("UI083/Buttons/OnClick_LastUI");
            StoreJobTests.Tap("UI078/Buttons/Close");
            HostRun.Until(() => !MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.Purchase), 30);
        }
    }
}
