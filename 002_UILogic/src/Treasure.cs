/*
 * Models one treasure dungeon kind. The constructor maps the kind to a role time-count kind and an
 * activity id, SetDungeonToGroup collects the kind's dungeons by difficulty, and the getters and
 * checks combine the Normal entry or a requested difficulty with player data. The day's battle
 * stage is PosX of the Normal dungeon plus the server dynamic flag status, minus 1; enemy icons,
 * names and warrior ids come from that stage. GetOpenAct asks ActiveSys about the activity, and
 * OpenAct and TreasureOpenTimeSubtitle are filled when the reply arrives.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Treasure
{
    public EDungeonKind mKind;
    public ERoleTimeCount TimeKind;
    public string TreasureOpenTimeSubtitle;
    /// <summary>
    /// One dungeon per difficulty, keyed by the dungeon's WarriorKind; once a difficulty has a
    /// dungeon, later ones for it are dropped.
    /// </summary>
    public Dictionary<ETreasureDifficult, sDungeon> Group;
    /// <summary>
    /// Written only by ActiveUpdateCallback, so it stays false until an activity reply arrives.
    /// </summary>
    public bool OpenAct;
    public ushort ActID;
    public Treasure(EDungeonKind kind)
    {
        Group = new Dictionary<ETreasureDifficult, sDungeon>();
        mKind = kind;
        // Kinds not listed in SetDateForKind leave TimeKind and ActID at their zero values.
        SetDateForKind();
    }
    //------------------------------Get----------------------------------
    public EServerDyn mServerDyn { get { return GetServerDyn(); } }
    public string Description { get { return GetDescription(); } }
    public string TreasureName { get { return GetTreasureName(); } }
    public DateTime NextTime
    {
        // Read from RoleCountSys on every access, so it reflects the latest stored count for
        // TimeKind.
        get { return GFunction.DelphiTimeToDateTime(Singleton<RoleCountSys>.Inst.GetRoleTimeCount((byte)TimeKind)); }
    }
    public ushort[] EnemyWarriorIDAy { get { return GetEnemyWarriorID(); } }
    public ushort TodayBattleStageID { get { return GetBattleStageID(); } }
    private void SetDateForKind()
    {
        switch (mKind)
        {
            case EDungeonKind.Money:
                TimeKind = ERoleTimeCount.TreasureMoney;
                ActID = 28;
                break;
            case EDungeonKind.Exp:
                TimeKind = ERoleTimeCount.TreasureExp;
                ActID = 29;
                break;
            case EDungeonKind.Reward:
                TimeKind = ERoleTimeCount.TreasureReward;
                ActID = 30;
                break;
            case EDungeonKind.Card:
                TimeKind = ERoleTimeCount.TreasureCard;
                ActID = 53;
                break;
            case EDungeonKind.MoneyEx:
                TimeKind = ERoleTimeCount.TreasureMoneyEx;
                ActID = 97;
                break;
            case EDungeonKind.ExpEx:
                TimeKind = ERoleTimeCount.TreasureExpEx;
                ActID = 98;
                break;
        }
    }

    public void SetDungeonToGroup(sDungeon data)
    {
        if (Group.ContainsKey((ETreasureDifficult)data.WarriorKind))
            return;
        Group.Add((ETreasureDifficult)data.WarriorKind, data);
    }

    public byte GetSurplusTime()
    {
        byte SurplusNum = 0;
        if (Group.Count == 0) return SurplusNum;
        if (!Group.ContainsKey((ETreasureDifficult)DifficultIndex.Normal)) return SurplusNum;
        // The remaining attempts are LimitTimes of the Normal dungeon minus the count
        // GetStageAttack reports for its LimitTimesIndex; for example, a limit of 3 with 1 attack
        // gives 2. Returns 0 when there is no Normal dungeon.
        SurplusNum = (byte)(Group[(ETreasureDifficult)DifficultIndex.Normal].LimitTimes - Singleton<GPlayerData>.Inst.GetStageAttack(Group[(ETreasureDifficult)DifficultIndex.Normal].LimitTimesIndex, 1));
        return SurplusNum;
    }

    public Sprite[] GetEnemyHeadIcon()
    {
        if (!Group.ContainsKey((ETreasureDifficult)DifficultIndex.Normal)) return null;
        // Only the Reward and Card kinds build icons; other kinds, or a missing Normal dungeon,
        // give null.
        if (mKind == EDungeonKind.Reward || mKind == EDungeonKind.Card)
        {
            List<Sprite> mData = new List<Sprite>();
            uint mCount = Singleton<GPlayerData>.Inst.GetServerDynamicFlag(mServerDyn).Status;
            // For example, PosX 500 with status 3 gives stage 502; the sum is cast to ushort.
            ushort BattleStageID = (ushort)(Group[(ETreasureDifficult)DifficultIndex.Normal].PosX + mCount - 1);
            var mSData = Singleton<GData>.Inst.GetBattleStageType(BattleStageID);
            var mEnemy = mSData.NpcAy;

            for (int i = 0; i < mEnemy.Length; i++)
            {
                // Slots with ID 0 are skipped, so the icon array can be shorter than NpcAy.
                if (mEnemy[i].ID == 0)
                    continue;
                var mEnemyData = Singleton<GData>.Inst.GetNpcBasicData(mEnemy[i].ID);
                // The name is H_ followed by the head icon number padded to four digits; for
                // example, 37 gives H_0037.
                string mIconName = string.Format("H_{0:0000}",Singleton<GData>.Inst.GetSimpleAppearanceData(mEnemyData.ModelAppear).HeadIcon);
                mData.Add(MonoSingleton<UGUIManager>.Inst.GetSprite(mIconName));
            }
            return mData.ToArray();

        }
        else
            return null;
    }
    private ushort[] GetEnemyWarriorID()
    {

        // Needs a Normal dungeon in Group, because TodayBattleStageID indexes it directly and the
        // dictionary indexer throws KeyNotFoundException when the key is missing.
        var EnemyAy = Singleton<GData>.Inst.GetBattleStageType(TodayBattleStageID).NpcAy;
        ushort[] NpcAy = new ushort[EnemyAy.Length];
        for (int i = 0; i < EnemyAy.Length; i++)
        {
            // Unlike the icon list, skipped slots keep their position as 0, so the result has
            // exactly one entry per NpcAy slot.
            if (EnemyAy[i].ID == 0)
                NpcAy[i] = 0;
            else
            {
                var value = Singleton<GData>.Inst.GetNpcValueData(EnemyAy[i].NpcValueID);
                NpcAy[i] = value.WarriorID;
            }
        }

        return NpcAy;
    }
    private ushort GetBattleStageID()
    {
        uint mCount = Singleton<GPlayerData>.Inst.GetServerDynamicFlag(mServerDyn).Status;
        ushort BattleStageID = (ushort)(Group[(ETreasureDifficult)DifficultIndex.Normal].PosX + mCount - 1);
        return BattleStageID;
    }
    private string GetTreasureName()
    {
        return Group.ContainsKey((ETreasureDifficult)DifficultIndex.Normal) ? GText.Get(Group[(ETreasureDifficult)DifficultIndex.Normal].Name) : string.Empty;
    }
    private string GetDescription()
    {
        // For Reward and Card, the description text is a format string whose placeholder receives
        // the joined enemy names. Both branches need a Normal dungeon.
        if (mKind == EDungeonKind.Reward || mKind == EDungeonKind.Card)
            return string.Format(GText.Get(Group[(ETreasureDifficult)DifficultIndex.Normal].Contents), GetEnemyName());
        else
            return GText.Get(Group[(ETreasureDifficult)DifficultIndex.Normal].Contents);
    }
    private string GetEnemyName()
    {
        string mData = string.Empty;
        uint mCount = Singleton<GPlayerData>.Inst.GetServerDynamicFlag(mServerDyn).Status;
        ushort BattleStageID = (ushort)(Group[(ETreasureDifficult)DifficultIndex.Normal].PosX + mCount - 1);
        var mSData = Singleton<GData>.Inst.GetBattleStageType(BattleStageID);
        var mEnemy = mSData.NpcAy;
        for (int i = 0; i < mEnemy.Length; i++)
        {
            if (mEnemy[i].ID == 0)
                continue;
            var mEnemyData = Singleton<GData>.Inst.GetNpcValueData(mEnemy[i].NpcValueID);
            if (mData == string.Empty)
            {
                mData = GFunction.GetWarName(mEnemyData.WarriorID);
            }
            else
            {
                // Names are joined with the 、 separator, with no separator before the first name.
                mData = mData + "、" + GFunction.GetWarName(mEnemyData.WarriorID);
            }
        }
        return mData;
    }
    public ushort GetTreasureLv(int DifficultIdx)
    {
        // Returns 0 for a difficulty with no dungeon.
        if (Group.ContainsKey((ETreasureDifficult)DifficultIdx))
            return Group[(ETreasureDifficult)DifficultIdx].Level;
        else
        {
            return 0;
        }
    }
    public EServerDyn GetServerDyn()
    {
        // Kinds other than Reward and Card also map to TreasureReward.
        switch (mKind)
        {
            case EDungeonKind.Reward:
                return EServerDyn.TreasureReward;
            case EDungeonKind.Card:
                return EServerDyn.TreasureCard;
            default:
                return EServerDyn.TreasureReward;
        }

    }
    //------------------------------Check----------------------------------
    public bool CheckMinLimitLv()
    {
        // Passes when the player's level is at least the Normal dungeon's Level, and also when
        // there is no Normal dungeon.
        if (Group.ContainsKey((ETreasureDifficult)DifficultIndex.Normal))
            if (Singleton<GPlayerData>.Inst.Lv >= Group[(ETreasureDifficult)DifficultIndex.Normal].Level)
                return true;
            else
                return false;
        else
            return true;
    }

    public bool CheckLastDungeonFlag(int DifficultIdx)
    {
        // Indices of 1 or less have no earlier difficulty and pass. For example, idx 2 checks the
        // PassStarFlag of difficulty 1. A failure shows a message box and returns false, while a
        // missing earlier dungeon passes.
        if (DifficultIdx - 1 < 1) return true;
        DifficultIdx--;
        if (Group.ContainsKey((ETreasureDifficult)DifficultIdx))
            if (Singleton<GPlayerData>.Inst.CheckStageAchieve(Group[(ETreasureDifficult)DifficultIdx].PassStarFlag))
                return true;
            else
            {
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.MidBox, GText.Get(230195));
                D.log("未通過前一難度");
                return false;
            }
        else
        {
            D.log("無前一難度資料");
            return true;
        }
    }

    public bool CheckNextDungeonLimitLv(int DifficultIdx)
    {
        // Checks the next difficulty and requires a level strictly above its Level, unlike the
        // at-least test in CheckMinLimitLv; passes when there is no next dungeon.
        DifficultIdx++;
        if (Group.ContainsKey((ETreasureDifficult)DifficultIdx))
            if (Singleton<GPlayerData>.Inst.Lv > Group[(ETreasureDifficult)DifficultIdx].Level)
                return true;
            else
                return false;
        else
            return true;
    }

    public bool CheckPassFlag(int DifficultIdx)
    {
        // False for a difficulty with no dungeon.
        if (Group.ContainsKey((ETreasureDifficult)DifficultIdx))
            return Singleton<GPlayerData>.Inst.CheckStageAchieve(Group[(ETreasureDifficult)DifficultIdx].PassStarFlag);
        else
            return false;
    }
    public bool CheckOpenFlag(int DifficultIdx)
    {
        if (Group.ContainsKey((ETreasureDifficult)DifficultIdx))
        {
            // An OpenFlag of 0 opens unconditionally; otherwise the stage achievement decides. A
            // missing difficulty passes.
            if (Group[(ETreasureDifficult)DifficultIdx].OpenFlag == 0)
                return true;
            else return Singleton<GPlayerData>.Inst.CheckStageAchieve(Group[(ETreasureDifficult)DifficultIdx].OpenFlag);
        }
        return true;
    }
    public void GetOpenAct()
    {
        // The answer arrives in ActiveUpdateCallback, so OpenAct and the subtitle change later,
        // not when this method returns.
        Singleton<ActiveSys>.Inst.Send_UpdateActive(ActID, ActiveUpdateCallback);
    }
    private void ActiveUpdateCallback(bool success, ActivePackage activePackage)
    {
        // A failed request sets OpenAct to false. On success this method only ever sets it to
        // true: when ActKind is 0, or when the server time is at or after the start and before the
        // end.
        if (!success)
        {
            OpenAct = false;
            return;
        }
        if (activePackage.ActKind == 0)
            OpenAct = true;
        if (activePackage.GetActStart() <= Singleton<GData>.Inst.ServerDateTime && activePackage.GetEndTime() > Singleton<GData>.Inst.ServerDateTime)
            OpenAct = true;
        // Loop kind 1 turns each nonzero day value from GetLoopDate into text through
        // GetWeekDateStr, joins the values with 、 and puts them into the subtitle format. Any
        // other loop kind clears the subtitle.
        if (activePackage.GetLoopKind() == 1)
        {
            byte[] mDate = activePackage.GetLoopDate();
            string mDetail = string.Empty;
            if (mDate != null)
                for (int i = 0; i < mDate.Length; i++)
                {
                    if (mDate[i] == 0)
                        continue;
                    if (mDetail == string.Empty)
                        mDetail = GFunction.GetWeekDateStr(mDate[i]);
                    else
                        mDetail = mDetail + "、" + GFunction.GetWeekDateStr(mDate[i]);
                }
            TreasureOpenTimeSubtitle = string.Format(GText.Get(21423), mDetail);
        }
        else
        {
            TreasureOpenTimeSubtitle = string.Empty;
            return;
        }
    }
}
