using System;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

/// <summary>
/// Builds the packet to send and reads the fields of a received one. Every value is
/// little-endian; a string is a word with its UTF-8 byte count and then the bytes. A packet is a
/// TGateHeader (Header, PacketLen = whole packet with header, MsgNo, SubNo) and then the body;
/// Header HEADER_ZIP marks a zlib-packed body.
/// </summary>
public static class TPacket
{
    public const ushort HEADER = 0x5A5A;
    public const ushort HEADER_ZIP = 0x5A5B;
    public const int HEADER_SIZE = 6;

    /// <summary>
    /// A message is about to be handled: MsgNo, SubNo.
    /// </summary>
    public static event Action<byte, byte> MsgReceived;

    private static MemoryStream mSendBuf = new MemoryStream();
    private static ByteArray mTempBuf = new ByteArray(new byte[0], 0);

    /// <summary>
    /// The fields moved aside by SendBufToTemp; each move makes a new buffer, so one kept by a
    /// caller stays as it was.
    /// </summary>
    public static ByteArray TempBuf
    {
        get { return mTempBuf; }
    }

    #region Push
    /// <summary>
    /// Byte, word and dword take the low 8, 16 and 32 bits of value.
    /// </summary>
    public static void PushByte(int value)
    {
        mSendBuf.WriteByte((byte)value);
    }

    public static void PushByte(bool value)
    {
        mSendBuf.WriteByte(value ? (byte)1 : (byte)0);
    }

    public static void PushWord(int value)
    {
        mSendBuf.WriteByte((byte)value);
        mSendBuf.WriteByte((byte)(value >> 8));
    }

    public static void PushDWord(long value)
    {
        PushWord((int)(value & 0xFFFF));
        PushWord((int)((value >> 16) & 0xFFFF));
    }

