/*
 * Plain data structs for the fortress and internal-affairs screens, pet tables, a spending ranking
 * and a training menu, plus lookups that combine stored state with GData tables. Most structs have
 * a constructor taking a bool that is never read. Calling it rather than using default sets
 * strings to empty and allocates the nested arrays. sInternalAffairs builds 20 fortresses of 3
 * lands each through the nested constructors, and its counting methods walk every fortress and
 * land, so they rely on those arrays existing.
 */
using System;

public struct sInternalAffairsBuildData {
    public byte mBuildID;
    public byte mBuildRank;
    public byte mBuildCount;
    public byte mBuildCountry;
    public byte mBuildJob;
    public byte mBuildElse;


    /// <summary>
    /// Flag 1 is the lowest bit of mBuildElse (mask 1); GetBuildIsCountry reads mask 2 and
    /// GetBuildIsOpen mask 4.
    /// </summary>
    public bool GetBuildHeroCount {
        get { return GUtil.GetFlag(mBuildElse, 1); }//byte,8개니까 2^1~2^8범위 설정함
    }

    public bool GetBuildIsCountry {
        get { return GUtil.GetFlag(mBuildElse, 2); }//byte,8개니까 2^1~2^8범위 설정함
    }

    public bool GetBuildIsOpen {
        get { return GUtil.GetFlag(mBuildElse, 3); }//byte,8개니까 2^1~2^8범위 설정함
    }


}

/// <summary>
/// Table row for one land at one level; mLandName and mLandExplain are text IDs resolved through
/// GText.
/// </summary>
public struct sInternalAffairsLandData {
    public byte mID;
    public byte mBuildNum;
    public byte mBuildLv;
    public uint mLandName;
    public uint mLandExplain;
    public uint mExp;

    public uint mNeedSpentCoin;
    public ushort mNeedItem;
    public ushort mNeedItemCount;

    public ushort mRewardNum;
    public ushort mRewardTime;



    public ushort mBuildTime;

    public byte mNeedBuild;
    public byte mNeedBuildLv;
    public byte mNeedBuildCount;

    public ushort mLandVaule;

    public bool mIsOpen;
    /// <summary>
    /// Summed by sFortressInfo.GetUseSpace to find how much of a fortress is occupied.
    /// </summary>
    public byte mLandSpentSpace;

    public uint mFire;
    public ushort mRavenNum;

    public string GetLandName {
        get { return GText.Get(mLandName); }
    }

    public string GetLandExplain {
        get { return GText.Get(mLandExplain); }
    }
}

/// <summary>
/// Saved state of one land slot; State holds an InternalAffairsSys.EBtnPicType value, and
/// GetWaitTime compares CompleteTime with server time.
/// </summary>
public struct sFortressLandInfo
{
    public byte ID;
    public byte Lv;
    public byte State;

    public DateTime CompleteTime;

    public uint Exp;
    public uint HarvestBattlePoint;

    /// <summary>
    /// The bool constructor allocates this with 3 entries, the same number given to myatt.
    /// </summary>
    [myatt(3)]
    public byte[] Garrison;

    public byte IsAlreadyBuildFirstTime;



    /// <summary>
    /// flag is not read; unlike default, this constructor leaves Garrison allocated with three
    /// zeros.
    /// </summary>
    public sFortressLandInfo(bool flag)
    {
        ID = 0;
        Lv = 0;
        State = 0;

        CompleteTime = new DateTime();
        Exp = 0;
        HarvestBattlePoint = 0;

        Garrison = new byte[3];
        for (byte i = 0; i < Garrison.Length; i++) {
            Garrison[i] = 0;
        }
        IsAlreadyBuildFirstTime = 0;

    }

    public string GetName()
    {
        // An ID of 0 yields an empty name without a table lookup.
        if (ID == 0) { return string.Empty; }
        return Singleton<GData>.Inst.GetInternalAffairsLandData(ID, Lv).GetLandName;
    }

    /// <summary>
    /// State is cast directly, so any byte maps to an enum value even if no member has that value.
    /// </summary>
    public InternalAffairsSys.EBtnPicType GetType()
    {
        return (InternalAffairsSys.EBtnPicType)State;
    }

