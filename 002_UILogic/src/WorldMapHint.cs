/*
 * Holds inspector-set references to a hint's RectTransform and its text label.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldMapHint : MonoBehaviour
{
    public RectTransform rect;
    public Text txt;
}
