/*
 * Holds the widget references for one buff row. UpdateUnit passes them by ref, with the row index,
 * to the UI007_Buf component fetched from UGUIManager under id 7, which fills them in.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BufUnit : UIBehaviour, IUnitSetup
{
    [SerializeField]
    public BufItem bufItem = new BufItem();
    
    [System.Serializable]
    public struct BufItem
    {   
        public GameObject BufObj;
        public Image SpriteBG;
        public Text LblName;
        public Text LblInfo;
        public Text LblEndingTime;
        public Button BtnCancel;
        public Button BtnIcon;
        public Image SpriteIcon;
    }

    public GameObject Unit
    {
        get
        {
            return gameObject;
        }
    }

    public void UpdateUnit(int count)
    {
        // This is a direct cast, so a component under id 7 of another type throws.
        var ui = (UI007_Buf)MonoSingleton<UGUIManager>.Inst.GetUIComponent(7);
        ui.UpdateUnit(count, ref bufItem);
    }
}
