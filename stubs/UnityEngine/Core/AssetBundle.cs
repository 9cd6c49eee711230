// Stand-in for the Unity engine: AssetBundle. A bundle here is a zip archive; each entry is an asset named by its file name
// (a `.prefab` entry is a prefab file, loaded as Resources loads one).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        private readonly Dictionary<string, GameObject> m_Prefabs = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, KeyValuePair<string, byte[]>> m_Entries = new Dictionary<string, KeyValuePair<string, byte[]>>(StringComparer.OrdinalIgnoreCase);

        internal static AssetBundle FromBytes(byte[] data)
        {
            if (data == null || data.Length < 4 || data[0] != 'P' || data[1] != 'K')
            {
                return null;
            }
            AssetBundle bundle = new AssetBundle();
            using (ZipArchive zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read))
            {
                foreach (ZipArchiveEntry e in zip.Entries)
                {
                    if (e.Name.Length == 0)
                    {
                        continue;
                    }
                    MemoryStream ms = new MemoryStream();
                    using (Stream s = e.Open())
                    {
                        s.CopyTo(ms);
                    }
                    bundle.m_Entries[Path.GetFileNameWithoutExtension(e.Name)] = new KeyValuePair<string, byte[]>(e.Name, ms.ToArray());
                }
            }
            return bundle;
        }

        /// <summary>Loads an asset by name (no extension) as the asked type: images as textures, prefabs as templates, the rest as TextAsset.</summary>
        public Object LoadAsset(string name, Type type)
        {
            KeyValuePair<string, byte[]> entry;
            if (!m_Entries.TryGetValue(Path.GetFileNameWithoutExtension(name), out entry))
            {
                return null;
            }
            Object asset;
            if (Path.GetExtension(entry.Key).ToLowerInvariant() == ".prefab")
            {
                // A prefab entry is built once, as the engine keeps a bundle's loaded asset.
                GameObject template;
                if (!m_Prefabs.TryGetValue(entry.Key, out template) || template == null)
                {
                    template = PrefabFile.Load(entry.Key, entry.Value);
                    m_Prefabs[entry.Key] = template;
                }
                asset = PrefabFile.AsType(template, type);
            }
            else
            {
                asset = Resources.FromBytes(entry.Key, entry.Value, type);
            }
            if (asset != null)
            {
                asset.name = Path.GetFileNameWithoutExtension(entry.Key);
            }
            return asset;
        }

        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            return new AssetBundleRequest(LoadAsset(name, type));
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            m_Entries.Clear();
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        internal AssetBundleRequest(Object asset)
        {
            this.asset = asset;
            isDone = true;
        }

        public Object asset { get; private set; }
    }
}
