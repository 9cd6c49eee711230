/*
 * Holds one pending time or attempt purchase for either a campaign level or a dungeon and
 * battlefield entry, and drives its prompts and requests. SetLevelID and SetBuyInfo fill the
 * shared Info record. BuyProcess picks a prompt. When purchases remain, a confirm box runs
 * BuyTime, which checks currency and then SendTimeSocket routes to the campaign or dungeon request
 * for the stored kind. When none remain, a VIP upgrade offer or an error message is shown instead.
 * Each socket method pushes the stored ID into the packet before sending, and Close wipes Info so
 * both setters must be called again.
 */
using Framework;
using Proto;
using UnityEngine;
/// <summary>
/// 購買時間系統
/// </summary>
public partial class BuyTimeSys : Singleton<BuyTimeSys>
{
    public enum BuyTimeKind : byte
    {
        Level = 0,              //關卡
        DungeonAndWarrior = 1,  //副本 與 戰場
    }

    public struct sBuyTimeInfo
    {
        public BuyTimeKind Kind;
        public uint ID;
        public byte mMoneyKind;
        public uint mMoney;
        public byte mBuyTime;
        public byte mMAX_BuyTime;
        public sBuyTimeInfo(bool bol)
        {
            Kind = BuyTimeKind.Level;
            ID = 0;
            mMoneyKind = 0;
            mMoney = 0;
            mBuyTime = 0;
            mMAX_BuyTime = 0;
        }

        public void Clean()
        {
            Kind = BuyTimeKind.Level;
            ID = 0;
            mMoneyKind = 0;
            mMoney = 0;
            mBuyTime = 0;
            mMAX_BuyTime = 0;
        }
    }
    /// <summary>
    /// Single shared record, so only one purchase flow can be pending at a time; a new SetLevelID
    /// or SetBuyInfo overwrites it.
    /// </summary>
    private sBuyTimeInfo Info;

    /// <summary>
    /// 設置關卡ID
    /// </summary>
    public void SetLevelID(byte Kind, uint ID)
    {
        // The byte is cast unchecked; 0 leads SendTimeSocket to campaign requests and 1 to dungeon
        // requests.
        Info.Kind = (BuyTimeKind)Kind;
        Info.ID = ID;
    }
    /// <summary>
    /// 設置 花費類型,花費,可購買次數,最大購買次數
    /// </summary>
    public void SetBuyInfo(byte Kind, uint Money, byte BuyTime, byte  Max)
    {
        Info.mMoneyKind = Kind;
        Info.mMoney = Money;    //需花費多少
        Info.mBuyTime = BuyTime; //可購買次數
        Info.mMAX_BuyTime = Max; //最大購買次數
    }

