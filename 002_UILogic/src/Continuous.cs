/*
 * Wraps one dungeon record as a stage of a continuous challenge, then checks that stage against
 * the player's level, flags and current team. ContinuousGroup gathers the stages that share a
 * Group value and can sort them by StageNum. It takes its remaining attempts from a role-count
 * record that RoleCountSys returns asynchronously. The current stage is the first entry whose pass
 * flag is unset. Group-wide answers such as area open, name and sell id come from the first list
 * entry, so list order decides which stage speaks for the group.
 */
using UnityEngine;
using System.Collections.Generic;

public class Continuous
{
    //////////////////////////////////////
    //欄位
    public uint DungeonID;
    public EDungeonKind Kind; //副本類型
    public byte Group; //同類型副本所屬群組
    public byte StageNum; //副本階段數
    public uint TitleNameNum; //挑戰名稱
    public uint ContentNum; //挑戰敘述
    public uint GroupNameNum; //群組名稱
    public ushort ModelID;
    public int BattleStage; //戰鬥地圖ID
    public int NextContinuousNum;   //下個關卡ID
    public ushort PassPrize;    //通關獎勵
    public ushort LimitLv;  //等級限制
    public byte LimitTimes; //限制次數
    public ushort LimitTimesIndex;  //計數器Index
    
    public ESpecialStintKind SpecialStintKind;
    public byte SpecialStintValue;
    public ushort OpenFlag; //開啟條件
    public ushort PassFlag; //到達條件
    public ushort FinishFlag;   //通關條件
    public uint NoOpenFlagMsgNum;   //區域未開啟時的訊息
    public ushort AreaFlag; //區域開啟條件	
    public byte OsVerion;   //可挑戰版本
    public EUISell UISellNum; //增加次數的消費ID
    public bool OsVerionPass;   //檢查可挑戰版本

    /// <summary>
    /// A record of any other kind leaves DungeonID at 0 and every other field at its default;
    /// DungeonID == 0 is how ContinuousSys.DateInit discards such records.
    /// </summary>
    public Continuous(sDungeon date)
    {
        if (date.Kind != EDungeonKind.Continuous)
        {
            DungeonID = 0;
            return;
        }

        DungeonID = date.ID;
        Kind = date.Kind;
        // WarriorKind packs the group in its tens and the stage in its units, so 23 gives Group 2
        // and StageNum 3.
        Group = (byte)(date.WarriorKind / 10);
        StageNum = (byte)(date.WarriorKind % 10);
        TitleNameNum = date.Name;
        ContentNum = date.Contents;
        GroupNameNum = date.WarriorName;
        ModelID = date.ModelID;
        // Generic dungeon fields take new meanings here: PosX is the battle map, PosY the next
        // stage, the star flags become pass, finish and area flags, TwoStarName the locked message
        // and FixedPrize the sell id.
        BattleStage = date.PosX;
        NextContinuousNum = date.PosY;
        PassPrize = date.PassPrize;
        LimitLv = date.Level;
        LimitTimes = date.LimitTimes;
        LimitTimesIndex = date.LimitTimesIndex;
        SpecialStintKind = date.SpecialStintKind;
        SpecialStintValue = date.SpecialStintValue;
        OpenFlag = date.OpenFlag;
        PassFlag = date.PassStarFlag;
        FinishFlag = date.TwoStarFlag;
        NoOpenFlagMsgNum = date.TwoStarName;
        AreaFlag = date.ThreeStarFlag;
        OsVerion = date.OsVerion;
        UISellNum = (EUISell)date.FixedPrize;
    }

    /// <summary>
    /// Each read resolves the text again through GText; nothing is cached.
    /// </summary>
    public string TitleName { get { return GText.Get(TitleNameNum); } }
    public string Content { get { return GText.Get(ContentNum); } }
    public string GroupName { get { return GText.Get(GroupNameNum); } }
    public string NoOpenFlagMsg { get { return GText.Get(NoOpenFlagMsgNum); } }

    /// <summary>
    /// 檢查特殊條件是否有任一角色通過
    /// </summary>
    public bool NoOnePassSpecialKind()
    {
        // Returns true as soon as one member of the current team meets the special restriction,
        // and false when nobody does or when no restriction is set.
        bool checkPass = false;
        // A zero kind means no restriction, and the method then returns false.
        if (SpecialStintKind == 0) return checkPass;
        sBattlePosAy formation = Singleton<GPlayerData>.Inst.GetFormation(Singleton<GPlayerData>.Inst.GetNowTeam());

        // The loop starts at index 1, so slot 0 of the formation is never checked.
        for(int i = 1; i < formation.batMan.Length; i++)
        {
            // Slots whose WIdx is 255 are skipped before any warrior lookup.
            if (formation.batMan[i].WIdx == 255) continue;
            sWarriorType data = Singleton<GData>.Inst.GetWarriorData(Singleton<GPlayerData>.Inst.GetWarrior(formation.batMan[i].WIdx).ID);
            checkPass = GFunction.CheckSpecialKind(data, SpecialStintKind, SpecialStintValue);
            if (checkPass) return true;
        }

        return checkPass;
    }

