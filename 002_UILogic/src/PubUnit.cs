/*
 * Passes one row of the pub and jail screen (UI component 12) to that screen's UpdateUnit.
 * SPubUnit is a class, so the screen works on the same object this cell holds and can call its
 * helpers to set the button, selection mark and icons.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PubUnit : UIBehaviour, IUnitSetup
{
    [SerializeField]
    public SPubUnit pubItem = new SPubUnit();

    public GameObject Unit { get { return gameObject; } }
    public void UpdateUnit(int count)
    {
        UI012_PubAndJail UI = (UI012_PubAndJail)UGUIManager.Inst.GetUIComponent(12);

        UI.UpdateUnit(count, pubItem);
    }

    [System.Serializable]
    public class SPubUnit
    {
        public GameObject PubObj;
        public Button Btn;
        public Image SpriteBG;
        public Image SpriteSelect;
        public Image SpriteIcon;
        public Image SpriteStar;
        public Text RemainTime;

        /// <summary>
        /// A kind of 0 hides the button, and any higher kind shows it.
        /// </summary>
        public void SetBtn(byte kind)
        {
            if (kind > 0)
            {
                Btn.gameObject.SetActive(true);
            }
            else
            {
                Btn.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Marks the row as selected only when its index equals the static PubSys.NowSelect.
        /// </summary>
        public void SetSelect(int idx)
        {
            if (idx == PubSys.NowSelect)
            {
                SpriteSelect.gameObject.SetActive(true);
            }
            else
            {
                SpriteSelect.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// A warrior ID of 0 clears the icon and hides the star. Otherwise the icon, background and
        /// star come from the warrior's data with the rarity shifted by one, so rarity 2 picks
        /// colour and star level 3.
        /// </summary>
        public void SetIcon(ushort warriorID)
        {
            if (warriorID > 0)
            {
                sWarriorType warriorData = Singleton<GData>.Inst.GetWarriorData(warriorID);

                SpriteIcon.overrideSprite = GFunction.GetWarriorIcon(warriorID);
                SpriteBG.overrideSprite = GFunction.GetColorLvIcon((byte)(warriorData.Rarity + 1));
                SpriteStar.gameObject.SetActive(true);
                SpriteStar.overrideSprite = GFunction.GetRankStarIcon((byte)(warriorData.Rarity + 1));
            }
            else
            {
                SpriteIcon.overrideSprite = null;
                SpriteStar.gameObject.SetActive(false);
            }
        }
    }
}
