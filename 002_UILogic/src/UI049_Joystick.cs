using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The scene touch layer under the other screens: dragging shows the joystick and moves the main
/// role, a tap selects what it hits, and the buttons act on the selection. All decisions are
/// JoystickSys's; this screen only forwards the pointer and draws JoystickSys.ShowData when it is
/// dirty.
/// </summary>
public class UI049_Joystick : BaseUGUI, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// Farthest the knob moves from the joystick's centre, in canvas units.
    /// </summary>
    private const float KNOB_RANGE = 80f;

    public Image JoystickBG;
    public Image Joystick;
    public Button ActiveBtn;
    public Button SwitchBtn;
    public Button InviteBtn;
    public Image InfoBG;
    public Text InfoContent;

    private Vector2 mDragStartPos;

    public override string ResName
    {
        get { return "UI049_Joystick"; }
    }

    protected override void OnLoadComplete()
    {
        Singleton<JoystickSys>.Inst.UIReload();
        Refresh();
    }

    protected override void InitBtnFunc()
    {
        if (ActiveBtn != null)
        {
            ActiveBtn.onClick.AddListener(Singleton<JoystickSys>.Inst.OnActiveClick);
        }
        if (SwitchBtn != null)
        {
            SwitchBtn.onClick.AddListener(Singleton<JoystickSys>.Inst.SwitchClick);
        }
        if (InviteBtn != null)
        {
            InviteBtn.onClick.AddListener(Singleton<JoystickSys>.Inst.InfoClick);
        }
    }

    private void Update()
    {
        if (Singleton<JoystickSys>.Inst.isDirty)
        {
            Refresh();
        }
    }

    /// <summary>
    /// Draws the show data and clears its dirty flag.
    /// </summary>
    private void Refresh()
    {
        sJoystickShowData data = Singleton<JoystickSys>.Inst.ShowData;
        SetActive(ActiveBtn, data.isActiveBtnVisible);
        SetActive(SwitchBtn, data.isSwitchBtnVisible);
        SetActive(InviteBtn, data.isInviteBtnVisible);
        SetActive(Joystick, data.isJoystickVisible);
        SetActive(JoystickBG, data.isJoystickBGVisible);
        SetActive(InfoBG, data.isInfoBGVisible);
        SetActive(InfoContent, data.isInfoContentVisible);
        if (InfoContent != null)
        {
            InfoContent.text = data.infoContent;
            InfoContent.color = data.infoColor;
        }
        if (InfoBG != null && data.isInfoSpriteDirty && !string.IsNullOrEmpty(data.infoSpriteName))
        {
            InfoBG.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite(data.infoSpriteName);
        }
        Singleton<JoystickSys>.Inst.ResetDirtyFlag();
    }

    private static void SetActive(Component com, bool active)
    {
        if (com != null && com.gameObject.activeSelf != active)
        {
            com.gameObject.SetActive(active);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        Singleton<JoystickSys>.Inst.OnPointerClick(eventData);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        mDragStartPos = eventData.position;
        if (JoystickBG != null)
        {
            JoystickBG.transform.position = mDragStartPos;
        }
        if (Joystick != null)
        {
            Joystick.transform.position = mDragStartPos;
        }
        Singleton<JoystickSys>.Inst.BeginDrag(eventData);
    }

    /// <summary>
    /// The drag is passed on as the offset from where it began; JoystickSys ignores offsets
    /// shorter than 10.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
        Vector2 dir = eventData.position - mDragStartPos;
        if (Joystick != null)
        {
            Joystick.transform.position = mDragStartPos + Vector2.ClampMagnitude(dir, KNOB_RANGE);
        }
        Singleton<JoystickSys>.Inst.Drag(dir);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        Singleton<JoystickSys>.Inst.StopDrag();
    }
}
