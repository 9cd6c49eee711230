/*
 * Keeps a lazily looked-up reference to the sworn UI component. Also turns off the sworn hint dot,
 * refreshing the shared right-side dot and hiding the main screen's friends dot.
 */
using UnityEngine;

public class SwornSys : Singleton<SwornSys>
{
    UI113_Sworn mSwornUI;

    public bool isSwornUI = false;

    public SwornSys()
    {

    }

    public UI113_Sworn swornUI
    {
        get
        {
            // The lookup runs only while the cached reference is null, so later gets reuse the
            // first component found.
            if (mSwornUI == null)
            {
                mSwornUI = UGUIManager.Inst.GetUIComponent(UGUIManager.UI_ID.SWORN) as UI113_Sworn;
            }
            return mSwornUI;
        }
    }

    public void CheckMainRedDoc()
    {
        bool isMainShowRed = false;
        Singleton<HintSys>.Inst.showSwornDot = false;
        
        UI002_Main mainUI = UGUIManager.Inst.GetUIComponent(UGUIManager.UI_ID.MAIN)as UI002_Main;

        Singleton<HintSys>.Inst.showSwornDot = false;
        Singleton<HintSys>.Inst.Refresh_G_RightDot();
        // isMainShowRed is never set to true, so the friends dot is always hidden here.
        mainUI.mFriendsDot.gameObject.SetActive(isMainShowRed);
    }
    public void Clear()
    {
    
    }

    protected override void Init()
    {
       
    }
}
