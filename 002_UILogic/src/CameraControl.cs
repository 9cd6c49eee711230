/*
 * Drives a camera rig that follows a target transform with smoothed position and field of view,
 * lets the player pinch-zoom, and plays DOTween moves and shakes on the main camera. Update turns
 * the damping into a per-frame lerp factor and the finger gap into a zoom step, and LateUpdate and
 * TouchScale apply them. mSeq holds the single running sequence: each tween method first kills the
 * old one through ClearSeq, and each sequence built here sets mSeq back to null when killed. Pinch
 * works only while the battle-main UI is open, which OnStateChange learns after Awake registers
 * with NotifyManager.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class CameraControl : MonoBehaviourEx, IWatcher<sUIEvent>
{
    public bool mAutoFollowTarget;
    /// <summary>
    /// True once a two-finger pinch has lasted at least one frame, so the first frame of a pinch
    /// never produces a zoom step.
    /// </summary>
    private bool mViewChanging;
    private bool mCanChangeView;
    private int mDefaultMask;
    /// <summary>
    /// Offsets added to the target's z and y to get the follow position; Awake seeds them from the
    /// rig's own starting position.
    /// </summary>
    private float mDistance;
    private float mHeight;
    private float mDamping = 5f;
    /// <summary>
    /// Per-frame lerp factor, deltaTime times damping, shared by LateUpdate for both position and
    /// field of view.
    /// </summary>
    private float mLerpDeltaTime;
    /// <summary>
    /// Zoom step from the last pinch; spreading fingers makes it negative, which narrows the field
    /// of view.
    /// </summary>
    private float mCameraScale;
    private float mCameraView = 35f;
    private float mWheelZoomSpeed= 30f;
    /// <summary>
    /// Finger gap in pixels on the previous frame (mTemp) and the current frame (mTemp2).
    /// </summary>
    private float mTemp;
    private float mTemp2;
    private Transform mTarget;
    private Vector3 mWantedPosition;
    private Camera mMainCamera;
    Sequence mSeq;
    Vector3 mDefaultEuler;

    public bool AutoFollowTarget
    {
        get { return mAutoFollowTarget; }
        set { mAutoFollowTarget = value; }
    }

    public bool ViewChanging
    {
        get { return mViewChanging; }
    }

    public bool CanChangeView
    {
        set { mCanChangeView = value; }
    }

    public float Distance
    {
        set { mDistance = value; }
    }

    public float Height
    {
        set { mHeight = value; }
    }

    public float Damping
    {
        set { mDamping = value; }
    }

    public float CameraView
    {
        set { mCameraView = value; }
    }

    public Transform Target
    {
        set { mTarget = value; }
    }

    void Awake()
    {
        Init();

        // The rig's starting world z and y become the follow offsets, so where it sits at Awake
        // decides how far it trails the target.
        mDistance = transform.position.z;
        mHeight = transform.position.y;
        mDefaultEuler = transform.localRotation.eulerAngles;

        Singleton<NotifyManager>.Inst.Register(this); 
    }

    void Update()
    {
        if (mTarget == null || !AutoFollowTarget)
            return;

        // Computed before the mCanChangeView check so follow smoothing keeps working while pinch
        // is disabled.
        mLerpDeltaTime = Time.deltaTime * mDamping;

        if (!mCanChangeView)
            return;

        if (!Singleton<TeachSys>.Inst.IsTeach)
        {
            if (Input.touchCount == 2)
            {
                // TouchScale runs before mCameraScale is recomputed below, so it applies the step
                // measured on the previous frame.
                TouchScale();
                mTemp2 = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);

                // Example: the gap grows from 300 to 310 pixels, so mCameraScale = -(10/100) =
                // -0.1, and the next TouchScale lowers the field of view by 0.1 * 30 = 3 degrees.
                if(mViewChanging)
                    mCameraScale = -((mTemp2 - mTemp) / 100);

                mTemp = mTemp2;

                mViewChanging = true;
            }
            else
            {
                mViewChanging = false;
                // Clearing the stored gap means the next pinch starts by measuring, not by
                // comparing against an old gap.
                mTemp = 0;
                mTemp2 = 0;
            }
        }
    }

    void LateUpdate()
    {
        if (mTarget == null || !AutoFollowTarget)
            return;

        mWantedPosition = mTarget.position + new Vector3(0, mHeight, mDistance);

        // In this mode the rig snaps onto the target itself, without the height and distance
        // offset, and the field of view jumps with no smoothing.
        if(NewHandBattle.isNewHand)
        {
            transform.position = mTarget.position;
            mMainCamera.fieldOfView= mCameraView;
        }
        else
        {
            // Lerp moves a fixed share of the remaining gap each frame: damping 5 at 0.02 s per
            // frame gives 0.1, so the rig closes a tenth of the distance per frame.
            transform.position = Vector3.Lerp(transform.position, mWantedPosition, mLerpDeltaTime);
            mMainCamera.fieldOfView = Mathf.Lerp(mMainCamera.fieldOfView, mCameraView, mLerpDeltaTime);
        }
    }

    void Init()
    {
        mAutoFollowTarget = true;

        // An existing main camera is reused as is; only when none exists is a child camera built
        // with a black background and its own listener.
        if (Camera.main)
        {
            mMainCamera = Camera.main;
            mDefaultMask = mMainCamera.cullingMask;
        }
        else
        {
            GameObject obj = new GameObject("Camera");
            obj.transform.SetParent(transform);
            obj.tag = "MainCamera";

            mMainCamera = CommonTool.AddMissingComponent<Camera>(obj);
            mMainCamera.clearFlags = CameraClearFlags.SolidColor;
            mMainCamera.backgroundColor = Color.black;
            // mDefaultMask records the camera's starting mask so RestDefaultMask can restore it.
            mMainCamera.cullingMask = GFunction.GetLayerMask(false, 0, 9, 12, 30);
            mMainCamera.fieldOfView = 35f;
            CommonTool.AddMissingComponent<FlareLayer>(obj);
            CommonTool.AddMissingComponent<AudioListener>(obj);
            mDefaultMask = mMainCamera.cullingMask;
        }
    }

    public void TouchScale()
    {
        // The result is held between 15 and 35 degrees; from 35 with a step of -0.1, 35 + (-0.1 *
        // 30) = 32.
        mCameraView = Mathf.Clamp(mCameraView + mCameraScale * mWheelZoomSpeed, 15, 35);

        if (MonoSingleton<SceneSys>.Inst.CheckViewChange())
        {
            // Maps the 15 to 35 range onto 0 to 1, so 25 degrees gives 0.5, which SceneSys turns
            // into a camera position and rotation.
            float temp = (mCameraView - 15f) / 20f;

            mMainCamera.transform.localPosition = MonoSingleton<SceneSys>.Inst.CountCameraPos(temp);
            mMainCamera.transform.localRotation = Quaternion.Euler(MonoSingleton<SceneSys>.Inst.CountCameraRot(temp));
        }
    }

    public void SetBattleView()
    {
        mMainCamera.fieldOfView = 35f;
    }
    
    public void SetUltView()
    {
        mMainCamera.fieldOfView = 45f;
    }

    public void SetCameraPos(Vector3 v)
    {
        mMainCamera.transform.localPosition = v;
    }

    public void SetCameraRot(Vector3 v)
    {
        mMainCamera.transform.localRotation = Quaternion.Euler(v);
    }
    
    public void SetCameraNear( float near)
    {
        mMainCamera.nearClipPlane = near;
    }

    public void SetCameraFocus(Transform target, int layer , float speed= 1)
    {
        // The camera is parented to the target, placed at a fixed local offset, and its culling
        // mask is narrowed to the one layer given, which the target's children are moved onto.
        ClearSeq();

        GFunction.SetChildObjLayer(target.gameObject, layer);
        SetCameraLayer(layer);

        mMainCamera.transform.SetParent(target);
        mMainCamera.transform.localPosition = new Vector3(6.3f, 6.369f, 10.778f);
        mMainCamera.transform.localEulerAngles = new Vector3(20f, 211f, 357f);

        // Built paused so the tween is appended before play starts; the OnKill handler clears mSeq
        // so a finished or killed sequence is not reused.
        mSeq = DOTween.Sequence().Pause().OnKill(delegate
        {
            mSeq = null;
        });
        mSeq.Append(mMainCamera.transform.DOLocalMove(new Vector3(4.15f, 4.85f, 7.2f), 0.2f * speed,false));
        mSeq.Play();
    }

    public void SetCameraLayer(int layer)
    {
        // Shows only the one layer: layer 12 gives mask 4096.
        mMainCamera.cullingMask = 1 << layer;
    }
    
    public void SetCameraMove(Vector3 pos, float time)
    {
        ClearSeq();
        mSeq = DOTween.Sequence().Pause().OnKill(delegate
        {
            mSeq = null;
        });
        // Moves the rig, not the camera; while auto-follow is on with a target, LateUpdate also
        // writes this position every frame.
        mSeq.Append(transform.DOMove(pos, time));
        mSeq.Play();
    }

    public void SetCameraSequence(Sequence seq)
    {
        ClearSeq();
        // The caller's sequence becomes the one that ClearSeq later kills.
        mSeq = seq;
        mSeq.Play();
    }

    public void ResetSceneKind()
    {
        mMainCamera.transform.SetParent(transform);
        MonoSingleton<SceneSys>.Inst.SetCameraType(MonoSingleton<SceneSys>.Inst.SceneKind);
    }

    public void RestDefaultMask()
    {
        mMainCamera.cullingMask = mDefaultMask;
    }

    public void Reset()
    {
        if (mSeq != null)
        {
            ClearSeq();
        }
        // The rig goes back under SceneSys, the camera back under the rig, and SceneSys reapplies
        // the camera setup for the current scene kind before the culling mask is restored.
        transform.SetParent(MonoSingleton<SceneSys>.Inst.transform);
        ResetSceneKind();
        RestDefaultMask();
    }

    public Camera MainCamera
    {
        get { return mMainCamera; }
    }

    public void CameraShake(float dur, float str, int vibrato, float rand, bool snap, Action callBack = null, bool isClear = true)
    {
        // With no sequence, or when isClear is true, the running sequence is replaced by a new one
        // holding only the shake.
        if(null == mSeq || isClear)
        {
            ClearSeq();

            mSeq = DOTween.Sequence().Pause().OnKill(delegate
            {
                mSeq = null;
            });

            mSeq.Append(mMainCamera.transform.DOShakePosition(dur, str, vibrato, rand, snap).
                OnComplete(delegate
                {
                    if (null != callBack)
                        callBack();
                }));
        }
        else
        {
            mSeq.Pause();
            // Otherwise the running sequence is paused and the shake joined onto it, so it runs
            // alongside the last appended tween instead of replacing it.
            mSeq.Join(mMainCamera.transform.DOShakePosition(dur, str, vibrato, rand, snap).
                OnComplete(delegate
                {
                    if (null != callBack)
                        callBack();
                }));
        }

        mSeq.Play();
    }

    public void ClearSeq()
    {
        if (mSeq != null)
        {
            mSeq.Pause();
            // Kill(false) stops tweens where they are instead of jumping them to their end values.
            mSeq.Kill(false);
            mSeq = null;
        }
    }

    public void TeleportToTarget()
    {
        if (mTarget != null)
        {
            transform.position = mTarget.position + new Vector3(0, mHeight, mDistance);
        }
    }

    public void OnStateChange(sUIEvent state)
    {
        // Only events for the battle-main UI matter: opening it allows pinch, and any other action
        // on it disables pinch.
        if (state.UID == (int)EUIID.BatleMain)
            mCanChangeView = state.Action == EUIAct.OpenUI;
    }

    public void ResetControl()
    {
        if (mTarget != null)
        {
            transform.position = mTarget.position + new Vector3(0, mHeight, mDistance);
        }

        // Unlike TeleportToTarget, this also restores the rotation saved in Awake and turns
        // following back on.
        transform.rotation = Quaternion.Euler(mDefaultEuler);
        AutoFollowTarget = true;
    }
}
