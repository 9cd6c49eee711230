/*
 * Runs a queue of step delegates against one shared sFightInfo. Each StepRun call either counts
 * the current wait down by Time.deltaTime, or, once the wait reaches zero or below, pops the first
 * step, runs it and uses its return value as the next wait in seconds. An empty queue makes
 * BattleFightManager drop this fight.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using DG.Tweening;

public class BattleFight
{
    public delegate float BattleStep(sFightInfo info);

    public bool IsCountTime = false;

    private sFightInfo mStepInfo;
    private List<BattleStep> mBattleStepList = new List<BattleStep>();
    private float mBattleStepWait = 0;

    public BattleFight()
    {
    }

    public List<BattleStep> GetStepList()
    {
        if (mBattleStepList == null)
        {
            mBattleStepList = new List<BattleStep>();
        }

        return mBattleStepList;
    }

    public void SetStepList(List<BattleStep> list)
    {
        mBattleStepList = list;
    }

    public void AddStepList(BattleStep step)
    {
        mBattleStepList.Add(step);
    }

    public void SetFightInfo(sFightInfo info)
    {
        mStepInfo = info;
    }

    public void StepRun()
    {
        if (mBattleStepWait <= 0)
        {
            if (mBattleStepList.Count > 0)
            {
                try
                {
                    BattleStep battleStep = mBattleStepList[0];
                    // The step is removed before it runs, so a step that throws is logged and not
                    // retried.
                    mBattleStepList.RemoveAt(0);

                    mBattleStepWait = battleStep(mStepInfo);

                    if (IsCountTime)
                    {
                        BattleSys.Inst.AddStepTime(mBattleStepWait);
                    }
                }
                catch (Exception e)
                {
                    D.error("Step Error : " + e.Message);
                }
            }
            else
            {
                BattleFightManager.Inst.FightEnd(this);
            }
        }
        else
        {
            // For example, a step that returns 0.5 holds the queue for about 25 calls at a
            // deltaTime of 0.02.
            mBattleStepWait -= Time.deltaTime;
        }
    }
}
