using Game.Tests.ScreenPrefabs;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Battles
{
    /// <summary>
    /// The world bosses (UI155) from the with-role login (HostRun): the server's 71-1 names two
    /// bosses, UI002's boss list button opens UI155, whose two pages list them by their Boss_C tag.
    /// </summary>
    [Collection("EngineLoop")]
    public class WorldBossListTests : IClassFixture<HostRunFixture>
    {
        /// <summary>The battles row's 71-1: boss 1 (NPC 600, Boss_C 600) out, boss 2 (NPC 601, Boss_C 601) not.</summary>
        private const string Bosses = "71-1 byte:2 word:1 word:600 word:600 byte:1 word:2 word:601 word:601 byte:0";

        public WorldBossListTests()
        {
            HostRun.Boot();
            HostRun.Mark();
        }

        private static string Text(string path)
        {
            return global::Host.Program.Find(path)?.GetComponent<Text>()?.text;
        }

        [Fact]
        public void BossListShowsThePushedBossesOnTheirPages()
        {
            HostRun.Push(Bosses);
            HostRun.Until(() => Singleton<WorldBossListSys>.Inst.BossNum == 2, 30);

            HostRun.Run("tap UI002/Buttons/OpenWorldBossList");
            const string page = "UI155/mPageBoss.mScrollSys/List/";
            HostRun.Until(() => Text(page + "1/mBossUnit.mScrollSys/List/0/mBossIconUnit.mBossName") != null, 30);
            Assert.Equal("Bosses to fight", Text(page + "0/mBossUnit.mBossTag"));
            Assert.Equal("Yellow Turban captain", Text(page + "0/mBossUnit.mScrollSys/List/0/mBossIconUnit.mBossName"));
            Assert.Equal("Bosses over the world", Text(page + "1/mBossUnit.mBossTag"));
            Assert.Equal("Yellow Turban archer", Text(page + "1/mBossUnit.mScrollSys/List/0/mBossIconUnit.mBossName"));
            Assert.NotEqual("", Text(page + "1/mBossUnit.mHintText"));
            // The reward page is the other tab: hidden.
            Assert.Null(global::Host.Program.Find("UI155/mPageReward.mScrollSys"));

            HostRun.Run("tap UI155/mBtnClose");
            HostRun.Until(() => !MonoSingleton<UGUIManager>.Inst.IsUIVisible(155), 30);
            Assert.True(MonoSingleton<UGUIManager>.Inst.IsUIVisible(2));
        }
    }
}
