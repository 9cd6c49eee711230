/*
 * Shows one battle prize row. UpdateUnit reads the prize at the row index from BattleResultSys,
 * and GetBattleRewardInfo turns it into an sRewardInfo. ItemIconManager.ProcessReward then writes
 * that into the icon widgets held in mUnit.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using static RewardSys;

public class BattlePrizeUnit : UIBehaviour, IUnitSetup
{
    private sPrizeReward mPrize;
    [SerializeField] sItemIcon mUnit = new sItemIcon();

    #region IUnitSetup 成員

    public GameObject Unit
    {
        get
        {
            return gameObject;
        }
    }

    public void UpdateUnit(int Count)
    {
        mPrize = Singleton<BattleResultSys>.Inst.GetPrizeReward(Count);

        sRewardInfo r = GetBattleRewardInfo(mPrize.ItemID, mPrize.Num);
        ItemIconManager.ProcessReward(ref mUnit, r);
    }
    private sRewardInfo GetBattleRewardInfo(ushort itemID, uint num)
    {
        sRewardInfo r = new sRewardInfo(Singleton<GData>.Inst.GetItemType(itemID), num);
        // For item IDs 15 and 50, num is read as a warrior data ID, not a count. A found warrior
        // shows as one unit with ColorLv = Rarity + 1, so Rarity 2 gives 3. Otherwise only the
        // name is replaced with fixed text.
        if (itemID == 15 || itemID == 50)
        {
            sWarriorType wt = Singleton<GData>.Inst.GetWarriorData((ushort)num);
            if (wt.ID > 0)
            {
                r.ID = wt.ID;
                r.Name = GText.Get(wt.Name);
                r.ColorLv = (byte)(wt.Rarity + 1);
                r.Num = 1;
                r.IsWarrior = true;
            }
            else
            {
                r.Name = GText.Get(21355);
            }
        }
        return r;
    }

    #endregion
}
