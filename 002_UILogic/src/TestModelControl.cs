/*
 * Moves a character with a mouse-driven virtual joystick. Update sends each press, hold and
 * release to OnDragStart, OnDrag and OnDragEnd. OnDrag turns the drag vector into camera-relative
 * movement through DragMove and a CharacterController that Start adds. Each frame, UpdateUI draws
 * the joystick base at mDragStartPosition and the knob toward mDragCurrentPos. UpdateOnClick holds
 * a separate tap-to-move path that raycasts the scene and calls PlayerManager's Move.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TestModelControl : MonoBehaviour
{
    public CameraControl mCameraControl;

    public Image mJoystickBG ;
    public Image mJoystick ;

    /// <summary>
    /// This scales with screen width against a 1024-pixel reference: a 2048-pixel-wide screen gives
    /// 140 pixels, the farthest the knob may sit from the base.
    /// </summary>
    public readonly float mDragMagnitude = 70 * (Screen.width / 1024.0f);
    /// <summary>
    /// Keeps the joystick base this far from every screen edge, for example 160 pixels on a
    /// 2048-pixel-wide screen.
    /// </summary>
    public readonly float mScreenClamp = 80 * (Screen.width / 1024.0f);

    /// <summary>
    /// This is the screen centre. Subtracting it turns a screen pixel position into a local
    /// position measured from the centre.
    /// </summary>
    private Vector2 mDragOffset = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
    private Vector2 mDragStartPosition = Vector2.zero;
    private Vector2 mDragCurrentPos = Vector2.zero;
    /// <summary>
    /// This flag is static, so every instance shares it. It becomes true only after a drag passes
    /// the movement threshold, and Start resets it.
    /// </summary>
    public static bool mDragStart = false;
    private bool mTouch1Pressed = false;

    /// <summary>
    /// The threshold is compared squared, so a drag must exceed 30 pixels (900 squared) before
    /// movement starts.
    /// </summary>
    private float minTouchMoveValue = 30f;
    private const float mBroadcastFrequency = 0.2f;

    private CharacterController characterController;

    public float currentSpeed = 8f;
    public float rotateAcceleration = 20.0f;
    public Vector3 currentDirection = Vector3.zero;

    private Animator animator;

    void Start()
    {
        mCameraControl.Target = this.transform;

        mJoystickBG = GameObjectUtil.FindChildGameObjectByName(GameObject.Find("UI"), "I01").GetComponent<Image>();
        mJoystick = GameObjectUtil.FindChildGameObjectByName(GameObject.Find("UI"), "I02").GetComponent<Image>();

        animator = this.gameObject.GetComponentInChildren<Animator>();
        // This adds a new controller each time Start runs. With centre 1.45 and height 2.8, the
        // capsule spans from 0.05 to 2.85 above the pivot.
        characterController = gameObject.AddComponent<CharacterController>();
        characterController.center = new Vector3 (0,1.45f,0);
        characterController.radius = 0.5f;
        characterController.height = 2.8f;

        mTouch1Pressed = false;
        mDragStart = false;

        // Because mDragStart is false here, this only hides both joystick images.
        UpdateUI(); // Start Off

        SetTerrainLayer();
    }
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // A press that begins over a UI element never starts a drag, so later held-button
            // frames are ignored too.
            if (EventSystem.current.IsPointerOverGameObject())
            {
                return;
            }

            if (!mTouch1Pressed)
            {
                OnDragStart(Input.mousePosition);                
            }
        }
        else if (Input.GetMouseButton(0))
        {
            // A held button only drags if this component saw the press start.
            if (mTouch1Pressed)
            {
                mCameraControl.CanChangeView = true;
                OnDrag(Input.mousePosition);
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            // Releasing the button always ends the drag, even if none started.
            OnDragEnd();
        }

        UpdateUI();
    }

    void UpdateUI()
    {
        mJoystickBG.gameObject.SetActive(mDragStart);
        mJoystick.gameObject.SetActive(mDragStart);

        if (!mDragStart)
        {
            return;
        }

        // Example: press at (500,300) on a 1000x600 screen puts the base at local (0,0). With the
        // finger at (600,300) and a limit of 70, the knob sits at (70,0).
        mJoystickBG.transform.localPosition = mDragStartPosition - mDragOffset;
        mJoystick.transform.localPosition = mDragStartPosition - mDragOffset + Vector2.ClampMagnitude((mDragCurrentPos - mDragStartPosition), mDragMagnitude);
    }

    void SetTerrainLayer()
    {
        BoxCollider[] temp = GameObject.Find("Map").transform.GetComponentsInChildren<BoxCollider>();

        for(int i=0; i<temp.Length; i++)
        {
            if (temp[i].CompareTag("Terrain"))
            {
                // Only BoxColliders under "Map" that are tagged Terrain are moved to layer 30.
                temp[i].gameObject.layer = 30;
            }
        }
    }
    /// <summary>
    /// Touches that begin are raycast, and the player moves to the nearest non-trigger hit. A mouse
    /// press, blocked during battle, walks hits nearest-first. A TR_NPC within 3 units fires its
    /// ColliderEventTrigger; a farther one becomes the move target. A non-trigger Terrain hit moves
    /// the player only if no move was made yet. A nearby NPC does not set moveCheck, so terrain
    /// behind it still moves the player.
    /// </summary>
    void UpdateOnClick()
    {
        if (Input.touchCount > 0)
        {
            // Layer 5 is Unity's built-in UI layer, so taps on a selected UI element are ignored.
            if (EventSystem.current.currentSelectedGameObject != null && EventSystem.current.currentSelectedGameObject.layer == 5)
            {
                return;
            }
            if (Singleton<TSM_EventManager>.Inst.InEvent == true)
                return;

            for (int i = 0; i < Input.touchCount; ++i)
            {
                if (Input.GetTouch(i).phase == TouchPhase.Began)
                {
                    Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(i).position);
                    RaycastHit[] hits = Physics.RaycastAll(ray).OrderBy(h => h.distance).ToArray();
                    for (int y = 0; y < hits.Length; y++)
                    {
                        if (hits[y].collider.isTrigger == false)
                        {
                            {
                                MonoSingleton<PlayerManager>.Inst.Self.Move(hits[y].point.x, hits[y].point.z,false,false);
                                break;
                            }
                        }
                    }
                }
            }
        }

        if (Input.GetMouseButtonDown(0))
        {
            if (MonoSingleton<BattleSys>.Inst.IsInBattle)
                return;

            if (EventSystem.current.currentSelectedGameObject != null && EventSystem.current.currentSelectedGameObject.layer == 5)
            {
                return;
            }

            bool moveCheck = false;

            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit[] hits = Physics.RaycastAll(ray).OrderBy(h => h.distance).ToArray();
        
            for (int i = 0; i < hits.Length; i++)
            {
                if (Singleton<TSM_EventManager>.Inst.InEvent == false)
                {
                    if (hits[i].collider.CompareTag("TR_NPC"))
                    {
                        if (Vector3.Distance(hits[i].collider.gameObject.transform.position, MonoSingleton<PlayerManager>.Inst.Self.Position) <= 3f)
                        {
                            ColliderEventTrigger Event = hits[i].collider.gameObject.GetComponent<ColliderEventTrigger>();
                            if (Event != null)
                            {
                                Event.OnEvent(MonoSingleton<PlayerManager>.Inst.Self.gameObject);
                            }
                        }
                        else
                        {
                            if (moveCheck == false)
                            {
                                MonoSingleton<PlayerManager>.Inst.Self.Move(hits[i].point.x, hits[i].point.z, false, false);
                                moveCheck = true;

                                // The continue skips the Terrain check for this hit, which already
                                // moved the player.
                                continue;
                            }
                        }
                    }
                }                
                if (hits[i].collider.isTrigger == false && hits[i].collider.CompareTag("Terrain"))
                {
                    if (moveCheck == false)
                    {
                        MonoSingleton<PlayerManager>.Inst.Self.Move(hits[i].point.x, hits[i].point.z,false,false);
                        moveCheck = true;
                    }
                }
            }
        }
    }

    void DragMove(float vertical, float horizontal)
    {
        // The early return avoids calling LookRotation on a zero vector.
        if (vertical == 0f && horizontal == 0f)
        {
            return;
        }

        Vector3 forward = Camera.main.transform.TransformDirection(Vector3.forward);
        forward.y = 0;
        forward = forward.normalized;
        // This is the flattened forward turned 90 degrees around Y, so forward (0,0,1) gives right
        // (1,0,0).
        Vector3 right = new Vector3(forward.z, 0, -forward.x);
        Vector3 targetDirection = right * horizontal + forward * vertical;
        // Only the direction is kept, so drag length never changes the speed.
        currentDirection = targetDirection.normalized;
        transform.position = GFunction.GetFloorPosition(transform.position, characterController.radius);
        // At 60 fps the character moves about 8/60, or 0.13 units, per frame.
        characterController.Move(currentDirection * currentSpeed * Time.deltaTime);
        // At 60 fps the lerp factor is 20/60, so each frame turns about a third of the way toward
        // the target direction.
        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(currentDirection), rotateAcceleration * Time.deltaTime);
    }

    public void OnDragStart(Vector2 touchPosition)
    {
        mTouch1Pressed = true;

        mDragStartPosition = touchPosition;
        mDragStart = false;

        // The run animation starts on press, before the drag passes the threshold.
        animator.SetFloat("Speed", 8f);
    }

    public void OnDrag(Vector2 touchPosition)
    {
        mDragCurrentPos = touchPosition;

        if (mDragCurrentPos == mDragStartPosition)
        {
            return;
        }

        Vector2 positionDeltaValue = mDragCurrentPos - mDragStartPosition;
        // Until the first move, drags shorter than the threshold are ignored. After that, any
        // nonzero delta moves the character.
        if (!mDragStart && positionDeltaValue.sqrMagnitude < minTouchMoveValue * minTouchMoveValue)
        {
            return;
        }

        // This pulls the base behind the finger so it stays at most mDragMagnitude away. Example:
        // a start of (100,100), a finger at (300,100) and a limit of 70 give a new start of
        // (230,100), which is then kept inside the screen margins.
        mDragStartPosition = mDragCurrentPos + Vector2.ClampMagnitude((mDragStartPosition - mDragCurrentPos), mDragMagnitude);
        mDragStartPosition.x = Mathf.Clamp(mDragStartPosition.x, mScreenClamp, Screen.width - mScreenClamp);
        mDragStartPosition.y = Mathf.Clamp(mDragStartPosition.y, mScreenClamp, Screen.height - mScreenClamp);

        // The delta was computed before the base moved, so the direction follows the full drag.
        DragMove(positionDeltaValue.y, positionDeltaValue.x);
        mDragStart = true;
    }

    public void OnDragEnd()
    {
        mTouch1Pressed = false;
        mDragStart = false;

        animator.SetFloat("Speed", 0f);
    }
}
