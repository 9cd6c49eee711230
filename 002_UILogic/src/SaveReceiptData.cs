using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Receipts of purchases not yet confirmed by the server, kept in a file (a JSON list of
/// sReceiptInfo) so that a purchase cut off by a crash or a lost link is sent again, but only by
/// the account that made it.
/// </summary>
public class SaveReceiptData
{
    private static string GetPath(string fileName)
    {
        return Path.Combine(Application.persistentDataPath, fileName);
    }

    private static List<sReceiptInfo> Load(string fileName)
    {
        string path = GetPath(fileName);
        if (!File.Exists(path))
        {
            return new List<sReceiptInfo>();
        }
        try
        {
            List<sReceiptInfo> list = JsonConvert.DeserializeObject<List<sReceiptInfo>>(File.ReadAllText(path));
            return list ?? new List<sReceiptInfo>();
        }
        catch (System.Exception)
        {
            return new List<sReceiptInfo>();
        }
    }

    private static void Save(List<sReceiptInfo> list, string fileName)
    {
        if (list.Count == 0)
        {
            File.Delete(GetPath(fileName));
            return;
        }
        File.WriteAllText(GetPath(fileName), JsonConvert.SerializeObject(list));
    }

    /// <summary>
    /// A receipt is waiting.
    /// </summary>
    public bool CheckFileIsExist(string fileName)
    {
        return Load(fileName).Count > 0;
    }

    public bool ConditionIsTure(string fileName)
    {
        sReceiptInfo info;
        return ConditionIsTure(fileName, out info);
    }

    /// <summary>
    /// The first waiting receipt, and whether it was made by the player signed in now.
    /// </summary>
    public bool ConditionIsTure(string fileName, out sReceiptInfo info)
    {
        List<sReceiptInfo> list = Load(fileName);
        if (list.Count == 0)
        {
            info = new sReceiptInfo(true);
            return false;
        }
        info = list[0];
        return info.ManID == Singleton<GPlayerData>.Inst.ManID;
    }

    /// <summary>
    /// Keeps a receipt (once per order) and gives it back.
    /// </summary>
    public sReceiptInfo AddReceipt(sReceiptInfo info, string fileName)
    {
        List<sReceiptInfo> list = Load(fileName);
        if (!list.Exists(x => x.OrderId == info.OrderId))
        {
            list.Add(info);
            Save(list, fileName);
        }
        return info;
    }

    /// <summary>
    /// The server has confirmed an order: its receipt goes.
    /// </summary>
    public bool RemoveReceipt(string orderId, string fileName, out sReceiptInfo info)
    {
        List<sReceiptInfo> list = Load(fileName);
        int idx = list.FindIndex(x => x.OrderId == orderId);
        if (idx < 0)
        {
            info = new sReceiptInfo(true);
            return false;
        }
        info = list[idx];
        list.RemoveAt(idx);
        Save(list, fileName);
        return true;
    }

    public void DeleteReceiptFile(string fileName)
    {
        File.Delete(GetPath(fileName));
    }
}
