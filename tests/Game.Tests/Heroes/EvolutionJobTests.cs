using System.IO;
using System.Linq;
using Game.Tests.ScreenPrefabs;
using Xunit;

namespace Game.Tests.Heroes
{
    /// <summary>
    /// UI027's evolution page (the training page's "Evolution") after the with-role login, as the
    /// end of Host/examples/heroes.txt taps it (HostRun): it starts on UI002 and closes what it opened.
    /// </summary>
    [Collection("EngineLoop")]
    public class EvolutionJobTests : IClassFixture<HostRunFixture>
    {
        public EvolutionJobTests()
        {
            HostRun.Boot();
            HostRun.Mark();
        }

        /// <summary>
        /// The server logs the player in again with two evolvable partners and the materials (the
        /// login typed as with-role.txt's UI027 evolution section says); the first evolves (4-69) and
        /// uses the materials up, so the second's evolution is refused with no request.
        /// </summary>
        [Fact]
        public void APartnerEvolvesAndTheNextHasTooFewItems()
        {
            string[] made = HostRun.Made("# UI027 evolution");
            HostRun.Push(HostRun.Role().Replace(made[0], made[1]).Replace(made[2], made[3]));
            HostRun.Until(() => Singleton<GPlayerData>.Inst.GetWarrior(5).ID == 9802 && MonoSingleton<UGUIManager>.Inst.IsUIVisible(2), 30);

            HostRun.Run("tap UI002/Buttons/OpenTrainPage");
            HostRun.Shows("UI021/mScrollSys/List/5/mTrainUnit.mBtn");
            HostRun.Run("tap UI021/mScrollSys/List/5/mTrainUnit.mBtn");
            HostRun.Shows("UI027/mStoreItem_1.Num \"255/255\"");
            Assert.Contains("UI027/mStoreItem_0.Num \"1/1\"", HostRun.Show());

            HostRun.Run("tap UI027/Buttons/UpdateConfirm");
            HostRun.Sent("4-69 (1 bytes): 04");
            // The answer: warrior 9800 (slot 4) is 9801 now and evolves no more; the materials are gone.
            HostRun.Shows("UI027/mStoreItem_1.Num \"<color=#FF4040FF>0</color>/255\"");
            Assert.Equal(9801, Singleton<GPlayerData>.Inst.GetWarrior(4).ID);
            Assert.DoesNotContain("UI027/mScrollSys/List/1/mItem.WarriorBut", HostRun.Show());

            HostRun.Run("tap UI027/Buttons/UpdateConfirm");
            HostRun.Shows("UI001/m_txtInquiryTitle \"You have too few items for this.\"");
            Assert.Single(HostRun.Printed.Split('\n').Where(l => l.Contains("game: <- 4-69")));
            HostRun.Run("tap UI001/Inquiry/btnInquiryClose");
            HostRun.Run("tap UI027/Buttons/GoLastUI");
            HostRun.Run("tap UI021/Buttons/Last_UI");
            HostRun.Until(() => MonoSingleton<UGUIManager>.Inst.IsUIVisible(2) && !MonoSingleton<UGUIManager>.Inst.IsUIVisible(21), 20);
            Assert.False(MonoSingleton<UGUIManager>.Inst.IsUIVisible(27));
        }
    }
}
