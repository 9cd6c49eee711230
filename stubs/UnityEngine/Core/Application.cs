// Stand-in for the Unity engine: Application, the folders and platform of the running program.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>Folder of the game's data; UNITY_DATA_PATH sets it, else "Data" beside the program.</summary>
        public static string dataPath
        {
            get { return Folder("UNITY_DATA_PATH", Path.Combine(AppContext.BaseDirectory, "Data")); }
        }

        /// <summary>Writable folder kept between runs; UNITY_PERSISTENT_DATA_PATH sets it.</summary>
        public static string persistentDataPath
        {
            get
            {
                string local = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
                if (string.IsNullOrEmpty(local))
                {
                    local = Path.GetTempPath();
                }
                string path = Folder("UNITY_PERSISTENT_DATA_PATH", Path.Combine(local, "UnityPersistentData"));
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string streamingAssetsPath
        {
            get { return Folder("UNITY_STREAMING_ASSETS_PATH", Path.Combine(dataPath, "StreamingAssets")); }
        }

        public static string absoluteURL
        {
            get { return ""; }
        }

        /// <summary>The platform the game believes it runs on; UNITY_PLATFORM (a RuntimePlatform name) sets it.</summary>
        public static RuntimePlatform platform
        {
            get
            {
                RuntimePlatform p;
                string env = Environment.GetEnvironmentVariable("UNITY_PLATFORM");
                if (!string.IsNullOrEmpty(env) && Enum.TryParse(env, out p))
                {
                    return p;
                }
                return OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
            }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        public static int targetFrameRate { get; set; } = -1;

        /// <summary>Set by Quit; the host ends its frame loop when it sees it.</summary>
        public static bool isQuitting { get; private set; }

        public static void Quit()
        {
            isQuitting = true;
        }

        /// <summary>Opening a browser is a device's job; the URL is logged.</summary>
        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
        }

        private static string Folder(string variable, string fallback)
        {
            string env = Environment.GetEnvironmentVariable(variable);
            return string.IsNullOrEmpty(env) ? fallback : env;
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
        WebGLPlayer = 17
    }
}
