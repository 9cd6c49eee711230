/*
 * Shows the scene title hint when a scene is entered. OnLoadComplete records the starting colour
 * of every peace and PK image and of the three texts. Each colour keeps its RGB, but its alpha is
 * replaced by FadeOutAlpha. Each time the UI is shown, OnShow hides both scene objects and
 * restores those colours through ResetImgColor. It then passes the PK-scene flag and the scene
 * name to DOFade. Because the colours are captured only once, later fades always start from the
 * same faded-out state.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public partial class UI061_SceneTitleHint : BaseUGUI
{

    /// <summary>
    /// Logged through D.error when either image array is missing at load.
    /// </summary>
    public const string ErrorMesseage = "UI061 init error";

    public float WaitStartTime;
    public float FadeInTime;
    public float FadeOutTime;
    public float FadeInAlpha;
    public float FadeOutAlpha;

    public Ease FadeInEase;
    public Ease FadeOutEase;

    public GameObject PeaceSceneObj;
    public GameObject PKsceneObj;
    public GameObject GetSceneCampObj;
    
    Color32[] mPeaceImgdefaultColorAy;
    Color32[] mPkImgdefaultColorAy;

    public Image[] PeaceSceneImgAy;
    public Image[] PKSceneImgAy;

    public Text PeaceScenetxt;
    public Text PKScenetxt;
    public Text GetSceneCamptxt;

    Color32 mPeaceScenetxtColor;
    Color32 mPKscenetxtColor;
    Color32 mGetSceneCamptxtColor;

    public override string ResName
    {
        get { return "UI061"; }
    }

    protected override void OnLoadComplete()
    {
        if (PeaceSceneImgAy == null || PKSceneImgAy == null)
        {
            D.error(ErrorMesseage);
            PeaceSceneImgAy = new Image[1];
            PeaceSceneImgAy[0].transform.SetParent(transform);
            PeaceSceneImgAy[0].rectTransform.sizeDelta = new Vector2(1,1);

            PKSceneImgAy = new Image[1];
            PKSceneImgAy[0].transform.SetParent(transform);
            PKSceneImgAy[0].rectTransform.sizeDelta = new Vector2(1, 1);
        }

        // These arrays are sized from the image arrays, so ResetImgColor can index both in step.
        mPeaceImgdefaultColorAy = new Color32[PeaceSceneImgAy.Length];
        mPkImgdefaultColorAy = new Color32[PKSceneImgAy.Length];

        for (int i = 0; i < PeaceSceneImgAy.Length; i++)
        {
            // The colour is built as a Color and stored as a Color32, so each channel is held as a
            // byte. ResetImgColor casts it back to Color.
            mPeaceImgdefaultColorAy[i] = new Color(PeaceSceneImgAy[i].color.r, PeaceSceneImgAy[i].color.g, PeaceSceneImgAy[i].color.b, FadeOutAlpha);
        }
        for (int i = 0; i < PKSceneImgAy.Length; i++)
        {
            mPkImgdefaultColorAy[i] = new Color(PKSceneImgAy[i].color.r, PKSceneImgAy[i].color.g, PKSceneImgAy[i].color.b, FadeOutAlpha);
        }
        // The texts get the same treatment as the images: their own RGB with alpha set to
        // FadeOutAlpha.
        mPeaceScenetxtColor = new Color(PeaceScenetxt.color.r, PeaceScenetxt.color.g, PeaceScenetxt.color.b, FadeOutAlpha);
        mPKscenetxtColor = new Color(PKScenetxt.color.r, PKScenetxt.color.g, PKScenetxt.color.b, FadeOutAlpha);
        mGetSceneCamptxtColor = new Color(GetSceneCamptxt.color.r, GetSceneCamptxt.color.g, GetSceneCamptxt.color.b, FadeOutAlpha);
    }

    protected override void OnShow(bool isShow)
    {
        // Only the show path does work; hiding leaves colours and objects as they are.
        if (isShow)
        {
            PeaceSceneObj.SetActive(false);
            PKsceneObj.SetActive(false);

            ResetImgColor();

            // The colours are reset before DOFade runs so each fade starts from the captured
            // state.
            DOFade(MonoSingleton<SceneSys>.Inst.isPKscene, Singleton<LocalMapSys>.Inst.SceneName);
        }
    }


    void ResetImgColor()
    {
        // The loops are bounded by the default-colour arrays filled in OnLoadComplete.
        for (int i = 0; i < mPeaceImgdefaultColorAy.Length; i++)
        {
            PeaceSceneImgAy[i].color = (Color)mPeaceImgdefaultColorAy[i];
        }
        for (int i = 0; i < mPkImgdefaultColorAy.Length; i++)
        {
            PKSceneImgAy[i].color = (Color)mPkImgdefaultColorAy[i];
        }

        PeaceScenetxt.color = (Color)mPeaceScenetxtColor;
        PKScenetxt.color = (Color)mPKscenetxtColor;
        GetSceneCamptxt.color = (Color)mGetSceneCamptxtColor;
    }
}
