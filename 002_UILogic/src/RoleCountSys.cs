/*
 * Each query kind has its own FIFO queue of callbacks: a Send method enqueues one entry, even a
 * null one, then sends, and the matching RecMsg method dequeues exactly one. Answers of a kind
 * must therefore come back in the order their queries went out, or callbacks get the wrong data.
 * Byte counts and times are also stored in dictionaries, which SetRoleCount and SetRoleTimeCount
 * can update from other answers; word and dword answers go only to their callbacks and are not
 * stored. Clear drops both the stored values and every waiting callback.
 */
using System.Collections.Generic;

/// <summary>
/// The player's counters kept by the server (uses left, purchases, times): byte counts with a
/// maximum, word and dword counts, and times. A query sends the indexes wanted; the answers come
/// back in order and go to the callbacks waiting for them, and the values are kept here.
/// </summary>
public class RoleCountSys : Singleton<RoleCountSys>
{
    /// <summary>
    /// In every callback, success is true when the answer held at least one entry, and infoAy maps
    /// each index to its entry from that answer only.
    /// </summary>
    public delegate void RoleCountCallback(bool success, Dictionary<ushort, sRoleCountInfo> infoAy);
    public delegate void RoleWordCountCallback(bool success, Dictionary<ushort, sRoleWordCountInfo> infoAy);
    public delegate void RoleDWordCountCallback(bool success, Dictionary<ushort, sRoleDWordCountInfo> infoAy);
    public delegate void RoleTimeCountCallback(bool success, Dictionary<byte, sRoleTimeCountInfo> infoAy);

    /// <summary>
    /// Counter packets: main number, and the sub number of each kind (query and answer share it).
    /// </summary>
    public const byte MSG_ROLE_COUNT = 3;
    public const byte SUB_COUNT = 40;
    public const byte SUB_WORD_COUNT = 41;
    public const byte SUB_DWORD_COUNT = 42;
    public const byte SUB_TIME_COUNT = 43;

    /// <summary>
    /// Latest byte count per index, filled by RecMsg_RoleCount and SetRoleCount and removed one
    /// index at a time by ClearRoleCount; a later value for the same index overwrites the earlier
    /// one.
    /// </summary>
    private Dictionary<ushort, sRoleCountInfo> mCountAy = new Dictionary<ushort, sRoleCountInfo>();
    /// <summary>
    /// Latest time per timer index; keys are bytes, so only indexes 0 to 255 can be stored.
    /// </summary>
    private Dictionary<byte, sRoleTimeCountInfo> mTimeCountAy = new Dictionary<byte, sRoleTimeCountInfo>();

    /// <summary>
    /// Null callbacks are queued too, so each queue position stays paired with the answer it
    /// belongs to.
    /// </summary>
    private Queue<RoleCountCallback> mCountWait = new Queue<RoleCountCallback>();
    private Queue<RoleWordCountCallback> mWordWait = new Queue<RoleWordCountCallback>();
    private Queue<RoleDWordCountCallback> mDWordWait = new Queue<RoleDWordCountCallback>();
    private Queue<RoleTimeCountCallback> mTimeWait = new Queue<RoleTimeCountCallback>();
    /// <summary>The timers each waiting time query asked: its callback gets those alone.</summary>
    private Queue<byte[]> mTimeAsked = new Queue<byte[]>();

    #region queries

    public void Send_RoleCountInfo(ushort idx, RoleCountCallback callback = null)
    {
        // A single index is sent as a one-element array, so the answer layout is the same as for a
        // list.
        Send_RoleCountInfo(new ushort[] { idx }, callback);
    }

    public void Send_RoleCountInfo(ushort[] idxAy, RoleCountCallback callback = null)
    {
        // The callback is queued before the packet goes out, so it is already waiting whenever the
        // answer is handled.
        mCountWait.Enqueue(callback);
        SendWords(SUB_COUNT, idxAy);
    }

    public void Send_RoleWordCountInfo(ushort idx, RoleWordCountCallback callback = null)
    {
        Send_RoleWordCountInfo(new ushort[] { idx }, callback);
    }

