// Stand-in for the game's server: the TCP end of the client's link (GSocket, framing as TPacket in
// 002_UILogic/src/TPacket.cs). Plain, no game rules: it prints each request, answers it with the packets a
// reply file lists for its number (and, where a line names them, the leading bytes of its body), and sends
// packets typed on the program's standard input (the server's pushes).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Servers
{
    /// <summary>
    /// A packet: u16 0x5A5A, u16 whole length with the 6-byte header, u8 MsgNo, u8 SubNo, then the body,
    /// all little-endian; a string is a u16 byte count and its UTF-8 bytes. A packet line reads
    /// `MsgNo-SubNo field...`, each field `byte:N`, `word:N`, `dword:N`, `string:TEXT` ("quoted" when it has
    /// spaces) or `hex:0a0b`; a reply file line is `request-number [leading fields] => packet line`, # starts a
    /// comment. A request gets the lines whose leading fields its body starts with; where none does, the lines
    /// of its number that name no leading fields.
    /// </summary>
    public static class GameServer
    {
        private const ushort HEADER = 0x5A5A;
        private const int HEADER_SIZE = 6;

        private static readonly object sLock = new object();
        private static TcpListener sListener;
        private static readonly List<Socket> sClients = new List<Socket>();
        /// <summary>Request number ("1-71") to its reply lines, in file order: the leading body bytes a line answers
        /// (empty: any body no other line takes) and the packet.</summary>
        private static Dictionary<string, List<KeyValuePair<byte[], byte[]>>> sReplies = new Dictionary<string, List<KeyValuePair<byte[], byte[]>>>();

        /// <summary>Reads the reply file and listens on 127.0.0.1:port (a listener started before is closed).</summary>
        public static void Start(int port, string replyFile)
        {
            Dictionary<string, List<KeyValuePair<byte[], byte[]>>> replies = LoadReplies(replyFile);
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            lock (sLock)
            {
                if (sListener != null)
                {
                    sListener.Stop();
                    foreach (Socket s in sClients)
                    {
                        s.Close();
                    }
                    sClients.Clear();
                }
                sReplies = replies;
                sListener = listener;
                listener.Start();
            }
            Console.WriteLine("game: listening on 127.0.0.1:" + port + ", replies from " + replyFile);
            new Thread(() => Accept(listener)) { IsBackground = true, Name = "GameServer" }.Start();
        }

        /// <summary>Sends a packet line (`1-71 byte:0 string:Hero`) to every connected client.</summary>
        public static void Push(string line)
        {
            string[] tokens;
            byte[] packet;
            try
            {
                tokens = Tokens(line);
                if (tokens.Length == 0)
                {
                    return;
                }
                packet = MakePacket(tokens, 0);
            }
            catch (FormatException e)
            {
                Console.WriteLine("game: not a packet line (" + e.Message + "): " + line);
                return;
            }
            int count = 0;
            lock (sLock)
            {
                foreach (Socket s in sClients.ToArray())
                {
                    if (Send(s, packet))
                    {
                        count++;
                    }
                }
            }
            Console.WriteLine("game: push " + tokens[0] + " (" + packet.Length + " bytes) to " + count + " client(s)");
        }

        private static Dictionary<string, List<KeyValuePair<byte[], byte[]>>> LoadReplies(string path)
        {
            Dictionary<string, List<KeyValuePair<byte[], byte[]>>> replies = new Dictionary<string, List<KeyValuePair<byte[], byte[]>>>();
            int n = 0;
            foreach (string line in File.ReadAllLines(path))
            {
                n++;
                string[] tokens = Tokens(line);
                if (tokens.Length == 0)
                {
                    continue;
                }
                int arrow = Array.IndexOf(tokens, "=>");
                if (arrow < 1 || arrow + 1 >= tokens.Length)
                {
                    throw new FormatException(path + ":" + n + ": expected `request => packet`");
                }
                byte[] msg = Number(tokens[0]);
                string key = msg[0] + "-" + msg[1];
                List<KeyValuePair<byte[], byte[]>> list;
                if (!replies.TryGetValue(key, out list))
                {
                    list = new List<KeyValuePair<byte[], byte[]>>();
                    replies[key] = list;
                }
                try
                {
                    list.Add(new KeyValuePair<byte[], byte[]>(Fields(tokens, 1, arrow).ToArray(), MakePacket(tokens, arrow + 1)));
                }
                catch (FormatException e)
                {
                    throw new FormatException(path + ":" + n + ": " + e.Message);
                }
            }
            return replies;
        }

        /// <summary>Splits a line on blanks; "..." keeps blanks in one token; # outside quotes ends the line.</summary>
        private static string[] Tokens(string line)
        {
            List<string> tokens = new List<string>();
            StringBuilder token = new StringBuilder();
            bool quoted = false;
            bool any = false;
            foreach (char c in line)
            {
                if (c == '"')
                {
                    quoted = !quoted;
                    any = true;
                }
                else if (!quoted && c == '#')
                {
                    break;
                }
                else if (!quoted && char.IsWhiteSpace(c))
                {
                    if (any)
                    {
                        tokens.Add(token.ToString());
                        token.Clear();
                        any = false;
                    }
                }
                else
                {
                    token.Append(c);
                    any = true;
                }
            }
            if (quoted)
            {
                throw new FormatException("unclosed quote");
            }
            if (any)
            {
                tokens.Add(token.ToString());
            }
            return tokens.ToArray();
        }

        /// <summary>"1-71" as MsgNo, SubNo.</summary>
        private static byte[] Number(string text)
        {
            string[] parts = text.Split('-');
            byte msg;
            byte sub;
            if (parts.Length != 2 || !byte.TryParse(parts[0], out msg) || !byte.TryParse(parts[1], out sub))
            {
                throw new FormatException("not a packet number: " + text);
            }
            return new[] { msg, sub };
        }

        private static long Value(string text)
        {
            long value;
            bool ok = text.StartsWith("0x", StringComparison.OrdinalIgnoreCase)
                ? long.TryParse(text.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value)
                : long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
            if (!ok)
            {
                throw new FormatException("not a number: " + text);
            }
            return value;
        }

        /// <summary>The packet that tokens[from] (its number) and the fields after it describe.</summary>
        private static byte[] MakePacket(string[] tokens, int from)
        {
            byte[] number = Number(tokens[from]);
            MemoryStream body = Fields(tokens, from + 1, tokens.Length);
            int len = HEADER_SIZE + (int)body.Length;
            if (len > ushort.MaxValue)
            {
                throw new FormatException("packet too long: " + len);
            }
            MemoryStream packet = new MemoryStream();
            WriteWord(packet, HEADER);
            WriteWord(packet, len);
            packet.WriteByte(number[0]);
            packet.WriteByte(number[1]);
            body.WriteTo(packet);
            return packet.ToArray();
        }

        /// <summary>The bytes of the typed fields tokens[from] to tokens[to - 1].</summary>
        private static MemoryStream Fields(string[] tokens, int from, int to)
        {
            MemoryStream body = new MemoryStream();
            for (int i = from; i < to; i++)
            {
                int colon = tokens[i].IndexOf(':');
                if (colon < 0)
                {
                    throw new FormatException("field without a type: " + tokens[i]);
                }
                string text = tokens[i].Substring(colon + 1);
                switch (tokens[i].Substring(0, colon))
                {
                    case "byte":
                        body.WriteByte((byte)Value(text));
                        break;
                    case "word":
                        WriteWord(body, (int)Value(text));
                        break;
                    case "dword":
                        long v = Value(text);
                        WriteWord(body, (int)(v & 0xFFFF));
                        WriteWord(body, (int)((v >> 16) & 0xFFFF));
                        break;
                    case "string":
                        byte[] bytes = Encoding.UTF8.GetBytes(text);
                        WriteWord(body, bytes.Length);
                        body.Write(bytes, 0, bytes.Length);
                        break;
                    case "hex":
                        byte[] raw = Convert.FromHexString(text);
                        body.Write(raw, 0, raw.Length);
                        break;
                    default:
                        throw new FormatException("unknown field type: " + tokens[i]);
                }
            }
            return body;
        }

        private static void WriteWord(Stream s, int value)
        {
            s.WriteByte((byte)value);
            s.WriteByte((byte)(value >> 8));
        }

        private static void Accept(TcpListener listener)
        {
            try
            {
                while (true)
                {
                    Socket client = listener.AcceptSocket();
                    lock (sLock)
                    {
                        sClients.Add(client);
                    }
                    Console.WriteLine("game: client " + client.RemoteEndPoint + " connected");
                    new Thread(() => Read(client)) { IsBackground = true, Name = "GameServer client" }.Start();
                }
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        /// <summary>Takes each whole packet the client sends, prints it and sends its answers.</summary>
        private static void Read(Socket client)
        {
            byte[] buf = new byte[0];
            byte[] chunk = new byte[8192];
            try
            {
                while (true)
                {
                    int n = client.Receive(chunk);
                    if (n <= 0)
                    {
                        break;
                    }
                    byte[] more = new byte[buf.Length + n];
                    Buffer.BlockCopy(buf, 0, more, 0, buf.Length);
                    Buffer.BlockCopy(chunk, 0, more, buf.Length, n);
                    buf = more;
                    int pos = 0;
                    while (buf.Length - pos >= HEADER_SIZE)
                    {
                        int header = buf[pos] | (buf[pos + 1] << 8);
                        int len = buf[pos + 2] | (buf[pos + 3] << 8);
                        if (header != HEADER || len < HEADER_SIZE)
                        {
                            throw new InvalidDataException(string.Format("bad packet header {0:X4} length {1}", header, len));
                        }
                        if (buf.Length - pos < len)
                        {
                            break;
                        }
                        Answer(client, buf[pos + 4] + "-" + buf[pos + 5], buf.AsSpan(pos + HEADER_SIZE, len - HEADER_SIZE).ToArray());
                        pos += len;
                    }
                    buf = buf.AsSpan(pos).ToArray();
                }
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is InvalidDataException)
            {
                Console.WriteLine("game: client link ends: " + e.Message);
            }
            lock (sLock)
            {
                sClients.Remove(client);
            }
            client.Close();
            Console.WriteLine("game: client disconnected");
        }

        private static void Answer(Socket client, string number, byte[] body)
        {
            string hex = Convert.ToHexString(body);
            StringBuilder fields = new StringBuilder();
            for (int i = 0; i < hex.Length; i += 2)
            {
                fields.Append(' ').Append(hex, i, 2);
            }
            Console.WriteLine("game: <- " + number + " (" + hex.Length / 2 + " bytes):" + fields.ToString().ToLowerInvariant());
            List<KeyValuePair<byte[], byte[]>> lines;
            lock (sLock)
            {
                if (!sReplies.TryGetValue(number, out lines))
                {
                    return;
                }
                List<byte[]> answers = lines.FindAll(l => l.Key.Length > 0 && body.AsSpan().StartsWith(l.Key)).ConvertAll(l => l.Value);
                if (answers.Count == 0)
                {
                    answers = lines.FindAll(l => l.Key.Length == 0).ConvertAll(l => l.Value);
                }
                foreach (byte[] packet in answers)
                {
                    Send(client, packet);
                    Console.WriteLine("game: -> " + packet[4] + "-" + packet[5] + " (" + packet.Length + " bytes)");
                }
            }
        }

        private static bool Send(Socket client, byte[] packet)
        {
            try
            {
                client.Send(packet);
                return true;
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
            {
                return false;
            }
        }
    }
}
