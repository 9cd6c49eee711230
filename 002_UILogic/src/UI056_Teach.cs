/*
 * Drives the tutorial overlay. Each time it is shown, it copies the current step index, tutorial
 * record and step record from TeachSys. From these it lays out a dimming mask, an intro panel, a
 * pointing finger with its highlight and hit button, and a talking 3D model. Step 0 is the intro
 * page and is built from the tutorial record; every later step is built from the step record. The
 * finger layout runs as a coroutine because it may first have to wait for a target UI to appear
 * and report ready. Moving to the next step is handed to TeachSys through NextTeach.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UI056_Teach : BaseUGUI
{
    public override string ResName
    {
        get
        {
            return "UI056";
        }
    }

    [SerializeField]
    private ushort TeachModelID = 11002;

    [SerializeField]
    private GameObject AllMask;

    [SerializeField]
    private GameObject TeachUIGroup;

    [SerializeField]
    private GameObject ArrowGroup;

    [SerializeField]
    private GameObject ModelTalkGroup;

    [SerializeField]
    private Image AllMaskImage;

    [SerializeField]
    private Text TeachUI_Title;

    [SerializeField]
    private RawImage TeachUI_Message;

    [SerializeField]
    private RectTransform Arrow_RT;

    [SerializeField]
    private Image Arrow_Icon;

    [SerializeField]
    private Image Arrow_Light;

    [SerializeField]
    private RawImage Arrow_Mask;

    [SerializeField]
    private Button Arrow_Button;

    [SerializeField]
    private Button Arrow_NextButton;

    [SerializeField]
    private RectTransform Model_RT;

    [SerializeField]
    private Text Model_Talk;

    [SerializeField]
    private Image Model_TalkBg;

    [SerializeField]
    private Transform Model_Transform;


    /// <summary>
    /// Texture loaded into Arrow_Mask on every ReSetUI.
    /// </summary>
    private readonly string TEACH_MASK_NAME = "T_TeachMask";

    /// <summary>
    /// Name format for the intro picture; MessageNo is zero-padded to three digits, so 7 becomes
    /// T_Teach_007.
    /// </summary>
    private readonly string TEACH_PIC_NAME = "T_Teach_{0:000}";

    /// <summary>
    /// Pattern that pulls a UI number out of a Button step's V1. SetArrowGroup takes the three
    /// characters that follow the first two of the match, so a match of UI071 yields 71.
    /// </summary>
    private readonly string UI_PATTERN = "UI+[0-9][0-9][0-9]";

    /// <summary>
    /// Padding added to a UI target's width and height, so the highlight and hit button come out
    /// slightly larger than the target.
    /// </summary>
    private readonly float ARROW_LIGHT_SIZE_OFFSET = 10f;

    /// <summary>
    /// The five direction tables below are indexed by FingerDir - 1, so FingerDir must be 1 to 8.
    /// This table gives the finger's z rotation for each direction.
    /// </summary>
    private readonly float[] ARROW_ROTATION = new float[]
	{
		0f,
		315f,
		270f,
		225f,
		180f,
		135f,
		90f,
		45f
	};

    /// <summary>
    /// Distance the looping tween moves the finger on x and y. The values are added without any
    /// sign, so every animation moves toward +x and/or +y.
    /// </summary>
    private readonly float[] ARROR_MOVE_X_OFFSET = new float[]
    {
        0f,
        50f,
        50f,
        50f,
        0f,
        50f,
        50f,
        50f
    };

    private readonly float[] ARROR_MOVE_Y_OFFSET = new float[]
    {
        50f,
        50f,
        0f,
        50f,
        50f,
        50f,
        0f,
        50f
    };

    /// <summary>
    /// Multipliers of the target size that give the finger's offset from the target position. For
    /// index 0 with a 120x60 target, the finger sits 60 units below the target with rotation 0.
    /// </summary>
    private readonly float[] ARROR_X_OFFSET = new float[]
    {
        0f,
        -1f,
        -1f,
        -1f,
        0f,
        1f,
        1f,
        1f
    };

    private readonly float[] ARROR_Y_OFFSET = new float[]
    {
        -1f,
        -1f,
        0f,
        1f,
        1f,
        1f,
        0f,
        -1f
    };

    /// <summary>
    /// Anchor presets for the talking model, chosen by DirPoint in SetModelTalk.
    /// </summary>
    private readonly Vector2 UPPER_CENTER_VECTOR2 = new Vector2(0.5f, 1f);

    private readonly Vector2 MIDDLE_CENTER_VECTOR2 = new Vector2(0.5f, 0.5f);

    private readonly Vector2 LOWER_CENTER_VECTOR2 = new Vector2(0.5f, 0f);

    /// <summary>
    /// In battle steps the target is a scene character with no RectTransform, so the highlight is
    /// placed 60 units above its projected point and given the fixed size below.
    /// </summary>
    private readonly Vector2 BATTLE_CHARACTER_OFFSET = new Vector2(0f, 60f);

    private readonly Vector2 BATTLE_CHARACTER_SIZE = new Vector2(160f, 200f);

    /// <summary>
    /// Snapshots taken from TeachSys in ReSetUI; all layout methods read these fields rather than
    /// TeachSys.
    /// </summary>
    private sTeachInfo mTeachInfo = default(sTeachInfo);

    private sTeachStepInfo mTeachStepInfo = default(sTeachStepInfo);

    /// <summary>
    /// Current step index; 0 means the intro page built from mTeachInfo.
    /// </summary>
    private int mTeachSetp;

    /// <summary>
    /// Model appearance, created on first use and reused on every later show.
    /// </summary>
    private Appearance mAppearance;

    /// <summary>
    /// Looping finger tween. Its OnKill handler sets this field back to null, so a non-null value
    /// means a live tween that SetArrowGroup kills before building a new one.
    /// </summary>
    private Sequence mSequence;

    public void OnClick_Exit()
    {
        Singleton<TeachSys>.Inst.ClearTeach(false, true);
    }

    public void OnClick_Next()
    {
        // On the intro page, a nonzero ConveyNo moves the player to that portal before the
        // tutorial advances.
        if (this.mTeachSetp == 0 && this.mTeachInfo.ConveyNo != 0)
        {
            Singleton<GPlayerData>.Inst.MoveToPortal(this.mTeachInfo.ConveyNo, null, null);
        }
        this.NextTeach();
    }

    /// <summary>
    /// Handler for clicks that miss the tutorial target.
    /// </summary>
    public void OnClick_ErrorClick()
    {
        // The limit is checked before the counter is raised. With a limit of 3, the first three
        // misses raise the counter to 3 and the fourth shows the message box.
        if (Singleton<TeachSys>.Inst.ErrorClick >= Singleton<TeachSys>.Inst.MAX_CLICK_ERRORNUM)
        {
            Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.MESSAGETITLE, GText.Get(230678u, Array.Empty<string>()), null, 0, delegate(GameObject sender, int buttonIndex)
            {
                Singleton<TeachSys>.Inst.ClearTeach(true, false);
                Singleton<TeachSys>.Inst.TeachError = true;
                GFunction.JumpNewHand();
            }, 0, string.Empty, TextAnchor.MiddleCenter);
            // The counter is reset as soon as the box is shown, not when its button is pressed.
            Singleton<TeachSys>.Inst.ErrorClick = 0;
            return;
        }
        // Misses are not counted during the new-hand battle or while TeachSys reports
        // HaveTeachFlag.
        if (!NewHandBattle.isNewHand && !Singleton<TeachSys>.Inst.HaveTeachFlag)
        {
            Singleton<TeachSys>.Inst.ErrorClick++;
        }
    }

    /// <summary>
    /// Shared by the Next button and, through SetTeachCondition, by the arrow hit button. The
    /// button's listeners are removed before TeachSys runs the condition and advances, so nothing
    /// from this step stays attached to it.
    /// </summary>
    public void NextTeach()
    {
        if (this.Arrow_Button)
        {
            this.Arrow_Button.onClick.RemoveAllListeners();
        }
        Singleton<TeachSys>.Inst.DoTeachCondition();
        Singleton<TeachSys>.Inst.NextStep();
    }

    /// <summary>
    /// Runs when the mask texture finishes loading. The mask stays visible only if the finger icon
    /// is active, because SetArrowGroup may have hidden the icon before the load returned.
    /// </summary>
    private void TextureCallBack()
    {
        GameObject gameObject = this.Arrow_Mask.gameObject;
        gameObject.SetActive(this.Arrow_Icon.IsActive());
    }

    private void ReSetUI()
    {
        TextureManager.LoadFromResources(this.TEACH_MASK_NAME, this.Arrow_Mask, false, delegate
        {
            this.TextureCallBack();
        });
        // The snapshot has to be taken before the layout calls below, which read only these
        // fields.
        this.mTeachSetp = Singleton<TeachSys>.Inst.TeachStep;
        this.mTeachInfo = Singleton<TeachSys>.Inst.TeachInfo;
        this.mTeachStepInfo = Singleton<TeachSys>.Inst.TeachStepInfo;
        this.SetAllMask();
        this.SetTeachUI();
        // Started rather than awaited, so the model talk below is set up without waiting for the
        // target UI.
        CoroutineMgr.StartCoroutineEx(this.SetArrowGroup());
        this.SetModelTalk();
        this.SendTeachProgress(this.mTeachStepInfo.ID);
    }

    private void SendTeachProgress(int stepID)
    {
    }

    private void CloseAll()
    {
        this.AllMask.SetActive(false);
        this.TeachUIGroup.SetActive(false);
        this.ArrowGroup.SetActive(false);
        this.ModelTalkGroup.SetActive(false);
    }

    private void SetAllMask()
    {
        if (this.mTeachSetp == 0)
        {
            // Dividing a Color scales all four channels, so the intro dim is black at alpha
            // 90/255, about 35%.
            this.AllMaskImage.color = new Color(0f, 0f, 0f, 90f) / 255f;
            this.AllMask.SetActive(this.mTeachInfo.ModelTalk != 0u);
            return;
        }
        // A 1024x1024 mask marks a full-screen step: the layer is shown at alpha 1/255, almost
        // invisible but active.
        if (this.mTeachStepInfo.MaskW == 1024 && this.mTeachStepInfo.MaskH == 1024)
        {
            this.AllMaskImage.color = new Color(0f, 0f, 0f, 1f) / 255f;
            this.AllMask.SetActive(true);
            return;
        }
        this.AllMask.SetActive(false);
    }

    private void SetTeachUI()
    {
        if (this.mTeachSetp == 0)
        {
            if (this.mTeachInfo.ModelTalk != 0u)
            {
                this.TeachUIGroup.SetActive(true);
                this.TeachUI_Title.text = GText.Get(this.mTeachInfo.TitleNo, Array.Empty<string>());
                // Intro picture: a MessageNo of 12 loads T_Teach_012.
                TextureManager.Load(string.Format(this.TEACH_PIC_NAME, this.mTeachInfo.MessageNo), this.TeachUI_Message, true, null);
                return;
            }
            this.TeachUIGroup.SetActive(false);
            return;
        }
        else
        {
            this.TeachUIGroup.SetActive(false);
        }
    }

    private IEnumerator WaitUntilStandBy(IUIStandBy uistandby)
    {
        // Waits on the UI's StandBy flag through CoroutineUtil.WaitBool, passing 2 seconds.
        yield return CoroutineUtil.WaitBool(() => uistandby.StandBy, 2f);
        yield break;
    }

    private IEnumerator WaitForUIVisible(int uiNumber)
    {
        yield return CoroutineUtil.WaitBool(() => MonoSingleton<UGUIManager>.Inst.IsUIVisible(uiNumber), 2f);
        yield break;
    }

    /// <summary>
    /// Lays out the finger, highlight, mask and hit button for the current step, then registers
    /// NextTeach as the step's completion action.
    /// </summary>
    private IEnumerator SetArrowGroup()
    {
        // Starts from a known state: icon, light and button hidden, and any running finger tween
        // stopped.
        this.Arrow_Icon.gameObject.SetActive(false);
        this.Arrow_Light.gameObject.SetActive(false);
        this.Arrow_Button.gameObject.SetActive(false);
        this.Arrow_Mask.gameObject.SetActive(true);
        if (this.mSequence != null)
        {
            this.mSequence.Pause<Sequence>();
            this.mSequence.Kill(false);
        }
        if (this.mTeachSetp == 0)
        {
            this.ArrowGroup.SetActive(false);
            this.Arrow_NextButton.gameObject.SetActive(false);
        }
        else
        {
            // A step with ID 0 gets no arrow and never reaches SetTeachCondition.
            if (this.mTeachStepInfo.ID == 0)
            {
                this.ArrowGroup.SetActive(false);
                yield break;
            }
            if (this.mTeachStepInfo.ConditionKind == (int)ETeachCondition.BattleSelectTarget)
            {
                // Short delay before the battle character is looked up.
                yield return new WaitForSeconds(0.2f);
            }
            if (this.mTeachStepInfo.ConditionKind == (int)ETeachCondition.Button)
            {
                // V1 names the target UI. For a path containing UI071, UI number 71 is used to
                // wait until that UI is visible and, if it implements IUIStandBy, until it reports
                // ready.
                Match match = Regex.Match(this.mTeachStepInfo.V1, this.UI_PATTERN);
                string uiDigits = match.Value.Substring(2, 3);
                int uiNumber = int.Parse(uiDigits);
                yield return CoroutineMgr.StartCoroutineEx(this.WaitForUIVisible(uiNumber)).coroutine;
                BaseUGUI uicomponent = MonoSingleton<UGUIManager>.Inst.GetUIComponent(uiNumber);
                if (uicomponent is IUIStandBy)
                {
                    yield return CoroutineMgr.StartCoroutineEx(this.WaitUntilStandBy(uicomponent as IUIStandBy)).coroutine;
                    // Bag and training screens get a further 0.2 seconds after they report ready.
                    if (uicomponent is UI071_Bag || uicomponent is UI021_Train)
                    {
                        yield return new WaitForSeconds(0.2f);
                    }
                    // The battle UI's standby flag is set back to false once it has been waited
                    // on.
                    if (uicomponent is UI011_Battle)
                    {
                        (uicomponent as UI011_Battle).SetStandBy(false);
                    }
                }
            }
            this.ArrowGroup.SetActive(true);
            // When both finger X values are zero the step has no finger. Only the Next button is
            // shown, plus an optional frame for EveryClick steps.
            if (this.mTeachStepInfo.StartFingerX == 0 && this.mTeachStepInfo.EndFingerX == 0)
            {
                this.Arrow_Icon.gameObject.SetActive(false);
                this.Arrow_Light.gameObject.SetActive(false);
                this.Arrow_Mask.gameObject.SetActive(false);
                this.Arrow_Button.gameObject.SetActive(false);
                if (this.mTeachStepInfo.ConditionKind == (int)ETeachCondition.EveryClick)
                {
                    this.Arrow_NextButton.gameObject.SetActive(true);
                    if (this.mTeachStepInfo.FrameW != 0 && this.mTeachStepInfo.FrameH != 0)
                    {
                        this.Arrow_Light.gameObject.SetActive(true);
                        this.Arrow_Light.rectTransform.anchoredPosition = new Vector2((float)this.mTeachStepInfo.MaskX, (float)this.mTeachStepInfo.MaskY);
                        // Frame sizes are multiplied by 10, so FrameW 12 and FrameH 8 give a
                        // 120x80 highlight placed at MaskX, MaskY.
                        this.Arrow_Light.rectTransform.sizeDelta = new Vector2((float)(this.mTeachStepInfo.FrameW * 10), (float)(this.mTeachStepInfo.FrameH * 10));
                    }
                }
                else
                {
                    this.Arrow_NextButton.gameObject.SetActive(false);
                }
            }
            else if (this.mTeachStepInfo.ConditionKind == (int)ETeachCondition.BattleSelectTarget)
            {
                // Battle steps name the scene character in V2. Its world position is projected
                // into the light's parent space and then raised by BATTLE_CHARACTER_OFFSET.
                GameObject character = GameObject.Find(this.mTeachStepInfo.V2);
                // Hides the finger parts when no object with that name is found.
                this.SetArrorSeries(character != null);
                if (character != null)
                {
                    Vector2 anchoredPosition = Vector2.zero;
                    RectTransform rectTransform = this.Arrow_Light.transform.parent as RectTransform;
                    anchoredPosition = this.WorldToAnchoredPosition(character.transform.position, MonoSingleton<SceneSys>.Inst.MainCamera, rectTransform, MonoSingleton<UGUIManager>.Inst.UICamera);
                    anchoredPosition += this.BATTLE_CHARACTER_OFFSET;
                    Vector2 characterSize = this.BATTLE_CHARACTER_SIZE;
                    int fingerIndex = this.mTeachStepInfo.FingerDir - 1;
                    this.SetBattleArrowIcon(anchoredPosition, characterSize, fingerIndex);
                    this.SetBattleArrowMask(anchoredPosition);
                    this.SetBattleArrowButton(anchoredPosition, characterSize);
                    this.SetBattleArrowLight(anchoredPosition, characterSize);
                    this.SetBattleArrowIconSwquence(fingerIndex);
                }
            }
            else
            {
                // Other steps find a UI object by name in V1 and use its world position and padded
                // rect size.
                GameObject gameObject = GameObject.Find(this.mTeachStepInfo.V1);
                this.SetArrorSeries(gameObject != null);
                if (gameObject != null)
                {
                    RectTransform component = gameObject.GetComponent<RectTransform>();
                    Vector3 position = component.position;
                    Vector2 size = new Vector2(component.rect.width + this.ARROW_LIGHT_SIZE_OFFSET, component.rect.height + this.ARROW_LIGHT_SIZE_OFFSET);
                    int fingerIndex = this.mTeachStepInfo.FingerDir - 1;
                    this.SetUIArrowIcon(position, size, fingerIndex);
                    this.SetUIArrowMask(position);
                    this.SetUIArrowButton(position, size);
                    this.SetUIArrowLight(position, size);
                    this.SetUIArrowIconSequence(fingerIndex);
                }
            }
            // Removes any NextTeach listener already on the button before TeachSys sets up the
            // step's condition with NextTeach.
            this.Arrow_Button.onClick.RemoveListener(new UnityEngine.Events.UnityAction(this.NextTeach));
            Singleton<TeachSys>.Inst.SetTeachCondition(this.Arrow_Button, new UnityEngine.Events.UnityAction(this.NextTeach));
        }
        yield break;
    }

    /// <summary>
    /// Shows or hides the finger, light, mask and hit button together; the Next button depends only
    /// on whether the step is EveryClick.
    /// </summary>
    private void SetArrorSeries(bool flag)
    {
        this.Arrow_Mask.gameObject.SetActive(flag);
        this.Arrow_Icon.gameObject.SetActive(flag);
        this.Arrow_Light.gameObject.SetActive(flag);
        this.Arrow_Button.gameObject.SetActive(flag);
        this.Arrow_NextButton.gameObject.SetActive(this.mTeachStepInfo.ConditionKind == (int)ETeachCondition.EveryClick);
    }

    /// <summary>
    /// Endless restart loop: over 1 second the finger slides from its current local position by the
    /// direction's move offset, then jumps back to the start.
    /// </summary>
    private void SetUIArrowIconSequence(int fingerindex)
    {
        this.mSequence = DOTween.Sequence().SetLoops(-1, LoopType.Restart).OnKill(delegate {
            this.mSequence = null;
        });
        this.mSequence.Append(this.Arrow_Icon.transform.DOLocalMove(this.Arrow_Icon.transform.localPosition + new Vector3(this.ARROR_MOVE_X_OFFSET[fingerindex], this.ARROR_MOVE_Y_OFFSET[fingerindex]), 1f, false));
    }

    private void SetUIArrowLight(Vector3 targetposition, Vector2 targetsizedelta)
    {
        this.Arrow_Light.rectTransform.position = targetposition;
        TransformUtil.SetLocalPositionZ(this.Arrow_Light.rectTransform, 0f);
        this.Arrow_Light.rectTransform.sizeDelta = targetsizedelta;
    }

    private void SetUIArrowButton(Vector3 targetposition, Vector2 targetsizedelta)
    {
        RectTransform component = this.Arrow_Button.GetComponent<RectTransform>();
        component.transform.position = targetposition;
        TransformUtil.SetLocalPositionZ(component, 0f);
        component.sizeDelta = targetsizedelta;
    }

    private void SetUIArrowMask(Vector3 targetposition)
    {
        this.Arrow_Mask.rectTransform.position = targetposition;
        // The mask's scale is taken directly from MaskW and MaskH.
        this.Arrow_Mask.transform.localScale = new Vector3((float)this.mTeachStepInfo.MaskW, (float)this.mTeachStepInfo.MaskH, 1f);
    }

    private void SetUIArrowIcon(Vector3 targetposition, Vector2 targetsizedelta, int fingerindex)
    {
        this.Arrow_Icon.transform.position = targetposition;
        TransformUtil.SetLocalPositionZ(this.Arrow_Icon.rectTransform, 0f);
        // After the icon is placed in world space its local z is zeroed so it stays on the canvas
        // plane. The direction offset is then added in local units and the rotation is set.
        this.Arrow_Icon.transform.localPosition = new Vector3(this.Arrow_Icon.transform.localPosition.x, this.Arrow_Icon.transform.localPosition.y, 0f);
        this.Arrow_Icon.transform.localPosition += new Vector3(targetsizedelta.x * this.ARROR_X_OFFSET[fingerindex], targetsizedelta.y * this.ARROR_Y_OFFSET[fingerindex]);
        this.Arrow_Icon.transform.localEulerAngles = new Vector3(0f, 0f, this.ARROW_ROTATION[fingerindex]);
    }

    private void SetBattleArrowIconSwquence(int fingerindex)
    {
        this.mSequence = DOTween.Sequence().SetLoops(-1, LoopType.Restart).OnKill(delegate {
            this.mSequence = null;
        });
        // Unlike the UI version, the tween's end point is built from anchoredPosition3D rather
        // than localPosition.
        this.mSequence.Append(this.Arrow_Icon.transform.DOLocalMove(this.Arrow_Icon.rectTransform.anchoredPosition3D + new Vector3(this.ARROR_MOVE_X_OFFSET[fingerindex], this.ARROR_MOVE_Y_OFFSET[fingerindex]), 1f, false));
    }

    private void SetBattleArrowLight(Vector2 targetposition, Vector2 targetsizedelta)
    {
        this.Arrow_Light.rectTransform.anchoredPosition = targetposition;
        TransformUtil.SetLocalPositionZ(this.Arrow_Light.rectTransform, 0f);
        this.Arrow_Light.rectTransform.sizeDelta = targetsizedelta;
    }

    private void SetBattleArrowButton(Vector2 targetposition, Vector2 targetsizedelta)
    {
        RectTransform component = this.Arrow_Button.GetComponent<RectTransform>();
        component.anchoredPosition = targetposition;
        TransformUtil.SetLocalPositionZ(component, 0f);
        component.sizeDelta = targetsizedelta;
    }

    private void SetBattleArrowMask(Vector2 targetposition)
    {
        // Assigning a Vector2 to anchoredPosition3D leaves z at 0.
        this.Arrow_Mask.rectTransform.anchoredPosition3D = targetposition;
        this.Arrow_Mask.transform.localScale = new Vector3((float)this.mTeachStepInfo.MaskW, (float)this.mTeachStepInfo.MaskH, 1f);
    }

    private void SetBattleArrowIcon(Vector2 targetposition, Vector2 targetsizedelta, int fingerindex)
    {
        this.Arrow_Icon.rectTransform.anchoredPosition = targetposition;
        TransformUtil.SetLocalPositionZ(this.Arrow_Icon.rectTransform, 0f);
        this.Arrow_Icon.rectTransform.localPosition = new Vector3(this.Arrow_Icon.rectTransform.localPosition.x, this.Arrow_Icon.rectTransform.localPosition.y, 0f);
        this.Arrow_Icon.rectTransform.localPosition += new Vector3(targetsizedelta.x * this.ARROR_X_OFFSET[fingerindex], targetsizedelta.y * this.ARROR_Y_OFFSET[fingerindex]);
        this.Arrow_Icon.rectTransform.localEulerAngles = new Vector3(0f, 0f, this.ARROW_ROTATION[fingerindex]);
    }

    /// <summary>
    /// Converts a world point into the parent rect's local space: it projects the point through the
    /// scene camera to the screen, then into the rect through the UI camera. On failure it logs an
    /// error and still returns localPoint as the Unity call left it.
    /// </summary>
    private Vector2 WorldToAnchoredPosition(Vector3 targetWorldPostion, Camera targetCamera, RectTransform uiObjectParent, Camera uiCamera)
    {
        Vector2 localPoint = Vector2.zero;
        Vector2 screenPoint = RectTransformUtility.WorldToScreenPoint(targetCamera, targetWorldPostion);
        bool success = RectTransformUtility.ScreenPointToLocalPointInRectangle(uiObjectParent, screenPoint, uiCamera, out localPoint);
        if (!success)
        {
            D.error("WorldToAnchoredPosition Fail", new object[0]);
        }
        return localPoint;
    }

    /// <summary>
    /// Places the talking model and its speech box. DirPoint 1 anchors to top centre, 270 units
    /// below it; 3 anchors to bottom centre, 270 units above it; any other value centres the model.
    /// </summary>
    private void SetModelTalk()
    {
        bool flag = false;
        switch (this.mTeachStepInfo.DirPoint)
        {
            case 1:
                this.Model_RT.anchoredPosition = new Vector2(0f, -270f);
                this.Model_RT.anchorMin = this.UPPER_CENTER_VECTOR2;
                this.Model_RT.anchorMax = this.UPPER_CENTER_VECTOR2;
                break;
            case 3:
                this.Model_RT.anchoredPosition = new Vector2(0f, 270f);
                this.Model_RT.anchorMin = this.LOWER_CENTER_VECTOR2;
                this.Model_RT.anchorMax = this.LOWER_CENTER_VECTOR2;
                break;
            default:
                this.Model_RT.anchoredPosition = new Vector2(0f, 0f);
                this.Model_RT.anchorMin = this.MIDDLE_CENTER_VECTOR2;
                this.Model_RT.anchorMax = this.MIDDLE_CENTER_VECTOR2;
                break;
        }
        if (this.mTeachSetp == 0)
        {
            flag = (this.mTeachInfo.ModelTalk != 0u);
            this.ModelTalkGroup.SetActive(flag);
            if (flag)
            {
                this.Model_Talk.text = GText.Get(this.mTeachInfo.ModelTalk, Array.Empty<string>());
                // The intro page uses a fixed layout to the left of centre.
                this.Model_Talk.rectTransform.anchoredPosition = new Vector2(-212f, 50f);
                this.Model_Talk.rectTransform.sizeDelta = new Vector2(240f, 150f);
                this.Model_TalkBg.rectTransform.anchoredPosition = new Vector2(-212f, 45f);
                this.Model_TalkBg.rectTransform.sizeDelta = new Vector2(280f, 178f);
                this.Model_Transform.localPosition = new Vector3(-196f, -170f, -150f);
            }
        }
        else
        {
            flag = (this.mTeachStepInfo.MessageNo != 0u);
            this.ModelTalkGroup.SetActive(flag);
            if (flag)
            {
                this.Model_Talk.text = GText.Get(this.mTeachStepInfo.MessageNo, Array.Empty<string>());
                // The text sits 6 units above the background and is 40 smaller each way, so a
                // 300x200 box holds 260x160 of text.
                this.Model_Talk.rectTransform.anchoredPosition = new Vector2((float)this.mTeachStepInfo.MessageX, (float)(this.mTeachStepInfo.MessageY + 6));
                this.Model_Talk.rectTransform.sizeDelta = new Vector2((float)(this.mTeachStepInfo.MessageW - 40), (float)(this.mTeachStepInfo.MessageH - 40));
                this.Model_TalkBg.rectTransform.anchoredPosition = new Vector2((float)this.mTeachStepInfo.MessageX, (float)this.mTeachStepInfo.MessageY);
                this.Model_TalkBg.rectTransform.sizeDelta = new Vector2((float)this.mTeachStepInfo.MessageW, (float)this.mTeachStepInfo.MessageH);
                this.Model_Transform.localPosition = new Vector3((float)this.mTeachStepInfo.ModelX, (float)this.mTeachStepInfo.ModelY, -150f);
            }
        }
        if (flag)
        {
            // The appearance is built once and reused, so TeachModelID is not read again after the
            // first build.
            if (this.mAppearance == null)
            {
                this.mAppearance = new Appearance(0u, Singleton<GData>.Inst.GetNpcBasicData(this.TeachModelID));
            }
            // Render slot 10 is shared with LoadModelEnd, which plays the animation on the same
            // slot.
            CoroutineMgr.StartCoroutineEx(RenderTextureManager.ShowModel_Complete(10, this.Model_Transform, this.mAppearance, new Action<int, GameObject>(this.LoadModelEnd), true));
        }
    }

    /// <summary>
    /// Plays the step's ModelAni, which is read from mTeachStepInfo even on the intro page.
    /// </summary>
    public void LoadModelEnd(int idx, GameObject obj)
    {
        RenderTextureManager.PlayAni(10, EnumUtil.ToEnum<EPlayAniType>(this.mTeachStepInfo.ModelAni));
    }

    /// <summary>
    /// Showing rebuilds everything from TeachSys; hiding only turns off the four groups.
    /// </summary>
    protected override void OnShow(bool isShow)
    {
        if (isShow)
        {
            this.ReSetUI();
            return;
        }
        this.CloseAll();
    }
}
