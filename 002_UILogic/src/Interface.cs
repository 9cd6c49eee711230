using System;
using UnityEngine;
using System.Collections.Generic;

#region Main Api

public struct ActDragVertical
{
    public byte Index;

    [myatt(4)]
    public sPrizeReward[] mItemAy;

    public string titleInfo;
    public string CostInfo;
    public string LimitInfo;
    public byte statusShow;

    public ActDragVertical(bool bol)
    {
        Index = 0;
        // Four reward slots, matching myatt(4). Each slot is built with the bool constructor so
        // its own fields start initialised.
        mItemAy = new sPrizeReward[4];
        for (int i = 0; i < 4; i++)
        {
            mItemAy[i] = new sPrizeReward(false);
        }
        titleInfo = string.Empty;
        CostInfo = string.Empty;
        LimitInfo = string.Empty;
        statusShow = 0;
    }
}

public struct ActDragHorizontal
{
    public byte Index;
    public int buttonColor;
    public string buttonTxt;

    public ActDragHorizontal(bool bol)
    {
        Index = 0;
        buttonColor = 0;
        buttonTxt = string.Empty;
    }
}

/// <summary>
/// 邮件系统，一般邮件
/// </summary>
public struct sMailData
{
    public uint RecManID;
    public sMailMsgType Msg;
    public double MailDate;

    [myatt(100)]
    public string MailText;

    public sMailData(bool flag)
    {
        RecManID = 0;
        Msg = new sMailMsgType(true);
        MailDate = 0.0;
        MailText = string.Empty;
    }
};

/// <summary>
/// 邮件系统，讯息类型
/// </summary>
public struct sMailMsgType
{
    public byte Kind;
    public uint TitleID;
    public uint MsgID;

    [myatt(3)]
    public uint[] ValuseAy;

    public sMailMsgType(bool flag)
    {
        Kind = 0;
        TitleID = 0;
        MsgID = 0;
        ValuseAy = new uint[3];
    }
};

/// <summary>
/// 邮件系统，传送取得邮件API
/// </summary>
public struct GetMailData
{
    public uint ID;
    public sMailData MailData;

    [myatt(16)]
    public string SendName;

    public bool MailFlag;

    public GetMailData(bool flag)
    {
        ID = 0;
        MailData = new sMailData(true);
        SendName = string.Empty;
        MailFlag = false;
    }
};

/// <summary>
/// 邮件系统，道具邮件
/// </summary>
[Serializable]
public struct sItemMail
{
    public byte Kind;
    public uint RecManID;
    public uint SN;
    public double MailDate;

    public sMailMsgType Msg;

    [myatt(4)]
    public sAddItemAy[] sAddItemAy;

    public sItemMail(bool flag)
    {
        Kind = 0;
        RecManID = 0;
        SN = 0;
        MailDate = 0.0;
        Msg = new sMailMsgType(true);
        sAddItemAy = new sAddItemAy[4];

        for (int i = 0; i < 4; i++)
        {
            sAddItemAy[i] = new sAddItemAy(true);
        }
    }
};

/// <summary>
/// 邮件系统，传送取得道具邮件API
/// </summary>
public struct GetItemMailData
{
    public uint ID;
    public sItemMail ItemData;
    public bool MailFlag;

    public GetItemMailData(bool flag)
    {
        ID = 0;
        ItemData = new sItemMail(true);
        MailFlag = false;
    }
};

/// <summary>
/// 邮件系统，道具邮件
/// </summary>
[Serializable]
public struct sAddItemAy
{
    /// <summary>
    /// Item ID
    /// </summary>
    public ushort ID;

    /// <summary>
    /// Item number
    /// </summary>
    public uint Num;

    public sAddItemAy(bool flag)
    {
        ID = 0;
        Num = 0;
    }
};

/// <summary>
/// 邮件系统，管理者系统邮件
/// </summary>
public struct sGMMail
{
    public uint RecManID;
    public uint SN;
    public double MailDate;

    [myatt(16)]
    public string TitleMsg;

    [myatt(50)]
    public string MailMsg;

    [myatt(4)]
    public sAddItemAy[] sAddItemAy;

    public sGMMail(bool flag)
    {
        RecManID = 0;
        SN = 0;
        MailDate = 0.0;
        TitleMsg = string.Empty;
        MailMsg = string.Empty;

        sAddItemAy = new sAddItemAy[4];
        for (int i = 0; i < 4; i++)
        {
            sAddItemAy[i] = new sAddItemAy(true);
        }
    }
};

/// <summary>
/// 邮件系统，传送取得管理者系统邮件API
/// </summary>
public struct GetGMMailData
{
    public uint ID;
    public sGMMail gmData;
    public bool MailFlag;

    public GetGMMailData(bool flag)
    {
        ID = 0;
        gmData = new sGMMail(true);
        MailFlag = false;
    }
};

/// <summary>
/// 道具配方
/// </summary>
public struct sCompoundItem
{
    public ushort ID; // 道具ID
    public byte UI; // UI选择
    public byte UI_Sort; // UI上的分页
    public byte Kind; // 合成类型
    public ushort ItemID; // 合成的道具ID

    public ushort ItemNum; // 合成的道具强化
    [myatt(4)]
    public sCompoundItemAy[] CompoundItemAy; //容易材料

    public ushort ValueID;
    public uint ValueNum;

    public byte SucceseRate; // 成功率
    public uint AddNum; // 加倍数量
    public byte VipLV; // 物品限制
    public ushort StoreID; // 商店购买预设
    public ushort BitAy; // 商店购买预设

    public byte Version;
    public ushort Server;

    public sCompoundItem(bool flag)
    {
        ID = 0;
        UI = 0;
        UI_Sort = 0;
        Kind = 0;
        ItemID = 0;

        ItemNum = 0;
        CompoundItemAy = new sCompoundItemAy[4];
        for (int i = 0; i < 4; i++)
        {
            CompoundItemAy[i] = new sCompoundItemAy(true);
        }

        ValueID = 0;
        ValueNum = 0;

        SucceseRate = 0;
        AddNum = 0;
        VipLV = 0;
        StoreID = 0;
        BitAy = 0;

        Version = 0;
        Server = 0;
    }
};

/// <summary>
/// 合成
/// </summary>
public struct sCompoundItemAy
{
    public ushort ID;
    public ushort Num;

    public sCompoundItemAy(bool flag)
    {
        ID = 0;
        Num = 0;
    }
};

/// <summary>
/// 等级战报告的资料，目前暂定
/// </summary>
public struct sLevelWarReport
{
    public string PlayerName;
    public sWarriorReport[] TeamWarrior;
    public uint TotalPower;

