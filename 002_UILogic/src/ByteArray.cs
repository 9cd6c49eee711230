/// <summary>
/// A byte buffer read from the front: Data holds the bytes, Size how many are valid and Index
/// where the next read starts. TPacket's GetBufTo* read from it and move Index on.
/// </summary>
public struct ByteArray
{
    public byte[] Data;
    public int Index;
    public int Size;

    public ByteArray(byte[] data, int size)
    {
        Data = data;
        Index = 0;
        Size = size;
    }
}
