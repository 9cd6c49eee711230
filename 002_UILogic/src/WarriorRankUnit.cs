/*
 * A list row that does no work itself: each UpdateUnit passes its row index and, by reference, its
 * serialized title, property texts and mask to UI024_OfficePreveiw.SetData.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class WarriorRankUnit : UIBehaviour, IUnitSetup
{
    [SerializeField]
    private SWarriorRankUnit mItem;

    public UI024_OfficePreveiw Main;

    #region IUnitSetup implementation

    public GameObject Unit
    {
        get { return this.gameObject; }
    }

    public void UpdateUnit(int count)
    {
        Main.SetData(count, ref mItem);
    }
    #endregion
    [Serializable]
    public struct SWarriorRankUnit
    {
        public Text Title;

        public Text[] Prop;

        public GameObject Mask;
    }
}