    public sLevelWarReport(bool bol)
    {
        PlayerName = string.Empty;
        // Six warrior slots per team report. Clean resets the slots in place and does not
        // reallocate the array.
        TeamWarrior = new sWarriorReport[6];
        for (int i = 0; i < TeamWarrior.Length; i++)
        {
            TeamWarrior[i] = new sWarriorReport(true);
        }
        TotalPower = 0;
    }

    /// <summary>
    /// Clean needs TeamWarrior to be allocated; on a default-constructed struct the array is null
    /// and the loop throws.
    /// </summary>
    public void Clean()
    {
        PlayerName = string.Empty;
        for (int i = 0; i < TeamWarrior.Length; i++)
        {
            TeamWarrior[i].Clean();
        }
        TotalPower = 0;
    }
}
public struct sWarriorReport
{
    public ushort WarriorID;
    public ushort WarriorLv;
    public ushort WarriorReincarnationLv;

    public sWarriorReport(bool bol)
    {
        WarriorID = 0;
        WarriorLv = 0;
        WarriorReincarnationLv = 0;
    }

    public void Clean()
    {
        WarriorID = 0;
        WarriorLv = 0;
        WarriorReincarnationLv = 0;
    }
}

/// <summary>
/// 副本战斗战报，记录三场战斗的战报
/// </summary>
public struct sDungeonReprot
{
    public sReprotData[] DungeonReprot;
    public uint TotalPower;

    public sDungeonReprot(bool bol)
    {
        // Three reports, one per battle as the summary states. Each has two warrior slots, set in
        // sReprotData.
        DungeonReprot = new sReprotData[3];
        for (int i = 0; i < DungeonReprot.Length; i++)
        {
            DungeonReprot[i] = new sReprotData(true);
        }
        TotalPower = 0;
    }

    /// <summary>
    /// Like the other Clean methods, this needs the constructor-built array; a default instance has
    /// a null array.
    /// </summary>
    public void Clean()
    {
        for (int i = 0; i < DungeonReprot.Length; i++)
        {
            DungeonReprot[i].Clean();
        }
        TotalPower = 0;
    }
}

/// <summary>
/// 副本战斗战报
/// </summary>
public struct sReprotData
{
    public string PlayerName;
    public sWarriorReport[] TeamWarrior;

    public sReprotData(bool bol)
    {
        PlayerName = string.Empty;
        TeamWarrior = new sWarriorReport[2];

        for (int i = 0; i < TeamWarrior.Length; i++)
        {
            TeamWarrior[i] = new sWarriorReport(true);
        }
    }

    public void Clean()
    {
        PlayerName = string.Empty;
        for (int i = 0; i < TeamWarrior.Length; i++)
        {
            TeamWarrior[i].Clean();
        }
    }
}

/// <summary>
/// 活动的讯息
/// </summary>
[Serializable]
public struct sActInfo
{
    /// <summary>
    /// 活动索引
    /// </summary>
    public byte Idx;

    /// <summary>
    /// 状态
    /// </summary>
    public byte State;

    /// <summary>
    /// 持续时间
    /// </summary>
    public byte ActDay;

    /// <summary>
    /// 时间区段
    /// </summary>
    public DateTime StartTime;
    public DateTime EndTime;
    public DateTime ActStart;
    public DateTime ActEnd;

    /// <summary>
    /// 循环天数1：循环(x天毎次数)，2：循环(Y月Z天)，3：循环(星期)
    /// </summary>
    public byte LoopKind;
    /// <summary>
    /// 由每循环数值。可能是重复天数或周数或第几天
    /// </summary>
    public byte[] sLoopDateAy;

    public sActInfo(bool flag)
    {
        Idx = 0;
        State = 0;
        ActDay = 0;
        StartTime = default(DateTime);
        EndTime = default(DateTime);
        ActStart = default(DateTime);
        ActEnd = default(DateTime);
        LoopKind = 0;
        // Three loop values, matching the three LoopKind modes. The loop that follows only
        // rewrites the zeros that new byte[] already holds.
        sLoopDateAy = new byte[3];
        for (int i = 0; i < sLoopDateAy.Length; i++)
        {
            sLoopDateAy[i] = 0;
        }
    }
};

/// <summary>
/// 活动资料库，活动的讯息
/// </summary>
[Serializable]
public struct sActData : GetAllTextID
{
    /// <summary>
    /// Index
    /// </summary>
    public ushort Idx;

    /// <summary>
    /// 活动ID(唯一值)
    /// </summary>
    public ushort ActID;

    /// <summary>
    /// 活动类型(颜色)
    /// </summary>
    public byte ActKind;

    /// <summary>
    /// UI ID
    /// </summary>
    public byte UIID;

    /// <summary>
    /// UI类型
    /// </summary>
    public byte UIKind;

    /// <summary>
    /// 活动UI基本通用的值
    /// </summary>
    [myatt(2)]
    public ushort[] CommonValueAy;

    /// <summary>
    /// 活动名称(文字编号)
    /// </summary>
    public uint ActName;

    /// <summary>
    /// 等级上限
    /// </summary>
    public byte LvLimit;

    /// <summary>
    /// 转职上限
    /// </summary>
    public byte VIPLimit;

    /// <summary>
    /// 获价封包
    /// </summary>
    public ushort PrizeID;

    /// <summary>
    /// 活动四个数字。功能数值及功能文字编号
    /// </summary>
    [myatt(11)]
    public uint[] ValueAy;

    public byte Verson;

    public sActData(bool flag)
    {
        Idx = 0;
        ActID = 0;
        ActKind = 0;
        UIID = 0;
        UIKind = 0;
        CommonValueAy = new ushort[2];

        ActName = 0;

        LvLimit = 0;
        VIPLimit = 0;
        PrizeID = 0;

        ValueAy = new uint[11];
        Verson = 0;
    }

    public uint[] GetAllTextID()
    {
        List<uint> _result = new List<uint>();

        for (int i = 0; i < ValueAy.Length; i++)
        {
            // Only ValueAy entries accepted by GFunction.SefeStrID are added. The array mixes
            // function values with text IDs, so entries are filtered here instead of being added
            // as-is.
            if (GFunction.SefeStrID(ValueAy[i])) _result.Add(ValueAy[i]);
        }

        // Returns null rather than an empty array when no entry passes GFunction.SefeStrID.
        // Callers must handle null.
        return _result.Count > 0 ? _result.ToArray() : null;
    }
}

/// <summary>
/// 活动奖品的资料
/// </summary>
[Serializable]
public struct sActPrize : GetAllTextID
{
    private const byte ACTPRIZE_INFO_NUM = 31;

    /// <summary>
    /// ID
    /// </summary>
    public ushort ID;

    /// <summary>
    /// 奖励值内容
    /// </summary>
    [myatt(ACTPRIZE_INFO_NUM)]
    public sActPrizeInfo[] InfoAy;

