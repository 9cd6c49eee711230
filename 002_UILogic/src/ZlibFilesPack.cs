/*
 * Describes and parses the index of a packed file set. ZPackHeader reads two ints, infosSize and
 * fileNum, followed by fileNum ZFileInfo entries; each entry is a name plus compressed and raw
 * sizes, read with ZlibFilesPack's helpers. ZSourceData holds one named file's bytes,
 * LZ4-compresses them into cmpdata and builds the matching ZFileInfo. Save writes the same field
 * order that Load reads.
 */
using UnityEngine;
using System.IO;

/// <summary>
/// 压缩文件单个文件信息
/// </summary>
public class ZFileInfo
{
    public string name;
    public int cmpSize;
    public int rawSize;
    public ZFileInfo() { }
    /// <summary>
    /// Returns the bytes consumed, which is the name's length as readstr advanced it plus 8 for the
    /// two ints, so callers can move their offset on.
    /// </summary>
    public int Load(byte[] data, int off)
    {
        int enof = off;
        name = ZlibFilesPack.readstr(data, ref enof);
        cmpSize = ZlibFilesPack.readint(data, enof);
        enof += 4;
        rawSize = ZlibFilesPack.readint(data, enof);
        enof += 4;

        return enof - off;
    }
    public void Save(Stream sm)
    {
        ZlibFilesPack.writestr(sm, name);
        ZlibFilesPack.writeint(sm, cmpSize);
        ZlibFilesPack.writeint(sm, rawSize);
    }
    internal int getsavedsize()
    {
        // This is a fixed 10 bytes plus the UTF-8 length of name; for example, "a.txt" gives 15.
        int sz = 5 * 2;
        sz += System.Text.Encoding.UTF8.GetByteCount(name);
        return sz;
    }
}
/// <summary>
/// 压缩文件打包头信息
/// </summary>
public class ZPackHeader
{
    public int infosSize;
    public int fileNum;

    public ZPackHeader() { }
    /// <summary>
    /// 读取单个文件信息
    /// </summary>
    public ZFileInfo[] ReadInfos(byte[] data, int off, int len)
    {
        if (len < 8)
            return null;
        if (off < 0 || off + len > data.Length)
            return null;
        int end = off + len;
        // Both header fields are stored before the checks below, so they stay overwritten even
        // when null is returned.
        infosSize = ZlibFilesPack.readint(data, off);
        fileNum = ZlibFilesPack.readint(data, off + 4);
        off += 8;
        if (infosSize > len)
        {
            return null;
        }
        // Each entry holds at least two 4-byte ints, which caps fileNum at (len - 8) / 8; for
        // example, len 40 allows at most 4 entries.
        if (fileNum < 0 || fileNum > (len - 8) / 8)
        {
            return null;
        }
        ZFileInfo[] infos = new ZFileInfo[fileNum];
        for (int i = 0; i < fileNum; i++)
        {
            // Load does no bounds checking itself, so the offset is checked before and after each
            // entry.
            if (off >= end)
                return null;
            infos[i] = new ZFileInfo();
            int rdsz = infos[i].Load(data, off);
            off += rdsz;
            if (off > end)
                return null;
        }
        return infos;
    }
}
/// <summary>
/// 压缩文件源数据
/// </summary>
public class ZSourceData
{
    public string name;
    public byte[] data;
    internal byte[] cmpdata;
    public ZSourceData() { }
    internal void compress()
    {
        MemoryStream sm_cmp = new MemoryStream();
        LZ4.LZ4Stream zip_cmp = new LZ4.LZ4Stream(sm_cmp, LZ4.LZ4StreamMode.Compress, true, 1048576);
        zip_cmp.Write(data, 0, data.Length);
        // Flush pushes the buffered block into sm_cmp before ToArray copies it, and Close comes
        // only afterwards.
        zip_cmp.Flush();
        cmpdata = sm_cmp.ToArray();
        zip_cmp.Close();
        zip_cmp = null;
    }
    /// <summary>
    /// Call this only after compress; before that, cmpdata is null and this throws
    /// NullReferenceException.
    /// </summary>
    internal ZFileInfo getinfo()
    {
        return new ZFileInfo() { name = name, cmpSize = cmpdata.Length, rawSize = data.Length };
    }
}
