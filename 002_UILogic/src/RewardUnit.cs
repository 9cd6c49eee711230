/*
 * Fills one row of reward icons from RewardSys. Slots past the reward count are closed. When
 * dynamic display is on, each filled slot's button is added once to a shared list and shrunk to
 * zero scale.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;

public class RewardUnit : UIBehaviour, IUnitSetup
{
	private ushort					mRewardIdx;
	private RewardSys.sRewardInfo	mRewardInfo;

	[SerializeField]
	private sItemIcon[]				mReward = null;


	public GameObject Unit	{	get { return gameObject; }	}
	public void UpdateUnit(int count)
	{
		for (int i = 0; i < mReward.Length; i++)
		{
			// Each row counts five rewards, so row 2 slot 3 reads reward 13.
			mRewardIdx = (ushort)(count * 5 + i);
			if (mRewardIdx < Singleton<RewardSys>.Inst.GetRewardCount())
			{
				mRewardInfo = Singleton<RewardSys>.Inst.GetRewardData(mRewardIdx);
				ItemIconManager.ProcessReward(ref mReward[i], mRewardInfo);
				if (Singleton<RewardSys>.Inst.IsDynamicShow)
				{
					if (!Singleton<RewardSys>.Inst.DynamicShowList.Contains(mReward[i].Button.gameObject))
						Singleton<RewardSys>.Inst.DynamicShowList.Add(mReward[i].Button.gameObject);

					mReward[i].Button.transform.localScale = Vector3.zero;
				}
			}
			else
			{
				ItemIconManager.ProcessClose(ref mReward[i]);
			}
		}
	}
}