    /// <summary>
    /// For Building, Harvest, LvUping and ReBuild, returns CompleteTime minus server time: a 10:30
    /// finish seen at 10:00 gives 30 minutes, and a finish already passed gives a negative span.
    /// Every other state gives zero.
    /// </summary>
    public TimeSpan GetWaitTime()
    {
        switch (GetType())
        {
            case InternalAffairsSys.EBtnPicType.Building: return CompleteTime - Singleton<GData>.Inst.mServerDateTime;
            case InternalAffairsSys.EBtnPicType.Harvest: return CompleteTime - Singleton<GData>.Inst.mServerDateTime;
            case InternalAffairsSys.EBtnPicType.LvUping: return CompleteTime - Singleton<GData>.Inst.mServerDateTime;
			case InternalAffairsSys.EBtnPicType.ReBuild: return CompleteTime - Singleton<GData>.Inst.mServerDateTime;
        }
        return new TimeSpan();
    }
}

/// <summary>
/// One fortress and its land slots; its space is the town's base space for its level plus 3 per
/// expansion.
/// </summary>
public struct sFortressInfo
{
    public byte Index;
    public byte Lv;
    public byte ExpandCount;
    public byte LandCount;
    [myatt(3)]
    public sFortressLandInfo[] LandAy;
    public byte IsUnlock;

    public sFortressInfo(bool flag)
    {
        Index = 0;
        Lv = 0;
        ExpandCount = 0;
        LandCount = 0;
        LandAy = new sFortressLandInfo[3];

        for (byte i = 0; i < 3; i++)
        {
            LandAy[i] = new sFortressLandInfo(true);
        }

        IsUnlock = 0;
    }

    /// <summary>
    /// Adds the spent space of each land's table row, looked up by the land's ID and level; a null
    /// LandAy gives 0.
    /// </summary>
    public int GetUseSpace() {
        int iResult = 0;
        for (byte i = 0; LandAy != null && i < LandAy.Length; i++) {
            iResult += Singleton<GData>.Inst.GetInternalAffairsLandData(LandAy[i].ID, LandAy[i].Lv).mLandSpentSpace;
        }
        return iResult;
    }
    public int GetLastSpace() {
        return GetAllSpace() - GetUseSpace();
    }
    /// <summary>
    /// Lv must be at least 1 because the town table is read at Lv - 1. With base space 10 and
    /// ExpandCount 2 the result is 16, and with 5 used GetLastSpace gives 11.
    /// </summary>
    public int GetAllSpace() {
        int iResult = Singleton<GData>.Inst.GetInternalAffairsTownKindAy(Index)[Lv - 1].mTownSpace;
        return (int)(iResult + 3 * ExpandCount);
    }
    public string GetName()
    {
        // An Index of 0 yields an empty name without a table lookup.
        if (Index == 0) { return string.Empty; }
        return Singleton<GData>.Inst.GetInternalAffairsTownID(Index, Lv).GetTownNameStr;
    }
}

public struct sRequireAssistInfo
{
    public byte FIdx;
    public byte FLIdx;

    public sRequireAssistInfo(bool flag)
    {
        FIdx = 0;
        FLIdx = 0;
    }
}

public struct sAssistFriendInfo
{
    public uint m_PlayerID;
    public ushort m_ClassID;
    public string m_PlayerName;
    public byte m_BuildingID;


    public sAssistFriendInfo(bool flag)
    {
        m_PlayerID = 0;
        m_ClassID = 0;
        m_PlayerName = string.Empty;
        m_BuildingID = 0;
    }
}

public struct sRobInfo
{
    public byte RemainChance;
    public byte MaxChance;
    public uint BattlePoint;


    public sRobInfo(bool flag)
    {
        RemainChance = 0;
        MaxChance = 0;
        BattlePoint = 0;
    }
}

public struct sRobbableInfo
{
    public uint PlayerID;
    public ushort ClsassID;
    public string PlayerName;
    public byte FIdx;
    public byte FLIdx;
    public byte FortressLv;
    public uint BattlePoint;

    public sRobbableInfo(bool flag)
    {
        PlayerID = 0;
        ClsassID = 0;
        PlayerName = string.Empty;
        FIdx = 0;
        FLIdx = 0;
        FortressLv = 0;
        BattlePoint = 0;
    }
}

public struct sProtectInfo
{
    public byte ProtectState;
    public DateTime ProtectExpireTime;
    public DateTime ProtectCoolDownTime;

