using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A group of tab buttons (m_ButtonGroup) and groups of graphics (m_ObjectManagerAy) on one
/// object. A tab click marks its button with SelectColor, the others NormalColor, and tells
/// OnTabClick; an object group shows NormalColor, or GrayColor when not normal.
/// </summary>
public class MultiGroupManager : MonoBehaviour
{
    [Serializable]
    public class BtnColorManager
    {
        public Button BtnColorControl;
        public GameObject Panel;
    }

    [Serializable]
    public class ButtonGroup
    {
        public BtnColorManager[] BtnColorManagerAy = new BtnColorManager[0];
    }

    [Serializable]
    public class ObjectManager
    {
        public Graphic[] GraphicAy = new Graphic[0];
    }

    public ButtonGroup m_ButtonGroup = new ButtonGroup();
    public ObjectManager[] m_ObjectManagerAy = new ObjectManager[0];
    public Color NormalColor = Color.white;
    public Color SelectColor = Color.yellow;
    public Color GrayColor = Color.gray;
    public Action<int> OnTabClick;

    private int mNowTab;

    public int NowTab
    {
        get { return mNowTab; }
    }

    public void OnTabBtnClickEvent(int idx)
    {
        mNowTab = idx;
        for (int i = 0; i < m_ButtonGroup.BtnColorManagerAy.Length; i++)
        {
            Image image = GetButtonImage(i);
            if (image != null)
            {
                image.color = i == idx ? SelectColor : NormalColor;
            }
        }
        if (OnTabClick != null)
        {
            OnTabClick(idx);
        }
    }

    public void SetButtonInteractable(int idx, bool interactable)
    {
        Button btn = GetButton(idx);
        if (btn != null)
        {
            btn.interactable = interactable;
        }
    }

    public void SetButtonText(int idx, string text)
    {
        Button btn = GetButton(idx);
        Text label = btn != null ? btn.GetComponentInChildren<Text>() : null;
        if (label != null)
        {
            label.text = text;
        }
    }

    public void SetButtonBG(int idx, Sprite sprite)
    {
        Image image = GetButtonImage(idx);
        if (image != null)
        {
            image.sprite = sprite;
        }
    }

    public void SetObjectManagerColor(int idx, bool normal)
    {
        if (idx < 0 || idx >= m_ObjectManagerAy.Length || m_ObjectManagerAy[idx] == null)
        {
            return;
        }
        foreach (Graphic graphic in m_ObjectManagerAy[idx].GraphicAy)
        {
            if (graphic != null)
            {
                graphic.color = normal ? NormalColor : GrayColor;
            }
        }
    }

    public void SetAllObjectManagerColor(bool normal)
    {
        for (int i = 0; i < m_ObjectManagerAy.Length; i++)
        {
            SetObjectManagerColor(i, normal);
        }
    }

    private Button GetButton(int idx)
    {
        if (idx < 0 || idx >= m_ButtonGroup.BtnColorManagerAy.Length || m_ButtonGroup.BtnColorManagerAy[idx] == null)
        {
            return null;
        }
        return m_ButtonGroup.BtnColorManagerAy[idx].BtnColorControl;
    }

    private Image GetButtonImage(int idx)
    {
        Button btn = GetButton(idx);
        return btn != null ? btn.GetComponent<Image>() : null;
    }
}