    /// <summary>
    /// 取得敵人HeadIcon
    /// </summary>
    public Sprite[] GetEnemyHeadIcon()
    {
        List<Sprite> spList = new List<Sprite>();
        // BattleStage is narrowed to ushort for the stage table lookup.
        sStageNpc[] LevelStage = Singleton<GData>.Inst.GetBattleStageType((ushort)BattleStage).NpcAy;

        for (int i = 0; i < LevelStage.Length; i++)
        {
            // NPC entries with ID 0 add no sprite, so the result can be shorter than NpcAy.
            if (LevelStage[i].ID == 0) continue;

            sNpcBasic NpcData = Singleton<GData>.Inst.GetNpcBasicData(LevelStage[i].ID);
            // The head icon number is zero-padded to four digits, so 37 becomes "H_0037".
            string SpriteFileName = string.Format("H_{0:0000}", Singleton<GData>.Inst.GetSimpleAppearanceData(NpcData.ModelAppear).HeadIcon);
            spList.Add(MonoSingleton<UGUIManager>.Inst.GetSprite(SpriteFileName));
        }

        return spList.ToArray();
    }

    /// <summary>
    /// 檢查區塊開啟條件
    /// </summary>
    public bool CheckAreaFlag()
    {
        // An AreaFlag of 0 means there is no area requirement.
        if (AreaFlag != 0)
            return Singleton<GPlayerData>.Inst.CheckFlagAy(AreaFlag);

        return true;
    }

    /// <summary>
    /// 檢查開放條件
    /// </summary>
    public bool CheckOpenFlag()
    {
        // An OpenFlag of 0 means the stage is always open.
        if (OpenFlag == 0)
            return true;

        return Singleton<GPlayerData>.Inst.CheckFlagAy(OpenFlag);
    }

    /// <summary>
    /// 檢查每階段通關條件
    /// </summary>
    public bool CheckPassFlag()
    {
        // Unlike the other checks, there is no zero shortcut here; PassFlag goes straight to
        // CheckFlagAy.
        return Singleton<GPlayerData>.Inst.CheckFlagAy(PassFlag);
    }

    /// <summary>
    /// 檢查是否能挑戰
    /// </summary>
    public bool CheckChallenge()
    {
        // A stage can be challenged only while it is not yet passed and the level and flags allow
        // it; player level 30 with LimitLv 30 passes the level test.
        if (Singleton<GPlayerData>.Inst.Lv >= LimitLv && CheckOpenFlag() && CheckAreaFlag() && !CheckPassFlag())
            return true;

        return false;
    }
}

/// <summary>
/// 連續關卡群組
/// </summary>
public class ContinuousGroup
{
    public byte GroupID;
    public List<Continuous> ContinuousList;

    /// <summary>
    /// Stays at its default until CountCallback or SetRoleCountInfo supplies a record, so
    /// SurplusTime reads from that default before then.
    /// </summary>
    private sRoleCountInfo RoleCount;
    private ERoleCount mCountIndx;

    public byte SurplusTime { get { return GetSurplusTime(); } }
    public bool AreaOpen { get { return GetAreaOpen(); } }
    public string GroupName { get { return GetGroupName(); } }
    public ERoleCount CountIndx { get { return mCountIndx; } }
    /// <summary>
    /// The last stage's FinishFlag stands for the whole group, so the list must be sorted for this
    /// to mean the final stage.
    /// </summary>
    public ushort FinalFinishFlag
    {
        get
        {
            if (ContinuousList.Count != 0)
                return ContinuousList[ContinuousList.Count - 1].FinishFlag;
            else
                return 0;
        }
    }

    public uint FirstDungeonID
    {
        get
        {
            if (ContinuousList.Count != 0)
                return ContinuousList[0].DungeonID;
            else
                return 0;
        }
    }

    public ContinuousGroup(byte groupID)
    {
        GroupID = groupID;
        ContinuousList = new List<Continuous>();

        // The group id fixes which role-count index the group queries.
        SetCountIndex();
    }

    /// <summary>
    /// 列表排序
    /// </summary>
    public void ListSort()
    {
        // Sorts stages by ascending StageNum, which puts the first and last entries in the order
        // the group-level properties expect.
        ContinuousList.Sort(ContinuousSrot);
    }

