using Game.Tests.ScreenPrefabs;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Battles
{
    /// <summary>
    /// The flagship (UI154) from the with-role login (HostRun): the gold-ingot store (UI080) shows its
    /// flagship button (ActData_C activity 138 on) and, the player having ticked "do not show again"
    /// (flag 7082 after the login), does not pop it up; UI154 lists the two goods of HotStore_C.
    /// </summary>
    [Collection("EngineLoop")]
    public class FlagshipTests : IClassFixture<HostRunFixture>
    {
        public FlagshipTests()
        {
            HostRun.Boot();
            HostRun.Mark();
        }

        private static bool Visible(int id)
        {
            return MonoSingleton<UGUIManager>.Inst.IsUIVisible(id);
        }

        private static string Text(string path)
        {
            return global::Host.Program.Find(path)?.GetComponent<Text>()?.text;
        }

        /// <summary>The sold-out good shows the code's message and sends nothing; the other's amount box sends 3-10.</summary>
        [Fact]
        public void FlagshipListsItsGoodsAndSellsOne()
        {
            HostRun.Run("tap UI002/Buttons/OpenGoldIngotStore");
            HostRun.Until(() => global::Host.Program.Find("UI080/FlagshipIcon.Btn") != null, 30);
            Assert.False(Visible(154));

            HostRun.Run("tap UI080/FlagshipIcon.Btn");
            HostRun.Until(() => Text("UI154/mScrollSys/List/1/mFlagshipUnit_0.Price") == "5", 30);
            Assert.Equal("10", Text("UI154/mScrollSys/List/0/mFlagshipUnit_0.Price"));
            Assert.Equal("This week in the flagship store.", Text("UI154/mScrollSys/List/0/mFlagshipUnit_0.InscriptionStyle.ItemDescription"));
            Assert.Equal("Sold out", Text("UI154/mScrollSys/List/1/mFlagshipUnit_0.SoldOutContent"));

            HostRun.Run("tap UI154/mScrollSys/List/1/mFlagshipUnit_0.Purchase");
            Assert.Equal("Sold out.", Text("UI005/MessageText"));
            Assert.DoesNotContain("<- 3-10", HostRun.Printed);

            HostRun.Run("tap UI154/mScrollSys/List/0/mFlagshipUnit_0.Purchase");
            HostRun.Run("tap UI001/CheckValueShop/btnCheckValueShopConfirm");
            HostRun.Until(() => HostRun.Printed.Contains("game: -> 3-10"), 30);
            Assert.Contains("<- 3-10 (4 bytes): 01 91 01 01", HostRun.Printed);

            // Back on the store, its gold is the answer's (40).
            HostRun.Run("tap UI154/Buttons/CloseUI");
            HostRun.Until(() => Visible(80) && !Visible(154) && Text("UI080/mTopType01.Info_2.Value") == "40", 30);
            Assert.Equal("40", Text("UI080/mTopType01.Info_2.Value"));
            HostRun.Run("tap UI080/Buttons/CloseUI");
            HostRun.Until(() => Visible(2) && !Visible(80), 30);
        }
    }
}
