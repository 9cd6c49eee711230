using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

/// <summary>
/// Joins the game to the server link: the packet handlers to NetMsgProcs[MsgNo, SubNo], a
/// waiting request to the busy lock its answer lifts, and the end of a login connect to the
/// login mask. It hooks itself to GSocket/TPacket when the game loads, so the link builds alone.
/// </summary>
public static class NetMsgTable
{
    /// <summary>
    /// MsgNo * 256 + SubNo of each request whose answer is awaited.
    /// </summary>
    private static HashSet<int> mWaiting = new HashSet<int>();

    [ModuleInitializer]
    internal static void Hook()
    {
        GSocket.RegisterProcs += Register;
        GSocket.MsgSent += OnMsgSent;
        GSocket.ConnectEnded += OnConnectEnded;
        TPacket.MsgReceived += OnMsgReceived;
    }

    public static void Register(TNetMessageProc[,] procs)
    {
        procs[3, 30] = (ref TNetMsg m) => Singleton<UIConsumeSys>.Inst.Protocol_RecUIQuery(ref m.Value);
        procs[3, 31] = (ref TNetMsg m) => Singleton<UIConsumeSys>.Inst.Protocol_RecUIConsumer(ref m.Value);
        procs[3, 70] = RecMsg_Card;
        procs[15, 1] = (ref TNetMsg m) => Singleton<ActiveSys>.Inst.Protocol_RecQueryActive(ref m.Value);
        procs[15, 3] = (ref TNetMsg m) => Singleton<ActiveSys>.Inst.Protocol_RecPlayActive(ref m.Value);
        procs[15, 4] = (ref TNetMsg m) => Singleton<ActiveSys>.Inst.Protocol_RecTakeActivePrize(ref m.Value);
        procs[15, 19] = (ref TNetMsg m) => Singleton<ActiveSys>.Inst.Protocol_RecSetActInfo(ref m.Value);
        procs[15, 51] = (ref TNetMsg m) => Singleton<ActiveSys>.Inst.Protocol_RecPRZ(ref m.Value);
        // Login (LoginManager's Receive region gives the layouts).
        procs[1, 50] = (ref TNetMsg m) => Singleton<LoginManager>.Inst.RecMsg_ServerActLv(ref m);
        procs[1, 71] = (ref TNetMsg m) => Singleton<LoginManager>.Inst.RecMsg_Login(ref m);
        procs[1, 72] = (ref TNetMsg m) => Singleton<LoginManager>.Inst.RecMsg_CreateRole(ref m);
        procs[1, 80] = (ref TNetMsg m) => Singleton<LoginManager>.Inst.RecMsg_QuickLogin(ref m);
        procs[1, 86] = (ref TNetMsg m) => Singleton<LoginManager>.Inst.RecMsg_BattleInfo(ref m);
    }

    private static void OnMsgSent(int MsgNo, int SubNo, bool isImmediate, Action<byte> overTimeEvent)
    {
        if (isImmediate)
        {
            mWaiting.Add(MsgNo * 256 + SubNo);
            Singleton<LoadingSys>.Inst.OpenBusyLoading(EBusyLoadingKind.SendSocket, MsgNo, SubNo, true, overTimeEvent);
        }
    }

    private static void OnMsgReceived(byte MsgNo, byte SubNo)
    {
        if (mWaiting.Remove(MsgNo * 256 + SubNo))
        {
            Singleton<LoadingSys>.Inst.CloseBusyLoading(EBusyLoadingKind.SendSocket, MsgNo, SubNo);
        }
    }

    /// <summary>
    /// LoginManager.DoConnect opens the mask before a login connect; a test connect opens none.
    /// </summary>
    private static void OnConnectEnded(bool testconnect)
    {
        if (!testconnect)
        {
            Singleton<AutoMaskChange>.Inst.Close();
        }
    }

    /// <summary>
    /// 3-70 card answers: a kind byte first, then the fields of RecMsg_(kind).
    /// </summary>
    private static void RecMsg_Card(ref TNetMsg Msg)
    {
        byte kind = TPacket.GetBufToByte(ref Msg.Value);
        switch (kind)
        {
            case 1: Singleton<CardSys>.Inst.RecMsg_001(ref Msg); break;
            case 2: Singleton<CardSys>.Inst.RecMsg_002(ref Msg); break;
            case 3: Singleton<CardSys>.Inst.RecMsg_003(ref Msg); break;
            case 4: Singleton<CardSys>.Inst.RecMsg_004(ref Msg); break;
            case 255: Singleton<CardSys>.Inst.RcsMsg_255(ref Msg); break;
            default: D.warn(string.Format("Card packet kind {0} unknown", kind)); break;
        }
    }
}