    public sProtectInfo(bool flag)
    {
        ProtectState = 0;
        ProtectExpireTime = new DateTime();
        ProtectCoolDownTime = new DateTime();
    }
}

/// <summary>
/// Whole internal-affairs state of one player; the bool constructor gives FortressAy 20 entries,
/// matching myatt(20), each with its own lands.
/// </summary>
public struct sInternalAffairs
{
    public uint PlayerID;
    public byte NationSymbol;
    public byte NationSymbolLv;
    public uint BattlePoint;
    public sRequireAssistInfo RequireAssistInfo;
    public sProtectInfo ProtectInfo;

    [myatt(20)]
    public sFortressInfo[] FortressAy;

    public sInternalAffairs(bool Flag)
    {
        PlayerID = 0;
        NationSymbol = 0;
        NationSymbolLv = 0;

        BattlePoint = 0;
        RequireAssistInfo = new sRequireAssistInfo(true);
        ProtectInfo = new sProtectInfo(true);

        FortressAy = new sFortressInfo[20];
        for (byte i = 0; i < FortressAy.Length; i++)
        {
            FortressAy[i] = new sFortressInfo(true);
        }
    }


    /// <summary>
    /// Counts lands in all fortresses whose State is NoStagnation, Harvest, Reward or LvUping;
    /// lands in any other state, such as Building or ReBuild, are not counted.
    /// </summary>
    public int GetBuildCount()
    {
        int iBuildCount = 0;
        for (byte iBaseCount = 0; iBaseCount < FortressAy.Length; iBaseCount++) {
            for (byte iLandCount = 0; iLandCount < FortressAy[iBaseCount].LandAy.Length; iLandCount++) {
                switch ((InternalAffairsSys.EBtnPicType)FortressAy[iBaseCount].LandAy[iLandCount].State) {
                    case InternalAffairsSys.EBtnPicType.NoStagnation:
                    case InternalAffairsSys.EBtnPicType.Harvest:
                    case InternalAffairsSys.EBtnPicType.Reward:
                    case InternalAffairsSys.EBtnPicType.LvUping:
                        iBuildCount++;
                        break;
                }
            }
        }

        return iBuildCount;

    }
    /// <summary>
    /// Counts every land whose ID equals iBuild; with iBuild 0 it counts the lands whose ID is 0.
    /// </summary>
    public int GetSameBuildcount(byte iBuild)
    {
        int iBuildCount = 0;
        for (byte iBaseCount = 0; iBaseCount < FortressAy.Length; iBaseCount++)
        {
            for (byte iLandCount = 0; iLandCount < FortressAy[iBaseCount].LandAy.Length; iLandCount++)
            {
                if (iBuild == FortressAy[iBaseCount].LandAy[iLandCount].ID)
                {
                    iBuildCount++;
                }
            }
        }

        return iBuildCount;
    }
    /// <summary>
    /// Looks up each land's building data by its ID and counts lands whose mBuildRank equals
    /// iBuildClass and whose level is at least iLv, then compares the count with iCount. With
    /// iBuildClass 0 the loop is skipped, so the result is true only when iCount is 0. For example,
    /// iCount 2 with three qualifying lands gives true.
    /// </summary>
    public bool CheckNeedBuildLv(byte iBuildClass, byte iLv, byte iCount) {
        int iResult = 0;
        for (byte iBaseCount = 0; iBaseCount < FortressAy.Length && iBuildClass!=0; iBaseCount++) {
            for (byte iLandCount = 0; iLandCount < FortressAy[iBaseCount].LandAy.Length; iLandCount++) {
                if (Singleton<GData>.Inst.GetInternalAffairsBuild(FortressAy[iBaseCount].LandAy[iLandCount].ID).mBuildRank == iBuildClass &&
                    FortressAy[iBaseCount].LandAy[iLandCount].Lv >= iLv) {
                    iResult++;
                    
                }
            }
        }
        return iResult >= iCount;
    }
}

[System.Serializable]
public struct sFortressRule
{
    public ushort ID;
    public ushort Rate;
    public uint OneWarStandardBP;
    public uint ThreeWarStandardBP;

    public sFortressRule(bool Flag)
    { 
        ID = 0;
        Rate = 0;
        OneWarStandardBP = 0;
        ThreeWarStandardBP = 0;
    }
}

