/*
 * A list cell holding three compound item slots. Each time the list shows a row, the cell passes
 * the slots by reference to the compound system's UI, which fills them for that row index.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 合成物Unit
/// </summary>
public class CompoundItemUnit : UIBehaviour, IUnitSetup
{
  [SerializeField]
  private CompoundUnit[] mItem = new CompoundUnit[3];

  [System.Serializable]
  public struct CompoundUnit
  {
    public sItemIcon mItem;
    public GameObject mDot;
    public GameObject GodEquip;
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
    // While the compound UI is not set, the call is skipped and the slots keep whatever they
    // showed before.
    if (Singleton<CompoundItemSys>.Inst.mUI != null)
      Singleton<CompoundItemSys>.Inst.mUI.UpdateUnit(count, ref mItem);
  }
}
