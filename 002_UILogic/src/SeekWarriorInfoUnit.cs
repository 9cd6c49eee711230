/*
 * Passes one row of the seek warrior screen (UI component 73) to that screen, together with its
 * serialized array of warrior cells (twenty by default), which the screen fills for the row index.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SeekWarriorInfoUnit : UIBehaviour, IUnitSetup
{
    [SerializeField]
    private SeekWarriorInfoItem[] seekWarriorInfoItem = new SeekWarriorInfoItem[20];

    public GameObject Unit { get { return gameObject; } }

    public void UpdateUnit(int count)
    {
        UI073_SeekWarrior UI = (UI073_SeekWarrior)UGUIManager.Inst.GetUIComponent(73);

        UI.UpdateUnit(count, ref seekWarriorInfoItem);
    }

    [System.Serializable]
    public struct SeekWarriorInfoItem
    {
        public Button BtnWarrior;

        public Image WarriorValue;
        public Image WarriorIcon;
        public Image WarriorStar;
        public Text WarriorName;
		public Image BG;
		public Image BG_U;
		public Image BG_D;
    }
}
