// Stand-in for the 7-Zip LZMA SDK's CRC (namespace SevenZip): RMSGlobal.GetFileCRC feeds a file's
// bytes in and reads the CRC-32 back.
using System.IO.Hashing;

namespace SevenZip
{
    public class CRC
    {
        private readonly Crc32 mCrc = new Crc32();

        public void Update(byte[] data, uint offset, uint size)
        {
            mCrc.Append(new System.ReadOnlySpan<byte>(data, (int)offset, (int)size));
        }

        public uint GetDigest()
        {
            return mCrc.GetCurrentHashAsUInt32();
        }
    }
}
