using System.Runtime.CompilerServices;

namespace Game.Tests.Start
{
    /// <summary>
    /// The build defines no region symbol, so ProjectDataManager would pick no project data and
    /// GConst (read by RMSGlobal, GSocket, ...) could never initialise. The region is chosen here,
    /// before any test touches GConst, as a region build would.
    /// </summary>
    internal static class Region
    {
        [ModuleInitializer]
        internal static void Choose()
        {
            ProjectDataManager.SetCustomData(eArea.Global, eVersionDefine.Release, BitArrayUtil.Create(), eBuildTarget.Android);
        }
    }
}