    public sActPrize(bool flag)
    {
        ID = 0;
        // The size is taken from ACTPRIZE_INFO_NUM so the allocation stays in step with the myatt
        // attribute.
        InfoAy = new sActPrizeInfo[ACTPRIZE_INFO_NUM];
        for (int i = 0; i < InfoAy.Length; i++)
        {
            InfoAy[i] = new sActPrizeInfo(true);
        }
    }

    public uint[] GetAllTextID()
    {
        List<uint> _result = new List<uint>();

        for (int i = 0; i < InfoAy.Length; i++)
        {
            // Only the Explan field of each of the 31 prize entries is a text ID. Value, PrizeID
            // and PrizeFlag are never collected.
            if (GFunction.SefeStrID(InfoAy[i].Explan)) _result.Add(InfoAy[i].Explan);
        }

        return _result.Count > 0 ? _result.ToArray() : null;
    }
}

/// <summary>
/// 活动奖品的资料，奖品内容
/// </summary>
[Serializable]
public struct sActPrizeInfo
{
    /// <summary>
    /// 活动条件值
    /// </summary>
    public uint Value;

    /// <summary>
    /// 领取条件文字説明
    /// </summary>
    public uint Explan;

    /// <summary>
    /// 奖励ID
    /// </summary>
    public ushort PrizeID;

    /// <summary>
    /// 奖励个数
    /// </summary>
    public ushort PrizeFlag;

    public sActPrizeInfo(bool flag)
    {
        Value = 0;
        Explan = 0;
        PrizeID = 0;
        PrizeFlag = 0;
    }
}

/// <summary>
/// 排行榜的基本资料
/// </summary>
[Serializable]
public struct sLeaderType : GetAllTextID
{
    /// <summary>
    /// ID
    /// </summary>
    public ushort ID;

    /// <summary>
    /// 排行榜的类型，排行身分
    /// </summary>
    public byte Type;

    /// <summary>
    /// 分数名称自订名称
    /// </summary>
    public uint NameNo;
    public uint PrompNo;

    /// <summary>
    /// 排行类型1: 个人排行, 2: 个人排行团队战斗力, 3: 公会排行榜
    /// </summary>
    public byte Kind;

    /// <summary>
    /// Kind 1 WarriorID, 2 限制参加条件等级, 公会不需要目前
    /// </summary>
    public ushort SubKind;

    /// <summary>
    /// 分数一解释
    /// </summary>
    public uint ScoreNo1;

    /// <summary>
    /// 分数二解释，不是每个榜单都是双数字，这时后就可以把格子藏起来
    /// </summary>
    public uint ScoreNo2;

    /// <summary>
    /// 活动相关奖励ID1，0 =本机种无奖励, 368 以前的闯关榜无奖励或者需要机种
    /// </summary>
    public ushort ActPrize;

    /// <summary>
    /// 暂时保留的数值
    /// </summary>
    public ushort CheckNo;


    ////////////////////////////////////////////////////////////////////////////
    #region ParseCheckNo

    ////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// 是否要显示奖励
    /// </summary>
    public bool HasPrize
    {
        // Each flag reads a bit position of CheckNo through GUtil.GetFlag. The positions used are
        // 1, 2, 4, 5, 6 and 7, so position 3 is not read by any property here. Renumbering a
        // position changes the meaning of existing table data.
        get { return GUtil.GetFlag(CheckNo, 1); }
    }

    ////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// 是否使用正常计算，前面用到负数是因为怕会蓝掉，所以只好写的不4用4，将来转档时要修数值
    /// </summary>
    public bool IsComon
    {
        get { return GUtil.GetFlag(CheckNo, 2); }
    }

    ////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// 个人排行战斗力是否要显示武将名称
    /// </summary>
    public bool ShowWarriorName
    {
        get { return GUtil.GetFlag(CheckNo, 4); }
    }

    ////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// 个人排行战斗力按上才能看到队伍详情
    /// </summary>
    public bool LinkFomation
    {
        get { return GUtil.GetFlag(CheckNo, 5); }
    }

    ////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// 排行有显示官衔
    /// </summary>
    public bool ShowTitle
    {
        get { return GUtil.GetFlag(CheckNo, 6); }
    }

    ////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// 是否是公会榜 伺服器判定
    /// </summary>
    public bool IsGuild
    {
        get { return GUtil.GetFlag(CheckNo, 7); }
    }

    #endregion

    public uint[] GetAllTextID()
    {
        List<uint> _result = new List<uint>();

        _result.Add(NameNo);
        _result.Add(PrompNo);
        _result.Add(ScoreNo1);
        _result.Add(ScoreNo2);

        // This list always holds four entries, including zeros, so the null branch is never taken
        // here. The same holds for the other GetAllTextID methods that add fixed fields.
        return _result.Count > 0 ? _result.ToArray() : null;
    }

    public void Clear()
    {
        ID = 0;
        Type = 0;
        NameNo = 0;
        PrompNo = 0;
        Kind = 0;
        SubKind = 0;
        ScoreNo1 = 0;
        ScoreNo2 = 0;
        ActPrize = 0;
        CheckNo = 0;
    }
}

/// <summary>
/// 允许排行的玩家资料
/// </summary>
public struct sLeaderPlayer
{
    /// <summary>
    /// 角色编号
    /// </summary>
    public uint ManID;

    /// <summary>
    /// 官阶
    /// </summary>
    public ushort Rank;

    /// <summary>
    /// 角色等级
    /// </summary>
    public ushort Lv;

    /// <summary>
    /// 助手武将编号
    /// </summary>
    public ushort WarriorID;

    /// <summary>
    /// 进化等级
    /// </summary>
    public byte EvoLv;

    /// <summary>
    /// 分数1
    /// </summary>
    public uint Score1;

    /// <summary>
    /// 分数2
    /// </summary>
    public uint Score2;

    /// <summary>
    /// 主力队伍
    /// </summary>
    [myatt(6)]
    public sSimpleWarrior[] WarriorAy;

    /// <summary>
    /// 角色的名称
    /// </summary>
    [myatt(16)]
    public string Name;

    public sLeaderPlayer(bool flag)
    {
        ManID = 0;
        Rank = 0;
        Lv = 0;
        WarriorID = 0;
        EvoLv = 0;

        Score1 = 0;
        Score2 = 0;
        // Allocates six entries, matching the myatt attribute. The elements are left at
        // their default values, not built with the bool constructor.
        WarriorAy = new sSimpleWarrior[6];
        Name = string.Empty;
    }
}

/// <summary>
/// 每日任务的資料
/// </summary>
[Serializable]
public struct sDayMission : GetAllTextID
{
    /// <summary>
    /// 表格ID
    /// </summary>
    public ushort ID;

    /// <summary>
    /// 每日任务类型
    /// </summary>
    public byte Type;

    /// <summary>
    /// 系统用事件ID
    /// </summary>
    public ushort EventID;

    /// <summary>
    /// 等级下限
    /// </summary>
    public ushort LevelLimit;

