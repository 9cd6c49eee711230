/*
 * A world boss list row. Before handing its row number and widgets, including a nested scroll
 * list, to WorldBossListSys, it records that number in Index; WorldBossIconUnit reads Index to
 * know its row.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class WorldBossListUnit : UIBehaviour, IUnitSetup
{

    [SerializeField]
    private sBossUnit mBossUnit;

    public int Index { get; private set; }

    #region IUnitSetup){
    public GameObject Unit
    {
        get { return this.gameObject; }
    }
    public void UpdateUnit(int Count)
    {
        //記錄Index
        Index = Count;
        Singleton<WorldBossListSys>.GetInstance().UpdateBossListUnit(Count, ref mBossUnit);
    }

    #endregion

    [Serializable]
    public struct sBossUnit
    {
        public Text mBossTag;
        public InfiniteScrollSys mScrollSys;
        public UiEffect.GradientColor mGrandienColor;
        public Text mHintText;
    }
}
