/*
 * Hands one row to the chat room screen (UI component 103), passing its serialized array of
 * picture buttons and icons (seven by default) by reference so that screen can fill them for the
 * row index.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PicBoxUnit : UIBehaviour, IUnitSetup
{
    [SerializeField]
    private SPicBoxUnit[] picBoxUnit = new SPicBoxUnit[7];

    public GameObject Unit { get { return gameObject; } }
    public void UpdateUnit(int count)
    {
        UI103_ChatRoom UI = (UI103_ChatRoom)UGUIManager.Inst.GetUIComponent(103);

        UI.UpdateUnit(count, ref picBoxUnit);
    }

    [System.Serializable]
    public struct SPicBoxUnit
    {
        public Button BtnPicBox;
        public Image Icon;
    }
}