    /// <summary>
    /// vip下限
    /// </summary>
    public byte VipLimit;

    /// <summary>
    /// 奖励点数
    /// </summary>
    public byte ActiveReward;

    /// <summary>
    /// 触发条件类型
    /// </summary>
    public byte ConditionType;

    /// <summary>
    /// 可触发值
    /// </summary>
    [myatt(5)]
    public uint[] Conditions;

    /// <summary>
    /// 找寻旗标
    /// </summary>
    public ushort Sign;


    /// <summary>
    /// 移动方式
    /// </summary>
    public byte Movement;

    /// <summary>
    /// 如果可以自动移动的话，Table号码
    /// </summary>
    public ushort MovementID;

    /// <summary>
    /// 额外参数
    /// </summary>
    public byte Parameter;

    /// <summary>
    /// 名称
    /// </summary>
    public uint Name;

    /// <summary>
    /// 说明内容
    /// </summary>
    public uint Instruction;

    /// <summary>
    /// 图片前导词
    /// </summary>
    public uint PicturePrefix;

    /// <summary>
    /// 图片代码
    /// </summary>
    public uint PictureID;

    public uint[] GetAllTextID()
    {
        List<uint> _result = new List<uint>();
        _result.Add(Name);
        _result.Add(Instruction);
        _result.Add(PicturePrefix);
        return _result.Count > 0 ? _result.ToArray() : null;
    }
}

public struct sOfficeTanlent : GetAllTextID
{
    /// <summary>
    /// ID
    /// </summary>
    public ushort ID;

    /// <summary>
    /// 官职ID
    /// </summary>
    public byte OfficeID;

    /// <summary>
    /// 赠予者类型 0:基本类型 1:兵科类型
    /// </summary>
    public byte OfficeType;

    /// <summary>
    /// 页面名称
    /// </summary>
    public int PageName;

    /// <summary>
    /// 页面位置
    /// </summary>
    public byte PagePos;

    /// <summary>
    /// 术技ID
    /// </summary>
    public ushort SkillID;

    /// <summary>
    /// 领取时等级限制
    /// </summary>
    public byte Lvlimlt;

    /// <summary>
    /// 需求
    /// </summary>
    [myatt(4)]
    public sTanlentRequire[] Require;

    /// <summary>
    /// 升级 铜币
    /// </summary>
    [myatt(10)]
    public uint[] NeedMoney;

    public uint[] GetAllTextID()
    {
        List<uint> _result = new List<uint>();
        // PageName is an int, and the cast keeps its bit pattern. For example, -1 becomes
        // 4294967295.
        _result.Add((uint)PageName);
        return _result.Count > 0 ? _result.ToArray() : null;
    }
}

/// <summary>
/// 大地图上面的城池资料
/// </summary>
public struct sWorldMapTown : GetAllTextID
{
    /// <summary>
    /// 场景ID
    /// </summary>
    public ushort SceneID;

    /// <summary>
    /// 贴图编号
    /// </summary>
    public byte TextureNo;

    /// <summary>
    /// 位置
    /// </summary>
    public sPosition Locate;

    /// <summary>
    /// 进入场景的最低等级
    /// </summary>
    public ushort minLevel;

    /// <summary>
    /// 该城郊外恶势力NPC平均战斗力上限
    /// </summary>
    public ushort maxLevel;

    /// <summary>
    /// 公开城市，0 1 2 3 4 表示公开几城
    /// </summary>
    public byte PubNo;

    /// <summary>
    /// 传送阵SceneIdx
    /// </summary>
    public ushort PortalIndex;

    public EWorldMapHintKind hintKind;
    public uint hintTextID;
    public uint cityNameID;

    public sWorldMapTown(bool flag)
    {
        SceneID = 0;
        TextureNo = 0;
        // Locate is assigned through its fields, so sPosition must stay a struct with public X and
        // Y.
        Locate.X = 0;
        Locate.Y = 0;
        minLevel = 0;
        maxLevel = 0;
        PubNo = 0;
        PortalIndex = 0;
        hintKind = EWorldMapHintKind.None;
        hintTextID = 0;
        cityNameID = 0;
    }

    public uint[] GetAllTextID()
    {
        List<uint> _result = new List<uint>();
        _result.Add(hintTextID);
        _result.Add(cityNameID);
        return _result.Count > 0 ? _result.ToArray() : null;
    }

    public void Clear()
    {
        SceneID = 0;
        TextureNo = 0;
        Locate.X = 0;
        Locate.Y = 0;
        minLevel = 0;
        maxLevel = 0;
        PubNo = 0;
        PortalIndex = 0;
        hintKind = EWorldMapHintKind.None;
        hintTextID = 0;
        cityNameID = 0;
    }
}
#endregion Main Api

/// <summary>
/// 好友系统包
/// </summary>
[Serializable]
public struct Friend
{
    /// <summary>
    /// 伙伴关系
    /// </summary>
    public byte TFriendStatus;

    /// <summary>
    /// 角色编号
    /// </summary>
    public uint ManID;

    /// <summary>
    /// 伙伴度
    /// </summary>
    public ushort DearValue;

    /// <summary>
    /// 正义值
    /// </summary>
    public ushort Justice;

    /// <summary>
    /// 每日旗标
    /// </summary>
    public byte Flag;

    public Friend(bool flag)
    {
        TFriendStatus = 0;
        ManID = 0;
        DearValue = 0;
        Justice = 0;
        Flag = 0;
    }
}

public struct FriendHelps
{
    /// <summary>
    /// 角色编号
    /// </summary>
    public uint ManID;

    /// <summary>
    /// 上阵武将ID
    /// </summary>
    public ushort Value;


    public FriendHelps(bool flag)
    {
        ManID = 0;
        Value = 0;
    }
}

public struct FriendName
{
    [myatt(16)]
    public string Name;

    public FriendName(bool flag)
    {
        Name = string.Empty;
    }
}

public struct FriendsAy
{
    /// <summary>
    /// 好友数量最大值
    /// </summary>
    public const byte Max_Friend = 30;

    /// <summary>
    /// 好友陣列
    /// </summary>
    [myatt(Max_Friend)]
    public Friend[] sFriendsAy;

    public FriendsAy(bool flag)
    {
        sFriendsAy = new Friend[Max_Friend];
        // All 30 slots are filled, so empty friends show as ManID 0 rather than null entries.
        for (int i = 0; i < Max_Friend; i++) sFriendsAy[i] = new Friend(true);
    }
}

public struct FriendHelpsAy
{
    /// <summary>
    /// 好友助手数量最大值
    /// </summary>
    public const byte Max_FriendHelp = 5;

    /// <summary>
    /// 好友陣列
    /// </summary>
    [myatt(Max_FriendHelp)]
    public FriendHelps[] sFriendHelps;

