/*
 * Each frame after FightStart, steps every registered BattleFight; when all of them have removed
 * themselves through FightEnd, it locks again and sets BattleActShow's IsLock to false.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleFightManager : MonoSingleton<BattleFightManager>
{
    private List<BattleFight> mFightList = new List<BattleFight>();
    private bool isLock = true;

    void Update()
    {
        if (isLock)
        {
            return;
        }

        if (mFightList.Count > 0)
        {
            for (int i = 0; i < mFightList.Count; i++)
            {
                // A fight that ends here is removed mid-loop, so the next fight shifts into index
                // i and waits until the next frame.
                mFightList[i].StepRun();
            }
        }
        else
        {
            isLock = true;
            BattleActShow.Inst.IsLock = false;
        }
    }

    public void FightEnd(BattleFight fight)
    {
        if (mFightList.Contains(fight))
        {
            mFightList.Remove(fight);
        }
    }

    public void FightStart()
    {
        isLock = false;
    }

    public void AddBattleFight(BattleFight fight)
    {
        mFightList.Add(fight);
    }

    public void Clear()
    {
        isLock = true;
        mFightList.Clear();
    }
}
