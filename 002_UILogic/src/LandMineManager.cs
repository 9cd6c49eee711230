using UnityEngine;

/// <summary>
/// Random encounters in the outskirts: each move the player makes in a block that has land mines
/// (sLandMine of the scene and block) rolls its rate once a block step; a hit picks one of the
/// block's battles by their rates (day or night battle) and asks the server for it.
/// </summary>
public class LandMineManager : Singleton<LandMineManager>
{
    /// <summary>
    /// Distance walked between two rolls.
    /// </summary>
    private const float STEP_DISTANCE = GConst.TERRAIN_BLOCK_OFFSET_SIZE;
    /// <summary>
    /// Night runs from NIGHT_START to DAY_START o'clock, server time.
    /// </summary>
    private const int NIGHT_START = 18;
    private const int DAY_START = 6;

    private Vector2 mLastPos;
    private float mWalked;
    private bool mHasLast;

    public void UpdateRate(float x, float z)
    {
        Vector2 pos = new Vector2(x, z);
        if (!mHasLast)
        {
            mLastPos = pos;
            mHasLast = true;
            return;
        }
        mWalked += Vector2.Distance(mLastPos, pos);
        mLastPos = pos;
        if (mWalked < STEP_DISTANCE)
        {
            return;
        }
        mWalked = 0f;
        if (MonoSingleton<BattleSys>.Inst.isSendSimpleBattle || MonoSingleton<BattleSys>.Inst.IsInBattle)
        {
            return;
        }
        sLandMine mine = Singleton<GData>.Inst.GetLandMine(MonoSingleton<SceneSys>.Inst.SceneID, GFunction.GetBlockNo(x, z));
        if (mine.Rate == 0 || mine.sBattleAy == null || Random.Range(0, 100) >= mine.Rate)
        {
            return;
        }
        int roll = Random.Range(0, 100);
        int total = 0;
        for (int i = 0; i < mine.sBattleAy.Length && i < GConst.MAX_LANDMINE_KIND; i++)
        {
            total += mine.sBattleAy[i].typeRate;
            if (roll < total)
            {
                int hour = Singleton<GData>.Inst.ServerDateTime.Hour;
                bool night = hour >= NIGHT_START || hour < DAY_START;
                ushort battleID = night ? mine.sBattleAy[i].NightSimpleBattleID : mine.sBattleAy[i].DaySimpleBattleID;
                if (battleID != 0)
                {
                    MonoSingleton<BattleSys>.Inst.isSendSimpleBattle = true;
                    MonoSingleton<BattleSys>.Inst.SendBattleStart(battleID);
                }
                return;
            }
        }
    }
}
