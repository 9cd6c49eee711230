/*
 * A chat row for system messages. UI103_ChatRoom fills systemMSGUnit by ref for the given count,
 * using the struct's content and icon helpers.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SystemMSGUnit : UIBehaviour, IUnitSetup
{
  [SerializeField]
  public SystemMSGUnit.SSystemMSGUnit systemMSGUnit = new SystemMSGUnit.SSystemMSGUnit();

  public GameObject Unit
  {
    get
    {
      return this.gameObject;
    }
  }

  public void UpdateUnit(int count)
  {
    UI103_ChatRoom uiComponent = (UI103_ChatRoom) MonoSingleton<UGUIManager>.Inst.GetUIComponent(103);
    uiComponent.UpdateUnit(count, ref this.systemMSGUnit);
  }

  [Serializable]
  public struct SSystemMSGUnit
  {
    public GameObject ChatObj;
    public GameObject PnlSystem;
    public Text LblSystem;
    public Image SpriteSystem;

    public void SetContent(string Text)
    {
      this.LblSystem.text = Text;
    }

    public void SetIcon(byte channel)
    {
      // Only channel 6 shows the system panel and every other value hides it, so each call sets
      // the panel either way.
      if ((int) channel == 6)
        this.PnlSystem.gameObject.SetActive(true);
      else
        this.PnlSystem.gameObject.SetActive(false);
    }
  }
}