    public FriendHelpsAy(bool flag)
    {
        sFriendHelps = new FriendHelps[Max_FriendHelp];
        // All five helper slots are always allocated, and unused ones keep ManID 0.
        for (int i = 0; i < Max_FriendHelp; i++) sFriendHelps[i] = new FriendHelps(true);
    }
}

/// <summary>
/// 登入伺服器回传的其他玩家资讯格式。以陣列送出
/// </summary>
[Serializable]
public struct FriendInfo
{
    /// <summary>
    /// 角色编号
    /// </summary>
    public uint ManID;

    /// <summary>
    /// 角色名称
    /// </summary>
    [myatt(16)]
    public string manName;

    /// <summary>
    /// 角色等级
    /// </summary>
    public ushort Lv;

    /// <summary>
    /// 转职
    /// </summary>
    public byte Job;

    /// <summary>
    /// 上阵武将ID
    /// </summary>
    public ushort WarriorID;

    /// <summary>
    /// 留言讯息
    /// </summary>
    [myatt(32)]
    public string FriendText1;

    /// <summary>
    /// 留言讯息
    /// </summary>
    [myatt(32)]
    public string FriendText2;

    /// <summary>
    /// 留言讯息
    /// </summary>
    [myatt(32)]
    public string FriendText3;

    /// <summary>
    /// 是否在线
    /// </summary>
    public bool IsOnline;

    /// <summary>
    /// 离线的时间
    /// </summary>
    public double LogoutTime;

    public FriendInfo(bool flag)
    {
        ManID = 0;
        manName = string.Empty;
        Lv = 0;
        Job = 0;
        WarriorID = 0;
        FriendText1 = string.Empty;
        FriendText2 = string.Empty;
        FriendText3 = string.Empty;
        IsOnline = false;
        LogoutTime = 0;
    }
}

/// <summary>
/// 教程的资料定義
/// </summary>
[Serializable]
public struct sTeachInfo : GetAllTextID
{
    /// <summary>
    /// 目前的Index，程式定義死的教学，可以修改开关和内容，不能移动位置（为了兼容性）
    /// </summary>
    public ushort ID;

    /// <summary>
    /// 是否打开
    /// </summary>
    public byte IsOpen;

    /// <summary>
    /// 教学种类，决定是否为强制教学，是否为某些特定种类的，目前中国出品的教学〉过场动画〉广播〉对话框
    /// </summary>
    public byte TeachKind;

    /// <summary>
    /// 检查使用哪个API
    /// </summary>
    public ushort CheckFlag;

    /// <summary>
    /// 模特表情
    /// </summary>
    public uint ModelTalk;

    /// <summary>
    /// 标题编号
    /// </summary>
    public uint TitleNo;

    /// <summary>
    /// 讯息编号
    /// </summary>
    public uint MessageNo;

    /// <summary>
    /// 引导步骤索引（步骤需细分，再新开表记录，0xFFFF：无引导步骤）
    /// </summary>
    public ushort StepNo;

    /// <summary>
    /// 如果有语音的话
    /// </summary>
    public ushort SoundNo;

    /// <summary>
    /// 要广播什么
    /// </summary>
    public ushort ConveyNo;

    public uint[] GetAllTextID()
    {
        List<uint> _result = new List<uint>();
        _result.Add(ModelTalk);
        _result.Add(TitleNo);
        _result.Add(MessageNo);
        return _result.Count > 0 ? _result.ToArray() : null;
    }
};

/// <summary>
/// 教程的步骤资料定义
/// </summary>
[Serializable]
public struct sTeachStepInfo : GetAllTextID
{
    public ushort ID;

    /// <summary>
    /// 小游戏 自动检查索引
    /// </summary>
    public sDynamicFlag CheckDynamic;

    /// <summary>
    /// 手的方向
    /// </summary>
    public byte FingerDir;

    /// <summary>
    /// 手转折点
    /// </summary>
    public byte DirPoint;

    /// <summary>
    /// 讯息文字编号
    /// </summary>
    public uint MessageNo;

    /// <summary>
    /// 模特坐标，要把画面分成16:9的十万分位当单位
    /// </summary>
    public int ModelX;
    public int ModelY;

    /// <summary>
    /// 模特表情动作，需要重做动作表。4 by1，表情11，讲话12，传送13
    /// </summary>
    public byte ModelAni;

    /// <summary>
    /// 对话框的坐标
    /// </summary>
    public int MessageX;
    public int MessageY;
    public int MessageW;
    public int MessageH;

    /// <summary>
    /// 手的坐标
    /// </summary>
    public int StartFingerX;
    public int StartFingerY;
    public int EndFingerX;
    public int EndFingerY;

    /// <summary>
    /// 半透明Mask坐标
    /// </summary>
    public int MaskX;
    public int MaskY;
    public int MaskW;
    public int MaskH;

    /// <summary>
    /// 画面 框框
    /// </summary>
    public int FrameW, FrameH;

    /// <summary>
    /// 下一步骤的编号
    /// </summary>
    public ushort NextID;

    /// <summary>
    /// 小游戏 判断是否通过的种类
    /// </summary>
    public byte ConditionKind;

    /// <summary>
    /// 參數
    /// </summary>
    public string V1, V2, V3, V4, V5, V6, V7, V8, V9, V10;

    public string[] GetValue()
    {
        // Returns a new array on each call, in order V1 to V10. Index 0 is V1, and unset entries
        // are null.
        return new string[] { V1, V2, V3, V4, V5, V6, V7, V8, V9, V10 };
    }

    public uint[] GetAllTextID()
    {
        List<uint> _result = new List<uint>();
        _result.Add(MessageNo);
        return _result.Count > 0 ? _result.ToArray() : null;
    }
};

/// <summary>
/// 提示主类型
/// </summary>
[Serializable]
public struct sTipType : GetAllTextID
{
    /// <summary>
    /// ID
    /// </summary>
    public ushort ID;

    /// <summary>
    /// 最大值文本编号
    /// </summary>
    public uint MaxTitleNo;

    /// <summary>
    /// 最大值索引
    /// </summary>
    public byte MaxIdx;

    /// <summary>
    /// 最小值文本编号
    /// </summary>
    public uint MinTitleNo;

    /// <summary>
    /// 详细文本编号
    /// </summary>
    public uint MsgNo;

    /// <summary>
    /// 开启提示的事件
    /// </summary>
    public byte OpenType;

    public uint[] GetAllTextID()
    {
        List<uint> _result = new List<uint>();
        _result.Add(MaxTitleNo);
        _result.Add(MinTitleNo);
        _result.Add(MsgNo);
        return _result.Count > 0 ? _result.ToArray() : null;
    }
};

/// <summary>
/// 提示主类型
/// </summary>
[Serializable]
public struct sLvUpGuideType : GetAllTextID
{
    /// <summary>
    /// 提示等级
    /// </summary>
    public ushort Lv;

