using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The parts of one warrior head icon: its root, the warrior picture and the tick mark.
/// </summary>
[System.Serializable]
public struct sHeadIcon
{
    public GameObject Obj_Head;
    public Image Image_WarriorHead;
    public Image Image_Tick;
}
