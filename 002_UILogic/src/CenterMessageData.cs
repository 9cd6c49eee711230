/*
 * Holds the state of one centered on-screen message: its display time, transform, text, background
 * images and show/move flags. Setting IsShow also activates or deactivates the transform's
 * GameObject when one is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 置中訊息資料
/// </summary>
public class CenterMessageData
{
    private bool m_bShow;
    private bool m_bMoveStart;

    public float ShowTime;
    public RectTransform rTransform;
    public Text txtMessage;
    public Image[] imgMessageBG;

    public bool IsShow
    {
        get { return m_bShow; }
        set 
        {
            m_bShow = value;
            if(rTransform != null)
                rTransform.gameObject.SetActive(m_bShow);
        }
    }

    public bool IsMoveStart
    {
        get { return m_bMoveStart; }
        set { m_bMoveStart = value; }
    }

    private void OnCenterMessageData()
    {
        IsShow = false;
        ShowTime = 0.0f;
    }
}
