using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One card of a card set on the card screen (UI 127): warrior icon, quality frame and name.
/// </summary>
[System.Serializable]
public struct CardInfoPic
{
    public GameObject Self;
    public Image Icon;
    public Image ColorLv;
    public Text Name;
}
