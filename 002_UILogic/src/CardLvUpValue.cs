using UnityEngine.UI;

/// <summary>
/// One row of the card level-up values: level, effect and score texts.
/// </summary>
[System.Serializable]
public struct CardLvUpValue
{
    public Text Lv;
    public Text Effect;
    public Text Socre;
}
