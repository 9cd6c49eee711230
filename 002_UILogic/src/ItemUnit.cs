/*
 * Fills a bag row's four item icons by handing the array by ref to the bag screen's current switch
 * view; if that view is not an IItemUnit, the row is left unchanged.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 物品
/// </summary>
public class ItemUnit : UIBehaviour, IUnitSetup
{

    [SerializeField]
    private sItemIcon[] mItem = new sItemIcon[4];
    
    #region IUnitSetup implementation
    public GameObject Unit
    {
        get { return this.gameObject; }
    }
    public void UpdateUnit(int count)
    {

        if (Singleton<BagSys>.Inst.BagUI.SwitchBagUI is IItemUnit)
        {
            (Singleton<BagSys>.Inst.BagUI.SwitchBagUI as IItemUnit).UpdateUnit(count, ref mItem);
        }
    }

    #endregion
}