    /// <summary>
    /// 檢查是否為最高次數
    /// </summary>
    public bool CheckMaxBuyTime()
    {
        // Equality only, so a count above the maximum would not report as maxed here, unlike
        // BuyProcess which uses less-than.
        return Info.mBuyTime == Info.mMAX_BuyTime;
    }
    /// <summary>
    /// 提示訊息
    /// </summary>
    public void BuyProcess()
    {
        // With mBuyTime 2 and max 3 the confirm box appears; with 3 and 3 the VIP path is taken.
        if (Info.mBuyTime < Info.mMAX_BuyTime)
        {
            Singleton<BuyTimeSys>.Inst.BuyTimeMsg();
        }
        else
        {
            // Players below VIP level 12 get an upgrade offer; at 12 or above the purchase is
            // refused with an error text.
            if (Singleton<GPlayerData>.Inst.VipLv < 12)
                Singleton<BuyTimeSys>.Inst.UpVipLvMsg();
            else
            {
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Error, GText.Get(21042));
            }
        }
    }

    public void BuyTimeMsg()
    {
        // The formatted body shows mMoney; Close and BuyTime are passed as the box's two button
        // callbacks.
        Singleton<GMessage>.Inst.ShowMessageBox(GText.Get(28127), string.Format(GText.Get(28128), Info.mMoney),
            null, 0, Close, 0, GText.Get(20002), BuyTime, 0, GText.Get(28129), TextAnchor.MiddleCenter);
    }

    public void UpVipLvMsg()
    {
        // The upgrade box is offered only while the player's VIP level is under the playable
        // maximum; otherwise an error message replaces it.
        if (Singleton<GPlayerData>.Inst.VipLv < Singleton<VipSys>.Inst.Max_PlayVip)
        {
            Singleton<GMessage>.Inst.ShowMessageBox(GText.Get(28125), GText.Get(28126),
                null, 0, Close, 0, GText.Get(20002), OpenVip, 0, GText.Get(20004), TextAnchor.MiddleCenter);
        }
        else
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Error, GText.Get(20662));
        }
    }
    public void OpenVip(UnityEngine.GameObject obj, int t)
    {
        Singleton<PurchaseSys>.Inst.OpenPurchase(PurchaseSys.eOpenKind.NextPage);
    }
    /// <summary>
    /// 購買時間
    /// </summary>
    public void BuyTime(UnityEngine.GameObject obj, int t)
    {
        // Only money kind 1 with FakeMoney at least mMoney sends at once; any other kind, or too
        // little, goes through NotEnoughHint, whose callback sends the request.
        if (Info.mMoneyKind == 1 && Singleton<GPlayerData>.Inst.FakeMoney >= Info.mMoney)
            SendTimeSocket();
        else
        {
            GFunction.NotEnoughHint(EnumUtil.ToEnum< ItemSys.eItemValueKind >(Info.mMoneyKind),
                delegate (UnityEngine.GameObject a, int b) {
                    SendTimeSocket();
                },
                null);
        }
    }
    /// <summary>
    /// 發送封包
    /// </summary>
    public void SendTimeSocket()
    {
        // A kind value outside the two enum members matches no case, so nothing is sent.
        switch (Info.Kind)
        {
            case BuyTimeKind.Level:
                {
                    BuyLevelTimeSocket();
                    break;
                }
            case BuyTimeKind.DungeonAndWarrior:
                {
                    DungeonBuytimeSocket();
                    break;
                }
        }
    }
    /// <summary>
    /// 關閉
    /// </summary>
    public void Close(UnityEngine.GameObject obj, int t)
    {
        // Resets kind to Level and every number to zero, including ID.
        Info.Clean();
    }

    /// <summary>
    /// 購買次數查詢
    /// </summary>
    public void LevelInquireCostSocket()
    {
        // The ID must be pushed before SendMsg because the request is built from what sits in
        // TPacket; the other three senders follow the same order.
        TPacket.PushDWord(Info.ID);
        GSocket.SendMsg((int)Protocol.CAMPAIGN, (int)CAMPAIGN.REQ_CAMPAIGN_BUYTIME_CHECK, true, null);
    }
    /// <summary>
    /// 購買時間
    /// </summary>
    public void BuyLevelTimeSocket()
    {
        TPacket.PushDWord(Info.ID);
        GSocket.SendMsg((int)Protocol.CAMPAIGN, (int)CAMPAIGN.REQ_CAMPAIGN_BUYTIME, true, null);
    }
    /// <summary>
    /// 購買次數查詢
    /// </summary>
    public void DungeonInquireCostSocket()
    {
        TPacket.PushDWord(Info.ID);
        GSocket.SendMsg((int)Protocol.DUNGEON, (int)DUNGEON.REQ_BUYDUNGEONMAX_CHECK, true, null);
    }
    /// <summary>
    /// 購買次數
    /// </summary>
    public void DungeonBuytimeSocket()
    {
        TPacket.PushDWord(Info.ID);
        GSocket.SendMsg((int)Protocol.DUNGEON, (int)DUNGEON.REQ_BUYDUNGEONMAX, true, null);
    }
}
