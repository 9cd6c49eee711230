// Stand-in for the Unity engine: the device the game asks about (Screen, SystemInfo, Handheld, Microphone).
using System;

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>The screen size; UNITY_SCREEN_WIDTH / UNITY_SCREEN_HEIGHT set it (default 1280 x 720).</summary>
        public static int width
        {
            get { return Size("UNITY_SCREEN_WIDTH", 1280); }
        }

        public static int height
        {
            get { return Size("UNITY_SCREEN_HEIGHT", 720); }
        }

        public static int sleepTimeout { get; set; } = -2;

        private static int Size(string variable, int fallback)
        {
            int v;
            return int.TryParse(Environment.GetEnvironmentVariable(variable), out v) && v > 0 ? v : fallback;
        }
    }

    /// <summary>This machine described as the engine would; the graphics values are those of a device with no GPU.</summary>
    public static class SystemInfo
    {
        /// <summary>
        /// Both deviceModel and deviceName give the host name here, while Unity's deviceModel names
        /// the hardware model.
        /// </summary>
        public static string deviceModel { get { return Environment.MachineName; } }
        public static string deviceName { get { return Environment.MachineName; } }
        /// <summary>
        /// Always Desktop in this stub, while Unity reports the kind of device it actually runs on.
        /// </summary>
        public static DeviceType deviceType { get { return DeviceType.Desktop; } }
        /// <summary>
        /// Built from the host and user names, so it changes with either and repeats on machines
        /// that share both, unlike Unity's per-device identifier.
        /// </summary>
        public static string deviceUniqueIdentifier { get { return Environment.MachineName + "-" + Environment.UserName; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        /// <summary>
        /// Gives the process architecture here, such as X64 or Arm64, not the processor model name
        /// that Unity reports.
        /// </summary>
        public static string processorType { get { return System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString(); } }

        public static int systemMemorySize
        {
            // Measures the memory the .NET garbage collector counts as available, which a
            // container or configured limit can make smaller than the installed RAM that Unity
            // reports in megabytes.
            get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); }
        }

        public static int graphicsDeviceID { get { return 0; } }
        public static string graphicsDeviceName { get { return "Null Device"; } }
        public static string graphicsDeviceVendor { get { return "None"; } }
        public static int graphicsDeviceVendorID { get { return 0; } }
        public static string graphicsDeviceVersion { get { return "NULL 1.0"; } }
        public static int graphicsMemorySize { get { return 0; } }
        public static int graphicsShaderLevel { get { return 0; } }
        public static int maxTextureSize { get { return 4096; } }
        public static NPOTSupport npotSupport { get { return NPOTSupport.Full; } }
        public static int supportedRenderTargetCount { get { return 1; } }
        public static bool supports3DTextures { get { return false; } }
        public static bool supportsAccelerometer { get { return false; } }
        public static bool supportsComputeShaders { get { return false; } }
        public static bool supportsImageEffects { get { return false; } }
        public static bool supportsInstancing { get { return false; } }
        public static bool supportsLocationService { get { return false; } }
        public static bool supportsRenderTextures { get { return false; } }
        public static bool supportsRenderToCubemap { get { return false; } }
        public static bool supportsShadows { get { return false; } }
        public static bool supportsSparseTextures { get { return false; } }
        public static int supportsStencil { get { return 0; } }
    }

    public enum DeviceType
    {
        Unknown,
        Handheld,
        Console,
        Desktop
    }

    public enum NPOTSupport
    {
        None,
        Restricted,
        Full
    }

    /// <summary>No video plays here: the movie is logged and the call returns at once.</summary>
    public static class Handheld
    {
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            Debug.Log("PlayFullScreenMovie: " + path);
            return true;
        }

        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            return PlayFullScreenMovie(path, bgColor, controlMode);
        }
    }

    public enum FullScreenMovieControlMode
    {
        Full,
        Minimal,
        CancelOnInput,
        Hidden
    }

    public enum FullScreenMovieScalingMode
    {
        None,
        AspectFit,
        AspectFill,
        Fill
    }

    /// <summary>This machine has no microphone: no devices, nothing records.</summary>
    public static class Microphone
    {
        public static string[] devices
        {
            get { return new string[0]; }
        }

        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            return null;
        }

        public static void End(string deviceName)
        {
        }

        public static bool IsRecording(string deviceName)
        {
            return false;
        }
    }
}
