/*
 * Drives the login screen's background scene. Start looks up scene objects by name, hides both
 * wave objects and the UI canvas, enlarges the scene on wide screens, fires the "open" animator
 * trigger and schedules the canvas to appear three seconds later. Update then sets Bado's yaw
 * every frame to 0 or 180 degrees, using a flag that FaceTurn flips. The public Wave methods
 * switch the wave objects on and off.
 */
using UnityEngine;

/// <summary>
/// 로그인 씬에 사용할 캐릭터의 사운드를 분리시키기 위한 스크립트
/// </summary>
public class LoginScene : MonoBehaviour
{
    public Animator Ani;
    public GameObject Bado;
    public GameObject WaveS;
    public GameObject WaveM;
    public GameObject LoginBG;
    public Camera LoginSceneCamera;
    public GameObject UI;

    private GameObject mLoginSceneObj;

    private bool mFaceto = false;

    private readonly Vector3 FACE_TO_180 = new Vector3(0, 180, 0);
    private readonly float LOGIN_SCENE_OJB_SCALE_OFFSET = 1.2f;
    private readonly float CAMERA_OFFSET = -0.5f;

    private void Start()
    {
        Ani = GetComponent<Animator>();
        Bado = GameObject.Find("login_bg_bado");
        WaveS = GameObject.Find("es_0024");
        LoginBG = GameObject.Find("login_bg_00_R");
        UI = GameObject.Find("Canvas");
        mLoginSceneObj = GameObject.Find("LoginSceneSys");

        LoginBG.transform.localScale = new Vector3(1.086f, 1, 1);
        
        WaveS.SetActive(false);
        // Start never looks up WaveM or LoginSceneCamera, so both must be assigned in the
        // Inspector or these lines throw.
        WaveM.SetActive(false);
        UI.SetActive(false);

        // This is integer division: 2340x1080 gives 2 and takes the wide branch, 1920x1080 gives
        // 1, and any portrait screen gives 0.
        int aspectRatio = Screen.width / Screen.height;

        if (aspectRatio >= 2)
        {
            TransformUtil.SetLocalPositionY(LoginSceneCamera.transform, CAMERA_OFFSET);
            TransformUtil.SetLocalScaleX(mLoginSceneObj.transform, LOGIN_SCENE_OJB_SCALE_OFFSET);
            TransformUtil.SetLocalScaleY(mLoginSceneObj.transform, LOGIN_SCENE_OJB_SCALE_OFFSET);
        }

        Ani.SetTrigger("open");
        // Invoke finds LoginAni by its name string, so renaming that method means the canvas is
        // never shown.
        Invoke("LoginAni", 3f);
    }

    private void Update()
    {
        Bado.transform.localEulerAngles = mFaceto ? FACE_TO_180 : Vector3.zero;
    }

    private void LoginAni()
    {
        UI.SetActive(true);
    }

    public void FaceTurn()
    {
        mFaceto = !mFaceto;
    }

    public void WaveOn()
    {
        WaveS.SetActive(true);
    }

    public void WaveMove()
    {
        WaveM.SetActive(true);
    }

    public void WaveStop()
    {
        WaveM.SetActive(false);
    }
}
