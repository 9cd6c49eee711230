// Stand-in for the 980X SDK plug-in's SDK980xManager (namespace GameSDK980X): a plain stand-in.
namespace GameSDK980X
{
    /// <summary>
    /// Entry point of the 980X SDK plug-in. There is no device plug-in here, so starting it only
    /// records that the game asked for it.
    /// </summary>
    public static class SDK980xManager
    {
        public static bool IsInit { get; private set; }

        public static void InitSDK980xPlugin()
        {
            IsInit = true;
        }
    }
}