    /// <summary>
    /// 提示一文句编号
    /// </summary>
    public uint Msg1;

    /// <summary>
    /// 提示二文句编号
    /// </summary>
    public uint Msg2;

    /// <summary>
    /// 战力提升
    /// </summary>
    public uint Msg3;

    public byte OpenSkill;
    [myatt(3)]
    public sLvUpTeachType[] OpenFunctionAy;

    public byte NextFunction;

    public uint[] GetAllTextID()
    {
        List<uint> _result = new List<uint>();
        _result.Add(Msg1);
        _result.Add(Msg2);
        _result.Add(Msg3);
        return _result.Count > 0 ? _result.ToArray() : null;
    }
};

/// <summary>
/// 语音类型
/// </summary>
[Serializable]
public struct sTeachVoiceType : GetAllTextID
{
    /// <summary>
    /// 文本编号
    /// </summary>
    public uint StringNo;

    /// <summary>
    /// 男语音资源编号
    /// </summary>
    public ushort MVoice;

    /// <summary>
    /// 女语音资源编号
    /// </summary>
    public ushort FVoice;

    public uint[] GetAllTextID()
    {
        List<uint> _result = new List<uint>();
        _result.Add(StringNo);
        return _result.Count > 0 ? _result.ToArray() : null;
    }
}

/// <summary>
/// 拍卖所基本資料
/// </summary>
[Serializable]
public struct sAuctionData
{
    /// <summary>
    /// 拍卖流水号
    /// </summary>
    public uint SeriaNo;

    /// <summary>
    /// 拍卖道具资料
    /// </summary>
    public sSaveItem ItemData;

    /// <summary>
    /// 拍卖道具价码
    /// </summary>
    public uint Price;

    /// <summary>
    /// 出价人
    /// </summary>
    public uint OwerManID;

    /// <summary>
    /// 拍卖道具剩余时间
    /// </summary>
    public double RemoveTime;
    public sAuctionData(bool Flag)
    {
        SeriaNo = 0;
        ItemData = new sSaveItem(true);
        Price = 0;
        OwerManID = 0;
        RemoveTime = 0;
    }
};

public struct sStepPrize
{
    /// <summary>
    /// 活动条件值说明
    /// </summary>
    public uint Step;
    public uint Explan;
    public sPrizeType Prize;

    public sStepPrize(bool flag)
    {
        Step = 0;
        Explan = 0;
        // new sPrizeType() runs the parameterless struct initialisation, so any arrays inside it
        // stay null.
        Prize = new sPrizeType();
    }
};

public struct sStateValue
{
    public EStateValue StateGroup;
    public int PlusValue;
    public int LessValue;
    public sAddTemp PlusItemEffect;
    public sAddTemp LessItemEffect;
    public ushort EffectID;

    public sStateValue(bool flag)
    {
        StateGroup = EStateValue.None;
        PlusValue = 0;
        LessValue = 0;
        // The parameterless form leaves sAddTemp at its default values. Clear later calls Clean on
        // these copies in place.
        PlusItemEffect = new sAddTemp();
        LessItemEffect = new sAddTemp();
        EffectID = 0;
    }

    public void Clear()
    {
        StateGroup = EStateValue.None;
        PlusValue = 0;
        LessValue = 0;
        // The Clean calls act on the fields themselves because they are fields, not property
        // copies.
        PlusItemEffect.Clean();
        LessItemEffect.Clean();
        EffectID = 0;
    }
}

/// <summary>
/// 装备组合规则
/// </summary>
public struct sEquipmentSet : GetAllTextID
{
    /// <summary>
    /// ID
    /// </summary>
    public ushort ID;

    /// <summary>
    /// 组合效果名称
    /// </summary>
    public uint SetName;

    /// <summary>
    /// 1: 武,2: 道.3:防,4:配,5:饰
    /// </summary>
    [myatt(5)]
    public ushort[] SetAy;

    /// <summary>
    /// 套装組合等级
    /// </summary>
    [myatt(4)]
    public sEquipmentSetValue[] EquipSetValueAy;

    public sEquipmentSet(bool Flag)
    {
        ID = 0;
        SetName = 0;

        // The lengths come from GConst rather than the literal sizes in the myatt attributes, so
        // the two must stay in agreement for the records to line up.
        SetAy = new ushort[(int)(GConst.MAX_EQUIPSET_AY)];
        // The elements are left at their default values; sEquipmentSetValue constructors are not
        // run.
        EquipSetValueAy = new sEquipmentSetValue[(int)GConst.MAX_EQUIPSET_VALUE_AY];
    }

    public uint[] GetAllTextID()
    {
        List<uint> _result = new List<uint>();
        _result.Add(SetName);
        return _result.Count > 0 ? _result.ToArray() : null;
    }
}

public struct sMainBtnType : GetAllTextID
{
    /// <summary>
    /// 索引值
    /// </summary>
    public byte Idx;

    /// <summary>
    /// 名称
    /// </summary>
    public uint Name;

    /// <summary>
    ///  物件贴图Icon编号
    /// </summary>
    public ushort PicNo;

    /// <summary>
    /// 开启编号
    /// </summary>
    public byte OpenNo;

    /// <summary>
    /// 判断开启条件使用DConst 哪一个
    /// </summary>
    public byte OpenKind;

    /// <summary>
    /// 放置种类，主菜单，辅助菜单
    /// </summary>
    public byte PlaceKind;

    /// <summary>
    /// 放置顺序
    /// </summary>
    public byte PlaceOrder;

    /// <summary>
    /// 開啟等級
    /// </summary>
    public ushort OpenLv;

    /// <summary>
    /// 開啟旗標
    /// </summary>
    public ushort OpenFlag;

    /// <summary>
    /// 是否寄在设定档，是-> 1:搁置, 0:正常显示
    /// </summary>
    public byte HideFlag;

    /// <summary>
    /// 是否IOS审查中
    /// </summary>
    public byte IOSFlag;

    public uint[] GetAllTextID()
    {
        List<uint> _result = new List<uint>();
        _result.Add(Name);
        return _result.Count > 0 ? _result.ToArray() : null;
    }
}

public struct sCardType
{
    public ushort Index;
    public ushort SortIdx;
    public ushort Flag;
    public byte Country;
    public ushort WarriorID;
    public byte Genre;

    [myatt(4)]
    public sCardEffect[] Effects;

    public sCardType(bool flag)
    {
        Index = 0;
        SortIdx = 0;
        Flag = 0;
        WarriorID = 0;
        Country = 0;
        Genre = 0;
        Effects = new sCardEffect[4];
        for (int i = 0; i < 4; i++)
        {
            Effects[i] = new sCardEffect(true);
        }
    }
}

public struct sCardEffect
{
    [myatt(2)]
    public sAddAttr[] AddAttrs;
    public ushort NeedExp;
    public byte Socre;

