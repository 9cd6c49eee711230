/*
 * Holds a transform and image for one level-up model slot. UI127_Card places and fills them by ref
 * through LvUpModelPoint, keyed by the row index.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class CardLvUpModeUnit:UIBehaviour, IUnitSetup
{
    [SerializeField] CardMode mItem = new CardMode();
    [System.Serializable]
    public struct CardMode
    {
        public Transform Position;
        public Image Image;
    }
    #region IUnitSetup 成員

    public GameObject Unit
    {
        get
        {
            return gameObject;
        }
    }

    public void UpdateUnit(int count)
    {
        // The "as" cast yields null for another component type, and the next call then throws
        // NullReferenceException.
        UI127_Card ui = MonoSingleton<UGUIManager>.Inst.GetUIComponent(127) as UI127_Card;
        ui.LvUpModelPoint(count, ref mItem);        
    }
    #endregion
}
