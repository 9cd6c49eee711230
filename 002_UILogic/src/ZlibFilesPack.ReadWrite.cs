using System;
using System.IO;
using System.Text;

/// <summary>
/// The pack's field layout, as ZFileInfo and ZPackHeader read and write it: ints are 4 bytes
/// little-endian, a name is a 2-byte byte count followed by its UTF-8 bytes.
/// </summary>
public static class ZlibFilesPack
{
    public static int readint(byte[] data, int off)
    {
        return BitConverter.ToInt32(data, off);
    }

    public static void writeint(Stream sm, int value)
    {
        sm.Write(BitConverter.GetBytes(value), 0, 4);
    }

    public static string readstr(byte[] data, ref int off)
    {
        int len = BitConverter.ToUInt16(data, off);
        off += 2;
        string str = Encoding.UTF8.GetString(data, off, len);
        off += len;
        return str;
    }

    public static void writestr(Stream sm, string str)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(str);
        sm.Write(BitConverter.GetBytes((ushort)bytes.Length), 0, 2);
        sm.Write(bytes, 0, bytes.Length);
    }
}
