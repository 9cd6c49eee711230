// Stand-in for lz4net's LZ4StreamMode (namespace LZ4).
namespace LZ4
{
    public enum LZ4StreamMode
    {
        Compress,
        Decompress,
    }
}