    public void Send_RoleWordCountInfo(ushort[] idxAy, RoleWordCountCallback callback = null)
    {
        mWordWait.Enqueue(callback);
        SendWords(SUB_WORD_COUNT, idxAy);
    }

    public void Send_RoleDWordCountInfo(ushort idx, RoleDWordCountCallback callback = null)
    {
        Send_RoleDWordCountInfo(new ushort[] { idx }, callback);
    }

    public void Send_RoleDWordCountInfo(ushort[] idxAy, RoleDWordCountCallback callback = null)
    {
        mDWordWait.Enqueue(callback);
        SendWords(SUB_DWORD_COUNT, idxAy);
    }

    public void Send_RoleTimeCountInfo(byte idx, RoleTimeCountCallback callback = null)
    {
        Send_RoleTimeCountInfo(new byte[] { idx }, callback);
    }

    public void Send_RoleTimeCountInfo(byte[] idxAy, RoleTimeCountCallback callback = null)
    {
        // Both queues are pushed together and RecMsg_RoleTimeCount pops both, keeping each
        // callback paired with its own index list.
        mTimeWait.Enqueue(callback);
        mTimeAsked.Enqueue(idxAy);
        // The count goes as one byte, so a query holds at most 255 indexes; each time index is a
        // single byte.
        TPacket.PushByte((byte)idxAy.Length);
        for (int i = 0; i < idxAy.Length; i++)
        {
            TPacket.PushByte(idxAy[i]);
        }
        GSocket.SendMsg(MSG_ROLE_COUNT, SUB_TIME_COUNT, true, null);
    }

    /// <summary>
    /// Shared layout for the count, word and dword queries: a byte count, then each index as a
    /// word; only the sub number differs.
    /// </summary>
    private static void SendWords(byte sub, ushort[] idxAy)
    {
        TPacket.PushByte((byte)idxAy.Length);
        for (int i = 0; i < idxAy.Length; i++)
        {
            TPacket.PushWord(idxAy[i]);
        }
        GSocket.SendMsg(MSG_ROLE_COUNT, sub, true, null);
    }

    #endregion

    #region answers

    /// <summary>
    /// A count answer: the number of entries, then index, now and max of each.
    /// </summary>
    public void RecMsg_RoleCount(ref TNetMsg Msg)
    {
        // A fresh dictionary per answer, so the callback sees only this answer while mCountAy
        // accumulates across answers.
        Dictionary<ushort, sRoleCountInfo> infoAy = new Dictionary<ushort, sRoleCountInfo>();
        byte count = TPacket.GetBufToByte(ref Msg.Value);
        for (int i = 0; i < count; i++)
        {
            ushort idx = TPacket.GetBufToWord(ref Msg.Value);
            byte now = TPacket.GetBufToByte(ref Msg.Value);
            byte max = TPacket.GetBufToByte(ref Msg.Value);
            sRoleCountInfo info = new sRoleCountInfo(idx, now, max);
            // If an index repeats within one answer, the later entry wins in both dictionaries.
            infoAy[idx] = info;
            mCountAy[idx] = info;
        }
        // With nothing waiting, the answer only updates mCountAy; a queued null is still dequeued,
        // which keeps the order intact.
        RoleCountCallback callback = mCountWait.Count > 0 ? mCountWait.Dequeue() : null;
        if (callback != null)
        {
            callback(count > 0, infoAy);
        }
    }

    public void RecMsg_RoleWordCount(ref TNetMsg Msg)
    {
        Dictionary<ushort, sRoleWordCountInfo> infoAy = new Dictionary<ushort, sRoleWordCountInfo>();
        byte count = TPacket.GetBufToByte(ref Msg.Value);
        for (int i = 0; i < count; i++)
        {
            ushort idx = TPacket.GetBufToWord(ref Msg.Value);
            // Word answers carry an index and one word value each; the values are passed on but
            // not stored in this class.
            sRoleWordCountInfo info = new sRoleWordCountInfo(idx, TPacket.GetBufToWord(ref Msg.Value));
            infoAy[idx] = info;
        }
        RoleWordCountCallback callback = mWordWait.Count > 0 ? mWordWait.Dequeue() : null;
        if (callback != null)
        {
            callback(count > 0, infoAy);
        }
    }

