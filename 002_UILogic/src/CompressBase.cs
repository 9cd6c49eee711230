using System.Collections;

/// <summary>
/// A way of compressing data: to and from files and byte arrays. mBuffer is the working buffer
/// every call of one instance shares.
/// </summary>
public abstract class CompressBase
{
    protected byte[] mBuffer = new byte[1048576];

    public abstract bool Compress(byte[] data, string saveFilePath);

    public abstract bool Compress(string openFilePath, string saveFilePath);

    public abstract byte[] Decompress(byte[] data);

    public abstract IEnumerator Decompress(string openFilePath, string saveFilePath);

    public abstract IEnumerator Decompress(byte[] data, string saveFilePath);

    public abstract bool DecompressCheck(byte[] data, string saveFilePath);
}
