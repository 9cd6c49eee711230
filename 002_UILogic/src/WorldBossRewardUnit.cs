/*
 * A reward row for the world boss list that forwards its row number and its serialized tag, icon,
 * name and item icons, by reference, to WorldBossListSys.UpdateBossRewardUnit.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class WorldBossRewardUnit : UIBehaviour, IUnitSetup
{

    [SerializeField]
    private sBossRewardUnit mBossRewardUnit;

    #region IUnitSetup){
    public GameObject Unit
    {
        get { return this.gameObject; }
    }
    public void UpdateUnit(int Count)
    {
        Singleton<WorldBossListSys>.GetInstance().UpdateBossRewardUnit(Count, ref mBossRewardUnit);
    }

    #endregion

    [Serializable]
    public struct sBossRewardUnit
    {
        public Text mBossTag;

        public Image mBossIcon;

        public Text mBossName;

        public sItemIcon[] mItemIcon;
    }
}
