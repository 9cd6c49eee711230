/*
 * Holds the references for two store entries and hands them to the store screen currently switched
 * in, which fills them for the given count. The unit keeps no data of its own; all content comes
 * from that screen through the ref array.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DragUnitG01 : UIBehaviour, IUnitSetup
{
  [SerializeField]
  private DragUnitG01.sStoreUnitG01[] mDragUnitG01 = new DragUnitG01.sStoreUnitG01[2];

  public GameObject Unit
  {
    get
    {
      return this.gameObject;
    }
  }

  public void UpdateUnit(int count)
  {
    // The cast gives null when the current switch store UI does not implement IStoreDragUnitG01,
    // and the method then returns with both entries unchanged.
    IStoreDragUnitG01 switchStoreUi = Singleton<StoreSys>.Inst.UI.SwitchStoreUI as IStoreDragUnitG01;
    if (!(switchStoreUi != null))
      return;
    switchStoreUi.UpdateDragUnitG01(count, ref this.mDragUnitG01);
  }

  [Serializable]
  public struct sStoreUnitG01
  {
    public sItemIcon ItemIcon;
    public Button Self;
    public Button IconBtn;
    public Text Name;
    public Text Info;
    public GameObject PriceObj;
    public Text Price;
    public Image PriceIcon;
    public GameObject TradeinPriceObj;
    public Text OriginalPirce;
    public Image OriginalPriceIcon;
    public Text TradeinPrice;
    public Image TradeinPriceIcon;
    public Image Suggest;
    public Text SuggestName;
    public Image SoldOut;
    public Text SoldOutName;
    public GameObject Mask;
  }
}
