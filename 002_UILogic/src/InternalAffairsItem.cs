/*
 * Holds the inspector-assigned widgets of one internal affairs entry: prompt text, building
 * picture as Image and RawImage with buttons, reward, and name.
 */
using UnityEngine.UI;
using UnityEngine;

public class InternalAffairsItem :MonoBehaviour {
    public GameObject Root;
    /// <summary>提示文字背景物件，提示需前往城裡蓋建築物 ex. 需前往西門町蓋神社</summary>
    public Text Text_Prompt;

    public Image Image_Edifice;
    public Button Button_Img_Edifice;

    public RawImage Raw_Edifice;
    public Button Button_Raw_Edifice;

    public Image Image_Reward;
    public Button Button_Reward;

    public Text Text_Name;
}
