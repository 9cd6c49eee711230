/*
 * Serializable bundle of the widgets that make up one item icon, so they can be assigned in the
 * inspector; WorldBossListSys passes these by ref to ItemIconManager, which fills or closes them.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class sItemIcon
{
    public GameObject               Self;
    public Button                   Button;
    public Text                     Name;
    public Text                     Num;
    public Text                     StrengthenLv;
    public Image                    Icon;
    public Image                    ColorLv;
    public Image                    NewTip;
    public GameObject               Select;
    public Image                    MuitlImage;
	public GameObject               GetCard;
    public Image                    Compare;
    public GameObject               Wearing;
    public Text                     WearText;
    public Image StarLv;
    public Image                    Fate;
    public ImageAnimation EffectAnimation;
};
