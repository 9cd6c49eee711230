using System;
using System.Net.Sockets;
using System.Threading.Tasks;

/// <summary>
/// The TCP link to the game server. Sends go out at once; what arrives is read each frame by
/// OnSocketRead and decoded into Cmds, which TPacket.Handle_Commands then dispatches. The game's
/// side (handlers, busy wait, login mask) joins through the events, see NetMsgTable.
/// </summary>
public static class GSocket
{
    private const int CMD_MAX = 1024;
    private const int READ_SIZE = 8192;

    public static Socket FSocket;
    public static TCommands Cmds;

    /// <summary>
    /// Set by a request that waits for its answer; the answer's handler clears it.
    /// </summary>
    public static bool ProtocalFlag;

    /// <summary>
    /// Port used when the server list gives none; the GAME_SERVER_PORT setting sets it.
    /// </summary>
    public static int ServerPort = ReadPortSetting();

    public static TDecodePacketProc DecodePacketProc = TPacket.DecodePacket;

    /// <summary>
    /// Fill the handler table; called by Initialization after it empties the table.
    /// </summary>
    public static event Action<TNetMessageProc[,]> RegisterProcs;

    /// <summary>
    /// A request went out: MsgNo, SubNo, isImmediate, overTimeEvent.
    /// </summary>
    public static event Action<int, int, bool, Action<byte>> MsgSent;

    /// <summary>
    /// A connect ended: whether it was a test connect.
    /// </summary>
    public static event Action<bool> ConnectEnded;

    private static ByteArray mRecBuf = new ByteArray(new byte[READ_SIZE], 0);
    private static Task mConnectTask;
    private static Action<bool> mConnectCallback;
    private static bool mTestConnect;

    private static int ReadPortSetting()
    {
        int port;
        return int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT"), out port) ? port : 0;
    }

    public static void Initialization()
    {
        Cmds = new TCommands();
        Cmds.NetMsgProcs = new TNetMessageProc[256, 256];
        Cmds.Cmds = new TNetMsg[CMD_MAX];
        if (RegisterProcs != null)
        {
            RegisterProcs(Cmds.NetMsgProcs);
        }
    }

    public static void Finalization()
    {
        Disconnect(false);
    }

    /// <summary>
    /// Starts connecting; callback gets the result from OnSocketRead on a later frame. A test
    /// connect is one server of the scan of all servers.
    /// </summary>
    public static void Connect(string ip, int port, bool testconnect, Action<bool> callback)
    {
        Disconnect(testconnect);
        FSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        FSocket.NoDelay = true;
        mTestConnect = testconnect;
        mConnectCallback = callback;
        mConnectTask = FSocket.ConnectAsync(ip, port);
    }

    /// <summary>
    /// Closes the link and drops what was half read. Ending a real session also clears
    /// ProtocalFlag; a test disconnect (server scan) leaves it.
    /// </summary>
    public static void Disconnect(bool testconnect)
    {
        mConnectTask = null;
        mConnectCallback = null;
        if (FSocket != null)
        {
            if (FSocket.Connected)
            {
                FSocket.Shutdown(SocketShutdown.Both);
            }
            FSocket.Close();
            FSocket = null;
        }
        mRecBuf.Index = 0;
        mRecBuf.Size = 0;
        if (!testconnect)
        {
            ProtocalFlag = false;
        }
    }

    /// <summary>
    /// Sends what TPacket holds as packet MsgNo-SubNo. A request with isImmediate waits for its
    /// answer (MsgSent); overTimeEvent hears that wait run long (1) or time out (0).
    /// </summary>
    public static void SendMsg(int MsgNo, int SubNo, bool isImmediate = false, Action<byte> overTimeEvent = null)
    {
        byte[] packet = TPacket.MakePacket((byte)MsgNo, (byte)SubNo);
        if (FSocket == null || !FSocket.Connected)
        {
            D.error(string.Format("SendMsg {0}-{1}: not connected", MsgNo, SubNo));
            return;
        }
        if (MsgSent != null)
        {
            MsgSent(MsgNo, SubNo, isImmediate, overTimeEvent);
        }
        FSocket.Send(packet);
    }

    /// <summary>
    /// Finishes a pending connect, then reads all that arrived and queues each whole packet in
    /// Cmds; a part packet waits for the rest. The server closing the link disconnects.
    /// </summary>
    public static void OnSocketRead()
    {
        if (mConnectTask != null)
        {
            if (!mConnectTask.IsCompleted)
            {
                return;
            }
            bool connected = !mConnectTask.IsFaulted && !mConnectTask.IsCanceled && FSocket != null && FSocket.Connected;
            Action<bool> callback = mConnectCallback;
            mConnectTask = null;
            mConnectCallback = null;
            if (!connected)
            {
                D.error("Connect failed");
                Disconnect(mTestConnect);
            }
            if (ConnectEnded != null)
            {
                ConnectEnded(mTestConnect);
            }
            if (callback != null)
            {
                callback(connected);
            }
        }
        if (FSocket == null || !FSocket.Connected)
        {
            return;
        }
        while (FSocket.Available > 0)
        {
            if (mRecBuf.Data.Length - mRecBuf.Size < READ_SIZE)
            {
                Array.Resize(ref mRecBuf.Data, mRecBuf.Data.Length + READ_SIZE);
            }
            mRecBuf.Size += FSocket.Receive(mRecBuf.Data, mRecBuf.Size, mRecBuf.Data.Length - mRecBuf.Size, SocketFlags.None);
        }
        if (FSocket.Poll(0, SelectMode.SelectRead) && FSocket.Available == 0)
        {
            D.error("Server closed the link");
            DecodeAll();
            Disconnect(false);
            return;
        }
        DecodeAll();
    }

    private static void DecodeAll()
    {
        TNetMsg msg = new TNetMsg();
        while ((Cmds.CmdTail + 1) % Cmds.Cmds.Length != Cmds.CmdHead && DecodePacketProc(ref msg, ref mRecBuf))
        {
            Cmds.Cmds[Cmds.CmdTail] = msg;
            Cmds.CmdTail = (Cmds.CmdTail + 1) % Cmds.Cmds.Length;
            msg = new TNetMsg();
        }
        int left = mRecBuf.Size - mRecBuf.Index;
        Buffer.BlockCopy(mRecBuf.Data, mRecBuf.Index, mRecBuf.Data, 0, left);
        mRecBuf.Index = 0;
        mRecBuf.Size = left;
    }
}
