/*
 * Data holders for the resource system: a byte buffer filled by RMS.LoadData, the per-asset record
 * (name, path, asset name, CRC, size) and AssetInfoList, a versioned dictionary of those records
 * keyed by string. AssetInfoList writes itself as indented JSON, optionally passed through
 * RMSGlobal.DEScrypt, and Load deserializes a whole file back with Newtonsoft.Json.
 * UsingAssetsInfo and UsingWWWInfo pair an ELoadState with a loaded AssetBundle or WWW, and
 * GetData pairs an asset name with a use count.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

public class RMSBytes
{
    public byte[] data { get; set; }

    public void Clear()
    {
        data = null;
    }
}


/// <summary>
/// Assets資料
/// </summary>
[System.Serializable]
public class AssetsInfo
{

    public AssetsInfo(string name, string respath, string assetName, long crc, long size = 0)
    {
        Name = name;
        Path = respath;
        AssetName = assetName;
        CRC = crc;
        Size = size;
    }

    /// <summary>
    /// 名稱
    /// </summary>
    /// <value>The name.</value>
    public string Name { get; set; }

    /// <summary>
    /// 路徑
    /// </summary>
    /// <value>The path.</value>
    public string Path { get; set; }

    /// <summary>
    /// Assets名稱
    /// </summary>
    /// <value>The name of the asset.</value>
    public string AssetName { get; set; }

    /// <summary>
    /// Crc校對碼
    /// </summary>
    /// <value>The crc.</value>
    public long CRC { get; set; }

    /// <summary>
    /// Assets大小
    /// </summary>
    /// <value>The size.</value>
    public long Size { get; set; }

}

/// <summary>
/// 資源紀錄管理
/// </summary>
[System.Serializable]
public class AssetInfoList
{
    public string Version = string.Empty;
    public Dictionary<string, AssetsInfo> Infos = new Dictionary<string, AssetsInfo>();

    public AssetInfoList()
    {

    }

    /// <summary>
    /// On a duplicate key the first record is kept and a warning logged; any exception from the
    /// add, such as a null key, is caught and logged instead of thrown.
    /// </summary>
    public void AddAssetsInfo(string key, AssetsInfo data)
    {
        try
        {
            if (!Infos.ContainsKey(key))
            {
                Infos.Add(key, data);
            }
            else
            {
                Debug.LogWarning("Repeat to add : " + key);
            }
        }
        catch
        {
            Debug.LogError("Add Data Error : " + key);
        }
    }

    /// <summary>
    /// Reads the entire file and deserializes it as JSON text; StreamReader throws if the file does
    /// not exist.
    /// </summary>
    public static AssetInfoList Load(string filePath)
    {
        using (StreamReader sr = new StreamReader(filePath))
        {
            return JsonConvert.DeserializeObject<AssetInfoList>(sr.ReadToEnd());
        }
    }

    /// <summary>
    /// Creates the directory when needed and overwrites "&lt;dir&gt;/&lt;name&gt;.txt", e.g. "Out"
    /// and "list" give "Out/list.txt"; with isCrypt the JSON goes through RMSGlobal.DEScrypt before
    /// writing.
    /// </summary>
    public void Save(string directoryPath, string fileName, bool isCrypt = false)
    {
        if (!Directory.Exists(directoryPath))
        {
            Directory.CreateDirectory(directoryPath);
        }

        string path = string.Format("{0}/{1}.txt", directoryPath, fileName);
        using (StreamWriter sw = new StreamWriter(path))
        {
            string saveText = JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
            if (isCrypt)
            {
                saveText = RMSGlobal.DEScrypt(saveText);
            }
            sw.Write(saveText);
        }
    }
}

/// <summary>
/// 使用Assets列表
/// </summary>
[System.Serializable]
public class UsingAssetsInfo
{
    public ELoadState State;
    public AssetBundle Asset;
}

/// <summary>
/// 使用WWW列表
/// </summary>
[System.Serializable]
public class UsingWWWInfo
{
    public ELoadState State;
    public WWW www;
}

/// <summary>
/// 使用次數紀錄
/// </summary>
[System.Serializable]
public class GetData
{
    public GetData(int num, string name)
    {
        UseCount = num;
        AssetName = name;
    }

    public int UseCount { get; set; }

    public string AssetName { get; set; }
}
