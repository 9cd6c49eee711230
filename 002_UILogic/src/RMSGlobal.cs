/*
 * Holds the constants and path helpers for the Android resource flow: server and FTP roots, local
 * folder names, bundle and packed-data extensions, and URL builders that decide where an asset is
 * read from. LoadResourcePath must run first. It fetches the version list, picks the data version
 * for GConst.Bundle_Version_Code and stores it in RESOURCES_VERSION_PATH and RESOURCES_VERSION,
 * which GetRMSPath and the BasePackage properties read later; ResetRMS empties them again.
 * GetUrlPath checks persistent data first, then StreamingAssets, then the server. The class also
 * offers whole-file save and load, MD5 and CRC hashing, batch extension renaming and DES string
 * encryption with a fixed key and IV.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using SevenZip;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using Newtonsoft.Json;

public class RMSGlobal
{
    //Resources
    public static readonly string PROJECT_NAME = GConst.Project_Name;
    public static readonly string PROJECT_HTTP_ADDRESS = GConst.Project_HTTP_Address;
    public static readonly string PROJECT_FTP_ADDRESS = GConst.Project_FTP_Address;
    public static readonly string PROJECT_FTP_USERNAME = GConst.Project_FTP_Account;
    public static readonly string PROJECT_FTP_PASSWORD = ("FTP_PASSWORD_PLACEHOLDER");
    public static readonly string PROJECT_MAIN_SCENE = "Assets/02.Scenes/Main.unity";
    public static readonly string PROJECT_ENCRYPT_KEY = ("CHANGEME");
    public static readonly string PROJECT_ENCRYPT_IV = ("CHANGEIV");
    //PATH
    public static readonly string HTTP_PATH = string.Concat("http://", PROJECT_HTTP_ADDRESS, "/", PROJECT_NAME, "/");
    /// <summary>
    /// FTP locations in this class use a double slash as the separator, and FTP_DATA_DIR and the
    /// FTP properties keep that form.
    /// </summary>
    public static readonly string FTP_PATH = string.Concat("ftp://", PROJECT_FTP_ADDRESS, "//");
    /// <summary>
    /// Set by LoadResourcePath to the chosen data version plus a trailing slash. While it is empty,
    /// GetRMSPath's fallback resolves to HTTP_PATH alone.
    /// </summary>
    public static string RESOURCES_VERSION_PATH = string.Empty;//在線版號
    /// <summary>
    /// The same data version without the slash; BASEPACKAGE_PRODUCT_FOLDERNAME and
    /// FTP_BASEPACKAGE_RESOURCE_PATH use it, and CheckSameDataVersion compares against it.
    /// </summary>
    public static string RESOURCES_VERSION = string.Empty;//在線版號
    public static readonly string FTP_DATA_DIR = string.Concat(FTP_PATH, "Data//");
    /// <summary>
    /// DES needs an 8-byte key and IV, and ASCII gives one byte per character, so both strings must
    /// be exactly 8 characters or setting DES.Key or DES.IV in DEScrypt and DESdecrypt throws.
    /// </summary>
    private static readonly byte[] ENCRYPT_KEY = Encoding.ASCII.GetBytes(PROJECT_ENCRYPT_KEY);
    private static readonly byte[] ENCRYPT_IV = Encoding.ASCII.GetBytes(PROJECT_ENCRYPT_IV);
    public const string RESOURCES_PATH_FILENAME = "ResourcePath_ANDROID.txt";
    public const string DATA_COMPARE_FILENAME = "DataCompare_ANDROID.txt";
    public const string BUNDLE_NAME = "AssetsBundles_ANDROID";//AssetBundle名稱
    public const string RESOURCES_LIST_FILENAME = "ResourceList";
    public const string RELEASE_COUNT_FILENAME = "RC";//AssetBundle檔案名稱
    public const string UNITY_FILE = ".u3d";
    public const string ALL_UNITY_FILE = UNITY_FILE + "*";
    public const string RESOURCES_EXTENSION = ".unity3d";//AssetBundle檔案副檔名
    public const string RESOURCESBUILD_PATH = "ResourcesBuild/";//來源AB路徑
    public const string ASSETBUNDLE_TEMP_PATH = "Resources_temp/";
    public const string RESOURCES_PATH_FOLDERNAME = "Resources";
    public const string RESOURCES_PATH_TEMP = "Resources_temp/";//AssetBundle放置路徑
    public const string SAVE_BUNBLE_PATH = "Z_AssetsBundleData/";//AssetBundle放置路徑
    public const string SAVE_BUNBLE_PATH_DATA = SAVE_BUNBLE_PATH + "Bundle/";//準備上傳FTP路徑
    public const string RMSDATA_SAVE = "Z_AssetsBundleData";//zip放置路徑
    public const string ASSETS_PATH = "Assets/";//AssetBundle來源檔案路徑
    public const string BUNDLE_PATH = BUNDLE_NAME + "/";//AssetBundle檔案放置路徑
    public const string STREAMINGASSETS_BUNDLE_PATH = "Assets/StreamingAssets/Bundle/";//Unity streamingassets 路徑
    public const int ONE_MEGABYTES_TO_BYTES = 1048576;//1MB = 1048576bytes
    public const int MEGABYTES = 10;//10MB
    public const int SWITCH_DOWNLOAD_BASEPACKAGE_COUNT_LIMIT = 60; //Small Client 要求 60首歌直接下載Basepackage新版
    /// <summary>
    /// 70 × 1048576 = 73400320 bytes.
    /// </summary>
    public const long SWITCH_DOWNLOAD_NEWEST_BASEPACKAGE_SIZE_LIMIT = 73400320L; //70MB
    public const string BYTES_FORMAT = ".bytes";
    /// <summary>
    /// These "*"-prefixed values are Directory.GetFiles search patterns, such as the rawExtension
    /// argument of FileExtensionReName.
    /// </summary>
    public const string ALL_BYTES_FORMAT = "*" + BYTES_FORMAT;
    public const string TXT_FORMAT = ".txt";
    public const string ALL_TXT_FORMAT = "*" + TXT_FORMAT;
    public const string ALL_UNITY3D_FORMAT = "*" + RESOURCES_EXTENSION;
    public const string ZFP_FORMA = ".zfp";
    public const string ALL_ZFP_FORMA = "*" + ZFP_FORMA;
    //RMS Folder
    public const string PATCHDATA_BACKUP = "Patchdata_Backup";
    public const string PATCHDATA_FOLDERNAME = "PatchData";
    public const string PATCHDATA_LIST_FILENAME = "PatchDataList";
    public const string BASEPACKAGE_FOLDERNAME = "BasePackage";
    public const string BASEPACKAGE_LIST_FILENAME = "BasePackageList";
    public const string SAVE_BASEPACKAGE_BUNBLE_PATH = "Z_BasePackAgeData/";//AssetBundle放置路徑
    public const string SAVE_BASEPACKAGE_BUNBLE_PATH_DATA = SAVE_BASEPACKAGE_BUNBLE_PATH + "Bundle/";//準備上傳FTP路徑
    public const string SAVE_BASEPACKAGE_BUNBLE_PATH_INFO = SAVE_BASEPACKAGE_BUNBLE_PATH + "Txt/";//Log txt路徑
    public const string SAVE_BASEPACKAGE_BUNBLE_PATH_DETAIL_LOG = SAVE_BASEPACKAGE_BUNBLE_PATH + "DetailLog/";//Log xslt路徑
    public const string BASEPACKAGE_RMSDATA_SAVE = "Z_BasePackAgeData";//zip放置路徑
    //Data Compare
    public const string DATA_COMPARE_PATH = "DataCompare";
    public const string DIFFERENCE_ALL_INFO = "Difference_All_Info";
    public const string DIFFERENCE_FILES = "Difference_Files";
    public const string DIFFERENCE_CRC = "Difference_CRC";
    public const string DIFFERENCE_BASEPACKAGE_LOG_FOLDERNAME = "DifferenceBasePackage";
    public const string DIFFERENCE_RESOURES_LOG_FOLDERNAME = "DifferenceResoures";
    public const string LOG_PRODUCE_DIR = "LogProduce";
    public const string SLASH_MARK = "\\";

    /// <summary>
    /// 取得FTP RMS 下載Resources List 路徑
    /// </summary>
    public static string FTP_RESOURCE_PATH
    {
        // Read on every access, so it always reflects the current FTP_PATH.
        get { return string.Concat(FTP_PATH, "ResourcesAndroid//"); }
    }
    /// <summary>
    /// 取得平台資料夾
    /// </summary>
    public static string RESOURCES_PLATFORM_PATH
    {
        get { return "ResourcesAndroid/"; }
    }
    /// <summary>
    /// BasePackage ProductNumber
    /// </summary>
    public static string BASEPACKAGE_PRODUCT_FOLDERNAME
    {
        // A RESOURCES_VERSION of "12" gives "Product_12". Before LoadResourcePath succeeds, it
        // gives just "Product_".
        get { return string.Format("Product_{0}", RESOURCES_VERSION); }
    }
    /// <summary>
    /// Patchdata/Android/ 路徑
    /// </summary>
    public static string PATCHDATA_PATH
    {
        get
        {
            return PATCHDATA_FOLDERNAME + "/Android/";//PatchData/Android/
        }
    }
    /// <summary>
    /// FTP BasePackage資料路徑
    /// </summary>
    public static string FTP_BASEPACKAGE_RESOURCE_PATH
    {
        // With RESOURCES_VERSION "12" this yields FTP_PATH +
        // "Product_12/ANDROID/12/ResourcesAndroid//". The version appears twice: once through the
        // product folder and once through the {0} placeholder.
        get { return string.Format(FTP_PATH + BASEPACKAGE_PRODUCT_FOLDERNAME + "/ANDROID/{0}/ResourcesAndroid//", RESOURCES_VERSION); }
    }
    /// <summary>
    /// Basepackage/Android 路徑
    /// </summary>
    public static string BASEPACKAGE_PATH
    {
        get
        {
            return BASEPACKAGE_FOLDERNAME + "/Android/";//BasePackage/Android/
        }
    }

    /// <summary>
    /// 取得RMS Web 根路徑
    /// </summary>
    public static string GetRMSPath()
    {
        // When the player reports an absolute URL, the root is that URL cut after its last slash.
        // Otherwise the root is HTTP_PATH plus the online version path.
        string url = Application.absoluteURL;
        if (url != string.Empty)
        {
            int length = url.LastIndexOf("/");
            url = url.Substring(0, length + 1);
        }
        else//Web 請自行修改 HTTP Resources Server
        {
            url = HTTP_PATH + RESOURCES_VERSION_PATH;
        }
        return url;
    }

    /// <summary>
    /// 檢查本機端有無 AssetBundle檔案
    /// </summary>
    public static bool ChkSaveDataHaveAB(string name)
    {
        // Only the persistent data folder is checked, at the same path SaveFile writes to.
        return File.Exists(GetSaveDataPath(name));
    }

    /// <summary>
    /// 檢查本機端SteamingAssets有無 AssetBundle檔案
    /// </summary>
    public static bool ChkStreamingAssetsHaveAB(string name)
    {
        switch (Application.platform)
        {
            // Android reports true without checking, because StreamingAssets there sits inside the
            // APK where File.Exists cannot see it. As a result, GetUrlPath on Android returns the
            // StreamingAssets URL for anything not in persistent data and never reaches the server
            // URL.
            case RuntimePlatform.Android:
                return true;
            case RuntimePlatform.IPhonePlayer:
                // On iOS the StreamingAssets content lives under the app's Data/Raw folder, so the
                // check looks in Raw/Bundle/.
                string url = string.Concat(Application.dataPath, "/Raw/");
                url = string.Concat(url, "Bundle/");
                url = string.Concat(url, name);
                return File.Exists(url);
            default:
                return File.Exists(Application.streamingAssetsPath + "/Bundle/" + name);
        }
    }

    /// <summary>
    /// Desktop, iOS and Android players load from asset bundles. The editor and every other
    /// platform fall back to Resource loading.
    /// </summary>
    public static ELoadType LoadType
    {
        get
        {
            switch (Application.platform)
            {
                case RuntimePlatform.WindowsPlayer:
                case RuntimePlatform.OSXPlayer:
                case RuntimePlatform.IPhonePlayer:
                case RuntimePlatform.Android:
                    return ELoadType.Asset;
                default:
                    return ELoadType.Resource;
            }
        }
    }

    /// <summary>
    /// 重置RMS 狀態
    /// </summary>
    public static void ResetRMS()
    {
        // Returns RMS to a clean state so the next LoadResourcePath starts with no chosen version.
        RMS.VersionState = EVersionState.Normal;
        RMS.DataVersion = string.Empty;
        RESOURCES_VERSION_PATH = string.Empty;//在線版號
        RESOURCES_VERSION = string.Empty;//在線版號
    }

    /// <summary>
    /// 取得最新版號 上層呼叫必須先清Data
    /// </summary>
    public static IEnumerator LoadResourcePath()
    {
        // Callers must clear cached data first. Only the version path is reset here;
        // RESOURCES_VERSION keeps its previous value if the lookup fails.
        RMS.VersionState = EVersionState.Normal;
        RESOURCES_VERSION_PATH = string.Empty;//在線版號
        // The OADate query string, such as "?45123.57", makes each URL unique so no cache can
        // return an old version list.
        WWW www = new WWW(HTTP_PATH + RESOURCES_PATH_FILENAME + "?" + DateTime.Now.ToOADate().ToString());

        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            string content = string.Empty;
            // A header value of "bytes" means the body is plain text. Any other value means it is
            // SharpZipLib-compressed, so it is inflated and read as ASCII. With neither header
            // present, the body is used as text.
            if (www.responseHeaders.ContainsKey("CONTENT-ENCODING"))
            {
                if (www.responseHeaders["CONTENT-ENCODING"].Equals("bytes"))
                {
                    content = www.text;

                }
                else
                {
                    byte[] str = Singleton<CompressManager>.Inst.Decompress(www.bytes, eCompress.SharpZipLib);
                    content = Encoding.ASCII.GetString(str);
                }
            }
            else if (www.responseHeaders.ContainsKey("ACCEPT-RANGES"))
            {
                if (www.responseHeaders["ACCEPT-RANGES"].Equals("bytes"))
                {
                    content = www.text;

                }
                else
                {
                    byte[] str = Singleton<CompressManager>.Inst.Decompress(www.bytes, eCompress.SharpZipLib);
                    content = Encoding.ASCII.GetString(str);
                }
            }
            else
            {
                content = www.text;
            }
            // The list is a JSON array of sVersionCheck entries, each pairing an executable
            // version code (ExeVer) with a data version (DataVer).
            sVersionCheck[] vcs = JsonConvert.DeserializeObject<sVersionCheck[]>(content);

            // Only the first entry for each ExeVer is kept; later duplicates are ignored.
            Dictionary<int, string> dict = new Dictionary<int, string>();
            for (int i = 0; i < vcs.Length; i++)
            {
                if (!dict.ContainsKey(vcs[i].ExeVer))
                {
                    dict.Add(vcs[i].ExeVer, vcs[i].DataVer);
                }
            }

            // For example, if Bundle_Version_Code is 5 and the list maps 5 to "12", the version
            // path becomes "12/" and the version "12". With no entry for the code,
            // GameVersionError is raised and both values keep what they had.
            if (dict.ContainsKey(GConst.Bundle_Version_Code))
            {
                RESOURCES_VERSION_PATH = dict[GConst.Bundle_Version_Code] + "/";
                RESOURCES_VERSION = dict[GConst.Bundle_Version_Code];
            }
            else
            {
                //錯誤: 找不到Codeverion
                RMS.GameVersionError();
            }
        }
        else
        {
            // Any request error is reported as an FTP check error and leaves the version
            // unchanged.
            RMS.FTPCheckError();
        }
        www.Dispose();
        www = null;
    }

    /// <summary>
    /// 確認是否版號一致
    /// </summary>
    /// <param name="callback">資料相同之後回呼</param>
    public static IEnumerator CheckSameDataVersion(Action callback)
    {
        // Re-reads the list and succeeds only if one entry pairs the current code with the exact
        // RESOURCES_VERSION in use. The response text is parsed directly.
        bool issame = false;
        WWW www = new WWW(HTTP_PATH + RESOURCES_PATH_FILENAME + "?" + DateTime.Now.ToOADate().ToString());
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            sVersionCheck[] vcs = JsonConvert.DeserializeObject<sVersionCheck[]>(www.text);
            for (int i = 0; i < vcs.Length; i++)
            {
                if ((vcs[i].ExeVer == GConst.Bundle_Version_Code) && (vcs[i].DataVer == RESOURCES_VERSION))
                {
                    issame = true;
                    break;
                }
            }
        }
        // A failed request, an empty list or no matching pair all lead to a logout and
        // DataVersionError. The callback runs only on a match.
        if (!issame)
        {
            Singleton<LoginManager>.Inst.DoLogout(false);
            RMS.DataVersionError();
        }
        else
        {
            callback();
        }
    }

    /// <summary>
    /// 取得Url(優先讀取取序為 SaveDataPath , StreamingAssets Path, Http Path)
    /// </summary>
    public static string GetUrlPath(string name, string file = RESOURCES_EXTENSION)
    {
        // The extension defaults to ".unity3d", so "ui" becomes "ui.unity3d" before any lookup.
        name = string.Concat(name, file);
        if (ChkSaveDataHaveAB(name))
        {
            return GetSaveDataUrl(name);
        }
        if (ChkStreamingAssetsHaveAB(name))
        {
            return GetStreamingAssetsUrl(name);
        }
        return GetServerUrl(name);
    }

    /// <summary>
    /// ServerPath
    /// </summary>
    public static string GetServerUrl(string name)
    {
        // For example, the root + "ResourcesAndroid/" + "ui.unity3d" + "?45123.57".
        return string.Concat(GetRMSPath(), RMSGlobal.RESOURCES_PLATFORM_PATH, name, "?", DateTime.Now.ToOADate().ToString());
    }


    public static string GetSelectVersionServerUrl(string name, string Version)
    {
        string url = "{0}" + Version + "/{1}{2}?{3}";
        return string.Format(url, 
            RMSGlobal.GetRMSPath(), 
            RMSGlobal.RESOURCES_PLATFORM_PATH, 
            name, 
            DateTime.Now.ToOADate().ToString());
    }

    /// <summary>
    /// PatchDataPath
    /// </summary>
    public static string GetPatchDataUrl(string name)
    {
        // Result: root + "PatchData/Android/" + name + a timestamp query.
        return string.Concat(GetRMSPath(), PATCHDATA_PATH, name, "?", DateTime.Now.ToOADate().ToString());
    }

    /// <summary>
    /// BasePackagePath
    /// </summary>
    public static string GetBasePackageUrl(string name)
    {
        // Result: root + "BasePackage/Android/" + name + a timestamp query.
        return string.Concat(GetRMSPath(), BASEPACKAGE_PATH, name, "?", DateTime.Now.ToOADate().ToString());
    }

    /// <summary>
    /// BasePackage
    /// </summary>
    public static string GetBaseServerUrl(string name)
    {
        // No platform folder is added; name is placed directly under the RMS root.
        return string.Concat(GetRMSPath(), name, "?", DateTime.Now.ToOADate().ToString());
    }

    /// <summary>
    /// 取得Streaming Url Path
    /// </summary>
    public static string GetStreamingAssetsUrl(string name)
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                return string.Concat(Application.streamingAssetsPath + "/Bundle/" + name);
            case RuntimePlatform.IPhonePlayer:
                return "file://" + Application.dataPath + "/Raw/Bundle/" + name;
            default:
                return "file://" + Application.streamingAssetsPath + "/Bundle/" + name;
        }
    }

    /// <summary>
    /// 取得讀取Path
    /// </summary>
    public static string GetSaveDataPath(string name)
    {
        // This plain file path, not a URL, is what SaveFile, LoadFile and ChkSaveDataHaveAB use.
        return Application.persistentDataPath + "/" + name;
    }

    /// <summary>
    /// 取得讀取Url
    /// </summary>
    public static string GetSaveDataUrl(string name)
    {
        string str = string.Empty;
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                str = "file://" + Application.persistentDataPath + "/" + name;
                break;
            case RuntimePlatform.IPhonePlayer:
                str = "file://" + Application.persistentDataPath + "/" + name;
                break;
            default:
                str = Application.persistentDataPath + "/" + name;
                Uri uri = new Uri(str);
                str = uri.AbsoluteUri;
                break;
        }
        return str;
    }

    /// <summary>
    /// 存檔
    /// </summary>
    public static bool SaveFile(byte[] data, string name)
    {
        try
        {
            string path = GetSaveDataPath(name);
            // FileMode.Create replaces an existing file, so a save always overwrites the previous
            // content.
            using (BinaryWriter bw = new BinaryWriter(new FileStream(path, FileMode.Create)))
            {
                bw.Write(data);
            }
            data = null;
        }
        catch (Exception ex)
        {
            // Any IO failure is logged and reported as false instead of being thrown.
            D.error("Save " + name + " failed. " + ex.Message);
            return false;
        }
        return true;
    }

    /// <summary>
    /// 讀檔
    /// </summary>
    public static byte[] LoadFile(string name)
    {
        try
        {
            string path = GetSaveDataPath(name);
            using (FileStream fs = new FileStream(path, FileMode.Open))
            {
                using (BinaryReader br = new BinaryReader(fs))
                {
                    // Reads the whole file in one call. A missing or unreadable file is logged and
                    // returns null.
                    return br.ReadBytes((int)fs.Length);
                }
            }
        }
        catch (Exception ex)
        {
            D.log(string.Format("Load {0} No Found! {1}", name, ex.Message));
        }
        return null;
    }

    /// <summary>
    /// 計算檔案MD5
    /// </summary>
    /// <returns></returns>
    public static string GetFileMD5(string filePath)
    {
        FileStream fs = new FileStream(filePath, FileMode.Open);
        // The result is 32 lowercase hex characters, two per hash byte; for example, byte 0x0A
        // becomes "0a".
        MD5 md5 = new MD5CryptoServiceProvider();
        byte[] retVal = md5.ComputeHash(fs);
        fs.Close();
        fs.Dispose();
        md5.Clear();
        md5 = null;
        string md5Str = string.Empty;
        for (int i = 0; i < retVal.Length; i++)
        {
            md5Str += retVal[i].ToString("x2");
        }
        return md5Str;
    }

    /// <summary>
    /// 計算檔案CRC
    /// </summary>
    /// <returns></returns>
    public static long GetFileCRC(string filePath)
    {
        FileStream fs = new FileStream(filePath, FileMode.Open);
        CRC crc = new CRC();
        long CRC = 0;
        // The whole file is read into memory and hashed in a single CRC update.
        byte[] Data = new byte[fs.Length];
        fs.Read(Data, 0, (int)Data.Length);
        fs.Seek(0, SeekOrigin.Begin);
        crc.Update(Data, 0, (uint)fs.Length);
        CRC = crc.GetDigest();
        fs.Close();
        fs = null;
        crc = null;
        return CRC;
    }

    /// <summary>
    /// 前補0
    /// </summary>
    public static string PadLeftZero(int num, byte totalwidth)
    {
        // PadLeftZero(7, 3) gives "007". A number that is already wider is unchanged: 1234 with
        // width 3 stays "1234".
        return num.ToString().PadLeft(totalwidth, '0');
    }

    /// <summary>
    /// 批次修改副檔名
    /// </summary>
    public static void FileExtensionReName(string rawPath, string rawExtension, string renameExtension, SearchOption searchOption)
    {
        // rawExtension is a search pattern such as "*.bytes". When nothing matches, the method
        // returns without touching the folder.
        string[] rawFileArray = Directory.GetFiles(rawPath, rawExtension, searchOption);
        if (rawFileArray.Length == 0) return;
        string file = string.Empty;
        for (int i = 0; i < rawFileArray.Length; i++)
        {
            file = rawFileArray[i];
            file = file.Replace(@"\", "/");
            // Path.ChangeExtension("a/b.bytes", ".txt") gives "a/b.txt". File.Move throws if that
            // target already exists, which stops the rest of the batch.
            File.Move(file, Path.ChangeExtension(file, renameExtension));
        }
    }

    /// <summary>
    /// DES加密 
    /// </summary>
    public static string DEScrypt(string data)
    {
        // The UTF-8 bytes are encrypted with DES using the provider's defaults (CBC, PKCS7
        // padding) and returned as Base64. A 5-byte input pads to one 8-byte block, giving 12
        // Base64 characters.
        DESCryptoServiceProvider DES = new DESCryptoServiceProvider();
        byte[] byte_encryte = Encoding.UTF8.GetBytes(data);
        DES.Key = ENCRYPT_KEY;
        DES.IV = ENCRYPT_IV;

        string str = string.Empty;
        using (MemoryStream mStream = new MemoryStream())
        {
            using (CryptoStream cStream = new CryptoStream(mStream, DES.CreateEncryptor(), CryptoStreamMode.Write))
            {
                cStream.Write(byte_encryte, 0, byte_encryte.Length);
                // FlushFinalBlock writes the padded last block. ToArray must come after it, or the
                // output would be missing that block.
                cStream.FlushFinalBlock();
                str = Convert.ToBase64String(mStream.ToArray());
            }
        }
        return str;
    }

    /// <summary>
    /// DES解密
    /// </summary>
    public static string DESdecrypt(string encrypt)
    {
        DESCryptoServiceProvider DES = new DESCryptoServiceProvider();
        DES.Key = ENCRYPT_KEY;
        DES.IV = ENCRYPT_IV;

        // Reverses DEScrypt. Input that is not Base64 throws FormatException, and a wrong key or
        // corrupted data fails during padding removal in FlushFinalBlock.
        byte[] byteTemp = Convert.FromBase64String(encrypt);
        using (MemoryStream mStream = new MemoryStream())
        {
            using (CryptoStream cStream = new CryptoStream(mStream, DES.CreateDecryptor(), CryptoStreamMode.Write))
            {
                cStream.Write(byteTemp, 0, byteTemp.Length);
                cStream.FlushFinalBlock();
                return Encoding.UTF8.GetString(mStream.ToArray());
            }
        }
    }

    /// <summary>
    /// 複製 Stream
    /// </summary>
    private static void CopyStream(Stream input, Stream output)
    {
        // Copies in 2048-byte chunks until Read returns 0. Any exception is logged and swallowed,
        // leaving output partly written.
        byte[] buffer = new byte[2048];
        int len = 0;
        try
        {
            while ((len = input.Read(buffer, 0, 2048)) > 0)
            {
                output.Write(buffer, 0, len);
            }
            output.Flush();
        }
        catch (Exception ex)
        {
            UnityEngine.Debug.LogException(ex);
        }

    }
}
