/*
 * Client-side cache and protocol handler for server activities under message group 15. It keeps
 * one ActivePackage per activity ID in mActiveAy, sends query, update, play, prize-claim and draw
 * requests, and handles replies by refreshing that cache, running waiting callbacks and passing
 * successful results to other systems by activity ID. Failed results become toast messages.
 * Send_UpdateActive queues callbacks in mActiveGetList, and the 15-1 reply handler drains that
 * list after it has refreshed the cache. The class also answers UI questions keyed on the current
 * scene's LimitID, keeps a guild-war ranking list, and registers with NotifyManager so it can
 * react to scene loading.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public partial class ActiveSys : Singleton<ActiveSys>, IWatcher<ESceneStatus>
{
    /// <summary>
    /// Sorts by Num in descending order, with equal Num ordered by ascending ID. For example, (Num
    /// 5, ID 3), (Num 8, ID 2) and (Num 5, ID 1) end up as (8,2), (5,1), (5,3).
    /// </summary>
    private static Comparison<GuildWarActiveInfo> compare = (r1, r2) =>
    {
        if (r1.Num > r2.Num)
            return -1;
        else if (r1.Num == r2.Num)
            return r1.ID.CompareTo(r2.ID);
        else
            return 1;
    };

    /// <summary>
    /// Update requests still waiting for an answer. One activity ID can appear in several entries,
    /// one for each caller that passed a callback.
    /// </summary>
    private List<ActiveGet> mActiveGetList = new List<ActiveGet>();
    /// <summary>
    /// Keyed by activity ID, not by the table index carried on the wire. Protocol_RecQueryActive
    /// converts each index through GData before it stores the data.
    /// </summary>
    private Dictionary<ushort, ActivePackage> mActiveAy = new Dictionary<ushort, ActivePackage>();
    /// <summary>
    /// Shared scratch reference that Send_UpdateActive, Send_PlayActive and GetActiveExcessTime
    /// overwrite. A failed TryGetValue sets it to null.
    /// </summary>
    private ActivePackage mTempActive = null;
    private List<GuildWarActiveInfo> mGuildWarInfoList = new List<GuildWarActiveInfo>();
    /// <summary>
    /// Rebuilt by each 15-19 message and emptied by BackstageClear. GetPRZActiveInfo reads it.
    /// </summary>
    private List<PRZActiveInfo> mPRZActiveInfoList = new List<PRZActiveInfo>();
    /// <summary>
    /// Holds only the callback from the most recent Send_ActivePRZ call. A second call made before
    /// the reply arrives replaces the first callback.
    /// </summary>
    private ActivePRZCallback mActivePRZCallback;
    /// <summary>
    /// Reused by GetUseActiveItemTime to hold the remaining time.
    /// </summary>
    private System.TimeSpan mTimeSpan = new System.TimeSpan();

    #region Public
    /// <summary>
    /// Registering with NotifyManager is what routes scene status changes to OnStateChange.
    /// OnDestroyInst undoes this.
    /// </summary>
    protected override void Init()
    {
        NotifyManager.Inst.Register(this);
    }

    protected override void OnDestroyInst()
    {
        NotifyManager.Inst.UnRegister(this);
    }

    /// <summary>
    /// 玩家資料清除
    /// </summary>
    public void Clear()
    {
        mTempActive = null;
        // Waiting update callbacks are dropped here without being invoked.
        mActiveGetList.Clear();
        mActiveAy.Clear();
        mGuildWarInfoList.Clear();
    }

    public void ActiveEnd(ushort actid)
    {
        // Only activity IDs 47 to 51 have an end action, which resets AttackCitySys. Any other ID
        // does nothing.
        switch (actid)
        {
            case 47:
            case 48:
            case 49:
            case 50:
            case 51:
                Singleton<AttackCitySys>.Inst.Clear();
                break;
        }
    }

    /// <summary>
    /// 發送 (15-1) 全部該角色的活動進行狀況
    /// </summary>
    /// <param name="callback"></param>
    public void Send_ActiveQuery(ActiveQueryCallback callback = null)
    {
        // No payload is pushed. The reply is handled by Protocol_RecQueryActive.
        GSocket.SendMsg(15, 1, true);
    }

    /// <summary>
    /// 發送 (15-2)  指定活動更新
    /// </summary>
    /// <param name="id"></param>
    /// <param name="callback"></param>
    public void Send_UpdateActive(ushort id, ActiveUpdateCallback callback = null)
    {
        // A placeholder package is stored for an unknown ID, so the cache holds an entry even
        // before the server answers.
        if (!mActiveAy.ContainsKey(id))
        {
            mTempActive = new ActivePackage(id);
            mActiveAy.Add(id, mTempActive);
        }
        else
            mTempActive = mActiveAy[id];

        // A package whose ActKind is 0 is returned to the callback at once, and no request is
        // sent.
        if (mTempActive.ActKind == 0)
        {
            if (callback != null)
                callback(true, mTempActive);
            return;
        }

        // send is true when an update for this ID is already waiting for a reply.
        bool send = mActiveGetList.FindIndex((x) => { return x.UpdateId == id; }) >= 0;

        // This adds an entry when no request is waiting, even one with a null callback. When a
        // request is already waiting, it adds an entry only if a callback was given. Repeated
        // calls without callbacks therefore add nothing.
        if (!send || (send && callback != null))
        {
            ActiveGet actGet = new ActiveGet();
            actGet.UpdateId = id;
            actGet.CallBack = callback;

            mActiveGetList.Add(actGet);
        }

        // While a request is in flight, later callers only attach their callbacks and no second
        // packet goes out.
        if (send) return;

        // The 15-1 drain fires a callback only when the package's IsNew is true. Clearing it here
        // holds the callback until IsNew is set again.
        mTempActive.IsNew = false;
        mActiveAy[id] = mTempActive;

        // The payload is the 16-bit activity ID.
        TPacket.PushWord(id);
        GSocket.SendMsg(15, 2);

        D.log(String.Format("******** Send Active : {0} ********", id.ToString()));
    }

    /// <summary>
    /// 發送 (15-3)  活動進行嘗試
    /// </summary>
    /// <param name="id"></param>
    /// <param name="callback"></param>
    public void Send_PlayActive(ushort id, ActivePlayCallback callback = null)
    {
        // On a miss, TryGetValue leaves mTempActive null. The user then sees error kind 2 and the
        // callback receives false.
        if (!mActiveAy.TryGetValue(id, out mTempActive))
        {
            ShowActiveErrorMessage(2);
            if (callback != null)
                callback(false);
            return;
        }

        // When CanPlay refuses, this method returns without sending and without calling the
        // callback.
        if (!mTempActive.CanPlay(true))
            return;

        TPacket.PushWord(id);
        GSocket.SendMsg(15, 3);
    }

    /// <summary>
    /// This overload skips the cache check. It appends the extra bytes only when buf is non-empty,
    /// and the reply is handled by Protocol_RecPlayActive.
    /// </summary>
    public void Send_PlayActive(ushort id, ByteArray buf)
    {
        TPacket.PushWord(id);
        if (buf.Size > 0)
            TPacket.PushBuf(buf);
        GSocket.SendMsg(15, 3);
    }

    /// <summary>
    /// 發送 (15-4)  玩家嘗試領取活動獎勵
    /// </summary>
    /// <param name="id"></param>
    public void Send_TackActivePrize(ushort id)
    {
        // Delegates with a fresh ByteArray, so the Size check in the other overload decides
        // whether anything follows the ID.
        Send_TackActivePrize(id, new ByteArray());
    }

    public void Send_TackActivePrize(ushort id, ByteArray buf)
    {
        TPacket.PushWord(id);
        if (buf.Size > 0)
            TPacket.PushBuf(buf);
        GSocket.SendMsg(15, 4);
    }

    /// <summary>
    /// 抽普瑞(活动16為泛用次數上限)
    /// </summary>
    /// <param name="index"></param>
    /// <param name="callback"></param>
    public void Send_ActivePRZ(byte index, ActivePRZCallback callback = null)
    {
        mActivePRZCallback = callback;
        // The draw index goes out as a single byte. Protocol_RecPRZ handles the 15-51 reply.
        TPacket.PushByte(index);
        GSocket.SendMsg(15, 51);
    }

    #region Data Back
    /// <summary>
    /// 接收s:15-1 全部該角色的活動進行狀況
    /// </summary>
    /// <param name="buf"></param>
    public void Protocol_RecQueryActive(ref ByteArray buf)
    {
        // The record count is one byte, so one message carries at most 255 activities.
        byte size = TPacket.GetBufToByte(ref buf);
        ushort actIdx = 0;
        ushort actID = 0;
        // One sActInfo is reused and filled by ref for every record.
        sActInfo actInfo = new sActInfo();
        for (int i = 0; i < size; i++)
        {
            if (TPacket.GetBufToType(ref buf, ref actInfo))
            {
                actIdx = (ushort)actInfo.Idx;
                // The wire carries a table index, which GData maps to the activity ID used as the
                // cache key.
                actID = Singleton<GData>.Inst.GetActData(actIdx).ActID;
                // A first-seen activity is added with IsNew set, which lets waiting callbacks for
                // it fire below. A known activity is updated in place through ReSetInfo.
                if (!mActiveAy.ContainsKey(actID))
                {
                    ActivePackage pack = new ActivePackage(actID, actInfo);
                    pack.IsNew = true;
                    mActiveAy.Add(actID, pack);
                }
                else
                    mActiveAy[actID].ReSetInfo(actInfo);
            }
            else
            {
                D.error("Get Active Info Error !!");
                // A record that fails to parse stops reading the rest, but the callback drain
                // below still runs.
                break;
            }
        }
        //為了每次都向Server要最新的活動狀態
        int index = 0;
        // The loop runs a fixed number of times, taken from the starting count, and index advances
        // only when an entry stays. For example, [A has a callback and a new package, B has no
        // callback, C has a callback and an old package] fires and removes A, removes B, keeps C,
        // and leaves [C].
        for (int i = 0, c = mActiveGetList.Count; i < c; i++)
        {
            if (mActiveGetList[index].CallBack != null)
            {
                if (mActiveAy.ContainsKey(mActiveGetList[index].UpdateId))
                {
                    // An entry whose package is not marked new stays in the list and waits for a
                    // later 15-1 reply.
                    if (mActiveAy[mActiveGetList[index].UpdateId].IsNew)
                    {
                        mActiveGetList[index].CallBack(true, mActiveAy[mActiveGetList[index].UpdateId]);
                        mActiveGetList[index].Clear();
                        mActiveGetList.RemoveAt(index);
                    }
                    else
                        index++;
                }
                else
                {
                    // An entry for an ID that is still not cached is dropped without its callback
                    // being run.
                    mActiveGetList[index].Clear();
                    mActiveGetList.RemoveAt(index);
                }
            }
            else
            {
                // Entries queued without a callback are simply discarded here.
                mActiveGetList[index].Clear();
                mActiveGetList.RemoveAt(index);
            }
        }
    }

    /// <summary>
    /// 接收 (15-1)  指定活動資料取得失敗
    /// </summary>
    /// <param name="QueryID"></param>
    public void Protocol_RecQueryFail(ushort QueryID)
    {
        int removeIndex = 0;
        // Same in-place drain as in the 15-1 handler, but only entries with a matching id are
        // removed; those with a callback are invoked with (false, null) first.
        for (int i = 0, c = mActiveGetList.Count; i < c; i++)
        {
            // Example: the pending IDs are [5, 7, 5] and QueryID is 5. The first entry is removed,
            // 7 is kept and removeIndex moves to 1, and the last 5 is removed, leaving [7].
            if (mActiveGetList[removeIndex].UpdateId == QueryID)
            {
                if (mActiveGetList[removeIndex].CallBack != null)
                    mActiveGetList[removeIndex].CallBack(false, null);
                mActiveGetList[removeIndex].Clear();
                mActiveGetList.RemoveAt(removeIndex);
            }
            else
                removeIndex++;
        }
    }

    /// <summary>
    /// 接收 (15-3)  活動嘗試結果
    /// </summary>
    /// <param name="buf"></param>
    public void Protocol_RecPlayActive(ref ByteArray buf)
    {
        // The reply is a result byte followed by the 16-bit activity ID. 0x01 means success, and
        // any other value is shown as an error kind with type 0.
        byte kind = TPacket.GetBufToByte(ref buf);
        ushort actId = TPacket.GetBufToWord(ref buf);
        if (kind == 0x01)
        {
            D.log("S:15-3-1進行活動成功 ActionID = {0}",actId);

            // Activity 1 both reloads sign-in data here and plays audio 1019 in the switch below.
            if (actId == 1)
                Singleton<DailySignInSys>.Inst.LoadSignInData();

            switch (actId)
            {
                case 1:
                    MonoSingleton<MultimediaSys>.Inst.PlayAudio(1019);
                    break;
                // Activities 64 and 10 both go to CelebrationActiveSys.
                case 64:                    
                case 10:
                    Singleton<CelebrationActiveSys>.Inst.RecPlayActive(actId);
                    break;
                case 40:
                    Singleton<LimitedProductSys>.Inst.UI.SetShowControl();
                    break;
                case 19:
                    Singleton<FeedBoBoSys>.Inst.Game.Ready();
                    break;
            }
        }
        else
            ShowActiveErrorMessage(kind);
    }

    /// <summary>
    /// 接收 (15-4)  活動獎勵領取結果
    /// </summary>
    /// <param name="buf"></param>
    public void Protocol_RecTakeActivePrize(ref ByteArray buf)
    {
        // The layout matches the 15-3 reply. Some activities, 19 and 20, carry extra fields after
        // the ID, which the switch reads in its own branches.
        byte kind = TPacket.GetBufToByte(ref buf);
        ushort actId = TPacket.GetBufToWord(ref buf);
        if (kind == 0x01)
        {
            D.log("S:15-4-1活動領獎成功 ActionID = {0}",actId);

            // Activity IDs not listed here only produce the log line. The large celebration group
            // shares one handler that receives the ID.
            switch (actId)
            {
                case 1:
                    Singleton<DailySignInSys>.Inst.LoadSignInData();
                    break;
                case 7:
                case 31:
                case 32:
                case 34:
                case 35:
                    Singleton<FactionSys>.Inst.ObtainFactionData(false);
                    break;
                case 36:
                    Singleton<FactionSys>.Inst.ObtainFactionData(false);
                    break;
                case 9:
                case 10:
                case 11:
                case 12:
                case 13:
                case 14:
                case 15:
                case 54:
                case 55:
                case 56:
                case 57:
                case 58:
                case 59:
                case 60:
                case 61:
                case 62:
                case 63:
                case 64:
                case 74:
                case 75:
                case 76:
                case 77:
                case 78:
                case 79:
                case 80:
                case 81:
                case 82:
                case 83:
                case 84:
                case 85:
                case 86:
                case 87:
                case 88:
                case 89:
                case 90:
                case 91:
                case 92:
                case 139:
                case 140:
                case 141:
                case 142:
                case 143:
                case 144:
                case 145:
                case 146:
                case 147:
                case 148:
                case 149:
                case 150:
                case 151:
                case 152:
                case 153:
                case 154:
                case 155:
                case 156:
                case 157:
                    Singleton<CelebrationActiveSys>.Inst.RecTakeActivePrize(actId);
                    break;
                case 17:
                    // The first-purchase UI is refreshed only if that page is currently visible.
                    if (MonoSingleton<UGUIManager>.Inst.IsUIVisible((byte)EUI.PurchaseProductUI))
                    {
                        Singleton<PurchaseSys>.Inst.RefreashFirstPurchaseUI();
                    }
                    break;
                case 20:
                    // Activity 20 carries an extra byte and a bool, read in that order before the
                    // card result is passed on.
                    byte id = TPacket.GetBufToByte(ref buf);
                    bool getSpecial = TPacket.GetBufToBool(ref buf);
                    Singleton<OnLinePrizzeSys>.Inst.DrawCardResult(id, getSpecial);
                    break;
                case 19:
                    // Activity 19 carries one extra byte, the reward index.
                    byte idx = TPacket.GetBufToByte(ref buf);
                    Singleton<FeedBoBoSys>.Inst.GetReward(idx);
                    break;
                case 21:
                    Singleton<OnLinePrizzeSys>.Inst.ReceiveSpecialData();
                    break;
                case 22:
                case 65:
                    Singleton<CelebrationEventSys>.Inst.FinalRewardReceiveCallback(true);
                    break;
                case 23:
                case 24:
                case 25:
                case 26:
                case 27:
                case 66:
                case 67:
                case 68:
                case 69:
                case 70:
                case 108:
                case 109:
                case 110:
                case 111:
                    Singleton<CelebrationEventSys>.Inst.ActiveEventReceiveCallback(true);
                    break;
            }
        }
        else
        {
            // On failure, any celebration wait state is cleared if that UI is open. Type 1 then
            // selects the prize-claim wording for kinds 5, 6 and 10.
            if (MonoSingleton<UGUIManager>.Inst.IsUIVisible((byte)EUI.CelebrationEventUI))
            {
                Singleton<CelebrationEventSys>.Inst.UpdateWaitStateClear();
            }
            ShowActiveErrorMessage(kind, 1);
        }
    }

    /// <summary>
    /// Maps a server result kind to a toast text. type chooses between two texts for kinds 5, 6 and
    /// 10, kind 18 only logs a warning, and any unlisted kind falls through to the default.
    /// </summary>
    private void ShowActiveErrorMessage(byte kind, byte type = 0)
    {
        switch (kind)
        {
            case 2:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Toast, GText.Get(210613));
                break;
            case 3:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Toast, GText.Get(38258));//領獎時間已結束
                break;
            case 4:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Toast, GText.Get(210614));
                break;
            case 5:
                if (type == 0)
                    Singleton<GMessage>.Inst.ShowMessage(EMessageType.Toast, GText.Get(210615));
                else
                    Singleton<GMessage>.Inst.ShowMessage(EMessageType.Toast, GText.Get(210616));
                break;
            case 6:
                if (type == 0)
                    Singleton<GMessage>.Inst.ShowMessage(EMessageType.Toast, GText.Get(980018));
                else
                    Singleton<GMessage>.Inst.ShowMessage(EMessageType.Toast, GText.Get(980019));
                break;
            case 7:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Toast, GText.Get(38262));
                break;
            case 8:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Toast, GText.Get(980020));//體力不足
                break;
            case 9:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Toast, GText.Get(980021));//無法領取獎勵代币不足
                break;
            case 10:
                if (type == 0)
                    Singleton<GMessage>.Inst.ShowMessage(EMessageType.Toast, GText.Get(210617));
                else
                    Singleton<GMessage>.Inst.ShowMessage(EMessageType.Toast, GText.Get(220036));
                break;
            case 11:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Toast, GText.Get(210618));
                break;
            case 12:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Toast, GText.Get(210619));
                break;
            case 13:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Toast, GText.Get(210620));
                break;
            case 14:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Toast, GText.Get(980022));
                break;
            case 15:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Toast, GText.Get(980023));
                break;
            case 16:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Toast, GText.Get(210621));
                break;
            case 17:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Toast, GText.Get(210622));
                break;
            case 18:
                D.warn("沒軍團");
                break;
            case 19:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Toast, GText.Get(210628));
                break;
            default:
                // The unknown kind is formatted into the text. For example, kind 42 shows text
                // 980024 with 42 inserted.
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Toast, string.Format(GText.Get(980024), kind));//未知的錯誤
                break;
        }
    }
    #endregion

    /// <summary>
    /// 後台清回預設值專用。
    /// </summary>
    public void BackstageClear()
    {
        // Walks table indices 200 to 230 inclusive, 31 rows. It skips a row whose ActID is 0,
        // whose PrizeID is 0, or whose prize entry has ID 0. Otherwise it zeroes every InfoAy
        // value and writes the prize back to GData.
        for (ushort i = 200; i <= 230; ++i)
        {
            sActData actData = Singleton<GData>.Inst.GetActData(i);
            if (actData.ActID == 0)
                continue;
            sActPrize actPrize = new sActPrize(false);
            if (actData.PrizeID == 0)
                continue;
            actPrize = Singleton<GData>.Inst.GetActPrize(actData.PrizeID);
            if (actPrize.ID == 0)
                continue;
            for (int j = 0; j < actPrize.InfoAy.Length; j++)
            {
                actPrize.InfoAy[j].Value = 0;
            }
            Singleton<GData>.Inst.LoadServerActPrize(actPrize);
        }
        mPRZActiveInfoList.Clear();
    }

    /// <summary>
    /// 後台清回預設值專用。
    /// </summary>
    public void PurchaseRewardExtraRewardClear()
    {
        // Each extra reward ID is reloaded as a fresh sPrizeType(false) with only its ID set,
        // replacing that prize's stored contents.
        var array = Singleton<PurchaseSys>.Inst.PurchaseRewardExtraRewardID;
        for (int i = 0; i < array.Length; ++i)
        {
            sPrizeType prize = new sPrizeType(false);
            prize.ID = array[i];
            Singleton<GData>.Inst.LoadServerPrize(prize);
        }
    }

    /// <summary>
    /// 接收 (15-19)  活動 與 活動獎勵 資料覆寫
    /// </summary>
    /// <param name="buf"></param>
    public void Protocol_RecSetActInfo(ref ByteArray buf)
    {
        D.warn("後台改寫資料");
        // The PRZ info list is rebuilt from scratch by each message.
        mPRZActiveInfoList.Clear();

        // Each record is read in this fixed order. First come the table index, ActID, language ID,
        // PrizeID and one dword for each ValueAy slot. Then come a prize ID and (slot, value)
        // pairs, then prize entries of (slot, item, count), then two strings. A single mismatch
        // shifts every later field.
        byte size = TPacket.GetBufToByte(ref buf);
        for (int x = 0; x < size; x++)
        {
            //活動table
            sActData actData = new sActData(false);
            ushort idx = 0;
            //==== actData datail
            idx = TPacket.GetBufToWord(ref buf);                      //編號
            // Starts from the current row for this index, so fields the packet does not carry keep
            // their stored values until LoadServerActData writes the row back.
            actData = Singleton<GData>.Inst.GetActData(idx);
            actData.ActID = TPacket.GetBufToWord(ref buf);            //活動ID
            actData.ActName = TPacket.GetBufToDWord(ref buf);         //使用Language ID
            actData.PrizeID = TPacket.GetBufToWord(ref buf);          //實際獎勵內容ID
            // The number of dwords read equals the client's ValueAy.Length, so client and server
            // must agree on that size.
            for (int j = 0; j < actData.ValueAy.Length; j++)
            {
                actData.ValueAy[j] = TPacket.GetBufToDWord(ref buf);  //條件值
            }
            Singleton<GData>.Inst.LoadServerActData(actData);
            //============活動獎勵獎勵table
            sActPrize actPrize = new sActPrize(false);
            //==== actData獎勵資料 detail
            ushort id = TPacket.GetBufToWord(ref buf);
            // The prize ID is read from the packet separately rather than taken from
            // actData.PrizeID.
            actPrize = Singleton<GData>.Inst.GetActPrize(id);          //實際獎勵內容ID
            byte actPrizeSize = TPacket.GetBufToByte(ref buf);         //內容物數量
            // Every slot is zeroed first, so slots missing from the packet end up as 0. For
            // example, with five slots and only slots 0 and 3 sent, slots 1, 2 and 4 become 0.
            for (int j = 0; j < actPrize.InfoAy.Length; j++)
            {
                actPrize.InfoAy[j].Value = 0;
            }
            for (int j = 0; j < actPrizeSize; j++)
            {
                byte prizeIdx = TPacket.GetBufToByte(ref buf);         //編號
                uint value = TPacket.GetBufToDWord(ref buf);           //條件值(roller柱狀顯示用)
                // prizeIdx indexes InfoAy directly, so it must be below InfoAy.Length, or an
                // IndexOutOfRangeException is thrown.
                actPrize.InfoAy[prizeIdx].Value = value;
            }
            Singleton<GData>.Inst.LoadServerActPrize(actPrize);

            //========================獎勵table
            byte prizeSize = TPacket.GetBufToByte(ref buf);            //數量
            for (int j = 0; j < prizeSize; j++)
            {
                sPrizeType prize = new sPrizeType(false);
                //==== actData.獎勵table detail
                prize.ID = TPacket.GetBufToWord(ref buf);              //實際獎勵內容ID            
                byte rewardSize = TPacket.GetBufToByte(ref buf);       //獎勵數量
                for (int k = 0; k < rewardSize; k++)
                {
                    byte rwIdx = TPacket.GetBufToByte(ref buf);        //編號
                    prize.Reward[rwIdx].ItemID = TPacket.GetBufToWord(ref buf);      //物品編號
                    prize.Reward[rwIdx].Num = TPacket.GetBufToDWord(ref buf);        //物品個數
                    // The prize is stored again after each reward slot is filled, so the last
                    // store holds all the slots.
                    Singleton<GData>.Inst.LoadServerPrize(prize);
                }
            }
            // Both strings are always read to keep the read position correct, though only indices
            // 109 to 111 use them.
            string title = TPacket.GetBufToStr(ref buf);
            string info = TPacket.GetBufToStr(ref buf);
            switch (idx)
            {
                case 109:
                case 110:
                case 111:
                    // The first actPrizeSize slots all get the same Explan, 360003 plus
                    // ValueAy[0]. With ValueAy[0] = 2, each of them gets 360005. These are
                    // positional slots, not the slot numbers that came from the packet.
                    for (int y = 0; y < actPrizeSize; ++y)
                    {
                        uint valueA = actData.ValueAy[0];
                        actPrize.InfoAy[y].Explan = 360003 + valueA;
                    }
                    // The prize is stored a second time so the Explan values set just above are
                    // kept.
                    Singleton<GData>.Inst.LoadServerActPrize(actPrize);
                    // GetPRZActiveInfo later finds this entry by ActID.
                    PRZActiveInfo prizInfo = new PRZActiveInfo(false);
                    prizInfo.ActIdx = idx;
                    prizInfo.ActID = actData.ActID;
                    prizInfo.Tilte = title;
                    prizInfo.Msg = info;
                    mPRZActiveInfoList.Add(prizInfo);
                    break;
            }
        }
    }


    /// <summary>
    /// 抽獎回傳
    /// </summary>
    public void Protocol_RecPRZ(ref ByteArray buf)
    {
        // A kind of 0 reports failure and anything else reports success. The stored callback is
        // not cleared, so it also receives later 15-51 replies until it is replaced.
        byte kind = TPacket.GetBufToByte(ref buf);
        uint itemId = TPacket.GetBufToDWord(ref buf);
        if (mActivePRZCallback != null)
            mActivePRZCallback(kind == 0 ? false : true, itemId);
    }
    #endregion

    #region 功能上活动UI中的相关方法
    /// <summary>
    /// Coroutine that must be started by the caller. It requests the player's own leaderboard
    /// entry, waits until LeaderboardSys reports IsReFreshSelf, then passes the activity's PrizeID
    /// and the player's rank to StepPrizeSys. If the flag never turns true, it never finishes.
    /// </summary>
    public IEnumerator ShowPrize(ushort actID)
    {
        var data = Singleton<GData>.Inst.GetFirstMatchedActData(actID);
        Singleton<LeaderboardSys>.Inst.SendGetSelfData(2, actID);
        yield return CoroutineUtil.WaitBool(() => Singleton<LeaderboardSys>.Inst.IsReFreshSelf);
        Singleton<StepPrizeSys>.Inst.SetActPrize(data.PrizeID, Singleton<LeaderboardSys>.Inst.SelfPlayer.Rank);
    }

    /// <summary>
    /// 是否要狀態欄出現倒數活動結束時間
    /// </summary>
    /// <returns></returns>
    public bool IsShowActiveType()
    {
        // Only scenes with LimitID 12 or 23 show the countdown.
        switch (MonoSingleton<SceneSys>.Inst.LimitID)
        {
            case 12:
            case 23:
                return true;
        }
        return false;
    }

    /// <summary>
    /// Uses the same LimitID set as IsShowActiveType, 12 and 23.
    /// </summary>
    public bool IsUpdateActiveTime()
    {
        switch (MonoSingleton<SceneSys>.Inst.LimitID)
        {
            case 12:
            case 23:
                return true;
        }
        return false;
    }

    /// <summary>
    /// 是否要狀態欄出現活動排行榜功能
    /// </summary>
    /// <returns></returns>
    public bool IsShowActiveLeaderboard()
    {
        // The leaderboard button is shown for LimitID 7, 12, 21, 22 and 23.
        switch (MonoSingleton<SceneSys>.Inst.LimitID)
        {
            case 21:
            case 22:
            case 23:
            case 7:
            case 12:
                return true;
        }
        return false;
    }

    /// <summary>
    /// 藥丸類別：主要針對複雜難度與其他活動的獨特需求所綁的按鈕
    /// </summary>
    /// <returns></returns>
    public bool IsShowUseActiveItem()
    {
        // Only LimitID 23 has an item button, and the item methods below all key on that same
        // value.
        switch (MonoSingleton<SceneSys>.Inst.LimitID)
        {
            case 23:
                return true;
        }
        return false;
    }

    /// <summary>
    /// 藥丸類別使用的倒數時間
    /// </summary>
    /// <returns></returns>
    public int GetUseActiveItemTime()
    {
        switch (MonoSingleton<SceneSys>.Inst.LimitID)
        {
            case 23:
                // The stored value is a Delphi date and time. A value of 0 means none is set, and
                // a time already past also yields 0.
                double delphi = Singleton<RoleCountSys>.Inst.GetRoleTimeCount((uint)ROLE_COUNT.BOSS_ADD_HP);
                if (delphi == 0)
                    return 0;
                if (GFunction.DelphiTimeToDateTime(delphi) < Singleton<GData>.Inst.ServerDateTime)
                    return 0;
                mTimeSpan = GFunction.DelphiTimeToDateTime(delphi) - Singleton<GData>.Inst.ServerDateTime;
                // Returns the whole remaining time in seconds. A remaining time of 2 min 5 s
                // returns 125.
                return (int)mTimeSpan.TotalSeconds;
        }
        return 0;
    }

    public string ShowActiveMessage()
    {
        // LimitID 7, 21 and 22 show the camp value. LimitID 12 and 23 use different templates with
        // the same kill, value and rank arguments, and any other LimitID returns an empty string.
        switch (MonoSingleton<SceneSys>.Inst.LimitID)
        {
            case 21:
            case 22:
            case 7:
                return GText.Get(220169, Singleton<GPlayerData>.Inst.CampValue.ToString());
            case 12:
                return string.Format(GText.Get(210492), Singleton<GPlayerData>.Inst.KillNum, Singleton<GPlayerData>.Inst.GuildWarValue, Singleton<GPlayerData>.Inst.GuildWarRank);
            case 23:
                return string.Format(GText.Get(100517), Singleton<GPlayerData>.Inst.KillNum, Singleton<GPlayerData>.Inst.GuildWarValue, Singleton<GPlayerData>.Inst.GuildWarRank);
        }
        return string.Empty;
    }

    public string GetUseActiveItemName()
    {
        switch (MonoSingleton<SceneSys>.Inst.LimitID)
        {
            case 23:
                return GText.Get(100533);
        }
        return string.Empty;
    }

    public Sprite GetUseActiveItemSprite()
    {
        switch (MonoSingleton<SceneSys>.Inst.LimitID)
        {
            case 23:
                // Sprite 231 from the common image atlas.
                return MonoSingleton<UGUIManager>.Inst.GetSprite((byte)COMMON_ATLAS_SPRITE.IMG, (ushort)231);
        }
        return null;
    }

    public void ClickActiveHelp()
    {
        // LimitID 20 has help text here, even though the other queries above do not list it.
        switch (MonoSingleton<SceneSys>.Inst.LimitID)
        {
            case 21:
            case 22:
            case 7:
                MonoSingleton<UGUIManager>.Inst.NextPage((byte)EUI.CommonMessageUI, (int)CommonMessageType.General, 220139);
                break;
            case 12:
                MonoSingleton<UGUIManager>.Inst.NextPage((byte)EUI.CommonMessageUI, (int)CommonMessageType.General, 210493);
                break;
            case 20:
                MonoSingleton<UGUIManager>.Inst.NextPage((byte)EUI.CommonMessageUI, (int)CommonMessageType.General, 161533);
                break;
            case 23:
                {
                    Singleton<AttackCitySys>.Inst.GetWarriorName(0);//做個預防,先取一值防到時候沒有戰士資訊
                    // The Param message type fills text 100486 with the six warrior names at
                    // indices 0 to 5.
                    MonoSingleton<UGUIManager>.Inst.NextPage((byte)EUI.CommonMessageUI, (int)CommonMessageType.Param,
                        100486, 
                        Singleton<AttackCitySys>.Inst.GetWarriorName(0),
                        Singleton<AttackCitySys>.Inst.GetWarriorName(1),
                        Singleton<AttackCitySys>.Inst.GetWarriorName(2),
                        Singleton<AttackCitySys>.Inst.GetWarriorName(3),
                        Singleton<AttackCitySys>.Inst.GetWarriorName(4),
                        Singleton<AttackCitySys>.Inst.GetWarriorName(5));//Param參數法
                } break;
        }
    }

    public void ClickActiveExit()
    {
        // LimitID 7, 12, 21, 22 and 23 all leave through the attack-camp portal, and 20 leaves to
        // the guild home. Any other LimitID does nothing.
        switch (MonoSingleton<SceneSys>.Inst.LimitID)
        {
            case 21:
            case 22:
            case 7:
                Singleton<GPlayerData>.Inst.ExitSceneByPortal((ushort)EJumpPortalKind.JUMP_ATTACK_CAMP);
                break;
            case 12:
                Singleton<GPlayerData>.Inst.ExitSceneByPortal((ushort)EJumpPortalKind.JUMP_ATTACK_CAMP);
                break;
            case 20:
                Singleton<GPlayerData>.Inst.ExitSceneByPortal((ushort)EJumpPortalKind.JUMP_BACK_GUILD_HOME);//跳回去軍團大廳
                break;
            case 23:
                Singleton<GPlayerData>.Inst.ExitSceneByPortal((ushort)EJumpPortalKind.JUMP_ATTACK_CAMP);//離開活動吧!先回去見面大廳再說
                break;
        }
    }

    public void ClickActiveLeaderboard()
    {
        switch (MonoSingleton<SceneSys>.Inst.LimitID)
        {
            case 21:
            case 22:
            case 7:
                // Camp 0 sees boards 15 and 16, camp 1 only board 15, and camp 2 only board 16.
                // Any other camp opens nothing.
                switch (Singleton<GPlayerData>.Inst.Camp)
                {
                    case 0:
                        Singleton<LeaderboardSys>.Inst.OpenLeaderBoardUI(LeaderboardSys.EBoardKind.Assign, new int[] { 15, 16 });
                        break;
                    case 1:
                        Singleton<LeaderboardSys>.Inst.OpenLeaderBoardUI(LeaderboardSys.EBoardKind.Assign, new int[] { 15 });
                        break;
                    case 2:
                        Singleton<LeaderboardSys>.Inst.OpenLeaderBoardUI(LeaderboardSys.EBoardKind.Assign, new int[] { 16 });
                        break;
                }
                break;
            case 12:
                Singleton<LeaderboardSys>.Inst.OpenLeaderBoardUI(LeaderboardSys.EBoardKind.Assign, new int[] { 18, 19 });
                break;
            case 23:
                // LimitID 23 opens the single board whose ID comes from AttackCitySys.
                Singleton<LeaderboardSys>.Inst.OpenLeaderBoardUI(LeaderboardSys.EBoardKind.Assign, new int[] { Singleton<AttackCitySys>.Inst.GetAttackCityLeaderboardID() });
                break;
        }
    }

    public void ClickUseActiveItem()
    {
        switch (MonoSingleton<SceneSys>.Inst.LimitID)
        {
            case 23:
                Singleton<AttackCitySys>.Inst.ClickAddBossHp();
                break;
        }
    }

    public void ResetActiveMainUI()
    {
        // The as-cast yields null when the UI is absent or of another type, and in that case
        // nothing is updated.
        var ui = MonoSingleton<UGUIManager>.Inst.GetUIComponent((byte)EUI.MissionNavigationUI) as UI051_MissionNavigation;
        if (ui != null)
            ui.UpdateActiveText();
    }

    public TimeSpan GetActiveExcessTime()
    {
        // LimitID 12 maps to activity 38 and 23 maps to AttackCitySys.AttackCityNo. Anything else
        // keeps ID 0.
        ushort actId = 0;

        switch (MonoSingleton<SceneSys>.Inst.LimitID)
        {
            case 12:
                actId = 38;
                break;
            case 23:
                actId = Singleton<AttackCitySys>.Inst.AttackCityNo;
                break;
        }

        // A cache miss triggers an update with no callback and returns a zero TimeSpan.
        // Send_UpdateActive also inserts a placeholder, so later calls find that package before
        // the reply arrives.
        if (mActiveAy.TryGetValue(actId, out mTempActive))
            return mTempActive.GetExcessTime();
        else
            Send_UpdateActive(actId);
        return new TimeSpan();
    }

    #endregion

    #region 軍團戰活動相關功能
    public void ClearGuildInfo()
    {
        mGuildWarInfoList.Clear();
    }

    public void SortGuildRank()
    {
        // Sorts with compare only when there are two or more entries, and then refreshes the main
        // UI's display if the scene is an activity scene.
        if (mGuildWarInfoList.Count > 1)
        {
            mGuildWarInfoList.Sort(compare);
        }
        if (MonoSingleton<SceneSys>.Inst.isActivityScene)
        {
            var mainUI = MonoSingleton<UGUIManager>.Inst.GetUIComponent((byte)EUI.MainUI) as UI002_Main;
            if (mainUI != null)
                mainUI.SetAchieveDate(true);
        }
    }

    public void AddGuildInfo(GuildWarActiveInfo info)
    {
        // Upsert by ID. An existing entry object is kept and its Name and Num are overwritten.
        // Order is not restored here, because SortGuildRank does that.
        int index = mGuildWarInfoList.FindIndex((x) => { return x.ID == info.ID; });
        if (index == -1)
            mGuildWarInfoList.Add(info);
        else
        {
            mGuildWarInfoList[index].Name = info.Name;
            mGuildWarInfoList[index].Num = info.Num;
        }
    }

    public void ResetGuildInfo(ushort id, uint num)
    {
        // An unknown ID changes nothing, but the list is still re-sorted and the UI refreshed.
        int index = mGuildWarInfoList.FindIndex((x) => { return x.ID == id; });
        if (index >= 0)
            mGuildWarInfoList[index].Num = num;

        SortGuildRank();
    }

    public string GetGuildWarRank(int rank)
    {
        // rank is 1-based over the sorted list, so rank 1 is the highest Num. Ranks out of range
        // and entries with Num 0 yield an empty string.
        if (rank <= 0 || rank > mGuildWarInfoList.Count)
            return string.Empty;

        GuildWarActiveInfo info = mGuildWarInfoList[rank - 1];
        if (info.Num == 0)
            return string.Empty;
        return string.Format(GText.Get(210551), rank, info.Name, info.Num);
    }
    #endregion

    #region 華麗分隔線

    #region Prize普瑞抽獎活動訊息
    /// <summary>
    /// 相對應活動的普瑞抽獎訊息
    /// </summary>
    /// <param name="ActID"></param>
    /// <returns></returns>
    public PRZActiveInfo GetPRZActiveInfo(ushort ActID)
    {
        // Returns the first entry with a matching ActID, or a new PRZActiveInfo(false) when none
        // matches.
        for (int i = 0; i < mPRZActiveInfoList.Count; ++i)
        {
            if (mPRZActiveInfoList[i].ActID == ActID)
                return mPRZActiveInfoList[i];
        }

        return new PRZActiveInfo(false);
    }
    #endregion

    #region 死亡之都專用
    public void OnStateChange(ESceneStatus state)
    {
        if (state == ESceneStatus.FinishLoadingScene)
        {
            // Only after a scene finishes loading, and only for scene 1998 or 1999, a type 12
            // message is shown. Its text is 210560 or 210561 respectively, and 11001 is passed as
            // the extra value.
            if (MonoSingleton<SceneSys>.Inst.SceneID == 1998 || MonoSingleton<SceneSys>.Inst.SceneID == 1999)
            {
                var text = MonoSingleton<SceneSys>.Inst.SceneID == 1998 ? GText.Get(210560) : GText.Get(210561);
                Singleton<GMessage>.Inst.ShowMessage((EMessageType)12, text, (ushort)11001);
            }
        }
    }
    #endregion
    #endregion
}
