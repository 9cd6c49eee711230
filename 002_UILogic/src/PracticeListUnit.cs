/*
 * Passes its row references by ref to UI025_WarriorPractice, which fills them for the given count.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PracticeListUnit : UIBehaviour, IUnitSetup
{
  private UI025_WarriorPractice UI025;
  [SerializeField]
  private PracticeListUnit.SWarriorListUnit mItem = new PracticeListUnit.SWarriorListUnit();

  public GameObject Unit
  {
    get
    {
      return this.gameObject;
    }
  }

  public void UpdateUnit(int count)
  {
    // The screen is fetched again on every update rather than once, and the field keeps the latest
    // result.
    this.UI025 = MonoSingleton<UGUIManager>.Inst.GetUIComponent(25) as UI025_WarriorPractice;
    this.UI025.SetData(count, ref this.mItem);
  }

  [Serializable]
  public struct SWarriorListUnit
  {
    public Text Lv;
    public Image HeadImge;
    public Image Block;
    public Button Select;
    public Image Star;
  }
}
