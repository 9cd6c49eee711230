// Stand-in for lz4net's LZ4Stream (namespace LZ4): real LZ4 compression through K4os.Compression.LZ4.
using System;
using System.IO;
using K4os.Compression.LZ4;

namespace LZ4
{
    /// <summary>
    /// Compresses what is written to it, or decompresses what is read from it, in chunks of at most
    /// blockSize bytes. Each chunk is: varint flags (1 = compressed), varint original length,
    /// varint compressed length when compressed, then the bytes. Flush writes the pending chunk, so
    /// everything written before a Flush can be read back. Disposing flushes and closes the inner
    /// stream.
    /// </summary>
    public class LZ4Stream : Stream
    {
        private const int FlagCompressed = 1;

        private readonly Stream mInner;
        private readonly LZ4StreamMode mMode;
        private readonly LZ4Level mLevel;
        private readonly int mBlockSize;
        private byte[] mBuffer;
        private int mBufferLength;
        private int mBufferOffset;
        private bool mDisposed;

        public LZ4Stream(Stream innerStream, LZ4StreamMode compressionMode, bool highCompression = false, int blockSize = 1024 * 1024)
        {
            if (innerStream == null)
            {
                throw new ArgumentNullException("innerStream");
            }
            if (blockSize <= 0)
            {
                throw new ArgumentOutOfRangeException("blockSize");
            }
            mInner = innerStream;
            mMode = compressionMode;
            mLevel = highCompression ? LZ4Level.L09_HC : LZ4Level.L00_FAST;
            mBlockSize = blockSize;
        }

        public override bool CanRead { get { return mMode == LZ4StreamMode.Decompress; } }
        public override bool CanSeek { get { return false; } }
        public override bool CanWrite { get { return mMode == LZ4StreamMode.Compress; } }
        public override long Length { get { throw new NotSupportedException(); } }
        public override long Position
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
        public override void SetLength(long value) { throw new NotSupportedException(); }

        public override void Write(byte[] buffer, int offset, int count)
        {
            if (!CanWrite)
            {
                throw new NotSupportedException("LZ4Stream opened for Decompress");
            }
            if (mBuffer == null)
            {
                mBuffer = new byte[mBlockSize];
            }
            while (count > 0)
            {
                int n = Math.Min(count, mBlockSize - mBufferLength);
                Buffer.BlockCopy(buffer, offset, mBuffer, mBufferLength, n);
                mBufferLength += n;
                offset += n;
                count -= n;
                if (mBufferLength == mBlockSize)
                {
                    WriteChunk();
                }
            }
        }

        public override void Flush()
        {
            if (CanWrite)
            {
                WriteChunk();
            }
            mInner.Flush();
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (!CanRead)
            {
                throw new NotSupportedException("LZ4Stream opened for Compress");
            }
            int total = 0;
            while (count > 0)
            {
                if (mBufferOffset >= mBufferLength && !ReadChunk())
                {
                    break;
                }
                int n = Math.Min(count, mBufferLength - mBufferOffset);
                Buffer.BlockCopy(mBuffer, mBufferOffset, buffer, offset, n);
                mBufferOffset += n;
                offset += n;
                count -= n;
                total += n;
            }
            return total;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && !mDisposed)
            {
                mDisposed = true;
                if (CanWrite)
                {
                    WriteChunk();
                }
                mInner.Dispose();
            }
            base.Dispose(disposing);
        }

        private void WriteChunk()
        {
            if (mBufferLength == 0)
            {
                return;
            }
            byte[] packed = new byte[LZ4Codec.MaximumOutputSize(mBufferLength)];
            int packedLength = LZ4Codec.Encode(mBuffer, 0, mBufferLength, packed, 0, packed.Length, mLevel);
            bool compressed = packedLength > 0 && packedLength < mBufferLength;
            WriteVarInt(compressed ? FlagCompressed : 0);
            WriteVarInt(mBufferLength);
            if (compressed)
            {
                WriteVarInt(packedLength);
                mInner.Write(packed, 0, packedLength);
            }
            else
            {
                mInner.Write(mBuffer, 0, mBufferLength);
            }
            mBufferLength = 0;
        }

        private bool ReadChunk()
        {
            int flags;
            if (!TryReadVarInt(out flags))
            {
                return false;
            }
            int length = ReadVarInt();
            bool compressed = (flags & FlagCompressed) != 0;
            int storedLength = compressed ? ReadVarInt() : length;
            byte[] stored = ReadExactly(storedLength);
            if (mBuffer == null || mBuffer.Length < length)
            {
                mBuffer = new byte[Math.Max(length, mBlockSize)];
            }
            if (compressed)
            {
                int decoded = LZ4Codec.Decode(stored, 0, storedLength, mBuffer, 0, length);
                if (decoded != length)
                {
                    throw new InvalidDataException("LZ4 chunk does not decode to its stated length");
                }
            }
            else
            {
                Buffer.BlockCopy(stored, 0, mBuffer, 0, length);
            }
            mBufferLength = length;
            mBufferOffset = 0;
            return true;
        }

        private byte[] ReadExactly(int count)
        {
            byte[] data = new byte[count];
            int done = 0;
            while (done < count)
            {
                int n = mInner.Read(data, done, count - done);
                if (n <= 0)
                {
                    throw new EndOfStreamException("LZ4 chunk cut short");
                }
                done += n;
            }
            return data;
        }

        private void WriteVarInt(int value)
        {
            uint v = (uint)value;
            while (v >= 0x80)
            {
                mInner.WriteByte((byte)(v | 0x80));
                v >>= 7;
            }
            mInner.WriteByte((byte)v);
        }

        private bool TryReadVarInt(out int value)
        {
            value = 0;
            int shift = 0;
            while (true)
            {
                int b = mInner.ReadByte();
                if (b < 0)
                {
                    if (shift == 0)
                    {
                        return false;
                    }
                    throw new EndOfStreamException("LZ4 chunk header cut short");
                }
                value |= (b & 0x7F) << shift;
                if ((b & 0x80) == 0)
                {
                    return true;
                }
                shift += 7;
                if (shift > 28)
                {
                    throw new InvalidDataException("LZ4 chunk header too long");
                }
            }
        }

        private int ReadVarInt()
        {
            int value;
            if (!TryReadVarInt(out value))
            {
                throw new EndOfStreamException("LZ4 chunk header cut short");
            }
            return value;
        }
    }
}
