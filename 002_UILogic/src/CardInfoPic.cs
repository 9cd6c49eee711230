using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One card picture of a card set: its root, warrior icon, colour frame and name.
/// </summary>
[System.Serializable]
public struct CardInfoPic
{
    public GameObject Self;
    public Image Icon;
    public Image ColorLv;
    public Text Name;
}
