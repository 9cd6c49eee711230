/*
 * Manages tab buttons, toggles and graphic groups on one object, each addressed by index.
 * OnTabBtnClickEvent recolours every button's Image and then calls OnTabClick. The Set and Show
 * helpers reach a single entry through GetButton or GetToggle, which return null for an
 * out-of-range index, so a bad index does nothing. Colours change only when one of these methods
 * runs; nothing refreshes them on its own.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A group of tab buttons (m_ButtonGroup), of toggles (m_ToggleGroup) and of graphics
/// (m_ObjectManagerAy) on one object. A tab click marks its button with SelectColor, the others
/// NormalColor, and tells OnTabClick; an object group shows NormalColor, or GrayColor when not
/// normal.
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

    /// <summary>
    /// One toggle with its background and icon. While ColorRefresh is on, setting IsOn recolours
    /// the background (OnColor or OffColor).
    /// </summary>
    [Serializable]
    public class TglColorManager
    {
        public Toggle TglColorControl;
        public Graphic BG;
        public Image Icon;
        public Color OnColor = Color.white;
        public Color OffColor = Color.gray;
        public bool ColorRefresh = true;

        public bool IsOn
        {
            // Reports false when no Toggle is assigned, even if BG shows OnColor.
            get { return TglColorControl != null && TglColorControl.isOn; }
            set
            {
                if (TglColorControl != null)
                {
                    // Setting isOn on a Unity Toggle fires its onValueChanged listeners when the
                    // value changes.
                    TglColorControl.isOn = value;
                }
                // The colour follows the requested value even when no Toggle is assigned.
                if (ColorRefresh && BG != null)
                {
                    BG.color = value ? OnColor : OffColor;
                }
            }
        }
    }

    [Serializable]
    public class TglGroup
    {
        public TglColorManager[] TglColorManagerAy = new TglColorManager[0];
    }

    [Serializable]
    public class ObjectManager
    {
        public Graphic[] GraphicAy = new Graphic[0];
    }

    public ButtonGroup m_ButtonGroup = new ButtonGroup();
    public TglGroup m_ToggleGroup = new TglGroup();
    public ObjectManager[] m_ObjectManagerAy = new ObjectManager[0];
    public Color NormalColor = Color.white;
    public Color SelectColor = Color.yellow;
    public Color GrayColor = Color.gray;
    /// <summary>
    /// Called after the buttons are recoloured, with the clicked index.
    /// </summary>
    public Action<int> OnTabClick;

    /// <summary>
    /// Starts at 0 before any click, even though no button has been coloured yet.
    /// </summary>
    private int mNowTab;

    public int NowTab
    {
        get { return mNowTab; }
    }

    public void OnTabBtnClickEvent(int idx)
    {
        // The index is stored even when it is out of range, and in that case every button gets
        // NormalColor. With three buttons and idx 1, button 1 turns SelectColor and buttons 0 and
        // 2 turn NormalColor.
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
        // Uses the first active Text found on the button or below it.
        Text label = btn != null ? btn.GetComponentInChildren<Text>() : null;
        if (label != null)
        {
            label.text = text;
        }
    }

    public void SetButtonBG(int idx, Sprite sprite)
    {
        // This is the same Image that a tab click tints, so the new sprite shows under the current
        // colour.
        Image image = GetButtonImage(idx);
        if (image != null)
        {
            image.sprite = sprite;
        }
    }

    public void ShowToggleBG(int idx, bool show)
    {
        TglColorManager tgl = GetToggle(idx);
        if (tgl != null && tgl.BG != null)
        {
            // Only hides or shows the BG object; a later IsOn set still recolours it.
            tgl.BG.gameObject.SetActive(show);
        }
    }

    public void SetToggleInteractable(int idx, bool interactable)
    {
        TglColorManager tgl = GetToggle(idx);
        if (tgl != null && tgl.TglColorControl != null)
        {
            tgl.TglColorControl.interactable = interactable;
        }
    }

    public void SetToggleIcon(int idx, Sprite sprite)
    {
        TglColorManager tgl = GetToggle(idx);
        if (tgl != null && tgl.Icon != null)
        {
            tgl.Icon.sprite = sprite;
        }
    }

    public void SetObjectManagerColor(int idx, bool normal)
    {
        // A bad index or a missing group does nothing, and null graphics inside a group are
        // skipped.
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
            // Passing true sets every group to NormalColor; passing false sets every group to
            // GrayColor.
            SetObjectManagerColor(i, normal);
        }
    }

    private Button GetButton(int idx)
    {
        // Returns null for an out-of-range index, a null entry, or an entry without a Button.
        if (idx < 0 || idx >= m_ButtonGroup.BtnColorManagerAy.Length || m_ButtonGroup.BtnColorManagerAy[idx] == null)
        {
            return null;
        }
        return m_ButtonGroup.BtnColorManagerAy[idx].BtnColorControl;
    }

    private TglColorManager GetToggle(int idx)
    {
        // Unlike GetButton, this returns a null entry as it is; every caller checks for it.
        if (idx < 0 || idx >= m_ToggleGroup.TglColorManagerAy.Length)
        {
            return null;
        }
        return m_ToggleGroup.TglColorManagerAy[idx];
    }

    private Image GetButtonImage(int idx)
    {
        Button btn = GetButton(idx);
        // A button without an Image component gives null and is left alone.
        return btn != null ? btn.GetComponent<Image>() : null;
    }
}
