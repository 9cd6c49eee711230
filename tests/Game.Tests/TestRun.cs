// The engine stand-in's frame loop and the game's singletons are shared by every test: run them one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    internal static class TestRun
    {
        /// <summary>
        /// The stand-in servers' listener loops each hold a pool thread in a blocking accept: on a
        /// two-core machine the pool starts with two, and the game's HTTP waits for a third.
        /// </summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Init()
        {
            System.Threading.ThreadPool.SetMinThreads(16, 16);
        }
    }
}
