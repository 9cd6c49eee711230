/*
 * Holds the widget references for one blocked-chat row. It hands them by ref, with the row index,
 * to the UI103_ChatRoom component under id 103, which fills them in.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BlockChatUnit : UIBehaviour, IUnitSetup
{
    [SerializeField]
    public SBlockChatUnit blockChatItem = new SBlockChatUnit();

    [System.Serializable]
    public struct SBlockChatUnit
    {   
        public GameObject BlockChatObj;
        public Button DelBtn;
        public Image SpriteIcon;
        public Text LblBlockName;
        public Text LblBlockLv;
        public Text LblStatus;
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
        // This is a direct cast, so a component of another type throws InvalidCastException.
        var ui = (UI103_ChatRoom)MonoSingleton<UGUIManager>.Inst.GetUIComponent(103);
        ui.UpdateUnit(count, ref blockChatItem);
    }
}
