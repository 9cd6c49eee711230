/*
 * Round-trips bytes through LZ4Compress: Compress writes the packed form to a temporary file, the
 * file's bytes go to Decompress, and the result must equal the input. A packed stream cut in half
 * must raise an IOException or a subclass of it. Each test deletes its file in finally, even when
 * an assertion fails.
 */
using System;
using System.IO;
using Xunit;

namespace Game.Tests.Libraries
{
    /// <summary>
    /// LZ4Compress packs through the lz4net stand-in (LZ4Stream): what it writes to a file it reads
    /// back whole, across more than one 1 MiB block.
    /// </summary>
    public class LZ4CompressTests
    {
        [Fact]
        public void CompressedFileDecompressesToTheSameBytes()
        {
            // 2,500,000 bytes span three 1 MiB (1,048,576-byte) blocks.
            byte[] data = new byte[2500000];
            new Random(7).NextBytes(data);
            // Every even byte becomes 42, so half the data repeats and the packed file can come
            // out smaller than the input.
            for (int i = 0; i < data.Length; i += 2)
            {
                data[i] = 42;
            }
            string path = Path.Combine(Path.GetTempPath(), "lz4compress_" + Guid.NewGuid().ToString("N") + ".lz4");
            try
            {
                LZ4Compress lz4 = new LZ4Compress();
                Assert.True(lz4.Compress(data, path));
                byte[] packed = File.ReadAllBytes(path);
                Assert.True(packed.Length < data.Length);

                Assert.Equal(data, lz4.Decompress(packed));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void CutShortDataThrows()
        {
            LZ4Compress lz4 = new LZ4Compress();
            string path = Path.Combine(Path.GetTempPath(), "lz4compress_" + Guid.NewGuid().ToString("N") + ".lz4");
            try
            {
                byte[] data = new byte[100000];
                Assert.True(lz4.Compress(data, path));
                byte[] packed = File.ReadAllBytes(path);
                // Only the first half of the packed bytes is kept, so the stream ends partway
                // through.
                byte[] cut = new byte[packed.Length / 2];
                Array.Copy(packed, cut, cut.Length);

                Assert.ThrowsAny<IOException>(() => lz4.Decompress(cut));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
