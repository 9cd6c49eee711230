/*
 * A list cell holding the single top-info slot. It passes that slot by reference to the compound
 * system's UI, which fills it for the given row index.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CompoundTopInfoUnit : UIBehaviour, IUnitSetup
{
  [SerializeField]
  private TopInfoUnit mItem = new TopInfoUnit();

  [System.Serializable]
  public struct TopInfoUnit
  {
    public GameObject mUnitObj;
    public sItemIcon mItem;
    public GameObject Adorn;
  }

  public GameObject Unit
  {
    get
    {
      return gameObject;
    }
  }

  //更新Unit
  public void UpdateUnit(int count)
  {
    if (Singleton<CompoundItemSys>.Inst.mUI != null)
      Singleton<CompoundItemSys>.Inst.mUI.UpdateTopUnit(count, ref mItem);
  }
}
