using Game.Tests.ScreenPrefabs;
using Xunit;

namespace Game.Tests.Stores
{
    /// <summary>
    /// The limited products (UI079) from the with-role login (HostRun), a boot of its own (the server
    /// gives the flags the offer waits for: the teaching's end 806 and the new-hand missions' end
    /// 1359, typed on its input; they are taken back at the end).
    /// </summary>
    [Collection("EngineLoop")]
    public class LimitedProductJobTests : IClassFixture<HostRunFixture>
    {
        public LimitedProductJobTests()
        {
            HostRun.Boot();
            HostRun.Mark();
        }

        /// <summary>
        /// The activity's answer (15-1, activity 40 and its two slots) lists the two products of
        /// CashFlowData_C; a product's buy goes to the build's Google channel, which billing left
        /// unavailable: nothing is paid, sent or granted. The refresh, all used today (3-40's counter
        /// 73), shows the game's message and buys nothing.
        /// </summary>
        [Fact]
        public void LimitedProductsListTwoOffersEndUnpaidAndRefuseARefreshWhenNoneAreLeft()
        {
            try
            {
                HostRun.Push("18-2 byte:1 word:806");
                HostRun.Push("18-2 byte:1 word:1359");
                HostRun.Until(() => Singleton<GPlayerData>.Inst.CheckFlagAy(1359), 10);
                StoreJobTests.Tap("UI002/Buttons/OpenLimitedProduct", "UI079/mScrollSys/List/1/mLimitedProudctUnit.ExplanationPrice", "Worth 60 points");
                Assert.Contains("game: <- 15-2 (2 bytes): 28 00", HostRun.Printed);
                Assert.Equal("Limited offer", StoreJobTests.Text("UI079/mTitleGroup.MainTitle"));
                Assert.Equal("Worth 30 points", StoreJobTests.Text("UI079/mScrollSys/List/0/mLimitedProudctUnit.ExplanationPrice"));
                Assert.Equal("10", StoreJobTests.Text("UI079/mScrollSys/List/1/mLimitedProudctUnit.ItemIcon.Num"));

                uint gold = Singleton<GPlayerData>.Inst.FakeMoney;
                StoreJobTests.Tap("UI079/mScrollSys/List/0/mLimitedProudctUnit.Btn");
                HostRun.Until(() => HostRun.Printed.Contains("[googleIAB] Is Not Init"), 30);
                Assert.Contains("[CashFlow] BuyProduct ID : 97", HostRun.Printed);
                Assert.DoesNotContain("game: <- 10-30", HostRun.Printed);
                Assert.Equal(gold, Singleton<GPlayerData>.Inst.FakeMoney);

                StoreJobTests.Tap("UI079/mBtnRefresh", "UI005/MessageText", "No refreshes left today.");
                Assert.Equal("No refreshes left today.", StoreJobTests.Text("UI005/MessageText"));
                Assert.DoesNotContain("game: <- 3-31", HostRun.Printed);
            }
            finally
            {
                if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.LimitedProudct))
                {
                    StoreJobTests.Tap("UI079/Buttons/Close");
                }
                HostRun.Push("18-2 byte:0 word:806");
                HostRun.Push("18-2 byte:0 word:1359");
                HostRun.Until(() => !Singleton<GPlayerData>.Inst.CheckFlagAy(1359) && !MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.LimitedProudct), 10);
            }
        }
    }
}
