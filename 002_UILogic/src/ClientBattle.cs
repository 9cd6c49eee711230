/*
 * Stores one pending client battle. SetClientBattle copies its parameters and arms a wait flag.
 * TrigBattle passes them to BattleSys.ClientBattle once, then Clear resets everything even if that
 * call throws.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ClientBattle
{
	private bool mIsWait;

	private sBattleLimit mBattlelimit;

	private ushort mPlayerBattleNo;

	private ushort[] mBattleNoAy;

	private byte mPlayerIndex;

	private byte mViceIndex;

	public ClientBattle()
	{
		mIsWait = false;
		mBattlelimit = new sBattleLimit(false);
		mBattleNoAy = null;
		mPlayerIndex = 0;
		mViceIndex = 0;
		mPlayerBattleNo = 0;
	}

	public void Clear()
	{
		mIsWait = false;
		mBattlelimit.Clear();
		mBattleNoAy = null;
		mPlayerIndex = 0;
		mViceIndex = 0;
		mPlayerBattleNo = 0;
	}

	public void SetClientBattle(sBattleLimit battleLimit, int battleNum, byte playerIndex, byte viceIndex, ushort playerBattleNo, params ushort[] battleNo)
	{
		// A null or empty battle list returns early, so any earlier setup stays armed or disarmed
		// as it was.
		if (battleNo == null)
		{
			return;
		}
		if (battleNo.Length == 0)
		{
			return;
		}
		mIsWait = true;
		// The list is copied element by element, so later edits to the caller's array don't change
		// the stored list.
		mBattleNoAy = new ushort[battleNo.Length];
		for (int i = 0; i < battleNo.Length; i++)
		{
			mBattleNoAy[i] = battleNo[i];
		}
		mBattlelimit = battleLimit;
		mPlayerIndex = playerIndex;
		mPlayerBattleNo = playerBattleNo;
		mViceIndex = viceIndex;
	}

	public void TrigBattle()
	{
		if (mIsWait)
		{
			try
			{
				MonoSingleton<BattleSys>.Inst.ClientBattle(mBattlelimit, mPlayerIndex, mViceIndex, mPlayerBattleNo, mBattleNoAy);
			}
			finally
			{
				Clear();
			}
		}
	}
}
