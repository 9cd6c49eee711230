/*
 * An icon cell nested inside a world boss list row. On each UpdateUnit it passes the parent row's
 * recorded Index, its own cell number and its widgets by reference to WorldBossListSys, so the
 * parent row must have been updated first.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class WorldBossIconUnit : UIBehaviour, IUnitSetup
{

    [SerializeField]
    private sBossIconUnit mBossIconUnit;

    [SerializeField]
    private WorldBossListUnit mParentUnit;

    #region IUnitSetup){
    public GameObject Unit
    {
        get { return this.gameObject; }
    }
    public void UpdateUnit(int Count)
    {        
        Singleton<WorldBossListSys>.GetInstance().UpdateBossListIconUnit(mParentUnit.Index, Count, ref mBossIconUnit);
    }

    #endregion

    [Serializable]
    public struct sBossIconUnit
    {
        public Image mBossIcon;

        public Button mBossBtn;

        public Text mBossName;
    }

}
