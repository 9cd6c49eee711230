/*
 * Holds inspector-set references to a town icon, name label, background and lock.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldMapLock : MonoBehaviour
{
    public RawImage Icon;
    public Image textBack;
    public Text townName;
    public Image Lock;
}
