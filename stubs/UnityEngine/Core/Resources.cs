// Stand-in for the Unity engine: Resources, assets read from a folder on disk (or handed over by the host):
// images, text, prefabs from `.prefab` files (PrefabFile), and ScriptableObjects and materials from `.asset`
// and `.mat` files (PrefabFile.Asset.cs).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();

        /// <summary>The folder assets load from; UNITY_RESOURCES_PATH sets it, else Resources under Application.dataPath.</summary>
        public static string rootPath
        {
            get
            {
                string env = Environment.GetEnvironmentVariable("UNITY_RESOURCES_PATH");
                return string.IsNullOrEmpty(env) ? Path.Combine(Application.dataPath, "Resources") : env;
            }
        }

        /// <summary>Hands the engine an asset built in code (a prefab the host made); Load returns it for that path.</summary>
        public static void Add(string path, Object asset)
        {
            s_Assets[Normalize(path)] = asset;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        /// <summary>Loads path (no extension) as the asked type; null when nothing of that type is there.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset;
            if (s_Assets.TryGetValue(Normalize(path), out asset))
            {
                return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
            }
            string file = FindFile(path);
            if (file == null)
            {
                return null;
            }
            Object loaded = FromFile(file, systemTypeInstance);
            if (loaded != null)
            {
                loaded.name = Path.GetFileNameWithoutExtension(file);
            }
            return loaded;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation { isDone = true };
        }

        private static string Normalize(string path)
        {
            return path.Replace('\\', '/').Trim('/');
        }

        private static string FindFile(string path)
        {
            string full = Path.Combine(rootPath, Normalize(path));
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            if (File.Exists(full))
            {
                return full;
            }
            string[] found = Directory.GetFiles(dir, Path.GetFileName(full) + ".*");
            Array.Sort(found, StringComparer.Ordinal);
            return found.Length > 0 ? found[0] : null;
        }

        internal static Object FromFile(string file, Type type)
        {
            return FromBytes(file, Path.GetExtension(file).ToLowerInvariant() == ".prefab" ? null : File.ReadAllBytes(file), type);
        }

        internal static Object FromBytes(string file, byte[] data, Type type)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            if (ext == ".prefab")
            {
                return PrefabFile.AsType(data == null ? PrefabFile.FromFile(file) : PrefabFile.Load(file, data), type);
            }
            if (ext == ".asset" || ext == ".mat")
            {
                return PrefabFile.LoadAsset(file, data, type);
            }
            bool image = ext == ".png" || ext == ".jpg" || ext == ".jpeg";
            if (image && (type == typeof(Object) || typeof(Texture).IsAssignableFrom(type) || type == typeof(Sprite)))
            {
                Texture2D tex = new Texture2D(2, 2);
                tex.LoadImage(data);
                if (type == typeof(Sprite))
                {
                    return Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                }
                return tex;
            }
            if (type == typeof(Object) || type == typeof(TextAsset))
            {
                return new TextAsset(data);
            }
            return null;
        }
    }
}
