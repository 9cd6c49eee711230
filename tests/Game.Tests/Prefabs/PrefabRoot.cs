/*
 * Points the tests at the shipped 002_UILogic/Resources folder and uses reflection to fill RMS and
 * GData with what a normal load would give them. Folder finds that directory. Use publishes it
 * through UNITY_RESOURCES_PATH, registers every prefab with RMS and marks RMS loading as started
 * and finished. Boot gives GData empty design tables, one local server and three notices. Frames
 * advances EngineLoop in fixed steps, and the prefab tests call Use in their constructor before
 * any load.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;

namespace Game.Tests.Prefabs
{
    /// <summary>
    /// The shipped Resources folder as the engine stand-in's Resources root, and RMS told what the
    /// resource list would tell it: each prefab's name and path (the boot's download is not run).
    /// </summary>
    internal static class PrefabRoot
    {
        internal static string Folder
        {
            get
            {
                // Walks up from the build output one parent at a time, so the tests find the
                // folder from any output depth; reaching the filesystem root without a match
                // throws.
                for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
                {
                    string p = Path.Combine(d.FullName, "002_UILogic", "Resources");
                    if (Directory.Exists(p))
                    {
                        return p;
                    }
                }
                throw new DirectoryNotFoundException("002_UILogic/Resources");
            }
        }

        internal static void Use()
        {
            string root = Folder;
            Environment.SetEnvironmentVariable("UNITY_RESOURCES_PATH", root);
            // mRMSData is private and static, so it is read by reflection with a null target.
            object data = typeof(RMS).GetField("mRMSData", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            RMSData rms = (RMSData)data;
            if (rms.assetInfoList == null)
            {
                rms.assetInfoList = new AssetInfoList();
            }
            foreach (string file in Directory.GetFiles(root, "*.prefab", SearchOption.AllDirectories))
            {
                string name = Path.GetFileNameWithoutExtension(file);
                // Path is relative to root with the extension dropped and slashes forward, e.g.
                // root/UI/UI011.prefab gives name "UI011", path "UI/UI011".
                string path = Path.ChangeExtension(Path.GetRelativePath(root, file), null).Replace('\\', '/');
                // A name already present is skipped, so repeated Use calls add nothing and the
                // first file found under a shared name keeps it.
                if (!rms.assetInfoList.Infos.ContainsKey(name))
                {
                    rms.AddData(name, new AssetsInfo(name, path, name, 0));
                }
            }
            foreach (string f in new[] { "mLoadStarted", "mLoadFinished" })
            {
                // Both flags set make RMS act as if its resource list had already loaded.
                typeof(RMSData).GetField(f, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(rms, true);
            }
        }

        /// <summary>
        /// The state the boot leaves: every design table handed to GData as the boot hands it (empty
        /// here: the tables have no rows), one server and the contract and privacy notices.
        /// </summary>
        internal static void Boot()
        {
            GData data = Singleton<GData>.Inst;
            foreach (MethodInfo m in typeof(GData).GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                ParameterInfo[] ps = m.GetParameters();
                // Matches every void Load method that takes one array, and each gets a zero-length
                // array of that element type.
                if (m.Name.StartsWith("Load", StringComparison.Ordinal) && m.ReturnType == typeof(void) && ps.Length == 1 && ps[0].ParameterType.IsArray)
                {
                    m.Invoke(data, new object[] { Array.CreateInstance(ps[0].ParameterType.GetElementType(), 0) });
                }
            }
            // Runs after the loop, which may already have passed LoadServerList and LoadNotice
            // empty arrays, so these rows are the last ones handed over.
            Invoke(data, "LoadServerList", new[] { new sServer { ID = 1, Kind = 0, Name = "Local", IP = "127.0.0.1", PORT = "7001" } });
            Invoke(data, "LoadNotice", new[] { new sNotice { Kind = 0, MSG = "" }, new sNotice { Kind = 1, MSG = "contract" }, new sNotice { Kind = 2, MSG = "privacy" } });
        }

        private static void Invoke(object target, string method, object arg)
        {
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, new[] { arg });
        }

        internal static void Frames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                // Each frame is 0.02 s, and an n of zero or less runs none.
                EngineLoop.RunFrame(0.02f);
            }
        }
    }
}
