using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The parts of one pet icon: frame colour, star rank, growth level, picture, button and marks.
/// </summary>
[System.Serializable]
public struct sPetIcon
{
    public GameObject mSelf;
    public Image mColorLv;
    public Image mStarRank;
    public Text mGrowLv;
    public Image mIcon;
    public Button mBtnIcon;
    public GameObject mEquip;
    public GameObject mSelect;
}
