/*
 * Holds two sworn entries and has UI113_Sworn fill each of them for the same count, one call per
 * entry.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SwornUnit : UIBehaviour, IUnitSetup
{
  [SerializeField]
  private SwornUnit.SwornItem[] mItem = new SwornUnit.SwornItem[2];

  public GameObject Unit
  {
    get
    {
      return this.gameObject;
    }
  }

  public void UpdateUnit(int count)
  {
    // A direct cast, so a component of another type throws InvalidCastException instead of giving
    // null; the ref lets the screen write into each array element in place.
    UI113_Sworn uiComponent = (UI113_Sworn) MonoSingleton<UGUIManager>.Inst.GetUIComponent(113);
    for (int index = 0; index < this.mItem.Length; ++index)
      uiComponent.UpdateUnit(count, ref this.mItem[index]);
  }

  [Serializable]
  public struct SwornItem
  {
    public Text roleName;
    public Text roleWrName;
    public Text roleLv;
    public Text DearValue;
    public Text TimeValue;
    public Image rolePic;
    public Button Button_Chapter;
    public Button Status1B01;
    public Button Status1B02;
    public Button Status2B03;
    public Button FriendInfoImgBtn;
    public GameObject StatusBtnObj;
  }
}