    public static void PushString(string value)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(value ?? string.Empty);
        PushWord((ushort)bytes.Length);
        mSendBuf.Write(bytes, 0, bytes.Length);
    }

    /// <summary>
    /// Appends the unread part of buf (Index to Size).
    /// </summary>
    public static void PushBuf(ByteArray buf)
    {
        if (buf.Data != null && buf.Size > buf.Index)
        {
            mSendBuf.Write(buf.Data, buf.Index, buf.Size - buf.Index);
        }
    }

    /// <summary>
    /// Appends a struct field by field in declaration order: numbers little-endian, an enum as
    /// its underlying number, a DateTime as its OLE date (double), a string as PushString does
    /// (or in SizeConst bytes when MarshalAs gives them), an array element by element (its count
    /// from ArrayLength, myatt, MarshalAs SizeConst or the array itself), a struct by its own fields.
    /// </summary>
    public static void PushType<T>(T value) where T : struct
    {
        WriteValue(typeof(T), value, null);
    }

    private static FieldInfo[] Fields(Type type)
    {
        FieldInfo[] fields = type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        Array.Sort(fields, (x, y) => x.MetadataToken.CompareTo(y.MetadataToken));
        return fields;
    }

    private static int FixedCount(FieldInfo field)
    {
        if (field == null)
        {
            return -1;
        }
        ArrayLengthAttribute length = field.GetCustomAttribute<ArrayLengthAttribute>();
        if (length != null)
        {
            return length.Length;
        }
        myatt mark = field.GetCustomAttribute<myatt>();
        if (mark != null)
        {
            return mark.arrayLen;
        }
        MarshalAsAttribute marshal = field.GetCustomAttribute<MarshalAsAttribute>();
        return marshal != null && marshal.SizeConst > 0 ? marshal.SizeConst : -1;
    }

    private static void WriteValue(Type type, object value, FieldInfo field)
    {
        if (type.IsEnum)
        {
            type = Enum.GetUnderlyingType(type);
            value = Convert.ChangeType(value, type);
        }
        switch (Type.GetTypeCode(type))
        {
            case TypeCode.Boolean: PushByte((bool)value); return;
            case TypeCode.Byte: case TypeCode.SByte: PushByte(Convert.ToInt32(value)); return;
            case TypeCode.Int16: case TypeCode.UInt16: case TypeCode.Char: PushWord(Convert.ToInt32(value)); return;
            case TypeCode.Int32: case TypeCode.UInt32: PushDWord(Convert.ToInt64(value)); return;
            case TypeCode.Int64: case TypeCode.UInt64: mSendBuf.Write(BitConverter.GetBytes(Convert.ToInt64(value)), 0, 8); return;
            case TypeCode.Single: mSendBuf.Write(BitConverter.GetBytes((float)value), 0, 4); return;
            case TypeCode.Double: mSendBuf.Write(BitConverter.GetBytes((double)value), 0, 8); return;
            case TypeCode.DateTime: mSendBuf.Write(BitConverter.GetBytes(((DateTime)value).ToOADate()), 0, 8); return;
            case TypeCode.String:
                int size = FixedCount(field);
                if (size < 0)
                {
                    PushString((string)value);
                    return;
                }
                byte[] text = Encoding.UTF8.GetBytes((string)value ?? string.Empty);
                byte[] bytes = new byte[size];
                Buffer.BlockCopy(text, 0, bytes, 0, Math.Min(text.Length, size));
                mSendBuf.Write(bytes, 0, size);
                return;
        }
        if (type.IsArray)
        {
            Array array = (Array)value;
            int count = FixedCount(field);
            if (count < 0)
            {
                count = array != null ? array.Length : 0;
            }
            Type element = type.GetElementType();
            for (int i = 0; i < count; i++)
            {
                WriteValue(element, array != null && i < array.Length ? array.GetValue(i) : (element.IsValueType ? Activator.CreateInstance(element) : null), null);
            }
            return;
        }
        foreach (FieldInfo f in Fields(type))
        {
            WriteValue(f.FieldType, f.GetValue(value), f);
        }
    }

    /// <summary>
    /// Moves what was pushed so far into TempBuf and empties the send buffer.
    /// </summary>
    public static void SendBufToTemp()
    {
        byte[] bytes = mSendBuf.ToArray();
        mTempBuf = new ByteArray(bytes, bytes.Length);
        mSendBuf.SetLength(0);
    }

    /// <summary>
    /// Lays the pushed fields out behind a header as one packet and empties the send buffer.
    /// </summary>
    public static byte[] MakePacket(byte MsgNo, byte SubNo)
    {
        int len = HEADER_SIZE + (int)mSendBuf.Length;
        if (len > ushort.MaxValue)
        {
            mSendBuf.SetLength(0);
            throw new InvalidOperationException(string.Format("Packet {0}-{1} too long: {2}", MsgNo, SubNo, len));
        }
        byte[] packet = new byte[len];
        TGateHeader header = new TGateHeader();
        header.Header = HEADER;
        header.PacketLen = (ushort)len;
        header.MsgNo = MsgNo;
        header.SubNo = SubNo;
        WriteHeader(packet, header);
        mSendBuf.Position = 0;
        mSendBuf.Read(packet, HEADER_SIZE, len - HEADER_SIZE);
        mSendBuf.SetLength(0);
        return packet;
    }

    private static void WriteHeader(byte[] packet, TGateHeader header)
    {
        packet[0] = (byte)header.Header;
        packet[1] = (byte)(header.Header >> 8);
        packet[2] = (byte)header.PacketLen;
        packet[3] = (byte)(header.PacketLen >> 8);
        packet[4] = header.MsgNo;
        packet[5] = header.SubNo;
    }
    #endregion

    #region Get
    private static void Check(ref ByteArray buf, int count)
    {
        if (buf.Data == null || buf.Index + count > buf.Size)
        {
            throw new IndexOutOfRangeException(string.Format("Packet read past its end: {0}+{1}>{2}", buf.Index, count, buf.Size));
        }
    }

    public static byte GetBufToByte(ref ByteArray buf)
    {
        Check(ref buf, 1);
        return buf.Data[buf.Index++];
    }

    public static ushort GetBufToWord(ref ByteArray buf)
    {
        Check(ref buf, 2);
        ushort value = (ushort)(buf.Data[buf.Index] | (buf.Data[buf.Index + 1] << 8));
        buf.Index += 2;
        return value;
    }

    public static uint GetBufToDWord(ref ByteArray buf)
    {
        Check(ref buf, 4);
        uint value = (uint)(buf.Data[buf.Index] | (buf.Data[buf.Index + 1] << 8) | (buf.Data[buf.Index + 2] << 16) | (buf.Data[buf.Index + 3] << 24));
        buf.Index += 4;
        return value;
    }

    public static double GetBufToDouble(ref ByteArray buf)
    {
        Check(ref buf, 8);
        long bits = 0;
        for (int i = 7; i >= 0; i--)
        {
            bits = (bits << 8) | buf.Data[buf.Index + i];
        }
        buf.Index += 8;
        return BitConverter.Int64BitsToDouble(bits);
    }

    public static bool GetBufToBool(ref ByteArray buf)
    {
        return GetBufToByte(ref buf) != 0;
    }

    public static string GetBufToStr(ref ByteArray buf)
    {
        int len = GetBufToWord(ref buf);
        Check(ref buf, len);
        string value = Encoding.UTF8.GetString(buf.Data, buf.Index, len);
        buf.Index += len;
        return value;
    }

    /// <summary>
    /// Reads a struct laid out as PushType writes it (an array without a fixed count takes the
    /// length value already holds); false, with nothing read, when the buffer ends first.
    /// </summary>
    public static bool GetBufToType<T>(ref ByteArray buf, ref T value) where T : struct
    {
        int start = buf.Index;
        try
        {
            value = (T)ReadValue(ref buf, typeof(T), value, null);
            return true;
        }
        catch (IndexOutOfRangeException)
        {
            buf.Index = start;
            return false;
        }
    }

    /// <summary>
    /// Reads a count byte and then that many structs, each as GetBufToType reads it.
    /// </summary>
    public static T[] GetBufToTypeAy<T>(ref ByteArray buf) where T : struct
    {
        T[] array = new T[GetBufToByte(ref buf)];
        for (int i = 0; i < array.Length; i++)
        {
            array[i] = (T)ReadValue(ref buf, typeof(T), array[i], null);
        }
        return array;
    }

    private static object ReadValue(ref ByteArray buf, Type type, object old, FieldInfo field)
    {
        if (type.IsEnum)
        {
            return Enum.ToObject(type, ReadValue(ref buf, Enum.GetUnderlyingType(type), null, field));
        }
        switch (Type.GetTypeCode(type))
        {
            case TypeCode.Boolean: return GetBufToBool(ref buf);
            case TypeCode.Byte: return GetBufToByte(ref buf);
            case TypeCode.SByte: return (sbyte)GetBufToByte(ref buf);
            case TypeCode.UInt16: return GetBufToWord(ref buf);
            case TypeCode.Int16: return (short)GetBufToWord(ref buf);
            case TypeCode.Char: return (char)GetBufToWord(ref buf);
            case TypeCode.UInt32: return GetBufToDWord(ref buf);
            case TypeCode.Int32: return (int)GetBufToDWord(ref buf);
            case TypeCode.UInt64: return (ulong)GetBufToDWord(ref buf) | ((ulong)GetBufToDWord(ref buf) << 32);
            case TypeCode.Int64: return (long)((ulong)GetBufToDWord(ref buf) | ((ulong)GetBufToDWord(ref buf) << 32));
            case TypeCode.Single: return BitConverter.Int32BitsToSingle((int)GetBufToDWord(ref buf));
            case TypeCode.Double: return GetBufToDouble(ref buf);
            case TypeCode.DateTime: return DateTime.FromOADate(GetBufToDouble(ref buf));
            case TypeCode.String:
                int size = FixedCount(field);
                if (size < 0)
                {
                    return GetBufToStr(ref buf);
                }
                Check(ref buf, size);
                string text = Encoding.UTF8.GetString(buf.Data, buf.Index, size).TrimEnd('\0');
                buf.Index += size;
                return text;
        }
        if (type.IsArray)
        {
            int count = FixedCount(field);
            if (count < 0)
            {
                count = old != null ? ((Array)old).Length : 0;
            }
            Type element = type.GetElementType();
            Array array = Array.CreateInstance(element, count);
            for (int i = 0; i < count; i++)
            {
                array.SetValue(ReadValue(ref buf, element, null, null), i);
            }
            return array;
        }
        object boxed = old ?? Activator.CreateInstance(type);
        foreach (FieldInfo f in Fields(type))
        {
            f.SetValue(boxed, ReadValue(ref buf, f.FieldType, f.GetValue(boxed), f));
        }
        return boxed;
    }
    #endregion

    #region Receive
    /// <summary>
    /// Takes one whole packet from the front of RecBuf into Cmd (a TDecodePacketProc). False when
    /// the packet is not all there yet; a header that is neither HEADER nor HEADER_ZIP throws,
    /// since nothing after it can be trusted.
    /// </summary>
    public static bool DecodePacket(ref TNetMsg Cmd, ref ByteArray RecBuf)
    {
        int left = RecBuf.Size - RecBuf.Index;
        if (RecBuf.Data == null || left < HEADER_SIZE)
        {
            return false;
        }
        int pos = RecBuf.Index;
        TGateHeader header = new TGateHeader();
        header.Header = (ushort)(RecBuf.Data[pos] | (RecBuf.Data[pos + 1] << 8));
        header.PacketLen = (ushort)(RecBuf.Data[pos + 2] | (RecBuf.Data[pos + 3] << 8));
        header.MsgNo = RecBuf.Data[pos + 4];
        header.SubNo = RecBuf.Data[pos + 5];
        if ((header.Header != HEADER && header.Header != HEADER_ZIP) || header.PacketLen < HEADER_SIZE)
        {
            throw new InvalidDataException(string.Format("Bad packet header {0:X4} length {1}", header.Header, header.PacketLen));
        }
        if (left < header.PacketLen)
        {
            return false;
        }
        int bodyLen = header.PacketLen - HEADER_SIZE;
        byte[] body;
        if (header.Header == HEADER_ZIP)
        {
            body = DeCompress(RecBuf.Data, pos + HEADER_SIZE, bodyLen);
        }
        else
        {
            body = new byte[bodyLen];
            Buffer.BlockCopy(RecBuf.Data, pos + HEADER_SIZE, body, 0, bodyLen);
        }
        Cmd.MsgNo = header.MsgNo;
        Cmd.SubNo = header.SubNo;
        Cmd.Value = new ByteArray(body, body.Length);
        RecBuf.Index += header.PacketLen;
        return true;
    }

    /// <summary>
    /// Runs the handler of each queued message in arrival order and empties the queue. A reply
    /// ends the busy wait its request opened; a message with no handler is logged and dropped.
    /// </summary>
    public static void Handle_Commands(ref TCommands Cmds)
    {
        while (Cmds.Cmds != null && Cmds.CmdHead != Cmds.CmdTail)
        {
            TNetMsg msg = Cmds.Cmds[Cmds.CmdHead];
            Cmds.Cmds[Cmds.CmdHead] = default(TNetMsg);
            Cmds.CmdHead = (Cmds.CmdHead + 1) % Cmds.Cmds.Length;
            Cmds.Who = msg.Who;
            Cmds.MsgNo = msg.MsgNo;
            Cmds.SubNo = msg.SubNo;
            if (MsgReceived != null)
            {
                MsgReceived(msg.MsgNo, msg.SubNo);
            }
            TNetMessageProc proc = Cmds.NetMsgProcs[msg.MsgNo, msg.SubNo];
            if (proc == null)
            {
                D.warn(string.Format("No handler for packet {0}-{1}", msg.MsgNo, msg.SubNo));
                continue;
            }
            proc(ref msg);
        }
    }

    /// <summary>
    /// Unpacks zlib data (design tables, packed packet bodies).
    /// </summary>
    public static byte[] DeCompress(byte[] data, int offset, int count)
    {
        using (MemoryStream input = new MemoryStream(data, offset, count))
        using (ZLibStream zip = new ZLibStream(input, CompressionMode.Decompress))
        using (MemoryStream output = new MemoryStream())
        {
            zip.CopyTo(output);
            return output.ToArray();
        }
    }
    #endregion
}
