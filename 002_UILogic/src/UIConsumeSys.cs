/*
 * Caches, for each EUISell screen, the money kind, the next price and two extra values, all taken
 * from server replies. Send_UIQuery queues a callback entry and requests only the ids that are
 * missing from the cache, unless told to resend all of them. Protocol_RecUIQuery answers queued
 * entries oldest first. Send_UIConsume checks funds, stores one pending SendInfo and sends it
 * through the GameObject/int overload; that overload also serves as the retry handed to
 * NotEnoughHint. Protocol_RecUIConsumer reports the result code, refreshes the price and fires the
 * single stored consume callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UI消費系統
/// </summary>
public partial class UIConsumeSys : Singleton<UIConsumeSys>
{
    /// <summary>
    /// UI消費資料
    /// </summary>
    public class UIConsumerData
    {
        /// <summary>
        /// 消費介面
        /// </summary>
        public EUISell consumerId;
        /// <summary>
        /// 金錢類型
        /// </summary>
        public ushort usekind;
        /// <summary>
        /// 下次金額
        /// </summary>
        public uint nextPrice;
        /// <summary>
        /// 共通對應
        /// </summary>
        public uint Shared;
        /// <summary>
        /// 共同對應
        /// </summary>
        public ushort Universal;

        /// <summary>
        /// 設置價格
        /// </summary>
        public void SetPrice(ushort kind, uint price, ushort universal)
        {
            // The two SetPrice overloads differ only in the third parameter's type. A ushort
            // updates Universal, while a uint updates Shared. The protocol handlers pass a ushort
            // universal, so they land here.
            usekind = kind;
            nextPrice = price;
            Universal = universal;
        }

        public void SetPrice(ushort kind, uint price, uint shared)
        {
            usekind = kind;
            nextPrice = price;
            Shared = shared;
        }
    }

    /// <summary>
    /// 發送訊息緩存
    /// </summary>
    public class SendInfo
    {
        public EUISell ConsumerId;
        public ushort Universal;
        public ByteArray Buf;
        public UIConsumerCallback Callback;

        public SendInfo(EUISell consumerId, ByteArray buf, UIConsumerCallback callback, ushort universal)
        {
            this.ConsumerId = consumerId;
            this.Universal = universal;
            this.Buf = buf;
            this.Callback = callback;
        }
    }

    /// <summary>
    /// success is true only when the server result code is 1; id is EUISell.None on failures.
    /// </summary>
    public delegate void UIConsumerCallback(bool success, EUISell id);

    public delegate void UIQueryCallback(bool success, EUISell[] id);

    /// <summary>
    /// 消費結果回呼
    /// </summary>
    private UIConsumerCallback uiConsumerCallback;
    /// <summary>
    /// 查詢次數緩存
    /// </summary>
    private List<CSAskCallBack<EUISell, UIQueryCallback>> uiQueryCallBack = new List<CSAskCallBack<EUISell, UIQueryCallback>>();
    /// <summary>
    /// 消費介面資料
    /// </summary>
    private Dictionary<EUISell, UIConsumerData> uiConsumer = new Dictionary<EUISell, UIConsumerData>();
    /// <summary>
    /// 金錢類型
    /// </summary>
    /// <returns></returns>
    public ushort GetUIConsumerUsekind(EUISell uiConsumerId)
    {
        // An id that is not cached yields 0, which callers cannot tell apart from a cached 0. The
        // other getters below behave the same way.
        return uiConsumer.ContainsKey(uiConsumerId) ? uiConsumer[uiConsumerId].usekind : (ushort)0;
    }
    /// <summary>
    /// 下次金额
    /// </summary>
    /// <returns></returns>
    public uint GetUIConsumerNextPrice(EUISell uiConsumerId)
    {
        return uiConsumer.ContainsKey(uiConsumerId) ? uiConsumer[uiConsumerId].nextPrice : 0;
    }
    /// <summary>
    /// 共通對應
    /// </summary>
    /// <param name="uiConsumerId"></param>
    /// <returns></returns>
    public uint GetUIConsumerShaed(EUISell uiConsumerId)
    {
        return uiConsumer.ContainsKey(uiConsumerId) ? uiConsumer[uiConsumerId].Shared : 0;
    }
    /// <summary>
    /// 共通對應
    /// </summary>
    /// <param name="uiConsumerId"></param>
    /// <returns></returns>
    public ushort GetUIConsumerUniversal(EUISell uiConsumerId)
    {
        return uiConsumer.ContainsKey(uiConsumerId) ? uiConsumer[uiConsumerId].Universal : (ushort)0;
    }

    /// <summary>
    /// 全部清空
    /// </summary>
    public void Clear()
    {
        // Queued query entries are dropped without their callbacks being invoked.
        uiQueryCallBack.Clear();
        uiConsumer.Clear();
        uiConsumerCallback = null;
    }

    /// <summary>
    /// 接收查詢結果
    /// </summary>
    public void RecUIQuery(CSAskCallBack<EUISell, UIQueryCallback> callbackInfo)
    {
        // GetList holds every requested id, cached or sent, in request order. The callback
        // therefore receives all of them, and success is always true on this path.
        EUISell[] ids = new EUISell[callbackInfo.GetList.Count];
        for (int i = 0; i < callbackInfo.GetList.Count; i++)
            ids[i] = callbackInfo.GetList[i];

        if (callbackInfo.CallBack != null)
            callbackInfo.CallBack(true, ids);

        // The entry is cleared only after its callback has run.
        callbackInfo.Clear();
    }

    /// <summary>
    /// 設置次數
    /// </summary>
    public void SetUIConsumerTimes(EUISell consumerId, ushort kind, uint nextPrice, uint shared, ushort universal)
    {
        // UIConsumerData is a class, so the field writes change the stored object directly. The
        // reassignment stores the same reference under consumerId, which equals the key.
        if (uiConsumer.ContainsKey(consumerId))
        {
            UIConsumerData consumerData = uiConsumer[consumerId];
            consumerData.usekind = kind;
            consumerData.nextPrice = nextPrice;
            consumerData.Shared = shared;
            consumerData.Universal = universal;
            uiConsumer[consumerData.consumerId] = consumerData;
            return;
        }
        // First time this id is seen, so a new entry is created and added.
        UIConsumerData uiConsumerData = new UIConsumerData();
        uiConsumerData.consumerId = consumerId;
        uiConsumerData.usekind = kind;
        uiConsumerData.nextPrice = nextPrice;
        uiConsumerData.Shared = shared;
        uiConsumerData.Universal = universal;
        uiConsumer.Add(uiConsumerData.consumerId, uiConsumerData);
    }

    #region ConsumeCheck

    /// <summary>
    /// 查詢次數
    /// </summary>
    public void Send_UIQuery(EUISell consumerId, UIQueryCallback callback = null, bool allwassend = false, ushort universal = (ushort)0)
    {
        // Wraps the single id and its universal value into one-element arrays for the batch
        // overload.
        Send_UIQuery(new EUISell[] { consumerId }, callback, allwassend, new ushort[] { universal });
    }

    /// <summary>
    /// Holds the id currently examined by the loop in Send_UIQuery.
    /// </summary>
    private EUISell mCheckSell;

    /// <summary>
    /// 查詢次數
    /// </summary>
    public void Send_UIQuery(EUISell[] consumerIds, UIQueryCallback callback = null, bool allwassend = false, params ushort[] universal)
    {
        // One callback entry covers the whole batch, whether or not a packet is sent.
        var data = new CSAskCallBack<EUISell, UIQueryCallback>();
        data.CallBack = callback;

        List<ushort> sendUniversal = new List<ushort>();
        for (int k = 0; k < consumerIds.Length; k++)
        {
            mCheckSell = consumerIds[k];
            data.GetList.Add(mCheckSell);
            //需要發訊
            if (allwassend || !uiConsumer.ContainsKey(mCheckSell))
            {
                data.SendList.Add(mCheckSell);
                // Example: consumerIds {A, B, C}, universal {7}, A already cached, allwassend
                // false. SendList becomes {B, C}, and both get 0, because index 1 and index 2 are
                // past the universal array.
                sendUniversal.Add(k < universal.Length ? universal[k] : (ushort)0);
            }
        }

        //不需要發訊
        if (data.SendList.Count == 0)
        {
            // Every id is already cached, so the callback fires synchronously and nothing is
            // queued.
            RecUIQuery(data);
            return;
        }

        // The entry is queued before sending. Replies are matched by order, because
        // Protocol_RecUIQuery always serves index 0.
        uiQueryCallBack.Add(data);
        // Packet layout: a one-byte count, then for each id a byte id followed by a word
        // universal.
        TPacket.PushByte((byte)data.SendList.Count);
        for (int i = 0; i < data.SendList.Count; i++)
        {
            TPacket.PushByte((byte)data.SendList[i]);
            // universal values were taken by the position in consumerIds and kept with each sent id;
            // a missing value is sent as 0.
            TPacket.PushWord(sendUniversal[i]);
        }
        GSocket.SendMsg(3, 30);
    }

    /// <summary>
    /// 消費發送緩存
    /// </summary>
    private SendInfo mSendInfo = null;
    /// <summary>
    /// Convenience overload that sends no extra payload, using an empty ByteArray.
    /// </summary>
    public void Send_UIConsume(EUISell consumerId, UIConsumerCallback callback = null, ushort universal = (ushort)0)
    {
        Send_UIConsume(consumerId, new ByteArray(), callback, universal);
    }

    public void Send_UIConsume(EUISell consumerId, ByteArray buf, UIConsumerCallback callback = null, ushort universal = (ushort)0)
    {
        // An id that was never queried logs an error and returns without invoking the callback.
        UIConsumerData uiConsumerData;
        if (!uiConsumer.TryGetValue(consumerId, out uiConsumerData))
        {
            D.error("Send_UIConsume Get Data Error : " + consumerId);
            return;
        }
        // GoldMoney_1 is refused only when both FakeAndGoldMoney and GoldMoney are below the
        // price. Example: price 100, FakeAndGoldMoney 80, GoldMoney 120 passes this check.
        if (uiConsumerData.usekind == (ushort)ItemSys.eItemValueKind.GoldMoney_1
           && (Singleton<GPlayerData>.Inst.FakeAndGoldMoney < uiConsumerData.nextPrice
           && Singleton<GPlayerData>.Inst.GoldMoney < uiConsumerData.nextPrice))
        {
            GFunction.NotEnoughHint(EnumUtil.ToEnum<ItemSys.eItemValueKind>(uiConsumerData.usekind));
            return;
        }
        // GoldMoney_2 must be covered by GoldMoney alone.
        if (uiConsumerData.usekind == (ushort)ItemSys.eItemValueKind.GoldMoney_2
            && Singleton<GPlayerData>.Inst.GoldMoney < uiConsumerData.nextPrice)
        {
            GFunction.NotEnoughHint(EnumUtil.ToEnum<ItemSys.eItemValueKind>(uiConsumerData.usekind));
            return;
        }

        // The pending send is stored before the general check, so the retry delegate passed to
        // NotEnoughHint can find it. Convert.ToByte throws if usekind exceeds 255.
        mSendInfo = new SendInfo(consumerId, buf, callback, universal);
        if (!GFunction.CheckItemValueEnough(Convert.ToByte(uiConsumerData.usekind), uiConsumerData.nextPrice))
        {
            GFunction.NotEnoughHint(EnumUtil.ToEnum<ItemSys.eItemValueKind>(uiConsumerData.usekind), Send_UIConsume);
            return;
        }

        // Funds suffice, so the send happens at once through the same method the hint would call.
        Send_UIConsume(null, 0);
    }

    /// <summary>
    /// 消費狀態
    /// </summary>
    /// <param name="consumerId"></param>
    /// <param name="buf"></param>
    /// <param name="callback"></param>
    /// <param name="closeEvent"></param>
    /// <param name="universal"></param>
    public void Send_UIConsume(EUISell consumerId, ByteArray buf, UIConsumerCallback callback, OnClickEvent3 closeEvent, ushort universal = (ushort)0)
    {
        // Like the overload above, but only the GoldMoney_1 pre-check is made here, and closeEvent
        // is forwarded to the hint.
        UIConsumerData uiConsumerData;
        if (!uiConsumer.TryGetValue(consumerId, out uiConsumerData))
        {
            D.error("Send_UIConsume Get Data Error : " + consumerId);
            return;
        }
        if (uiConsumerData.usekind == (ushort)ItemSys.eItemValueKind.GoldMoney_1
           && (Singleton<GPlayerData>.Inst.FakeAndGoldMoney < uiConsumerData.nextPrice
           && Singleton<GPlayerData>.Inst.GoldMoney < uiConsumerData.nextPrice))
        {
            GFunction.NotEnoughHint(EnumUtil.ToEnum<ItemSys.eItemValueKind>(uiConsumerData.usekind));
            return;
        }

        mSendInfo = new SendInfo(consumerId, buf, callback, universal);
        if (!GFunction.CheckItemValueEnough(Convert.ToByte(uiConsumerData.usekind), uiConsumerData.nextPrice))
        {
            GFunction.NotEnoughHint(EnumUtil.ToEnum<ItemSys.eItemValueKind>(uiConsumerData.usekind), Send_UIConsume, closeEvent);
            return;
        }

        Send_UIConsume(null, 0);
    }

    /// <summary>
    /// Obj and tagIndex are ignored. When nothing is pending, for example after a send has already
    /// happened, the call does nothing.
    /// </summary>
    public void Send_UIConsume(GameObject Obj, int tagIndex)
    {
        if (mSendInfo == null)
            return;

        //關閉TOP
        if (MonoSingleton<UGUIManager>.Inst.IsUIVisible((int)UINameConst.UINameTopUIPanel))
        {
            // Returns to the main UI when the top panel is visible before the purchase is sent.
            MonoSingleton<UGUIManager>.Inst.ReturnToMainUI();
        }

        // The callback moves into the shared field, where Protocol_RecUIConsumer fires it. A
        // second consume sent before the reply replaces it.
        uiConsumerCallback = mSendInfo.Callback;

        // Packet layout: a byte id, a word universal, then the extra buffer only when it is
        // non-empty.
        TPacket.PushByte((byte)mSendInfo.ConsumerId);
        TPacket.PushWord(mSendInfo.Universal);
        if (mSendInfo.Buf.Size > 0)
            TPacket.PushBuf(mSendInfo.Buf);
        GSocket.SendMsg(3, 31, true);
        // Clearing the pending send means a repeated retry or click does not send twice.
        mSendInfo = null;
    }

    #endregion

    #region Respond

    /// <summary>
    /// 接收回覆
    /// </summary>
    /// <param name="buf"></param>
    public void Protocol_RecUIQuery(ref ByteArray buf)
    {
        // allwSucc is set to 1 and never read from buf, so the error branch depends on cnt alone.
        byte allwSucc = 1;

        //取得資料資料是空的
        byte cnt = TPacket.GetBufToByte(ref buf);

        //發生錯誤就送空Callback
        if (allwSucc == 0 || cnt == 0)
        {
            D.warn("Get UIConsume Query Error");
            // On error, the oldest pending query receives (false, null) and is removed.
            if (uiQueryCallBack.Count > 0)
            {
                if (uiQueryCallBack[0].CallBack != null)
                    uiQueryCallBack[0].CallBack(false, null);

                uiQueryCallBack[0].Clear();
                uiQueryCallBack.RemoveAt(0);
            }
            return;
        }

        EUISell eConsumerId = EUISell.None;
        byte bKind = 0;
        uint nPrice = 0u;
        byte bCommert = 0;
        byte bUse = 0;
        byte bPay = 0;
        byte bReward = 0;
        double fFree = 0.0;
        uint shared = 0;
        ushort universal = 0;
        // Every field of each record must be read in this order, even when unused, or the
        // following records misalign. Each record is: byte id, word universal, byte kind, dword
        // price, two groups of three bytes, a byte plus a double, and a dword shared.
        for (int i = 0; i < cnt; i++)
        {
            eConsumerId = (EUISell)TPacket.GetBufToByte(ref buf);
            universal = TPacket.GetBufToWord(ref buf);
            bKind = TPacket.GetBufToByte(ref buf);
            nPrice = TPacket.GetBufToDWord(ref buf);
            //農場相關
            bCommert = TPacket.GetBufToByte(ref buf);
            bUse = TPacket.GetBufToByte(ref buf);
            bPay = TPacket.GetBufToByte(ref buf);
            Singleton<RoleCountSys>.Inst.SetRoleCount(bCommert, bUse, bPay);
            //商店相關
            bCommert = TPacket.GetBufToByte(ref buf);
            bUse = TPacket.GetBufToByte(ref buf);
            bPay = TPacket.GetBufToByte(ref buf);
            Singleton<RoleCountSys>.Inst.SetRoleCount(bCommert, bUse, bPay);
            //角色契約
            bReward = TPacket.GetBufToByte(ref buf);
            fFree = TPacket.GetBufToDouble(ref buf);
            Singleton<RoleCountSys>.Inst.SetRoleTimeCount(bReward, fFree);

            //public
            shared = TPacket.GetBufToDWord(ref buf);

            // Stores or refreshes the cache entry, so later queries for this id can skip the
            // server.
            SetUIConsumerTimes(eConsumerId, bKind, nPrice, shared, universal);
        }

        // With no pending query (for example after Clear), only the cache is updated.
        if (uiQueryCallBack.Count <= 0)
            return;
        // The callback gets the ids of the original request, which may include cached ids absent
        // from this reply.
        RecUIQuery(uiQueryCallBack[0]);
        uiQueryCallBack.RemoveAt(0);
    }

    /// <summary>
    /// 接收消費結果
    /// </summary>
    /// <param name="buf"></param>
    public void Protocol_RecUIConsumer(ref ByteArray buf)
    {
        // Result 1 is success. Every other code shows a message or nothing, and is reported to the
        // callback as a failure.
        byte result = TPacket.GetBufToByte(ref buf);

        EUISell uiSellKind = EUISell.None;

        switch (result)
        {
            case 1:
                // Only the success case reads the id, so failures report EUISell.None to the
                // callback.
                uiSellKind = (EUISell)TPacket.GetBufToByte(ref buf);

                ushort universal = TPacket.GetBufToWord(ref buf);
                byte usekind = TPacket.GetBufToByte(ref buf);
                uint nextPrice = TPacket.GetBufToDWord(ref buf);

                // Only ids already cached are updated. The ushort universal selects the SetPrice
                // overload that sets Universal.
                if (uiConsumer.ContainsKey(uiSellKind))
                    uiConsumer[uiSellKind].SetPrice(usekind, nextPrice, universal);

                D.log(string.Format("介面消費成功 : {0}", uiSellKind));

                //補簽
                if (uiSellKind == EUISell.RetroactiveSignIn)
                {
                    Singleton<DailySignInSys>.Inst.LoadSignInData();
                }
                break;
            case 2:
                Singleton<GMessage>.Inst.ShowMessage(UISystem.eMessage, GText.Get(980069));
                break;
            case 3:
                Singleton<GMessage>.Inst.ShowMessage(UISystem.eMessage, GText.Get(980070));
                break;
            case 4:
                Singleton<GMessage>.Inst.ShowMessage(UISystem.eMessage, GText.Get(320579));
                break;
            case 5:
                Singleton<GMessage>.Inst.ShowMessage(UISystem.eMessage, GText.Get(320578));
                break;
            case 6:
                Singleton<GMessage>.Inst.ShowMessage(UISystem.eMessage, GText.Get(320577));
                break;
            case 7:
                // Code 7 carries one extra byte. Kinds other than 1 and 2 show no message.
                byte kind = TPacket.GetBufToByte(ref buf);
                if (kind == 1)
                    Singleton<GMessage>.Inst.ShowMessage(UISystem.eMessage, GText.Get(21149));
                else if (kind == 2)
                    Singleton<GMessage>.Inst.ShowMessage(UISystem.eMessage, GText.Get(28104));
                break;
            case 8:
                Singleton<GMessage>.Inst.ShowMessage(UISystem.eMessage, GText.Get(980071));
                break;
            case 9: //選單中稍後給予
                break;
            case 11:
                Singleton<GMessage>.Inst.ShowMessage(UISystem.eMessage, GText.Get(980072));
                break;
            case 14:
                Singleton<GMessage>.Inst.ShowMessage(UISystem.eMessage, GText.Get(28081));
                break;
            case 15:
                Singleton<GMessage>.Inst.ShowMessage(UISystem.eMessage, GText.Get(28079)); //您尚未購買VIP服務
                break;
            case 16:
                Singleton<GMessage>.Inst.ShowMessage(UISystem.eMessage, GText.Get(28080)); //目前VIP等級不足
                break;
            case 17:
                Singleton<GMessage>.Inst.ShowMessage(UISystem.eMessage, GText.Get(21747));
                break;
            case 18:
                Singleton<GMessage>.Inst.ShowMessage(UISystem.eMessage, GText.Get(21748));
                break;
            case 20:
                Singleton<GMessage>.Inst.ShowMessage(UISystem.eMessage, GText.Get(100535));
                break;
            case 21:
                Singleton<GMessage>.Inst.ShowMessage(UISystem.eMessage, GText.Get(100534));
                break;
            case 22: //無法重置遠征
                D.log("無法重置遠征");
                break;
            case 23:
                Singleton<GMessage>.Inst.ShowMessage(UISystem.eMessage, GText.Get(210628));
                break;
            case 24: //24:訊息文字“神秘商店已經登錄了全部剩餘的商品”
                Singleton<GMessage>.Inst.ShowMessage(UISystem.eMessage, GText.Get(370976));
                break;
            default:
                // Unlisted codes show a generic text formatted with the numeric result.
                Singleton<GMessage>.Inst.ShowMessage(UISystem.eMessage, string.Format(GText.Get(980073), result));
                break;
        }

        // The callback fires for every result code and is then cleared, so each stored callback
        // runs at most once.
        if (uiConsumerCallback != null)
            uiConsumerCallback(result == 1, uiSellKind);
        uiConsumerCallback = null;
    }

    /// <summary>
    /// 更新價錢
    /// </summary>
    /// <param name="buf"></param>
    public void Protocol_RecUpdateMoney(ref ByteArray buf)
    {
        // Same layout as the success part of a consume reply: byte id, word universal, byte kind,
        // dword price.
        EUISell uiSellKind = (EUISell)TPacket.GetBufToByte(ref buf);

        ushort universal = TPacket.GetBufToWord(ref buf);
        byte usekind = TPacket.GetBufToByte(ref buf);
        uint nextPrice = TPacket.GetBufToDWord(ref buf);

        if (uiConsumer.ContainsKey(uiSellKind))
            uiConsumer[uiSellKind].SetPrice(usekind, nextPrice, universal);
    }

    #endregion
}
