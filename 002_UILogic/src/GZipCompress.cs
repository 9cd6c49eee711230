/*
 * Implements CompressBase with the gzip stream of System.IO.Compression. Compress turns bytes or a
 * file into a gzip file and reports any failure as false. Decompress(byte[]) does the real
 * decoding, reading through the base class's mBuffer in chunks, and the file, iterator and check
 * variants all wrap it.
 */
using System.Collections;
using System.IO;
using System.IO.Compression;

/// <summary>
/// The gzip format (eCompress.SharpZipLib): the web server's compressed answers.
/// </summary>
public class GZipCompress : CompressBase
{
    public override bool Compress(byte[] data, string saveFilePath)
    {
        try
        {
            // Disposing zip before the file closes writes the gzip trailer, and true is returned
            // only after both using blocks end, so a failed final write also ends in false.
            using (var msOut = File.Create(saveFilePath))
            using (var zip = new GZipStream(msOut, CompressionMode.Compress))
            {
                zip.Write(data, 0, data.Length);
            }
            return true;
        }
        catch
        {
            return false;
        }
    }

    public override bool Compress(string openFilePath, string saveFilePath)
    {
        try
        {
            // The whole input file is loaded into memory first; a missing or unreadable file is
            // caught here and gives false.
            return Compress(File.ReadAllBytes(openFilePath), saveFilePath);
        }
        catch
        {
            return false;
        }
    }

    public override byte[] Decompress(byte[] data)
    {
        using (var msIn = new MemoryStream(data))
        using (var zip = new GZipStream(msIn, CompressionMode.Decompress))
        using (var msOut = new MemoryStream())
        {
            int read;
            // Read returns 0 only at the end of the stream; corrupt data throws out of this
            // method, since nothing here catches it.
            while ((read = zip.Read(mBuffer, 0, mBuffer.Length)) > 0)
            {
                msOut.Write(mBuffer, 0, read);
            }
            return msOut.ToArray();
        }
    }

    public override IEnumerator Decompress(string openFilePath, string saveFilePath)
    {
        // An iterator body does not start until the enumerator is moved, so all the work happens
        // on the first MoveNext and nothing is written if it is never iterated.
        File.WriteAllBytes(saveFilePath, Decompress(File.ReadAllBytes(openFilePath)));
        yield return null;
    }

    public override IEnumerator Decompress(byte[] data, string saveFilePath)
    {
        File.WriteAllBytes(saveFilePath, Decompress(data));
        yield return null;
    }

    public override bool DecompressCheck(byte[] data, string saveFilePath)
    {
        try
        {
            // Works like the iterator overloads but runs at once, and turns any failure, corrupt
            // data included, into false.
            File.WriteAllBytes(saveFilePath, Decompress(data));
            return true;
        }
        catch
        {
            return false;
        }
    }
}
