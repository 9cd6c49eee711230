using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Decompresses downloads by format: web answers (gzip) in memory, bundles to their save path,
/// and data packs (a header, the files' infos, then each file compressed) into their files.
/// </summary>
public class CompressManager : Singleton<CompressManager>
{
    private Dictionary<eCompress, CompressBase> mCompressAy = new Dictionary<eCompress, CompressBase>();

    private CompressBase GetCompress(eCompress kind)
    {
        CompressBase compress;
        if (!mCompressAy.TryGetValue(kind, out compress))
        {
            switch (kind)
            {
                case eCompress.LZ4:
                    compress = new LZ4Compress();
                    break;
                case eCompress.SharpZipLib:
                    compress = new GZipCompress();
                    break;
                default:
                    return null;
            }
            mCompressAy.Add(kind, compress);
        }
        return compress;
    }

    /// <summary>
    /// The data itself when the kind is None.
    /// </summary>
    public byte[] Decompress(byte[] data, eCompress kind)
    {
        CompressBase compress = GetCompress(kind);
        return compress != null ? compress.Decompress(data) : data;
    }

    public IEnumerator Decompress(byte[] data, string saveFilePath, eCompress kind)
    {
        CompressBase compress = GetCompress(kind);
        if (compress == null)
        {
            System.IO.File.WriteAllBytes(saveFilePath, data);
            yield break;
        }
        yield return CoroutineMgr.StartCoroutineEx(compress.Decompress(data, saveFilePath)).coroutine;
    }

    /// <summary>
    /// A data pack: each file in it is decompressed into the save path under its own name, one
    /// file a frame.
    /// </summary>
    public IEnumerator DataReadAndDeCompress(byte[] data, eCompress kind)
    {
        ZPackHeader header = new ZPackHeader();
        ZFileInfo[] infos = header.ReadInfos(data, 0, data.Length);
        if (infos == null)
        {
            D.error("DataReadAndDeCompress : pack header error");
            yield break;
        }
        int off = 8;
        for (int i = 0; i < infos.Length; i++)
        {
            off += infos[i].getsavedsize();
        }
        CompressBase compress = GetCompress(kind);
        for (int i = 0; i < infos.Length; i++)
        {
            if (off + infos[i].cmpSize > data.Length)
            {
                D.error("DataReadAndDeCompress : pack data error " + infos[i].name);
                yield break;
            }
            byte[] part = new byte[infos[i].cmpSize];
            System.Array.Copy(data, off, part, 0, part.Length);
            off += part.Length;
            byte[] raw = compress != null ? compress.Decompress(part) : part;
            System.IO.File.WriteAllBytes(RMSGlobal.GetSaveDataPath(infos[i].name), raw);
            yield return null;
        }
    }
}
