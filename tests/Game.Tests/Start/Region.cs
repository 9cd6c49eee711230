using System.Runtime.CompilerServices;

namespace Game.Tests.Start
{
    /// <summary>
    /// The build defines no region symbol, so ProjectDataManager would pick no project data and
    /// GConst (read by RMSGlobal, GSocket, ...) could never initialise. The region is chosen here,
    /// before any test touches GConst, as a region build would; and the HTTP proxy is set up.
    /// </summary>
    internal static class Region
    {
        [ModuleInitializer]
        internal static void Choose()
        {
            ProjectDataManager.SetCustomData(eArea.Global, eVersionDefine.Release, BitArrayUtil.Create(), eBuildTarget.Android);
            // The HTTP proxy on 127.0.0.1 is in place before any request, as the stand-in's client
            // keeps the first proxy it sees; requests to this machine itself go direct.
            BootTests.Serve(request => string.Empty);
        }
    }
}
