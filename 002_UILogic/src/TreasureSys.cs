/*
 * Keeps one Treasure for each dungeon kind that has dungeons. Init builds a Treasure for each of
 * the six kinds, files every dungeon listed in DungeonSys.AllTreasureDate under its kind and drops
 * kinds left without dungeons. It then requests each activity and the role time counts. After
 * Init, Data can be shorter than TreasureKind, so GetTreasure looks treasures up by kind instead
 * of by position.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TreasureSys : Singleton<TreasureSys>
{
    private readonly byte[] TreasureKind = new byte[] { (byte)EDungeonKind.Money, (byte)EDungeonKind.Exp, (byte)EDungeonKind.Reward, (byte)EDungeonKind.Card, (byte)EDungeonKind.MoneyEx, (byte)EDungeonKind.ExpEx };
    /// <summary>
    /// Same order as TreasureKind; FirstGetActTime sends all six as one request.
    /// </summary>
    private readonly byte[] Time = new byte[] { (byte)ERoleTimeCount.TreasureMoney, (byte)ERoleTimeCount.TreasureExp, (byte)ERoleTimeCount.TreasureReward, (byte)ERoleTimeCount.TreasureCard, (byte)ERoleTimeCount.TreasureMoneyEx, (byte)ERoleTimeCount.TreasureExpEx };
    public Treasure[] Data;
    protected override void Init()
    {
        InitTreasure();
        SetTreasure();
        // Has to follow SetTreasure, because filing relies on Data still having one entry per
        // TreasureKind position.
        DataCheckIsEmpty();
        GetActTime();
        FirstGetActTime();
    }
    private void InitTreasure()
    {
        Data = new Treasure[TreasureKind.Length];
        for (byte i = 0; i < TreasureKind.Length; i++)
        {
            Data[i] = new Treasure((EDungeonKind)TreasureKind[i]);
        }
    }
    private void SetTreasure()
    {
        for (int i = 0; i < MonoSingleton<DungeonSys>.Inst.AllTreasureDate.Count; i++)
        {
            uint mDungeonID = MonoSingleton<DungeonSys>.Inst.AllTreasureDate[i];
            sDungeon mDungeonData = Singleton<GData>.Inst.GetDungeon(mDungeonID);
            DataSetTreasure(mDungeonData);
        }
    }
    private void DataSetTreasure(sDungeon DungeonData)
    {
        byte id = (byte)DungeonData.Kind;
        // The Data index is Kind minus 4; the index is checked with CheckAyIdx before the dungeon
        // is filed.
        var idx = id - 4; //byte max255
        if (GFunction.CheckAyIdx(Data, idx))
            Data[idx].SetDungeonToGroup(DungeonData);
    }
    /// <summary>
    /// 檢查有無相同等級關卡
    /// </summary>
    private void DataCheckIsEmpty()
    {
        List<Treasure> mTemp = new List<Treasure>(Data);
        for (int i = mTemp.Count - 1; i >= 0; i--)
        {
            if (mTemp[i].Group.Count == 0)
                mTemp.Remove(mTemp[i]);
        }
        Data = mTemp.ToArray();
    }
    public void FirstGetActTime()
    {
        // The callback only logs on success; Treasure.NextTime reads these kinds from
        // RoleCountSys.
        Singleton<RoleCountSys>.Inst.Send_RoleTimeCountInfo(Time, delegate (bool success, Dictionary<byte, sRoleTimeCountInfo> infoAy)
            {
                if (!success)
                    return;
                D.warn("FirstGetActTime Success");
            });

    }
    private void GetActTime()
    {
        for (int i = 0; i < Data.Length; i++)
        {
            Data[i].GetOpenAct();
        }
    }
    public void RefreshActTime()
    {
        GetActTime();
    }

    /// <summary>
    /// The answer to UI060's sweep (5-8): the prizes (count byte, sPrizeReward each), shown on the
    /// reward screen as a stage's sweep shows them.
    /// </summary>
    public void RecMsg_Clean(ref TNetMsg Msg)
    {
        // Rewards are passed on sorted, and the reward UI opens with a fixed title text.
        Singleton<RewardSys>.Inst.SetRewardData(TPacket.GetBufToTypeAy<sPrizeReward>(ref Msg.Value), RewardSys.eSortKind.Sort, false);
        Singleton<RewardSys>.Inst.OpenRewardUI(GText.Get(20109), RewardSys.eOpenKind.OpenUI);
    }

    public Treasure GetTreasure(EDungeonKind kind)
    {
        // Returns null for a kind that has no Treasure in Data, including kinds dropped for having
        // no dungeons.
        for (int i = 0; i < Data.Length; i++)
        {
            if (Data[i].mKind == kind)
                return Data[i];
        }
        return null; ;
    }
}
