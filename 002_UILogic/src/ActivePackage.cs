/*
 * Wraps one activity id together with its server-side sActInfo and the sActData and sActPrize
 * looked up in GData. It answers whether the activity is open now, how much time remains and the
 * raw time fields. The id-only constructor starts with a default sActInfo, so all its time values
 * are defaults. The other constructor and ReSetInfo look the data up by info.Idx instead.
 */
using System;
public class ActivePackage
{
    private bool mIsNew;
    private ushort mActID;
    private sActInfo mInfo;
    private sActData mData;
    private sActPrize mPrize;

    public ActivePackage(ushort actID)
    {
        mActID = actID;
        mInfo = new sActInfo();
        // The data is the first table entry matched for actID, and its PrizeID then picks the
        // prize.
        mData = Singleton<GData>.Inst.GetFirstMatchedActData(actID);
        mPrize = Singleton<GData>.Inst.GetActPrize(mData.PrizeID);
    }
    public ActivePackage(ushort actID,sActInfo info)
    {
        mActID = actID;
        mInfo = info;
        // The data is keyed by the info's Idx, not by actID, which is kept separately for
        // CheckTime.
        mData = Singleton<GData>.Inst.GetActData((ushort)info.Idx);
        mPrize = Singleton<GData>.Inst.GetActPrize(mData.PrizeID);
    }

    public bool IsNew
    {
        get { return mIsNew; }
        set { mIsNew = value; }
    }
    public byte ActKind
    {
        get { return mData.ActKind; }
    }
    public byte UIKind
    {
        get { return mData.UIKind; }
    }

    public void ReSetInfo(sActInfo info)
    {
        // Replacing the info marks the package as new and reloads both its data and its prize.
        mIsNew = true;
        mInfo = info;
        mData = Singleton<GData>.Inst.GetActData((ushort)info.Idx);
        mPrize = Singleton<GData>.Inst.GetActPrize(mData.PrizeID);
    }
    public string GetActName()
    {
        return GText.Get(mData.ActName);
    }
    /// <summary>
    /// An index outside ValueAy returns 0.
    /// </summary>
    public uint GetDataValue(int idx) { return GUtil.CheckIndex<uint>(mData.ValueAy, idx) ? mData.ValueAy[idx] : 0;  }
    public sActPrize GetPrize()
    {
        return mPrize;
    }
    public sActData GetActData()
    {
        return mData;
    }

    public bool CheckTime()
    {
        // ActKind 0 counts as always open, with no time check.
        if (mData.ActKind == 0)
            return true;

        // Id 19 defers to FeedBoBoSys.isOpen, and id 93 uses the ActStart and ActEnd window. Every
        // other id uses StartTime and EndTime. Both windows exclude their end points.
        switch (mActID)
        {
            case 19:
                return Singleton<FeedBoBoSys>.Inst.isOpen;
            case 93:
                return Singleton<GData>.Inst.ServerDateTime > mInfo.ActStart && Singleton<GData>.Inst.ServerDateTime < mInfo.ActEnd;
            default:
                return Singleton<GData>.Inst.ServerDateTime > mInfo.StartTime && Singleton<GData>.Inst.ServerDateTime < mInfo.EndTime;
        }
    }
    public TimeSpan GetExcessTime()
    {
        // Once EndTime has passed, this returns a zero TimeSpan rather than a negative one.
        if (Singleton<GData>.Inst.ServerDateTime > mInfo.EndTime)
            return new TimeSpan();
        return mInfo.EndTime - Singleton<GData>.Inst.ServerDateTime;
    }
    public bool CanPlay(bool showmessage = true)
    {
        // An activity is playable only if no activity limit applies and CheckTime passes.
        return !GFunction.CheckActiveLimit(mData,showmessage) && CheckTime();
    }
    public byte GetActDay()
    {
        return mInfo.ActDay;
    }
    public DateTime GetStartTime()
    {
        return mInfo.StartTime;
    }
    public DateTime GetEndTime()
    {
        return mInfo.EndTime;
    }
    public DateTime GetActStart()
    {
        return mInfo.ActStart;
    }
    public DateTime GetActEnd()
    {
        return mInfo.ActEnd;
    }
    public byte GetLoopKind()
    {
        return mInfo.LoopKind;
    }
    public byte[] GetLoopDate()
    {
        return mInfo.sLoopDateAy;
    }
}
