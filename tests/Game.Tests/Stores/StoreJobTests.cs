using Game.Tests.ScreenPrefabs;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Stores
{
    /// <summary>
    /// The stores' jobs from the with-role login (HostRun), tapped from UI002 as
    /// Host/examples/stores.txt taps them: the complex store, the Midas touch, the auction. Each
    /// test starts on UI002 and closes what it opened.
    /// </summary>
    [Collection("EngineLoop")]
    public class StoreJobTests : IClassFixture<HostRunFixture>
    {
        public StoreJobTests()
        {
            HostRun.Boot();
            HostRun.Mark();
        }

        internal static string Text(string path)
        {
            GameObject obj = global::Host.Program.Find(path);
            Text text = obj != null ? obj.GetComponent<Text>() : null;
            return text != null ? text.text : null;
        }

        /// <summary>A tap (after its object is there), then frames until the expected text shows.</summary>
        internal static void Tap(string path, string shownAt = null, string shown = null)
        {
            HostRun.Run("tap " + path);
            HostRun.Until(() => shownAt == null || Text(shownAt) == shown, 30);
        }

        [Fact]
        public void ComplexStoreGivesTheFreeMeritItemRefusesTheUnaffordableAndTurnsToMilitant()
        {
            Tap("UI002/Buttons/OpenComplexStore", "UI080/mScrollSysG01/List/1/mDragUnitG01_1.Price", "50");

            Tap("UI080/mScrollSysG01/List/1/mDragUnitG01_1.Self", "UI001/m_txtInquiryInfo", "You have too few activity coins.");
            Assert.Equal("You have too few activity coins.", Text("UI001/m_txtInquiryInfo"));
            Tap("UI001/Inquiry/btnInquiryClose");
            Assert.DoesNotContain("<- 3-10 (", HostRun.Printed);

            Tap("UI080/mScrollSysG01/List/1/mDragUnitG01_0.Self");
            Tap("UI001/InquiryShop/btnInquiryConfirm");
            HostRun.Until(() => HostRun.Printed.Contains("game: -> 3-10 ("), 30);
            Assert.Contains("game: <- 3-10 (4 bytes): 01 9a 01 01", HostRun.Printed);

            Tap("UI080/MainPage/B02", "UI080/mScrollSysG01/List/1/mDragUnitG01_1.Price", "30");
            Assert.Equal("30", Text("UI080/mScrollSysG01/List/1/mDragUnitG01_1.Price"));
            Tap("UI080/Buttons/CloseUI");
            HostRun.Until(() => !MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.Store), 30);
        }

        [Fact]
        public void MidasTouchSendsATouchAndRefusesMoreTouchesThanTheGoldPays()
        {
            Tap("UI002/Buttons/OpenAddMoney", "UI085/GoldMoney", "10");
            Assert.Equal("Touches today: 1/10", Text("UI085/Count"));

            Tap("UI085/Buttons/OneTime");
            HostRun.Until(() => HostRun.Printed.Contains("game: -> 3-31"), 30);
            Assert.Contains("game: <- 3-31 (3 bytes): 05 00 00", HostRun.Printed);

            Tap("UI085/Buttons/PluralTimes", "UI001/m_txtInquiryInfo", "Spend 500 gold on 9 touches?");
            Assert.Equal("Spend 500 gold on 9 touches?", Text("UI001/m_txtInquiryInfo"));
            Tap("UI001/Inquiry/btnInquiryConfirm", "UI001/m_txtInquiryInfo", "You have too little gold. Add gold?");
            Assert.Equal("You have too little gold. Add gold?", Text("UI001/m_txtInquiryInfo"));
            Assert.Equal(2, HostRun.Printed.Split("<- 3-31").Length);
            Tap("UI001/Inquiry/btnInquiryClose");
            Tap("UI085/Buttons/Close");
            HostRun.Until(() => !MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.MidasTouch), 30);
        }

        /// <summary>
        /// The auction (UI074), open by the login's function flags: its first page asks the weapons
        /// (42-40) and lists two lots, another kind asks again (42-40 for kinds 151-254); the halberd, dearer than the player's gold, shows the
        /// not-enough box and sends nothing; the jade sword is bought (42-30: 20 gold left), put up
        /// for 60 from the launch page (42-10: the fee paid, the player's own lot) and taken back
        /// (42-20). The trade right rides on the VIP information UI085 asks (3-101).
        /// </summary>
        [Fact]
        public void AuctionListsTwoLotsRefusesTheDearBuysPutsUpAndTakesBack()
        {
            const string row0 = "UI074/mMidScroll/List/0/";
            Tap("UI002/Buttons/OpenAddMoney", "UI085/GoldMoney", "10");
            Tap("UI085/Buttons/Close");
            Tap("UI002/Buttons/OpenAuction", "UI074/mMidScroll/List/1/AuctionGroup/Name", "Golden halberd");
            Assert.Contains("game: <- 42-40 (3 bytes): 65 6d 00", HostRun.Printed);
            Assert.Equal("Jade sword", Text(row0 + "AuctionGroup/Name"));
            Assert.Equal("30", Text(row0 + "AuctionGroup/Price"));
            // Another kind: the weapons closed, the other goods' root opened and its kind asked.
            foreach (string unit in new[] { "0", "7", "3" })
            {
                HostRun.Until(() => !Singleton<AuctionSys>.Inst.UI.GetLeftKindScroll.IsLock, 30);
                Tap("UI074/mLeftKindScroll/List/" + unit + "/mAuctionKindUnit.Btn");
            }
            HostRun.Sent("42-40 (3 bytes): 97 fe 00");

            Tap("UI074/mMidScroll/List/1/mAuctionMainUnit.Btn");
            Tap("UI074/mDown01.Buy", "UI001/m_txtInquiryInfo", "You have too little gold. Add gold?");
            Tap("UI001/Inquiry/btnInquiryClose");
            Assert.DoesNotContain("<- 42-30", HostRun.Printed);

            Tap(row0 + "mAuctionMainUnit.Btn");
            Tap("UI074/mDown01.Buy", row0 + "AuctionGroup/Name", "Golden halberd");
            Assert.Contains("game: <- 42-30 (4 bytes): 99 e0 0e 00", HostRun.Printed);
            Assert.Equal("20", Text("UI074/mTop01.GoldMoney"));
            Assert.Equal(404, Singleton<ItemSys>.Inst.GetBagItemInfoData(15).ID);

            Tap("UI074/TopPage/B02", row0 + "HintGroup/HintText", "Empty: tap to put an item up");
            Tap(row0 + "mAuctionMainUnit.Btn", "UI074/mLaunchScroll/List/0/mLauchUnit.ItemIcon.Name", "Jade sword");
            Tap("UI074/mLaunchScroll/List/0/mLauchUnit.Btn");
            HostRun.Run("type UI074/mPopGroup.LaunchPrice 60");
            Tap("UI074/mPopGroup.LaunchBtn");
            Tap("UI001/Inquiry/btnInquiryConfirm", row0 + "AuctionGroup/Price", "60");
            Assert.Contains("game: <- 42-10 (13 bytes): 01 0f 00 00 00 01 00 00 00 3c 00 00 00", HostRun.Printed);
            Assert.Equal("30", Text("UI074/mTop01.FakeMoney"));
            Assert.Equal("Places used: 1/1", Text("UI074/mDown02.LaunchCount"));

            Tap(row0 + "mAuctionMainUnit.Btn");
            Tap("UI074/mDown02.Launch");
            HostRun.Until(() => HostRun.Printed.Contains("game: -> 42-20 ("), 30);
            Assert.Contains("game: <- 42-20 (4 bytes): 9b e0 0e 00", HostRun.Printed);
            HostRun.Until(() => Singleton<AuctionSys>.Inst.GetLaunchListCount() == 0, 30);
            Tap("UI074/Buttons/Close");
            HostRun.Until(() => !MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.Auction), 30);
        }

        /// <summary>
        /// The purchase page (UI078) lists no product: its prices come from the build's Google
        /// channel, which the billing stand-in left unavailable. A real-money product (UI077's first
        /// bundle, from UI078's first-purchase button) goes through CashFlowManager to that channel:
        /// nothing is paid, sent or granted.
        /// </summary>
        [Fact]
        public void FirstPurchaseProductEndsUnpaidAndGrantsNothing()
        {
            GPlayerData player = Singleton<GPlayerData>.Inst;
            uint gold = player.GoldMoney;
            uint fake = player.FakeMoney;
            Tap("UI002/Buttons/OpenPurchase", "UI078/mMemberLv", "No VIP");
            Assert.Equal(0, Singleton<PurchaseSys>.Inst.DataCount);
            Tap("UI078/Buttons/OpenFristPurchaseUI");
            Tap("UI077/mFirstPurchaseUI.PrizeUnitAy_0.Btn");
            HostRun.Until(() => HostRun.Printed.Contains("[googleIAB] Is Not Init"), 30);

            Assert.Contains("[CashFlow] BuyProduct ID", HostRun.Printed);
            Assert.Contains("[googleIAB] Is Not Init", HostRun.Printed);
            Assert.DoesNotContain("game: <- 10-30", HostRun.Printed);
            Assert.Equal(gold, player.GoldMoney);
            Assert.Equal(fake, player.FakeMoney);
            Tap("UI077/Buttons/CloseUI");
            Tap("UI078/Buttons/Close");
            HostRun.Until(() => !MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.Purchase), 30);
        }

        /// <summary>
        /// The cost of more tries (47-1, as the stand-in answers a stage whose tries are spent) shows
        /// the game's cost box, whose confirm buys (47-2); at the most buys the VIP hint shows instead
        /// and nothing is sent.
        /// </summary>
        [Fact]
        public void TriesCostShowsTheBoxThatBuysAndAtTheMostBuysTheVipHint()
        {
            HostRun.Push("47-1 byte:1 dword:20 byte:0 byte:3");
            HostRun.Until(() => Text("UI001/m_txtInquiryInfo") == "Spend 20 gold on more tries?", 30);
            Assert.Equal("Spend 20 gold on more tries?", Text("UI001/m_txtInquiryInfo"));
            Tap("UI001/Inquiry/btnInquiryConfirm");
            HostRun.Until(() => HostRun.Printed.Contains("game: -> 47-2"), 30);
            Assert.Contains("game: <- 47-2 (4 bytes): 00 00 00 00", HostRun.Printed);

            HostRun.Mark();
            HostRun.Push("47-1 byte:1 dword:20 byte:3 byte:3");
            HostRun.Until(() => Text("UI001/m_txtInquiryInfo") == "Raise your VIP level to buy more tries. See VIP?", 30);
            Assert.Equal("Raise your VIP level to buy more tries. See VIP?", Text("UI001/m_txtInquiryInfo"));
            Tap("UI001/Inquiry/btnInquiryCancel");
            Assert.DoesNotContain("game: <- 47-2", HostRun.Printed);
        }
    }
}
