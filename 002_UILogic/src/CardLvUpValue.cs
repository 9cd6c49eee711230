using UnityEngine.UI;

/// <summary>
/// One row of a card's level-up values on the card screen (UI 127): level, effect and score.
/// </summary>
[System.Serializable]
public struct CardLvUpValue
{
    public Text Lv;
    public Text Effect;
    public Text Socre;
}
