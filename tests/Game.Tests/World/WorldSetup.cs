using System.Reflection;

namespace Game.Tests.World
{
    /// <summary>
    /// What the program has in place before these screens run.
    /// </summary>
    internal static class WorldSetup
    {
        /// <summary>
        /// The build's region (Global) picked again, as Main.Awake has it, so that GConst (and
        /// GPlayerData through it) can load whatever other tests chose before.
        /// </summary>
        public static void Region()
        {
            ProjectDataManager.Init();
            ProjectDataManager.SetCustomData(eArea.Global, eVersionDefine.Release, BitArrayUtil.Create(), eBuildTarget.Android);
        }

        /// <summary>BagSys caches the gear rows of the item table when it starts: a one-row table.</summary>
        public static void ItemTable()
        {
            typeof(GData).GetMethod("LoadItemTypeAy", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Singleton<GData>.Inst, new object[] { new[] { new sItemType { ID = 1, Kind = 101 } } });
        }
    }
}
