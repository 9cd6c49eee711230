/*
 * One chat row holds its parts, set in the editor through SChatUnit. When the list asks a row to
 * show entry count, UpdateUnit finds screen 103 and hands it the index and the parts by ref, and
 * that screen fills every field.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// One message row of the chat room; the chat room screen (UI 103) fills it.
/// </summary>
public class ChatUnit : UIBehaviour, IUnitSetup
{
    [SerializeField]
    public SChatUnit chatItem = new SChatUnit();

    [System.Serializable]
    public struct SChatUnit
    {
        public GameObject ChatObj;
        public GameObject PnlChat;
        public Button Btn;
        public Button BtnIcon;
        public Button BtnItemInfo;
        public Button BtnPlaySound;
        public Image SpriteIcon;
        public Image SpriteChatBG;
        public Image SpriteChoose;
        public Image SpriteLine;
        public Image SpritePlaySound;
        public Image SpriteSoundIcon;
        public Image SpriteNewSound;
        public Text LblName;
        public Text LblContent;
        public Text LblTime;
        public Text LblVIPLV;
        public Text LblPlaySound;
        public AudioSource AudioSourcePlaySound;
    }

    public GameObject Unit
    {
        get { return gameObject; }
    }

    /// <summary>
    /// The row relies on screen 103 being open with that type, since the result is cast and called
    /// directly.
    /// </summary>
    public void UpdateUnit(int count)
    {
        var ui = (UI103_ChatRoom)MonoSingleton<UGUIManager>.Inst.GetUIComponent(103);
        ui.UpdateUnit(count, ref chatItem);
    }
}
