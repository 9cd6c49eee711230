/*
 * Wraps Unity Button click listeners so that a stored delegate runs when the button is pressed.
 * TouchEvent forwards the button itself to OnClick. TouchEvent2 forwards the button's GameObject
 * to OnObjClick, and to OnObjTagIndexClick together with the current TagIndex. Clearing removes
 * every listener from the button and resets the stored delegates.
 */
using UnityEngine;
using UnityEngine.UI;

public class TouchEvent
{
    public OnClickEvent OnClick = null;

    public TouchEvent()
    {

    }

    public void SetBtnEvent( Button aBtn , OnClickEvent clickEvent )
    {
        // Binds only when the button has no persistent listeners; otherwise neither the listener
        // nor OnClick is set.
        if (aBtn != null && ( aBtn.onClick.GetPersistentEventCount() == 0) )
        {
            // The lambda reads OnClick at click time, so reassigning OnClick later changes what
            // runs without re-adding a listener.
            aBtn.onClick.AddListener(() => { Do_BtnEvent(aBtn); } );
            OnClick = clickEvent;
        }
    }

    //make it can call in other parent function
    public void ClearAllEvent_Base( Button aBtn)
    {
        if(aBtn != null && aBtn.onClick != null )
        {
            aBtn.onClick.RemoveAllListeners();
        }

        OnClick = null;
    }

    void Do_BtnEvent(Button aBtn)
    {
        if( OnClick != null )
        {
            OnClick(aBtn);
        }
    }
}

public class TouchEvent2 : TouchEvent
{
    public OnClickEvent2 OnObjClick = null;
    public OnClickEvent3 OnObjTagIndexClick = null;
    public OnClickEvent4 OnEditCharacterClick = null;
    private int m_iTagIndex = -1;

    public TouchEvent2() {}

    public int TagIndex
    {
        get
        {
            return m_iTagIndex;
        }
        set
        {
            m_iTagIndex = value;
        }
    }

    public void SetOnClickEvent2( Button aBtn , OnClickEvent2 clickEvent )
    {
        if (aBtn != null && aBtn.onClick != null && clickEvent != null)
        {
            aBtn.onClick.AddListener(() => { Do_ObjEvent(aBtn.gameObject); });
            OnObjClick = clickEvent;
        }
    }

    public void SetOnClickEvent3(Button aBtn, OnClickEvent3 clickEvent )
    {
        if (aBtn != null && aBtn.onClick != null && clickEvent != null)
        {
            aBtn.onClick.AddListener(() => { Do_ObjEvent(aBtn.gameObject); });
            OnObjTagIndexClick = clickEvent;
        }
    }

    public void ClearAllEvent(Button aBtn)
    {
        if (aBtn != null && aBtn.onClick != null )
        {
            aBtn.onClick.RemoveAllListeners();
        }

        OnObjClick = null;
        OnObjTagIndexClick = null;
        OnEditCharacterClick = null;
        m_iTagIndex = -1;
    }

    /// <summary>
    /// If both delegates are set, both run, OnObjClick first.
    /// </summary>
    void Do_ObjEvent( GameObject obj)
    {
        if (OnObjClick != null)
        {
            OnObjClick(obj);
        }
        if (OnObjTagIndexClick != null)
        {
            // TagIndex is read at click time, so it can be set after binding; it stays -1 until
            // set, and ClearAllEvent resets it to -1.
            OnObjTagIndexClick(obj , m_iTagIndex );
        }
    }
}
