/*
 * Passes one row of the chat room's private chat list to UI component 103 by reference, and gives
 * that screen small helpers that toggle parts of the row.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PrivateChatUnit : UIBehaviour, IUnitSetup
{
    [SerializeField]
    public SPrivateChatUnit privateChatItem = new SPrivateChatUnit();

    public GameObject Unit { get { return gameObject; } }
    public void UpdateUnit(int count)
    {
        UI103_ChatRoom UI = (UI103_ChatRoom)UGUIManager.Inst.GetUIComponent(103);

        UI.UpdateUnit(count, ref privateChatItem);
    }

    [System.Serializable]
    public struct SPrivateChatUnit
    {
        public GameObject PrivateChatObj;
        public Button Btn;
        public Image SpriteChoose;
        public Image SpriteIcon;
        public Text LblVIPLV;
        public Image Dot;
        public GameObject PnlPrivateInfo;
        public Button DelBtn;
        public Button InfoBtn;

        /// <summary>
        /// Any non-zero channel shows the button, and channel 0 hides it.
        /// </summary>
        public void SetBtn(byte channel)
        {
            if (channel > 0)
            {
                Btn.gameObject.SetActive(true);
            }
            else
            {
                Btn.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// The icon appears only for the system message type, so a system row shows it and every
        /// other channel hides it.
        /// </summary>
        public void SetIcon(byte channel)
        {
            if (channel == (byte)eMsgType.SYSTEM)
            {
                SpriteIcon.gameObject.SetActive(true);
            }
            else
            {
                SpriteIcon.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Shows the new-message dot when isNew is true and hides it otherwise.
        /// </summary>
        public void SetDot(bool isNew)
        {
            if (isNew)
            {
                Dot.gameObject.SetActive(true);
            }
            else
            {
                Dot.gameObject.SetActive(false);
            }
        }
    }
}
