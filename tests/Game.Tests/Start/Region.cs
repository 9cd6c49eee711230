using System.Runtime.CompilerServices;

namespace Game.Tests.Start
{
    /// <summary>
    /// In the game Main.Awake has ProjectDataManager pick the project data before anything reads
    /// GConst (RMSGlobal, GSocket, ...); tests have no Main, so the project data are chosen here,
    /// before any test touches GConst, with the build's region; and the HTTP proxy is set up.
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
