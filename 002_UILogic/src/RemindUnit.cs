/*
 * Passes one row of the reminder screen (UI component 115) to that screen by reference, so it can
 * fill the row's labels, icon, and OK and cancel buttons for the given index.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class RemindUnit : UIBehaviour, IUnitSetup
{
    [SerializeField]
    public RemindItem remindItem = new RemindItem();

    public GameObject Unit { get { return gameObject; } }
    public void UpdateUnit(int count)
    {
        UI115_Remind UI = (UI115_Remind)UGUIManager.Inst.GetUIComponent(115);

        UI.UpdateUnit(count, ref remindItem);
    }

    [System.Serializable]
    public struct RemindItem
    {
        public GameObject RemindObj;
        public Text LblName;
        public Text LblNickName;
        public Text LblContent;
        public Text LblEndingTime;
        public Text LblOK;
        public Text LblCancel;
        public Button BtnIcon;
        public Image SpriteIcon;
        public Button BtnOK;
        public Button BtnCancel;
    }

}
