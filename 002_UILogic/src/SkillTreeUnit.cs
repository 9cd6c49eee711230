/*
 * Holds four skill entries and sixteen line images, and lets the UI033_OfficeTalent in Main fill
 * them for the given count.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SkillTreeUnit : UIBehaviour, IUnitSetup
{
  public UI033_OfficeTalent Main;

  [SerializeField]
  public Image[] mLine = new Image[16];

  [SerializeField]
  private SkillTreeUnit.SSkillTreeUnit[] mItem = new SkillTreeUnit.SSkillTreeUnit[4];

  public GameObject Unit
  {
    get
    {
      return this.gameObject;
    }
  }

  public void UpdateUnit(int count)
  {
    // Main is a public field and must be assigned before the first update.
    this.Main.SetData(count, ref this.mItem, ref this.mLine);
  }

  [Serializable]
  public struct SSkillTreeUnit
  {
    public GameObject obj;
    public Image Image;
    public Image Select;
    public Text Num;
    public Button btn;
  }
}