    private int ContinuousSrot(Continuous a, Continuous b)
    {
        // Equal StageNum values compare as 0, and their relative order after List.Sort is not
        // guaranteed.
        if (a.StageNum > b.StageNum) return 1;
        else if (a.StageNum < b.StageNum) return -1;
        else return 0;
    }

    private void SetCountIndex()
    {
        // Only groups 1 to 5 get a count index; any other id keeps the enum's default value.
        switch (GroupID)
        {
            case 1:
                mCountIndx = ERoleCount.ContinueStage;
                break;
            case 2:
                mCountIndx = ERoleCount.ContinueStage2;
                break;
            case 3:
                mCountIndx = ERoleCount.ContinueStage3;
                break;
            case 4:
                mCountIndx = ERoleCount.ContinueStage4;
                break;
            case 5:
                mCountIndx = ERoleCount.ContinueStage5;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 清除群組内所有的PassFlag
    /// </summary>
    public void DelAllPassFlag()
    {
        // Clearing every pass flag makes CheckChallenge and GetNowContinuous treat the group as
        // starting from its first stage again.
        for (int i = 0; i < ContinuousList.Count; i++)
        {
            Singleton<GPlayerData>.Inst.DelFlag(ContinuousList[i].PassFlag);
        }
    }

    /// <summary>
    /// 重跑用 加上群組内所有的PassFlag
    /// </summary>
    public void AddAllPassFlag()
    {
        for (int i = 0; i < ContinuousList.Count; i++)
        {
            Singleton<GPlayerData>.Inst.AddFlag(ContinuousList[i].PassFlag);
        }
    }

    /// <summary>
    /// 取得次數資料
    /// </summary>
    public void GetRoleCount()
    {
        // The request is asynchronous; RoleCount changes only when CountCallback later succeeds.
        Singleton<RoleCountSys>.Inst.Send_RoleCountInfo((ushort)mCountIndx, CountCallback);
    }

    /// <summary>
    /// 取得次數回調
    /// </summary>
    private void CountCallback(bool success, Dictionary<ushort, sRoleCountInfo> infoAy)
    {
        if (!success)
            return;

        // A response without this group's index leaves the previous record untouched.
        if (infoAy.ContainsKey((ushort)mCountIndx))
            RoleCount = infoAy[(ushort)mCountIndx];
    }

    /// <summary>
    /// 刷新次數
    /// </summary>
    public void SetRoleCountInfo(sRoleCountInfo info)
    {
        RoleCount = info;
    }

    /// <summary>
    /// 檢查破關條件
    /// </summary>
    public bool CheckFinishFlag()
    {
        // A zero final flag counts as not finished.
        if (FinalFinishFlag == 0)
            return false;
        else
            return Singleton<GPlayerData>.Inst.CheckFlagAy(FinalFinishFlag);
    }

    private bool GetAreaOpen()
    {
        if (ContinuousList.Count == 0)
            return false;
        else
            return ContinuousList[0].CheckAreaFlag();
    }

    private string GetGroupName()
    {
        if (ContinuousList.Count == 0)
            return string.Empty;
        else
            return ContinuousList[0].GroupName;
    }

    private byte GetSurplusTime()
    {
        // Remaining attempts are Max minus Now, recomputed on each read: Max 5 and Now 2 give 3.
        return (byte)(RoleCount.Max - RoleCount.Now);
    }

    public bool CheckListCanChallenge()
    {
        // Returns true if any stage in the group can currently be challenged.
        for (int i = 0; i < ContinuousList.Count; i++)
        {
            if(ContinuousList[i].CheckChallenge())
                return true;
        }

        return false;
    }

    public Continuous GetStageContinuous(byte StageNum)
    {
        for (int i = 0; i < ContinuousList.Count; i++)
        {
            // Linear search by stage number; returns null when no stage matches.
            if(ContinuousList[i].StageNum == StageNum)
                return ContinuousList[i];
        }

        return null;
    }

    public Continuous GetNowContinuous()
    {
        // Returns the first stage whose pass flag is unset, or the last stage when all have
        // passed.
        for (int i = 0; i < ContinuousList.Count; i++)
        {
            if (ContinuousList[i].CheckPassFlag())
                continue;

            return ContinuousList[i];
        }

        // On an empty list the index is -1, which the List indexer rejects with an exception.
        return ContinuousList[ContinuousList.Count - 1];
    }

    public EUISell GetUISell()
    {
        // The group's purchase id comes from its first stage, or EUISell.None when the group is
        // empty.
        if (ContinuousList.Count == 0)
            return EUISell.None;
        else
            return ContinuousList[0].UISellNum;
    }
}
