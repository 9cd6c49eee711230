/*
 * Hands one row of the chat room screen's post box list to UI component 103, which fills the row's
 * serialized array of cells (five by default) for the given row index.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PostBoxUnit : UIBehaviour, IUnitSetup
{
    [SerializeField]
    public SPostBoxUnit[] postBoxUnit = new SPostBoxUnit[5];

    public GameObject Unit { get { return gameObject; } }

    public void UpdateUnit(int count)
    {
        UI103_ChatRoom UI = (UI103_ChatRoom)UGUIManager.Inst.GetUIComponent(103);

        UI.UpdateUnit(count, ref postBoxUnit);
    }

    [System.Serializable]
    public struct SPostBoxUnit
    {
        public GameObject PostBoxObj;
        public Button BtnPostBox;
        public Image Icon;
        public Image ColorLv;
        public Image StarLv;
        public Text WarriorLV;
        public Image MuitlImage;
        public Text Name;
        public Text StrengthenLv;

        /// <summary>
        /// Shows or hides every visual part of one cell at once, so a slot with nothing to show can
        /// be blanked while PostBoxObj itself stays active.
        /// </summary>
        public void ShowCell(bool isShow)
        {
            BtnPostBox.gameObject.SetActive(isShow);
            Icon.gameObject.SetActive(isShow);
            ColorLv.gameObject.SetActive(isShow);
            StarLv.gameObject.SetActive(isShow);
            WarriorLV.gameObject.SetActive(isShow);
            MuitlImage.gameObject.SetActive(isShow);
            Name.gameObject.SetActive(isShow);
            StrengthenLv.gameObject.SetActive(isShow);
        }
    }
}
