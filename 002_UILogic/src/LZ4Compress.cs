/*
 * Implements CompressBase with LZ4, moving data between byte arrays and files in chunks through
 * the inherited mBuffer. Each method wraps its source or destination in an LZ4Stream built with
 * the same arguments (true, 1048576), then copies until a read returns 0. The bool methods turn
 * any exception into false, while Decompress(byte[]) lets errors reach the caller. The IEnumerator
 * overloads are coroutines: they do nothing until the caller iterates them, for example through
 * StartCoroutine.
 */
using UnityEngine;
using System.Collections;
using System.IO;

/// <summary>
/// LZ4 compress.
/// </summary>
public class LZ4Compress : CompressBase
{
    public override bool Compress(byte[] data, string saveFilePath)
    {
        try
        {
            using (var msIn = new MemoryStream(data))
            {
                // The LZ4 stream is declared after the file, so it is disposed first and can write
                // its last pending block while the file is still open.
                using (var msOut = File.Create(saveFilePath))
                using (var outStream = new LZ4.LZ4Stream(msOut, LZ4.LZ4StreamMode.Compress, true, 1048576))
                {
                    while (true)
                    {
                        // Read may return fewer bytes than asked for, so only bytesRead bytes are
                        // written; 0 marks the end of input.
                        var bytesRead = msIn.Read(mBuffer, 0, mBuffer.Length);
                        if (bytesRead == 0) break;
                        outStream.Write(mBuffer, 0, bytesRead);
                    }
                }
            }
            return true;
        }
        catch
        {
            // Any failure, such as a missing directory, gives false, and a file already created by
            // File.Create is left in place.
            return false;
        }
    }

    /// <summary>
    /// Works like the byte-array overload, but reads the source from disk in chunks, so the whole
    /// input is never held in memory.
    /// </summary>
    public override bool Compress(string openFilePath, string saveFilePath)
    {
        try
        {
            
            using (var msIn = File.OpenRead(openFilePath))
            {
                using (var msOut = File.Create(saveFilePath))
                using (var outStream = new LZ4.LZ4Stream(msOut, LZ4.LZ4StreamMode.Compress, true, 1048576))
                {
                    while (true)
                    {
                        var bytesRead = msIn.Read(mBuffer, 0, mBuffer.Length);
                        if (bytesRead == 0) break;
                        outStream.Write(mBuffer, 0, bytesRead);
                    }
                }
            }
            return true;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// There is no try/catch here, so errors raised while reading the LZ4 input reach the caller.
    /// </summary>
    public override byte[] Decompress(byte[] data)
    {
        using (var msIn = new MemoryStream(data))
        using (var msOut = new MemoryStream())
        using (var outStream = new LZ4.LZ4Stream(msIn, LZ4.LZ4StreamMode.Decompress, true, 1048576))
        {
            while (true)
            {
                var bytesRead = outStream.Read(mBuffer, 0, mBuffer.Length);
                if (bytesRead == 0) 
                    break;
                msOut.Write(mBuffer, 0, bytesRead);
            }
            // ToArray runs inside the using block, before msOut is disposed.
            return msOut.ToArray();
        }
    }

    /// <summary>
    /// Each MoveNext decompresses at most one buffer-full and then yields null, which Unity treats
    /// as waiting one frame. Both files stay open across those frames until the input runs out.
    /// </summary>
    public override IEnumerator Decompress(string openFilePath, string saveFilePath)
    {
        using (var msIn = File.OpenRead(openFilePath))
        using (var msOut = File.Create(saveFilePath))
        using (var outStream = new LZ4.LZ4Stream(msIn, LZ4.LZ4StreamMode.Decompress, true, 1048576))
        {
            while (true)
            {
                var bytesRead = outStream.Read(mBuffer, 0, mBuffer.Length);
                // yield break leaves the using blocks, so all three streams are disposed once the
                // input is exhausted.
                if (bytesRead == 0)
                    yield break;
                msOut.Write(mBuffer, 0, bytesRead);
                yield return null;
            }
        }
    }

    public override IEnumerator Decompress(byte[] data, string saveFilePath)
    {
        using (var msIn = new MemoryStream(data))
        using (var msOut = File.Create(saveFilePath))
        using (var outStream = new LZ4.LZ4Stream(msIn, LZ4.LZ4StreamMode.Decompress, true, 1048576))
        {
            while (true)
            {
                var bytesRead = outStream.Read(mBuffer, 0, mBuffer.Length);
                if (bytesRead == 0)
                    yield break;
                msOut.Write(mBuffer, 0, bytesRead);
                yield return null;
            }
        }
    }


    /// <summary>
    /// This is a synchronous form of Decompress(byte[], string) that reports failure as false
    /// instead of throwing.
    /// </summary>
    public override bool DecompressCheck(byte[] data, string saveFilePath)
    {
        try
        {
            using (var msIn = new MemoryStream(data))
            using (var msOut = File.Create(saveFilePath))
            using (var outStream = new LZ4.LZ4Stream(msIn, LZ4.LZ4StreamMode.Decompress, true, 1048576))
            {
                while (true)
                {
                    var bytesRead = outStream.Read(mBuffer, 0, mBuffer.Length);
                    if (bytesRead == 0) break;
                    msOut.Write(mBuffer, 0, bytesRead);
                }
            }
            return true;
        }
        catch
        {
            return false;
        }
    }


}