/// <summary>
/// One row of a spending ranking; the bool constructor zeroes the numbers, clears UpFiag and sets
/// Name, which carries myatt(16), to empty.
/// </summary>
public struct sConsumePlayerData
{
    public uint PlayerID;
    public byte Arms;
    public byte Sex;
    public ushort HeadID;
    public ushort Lv;
    public uint Spend;
    public uint Rank;
    
    public bool UpFiag;

    [myatt(16)]
    public string Name;

    public sConsumePlayerData(bool Flag)
    {
        PlayerID = 0;
        Arms = 0;
        Sex = 0;
        HeadID = 0;
        Lv = 0;
        Spend = 0;
        Rank = 0;
        UpFiag = false;
        Name = string.Empty;
    }
}

public struct sTrainUIData
{
    public byte mID;
    public byte mType;
    public uint mName;
    public string mIcon;
    public byte mLevel;
    public ushort mOpenFlag;
    public uint mOpenHint;
    public byte mTarget;
    public byte mFunction;

    public sTrainUIData(bool flag) {
        mID = 0;
        mType = 0;
        mName = 0;
        mIcon = string.Empty;
        mLevel = 0;
        mOpenFlag = 0;
        mOpenHint = 0;
        mTarget = 0;
        mFunction = 0;
    }
}
/// <summary>
/// Pet table row; the bool constructor gives each array 3 entries to match its myatt value and sets
/// quality to the Normal item grade.
/// </summary>
public struct sPetData {
    public ushort mID;
    public uint mName;
    public byte mQuality;
    public byte mColor;
    [myatt(3)]
    public ushort[] mEvoModel;
    [myatt(3)]
    public ushort[] mSkeleton;
    [myatt(3)]
    public sBaseValue[] mBaseAttrAy;
    [myatt(3)]
    public sAddAttr[] mExAttrAy;
    public ushort mRandAttrId;
    [myatt(3)]
    public ushort[] mSkillAy;
    public byte mKind;
    public ushort mRankUpEgg;

    public sPetData(bool flag) {
        mID = 0;
        mName = 0;
        mQuality = (byte)ItemSys.eItemGrade.Normal;
        mColor = 0;
        mEvoModel = new ushort[3];
        mSkeleton = new ushort[3];
        mBaseAttrAy = new sBaseValue[3];
        mExAttrAy = new sAddAttr[3];
        mRandAttrId = 0;
        mSkillAy = new ushort[3];
        mKind = 0;
        mRankUpEgg = 0;

    }

    /// <summary>
    /// Reads flag 1 (mask 1) of mKind: set gives Attack, clear gives Support.
    /// </summary>
    public byte PetType {
        get {
            if (GUtil.GetFlag(mKind, 0 + 1)) {
                return (byte)ePetType.Attack;
            } else {
                return (byte)ePetType.Support;
            }
        }
    }


}
public struct sPetReinforce {
    public byte mId;
    public byte mKind;
    public byte mType;
    public ushort mValue;
    public byte mLimitGrowLv;
    public byte mStarRank;
    public byte mEvolution;
    public ushort mNeedItemId;
    public ushort mNeedItemNum;
    public uint mNeedMoney;
    public ushort mNeedEggNum;

    public sPetReinforce(bool flag) {
        mId = 0;
        mKind = 0;
        mType = 0;
        mValue = 0;
        mLimitGrowLv = 0;
        mStarRank = 0;
        mEvolution = 0;
        mNeedItemId = 0;
        mNeedItemNum = 0;
        mNeedMoney = 0;
        mNeedEggNum = 0;
    }
}
public struct sPetDestroy {
    public byte mId;
    public byte mColor;
    public byte mEvo;
    public byte mRankLower;
    public byte mRankUpper;
    public byte mLevelLower;
    public byte mLevelUpper;
    public sPetDestroy(bool flag) {
        mId = 0;
        mColor = 0;
        mEvo = 0;
        mRankLower = 0;
        mRankUpper = 0;
        mLevelLower = 0;
        mLevelUpper = 0;
    }
}

public struct sPetIncubator
{
    public ushort mID;
    public double mTime;

    public sPetIncubator(bool flag) {
        mID = 0;
        mTime = 0;
    }

}
