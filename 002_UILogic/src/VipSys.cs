/*
 * Keeps VIP state received from the server. A 16-bit permission flag word is tested by
 * CheckVipFlag. A per-level experience table is requested lazily, once, by GetVipInfo and filled
 * by Protocol_RecVipRange, which answers the stored callback. The prize list is taken from
 * StoreSys at Init.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class VipSys : Singleton<VipSys>
{
    /// <summary>
    /// Defaults to 15. The setter ignores 0, so the value is never set to 0.
    /// </summary>
    private byte mPlayVip = 15;

    private ushort mVipFlag = 0;

    public byte Max_PlayVip
    {
        get { return mPlayVip; }
        set
        {
            if (value == 0)
                return;

            mPlayVip = value;
        }
    }

    private List<sStore> mVipPrizeList = new List<sStore>();

    private sLv1nExp4[] mVipRange;

    private bool isSend;
    private VipInfoCallback mCallback;
    public delegate void VipInfoCallback(byte lv, uint nowexp, uint nextexp, uint maxexp);

    public List<sStore> VipPrizeList
    {
        get { return mVipPrizeList; }
    }

    /// <summary>
    /// 權限是否具有
    /// </summary>
    public bool CheckVipFlag(EVipLimit kind)
    {
        return GUtil.GetFlag(mVipFlag, GUtil.ToInt(kind));
    }

    /// <summary>
    /// 取得Viplv 資訊
    /// </summary>
    /// <param name="callback"></param>
    public void GetVipInfo(VipInfoCallback callback = null)
    {
        // Until the table arrives, only the first call sends the request. Each call replaces the
        // stored callback, so only the latest one is answered when the reply comes.
        if (mVipRange == null)
        {
            if (!isSend)
            {
                isSend = true;
                GSocket.SendMsg(3, 101);
            }
            mCallback = callback;
            return;
        }
        //Callback
        if (callback != null)
            callback(Singleton<GPlayerData>.Inst.VipLv, Singleton<GPlayerData>.Inst.VipExp,
                Singleton<GPlayerData>.Inst.VipLv < Singleton<VipSys>.Inst.Max_PlayVip ? mVipRange[Singleton<GPlayerData>.Inst.VipLv].Exp : uint.MaxValue,
                mVipRange[Singleton<VipSys>.Inst.Max_PlayVip - 1].Exp);

        return;
    }

    /// <summary>
    /// 接收VIP 資訊
    /// </summary>
    /// <param name="buf"></param>
    public void Protocol_RecVipRange(ref ByteArray buf)
    {
        byte count = TPacket.GetBufToByte(ref buf);
        // Each received entry is one byte of level followed by one dword of experience.
        mVipRange = new sLv1nExp4[count];
        for (int i = 0; i < count; i++)
        {
            mVipRange[i] = new sLv1nExp4();
            mVipRange[i].Lv = TPacket.GetBufToByte(ref buf);
            mVipRange[i].Exp = TPacket.GetBufToDWord(ref buf);
        }

        // Example: VipLv 3 with Max_PlayVip 15 reports nextexp as mVipRange[3].Exp. At VipLv 15 it
        // reports uint.MaxValue. maxexp is always mVipRange[14].Exp, so the table needs at least
        // Max_PlayVip entries.
        if (mCallback != null)
            mCallback(Singleton<GPlayerData>.Inst.VipLv, Singleton<GPlayerData>.Inst.VipExp,
                Singleton<GPlayerData>.Inst.VipLv < Singleton<VipSys>.Inst.Max_PlayVip ? mVipRange[Singleton<GPlayerData>.Inst.VipLv].Exp : uint.MaxValue,
                mVipRange[Singleton<VipSys>.Inst.Max_PlayVip - 1].Exp);
    }

    /// <summary>
    /// 接收權限資訊
    /// </summary>
    /// <param name="buf"></param>
    public void Protocol_RecVipFlag(ref ByteArray buf)
    {
        // Replaces the whole flag word that CheckVipFlag reads.
        mVipFlag = TPacket.GetBufToWord(ref buf);
    }

    /// <summary>
    /// 取得vip 禮包
    /// </summary>
    /// <param name="idx"></param>
    /// <returns></returns>
    public sStore GetVipPrize(int idx)
    {
        // An index outside the list returns a default sStore instead of throwing.
        if (!GUtil.CheckIndex<sStore>(mVipPrizeList, idx))
            return new sStore();

        return mVipPrizeList[idx];
    }

    protected override void Init()
    {
        // Replaces the list with the RankGift store data at singleton init.
        mVipPrizeList = Singleton<StoreSys>.Inst.GetStoreKindData(StoreSys.eCommerceNum.RankGift);
    }
}
