/*
 * A treasure row whose title, select and lock images and button are filled by UI060_Treasure for
 * the given count.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TreasureUnit : UIBehaviour, IUnitSetup
{
  [SerializeField]
  public TreasureUnit.TreasureItem Item = new TreasureUnit.TreasureItem();

  public GameObject Unit
  {
    get
    {
      return this.gameObject;
    }
  }

  public void UpdateUnit(int count)
  {
    // The screen is fetched on each update and receives Item by ref, so it writes straight into
    // this field.
    UI060_Treasure uiComponent = MonoSingleton<UGUIManager>.Inst.GetUIComponent(60) as UI060_Treasure;
    uiComponent.UpdateUnit(count, ref this.Item);
  }

  [Serializable]
  public struct TreasureItem
  {
    public Text Text_Title;
    public Image Image_Select;
    public Image Image_Lock;
    public Button Button_Item;
    public GameObject Obj_Item;
  }
}