    public void RecMsg_RoleDWordCount(ref TNetMsg Msg)
    {
        Dictionary<ushort, sRoleDWordCountInfo> infoAy = new Dictionary<ushort, sRoleDWordCountInfo>();
        byte count = TPacket.GetBufToByte(ref Msg.Value);
        for (int i = 0; i < count; i++)
        {
            ushort idx = TPacket.GetBufToWord(ref Msg.Value);
            // Same as the word answer, except that each value is read as a dword.
            sRoleDWordCountInfo info = new sRoleDWordCountInfo(idx, TPacket.GetBufToDWord(ref Msg.Value));
            infoAy[idx] = info;
        }
        RoleDWordCountCallback callback = mDWordWait.Count > 0 ? mDWordWait.Dequeue() : null;
        if (callback != null)
        {
            callback(count > 0, infoAy);
        }
    }

    public void RecMsg_RoleTimeCount(ref TNetMsg Msg)
    {
        Dictionary<byte, sRoleTimeCountInfo> infoAy = new Dictionary<byte, sRoleTimeCountInfo>();
        // Dequeued before the entries are read so it matches this answer; it is null when no time
        // query is waiting, and then every entry is passed on.
        byte[] asked = mTimeAsked.Count > 0 ? mTimeAsked.Dequeue() : null;
        byte count = TPacket.GetBufToByte(ref Msg.Value);
        for (int i = 0; i < count; i++)
        {
            byte idx = TPacket.GetBufToByte(ref Msg.Value);
            sRoleTimeCountInfo info = new sRoleTimeCountInfo(idx, TPacket.GetBufToDouble(ref Msg.Value));
            // Every timer updates mTimeCountAy, but the callback gets only the ones its query
            // asked for; asking for {1,3} when 1, 2 and 3 come back stores all three and passes 1
            // and 3.
            if (asked == null || System.Array.IndexOf(asked, idx) >= 0)
            {
                infoAy[idx] = info;
            }
            mTimeCountAy[idx] = info;
        }
        RoleTimeCountCallback callback = mTimeWait.Count > 0 ? mTimeWait.Dequeue() : null;
        if (callback != null)
        {
            // Success depends on the raw count, so an answer containing only timers that were not
            // asked for reports true with an empty dictionary.
            callback(count > 0, infoAy);
        }
    }

    #endregion

    #region kept values

    /// <summary>
    /// A count told by another answer (the consume answer carries some).
    /// </summary>
    public void SetRoleCount(byte idx, byte now, byte max)
    {
        // The byte index is widened to the ushort key, so it lands on the same entry an answer
        // would write.
        mCountAy[idx] = new sRoleCountInfo(idx, now, max);
    }

    public void SetRoleTimeCount(byte idx, double now)
    {
        mTimeCountAy[idx] = new sRoleTimeCountInfo(idx, now);
    }

    /// <summary>
    /// The kept time of an index (a Delphi date), 0 when none has come.
    /// </summary>
    public double GetRoleTimeCount(uint idx)
    {
        sRoleTimeCountInfo info;
        // Indexes above 255 return 0 without any lookup; GetRoleTimeCount(300) gives 0.
        return idx <= byte.MaxValue && mTimeCountAy.TryGetValue((byte)idx, out info) ? info.Now : 0d;
    }

    public void ClearRoleCount(byte idx)
    {
        // Only byte counts are removed; stored times stay.
        mCountAy.Remove(idx);
    }

    #endregion

    public void Clear()
    {
        // Waiting callbacks are dropped as well, so answers that arrive later with an empty queue
        // call nothing.
        mCountAy.Clear();
        mTimeCountAy.Clear();
        mCountWait.Clear();
        mWordWait.Clear();
        mDWordWait.Clear();
        mTimeWait.Clear();
        mTimeAsked.Clear();
    }
}