    public sCardEffect(bool flag)
    {
        // The sAddAttr elements stay at their default values.
        AddAttrs = new sAddAttr[2];
        NeedExp = 0;
        Socre = 0;
    }
}

public struct sCardCombin : GetAllTextID
{
    public byte Index;
    public byte SortIdx;
    public uint Name;
    public uint Biography;
    public ushort Icon;

    [myatt(5)]
    public ushort[] IDs;

    [myatt(3)]
    public byte[] Condition;

    [myatt(4)]
    public sAddAttr[] Attrs;

    public sCardCombin(bool flag)
    {
        Index = 0;
        SortIdx = 0;
        Name = 0;
        Biography = 0;
        Icon = 0;
        // Only the arrays are allocated; their elements stay at zero or default values.
        Condition = new byte[3];
        IDs = new ushort[5];
        Attrs = new sAddAttr[4];
    }

    public uint[] GetAllTextID()
    {
        List<uint> _result = new List<uint>();
        _result.Add(Name);
        _result.Add(Biography);
        return _result.Count > 0 ? _result.ToArray() : null;
    }
}

public struct sCardSocre
{
    public ushort Socre;

    [myatt(3)]
    public sAddAttr[] Attrs;

    public sCardSocre(bool flag)
    {
        Socre = 0;
        Attrs = new sAddAttr[3];
    }
}

/// <summary>
/// 卡片物品
/// </summary>
public struct sBingoItemType : GetAllTextID
{
    public byte Idx; // 项目
    public byte Kind; // 种类 1：普通 2：特殊
    public ushort ItemID; // 道具ID
    public uint ItemNum; // 道具数量
    public ushort Rates; // 概率

    public sBingoItemType(bool flag)
    {
        Idx = 0;
        Kind = 0;
        ItemID = 0;
        ItemNum = 0;
        Rates = 0;
    }

    public uint[] GetAllTextID()
    {
        List<uint> _result = new List<uint>();
        // Only a placeholder; TryGetItemType overwrites it through out.
        sItemType item = new sItemType(true);
        // Text IDs are collected only when the item type exists in GData. An unknown ItemID yields
        // null, not an empty array.
        if (Singleton<GData>.Inst.TryGetItemType(ItemID, out item))
        {
            _result.Add(item.Name);
            _result.Add(item.KindNo);
            _result.Add(item.SimpleExlpainNo);
            _result.Add(item.ExplainNo);
        }
        return _result.Count > 0 ? _result.ToArray() : null;
    }

    public void Clear()
    {
        Idx = 0;
        Kind = 0;
        ItemID = 0;
        // Rates is not reset here, so a cleared entry keeps its old probability.
        ItemNum = 0;
    }
}

public struct sSimplePartyType
{
    public int TeamIndex;
    public ETeamKind TeamKind;

    [myatt(3)]
    public uint[] PartyAy;

    public sSimplePartyType(bool bol)
    {
        TeamIndex = 0;
        TeamKind = ETeamKind.Normal;
        PartyAy = new uint[3];
    }
}

public struct sReddotInfo : GetAllTextID
{
    public byte index;
    public EGameGuideKind kind;
    public uint infoID;
    public byte materialKind;
    public ushort materialID;
    public ushort levelLimit;
    public byte vipLimit;
    public ushort flagLimit;
    public ushort reddotCheckKind;
    public uint prizeID;
    public uint missionInfo;
    public byte modelActID;
    public uint eventID;

    public uint[] GetAllTextID()
    {
        List<uint> _result = new List<uint>();
        _result.Add(infoID);
        _result.Add(missionInfo);
        return _result.Count > 0 ? _result.ToArray() : null;
    }
};


/// <summary>
/// 门客分类表
/// </summary>
public struct sPickingType : GetAllTextID
{
    /// <summary>
    /// Index
    /// </summary>
    public ushort Index;

    /// <summary>
    /// 名称
    /// </summary>
    public uint Name;

    /// <summary>
    /// 出现
    /// </summary>
    public ushort Appear;
    public sPickingType(bool bol)
    {
        Index = 0;
        Name = 0;
        Appear = 0;
    }

    public uint[] GetAllTextID()
    {
        List<uint> _result = new List<uint>();
        _result.Add(Name);
        return _result.Count > 0 ? _result.ToArray() : null;
    }
}

public struct sScenePicking
{
    public ushort Index;
    public ushort ID;
    public float X;
    public float Y;

    public sScenePicking(bool bol)
    {
        Index = 0;
        ID = 0;
        X = 0;
        Y = 0;
    }
};

/// <summary>
/// 泛型命令范本,不论是命令模式或访问者模式都皆使用泛型信息管理
/// 集中化管理及"加工"传送讯息
///
///跟Action作比较，
///优点：
///1. 一次性的Command Event
///2. Method 参数固定为Data
///3. 支持Multiple Invoke
///缺点：因为高效所以缺点容易带出来...
///1. Generic的Command方式效率化，不可使用有回传值的Function
///2. Data会重复赋值但被调用的地方，如需要回传各自识别则需注意赋值问题
/// </summary>
/// <seealso cref="MissionPortalConsume"/>
/// <typeparam name="T"></typeparam>
public class GenericCommand<T>
{
    /// <summary>
    /// 命令讯息
    /// </summary>
    protected T mData;

    /// <summary>
    /// 检查执行中状态
    /// </summary>
    private bool mExcuted;

    /// <summary>
    /// 执行的委任
    /// </summary>
    private System.Action<T, System.Action> mCommand;

    /// <summary>
    /// The delegate receives the data together with a completion callback. Method is not checked
    /// for null here, so a null Method only fails at the first Invoke.
    /// </summary>
    public GenericCommand(System.Action<T, System.Action> Method, T Data)
    {
        mExcuted = false;
        mCommand = Method;
        mData = Data;
    }

    /// <summary>
    /// 取得泛型的命令讯息
    /// </summary>
    public T CommandInfo
    {
        get { return mData; }
    }

    /// <summary>
    /// 执行
    /// </summary>
    public void Invoke(Action CallBack = null)
    {
        // Runs the command at most once until ResetInvoke clears the flag. The flag is set before
        // the delegate is called, so a re-entrant Invoke from inside the delegate, or an exception
        // thrown by it, still leaves the command marked as executed.
        if (!mExcuted)
        {
            mExcuted = true;
            // Passes the current mData. Derived classes change mData through SetPrize and Move
            // before Invoke, so those changes reach the delegate only if they are made before this
            // call.
            mCommand(mData, CallBack);
        }
    }

    /// <summary>
    /// 设定命令执行为未执行状态
    /// </summary>
    public void ResetInvoke()
    {
        // This allows the same command and its stored data to run again. Anything set through
        // SetPrize or Move is kept, not reset.
        mExcuted = false;
    }
};

