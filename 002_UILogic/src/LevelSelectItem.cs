using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One stage of an opened chapter on the chapter screen (UI 042): name, prompt, warrior, stars,
/// the clean button with its attack times, and three reward icons.
/// </summary>
public class LevelSelectItem : MonoBehaviour
{
    [Serializable]
    public struct LevelItem
    {
        /// <summary>
        /// The stage's root, moved under the opened chapter and back to the pool.
        /// </summary>
        public GameObject obj;
        /// <summary>
        /// Picks the stage.
        /// </summary>
        public Button Button_Level;
        public Text Text_LevelName;
        public Image Image_Prompt;
        public Text Text_Prompt;
        public Image Image_Frame;
        public Image Image_Warrior;
        public Image[] Star;
        public Button Button_Clean;
        public Image Image_Clean;
        public Text Text_Clean;
        public Text Text_AtkTime;
        public sItemIcon[] ItemAy;
    }

    public LevelItem mItem;
}
