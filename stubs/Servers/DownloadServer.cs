// Stand-in for the game's download server: the HTTP file server under
// http://<Project_HTTP_Address>/<Project_Name>/ that RMSGlobal and RMSData read while the game boots.
// Built at its start from the data folder (002_UILogic/Resources): the files under Server/ as they
// are (the version file, ResourcesAndroid/ServerList.txt with the game server's port, Notice.txt);
// one bundle a top folder (a zip of its assets, served LZ4Stream-compressed as the game downloads
// it); the resource list naming each asset's path and bundle, in the game's DES text; and the base
// and patch packs holding the bundles, with their lists. It answers by path; files are in the
// game's own formats, written with the game's own helpers where it has them.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Servers
{
    /// <summary>
    /// The download server: Build makes every file once, Answer serves them by path.
    /// </summary>
    public static class DownloadServer
    {
        /// <summary>The packs' names (their AssetName in the base package and patch lists).</summary>
        private const string BASE_PACK = "Base";
        private const string PATCH_PACK = "Patch";

        private static readonly string SERVER_FOLDER = "Server";

        private static Dictionary<string, byte[]> mFiles = new Dictionary<string, byte[]>(StringComparer.Ordinal);
        private static string mDataVersion = string.Empty;

        /// <summary>The data version the version file gives this build (the folder the lists live under).</summary>
        public static string DataVersion
        {
            get { return mDataVersion; }
        }

        /// <summary>
        /// Builds the served files from the data folder; the server list's rows get the game
        /// server's port.
        /// </summary>
        public static void Build(string dataFolder, int gamePort)
        {
            Dictionary<string, byte[]> files = new Dictionary<string, byte[]>(StringComparer.Ordinal);
            string serverFolder = Path.Combine(dataFolder, SERVER_FOLDER);
            foreach (string file in Directory.GetFiles(serverFolder, "*", SearchOption.AllDirectories))
            {
                string rel = Relative(serverFolder, file);
                byte[] data = File.ReadAllBytes(file);
                if (Path.GetFileName(rel) == "ServerList.txt")
                {
                    data = WithPort(data, gamePort);
                }
                files[rel] = data;
            }
            mDataVersion = ReadDataVersion(files);

            // The assets: one bundle a top folder; an asset is known by its file name alone.
            AssetInfoList resourceList = new AssetInfoList();
            resourceList.Version = mDataVersion;
            SortedDictionary<string, SortedDictionary<string, byte[]>> bundles = new SortedDictionary<string, SortedDictionary<string, byte[]>>(StringComparer.Ordinal);
            List<string> assetFiles = new List<string>(Directory.GetFiles(dataFolder, "*", SearchOption.AllDirectories));
            assetFiles.Sort(StringComparer.Ordinal);
            foreach (string file in assetFiles)
            {
                string rel = Relative(dataFolder, file);
                int slash = rel.IndexOf('/');
                if (slash < 0 || rel.StartsWith(SERVER_FOLDER + "/", StringComparison.Ordinal))
                {
                    continue;
                }
                string bundle = rel.Substring(0, slash).ToLowerInvariant();
                string name = Path.GetFileNameWithoutExtension(rel);
                if (resourceList.Infos.ContainsKey(name))
                {
                    Console.Error.WriteLine("download server: " + rel + " skipped, an asset named " + name + " is already at " + resourceList.Infos[name].Path);
                    continue;
                }
                byte[] data = File.ReadAllBytes(file);
                if (!bundles.ContainsKey(bundle))
                {
                    bundles.Add(bundle, new SortedDictionary<string, byte[]>(StringComparer.Ordinal));
                }
                bundles[bundle].Add(Path.GetFileName(rel), data);
                string path = rel.Substring(0, rel.Length - Path.GetExtension(rel).Length);
                resourceList.Infos.Add(name, new AssetsInfo(name, path, bundle, Crc(data)));
            }

            SortedDictionary<string, byte[]> bundleFiles = new SortedDictionary<string, byte[]>(StringComparer.Ordinal);
            foreach (KeyValuePair<string, SortedDictionary<string, byte[]>> b in bundles)
            {
                byte[] zip = Zip(b.Value);
                byte[] served = Lz4(zip);
                bundleFiles.Add(b.Key + RMSGlobal.RESOURCES_EXTENSION, zip);
                files[RMSGlobal.RESOURCES_PLATFORM_PATH + b.Key + RMSGlobal.RESOURCES_EXTENSION] = served;
                foreach (AssetsInfo info in resourceList.Infos.Values)
                {
                    if (info.AssetName == b.Key)
                    {
                        info.Size = served.Length;
                    }
                }
            }
            files[RMSGlobal.RESOURCES_PLATFORM_PATH + RMSGlobal.RESOURCES_LIST_FILENAME + RMSGlobal.TXT_FORMAT] =
                Encoding.UTF8.GetBytes(RMSGlobal.DEScrypt(JsonConvert.SerializeObject(resourceList)));

            // The base package and the patch: packs of the bundles, and their lists.
            byte[] pack = Pack(bundleFiles);
            files[RMSGlobal.BASEPACKAGE_PATH + BASE_PACK + RMSGlobal.ZFP_FORMA] = pack;
            files[RMSGlobal.BASEPACKAGE_PATH + RMSGlobal.BASEPACKAGE_LIST_FILENAME + RMSGlobal.TXT_FORMAT] = PackList(bundleFiles, BASE_PACK, pack.Length);
            files[RMSGlobal.PATCHDATA_PATH + PATCH_PACK + RMSGlobal.ZFP_FORMA] = pack;
            files[RMSGlobal.PATCHDATA_PATH + RMSGlobal.PATCHDATA_LIST_FILENAME + RMSGlobal.TXT_FORMAT] = PackList(bundleFiles, PATCH_PACK, pack.Length);
            mFiles = files;
        }

        /// <summary>
        /// Answers a request under the project's folder by its path, with or without the data
        /// version folder (the game asks some lists before it knows the version); else 404.
        /// </summary>
        public static void Answer(HttpListenerContext ctx)
        {
            string path = Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath);
            string root = "/" + RMSGlobal.PROJECT_NAME + "/";
            byte[] body = null;
            if (path.StartsWith(root, StringComparison.Ordinal))
            {
                path = path.Substring(root.Length);
                if (!mFiles.TryGetValue(path, out body) && path.StartsWith(mDataVersion + "/", StringComparison.Ordinal))
                {
                    mFiles.TryGetValue(path.Substring(mDataVersion.Length + 1), out body);
                }
            }
            Console.WriteLine("download: " + ctx.Request.HttpMethod + " " + ctx.Request.Url.AbsolutePath + (body != null ? " 200 " + body.Length : " 404"));
            using (HttpListenerResponse response = ctx.Response)
            {
                if (body == null)
                {
                    response.StatusCode = 404;
                    body = new byte[0];
                }
                // No Content-Encoding and no Accept-Ranges: the game then reads the body as it is.
                response.ContentType = "application/octet-stream";
                response.ContentLength64 = body.Length;
                response.OutputStream.Write(body, 0, body.Length);
            }
        }

        private static string Relative(string folder, string file)
        {
            return Path.GetRelativePath(folder, file).Replace('\\', '/');
        }

        /// <summary>The data version of the version file's row for this build's ExeVer.</summary>
        private static string ReadDataVersion(Dictionary<string, byte[]> files)
        {
            byte[] data;
            if (files.TryGetValue(RMSGlobal.RESOURCES_PATH_FILENAME, out data))
            {
                foreach (sVersionCheck vc in JsonConvert.DeserializeObject<sVersionCheck[]>(Encoding.UTF8.GetString(data)))
                {
                    if (vc.ExeVer == GConst.Bundle_Version_Code)
                    {
                        return vc.DataVer;
                    }
                }
            }
            Console.Error.WriteLine("download server: " + RMSGlobal.RESOURCES_PATH_FILENAME + " has no row for ExeVer " + GConst.Bundle_Version_Code);
            return string.Empty;
        }

        private static byte[] WithPort(byte[] data, int gamePort)
        {
            JArray rows = JArray.Parse(Encoding.UTF8.GetString(data));
            foreach (JObject row in rows)
            {
                row["PORT"] = gamePort.ToString();
            }
            return Encoding.UTF8.GetBytes(rows.ToString(Formatting.None));
        }

        private static long Crc(byte[] data)
        {
            SevenZip.CRC crc = new SevenZip.CRC();
            crc.Update(data, 0, (uint)data.Length);
            return crc.GetDigest();
        }

        /// <summary>A bundle: a zip of its assets (fixed times, so equal content gives equal bytes).</summary>
        private static byte[] Zip(SortedDictionary<string, byte[]> assets)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                using (ZipArchive zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
                {
                    foreach (KeyValuePair<string, byte[]> asset in assets)
                    {
                        ZipArchiveEntry entry = zip.CreateEntry(asset.Key);
                        entry.LastWriteTime = new DateTimeOffset(2000, 1, 1, 0, 0, 0, TimeSpan.Zero);
                        using (Stream s = entry.Open())
                        {
                            s.Write(asset.Value, 0, asset.Value.Length);
                        }
                    }
                }
                return ms.ToArray();
            }
        }

        /// <summary>The LZ4Stream form the game's LZ4Compress reads (block size 1 MB).</summary>
        private static byte[] Lz4(byte[] data)
        {
            MemoryStream ms = new MemoryStream();
            using (LZ4.LZ4Stream lz4 = new LZ4.LZ4Stream(ms, LZ4.LZ4StreamMode.Compress, true, 1048576))
            {
                lz4.Write(data, 0, data.Length);
            }
            return ms.ToArray();
        }

        /// <summary>
        /// A pack as CompressManager.DataReadAndDeCompress reads it: ZPackHeader (infos size, file
        /// count), each file's ZFileInfo, then each file LZ4Stream-compressed.
        /// </summary>
        private static byte[] Pack(SortedDictionary<string, byte[]> files)
        {
            List<ZFileInfo> infos = new List<ZFileInfo>();
            List<byte[]> parts = new List<byte[]>();
            int infosSize = 8;
            foreach (KeyValuePair<string, byte[]> f in files)
            {
                byte[] part = Lz4(f.Value);
                parts.Add(part);
                infos.Add(new ZFileInfo() { name = f.Key, cmpSize = part.Length, rawSize = f.Value.Length });
                infosSize += 10 + Encoding.UTF8.GetByteCount(f.Key);
            }
            using (MemoryStream ms = new MemoryStream())
            {
                ZlibFilesPack.writeint(ms, infosSize);
                ZlibFilesPack.writeint(ms, infos.Count);
                foreach (ZFileInfo info in infos)
                {
                    info.Save(ms);
                }
                foreach (byte[] part in parts)
                {
                    ms.Write(part, 0, part.Length);
                }
                return ms.ToArray();
            }
        }

        /// <summary>A pack's list: each file it holds, found in the pack named packName.</summary>
        private static byte[] PackList(SortedDictionary<string, byte[]> files, string packName, long packSize)
        {
            AssetInfoList list = new AssetInfoList();
            list.Version = mDataVersion;
            foreach (KeyValuePair<string, byte[]> f in files)
            {
                list.Infos.Add(f.Key, new AssetsInfo(f.Key, string.Empty, packName, Crc(f.Value), packSize));
            }
            return Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(list));
        }
    }
}