public struct sMissionPortalConsume
{
    public uint prize;
    public bool isSelectMove;
    public sPathFindNpc ptf;

    public sMissionPortalConsume(sPathFindNpc ptfNpc)
    {
        prize = 0;
        isSelectMove = false;
        // The path data is copied into the struct; prize and selection start cleared.
        ptf = ptfNpc;
    }
}

/// <summary>
/// 任务支付传送宝石讯息-相依于GenericCommand<T>
/// </summary>
public class MissionPortalConsume : GenericCommand<sMissionPortalConsume>
{
    public MissionPortalConsume(System.Action<sMissionPortalConsume, System.Action> Method, sMissionPortalConsume Data) : base(Method, Data)
    {
    }

    /// <summary>
    /// 奖品ID
    /// </summary>
    public void SetPrize(uint prize)
    {
        // mData is a struct held in a field of this object, so the assignment changes the stored
        // copy that Invoke passes on. Values read earlier through CommandInfo are separate copies
        // and do not see the change.
        mData.prize = prize;
    }

    public uint Prize
    {
        // Returns the value from the stored data, so it reflects the latest SetPrize call.
        get { return mData.prize; }
    }

    public bool Move
    {
        get { return mData.isSelectMove; }
        // Writes into the stored struct field. Setting this after Invoke has already run has no
        // effect on that call.
        set { mData.isSelectMove = value; }
    }

    public sPathFindNpc PathFind
    {
        // Returns a copy of the stored path data as given at construction.
        get { return mData.ptf; }
    }

}

/// <summary>
/// 传送支付宝石讯息-相依于GenericCommand<T>
/// </summary>
public class PortalConsume : GenericCommand<sPortalData>
{
    public PortalConsume(System.Action<sPortalData, System.Action> Method, sPortalData Data) : base(Method, Data)
    {
    }

    /// <summary>
    /// 奖品ID
    /// </summary>
    public void SetPrize(uint prize)
    {
        // This changes the command's stored sPortalData in the same way as
        // MissionPortalConsume.SetPrize. It must happen before Invoke to reach the delegate.
        mData.prize = prize;
    }

    public uint Prize
    {
        get { return mData.prize; }
    }

    public bool Move
    {
        get { return mData.isSelectMove; }
        set { mData.isSelectMove = value; }
    }
}

/// <summary>
/// 付款产品资料库
/// </summary>
public struct sCashFlowData : GetAllTextID
{
    /// <summary>
    /// Index
    /// </summary>
    public byte Idx;

    /// <summary>
    /// 定额
    /// </summary>
    public ushort Price;

    /// <summary>
    /// 显示旗标
    /// </summary>
    public ushort Flag;

    /// <summary>
    /// 产品名称编号
    /// </summary>
    public uint NameNo;

    /// <summary>
    /// 金流Idx
    /// </summary>
    public ushort CashFlowIdx;

    /// <summary>
    /// 1:正常 2:only MyCard 3:only Alipay
    /// </summary>
    public byte Kind;

    /// <summary>
    /// MyCard是否显示
    /// </summary>
    public ushort MyCardDisPlay;

    /// <summary>
    /// 阿里巴巴是否显示
    /// </summary>
    public ushort AlipayDisPlay;

    /// <summary>
    /// Nine Card是否显示
    /// </summary>
    public ushort NineCardDisPlay;

    /// <summary>
    /// 开关显示 0:不可见 1:可见
    /// </summary>
    public byte Switch;

    [myatt(4)]
    public uint[] ExplanationAy;

    /// <summary>
    /// 共享数值
    /// </summary>
    [myatt(2)]
    public byte[] SharedParameterAy;

    /// <summary>
    /// 图片编号
    /// </summary>
    public ushort PicNo;

    public byte Version;

    public uint Currency;
    public ushort PrizeNo;

    public sCashFlowData(bool flag)
    {
        Idx = 0;
        Price = 0;
        Flag = 0;
        NameNo = 0;
        CashFlowIdx = 0;
        Kind = 0;
        MyCardDisPlay = 0;
        AlipayDisPlay = 0;
        NineCardDisPlay = 0;
        Switch = 0;
        ExplanationAy = new uint[4];
        SharedParameterAy = new byte[2];
        PicNo = 0;
        Version = 0;
        Currency = 0;
        PrizeNo = 0;
    }

    public uint[] GetAllTextID()
    {
        List<uint> _result = new List<uint>();
        _result.Add(NameNo);
        // Every ExplanationAy entry is added, including zeros, with no SefeStrID filter. A null
        // array, as in a default instance, throws.
        for (int i = 0; i < ExplanationAy.Length; i++)
        {
            _result.Add(ExplanationAy[i]);
        }
        return _result.Count > 0 ? _result.ToArray() : null;
    }
}

public struct sInternalAffairsMapData
{
    public byte mArea;
    [myatt(6)]
    public int[] mPosition;
    public ushort mFlag;
    public uint mConditionStr;
    [myatt(2)]
    public int[] mStrPosition;

    /// <summary>
    /// The text is resolved through GText every time the property is read; the result is not
    /// cached.
    /// </summary>
    public string GetCondititonStr => GText.Get(mConditionStr);

    /// <summary>
    /// The stored integers are thousandths of a unit. For example, {1500, -250} becomes (1.5,
    /// -0.25, 0). The array needs at least two entries; a null or shorter array throws.
    /// </summary>
    public Vector3 GetStrPosition => new Vector3(mStrPosition[0] / 1000.0f, mStrPosition[1] / 1000.0f);
}

public struct sInternalAffairsTownData
{
    public byte mID;
    /// <summary>
    /// 都市Id
    /// </summary>
    public byte mTownID;
    /// <summary>
    /// 都市人口等级
    /// </summary>
    public byte mTownLv;
    public uint mTownNameStr;
    public uint mTownExplainStr;
    /// <summary>
    /// 升级所需声望值
    /// </summary>
    public uint mTownUpNeedRenown;
    /// <summary>
    /// 建筑位置最大数量
    /// </summary>
    public byte mTownSpace;
    /// <summary>
    /// 都市增产点数量
    /// </summary>
    public byte mPointAmount;
    /// <summary>
    /// 每次产量
    /// </summary>
    public ushort mGetTownValue;
    /// <summary>
    /// 随从上限数量
    /// </summary>
    public byte mMinionCount;
    /// <summary>
    /// 随从Npc Id
    /// </summary>
    public ushort mMinionNpcID;
    /// <summary>
    /// 随从可以tax的金额
    /// </summary>
    public ushort mMinionNpcValue;
    /// <summary>
    /// 该等级单个建筑位置的花费
    /// </summary>
    public uint mSpaceUpNeedRenown;

    public string GetTownNameStr => GText.Get(mTownNameStr);

    public string GetTownExplainStr => GText.Get(mTownExplainStr);
}
