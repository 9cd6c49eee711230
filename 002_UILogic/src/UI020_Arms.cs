/*
 * Arms panel for resource UI020, whose shown logic toggles the ArmsInfor view and navigates:
 * Close_UI returns straight to the main UI, while Last_UI steps back one page.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI020_Arms : BaseUGUI
{
    [System.Serializable]
    public struct MainBlock
    {
        public Text Grow;
        public Button btn;
        public Text btnName;
    }
    [System.Serializable]
    private enum BtnState
    {
        Learn = 0,
        Change,
        Useing
    }
    public MainBlock[] MainBlockObj;
    public GameObject ChanePage;
    public GameObject ArmTreePage;

    public GameObject ArmsInfor;
    public Text TopCostRed;
    public Text TopCostBlue;

    /// <summary>
    /// Page arguments are accepted but have no effect when the panel is shown.
    /// </summary>
    protected override void OnShow(int[] pageAy)
    {

    }

    //共用==============================================================
    public void ArnsView(bool open)
    {        
        // The flag maps directly onto the visibility of ArmsInfor.
        if (open)
        {
            ArmsInfor.SetActive(true);
        }
        else
        {
            ArmsInfor.SetActive(false);
        }
    }    
    public void Close_UI()
    {
        MonoSingleton<UGUIManager>.Inst.ReturnToMainUI();
    }
    public void Last_UI()
    {
        MonoSingleton<UGUIManager>.Inst.LastPage();
    }
    //==============================================================

    public override string ResName
    {
        get
        {
            return "UI020";
        }
    }
}
